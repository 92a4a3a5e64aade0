/*
 * Models an assignment of the form result = first operator second, built from three
 * ExpressionOperand objects and a MathOperator that all report into the shared _Errors list.
 * Parsing reads tokens in order through GetToken, advancing one shared position. It folds the
 * separate timer/counter and high-speed-counter preset and accumulator types into a parent type
 * plus a TCField. The second operand is read only when the operator is binary. IsValid checks each
 * part; IsValidEx adds a MathRules check on top. A separate helper formats date or time operands
 * for display, showing ignored fields as question marks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using NanoProject.Resources;
using NanoProject.Rules;

namespace NanoProject.Blocks
{
  public class MathExpression : ExpressionBase
  {
    #region Constants

    private const string MATH_EXPRESSION_TOKEN = "=";

    #endregion

    #region Fields

    ExpressionOperand _FirstOperand;
    MathOperator _Operator;
    ExpressionOperand _SecondOperand;
    ExpressionOperand _ResultOperand;

    #endregion

    #region Properties

    public ExpressionOperand FirstOperand
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _FirstOperand; }
    }
    public MathOperator Operator
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _Operator; }
    }
    public ExpressionOperand SecondOperand
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _SecondOperand; }
    }
    public ExpressionOperand ResultDataItem
    {
      [System.Diagnostics.DebuggerStepThrough]
      get { return _ResultOperand; }
    }

    #endregion

    #region Constructor

    public MathExpression(BlockBase block) : base(block)
    {
      _FirstOperand = new ExpressionOperand(block.FlowChart.Project, base._Errors);
      _Operator = new MathOperator(base._Errors);
      _SecondOperand = new ExpressionOperand(block.FlowChart.Project, base._Errors);
      _ResultOperand = new ExpressionOperand(block.FlowChart.Project, base._Errors);
    }

    #endregion
    #region Methods

    public override void Clear()
    {
      _FirstOperand.Clear();
      _SecondOperand.Clear();
      _Operator.Clear();
      _ResultOperand.Clear();
    }

    /// <summary>
    /// Parses a string into a MathExpression.
    /// </summary>
    public override bool ParseStringIntoExpression(string str)
    {
      Clear();
      str = str.Trim();
      if(str.Length == 0)
        return true;

      int i = 0;

      // The result operand comes first in the text. GetToken advances i by reference, so each call
      // continues where the previous one stopped.
      _ResultOperand.ParseToken(GetToken(str, ref i));

      string equal = GetToken(str, ref i);
      // A missing "=" returns false instead of throwing. At that point the result operand is
      // filled in and everything else is still cleared.
      if(equal != MATH_EXPRESSION_TOKEN)
        return false;

      _FirstOperand.ParseToken(GetToken(str, ref i));
      // Preset and accumulator types are rewritten into their parent type plus a field. For
      // example, DITCPRESET becomes DITMRCNTR with TCFields.Preset, and DIHSCACCUMULATOR becomes
      // DIHSC with TCFields.Accumulator. Types not listed are kept unchanged, since there is no
      // default case. The result operand gets no such folding.
      switch(_FirstOperand.DiType)
      {
        case DITypes.DITCACCUMULATOR:
          _FirstOperand.DiType = DITypes.DITMRCNTR;
          _FirstOperand.TCField = TCFields.Accumulator;
          break;
        case DITypes.DIHSCACCUMULATOR:
          _FirstOperand.DiType = DITypes.DIHSC;
          _FirstOperand.TCField = TCFields.Accumulator;
          break;
        case DITypes.DITCPRESET:
          _FirstOperand.DiType = DITypes.DITMRCNTR;
          _FirstOperand.TCField = TCFields.Preset;
          break;
        case DITypes.DIHSCPRESET:
          _FirstOperand.DiType = DITypes.DIHSC;
          _FirstOperand.TCField = TCFields.Preset;
          break;

        //These cases are valid pass through types
        case DITypes.DIHSC:
        case DITypes.DITMRCNTR:
        case DITypes.DICONSTANT:
        case DITypes.DIMESSAGE:
        case DITypes.DIMSGIN:
        case DITypes.DISYSFLAG:
        case DITypes.DISYSREGISTER:
        case DITypes.DITCENABLE:
        case DITypes.DITCDONE:
        case DITypes.DIHSCENABLE:
        case DITypes.DIHSCDONE:
          break;
      }

      _Operator.ParseToken(GetToken(str, ref i));
      // Only a binary operator consumes a further token, so for any other operator the second
      // operand stays cleared.
      if(_Operator.IsBinary)
      {
        _SecondOperand.ParseToken(GetToken(str, ref i));

        // Same folding as for the first operand, with the cases listed in a different order.
        switch(_SecondOperand.DiType)
        {
          //These cases are valid pass through types
          case DITypes.DIHSC:
          case DITypes.DITMRCNTR:
          case DITypes.DICONSTANT:
          case DITypes.DIMESSAGE:
          case DITypes.DIMSGIN:
          case DITypes.DISYSFLAG:
          case DITypes.DISYSREGISTER:
          case DITypes.DITCENABLE:
          case DITypes.DITCDONE:
          case DITypes.DIHSCENABLE:
          case DITypes.DIHSCDONE:
            break;

          case DITypes.DITCACCUMULATOR:
            _SecondOperand.DiType = DITypes.DITMRCNTR;
            _SecondOperand.TCField = TCFields.Accumulator;
            break;
          case DITypes.DITCPRESET:
            _SecondOperand.DiType = DITypes.DITMRCNTR;
            _SecondOperand.TCField = TCFields.Preset;
            break;
          case DITypes.DIHSCACCUMULATOR:
            _SecondOperand.DiType = DITypes.DIHSC;
            _SecondOperand.TCField = TCFields.Accumulator;
            break;
          case DITypes.DIHSCPRESET:
            _SecondOperand.DiType = DITypes.DIHSC;
            _SecondOperand.TCField = TCFields.Preset;
            break;
        }
      }
      return true;
    }

    public override string ExpressionToString()
    {
      string expressionAsString = "";
      if (IsEmpty())
        return string.Empty;

      // Produces text such as "R = A op B" from each part's token. The second operand's token is
      // included whatever the operator type.
      expressionAsString = string.Format("{0} {1} {2} {3} {4}",
                  _ResultOperand.GetToken(),
                  MATH_EXPRESSION_TOKEN,
                  _FirstOperand.GetToken(),
                  _Operator.Token,
                  _SecondOperand.GetToken());

      return expressionAsString;
    }

    public bool IsValidEx(MathRules rules)
    {
      bool valid = true;
      // MathRules are consulted only when the basic checks pass, so an operand-mismatch error
      // never appears alongside the structural errors.
      if (!IsValid())
        valid = false;
      else if (!rules.IsExpressionValid(this))
      {
        valid = false;
        _Errors.Add(FlowChart_Resources.BlockErrorMath_OperandMismatch);
      }

      return (valid);
    }

    public override bool IsValid()
    {
      // Only errors added during this call decide the result, so messages already in _Errors from
      // earlier checks do not make it fail.
      int startingErrorCount = _Errors.Count;
      if (IsEmpty())
      {
        _Errors.Add(FlowChart_Resources.BlockErrorMath_EmptyExpression);
        // An empty expression yields exactly one error and skips the per-part checks.
        return false;
      }
      if (!ResultDataItem.IsValid())
        _Errors.Add(string.Format(FlowChart_Resources.BlockErrorMath_NoOperandType, FlowChart_Resources.BlockTextMath_Result));
      if (!FirstOperand.IsValid())
        _Errors.Add(string.Format(FlowChart_Resources.BlockErrorMath_NoOperandType, FlowChart_Resources.BlockTextMath_FirstOperand));
      if (!Operator.IsValid())
        _Errors.Add(FlowChart_Resources.BlockErrorMath_MissingOperator);
      // A missing second operand is an error only for a binary operator.
      if (Operator.IsBinary && !SecondOperand.IsValid())
        _Errors.Add(string.Format(FlowChart_Resources.BlockErrorMath_NoOperandType, FlowChart_Resources.BlockTextMath_SecondOperand));

      return (_Errors.Count == startingErrorCount);
    }

    public override bool IsEmpty()
    {
      // The result operand is not checked here. An expression with only a result set counts as
      // empty, so ExpressionToString returns an empty string for it.
      return ((FirstOperand.DiType == DITypes.DINULL) &&
              (Operator.Type == MathOperator.OpTypes.None) &&
              (SecondOperand.DiType == DITypes.DINULL));
    }

    public string GetLocalizedDateTimeDisplayTextWithIgnores(ExpressionOperand operand)
    {
      StringBuilder displayText = new StringBuilder(20);
      string dateSeparator = System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.DateSeparator;
      // The culture's short date pattern is lowercased so that 'd', 'm' and 'y' can be located
      // regardless of case.
      string udf = System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern.ToLower();
      string month;
      string day;
      string year;

      DateTime date = operand.GetDateTimeValue();
      if (operand.DiSubType == DISubTypes.Date)
      {
        if (operand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Month))
          month = "??";
        else
          month = date.Month.ToString();

        if (operand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Day))
          day = "??";
        else
          day = date.Day.ToString();

        if (operand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Year))
          year = "????";
        else
          year = date.Year.ToString();

        // Keys are the positions of the first 'd', 'm' and 'y' in the pattern, so Values come out
        // in pattern order. For example, "m/d/yyyy" puts m at 0, d at 2 and y at 4, giving month,
        // day, year. The three positions must differ for Add to succeed.
        SortedList<int, char> parts = new SortedList<int, char>();
        parts.Add(udf.IndexOf('d'), 'd');
        parts.Add(udf.IndexOf('m'), 'm');
        parts.Add(udf.IndexOf('y'), 'y');

        for (int i = 0; i < 3; ++i)
        {
          switch (parts.Values[i])
          {
            case 'd':
              displayText.Append(day);
              break;
            case 'y':
              displayText.Append(year);
              break;
            case 'm':
              displayText.Append(month);
              break;
          }
          // The separator goes between parts only, giving two separators for three parts. Day and
          // month are written without zero padding.
          if ( i < 2 )
            displayText.Append(dateSeparator);
        }
      }

      // Time parts are zero-padded to two digits (7 becomes "07") and joined with a fixed ":"
      // rather than a culture separator. A subtype other than Date or Time yields an empty string.
      if (operand.DiSubType == DISubTypes.Time)
      {
        if (operand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Hour))
          displayText.Append("??");
        else
          displayText.Append(date.Hour.ToString("d2"));

        displayText.Append(":");

        if (operand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Minute))
          displayText.Append("??");
        else
          displayText.Append(date.Minute.ToString("d2"));

        displayText.Append(":");

        if (operand.IsIgnoreFlagSet(ExpressionOperand.IgnoreFields.Second))
          displayText.Append("??");
        else
          displayText.Append(date.Second.ToString("d2"));
      }

      return displayText.ToString();
    }

    public override void OffsetDataItems(DataItemOffsetObject dioo)
    {
      _ResultOperand.OffsetDataItem(dioo);
      _FirstOperand.OffsetDataItem(dioo);
      _SecondOperand.OffsetDataItem(dioo);
    }

    public override void Dispose()
    {
      base.Dispose();
    }
    #endregion
  }
}
