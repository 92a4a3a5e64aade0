/*
 * Edits the settings of a module with two analog inputs and two analog outputs, where each channel
 * has a mode picked from a drop-down list plus a lower and an upper scale value. The constructor
 * gathers the designer controls into per-channel arrays. Setup must then supply the host, the
 * shared configuration object and the module's first input and output indices. The Load handler
 * fills the lists and scale fields from that configuration. OK copies every channel's choices back
 * into the same object and closes, while Cancel only closes, so nothing is written.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Utilities;
using NanoProject.UI.Resources;
using System.ComponentModel;

namespace NanoProject.UI.Configurator
{
    internal sealed partial class DlgConfigurator_IO_2AI2AO : Form
    {
        /// <summary>
        /// Owner window passed to the help viewer.
        /// </summary>
        private Control _Parent;

        private NanoConfig _Configuration;
        private NanoConfig.ModuleConfig _ModuleConfig;

        /// <summary>
        /// Rows of ID and Name, where ID is the integer value of a mode and Name is its localized
        /// text.
        /// </summary>
        private DataTable _CboAINDataTable;
        private DataTable _CboAOUTDataTable;
        /// <summary>
        /// Each combo gets its own DataView over the shared table, so a selection in one combo does
        /// not move the other's position, as it would if both were bound to the same source.
        /// </summary>
        private DataView[] _CboAINViews;
        private DataView[] _CboAOUTViews;

        /// <summary>
        /// Index of the module's first channel in the configuration arrays; channel i of this
        /// dialog maps to base plus i, so with a base of 4 the two inputs are entries 4 and 5.
        /// </summary>
        private int _AINConfigBaseIndex;
        private int _AOUTConfigBaseIndex;

        /// <summary>
        /// Parallel arrays: element i of every input array refers to input channel i and element i
        /// of every output array to output channel i, and the loops index them together.
        /// </summary>
        private ComboBox[] _AINCombos;
        private ComboBox[] _AOUTCombos;

        private Label[] _AINLabels;
        private Label[] _AOUTLabels;

        private NumericUpDown[] _AINLowerScaleValues;
        private NumericUpDown[] _AOUTLowerScaleValues;
        private NumericUpDown[] _AINUpperScaleValues;
        private NumericUpDown[] _AOUTUpperScaleValues;

        public DlgConfigurator_IO_2AI2AO()
        {
            // Must come first, since the arrays below take controls that are created here.
            InitializeComponent();

            _AINCombos = new ComboBox[2];
            _AINCombos[0] = cboMode0;
            _AINCombos[1] = cboMode1;

            _AOUTCombos = new ComboBox[2];
            _AOUTCombos[0] = cboMode2;
            _AOUTCombos[1] = cboMode3;

            _AINLabels = new Label[2];
            _AINLabels[0] = lblAIN0;
            _AINLabels[1] = lblAIN1;

            _AOUTLabels = new Label[2];
            _AOUTLabels[0] = lblAOUT0;
            _AOUTLabels[1] = lblAOUT1;

            _AINLowerScaleValues = new NumericUpDown[2];
            _AINLowerScaleValues[0] = upDnLower0;
            _AINLowerScaleValues[1] = upDnLower1;

            _AOUTLowerScaleValues = new NumericUpDown[2];
            _AOUTLowerScaleValues[0] = upDnLower2;
            _AOUTLowerScaleValues[1] = upDnLower3;

            _AINUpperScaleValues = new NumericUpDown[2];
            _AINUpperScaleValues[0] = upDnUpper0;
            _AINUpperScaleValues[1] = upDnUpper1;

            _AOUTUpperScaleValues = new NumericUpDown[2];
            _AOUTUpperScaleValues[0] = upDnUpper2;
            _AOUTUpperScaleValues[1] = upDnUpper3;
        }

        /// <summary>
        /// Must be called before the form is shown, because the Load handler reads the
        /// configuration and the base indices set here.
        /// </summary>
        public void Setup(IHost host, NanoConfig configuration, NanoConfig.ModuleConfig moduleConfig)
        {
            _Parent = host.DialogOwner;
            _Configuration = configuration;
            _ModuleConfig = moduleConfig;

            _AINConfigBaseIndex = _ModuleConfig.FirstIndex[(DITypes.DIAIN)];
            _AOUTConfigBaseIndex = _ModuleConfig.FirstIndex[(DITypes.DIAOUT)];

            // While the host is online every top-level control is disabled, which also disables
            // everything inside the group box, so the dialog becomes read-only. Cancel is switched
            // back on and relabelled Close so the dialog can still be dismissed.
            foreach (Control ctrl in this.Controls)
                ctrl.Enabled = !host.IsOnline;

            this.btnCancel.Enabled = true;
            if (host.IsOnline)
                this.btnCancel.Text = Resources.Resources.Close;
        }


        private void DlgConfigurator_IO_AI4SF_Load(object sender, EventArgs e)
        {
            // Inputs and outputs are filled independently from the configuration given to Setup.
            LoadInputCombos();
            LoadOutputCombos();
        }

        private void LoadInputCombos()
        {
            _CboAINDataTable = new DataTable();

            DataColumnCollection columns = _CboAINDataTable.Columns;
            columns.Add("ID", typeof(int));
            columns.Add("Name", typeof(string));

            _CboAINViews = new DataView[_AINCombos.Length];

            DataRowCollection rows = _CboAINDataTable.Rows;
            rows.Add(Convert.ToInt32(NanoConfig.AINModes.Current_0_20), Resources.Resources.Configurator_AnalogInput_0_20ma);
            rows.Add(Convert.ToInt32(NanoConfig.AINModes.Current_4_20), Resources.Resources.Configurator_AnalogInput_4_20ma);
            rows.Add(Convert.ToInt32(NanoConfig.AINModes.Voltage_0_10), Resources.Resources.Configurator_AnalogInput_0_10Volt);
            // Inputs offer four modes; outputs offer only the first three.
            rows.Add(Convert.ToInt32(NanoConfig.AINModes.Voltage_Bipolar10), Resources.Resources.Configurator_AnalogInputLevel_Bipolar10Volt);

            for (int i = 0; i < _AINCombos.Length; i++) //for the EBX242L200MSC, i.e. 2 channels
            {
                _AINLabels[i].Text = DataItem.MakeLogicalID(DITypes.DIAIN, _AINConfigBaseIndex + i);

                _AINCombos[i].ValueMember = "ID";
                _AINCombos[i].DisplayMember = "Name";

                _CboAINViews[i] = new DataView(_CboAINDataTable);
                _AINCombos[i].DataSource = _CboAINViews[i];

                // Selects the row whose ID equals the stored mode; if none matches, the combo
                // keeps the selection made when the data source was bound.
                foreach (DataRowView drv in _CboAINViews[i])
                {
                    if (Convert.ToInt32(drv["ID"]) == Convert.ToInt32(_Configuration.AIN[_AINConfigBaseIndex + i]))
                    {
                        _AINCombos[i].SelectedItem = drv;
                        break;
                    }
                }

                // Stored scale values must lie between -10000 and 10000, the fields' limits,
                // because NumericUpDown.Value throws for values outside Minimum and Maximum.
                _AINLowerScaleValues[i].Value = _Configuration.AINLowerScaleFactor[_AINConfigBaseIndex + i];
                _AINUpperScaleValues[i].Value = _Configuration.AINUpperScaleFactor[_AINConfigBaseIndex + i];
            }
        }

        private void LoadOutputCombos()
        {
            _CboAOUTDataTable = new DataTable();

            DataColumnCollection columns = _CboAOUTDataTable.Columns;
            columns.Add("ID", typeof(int));
            columns.Add("Name", typeof(string));

            _CboAOUTViews = new DataView[_AOUTCombos.Length];

            DataRowCollection rows = _CboAOUTDataTable.Rows;
            rows.Add(Convert.ToInt32(NanoConfig.AINModes.Current_0_20), Resources.Resources.Configurator_AnalogInput_0_20ma);
            rows.Add(Convert.ToInt32(NanoConfig.AINModes.Current_4_20), Resources.Resources.Configurator_AnalogInput_4_20ma);
            rows.Add(Convert.ToInt32(NanoConfig.AINModes.Voltage_0_10), Resources.Resources.Configurator_AnalogInput_0_10Volt);

            for (int i = 0; i < _AOUTCombos.Length; i++) //for the EBX242L200MSC, i.e. 2 channels
            {
                _AOUTLabels[i].Text = DataItem.MakeLogicalID(DITypes.DIAOUT, _AOUTConfigBaseIndex + i);

                _AOUTCombos[i].ValueMember = "ID";
                _AOUTCombos[i].DisplayMember = "Name";

                _CboAOUTViews[i] = new DataView(_CboAOUTDataTable);
                _AOUTCombos[i].DataSource = _CboAOUTViews[i];

                foreach (DataRowView drv in _CboAOUTViews[i])
                {
                    // Same matching as for the inputs, against the stored output mode of this
                    // channel.
                    if (Convert.ToInt32(drv["ID"]) == Convert.ToInt32(_Configuration.AOUT[_AOUTConfigBaseIndex + i]))
                    {
                        _AOUTCombos[i].SelectedItem = drv;
                        break;
                    }
                }

                _AOUTLowerScaleValues[i].Value = _Configuration.AOUTLowerScaleFactor[_AOUTConfigBaseIndex + i];
                _AOUTUpperScaleValues[i].Value = _Configuration.AOUTUpperScaleFactor[_AOUTConfigBaseIndex + i];
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // set n module configuration here
            for (int i = 0; i < _AINCombos.Length; i++)
            {
                // The mode is read back from the ID column of the selected row, so each combo
                // needs a selection. The casts to short cannot overflow because the fields are
                // limited to plus or minus 10000.
                _Configuration.AIN[_AINConfigBaseIndex + i] = (NanoConfig.AINModes)Convert.ToInt32(((DataRowView)(_AINCombos[i].SelectedItem))["ID"]);
                _Configuration.AINLowerScaleFactor[_AINConfigBaseIndex + i] = (short)_AINLowerScaleValues[i].Value;
                _Configuration.AINUpperScaleFactor[_AINConfigBaseIndex + i] = (short)_AINUpperScaleValues[i].Value;
            }

            for (int i = 0; i < _AOUTCombos.Length; i++)
            {
                _Configuration.AOUT[_AOUTConfigBaseIndex + i] = (NanoConfig.AINModes)Convert.ToInt32(((DataRowView)(_AOUTCombos[i].SelectedItem))["ID"]);
                _Configuration.AOUTLowerScaleFactor[_AOUTConfigBaseIndex + i] = (short)_AOUTLowerScaleValues[i].Value;
                _Configuration.AOUTUpperScaleFactor[_AOUTConfigBaseIndex + i] = (short)_AOUTUpperScaleValues[i].Value;
            }

            // Changes have already been written straight into the shared configuration object by
            // the time the dialog closes.
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without touching the configuration.
            this.Close();
        }

        private void upDn_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Accept all digit, backspace and negative sign
            char ch = e.KeyChar;
            // Setting Handled to true drops the keystroke, so only digits, the minus sign and
            // backspace reach the field.
            if ((ch == 0x08) || (ch == '-') || (ch >= '0' && ch <= '9'))
                e.Handled = false;
            else
                e.Handled = true;
        }

        /// <summary>
        /// Shared by all eight scale fields. It parses the field's visible text and shows an
        /// informational message when the number falls outside the field's limits, without changing
        /// the value.
        /// </summary>
        private void upDn_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown upDn = (NumericUpDown)sender;
            int value = Convert.ToInt32(upDn.Text);

            // Check whether value is in correct range (if not an error message occurs)
            if ((value < upDn.Minimum) || (value > upDn.Maximum))
            {
                string msg = string.Format(Resources.Resources.Configurator_ScalingValueError, upDn.Minimum, upDn.Maximum);
                MessageBox.Show(msg, Resources.Resources.MsgBox_AINConfiguration, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void DlgConfigurator_IO_AI4SF_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // The title-bar help button and the F1 request below open the same help topic, owned
            // by the host's dialog owner.
            Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[HelpID.Dialog_Configure_AI4SF]);
        }

        private void DlgConfigurator_IO_AI4SF_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[HelpID.Dialog_Configure_AI4SF]);
        }

    }
}
