/*
 * A modal dialog that edits the real-time clock settings held in an NanoConfig.RTC_Config. The
 * caller must call Setup before showing the form, because the Load handler reads the stored config
 * to fill three data-bound combo boxes and select the rows matching its current values. Picking
 * daylight savings turns the time zone list and its helper button on or off. OK writes the
 * selections back into the stored config and compares them with a copy taken first. Results and
 * ChangesMade then tell the caller whether to act on the edit.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace NanoProject.UI.Configurator
{
    internal sealed partial class DlgConfigurator_RealTimeClock : Form
    {
        /// <summary>
        /// These defaults stand unless OK is pressed, so closing by any other route reports Cancel
        /// with no changes.
        /// </summary>
        public DlgConfigurator_RealTimeClock()
        {
            _Results = DialogResult.Cancel;
            _ChangesMade = false;

            InitializeComponent();
        }

        /// <summary>
        /// When the host is online, every top-level control is disabled, and the group box's
        /// children with it. Cancel is then re-enabled and relabelled Close, so the dialog can only
        /// be viewed and dismissed.
        /// </summary>
        public void Setup(IHost host, NanoConfig.RTC_Config rtcConfig)
        {
            _Parent = host.DialogOwner;

            _RTC_Config = rtcConfig;

            foreach (Control c in this.Controls)
            {
                c.Enabled = !host.IsOnline;
            }

            btnCancel.Enabled = true;

            if (host.IsOnline)
                btnCancel.Text = NanoProject.UI.Resources.Resources.Close;
        }

        private void DlgConfigurator_DlgConfigurator_RealTimeClock_Load(object sender, EventArgs e)
        {
            _LocaleDT = new DataTable();
            _LocaleDT.Columns.Add("ID", typeof(Int32));
            _LocaleDT.Columns.Add("Name", typeof(String));

            _LocaleDT.Rows.Add(Convert.ToInt32(NanoConfig.RunTimeLocales.UnitedStates), UI.Resources.Resources.Configurator_Locale_US);
            _LocaleDT.Rows.Add(Convert.ToInt32(NanoConfig.RunTimeLocales.European), UI.Resources.Resources.Configurator_Locale_Europe);
            _LocaleDT.Rows.Add(Convert.ToInt32(NanoConfig.RunTimeLocales.International), UI.Resources.Resources.Configurator_Locale_International);

            cboLocale.ValueMember = "ID";
            cboLocale.DisplayMember = "Name";
            cboLocale.DataSource = _LocaleDT.DefaultView;

            // Rows are matched on the ID column, not on position. If no row matches, the combo
            // keeps whatever selection binding the data source gave it.
            foreach (DataRowView row in _LocaleDT.DefaultView)
            {
                if (Convert.ToInt32(row["ID"]) == Convert.ToInt32(_RTC_Config.Locale))
                {
                    cboLocale.SelectedItem = row;
                    break;
                }
            }

            _DaylightSavingsDT = new DataTable();
            _DaylightSavingsDT.Columns.Add("ID", typeof(Int32));
            _DaylightSavingsDT.Columns.Add("Name", typeof(String));

            _DaylightSavingsDT.Rows.Add(Convert.ToInt32(NanoConfig.DaylightSavingsOptions.None), UI.Resources.Resources.Configurator_DaylightSavings_None);
            _DaylightSavingsDT.Rows.Add(Convert.ToInt32(NanoConfig.DaylightSavingsOptions.UnitedStates), UI.Resources.Resources.Configurator_DaylightSavings_US);
            _DaylightSavingsDT.Rows.Add(Convert.ToInt32(NanoConfig.DaylightSavingsOptions.European), UI.Resources.Resources.Configurator_DaylightSavings_Europe);

            cboDayLightSavings.ValueMember = "ID";
            cboDayLightSavings.DisplayMember = "Name";
            cboDayLightSavings.DataSource = _DaylightSavingsDT.DefaultView;

            foreach (DataRowView row in _DaylightSavingsDT.DefaultView)
            {
                if (Convert.ToInt32(row["ID"]) == Convert.ToInt32(_RTC_Config.DaylightSavings))
                {
                    cboDayLightSavings.SelectedItem = row;
                    break;
                }
            }

            cboEUTimeZone.Items.Add("Greenwich Mean Time");
            cboEUTimeZone.Items.Add("GMT +01:00");
            cboEUTimeZone.Items.Add("GMT +02:00");
            // TimeZone is used directly as an index into the three entries above, so it must be in
            // the range 0 to 2, or -1 for no selection; other values make the setter throw.
            cboEUTimeZone.SelectedIndex = _RTC_Config.TimeZone;

            // This compares a row position with an enum value. It is correct only while European's
            // integer value equals its row index, the third row added above.
            btnHelper.Enabled = cboDayLightSavings.SelectedIndex == (Int32)NanoConfig.DaylightSavingsOptions.European;
            cboEUTimeZone.Enabled = btnHelper.Enabled;

            _FaultActionDT = new DataTable();
            _FaultActionDT.Columns.Add("ID", typeof(Int32));
            _FaultActionDT.Columns.Add("Name", typeof(String));

            _FaultActionDT.Rows.Add(Convert.ToInt32(NanoConfig.FaultOptions.Fault), UI.Resources.Resources.Configurator_FaultFault);
            _FaultActionDT.Rows.Add(Convert.ToInt32(NanoConfig.FaultOptions.Warning), UI.Resources.Resources.Configurator_FaultWarning);

            cboFaultAction.ValueMember = "ID";
            cboFaultAction.DisplayMember = "Name";
            cboFaultAction.DataSource = _FaultActionDT.DefaultView;

            foreach (DataRowView row in _FaultActionDT.DefaultView)
            {
                if (Convert.ToInt32(row["ID"]) == Convert.ToInt32(_RTC_Config.FaultAction))
                {
                    cboFaultAction.SelectedItem = row;
                    break;
                }
            }
        }

        /// <summary>
        /// SelectionChangeCommitted fires only on user changes, not when Load sets SelectedItem in
        /// code, so Load sets this enablement itself.
        /// </summary>
        private void cboDayLightSavings_SelectionChangeCommitted(object sender, EventArgs e)
        {
            btnHelper.Enabled = cboDayLightSavings.SelectedIndex == (Int32)NanoConfig.DaylightSavingsOptions.European;
            cboEUTimeZone.Enabled = btnHelper.Enabled;
        }

        /// <summary>
        /// The time zone picked in the helper dialog is applied as an index into cboEUTimeZone, and
        /// only when that dialog returns OK.
        /// </summary>
        private void btnHelper_Click(object sender, EventArgs e)
        {
            DlgConfigurator_SelectTimeZone dlg = new DlgConfigurator_SelectTimeZone();
            dlg.ShowDialog(_Parent);
            if (dlg.Result == DialogResult.OK)
                cboEUTimeZone.SelectedIndex = dlg.TimeZone;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The snapshot is taken before the selections are written into _RTC_Config, so the
            // comparison below can tell whether anything actually changed.
            NanoConfig.RTC_Config rtcConfig_prev = new NanoConfig.RTC_Config(_RTC_Config);

            _RTC_Config.Locale = (NanoConfig.RunTimeLocales)Convert.ToInt32(((DataRowView)cboLocale.SelectedItem)["ID"]);
            _RTC_Config.DaylightSavings = (NanoConfig.DaylightSavingsOptions)Convert.ToInt32(((DataRowView)cboDayLightSavings.SelectedItem)["ID"]);
            _RTC_Config.TimeZone = 0;
            _RTC_Config.FaultAction = (NanoConfig.FaultOptions)Convert.ToInt32(((DataRowView)cboFaultAction.SelectedItem)["ID"]);
            // The time zone index is stored whatever daylight savings option is chosen, because a
            // disabled combo keeps its last selection.
            _RTC_Config.TimeZone = cboEUTimeZone.SelectedIndex;

            _ChangesMade = _RTC_Config != rtcConfig_prev;

            _Results = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            _Results = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// The title-bar help button and F1 (HelpRequested below) open the same help topic.
        /// </summary>
        private void DlgConfigurator_RealTimeClock_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Help.ShowHelp(_Parent, Utilities.ProductHelp.HelpFile, HelpNavigator.TopicId, Utilities.ProductHelp.Keywords[Utilities.HelpID.Dialog_ConfigureRealTimeClock]);
        }

        private void DlgConfigurator_RealTimeClock_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelp(_Parent, Utilities.ProductHelp.HelpFile, HelpNavigator.TopicId, Utilities.ProductHelp.Keywords[Utilities.HelpID.Dialog_ConfigureRealTimeClock]);
        }

#region Member Variables
        #region Not Displayed Fields
        /// <summary>
        /// Owner window from the host, used for the time zone dialog and the help window.
        /// </summary>
        private Control _Parent;
        /// <summary>
        /// Config shown on load and overwritten by OK.
        /// </summary>
        private NanoConfig.RTC_Config _RTC_Config;
        private DialogResult _Results;
        private DataTable _LocaleDT;
        private DataTable _DaylightSavingsDT;
        private DataTable _FaultActionDT;
        /// <summary>
        /// True only after OK, when the edited config differs from the snapshot.
        /// </summary>
        private Boolean _ChangesMade;
        #endregion
#endregion
#region Simple Output Properties
        /// <summary>
        /// Meaningful once the dialog has closed. It reads OK only when btnOK_Click ran.
        /// </summary>
        public DialogResult Results { get { return _Results; } }
        public Boolean ChangesMade { get { return _ChangesMade; } }
#endregion
    }
}
