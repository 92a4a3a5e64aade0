/*
 * Numeric codes for data item types and subtypes, plus a three-level state enum with paired
 * aliases. The type values are explicit and have gaps, so each name is tied to a specific number.
 * The expression classes rely on some of these values. DINULL (0) marks an unconfigured operand in
 * every IsEmpty check. MathExpression folds DITCPRESET and DITCACCUMULATOR into DITMRCNTR, and
 * DIHSCPRESET and DIHSCACCUMULATOR into DIHSC.
 */
using System;

namespace NanoProject
{
  public enum DITypes
  {
    DINULL = 0,
    DIINPUT = 1,
    DIFLAG = 2,
    DITIMER = 3,
    DIOUTPUT = 4,
    DICOUNTER = 5,
    DIBCDREGISTER = 6,
    DINUMBER = 7,
    DIASCII = 8,
    DIRMU = 9,
    DICOMM = 10,
    DIAXIS = 12,
    DIFKEY = 18,
    DIFLOAT = 19,
    DISYSTEM = 20,
    DIARRAY = 21,
    DISTRING = 22,
    DIPARAM = 23,
    DILOCAL = 24,
    DIBYTE = 25,
    DISYSTEMRT = 26,    //this is the value in a DR register
    DITIMERPRESET = 29,
    DIFIXEDINTEGER = 34,
    DIASCIICONSTANT = 35,
    DICURRENTDATE = 36,
    DICURRENTTIME = 37,
    DIKEYBUF = 38,
    DIFLOATCONSTANT = 41,
    DISTRINGCONSTANT = 42,
    DIARRAYREF = 43,
    DIARRAYPARAM = 44,   // Array Param.
    DIFIXEDINDE = 45,    // Fixed integer input index
    DIARRAYPARAMREF = 46,
    DICOMMPARAM = 47,    // Communication parameter. Index into ParData.
    DITIMERDONE = 50,
    DITIMERENABLE = 51,
    DISTRINGDATA = 57,
    FRCEN = 60,          // Placeholder for Force Enable Flags
    DIINPUTFRCEN = 61,
    DIFLAGFRCEN = 62,
    DIOUTPUTFRCEN = 64,
    DITIMERSTRUCT = 65,
    DIFIXEDDWORD = 80,
    DIFIXEDASCII = 81,
    DIFCSTATUS = 83,
    DIFCWAIT = 84,
    DIFIXEDDOUBLE = 85,
    DIFIXEDSTRING = 86,
    DIAIN = 96,
    DIAOUT = 97,
    DIHSC = 98,
    DICURRENTDOW = 99,
    DICURRENTDOM = 100,
    DICURRENTDOY = 101,
    DIREGISTER = 102,
    DITMRCNTR = 103,
    DICONSTANT = 104,
    DIMESSAGE = 105,
    DIMSGIN = 106,
    DISYSFLAG = 107,
    DISYSREGISTER = 108,
    DITCENABLE = 112,
    DITCDONE = 113,
    DITCPRESET = 114,
    DITCACCUMULATOR = 115,
    DIHSCENABLE = 116,
    DIHSCDONE = 117,
    DIHSCPRESET = 118,
    DIHSCACCUMULATOR = 119,
    /// <summary>
    /// One above the highest type value listed, 119.
    /// </summary>
    DI_LAST_ITEM = 120
  }

  public enum DISubTypes
  {
    Unconfigured = 0,
    None = 1,
    Integer = 2,
    Date = 3,
    Time = 4,
    DayOfWeek = 5,
    HrsMinSec = 6,
    MSec = 7,
    Counter = 8,
    /// <summary>
    /// Kept far outside the range of the other subtypes.
    /// </summary>
    Deleted = 9999
  }

  public enum EasyTracStates
  {
    Unknown = 0,
    Never = 1,
    Sometimes = 2,
    Always = 3,
    /// <summary>
    /// These aliases share values with Never, Sometimes and Always, so converting the value 1, 2 or
    /// 3 back to a name may return either name of the pair.
    /// </summary>
    Disabled = Never,
    Waiting = Sometimes,
    Enabled = Always
  }

 

}
