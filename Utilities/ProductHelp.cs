/*
 * Maps each HelpID to a keyword string for help lookups and holds the path of the help file, both
 * filled once by the static constructor before the class is first used.
 */
using System.Collections.Generic;


namespace Utilities
{
    public static class ProductHelp
    {
        /// <summary>
        /// Public and not readonly, so it can be reassigned after the static constructor sets it.
        /// </summary>
        public static string HelpFile;

        /// <summary>
        /// The field is readonly, but the list itself can still be changed; SortedList orders
        /// entries by HelpID, so the order of the Add calls below does not matter.
        /// </summary>
        public static readonly SortedList<HelpID, string> Keywords;

        static ProductHelp()
        {
            Keywords = new SortedList<HelpID, string>();

            // Add throws ArgumentException on a repeated HelpID, which would make the static
            // constructor fail and every later use of the class throw TypeInitializationException.
            Keywords.Add(HelpID.Dialog_CompareBlock, "10");
            Keywords.Add(HelpID.Dialog_ControlBlock, "20");
            Keywords.Add(HelpID.Dialog_DecisionBlock, "30");
            Keywords.Add(HelpID.Dialog_EnableBlock, "40");
            Keywords.Add(HelpID.Dialog_MessageBlock, "50");
            Keywords.Add(HelpID.Dialog_MoveBlock, "60");
            Keywords.Add(HelpID.Dialog_NoteBlock, "70");
            Keywords.Add(HelpID.Dialog_WaitBlock, "80");
            Keywords.Add(HelpID.Dialog_MathBlock, "330");

            // Each contact or coil value here is one more than the matching block value above, for
            // example CompareBlock "10" and CompareContact "11", or MathBlock "330" and MathCoil
            // "331".
            Keywords.Add(HelpID.Dialog_CompareContact, "11");
            Keywords.Add(HelpID.Dialog_ControlCoil, "21");
            Keywords.Add(HelpID.Dialog_DecisionContact, "31");
            Keywords.Add(HelpID.Dialog_EnableContact, "41");
            Keywords.Add(HelpID.Dialog_MessageCoil, "51");
            Keywords.Add(HelpID.Dialog_MoveCoil, "61");
            Keywords.Add(HelpID.Dialog_MathCoil, "331");

            Keywords.Add(HelpID.Dialog_ConfigureNano, "90");
            Keywords.Add(HelpID.Dialog_ConfigureBase, "100");
            Keywords.Add(HelpID.Dialog_ConfigureFaults, "110");
            Keywords.Add(HelpID.Dialog_ConfigureENet, "120");
            Keywords.Add(HelpID.Dialog_Configure_AI4SF, "130");

            Keywords.Add(HelpID.Dialog_ChartExplorer, "140");

            Keywords.Add(HelpID.Dialog_StartUp, "150");
            Keywords.Add(HelpID.Dialog_Preferences, "160");

            Keywords.Add(HelpID.Form_MessageEditor, "170");
            Keywords.Add(HelpID.Form_FlowchartEditor, "180");
            Keywords.Add(HelpID.Form_DataItemsEditor, "190");

            Keywords.Add(HelpID.Dialog_ConnectionSettings, "200");
            Keywords.Add(HelpID.Dialog_PreferencesSave, "210");
            Keywords.Add(HelpID.Dialog_Password, "220");

            Keywords.Add(HelpID.Dialog_Merge, "230");
            
            Keywords.Add(HelpID.Dialog_ConfigureRealTimeClock, "240");
            Keywords.Add(HelpID.Dialog_ConfigureSerialPort, "250");
            Keywords.Add(HelpID.Dialog_SetDateTime, "260");

            Keywords.Add(HelpID.Dialog_ConnectionWizard, "270");
            Keywords.Add(HelpID.Dialog_FlashManager, "280");

            Keywords.Add(HelpID.Dialog_OffsetDataItems, "290");

            Keywords.Add(HelpID.Dialog_ImportFlowcharts, "300");

            Keywords.Add(HelpID.Form_LadderDiagramEditor, "310");
            Keywords.Add(HelpID.Dialog_ConfigureGSM, "320");

            Keywords.Add(HelpID.Dialog_Simulator, "340");
            Keywords.Add(HelpID.Dialog_Monitor, "350");

            // Combines App.AppPath with a fixed file name; whether the file exists is not checked
            // here.
            HelpFile = System.IO.Path.Combine(App.AppPath, "nanoNavigator.chm");
        }
    }
}
