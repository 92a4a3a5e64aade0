/*
 * Lets the user pick an update package and runs a flash update through FlashUpdater, reporting
 * progress and status as it goes. The caller constructs it with a comm service and calls Setup
 * before the user presses Start. Start creates the updater, turns the Start button into a Cancel
 * button and locks the dialog until the run ends. Updater state and progress events are marshalled
 * onto the UI thread, where each stage sets the status text or asks a question whose answer goes
 * back on the event args. The cleanup stage restores the controls, reports the outcome and may
 * start another run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security;
using System.Text;
using System.Windows.Forms;

using NanoBaseComm;

using Utilities;

namespace NanoFlashUpdater
{
  internal class DlgNanoFlashUpdater : Form
  {

    #region Designer

    /// <summary>
    /// Designer container; InitializeComponent never assigns it, so it stays null and Dispose skips
    /// it.
    /// </summary>
    private System.ComponentModel.IContainer
      components = null;

    private System.Windows.Forms.Button BtnClose;
    private System.Windows.Forms.Button BtnBrowse;
    private System.Windows.Forms.TextBox FileNameTextBox;
    private System.Windows.Forms.Button BtnStart;
    private System.Windows.Forms.ProgressBar ProgressBar;
    private System.Windows.Forms.TextBox StatusTextBox;
    private System.Windows.Forms.Label FileNameLabel;
    private System.Windows.Forms.Label ProgressLabel;
    private System.Windows.Forms.Label StatusLabel;

    /// <summary>
    /// Releases the container only on an explicit Dispose (disposing true), not from a finalizer,
    /// then lets Form release the controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the controls, applies localized text and layout from the form's resources and wires
    /// the button and form events. The form's Name is set to DlgNanoFlashManager, which is also the
    /// prefix of its event handler names.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgNanoFlashUpdater));
      this.BtnClose = new System.Windows.Forms.Button();
      this.BtnBrowse = new System.Windows.Forms.Button();
      this.FileNameTextBox = new System.Windows.Forms.TextBox();
      this.BtnStart = new System.Windows.Forms.Button();
      this.ProgressBar = new System.Windows.Forms.ProgressBar();
      this.StatusTextBox = new System.Windows.Forms.TextBox();
      this.FileNameLabel = new System.Windows.Forms.Label();
      this.ProgressLabel = new System.Windows.Forms.Label();
      this.StatusLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // BtnClose
      // 
      resources.ApplyResources(this.BtnClose, "BtnClose");
      this.BtnClose.Name = "BtnClose";
      this.BtnClose.UseVisualStyleBackColor = true;
      this.BtnClose.Click += new System.EventHandler(this.BtnClose_Click);
      // 
      // BtnBrowse
      // 
      resources.ApplyResources(this.BtnBrowse, "BtnBrowse");
      this.BtnBrowse.Name = "BtnBrowse";
      this.BtnBrowse.UseVisualStyleBackColor = true;
      this.BtnBrowse.Click += new System.EventHandler(this.BtnBrowse_Click);
      // 
      // FileNameTextBox
      // 
      resources.ApplyResources(this.FileNameTextBox, "FileNameTextBox");
      this.FileNameTextBox.Name = "FileNameTextBox";
      // 
      // BtnStart
      // 
      resources.ApplyResources(this.BtnStart, "BtnStart");
      this.BtnStart.Name = "BtnStart";
      this.BtnStart.UseVisualStyleBackColor = true;
      this.BtnStart.Click += new System.EventHandler(this.BtnStart_Click);
      // 
      // ProgressBar
      // 
      resources.ApplyResources(this.ProgressBar, "ProgressBar");
      this.ProgressBar.Name = "ProgressBar";
      this.ProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
      // 
      // StatusTextBox
      // 
      resources.ApplyResources(this.StatusTextBox, "StatusTextBox");
      this.StatusTextBox.Name = "StatusTextBox";
      this.StatusTextBox.ReadOnly = true;
      // 
      // FileNameLabel
      // 
      resources.ApplyResources(this.FileNameLabel, "FileNameLabel");
      this.FileNameLabel.Name = "FileNameLabel";
      // 
      // ProgressLabel
      // 
      resources.ApplyResources(this.ProgressLabel, "ProgressLabel");
      this.ProgressLabel.Name = "ProgressLabel";
      // 
      // StatusLabel
      // 
      resources.ApplyResources(this.StatusLabel, "StatusLabel");
      this.StatusLabel.Name = "StatusLabel";
      // 
      // DlgNanoFlashManager
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.StatusLabel);
      this.Controls.Add(this.ProgressLabel);
      this.Controls.Add(this.FileNameLabel);
      this.Controls.Add(this.StatusTextBox);
      this.Controls.Add(this.ProgressBar);
      this.Controls.Add(this.BtnStart);
      this.Controls.Add(this.FileNameTextBox);
      this.Controls.Add(this.BtnBrowse);
      this.Controls.Add(this.BtnClose);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.HelpButton = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DlgNanoFlashManager";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.DlgNanoFlashManager_Load);
      this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.DlgNanoFlashManager_HelpButtonClicked);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DlgNanoFlashManager_FormClosed);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DlgNanoFlashManager_HelpRequested);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    #region Tracing

    /// <summary>
    /// Trace source that every TraceEvent call of this dialog writes to; the constructor clears its
    /// listeners when updater tracing is off.
    /// </summary>
    System.Diagnostics.TraceSource
      _TraceSrc = NanoFlashUpdater.Diagnostics.TraceSrc;

    /// <summary>
    /// Prefixes each message with the current local date and time, so "Start_Click" is written as
    /// "&lt;date time&gt;, Start_Click", then passes type, id and text to the trace source.
    /// </summary>
    void TraceEvent(System.Diagnostics.TraceEventType type, int id, string msg)
          {
              // append local date/time stamp
              msg = String.Format("{0}, {1}", DateTime.Now.ToLocalTime(), msg);
              
              _TraceSrc.TraceEvent(type, id, msg);
          }

    /// <summary>
    /// Each new dialog increments this in its constructor, and its later trace events, from Start
    /// to the Stop on close, use the current value as their id.
    /// </summary>
    static int
      s_EventId = 0;

    #endregion

    #region Private Fields

    /// <summary>
    /// Owner window for help pages; null until Setup runs.
    /// </summary>
    Control
      _Parent = null;
    /// <summary>
    /// This field and the three below are stored by Setup and handed unchanged to each FlashUpdater
    /// that StartUpdate creates.
    /// </summary>
    string
      _ConnectionString = null;
    uint
      _ComPortNumber = 0;
    BaudRate
      _BaudRate = BaudRate.BAUD_RATE_UNKNOWN;
    double
      _OscFreq = 0;
    /// <summary>
    /// Backing field of SfxPathname. It holds a full path once set through the property, but Setup
    /// stores the caller's value as given.
    /// </summary>
    string
      _SfxPathname = null;
    /// <summary>
    /// Folder the Browse dialog opens in.
    /// </summary>
    string
      _DefaultFwDirectory = null;

    /// <summary>
    /// Reads the form's own resources; used to restore the Start button caption after a run.
    /// </summary>
    System.Resources.ResourceManager
      _dlgRsrcMgr = null;

    /// <summary>
    /// Non-null only while an update runs: set in StartUpdate after the user confirms, then
    /// disposed and cleared when the CLEANUP stage ends.
    /// </summary>
    FlashUpdater
      _Updater = null;

    // flag set when BaseBootloaderAlreadyRunning message box shown
    bool
      _bBaseBootloaderAlreadyRunningMode = false;

    // flag set when base update was attempted
    bool
      _bBaseUpdateAttempted = false;

    // flags set when display update was attempted
    bool
      _bDisplayUpdateAttempted = false;
    /// <summary>
    /// This flag and the two below are set when a stage reports an error while programming the
    /// display, the base passthrough or the base application. CLEANUP uses them to add a suffix
    /// naming the failing part, and all are reset at the start of each run.
    /// </summary>
    bool
      _bErrorInDisplayProcessing = false;
    bool
      _bErrorInPassthroughProcessing = false;
    bool
      _bErrorInBaseProcessing = false;

    #endregion

    #region Public Properties

    /// <summary>
    /// Comm service passed to every FlashUpdater; the constructor rejects null.
    /// </summary>
    private NanoBaseComm.IBaseCommService _BaseCommService;

    /// <summary>
    /// Fails fast on a missing comm service, emits the Start trace event, builds the controls,
    /// resets every setting and flag, and binds the file name box to SfxPathname.
    /// </summary>
    public DlgNanoFlashUpdater(IBaseCommService baseCommService)
    {
        if (baseCommService == null) throw new System.ArgumentNullException("BaseCommService dependency");
        this._BaseCommService = baseCommService;

        // With updater tracing off, removing the listeners means later TraceEvent calls through
        // this source produce no output.
        if(!Tracer.UpdaterTraceEnabled)
          _TraceSrc.Listeners.Clear();

      s_EventId++;
      TraceEvent(System.Diagnostics.TraceEventType.Start, s_EventId, "DlgNanoFlashManager");

      InitializeComponent();

      // Built from the form type, so GetString("BtnStart.Text") returns the same localized caption
      // the designer applied.
      _dlgRsrcMgr = new System.Resources.ResourceManager( this.GetType() );

      // Repeats the field initializers; the real values come from Setup.
      _Parent = null;
      _ConnectionString = null;
      _ComPortNumber = 0;
      _BaudRate = BaudRate.BAUD_RATE_UNKNOWN;
      _OscFreq = 0;
      _SfxPathname = null;

      _bBaseBootloaderAlreadyRunningMode = false;
      _bBaseUpdateAttempted = false;
      _bDisplayUpdateAttempted = false;
      _bErrorInDisplayProcessing = false;
      _bErrorInPassthroughProcessing = false;
      _bErrorInBaseProcessing = false;

      // data bindings
      FileNameTextBox.DataBindings.Add("Text", this, "SfxPathname");
      // The box follows the property through its SfxPathnameChanged event, which Forms binding
      // finds by the <Property>Changed naming pattern. A path normalized in the setter therefore
      // shows up in the box.
      FileNameTextBox.DataBindings[0].ControlUpdateMode = ControlUpdateMode.OnPropertyChanged;
      // Typed text is written to SfxPathname only when the box validates, for example on leaving
      // it, not on every keystroke; the setter then expands it to a full path.
      FileNameTextBox.DataBindings[0].DataSourceUpdateMode = DataSourceUpdateMode.OnValidation;

      // status area
      StatusTextBox.Text = Resources.NanoMaintenance.StatusAreaStartupTextStr;
    }

    /// <summary>
    /// Must run before StartUpdate; these values are passed to every FlashUpdater created.
    /// connectionString must not be null, since ToUpper is called on it, and it is upper-cased
    /// using the current culture unless it is a device path.
    /// </summary>
    internal void Setup( Control parent, string connectionString, uint comPortNumber, BaudRate baudRate, double oscillatorFrequency, string defaultFwDirectory, string sfxPathname )
    {
      _Parent = parent;

      // For example "com3" becomes "COM3", while "/dev/ttyS0" is kept as given.
      _ConnectionString = connectionString.StartsWith("/") ? connectionString : connectionString.ToUpper();
      _ComPortNumber = comPortNumber;
      _BaudRate = baudRate;
      _OscFreq = oscillatorFrequency;
      _SfxPathname = sfxPathname;
      
      _DefaultFwDirectory = defaultFwDirectory;

      // Logs each setting so a trace shows what the following run was configured with.
      TraceEvent(System.Diagnostics.TraceEventType.Information, s_EventId, "  Connection String    : \"" + _ConnectionString     + "\"" );
      TraceEvent(System.Diagnostics.TraceEventType.Information, s_EventId, "  COM Port Number      : "  + _ComPortNumber            );
      TraceEvent(System.Diagnostics.TraceEventType.Information, s_EventId, "  Baud Rate            : "  + _BaudRate                 );
      TraceEvent(System.Diagnostics.TraceEventType.Information, s_EventId, "  Oscillator Frequency : "  + _OscFreq                  );
      TraceEvent(System.Diagnostics.TraceEventType.Information, s_EventId, "  SFX Pathname         : "  + _SfxPathname              );
    }

    /// <summary>
    /// Bound to the file name box; the setter expands the value to a full path and raises
    /// SfxPathnameChanged so the box shows the result.
    /// </summary>
    public String SfxPathname
    {
      get
      {
        return _SfxPathname;
      }
      set
      {
        // Unchanged text is not taken again (Mono's binding pushes it on every validation).
        if (value == _SfxPathname) return;
        try 
        {
          // Relative input resolves against the process's current directory, so "fw.exe" in
          // C:\Work becomes "C:\Work\fw.exe". Empty or invalid input throws and leaves the old
          // value in place.
          _SfxPathname = Path.GetFullPath(value);

             // Raised only when someone listens, which the text box binding does.
             if (SfxPathnameChanged != null)
             {
                //Report that our value changed to the data context.
                TraceEvent(System.Diagnostics.TraceEventType.Information, s_EventId, "DlgNanoFlashManager.SfxPathname = " + _SfxPathname);
                SfxPathnameChanged(this, EventArgs.Empty);
             }
        }

        catch (System.Security.SecurityException sec)
        {
          // Logs the previous value, since the assignment above did not happen, and shows the
          // error instead of rethrowing, so the exception does not reach the binding.
          TraceEvent(System.Diagnostics.TraceEventType.Error, s_EventId, "DlgNanoFlashManager.SfxPathname permissionsError: " + _SfxPathname);
          MessageBox.Show( sec.Message, Resources.NanoMaintenance.PermissionsErrorStr, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        catch (System.Exception ex)
        {
          // Any other failure of GetFullPath lands here and is reported as a file name error.
          TraceEvent(System.Diagnostics.TraceEventType.Error, s_EventId, "DlgNanoFlashManager.SfxPathname filenameError: " + _SfxPathname);
          MessageBox.Show( ex.Message,  Resources.NanoMaintenance.FilenameErrorStr, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    }

    #endregion

    #region Private Methods and Overrides
    
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
    }

    private void BtnClose_Click(object sender, EventArgs e)
    {
      // Close() generates FormClosed event, which generates Stop trace event
      this.Close();
    }

    /// <summary>
    /// Lets the user pick an existing .exe, or any file, and assigns it through the property so it
    /// is normalized and shown in the box.
    /// </summary>
    private void BtnBrowse_Click(object sender, EventArgs e)
    {
      OpenFileDialog
        ofDlg = new OpenFileDialog();

      ofDlg.InitialDirectory = _DefaultFwDirectory;
      ofDlg.Filter = "exe files (*.exe)|*.exe|All files (*.*)|*.*";
      ofDlg.FilterIndex = 1;
      // Restores the current directory after the dialog closes, so paths typed into the box later
      // resolve as before.
      ofDlg.RestoreDirectory = true;
      // With this, OK only returns an existing file; StartUpdate still checks existence again
      // before running.
      ofDlg.CheckFileExists = true;
      ofDlg.CheckPathExists = true;
      ofDlg.DereferenceLinks = true;
      ofDlg.Multiselect = false;
      ofDlg.ValidateNames = true;

      if (ofDlg.ShowDialog() == DialogResult.OK)
      {
        this.SfxPathname = ofDlg.FileName;
      }
    }

    /// <summary>
    /// Cancel handler attached only while a run is active. The button is disabled at once so the
    /// request is sent once, and it is re-enabled when the CLEANUP stage ends.
    /// </summary>
    private void BtnStart_Click_Cancel(object sender, EventArgs e)
    {
      this.BtnStart.Enabled = false;
      _Updater.CancelUpdate();
    }

    private void BtnStart_Click(object sender, EventArgs e)
    {
      TraceEvent(System.Diagnostics.TraceEventType.Information, s_EventId, "DlgNanoFlashManager Start_Click");
      StartUpdate();
    }

    /// <summary>
    /// Runs when Start is pressed and again when the user accepts a retry at the end of CLEANUP;
    /// each run asks for confirmation first.
    /// </summary>
    private void StartUpdate()
    {
      // restore effect of Filename_TextChange event handler 
      this.SfxPathname = this.SfxPathname;

      // A missing file with a non-blank name is reported below; a blank name does nothing.
      if (File.Exists(SfxPathname))
      {
        // display confirm and cancel. if cancelled return
        DialogResult
          confirmResult = MessageBox.Show(
          this,
          Resources.NanoMaintenance.UpdateConfirmStart,
          Text,
          MessageBoxButtons.OKCancel,
          MessageBoxIcon.Warning);

        if (confirmResult == DialogResult.OK)
        {
          // Takes the settings stored by Setup; a run started before Setup gets the constructor
          // defaults.
          _Updater = new FlashUpdater(this._BaseCommService, _ConnectionString, _ComPortNumber, _BaudRate, _OscFreq, _SfxPathname);

          ProgressBar.Minimum = 0;
          // A fixed scale of 1000 lets progress from any updater maximum map onto the bar in steps
          // of a tenth of a percent.
          ProgressBar.Maximum = 1000;
          ProgressBar.Value = 0;

          // Delegate equality compares target and method, so removing a new delegate unhooks the
          // one added earlier; the same swap runs in reverse at CLEANUP.
          BtnStart.Click -= new EventHandler(BtnStart_Click);
          BtnStart.Click += new EventHandler(BtnStart_Click_Cancel);
          BtnStart.Text = Resources.NanoMaintenance.StartButtonAltTextStr;
          // The Close button and control box stay off until the run ends, so the dialog cannot be
          // closed mid-update.
          BtnClose.Enabled = false;
          this.ControlBox = false;

          BtnBrowse.Enabled = false;

          // Per-run flags are reset so a retry does not inherit the previous run's results; the
          // bootloader-already-running flag is not reset here.
          _bBaseUpdateAttempted = false;
          _bDisplayUpdateAttempted = false;
          _bErrorInDisplayProcessing = false;
          _bErrorInPassthroughProcessing = false;
          _bErrorInBaseProcessing = false;

          // Subscribed before BeginUpdate so no early event is missed.
          _Updater.StateChangeEvent += OnUpdaterStateChanged;
          _Updater.ProgressChangeEvent += OnUpdaterProgressChanged;

          _Updater.BeginUpdate();
        }
      }
      else
      {
        String sfxpath = SfxPathname.Trim();
        if (sfxpath.Length > 0)
        {
          TraceEvent(System.Diagnostics.TraceEventType.Error, s_EventId, "DlgNanoFlashManager Start_Click Update Package not found: " + _SfxPathname);

          MessageBox.Show(
            Resources.NanoMaintenance.UpdatePackageNotFoundStr + "\n" + Resources.NanoMaintenance.MissingFileStr + Resources.NanoMaintenance.StatusTextDelimeterStr + sfxpath,
            Resources.NanoMaintenance.UpdateErrorTitleStr,
            MessageBoxButtons.OK,
            MessageBoxIcon.Error);
        }
      }
    }

    /// <summary>
    /// Maps updater progress onto the bar's 0..1000 scale: 37 of 200 gives 0.185, so 185. The new
    /// value is kept only if it is not below the current one and not above the maximum, so the bar
    /// never moves back during a run.
    /// </summary>
    private void OnUpdaterProgressChanged(Object sender, FlashUpdater.Progress.ChangeEventArgs args )
    {
      // Events can arrive on another thread; Invoke re-enters this handler on the UI thread and
      // blocks the caller until it returns.
      if (StatusTextBox.InvokeRequired)
      {
        EventHandler<FlashUpdater.Progress.ChangeEventArgs> d = new EventHandler<FlashUpdater.Progress.ChangeEventArgs>(OnUpdaterProgressChanged);
        this.Invoke(d, new object[] { sender, args });
      }
      else
      {
        double
          percentageBeforeUpdate = (double) ProgressBar.Value / ProgressBar.Maximum;          
        double
          percentageAfterUpdate = (double) args.ProgressValue / args.ProgressMaximum;
          
        int
          newValue = (int) ( percentageAfterUpdate * ProgressBar.Maximum );

        if( (newValue <= ProgressBar.Maximum) && (newValue >= ProgressBar.Value) )
        {
          ProgressBar.Value = newValue;
        }
      }
    }

    /// <summary>
    /// Turns each updater state change into UI: status text per stage, yes/no prompts for the
    /// WAIT_FOR_INPUT stages, and, at the end of CLEANUP, the result message, control reset and
    /// optional retry.
    /// </summary>
    private void OnUpdaterStateChanged(Object sender, FlashUpdater.State.ChangeEventArgs args)
    {
      // Invoke is synchronous, so answers written to args below are set before the raising thread
      // continues.
      if (StatusTextBox.InvokeRequired)
      {
        EventHandler<FlashUpdater.State.ChangeEventArgs> d = new EventHandler<FlashUpdater.State.ChangeEventArgs>(OnUpdaterStateChanged);
        this.Invoke(d, new object[] { sender, args });
      }
      else
      {
          // Cast so CLEANUP can unsubscribe from the updater that raised the event.
          FlashUpdater 
            flashUpdater = (FlashUpdater) sender;
          FlashUpdater.State
            currFlashState = args.State;
          FlashUpdater.StageT
            currStage = currFlashState.Stage;
          FlashUpdater.ConnectionModeT
            currBaseConnModeT = currFlashState.BaseConnectionMode;
          FlashUpdater.ConnectionStateT
            currBaseConnState = currFlashState.BaseConnectionState;
          FlashUpdater.ConnectionModeT
            currDisplayConnModeT = currFlashState.DisplayConnectionMode;
          FlashUpdater.ConnectionStateT
            currDisplayConnState = currFlashState.DisplayConnectionState;
          FlashUpdater.StatusT
            currOverallStatus = currFlashState.OverallStatus;
          FlashUpdater.StatusT
            currStageStatus = currFlashState.StageStatus;
          FlashUpdater.RunStateT
            currRunState = currFlashState.StageRunState;
          String
             statusStr = null;

          switch (currStage)
          {
            case FlashUpdater.StageT.INITIALIZE:
                StatusTextBox.Text = Resources.NanoMaintenance.FlashUpdateStartingStr;
              break;

            case FlashUpdater.StageT.GET_DEVICE_CONFIG:
                StatusTextBox.Text = Resources.NanoMaintenance.GettingDeviceConfigurationStr;
              break;

            case FlashUpdater.StageT.PROCESS_SFX:
                StatusTextBox.Text = Resources.NanoMaintenance.ProcessingSfxStr;
              break;

            // The display status is the stage caption and delimiter, then at most one detail. It
            // is picked in order: the missing-passthrough warning, display bootloader progress
            // while the base is disconnected, or the base passthrough connection state.
            case FlashUpdater.StageT.PROGRAM_DISPLAY:
              _bDisplayUpdateAttempted = true;
              statusStr = Resources.NanoMaintenance.ProgrammingDisplayStr;
              statusStr += Resources.NanoMaintenance.StatusTextDelimeterStr;

              if (currStageStatus == FlashUpdater.StatusT.WARNING_NO_PASSTHROUGH_CONNECTION)
              {
                statusStr += Resources.NanoMaintenance.WarningNoPassthroughConnectionStr;
              }
              else if ((currDisplayConnModeT == FlashUpdater.ConnectionModeT.BOOTLOADER_CONNECTION) &&
                       (currBaseConnState == FlashUpdater.ConnectionStateT.DISCONNECTED))
              {
                // Reuses the bootloader wording with the display's connection state and mode.
                ProcessBootloaderMode(currFlashState.DisplayConnectionState, currFlashState.DisplayConnectionMode, args, "DisplayConnectionMode", ref statusStr);
              }
              else if (currBaseConnModeT == FlashUpdater.ConnectionModeT.PASSTHROUGH_CONNECTION)
              {
                switch (currBaseConnState)
                {
                  case FlashUpdater.ConnectionStateT.CONNECTING:
                    statusStr += Resources.NanoMaintenance.ConnectingToPassthroughStr;
                    break;
                  case FlashUpdater.ConnectionStateT.CONNECTED:
                    statusStr += Resources.NanoMaintenance.ConnectedToPassthroughStr;
                    break;
                  case FlashUpdater.ConnectionStateT.DISCONNECTING:
                    statusStr += Resources.NanoMaintenance.DisconnectingFromPassthroughStr;
                    break;
                  case FlashUpdater.ConnectionStateT.DISCONNECTED:
                    statusStr += Resources.NanoMaintenance.DisconnectedFromPassthroughStr;
                    break;
                  case FlashUpdater.ConnectionStateT.DISCONNECTION_FAILED:
                    statusStr += Resources.NanoMaintenance.DisconnectionFailureFromPassthroughStr;
                    break;
                }
              }

              // Any error during this stage marks the display as the failing part for the CLEANUP
              // message.
              if (FlashUpdater.State.IsError(currStageStatus))
              {
                _bErrorInDisplayProcessing = true;
              }

              StatusTextBox.Text = statusStr;
              break;

            // Both base stages share the bootloader wording; they differ only in the caption, the
            // attempted flag and which error flag is set.
            case FlashUpdater.StageT.PROGRAM_BASE_PASSTHROUGH:
            case FlashUpdater.StageT.PROGRAM_BASE_APPLICATION:
              if (currStage == FlashUpdater.StageT.PROGRAM_BASE_APPLICATION)
              {
                // Only the application stage counts as a base update attempt for the success
                // handling in CLEANUP.
                _bBaseUpdateAttempted = true;
                statusStr = Resources.NanoMaintenance.ProgrammingBaseApplicationStr;
              }
              else
              {
                statusStr = Resources.NanoMaintenance.ProgrammingBasePassthroughStr;
              }

              statusStr += Resources.NanoMaintenance.StatusTextDelimeterStr;
              ProcessBootloaderMode(currBaseConnState, currBaseConnModeT, args, "BaseConnectionMode", ref statusStr );

              if (FlashUpdater.State.IsError(currStageStatus))
              {
                if (currStage == FlashUpdater.StageT.PROGRAM_BASE_APPLICATION)
                  _bErrorInBaseProcessing = true;
                else
                  _bErrorInPassthroughProcessing = true;
              }

              StatusTextBox.Text = statusStr;
              break;

            case FlashUpdater.StageT.CLEANUP:
              // Cleanup acts only once it reports ENDED; other run states of this stage change
              // nothing.
              if (currRunState == FlashUpdater.RunStateT.ENDED)
              {
                // Fills the bar whatever the outcome.
                ProgressBar.Value = ProgressBar.Maximum;
                bool retryFlashUpdate = false;
                if (currOverallStatus == FlashUpdater.StatusT.SUCCESS)
                {
                  // Close then ends the dialog with OK: the caller's view of the device is out of date.
                  BtnClose.DialogResult = DialogResult.OK;
                  // After the bootloader-already-running path, a successful base update asks
                  // whether the display should be updated too, and Yes asks for a power cycle and
                  // starts a new run. This flag is cleared only on success, so a failed or
                  // cancelled run leaves it set for the next one.
                  if (_bBaseBootloaderAlreadyRunningMode)
                  {
                    _bBaseBootloaderAlreadyRunningMode = false;

                    if (_bBaseUpdateAttempted)
                    {
                      DialogResult dlgResult;

                      StatusTextBox.Text = Resources.NanoMaintenance.FlashUpdateCompletedSuccessStr;

                      // query if display update is needed
                      dlgResult = MessageBox.Show(
                        Resources.NanoMaintenance.BaseOnlyUpdateSuccessful1Str + "\n\n" + Resources.NanoMaintenance.BaseOnlyUpdateSuccessful2Str,
                        this.Text,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Information);

                      if (dlgResult == DialogResult.Yes)
                      {
                        retryFlashUpdate = true;

                        dlgResult = MessageBox.Show(
                          Resources.NanoMaintenance.PowerCycleToProgramDisplay1Str + "\n\n" + Resources.NanoMaintenance.PowerCycleToProgramDisplay2Str,
                          this.Text,
                          MessageBoxButtons.OK,
                          MessageBoxIcon.Information);
                      }
                      else
                      {
                        dlgResult = MessageBox.Show(
                          Resources.NanoMaintenance.UpdateSuccessfulMsgBoxStr,
                          this.Text,
                          MessageBoxButtons.OK,
                          MessageBoxIcon.Information);
                      }

                      StatusTextBox.Text = Resources.NanoMaintenance.FlashUpdateCompletedSuccessStr;
                    }
                    else
                    {
                      StatusTextBox.Text = Resources.NanoMaintenance.StatusAreaStartupTextStr;
                    }
                  }
                  else if ((_bDisplayUpdateAttempted && !_bBaseUpdateAttempted) ||
                            (!_bDisplayUpdateAttempted && !_bBaseUpdateAttempted))
                  {
                    // A run that programmed no base application resets the status text without a
                    // message; only a run with a base update shows the success box below.
                    StatusTextBox.Text = Resources.NanoMaintenance.StatusAreaStartupTextStr;
                  }
                  else
                  {
                    MessageBox.Show(
                          Resources.NanoMaintenance.UpdateSuccessfulMsgBoxStr,
                          this.Text,
                          MessageBoxButtons.OK,
                          MessageBoxIcon.Information);
                    StatusTextBox.Text = Resources.NanoMaintenance.FlashUpdateCompletedSuccessStr;
                  }
                }
                else if (currOverallStatus == FlashUpdater.StatusT.CANCELLED)
                {
                  StatusTextBox.Text = Resources.NanoMaintenance.FlashUpdateCancelledStr;
                }
                else
                {
                  // Every error status offers a retry except an invalid package; a status not
                  // listed gets the unknown-error text.
                  bool bAllowRetry;

                  StatusTextBox.Text = Resources.NanoMaintenance.FlashUpdateAbortedStr + Resources.NanoMaintenance.StatusTextDelimeterStr;
                  bAllowRetry = true;
                  switch (currOverallStatus)
                  {
                    case FlashUpdater.StatusT.ERROR_CONNECT_FAILED:
                      StatusTextBox.Text += Resources.NanoMaintenance.ErrorConnectionStr;
                      break;
                    case FlashUpdater.StatusT.ERROR_ERASE_FAILED:
                      StatusTextBox.Text += Resources.NanoMaintenance.ErrorFwEraseStr;
                      break;
                    case FlashUpdater.StatusT.ERROR_INVALID_SFX_FILE:
                      StatusTextBox.Text += Resources.NanoMaintenance.ErrorInvalidSfxFileStr;
                      bAllowRetry = false;
                      break;
                    case FlashUpdater.StatusT.ERROR_SET_BOOTLOADMODE_FAILED:
                      StatusTextBox.Text += Resources.NanoMaintenance.ErrorSetBootloaderModeStr;
                      break;
                    case FlashUpdater.StatusT.ERROR_SFX_EXTRACTION_FAILED:
                      StatusTextBox.Text += Resources.NanoMaintenance.ErrorUpdateExeExecutionStr;
                      break;
                    case FlashUpdater.StatusT.ERROR_VERIFICATION_FAILED:
                      StatusTextBox.Text += Resources.NanoMaintenance.ErrorFwVerifyStr;
                      break;
                    case FlashUpdater.StatusT.ERROR_WRITE_FAILED:
                      StatusTextBox.Text += Resources.NanoMaintenance.ErrorFwWriteStr;
                      break;
                    default:
                      StatusTextBox.Text += Resources.NanoMaintenance.ErrorUnknownStr;
                      break;

                  }
                  // Only one suffix is added, with base errors checked first, then display, then
                  // passthrough.
                  if (_bErrorInBaseProcessing)
                  {
                    StatusTextBox.Text += Resources.NanoMaintenance.StatusTextDelimeterStr;
                    StatusTextBox.Text += Resources.NanoMaintenance.BaseErrorSuffixStr;
                  }
                  else if (_bErrorInDisplayProcessing)
                  {
                    StatusTextBox.Text += Resources.NanoMaintenance.StatusTextDelimeterStr;
                    StatusTextBox.Text += Resources.NanoMaintenance.DisplayErrorSuffixStr;
                  }
                  else if (_bErrorInPassthroughProcessing)
                  {
                    StatusTextBox.Text += Resources.NanoMaintenance.StatusTextDelimeterStr;
                    StatusTextBox.Text += Resources.NanoMaintenance.PassthroughErrorSuffixStr;
                  }

                  DialogResult
                    dlgResult = MessageBox.Show(
                              bAllowRetry ? Resources.NanoMaintenance.UpdateUnsuccessfulMgsBoxStr : Resources.NanoMaintenance.UpdateUnsuccessfulNoRetryMgsBoxStr,
                              this.Text,
                              bAllowRetry ? MessageBoxButtons.YesNo : MessageBoxButtons.OK,
                              bAllowRetry ? MessageBoxIcon.Question : MessageBoxIcon.Error);
                  // Yes starts a new run, but only after the controls are restored below.
                  retryFlashUpdate = (dlgResult == DialogResult.Yes);
                }

                //Remove ourselves from the list of event listeners. 
                flashUpdater.StateChangeEvent -= OnUpdaterStateChanged;
                // The updater is unsubscribed and the UI restored before disposal, so a retry
                // starts from the same state as a first Start click.
                flashUpdater.ProgressChangeEvent -= OnUpdaterProgressChanged;

                // Restores the designer caption that the Cancel text replaced.
                BtnStart.Text = _dlgRsrcMgr.GetString("BtnStart.Text");
                BtnClose.Enabled = true;
                this.ControlBox = true;
                BtnBrowse.Enabled = true;
                BtnStart.Enabled = true;

                BtnStart.Click -= new EventHandler(BtnStart_Click_Cancel);
                BtnStart.Click += new EventHandler(BtnStart_Click);

                // Disposed from inside its own event handler and cleared, so only a retry creates
                // a new updater.
                _Updater.Dispose();
                _Updater = null;

                if (retryFlashUpdate)
                {
                  StartUpdate();
                }
              }
              break;

            case FlashUpdater.StageT.WAIT_FOR_PASSTHROUGH_POWER_RESET:
              // Shows the power-cycle prompt only while the stage is running and not cancelled.
              if ((currStageStatus != FlashUpdater.StatusT.CANCELLED) &&
                  (currRunState == FlashUpdater.RunStateT.RUNNING))
              {
                DialogResult
                  promptResult = MessageBox.Show(
                  Resources.NanoMaintenance.PowerCyclePrompt + "\n" + Resources.NanoMaintenance.PressOkSolidLight,
                  this.Text,
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Warning);

                if (promptResult == DialogResult.Cancel)
                {
                  _Updater.CancelUpdate();
                }
              }
              break;

            // The mismatch warning offers no choice: after OK, the answer is always recorded as
            // No.
            case FlashUpdater.StageT.WAIT_FOR_INPUT_BASE_ID_MISMATCH:
              if (currRunState == FlashUpdater.RunStateT.RUNNING)
              {
                 MessageBox.Show(
                  Resources.NanoMaintenance.BaseIDMismatchPrompt,
                  this.Text,
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Warning);

                args.IsNoOrCancel = true;
              }
              break;

            case FlashUpdater.StageT.CHECK_IF_BOOTLOADER_NOT_ALREADY_RUNNING:
              StatusTextBox.Text = Resources.NanoMaintenance.CheckIfBootloaderRunningStr;
              break;

            // Marks this run as a bootloader-already-running run for the success handling in
            // CLEANUP, whatever the answer. No shows a follow-up notice and records a No answer.
            case FlashUpdater.StageT.WAIT_FOR_INPUT_BOOTLOADER_ALREADY_RUNNING:
              if (currRunState == FlashUpdater.RunStateT.RUNNING)
              {
                  DialogResult
                    dlgResult;

                  String
                    dlgMsgStr = null;

                  _bBaseBootloaderAlreadyRunningMode = true;

                  dlgMsgStr = Resources.NanoMaintenance.BootloaderAlreadyRunning1Str + "\n\n" + Resources.NanoMaintenance.BootloaderAlreadyRunning2Str;
                  dlgResult = MessageBox.Show(dlgMsgStr, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                  if (dlgResult == DialogResult.No)
                  {
                    dlgMsgStr = Resources.NanoMaintenance.BootloaderAlreadyRunning3Str + "\n\n" + Resources.NanoMaintenance.BootloaderAlreadyRunning4Str;
                    dlgResult = MessageBox.Show(dlgMsgStr, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    args.IsNoOrCancel = true;
                  }
              }
              break;

            // Shows the current and new base versions, with a missing current version shown as
            // "Unknown". The wording changes when display programming has already failed in this
            // run, and No is recorded on args.
            case FlashUpdater.StageT.WAIT_FOR_INPUT_QUERY_IF_UPDATE_BASE:
              if (currRunState == FlashUpdater.RunStateT.RUNNING)
              {
                    String
                      currBaseRev = currFlashState._BaseRevision == null ? "Unknown" : currFlashState._BaseRevision.ToString();

                    DialogResult
                      userDialogResult;

                    String
                      dlgMsgStr = _bErrorInDisplayProcessing ? Resources.NanoMaintenance.QueryIfUpdateBaseWhenDisplayErrorStr : Resources.NanoMaintenance.QueryIfUpdateBaseStr;

                    dlgMsgStr +=  "\n\n" +
                                  Resources.NanoMaintenance.ExistingBaseFwVersionStr + currBaseRev + "\n" +
                                  Resources.NanoMaintenance.NewBaseFwVersionStr + currFlashState._BaseFileRevision;

                    // query if base update is needed
                    userDialogResult = MessageBox.Show(
                        dlgMsgStr,
                        this.Text,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);

                    if (userDialogResult == DialogResult.No)
                    {
                      args.IsNoOrCancel = true;
                    }
              }
              break;

            // Same as the base query but for the display, without the display-error wording.
            case FlashUpdater.StageT.WAIT_FOR_INPUT_QUERY_IF_UPDATE_DISPLAY:
              if (currRunState == FlashUpdater.RunStateT.RUNNING)
              {
                    String
                      currDisplayRev = currFlashState._DisplayRevision == null ? "Unknown" : currFlashState._DisplayRevision.ToString();

                    DialogResult
                      userDialogResult;

                    String
                      dlgMsgStr = Resources.NanoMaintenance.QueryIfUpdateDisplayStr+
                                  "\n\n" +
                                  Resources.NanoMaintenance.ExistingDisplayFwVersionStr + currDisplayRev + "\n" +
                                  Resources.NanoMaintenance.NewDisplayFwVersionStr + currFlashState._DisplayFileRevision;

                    // query if display update is needed
                    userDialogResult = MessageBox.Show(
                        dlgMsgStr,
                        this.Text,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);

                    if (userDialogResult == DialogResult.No)
                    {
                      args.IsNoOrCancel = true;
                    }
              }
              break;
          }
      }
    }

    /// <summary>
    /// Appends bootloader detail to io_Text. In bootloader-connection mode only entering or entered
    /// is reported. Otherwise the connection state is reported and, once connected, the bootloader
    /// step with its erase block or hex address. Values not listed append nothing, so the text then
    /// ends with the delimiter.
    /// </summary>
    private void ProcessBootloaderMode(FlashUpdater.ConnectionStateT connectionState, FlashUpdater.ConnectionModeT connectionMode, FlashUpdater.State.ChangeEventArgs args, String connectionModeStr, ref String io_Text)
    {
        FlashUpdater.BootloaderModeT
          currBootloadMode = args.State.BootLoaderMode;

        if (connectionMode == FlashUpdater.ConnectionModeT.BOOTLOADER_CONNECTION)
        {
          switch (currBootloadMode)
          {
            default:
              break;

            case FlashUpdater.BootloaderModeT.ENTERING_BOOTLOADER_MODE:
              io_Text += Resources.NanoMaintenance.EnteringBootloaderModeStr;
              break;

            case FlashUpdater.BootloaderModeT.IDLE_ENTERED_BOOTLOADER_MODE:
              io_Text += Resources.NanoMaintenance.EnteredBootloaderModeStr;
              break;
          }
        }
        else
        {
          switch (connectionState)
          {
            default:
              break;

            case FlashUpdater.ConnectionStateT.CONNECTING:
              io_Text += Resources.NanoMaintenance.ConnectingToBootloaderStr;
              break;

            case FlashUpdater.ConnectionStateT.CONNECTED:
              switch (currBootloadMode)
              {
                default:
                  break;

                case FlashUpdater.BootloaderModeT.IDLE_ENTERED_BOOTLOADER_MODE:
                  io_Text += Resources.NanoMaintenance.ConnectedToBootloaderStr;
                  break;

                case FlashUpdater.BootloaderModeT.ERASING:
                  // The last erased block is appended in decimal.
                  io_Text += (Resources.NanoMaintenance.ErasingFwStr + " " + args.State.LastErasedBlock);
                  break;

                case FlashUpdater.BootloaderModeT.IDLE_ERASED:
                  io_Text += Resources.NanoMaintenance.EraseFwCompleteStr;
                  break;

                case FlashUpdater.BootloaderModeT.WRITING:
                  // The address is shown in upper-case hex, so 4096 appears as "0x1000".
                  io_Text += Resources.NanoMaintenance.WritingFwStr + " 0x" + args.State.LastAddressWritten.ToString("X");
                  break;

                case FlashUpdater.BootloaderModeT.IDLE_WRITTEN:
                  io_Text += Resources.NanoMaintenance.WritingFwCompleteStr;
                  break;

                case FlashUpdater.BootloaderModeT.VERIFYING:
                  io_Text += Resources.NanoMaintenance.VerifyingFwStr + " 0x" + args.State.LastAddressVerified.ToString("X");
                  break;

                case FlashUpdater.BootloaderModeT.IDLE_VERIFIED:
                  io_Text += Resources.NanoMaintenance.VerifyFwCompleteStr;
                  break;

              }
              break;

            case FlashUpdater.ConnectionStateT.DISCONNECTING:
              io_Text += Resources.NanoMaintenance.DisconnectingFromBootloaderStr;
              break;

            case FlashUpdater.ConnectionStateT.DISCONNECTED:
              io_Text += Resources.NanoMaintenance.DisconnectedFromBootloaderStr;
              break;

            case FlashUpdater.ConnectionStateT.DISCONNECTION_FAILED:
              io_Text += Resources.NanoMaintenance.DisconnectionFailureFromBootloaderStr;
              break;
          }
        }
    }

    private void DlgNanoFlashManager_Load(object sender, EventArgs e)
    {

    }

    // Final clean-up: form closed
    private void DlgNanoFlashManager_FormClosed(object sender, FormClosedEventArgs e)
    {
      // Closes the trace span opened by the Start event in the constructor.
      TraceEvent(System.Diagnostics.TraceEventType.Stop, s_EventId, "DlgNanoFlashManager");
    }

    // event handler delegate
    public event EventHandler SfxPathnameChanged;

    /// <summary>
    /// Cancelling stops the form from switching to its context-help cursor after the topic is
    /// shown.
    /// </summary>
    private void DlgNanoFlashManager_HelpButtonClicked(object sender, CancelEventArgs e)
    {
      Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[HelpID.Dialog_FlashManager]);
      e.Cancel = true;
    }

    /// <summary>
    /// F1 opens the same dialog topic, owned by the window given to Setup.
    /// </summary>
    private void DlgNanoFlashManager_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[HelpID.Dialog_FlashManager]);
    }

    #endregion

  }

}
