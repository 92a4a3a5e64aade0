using System;
using System.Collections.Generic;
using NanoProject.Blocks;

namespace NanoProject
{
   /// <summary>
   /// This class provides in memory storage information about a single rung of an FBD project
   /// </summary>
   public class Rung
   {
      #region Members

     /// <summary>
     /// The parent chart is reached through the rung end block, so it needs _RungEnd to be set.
     /// </summary>
     FlowChart _ParentChart
      {
         get
         {
            return _RungEnd.FlowChart;
         }
      }

      ContactBlock _FirstContact;
      CoilBlock _FirstCoil;
      RungEndBlock _RungEnd;
      List<BlockBase> _Blocks;
      int _CoilCount;

      /// <summary>
      /// Upper limit on coils per rung; it is public and static, so any code can change it.
      /// </summary>
      public static int MaxCoilCount = 4;

      #endregion

      #region Properties

      public ContactBlock FirstContact
      {
         get { return _FirstContact; }
         set { _FirstContact = value; }
      }

      public CoilBlock FirstCoil
      {
         get { return _FirstCoil; }
         set { _FirstCoil = value; }
      }

      public RungEndBlock RungEnd
      {
         get { return _RungEnd; }
         set { _RungEnd = value; }
      }

      public int CoilCount
      {
         // Counts CoilBlocks added minus those deleted; it is not recomputed from _Blocks.
         get { return _CoilCount; }  // Only to be used by ExpressionBase
      }

      public int FirstRow
      {
         get { return _RungEnd.FirstRow; }
         set { _RungEnd.FirstRow = value;  }
      }

      public int LastRow
      {
         get { return _RungEnd.LastRow; }
         set { _RungEnd.LastRow = value; }
      }

      public int Height
      {
         get { return _RungEnd.Height; }  // Only to be used by ExpressionBase
      }

      public List<BlockBase> Blocks
      {
         get { return _Blocks; }
      }

      #endregion

      #region Constructors

      /// <summary>
      /// Rows start at -1 so the first AddBlock raises LastRow through Math.Max. The rung end block
      /// is always the first entry in _Blocks.
      /// </summary>
      public Rung(FlowChart flowchart)
      {
         _CoilCount = 0;
         _RungEnd = new RungEndBlock(flowchart);
         FirstRow = -1;
         LastRow = -1;
         _FirstContact = null;
         _FirstCoil = null;

         _Blocks = new List<BlockBase>();
         _Blocks.Add(_RungEnd);
      }

      /// <summary>
      /// Reuses an existing end block and keeps the rows it already holds.
      /// </summary>
      public Rung(RungEndBlock endBlock)
      {
         _CoilCount = 0;
         _RungEnd = endBlock;
         _FirstContact = null;
         _FirstCoil = null;

         _Blocks = new List<BlockBase>();
         _Blocks.Add(_RungEnd);
      }

      #endregion

      public override string ToString()
      {
         return String.Format("Rung: Rows={0}-{1}, #Blks={2}", 
                              this.FirstRow, this.LastRow, _Blocks.Count);
      }

      #region Comparator

      /// <summary>
      /// Null sorts before any rung, and two nulls are equal, so List.Sort can take rung lists that
      /// contain nulls.
      /// </summary>
      public static int CompareByFirstRow(Rung rung1, Rung rung2)
      {
         if (rung1 == null)
         {
            if (rung2 == null)
            {
               return 0;
            }
            else
            {
               return -1;
            }
         }
         else if (rung2 == null)
         {
            return 1;
         }
         else
         {
            return rung1.FirstRow.CompareTo(rung2.FirstRow);
         }
      }
      #endregion

      /// <summary>
      /// Walks the coil chain through the Out connections from FirstCoil. Each TurnOn or TurnOff
      /// control becomes On or Off in the next rung end slot. Only the first control item of each
      /// block is read. The walk ends when an Out destination is not a OneDestinationBlock.
      /// </summary>
      public void UpdateRungEndExpression()
      {
         // Set some references
         OneDestinationBlock currentBlock = this.FirstCoil;
         int rungEndIndex = 0;

         // Clear the Rung End's expression
         this.RungEnd.Expression.Clear();

         for (;
             currentBlock != null;
             // Update the loop variable
             currentBlock = currentBlock.Connections.FindConnection(ConnectionTypes.Out).DestBlock as OneDestinationBlock)
         {
            // Check to see if the current control item is a turn on or turn off
            if (currentBlock.Type == BlockTypes.Control)
            {
               ControlExpression controlExpression = ((ControlBlock)currentBlock).Expression;
               ControlItem.ActionTypes controlAction = controlExpression.ControlItems[0].Action;

               // Check to see if this control action is either On or Off
               if (controlAction == ControlItem.ActionTypes.TurnOn
                   || controlAction == ControlItem.ActionTypes.TurnOff)
               {
                  this.RungEnd.Expression.ControlItems[rungEndIndex].Action = (controlAction == ControlItem.ActionTypes.TurnOn) ?
                        ControlItem.ActionTypes.TurnOn :
                        ControlItem.ActionTypes.TurnOff;
                  this.RungEnd.Expression.ControlItems[rungEndIndex].Operand.DiType = controlExpression.ControlItems[0].Operand.DiType;
                  this.RungEnd.Expression.ControlItems[rungEndIndex].Operand.LogicalIndex = controlExpression.ControlItems[0].Operand.LogicalIndex;
                  // The rung end must have at least as many control items as there are such
                  // controls, or indexing will throw.
                  rungEndIndex++;
               }
            }
         }

         // Reparse the expression into a string
         this.RungEnd.ExpressionToString();
      }

      #region Generic Block List Routines
      // These routines are on the rung level ....
      public void AddBlock(BlockBase block)
      {
         //create the block based on type
         if (block is CoilBlock)
         {
            // Every coil adds to the count, but only one on the rung's first row becomes
            // FirstCoil.
            _CoilCount ++;
            if (block.Row == this.FirstRow)
            {
               _FirstCoil = (CoilBlock)block;
            }
         }
         else if (block is ContactBlock)
         {
            if (block.Row == this.FirstRow
                && block.Col == 0)
            {
               // FirstContact must sit in column 0 of the first row; if FirstRow is still -1 no
               // contact qualifies.
               _FirstContact = (ContactBlock) block;
            }
         }

         // Belongs to this Rung
         block.Rung = this;

         // Update last row if needed
         this.LastRow = Math.Max(this.LastRow, block.Row);

         // Add the block to the list and then sort it.
         _Blocks.Add(block);
         // Sorting after every add keeps _Blocks in address order for the searches below.
         _Blocks.Sort(BlockBase.CompareByAddress);
      }

      public void DeleteBlock(BlockBase block)
      {
         if (block is CoilBlock)
         {
            _CoilCount--;
         }

         _Blocks.Remove(block);
      }

      /// <summary>
      /// The rung end block is skipped so it never answers an address lookup; returns null when
      /// nothing matches.
      /// </summary>
      public BlockBase FindBlock(BlockAddress address)
      {
         BlockBase roBlock = null;

         foreach (BlockBase rtBlock in _Blocks)
         {
            if (rtBlock.Type != BlockTypes.RungEnd
                && rtBlock.Address == address)
            {
               roBlock = rtBlock;
               break;
            }
         }
         return roBlock;
      }

      public BlockBase FindBlockAbove(BlockAddress targetCellAddress)
      {
         BlockBase rtBlock = null;
         // Changes the Row of the address passed in. Stops at FirstRow and returns null when no
         // block is found above.
         while (targetCellAddress.Row > this.FirstRow)
         {
            targetCellAddress.Row = targetCellAddress.Row - 1;
            rtBlock = FindBlock(targetCellAddress);
            if (rtBlock != null)
            {
               break;
            }
         }

         return rtBlock;
      }

      public BlockBase FindBlockBelow(BlockAddress targetCellAddress)
      {
         BlockBase rtBlock = null;
         // Searches the rows below up to LastRow and returns the first block found.
         while (targetCellAddress.Row < this.LastRow)
         {
            targetCellAddress.Row = targetCellAddress.Row + 1;
            rtBlock = FindBlock(targetCellAddress);
            if (rtBlock != null)
            {
               break;
            }
         }
         return rtBlock;
      }

      /// <summary>
      /// Each block has a Dictionary of its connections, but there is no "back pointer" to indicate which blocks 
      /// come before a given block in the rung.  This method scans the rung looking for those source blocks.  
      /// 
      /// We built a collection of "BlockConnection pairs" so that later we can scan through the collection and
      /// update the String property of the BlockConnection
      /// </summary>
      /// <param name="destBlock"></param>
      /// <returns></returns>
      public List<BlockConnPair> FindAllSources(BlockBase destBlock)
      {
        List<BlockConnPair> sources = new List<BlockConnPair>();

         // Look over all blocks
         foreach (BlockBase sourceBlock in _Blocks)
         {
            if (sourceBlock.Type != BlockTypes.RungEnd)
            {
               // Look over all of the connections in that block
               foreach (Connection conn in sourceBlock.Connections)
               {
                  // If the destination block for this connection is the one we are
                  // looking for, then add this block to our list.
                  if (conn.DestBlock == destBlock)
                  {
                     sources.Add(new BlockConnPair(sourceBlock, conn));
                  }
               }
            }
         }

         return sources;
      }
      #endregion

      /// <summary>
      /// Only a contact's Yes branch is checked, never its No branch. Throws if the connection has
      /// no destination.
      /// </summary>
      public bool IsDestDirectlyRight(BlockBase block)
      {
         BlockBase destBlock = null;

         // For contact blocks we need to use the Yes connection
         if (block is ContactBlock)
         {
            destBlock = block.Connections.FindConnection(ConnectionTypes.Yes).DestBlock;
         }
         else
         {
            destBlock = block.Connections.FindConnection(ConnectionTypes.Out).DestBlock;
         }

         // Can't be a rung end!
         if (destBlock.Type == BlockTypes.RungEnd)
         {
            return false;
         }

         // Dest has to be on the same row
         if (destBlock.Row != block.Row)
         {
            return false;
         }

         // Dest has to be one column to the right... 
         return (destBlock.Col == (block.Col + 1));
      }
   }
}
