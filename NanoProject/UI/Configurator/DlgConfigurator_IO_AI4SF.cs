/*
 * A dialog that edits four analog inputs of one module: a mode for each input and a lower and
 * upper scaling value for each. Setup must run before the form loads, because Load reads the
 * configuration and base index that Setup stores. Load fills each combo and scaling box from the
 * configuration. OK writes them back into the same slots, while Cancel closes without writing
 * anything. When the host is online, editing is disabled and only the cancel button, relabelled,
 * stays usable.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;

using Utilities;
using NanoProject.UI.Resources;


namespace NanoProject.UI.Configurator
{
  #region

  internal sealed partial class DlgConfigurator_IO_AI4SF : Form
  {
    #region class initialization

    public DlgConfigurator_IO_AI4SF()
    {
      InitializeComponent();
      // These arrays are parallel. Element x of each belongs to input x, which maps to
      // configuration slot _AINConfigBaseIndex + x.
      _AINCombos = new ComboBox[]{ cboMode0, cboMode1, cboMode2, cboMode3 };
      _AINLabels = new Label[] { lblAIN0, lblAIN1, lblAIN2, lblAIN3 };
      _LowerScaleValues = new NumericUpDown[]{ upDnLower0, upDnLower1, upDnLower2, upDnLower3 };
      _UpperScaleValues = new NumericUpDown[]{ upDnUpper0, upDnUpper1, upDnUpper2, upDnUpper3 };
    }

    #endregion class initialization

    #region Public routines

    public void Setup(IHost host, NanoConfig configuration, NanoConfig.ModuleConfig moduleConfig)
    {
      _Parent = host.DialogOwner;
      _Configuration = configuration;
      _ModuleConfig = moduleConfig;
      // Each slot index is this base plus 0 to 3. For example, a base of 4 maps the dialog's
      // inputs to slots 4, 5, 6 and 7.
      _AINConfigBaseIndex = _ModuleConfig.FirstIndex[DITypes.DIAIN];

      // Only the form's direct children are visited. Disabling the outer group box also disables
      // the combos and scaling boxes inside it.
      foreach (Control control in Controls)
      {
        control.Enabled = !host.IsOnline;
      }
      btnCancel.Enabled = true;

      if (host.IsOnline)
        btnCancel.Text = NanoProject.UI.Resources.Resources.Close;
    }

    #endregion

    #region Private routines

    #region Load & destroy
    private void DlgConfigurator_IO_AI4SF_Load(object sender, EventArgs e)
    {
      _CboDT = new DataTable();

      DataColumnCollection dtcCol = _CboDT.Columns;
      dtcCol.Add("ID", typeof(int));
      dtcCol.Add("Name", typeof(string));

      DataRowCollection dtrRows = _CboDT.Rows;
      dtrRows.Add(new object[] { Convert.ToInt32(NanoConfig.AINModes.Current_0_20), NanoProject.UI.Resources.Resources.Configurator_AnalogInput_0_20ma });
      dtrRows.Add(new object[] { Convert.ToInt32(NanoConfig.AINModes.Current_4_20), NanoProject.UI.Resources.Resources.Configurator_AnalogInput_4_20ma });
      dtrRows.Add(new object[] { Convert.ToInt32(NanoConfig.AINModes.Voltage_0_10), NanoProject.UI.Resources.Resources.Configurator_AnalogInput_0_10Volt });
      dtrRows.Add(new object[] { Convert.ToInt32(NanoConfig.AINModes.Voltage_Bipolar10), NanoProject.UI.Resources.Resources.Configurator_AnalogInputLevel_Bipolar10Volt });

      _CboViews = new DataView[_AINCombos.Length];
      for (int x = 0; x < _AINCombos.Length; x++)
      {
        _AINLabels[x].Text = DataItem.MakeLogicalID(DITypes.DIAIN, (_AINConfigBaseIndex + x));
        _AINCombos[x].ValueMember = "ID";
        _AINCombos[x].DisplayMember = "Name";
        // Each combo gets its own view of the shared table. Combos bound to one shared source
        // would share a selection position, so picking a mode in one would change all four.
        _CboViews[x] = new DataView(_CboDT);
        _AINCombos[x].DataSource = _CboViews[x];

        // The loop selects the row whose ID matches the stored mode. If no row matches, the
        // selection the binding chose stays in place.
        foreach (DataRowView drv in _CboViews[x])
        {
          if (Convert.ToInt32(drv["ID"]) == Convert.ToInt32(_Configuration.AIN[_AINConfigBaseIndex + x]))
          {
            _AINCombos[x].SelectedItem = drv;
            break;
          }
        }
        // The scaling boxes are limited to -10000..10000 by the designer, and assigning a value
        // outside that range throws. These assignments also raise upDn_ValueChanged.
        _LowerScaleValues[x].Value = _Configuration.AINLowerScaleFactor[_AINConfigBaseIndex + x];
        _UpperScaleValues[x].Value = _Configuration.AINUpperScaleFactor[_AINConfigBaseIndex + x];
      }
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      for (int x = 0; x < _AINCombos.Length; x++)
      {
        // The mode is read from the ID column of the selected row, then narrowed through byte into
        // the enum. The casts to short cannot overflow, since the boxes never exceed ±10000.
        _Configuration.AIN[_AINConfigBaseIndex + x] = (NanoConfig.AINModes)(byte)Convert.ToInt32(( (DataRowView)_AINCombos[x].SelectedItem )["ID"]);
        _Configuration.AINLowerScaleFactor[_AINConfigBaseIndex + x] = (short)_LowerScaleValues[x].Value;
        _Configuration.AINUpperScaleFactor[_AINConfigBaseIndex + x] = (short)_UpperScaleValues[x].Value;
      }
      this.Close();
    }

    private void btnCancel_Click( object sender, EventArgs e )
    {
      Close();
    }
    #endregion

    #region Interactive fields

    /// <summary>
    /// Only digits, the minus sign and backspace reach the box. Setting Handled to true drops every
    /// other key, including the decimal point.
    /// </summary>
    private void upDn_KeyPress( object sender, KeyPressEventArgs e )
    {
      switch (e.KeyChar)
      {
        case '0':
        case '1':
        case '2':
        case '3':
        case '4':
        case '5':
        case '6':
        case '7':
        case '8':
        case '9':
        case '-':
        case (char) 8: // Backspace
          e.Handled = false;
          break;
        default:
          e.Handled = true;
          break;
      }
    }

    /// <summary>
    /// This only warns: the message reports the box's own Minimum and Maximum, for example -10000
    /// and 10000, and the value is left as it is.
    /// </summary>
    private void upDn_ValueChanged(object sender, EventArgs e)
    {
      NumericUpDown Me = (NumericUpDown)sender;
      int value = Convert.ToInt32(Me.Text);

      if ((value < (int)(Me.Minimum)) || (value > (int)(Me.Maximum)))
      {
        MessageBox.Show(string.Format(UI.Resources.Resources.Configurator_ScalingValueError, Me.Minimum, Me.Maximum), NanoProject.UI.Resources.Resources.MsgBox_AINConfiguration, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
    }

    #endregion Interactive fields

    #region Help and context events

    /// <summary>
    /// Both help paths open the same topic, owned by the window taken from the host in Setup.
    /// </summary>
    private void DlgConfigurator_IO_AI4SF_HelpButtonClicked(object sender, CancelEventArgs e)
    {
      Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[HelpID.Dialog_Configure_AI4SF]);
    }

    private void DlgConfigurator_IO_AI4SF_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      Help.ShowHelp(_Parent, ProductHelp.HelpFile, HelpNavigator.TopicId, ProductHelp.Keywords[HelpID.Dialog_Configure_AI4SF]);
    }

    #endregion Help and context events

    #endregion Private routines

    #region Private attributes

    Control             _Parent;
    /// <summary>
    /// A single table is shared by all four per-combo views in _CboViews.
    /// </summary>
    DataTable           _CboDT;
    DataView[]          _CboViews;
    NanoConfig          _Configuration;
    NanoConfig.ModuleConfig _ModuleConfig;
    int                 _AINConfigBaseIndex;
    ComboBox[]          _AINCombos;
    Label[]             _AINLabels;
    NumericUpDown[]     _LowerScaleValues;
    NumericUpDown[]     _UpperScaleValues;

    #endregion Private attributes

  }
  #endregion
}
