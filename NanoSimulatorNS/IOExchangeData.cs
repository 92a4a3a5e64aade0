using System;
using System.Collections;
using NanoProject;

namespace NanoSimulatorNS
{
    /// <summary>
    /// Stores the current values of the I/O signals that are exchanged with the
    /// field I/O points.
    /// Also includes values for the OLED display.
    /// </summary>
    public class IOExchangeData
    {
        // Array of field input points (does not include the 32 function keys)
        private BitArray _InputArray;
        // Array of field output points
        private BitArray _OutputArray;
        // Array of supported analog input channels
        private int[] _AnalogInArray;
        // Array of supported analog output channels
        private int[] _AnalogOutArray;
        // Array of supported HSCs
        private int[] _HSC_Array;
        // Function keys
        private BitArray _FKeyArray;
        // Modeled OLED Display
        private OperatorPanel _OperatorDisplay;
        
        // Arrays for declaring a transient force on certain points
        private BitArray _TransientForces_Inputs;
        private BitArray _TransientForces_Outputs;
        private BitArray _TransientForces_Flags;
        private BitArray _TransientForces_AINs;
        private BitArray _TransientForces_AOUTs;

        /// <summary>
        /// These accessors return the live arrays, so writes by callers change the exchanged state
        /// directly.
        /// </summary>
        internal BitArray Inputs
        {
            get { return _InputArray; }
        }
        internal BitArray Outputs
        {
            get { return _OutputArray; }
        }
        internal int[] AnalogInputs
        {
            get { return _AnalogInArray; }
        }
        internal int[] AnalogOutputs
        {
            get { return _AnalogOutArray; }
        }
        internal int[] HSCs
        {
            get { return _HSC_Array; }
        }
        internal BitArray FKeys
        {
            get { return _FKeyArray; }
        }

        /// <summary>
        /// The modeled operator display.
        /// </summary>
        public OperatorPanel OperatorDisplay
        {
            get { return _OperatorDisplay; }
        }

        internal BitArray InputForces
        {
            get { return _TransientForces_Inputs; }
        }
        internal BitArray OutputForces
        {
            get { return _TransientForces_Outputs; }
        }
        internal BitArray FlagForces
        {
            get { return _TransientForces_Flags; }
        }
        internal BitArray AnalogInputForces
        {
            get { return _TransientForces_AINs; }
        }
        internal BitArray AnalogOutputForces
        {
            get { return _TransientForces_AOUTs; }
        }

        /// <summary>
        /// The constructor for the IOExchangeData object.
        /// </summary>
        /// <param name="flagCount">
        /// The number of logic flags used by this project.
        /// </param>
        /// <param name="inputCount">
        /// The size of the field input exchange array.
        /// </param>
        /// <param name="outputCount">
        /// The size of the field output exchange array.
        /// </param>
        /// <param name="analogInCount">
        /// The size of the analog input exchange array.
        /// </param>
        /// <param name="analogOutCount">
        /// The size of the analog output exchange array.
        /// </param>
        /// <param name="hscCount">
        /// The size of the high speed counter exchange array.
        /// </param>
        /// <param name="fkeyCount">
        /// The size of the function key array.
        /// </param>
        /// <param name="displayMessageCount">
        /// The number of operator display messages.
        /// </param>
        /// <param name="displayInCharCount">
        /// Displayed characters for each message.
        /// </param>
        /// <param name="displayLineCount">
        /// Displayed lines for each message.
        /// </param>
        /// <param name="charPerLineCount">
        /// Displayed characters for each line of each message.
        /// </param>
        public IOExchangeData(int flagCount, int inputCount, int outputCount, int analogInCount, int analogOutCount, int hscCount,
                              int fkeyCount, int displayMessageCount, int displayInCharCount, int displayLineCount, int charPerLineCount)
        {
            // Each force array matches the size of the array it covers, so a point and its force
            // share one index.
            _InputArray = new BitArray(inputCount);
            _OutputArray = new BitArray(outputCount);
            _AnalogInArray = new int[analogInCount];
            _AnalogOutArray = new int[analogOutCount];
            _HSC_Array = new int[hscCount];
            _FKeyArray = new BitArray(fkeyCount);
            // The panel takes its lines and characters per line from the last two arguments;
            // displayInCharCount is not passed on.
            _OperatorDisplay= new OperatorPanel(displayMessageCount, displayLineCount, charPerLineCount);

            _TransientForces_Inputs = new BitArray(inputCount);
            _TransientForces_Outputs = new BitArray(outputCount);
            // Flags have no value array here, only forces, sized by flagCount.
            _TransientForces_Flags = new BitArray(flagCount);
            _TransientForces_AINs = new BitArray(analogInCount);
            _TransientForces_AOUTs = new BitArray(analogOutCount);
            // Subscribing after the panel is built means the constructor's initial availability
            // event never reaches F16.
            _OperatorDisplay.DataEntryAvailableChangedEvent += new EventHandler<DataEntryAvailableChangedEventArgs>(DataEntryAvailable_ChangedEvent);
        }

        /// <summary>
        /// Clears only forces; the forced values in the input, output and analog arrays are kept.
        /// </summary>
        public void ClearAllForces()
        {
            _TransientForces_Inputs.ClearAll();
            _TransientForces_Outputs.ClearAll();
            _TransientForces_Flags.ClearAll();
            _TransientForces_AINs.ClearAll();
            _TransientForces_AOUTs.ClearAll();
        }

        private void DataEntryAvailable_ChangedEvent(Object obj, DataEntryAvailableChangedEventArgs e)
        {
            // Index 15 is F16, so fkeyCount must be at least 16 or this throws
            // ArgumentOutOfRangeException.
            _FKeyArray[15] = e.DataEntryAvailable;  // F16 is the data entry button
        }
    }
}
