using System;

namespace NanoProject.UI.UndoRedo
{
    /// <summary>
    /// Class to record changes to the project or network
    /// </summary>
    public class RecorderStep
    {
        /// <summary>
        /// The step's type and action are fixed at construction and have no setters, so a recorded
        /// step cannot be changed afterwards.
        /// </summary>
        FlowChartObjectTypes _ObjectType;
        RecorderStepActions _Action;

        // Properties accessible within the system
        internal FlowChartObjectTypes ObjectType { get { return _ObjectType; } }
        internal RecorderStepActions Action { get { return _Action; } }

        public RecorderStep(FlowChartObjectTypes objectType, RecorderStepActions operation)
        {
            _ObjectType = objectType;
            _Action = operation;
        }

        /// <summary>
        /// Plain steps describe themselves with an empty string; only subclasses such as NoOpStep
        /// supply text.
        /// </summary>
        public override string ToString() { return string.Empty; }
        public virtual void Dump() { }
    }

    /// <summary>
    /// Marker for undo/redo history. Can have a comment associated with it.
    /// </summary>
    internal class NoOpStep : RecorderStep
    {
        private string _Comment;

        /// <summary>
        /// Marks a point in the history with type None and action NoOp, so it changes nothing in
        /// the flowchart.
        /// </summary>
        public NoOpStep(string comment)
            : base(FlowChartObjectTypes.None, RecorderStepActions.NoOp)
        {
            _Comment = comment;
        }

        public override string ToString() { return _Comment; }
        public override void Dump() { }
    }
}
