/*
 * Builds a shared table, once at type initialization, that maps each listed block type to its
 * display name from the localized resources; as a SortedList keyed by BlockTypes it enumerates in
 * enum value order, not by name.
 */
using System;
using System.Collections.Generic;

using NanoProject.Blocks;
using NanoProject.UI.Resources;


namespace NanoProject.UI
{
    /// <summary>
    /// Provides a list of sorted block names localized into different languages.
    /// </summary>
    public class BlockNames
    {
        #region Static Constructors

        /// <summary>
        /// Names are read from resources only here, so they follow the UI culture current when the
        /// class is first used; a repeated key would throw ArgumentException.
        /// </summary>
        static BlockNames()
        {
            Items = new SortedList<BlockTypes, string>();
            Items.Add(BlockTypes.Compare, Resources.Resources.BlockName_Compare);
            Items.Add(BlockTypes.Control, Resources.Resources.BlockName_Control);
            Items.Add(BlockTypes.Decision, Resources.Resources.BlockName_Decision);
            Items.Add(BlockTypes.Enable, Resources.Resources.BlockName_Enable);
            Items.Add(BlockTypes.Math, Resources.Resources.BlockName_Math);
            Items.Add(BlockTypes.Message, Resources.Resources.BlockName_Message);
            Items.Add(BlockTypes.Move, Resources.Resources.BlockName_Move);
            Items.Add(BlockTypes.Note, Resources.Resources.BlockName_Note);
            Items.Add(BlockTypes.Wait, Resources.Resources.BlockName_Wait);
            Items.Add(BlockTypes.NoOp, Resources.Resources.BlockName_NoOp);
        }

        #endregion Static Constructors

        #region Public Static Fields

        public static readonly SortedList<BlockTypes, string> Items;

        #endregion Public Static Fields
    }

}
