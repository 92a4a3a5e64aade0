/*
 * Dialog that lets the user pick a data-item sub-type for one operand, from a list the caller
 * supplies or one built from the operand's type and an option. When the user commits a combo
 * choice or presses Enter, the sub-type is written to the operand and to the project's matching
 * data item. For timer/counter items the user is then asked for a preset, which becomes the item's
 * initial value. The dialog then closes, and callers read SelectedSubType and PresetValue; Escape
 * closes without writing anything.
 */
using NanoProject.Blocks;
using System;
using System.Data;
using System.Windows.Forms;
using NanoProject.UI.Resources;

namespace NanoProject.UI {
	internal partial class DlgSelectSubType : Form {
		Control _Parent;
		IProject _Project;
		ExpressionOperand _Operand;
		DITypes _Type;
		/// <summary>
		/// Stays Unconfigured if the dialog is closed before any choice, so callers can tell a
		/// cancel from a selection.
		/// </summary>
		DISubTypes _SelectedSubType = DISubTypes.Unconfigured;
		/// <summary>
		/// Null unless a DITMRCNTR choice was made; empty string when the preset prompt is not
		/// confirmed with OK.
		/// </summary>
		string _PresetValue;

		public DISubTypes SelectedSubType {
			get { return _SelectedSubType; }
		}

		public string PresetValue {
			get { return _PresetValue; }
		}

		/// <summary>
		/// Shared setup; the sub-type list and the preset prompt both depend on the _Type captured
		/// here.
		/// </summary>
		private DlgSelectSubType(Control parent, IProject project, ExpressionOperand operand) {
			InitializeComponent();
			_Parent = parent;
			_Project = project;
			_Operand = operand;
			_Type = operand.DiType;
		}

		public DlgSelectSubType(Control parent, IProject project, ExpressionOperand operand, DataTable subTypes)
			: this(parent, project, operand) {
			SetComboDataSource(subTypes);
		}

		public enum SubTypeOptions {
			All,
			DurationOnly,
			IntegerOnly
		}

		/// <summary>
		/// DIREGISTER gives two entries for DurationOnly, three for IntegerOnly and six otherwise;
		/// DITMRCNTR gives Counter, HrsMinSec and MSec. Any other type leaves the table empty, so
		/// the combo offers nothing to choose.
		/// </summary>
		public DlgSelectSubType(Control parent, IProject project, ExpressionOperand operand, SubTypeOptions subTypeOptions)
			: this(parent, project, operand) {

			DataTable dataTable = new DataTable();
			dataTable.Columns.Add("Index", typeof(int));
			// FormattedValue becomes the combo's ValueMember, so the value stored here is what the
			// handlers cast to DISubTypes.
			dataTable.Columns.Add("FormattedValue", typeof(DITypes));
			dataTable.Columns.Add("Display", typeof(string));

			int rowIndex = 0;
			switch (_Type) {
				case DITypes.DIREGISTER:
					if (subTypeOptions == SubTypeOptions.DurationOnly) {
						dataTable.Rows.Add(rowIndex++, DISubTypes.HrsMinSec, DataItem.DISubTypeLocalized[DISubTypes.HrsMinSec]);
						dataTable.Rows.Add(rowIndex++, DISubTypes.MSec, DataItem.DISubTypeLocalized[DISubTypes.MSec]);
					} else if (subTypeOptions == SubTypeOptions.IntegerOnly) {
						dataTable.Rows.Add(rowIndex++, DISubTypes.Integer, DataItem.DISubTypeLocalized[DISubTypes.Integer]);
						dataTable.Rows.Add(rowIndex++, DISubTypes.HrsMinSec, DataItem.DISubTypeLocalized[DISubTypes.HrsMinSec]);
						dataTable.Rows.Add(rowIndex++, DISubTypes.MSec, DataItem.DISubTypeLocalized[DISubTypes.MSec]);
					} else {
						dataTable.Rows.Add(rowIndex++, DISubTypes.Integer, DataItem.DISubTypeLocalized[DISubTypes.Integer]);
						dataTable.Rows.Add(rowIndex++, DISubTypes.Date, DataItem.DISubTypeLocalized[DISubTypes.Date]);
						dataTable.Rows.Add(rowIndex++, DISubTypes.Time, DataItem.DISubTypeLocalized[DISubTypes.Time]);
						dataTable.Rows.Add(rowIndex++, DISubTypes.DayOfWeek, DataItem.DISubTypeLocalized[DISubTypes.DayOfWeek]);
						dataTable.Rows.Add(rowIndex++, DISubTypes.HrsMinSec, DataItem.DISubTypeLocalized[DISubTypes.HrsMinSec]);
						dataTable.Rows.Add(rowIndex++, DISubTypes.MSec, DataItem.DISubTypeLocalized[DISubTypes.MSec]);
					}
					break;
				case DITypes.DITMRCNTR:
					dataTable.Rows.Add(rowIndex++, DISubTypes.Counter, DataItem.DISubTypeLocalized[DISubTypes.Counter]);
					dataTable.Rows.Add(rowIndex++, DISubTypes.HrsMinSec, DataItem.DISubTypeLocalized[DISubTypes.HrsMinSec]);
					dataTable.Rows.Add(rowIndex++, DISubTypes.MSec, DataItem.DISubTypeLocalized[DISubTypes.MSec]);
					break;
			}

			SetComboDataSource(dataTable);
		}

		private void SetComboDataSource(DataTable dataTable) {
			cboRegisterSubMode.DataSource = dataTable;
			cboRegisterSubMode.ValueMember = "FormattedValue";
			cboRegisterSubMode.DisplayMember = "Display";
			// Clearing the selection after binding keeps the first row from looking chosen, so the
			// user must pick one.
			cboRegisterSubMode.SelectedItem = null;
		}

		/// <summary>
		/// The operand's sub-type is set before the operand is passed to GetDataItem, and the
		/// returned item is then given the same sub-type.
		/// </summary>
		private void OnSubTypeSelected(DISubTypes diSubType) {
			_SelectedSubType = diSubType;
			_Operand.DiSubType = _SelectedSubType;
			DataItem diSelected = _Project.GetDataItem(_Operand);
			diSelected.SubType = _SelectedSubType;

			if (_Type == DITypes.DITMRCNTR) {
				// Prompt for a preset value
				using (DlgEnterDebugValue dlg = new DlgEnterDebugValue()) {
					dlg.Setup(_Parent, _Project, _Type, _SelectedSubType, TCFields.Preset, Resources.Resources.ConstantEntryTitle_Done, allowCancel:true);
					dlg.ShowDialog(_Parent);
					if (dlg.Result == DialogResult.OK) {
						_PresetValue = dlg.Value;
						diSelected.InitialValue = _PresetValue;
					} else {
						_PresetValue = string.Empty;
					}
				}
			}

			this.Close();
		}

		private void cboRegisterSubMode_SelectedIndexChanged(object sender, EventArgs e) {
			// Wired to SelectionChangeCommitted, so it runs only on a user choice, not on the
			// reset in SetComboDataSource.
			OnSubTypeSelected((DISubTypes)cboRegisterSubMode.SelectedValue);
		}

		private void DlgConfigureRegister_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Escape) {
				this.Close();
			}
			// The null check ignores Enter while nothing is selected, since the cast would fail on
			// null.
			if (e.KeyCode == Keys.Enter && cboRegisterSubMode.SelectedValue != null) {
				OnSubTypeSelected((DISubTypes)cboRegisterSubMode.SelectedValue);
			}
		}
	}
}
