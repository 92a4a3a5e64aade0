/*
 * A text note placed on the flowchart grid, carrying its text, alignment, font, border flag, grid
 * address, layout rectangle, key and ID, plus deleted and changed flags. The copy constructor
 * gives the copy its own Font, BlockAddress and RectangleF built from the original's values and
 * starts it as neither deleted nor changed. ToString names the note by ID and address and marks
 * deleted notes.
 */
using System;
using System.Drawing;

using Utilities;
using NanoProject.Blocks;


namespace NanoProject
{
	/// <summary>
	/// Notes.
	/// </summary>
	public class Note
	{
		#region Members

		public bool			Deleted;

		public bool			ChangesMade;

		public bool			Border;

		// PK
		public long			DAL_ID;

		// unique for object-type - increments up through child docs to give unique ID
		public int			ID;

		public string		Text;

		public BlockAddress	Address;
		/// <summary>
		/// Row and Col are read through Address and have no storage of their own.
		/// </summary>
		public int			Row				{get{return(Address.Row);}}

		public int			Col				{get{return(Address.Col);}}

		public NoteAlignments NoteAlignment;

		public Font			Font;

		public RectangleF	LayoutRect;

		#endregion

		#region Methods

		/// <summary>
		/// A new note always starts neither deleted nor changed.
		/// </summary>
		public Note(bool border, long dalID, int id, string text, NoteAlignments notealignment,
			Font font, BlockAddress address, RectangleF layoutrect)

		{
			Deleted       = false;
			ChangesMade   = false;

			Border        = border;
			DAL_ID        = dalID;
			Text          = text;
			NoteAlignment = notealignment;
			Font          = font;
			Address       = address;
			LayoutRect    = layoutrect;
			ID            = id;
		}

		public Note(Note orgNote)
		{
			// MemberwiseClone does not allocate objects and therefore keeps reference to original

			Deleted       = false;
			ChangesMade   = false;

			Border        = orgNote.Border;
			DAL_ID        = orgNote.DAL_ID;
			ID            = orgNote.ID;
			Text          = orgNote.Text;
			NoteAlignment = orgNote.NoteAlignment;
			// Built from family and size only, so the copy owns a separate Font object.
			Font          = new Font(orgNote.Font.FontFamily,orgNote.Font.Size);
			Address       = new BlockAddress(orgNote.Address.Row,orgNote.Address.Col);
			LayoutRect    = new RectangleF(orgNote.LayoutRect.X,orgNote.LayoutRect.Y,
											orgNote.LayoutRect.Width,orgNote.LayoutRect.Height);
		}

		/// <summary>
		/// Leaves every field at its default value.
		/// </summary>
		public Note()
		{
		}

		public override string ToString()
		{
			if (Deleted)
			{
				return(String.Format("Note ID-{0} at {1} ***Deleted***",ID,Address));
			}
			else
			{
				return(String.Format("Note ID-{0} at {1}",ID,Address));
			}
		}

		#endregion
	}
}
