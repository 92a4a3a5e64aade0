/*
 * Records one undo/redo step for a note, holding its number and a Note built from the given one.
 * SwapOperation overwrites both with another step's values.
 */
using Utilities;

namespace NanoProject.UI.UndoRedo
{
	public sealed class NoteStep : RecorderStep
	{
    private int _NoteID;
    internal int NoteID { [System.Diagnostics.DebuggerStepThrough] get { return _NoteID; } }
		
		private Note _RecordedNote;
	  internal Note RecordedNote	{	[System.Diagnostics.DebuggerStepThrough] get { return _RecordedNote;	} }


		public NoteStep(RecorderStepActions	operation, int notenumber, Note note) 
			: base(FlowChartObjectTypes.Note, operation)
		{
      this._NoteID = notenumber;
			// Stores a new Note built from the argument, not the argument itself.
			this._RecordedNote = new Note(note);
		}

		public void SwapOperation(NoteStep newNoteOp)
		{
			this._NoteID = newNoteOp.NoteID;
			// Takes the other step's Note instance directly, so both steps then refer to the same
			// object.
			this._RecordedNote = newNoteOp.RecordedNote;
		}

		public override string ToString() { return string.Format("Note.{0}: {1}", this.Action.ToString(), this._RecordedNote.ToString()); }
		public override void Dump()
		{
		}
	}
}
