using System;
using System.Drawing;
using System.Windows.Forms;

using Utilities;
using NanoBaseComm;
using NanoBaseComm.UI;
using NanoProject;
using NanoProject.UI;
using NanoProject.UI.LogicEditor;
using NanoProject.UI.Resources;
using RenbeTo.NanoNavigator.Resources;

namespace RenbeTo.NanoNavigator
{
   public sealed partial class FrmMain
   {
      //--------------------------------------------------------------------
      // Function to initialize the Toolbars.
      //--------------------------------------------------------------------
      private void InitToolstrips()
      {
         // Toolbar drag and drop tags
         tsbtnCompare.Tag = BlockTypes.Compare;
         // Each button's Tag carries the block or ladder element type it creates when dragged onto
         // an editor.
         tsbtnControl.Tag = BlockTypes.Control;
         tsbtnDecision.Tag = BlockTypes.Decision;
         tsbtnMath.Tag = BlockTypes.Math;
         tsbtnMessage.Tag = BlockTypes.Message;
         tsbtnMove.Tag = BlockTypes.Move;
         tsbtnWait.Tag = BlockTypes.Wait;
         tsbtnNote.Tag = BlockTypes.Note;
         tsbtnContactDecision.Tag = LadderElementTypes.DecisionContact;
         tsbtnContactCompare.Tag = LadderElementTypes.CompareContact;
         tsbtnCoilControl.Tag = LadderElementTypes.ControlCoil;
         tsbtnCoilMath.Tag = LadderElementTypes.MathCoil;
         tsbtnCoilMessage.Tag = LadderElementTypes.MessageCoil;
         tsbtnCoilMove.Tag = LadderElementTypes.MoveCoil;
         tsbtnRung.Tag = LadderElementTypes.Rung;
         tsbtnLDVertBar.Tag = LadderElementTypes.VertBar;
         tsbtnContactNoOp.Tag = LadderElementTypes.HorzBar;

         // Set tool bar images
         _MainToolBarImages = MainToolBarImageListNN;
         // Image indexes are fixed positions in MainToolBarImageListNN; indexes 7 and 11 are not
         // used here, so reordering the image list changes every button below.
         tsbtnOpenProject.Image = _MainToolBarImages.Images[0];
         tsbtnSaveProject.Image = _MainToolBarImages.Images[1];
         tsbtnCut.Image = _MainToolBarImages.Images[2];
         tsbtnCopy.Image = _MainToolBarImages.Images[3];
         tsbtnPaste.Image = _MainToolBarImages.Images[4];
         tsbtnUnDo.Image = _MainToolBarImages.Images[5];
         tsbtnReDo.Image = _MainToolBarImages.Images[6];
         tsbtnDataItemEditor.Image = _MainToolBarImages.Images[8];
         tsbtnMessageEditor.Image = _MainToolBarImages.Images[9];
         tsbtnMonitor.Image = _MainToolBarImages.Images[10];
         tsbtnRun.Image = _MainToolBarImages.Images[12];
         tsbtnStop.Image = _MainToolBarImages.Images[13];
         tsbtnDownloadAndGo.Image = _MainToolBarImages.Images[14];
         tsbtnSimulator.Image = _MainToolBarImages.Images[15];
         tsbtnZoomIn.Image = _MainToolBarImages.Images[16];
         tsbtnZoomOut.Image = _MainToolBarImages.Images[17];

         //Set zoom combo box
         tscboZoom.Items.Add(Resources_Invariant.Zoom_Percent_200);
         tscboZoom.Items.Add(Resources_Invariant.Zoom_Percent_175);
         tscboZoom.Items.Add(Resources_Invariant.Zoom_Percent_150);
         tscboZoom.Items.Add(Resources_Invariant.Zoom_Percent_125);
         tscboZoom.Items.Add(Resources_Invariant.Zoom_Percent_100);
         tscboZoom.Items.Add(Resources_Invariant.Zoom_Percent_75);
         tscboZoom.Items.Add(Resources_Invariant.Zoom_Percent_50);
         tscboZoom.Items.Add(Resources_Invariant.Zoom_Percent_25);
         tscboZoom.Items.Add(Resources_Invariant.Zoom_Percent_20);
         tscboZoom.Items.Add(Resources_Invariant.Zoom_Percent_15);
         tscboZoom.Items.Add(Resources_Invariant.Zoom_Percent_10);
         // The handler is attached after the items are filled, so filling the list does not raise
         // SelectedIndexChanged.
         tscboZoom.SelectedIndexChanged += new EventHandler(tbcboZoom_SelectedIndexChanged);

         // Tootip text for toolstrip buttons
         tsbtnMonitor.ToolTipText = Nano_Resources.ToolTip_ToolBar_StartMonitoring;

         // Set Status Bar Images
         StatusBar.Items["NanoConnectionStatus"].BackgroundImage = StatusBarImageList.Images[1];
         StatusBar.Items["NanoConnectionStatus"].BackgroundImageLayout = ImageLayout.Center;
         StatusBar.Items["NanoConnectionStatus"].ToolTipText = Nano_Resources.ToolTip_nanoStatus_Connection_Disconnected;

         // The status bar starts in the disconnected, run-disabled and lock-disabled state,
         // whatever the device state.
         StatusBar.Items["NanoRunStatus"].BackgroundImage = StatusBarImageList.Images[2];
         StatusBar.Items["NanoRunStatus"].BackgroundImageLayout = ImageLayout.Center;
         StatusBar.Items["NanoRunStatus"].ToolTipText = Nano_Resources.ToolTip_nanoStatus_Run_Disabled;

         StatusBar.Items["NanoLockStatus"].BackgroundImage = StatusBarImageList.Images[5];
         StatusBar.Items["NanoLockStatus"].BackgroundImageLayout = ImageLayout.Center;
         StatusBar.Items["NanoLockStatus"].ToolTipText = Nano_Resources.ToolTip_nanoStatus_Lock_Disabled;

         StatusBar.Items["CurrentCell"].Text = string.Empty;
      }

      //--------------------------------------------------------------------
      // Helper Function to Initialize the Block Magnifier instance
      //--------------------------------------------------------------------
      private void InitBlockMagnifier()
      {
         // The magnifier is placed at the top right of the MDI client in screen coordinates and
         // stays hidden until enabled.
         _BlockMagnifierForm = ProjectUIService.CreateBlockMagnifier(GetUpperRightCornerOfMdiClient());
         _BlockMagnifierForm.Visible = false;

         // Attach an event handler to keep magnifier in front of the main window
         _BlockMagnifierForm.Activated += new System.EventHandler(this._BlockMagnifierForm_Activated);
         _BlockMagnifierForm.FormClosed += new FormClosedEventHandler(this._BlockMagnifierForm_FormClosed);

         // The Prefix must be set before Item() so the key resolves under the "User" section;
         // other methods switch it to "User.MRU".
         App.PrefMgr[PrefType.User].Prefix = "User";
         // Convert.ToBoolean throws on text other than "True" or "False" but returns false for
         // null, so a missing preference leaves the magnifier off.
         _BlockMagnifierForm.MagnifierEnabled = Convert.ToBoolean(App.PrefMgr[PrefType.User].Item("LastMagnifierState"));
      }

      //--------------------------------------------------------------------
      // Helper Function to Parse the Command Line Arguments
      //--------------------------------------------------------------------
      private void ParseCommandLineArgs(string[] args)
      {
         // reset the filename on command line
         _CmdLineFile = string.Empty;

         // Switches are matched case-insensitively because each argument is lower-cased first;
         // unknown switches are ignored.
         string arg;
         for (int i = 0; i < args.Length; i++)
         {
            // The project file named first keeps its letter case (file names are case-sensitive
            // on some systems); an upload file is lower-cased with the switch.
            arg = args[i].ToLower();
            switch (arg)
            {
               case "/simulator":
                  // VAR17518 - use this hidden command line argument to enable the Simulator.
                  App.Config_SimulatorEnabled = true;
                  break;

               case "/disableheartbeat":
                  // Task# 53222 - make hidden command line switch to DISABLE the heartbeat mechanism
                  // FrmMain is created before its services are injected, so the registered service is asked directly.
                  ServiceInjector.GetService<IBaseCommService>().IsHeartBeatDisabled = true;
                  break;

               case "/automationlogs":
               case "/al":
                  // VARNNav42104 - use this hidden command line argument to output automation logs
                  App.Config_AutomationLoggingEnabled = true;
                  break;

               case "/compilelogs":
               case "/cl":
                  // VARNNav42116 - use this hidden command line argument to output compile logs
                  App.Config_CompileLogsEnabled = true;
                  break;

               case "/dumpflowcharts":
               case "/df":
                  App.Config_DumpFlowcharts = true;
                  break;

               case "/showblocknumbers":
                  // Task# 52734 - make hidden command line switch to show block numbers when compiling
                  App.Config_DisplayBlockNumbers = true;
                  break;

               //--------------------------------------------------------
               // Tracing Options
               //--------------------------------------------------------
               case "/trace:app":
                  Tracer.AppTraceEnabled = true;
                  break;
               case "/trace:autoroute":
                  Tracer.AutoRouteTraceEnabled = true;
                  break;
               case "/trace:debugevents":
                  Tracer.DebugEventsTraceEnabled = true;
                  break;
               case "/trace:editevents":
                  Tracer.EditEventsTraceEnabled = true;
                  break;
               case "/trace:mouse":
                  Tracer.MouseTraceEnabled = true;
                  break;
               case "/trace:nanocomm":
                  Tracer.NanoComTraceEnabled = true;
                  break;
               case "/trace:paint":
                  Tracer.PaintTraceEnabled = true;
                  break;
               case "/trace:simulator":
                  Tracer.SimulatorTraceEnabled = true;
                  break;
               case "/trace:updater":
                  Tracer.UpdaterTraceEnabled = true;
                  break;

               default:
                  // Any argument position is allowed; if the switch is given more than once, the
                  // last one wins. Example: "/uploadfile:c:\p.nan" gives "c:\p.nan", because only
                  // the first colon is cut.
                  if (arg.StartsWith("/uploadfile:"))
                  {
                     _CmdLineFile = arg.Substring(arg.IndexOf(":") + 1);
                     _UploadFromFile = true;
                  }
                  // VARNANO19389 - allow file to be opened if not flagged as a command line option
                  // NOTE the command line file can only be specified as the first CMD LINE PARAMETER
                  // An absolute path that starts with "/" is a file, not a switch, when it exists.
                  else if (i == 0 && (!arg.StartsWith("/") || System.IO.File.Exists(args[i])))
                  {
                     _CmdLineFile = args[i];
                     _UploadFromFile = false;
                  }
                  break;
            }// end switch
         }// end loop
      }

      //--------------------------------------------------------------------
      // Helper Function to launch Startup splash and prompt dialog
      //--------------------------------------------------------------------
      private void LaunchStartup()
      {
         // Wait for the SplashScreen to Exit now that we are loading this
         // after the MAIN form.
         if (_SplashScreenAlreadyShown == false)
         {
            // The splash stays up for at least 2500 ms, even when the configured duration is
            // shorter or zero.
            FrmSplashScreen splashScreen = new FrmSplashScreen(this, Math.Max(2500, App.Config_SplashScreenDuration));
            splashScreen.ShowDialog();
            _SplashScreenAlreadyShown = true;
         }

         bool TryAgain;
         DlgStartup startupDialog = new DlgStartup();
         // The startup dialog is shown again while an action fails, for example when a project
         // create is cancelled or a file cannot be opened, so the user is never left without a
         // project.
         do
         {
            // Setup runs on every pass so the dialog shows the current MRU list.
            startupDialog.Setup(this, _ProjectMRU);

            TryAgain = false;
            //show startup dialog ---------------------
            ShowModalDialog(startupDialog);
            switch (startupDialog.Action)
            {
               case StartupActions.Playback:
                  if (_FrmPlayback == null)
                  {
                     _FrmPlayback = new FrmPlayback();
                     _FrmPlayback.Setup(this);
                     _FrmPlayback.Show();
                  }
                  break;

               case StartupActions.None:
               case StartupActions.ExitApplication:
                  // We must wait until our main window is leaving before we run any
                  // cleanup code (Close the flashUpdater, etc).
                  // This allows us the chance to check for softcode and event updates
                  // when our main window is closed.
                  Application.Exit();
                  // Application.Exit only posts the exit; the loop still ends because TryAgain
                  // stays false.
                  break;

               case StartupActions.CreateProject:
                  CreateNewProject(null);
                  if (_Project == null)
                  {
                     TryAgain = true;
                  }
                  break;

               case StartupActions.OpenExistingProject:
                  OnOpenProject(true);
                  if (_Project == null)
                  {
                     TryAgain = true;
                  }
                  break;

               case StartupActions.OpenLastProject:
                  if (!OnExecuteProjectOpenCommand(startupDialog.ProjectToOpen))
                  {
                     TryAgain = true;
                  }
                  break;

               case StartupActions.ConnectToNano:
                  // StartupConnectToNano can set TryAgain itself through the ref; a false return
                  // forces a retry as well.
                  if (!StartupConnectToNano(ref TryAgain))
                  {
                     TryAgain = true;
                  }
                  break;
            }
         } while (TryAgain);

         // The dialog is disposed only after the loop, because one instance is reused for every
         // retry.
         startupDialog.Dispose();
      }

      //--------------------------------------------------------------------
      // Helper Function to Connect to nanoLC when using the ConnectionManager
      //--------------------------------------------------------------------
      private bool StartupConnectToNano(ref bool TryAgain)
      {
         // Returns false only when the user cancels; failed uploads and new-project connects
         // report the retry through TryAgain and still return true.
         IBaseCommUIService baseCommService = ServiceInjector.GetService<IBaseCommUIService>();

         // VarNNav42462 Changes Begin
         NanoConfig nanoLCConfigurationFromService;
         ConnectionManagerActions connectionAction;
         DialogResult result = baseCommService.ShowConnectionWizard(this, out nanoLCConfigurationFromService, out connectionAction);

         // EndUser selected Cancel, do not attempt to connect
         if (result == DialogResult.Cancel)
         {
            // A Cancel from the wizard result takes priority over the action it reports.
            return false;
         }

         switch (connectionAction)
         {
            case ConnectionManagerActions.Nothing:
               // EndUser selected Cancel, do not attempt to connect
               return false;

            case ConnectionManagerActions.NewProject:
               // EndUser selected open project or new project, connect to nanoLC now
               StartupConnectNewProject(nanoLCConfigurationFromService, ref TryAgain);
               break;

            case ConnectionManagerActions.UploadProject:
               if (!UploadProject())
               {
                  // A failed upload drops any partly loaded project, so the caller's retry starts
                  // with no project.
                  _Project = null;
                  TryAgain = true;
               }
               break;

            case ConnectionManagerActions.MergeProject:
               // EndUser simply reconnected, return
               break;

         } //end switch
         // VarNNav42462 Changes End

         return true;
      }

      //--------------------------------------------------------------------
      // Helper Function that gets the screen location of the upper right
      // corner of our MdiContainer Control.
      //--------------------------------------------------------------------
      private System.Drawing.Point GetUpperRightCornerOfMdiClient()
      {
         Rectangle parentWindowArea = this.ClientRectangle;
         // The fallback is the form's top right client corner, used when no MdiClient control is
         // found.
         System.Drawing.Point mdiTopRightCorner = new System.Drawing.Point(parentWindowArea.X + ClientRectangle.Width, 0);  //make a point for maximized screen

         foreach (Control windowControl in this.Controls)
         {
            if (windowControl is MdiClient)
            {
               // The last MdiClient in Controls wins; its Right and Top are in form client
               // coordinates, so the point is converted to screen coordinates below.
               mdiTopRightCorner = new System.Drawing.Point(((MdiClient)windowControl).Right, ((MdiClient)windowControl).Top);
            }
         }

         System.Drawing.Point screenCoords = this.PointToScreen(mdiTopRightCorner);
         return screenCoords;
      }
   }
}
