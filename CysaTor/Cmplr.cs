/*
 * Maps compiler constructs to the token bytes they are encoded as, and maps many of those tokens
 * back again. Paired lookup tables cover compare and math operators, control actions, test
 * conditions, data-item types and constant subtypes. Schema and MaxProjectCompileSize are
 * process-wide static settings, and assigning Schema also fixes the project and flowchart name
 * lengths. FromByteBuf decodes a packed configuration block by advancing one shared offset through
 * fixed-width fields in order, and uses GetSwappedUInt32 for the word-swapped addresses.
 * GetTypeIndex and the offset constants let two item types share one type token while keeping
 * their indices apart.
 */
using System.Collections.Generic;
using CysaTor.Resources;
using NanoProject;
using NanoProject.Blocks;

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


    /// <summary>
    /// Stack-machine opcodes. ADD through NEG (144-149) are the same values that MathOpToToken
    /// assigns to the math operators.
    /// </summary>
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
    /// <summary>
    /// Must stay the exact inverse of TokenToCompareOperator. If a value changes here and not
    /// there, a compare operator will not survive the round trip.
    /// </summary>
    internal static readonly SortedList<CompareOperator.OpTypes, byte> CompareOperatorToToken = new SortedList<CompareOperator.OpTypes, byte>()
		{
			{CompareOperator.OpTypes.Greater, 112},
			{CompareOperator.OpTypes.Equal, 113},
			{CompareOperator.OpTypes.Less, 114},
			{CompareOperator.OpTypes.NotEqual, 115},
			{CompareOperator.OpTypes.GreaterOrEqual, 116},
			{CompareOperator.OpTypes.LessOrEqual, 117}
		};
    #endregion

    #region TokenToCompareOperator
    internal static readonly SortedList<byte, CompareOperator.OpTypes> TokenToCompareOperator = new SortedList<byte, CompareOperator.OpTypes>()
		{
			{112, CompareOperator.OpTypes.Greater},
			{113, CompareOperator.OpTypes.Equal},
			{114, CompareOperator.OpTypes.Less},
			{115, CompareOperator.OpTypes.NotEqual},
			{116, CompareOperator.OpTypes.GreaterOrEqual},
			{117, CompareOperator.OpTypes.LessOrEqual}
		};
    #endregion

    #region MathOpToToken
    /// <summary>
    /// Must stay the exact inverse of TokenToMathOp, and its values must match the TOKEN_MOP_ADD to
    /// TOKEN_MOP_NEG constants.
    /// </summary>
    internal static readonly SortedList<MathOperator.OpTypes, byte> MathOpToToken = new SortedList<MathOperator.OpTypes, byte>()
		{
			{MathOperator.OpTypes.Plus, 144},
			{MathOperator.OpTypes.Minus, 145},
			{MathOperator.OpTypes.Multiply, 146},
			{MathOperator.OpTypes.Divide, 147},
			{MathOperator.OpTypes.Modulus, 148},
			{MathOperator.OpTypes.Negate, 149}
		};
    #endregion

    #region TokenToMathOp
    internal static readonly SortedList<byte, MathOperator.OpTypes> TokenToMathOp = new SortedList<byte, MathOperator.OpTypes>()
		{
			{144, MathOperator.OpTypes.Plus},
			{145, MathOperator.OpTypes.Minus},
			{146, MathOperator.OpTypes.Multiply},
			{147, MathOperator.OpTypes.Divide},
			{148, MathOperator.OpTypes.Modulus},
			{149, MathOperator.OpTypes.Negate}
		};
    #endregion

    #region ControlActionToToken
    /// <summary>
    /// Values are steps of 8 and are shared across action kinds, for example TurnOn, Start,
    /// Increment and Enable are all 0. A token therefore cannot be decoded to an action
    /// without knowing the item kind. Reset is 8 for timers, counters and HSCs alike. The latch
    /// actions share the codes of TurnOn and TurnOff; the upload tells them apart by the rung end.
    /// </summary>
    internal static readonly SortedList<ControlItem.ActionTypes, byte> ControlActionToToken = new SortedList<ControlItem.ActionTypes, byte>()
		{
			{ControlItem.ActionTypes.TurnOn, 0},
			{ControlItem.ActionTypes.TurnOff, 8},
			{ControlItem.ActionTypes.Pulse, 16},
			{ControlItem.ActionTypes.Flash, 24},
			{ControlItem.ActionTypes.Reset, 8},
			{ControlItem.ActionTypes.Restart, 16},
			{ControlItem.ActionTypes.Start, 0},
			{ControlItem.ActionTypes.Stop, 24},
			{ControlItem.ActionTypes.Increment, 0},
			{ControlItem.ActionTypes.Decrement, 16},
			{ControlItem.ActionTypes.Enable, 0},
			{ControlItem.ActionTypes.Disable, 16},
			{ControlItem.ActionTypes.Reenable, 24},
			{ControlItem.ActionTypes.LDE_Set, 0},
			{ControlItem.ActionTypes.LDE_Reset, 8}
		};
    #endregion

    #region TestConditionToToken
    /// <summary>
    /// Conditions are multiples of 8, which leaves the low three bits clear. Each Enable variant is
    /// its plain condition plus 32; for example, EnableRISING is 16 + 32 = 48.
    /// </summary>
    internal static readonly SortedList<DecisionItem.TestCondition, byte> TestConditionToToken = new SortedList<DecisionItem.TestCondition, byte>(8)
		{
			{DecisionItem.TestCondition.ON, 0},
			{DecisionItem.TestCondition.OFF, 8},
			{DecisionItem.TestCondition.RISING, 16},
			{DecisionItem.TestCondition.FALLING, 24},
			{DecisionItem.TestCondition.EnableON, 32},
			{DecisionItem.TestCondition.EnableOFF, 40},
			{DecisionItem.TestCondition.EnableRISING, 48},
			{DecisionItem.TestCondition.EnableFALLING, 56}
		};
    #endregion

    #region Schema
    private static byte _Schema;
    /// <summary>
    /// Static state shared by every caller in the process.
    /// </summary>
    internal static byte Schema
    {
      [System.Diagnostics.DebuggerStepThrough()]
      get { return _Schema; }
      set
      {
        _Schema = value;
        {
          // These are set to the Limits maxima whatever schema value is assigned. Until Schema is
          // first set, both lengths read as 0.
          _ProjectNameLength = Limits.Max_ProjectNameLength;
          _Flowchart_NameLength = Limits.Max_FlowchartNameLength;
        }
      }
    }
    #endregion

    #region MaxProjectCompileSize
    private static int _MaxProjectCompileSize;
    /// <summary>
    /// A plain static setting with no range check on the value assigned.
    /// </summary>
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
    /// Has no setter. The backing field is written only by the Schema setter.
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
    /// Holds one count per data-item type, and every entry starts at 0 here. The table has no
    /// DISYSFLAG, DICONSTANT or date/time entries, so looking up those types throws
    /// KeyNotFoundException.
    /// </summary>
    internal static readonly SortedList<DITypes, int> MaxDataItems = new SortedList<DITypes, int>()
		{
			{DITypes.DIINPUT, 0},
			{DITypes.DIAIN, 0},
			{DITypes.DIOUTPUT, 0},
			{DITypes.DIAOUT, 0},
			{DITypes.DIHSC, 0},
			{DITypes.DITMRCNTR, 0},
			{DITypes.DIREGISTER, 0},
			{DITypes.DIFLAG, 0},
			{DITypes.DIMESSAGE, 0},
			{DITypes.DIFKEY, 0}
		};
    #endregion

    #region DiTypeToToken
    /// <summary>
    /// Some types share a token: DIOUTPUT and DIAOUT both use 4 (analog outputs have DIAOUTOffset
    /// added to the index), and DIFLAG and DIFKEY both use 2 (keys have DIFKeyOffset added).
    /// Decoding through TokenToDiType yields DIOUTPUT and DIFLAG. The bit types tested and set by
    /// enable, decision and control blocks fit the 3-bit field (0-7); 8 is the constant token.
    /// </summary>
    internal static readonly SortedList<DITypes, byte> DiTypeToToken = new SortedList<DITypes, byte>()
		{
			{DITypes.DIMESSAGE, 0},
			{DITypes.DIINPUT, 1},
			{DITypes.DIFLAG, 2},
			{DITypes.DIFKEY, 2},
			{DITypes.DISYSFLAG, 3},
			{DITypes.DIOUTPUT, 4},
			{DITypes.DIAOUT, 4},
			{DITypes.DITMRCNTR, 5},
			{DITypes.DIHSC, 6},
			{DITypes.DIREGISTER, 7},
			{DITypes.DICONSTANT, 8},
			{DITypes.DIAIN, 9},
			{DITypes.DISYSREGISTER, 10},
			{DITypes.DIMSGIN, 11},
			{DITypes.DICURRENTDATE, 12},
			{DITypes.DICURRENTTIME, 13},
			{DITypes.DICURRENTDOW, 14},
			{DITypes.DICURRENTDOM, 15},
			{DITypes.DICURRENTDOY, 16}
		};
    #endregion

    #region TokenToDiType
    /// <summary>
    /// Indexed by token value, so position n must be the type encoded as n. Token 16 is not taken
    /// for a constant, as its low four bits are 0, not 8. A token above 16 is out of range.
    /// </summary>
    internal static readonly DITypes[] TokenToDiType = new DITypes[]
		{
			DITypes.DIMESSAGE,
			DITypes.DIINPUT,
			DITypes.DIFLAG,
			DITypes.DISYSFLAG,
			DITypes.DIOUTPUT,
			DITypes.DITMRCNTR,
			DITypes.DIHSC,
			DITypes.DIREGISTER,
			DITypes.DICONSTANT,
			DITypes.DIAIN,
			DITypes.DISYSREGISTER,
			DITypes.DIMSGIN,
			DITypes.DICURRENTDATE,
			DITypes.DICURRENTTIME,
			DITypes.DICURRENTDOW,
			DITypes.DICURRENTDOM,
			DITypes.DICURRENTDOY
		};
    #endregion

    #region TokenToMathConstant
    /// <summary>
    /// The low four bits of each value are 8, the constant token, and the subtype sits in the upper
    /// bits. For example, Date is 1 * 16 + 8 = 24 and MSec is 5 * 16 + 8 = 88. Must stay the
    /// inverse of MathConstantToToken.
    /// </summary>
    internal static readonly SortedList<byte, DISubTypes> TokenToMathConstant = new SortedList<byte, DISubTypes>()
		{
			{8, DISubTypes.Integer},
			{24, DISubTypes.Date},
			{40, DISubTypes.Time},
			{56, DISubTypes.DayOfWeek},
			{72, DISubTypes.HrsMinSec},
			{88, DISubTypes.MSec}
		};
    #endregion
    /// <summary>
    /// Function keys share type token 2 with flags, so this offset keeps their indices apart: key 3
    /// is encoded as index 67.
    /// </summary>
    internal static readonly int DIFKeyOffset = 0x40; // 64;
    #region MathConstantToToken
    internal static readonly SortedList<DISubTypes, byte> MathConstantToToken = new SortedList<DISubTypes, byte>()
		{
			{DISubTypes.Integer, 8},
			{DISubTypes.Date, 24},
			{DISubTypes.Time, 40},
			{DISubTypes.DayOfWeek, 56},
			{DISubTypes.HrsMinSec, 72},
			{DISubTypes.MSec, 88}
		};
    #endregion

    /// <summary>
    /// Analog outputs share type token 4 with digital outputs, and this offset separates their
    /// index ranges.
    /// </summary>
    internal static readonly int DIAOUTOffset = 0x10; // 16

    /// <summary>
    /// Of all the types, only DIAOUT is shifted. Every other type passes its logical index through
    /// unchanged.
    /// </summary>
    internal static byte GetTypeIndex(DITypes diType, int logicalIndex)
    {
      byte index = (byte)0; ;
      if (diType == DITypes.DIAOUT)
      {
        // Analog output indices are shifted by 16. For example, logical index 3 gives 19. The cast
        // to byte wraps any result above 255.
        index = (byte)(logicalIndex + DIAOUTOffset);
      }
      else
      {
        // Indices above 255 wrap here as well, for example 256 becomes 0.
        index = (byte)(logicalIndex);
      }
      return index;
    }

    /// <summary>
    /// Reads a configuration written by NanoConfig.ToByteBuf back into config, field by field in
    /// the same order, and leaves offset after the reserved area. A restricted write mode written
    /// as read-only (when the application setting for it is off) reads back as read-only.
    /// </summary>
    internal static void FromByteBuf(NanoConfig config, byte[] buf, ref int offset, byte schema)
    {
      // The base ID is a little-endian 32-bit value, so bytes 01 02 03 04 read as 0x04030201. The
      // same value is also copied into the base module's hardware ID.
      config.BaseID = (uint)(buf[offset] | (buf[offset + 1] << 8) | (buf[offset + 2] << 16) | (buf[offset + 3] << 24));
      config.ModuleConfigList[ModuleTypes.NanoBase].HardwareID = config.BaseID;
      offset += 4;

      // This byte packs four 2-bit fault options, from low bits to high: clock, Modbus, operator
      // panel, comm module. For example, 0x1B gives clock 3, Modbus 2, panel 1 and comm 0.
      byte faultOptions = buf[offset++];
      config.RealTimeClock.FaultAction = (NanoConfig.FaultOptions)(faultOptions & 0x03);
      config.Modbus.FaultAction = (NanoConfig.FaultOptions)((faultOptions >> 2) & 0x03);
      config.OperatorPanelFault = (NanoConfig.FaultOptions)((faultOptions >> 4) & 0x03);
      config.CommModuleFault = (NanoConfig.FaultOptions)((faultOptions >> 6) & 0x03);

      // Locale and daylight-saving setting share one byte, low nibble and high nibble. The offset
      // moves only on the second read, so both reads see the same byte.
      config.RealTimeClock.Locale = (NanoConfig.RunTimeLocales)(buf[offset] & 0x0F);
      config.RealTimeClock.DaylightSavings = (NanoConfig.DaylightSavingsOptions)(buf[offset++] >> 4);
      // The byte is read as signed, so 0xFB becomes -5.
      config.RealTimeClock.TimeZone = (sbyte)buf[offset++];

      for (int ii = 0; ii < Limits.Max_HSCs; ++ii)
      {
        // One byte per counter: bits 0-1 give the mode, bit 2 the match and bits 3-4 the output.
        // Bits 5-7 are ignored.
        byte hsc = buf[offset++];
        config.HSC[ii].Mode = (NanoConfig.HSCModes)(hsc & 0x03);
        config.HSC[ii].Match = (NanoConfig.HSCMatches)((hsc >> 2) & 0x01);
        config.HSC[ii].Output = (NanoConfig.HSCOutputs)((hsc >> 3) & 0x03);
      }

      // Two modes are packed per byte, the even input in the low nibble and the odd input in the
      // high nibble. The pairing expects an even input count.
      for (int ii = 0; ii < Limits.Max_AnalogIns; ii += 2)
      {
        config.AIN[ii] = (NanoConfig.AINModes)(buf[offset] & 0x0F);
        config.AIN[ii + 1] = (NanoConfig.AINModes)(buf[offset++] >> 4);
      }
      for (int ii = 0; ii < Limits.Max_AnalogIns; ++ii)
      {
        // Each input takes four bytes: a little-endian signed 16-bit lower factor, then an upper
        // factor. Bytes FF FF read as -1.
        config.AINLowerScaleFactor[ii] = (short)(buf[offset] | (buf[offset + 1] << 8));
        config.AINUpperScaleFactor[ii] = (short)(buf[offset + 2] | (buf[offset + 3] << 8));
        offset += 4;
      }

      config.Modbus.Node = buf[offset++];
      // The baud rate is stored as its register value and found by a reverse lookup. If no entry
      // matches, BaudRate keeps its prior value. If several entries match, the last one wins.
      ushort baudReg = (ushort)(buf[offset] | (buf[offset + 1] << 8));
      offset += 2;
      foreach (KeyValuePair<NanoConfig.BaudRates, ushort> baud in NanoConfig.BaudRateRegSettings)
      {
        if (baud.Value == baudReg)
          config.Modbus.BaudRate = baud.Key;
      }
      byte serialSettings = buf[offset++];
      // Each check's order sets its precedence: even parity (0x10) wins over odd (0x08), and
      // restricted write (0x40) wins over read-only (0x20).
      config.Modbus.StopBits = ((serialSettings & 0x04) != 0) ? NanoConfig.StopBitsSettings.Two : NanoConfig.StopBitsSettings.One;
      if ((serialSettings & 0x10) != 0)
        config.Modbus.Parity = NanoConfig.ParitySettings.Even;
      else if ((serialSettings & 0x08) != 0)
        config.Modbus.Parity = NanoConfig.ParitySettings.Odd;
      else
        config.Modbus.Parity = NanoConfig.ParitySettings.None;
      if ((serialSettings & 0x40) != 0)
        config.Modbus.WriteMode = NanoConfig.ModbusWriteModes.RestrictedWrite;
      else if ((serialSettings & 0x20) != 0)
        config.Modbus.WriteMode = NanoConfig.ModbusWriteModes.ReadOnly;
      else
        config.Modbus.WriteMode = NanoConfig.ModbusWriteModes.ReadWrite;
      // The serial watchdog takes a single byte.
      config.Modbus.WatchDog = buf[offset++];

      // The base is not included, as in ToByteBuf.
      for (int ii = 1; ii < NanoConfig.ModuleTypeList.Length; ++ii)
      {
        // Each other module's ID is only 16 bits wide, so the upper half of the uint is always
        // zero.
        config.ModuleConfigList[NanoConfig.ModuleTypeList[ii]].HardwareID = (uint)(buf[offset] | (buf[offset + 1] << 8));
        offset += 2;
      }

      // The order of the checks sets precedence: 0x02 restricted write wins over 0x01 read-only,
      // and 0x08 DHCP is tested before 0x10 BootP. If none of these bits is set, the result is
      // read/write and a static address.
      ushort enetSettings = (ushort)(buf[offset] | (buf[offset + 1] << 8));
      offset += 2;
      if ((enetSettings & 0x02) != 0)
        config.Ethernet.ModbusWriteMode = NanoConfig.ModbusWriteModes.RestrictedWrite;
      else if ((enetSettings & 0x01) != 0)
        config.Ethernet.ModbusWriteMode = NanoConfig.ModbusWriteModes.ReadOnly;
      else
        config.Ethernet.ModbusWriteMode = NanoConfig.ModbusWriteModes.ReadWrite;
      if ((enetSettings & 0x08) != 0)
        config.Ethernet.IPMode = NanoConfig.ENetModes.DHCP;
      else if ((enetSettings & 0x10) != 0)
        config.Ethernet.IPMode = NanoConfig.ENetModes.BootP;
      else
        config.Ethernet.IPMode = NanoConfig.ENetModes.Static;

      // Addresses are stored as byte2, byte3, byte0, byte1.
      config.Ethernet.IPAddress = GetSwappedUInt32(buf, ref offset);
      config.Ethernet.SubnetMask = GetSwappedUInt32(buf, ref offset);
      config.Ethernet.Gateway = GetSwappedUInt32(buf, ref offset);
      // The Ethernet watchdog is a little-endian 16-bit value. The fault action that follows uses
      // the whole byte, unlike the 2-bit fault fields above.
      config.Ethernet.WatchDog = (ushort)(buf[offset] | (buf[offset + 1] << 8));
      offset += 2;
      config.Ethernet.FaultAction = (NanoConfig.FaultOptions)buf[offset++];

      // Analog outputs are packed like the inputs, two modes per byte, and they reuse the AINModes
      // enum.
      for (int ii = 0; ii < Limits.Max_AnalogOuts; ii += 2)
      {
        config.AOUT[ii] = (NanoConfig.AINModes)(buf[offset] & 0x0F);
        config.AOUT[ii + 1] = (NanoConfig.AINModes)(buf[offset++] >> 4);
      }
      for (int ii = 0; ii < Limits.Max_AnalogOuts; ++ii)
      {
        config.AOUTLowerScaleFactor[ii] = (short)(buf[offset] | (buf[offset + 1] << 8));
        config.AOUTUpperScaleFactor[ii] = (short)(buf[offset + 2] | (buf[offset + 3] << 8));
        offset += 4;
      }

      // The reserved area is skipped unread. The caller's offset must land past it for any data
      // that follows to be read at the right place.
      offset += NanoConfig.ReservedSize;
    }

    private static uint GetSwappedUInt32(byte[] buf, ref int offset)
    {
      // Bytes 0A 0B 0C 0D give 0x0B0A0D0C: the two 16-bit halves are swapped, and each half is
      // little-endian.
      uint value = (uint)((buf[offset] << 16) | (buf[offset + 1] << 24) | buf[offset + 2] | (buf[offset + 3] << 8));
      offset += 4;
      return value;
    }

    /// <summary>
    /// For example, 9 bits give 16 / 8 = 2 bytes, 8 bits give 1 byte, and 0 bits give 0 bytes.
    /// </summary>
    internal static int GetBitBufferSize(int numBits)
    {
      // Will round up to the next byte
      return ((numBits + 7) / 8);
    }

    /// <summary>
    /// Pairs a byte offset with a flag saying whether the block has two destinations. ToString
    /// prints the offset as four hex digits, for example 0x002a.
    /// </summary>
    internal struct BlockOffsetStructure
    {
      public int Offset;
      public bool TwoDestBlock;
      public BlockOffsetStructure(int offset, bool twoDestBlock)
      {
        Offset = offset;
        TwoDestBlock = twoDestBlock;
      }
      public override string ToString()
      {
        return string.Format("Offset=0x{0:x4} 2xDest={1}", Offset, TwoDestBlock);
      }
    }
  }
}
