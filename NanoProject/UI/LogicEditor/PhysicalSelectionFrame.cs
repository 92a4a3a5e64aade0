using System.Drawing;

namespace NanoProject.UI.LogicEditor
{
    /// <summary>
    /// Represents the boundary of physical block selection performed by the user. 
    /// May contain addresses of non-existent or empty cells
    /// </summary>
    /// <remarks>
    /// <para>
    /// This frame is built by the editor and is used to generate <see cref="LogicSelectionFrame"></see> which 
    /// can be used to populate and operate on a logic data structure (this does not include empty and non-existent cells).
    /// </para>
    /// <para>
    /// The user selects a group of blocks by drawing a polygon and releasing the mouse button to the 
    /// end of the polygon. The editor builds a physical block selection frame by creating an invisible 
    /// rectangle with each of two corners representing the addresses of editor cells that correspond 
    /// to the co-ordinates of initial mouse down position and the final mouse up position.
    /// The physical selection frame does not accurately represent the polygon drawn by the user but this 
    /// is not important since only blocks that the user wants are to be performed in the operation.
    /// </para>
    /// </remarks>
    public sealed class PhysicalSelectionFrame
    {
        #region Public Instance Fields

        /// <summary>
        /// Start and SelRect are meaningful only while this is true.
        /// </summary>
        public bool Defined; //true if frame defined

        /// <summary>
        /// Corner fixed at mouse down; the other corner follows the mouse, so SelRect is rebuilt
        /// from Start and the current cell.
        /// </summary>
        public Point Start;  //address of first corenr of the frame during the user's selection of blocks

        //selection cooradinates in flow chart grid (may contain cell addresses of non-existent or empty cells)
        public Rectangle SelRect;

        #endregion Public Instance Fields

        #region Public Instance Constructors

        /// <summary>
        /// A new frame is undefined, with both corner and rectangle empty.
        /// </summary>
        public PhysicalSelectionFrame()
        {
            Start = Point.Empty;
            SelRect = Rectangle.Empty;
            Defined = false;
        }

        #endregion Public Instance Constructors

    }
}
