/*
 * Holds the simulation state of one block: a tracking number and two flags for whether its yes and
 * no branches are active. ResetState sets tracking to 3 and both flags to false.
 */
using System;
using NanoProject.Blocks;

namespace NanoSimulatorNS {
  public class BlockState {
    public BlockBase Block;
    public int       BlockTracking;
    public bool      YesBranchActive;
    public bool      NoBranchActive;
    
    public BlockState(BlockBase block) {
      Block = block;
    }

    public void ResetState() {
     BlockTracking = 3;
     YesBranchActive = false;
     NoBranchActive = false; 
    }

    public override string ToString() {
      // Formats the flags as T or F, for example "3:FT".
      return(
       String.Format("{0} state(Blk# {1}) = {2}:{3}{4}", this.Block.ToString(),this.Block.Number, this.BlockTracking,this.YesBranchActive?"T":"F", this.NoBranchActive?"T":"F")
      );
    }
  } // BlockState
}
