/*
 * Keeps the per-item simulation state for one kind of data item: a current and a previous set of
 * bit flags, plus value and preset arrays for kinds that hold numbers. Edge conditions compare the
 * current flags with the snapshot taken by the last SaveState, so rising and falling tests only
 * see changes made since that call. The per-cycle methods ProcessHSCs, ProcessTmrCntrs and
 * ProcessOutputs advance counters, timers, pulses and PWM outputs from these arrays. Timer values
 * are stored in milliseconds, and GetValue and SetValue convert to and from packed hours, minutes
 * and seconds for the HrsMinSec subtype.
 */
using System;
using NanoProject;
using NanoProject.Blocks;
using NanoProject.Rules;

namespace NanoSimulatorNS {
 public class DataItemState {

  private DITypes _Type;
  private int _Count;

  /// <summary>
  /// Both arrays are indexed by item number; _PrevState changes only in SaveState and ResetAll.
  /// </summary>
  private BitFields[] _CurState;
  private BitFields[] _PrevState;
  /// <summary>
  /// Left null for input, flag and function-key kinds, so value methods require a value kind.
  /// </summary>
  private int[] _Values;
  private int[] _Presets;

  private DISubTypes[] _SubType;

  private bool[] _Retentive;


  // Accessors

  public int Count { get { return _Count; } }

  public DISubTypes[] SubType { get { return _SubType; } set { _SubType = value; } }

  public bool[] Retentive { get { return _Retentive; } }

  public DataItemState(DITypes type, int count) {
   _Type  = type;
   _Count = count;

   _CurState  = new BitFields[count];
   _PrevState = new BitFields[count];

   _SubType = new DISubTypes[count];
   _Retentive = new bool[count];

   // Only register, timer/counter, HSC, analog and output kinds get value and preset arrays;
   // IsValueDataItem depends on this choice.
   switch(_Type) {
   case DITypes.DIREGISTER:
   case DITypes.DITMRCNTR:
   case DITypes.DIHSC:
   case DITypes.DIAIN:
   case DITypes.DIAOUT:
   case DITypes.DIOUTPUT:
    _Values  = new int[count];
    _Presets = new int[count];
    break;
   case DITypes.DIINPUT:
    break;
   case DITypes.DIFLAG:
    break;
   case DITypes.DIFKEY:
    break;
   }

   for(int i = 0; i < count; i++) {
    _CurState[i]  = BitFields.None;
    _PrevState[i] = BitFields.None;

    if(IsValueDataItem) {
     _Values[i]  = 0;
     _Presets[i] = 0;
    }

    _SubType[i] = DISubTypes.None;
   }
  }

  public bool IsValueDataItem {
   get { return _Values != null; }
  }

  internal bool IsForced(BitFields bitState) {
   return (bitState & BitFields.Forced) == BitFields.Forced;
  }

  /// <summary>
  /// The bit array must hold at least _Count bits.
  /// </summary>
  internal void CopyBitsToArray(BitArray bitArray, BitFields field) {
   for(int i = 0; i < _Count; i++) {
    bitArray[i] = TestBit(i, field);
   }
  }

  internal void CopyBitsFromArray(BitArray bitArray, BitFields field) {
   for(int i = 0; i < _Count; i++) {
    SetBitValue(i, field, bitArray[i]);
   }
  }

  public void CopyValuesToArray(int[] valueArray) {
   for(int i = 0; i < _Count; i++) {
    valueArray[i] = _Values[i];
   }
  }

  public void CopyValuesFromArray(int[] valueArray) {
   for(int i = 0; i < _Count; i++) {
    _Values[i] = valueArray[i];
   }
  }

  internal bool TestBit(int index, BitFields field) {
   // This selector returns ForceVal when the item is forced, otherwise BitVal.
   if(field == BitFields.ForceOrBitVal) {
    return (_CurState[index] & BitFields.Forced) == BitFields.Forced ?
    (_CurState[index] & BitFields.ForceVal) == BitFields.ForceVal :
    (_CurState[index] & BitFields.BitVal) == BitFields.BitVal;
   }
   // For a multi-bit field, this is true only when every bit in it is set.
   return (_CurState[index] & field) == field;
  }

  public bool TestBit(int index, DecisionItem.TestCondition condition) {
   // Timer/counter and HSC items answer from their Transition and Filter bits; the Enable
   // conditions exist only for these kinds.
   if(_Type == DITypes.DITMRCNTR || _Type == DITypes.DIHSC ) {
    switch(condition) {
    case DecisionItem.TestCondition.ON:
     return (_CurState[index]&BitFields.Transition) != 0;
    case DecisionItem.TestCondition.OFF:
     return (_CurState[index]&BitFields.Transition) == 0;
    case DecisionItem.TestCondition.RISING:
     return ((_CurState[index]&BitFields.Transition) != 0) && ((_PrevState[index]&BitFields.Transition)==0);
    case DecisionItem.TestCondition.FALLING:
     return ((_CurState[index]&BitFields.Transition) == 0) && ((_PrevState[index]&BitFields.Transition)!=0);
    case DecisionItem.TestCondition.EnableON:
     return (_CurState[index]&BitFields.Filter) != 0;
    case DecisionItem.TestCondition.EnableOFF:
     return (_CurState[index]&BitFields.Filter) == 0;
    case DecisionItem.TestCondition.EnableRISING:
     return ((_CurState[index]&BitFields.Filter) != 0) && ((_PrevState[index]&BitFields.Filter)==0);
    case DecisionItem.TestCondition.EnableFALLING:
     return ((_CurState[index]&BitFields.Filter) == 0) && ((_PrevState[index]&BitFields.Filter)!=0);
    }
   } else {
    switch(condition) {
    case DecisionItem.TestCondition.ON:
     // BitVal lies within ForceOrBitVal, so the combined field equals ForceOrBitVal and takes the
     // forced-value selector path: a forced item reports its forced value.
     return TestBit(index, BitFields.BitVal|BitFields.ForceOrBitVal);
    case DecisionItem.TestCondition.OFF:
     return !TestBit(index, BitFields.BitVal|BitFields.ForceOrBitVal);
    case DecisionItem.TestCondition.RISING:
     // Edge tests read the raw BitVal and ignore forcing.
     return ((_CurState[index]&BitFields.BitVal) != 0) && ((_PrevState[index]&BitFields.BitVal)==0);
    case DecisionItem.TestCondition.FALLING:
     return ((_CurState[index]&BitFields.BitVal) == 0) && ((_PrevState[index]&BitFields.BitVal)!=0);
    }
   }
   // Any condition not handled for this kind reports false.
   return false;
  }

  internal void SetBit(int index, BitFields field) {
   _CurState[index] |= field;
  }

  internal bool GetBit(int index, BitFields field) {
   return (_CurState[index] & field) == field;
  }

  internal bool GetPreviousBit(int index, BitFields field) {
   return (_PrevState[index] & field) == field;
  }

  internal void ClearBit(int index, BitFields field) {
   _CurState[index] &= ~field;
  }

  internal void ToggleBit(int index, BitFields field) {
   _CurState[index] ^= field;
  }

  internal void SetBitValue(int index, BitFields field, bool value) {
   if(value) {
    SetBit(index, field);
   } else {
    ClearBit(index, field);
    if(field == BitFields.Forced) {
     // When a forced bit is being cleared, we need to update Bit to 
     // represent the value of force at the time the item became unforced.
     SetBitValue(index, BitFields.BitVal, GetBit(index, BitFields.ForceVal));
     ClearBit(index, BitFields.ForceVal);
    }
   }
  }

  /// <summary>
  /// Only flag states are copied; values and presets have no previous copy.
  /// </summary>
  public virtual void SaveState() {
   Array.Copy(_CurState, _PrevState, _CurState.Length);
  }

  /// <summary>
  /// NumVal returns the raw number, while Accumulator and Preset are converted to packed form for
  /// HrsMinSec items.
  /// </summary>
  internal int GetValue(int index, ValueFields field) {
   switch(field) {
   case ValueFields.NumVal:
    return _Values[index];
   case ValueFields.Accumulator:
    return _SubType[index] == DISubTypes.HrsMinSec ? 
     ConvertMSec2HMS(_Values[index]) : _Values[index];
   case ValueFields.Preset:
    return _SubType[index] == DISubTypes.HrsMinSec ?
     ConvertMSec2HMS(_Presets[index]) : _Presets[index];
   default:
    throw new Exception("ValueItem.GetValue: invalid value type.");
   }
  }

  internal void SetValue(int index, ValueFields field, int value) {
   switch(field) {
   case ValueFields.NumVal:
    _Values[index] = value;
    return;
   case ValueFields.Accumulator:
    _Values[index] = _SubType[index] == DISubTypes.HrsMinSec ? 
     ConvertHMS2MSec(value) : value;
    break;
   case ValueFields.Preset:
    _Presets[index] = _SubType[index] == DISubTypes.HrsMinSec ?
     ConvertHMS2MSec(value) : value;
    break;
   }
  }

  public void IncrementValue(int index) {
   // Counting stops at the limit rather than wrapping.
   if(_Values[index] < MathRules.MAX_COUNTER) {
    _Values[index]++;
   }
  }

  public void DecrementValue(int index) {
   if(_Values[index] > MathRules.MIN_COUNTER) {
    _Values[index]--;
   }
  }

  /// <summary>
  /// Entry i of hscs, input i and output i all belong to counter i, so hscs and both state objects
  /// need at least _Count entries. Input edges are found from the inputs' previous flags.
  /// </summary>
  public void ProcessHSCs(NanoConfig.HighSpeedCounter[] hscs,
                          DataItemState inputs, 
                          DataItemState outputs) {
   for(int i = 0; i < _Count; i++) {
    if(hscs[i].Mode != NanoConfig.HSCModes.Disabled && GetBit(i, BitFields.Enabled)) {
     // The rising and falling checks cannot both hold, so this is at most 1.
     int addToValue = 0;

     bool prevInputState = inputs.GetPreviousBit(i, BitFields.BitVal);
     bool inputState = inputs.GetBit(i, BitFields.BitVal);

     if(hscs[i].Mode == NanoConfig.HSCModes.Rising_Edge || hscs[i].Mode == NanoConfig.HSCModes.Both_Edges) {
      if(!prevInputState && inputState) {
       addToValue++;
      }
     }

     if(hscs[i].Mode == NanoConfig.HSCModes.Falling_Edge || hscs[i].Mode == NanoConfig.HSCModes.Both_Edges) {
      if(prevInputState && !inputState) {
       addToValue++;
      }
     }
          
     // Matching uses the value after the increment: with preset 5, value 4 and a rising edge, 4+1
     // >= 5 matches. ResetContinue then stores 0, not 5.
     if(_Values[i] + addToValue >= _Presets[i]) {
      // matched!
      switch(hscs[i].Match) {
      case NanoConfig.HSCMatches.ResetContinue:
       _Values[i] = 0; // reset
       break;
      case NanoConfig.HSCMatches.StopDisable:
       _Values[i] = _Presets[i]; // stop counter at preset
       SetBit(i, BitFields.Done);
       ClearBit(i, BitFields.Enabled);
       break;
      }
           
      switch(hscs[i].Output) {
      case NanoConfig.HSCOutputs.Set:
       outputs.SetBit(i, BitFields.BitVal);
       break;
      case NanoConfig.HSCOutputs.Clear:
       outputs.ClearBit(i, BitFields.BitVal);
       break;
      case NanoConfig.HSCOutputs.Toggle:
       // With preset 0 the match succeeds on every call, even with no edge, so toggling is
       // skipped.
       if(hscs[i].Match == NanoConfig.HSCMatches.ResetContinue && _Presets[i] == 0) {
        break;
       } else {
        outputs.ToggleBit(i, BitFields.BitVal);
       }
       break;
      }
     } else {
      if(addToValue > 0) {
       _Values[i] += addToValue;
      }
     }
    }
   }
  }

  /// <summary>
  /// Counters only get Done set here and their values are not changed. Timers add deltaTime while
  /// Enabled and stop at the preset: with preset 1000, value 950 and delta 100, the value becomes
  /// 1050, is clamped to 1000, and the timer is disabled and marked Done.
  /// </summary>
  public void ProcessTmrCntrs(int deltaTime) {
   for(int i = 0; i < _Count; i++) {
    // Any subtype other than Counter, None included, runs as a timer.
    if(_SubType[i] == DISubTypes.Counter) {
     if(_Values[i] >= _Presets[i]) {
      // done
      SetBit(i, BitFields.Done);
     }
    } else {
     // Timer
     if(TestBit(i, BitFields.Enabled)) {
      _Values[i] += deltaTime;
      if(_Values[i] >= _Presets[i]) {
       _Values[i] = _Presets[i]; // Stop timer at preset
       ClearBit(i, BitFields.Enabled);
       SetBit(i, BitFields.Done);
      }
     }
    }
   }
  }

  /// <summary>
  /// The value holds elapsed milliseconds within a pulse or PWM period, and PulseOn takes priority
  /// over PWMOn.
  /// </summary>
  public void ProcessOutputs(int deltaTime) {
   for(int i = 0; i < _Values.Length; i++) {
    if(TestBit(i, BitFields.PulseOn)) {
     _Values[i] += deltaTime;
     if(_Values[i] >= _Presets[i]) {
      ClearBit(i, BitFields.BitVal);
      ClearBit(i, BitFields.PulseOn);
     }
    } else {
     if(TestBit(i, BitFields.PWMOn)) {
      _Values[i] += deltaTime;
      // With preset 100, value 90 and delta 30, the value becomes 120 and then 20 after the
      // subtraction.
      if(_Values[i] >= _Presets[i]) {
       _Values[i] -= _Presets[i]; // Note: NOT same as = 0, in case main cycle time > PWM period
       ToggleBit(i, BitFields.BitVal);
      }
     }
    }
   }
  }

  /// <summary>
  /// Clears forces, values and presets too; SubType and Retentive are kept.
  /// </summary>
  public void ResetAll() {
   for(int i = 0; i < Count; i++) {
    _CurState[i]  = BitFields.None;
    _PrevState[i] = BitFields.None;

    if(_Values != null) { 
     _Values[i]  = 0;
     _Presets[i] = 0;
    }
   }
  }

  /// <summary>
  /// ForceVal is left set, and BitVal is not updated from it as SetBitValue does.
  /// </summary>
  public void ClearAllForces() {
   for(int i = 0; i < Count; i++) {
    _CurState[i] &= ~BitFields.Forced; // clear Forced
   }
  }

  /// <summary>
  /// Presets and force bits survive; every other flag and the value are zeroed.
  /// </summary>
  public void ZeroAllNonRetentiveItems() {
   for(int i = 0; i < Count; i++) {
    if(!_Retentive[i]) {
     _CurState[i] &= (BitFields.Forced|BitFields.ForceVal); // leave only forced and forceval
     if(IsValueDataItem) {
      _Values[i] = 0;
     }
    }
   }
  }

  /// <summary>
  /// Seconds are in the low byte, minutes in bits 8 to 15 and hours in bits 16 to 23. For example,
  /// 0x010203 is 1 h 2 m 3 s, which gives 3723 s and then 3,723,000 ms.
  /// </summary>
  private int ConvertHMS2MSec(int hmsVal) {
   int msVal = (hmsVal&0xff) + (((hmsVal>>8)&0xff)*60) + (((hmsVal>>16)&0xff)*60*60);
   msVal *= 1000; // seconds to mSecs
   return msVal;
  }

  /// <summary>
  /// Sub-second remainders are dropped: 3,723,500 ms gives 3723 s, which packs to 0x010203.
  /// </summary>
  private int ConvertMSec2HMS(int msVal) {
   msVal /= 1000; // mSecs to Secs
   int hmsVal = msVal % 60; // seconds
   hmsVal += ((msVal / 60) % 60) << 8; // minutes
   hmsVal += (msVal / (60*60)) << 16; // hours
   return hmsVal;
  }
 } // DataItemState
}
