using System;

namespace Utilities
{
    /// <summary>
    /// Validation codes must stay between ValidationEventsStart and ValidationEventsEnd (1000 to
    /// 1999) so range checks can tell them apart from editor events (10 to 91). Each check group
    /// takes its own hundred, leaving gaps for new codes. Values are explicit, so reordering
    /// members never renumbers them.
    /// </summary>
    public enum EditEventID
    {
        /// <summary>
        /// Open [Flowchart Editor] event.
        /// </summary>
        FCE_Open = 10,
        /// <summary>
        /// [Flowchart Editor] opened event.
        /// </summary>
        FCE_Opened = 20,
        /// <summary>
        /// Open of [Flowchart Editor has faled] event.
        /// </summary>
        FCE_OpenError = 21,
        /// <summary>
        /// [Flowchart Editor] open details error.
        /// </summary>
        FCE_OpenDetails = 22,
        /// <summary>
        /// Save the Flowchart Editor event.
        /// </summary>
        FCE_Save = 30,
        /// <summary>
        /// The diagram editor has moved a block from one cell to another.
        /// </summary>
        MoveEvent = 40,
        /// <summary>
        /// The diagram editor has pasted a block.
        /// </summary>
        PasteEvent = 41,
        /// <summary>
        /// The diagram editor has deleted a block.
        /// </summary>
        DeleteEvent = 42,
        /// <summary>
        /// The diagram editor has inserted a row.
        /// </summary>
        RowInsertEvent = 43,
        /// <summary>
        /// The diagram editor has deleted a row.
        /// </summary>
        RowDeleteEvent = 44,
        /// <summary>
        /// The diagram editor has executed an undo.
        /// </summary>
        UnDoEvent = 45,
        /// <summary>
        /// The diagram editor has executed an redo.
        /// </summary>
        ReDoEvent = 46,

        /// <summary>
        /// Validate the Flowchart Editor event.
        /// </summary>
        FCE_Validate = 90,
        /// <summary>
        /// Flowchart Editor validated.
        /// </summary>
        FCE_Validated = 91,

        /// <summary>
        /// The cell point is out of bounds.
        /// </summary>
        CellsBoundsError = 1100,

        /// <summary>
        /// A cell's block is null.
        /// </summary>
        CellIsNull = 1200,
        /// <summary>
        /// A cell's block is NullBlock.
        /// </summary>
        CellHasNullBlock = 1201,
        /// <summary>
        /// A cell has the wrong block at the block's address.
        /// </summary>
        CellHasWrongBlock = 1202,
        /// <summary>
        /// A cell has a deleted block.
        /// </summary>
        BlockIsDeleted = 1203,

        /// <summary>
        /// A block is missing from the cells array.
        /// </summary>
        CellHasMissingBlock = 1300,
        /// <summary>
        /// A block in the cells array has been deleted.
        /// </summary>
        CellBlockIsDeleted = 1301,
        /// <summary>
        /// A block in the cells array has been replaced with NullBlock.
        /// </summary>
        CellHasNullBlock2 = 1302,

        /// <summary>
        /// FCE Connector's source block is null.
        /// </summary>
        FCECon_NullSourceBlock = 1400,
        /// <summary>
        /// FCE Connector's destination block is null.
        /// </summary>
        FCECon_NullDestBlock = 1401,
        /// <summary>
        /// FCE Connector's source blocks do not have empty cells to the right of them.
        /// </summary>
        FCECon_NoBlkRightSource = 1402,
        /// <summary>
        /// FCE Connector's source blocks do not have empty cells below them.
        /// </summary>
        FCECon_NoBlkBottomSource = 1403,
        /// <summary>
        /// FCE Connector's source blocks do not have empty cells to the left of them.
        /// </summary>
        FCECon_NoBlkLeftSource = 1404,
        /// <summary>
        /// FCE Connector's source anchor segment is the wrong type.
        /// </summary>
        FCECon_InvalidSourceAnchor = 1405,
        /// <summary>
        /// FCE Connector's destination block could not be found in the cells array.
        /// </summary>
        FCECon_DestBlockNull = 1406,
        /// <summary>
        /// FCE Connector's destination block has been deleted.
        /// </summary>
        FCECon_DestBlockDeleted = 1407,
        /// <summary>
        /// FCE Connector'd destination block address does not match the cell's block address.
        /// </summary>
        FCECon_DestAddressMismatch = 1408,
        /// <summary>
        /// FCE Connector'd destination block anchor does not match the cell's block anchor.
        /// </summary>
        FCECon_DestAnchorMismatch = 1409,
        /// <summary>
        /// FCE Connector'd has no top cell segment.
        /// </summary>
        FCECon_NoBlkTopDest = 1410,
        /// <summary>
        /// FCE Connector'd has no left cell segment.
        /// </summary>
        FCECon_NoBlkLeftDest = 1411,
        /// <summary>
        /// FCE Connector's destination anchor segment is the wrong type.
        /// </summary>
        FCECon_InvalidDestAnchor = 1412,

        /// <summary>
        /// A FCE Connector has the same name as another FCE Connector.
        /// </summary>
        DuplicateConnector = 1450,

        /// <summary>
        /// A cell requires a FCE Connector but does not have one.
        /// </summary>
        MissingFCEConnector = 1500,
        /// <summary>
        /// The flowchart has too many FCE Connectors.
        /// </summary>
        ExtraFCEConnector = 1501,

        /// <summary>
        /// The FCE Connector has no Starting cell.
        /// </summary>
        FCECon2Cell_EmptyStartCell = 1600,
        /// <summary>
        /// The starting cell has no cell segment that belongs to the cell's (and possibly several other cells) FCE Connector.
        /// </summary>
        FCECon2Cell_NoSegInStartCell = 1601,
        /// <summary>
        /// End-cell counterparts of FCECon2Cell_EmptyStartCell and FCECon2Cell_NoSegInStartCell.
        /// </summary>
        FCECon2Cell_EmptyEndCell = 1602,
        FCECon2Cell_NoSegInEndCell = 1603,

        /// <summary>
        /// Start and end cell checks of the Seg2FCECon group, numbered apart from the 1600 group.
        /// </summary>
        Seg2FCECon_NoSegInStartCell = 1700,
        Seg2FCECon_NoSegInEndCell = 1701,

        /// <summary>
        /// Checks across FCE Connectors, kept in their own hundred.
        /// </summary>
        SharedSegPointsInFCEConnectors = 1800,
        SharedBlkAddrsInFCEConnectors = 1801,
        CellSegmentNotInFCEConnectors = 1802,

        /// <summary>
        /// Loopback and segment checks on a single FCE Connector. New codes here must stay below
        /// 2000 to remain in the validation range.
        /// </summary>
        FCECon_1SegNotLoopback = 1900,
        FCECon_LoopbackToDiffBlock = 1901,
        FCECon_LoopbackStartNotRight = 1902,
        FCECon_LoopbackEndNotTop = 1903,
        FCECon_LoopbackNot1Seg = 1904,
        FCECon_SegPointsNotInLine = 1905,
        FCECon_SegDirectionWrong = 1906,
        FCECon_SegPointsSame = 1907,
        FCECon_SegTooLong = 1908,
        FCECon_SegLinkDifferent = 1909,
        FCECon_SegLinkBroken = 1910,

        // Range of FC Validation Events
        ValidationEventsStart = 1000,
        /// <summary>
        /// A range marker, not a real event. Enum.GetValues still returns it and
        /// ValidationEventsStart.
        /// </summary>
        ValidationEventsEnd = 1999
    }
}
