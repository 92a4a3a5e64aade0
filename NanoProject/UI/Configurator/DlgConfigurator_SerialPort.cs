/*
 * A modal editor for the serial ModBus settings held in a NanoConfig.ModbusConfig object. Setup
 * must run before the form loads, because the Load handler reads the config object that Setup
 * stores. On load, each option list is built as an ID/Name DataTable, bound to its combo box, and
 * set to the row matching the current config value. OK writes every control back into that same
 * object and compares it with a snapshot to set _ChangesMade. While the host is online, every
 * control except Cancel is disabled, so the dialog only displays the settings.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Utilities;

#endregion

namespace NanoProject.UI.Configurator
{
  /// <summary>
  /// Serial Port Configuration
  /// </summary>
  public sealed partial class DlgConfigurator_SerialPort : Form
  {
    #region Constructors

    /// <summary>
    /// Constructor
    /// </summary>
    public DlgConfigurator_SerialPort()
		{
			// The flag starts false, and only the OK handler can set it, so closing by Cancel or
			// the title bar reports no changes.
			_ChangesMade = false;
			InitializeComponent();
		}

    #endregion

    #region Setup

    /// <summary>
    /// Setup the call for ModBus
    /// </summary>
    /// <param name="host">host providing the dialog owner and online state</param>
    /// <param name="modbusConfig">ModBus configuration</param>
    public void Setup(IHost host, NanoConfig.ModbusConfig modbusConfig)
    {
      // The dialog owner is kept as the parent for both help windows.
      _Parent = host.DialogOwner;
      // The config is held by reference, so the OK handler's writes land directly in the caller's
      // object rather than in a copy.
      _ModbusConfig = modbusConfig;

      // This loop covers only the form's direct children (the group box and both buttons).
      // Disabling the group box disables every input inside it.
      foreach (Control control in Controls)
      {
        control.Enabled = !host.IsOnline;
      }
      // Cancel is re-enabled after the loop so that the dialog can always be dismissed, even when
      // it is online.
      btnCancel.Enabled = true;
      if (host.IsOnline)
      {
        // Online nothing can be saved, so the only button left works as a plain Close.
        btnCancel.Text = NanoProject.UI.Resources.Resources.Close;
      }
    }

    #endregion

    #region Form Events

    /// <summary>
    /// Initialize the form
    /// </summary>
    /// <param name="sender">event sender</param>
    /// <param name="e">event args</param>
    private void DlgConfigurator_SerialPort_Load(object sender, EventArgs e)
    {
      // The designer limits this control to 1 through 247. NumericUpDown throws
      // ArgumentOutOfRangeException if the stored node falls outside that range.
      nudModBusNode.Value = Convert.ToDecimal(_ModbusConfig.Node);

      // Each table pairs an enum's integer value (ID) with a localized label (Name). The combo box
      // shows Name and stores ID, and the OK handler later reads ID back from the selected row.
      _BaudRateDT = new DataTable();
      _BaudRateDT.Columns.Add( "ID", typeof( int ) );
      _BaudRateDT.Columns.Add( "Name", typeof( string ) );
      _BaudRateDT.Rows.Add( Convert.ToInt32( NanoConfig.BaudRates.B300 ), Resources.Resources.Configurator_300Baud );
      _BaudRateDT.Rows.Add( Convert.ToInt32( NanoConfig.BaudRates.B1200 ), Resources.Resources.Configurator_1200Baud );
      _BaudRateDT.Rows.Add( Convert.ToInt32( NanoConfig.BaudRates.B2400 ), Resources.Resources.Configurator_2400Baud );
      _BaudRateDT.Rows.Add( Convert.ToInt32( NanoConfig.BaudRates.B4800 ), Resources.Resources.Configurator_4800Baud );
      _BaudRateDT.Rows.Add( Convert.ToInt32( NanoConfig.BaudRates.B9600 ), Resources.Resources.Configurator_9600Baud );
      _BaudRateDT.Rows.Add( Convert.ToInt32( NanoConfig.BaudRates.B19200 ), Resources.Resources.Configurator_19200Baud );
      _BaudRateDT.Rows.Add( Convert.ToInt32( NanoConfig.BaudRates.B38400 ), Resources.Resources.Configurator_38400Baud );
      _BaudRateDT.Rows.Add( Convert.ToInt32( NanoConfig.BaudRates.B57600 ), Resources.Resources.Configurator_57600Baud );
      _BaudRateDT.Rows.Add( Convert.ToInt32( NanoConfig.BaudRates.B115200 ), Resources.Resources.Configurator_115200Baud );

      cboBaudRate.ValueMember = "ID";
      cboBaudRate.DisplayMember = "Name";
      cboBaudRate.DataSource = _BaudRateDT.DefaultView;

      // The view is scanned for the first row whose ID equals the stored enum value, and that row
      // is selected. If no row matches, no row is chosen here.
      foreach ( DataRowView rowView in _BaudRateDT.DefaultView )
      {
        if ( Convert.ToInt32( rowView["ID"] ) == Convert.ToInt32( _ModbusConfig.BaudRate ) )
        {
          cboBaudRate.SelectedItem = rowView;
          break;
        }
      }

      _ParityDT = new DataTable();
      _ParityDT.Columns.Add( "ID", typeof( int ) );
      _ParityDT.Columns.Add( "Name", typeof( string ) );
      _ParityDT.Rows.Add( Convert.ToInt32( NanoConfig.ParitySettings.None ), Resources.Resources.Configurator_ParityNone );
      _ParityDT.Rows.Add( Convert.ToInt32( NanoConfig.ParitySettings.Odd ), Resources.Resources.Configurator_ParityOdd );
      _ParityDT.Rows.Add( Convert.ToInt32( NanoConfig.ParitySettings.Even ), Resources.Resources.Configurator_ParityEven );

      cboParity.ValueMember = "ID";
      cboParity.DisplayMember = "Name";
      cboParity.DataSource = _ParityDT.DefaultView;

      foreach ( DataRowView rowView in _ParityDT.DefaultView )
      {
        if ( Convert.ToInt32( rowView["ID"] ) == Convert.ToInt32( _ModbusConfig.Parity ) )
        {
          cboParity.SelectedItem = rowView;
          break;
        }
      }

      _StopBitsDT = new DataTable();
      _StopBitsDT.Columns.Add( "ID", typeof( int ) );
      _StopBitsDT.Columns.Add( "Name", typeof( string ) );
      _StopBitsDT.Rows.Add( Convert.ToInt32( NanoConfig.StopBitsSettings.One ), Resources.Resources.Configurator_StopBitsOne );
      _StopBitsDT.Rows.Add( Convert.ToInt32( NanoConfig.StopBitsSettings.Two ), Resources.Resources.Configurator_StopBitsTwo );

      cboStopBits.ValueMember = "ID";
      cboStopBits.DisplayMember = "Name";
      cboStopBits.DataSource = _StopBitsDT.DefaultView;

      foreach ( DataRowView rowView in _StopBitsDT.DefaultView )
      {
        if ( Convert.ToInt32( rowView["ID"] ) == Convert.ToInt32( _ModbusConfig.StopBits ) )
        {
          cboStopBits.SelectedItem = rowView;
          break;
        }
      }

      _FaultActionDT = new DataTable();
      _FaultActionDT.Columns.Add( "ID", typeof( int ) );
      _FaultActionDT.Columns.Add( "Name", typeof( string ) );
      _FaultActionDT.Rows.Add(Convert.ToInt32(NanoConfig.FaultOptions.Fault), Resources.Resources.Configurator_FaultFault);
      _FaultActionDT.Rows.Add(Convert.ToInt32(NanoConfig.FaultOptions.Warning), Resources.Resources.Configurator_FaultWarning);

      cboFaultAction.ValueMember = "ID";
      cboFaultAction.DisplayMember = "Name";
      cboFaultAction.DataSource = _FaultActionDT.DefaultView;

      foreach ( DataRowView rowView in _FaultActionDT.DefaultView )
      {
        if ( Convert.ToInt32( rowView["ID"] ) == Convert.ToInt32( _ModbusConfig.FaultAction ) )
        {
          cboFaultAction.SelectedItem = rowView;
          break;
        }
      }
      // WatchDog is stored in tenths of a second and shown in seconds with one decimal place. For
      // example, a stored value of 25 displays as 2.5.
      updModbusRTUWatchdog.Value = Convert.ToDecimal( _ModbusConfig.WatchDog ) / 10;

      _WriteModeDT = new DataTable();
      _WriteModeDT.Columns.Add("ID", typeof(int));
      _WriteModeDT.Columns.Add("Name", typeof(string));
      _WriteModeDT.Rows.Add(Convert.ToInt32(NanoConfig.ModbusWriteModes.ReadWrite), Resources.Resources.Configurator_Modbus_ReadWrite);
      // The restricted option is listed only when the application allows it, and it sits between
      // ReadWrite and ReadOnly. When it is not allowed, a stored RestrictedWrite becomes ReadOnly
      // in the shared config at this point. This happens on load, so a later Cancel does not undo
      // it.
      if (App.Config_ModbusRTURestrictedWrite)
      {
        _WriteModeDT.Rows.Add(Convert.ToInt32(NanoConfig.ModbusWriteModes.RestrictedWrite), Resources.Resources.Configurator_Modbus_RestrictedWrite);
      }
      else if (_ModbusConfig.WriteMode == NanoConfig.ModbusWriteModes.RestrictedWrite)
      {
        _ModbusConfig.WriteMode = NanoConfig.ModbusWriteModes.ReadOnly;
      }
      _WriteModeDT.Rows.Add(Convert.ToInt32(NanoConfig.ModbusWriteModes.ReadOnly), Resources.Resources.Configurator_Modbus_ReadOnly);

      cboWriteMode.ValueMember = "ID";
      cboWriteMode.DisplayMember = "Name";
      cboWriteMode.DataSource = _WriteModeDT.DefaultView;

      foreach (DataRowView rowView in _WriteModeDT.DefaultView)
      {
        if (Convert.ToInt32(rowView["ID"]) == Convert.ToInt32(_ModbusConfig.WriteMode))
        {
          cboWriteMode.SelectedItem = rowView;
          break;
        }
      }
    }

    /// <summary>
    /// OK Selected
    /// </summary>
    /// <param name="sender">event sender</param>
    /// <param name="e">event args</param>
    private void btnOK_Click(object sender, EventArgs e)
    {
      // The copy is taken before any field is overwritten, so the comparison below sees the
      // original values.
      var before = new NanoConfig.ModbusConfig(_ModbusConfig);

      _ModbusConfig.Node = Convert.ToByte(nudModBusNode.Value);
      // Each combo value comes from the ID column of its selected DataRowView, then converts int
      // to byte to enum. This requires a row to be selected in every combo box.
      _ModbusConfig.BaudRate = (NanoConfig.BaudRates)Convert.ToByte(Convert.ToInt32(((DataRowView)cboBaudRate.SelectedItem)["ID"]));
      _ModbusConfig.Parity = (NanoConfig.ParitySettings)Convert.ToByte(Convert.ToInt32(((DataRowView)cboParity.SelectedItem)["ID"]));
      _ModbusConfig.StopBits = (NanoConfig.StopBitsSettings)Convert.ToByte(Convert.ToInt32(((DataRowView)cboStopBits.SelectedItem)["ID"]));
      _ModbusConfig.WriteMode = (NanoConfig.ModbusWriteModes)Convert.ToByte(Convert.ToInt32(((DataRowView)cboWriteMode.SelectedItem)["ID"]));
      // This reverses the division made on load, so 2.5 seconds is stored as 25. The 0.1 step
      // keeps the product a whole number.
      _ModbusConfig.WatchDog = Convert.ToByte(updModbusRTUWatchdog.Value * 10);
      _ModbusConfig.FaultAction = (NanoConfig.FaultOptions)Convert.ToByte(Convert.ToInt32(((DataRowView)cboFaultAction.SelectedItem)["ID"]));

      // The flag is set by comparing the edited object with the snapshot using the type's !=
      // operator.
      _ChangesMade = _ModbusConfig != before;

      Close();
    }

    /// <summary>
    /// Cancel Selected
    /// </summary>
    /// <param name="sender">event sender</param>
    /// <param name="e">event args</param>
    private void btnCancel_Click(object sender, EventArgs e)
    {
      // Closes without writing any control values into the config.
      Close();
    }

    /// <summary>
    /// HelpButtonClicked
    /// </summary>
    /// <param name="sender">event sender</param>
    /// <param name="e">event args</param>
    private void DlgConfigurator_SerialPort_HelpButtonClicked( object sender, CancelEventArgs e )
    {
      // The help button and F1 (below) open the same help topic, owned by the window passed to
      // Setup.
      Help.ShowHelp(_Parent, ProductHelp.HelpFile, System.Windows.Forms.HelpNavigator.TopicId, ProductHelp.Keywords[HelpID.Dialog_ConfigureSerialPort]);
    }

    /// <summary>
    /// HelpRequested
    /// </summary>
    /// <param name="sender">event sender</param>
    /// <param name="hlpevent">event args</param>
    private void DlgConfigurator_SerialPort_HelpRequested( object sender, HelpEventArgs hlpevent )
    {
      Help.ShowHelp(_Parent, ProductHelp.HelpFile, System.Windows.Forms.HelpNavigator.TopicId, ProductHelp.Keywords[HelpID.Dialog_ConfigureSerialPort]);
    }

    #endregion
  }
}
