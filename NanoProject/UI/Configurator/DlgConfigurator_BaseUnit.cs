/*
 * Edits a base unit's settings in the loaded configuration: the two high-speed counters, the
 * analog input scale factors, the module in base slot 1, and the Modbus and real-time clock
 * settings. Setup stores the host, the configuration, the module lists and the base unit's row,
 * and it must run before the form is shown because the Load handler reads all of them. Load fills
 * the controls from the configuration and builds a private DataSet that feeds the six HSC combo
 * boxes. The serial port and clock sub-dialogs work on the _ModbusConfig and _RTC_Config objects
 * this form creates, and the summary labels are rebuilt from those objects. The configuration is
 * written only in btnOK_Click, and FormClosing disposes the data objects that Load created.
 */
#region Using directives

using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Utilities;
using NanoProject.UI.Resources;
using System.ComponentModel;


#endregion

namespace NanoProject.UI.Configurator
{
   internal sealed partial class DlgConfigurator_BaseUnit : Form
   {
      #region Constructors

      public DlgConfigurator_BaseUnit ()
      {
         // Builds the controls and connects the Load, FormClosing, Help and click handlers; the
         // fields those handlers read stay null until Setup runs.
         InitializeComponent ();
      }

      #endregion

      #region Public methods

      /// <summary>
      /// cboViews is indexed by (int)ModuleTypes, and each view's rows need ID, ModelNumber,
      /// HardwareID and RequiresConfig columns for WireCombo and the slot handlers.
      /// selectedBaseItem must supply ModelNumber and Description, which Load shows.
      /// </summary>
      public void Setup (IHost host,
                         NanoConfig configuration,
                         DataView[] cboViews,
                         DataRowView selectedBaseItem)
      {
         _Host = host;
         _Parent = host.DialogOwner;
         _Configuration = configuration;
         // The sub-dialogs edit these separate objects built from the configuration's current
         // Modbus and clock settings, and btnOK_Click hands them to the configuration; a cancel
         // never assigns them.
         _ModbusConfig = new NanoConfig.ModbusConfig (_Configuration.Modbus);
         _RTC_Config = new NanoConfig.RTC_Config (_Configuration.RealTimeClock);
         _CboModuleViews = cboViews;
         _BaseInfoRow = selectedBaseItem;

         // While the host is online every top-level control starts disabled, which makes the
         // dialog read-only; the block below then re-enables only what is needed.
         foreach (Control ctl in this.Controls)
         {
            ctl.Enabled = (! host.IsOnline);
         }
         // The option slot group is enabled again so its configure button can still be used, with
         // the group greyed and the buttons kept in normal text, while the slot combos and both
         // HSC groups stay disabled.
         if (host.IsOnline)
         {
            grpOptionSlots.Enabled = true;
            grpOptionSlots.ForeColor = SystemColors.GrayText;
            btnConfigureBaseSlot1.ForeColor = SystemColors.ControlText;
            btnConfigureRTC.ForeColor = SystemColors.ControlText;
            cboBaseSlot1.Enabled = false;
            cboBaseSlot2.Enabled = false;
            grpHSC0.Enabled = false;
            grpHSC1.Enabled = false;
         }
         // Cancel stays usable in both states; online it is relabelled Close because nothing can
         // be edited.
         btnCancel.Enabled = true;
         if (host.IsOnline)
         {
            btnCancel.Text = Resources.Resources.Close;
         }
      }

      #endregion

      #region Private methods

      /// <summary>
      /// Runs after Setup when the form is first shown and loads every control from _Configuration.
      /// </summary>
      private void DlgConfigurator_BaseUnit_Load (object sender, EventArgs e)
      {
         lblBaseModelTxt.Text = Convert.ToString (_BaseInfoRow["ModelNumber"]);
         lbDescriptionTxt.Text = Convert.ToString (_BaseInfoRow["Description"]);

         // Setup the HSC related controls.
         chkHSC0Enabled.Checked = _Configuration.HSC[0].Mode != NanoConfig.HSCModes.Disabled;
         // Setting Checked in code does not raise Click, so the handler is called directly to
         // enable or disable the HSC controls to match the loaded mode.
         chkHSC0Enabled_Click (this, e);
         chkHSC1Enabled.Checked = _Configuration.HSC[1].Mode != NanoConfig.HSCModes.Disabled;
         chkHSC1Enabled_Click (this, e);

         //
         // Create a 'local' data set for the ComboBoxes that need to display a list of
         // options. We will create one table and multiple views of this table.
         //
         _CboDS = new DataSet ();
         // Six views, one for each HSC combo: entries 0 and 1 are the two Mode combos, 2 and 3 the
         // Match combos, 4 and 5 the Output combos.
         _CboLocalViews = new DataView[6];
         _CboDS.Tables.Add ("Mode");
         var dcol = _CboDS.Tables[0].Columns;
         dcol.Add ("ID", typeof(Int32));
         dcol.Add ("Name", typeof(string));
         var drow = _CboDS.Tables[0].Rows;
         drow.Add (Convert.ToInt32 (NanoConfig.HSCModes.Rising_Edge), Resources.Resources.Configurator_HSCMode_1);
         drow.Add (Convert.ToInt32 (NanoConfig.HSCModes.Falling_Edge), Resources.Resources.Configurator_HSCMode_2);
         drow.Add (Convert.ToInt32 (NanoConfig.HSCModes.Both_Edges), Resources.Resources.Configurator_HSCMode_3);
         // 1. HSC-0 Mode
         cboHSC0Mode.ValueMember = "ID";
         cboHSC0Mode.DisplayMember = "Name";
         _CboLocalViews[0] = _CboDS.Tables[0].DefaultView;
         cboHSC0Mode.DataSource = _CboLocalViews[0];
         // Disabled has no row in the Mode table, so a disabled counter shows the first row
         // (rising edge) while its checkbox is cleared; enabling it later starts from that choice.
         if (_Configuration.HSC[0].Mode == NanoConfig.HSCModes.Disabled)
         {
            cboHSC0Mode.SelectedIndex = 0;
         }
         else
         {
            // Linear search for the row whose ID equals the configured mode; if none matches, the
            // combo keeps the selection that binding gave it.
            var modeview = _CboLocalViews[0].GetEnumerator ();
            while (modeview.MoveNext ())
            {
               var hscRv = (DataRowView) modeview.Current;
               if (Convert.ToInt32 (hscRv["ID"]) == Convert.ToInt32 (_Configuration.HSC[0].Mode))
               {
                  cboHSC0Mode.SelectedItem = hscRv;
                  break;
               }
            }
         }
         // 2. HSC-1 Mode
         cboHSC1Mode.ValueMember = "ID";
         cboHSC1Mode.DisplayMember = "Name";
         // Each counter's combo gets its own DataView over the shared table because two combos
         // bound to the same view share one position, so choosing a mode for one counter would
         // also change the other.
         _CboLocalViews[1] = new DataView (_CboDS.Tables[0]);
         cboHSC1Mode.DataSource = _CboLocalViews[1];
         if (_Configuration.HSC[1].Mode == NanoConfig.HSCModes.Disabled)
         {
            cboHSC1Mode.SelectedIndex = 0;
         }
         else
         {
            var modeview = _CboLocalViews[1].GetEnumerator ();
            while (modeview.MoveNext ())
            {
               var hscRv = (DataRowView) modeview.Current;
               if (Convert.ToInt32 (hscRv["ID"]) == Convert.ToInt32 (_Configuration.HSC[1].Mode))
               {
                  cboHSC1Mode.SelectedItem = hscRv;
                  break;
               }
            }

         }
         // 3. HSC-0 Match
         _CboDS.Tables.Add ("Match");
         dcol = _CboDS.Tables[1].Columns;
         dcol.Add ("ID", typeof(Int32));
         dcol.Add ("Name", typeof(string));
         drow = _CboDS.Tables[1].Rows;
         drow.Add (Convert.ToInt32 (NanoConfig.HSCMatches.ResetContinue), Resources.Resources.Configurator_HSCMatch_1);
         drow.Add (Convert.ToInt32 (NanoConfig.HSCMatches.StopDisable), Resources.Resources.Configurator_HSCMatch_2);
         cboHSC0Match.ValueMember = "ID";
         cboHSC0Match.DisplayMember = "Name";
         _CboLocalViews[2] = _CboDS.Tables[1].DefaultView;
         cboHSC0Match.DataSource = _CboLocalViews[2];
         // Same search as for Mode, but with no Disabled case, because the match action is kept
         // even when the counter is off.
         var matchview = _CboLocalViews[2].GetEnumerator ();
         while (matchview.MoveNext ())
         {
            var hscRv = (DataRowView) matchview.Current;
            if (Convert.ToInt32 (hscRv["ID"]) == Convert.ToInt32 (_Configuration.HSC[0].Match))
            {
               cboHSC0Match.SelectedItem = hscRv;
               break;
            }
         }
         // 4. HSC-1 Match
         cboHSC1Match.ValueMember = "ID";
         cboHSC1Match.DisplayMember = "Name";
         _CboLocalViews[3] = new DataView (_CboDS.Tables[1]);
         cboHSC1Match.DataSource = _CboLocalViews[3];
         matchview = _CboLocalViews[3].GetEnumerator ();
         while (matchview.MoveNext ())
         {
            var hscRv = (DataRowView) matchview.Current;
            if (Convert.ToInt32 (hscRv["ID"]) == Convert.ToInt32 (_Configuration.HSC[1].Match))
            {
               cboHSC1Match.SelectedItem = hscRv;
               break;
            }
         }
         // 5. HSC-0 Output
         _CboDS.Tables.Add ("Output");
         dcol = _CboDS.Tables[2].Columns;
         dcol.Add ("ID", typeof(Int32));
         dcol.Add ("Name", typeof(string));
         drow = _CboDS.Tables[2].Rows;
         drow.Add (Convert.ToInt32 (NanoConfig.HSCOutputs.None), Resources.Resources.Configurator_HSCOutput_1);
         drow.Add (Convert.ToInt32 (NanoConfig.HSCOutputs.Clear), Resources.Resources.Configurator_HSCOutput_2);
         drow.Add (Convert.ToInt32 (NanoConfig.HSCOutputs.Set), Resources.Resources.Configurator_HSCOutput_3);
         drow.Add (Convert.ToInt32 (NanoConfig.HSCOutputs.Toggle), Resources.Resources.Configurator_HSCOutput_4);
         cboHSC0Output.ValueMember = "ID";
         cboHSC0Output.DisplayMember = "Name";
         _CboLocalViews[4] = _CboDS.Tables[2].DefaultView;
         cboHSC0Output.DataSource = _CboLocalViews[4];
         // The search matches the configured output enum value against the ID column filled from
         // that same enum above.
         var ctlview = _CboLocalViews[4].GetEnumerator ();
         while (ctlview.MoveNext ())
         {
            var hscRv = (DataRowView) ctlview.Current;
            if (Convert.ToInt32 (hscRv["ID"]) == Convert.ToInt32 (_Configuration.HSC[0].Output))
            {
               cboHSC0Output.SelectedItem = hscRv;
               break;
            }
         }
         // 6. HSC-1 Output
         cboHSC1Output.ValueMember = "ID";
         cboHSC1Output.DisplayMember = "Name";
         _CboLocalViews[5] = new DataView (_CboDS.Tables[2]);
         cboHSC1Output.DataSource = _CboLocalViews[5];
         ctlview = _CboLocalViews[5].GetEnumerator ();
         while (ctlview.MoveNext ())
         {
            var hscRv = (DataRowView) ctlview.Current;
            if (Convert.ToInt32 (hscRv["ID"]) == Convert.ToInt32 (_Configuration.HSC[1].Output))
            {
               cboHSC1Output.SelectedItem = hscRv;
               break;
            }
         }

         // Setup the Analog Input related controls.
         upDnLower0.Value = _Configuration.AINLowerScaleFactor[0];
         // All four up-down controls are limited to -10000 through 10000 by the designer, and
         // assigning a value outside that range throws.
         upDnLower1.Value = _Configuration.AINLowerScaleFactor[1];
         upDnUpper0.Value = _Configuration.AINUpperScaleFactor[0];
         upDnUpper1.Value = _Configuration.AINUpperScaleFactor[1];


         

         // Setup the modules in the local and option slots.  Enable the config buttons as appropriate.
         WireCombo (cboBaseSlot1, btnConfigureBaseSlot1, ModuleTypes.BaseSlot1);
         // The clock button is enabled even for offline editing, so the clock summary label below
         // is always filled.
         btnConfigureRTC.Enabled = true;   //All towers have a configurable RTC
         // WireCombo has just enabled or disabled this button from the selected module's
         // RequiresConfig flag; the Modbus summary is shown only for a module that needs
         // configuring.
         if (btnConfigureBaseSlot1.Enabled)
         {
            lblBaseSlotConfig1.Text = ModbusConfigString ();
         }
         else
         {
            lblBaseSlotConfig1.Text = string.Empty;
         }
         if (btnConfigureRTC.Enabled)
         {
            lblRTCConfig.Text = RCTConfigString ();
         }
         else
         {
            lblRTCConfig.Text = string.Empty;
         }

         // Resets the cursor, since btnOK_Click switches it to the wait cursor.
         Cursor = Cursors.Default;
      }

      /// <summary>
      /// Builds a three-line clock summary: locale, daylight saving, and the fault action. An enum
      /// value with no case leaves that item blank after its label.
      /// </summary>
      public string RCTConfigString ()
      {
         var szRTC = new System.Text.StringBuilder ();

         szRTC.AppendFormat ("{0}=", Resources.Resources.Configurator_RTC_Locale);
         switch (_RTC_Config.Locale)
         {
            case NanoConfig.RunTimeLocales.UnitedStates:
               szRTC.Append (Resources.Resources.Configurator_RTC_Locale_US);
               break;
            case NanoConfig.RunTimeLocales.European:
               szRTC.Append (Resources.Resources.Configurator_RTC_Locale_Europe);
               break;
            case NanoConfig.RunTimeLocales.International:
               szRTC.Append (Resources.Resources.Configurator_RTC_Locale_International);
               break;
         }
         szRTC.Append (Environment.NewLine);
         szRTC.AppendFormat ("{0}=", Resources.Resources.Configurator_DaylightSavings);
         switch (_RTC_Config.DaylightSavings)
         {
            case NanoConfig.DaylightSavingsOptions.UnitedStates:
               szRTC.Append (Resources.Resources.Configurator_DaylightSavings_US);
               break;
            case NanoConfig.DaylightSavingsOptions.European:
               szRTC.Append (Resources.Resources.Configurator_DaylightSavings_Europe);
               break;
            case NanoConfig.DaylightSavingsOptions.None:
               szRTC.Append (Resources.Resources.Configurator_DaylightSavings_None);
               break;
         }

         // The time zone is added only for the European daylight-saving option; a time zone of 1
         // gives "; <TimeZone>+01:00".
         if (_RTC_Config.DaylightSavings == NanoConfig.DaylightSavingsOptions.European)
         {
            if (_RTC_Config.TimeZone >= 0)
            {
               szRTC.AppendFormat ("; {0}+{1:D02}:00", Resources.Resources.Configurator_TimeZone, _RTC_Config.TimeZone);
            }
            else
            {
               szRTC.AppendFormat ("; {0}{1:D03}:00", Resources.Resources.Configurator_TimeZone, _RTC_Config.TimeZone);
            }
         }

         szRTC.Append (Environment.NewLine);

         szRTC.AppendFormat ("{0}: ", Resources.Resources.Configurator_OnFault);
         switch (_RTC_Config.FaultAction)
         {
            case NanoConfig.FaultOptions.Fault:
               szRTC.Append (Resources.Resources.Configurator_FaultFault);
               break;
            case NanoConfig.FaultOptions.Ignore:
               szRTC.Append (Resources.Resources.Configurator_FaultIgnore);
               break;
            case NanoConfig.FaultOptions.Warning:
               szRTC.Append (Resources.Resources.Configurator_FaultWarning);
               break;
            case NanoConfig.FaultOptions.WarningOnAccess:
               szRTC.Append (Resources.Resources.Configurator_FaultWarnOnAccess);
               break;
         }

         return szRTC.ToString ();

      }


      /// <summary>
      /// Builds a three-line Modbus summary: port settings (baud, parity, stop bits), node and
      /// timeout, then fault action and write mode. An enum value with no case adds nothing for
      /// that item.
      /// </summary>
      public string ModbusConfigString ()
      {
         var szModbus = new StringBuilder ();

         // The first line takes the form "<PortSettings>=9600,<Parity>, <StopBits>" for a baud
         // rate of 9600.
         szModbus.AppendFormat ("{0}={1},",
                                Resources.Resources.Configurator_PortSettings,
         _ModbusConfig.BaudRate);
         switch (_ModbusConfig.Parity)
         {
            case NanoConfig.ParitySettings.None:
               szModbus.AppendFormat ("{0}, ", Resources.Resources.Configurator_ParityNone);
               break;
            case NanoConfig.ParitySettings.Even:
               szModbus.AppendFormat ("{0}, ", Resources.Resources.Configurator_ParityEven);
               break;
            case NanoConfig.ParitySettings.Odd:
               szModbus.AppendFormat ("{0}, ", Resources.Resources.Configurator_ParityOdd);
               break;
         }
         switch (_ModbusConfig.StopBits)
         {
            case NanoConfig.StopBitsSettings.One:
               szModbus.Append (Resources.Resources.Configurator_StopBitsOne);
               break;
            case NanoConfig.StopBitsSettings.OnePointFive:
               szModbus.Append (Resources.Resources.Configurator_StopBitsOnePointFive);
               break;
            case NanoConfig.StopBitsSettings.Two:
               szModbus.Append (Resources.Resources.Configurator_StopBitsTwo);
               break;
         }
         szModbus.Append (Environment.NewLine);
         szModbus.AppendFormat ("{0}={1},",
                                Resources.Resources.Configurator_Modbus_Node,
                                _ModbusConfig.Node);
         // WatchDog counts tenths of a second, so it is divided by 10 and shown with one decimal;
         // a WatchDog of 25 shows as "2.5sec.".
         szModbus.AppendFormat (" {0}={1:f01}sec.", Resources.Resources.Configurator_ModbusTO, ((float) _ModbusConfig.WatchDog / 10d));
         szModbus.Append (Environment.NewLine);

         szModbus.AppendFormat ("{0}: ", Resources.Resources.Configurator_OnFault);
         switch (_ModbusConfig.FaultAction)
         {
            case NanoConfig.FaultOptions.Fault:
               szModbus.Append (Resources.Resources.Configurator_FaultFault);
               break;
            case NanoConfig.FaultOptions.Ignore:
               szModbus.Append (Resources.Resources.Configurator_FaultIgnore);
               break;
            case NanoConfig.FaultOptions.Warning:
               szModbus.Append (Resources.Resources.Configurator_FaultWarning);
               break;
            case NanoConfig.FaultOptions.WarningOnAccess:
               szModbus.Append (Resources.Resources.Configurator_FaultWarnOnAccess);
               break;
         }
         szModbus.AppendFormat ("; {0}: ",
                                Resources.Resources.Configurator_Modbus_WriteMode);
         switch (_ModbusConfig.WriteMode)
         {
            case NanoConfig.ModbusWriteModes.ReadWrite:
               szModbus.Append (Resources.Resources.Configurator_Modbus_ReadWrite);
               break;
            case NanoConfig.ModbusWriteModes.ReadOnly:
               szModbus.Append (Resources.Resources.Configurator_Modbus_ReadOnly);
               break;
            case NanoConfig.ModbusWriteModes.RestrictedWrite:
               szModbus.Append (Resources.Resources.Configurator_Modbus_RestrictedWrite);
               break;
         }

         return szModbus.ToString ();
      }

      /// <summary>
      /// Binds a module combo to the host's view for moduleType and selects the module whose
      /// HardwareID matches the configuration. cfgButton may be null, and otherwise it is enabled
      /// only when the matching row has RequiresConfig set.
      /// </summary>
      private void WireCombo (ComboBox cbo, Button cfgButton, ModuleTypes moduleType)
      {
         cbo.ValueMember = "ID";
         cbo.DisplayMember = "ModelNumber";
         // ValueMember and DisplayMember are set before DataSource so the list binds straight to
         // those columns.
         cbo.DataSource = _CboModuleViews[(int) moduleType];
         if (cfgButton != null)
         {
            cfgButton.Enabled = false;
         }
         // If no row's HardwareID matches, the combo keeps its default binding selection and the
         // button stays disabled.
         foreach (DataRowView rv in _CboModuleViews[(int) moduleType])
         {
            // The unboxing cast requires the HardwareID column to hold UInt32 values exactly; any
            // other stored type throws InvalidCastException.
            if ((uint) rv["HardwareID"] == _Configuration.ModuleConfigList[moduleType].HardwareID)
            {
               cbo.SelectedItem = rv;
               if (cfgButton != null)
               {
                  cfgButton.Enabled = (bool) rv["RequiresConfig"];
               }
               break;
            }
         }
      }

      /// <summary>
      /// Disposes all six local views and then the DataSet that Load built; the host's module views
      /// are not disposed here.
      /// </summary>
      private void DlgConfigurator_BaseUnit_FormClosing (object sender,
                                                    FormClosingEventArgs e)
      {
         // Dispose of all data objects we had to create for this form.
         for (int i = 0; i <= _CboLocalViews.GetUpperBound (0); i++)
         {
            _CboLocalViews[i].Dispose ();
         }
         _CboDS.Dispose ();
      }

      #endregion

      #region Form Events

      /// <summary>
      /// Enables or disables the counter-0 combos and their labels together with the checkbox. Load
      /// also calls this directly after setting Checked.
      /// </summary>
      private void chkHSC0Enabled_Click (object sender, EventArgs e)
      {
         if (chkHSC0Enabled.Checked)
         {
            cboHSC0Mode.Enabled = true;
            cboHSC0Match.Enabled = true;
            cboHSC0Output.Enabled = true;
            lblHSC0Mode.Enabled = true;
            lblHSC0Match.Enabled = true;
            lblHSC0Output.Enabled = true;
         }
         else
         {
            cboHSC0Mode.Enabled = false;
            cboHSC0Match.Enabled = false;
            cboHSC0Output.Enabled = false;
            lblHSC0Mode.Enabled = false;
            lblHSC0Match.Enabled = false;
            lblHSC0Output.Enabled = false;
         }
      }

      private void chkHSC1Enabled_Click (object sender, EventArgs e)
      {
         if (chkHSC1Enabled.Checked)
         {
            cboHSC1Mode.Enabled = true;
            cboHSC1Match.Enabled = true;
            cboHSC1Output.Enabled = true;
            lblHSC1Mode.Enabled = true;
            lblHSC1Match.Enabled = true;
            lblHSC1Output.Enabled = true;
         }
         else
         {
            cboHSC1Mode.Enabled = false;
            cboHSC1Match.Enabled = false;
            cboHSC1Output.Enabled = false;
            lblHSC1Mode.Enabled = false;
            lblHSC1Match.Enabled = false;
            lblHSC1Output.Enabled = false;
         }
      }

      /// <summary>
      /// Raised only for a selection the user commits, not for the selection set in code during
      /// Load, so it shows or clears the Modbus summary for the newly chosen module.
      /// </summary>
      private void cboBaseSlot1_SelectionChangeCommitted (object sender, EventArgs e)
      {
         btnConfigureBaseSlot1.Enabled =
            (bool) ((DataRowView) cboBaseSlot1.SelectedItem)["RequiresConfig"];
         if (btnConfigureBaseSlot1.Enabled)
         {
            lblBaseSlotConfig1.Text = ModbusConfigString ();
         }
         else
         {
            lblBaseSlotConfig1.Text = string.Empty;
         }
      }

      private void cboBaseSlot2_SelectionChangeCommitted(object sender, EventArgs e)
      {
         // There is only the local Base slot on this model for now
      }

      /// <summary>
      /// Opens the serial port dialog on the form's own _ModbusConfig. The label is rebuilt
      /// whatever the dialog returned, so it shows any change that dialog made to that object.
      /// </summary>
      private void btnConfigureBaseSlot1_Click (object sender, EventArgs e)
      {
         using (var dlg = new DlgConfigurator_SerialPort ())
         {
            dlg.Setup (_Host, _ModbusConfig);
            dlg.ShowDialog ();

            lblBaseSlotConfig1.Text = ModbusConfigString ();
         }
      }

      /// <summary>
      /// Opens the clock dialog on _RTC_Config and then rebuilds the clock summary, whatever the
      /// dialog returned.
      /// </summary>
      private void btnConfigureRTC_Click (object sender, EventArgs e)
      {
         using (var dlg = new DlgConfigurator_RealTimeClock ())
         {
            dlg.Setup (_Host, _RTC_Config);
            dlg.ShowDialog ();

            lblRTCConfig.Text = RCTConfigString ();
         }
      }

      /// <summary>
      /// Writes every setting from the controls back into _Configuration; this handler is the only
      /// place where the form changes it.
      /// </summary>
      private void btnOK_Click (object sender, EventArgs e)
      {
         // SelectedItem is read as a DataRowView, so this needs a selected row in the slot 1
         // combo. Slot 2 is always written as zero.
         _Configuration.ModuleConfigList[ModuleTypes.BaseSlot1].HardwareID =
                             Convert.ToUInt32 (((DataRowView) cboBaseSlot1.SelectedItem)["HardwareID"]);
         _Configuration.ModuleConfigList[ModuleTypes.BaseSlot2].HardwareID =
                             0;
         Cursor = Cursors.WaitCursor;

         // The mode is read from the combo even for a disabled counter, but it is stored only when
         // the checkbox is set; otherwise Disabled is stored. IDs above 255 would make
         // Convert.ToByte throw.
         var mode = (NanoConfig.HSCModes)Convert.ToByte(((DataRowView)cboHSC0Mode.SelectedItem)["ID"]);
         if (chkHSC0Enabled.Checked)
         {
            _Configuration.HSC[0].Mode = mode;
         }
         else
         {
            _Configuration.HSC[0].Mode = NanoConfig.HSCModes.Disabled;
         }
         // Match and Output are stored whatever the checkbox says, so they are kept for a disabled
         // counter.
         _Configuration.HSC[0].Match = (NanoConfig.HSCMatches)Convert.ToByte (((DataRowView)cboHSC0Match.SelectedItem)["ID"]);
         _Configuration.HSC[0].Output = (NanoConfig.HSCOutputs)Convert.ToByte (((DataRowView)cboHSC0Output.SelectedItem)["ID"]);
         mode = (NanoConfig.HSCModes)Convert.ToByte (((DataRowView)cboHSC1Mode.SelectedItem)["ID"]);
         if (chkHSC1Enabled.Checked)
         {
            _Configuration.HSC[1].Mode = mode;
         }
         else
         {
            _Configuration.HSC[1].Mode = NanoConfig.HSCModes.Disabled;
         }
         _Configuration.HSC[1].Match = (NanoConfig.HSCMatches)Convert.ToByte (((DataRowView)cboHSC1Match.SelectedItem)["ID"]);
         _Configuration.HSC[1].Output = (NanoConfig.HSCOutputs)Convert.ToByte (((DataRowView)cboHSC1Output.SelectedItem)["ID"]);
         // Both analog inputs are always set to the 0-10 V mode; the dialog has no control for the
         // input type.
         _Configuration.AIN[0] = NanoConfig.AINModes.Voltage_0_10;
         _Configuration.AIN[1] = NanoConfig.AINModes.Voltage_0_10;
         // The up-down range of -10000 to 10000 fits Int16 (-32768 to 32767), so these casts
         // cannot overflow.
         _Configuration.AINLowerScaleFactor[0] = (Int16) upDnLower0.Value;
         _Configuration.AINLowerScaleFactor[1] = (Int16) upDnLower1.Value;
         _Configuration.AINUpperScaleFactor[0] = (Int16) upDnUpper0.Value;
         _Configuration.AINUpperScaleFactor[1] = (Int16) upDnUpper1.Value;
         // The reference comparison always succeeds after Setup, because Setup created new
         // objects; the configuration then holds the objects the sub-dialogs edited.
         if (
             _RTC_Config != null &&
             _RTC_Config != _Configuration.RealTimeClock)
         {
            // This data belongs to us because we created it.
            _Configuration.RealTimeClock = _RTC_Config;
         }
         if (
             _ModbusConfig != null &&
             _ModbusConfig != _Configuration.Modbus)
         {
            // This data belongs to us because we created it.
            _Configuration.Modbus = _ModbusConfig;
         }

         // DialogResult is set before Close so the caller can tell OK from Cancel.
         DialogResult = DialogResult.OK;
         Close ();
      }

      /// <summary>
      /// Leaves _Configuration untouched; any edits made in the sub-dialogs stay in this form's own
      /// Modbus and clock objects.
      /// </summary>
      private void btnCancel_Click (object sender, EventArgs e)
      {
         DialogResult = DialogResult.Cancel;
         Close ();
      }

      #endregion

      #region Fields

      private IHost _Host;
      private Control _Parent;
      /// <summary>
      /// The configuration object the caller passed to Setup; btnOK_Click writes into it in place.
      /// </summary>
      private NanoConfig _Configuration;
      /// <summary>
      /// Working Modbus settings that the sub-dialog edits; they reach _Configuration only on OK.
      /// </summary>
      private NanoConfig.ModbusConfig _ModbusConfig;
      private NanoConfig.RTC_Config _RTC_Config;
      private DataRowView _BaseInfoRow;
      private DataSet _CboDS;
      /// <summary>
      /// The six views that Load creates over _CboDS for the HSC combos; FormClosing disposes them.
      /// </summary>
      private DataView[] _CboLocalViews;
      /// <summary>
      /// Host-provided module lists indexed by (int)ModuleTypes; the host owns them, and this form
      /// only binds to them.
      /// </summary>
      private DataView[] _CboModuleViews;

      #endregion


      #region Help Interaction

      /// <summary>
      /// The title bar help button and F1 (HelpRequested below) both open the same base-unit topic,
      /// with the host's dialog owner as the owner window.
      /// </summary>
      private void DlgConfigurator_BaseUnit_HelpButtonClicked (object sender, CancelEventArgs e)
      {
         Help.ShowHelp (_Parent,
                        ProductHelp.HelpFile,
                        HelpNavigator.TopicId,
                        ProductHelp.Keywords[Utilities.HelpID.Dialog_ConfigureBase]);
      }

      private void DlgConfigurator_BaseUnit_HelpRequested (object sender, HelpEventArgs hlpevent)
      {
         Help.ShowHelp (_Parent,
                        ProductHelp.HelpFile,
                        HelpNavigator.TopicId,
                        ProductHelp.Keywords[Utilities.HelpID.Dialog_ConfigureBase]);
      }

      #endregion
   }
}
