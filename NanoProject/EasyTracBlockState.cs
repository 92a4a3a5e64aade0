/*
 * Holds one block's runtime state. A single byte packs four 2-bit fields: block state in bits 0–1,
 * flowchart in bits 2–3, No in bits 4–5, and Yes/Out in bits 6–7. Alongside it sit a bit payload
 * with an unknown flag, an LDE flag and timer bookkeeping. The constructor runs Clear to reset
 * these.
 */
using System;
using System.Diagnostics;

namespace NanoProject
{
    public class EasyTracBlockState
    {
        private byte _State;
        private bool _LDEState;
        private bool _BitState;
        private bool _BitUnknown;
        private int _LastTimerValue;
        private DateTime _LastTimerChecked;

        #region Bit Packing
        public EasyTracStates OutState
        {
            // Reads the same bits 6–7 as YesState, so OutState and YesState always return the same
            // value.
            get { return (EasyTracStates)((_State >> 6) & 0x3); }
        }
        public EasyTracStates YesState
        {
            get { return (EasyTracStates)((_State >> 6) & 0x3); }
        }
        public EasyTracStates NoState
        {
            // Example: with _State 0x9E, shifting right by 4 gives 0x9, and masking with 3 gives
            // 1.
            get { return (EasyTracStates)((_State >> 4) & 0x3); }
        }
        public EasyTracStates BlockState
        {
            get { return (EasyTracStates)(_State & 0x3); }
        }
        public EasyTracStates FlowchartState
        {
            get { return (EasyTracStates)((_State >> 2) & 0x3); }
        }
        public byte FCEState
        {
            // Setting this replaces all four packed fields at once.
            [DebuggerStepThrough]
            get { return _State; }
            [DebuggerStepThrough]
            set { _State = value; }
        }
        #endregion Bit Packing.

        /// <summary>
        /// Use to pass information to LDE for demand data items not otherwise ready (timers, etc)
        /// </summary>
        public bool LDEState
        {
            [DebuggerStepThrough]
            get { return _LDEState; }
            [DebuggerStepThrough]
            set { _LDEState = value; }
        }
        /// <summary>
        /// This is the state payload for the block.
        /// </summary>
        public bool BitState
        {
            [DebuggerStepThrough]
            get { return _BitState; }
            [DebuggerStepThrough]
            set
            {
                _BitState = value;
                // Assigning a value marks the payload as known; Clear or the BitUnknown setter can
                // mark it unknown again.
                _BitUnknown = false;
            }
        }
        public bool BitUnknown
        {
            [DebuggerStepThrough]
            get { return _BitUnknown; }
            [DebuggerStepThrough]
            set { _BitUnknown = value; }
        }
        public int LastTimerValue
        {
            [DebuggerStepThrough]
            get { return _LastTimerValue; }
            [DebuggerStepThrough]
            set { _LastTimerValue = value; }
        }
        public DateTime LastTimerChecked
        {
            [DebuggerStepThrough]
            get { return _LastTimerChecked; }
            [DebuggerStepThrough]
            set { _LastTimerChecked = value; }
        }

        public EasyTracBlockState()
        {
            Clear();
        }

        public void Clear()
        {
            _State = 0;
            LDEState = false;
            // Clear leaves _BitState itself untouched and only flags it unknown, so ToString
            // prints "Unknown" until BitState is assigned.
            _BitUnknown = true;
            _LastTimerChecked = DateTime.Now;
            _LastTimerValue = 0;
        }

        public void SetFlowchartState(EasyTracStates fcState)
        {
            // Mask 0xf3 clears only bits 2–3. Example: with 0xFF and state 1, this gives 0xF3 |
            // 0x04 = 0xF7. Values 0–3 leave the other fields intact.
            _State = (byte) (_State & 0xf3);
            _State |= (byte)(((int)fcState << 2));
        }

        public void SetBlockState(EasyTracStates fcState)
        {
            // Mask 0xfc clears only bits 0–1 before the new state is ORed in.
            _State = (byte) (_State & 0xfc);
            _State |= (byte) ((int) fcState);
        }

        public override string ToString()
        {
            // Each field is shortened to the first letter of its enum name, or to T/F for the
            // booleans.
            return string.Format("0x{0:x2}:Yes={1},No={2},FC={3},Blk={4},LDE={5},Bit={6}",
                (int) _State,
                YesState.ToString().Substring(0,1),
                NoState.ToString().Substring(0,1),
                FlowchartState.ToString().Substring(0,1),
                BlockState.ToString().Substring(0,1),
                LDEState.ToString().Substring(0, 1),
                _BitUnknown?"Unknown":BitState.ToString().Substring(0,1)
            );
        }
    }
}
