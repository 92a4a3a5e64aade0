/*
 * Loads product limits from an encrypted Product.cfg in the application folder. The constructor
 * cuts the file into eight fixed-width fields and decrypts each through Encryption.Decrypt,
 * filling the client type and the row, column, block and flowchart limits that the properties
 * expose. On failure it shows an error box, sets FatalError and returns with the remaining fields
 * still zero. SavePreferences writes the same eight fields, in the layout the constructor reads,
 * to New_Product.cfg.
 */
using System;
using System.Windows.Forms;
using System.IO;

using Utilities.Resources;

namespace Utilities
{
    public class Product
    {
        #region Constants
        /// <summary>
        /// A fixed lower bound returned by MinNumberCols; unlike the maximum, it is not read from
        /// the configuration file.
        /// </summary>
        private const int MIN_NUMBER_COLS = 5;
        #endregion

        private bool _FatalError;
        private Clients _Client;
        private int _MaxNumberRows;
        private int _MaxNumberCols;
        private int _MaxBlocksPerProject;
        private int _MaxBlocksPerChart;
        private int _MaxNumberFlowcharts;
        private int _BlockSeed;
        private int _BlockIncrement;



        /// <summary>
        /// Fields are zeroed first so each early return leaves a known state; _Client is not
        /// assigned here, so it stays Clients.None until the client entry decodes.
        /// </summary>
        public Product(string path)
        {
            _FatalError = false;
            _MaxNumberRows = 0;
            _MaxNumberCols = 0;
            _MaxBlocksPerProject = 0;
            _MaxBlocksPerChart = 0;
            _MaxNumberFlowcharts = 0;
            _BlockSeed = 0;
            _BlockIncrement = 0;

            //Open product configuration file and grab all of the relavent data
            StreamReader file = null;

            try
            {
                // Any exception while opening, such as a missing file, lands in the catch below.
                file = new StreamReader(path + Path.DirectorySeparatorChar + "Product.cfg");
            }
            catch
            {
                MessageBox.Show(UIResources.Error_NoProductConfig, UIResources.MsgBox_Preferences, MessageBoxButtons.OK, MessageBoxIcon.Error);
                _FatalError = true;
                return;
            }

            string s = file.ReadToEnd();
            file.Close();

            string[] strarr = new string[8];

            //  Split the product configuration file into its 8 encrypted values
            for (int j = 0; j < 8; j++)
            {
                // Each field is 24 digits, because a value of up to seven characters encrypts to
                // one 8-byte Triple DES block and Encrypt writes each byte as three digits. A
                // 3-character separator follows each field, so field j starts at j * 27 (field 2
                // at 54); a file shorter than 213 characters makes Substring throw.
                strarr[j] = s.Substring(j * 27, 24);
            }

            switch (Encryption.Decrypt(strarr[0]))
            {
                case "Nano":
                    _Client = Clients.Nano;
                    break;
                // An unknown client string counts as a corrupted file, and the numeric limits stay
                // zero.
                default:
                    MessageBox.Show(UIResources.Error_ProductConfigCorrupted, UIResources.MsgBox_ProductConfiguration, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    _FatalError = true;
                    return;
            }
            // Convert.ToInt32 throws if a decrypted field is not a whole number; no try block
            // covers these lines.
            _MaxNumberRows = Convert.ToInt32(Encryption.Decrypt(strarr[1]));
            _MaxNumberCols = Convert.ToInt32(Encryption.Decrypt(strarr[2]));
            _MaxBlocksPerProject = Convert.ToInt32(Encryption.Decrypt(strarr[3]));
            _MaxBlocksPerChart = Convert.ToInt32(Encryption.Decrypt(strarr[4]));
            _MaxNumberFlowcharts = Convert.ToInt32(Encryption.Decrypt(strarr[5]));
            _BlockSeed = Convert.ToInt32(Encryption.Decrypt(strarr[6]));
            _BlockIncrement = Convert.ToInt32(Encryption.Decrypt(strarr[7]));
        }

        /// <summary>
        /// Encrypts the current values and joins them with "999" separators, giving the
        /// 27-character steps the constructor slices.
        /// </summary>
        private void SavePreferences(string path)
        {
            string[] strarr = new string[8];

            //Everything is string because encryping string method so everything has to be string in order for us to call it

            switch (_Client)
            {
                case Clients.None:
                    strarr[0] = Encryption.Encrypt("None");
                    break;
                case Clients.Nano:
                    strarr[0] = Encryption.Encrypt("Nano");
                    break;
            }
            strarr[1] = Encryption.Encrypt(_MaxNumberRows.ToString());
            strarr[2] = Encryption.Encrypt(_MaxNumberCols.ToString());
            strarr[3] = Encryption.Encrypt(_MaxBlocksPerProject.ToString());
            strarr[4] = Encryption.Encrypt(_MaxBlocksPerChart.ToString());
            strarr[5] = Encryption.Encrypt(_MaxNumberFlowcharts.ToString());
            strarr[6] = Encryption.Encrypt(_BlockSeed.ToString());
            strarr[7] = Encryption.Encrypt(_BlockIncrement.ToString());

            StreamWriter file = null;

            try
            {
                file = new StreamWriter(path + Path.DirectorySeparatorChar + "New_Product.cfg");
            }
            catch
            {
                MessageBox.Show(UIResources.Error_NoProductConfig, UIResources.MsgBox_ProductConfiguration, MessageBoxButtons.OK, MessageBoxIcon.Error);
                _FatalError = true;
                return;
            }

            // Each value must stay at most seven characters so its field is 24 digits; a longer
            // value encrypts to 48 digits and would shift later fields off the offsets the
            // constructor reads.
            string s = strarr[0] + "999" + strarr[1] + "999" + strarr[2] + "999" + strarr[3] + "999" + strarr[4] + "999" + strarr[5] + "999" + strarr[6] + "999" + strarr[7];
            file.Write(s);
            file.Close();
        }

        public bool FatalError
        {
            get
            {
                return _FatalError;
            }
        }

        public Clients Client
        {
            get
            {
                return _Client;
            }
        }

        public int MaxNumberRows
        {
            get
            {
                return _MaxNumberRows;
            }
        }

        public int MaxNumberCols
        {
            get
            {
                return _MaxNumberCols;
            }
        }

        public int MinNumberCols
        {
            get
            {
                return MIN_NUMBER_COLS;
            }
        }

        /// <summary>
        /// The zero-based index of the last row: 20 rows give 19, and a failed load gives -1.
        /// </summary>
        public int MaxRowIndex
        {
            get
            {
                return (_MaxNumberRows - 1);
            }
        }

        public int MaxColIndex
        {
            get
            {
                return (_MaxNumberCols - 1);
            }
        }

        /// <summary>
        /// This limit and the next two can be changed after loading; SavePreferences writes
        /// whatever values they then hold.
        /// </summary>
        public int MaxBlocksPerProject
        {
            get
            {
                return _MaxBlocksPerProject;
            }
            set
            {
                _MaxBlocksPerProject = value;
            }
        }

        public int MaxBlocksPerChart
        {
            get
            {
                return _MaxBlocksPerChart;
            }
            set
            {
                _MaxBlocksPerChart = value;
            }
        }

        public int MaxNumberFlowcharts
        {
            get
            {
                return _MaxNumberFlowcharts;
            }
            set
            {
                _MaxNumberFlowcharts = value;
            }
        }

        public int BlockSeed
        {
            get
            {
                return _BlockSeed;
            }
        }

        public int BlockIncrement
        {
            get
            {
                return _BlockIncrement;
            }
        }

    }
}
