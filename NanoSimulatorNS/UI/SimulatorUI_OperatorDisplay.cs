/*
 * Simulates the operator display: four 20-character text lines, fifteen key labels and a
 * data-entry panel. UpdateUI first gathers, under one lock on the shared IOExchange, the changed
 * display lines, any data-entry cancel and any pending data-entry request. It then redraws the
 * lines and drives the data-entry panel. When an entry completes, it writes the value into the
 * line and back to IOExchange and simulates an OK key press. Mouse clicks on key labels set and
 * clear entries in IOExchange.FKeys. Keyboard keys reach the data-entry panel only while it is
 * active. The OK press made on completion can be released on the following UpdateUI call.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using NanoProject;

using Utilities;

using NanoSimulatorNS.Resources;

#endregion


namespace NanoSimulatorNS.UI
{
    /// <summary>
    /// The simulated user interface for the
    /// NanoLC operator display.
    /// </summary>
    internal class SimulatorUI_OperatorDisplay : SimulatorUI_ModuleBaseClass
    {
        #region Instance Variable Declarations
#pragma warning disable CS0414
        private Form _Parent = null;
#pragma warning restore CS0414
        private IProject _Project = null;
        private NanoProject.NanoConfig.ModuleConfig _ModuleConfig = null;
		private NanoSimulator _NanoSimulator;
		private IOExchangeData _IOExchange;
        private ToolTip _ToolTip;

        /// <summary>
        /// Filled from IOExchange on each UpdateUI; UpdateUI reads its Display[line, column]
        /// characters and per-line LineScaleFactor.
        /// </summary>
        private OperatorPanel _UIDisplay;
        private Label[] _DisplayLines;
        /// <summary>
        /// Index equals each label's Tag and is cast to PnlDataEntry.DisplayKey and used in
        /// IOExchange.FKeys, so the order here must match that enum.
        /// </summary>
        private Label[] _FKeys;

        private Color Color_FKeyOn = Color.LightGreen;
        private Color Color_FKeyOff = Color.YellowGreen;

        /// <summary>
        /// One factor per display line; a value above 1 marks a large line, but only entries 0 and
        /// 2 change the layout.
        /// </summary>
        private float[] _LineScaleFactor;
        private Font _NormalFont;
        private Font _LargeFont;

        /// <summary>
        /// Set when a completed entry ended with keyboard Enter; the next UpdateUI then releases
        /// the OK key and clears the flag.
        /// </summary>
        private bool _TurnOffFKeyOKPending;
        #endregion Instance Variable Declarations


        #region Construction
        //******************************************************************
        public SimulatorUI_OperatorDisplay(Form parent, NanoSimulator simulator, IProject project, ToolTip toolTip)
        //******************************************************************
        {
            // Designer provided
            this.InitializeComponent();


            _Parent = parent;
            _Project = project;
            _ModuleConfig = _Project.Configuration.ModuleConfigList[ModuleTypes.Display];
            _ToolTip = toolTip;

			_NanoSimulator = simulator;
			_IOExchange = _NanoSimulator.IOExchange;

			_UIDisplay = new OperatorPanel(32,4, 20);

            int i = 0;
            _DisplayLines = new Label[4];
            _DisplayLines[i++] = this.lblDisplayLine0;
            _DisplayLines[i++] = this.lblDisplayLine1;
            _DisplayLines[i++] = this.lblDisplayLine2;
            _DisplayLines[i++] = this.lblDisplayLine3;


            i = 0;
            _FKeys = new Label[15];
            _FKeys[i++] = this.lblKey0;
            _FKeys[i++] = this.lblKey1;
            _FKeys[i++] = this.lblKey2;
            _FKeys[i++] = this.lblKey3;
            _FKeys[i++] = this.lblKey4;
            _FKeys[i++] = this.lblKey5;
            _FKeys[i++] = this.lblKey6;
            _FKeys[i++] = this.lblKey7;
            _FKeys[i++] = this.lblKey8;
            _FKeys[i++] = this.lblKey9;
            _FKeys[i++] = this.lblKeyUp;
            _FKeys[i++] = this.lblKeyDown;
            _FKeys[i++] = this.lblKeyLeft;
            _FKeys[i++] = this.lblKeyRight;
            _FKeys[i++] = this.lblKeyOK;

			// The designer's string tags are replaced with the int i, because the mouse handlers
			// unbox Tag as int and a string tag would fail that cast.
			for (i = 0; i < _FKeys.Length; i++)
			{
				_FKeys[i].Tag = i;
				_FKeys[i].MouseDown += new MouseEventHandler(lblFKey_MouseDown);
				_FKeys[i].MouseUp += new MouseEventHandler(lblFKey_MouseUp);
				_FKeys[i].BackColor = Color_FKeyOff;
			}
            this.lblKeyUp.Text = "▲";
            this.lblKeyDown.Text = "▼";
            this.lblKeyLeft.Text = "◄";
            this.lblKeyRight.Text = "►";

            _NormalFont = lblDisplayLine0.Font;
            // Double-size font used for lines whose scale factor is above 1.
            _LargeFont = new Font(_NormalFont.FontFamily, _NormalFont.Size * 2f);
            _LineScaleFactor = new float[_DisplayLines.Length];
            for(i = 0; i < _LineScaleFactor.Length; i++)
            {
                _LineScaleFactor[i] = 1f;
                _DisplayLines[i].Font = _NormalFont;
            }
        }
        #endregion Construction

         #region Public Properties (including overrides)
        //*************************************************************
        public override bool DataEntryActive
        //*************************************************************
        {
            get
            {
                return this.pnlDataEntry.Active;
            }
        }
        #endregion Public Properties

        #region Public Methods (including overrides)
        //******************************************************************
        public override void UpdateUI()
        //******************************************************************
        {
            

            byte FieldMask;
            bool NewDataRequest, PriorDataEntryCanceled;
            DISubTypes dataType = DISubTypes.None;
            int line = 0, column = 0;

            // All reads from IOExchange happen inside this one lock. Rendering and panel work come
            // after it is released, and only the acknowledgement step locks again.
            lock(_IOExchange)
			{
				FieldMask = _IOExchange.OperatorDisplay.UpdateUIDisplayData(_UIDisplay);
                PriorDataEntryCanceled = _IOExchange.OperatorDisplay.PriorDataEntryCanceled;
                // The cancel is acknowledged in the same locked pass that sees it; the data-entry
                // panel is told after the lines are drawn.
                if(PriorDataEntryCanceled)
                {
                    _IOExchange.OperatorDisplay.AcknowledgeDataEntryCancel();
                }

                NewDataRequest = _IOExchange.OperatorDisplay.DataEntryActive;
                if(NewDataRequest)
                {
                    dataType = _IOExchange.OperatorDisplay.DataEntryType;
                    line = _IOExchange.OperatorDisplay.DataEntryLine;
                    column = _IOExchange.OperatorDisplay.DataEntryColumn;
                }
            }

            // A 20-character buffer reused for each line; zero characters in the display data are
            // shown as spaces.
            StringBuilder sb = new StringBuilder(new string(' ', 20));   
            for(int i = 0; i < _DisplayLines.Length; i++)
			{
				if((FieldMask & 0x01) != 0)
				{
					for(int j = 0; j < 20; j++)
					{
						if(_UIDisplay.Display[i, j] != 0)
						{
							sb[j] = _UIDisplay.Display[i,j];
						}
						else
						{
							sb[j] = ' ';
						}
					}
					_DisplayLines[i].Text = sb.ToString();
                    _LineScaleFactor[i] = _UIDisplay.LineScaleFactor[i];
                }
				FieldMask >>= 1;
			}

            if(PriorDataEntryCanceled)
            {
                pnlDataEntry.CancelCurrentRequest();
            }

            // A pending OK release takes priority: in this call only the key is released, and a
            // new request waits for the next UpdateUI.
            if(_TurnOffFKeyOKPending)
            {
                lblFKey_MouseUp(_FKeys[(int)PnlDataEntry.DisplayKey.KeyOK], new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                _TurnOffFKeyOKPending = false;
            }
            else if(NewDataRequest)
            {
                if(!pnlDataEntry.Active)
                {
                    // True only while the owning form is the active form; the flag is passed on to
                    // the data-entry panel.
                    bool ParentAcceptsKeys = (Form.ActiveForm == _Parent);

                    pnlDataEntry.RequestDataEntry(dataType, ParentAcceptsKeys);
                }
                else if(pnlDataEntry.RequestComplete)
                {
                    // The line's current text becomes the template, and the formatted value is
                    // overlaid on it starting at column.
                    sb.Length = 0;
                    sb.Append(_DisplayLines[line].Text);

                    int dataItemValue = pnlDataEntry.GetDataEntryValue();
                    string valueString;
                    int length;

                    valueString = DataItem.ConvertInt32ToDataItemValueString(DITypes.DICONSTANT, dataType, dataItemValue, false, true);

                    switch(dataType)
                    {
                        // The value indexes the current culture's abbreviated day names, so it
                        // must be 0 to 6, and is left-aligned in 4 characters; in English, 1 gives
                        // "Mon ".
                        case DISubTypes.DayOfWeek:
                            valueString = string.Format("{0,-4}", DateTimeFormatInfo.CurrentInfo.AbbreviatedDayNames[dataItemValue]);
                            length = 4;
                            break;

                        // Right-aligned in 8 characters, so "42" becomes "      42". The format
                        // does not shorten longer text; only the first 8 characters are copied.
                        // column + length must stay within the line's text.
                        default:
                            valueString = string.Format("{0,8}", valueString);
                            length = 8;
                            break;
                    }

                    for(int i = 0; i < length; i++)
                    {
                        sb[i + column] = valueString[i];
                    }
                    _DisplayLines[line].Text = sb.ToString();

                    lock(_IOExchange)
                    {
                        _IOExchange.OperatorDisplay.AcknowledgeDataEntryRequest(dataItemValue);
                        _IOExchange.OperatorDisplay.AddFieldText(valueString, (line * 20) + column);
                        this.lblFKey_MouseDown(_FKeys[(int)PnlDataEntry.DisplayKey.KeyOK], new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                        _TurnOffFKeyOKPending = pnlDataEntry.EndedWithKeyboardEnter;
                    }
                }
            }

            // Scaling runs after the texts are set, so fonts and visibility match this call's
            // data.
            this.ScaleDisplayLines();
            pnlDataEntry.UpdateUI();
        }

        /// <summary>
        /// Sets the sixe of the display lines and their location depending on
        /// whether they are to be smalled and normal or large and skip the next line.
        /// </summary>
        private void ScaleDisplayLines()
        {
            if(_LineScaleFactor[0] > 1f)
            {
                _DisplayLines[0].Font = _LargeFont;
                _DisplayLines[0].Padding = new Padding(0, 5, 0, 0); //to shift the text down to match that of other half height lines
                _DisplayLines[1].Visible = false;

            }
            else
            {
                _DisplayLines[0].Font = _NormalFont;
                _DisplayLines[0].Padding = new Padding(0);
                _DisplayLines[1].Visible = true;
            }

            if(_LineScaleFactor[2] > 1f)
            {
                _DisplayLines[2].Font = _LargeFont;
                _DisplayLines[2].Padding = new Padding(0, 5, 0, 0); //to shift the text down to match that of other half height lines
                _DisplayLines[3].Visible = false;

            }
            else
            {
                _DisplayLines[2].Font = _NormalFont;
                _DisplayLines[2].Padding = new Padding(0);
                _DisplayLines[3].Visible = true;
            }

        }

        /// <summary>
        /// Accepts keyboard entry from parent
        /// </summary>
        /// <param name="e"></param>
        public void KeyboardKeyDown(KeyEventArgs e)
        {
            // Keys act only while data entry is active; otherwise they are ignored and never touch
            // IOExchange.FKeys.
            if(pnlDataEntry.Active)
            {
               



                switch(e.KeyCode)
                {
                    // The listed keys and any other unlisted key do nothing. Digits are matched
                    // only on the main row codes D0 to D9, not the numeric keypad.
                    case Keys.Select: // Unused keys
                    case Keys.Print:
                    case Keys.Execute:
                    case Keys.Snapshot:
                    case Keys.Insert:
                    case Keys.Delete:
                    case Keys.Help:
                        break;
                    case Keys.D0: pnlDataEntry.DisplayKeyDown(PnlDataEntry.DisplayKey.Key0); break;
                    case Keys.D1: pnlDataEntry.DisplayKeyDown(PnlDataEntry.DisplayKey.Key1); break;
                    case Keys.D2: pnlDataEntry.DisplayKeyDown(PnlDataEntry.DisplayKey.Key2); break;
                    case Keys.D3: pnlDataEntry.DisplayKeyDown(PnlDataEntry.DisplayKey.Key3); break;
                    case Keys.D4: pnlDataEntry.DisplayKeyDown(PnlDataEntry.DisplayKey.Key4); break;
                    case Keys.D5: pnlDataEntry.DisplayKeyDown(PnlDataEntry.DisplayKey.Key5); break;
                    case Keys.D6: pnlDataEntry.DisplayKeyDown(PnlDataEntry.DisplayKey.Key6); break;
                    case Keys.D7: pnlDataEntry.DisplayKeyDown(PnlDataEntry.DisplayKey.Key7); break;
                    case Keys.D8: pnlDataEntry.DisplayKeyDown(PnlDataEntry.DisplayKey.Key8); break;
                    case Keys.D9: pnlDataEntry.DisplayKeyDown(PnlDataEntry.DisplayKey.Key9); break;
                    case Keys.Up: pnlDataEntry.DisplayKeyDown(PnlDataEntry.DisplayKey.KeyUp); break;
                    case Keys.Down: pnlDataEntry.DisplayKeyDown(PnlDataEntry.DisplayKey.KeyDn); break;
                    case Keys.Back: // Same1 as Left
                    case Keys.Left: pnlDataEntry.DisplayKeyDown(PnlDataEntry.DisplayKey.KeyLf); break;
                    case Keys.Right: pnlDataEntry.DisplayKeyDown(PnlDataEntry.DisplayKey.KeyRt); break;
                    // Return is sent as KBEnter, separate from the OK key; UpdateUI later reads
                    // EndedWithKeyboardEnter from the panel.
                    case Keys.Return: pnlDataEntry.DisplayKeyDown(PnlDataEntry.DisplayKey.KBEnter); break;
                }
            }
        }
        #endregion Public Methods

        #region Private Methods

        #region Event Handlers
        //*************************************************
        private void lblFKey_MouseDown(object sender, MouseEventArgs e)
        //*************************************************
        {
            // The Tag holds the int index set in the constructor.
            Label fKey = (Label)sender;
            int NanoLCKey = (int)fKey.Tag;

            // A lit key is turned off on any press, whatever the data-entry state.
            if(fKey.BackColor == Color_FKeyOn)
            {
                fKey.BackColor = Color_FKeyOff;
                _IOExchange.FKeys[NanoLCKey] = false;
            }
            else
            {
                // During data entry the key goes to the panel. OK is not latched, while other keys
                // are lit and set in FKeys just as outside entry.
                if(pnlDataEntry.Active)
                {
                    pnlDataEntry.DisplayKeyDown((PnlDataEntry.DisplayKey)NanoLCKey);
                    if((PnlDataEntry.DisplayKey)NanoLCKey != PnlDataEntry.DisplayKey.KeyOK)
                    {
                        fKey.BackColor = Color_FKeyOn;
                        _IOExchange.FKeys[NanoLCKey] = true;
                    }
                }
                else
                {
                    fKey.BackColor = Color_FKeyOn;
                    _IOExchange.FKeys[NanoLCKey] = true;
                }
            }

        }

        //*************************************************
        private void lblFKey_MouseUp(object sender, MouseEventArgs e)
        //*************************************************
        {
            Label fKey = (Label)sender;
            int NanoLCKey = (int)fKey.Tag;
            // Only the left button counts. The lit state and FKeys entry are flipped, so a key lit
            // on press is cleared on release, giving a momentary press. UpdateUI uses synthetic
            // left-button arguments to release OK.
            if (e.Button == MouseButtons.Left )
            {
                if(fKey.BackColor == Color_FKeyOn)
                {
                    fKey.BackColor = Color_FKeyOff;
                    _IOExchange.FKeys[NanoLCKey] = false;
                }
                else
                {
                    fKey.BackColor = Color_FKeyOn;
                    _IOExchange.FKeys[NanoLCKey] = true;
                }
            }

        }
        #endregion Event Handlers



        #endregion Private Methods

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private Panel pnlOperatorPanel;
        private Label lblKeyOK;
        private Panel pnlDisplay;
        private Label lblDisplayLine1;
        private Label lblDisplayLine0;
        private Label lblDisplayLine3;
        private Label lblDisplayLine2;
        private Label lblKeyLeft;
        private Label lblKey5;
        private Label lblKeyRight;
        private Label lblKey6;
        private Label lblKeyDown;
        private Label lblKey7;
        private Label lblKeyUp;
        private Label lblKey8;
        private Label lblKey4;
        private Label lblKey9;
        private Label lblKey3;
        private Label lblKey0;
        private Label lblKey2;
        private Label lblKey1;
        private PnlDataEntry pnlDataEntry;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SimulatorUI_OperatorDisplay));
            this.pnlOperatorPanel = new Panel();
            this.lblKeyOK = new Label();
            this.pnlDisplay = new Panel();
            this.lblDisplayLine1 = new Label();
            this.lblDisplayLine0 = new Label();
            this.lblDisplayLine3 = new Label();
            this.lblDisplayLine2 = new Label();
            this.lblKeyLeft = new Label();
            this.lblKey5 = new Label();
            this.lblKeyRight = new Label();
            this.lblKey6 = new Label();
            this.lblKeyDown = new Label();
            this.lblKey7 = new Label();
            this.lblKeyUp = new Label();
            this.lblKey8 = new Label();
            this.lblKey4 = new Label();
            this.lblKey9 = new Label();
            this.lblKey3 = new Label();
            this.lblKey0 = new Label();
            this.lblKey2 = new Label();
            this.lblKey1 = new Label();
            this.pnlDataEntry = new PnlDataEntry();
            this.pnlOperatorPanel.SuspendLayout();
            this.pnlDisplay.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlOperatorPanel
            // 
            this.pnlOperatorPanel.BackColor = Color.LightGoldenrodYellow;
            this.pnlOperatorPanel.Controls.Add(this.lblKeyOK);
            this.pnlOperatorPanel.Controls.Add(this.pnlDisplay);
            this.pnlOperatorPanel.Controls.Add(this.lblKeyLeft);
            this.pnlOperatorPanel.Controls.Add(this.lblKey5);
            this.pnlOperatorPanel.Controls.Add(this.lblKeyRight);
            this.pnlOperatorPanel.Controls.Add(this.lblKey6);
            this.pnlOperatorPanel.Controls.Add(this.lblKeyDown);
            this.pnlOperatorPanel.Controls.Add(this.lblKey7);
            this.pnlOperatorPanel.Controls.Add(this.lblKeyUp);
            this.pnlOperatorPanel.Controls.Add(this.lblKey8);
            this.pnlOperatorPanel.Controls.Add(this.lblKey4);
            this.pnlOperatorPanel.Controls.Add(this.lblKey9);
            this.pnlOperatorPanel.Controls.Add(this.lblKey3);
            this.pnlOperatorPanel.Controls.Add(this.lblKey0);
            this.pnlOperatorPanel.Controls.Add(this.lblKey2);
            this.pnlOperatorPanel.Controls.Add(this.lblKey1);
            resources.ApplyResources(this.pnlOperatorPanel, "pnlOperatorPanel");
            this.pnlOperatorPanel.Name = "pnlOperatorPanel";
            // 
            // lblKeyOK
            // 
            this.lblKeyOK.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblKeyOK, "lblKeyOK");
            this.lblKeyOK.Name = "lblKeyOK";
            // 
            // pnlDisplay
            // 
            this.pnlDisplay.BorderStyle = BorderStyle.FixedSingle;
            this.pnlDisplay.Controls.Add(this.lblDisplayLine1);
            this.pnlDisplay.Controls.Add(this.lblDisplayLine0);
            this.pnlDisplay.Controls.Add(this.lblDisplayLine3);
            this.pnlDisplay.Controls.Add(this.lblDisplayLine2);
            resources.ApplyResources(this.pnlDisplay, "pnlDisplay");
            this.pnlDisplay.Name = "pnlDisplay";
            // 
            // lblDisplayLine1
            // 
            resources.ApplyResources(this.lblDisplayLine1, "lblDisplayLine1");
            this.lblDisplayLine1.Name = "lblDisplayLine1";
            // 
            // lblDisplayLine0
            // 
            resources.ApplyResources(this.lblDisplayLine0, "lblDisplayLine0");
            this.lblDisplayLine0.Name = "lblDisplayLine0";
            // 
            // lblDisplayLine3
            // 
            resources.ApplyResources(this.lblDisplayLine3, "lblDisplayLine3");
            this.lblDisplayLine3.Name = "lblDisplayLine3";
            // 
            // lblDisplayLine2
            // 
            resources.ApplyResources(this.lblDisplayLine2, "lblDisplayLine2");
            this.lblDisplayLine2.Name = "lblDisplayLine2";
            // 
            // lblKeyLeft
            // 
            this.lblKeyLeft.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblKeyLeft, "lblKeyLeft");
            this.lblKeyLeft.Name = "lblKeyLeft";
            this.lblKeyLeft.Tag = "12";
            // 
            // lblKey5
            // 
            resources.ApplyResources(this.lblKey5, "lblKey5");
            this.lblKey5.BorderStyle = BorderStyle.FixedSingle;
            this.lblKey5.Name = "lblKey5";
            this.lblKey5.Tag = "5";
            // 
            // lblKeyRight
            // 
            this.lblKeyRight.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblKeyRight, "lblKeyRight");
            this.lblKeyRight.Name = "lblKeyRight";
            this.lblKeyRight.Tag = "13";
            // 
            // lblKey6
            // 
            resources.ApplyResources(this.lblKey6, "lblKey6");
            this.lblKey6.BorderStyle = BorderStyle.FixedSingle;
            this.lblKey6.Name = "lblKey6";
            this.lblKey6.Tag = "6";
            // 
            // lblKeyDown
            // 
            this.lblKeyDown.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblKeyDown, "lblKeyDown");
            this.lblKeyDown.Name = "lblKeyDown";
            this.lblKeyDown.Tag = "11";
            // 
            // lblKey7
            // 
            resources.ApplyResources(this.lblKey7, "lblKey7");
            this.lblKey7.BorderStyle = BorderStyle.FixedSingle;
            this.lblKey7.Name = "lblKey7";
            this.lblKey7.Tag = "7";
            // 
            // lblKeyUp
            // 
            this.lblKeyUp.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.lblKeyUp, "lblKeyUp");
            this.lblKeyUp.Name = "lblKeyUp";
            this.lblKeyUp.Tag = "10";
            // 
            // lblKey8
            // 
            resources.ApplyResources(this.lblKey8, "lblKey8");
            this.lblKey8.BorderStyle = BorderStyle.FixedSingle;
            this.lblKey8.Name = "lblKey8";
            this.lblKey8.Tag = "8";
            // 
            // lblKey4
            // 
            resources.ApplyResources(this.lblKey4, "lblKey4");
            this.lblKey4.BorderStyle = BorderStyle.FixedSingle;
            this.lblKey4.Name = "lblKey4";
            this.lblKey4.Tag = "4";
            // 
            // lblKey9
            // 
            resources.ApplyResources(this.lblKey9, "lblKey9");
            this.lblKey9.BorderStyle = BorderStyle.FixedSingle;
            this.lblKey9.Name = "lblKey9";
            this.lblKey9.Tag = "9";
            // 
            // lblKey3
            // 
            resources.ApplyResources(this.lblKey3, "lblKey3");
            this.lblKey3.BorderStyle = BorderStyle.FixedSingle;
            this.lblKey3.Name = "lblKey3";
            this.lblKey3.Tag = "3";
            // 
            // lblKey0
            // 
            resources.ApplyResources(this.lblKey0, "lblKey0");
            this.lblKey0.BorderStyle = BorderStyle.FixedSingle;
            this.lblKey0.Name = "lblKey0";
            this.lblKey0.Tag = "0";
            // 
            // lblKey2
            // 
            resources.ApplyResources(this.lblKey2, "lblKey2");
            this.lblKey2.BorderStyle = BorderStyle.FixedSingle;
            this.lblKey2.Name = "lblKey2";
            this.lblKey2.Tag = "2";
            // 
            // lblKey1
            // 
            resources.ApplyResources(this.lblKey1, "lblKey1");
            this.lblKey1.BorderStyle = BorderStyle.FixedSingle;
            this.lblKey1.Name = "lblKey1";
            this.lblKey1.Tag = "1";
            // 
            // pnlDataEntry
            // 
            resources.ApplyResources(this.pnlDataEntry, "pnlDataEntry");
            this.pnlDataEntry.Name = "pnlDataEntry";
            // 
            // SimulatorUI_OperatorDisplay
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.pnlDataEntry);
            this.Controls.Add(this.pnlOperatorPanel);
            this.Name = "SimulatorUI_OperatorDisplay";
            this.pnlOperatorPanel.ResumeLayout(false);
            this.pnlOperatorPanel.PerformLayout();
            this.pnlDisplay.ResumeLayout(false);
            this.pnlDisplay.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
