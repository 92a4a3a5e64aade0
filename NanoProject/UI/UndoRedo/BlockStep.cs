/*
 * Records one block operation for undo/redo: the step keeps a deep copy of the block as it was
 * when recorded, plus the block's UBID for finding the live block again when the step is replayed.
 */
using System;

using NanoProject.Blocks;

namespace NanoProject.UI.UndoRedo
{
  public sealed class BlockStep : RecorderStep
  {
      #region Private Instance Fields

      //use for finding existing block during undo/redo operation
      private long _Orginal_UBID;

      //the block being recored for undo/redo step
      private BlockBase _RecordedBlock;

      #endregion Private Instance Fields

      #region Internal Instance Properties

      internal long Orginal_UBID { [System.Diagnostics.DebuggerStepThrough] get { return _Orginal_UBID; } }

      internal BlockBase RecordedBlock { [System.Diagnostics.DebuggerStepThrough] get { return _RecordedBlock; } }

      #endregion Internal Instance Properties

      #region Internal Instance Constructors

      //constructor using type and block directly
      internal BlockStep(RecorderStepActions operation, BlockBase block)
          :  base(FlowChartObjectTypes.Block, operation)
      {
          _Orginal_UBID = block.UBID;
          // Copying detaches the snapshot from later edits to the live block.
          _RecordedBlock = block.DeepCopy();
      }

      #endregion Internal Instance Constructors

      #region Internal Instance Methods

      /// <summary>
      /// Takes over the other step's UBID and snapshot by reference, without copying, so both steps
      /// then share one recorded block.
      /// </summary>
      internal void SwapOperation(BlockStep newBlockStep)
      {
          _Orginal_UBID = newBlockStep._Orginal_UBID;
          _RecordedBlock = newBlockStep._RecordedBlock;
      }

      public override string ToString()
      {
          return String.Format("Block.{0}: {1} <UBID={2}>",
              Action.ToString(),  _RecordedBlock.ToString(),    _Orginal_UBID);
      }

      public override void Dump()
      {
      }

      #endregion Internal Instance Methods
  }

}
