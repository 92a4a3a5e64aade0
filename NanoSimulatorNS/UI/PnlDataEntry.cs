using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NanoProject;
using NanoProject.Rules;

namespace NanoSimulatorNS.UI
{
	internal partial class PnlDataEntry : UserControl
	{
		#region // Enums

		/// <summary>
		/// Keys 0 to 9 carry their digit as the enum value, and cEntryField.KeyPress adds (int)key
		/// straight into the number, so these values must not change.
		/// </summary>
		public enum DisplayKey
		{
			Key0 = 0,
			Key1 = 1,
			Key2 = 2,
			Key3 = 3,
			Key4 = 4,
			Key5 = 5,
			Key6 = 6,
			Key7 = 7,
			Key8 = 8,
			Key9 = 9,
			KeyUp = 10,
			KeyDn = 11,
			KeyLf = 12,
			KeyRt = 13,
			KeyOK = 14,
			KeyMIR = 15,
			KBEnter = 16, // KeyBoard Enter, end input
		} // end enum DisplayKey

		#endregion enums

		#region // Variables
		/// <summary>
		/// Set by RequestDataEntry; every key is routed to the ManageDataEntry method for this
		/// subtype.
		/// </summary>
		private DISubTypes _SubType;

		private Boolean _Active;
		public Boolean Active
		{
			get { return _Active; }
		}

		private Boolean _RequestComplete;
		public Boolean RequestComplete
		{
			get { return _RequestComplete; }
		}

		private Boolean _EndedWithKeyboardEnter;
		public Boolean EndedWithKeyboardEnter
		{
			get { return _EndedWithKeyboardEnter; }
		}

		/// <summary>
		/// The packed result returned by GetDataEntryValue. It is 0 after a new request or a
		/// cancel.
		/// </summary>
		private int _CurrentDataEntryValue;

		private int _UpdateUICycleCount;

		private cEntryBox _EntryBox;
		#endregion

		#region // Constructor
		public PnlDataEntry()
		{
			InitializeComponent();

			this.Enabled = false; // They're not in input mode

			// Be sure they're set to empty
			this.txtEntryValue.Text = string.Empty;

			_EntryBox = new cEntryBox();

			_UpdateUICycleCount = 0;
		}
		#endregion

		#region // Public Methods
		/// <summary>
		/// Updates the UI to control the blinking cursor
		/// </summary>
		public void UpdateUI()
		{
			// Disabled means no request is open, so the display is left alone.
			if (!this.Enabled) return;

			// Counts 0 to 8, then wraps.
			_UpdateUICycleCount = (_UpdateUICycleCount + 1) % 9;

			_EntryBox.ShowCursor = (_UpdateUICycleCount > 20);

			this.txtEntryValue.Text = _EntryBox.DisplayText;

			this.txtEntryValue.SelectionStart = _EntryBox.EntryField[_EntryBox.CurrentFieldIndex].CursorLocation + 1;
			this.txtEntryValue.SelectionLength = 0;
		}

		/// <summary>
		/// Requests an input for the type of data entry to be made
		/// </summary>
		/// <param name="isFocused"></param>
		/// <param name="subType"></param>
		public void RequestDataEntry(DISubTypes subType, Boolean isFocused)
		{
			_SubType = subType;
			_CurrentDataEntryValue = 0;

			// Each Set puts the field's CursorLocation on the last column of its slot in
			// InputPattern, for example 1, 4 and 7 in "__/__/__", and resets its value to 0.
			// Fields a subtype does not set keep older settings, and ActiveFieldCount keeps
			// navigation off them.
			switch (_SubType)
			{
				case DISubTypes.Integer:
					_EntryBox.Type = "Integer";
					_EntryBox.ActiveFieldCount = 1;
					_EntryBox.InputPattern = "________";
					_EntryBox.EntryField[0].Set("Value", 8, 7, (int)MathRules.MIN_INT, (int)MathRules.MAX_INT, 0, true);
					break;

				case DISubTypes.Date:
					_EntryBox.Type = "Date";
					_EntryBox.ActiveFieldCount = 3;
					_EntryBox.InputPattern = "__/__/__";
					_EntryBox.EntryField[0].Set("Month", 2, 1, 1, 12, 0, false);
					_EntryBox.EntryField[1].Set("Day", 2, 4, 1, 31, 0, false);
					_EntryBox.EntryField[2].Set("Year", 2, 7, 0, 99, 0, true);
					break;

				case DISubTypes.Time:
					_EntryBox.Type = "Time";
					_EntryBox.ActiveFieldCount = 3;
					_EntryBox.InputPattern = "__:__:__";
					_EntryBox.EntryField[0].Set("Hour", 2, 1, 0, 23, 0, true);
					_EntryBox.EntryField[1].Set("Minute", 2, 4, 0, 59, 0, true);
					_EntryBox.EntryField[2].Set("Seconds", 2, 7, 0, 59, 0, true);
					break;

				case DISubTypes.DayOfWeek:
					_EntryBox.Type = "DOW";
					// There are no digit fields. Day of week is stepped with Up and Down in
					// ManageDataEntryDayOfWeek and never goes through _EntryBox.KeyPress.
					_EntryBox.ActiveFieldCount = 0;
					_EntryBox.EntryField[0].Set("DOW", 0, 0, 0, 6, 0, false);
					// _CurrentDataEntryValue was just set to 0, so the first entry of
					// AbbreviatedDayNames is shown, which is Sunday.
					_EntryBox.InputPattern = System.Globalization.DateTimeFormatInfo.CurrentInfo.AbbreviatedDayNames[_CurrentDataEntryValue];
					break;

				case DISubTypes.HrsMinSec:
					_EntryBox.Type = "HMS";
					_EntryBox.ActiveFieldCount = 3;
					_EntryBox.InputPattern = "__:__:__";
					_EntryBox.EntryField[0].Set("Hours", 2, 1, 0, 99, 0, true);
					_EntryBox.EntryField[1].Set("Minutes", 2, 4, 0, 99, 0, true);
					_EntryBox.EntryField[2].Set("Seconds", 2, 7, 0, 99, 0, true);
					break;

				case DISubTypes.MSec:
					_EntryBox.Type = "mSec";
					_EntryBox.ActiveFieldCount = 2;
					_EntryBox.InputPattern = "____.___";
					_EntryBox.EntryField[0].Set("Second", 4, 3, 0, 9999, 0, true);
					_EntryBox.EntryField[1].Set("mSec", 3, 7, 0, 999, 0, true);
					break;

				// An unknown subtype keeps whatever fields and pattern the previous request left.
				default:
					break;
			} // end switch

			Activate(isFocused);
		} // end RequestDataEntry


		/// <summary>
		/// Retrieves the value entered into this datum
		/// </summary>
		/// <returns></returns>
		public int GetDataEntryValue()
		{
			// This also clears RequestComplete so the next request starts open. The value is
			// returned whether or not OK was pressed.
			Deactivate();
			_RequestComplete = false;
			return _CurrentDataEntryValue;
		} // end GetDataEntryValue

		/// <summary>
		/// Cancels the current request for data entry without sending back the current data
		/// </summary>
		public void CancelCurrentRequest()
		{
			// Only an open request is cancelled. Otherwise nothing, including the last value, is
			// touched.
			if (!_Active) return;

			Deactivate();
			_RequestComplete = false;

			// 12-May-2011   Try to clear the text that keeps showing up in the data entry boxes
			_EntryBox.ShowCursor = false;
			_EntryBox.DisplayText = string.Empty;
			// A later GetDataEntryValue now returns 0 instead of the abandoned input.
			_CurrentDataEntryValue = 0;
		} // end CancelCurrentRequest


		/// <summary>
		/// Updates the display from a keypress
		/// </summary>
		/// <param name="key"></param>
		public void DisplayKeyDown(DisplayKey key)
		{
			if (!_Active) return;

			switch (key)
			{
				case DisplayKey.KeyOK:
				case DisplayKey.KBEnter:
					// From here on, digit and arrow keys are ignored until GetDataEntryValue or
					// CancelCurrentRequest. OK and Enter are still accepted and only update
					// EndedWithKeyboardEnter.
					_RequestComplete = true;
					_EndedWithKeyboardEnter = (key == DisplayKey.KBEnter);
					break;

				default:
					// Only continue to manage if the request is not complete
					if (_RequestComplete) return;

					switch (_SubType)
					{
						case DISubTypes.Integer:
							ManageDataEntryInteger(key);
							break;

						case DISubTypes.Date:
							ManageDataEntryDate(key);
							break;

						case DISubTypes.Time:
							ManageDataEntryTime(key);
							break;

						case DISubTypes.DayOfWeek:
							ManageDataEntryDayOfWeek(key);
							break;

						case DISubTypes.HrsMinSec:
							ManageDataEntryHMS(key);
							break;

						case DISubTypes.MSec:
							ManageDataEntryMSec(key);
							break;
					} // end switch
					break;
			} // end switch
		} // end DisplayKeyDown
		#endregion public methods

		#region // Private Methods

		/// <summary>
		/// Prepares the display for the next input dialog
		/// </summary>
		/// <param name="isFocused"></param>
		private void Activate(Boolean isFocused)
		{
			_EntryBox.CurrentFieldIndex = 0;

			_EntryBox.ShowCursor = false;
			// Starting from the pattern shows every empty slot as an underscore.
			_EntryBox.DisplayText = _EntryBox.InputPattern;

			this.txtEntryValue.Text = _EntryBox.DisplayText;

			this.txtEntryValue.SelectionStart = 5;
			this.txtEntryValue.SelectionLength = 0;

			this.txtEntryValue.BackColor = System.Drawing.Color.Yellow;
			this.txtEntryValue.ForeColor = System.Drawing.Color.Black;

			_Active = true;
			_EndedWithKeyboardEnter = false;
			// Enabled also gates UpdateUI.
			this.Enabled = true;

			if (isFocused)
				this.Focus();
		} // end Activate


		/// <summary>
		/// Sets the text box such that the user can't enter data
		/// </summary>
		private void Deactivate()
		{
			_EntryBox.ShowCursor = false;

			this.txtEntryValue.Text = _EntryBox.DisplayText;

			this.txtEntryValue.BackColor = System.Drawing.Color.LightGray;
			this.txtEntryValue.ForeColor = System.Drawing.Color.Gray;

			_Active = false;
			this.Enabled = false;
		} // end Deactivate


		/// <summary>
		/// Formats a given entry field for display
		/// </summary>
		/// <param name="field"></param>
		/// <returns></returns>
		private string FormatField(cEntryField field)
		{
			// Pads on the left and keeps the rightmost Length characters, so digits fill from the
			// right. Length 2 with "5" gives "_5", and an empty value gives "__".
			string sVal = new string('_', field.Length) + field.StrValue;

			// We're maintaining the Length the the field - Even though we are buidling it from the string value
			sVal = sVal.Substring(sVal.Length - field.Length);
			return sVal;
		} // end FormatField

		#region // Type Management

		/// <summary>
		/// Handles input for incrementing / decrementing the Integer value
		/// </summary>
		/// <param name="key"></param>
		private void ManageDataEntryInteger(DisplayKey key)
		{
			_EntryBox.KeyPress(key);

			_EntryBox.DisplayText = FormatField(_EntryBox.EntryField[0]);

			_CurrentDataEntryValue = _EntryBox.EntryField[0].IntValue;
		} // end ManageDataEntryInteger


		/// <summary>
		/// Handles input for incrementing / decrementing the Date value
		/// </summary>
		/// <param name="key"></param>
		private void ManageDataEntryDate(DisplayKey key)
		{
			_EntryBox.KeyPress(key);

			StringBuilder display = new StringBuilder();

			display.Append(FormatField(_EntryBox.EntryField[0]));
			display.Append("/");
			display.Append(FormatField(_EntryBox.EntryField[1]));
			display.Append("/");
			display.Append(FormatField(_EntryBox.EntryField[2]));

			_EntryBox.DisplayText = display.ToString();

			// Packs year, month and day one byte each. 12/25/11 gives (11 << 16) + (12 << 8) + 25
			// = 723993.
			_CurrentDataEntryValue = (_EntryBox.EntryField[2].IntValue << 16) + (_EntryBox.EntryField[0].IntValue << 8) + _EntryBox.EntryField[1].IntValue;
		} // end ManageDataEntryDate


		/// <summary>
		/// Handles input for incrementing / decrementing the Time value
		/// </summary>
		/// <param name="key"></param>
		private void ManageDataEntryTime(DisplayKey key)
		{
			_EntryBox.KeyPress(key);

			StringBuilder display = new StringBuilder();

			display.Append(FormatField(_EntryBox.EntryField[0]));
			display.Append(":");
			display.Append(FormatField(_EntryBox.EntryField[1]));
			display.Append(":");
			display.Append(FormatField(_EntryBox.EntryField[2]));

			_EntryBox.DisplayText = display.ToString();

			// Packs hour, minute and second one byte each. 13:45:30 gives 851968 + 11520 + 30 =
			// 863518.
			_CurrentDataEntryValue = (_EntryBox.EntryField[0].IntValue << 16) + (_EntryBox.EntryField[1].IntValue << 8) + _EntryBox.EntryField[2].IntValue;
		} // end ManageDataEntryTime


		/// <summary>
		/// Handles input for incrementing / decrementing the DOW value
		/// </summary>
		/// <param name="key"></param>
		private void ManageDataEntryDayOfWeek(DisplayKey key)
		{
			switch (key)
			{
				case DisplayKey.KeyUp:
					// Up steps back and Down steps forward, wrapping within 0 to 6 to match the
					// seven entries of AbbreviatedDayNames.
					if (--_CurrentDataEntryValue < 0) _CurrentDataEntryValue = 6;
					break;

				case DisplayKey.KeyDn:
					if (++_CurrentDataEntryValue > 6) _CurrentDataEntryValue = 0;
					break;

				default:
					break;
			} // end switch

			_EntryBox.DisplayText = System.Globalization.DateTimeFormatInfo.CurrentInfo.AbbreviatedDayNames[_CurrentDataEntryValue];
		} // end ManageDataEntryDayOfWeek


		/// <summary>
		/// Handles input for incrementing / decrementing the HMS value
		/// </summary>
		/// <param name="key"></param>
		private void ManageDataEntryHMS(DisplayKey key)
		{
			_EntryBox.KeyPress(key);

			StringBuilder display = new StringBuilder();

			display.Append(FormatField(_EntryBox.EntryField[0]));
			display.Append(":");
			display.Append(FormatField(_EntryBox.EntryField[1]));
			display.Append(":");
			display.Append(FormatField(_EntryBox.EntryField[2]));

			_EntryBox.DisplayText = display.ToString();

			// Same packing as Time. Each part is at most 99, so it still fits in a byte.
			_CurrentDataEntryValue = (_EntryBox.EntryField[0].IntValue << 16) + (_EntryBox.EntryField[1].IntValue << 8) + _EntryBox.EntryField[2].IntValue;
		} // end ManageDataEntryHMS


		/// <summary>
		/// Handles input for incrementing / decrementing the mSec value
		/// </summary>
		/// <param name="key"></param>
		private void ManageDataEntryMSec(DisplayKey key)
		{
			_EntryBox.KeyPress(key);

			StringBuilder display = new StringBuilder();

			display.Append(FormatField(_EntryBox.EntryField[0]));
			display.Append(".");
			display.Append(FormatField(_EntryBox.EntryField[1]));

			_EntryBox.DisplayText = display.ToString();

			// The value is in milliseconds. 12 seconds and 345 ms give 12345, and the largest
			// entry, 9999.999, gives 9999999.
			_CurrentDataEntryValue = _EntryBox.EntryField[0].IntValue * 1000 + _EntryBox.EntryField[1].IntValue;
		} // end ManageDataEntryMSec
		#endregion
		#endregion

		#region // Nested Classes

		/// <summary>
		/// One editable field of the entry box
		/// </summary>
		private class cEntryField
		{
			public string Name;
			public int Length;
			public int CursorLocation;
			public int MinVal;
			public int MaxVal;
			public Boolean AllowLeadingZeroes;
			public int IntValue;
			public string StrValue;

			public void Set(string name, int length, int cursorLoc, int min, int max, int initVal, Boolean allowLeadingZeroes)
			{
				Name = name;
				Length = length;
				CursorLocation = cursorLoc;
				MinVal = min;
				MaxVal = max;
				AllowLeadingZeroes = allowLeadingZeroes;
				IntValue = initVal;
				// Empty text for 0, so a fresh field shows only underscores rather than a "0".
				StrValue = (initVal == 0) ? "" : initVal.ToString();
			} // end Set

			/// <summary>
			/// Adds a digit to the field, or removes the last one
			/// </summary>
			/// <param name="key"></param>
			public void KeyPress(DisplayKey key)
			{
				switch (key)
				{
					case DisplayKey.Key0:
					case DisplayKey.Key1:
					case DisplayKey.Key2:
					case DisplayKey.Key3:
					case DisplayKey.Key4:
					case DisplayKey.Key5:
					case DisplayKey.Key6:
					case DisplayKey.Key7:
					case DisplayKey.Key8:
					case DisplayKey.Key9:
						int newValue = IntValue * 10 + (int)key;
						// A digit that would take the number past MaxVal is dropped entirely.
						if (newValue > MaxVal) return;

						// StrValue never grows beyond Length characters, which FormatField relies
						// on.
						if (StrValue.Length >= Length) return;

						IntValue = newValue;

						// With AllowLeadingZeroes off, a first 0 is not shown. IntValue stays 0
						// either way.
						if (key == DisplayKey.Key0 && string.IsNullOrEmpty(StrValue) && !AllowLeadingZeroes) return;

						StrValue += ((int)key).ToString();
						break;

					case DisplayKey.KeyLf:
						// Integer division drops the last digit, matching the character removed
						// from StrValue.
						IntValue /= 10;
						if (!string.IsNullOrEmpty(StrValue))
							StrValue = StrValue.Substring(0, StrValue.Length - 1);
						break;

					default:
						break;
				} // end switch
			} // end KeyPress

			public override string ToString()
			{
				return string.Format("Name:{0,7}, Length:{1,2}, Min:{2,2}, Max:{3,2}, Value:{4,4}", Name, Length, MinVal, MaxVal, IntValue);
			} // end ToString
		} // end class cEntryField


		/// <summary>
		/// The set of fields being edited and the text shown for them
		/// </summary>
		private class cEntryBox
		{
			public string Type;
			public string InputPattern;
			public int ActiveFieldCount;
			public int CurrentFieldIndex;

			private StringBuilder _DisplayText;
			private StringBuilder _TextWithCursor;

			private Boolean _ShowCursor;

			public cEntryField[] EntryField;

			public cEntryBox()
			{
				_DisplayText = new StringBuilder("________");
				_TextWithCursor = new StringBuilder("________");

				// Three fields is the most any subtype uses (Date, Time, HMS). ActiveFieldCount
				// must not exceed this.
				EntryField = new cEntryField[3];
				EntryField[0] = new cEntryField();
				EntryField[1] = new cEntryField();
				EntryField[2] = new cEntryField();
			} // end constructor

			public string DisplayText
			{
				get { return _DisplayText.ToString(); }
				set
				{
					// Clears and refills the same builder in place.
					_DisplayText.Length = 0;
					_DisplayText.Append(value);
				}
			} // end DisplayText

			public Boolean ShowCursor
			{
				get { return _ShowCursor; }
				set { _ShowCursor = value; }
			} // end ShowCursor

			/// <summary>
			/// Passes digits to the current field and moves between fields
			/// </summary>
			/// <param name="key"></param>
			public void KeyPress(DisplayKey key)
			{
				switch (key)
				{
					case DisplayKey.Key0:
					case DisplayKey.Key1:
					case DisplayKey.Key2:
					case DisplayKey.Key3:
					case DisplayKey.Key4:
					case DisplayKey.Key5:
					case DisplayKey.Key6:
					case DisplayKey.Key7:
					case DisplayKey.Key8:
					case DisplayKey.Key9:
						EntryField[CurrentFieldIndex].KeyPress(key);
						break;

					case DisplayKey.KeyLf:
						// Left on an empty field moves to the previous field, stopping at the
						// first one. On a field with digits it deletes one digit.
						if (string.IsNullOrEmpty(EntryField[CurrentFieldIndex].StrValue))
							CurrentFieldIndex = Math.Max(0, CurrentFieldIndex - 1);
						else
							EntryField[CurrentFieldIndex].KeyPress(key);
						break;

					case DisplayKey.KeyRt:
						// Right stops at the last active field. ActiveFieldCount must be at least
						// 1 here, or the index would go to -1.
						CurrentFieldIndex = Math.Min(ActiveFieldCount - 1, CurrentFieldIndex + 1);
						break;

					default:
						break;
				} // end switch
			} // end KeyPress

			public override string ToString()
			{
				return string.Format("Type:{0}, FieldCount:{1}, Index:{2}", Type, ActiveFieldCount, CurrentFieldIndex);
			} // end ToString
		} // end class cEntryBox

		#endregion
	} // end class PnlDataEntry
}
