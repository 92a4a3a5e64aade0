namespace NanoProject.UI
{
    /// <summary>
    /// This class is just a place to keep the column label names in one place.
    /// </summary>
    static class ColumnNames
    {
        /// <summary>
        /// This is the list of column name enums which is different because unlike column letters,
        /// we allow the column names to vary by style with using the same project/editor
        /// </summary>
        public static readonly string[] Items = new string[]
        {
            Resources.Resources_Invariant.Col00_Head,
            Resources.Resources_Invariant.Col01_Head,
            Resources.Resources_Invariant.Col02_Head,
            Resources.Resources_Invariant.Col03_Head,
            Resources.Resources_Invariant.Col04_Head,
            Resources.Resources_Invariant.Col05_Head,
            Resources.Resources_Invariant.Col06_Head,
            Resources.Resources_Invariant.Col07_Head,
            Resources.Resources_Invariant.Col08_Head,
            Resources.Resources_Invariant.Col09_Head,
            Resources.Resources_Invariant.Col10_Head,
            Resources.Resources_Invariant.Col11_Head,
            Resources.Resources_Invariant.Col12_Head,
            Resources.Resources_Invariant.Col13_Head,
            Resources.Resources_Invariant.Col14_Head,
            Resources.Resources_Invariant.Col15_Head,
            Resources.Resources_Invariant.Col16_Head,
            Resources.Resources_Invariant.Col17_Head,
            Resources.Resources_Invariant.Col18_Head,
            Resources.Resources_Invariant.Col19_Head,
            Resources.Resources_Invariant.Col20_Head,
            Resources.Resources_Invariant.Col21_Head,
            Resources.Resources_Invariant.Col22_Head,
            Resources.Resources_Invariant.Col23_Head,
            Resources.Resources_Invariant.Col24_Head,
            Resources.Resources_Invariant.Col25_Head
        };

    }
}
