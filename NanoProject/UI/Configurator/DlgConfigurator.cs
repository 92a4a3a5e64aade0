using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using NanoBaseComm;
using NanoProject.DAL;
using Utilities;

namespace NanoProject.UI.Configurator
{
    /// <summary>
    /// Top level of the hardware configurator. It works on a copy of the project's configuration:
    /// the base unit (with its slot modules, high speed counters, analog scaling, serial port and
    /// clock) is edited in DlgConfigurator_BaseUnit, the I/O slots, the communication slot and the
    /// operator display are chosen here and their module dialogs are opened from here. A new project, which has no base
    /// unit yet, gets its base unit chosen here too. Commit applies the copy to the project.
    /// </summary>
    internal sealed class DlgConfigurator : Form
    {
        #region Fields
        /// <summary>
        /// The slots and the operator display chosen on this dialog, in the order of their rows.
        /// </summary>
        private static readonly ModuleTypes[] _SlotTypes = new ModuleTypes[] {
            ModuleTypes.IOSlot1, ModuleTypes.IOSlot2, ModuleTypes.IOSlot3, ModuleTypes.ComSlot, ModuleTypes.Display };

        /// <summary>
        /// Hardware ID of the GSM module in the communication slot.
        /// </summary>
        private const uint GSMHardwareID = 2;

        private IHost _Host;
        private IProject _Project;
        private INanoComm _NanoLC;
        private ConfigurationDataSet _ConfigDS;
        private NanoConfig _Configuration;
        private DataView[] _ModuleViews;
        private DialogResult _Result = DialogResult.Cancel;
        private bool _Loading;
        private bool _NewProject;

        private Label lblBase;
        private ComboBox cboBase;
        private Button btnBaseUnit;
        private Label[] lblSlot;
        private ComboBox[] cboSlot;
        private Button[] btnSlot;
        private Button btnOK;
        private Button btnCancel;
        #endregion

        #region Properties
        public DialogResult Result
        {
            get { return _Result; }
        }

        /// <summary>
        /// The configuration being edited, a copy of the project's until Commit.
        /// </summary>
        public NanoConfig Configuration
        {
            get { return _Configuration; }
        }

        /// <summary>
        /// One view of the module catalogue for each ModuleTypes value, indexed by its value. Each
        /// has the columns ID, ModelNumber, HardwareID, RequiresConfig, Description, AINCount and
        /// AOUTCount; the slot views start with an empty row (HardwareID 0) for "no module".
        /// </summary>
        public DataView[] ModuleViews
        {
            get { return _ModuleViews; }
        }
        #endregion

        public DlgConfigurator()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            int n = _SlotTypes.Length;
            lblSlot = new Label[n];
            cboSlot = new ComboBox[n];
            btnSlot = new Button[n];

            lblBase = new Label();
            cboBase = new ComboBox();
            btnBaseUnit = new Button();
            btnOK = new Button();
            btnCancel = new Button();
            SuspendLayout();

            lblBase.Location = new Point(12, 16);
            lblBase.Size = new Size(260, 20);
            btnBaseUnit.Location = new Point(278, 12);
            btnBaseUnit.Size = new Size(100, 23);
            btnBaseUnit.Text = "Base Unit...";
            btnBaseUnit.Click += new EventHandler(btnBaseUnit_Click);
            cboBase.DropDownStyle = ComboBoxStyle.DropDownList;
            cboBase.Location = new Point(12, 13);
            cboBase.Size = new Size(260, 21);
            cboBase.Name = "cboBase";
            cboBase.Visible = false;
            cboBase.SelectedIndexChanged += new EventHandler(cboBase_SelectedIndexChanged);
            Controls.Add(lblBase);
            Controls.Add(cboBase);
            Controls.Add(btnBaseUnit);

            for (int i = 0; i < n; i++)
            {
                int top = 48 + i * 30;
                lblSlot[i] = new Label();
                lblSlot[i].Location = new Point(12, top + 4);
                lblSlot[i].Size = new Size(90, 20);
                lblSlot[i].Text = (_SlotTypes[i] == ModuleTypes.ComSlot) ? "Com slot:"
                    : (_SlotTypes[i] == ModuleTypes.Display) ? "Display:" : string.Format("I/O slot {0}:", i + 1);

                cboSlot[i] = new ComboBox();
                cboSlot[i].DropDownStyle = ComboBoxStyle.DropDownList;
                cboSlot[i].Location = new Point(106, top);
                cboSlot[i].Size = new Size(166, 21);
                cboSlot[i].Name = "cbo" + _SlotTypes[i];
                cboSlot[i].SelectedIndexChanged += new EventHandler(cboSlot_SelectedIndexChanged);

                btnSlot[i] = new Button();
                btnSlot[i].Name = "btn" + _SlotTypes[i];
                btnSlot[i].Location = new Point(278, top);
                btnSlot[i].Size = new Size(100, 23);
                btnSlot[i].Text = "Configure...";
                btnSlot[i].Click += new EventHandler(btnSlot_Click);

                Controls.AddRange(new Control[] { lblSlot[i], cboSlot[i], btnSlot[i] });
            }

            int bottom = 48 + n * 30 + 12;
            btnOK.Name = "btnOK";
            btnOK.Location = new Point(222, bottom);
            btnOK.Size = new Size(75, 23);
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel.Location = new Point(303, bottom);
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(btnOK);
            Controls.Add(btnCancel);

            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(390, bottom + 35);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            HelpButton = true;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Configuration";
            HelpButtonClicked += new System.ComponentModel.CancelEventHandler(DlgConfigurator_HelpButtonClicked);
            ResumeLayout(false);
        }

        /// <summary>
        /// Builds the module views from the project's configuration catalogue and shows the
        /// modules of a copy of its configuration.
        /// </summary>
        public void Setup(IHost host, IProject project, INanoComm nanoLC, bool allowCancel)
        {
            _Host = host;
            _Project = project;
            _NanoLC = nanoLC;
            _ConfigDS = (ConfigurationDataSet)project.ConfigurationDS;
            _Configuration = new NanoConfig(project.Configuration);
            _ModuleViews = BuildModuleViews(_ConfigDS, _Configuration);

            DataRowView baseRow = BaseRow();
            lblBase.Text = baseRow == null ? string.Empty
                : string.Format("{0}  {1}", baseRow["ModelNumber"], baseRow["Description"]);
            btnBaseUnit.Enabled = baseRow != null;
            // A project without a base unit (a new one) takes it from the catalogue here.
            _NewProject = _Configuration.BaseID == 0;
            if (_NewProject)
            {
                lblBase.Visible = false;
                cboBase.Visible = true;
                cboBase.DisplayMember = "ModelNumber";
                cboBase.ValueMember = "HardwareID";
                cboBase.DataSource = _ModuleViews[(int)ModuleTypes.NanoBase];
                cboBase.Enabled = !host.IsOnline;
                cboBase.SelectedIndex = 0;
                cboBase_SelectedIndexChanged(cboBase, EventArgs.Empty);
            }

            _Loading = true;
            for (int i = 0; i < _SlotTypes.Length; i++)
            {
                cboSlot[i].DisplayMember = "ModelNumber";
                cboSlot[i].ValueMember = "HardwareID";
                cboSlot[i].DataSource = _ModuleViews[(int)_SlotTypes[i]];
                SelectHardware(i, _Configuration.ModuleConfigList[_SlotTypes[i]].HardwareID);
                cboSlot[i].Enabled = !host.IsOnline;
                UpdateSlotButton(i);
            }
            _Loading = false;
            btnOK.Enabled = !host.IsOnline;
            // Without a cancel choice the dialog is left through OK; online it only closes.
            btnCancel.Visible = allowCancel || host.IsOnline;
            if (host.IsOnline)
                btnCancel.Text = Resources.Resources.Close;
        }

        /// <summary>
        /// One view per ModuleTypes value over a copy of the catalogue rows of that slot's type.
        /// Obsolete modules are offered only where they are already configured.
        /// </summary>
        public static DataView[] BuildModuleViews(ConfigurationDataSet configDS, NanoConfig configuration)
        {
            DataView[] views = new DataView[NanoConfig.ModuleTypeList.Length];
            foreach (ModuleTypes type in NanoConfig.ModuleTypeList)
            {
                DataTable table = new DataTable(type.ToString());
                table.Columns.Add("ID", typeof(int));
                table.Columns.Add("ModelNumber", typeof(string));
                table.Columns.Add("HardwareID", typeof(uint));
                table.Columns.Add("RequiresConfig", typeof(bool));
                table.Columns.Add("Description", typeof(string));
                table.Columns.Add("AINCount", typeof(int));
                table.Columns.Add("AOUTCount", typeof(int));
                uint configured = configuration.ModuleConfigList[type].HardwareID;
                foreach (ConfigurationDataSet.NanoModuleRow row in configDS.NanoModule.Select(
                    string.Format("TypeID={0}", NanoConfig.ModuleTypeID[type]), "ModelNumber"))
                {
                    if (!row.IsNull("Obsolete") && row.Obsolete && row.HardwareID != configured)
                        continue;
                    table.Rows.Add(row.ID, row.ModelNumber, row.HardwareID,
                        !row.IsNull("RequiresConfig") && row.RequiresConfig,
                        row.IsNull("Description") ? string.Empty : row.Description,
                        row.IsNull("AINCount") ? 0 : row.AINCount,
                        row.IsNull("AOUTCount") ? 0 : row.AOUTCount);
                }
                // A slot can stay empty: the catalogue's own "none" row (hardware ID 0) stands for
                // that, else an empty row is added.
                if (type != ModuleTypes.NanoBase && table.Select("HardwareID=0").Length == 0)
                    table.Rows.InsertAt(table.NewRow(), 0);
                foreach (DataRow row in table.Select("HardwareID IS NULL"))
                {
                    row["ID"] = 0; row["ModelNumber"] = string.Empty; row["HardwareID"] = 0u; row["RequiresConfig"] = false;
                    row["Description"] = string.Empty; row["AINCount"] = 0; row["AOUTCount"] = 0;
                }
                views[(int)type] = table.DefaultView;
            }
            return views;
        }

        /// <summary>
        /// Applies the edited configuration to the project: each module whose hardware changed is
        /// changed through the project, so its data items are added or removed; then the other
        /// settings are taken over.
        /// </summary>
        public void Commit()
        {
            NanoConfig current = _Project.Configuration;
            _Configuration.InitializeIOStats(_ConfigDS);
            // A new project first gets the chosen base unit's data items, then its I/O, as a
            // project made for a connected controller does.
            if (_NewProject)
            {
                current.BaseID = _Configuration.BaseID;
                _Project.LoadBaseUnitConfiguration(true);
                _Project.ChangeModuleConfig(new NanoConfig.ModuleConfig(_Configuration.ModuleConfigList[ModuleTypes.NanoBase]), true);
            }
            foreach (ModuleTypes type in NanoConfig.ModuleTypeList)
            {
                if (_Configuration.ModuleConfigList[type].HardwareID != current.ModuleConfigList[type].HardwareID)
                    _Project.ChangeModuleConfig(new NanoConfig.ModuleConfig(_Configuration.ModuleConfigList[type]), false);
            }
            foreach (ModuleTypes type in NanoConfig.ModuleTypeList)
                _Configuration.ModuleConfigList[type] = new NanoConfig.ModuleConfig(current.ModuleConfigList[type]);
            _Configuration.BaseConfigRow = current.BaseConfigRow;
            _Project.Configuration = _Configuration;
            _Project.ConfigChangesMade = true;
        }

        #region Private methods
        private DataRowView BaseRow()
        {
            foreach (DataRowView rv in _ModuleViews[(int)ModuleTypes.NanoBase])
                if ((uint)rv["HardwareID"] == _Configuration.BaseID)
                    return rv;
            return null;
        }

        private void SelectHardware(int i, uint hardwareID)
        {
            DataView view = (DataView)cboSlot[i].DataSource;
            for (int j = 0; j < view.Count; j++)
            {
                if ((uint)view[j]["HardwareID"] == hardwareID)
                {
                    cboSlot[i].SelectedIndex = j;
                    return;
                }
            }
            cboSlot[i].SelectedIndex = 0;
        }

        /// <summary>
        /// A slot's configure button is offered for modules that need configuring: the
        /// communication module, and I/O modules with analog channels.
        /// </summary>
        private void UpdateSlotButton(int i)
        {
            DataRowView rv = cboSlot[i].SelectedItem as DataRowView;
            bool configurable = rv != null && (uint)rv["HardwareID"] != 0 &&
                ((bool)rv["RequiresConfig"] || (int)rv["AINCount"] > 0 || (int)rv["AOUTCount"] > 0);
            // The communication slot's dialog configures the Ethernet module; the GSM module
            // (hardware ID 2) has none here.
            if (_SlotTypes[i] == ModuleTypes.ComSlot && rv != null && (uint)rv["HardwareID"] == GSMHardwareID)
                configurable = false;
            btnSlot[i].Enabled = configurable;
        }

        private void cboSlot_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i = Array.IndexOf(cboSlot, sender);
            if (_Loading || cboSlot[i].SelectedIndex < 0)
                return;
            DataRowView rv = (DataRowView)cboSlot[i].SelectedItem;
            _Configuration.ModuleConfigList[_SlotTypes[i]].HardwareID = (uint)rv["HardwareID"];
            // Counts and first indexes follow the new module, so the module dialogs number their
            // channels right.
            _Configuration.InitializeIOStats(_ConfigDS);
            UpdateSlotButton(i);
        }

        private void cboBase_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboBase.SelectedIndex < 0)
                return;
            _Configuration.BaseID = (uint)((DataRowView)cboBase.SelectedItem)["HardwareID"];
            _Configuration.ModuleConfigList[ModuleTypes.NanoBase].HardwareID = _Configuration.BaseID;
            _Configuration.InitializeIOStats(_ConfigDS);
            btnBaseUnit.Enabled = true;
        }

        private void btnBaseUnit_Click(object sender, EventArgs e)
        {
            using (DlgConfigurator_BaseUnit dlg = new DlgConfigurator_BaseUnit())
            {
                dlg.Setup(_Host, _Configuration, _ModuleViews, BaseRow());
                dlg.ShowDialog(this);
            }
        }

        private void btnSlot_Click(object sender, EventArgs e)
        {
            int i = Array.IndexOf(btnSlot, sender);
            ModuleTypes type = _SlotTypes[i];
            DataRowView rv = (DataRowView)cboSlot[i].SelectedItem;
            if (type == ModuleTypes.ComSlot)
            {
                using (DlgConfigurator_ComModule dlg = new DlgConfigurator_ComModule())
                {
                    NanoConfig.EthernetConfig running = (_NanoLC != null && _NanoLC.Configuration != null)
                        ? _NanoLC.Configuration.Ethernet : _Configuration.Ethernet;
                    dlg.Setup(_Host, _Configuration.Ethernet, running);
                    dlg.ShowDialog(this);
                }
            }
            else if ((int)rv["AOUTCount"] > 0)
            {
                using (DlgConfigurator_IO_2AI2AO dlg = new DlgConfigurator_IO_2AI2AO())
                {
                    dlg.Setup(_Host, _Configuration, _Configuration.ModuleConfigList[type]);
                    dlg.ShowDialog(this);
                }
            }
            else
            {
                using (DlgConfigurator_IO_AI4SF dlg = new DlgConfigurator_IO_AI4SF())
                {
                    dlg.Setup(_Host, _Configuration, _Configuration.ModuleConfigList[type]);
                    dlg.ShowDialog(this);
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            _Result = DialogResult.OK;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void DlgConfigurator_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Help.ShowHelp(_Host.DialogOwner, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[HelpID.Dialog_ConfigureNano]);
        }
        #endregion
    }
}
