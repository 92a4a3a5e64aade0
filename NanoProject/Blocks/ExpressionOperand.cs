/*
 * Holds one operand of an expression. It is one of three kinds: a reference to a project data item
 * (a type and a logical index, plus a field for timer/counters and HSCs), a current date or time
 * source, or a typed constant whose value is stored as neutral text. ParseToken and GetToken
 * convert between this state and compact text tokens. FormattedValue converts constants to and
 * from culture-aware edit text, reporting bad input through the shared ErrorList, and
 * SetConstantValue fills constants from raw byte arrays. Deletion is recorded in place by adding
 * DeletedOffset to the logical index, so token, display and renumbering code must remove that
 * offset before using the index.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text;
using NanoProject.Rules;
using Utilities;

namespace NanoProject.Blocks
{
  //----------------------------------------------------------------------------
  public class ExpressionOperand
  {
    /// <summary>
    /// Parts of a date or time constant that comparisons should disregard. ParseAndCheckDateToken,
    /// ParseAndCheckTimeToken, SetDateValue and SetTimeValue set these bits, and GetToken writes
    /// them back out as a y/n suffix. NoDate and NoTime combine the three bits of each group.
    /// </summary>
    [Flags]
    public enum IgnoreFields
    {
      None = 0x00,
      Day = 0x01,
      Month = 0x02,
      Year = 0x04,
      Hour = 0x10,
      Minute = 0x20,
      Second = 0x40,
      NoDate = Day | Month | Year,
      NoTime = Hour | Minute | Second
    }

    /// <summary>
    /// Added to the logical index to mark an operand as deleted while keeping the original index
    /// recoverable. Any index at or above this value counts as deleted, so live indexes must stay
    /// below it.
    /// </summary>
    public const int DeletedOffset = 0x8000;

    /// <summary>
    /// Whole-token names for the current date and time sources; ParseToken compares them exactly
    /// and GetToken emits them unchanged.
    /// </summary>
    private const string TokenCurrentDate = "Date";
    private const string TokenCurrentTime = "Time";
    private const string TokenCurrentDOW = "DOW";
    private const string TokenCurrentDOM = "DOM";
    private const string TokenCurrentDOY = "DOY";

    /// <summary>
    /// Prefixes for constant tokens. ParseToken reads the fields that follow them at fixed
    /// character positions, so the prefix lengths are part of the token format.
    /// </summary>
    private const string TokenConstantDate = "Date:";
    private const string TokenConstantTime = "Time:";
    private const string TokenConstantDOW = "DOW:";
    private const string TokenConstantHMS = "HMS:";
    private const string TokenConstantSec = "Sec:";

    #region ----------------------------- Members -----------------------------
    IProject _Project;
    ErrorList _Errors;
    DITypes _DiType;
    DISubTypes _DiSubType;
    TCFields _TCField;
    /// <summary>
    /// -1 means no item is assigned, and IsValid rejects that for data-item types. For
    /// timer/counters and HSCs this holds the item index only; the contact field is kept in
    /// _TCField and packed in only when a token is built.
    /// </summary>
    int _LogicalIndex;
    /// <summary>
    /// Neutral stored form, depending on the subtype: integer text, yyyy-MM-dd, HH:mm:ss, a day
    /// number 0–6, a zero-padded hh:mm:ss duration, or seconds with three decimals.
    /// </summary>
    string _Value;
    /// <summary>
    /// Inclusive bounds the FormattedValue setter applies to Integer and Counter constants. Both
    /// stay 0 until SetIntegerRange or the properties set them, so only 0 would be accepted before
    /// that.
    /// </summary>
    int _MinIntegerValue;
    int _MaxIntegerValue;
    IgnoreFields _Ignores;
    #endregion //---------------------- End of Members ------------------------

    #region --------------------------- Properties ----------------------------
    public ErrorList Errors { get { return _Errors; } }
    /// <summary>
    /// Setting this property can change three fields: the type, the timer/counter field and the
    /// subtype.
    /// </summary>
    public DITypes DiType
    {
      get { return _DiType; }
      set
      {
        // Runs first so that combined contact types such as DITCDONE are split into their base
        // type plus _TCField before the switch below looks at _DiType.
        TranslateDiTypeToTCField(value);
        switch (_DiType)
        {
          case DITypes.DICURRENTDATE: _DiSubType = DISubTypes.Date; break;
          case DITypes.DICURRENTTIME: _DiSubType = DISubTypes.Time; break;
          case DITypes.DICURRENTDOW: _DiSubType = DISubTypes.DayOfWeek; break;
          case DITypes.DICURRENTDOM: _DiSubType = DISubTypes.Integer; break;
          case DITypes.DICURRENTDOY: _DiSubType = DISubTypes.Integer; break;
          // Every type except the current date/time sources resets the subtype to None. A caller
          // configuring a register or constant must therefore set DiSubType after DiType, or the
          // subtype is lost.
          default: _DiSubType = DISubTypes.None; break;
        }
      }
    }
    public DISubTypes DiSubType { get { return _DiSubType; } set { _DiSubType = value; } }
    public int LogicalIndex { get { return _LogicalIndex; } set { _LogicalIndex = value; } }
    public string Value { get { return _Value; } }
    /// <summary>
    /// TimerField and TCField read and write the same field.
    /// </summary>
    public TCFields TimerField { get { return _TCField; } set { _TCField = value; } }
    public TCFields TCField { get { return _TCField; } set { _TCField = value; } }
    public IgnoreFields Ignores { get { return _Ignores; } set { _Ignores = value; } }
    public int MinIntegerValue { get { return _MinIntegerValue; } set { _MinIntegerValue = value; } }
    public int MaxIntegerValue { get { return _MaxIntegerValue; } set { _MaxIntegerValue = value; } }

    /// <summary>
    /// A deleted operand has no live project item to ask, so its ID is rebuilt from the type and
    /// the index with DeletedOffset removed. For example, index 0x8005 is shown with the ID for
    /// index 5, formatted through the deleted-tag resource text. Any other operand takes the tag
    /// name from the project's data item.
    /// </summary>
    public string TagName
    {
      get
      {
        if (IsDeleted)
          return string.Format(Resources.FlowChart_Resources.BlockDisplay_DeletedDITagName, DataItem.MakeLogicalID(_DiType, _LogicalIndex - DeletedOffset));
        else
          return _Project.GetDataItem(this).TagName;
      }
    }

    /// <summary>
    /// This has a similar job to the 'GetToken' method
    /// with one exception. If 'DiType' = DITypes.DITMRCNTR
    /// then this property accounts for the actual contact being TC.ENABLE, TC.DONE, TC.PRESET or TC.ACCUMULATOR.
    /// </summary>
    public DITypes DiTypeWithTCField
    {
      // Performs the reverse of TranslateDiTypeToTCField, folding _TCField back into a combined
      // contact type. A field of None is reported as the accumulator. Types other than HSC and
      // timer/counter come back unchanged.
      get
      {
        switch (_DiType)
        {
          case DITypes.DIHSC:
            switch (_TCField)
            {
              case TCFields.None: return DITypes.DIHSCACCUMULATOR;
              case TCFields.Enable: return DITypes.DIHSCENABLE;
              case TCFields.Done: return DITypes.DIHSCDONE;
              case TCFields.Preset: return DITypes.DIHSCPRESET;
              case TCFields.Accumulator: return DITypes.DIHSCACCUMULATOR;
            }
            break;

          case DITypes.DITMRCNTR:
            switch (_TCField)
            {
              case TCFields.None: return DITypes.DITCACCUMULATOR;
              case TCFields.Enable: return DITypes.DITCENABLE;
              case TCFields.Done: return DITypes.DITCDONE;
              case TCFields.Preset: return DITypes.DITCPRESET;
              case TCFields.Accumulator: return DITypes.DITCACCUMULATOR;
            }
            break;
        }
        return _DiType;
      }
    }
    
    /// <summary>
    /// This has a similar job to the 'LogicalID' method
    /// with one exception. If 'DiType' = DITypes.DITMRCNTR
    /// then this property accounts for the actual contact being TC.ENABLE, TC.DONE, TC.PRESET or TC.ACCUMULATOR.
    /// </summary>
    public string Logical_ID
    {
      // Deleted operands return an empty string. Otherwise the ID comes from the project's data
      // item, unlike LogicalID, which builds it locally.
      get
      {
        if (IsDeleted)
          return string.Empty;
        else
          return _Project.GetDataItem(this).Logical_ID;
      }
    }
    
    public bool IsDeleted { get { return _LogicalIndex >= DeletedOffset; } }
    /// <summary>
    /// Built from the raw type and index, so a deleted operand's offset index and a timer/counter's
    /// field are passed to MakeLogicalID unchanged. A DINULL operand yields an empty string.
    /// </summary>
    public string LogicalID
    {
      get 
      {
        if (_DiType == DITypes.DINULL)
          return string.Empty;
        else
          return DataItem.MakeLogicalID(_DiType, _LogicalIndex); 
      }
    }
    #endregion //------------------------ End of Properties ---------------------

    #region ------------------------------- Code ------------------------------
    /// <summary>
    /// A new operand starts unassigned: type DINULL, index -1 and an empty value. The project and
    /// error list are kept for later lookups and error reporting.
    /// </summary>
    public ExpressionOperand(IProject project, ErrorList errors)
    {
      _Project = project;
      _Errors = errors;
      _DiType = DITypes.DINULL;
      _TCField = TCFields.Accumulator;
      _LogicalIndex = -1;
      _Value = string.Empty;
      _Ignores = IgnoreFields.None;
    }

    /// <summary>
    /// Resets only the operand's identity and value. The project, the error list, the timer/counter
    /// field and the integer range stay as they were.
    /// </summary>
    public void Clear()
    {
      _DiType = DITypes.DINULL;
      _DiSubType = DISubTypes.Unconfigured;
      _LogicalIndex = -1;
      _Value = string.Empty;
      _Ignores = IgnoreFields.None;
    }


    /// <summary>
    /// True for types that refer to a numbered project data item. Constants, fixed doubles and the
    /// current date/time sources are excluded.
    /// </summary>
    public bool IsRealDI()
    {
      return _DiType == DITypes.DIREGISTER ||
             _DiType == DITypes.DITMRCNTR ||
             _DiType == DITypes.DIINPUT ||
             _DiType == DITypes.DIOUTPUT ||
             _DiType == DITypes.DIFLAG ||
             _DiType == DITypes.DIFKEY ||
             _DiType == DITypes.DIAIN ||
             _DiType == DITypes.DIAOUT ||
             _DiType == DITypes.DIMESSAGE ||
             _DiType == DITypes.DIHSC;
    }

    public bool IsCurrentDateTimeDI()
    {
      return _DiType == DITypes.DICURRENTDATE ||
             _DiType == DITypes.DICURRENTTIME ||
             _DiType == DITypes.DICURRENTDOW ||
             _DiType == DITypes.DICURRENTDOM ||
             _DiType == DITypes.DICURRENTDOY;
    }

    /// <summary>
    /// True for types that yield a numeric, date or time value rather than an on/off state. This
    /// includes the current date/time sources, which IsRealDI leaves out.
    /// </summary>
    public bool IsValueDI()
    {
      return _DiType == DITypes.DIREGISTER ||
             _DiType == DITypes.DITMRCNTR ||
             _DiType == DITypes.DIAIN ||
             _DiType == DITypes.DIAOUT ||
             _DiType == DITypes.DIMESSAGE ||
             _DiType == DITypes.DIHSC ||
             _DiType == DITypes.DICURRENTDATE ||
             _DiType == DITypes.DICURRENTTIME ||
             _DiType == DITypes.DICURRENTDOW ||
             _DiType == DITypes.DICURRENTDOM ||
             _DiType == DITypes.DICURRENTDOY;
    }

    /// <summary>
    /// The on/off types. With IsValueDI they cover the same data-item types as IsRealDI, with no
    /// type in both sets.
    /// </summary>
    public bool IsBooleanDI()
    {
      return _DiType == DITypes.DIINPUT ||
             _DiType == DITypes.DIOUTPUT ||
             _DiType == DITypes.DIFLAG ||
             _DiType == DITypes.DIFKEY;
    }

    /// <summary>
    /// Types whose meaning depends on a subtype chosen per item or per constant.
    /// </summary>
    public bool HasSubType()
    {
      return _DiType == DITypes.DIREGISTER ||
             _DiType == DITypes.DICONSTANT ||
             _DiType == DITypes.DITMRCNTR ||
             _DiType == DITypes.DIMESSAGE;
    }

    /// <summary>
    /// Checks the configuration in two passes. The first requires an assigned index for data-item
    /// types, and the second checks which subtypes each type allows.
    /// </summary>
    public bool IsValid()
    {
      if (_DiType == DITypes.DINULL)
        return false;

      switch (_DiType)
      {
        case DITypes.DIINPUT:
        case DITypes.DIFLAG:
        case DITypes.DIOUTPUT:
        case DITypes.DIFKEY:
        case DITypes.DIAIN:
        case DITypes.DIAOUT:
        case DITypes.DIHSC:
        case DITypes.DIREGISTER:
        case DITypes.DITMRCNTR:
        case DITypes.DIMESSAGE:
          // Only -1 (unassigned) fails here. A deleted index is above DeletedOffset, so it passes
          // this check and is rejected later through its Deleted subtype.
          if (_LogicalIndex < 0)
            return false;
          break;

        default:
          break;
      }

      // Each type allows a fixed set of subtypes. The current date/time sources need exactly the
      // subtype the DiType setter and ParseToken give them.
      switch (_DiType)
      {
        case DITypes.DIINPUT:
        case DITypes.DIFLAG:
        case DITypes.DIFKEY:
        case DITypes.DIAIN:
        case DITypes.DIAOUT:
        case DITypes.DIHSC:
          if (_DiSubType != DISubTypes.None)
            return false;
          break;

        // Outputs are accepted only with a HrsMinSec or MSec subtype, which ParseToken copies from
        // the project's data item.
        case DITypes.DIOUTPUT:
          switch (_DiSubType)
          {
            case DISubTypes.HrsMinSec: break;
            case DISubTypes.MSec: break;
            default:
              return false;
          }
          break;

        case DITypes.DICURRENTDATE:
          if (_DiSubType != DISubTypes.Date)
            return false;
          break;

        case DITypes.DICURRENTTIME:
          if (_DiSubType != DISubTypes.Time)
            return false;
          break;

        case DITypes.DICURRENTDOW:
          if (_DiSubType != DISubTypes.DayOfWeek)
            return false;
          break;

        case DITypes.DICURRENTDOM:
          if (_DiSubType != DISubTypes.Integer)
            return false;
          break;

        case DITypes.DICURRENTDOY:
          if (_DiSubType != DISubTypes.Integer)
            return false;
          break;

        case DITypes.DITMRCNTR:
          switch (_DiSubType)
          {
            case DISubTypes.HrsMinSec: break;
            case DISubTypes.MSec: break;
            case DISubTypes.Counter: break;
            default:
              return false;
          }
          break;

        case DITypes.DIREGISTER:
        case DITypes.DICONSTANT:
          switch (_DiSubType)
          {
            case DISubTypes.Integer: break;
            case DISubTypes.Date: break;
            case DISubTypes.Time: break;
            case DISubTypes.DayOfWeek: break;
            case DISubTypes.HrsMinSec: break;
            case DISubTypes.MSec: break;
            default: return false;
          }
          break;

        case DITypes.DIMESSAGE:
          switch (_DiSubType)
          {
            case DISubTypes.None: break;
            case DISubTypes.Integer: break;
            case DISubTypes.Date: break;
            case DISubTypes.Time: break;
            case DISubTypes.DayOfWeek: break;
            case DISubTypes.HrsMinSec: break;
            case DISubTypes.MSec: break;
            default: return false;
          }
          break;

        // Types not listed here, such as DIFIXEDDOUBLE, throw instead of returning false.
        default:
          throw new Exception("Internal Error - Invalid Operand Type!");
      }

      return true;
    }

    /// <summary>
    /// Every bit in flag must be set. IsIgnoreFlagSet(NoDate) is true only when Day, Month and Year
    /// are all ignored, and IgnoreFields.None always returns true.
    /// </summary>
    public bool IsIgnoreFlagSet(IgnoreFields flag)
    {
      return (_Ignores & flag) == flag;
    }


    /// <summary>
    /// Chooses the value from the current subtype, so the subtype must be set first. Each default
    /// is in the stored form that the getters below parse.
    /// </summary>
    public void SetDefaultValue()
    {
      switch (_DiSubType)
      {
        case DISubTypes.Integer: _Value = "0"; break;
        case DISubTypes.Date: _Value = "2000-01-01"; break;
        case DISubTypes.Time: _Value = "00:00:00"; break;
        case DISubTypes.DayOfWeek: _Value = "0"; break;
        case DISubTypes.HrsMinSec: _Value = "00:00:00"; break;
        case DISubTypes.MSec: _Value = "0.000"; break;
        default: _Value = string.Empty; break;
      }
    }

    /// <summary>
    /// Copies every field, so both operands then share the same project and ErrorList objects.
    /// </summary>
    public void Copy(ExpressionOperand sourceOperand)
    {
      _Project = sourceOperand._Project;
      _Errors = sourceOperand._Errors;
      _DiType = sourceOperand._DiType;
      _DiSubType = sourceOperand._DiSubType;
      _TCField = sourceOperand._TCField;
      _LogicalIndex = sourceOperand._LogicalIndex;
      _Value = sourceOperand._Value;
      _MinIntegerValue = sourceOperand._MinIntegerValue;
      _MaxIntegerValue = sourceOperand._MaxIntegerValue;
      _Ignores = sourceOperand._Ignores;
    }

    /// <summary>
    /// Renumbers this operand's reference when a block of project items is moved by an offset. It
    /// may instead mark the operand deleted, and for registers and timer/counters it may
    /// reconfigure the destination item.
    /// </summary>
    public void OffsetDataItem(DataItemOffsetObject dioo)
    {
      // this flag has been marked as deleted so do nothing
      if (IsDeleted)
        return;

      // go through all the offset items in the object
      foreach (DataItemOffsetObject.OffsetItem oi in dioo.OffsetItems.Values)
      {
        // convert the SysFlag and SysRegister types
        DITypes diType = oi.Type;
        // System flags and registers are moved along with ordinary flags and registers, so their
        // offset items apply to those operand types.
        switch (oi.Type)
        {
          case DITypes.DISYSFLAG: diType = DITypes.DIFLAG; break;
          case DITypes.DISYSREGISTER: diType = DITypes.DIREGISTER; break;
        }

        // if the opertand type and the offset types don't match then continue to the next offset item
        if (_DiType != diType)
          continue;

        // calcuate the start of the range of items which will be overalpped if this
        // offset item is performed
        int overlapItemIndex = oi.FirstItemIndex + oi.Offset;

        // if this operand falls in the range of items which will be overlapped
        // and the operand is located outside the range of items peformed by this
        // offset item then perform a delete if the DeleteOverlap flag is set
        if (_LogicalIndex >= overlapItemIndex && _LogicalIndex < oi.FirstItemIndex &&
             oi.Offset < 0 && oi.DeleteOverlap == true)
        {
          // Example: with FirstItemIndex 10, LastItemIndex 19 and Offset -3, the overlap range
          // starts at 7. An operand at 8 lies in 7..9, which the moved block will cover, so it is
          // marked deleted when DeleteOverlap is set.
          MarkAsDeleted();
        }
        else
        {
          // if this operand falls within the range of items affected by
          // the offset item then offset the LogicalIndex value in this object
          if (_LogicalIndex >= oi.FirstItemIndex && _LogicalIndex <= oi.LastItemIndex)
          {
            // Registers and timer/counters carry a subtype per item, so the item at the new index
            // must agree with the old one before the reference can move.
            if (_DiType == DITypes.DIREGISTER || _DiType == DITypes.DITMRCNTR)
            {
              DataItem srcDataItem = _Project.GetDataItem(_DiType, _LogicalIndex);
              DataItem dstDataItem = _Project.GetDataItem(_DiType, _LogicalIndex + oi.Offset);

              if (srcDataItem.SubType != dstDataItem.SubType)
              {
                // If the destination already has cross-references and a different subtype, moving
                // this operand onto it would change what those references see. This operand is
                // marked deleted instead, and the return skips any remaining offset items.
                DataRow [] rows = _Project.XRef.GetReferences(dstDataItem);
                if (rows.Length > 0)
                {
                  MarkAsDeleted();
                  return;
                }
                else
                {
                  // Column events are turned off while the destination item is reconfigured and
                  // turned back on afterwards.
                  _Project.DataItemColumnEventsEnable = false;

                  // An unconfigured destination takes the source's initial value as well as its
                  // subtype.
                  if (dstDataItem.SubType == DISubTypes.Unconfigured)
                    dstDataItem.InitialValue = srcDataItem.InitialValue;

                  dstDataItem.SetSubType(srcDataItem.SubType);
                  _Project.DataItemColumnEventsEnable = true;   
                }
              }
              
              // In the earlier example, an operand at 12 lies inside 10..19 and moves to 9.
              _LogicalIndex += oi.Offset;
            }
            else
              _LogicalIndex += oi.Offset;
          }
        }  
      }  
    }

    /// <summary>
    /// Sets the inclusive range the FormattedValue setter enforces for Integer and Counter
    /// constants. Call it before setting FormattedValue for those subtypes.
    /// </summary>
    public void SetIntegerRange(int minValue, int maxValue)
    {
      _MinIntegerValue = minValue;
      _MaxIntegerValue = maxValue;
    }

    /// <summary>
    /// Each call adds DeletedOffset again, so callers check IsDeleted first, as OffsetDataItem
    /// does. The Deleted subtype makes IsValid return false for every type it accepts.
    /// </summary>
    public void MarkAsDeleted()
    {
      _LogicalIndex = _LogicalIndex + DeletedOffset;
      _DiSubType = DISubTypes.Deleted;
    }



    /// <summary>
    /// Splits combined contact types into a base type (timer/counter or HSC) and the field in
    /// _TCField. Any other type is stored as given and leaves _TCField untouched.
    /// </summary>
    private void TranslateDiTypeToTCField(DITypes diType)
    {
      switch (diType)
      {
        case DITypes.DITCDONE:
          _DiType = DITypes.DITMRCNTR;
          _TCField = TCFields.Done;
          break;

        case DITypes.DITCENABLE:
          _DiType = DITypes.DITMRCNTR;
          _TCField = TCFields.Enable;
          break;

        case DITypes.DITCACCUMULATOR:
          _DiType = DITypes.DITMRCNTR;
          _TCField = TCFields.Accumulator;
          break;

        case DITypes.DITCPRESET:
          _DiType = DITypes.DITMRCNTR;
          _TCField = TCFields.Preset;
          break;
          
        case DITypes.DIHSCDONE:
          _DiType = DITypes.DIHSC;
          _TCField = TCFields.Done;
          break;

        case DITypes.DIHSCENABLE:
          _DiType = DITypes.DIHSC;
          _TCField = TCFields.Enable;
          break;

        case DITypes.DIHSCACCUMULATOR:
          _DiType = DITypes.DIHSC;
          _TCField = TCFields.Accumulator;
          break;

        case DITypes.DIHSCPRESET:
          _DiType = DITypes.DIHSC;
          _TCField = TCFields.Preset;
          break;

        default:
          _DiType = diType;
          break;
      }
    }





    #region -------------------------- Token Conversions ----------------------
    public string FormattedValue
    {
      get
      {
        // Only constants have an editable value; every other type returns a placeholder text.
        if (_DiType != DITypes.DICONSTANT)
          return "-- not a constant --";

        if (_Value.Length == 0)
          return string.Empty;

        DateTime dateTime;

        switch (_DiSubType)
        {
          // Integer and counter text is already in display form.
          case DISubTypes.None: return _Value;
          case DISubTypes.Integer: return _Value;
          case DISubTypes.Counter: return _Value;

          case DISubTypes.Date:
            if (DateTime.TryParseExact(_Value, "yyyy-MM-dd", null, DateTimeStyles.None, out dateTime) == false)
              throw new Exception("ExpressionOperand.FormattedValue - Invalid Date constant in Operand!");
            // The stored form is always yyyy-MM-dd, but it is shown as the current culture's short
            // date.
            return dateTime.ToString("d");

          case DISubTypes.Time:
            if (DateTime.TryParseExact(_Value, "HH:mm:ss", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dateTime) == false)
              throw new Exception("ExpressionOperand.FormattedValue - Invalid Time constant in Operand!");
            return dateTime.ToString("HH:mm:ss", DateTimeFormatInfo.InvariantInfo);

          case DISubTypes.DayOfWeek:
            // The 0–6 check guards the array index. DayNames starts with Sunday at 0, matching the
            // numbering the setter stores from DayOfWeek.
            if (ParseAndLimitCheckInteger(_Value, 0, 6) == false)
              throw new Exception("ExpressionOperand.FormattedValue - Invalid DayOfWeek constant in Operand!");

            int dayOfWeek = int.Parse(_Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
            string[] daysOfWeek = DateTimeFormatInfo.CurrentInfo.DayNames;
            return daysOfWeek[dayOfWeek];

          case DISubTypes.HrsMinSec:
          case DISubTypes.MSec:
            return _Value;

          default:
            throw new Exception(string.Format("ExpressionOperand.FormattedValue - Invalid sub-type found in Constant operand!"));
        }
      }

      // Bad input adds a message to _Errors and returns with _Value unchanged. Only a non-constant
      // operand or an unknown subtype throws.
      set
      {
        if (_DiType != DITypes.DICONSTANT)
          throw new Exception("ExpressionOperand.FormattedValue - Attempt to set a value to a non-value Operand!");

        int intValue;

        switch (_DiSubType)
        {
          case DISubTypes.None:
          case DISubTypes.Integer:
            if (!int.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out intValue))
            {
              _Errors.Add(Resources.FlowChart_Resources.BlockEditError_InvalidIntegerFormat);
              return;
            }

            // Bounds are inclusive; with a range of 0..100, 100 is accepted and 101 is rejected.
            if (intValue < _MinIntegerValue || intValue > _MaxIntegerValue)
            {
              _Errors.Add(string.Format(Resources.FlowChart_Resources.BlockEditError_InvalidIntegerValue, _MinIntegerValue, _MaxIntegerValue));
              return;
            }

            // Reformatting normalizes the text, so "+007" is stored as "7".
            _Value = string.Format("{0}", intValue);
            break;

          case DISubTypes.Counter:
            if (!int.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out intValue))
            {
              _Errors.Add(Resources.FlowChart_Resources.BlockEditError_InvalidIntegerFormat);
              return;
            }

            if (intValue < _MinIntegerValue || intValue > _MaxIntegerValue)
            {
              _Errors.Add(string.Format(Resources.FlowChart_Resources.BlockEditError_InvalidIntegerValue, _MinIntegerValue, _MaxIntegerValue));
              return;
            }

            _Value = string.Format("{0}", intValue);
            break;

          case DISubTypes.Date:
            DateTime dateTime;
            // The date is read in the current culture, matching the short date the getter shows, and
            // stored back in the neutral yyyy-MM-dd form.
            if (!DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out dateTime))
            {
              _Errors.Add(Resources.FlowChart_Resources.BlockEditError_InvalidDate);
              return;
            }

            _Value = dateTime.ToString("yyyy-MM-dd");
            break;

          case DISubTypes.Time:
            // Times are read with the invariant culture and stored as a 24-hour HH:mm:ss value, so
            // "7:05" becomes "07:05:00".
            if (!DateTime.TryParse(value, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dateTime))
            {
              _Errors.Add(Resources.FlowChart_Resources.BlockEditError_InvalidTime);
              return;
            }

            _Value = dateTime.ToString("HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
            break;

          case DISubTypes.DayOfWeek:
            try
            {
              // Enum.Parse accepts day names with exact casing and also numbers. "Monday" is
              // stored as "1", while "9" parses but fails IsDefined and so falls through to the
              // catch.
              DayOfWeek weekDay = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), value);
              if (!Enum.IsDefined(typeof(DayOfWeek), weekDay))
                throw new FormatException();
              _Value = ((int)weekDay).ToString();
            }
            catch
            {
              // The fallback accepts only plain integers 0–6; anything else adds the invalid-day
              // error and leaves _Value as it was.
              if (!int.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out intValue) ||
                   intValue < 0 || intValue > 6)
              {
                _Errors.Add(Resources.FlowChart_Resources.BlockEditError_InvalidDOW);
              }
              else
                _Value = string.Format("{0}", intValue);
            }
            break;

          case DISubTypes.HrsMinSec:
            // ParseAndFormatHMS both checks and formats the input; its result ends up in _Value.
            if (ParseAndFormatHMS(value, ref _Value) == false)
            {
              _Errors.Add(string.Format(RichText.Format(Resources.FlowChart_Resources.BlockEditError_InvalidHMSDuration)));
              return;
            }
            break;

          case DISubTypes.MSec:
            // Deal with null length value.
            if (value.Length == 0)
            {
              break;
            }

            double secondsValue;
            if (!double.TryParse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out secondsValue))
            {
              _Errors.Add(Resources.FlowChart_Resources.BlockEditError_InvalidSecDurationFormat);
              return;
            }
            // Seconds must lie within the MathRules bounds and are then stored with three
            // decimals, so "2.5" becomes "2.500".
            if (secondsValue < MathRules.MIN_F_SECS || secondsValue > MathRules.MAX_F_SECS)
            {
              _Errors.Add(string.Format(Resources.FlowChart_Resources.BlockEditError_InvalidSecDurationValue,
                                        MathRules.MIN_F_SECS, MathRules.MAX_F_SECS));
              return;
            }
            _Value = string.Format(NumberFormatInfo.InvariantInfo, "{0:F3}", secondsValue);
            break;

          default:
            throw new Exception(string.Format("ExpressionOperand.FormattedValue - Invalid sub-type found in Constant operand!"));
        }
      }
    }


    /// <summary>
    /// Wraps ParseToken for callers that want a result instead of an exception. The exception text
    /// is added to _Errors and false is returned.
    /// </summary>
    public bool TryParseToken(string token)
    {
      try
      {
        ParseToken(token);
      }
      catch (Exception ex)
      {
        _Errors.Add(ex.Message);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Decides the operand kind from the token's first character, exact names and prefixes, in that
    /// order. It fills type, subtype, index, field, value and ignore flags as each case needs, and
    /// throws on any malformed token.
    /// </summary>
    public void ParseToken(string token)
    {
      token.Trim();

      // oid items
      if (token[0] == '$')
      {
        int oid;
        // The text after '$' is read as hexadecimal; GetToken writes it as "$3" followed by seven
        // hex digits.
        if (!int.TryParse(token.Substring(1), NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out oid))
          throw new Exception("ExpressionOperand.ParseToken: Invalid OID value found in expression OID!");

        _DiSubType = DISubTypes.None;
        // The mask drops the leading digit and keeps bits 20–27 as the type code.
        _DiType = (DITypes)((oid & 0x0FF00000) >> 20);
        // The low 20 bits are the index or, for timer/counters and HSCs, the packed index*4+field
        // value.
        _LogicalIndex = oid & 0x000FFFFF;

        if (_LogicalIndex >= DeletedOffset)
        {
          _DiSubType = DISubTypes.Deleted;
          if (_DiType == DITypes.DITMRCNTR || _DiType == DITypes.DIHSC)
          {
            // For timer/counters and HSCs the deleted offset sits on top of the packed index*4+field value.
            // It is removed before unpacking and added back afterwards. For example, a low part of
            // 0x8000 + 22 gives field 2 and index 0x8000 + 5.
            _LogicalIndex -= DeletedOffset;
            _TCField = (TCFields)(_LogicalIndex % 4);
            _LogicalIndex = _LogicalIndex / 4;
            _LogicalIndex += DeletedOffset;
          }
        }
        else
        {
          switch (_DiType)
          {
            // Constant references keep subtype None.
            case DITypes.DICONSTANT: break;
            case DITypes.DIOUTPUT:
              // Outputs, registers, timer/counters, HSCs and messages take their subtype from the
              // project's data item, so IsValid later checks the item's real configuration. Other
              // referenced types keep None.
              DataItem dataItem = _Project.GetDataItem(_DiType, _LogicalIndex);
              _DiSubType = dataItem.SubType;

              break;

            case DITypes.DIREGISTER:
              dataItem = _Project.GetDataItem(_DiType, _LogicalIndex);
              _DiSubType = dataItem.SubType;
              break;

            case DITypes.DITMRCNTR:
              _DiType = DITypes.DITMRCNTR;
              // The low two bits are the field and the rest is the index; a packed value of 13
              // gives field 1 and index 3.
              _TCField = (TCFields)(_LogicalIndex % 4);
              _LogicalIndex = _LogicalIndex / 4;

              dataItem = _Project.GetDataItem(_DiType, _LogicalIndex);
              _DiSubType = dataItem.SubType;
              break;

           case DITypes.DIHSC:
              _DiType = DITypes.DIHSC;
              _TCField = (TCFields)(_LogicalIndex % 4);
              _LogicalIndex = _LogicalIndex / 4;

              dataItem = _Project.GetDataItem(_DiType, _LogicalIndex);
              _DiSubType = dataItem.SubType;
              break;

            case DITypes.DIMESSAGE:
              dataItem = _Project.GetDataItem(_DiType, _LogicalIndex);
              _DiSubType = dataItem.SubType;
              break;
          }
        }
      }

      // current date and time items
      else if (token == TokenCurrentDate)
      {
        // Each current date/time source gets the one subtype IsValid demands for it.
        _DiType = DITypes.DICURRENTDATE;
        _DiSubType = DISubTypes.Date;
      }

      else if (token == TokenCurrentTime)
      {
        _DiType = DITypes.DICURRENTTIME;
        _DiSubType = DISubTypes.Time;
      }

      else if (token == TokenCurrentDOW)
      {
        _DiType = DITypes.DICURRENTDOW;
        _DiSubType = DISubTypes.DayOfWeek;
      }

      else if (token == TokenCurrentDOM)
      {
        _DiType = DITypes.DICURRENTDOM;
        _DiSubType = DISubTypes.Integer;
      }

      else if (token == TokenCurrentDOY)
      {
        _DiType = DITypes.DICURRENTDOY;
        _DiSubType = DISubTypes.Integer;
      }

      // constant values
      else if (token.StartsWith(TokenConstantDate))
      {
        // Only lengths 15 ("Date:" plus yyyy-MM-dd) and 18 (three y/n ignore flags added) are
        // accepted; the field checks are in ParseAndCheckDateToken.
        if (ParseAndCheckDateToken(token, ref _Value) == false)
          throw new Exception("ExpressionOperand.ParseToken: Invalid Date found in expression!");

        _DiType = DITypes.DICONSTANT;
        _DiSubType = DISubTypes.Date;
      }

      else if (token.StartsWith(TokenConstantTime))
      {
        // Only lengths 13 ("Time:" plus HH:mm:ss) and 16 (with the y/n flags) are accepted.
        if (ParseAndCheckTimeToken(token, ref _Value) == false)
          throw new Exception("ExpressionOperand.ParseToken: Invalid Date found in expression!");

        _DiType = DITypes.DICONSTANT;
        _DiSubType = DISubTypes.Time;
      }

      else if (token.StartsWith(TokenConstantDOW))
      {
        // The length of 5 allows exactly one digit after "DOW:", and that digit must be 0–6.
        if (token.Length != 5 || ParseAndLimitCheckInteger(token.Substring(4), 0, 6) == false)
          throw new Exception("ExpressionOperand.ParseToken: Invalid Day Of Week found in expression!");

        _DiType = DITypes.DICONSTANT;
        _DiSubType = DISubTypes.DayOfWeek;
        _Value = token.Substring(TokenConstantDOW.Length);
      }

      else if (token.StartsWith(TokenConstantHMS))
      {
        // Length 12 means "HMS:" followed by exactly eight characters, as GetToken writes
        // hh:mm:ss.
        if (token.Length != 12 || ParseAndFormatHMS(token.Substring(TokenConstantHMS.Length), ref _Value) == false)
          throw new Exception("ExpressionOperand.ParseToken: Invalid HMS duration found in expression!");

        _DiType = DITypes.DICONSTANT;
        _DiSubType = DISubTypes.HrsMinSec;
      }

      else if (token.StartsWith(TokenConstantSec))
      {
        double sec;
        // The text after "Sec:" is checked as a number but stored as written, without the
        // three-decimal formatting the FormattedValue setter applies.
        if (!double.TryParse(token.Substring(4), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out sec))
          throw new Exception("ExpressionOperand.ParseToken: Invalid Sec duration found in expression!");

        _DiType = DITypes.DICONSTANT;
        _DiSubType = DISubTypes.MSec;
        _Value = token.Substring(TokenConstantSec.Length);
      }
      else if (token.Contains("."))
      {
        // This test comes after the "Sec:" prefix, so "Sec:1.5" is a duration. Any other token
        // containing a dot becomes a fixed double stored as raw text, and the subtype is left as
        // it was.
        double sec;
        if (!double.TryParse(token, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out sec))
          throw new Exception("ExpressionOperand.ParseToken: Invalid floating point value found in expression!");

        _DiType = DITypes.DIFIXEDDOUBLE;
        _Value = token;
      }

      else
      {
        int integer;
        // Whatever remains must be a whole int and is stored exactly as written.
        if (!int.TryParse(token, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out integer))
          throw new Exception("ExpressionOperand.ParseToken: Invalid integer value found in expression!");

        _DiType = DITypes.DICONSTANT;
        _DiSubType = DISubTypes.Integer;
        _Value = token;
      }
    }


    /// <summary>Return a token string for this operand</summary>
    public string GetToken()
    {
      bool deleted;
      int value;

      switch (_DiType)
      {
        // An unset operand falls through to the empty string at the end.
        case DITypes.DINULL: break;

        case DITypes.DIINPUT:
        case DITypes.DIFLAG:
        case DITypes.DIOUTPUT:
        case DITypes.DIFKEY:
        case DITypes.DIAIN:
        case DITypes.DIAOUT:
        case DITypes.DIREGISTER:
        case DITypes.DIMESSAGE:
          // The type goes into bits 20–27 and the index into the low bits, printed as seven hex
          // digits after "$3". A deleted index keeps DeletedOffset in those low bits, where
          // ParseToken finds it again.
          return string.Format("$3{0:X7}", ((int)_DiType << 20) + _LogicalIndex);

        case DITypes.DITMRCNTR:
          deleted = _LogicalIndex >= DeletedOffset;
          int index = _LogicalIndex;
          if (deleted == true)
            index = index - DeletedOffset;
          // Packs index*4+field above the base value, as ParseToken unpacks it. Index 3 with field
          // 1 adds 13 (0xD).
          value = 0x06700000 + (index * 4) + (int)_TCField;
          if (deleted == true)
            value += DeletedOffset;
          return string.Format("$3{0:X7}", value);

        case DITypes.DIHSC:
          // As in the timer/counter case, the deleted offset is removed before the index is
          // multiplied by 4 and added after.
          deleted = _LogicalIndex >= DeletedOffset;
          value = 0x06200000 + ((deleted ? _LogicalIndex - DeletedOffset : _LogicalIndex) * 4) + (int)_TCField;
          if (deleted == true)
            value += DeletedOffset;
          return string.Format("$3{0:X7}", value);

        case DITypes.DICURRENTDATE:
          return TokenCurrentDate;

        case DITypes.DICURRENTTIME:
          return TokenCurrentTime;

        case DITypes.DICURRENTDOW:
          return TokenCurrentDOW;

        case DITypes.DICURRENTDOM:
          return TokenCurrentDOM;

        case DITypes.DICURRENTDOY:
          return TokenCurrentDOY;

        case DITypes.DICONSTANT:
          switch (DiSubType)
          {
            case DISubTypes.Integer:
              return _Value;

            case DISubTypes.Date:
              // Copies year, month and day from fixed positions 0–3, 5–6 and 8–9 of the stored
              // value, then adds y/n for the Year, Month and Day ignore flags. The result is the
              // 18-character form ParseAndCheckDateToken accepts, with ignored fields keeping
              // their placeholder digits.
              StringBuilder dateValues = new StringBuilder(10);
              dateValues.Append(TokenConstantDate);
              dateValues.Append(Value.Substring(0, 4));
              dateValues.Append("-");
              dateValues.Append(Value.Substring(5, 2));
              dateValues.Append("-");
              dateValues.Append(Value.Substring(8, 2));
              dateValues.Append(IsIgnoreFlagSet(IgnoreFields.Year) ? "y" : "n");
              dateValues.Append(IsIgnoreFlagSet(IgnoreFields.Month) ? "y" : "n");
              dateValues.Append(IsIgnoreFlagSet(IgnoreFields.Day) ? "y" : "n");
              return dateValues.ToString();

            case DISubTypes.Time:
              // Produces the 16-character form, with y/n for the Hour, Minute and Second ignore
              // flags.
              StringBuilder timeValues = new StringBuilder(8);
              timeValues.Append(TokenConstantTime);
              timeValues.Append(Value.Substring(0, 2));
              timeValues.Append(":");
              timeValues.Append(Value.Substring(3, 2));
              timeValues.Append(":");
              timeValues.Append(Value.Substring(6, 2));
              timeValues.Append(IsIgnoreFlagSet(IgnoreFields.Hour) ? "y" : "n");
              timeValues.Append(IsIgnoreFlagSet(IgnoreFields.Minute) ? "y" : "n");
              timeValues.Append(IsIgnoreFlagSet(IgnoreFields.Second) ? "y" : "n");
              return timeValues.ToString();

            case DISubTypes.DayOfWeek:
              // A stored day number 0–6 gives the five-character token ParseToken requires.
              return TokenConstantDOW + _Value;

            case DISubTypes.HrsMinSec:
              // A stored hh:mm:ss value gives the twelve-character token ParseToken requires.
              return TokenConstantHMS + _Value;

            case DISubTypes.MSec:
              return TokenConstantSec + _Value;

            default: throw new Exception("ExpressionOperand.GetToken: Invalid subtype in DICONSTANT operand!");
          }

        // Fixed doubles keep the exact text ParseToken read.
        case DITypes.DIFIXEDDOUBLE:
          return _Value;

        default:
          throw new Exception("ExpressionOperand.GetToken: Invalid type of operand!");
      }
      return string.Empty;
    }


    /// <summary>
    /// Throws when the stored value is not integer text, for example a date or an empty value.
    /// </summary>
    public int GetIntegerValue()
    {
      int value = 0;
      if (!int.TryParse(_Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out value))
        throw new Exception(string.Format("ExpressionOperand.GetIntegerValue - Error while converting value to integer!"));

      return value;
    }

    public int GetDayOfWeekValue()
    {
      // An empty value returns -1 to mean no day is set.
      if (_Value.Length == 0)
        return -1;

      int dayOfWeek;
      if (!int.TryParse(_Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out dayOfWeek))
        throw new Exception(string.Format("ExpressionOperand.GetDayOfWeekValue - Error while converting FormattedValue to integer!"));

      return dayOfWeek;
    }

    /// <summary>
    /// The Date subtype is read as yyyy-MM-dd; every other subtype is read as an HH:mm:ss clock
    /// time.
    /// </summary>
    public DateTime GetDateTimeValue()
    {
      DateTime dateTime;
      if (_DiSubType == DISubTypes.Date)
      {
        if (DateTime.TryParseExact(_Value, "yyyy-MM-dd", null, DateTimeStyles.None, out dateTime) == false)
          throw new Exception("ExpressionOperand.GetDateTimeValue - Invalid Date constant in Operand!");
      }
      else
      {
        if (DateTime.TryParseExact(_Value, "HH:mm:ss", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dateTime) == false)
          throw new Exception("ExpressionOperand.GetDateTimeValue - Invalid Time constant in Operand!");
      }

      return dateTime;
    }

    /// <summary>
    /// Packs hours, minutes and seconds into one int, one byte each; "01:02:03" gives 0x010203. It
    /// relies on the fixed two-digit positions that ParseAndFormatHMS and SetHrsMinSecValue
    /// produce, and any parse failure is rethrown as a single exception.
    /// </summary>
    public int GetHrsMinSecValue()
    {
      try
      {
        int hrs = int.Parse(Value.Substring(0, 2), NumberFormatInfo.InvariantInfo);
        int min = int.Parse(Value.Substring(3, 2), NumberFormatInfo.InvariantInfo);
        int sec = int.Parse(Value.Substring(6, 2), NumberFormatInfo.InvariantInfo);
        return hrs << 16 | min << 8 | sec;
      }
      catch
      {
        throw new Exception(string.Format("ExpressionOperand.GetHrsMinSecValue - Invalid HrsMinSec constant in Operand!"));
      }
    }

    public int GetMSecValue()
    {
      double msecValue;

      if (!double.TryParse(_Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out msecValue))
        throw new Exception(string.Format("ExpressionOperand.GetHrsMinSecValue - Invalid HrsMinSec constant in Operand!"));

      // Converts seconds to whole milliseconds, truncating: "1.500" gives 1500.
      return (int)(msecValue * 1000);
    }


    /// <summary>
    /// This method assumes that the 'valueBytes" array has already been set
    /// to the correct size and that the size will hold the correct type.
    /// </summary>
    public void SetConstantValue(DISubTypes diSubType, byte [] valueBytes)
    {
      // The subtype is set before the bytes are decoded so that the stored text and the subtype
      // describe the same thing. DiType is not changed here.
      DiSubType = diSubType;
      switch (diSubType)
      {
        case DISubTypes.Integer:
          SetIntegerValue(valueBytes);
          break;

        case DISubTypes.Date:
          SetDateValue(valueBytes);
          break;

        case DISubTypes.DayOfWeek:
          SetDayOfWeekValue(valueBytes);
          break;

        case DISubTypes.Time:
          SetTimeValue(valueBytes);
          break;

        case DISubTypes.HrsMinSec:
          SetHrsMinSecValue(valueBytes);
          break;

        case DISubTypes.MSec:
          SetMSecValue(valueBytes);
          break;

        default:
          throw new Exception("Invalid subtype in SetConstantValue");
      }
    }

    /// This method assumes that the 'valueBytes" array has already been set
    /// to the correct size and that the size will hold the correct type.
    public void SetIntegerValue(byte [] valueBytes)
    {
      // Little-endian: bytes {0x10, 0x27, 0, 0} give 10000.
      int value = valueBytes[0] + (valueBytes[1] << 8) + (valueBytes[2] << 16) + (valueBytes[3] << 24);
      _Value = value.ToString();
    }

    public void SetDateValue(byte [] valueBytes)
    {
      // The bytes hold day, month and year-since-2000, in that order. 0xFF marks a field to
      // ignore: the flag is set and 1 is used as a placeholder so the stored text still parses as
      // a date. This also writes into the caller's array.
      if (valueBytes[0] == 0xFF)
      {
        _Ignores |= IgnoreFields.Day;
        valueBytes[0] = 1;
      }

      if (valueBytes[1] == 0xFF)
      {
        _Ignores |= IgnoreFields.Month;
        valueBytes[1] = 1;
      }

      if (valueBytes[2] == 0xFF)
      {
        _Ignores |= IgnoreFields.Year;
        valueBytes[2] = 1;
      }

      // The year byte is added to 2000 and printed with four digits; month and day are zero-padded
      // to two.
      _Value = string.Format("{0:d4}-{1:d2}-{2:d2}", valueBytes[2] + 2000, valueBytes[1], valueBytes[0]);
    }

    public void SetTimeValue(byte [] valueBytes)
    {
      // The bytes hold seconds, minutes and hours, in that order. 0xFF sets the matching ignore
      // flag and is replaced with 0, written back into the caller's array.
      if (valueBytes[0] == 0xFF)
      {
        _Ignores |= IgnoreFields.Second;
        valueBytes[0] = 0;
      }

      if (valueBytes[1] == 0xFF)
      {
        _Ignores |= IgnoreFields.Minute;
        valueBytes[1] = 0;
      }

      if (valueBytes[2] == 0xFF)
      {
        _Ignores |= IgnoreFields.Hour;
        valueBytes[2] = 0;
      }

      _Value = string.Format("{0:d2}:{1:d2}:{2:d2}", valueBytes[2], valueBytes[1], valueBytes[0]);
    }

    public void SetDayOfWeekValue(byte [] valueBytes)
    {
      // The single byte is stored as the day number without a range check.
      _Value = valueBytes[0].ToString();
    }

    public void SetHrsMinSecValue(byte [] valueBytes)
    {
      // Same byte order as SetTimeValue but with no wildcard handling; each byte becomes a
      // two-digit field.
      _Value = string.Format("{0:d2}:{1:d2}:{2:d2}", valueBytes[2], valueBytes[1], valueBytes[0]);
    }

    public void SetMSecValue(byte [] valueBytes)
    {
      // A little-endian millisecond count is split into seconds and a three-digit fraction, so
      // 2500 becomes "2.500".
      int value = valueBytes[0] + (valueBytes[1] << 8) + (valueBytes[2] << 16) + (valueBytes[3] << 24);
      _Value = string.Format("{0}.{1:D03}", value / 1000, value % 1000);
    }
    #endregion //---------------------- End of Token Conversions -------------------


    #region ----------------------- Statc Member Functions --------------------
    /// <summary>
    /// Integer and Counter operands may be compared with each other; every other subtype must match
    /// exactly. Unlisted subtypes fall back to plain equality.
    /// </summary>
    public static bool SubTypeMatch(ExpressionOperand op1, ExpressionOperand op2)
    {
      DISubTypes subType = op1.DiSubType;
      switch (subType)
      {
        case DISubTypes.Integer:
        case DISubTypes.Counter: return op2.DiSubType == DISubTypes.Integer || op2.DiSubType == DISubTypes.Counter;
        case DISubTypes.Date: return op2.DiSubType == DISubTypes.Date;
        case DISubTypes.Time: return op2.DiSubType == DISubTypes.Time;
        case DISubTypes.DayOfWeek: return op2.DiSubType == DISubTypes.DayOfWeek;
        case DISubTypes.HrsMinSec: return op2.DiSubType == DISubTypes.HrsMinSec;
        case DISubTypes.MSec: return op2.DiSubType == DISubTypes.MSec;
        default: return op1.DiSubType == op2.DiSubType;
      }
    }


    /// <summary>
    /// Reads the year at positions 5–8, the month at 10–11 and the day at 13–14; the separators
    /// between them are not checked. "****" or "**" sets the matching ignore flag and stores a
    /// placeholder (year 2000, month or day 01). A token with day 15 and wildcard year and month
    /// thus stores year 2000, month 01, day 15, with Year and Month ignored.
    /// </summary>
    private bool ParseAndCheckDateToken(string token, ref string value)
    {
      if (token.Length != 15 && token.Length != 18)
      {
        return false;
      }

      string substring;
      StringBuilder stringBuilder = new StringBuilder(10);

      // year range can be 0 to 99 which is an offset from year 2000
      substring = token.Substring(5, 4);
      if (substring == "****")
      {
        _Ignores |= IgnoreFields.Year;
        stringBuilder.Append("2000");
      }
      else
      {
        // The year is a full four-digit value checked against the years of MathRules.MIN_DATE and
        // MAX_DATE.
        if (ParseAndLimitCheckInteger(substring, MathRules.MIN_DATE.Year, MathRules.MAX_DATE.Year))
          stringBuilder.Append(substring);
        else
          return false;
      }
      stringBuilder.Append("-");

      // month range can be 1 to 12
      substring = token.Substring(10, 2);
      if (substring == "**")
      {
        _Ignores |= IgnoreFields.Month;
        stringBuilder.Append("01");
      }
      else
      {
        if (ParseAndLimitCheckInteger(substring, 1, 12))
          stringBuilder.Append(substring);
        else
          return false;
      }
      stringBuilder.Append("-");

      // day range can be 1 to 31
      substring = token.Substring(13, 2);
      if (substring == "**")
      {
        _Ignores |= IgnoreFields.Day;
        stringBuilder.Append("01");
      }
      else
      {
        if (ParseAndLimitCheckInteger(substring, 1, 31))
          stringBuilder.Append(substring);
        else
          return false;
      }

      value = stringBuilder.ToString();

      // The suffix can only add ignore flags. Any character other than 'y' leaves a flag as it is,
      // so 'n' does not clear a flag set by a wildcard.
      if (token.Length == 18)
      {
        switch (token[15])
        {
          case 'y': _Ignores |= IgnoreFields.Year; break;
          default: break;
        }

        switch (token[16])
        {
          case 'y': _Ignores |= IgnoreFields.Month; break;
          default: break;
        }

        switch (token[17])
        {
          case 'y': _Ignores |= IgnoreFields.Day; break;
          default: break;
        }
      }

      return true;
    }

    /// <summary>
    /// Reads the hour at positions 5–6, the minute at 8–9 and the second at 11–12. "**" sets the
    /// ignore flag and stores 00. The optional three-character suffix at 13–15 adds flags in the
    /// same way as dates.
    /// </summary>
    private bool ParseAndCheckTimeToken(string token, ref string value)
    {
      if (token.Length != 13 && token.Length != 16)
      {
        return false;
      }

      string substring;
      StringBuilder stringBuilder = new StringBuilder();

      // hour range can be 0 to 23
      substring = token.Substring(5, 2);
      if (substring == "**")
      {
        _Ignores |= IgnoreFields.Hour;
        stringBuilder.Append("00");
      }
      else
      {
        if (ParseAndLimitCheckInteger(substring, 0, 23))
          stringBuilder.Append(substring);
        else
          return false;
      }
      stringBuilder.Append(":");

      // minute range can be 0 to 59
      substring = token.Substring(8, 2);
      if (substring == "**")
      {
        _Ignores |= IgnoreFields.Minute;
        stringBuilder.Append("00");
      }
      else
      {
        if (ParseAndLimitCheckInteger(substring, 0, 59))
          stringBuilder.Append(substring);
        else
          return false;
      }
      stringBuilder.Append(":");

      // second range can be 0 to 59
      substring = token.Substring(11, 2);
      if (substring == "**")
      {
        _Ignores |= IgnoreFields.Second;
        stringBuilder.Append("00");
      }
      else
      {
        if (ParseAndLimitCheckInteger(substring, 0, 59))
          stringBuilder.Append(substring);
        else
          return false;
      }

      value = stringBuilder.ToString();

      if (token.Length == 16)
      {
        switch (token[13])
        {
          case 'y': _Ignores |= IgnoreFields.Hour; break;
          default: break;
        }

        switch (token[14])
        {
          case 'y': _Ignores |= IgnoreFields.Minute; break;
          default: break;
        }

        switch (token[15])
        {
          case 'y': _Ignores |= IgnoreFields.Second; break;
          default: break;
        }
      }

      return true;
    }

    /// <summary>
    /// Parses with the invariant culture and checks inclusive bounds; a leading sign or surrounding
    /// whitespace is allowed, so " 5" passes a 0–6 check.
    /// </summary>
    private bool ParseAndLimitCheckInteger(string value, int minVal, int maxVal)
    {
      int intValue;
      if (int.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out intValue) == false)
        return false;

      return intValue >= minVal && intValue <= maxVal;
    }

    /// <summary>
    /// Splits on ':' and takes one part as seconds, two parts as minutes and seconds, or three as
    /// hours, minutes and seconds. The leading non-zero field may go up to 99, and each field after
    /// it must be at most 59. For example, "5:07" becomes "00:05:07" and "0:0:75" becomes
    /// "00:00:75", but "1:75:00" fails.
    /// </summary>
    private bool ParseAndFormatHMS(string value, ref string newValue)
    {
      string [] substrings = value.Split(':');
      int hour = 0, min = 0, sec = 0;

      switch (substrings.Length)
      {
        case 1:
          if (int.TryParse(substrings[0], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out sec) == false)
            return false;

          if (sec < 0 || sec > 99)
            return false;
          break;

        case 2:
          if (int.TryParse(substrings[0], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out min) == false ||
               int.TryParse(substrings[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out sec) == false)
            return false;

          if (min < 0 || min > 99 || sec < 0 || sec > 59)
            return false;
          break;

        case 3:
          if (int.TryParse(substrings[0], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out hour) == false ||
              int.TryParse(substrings[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out min) == false ||
              int.TryParse(substrings[2], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out sec) == false)
            return false;

          if (hour != 0)
          {
            if (hour < 0 || hour > 99 || min < 0 || min > 59 || sec < 0 || sec > 59)
              return false;
          }
          else if (min != 0)
          {
            if (min < 0 || min > 99 || sec < 0 || sec > 59)
              return false;
          }
          else if (sec < 0 || sec > 99)
            return false;
          break;

        default:
          return false;
      }

      // The result is always three zero-padded fields, the fixed layout GetHrsMinSecValue and
      // GetToken rely on.
      _Value = string.Format("{0:d2}:{1:d2}:{2:d2}", hour, min, sec);
      return true;
    }

    #endregion //---------------------- End of Statc Member Functions -------------------
    #endregion //------------------------ End of Code ---------------------------
  }
}
