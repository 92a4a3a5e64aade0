using System;

namespace NanoProject
{
  /// <summary>
  /// Values are explicit and not consecutive; changing them would alter how stored data maps to
  /// types.
  /// </summary>
  public enum BlockTypes
  {
    None = 0,
    Control = 3,        //OneDestination
    Note = 4,
    Compare = 6,        //TwoDestination
    Decision = 7,       //TwoDestination
    Message = 8,        //OneDestination
    Enable = 11,        //OneDestination
    Move = 14,          //OneDestination
    Wait = 18,          //OneDestination
    NoOp = 21,          //OneDestination
    RungEnd = 22,
    Math = 23,
  }


  public enum ConnectionTypes
  {
    None = 0,
    Out = 1,    // OneDestination
    Yes = 2,    // TwoDestination
    No = 3      // TwoDestination
  }


  public enum Anchors
  {
    /// <summary>
    /// Anchors are numbered from 1, so None is 1 rather than 0.
    /// </summary>
    None = 1,                   // Not really an anchor.  Uses X,Y coordinates of mouse pointer. It's not a button.
    TopCenter = 2,              // TopCenter of the block's outer boundary in the Canvas control.
    TopLeft = 3,
    Left = 4,
    BottomLeft = 5,
    BottomCenter = 6,
    BottomRight = 7,
    Right = 8,
    TopRight = 9,
    Center = 10,
    BlockTop = 11,
    BlockBottom = 12,
    BlockRightSide = 13,   // These are for the compare and decision blocks
    BlockRightBottomSide = 14,  // right and right/bottom
    BlockLeftSide = 15,  // This is for compare and decision blocks
    NullConnectorAnchor = 16,  // This is used for N2T Connectors
  }

  public enum ChangeTypes
  {
    None = 0,
    PreferencesOnly,
    Changes,
  }

  public enum ChartTypes
  {
    /// <summary>
    /// Ladder charts are 2; value 1 is not used.
    /// </summary>
    None = -1,
    Flowchart = 0,
    LadderChart = 2,
  }

  public enum CreationMode
  {
    New = 0,
    Existing = 1,
    Uploaded = 2,
  }
}
