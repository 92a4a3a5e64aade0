/*
 * Edits one flowchart note in a working Note held in _Note. The first Setup overload builds a new
 * note at a click point and grid address, using fonts and colours from project preferences. The
 * second copies an existing note from the editor's FlowChart.Notes. Control handlers write
 * alignment, border, text and font into that working note, and the sample panel repaints from it.
 * One Setup overload must run before the dialog is shown, because the handlers and Paint use _Note
 * and _FCE. After closing, the caller reads Result (Cancel, OK, or Abort once the note is already
 * deleted) and the Note.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Utilities;

using NanoProject.Blocks;

namespace NanoProject.UI.BlockEditDialogs
{
	/// <summary>
	/// Summary description for DlgEditNote.
	/// </summary>
	internal sealed class DlgEditNote : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox grpFormatting;
		private System.Windows.Forms.GroupBox grpAlignment;
		private System.Windows.Forms.RadioButton rbCenter;
		private System.Windows.Forms.RadioButton rbLeft;
		private System.Windows.Forms.CheckBox chkBorder;
		private System.Windows.Forms.Button btnEditFont;
		private System.Windows.Forms.Label lblFont;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private Control _Parent;
		private FrmFlowChartEditor _FCE;
		private System.Windows.Forms.Button btnDelete;
		private Panel pnlNoteTextSample;
		/// <summary>
		/// Set only by the existing-note Setup; btnDelete_Click passes it to DeleteNote, and the
		/// new-note Setup hides and disables that button.
		/// </summary>
		private int _NoteID;
		private Note _Note;
		/// <summary>
		/// Stays Cancel unless OK or Delete succeeds, so closing the window any other way reports
		/// Cancel.
		/// </summary>
		private DialogResult _Result;

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgEditNote));
			this.grpFormatting = new System.Windows.Forms.GroupBox();
			this.pnlNoteTextSample = new System.Windows.Forms.Panel();
			this.grpAlignment = new System.Windows.Forms.GroupBox();
			this.rbCenter = new System.Windows.Forms.RadioButton();
			this.rbLeft = new System.Windows.Forms.RadioButton();
			this.chkBorder = new System.Windows.Forms.CheckBox();
			this.btnEditFont = new System.Windows.Forms.Button();
			this.lblFont = new System.Windows.Forms.Label();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.grpFormatting.SuspendLayout();
			this.grpAlignment.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpFormatting
			// 
			this.grpFormatting.AccessibleDescription = null;
			this.grpFormatting.AccessibleName = null;
			resources.ApplyResources(this.grpFormatting, "grpFormatting");
			this.grpFormatting.BackgroundImage = null;
			this.grpFormatting.Controls.Add(this.pnlNoteTextSample);
			this.grpFormatting.Controls.Add(this.grpAlignment);
			this.grpFormatting.Controls.Add(this.chkBorder);
			this.grpFormatting.Controls.Add(this.btnEditFont);
			this.grpFormatting.Controls.Add(this.lblFont);
			this.grpFormatting.Font = null;
			this.grpFormatting.Name = "grpFormatting";
			this.grpFormatting.TabStop = false;
			// 
			// pnlNoteTextSample
			// 
			this.pnlNoteTextSample.AccessibleDescription = null;
			this.pnlNoteTextSample.AccessibleName = null;
			resources.ApplyResources(this.pnlNoteTextSample, "pnlNoteTextSample");
			this.pnlNoteTextSample.BackgroundImage = null;
			this.pnlNoteTextSample.Font = null;
			this.pnlNoteTextSample.Name = "pnlNoteTextSample";
			this.pnlNoteTextSample.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlNoteTextSample_Paint);
			// 
			// grpAlignment
			// 
			this.grpAlignment.AccessibleDescription = null;
			this.grpAlignment.AccessibleName = null;
			resources.ApplyResources(this.grpAlignment, "grpAlignment");
			this.grpAlignment.BackgroundImage = null;
			this.grpAlignment.Controls.Add(this.rbCenter);
			this.grpAlignment.Controls.Add(this.rbLeft);
			this.grpAlignment.Font = null;
			this.grpAlignment.Name = "grpAlignment";
			this.grpAlignment.TabStop = false;
			// 
			// rbCenter
			// 
			this.rbCenter.AccessibleDescription = null;
			this.rbCenter.AccessibleName = null;
			resources.ApplyResources(this.rbCenter, "rbCenter");
			this.rbCenter.BackgroundImage = null;
			this.rbCenter.Font = null;
			this.rbCenter.Name = "rbCenter";
			this.rbCenter.TabStop = true;
			this.rbCenter.UseVisualStyleBackColor = true;
			this.rbCenter.Click += new System.EventHandler(this.rbCenter_Click);
			// 
			// rbLeft
			// 
			this.rbLeft.AccessibleDescription = null;
			this.rbLeft.AccessibleName = null;
			resources.ApplyResources(this.rbLeft, "rbLeft");
			this.rbLeft.BackgroundImage = null;
			this.rbLeft.Font = null;
			this.rbLeft.Name = "rbLeft";
			this.rbLeft.TabStop = true;
			this.rbLeft.UseVisualStyleBackColor = true;
			this.rbLeft.Click += new System.EventHandler(this.rbLeft_Click);
			// 
			// chkBorder
			// 
			this.chkBorder.AccessibleDescription = null;
			this.chkBorder.AccessibleName = null;
			resources.ApplyResources(this.chkBorder, "chkBorder");
			this.chkBorder.BackgroundImage = null;
			this.chkBorder.Font = null;
			this.chkBorder.Name = "chkBorder";
			this.chkBorder.UseVisualStyleBackColor = true;
			this.chkBorder.Click += new System.EventHandler(this.chkBorder_Click);
			// 
			// btnEditFont
			// 
			this.btnEditFont.AccessibleDescription = null;
			this.btnEditFont.AccessibleName = null;
			resources.ApplyResources(this.btnEditFont, "btnEditFont");
			this.btnEditFont.BackgroundImage = null;
			this.btnEditFont.Font = null;
			this.btnEditFont.Name = "btnEditFont";
			this.btnEditFont.UseVisualStyleBackColor = true;
			this.btnEditFont.Click += new System.EventHandler(this.btnEditFont_Click);
			// 
			// lblFont
			// 
			this.lblFont.AccessibleDescription = null;
			this.lblFont.AccessibleName = null;
			resources.ApplyResources(this.lblFont, "lblFont");
			this.lblFont.Font = null;
			this.lblFont.Name = "lblFont";
			// 
			// txtNote
			// 
			this.txtNote.AccessibleDescription = null;
			this.txtNote.AccessibleName = null;
			resources.ApplyResources(this.txtNote, "txtNote");
			this.txtNote.BackgroundImage = null;
			this.txtNote.Font = null;
			this.txtNote.Name = "txtNote";
			this.txtNote.Leave += new System.EventHandler(this.txtNote_Leave);
			// 
			// btnOK
			// 
			this.btnOK.AccessibleDescription = null;
			this.btnOK.AccessibleName = null;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.BackgroundImage = null;
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = null;
			this.btnCancel.AccessibleName = null;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.BackgroundImage = null;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.AccessibleDescription = null;
			this.btnDelete.AccessibleName = null;
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.BackgroundImage = null;
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// DlgEditNote
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txtNote);
			this.Controls.Add(this.grpFormatting);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.Icon = null;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgEditNote";
			this.ShowInTaskbar = false;
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.DlgEditNote_HelpButtonClicked);
			this.Activated += new System.EventHandler(this.DlgEditNote_Activated);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DlgEditNote_HelpRequested);
			this.grpFormatting.ResumeLayout(false);
			this.grpFormatting.PerformLayout();
			this.grpAlignment.ResumeLayout(false);
			this.grpAlignment.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public DlgEditNote()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion

		#region Methods and Functions
		/// <summary>
		/// set up dialog for a new note
		/// </summary>
		public void Setup(Control parent, FrmFlowChartEditor editor, Point mousePoint,
			BlockAddress noteAddress)
		{
			_Parent = parent;
			_FCE = editor;

			_Result = DialogResult.Cancel;

			_Note = new Note();
			_Note.Deleted = false;
			_Note.ChangesMade = true;
			_Note.DAL_ID = -1;
			_Note.Border = false;
			chkBorder.Checked = false;
			_Note.Address = new BlockAddress(noteAddress.Row, noteAddress.Col);
			// Starts as a zero-size rectangle anchored at the clicked point.
			_Note.LayoutRect = new RectangleF(
				new PointF((float)mousePoint.X, (float)mousePoint.Y), Size.Empty);
			_Note.NoteAlignment = NoteAlignments.Left;
			_Note.Text = string.Empty;
			
			// The prefix is set before the GetColor and Font lookups below, which read through the
			// same project preference entry.
			App.PrefMgr[PrefType.Project].Prefix = "Nano.FlowChart";
			pnlNoteTextSample.BackColor = App.PrefMgr[PrefType.Project].GetColor("BackColor");
			_Note.Font = App.PrefMgr[PrefType.Project].Font("BlockTitleFont");
			txtNote.Font = _Note.Font;
			rbCenter.Checked = false;
			rbLeft.Checked = true;
			// A new note is not yet in FlowChart.Notes, so there is nothing to delete.
			btnDelete.Visible = false;
			btnDelete.Enabled = false;
		}

		/// <summary>
		/// set up dialog for an existing note
		/// </summary>
		public void Setup(Control parent, FrmFlowChartEditor editor, int noteID, bool isOnline)
		{
			_Parent = parent;
			_FCE = editor;

			_Result = DialogResult.Cancel;
			
			_NoteID = noteID;
			
			// A new Note is built from the stored one, so edits touch only the copy until the
			// caller takes Note after OK.
			Note origNote = _FCE.FlowChart.Notes[noteID];
			_Note = new Note(origNote.Border, origNote.DAL_ID, origNote.ID, origNote.Text, origNote.NoteAlignment,
				origNote.Font, new BlockAddress(origNote.Address.Row, origNote.Address.Col),
				new RectangleF(origNote.LayoutRect.X, origNote.LayoutRect.Y, origNote.LayoutRect.Width, origNote.LayoutRect.Height));

			// An alignment other than Center or Left leaves both radio buttons as the designer set
			// them.
			switch(_Note.NoteAlignment)
			{
				case NoteAlignments.Center:
					rbCenter.Checked = true;
					rbLeft.Checked = false;
					break;
				case NoteAlignments.Left:
					rbCenter.Checked = false;
					rbLeft.Checked = true;
					break;
			}
			chkBorder.Checked = _Note.Border;
			txtNote.Font = origNote.Font;
			App.PrefMgr[PrefType.Project].Prefix = "Nano.FlowChart";
			txtNote.Text = origNote.Text;

			// In online mode every editing control is disabled, so the dialog only displays the
			// note.
			grpFormatting.Enabled = !isOnline;
			grpAlignment.Enabled = !isOnline;
			chkBorder.Enabled = !isOnline;
			txtNote.Enabled = !isOnline;
			btnDelete.Enabled = !isOnline;
			if (isOnline)
			{
				// OK is disabled and Cancel is relabelled Close, so Result can only end as Cancel.
				btnOK.Enabled = !isOnline;
				btnCancel.Text = NanoProject.UI.Resources.Resources.Close;
			}
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Clean up resources
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void DlgEditNote_Activated(object sender, System.EventArgs e)
		{
			txtNote.Focus();
			// Only do this once
			Activated -= new EventHandler(DlgEditNote_Activated);
		}

		private void rbCenter_Click(object sender, System.EventArgs e)
		{
			rbCenter.Checked = true;
			rbLeft.Checked = false;
			_Note.NoteAlignment = NoteAlignments.Center;
		}

		private void rbLeft_Click(object sender, System.EventArgs e)
		{
			rbCenter.Checked = false;
			rbLeft.Checked = true;
			_Note.NoteAlignment = NoteAlignments.Left;
		}

		private void chkBorder_Click(object sender, System.EventArgs e)
		{
			_Note.Border = chkBorder.Checked;
		}

		/// <summary>
		/// _Note.Text changes only when focus leaves the box, while btnOK_Click checks txtNote.Text
		/// directly.
		/// </summary>
		private void txtNote_Leave(object sender, System.EventArgs e)
		{
			if (txtNote.Text != _Note.Text)
			{
				_Note.Text = txtNote.Text;
			}
		}

		private void pnlNoteTextSample_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// For example, a 10.4 pt bold font gives the family name, "10" (Math.Round to 0
			// digits), the point suffix, a space, then the bold suffix.
			string sampleText = _Note.Font.FontFamily.Name + " " +
				Convert.ToString(Math.Round(_Note.Font.Size, 0)) + NanoProject.UI.Resources.Resources.Note_FontPoint + " ";
			if (_Note.Font.Bold)
			{
				sampleText += NanoProject.UI.Resources.Resources.Note_FontBold;
			}
			if (_Note.Font.Italic)
			{
				sampleText += NanoProject.UI.Resources.Resources.Note_FontItalic;
			}
			if (_Note.Font.Underline)
			{
				sampleText += NanoProject.UI.Resources.Resources.Note_FontUnderLine;
			}
			if (_Note.Font.Strikeout)
			{
				sampleText += NanoProject.UI.Resources.Resources.Note_FontStrikeThrough;
			}
			// Scaling by the editor's zoom makes the sample appear at the size the note will have
			// on the chart, and the size is measured under that transform.
			e.Graphics.ScaleTransform(_FCE.FlowChartContainer.Zoom.sx, _FCE.FlowChartContainer.Zoom.sy);
			using(SolidBrush sb = new SolidBrush(App.PrefMgr[PrefType.Project].GetColor("BlockTextColor")))
			{
				// Size.Ceiling rounds up, and integer division centres the sample; a 200-wide
				// panel with a 151-wide sample puts x at 24.
				Size samSize = Size.Ceiling(e.Graphics.MeasureString(sampleText, _Note.Font));
				Point samPoint = new Point(
					(pnlNoteTextSample.ClientRectangle.Width - samSize.Width) / 2,
					(pnlNoteTextSample.ClientRectangle.Height - samSize.Height) / 2);
				e.Graphics.DrawString(sampleText, _Note.Font, sb, samPoint);
			}
			e.Graphics.ResetTransform();
		}
		
		private void btnEditFont_Click(object sender, System.EventArgs e)
		{
			using (FontDialog fd = new FontDialog())
			{
				fd.Font = _Note.Font;
				fd.ShowColor = false;
				// The dialog result is not checked; fd.Font keeps the font assigned above unless a
				// new one is chosen, so reading it after Cancel leaves the note's font unchanged.
				fd.ShowDialog(_Parent);
				_Note.Font = fd.Font;
				txtNote.Font = fd.Font;
				pnlNoteTextSample.Invalidate();
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			_Result = DialogResult.Cancel;
			Close();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Text made only of whitespace is rejected, and the dialog stays open with Result
			// still Cancel.
			if (txtNote.Text.Trim().Length == 0)
			{
				MessageBox.Show(NanoProject.UI.Resources.Resources.Note_NoNote, NanoProject.UI.Resources.Resources.MsgBox_EditNote, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			_Result = DialogResult.OK;
			Close();
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if (MessageBox.Show(
				String.Format(NanoProject.UI.Resources.Resources.Note_ConfirmDelete, _Note.ID),
				NanoProject.UI.Resources.Resources.MsgBox_ConfirmDelete,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}

			// The deletion is applied to the flowchart at once, and Abort tells the caller not to
			// treat Note as an add or change.
			_FCE.FlowChart.DeleteNote(_NoteID);
			_Result = DialogResult.Abort;
			Close();
		}

		#endregion

		#region Accessors
		/// <summary>
		/// Get the dialog result
		/// </summary>
		public DialogResult Result
		{
			get
			{
				return _Result;
			}
		}

		/// <summary>
		/// Get the note being edited.
		/// ... we must return the note for CREATE/UPDATE to undo/redo to work
		/// ... we should just pass in the note because it is a reference type
		/// ... but I want the editor to NOT have any knowledge of whether action
		/// ... is an add or a change
		/// </summary>
		public Note Note
		{
			// Returns the working copy, not the note stored in the flowchart, for both new and
			// existing notes.
			get
			{
				return _Note;
			}
		}
		#endregion

		private void DlgEditNote_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The title-bar help button and the F1 request open the same help topic.
			Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[HelpID.Dialog_NoteBlock]);
		}

		private void DlgEditNote_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[HelpID.Dialog_NoteBlock]);
		}
	}
}
