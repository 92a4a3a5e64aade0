using NanoProject.Blocks;
using NanoProject.Rules;
using NanoProject.UI.LogicEditor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;

namespace NanoProject.UI
{
	/// <summary>
	/// Flow Chart Editor Form
	/// </summary>
	public sealed partial class FrmFlowChartEditor : FrmLogicEditorBase
	{
		#region Constants, Delegates, Enumerated Types

		#endregion // Constants, Delegates, Enumerated Types

		#region ResetDrawMode

		/// <summary>
		/// Resets the draw mode preforming any necessary clean up operations.  Removes the BlockBase UI from 
		/// the FCE (if required) and resets any flags that may be used during the block placement process.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "_BlockLibrary is validated in the constructor")]
		public override void ResetDrawMode()
		{
			// inprocessline should have one segment based on UIBlock instantiation
			if (_InProcessSegmentStart.Anchor != Anchors.None)
			{
				// Only clears the in-process line when its start anchor was set; a line with no
				// valid start has nothing placed to undo.
				IPL_Reset();
			}
		}

		#endregion // ResetDrawMode

		#region Flow Chart Editing

		#region ConnectorEdit

		/// <summary>
		/// Connector edit.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "_BlockLibrary is validated in the constructor")]
		private void ConnectorEdit()
		{
			// Clears the popup flag first so the edit proceeds as a drag rather than reopening the
			// menu.
			_PopUpMenu = false;
			int connectorID = _Selection.ConnectorIDs[0];
			// A separate copy is kept so ConnectorEdit_Reset can rebuild the original connector
			// after the live one is deleted below.
			_InProcessEditConnector = _FCEConnectors.CopyConnector(_FCEConnectors[connectorID]);

			// Put ConnectMode in process
			base._ConnectMode = ConnectModes.InProcess;

			// InProcessLine needs the UI connector... it was cheaper to duplicate the UIConnector
			_InProcessLine = _FCEConnectors.CopyConnector(_FCEConnectors[connectorID]);

			// remove the ending arrow and last segment
			for (int idx = 0; idx < 2 && _InProcessLine.Count > 0; idx++)
			{
				// Drops the last two items (the ending arrow and the final segment), stopping
				// early if the connector is shorter.
				_InProcessLine.RemoveAt(_InProcessLine.Count - 1);
			}

			// A connector of two or fewer segments leaves nothing to drag from, so the in-process
			// segment is reset instead.
			if (_InProcessLine.Count == 0)
			{
				// clean up what we created in FCE_MouseDown
				IPL_ResetSegment(true);
			}
			else
			{
				// _InProcessSegment start is needed for connector completion
				_InProcessSegmentStart = _InProcessLine[_InProcessLine.Count - 1].End;
			}

			// delete while not logging
			Selection_Delete(EditOpTypes.Delete, true, false, true);

			// OtherMenu Item enabled/disable _All_ prior to leaving
			if (_InProcessLine.Count > 0)
			{
				// Menu items stay enabled when the line was reset, because no edit is in process
				// then.
				EditMenuItemEnable(false, EditMenuItems.All);
			}
		}

		#endregion // ConnectorEdit

		#region ConnectorEdit_Reset

		/// <summary>
		/// Erase the last edit operation.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "_BlockLibrary is validated in the constructor")]
		private void ConnectorEdit_Reset()
		{
			// Drops the recorder entry for the aborted edit so undo does not replay a change that
			// is being rolled back.
			_Recorder.EraseLastItem();
			_FCEConnectors.AddConnector(_Cells, new FCEConnector(_InProcessEditConnector));
			// The restored connector gets a new ID, so every segment must be restamped with it or
			// lookups by segment ID would miss.
			foreach (Segment segment in _FCEConnectors[_FCEConnectors.LastConnectorID])
			{
				segment.ConnectorID = _FCEConnectors.LastConnectorID;
			}

			// fix up connections cached in each block
			Segment firstSegment = _InProcessEditConnector[0];
			// The saved copy must hold at least one segment; an empty copy would throw here.
			Segment lastSegment = _InProcessEditConnector[_InProcessEditConnector.Count - 1];
			BlockBase srcBlock = _Cells[firstSegment.Start.Address].Block;
			BlockBase destBlock = _Cells[lastSegment.End.Address].Block;

			// Block connection caches are rebuilt by hand because re-adding the connector only
			// restores geometry.
			if (srcBlock is OneDestinationBlock)
			{
				srcBlock.UpdateConnection(ConnectionTypes.Out, destBlock, Anchors.BottomCenter, lastSegment.End.Anchor);
			}
			else if (srcBlock is TwoDestinationBlock)
			{
				// find source conditional Connection type dependent upon end anchor
				Connection srcConnection = null;
				// Only right-side and bottom start anchors are handled; any other anchor leaves
				// the source block's cache unchanged.
				switch (firstSegment.Start.Anchor)
				{
					case Anchors.BlockRightBottomSide:
					case Anchors.BlockRightSide:
						srcConnection = srcBlock.Connections.Find(Connections.RightSideAnchor_Source);
						srcBlock.UpdateConnection(srcConnection.Type, destBlock, firstSegment.Start.Anchor, lastSegment.End.Anchor);
						break;
					case Anchors.BottomCenter:
						// Looks up the block at the in-process line's start rather than srcBlock,
						// so _InProcessLine must still hold its first segment here.
						srcConnection = _Cells[_InProcessLine[0].Start.Address].Block.Connections.Find(
							Connections.BottomAnchor_Source);
						srcBlock.UpdateConnection(srcConnection.Type, destBlock, Anchors.BottomCenter, lastSegment.End.Anchor);
						break;
				}
			}

			// Clearing the copy marks that no connector edit is pending.
			_InProcessEditConnector = null;
		}

		#endregion // ConnectorEdit_Reset

		#region ReplaceSegment

		/// <summary>
		/// Replace a segment (replaceSegment with a series of replacementSegments) by newSegment
		/// </summary>
		/// <param name="segmentList">list of segments where the replacement will occur</param>
		/// <param name="targetSegment">the segment to replace</param>
		/// <param name="replacementList">the list of segments that will replace the targetSegment</param>
		private void ReplaceSegment(List<Segment> segmentList, Segment targetSegment, List<Segment> replacementList)
		{
			// If targetSegment is absent the index ends at Count, so the replacements are appended
			// and the final Remove does nothing.
			int segmentIndex;
			// find the index of the target segment
			for (segmentIndex = 0; segmentIndex < segmentList.Count; segmentIndex++)
			{
				// Reference comparison: the exact instance must be in the list, not an equal copy.
				if (segmentList[segmentIndex] == targetSegment)
				{
					break;
				}
			}

			int replacementCount = replacementList.Count;
			// add the new segments where the targetSegment was
			for (int idx = 0; idx < replacementCount; idx++)
			{
				// Each insert goes at the advancing index, so the replacements keep their order
				// and all sit before targetSegment; with targetSegment at index 2 and three
				// replacements, they fill 2..4 and the target moves to 5 before removal.
				segmentList.Insert(segmentIndex, replacementList[idx]);
				segmentIndex++;
			}

			// remove the target segment
			segmentList.Remove(targetSegment);
		}

		#endregion // ReplaceSegment

		#endregion // Flow Chart Editing
	}
}
