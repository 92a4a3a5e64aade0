/*
 * Shows a print preview of a flow chart document one page at a time, with toolbar buttons to step
 * through pages, pick a zoom and print to a printer. Setup must run before the form is shown,
 * because it binds the document to the preview control, hooks the document's EndPrint event and
 * fills the zoom drop-down. Each time a preview render finishes, the page buttons are reset from
 * the editor's page count. When a printer print ends, the dialog closes itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Resources;
using NanoProject.UI.LogicEditor;

namespace NanoProject.UI
{
	/// <summary>
	/// This object shows a print preview of the flow chart. The following
	/// functions are referenced publically:
	///   - DlgChartPrintPreview, constructor
	///   - Setup, Initializes the dialog with data needed by the dialog
	/// </summary>
    /// <remarks></remarks>
	internal sealed class DlgChartPrintPreview : Form
	{
		/// <summary>
		/// The host editor, set by Setup. Its FlowChart_PagesPrinted count sets the paging limits,
		/// and it is flagged before each print.
		/// </summary>
		private FrmLogicEditorBase _Editor;
		/// <summary>
		/// One-based number of the page shown, kept alongside the zero-based StartPage of the
		/// preview control.
		/// </summary>
		private int _CurrentPage;

		private IContainer components;
		private ToolStrip PrintingToolBar;
		private ToolStripButton tbPrevious;
		private ToolStripButton tbNext;
		private ToolStripSeparator tbSep1;
		private ToolStripButton tbPrint;
		private ToolStripSeparator tbSep2;
		private ToolStripDropDownButton tbZoom;
		private PrintPreviewControl PrintPreview;

		public DlgChartPrintPreview()
		{
			this.InitializeComponent();
		}

        /// <summary>
        /// Configure the dialog for display
        /// </summary>
        /// <param name="Document"></param>
        /// <param name="Host"></param>
		public void Setup(PrintDocument Document, FrmLogicEditorBase Host)
		{
			_Editor = Host;

			// Get the print preview ready so that one page only can be displayed, from
			// the start. Also, when the preview is ended, do followup work necessary.
			this.PrintPreview.Document = Document;
			Document.EndPrint += Document_EndPrint;
			this.PrintPreview.Zoom = 1;

			// Initialize the Zoom toolbar button
            ToolStripDropDown TSDD = new ToolStripDropDown();
			// Every item put in this drop-down is a ZoomButton, and ZoomButton_Click relies on
			// that when it casts each item to uncheck it.
			this.tbZoom.DropDown = TSDD;
			TSDD.Items.AddRange(new ToolStripItem[] {
				      new ZoomButton(Resources.Resources_Invariant.Zoom_Percent_200, 2, PrintPreview,tbZoom),
				      new ZoomButton(Resources.Resources_Invariant.Zoom_Percent_175, 1.75, PrintPreview, tbZoom),
				      new ZoomButton(Resources.Resources_Invariant.Zoom_Percent_150, 1.5, PrintPreview, tbZoom),
				      new ZoomButton(Resources.Resources_Invariant.Zoom_Percent_125, 1.25, PrintPreview, tbZoom),
				      new ZoomButton(Resources.Resources_Invariant.Zoom_Percent_100, 1.0, PrintPreview, tbZoom),
				      new ZoomButton(Resources.Resources_Invariant.Zoom_Percent_75, 0.75, PrintPreview, tbZoom),
				      new ZoomButton(Resources.Resources_Invariant.Zoom_Percent_50, 0.5, PrintPreview, tbZoom),
				      new ZoomButton(Resources.Resources_Invariant.Zoom_Percent_25, 0.25, PrintPreview, tbZoom) });
			((ZoomButton)(TSDD.Items[2])).Checked = true;
		}

		/// <summary>
		/// Runs after each render of the document. A preview render returns to the first page and
		/// enables Next only when the editor reports more than one page. A printer or file print
		/// closes the dialog.
		/// </summary>
		private void Document_EndPrint(object sender, PrintEventArgs e)
		{
			// Mono reports every render as PrintToFile; the preview's own controller tells it apart.
			switch (((PrintDocument)sender).PrintController.IsPreview ? PrintAction.PrintToPreview : e.PrintAction)
			{
				case PrintAction.PrintToPreview:
					this.PrintPreview.StartPage = 0;
					tbPrevious.Enabled = false;
					tbNext.Enabled = false;
					if (_Editor.FlowChart_PagesPrinted > 1)
					{
						tbNext.Enabled = true;
					}
					_CurrentPage = 1;
					break;
				case PrintAction.PrintToPrinter:
				case PrintAction.PrintToFile:
					// This event also gets called when a status print is printed which
					// is not what we want since status printing is done when
					// DocumentPrinter gives us events in PrintPage only.
					Close();
					break;
			}
		}

		/// <summary>
		/// StartPage never goes below 0, and Previous is disabled on reaching page 0. Next is
		/// enabled because a later page now exists.
		/// </summary>
		private void tbPrevious_Click(System.Object sender, System.EventArgs e)
		{
			_CurrentPage -= 1;
			tbNext.Enabled = true;
			if (this.PrintPreview.StartPage > 0)
			{
				this.PrintPreview.StartPage = this.PrintPreview.StartPage - 1;
			}
			if (this.PrintPreview.StartPage == 0)
			{
				tbPrevious.Enabled = false;
			}
		}

		/// <summary>
		/// With 3 pages, StartPage goes from 0 to 1 with Next still enabled, then from 1 to 2,
		/// which equals 3 - 1, so Next is disabled. The upper bound depends on Next being disabled
		/// there, since StartPage is not checked before the increment.
		/// </summary>
		private void tbNext_Click(System.Object sender, System.EventArgs e)
		{
			_CurrentPage += 1;
			tbPrevious.Enabled = true;
			this.PrintPreview.StartPage = this.PrintPreview.StartPage + 1;
			if (this.PrintPreview.StartPage == _Editor.FlowChart_PagesPrinted - 1)
			{
				tbNext.Enabled = false;
			}
		}

		/// <summary>
		/// Prints the whole document, because the dialog offers no page range, selection or file
		/// output. The last printer used is preselected and is remembered in ProjectUIService for
		/// the next print.
		/// </summary>
		private void tbPrint_Click(object sender, EventArgs e)
		{
			_Editor.PrintInfoFirstTime = true;
			using (PrintDialog PrintDialog1 = new PrintDialog())
			{
				PrintDialog1.AllowCurrentPage = false;
				PrintDialog1.AllowPrintToFile = false;
				PrintDialog1.AllowSelection = false;
				PrintDialog1.AllowSomePages = false;

				if (ProjectUIService.LastPrinterName.Length > 0)
				{
					PrintDialog1.PrinterSettings.PrinterName = ProjectUIService.LastPrinterName;
				}
				if (PrintDialog1.ShowDialog() == DialogResult.OK)
				{
					PrintPreview.Document.PrinterSettings.PrinterName = PrintDialog1.PrinterSettings.PrinterName;
					ProjectUIService.LastPrinterName = PrintDialog1.PrinterSettings.PrinterName;
					// Mono's preview control leaves its preview controller on the document: printing
					// through that renders the preview again (disposing the pages it shows) and prints
					// nothing. The document prints as it does on Windows, with a status dialog.
					PrintPreview.Document.PrintController = new PrintControllerWithStatusDialog(new StandardPrintController());
					try
					{
						this.PrintPreview.Document.Print();
					}
					catch (Exception Exc)
					{
						// A failure during printing is shown to the user instead of being passed
						// on to the caller.
						MessageBox.Show(string.Format(Resources.Resources.Error_SpoolerError, Exc.Message), Resources.Resources.MsgBox_ActionIncomplete, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}

				}

			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgChartPrintPreview));
			this.PrintingToolBar = new ToolStrip();
			this.tbPrevious = new ToolStripButton();
			this.tbNext = new ToolStripButton();
			this.tbSep1 = new ToolStripSeparator();
			this.tbPrint = new ToolStripButton();
			this.tbSep2 = new ToolStripSeparator();
			this.tbZoom = new ToolStripDropDownButton();
			this.PrintPreview = new PrintPreviewControl();
			this.PrintingToolBar.SuspendLayout();
			this.SuspendLayout();
			//
			// PrintingToolBar
			//
			this.PrintingToolBar.AccessibleDescription = null;
			this.PrintingToolBar.AccessibleName = null;
			resources.ApplyResources(this.PrintingToolBar, "PrintingToolBar");
			this.PrintingToolBar.BackgroundImage = null;
			this.PrintingToolBar.Font = null;
			this.PrintingToolBar.Items.AddRange(new ToolStripItem[] {
				      this.tbPrevious,
				      this.tbNext,
				      this.tbSep1,
				      this.tbPrint,
				      this.tbSep2,
				      this.tbZoom });
			this.PrintingToolBar.Name = "PrintingToolBar";
			//
			// tbPrevious
			//
			this.tbPrevious.AccessibleDescription = null;
			this.tbPrevious.AccessibleName = null;
			resources.ApplyResources(this.tbPrevious, "tbPrevious");
			this.tbPrevious.BackgroundImage = null;
			this.tbPrevious.Name = "tbPrevious";
			this.tbPrevious.Click += new EventHandler(this.tbPrevious_Click);
			//
			// tbNext
			//
			this.tbNext.AccessibleDescription = null;
			this.tbNext.AccessibleName = null;
			resources.ApplyResources(this.tbNext, "tbNext");
			this.tbNext.BackgroundImage = null;
			this.tbNext.Name = "tbNext";
			this.tbNext.Click += new EventHandler(this.tbNext_Click);
			//
			// tbSep1
			//
			this.tbSep1.AccessibleDescription = null;
			this.tbSep1.AccessibleName = null;
			resources.ApplyResources(this.tbSep1, "tbSep1");
			this.tbSep1.Name = "tbSep1";
			//
			// tbPrint
			//
			this.tbPrint.AccessibleDescription = null;
			this.tbPrint.AccessibleName = null;
			resources.ApplyResources(this.tbPrint, "tbPrint");
			this.tbPrint.BackgroundImage = null;
			this.tbPrint.Name = "tbPrint";
			this.tbPrint.Click += new EventHandler(this.tbPrint_Click);
			//
			// tbSep2
			//
			this.tbSep2.AccessibleDescription = null;
			this.tbSep2.AccessibleName = null;
			resources.ApplyResources(this.tbSep2, "tbSep2");
			this.tbSep2.Name = "tbSep2";
			//
			// tbZoom
			//
			this.tbZoom.AccessibleDescription = null;
			this.tbZoom.AccessibleName = null;
			resources.ApplyResources(this.tbZoom, "tbZoom");
			this.tbZoom.BackgroundImage = null;
			this.tbZoom.Name = "tbZoom";
			//
			// PrintPreview
			//
			this.PrintPreview.AccessibleDescription = null;
			this.PrintPreview.AccessibleName = null;
			resources.ApplyResources(this.PrintPreview, "PrintPreview");
			this.PrintPreview.BackgroundImage = null;
			this.PrintPreview.Font = null;
			this.PrintPreview.Name = "PrintPreview";
			//
			// DlgChartPrintPreview
			//
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.PrintPreview);
			this.Controls.Add(this.PrintingToolBar);
			this.Font = null;
			this.Icon = null;
			this.Name = "DlgFlowChartPrint";
			this.PrintingToolBar.ResumeLayout(false);
			this.PrintingToolBar.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Drop-down entry that applies one fixed zoom factor to the preview control and marks
		/// itself as the only checked entry among its siblings.
		/// </summary>
		internal sealed class ZoomButton : ToolStripButton
		{
			private PrintPreviewControl Document;
			private double Zoom;
			/// <summary>
			/// Hides ToolStripItem.Parent with the drop-down button that owns the list, so the
			/// click handler can reach every sibling entry.
			/// </summary>
			private new ToolStripDropDownButton Parent;
            public ZoomButton(string text, double zoom,PrintPreviewControl document, ToolStripDropDownButton parent)
			{
				this.Text = text;
				this.Zoom = zoom;
				Document = document;
				Parent = parent;
				Click += ZoomButton_Click;
			}

            /// <summary>
            /// Unchecks every entry, checks this one and then sets the preview zoom, for example
            /// 0.75 for the 75 percent entry.
            /// </summary>
            private void ZoomButton_Click(object sender, System.EventArgs e)
            {
                foreach (ZoomButton zb in Parent.DropDown.Items)
                {
                    zb.Checked = false;
                }
                this.Checked = true;
                Document.Zoom = Zoom;
            }
        }

	}

}
