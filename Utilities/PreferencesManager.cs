/*
 * Holds the User and Project Preferences, keyed and ordered by PrefType, and gives them the sorted
 * installed font names that their Font method checks against.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Text;

namespace Utilities
{
    public class PreferencesManager : SortedList<PrefType, Preferences>
    {
        private List<string> _Fonts;

        /// <summary>
        /// Forwards to the base indexer, so a missing key throws KeyNotFoundException.
        /// </summary>
        public new Preferences this[PrefType Item]
        {
            get { return base[Item]; }
            set { base[Item] = value; }
        }

        #region Constructors

        public PreferencesManager()
        {
            Capacity = 2;

            Add(PrefType.User, new Preferences(this, PrefType.User.ToString()));
            Add(PrefType.Project, new Preferences(this, PrefType.Project.ToString()));

            _Fonts = new List<string>();

            InstalledFontCollection MyFonts = new InstalledFontCollection();
            foreach (System.Drawing.FontFamily OneFont in MyFonts.Families)
            {
                _Fonts.Add(OneFont.Name);
            }
            // Preferences.Font looks names up with BinarySearch, which needs this ascending sort.
            _Fonts.Sort();
        }

        #endregion

        #region Properties
        
        internal List<string> Fonts
        { get { return _Fonts; } }

        #endregion
    }
}
