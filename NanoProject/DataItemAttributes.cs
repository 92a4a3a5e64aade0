using System;

namespace NanoProject
{
  /// <summary>
  /// Flag values can be combined with bitwise OR.
  /// </summary>
  [Flags]
  public enum DataItemAttributes : uint
  {
    Retentive = 0x00000001,
    PointsToLog = 0x00000002,
    ReadOnly = 0x00000004,       // Used for internal variables, such as time and date.
    SystemFlag = 0x00000008,     // System flag
  }
}
