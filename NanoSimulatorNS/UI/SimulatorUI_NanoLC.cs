/*
 * Builds the on-screen panel for the base controller module and keeps it current. It places one
 * analog point for each configured analog input and a staggered row of digital inputs, then a row
 * of digital outputs. When the display module's hardware ID is nonzero, it also embeds an operator
 * display. Every point and the operator display share the simulator's IOExchange object. The owner
 * calls UpdateUI to show the scan mode and refresh outputs while holding a lock on that object.
 * DataEntryActive and keyboard input are passed to the operator display when one exists, and
 * otherwise do nothing.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using NanoProject;
using Utilities;

using NanoSimulatorNS.Resources;

namespace NanoSimulatorNS.UI
{
	internal class SimulatorUI_NanoLC : SimulatorUI_ModuleBaseClass
	{
        #region Constant Declarations
        /// <summary>
        /// Both sizes are applied at the end of the constructor, after all child controls are
        /// placed, so the panel keeps one size whatever the number of points.
        /// </summary>
        internal static readonly int FIXED_HEIGHT = 210;
        internal static readonly int FIXED_WIDTH = 230;
        #endregion

        #region Instance Variable Declarations
#pragma warning disable CS0414
        private Form _Parent = null;
#pragma warning restore CS0414
        private IProject _Project = null;

		private NanoSimulator _NanoSimulator;
		/// <summary>
		/// Taken from the simulator and handed to every IO point and to the operator display;
		/// UpdateUI locks on this object while outputs are refreshed.
		/// </summary>
		private IOExchangeData _IOExchange;

        private ToolTip _ToolTip;


        /// <summary>
        /// Inputs are kept for the tooltip pass; outputs are kept because each one is refreshed by
        /// UpdateUI.
        /// </summary>
        private DigitalIOPoint[] _Inputs;
        private DigitalIOPoint[] _Outputs;

        /// <summary>
        /// Stays null when the display module is not configured, so every use checks for null
        /// first.
        /// </summary>
        private SimulatorUI_OperatorDisplay _OperatorPanel;
        #endregion Instance Variable Declarations


        #region Construction

        //*****************************************************************
        public SimulatorUI_NanoLC(Form parent, NanoSimulator simulator, IProject project, ToolTip toolTip)
		//*****************************************************************
		{
			// Designer provided
			this.InitializeComponent();

            _Parent = parent;
            _Project = project;
            _ToolTip = toolTip;

			_NanoSimulator = simulator;
			_IOExchange = _NanoSimulator.IOExchange;

            NanoProject.NanoConfig.ModuleConfig BaseConfig;
            // Supplies the first digital input and output indexes and the input count, so point i
            // is bound to index i + FirstIndex rather than to i.
            BaseConfig = _Project.Configuration.ModuleConfigList[ModuleTypes.NanoBase];

            int YSpace = 4;
         
            //analog values
            Point Loc = new Point(3, 2);

            // Analog points run left to right from (3,2), each 54 wide plus a 4 gap: X = 3, 61,
            // 119 and so on. Both scale factor arrays must hold at least AINCount entries.
            for (int i = 0; i < project.Configuration.BaseConfigRow.AINCount; i++)
            {
                short lowerScaleValue = project.Configuration.AINLowerScaleFactor[i];
                short upperScaleValue = project.Configuration.AINUpperScaleFactor[i];                

                AnalogIOPoint Point = new AnalogIOPoint(DITypes.DIAIN, i, _IOExchange, lowerScaleValue, upperScaleValue);
                Point.Width = 54;
                Point.Location = Loc;
                this.Controls.Add(Point);
                Loc.X += Point.Width + YSpace;

            }


            //digital values
            YSpace = 12;
            int YOffset = 30; //sets the Y location of the digital input values to be offset
            // Inputs start at (118,0) and step 12 in X. Y toggles after each point: input 0 sits
            // at Y 0 and moves Y to 30, input 1 sits at Y 30 and moves it back. Even-index inputs
            // end up on the top row and odd-index inputs 30 pixels lower.
            Loc = new Point(118, 0);
            int FirstIndex = BaseConfig.FirstIndex[DITypes.DIINPUT];

            this._Inputs = new DigitalIOPoint[BaseConfig.Count[DITypes.DIINPUT]];

            for(int i = 0; i < _Inputs.Length; i++)
            {             
                DigitalIOPoint Point = new DigitalIOPoint(DITypes.DIINPUT, i + FirstIndex, _IOExchange);
                Point.Location = Loc;

                this.Controls.Add(Point);
                _Inputs[i] = Point;

                Loc.X += YSpace;

                if( (i & 0x01) == 0)// Offset the even inputs only.
                {
                    Loc.Y += YOffset;
                }
                else
                {
                    Loc.Y -=  YOffset;
                }
            }

            // Runs after all inputs are added. Parent is this panel, so the Enabled test reflects
            // this control. When enabled, input i shows its data item's tag name if the item
            // exists; otherwise each input gets the resource tooltip.
            for(int i = 0; i < _Inputs.Length; i++)
            {
                if(_Inputs[i] != null)
                {
                    if(_Inputs[i].Parent.Enabled)
                    {
                        DataItem Item = _Project.GetDataItem(DITypes.DIINPUT, i);
                        if(Item != null)
                        {
                            _ToolTip.SetToolTip(_Inputs[i], Item.TagName);
                        }
                    }
                    else
                    {
                        _ToolTip.SetToolTip(_Inputs[i], Resources.Resources.ToolTip_Simulator_IOtNotPressent);
                    }
                }
            }


            YSpace = 25;
            YOffset = 0; //sets the Y location of the digital output values to be offset
            // Outputs start at (120,174) and step 25 in X. With YOffset 0 the toggle changes
            // nothing, so they form one row: X = 120, 145, 170 and so on.
            Loc = new Point(120, 174);
            FirstIndex = BaseConfig.FirstIndex[DITypes.DIOUTPUT];

            this._Outputs = new DigitalIOPoint[project.Configuration.BaseConfigRow.DOUTCount];

            for(int i = 0; i < _Outputs.Length; i++)
            {
                DigitalIOPoint Point = new DigitalIOPoint(DITypes.DIOUTPUT, i + FirstIndex, _IOExchange);
                Point.Location = Loc;

                this.Controls.Add(Point);
                _Outputs[i] = Point;

                Loc.X += YSpace;

                if( (i & 0x01) == 0)// Offset the even outputs only.
                {
                    Loc.Y += YOffset;
                }
                else
                {
                    Loc.Y -=  YOffset;
                }
            }

            for(int i = 0; i < _Outputs.Length; i++)
            {
                if(_Outputs[i] != null)
                {
                    if(_Outputs[i].Parent.Enabled)
                    {
                        DataItem Item = _Project.GetDataItem(DITypes.DIOUTPUT, i);
                        if(Item != null)
                        {
                            _ToolTip.SetToolTip(_Outputs[i], Item.TagName);
                        }
                    }
                    else
                    {
                        _ToolTip.SetToolTip(_Outputs[i], Resources.Resources.ToolTip_Simulator_IOtNotPressent);
                    }
                }
            }

            // The operator display is created only when the display module's HardwareID is
            // nonzero, and is placed at (5,73) between the input and output rows.
            NanoProject.NanoConfig.ModuleConfig OpPanelConfig = _Project.Configuration.ModuleConfigList[ModuleTypes.Display];
            if(OpPanelConfig.HardwareID != 0)
            {
                _OperatorPanel = new SimulatorUI_OperatorDisplay(_Parent, _NanoSimulator, _Project, _ToolTip);
                _OperatorPanel.Location = new Point(5, 73);
                this.Controls.Add(_OperatorPanel);
            }

            this.Height = FIXED_HEIGHT;
            this.Width = FIXED_WIDTH;
		}
        #endregion Construction

        #region Public Properties (including overrides)
        //*************************************************************
        public override bool DataEntryActive
        //*************************************************************
        {
            get
            {
                // Without an operator display there is never active data entry.
                if(this._OperatorPanel == null)
                {
                    return (false);
                }
                else
                {
                    return _OperatorPanel.DataEntryActive;
                }
            }
        }
        #endregion Public Properties

        #region Public Methods (including overrides)
        //*************************************************************
        public override void UpdateUI()
        //*************************************************************
        {
            // Indexes match the key names set in InitializeComponent; any scan mode other than
            // Stopped or Running shows image 2.
            switch(_NanoSimulator.ScanMode)
            {
                case ScanModes.Stopped: pictRunStatus.Image = imageList.Images[0]; break;
                case ScanModes.Running: pictRunStatus.Image = imageList.Images[1]; break;
                default: pictRunStatus.Image = imageList.Images[2]; break;
            }


            // The lock is held while every output point reads its value, so other code locking the
            // same object cannot change it partway through the refresh.
            lock(_IOExchange)
            {
                for (int i = 0; i < this._Outputs.Length ; i++)
                {
                    this._Outputs[i].UpdateOutput();
                    
                }
            }

            if(_OperatorPanel != null)
            {
                _OperatorPanel.UpdateUI();
            }
        }

        /// <summary>
        /// Accepts keyboard entry from parent
        /// </summary>
        public void KeyboardKeyDown(KeyEventArgs e)
        {
            // Keys are dropped when no operator display exists.
            if(_OperatorPanel != null)
            {
                _OperatorPanel.KeyboardKeyDown(e);
            }
        }
        #endregion Public Methods

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private PictureBox pictRunStatus;
        private ImageList imageList;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container owns imageList, so it is released with this control.
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SimulatorUI_NanoLC));
            this.pictRunStatus = new PictureBox();
            this.imageList = new ImageList(this.components);
            ((ISupportInitialize)(this.pictRunStatus)).BeginInit();
            this.SuspendLayout();
            // 
            // pictRunStatus
            // 
            resources.ApplyResources(this.pictRunStatus, "pictRunStatus");
            this.pictRunStatus.Name = "pictRunStatus";
            this.pictRunStatus.TabStop = false;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = Color.Transparent;
            this.imageList.Images.SetKeyName(0, "StatusBar_Stopped.ico");
            this.imageList.Images.SetKeyName(1, "StatusBar_Running.ico");
            this.imageList.Images.SetKeyName(2, "StatusBar_Paused.ico");
            // 
            // SimulatorUI_NanoLC
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.pictRunStatus);
            this.Name = "SimulatorUI_NanoLC";
            ((ISupportInitialize)(this.pictRunStatus)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }

}
