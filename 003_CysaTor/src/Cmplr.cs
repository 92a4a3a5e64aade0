using System.Collections.Generic;
using CysaTor.Resources;
using FenvaVio;
using FenvaVio.Blocks;

namespace CysaTor
{
  public static class Cmplr
  {
    public const int INITIAL_COMPILE_BUFFER_SIZE = 13000;
    internal const int EXPRESSION_LENGTH_OFFSET = 2;
    internal const byte TOKEN_LADDERCHART = 0x80; //128

    #region Unused tokens
    internal const byte TOKEN_CONTROL = 0x40; //64
    internal const byte TOKEN_DECISION_BASE = 0x80; // 128

    internal const byte TOKEN_EMPTY_ENABLE = 0x80; //128
    internal const byte OPERATOR_AND = 0x40; //64
    internal const byte OPERATOR_OR = 0x00; //0
    internal const byte TOKEN_DISPLAY = 122;
    internal const byte TOKEN_MOVE = 120;
    internal const byte TOKEN_MATH = 121;
    internal const byte TOKEN_WAIT_MSEC = 124;
    internal const byte TOKEN_WAIT_HMS = 125;
    internal const byte TOKEN_WAIT_DI = 126;
    internal const byte TOKEN_HMS_TYPE = 0x01;
    internal const byte TOKEN_MSEC_TYPE = 0x02;
    internal const byte TOKEN_COUNTER_TYPE = 0x03;
    #endregion


    internal const byte TOKEN_MOP_PUSH = 128;
    internal const byte TOKEN_MOP_POP = 129;
    internal const byte TOKEN_MOP_XCHG = 130;
    internal const byte TOKEN_MOP_ADD = 144;
    internal const byte TOKEN_MOP_SUB = 145;
    internal const byte TOKEN_MOP_MUL = 146;
    internal const byte TOKEN_MOP_DIV = 147;
    internal const byte TOKEN_MOP_MOD = 148;
    internal const byte TOKEN_MOP_NEG = 149;

    #region CompareOperatorToToken
    internal static readonly SortedList<CompareOperator.OpTypes, byte> CompareOperatorToToken = new SortedList<CompareOperator.OpTypes, byte>()
		{
			{CompareOperator.OpTypes.GT, 112},
			{CompareOperator.OpTypes.EQ, 113},
			{CompareOperator.OpTypes.LT, 114},
			{CompareOperator.OpTypes.NotEQ, 115},
			{CompareOperator.OpTypes.GTEQ, 116},
			{CompareOperator.OpTypes.LTEQ, 117}
		};
    #endregion

    #region TokenToCompareOperator
    /// <summary>
    /// Must stay the exact inverse of CompareOperatorToToken, so that encoding followed by decoding
    /// returns the same operator.
    /// </summary>
    internal static readonly SortedList<byte, CompareOperator.OpTypes> TokenToCompareOperator = new SortedList<byte, CompareOperator.OpTypes>()
		{
			{112, CompareOperator.OpTypes.GT},
			{113, CompareOperator.OpTypes.EQ},
			{114, CompareOperator.OpTypes.LT},
			{115, CompareOperator.OpTypes.NotEQ},
			{116, CompareOperator.OpTypes.GTEQ},
			{117, CompareOperator.OpTypes.LTEQ}
		};
    #endregion

    #region MathOpToToken
    /// <summary>
    /// Values match TOKEN_MOP_ADD through TOKEN_MOP_NEG (144..149). Keep both in step, and keep
    /// TokenToMathOp as the inverse.
    /// </summary>
    internal static readonly SortedList<MathOperator.OpTypes, byte> MathOpToToken = new SortedList<MathOperator.OpTypes, byte>()
		{
			{MathOperator.OpTypes.Addition, 144},
			{MathOperator.OpTypes.Subtraction, 145},
			{MathOperator.OpTypes.Multiplication, 146},
			{MathOperator.OpTypes.Division, 147},
			{MathOperator.OpTypes.Remainder, 148},
			{MathOperator.OpTypes.Negate, 149}
		};
    #endregion

    #region TokenToMathOp
    internal static readonly SortedList<byte, MathOperator.OpTypes> TokenToMathOp = new SortedList<byte, MathOperator.OpTypes>()
		{
			{144, MathOperator.OpTypes.Addition},
			{145, MathOperator.OpTypes.Subtraction},
			{146, MathOperator.OpTypes.Multiplication},
			{147, MathOperator.OpTypes.Division},
			{148, MathOperator.OpTypes.Remainder},
			{149, MathOperator.OpTypes.Negate}
		};
    #endregion

    #region ControlActionToToken
    /// <summary>
    /// Values are steps of 8 and are shared across action kinds, for example SetON, RS_SET,
    /// TG_FALSE, FL_EN and Clock_RST are all 0. A token therefore cannot be decoded to an action
    /// without knowing the item kind.
    /// </summary>
    internal static readonly SortedList<ControlItem.ActionTypes, byte> ControlActionToToken = new SortedList<ControlItem.ActionTypes, byte>()
		{
			{ControlItem.ActionTypes.SetON, 0},
			{ControlItem.ActionTypes.SetOFF, 8},
			{ControlItem.ActionTypes.TimedON, 16},
			{ControlItem.ActionTypes.TimedOFF, 24},
			{ControlItem.ActionTypes.OneShotON, 16},
			{ControlItem.ActionTypes.OneShotOFF, 24},
			{ControlItem.ActionTypes.RS_SET, 0},
			{ControlItem.ActionTypes.RS_RESET, 8},
			{ControlItem.ActionTypes.TG_FALSE, 0},
			{ControlItem.ActionTypes.TG_TRUE, 8},
			{ControlItem.ActionTypes.FL_EN, 0},
			{ControlItem.ActionTypes.FL_DIS, 8},
			{ControlItem.ActionTypes.FL_OFF, 24},
			{ControlItem.ActionTypes.Clock_RST, 0},
			{ControlItem.ActionTypes.Clock_STBY, 8}
		};
    #endregion

    #region TestConditionToToken
    /// <summary>
    /// Eight conditions at steps of 8, from 0 to 56.
    /// </summary>
    internal static readonly SortedList<DecisionItem.TestCondition, byte> TestConditionToToken = new SortedList<DecisionItem.TestCondition, byte>(8)
		{
			{DecisionItem.TestCondition.LoTruePedge, 0},
			{DecisionItem.TestCondition.LoTrueNedge, 8},
			{DecisionItem.TestCondition.LoTrueLEVEL, 16},
			{DecisionItem.TestCondition.LoFalsePedge, 24},
			{DecisionItem.TestCondition.LoFalseNedge, 32},
			{DecisionItem.TestCondition.LoFalseLEVEL, 40},
			{DecisionItem.TestCondition.OverridePWM, 48},
			{DecisionItem.TestCondition.OverrideData, 56}
		};
    #endregion

    #region Schema
    private static byte _Schema;
    internal static byte Schema
    {
      [System.Diagnostics.DebuggerStepThrough()]
      get { return _Schema; }
      // Any schema assignment also resets both name lengths to their Limits maximums, whatever the
      // value assigned.
      set
      {
        _Schema = value;
        {
          _ProjectNameLength = Limits.Max_ProjectNameLength;
          _Flowchart_NameLength = Limits.Max_FlowchartNameLength;
        }
      }
    }
    #endregion

    #region MaxProjectCompileSize
    private static int _MaxProjectCompileSize;
    internal static int MaxProjectCompileSize
    {
      [System.Diagnostics.DebuggerStepThrough()]
      get { return _MaxProjectCompileSize; }
      set { _MaxProjectCompileSize = value; }
    }
    #endregion

    #region ProjectNameLength
    private static int _ProjectNameLength;
    /// <summary>
    /// Read-only here. It is only set through the Schema setter, and stays 0 until Schema is
    /// assigned.
    /// </summary>
    internal static int ProjectNameLength
    {
      [System.Diagnostics.DebuggerStepThrough()]
      get { return _ProjectNameLength; }
    }
    #endregion

    #region FlowchartNameLength
    private static int _Flowchart_NameLength;
    internal static int FlowchartNameLength
    {
      [System.Diagnostics.DebuggerStepThrough()]
      get { return _Flowchart_NameLength; }
    }
    #endregion

    #region MaxDataItems
    /// <summary>
    /// Every limit starts at 0.
    /// </summary>
    internal static readonly SortedList<DITypes, int> MaxDataItems = new SortedList<DITypes, int>()
		{
			{DITypes.DigitalInput, 0},
			{DITypes.AnalogInput, 0},
			{DITypes.DigitalOutput, 0},
			{DITypes.PWM, 0},
			{DITypes.DAC, 0},
			{DITypes.DigitalInputOutput, 0},
			{DITypes.CounterTimer, 0},
			{DITypes.DAOUT, 0},
			{DITypes.AnalogOutput, 0},
			{DITypes.HBCI, 0}
		};
    #endregion

    #region DiTypeToToken
    /// <summary>
    /// Some types share a token: DigitalInput and CounterTimer both use 1, and PWM and AnalogOutput
    /// both use 5. Decoding through TokenToDiType yields DigitalInput and PWM.
    /// </summary>
    internal static readonly SortedList<DITypes, byte> DiTypeToToken = new SortedList<DITypes, byte>()
		{
			{DITypes.HBCI, 0},
			{DITypes.DigitalInput, 1},
			{DITypes.CounterTimer, 1},
			{DITypes.AnalogInput, 2},
			{DITypes.DAOUT, 3},
			{DITypes.DigitalOutput, 4},
			{DITypes.PWM, 5},
			{DITypes.AnalogOutput, 5},
			{DITypes.DAC, 6},
			{DITypes.DigitalInputOutput, 7},
			{DITypes.COMM, 8},
			{DITypes.ErrorSetting, 11},
			{DITypes.ComTimeout, 12},
			{DITypes.CotextName, 13},
			{DITypes.CotextState, 14},
			{DITypes.Datalogger, 15}
		};
    #endregion

    #region TokenToDiType
    /// <summary>
    /// Indexed by token value, so position n must be the type encoded as n. Slots 9 and 10 have no
    /// type and hold None. A token above 15 is out of range.
    /// </summary>
    internal static readonly DITypes[] TokenToDiType = new DITypes[]
		{
			DITypes.HBCI,
			DITypes.DigitalInput,
			DITypes.AnalogInput,
			DITypes.DAOUT,
			DITypes.DigitalOutput,
			DITypes.PWM,
			DITypes.DAC,
			DITypes.DigitalInputOutput,
			DITypes.COMM,
			DITypes.None,
			DITypes.None,
			DITypes.ErrorSetting,
			DITypes.ComTimeout,
			DITypes.CotextName,
			DITypes.CotextState,
			DITypes.Datalogger
		};
    #endregion

    #region TokenToMathConstant
    /// <summary>
    /// Tokens are 8 + 16*k (8, 24, ... 88). MathConstantToToken must remain the inverse.
    /// </summary>
    internal static readonly SortedList<byte, DISubTypes> TokenToMathConstant = new SortedList<byte, DISubTypes>()
		{
			{8, DISubTypes.ConstPi},
			{24, DISubTypes.ConstE},
			{40, DISubTypes.ConstDEG},
			{56, DISubTypes.ConstInf},
			{72, DISubTypes.ConstNaN},
			{88, DISubTypes.ConstFLTP}
		};
    #endregion
    internal static readonly int DIFKeyOffset = 0x40; // 64;
    #region MathConstantToToken
    internal static readonly SortedList<DISubTypes, byte> MathConstantToToken = new SortedList<DISubTypes, byte>()
		{
			{DISubTypes.ConstPi, 8},
			{DISubTypes.ConstE, 24},
			{DISubTypes.ConstDEG, 40},
			{DISubTypes.ConstInf, 56},
			{DISubTypes.ConstNaN, 72},
			{DISubTypes.ConstFLTP, 88}
		};
    #endregion

    internal static readonly int DIAOUTOffset = 0x10; // 16

    internal static byte GetTypeIndex(DITypes diType, int logicalIndex)
    {
      byte index = (byte)0; ;
      if (diType == DITypes.AnalogOutput)
      {
        // AnalogOutput indices are shifted by 16. For example, logical index 3 gives 19. The cast
        // to byte wraps any result above 255.
        index = (byte)(logicalIndex + DIAOUTOffset);
      }
      else
      {
        index = (byte)(logicalIndex);
      }
      return index;
    }

    /// <summary>
    /// For example, 9 bits gives (9+7)/8 = 2 bytes, 8 bits gives 1 and 0 bits gives 0.
    /// </summary>
    internal static int GetBitBufferSize(int numBits)
    {
      // Will round up to the next byte
      return ((numBits + 7) / 8);
    }

    internal struct BlockOffsetStructure
    {
      public int Offset;
      public bool TwoDestBlock;
      public BlockOffsetStructure(int offset, bool twoDestBlock)
      {
        Offset = offset;
        TwoDestBlock = twoDestBlock;
      }
      /// <summary>
      /// Example output: offset 26 with two destinations gives "Offset=0x001a 2xDest=True".
      /// </summary>
      public override string ToString()
      {
        return string.Format("Offset=0x{0:x4} 2xDest={1}", Offset, TwoDestBlock);
      }
    }
  }
}
