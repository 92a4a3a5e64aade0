/*
 * Gives each dialog and form an identifier, one enum member each, with no explicit values
 * assigned.
 */
namespace Utilities
{
    public enum HelpID
    {
        /// <summary>
        /// Members number from zero in declaration order, so this one is 0 and Dialog_Monitor is
        /// 41; inserting or reordering members shifts every later value wherever the numbers are
        /// stored or compared.
        /// </summary>
        Dialog_CompareBlock,
        Dialog_ControlBlock,
        Dialog_DecisionBlock,
        Dialog_EnableBlock,
        Dialog_MathBlock,
        Dialog_MessageBlock,
        Dialog_MoveBlock,
        Dialog_NoteBlock,
        Dialog_WaitBlock,
        Dialog_CompareContact,
        Dialog_ControlCoil,
        Dialog_DecisionContact,
        Dialog_EnableContact,
        Dialog_MessageCoil,
        Dialog_MoveCoil,
        Dialog_MathCoil,
        Dialog_ConfigureNano,
        Dialog_ConfigureBase,
        Dialog_ConfigureSerialPort,
        Dialog_ConfigureRealTimeClock,
        Dialog_ConfigureFaults,
        Dialog_ConfigureENet,
        Dialog_Configure_AI4SF,
        Dialog_ConfigureGSM,
        Dialog_ConnectionWizard,
        Dialog_ConnectionSettings,
        Dialog_ChartExplorer,
        Dialog_StartUp,
        Dialog_Preferences,
        Dialog_PreferencesSave,
        Form_MessageEditor,
        Form_FlowchartEditor,
        Form_DataItemsEditor,
        Dialog_Password,
        Dialog_Merge,
        Dialog_SetDateTime,
        Dialog_FlashManager,
        Dialog_OffsetDataItems,
        Dialog_ImportFlowcharts,
        Form_LadderDiagramEditor,
        Dialog_Simulator,
        /// <summary>
        /// Adding new members after this last one keeps all existing values unchanged.
        /// </summary>
        Dialog_Monitor
    }
}
