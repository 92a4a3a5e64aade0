using System;
using NanoProject;

namespace NanoSimulatorNS
{
    public class OperatorPanel
    {
        private char[,] _Display;
        private float[] _LineScaleFactor;

        private int _NumberOfMessages;
        private int _LinesPerDisplay;
        private int _CharsPerLine;
        private byte _LineChangedFlags;

        private DISubTypes _DataEntryType;
        private int _DataEntryMsgIndex;
        private int _DataEntryLine;
        private int _DataEntryColumn;
        private bool _DataEntryValueAvailable;
        private int[] _DataEntryValues;
        private bool _DataEntryActive;
        private bool _CancelPriorRequest;
        private bool _RequestPending;

        /// <summary>
        /// The display lines and characters.
        /// </summary>
        public char[,] Display
        {
            get { return _Display; }
            set { _Display = value; }
        }

        /// <summary>
        /// The scaling of the displayed characters.
        /// Only line 0 and 1 or lines 2 and 3 can be scaled together.
        /// The others must be scale factor 1.
        /// </summary>
        public float[] LineScaleFactor
        {
            get { return _LineScaleFactor; }
            set { _LineScaleFactor = value; }
        }

        /// <summary>
        /// A bitfield of line changes that need to be displayed.
        /// </summary>
        public byte LineChangedFlags
        {
            get { return _LineChangedFlags; }
            set { _LineChangedFlags = value; }
        }

        public event EventHandler<DataEntryAvailableChangedEventArgs> DataEntryAvailableChangedEvent;

        /// <summary>
        /// Construct an OperatorPanel object of the passed dimensions.
        /// </summary>
        /// <param name="numberOfMessages">
        /// The number of Operator Readout messages used by the project.
        /// </param>
        /// <param name="linesPerDisplay">
        /// The number of lines on the display.
        /// </param>
        /// <param name="charPerLine">
        /// The number of characters on each line of the display.
        /// </param>
        public OperatorPanel(int numberOfMessages, int linesPerDisplay, int charPerLine)
        {
            _NumberOfMessages = numberOfMessages;
            _LinesPerDisplay = linesPerDisplay;
            _CharsPerLine = charPerLine;
            _Display = new char[_LinesPerDisplay, _CharsPerLine];
            _DataEntryValues = new int[_NumberOfMessages];
            _LineScaleFactor = new float[_LinesPerDisplay];

            // Each pass must stay below the sizes given to the arrays above; a zero count leaves
            // the loop bodies unrun.
            for (uint i = 0; i < _LinesPerDisplay; i++)
            {
                for (uint j = 0; j < _CharsPerLine; j++)
                {
                    _Display[i, j] = '\x00';
                }
            }

            for (int i = 0; i < _LinesPerDisplay; i++)
            {
                _LineScaleFactor[i] = 1.0f;
            }

            _DataEntryActive = false;
            _DataEntryValueAvailable = false;
            // At construction no handler can be attached yet, so this call raises nothing;
            // IOExchangeData sets F16 only on later changes.
            DataEntryValueChanged(new DataEntryAvailableChangedEventArgs(_DataEntryValueAvailable));
        }

        /// <summary>
        /// Writes spaces, not '\x00'. Clearing the line that holds an active data entry flags the
        /// pending request as canceled.
        /// </summary>
        public void ClearLine(int lineIndex)
        {
            lock (this)
            {
                for (int k = 0; k < _CharsPerLine; k++)
                    _Display[lineIndex,k] = ' ';
                if (_DataEntryActive && lineIndex == _DataEntryLine)
                {
                    _CancelPriorRequest = true;
                }
            }
        }

        public void AddFieldText(string text, int cell)
        {
            // The line comes from plain division, e.g. cell 45 with 20 chars per line gives line
            // 2, and that line's current scale is reused.
            int line = cell / _CharsPerLine;
            float scaleFactor = _LineScaleFactor[line];
            AddFieldText(text, cell, scaleFactor);
        }

        /// <summary>
        /// Add text directly to the passed cell value (which must be in range).
        /// </summary>
        /// <param name="text">The text to be displayed.</param>
        /// <param name="cell">The cell where display should begin.</param>
        public void AddFieldText(string text, int cell, float scaleFactor)
        {
            int line = cell / _CharsPerLine;

            // Limit the starting cell to line 2, since lines 0 and 1 have hidden cells that are not available.
            if ((line == 1) && (scaleFactor > 1.0f))
                cell+= _CharsPerLine;

            lock (this)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    line = (cell + i) / _CharsPerLine;
                    int col = (cell + i) % _CharsPerLine;

                    // A new scale on lines 0/1 or 2/3 clears both lines of the pair and rescales
                    // them together before the character is written, so earlier text of that pair
                    // is lost.
                    if (_LineScaleFactor[line] != scaleFactor)
                    {
                        if ((line == 0) || (line == 1))
                        {
                            ClearLine(0);
                            ClearLine(1);
                            _LineScaleFactor[0] = scaleFactor;
                            _LineScaleFactor[1] = scaleFactor;
                        }
                        else if ((line == 2) || (line == 3))
                        {
                            ClearLine(2);
                            ClearLine(3);
                            _LineScaleFactor[2] = scaleFactor;
                            _LineScaleFactor[3] = scaleFactor;
                        }
                    }

                    // No bounds check: text running past the last line throws
                    // IndexOutOfRangeException.
                    _Display[line, col] = text[i];

                    // Writing over the entry's first cell cancels the request; writes elsewhere on
                    // the entry field do not.
                    if (_DataEntryActive && line == _DataEntryLine && col == _DataEntryColumn)
                    {
                        _CancelPriorRequest = true;
                    }
                }
            }
        }

        /// <summary>
        /// Check each character and scale factor to see if the value has changed.
        /// </summary>
        /// <param name="displayCopy">A copy of the display to check for changes.</param>
        /// <returns>A line change bitfield.</returns>
        public byte UpdateUIDisplayData(OperatorPanel displayCopy)
        {
            byte newFlags = 0;

            lock (this)
            {
                for (int i = 0; i < _LinesPerDisplay; i++)
                {
                    for (int j = 0; j < _CharsPerLine; j++)
                    {
                        if (_Display[i, j] != displayCopy.Display[i,j])
                        {
                            newFlags |= (byte)(1 << i);
                            displayCopy.Display[i, j] = _Display[i, j];
                            // The scale factor is copied only for lines with a changed character;
                            // a scale change alone is neither copied nor flagged.
                            displayCopy.LineScaleFactor[i] = _LineScaleFactor[i];
                        }
                    }
                }
            }
            return newFlags;
        }

        public bool DataEntryActive
        {
            get { return _DataEntryActive;  }
        }

        public bool PriorDataEntryCanceled
        {
            get { return _CancelPriorRequest;  }
        }

        public DISubTypes DataEntryType
        {
            get { return _DataEntryType; }
        }

        public int DataEntryLine
        {
            get { return _DataEntryLine; }
        }

        public int DataEntryColumn
        {
            get { return _DataEntryColumn; }
        }

        public bool DataEntryValueAvailable
        {
            get { return _DataEntryValueAvailable; }
        }

        // Raise the EventHandler we hold in our event.
        private void DataEntryValueChanged(DataEntryAvailableChangedEventArgs e)
        {
            EventHandler<DataEntryAvailableChangedEventArgs> handler = DataEntryAvailableChangedEvent;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void RequestDataEntry(int messageIndex, DISubTypes type, int startCell, float scaleFactor)
        {
            _DataEntryMsgIndex = messageIndex;
            _DataEntryType = type;
            // The line and column assume 20 characters per line, not _CharsPerLine, so cell 45
            // gives line 2, column 5.
            _DataEntryLine = startCell / 20;
            _DataEntryColumn = startCell % 20;
            _DataEntryValueAvailable = false;

            // Availability is cleared and announced before the field is drawn, so F16 is released
            // before the new prompt appears.
            DataEntryValueChanged(new DataEntryAvailableChangedEventArgs(_DataEntryValueAvailable));

            // Only the 4-digit type gets 4 underscores; every other type gets 8.
            if (_DataEntryType == DISubTypes.DayOfWeek)
            {
                AddFieldText("____", startCell, scaleFactor);
            }
            else
            {
                AddFieldText("________", startCell, scaleFactor);
            }

            // Set the flag that requests a data entry value.
            // If another data entry is posted before the first completes, we need to cancel the first.
            if (_DataEntryActive)
            {
                // A second request while one is active marks the old one canceled and pending;
                // _DataEntryActive stays true until the cancel is acknowledged.
                _CancelPriorRequest = true;
                _RequestPending = true;
            }
            else
            {
                _DataEntryActive = true;
                _DataEntryValueAvailable = false;
                DataEntryValueChanged(new DataEntryAvailableChangedEventArgs(_DataEntryValueAvailable));
            }
        }

        /// <summary>
        /// Stores the value under the last requested message index and then ends the entry.
        /// </summary>
        public void AcknowledgeDataEntryRequest(int iVal)
        {
            _DataEntryValues[_DataEntryMsgIndex] = iVal;

            _DataEntryValueAvailable = true;
            DataEntryValueChanged(new DataEntryAvailableChangedEventArgs(_DataEntryValueAvailable));
            _DataEntryActive = false;
        }

        public void AcknowledgeDataEntryCancel()
        {
            // With a pending request the entry stays active, so the newer request carries on after
            // the cancel is acknowledged.
            if (!_RequestPending)            {
                _DataEntryActive = false;
            }
            _RequestPending = false;
            _CancelPriorRequest = false;
        }

        public int GetDataEntryValue(int messageIndex)
        {
            // The value stays 0 until acknowledged for that message index.
            return _DataEntryValues[messageIndex];
        }
    }
}
