/*
 * Keeps the flow chart's line drawing consistent: it sets and clears per-cell debug flags,
 * repaints single cells, and works out the Corner and CrossOver flags that mark where connector
 * lines turn or hop over one another. It also finds straight connector runs through a cell's
 * Center and moves them onto a free side of that cell. The code works on two shared structures,
 * the _Cells grid and the _FCEConnectors dictionary, and the detour code edits a cell's Segments
 * and the matching connector list in step. IPL_TestInCellRouteAround picks the detours as
 * InCellRouteAround entries, which IPL_ApplyInCellRouteAround applies to stored segments and
 * IPL_ApplyInCellRouteAroundToRoute applies to a bare RouteList.
 */
using System;
using System.Collections.Generic;

namespace NanoProject.UI
{
	#region References

	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;

	using Blocks;
	using CustomControls;
	using Utilities;


	using UI.LogicEditor;
	using UI.AutoRouteNS;
	#endregion

	#region FrmFlowChartEditor
	public sealed partial class FrmFlowChartEditor : FrmLogicEditorBase
	{
		#region Code from FrmFlowChartEditor.Common

		/// <summary>
		/// Adds the given flags to the cell's DebugState with a bitwise OR, so flags that are
		/// already set stay set and setting the same flag twice changes nothing; a null lookup
		/// result is ignored.
		/// </summary>
		public void SetCellDebugStateFlags(BlockAddress address, NanoProject.UI.LogicEditor.Cell.DebugStateFlags flags)
		{

			NanoProject.UI.LogicEditor.Cell cell = _Cells[address];
			if (cell != null)
			{
				cell.DebugState |= flags;
			}


		}


		/// <summary>
		/// Removes only the given flags with AND NOT; e.g. if DebugState holds A|B and flags is B,
		/// only A remains, and flags that were not set are left alone.
		/// </summary>
		public void ClearCellDebugStateFlags(BlockAddress address, NanoProject.UI.LogicEditor.Cell.DebugStateFlags flags)
		{

			NanoProject.UI.LogicEditor.Cell cell = _Cells[address];
			if (cell != null)
			{
				cell.DebugState &= ~flags;
			}


		}

		#endregion

		#region Privates
		
		/// <summary>
		/// Paints one cell at once rather than queuing a repaint: it draws through a Graphics made
		/// from the flow chart's window handle and calls FCE_Paint directly, with the clip
		/// rectangle set to that cell's zoomed rectangle. Addresses outside the checked range are
		/// ignored.
		/// </summary>
		public override void RedrawCell(BlockAddress Address)
		{
			if (Address.Row >= FlowChartContainer.TopRow)
			{
				// The row test lets one row past BottomRow through, while the column test stops at
				// RightCol.
				if (Address.Row <= FlowChartContainer.BottomRow + 1)
				{
					if (Address.Col >= FlowChartContainer.LeftCol)
					{
						if (Address.Col <= FlowChartContainer.RightCol)
						{
							// The using block disposes this Graphics as soon as the paint call
							// returns.
							using (Graphics g = Graphics.FromHwnd(FlowChartContainer.FlowChart.Handle))
							{
								// _RedrawMode is set before the call and is not restored
								// afterwards, so it stays Cell after this method returns.
								_RedrawMode = RedrawModes.Cell;
								FCE_Paint(this, new PaintEventArgs(g, FlowChartContainer.CellRectangleZoom(Address.Row, Address.Col)));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Set all segments in this direction on this anchor
		/// of this cell to cross over
		/// </summary>
		/// <param name="TargetSegment">Segment to set</param>
		/// <param name="SetFlag">TRUE to set or false to clear</param>
		private void IPL_ToggleCrossOver(Segment TargetSegment, bool SetFlag)
		{
		    // Start.Address and End.Address may name different cells, so both cells' segment lists
		    // are scanned; when they name the same cell the second pass repeats the first and
		    // writes the same values again.
		    IPL_ToggleCrossOver(TargetSegment, _Cells[TargetSegment.End.Address].Segments, SetFlag);
                    IPL_ToggleCrossOver(TargetSegment, _Cells[TargetSegment.Start.Address].Segments, SetFlag);
        }

        /// <summary>
        /// Compares TargetSegment with every segment in one cell's list and, where a perpendicular
        /// segment meets it at the same address and anchor with no corner there, writes SetFlag to
        /// the CrossOver flag on the Left/Right side of that meeting. Up/Down segments never have
        /// their flags written here.
        /// </summary>
        private void IPL_ToggleCrossOver(Segment TargetSegment, List<Segment> SegmentCollection, bool SetFlag)
        {
            int Count; Segment CS; int i;

            Count = SegmentCollection.Count;
            for (i = 0; i < Count; i++)
            {
                CS = SegmentCollection[i];
                // Case one: CS ends where TargetSegment ends. TargetSegment may meet itself in the
                // list, but no segment is both horizontal and vertical, so that pair sets nothing.
                if (CS.End.Address == TargetSegment.End.Address && CS.End.Anchor == TargetSegment.End.Anchor)
                {
                    if (TargetSegment.Direction == Directions.Left || TargetSegment.Direction == Directions.Right)
                    {
                        if (CS.Direction == Directions.Up || CS.Direction == Directions.Down)
                        {
                            // Corner is set where consecutive segments change direction (see
                            // ResetCornersAndHopOvers), so a vertical line that turns at this
                            // anchor is not treated as crossing.
                            if (!CS.End.Corner)
                            {
                                TargetSegment.End.CrossOver = SetFlag;
                            }
                        }
                    }

					if((TargetSegment.Direction == Directions.Up || TargetSegment.Direction == Directions.Down) && (CS.Direction == Directions.Left || CS.Direction == Directions.Right))
					{
						if(!CS.End.Corner)
						{
							// When the target is vertical, the horizontal CS is flagged instead,
							// together with the segment after it in the list, whose Start is taken
							// as the same crossing point; this reads index i+1, so CS must not be
							// the last entry.
							SegmentCollection[i  ].End.CrossOver = SetFlag;
							SegmentCollection[i+1].Start.CrossOver = SetFlag;
						}
					}

                }
                else if (CS.End.Address == TargetSegment.Start.Address && CS.End.Anchor == TargetSegment.Start.Anchor)
                {
                    if (TargetSegment.Direction == Directions.Left || TargetSegment.Direction == Directions.Right)
                    {
                        if (CS.Direction == Directions.Up || CS.Direction == Directions.Down)
                        {
                            if (!CS.End.Corner)
                            {
                                TargetSegment.Start.CrossOver = SetFlag;
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Rebuilds Corner and CrossOver from scratch in three passes: clear both flags on both
		/// ends of each segment, mark corners on LoopBack connectors, then sweep every cell of the
		/// whole grid, visible or not, and flag horizontal segments that meet a vertical one at an
		/// anchor.
		/// </summary>
		private void ResetCornersAndHopOvers()
		{
			foreach (FCEConnector _fc in _FCEConnectors.Values)
			{
				if (_fc == null) { continue; }
				// Connectors whose first segment is DoLoop keep their existing flags.
				if (_fc[0].Type == LineTypes.DoLoop) { continue; }
				foreach (Segment _s in _fc)
				{
					_s.Start.Corner = false;
					_s.Start.CrossOver = false;
					_s.End.Corner = false;
					_s.End.CrossOver = false;
				}
			}

			Segment LastSegment;

			foreach (KeyValuePair<int, FCEConnector> pair in _FCEConnectors)
			{
				FCEConnector fCEConnector = pair.Value;
				if (fCEConnector == null) { continue; }
				// Empty connectors are skipped here before index 0 is read.
				if (fCEConnector.Count == 0) { continue; }
				// Only LoopBack connectors get corners back, so after the first pass every other
				// cleared connector ends this method with no corners.
				if (fCEConnector[0].Type == LineTypes.LoopBack)
				{
					LastSegment = fCEConnector[0];

					for (int i = 1; i < fCEConnector.Count; i++)
					{
						// A corner is any change of Direction between neighbours; e.g. Down, Down,
						// Right marks End of index 1 and Start of index 2, while Down, Down marks
						// nothing.
						if (fCEConnector[i].Direction != LastSegment.Direction)
						{
							LastSegment.End.Corner = true;
							fCEConnector[i].Start.Corner = true;
						}
						LastSegment = fCEConnector[i];
					}
				}
			}

			List<Segment> SegmentList;
			bool Repeat;
			bool FoundOne;

			List<Anchors> SweeperList = new List<Anchors>();

			// Each of the nine anchor positions of a cell is checked in turn.
			SweeperList.AddRange(new Anchors[]{Anchors.TopLeft  ,
						           Anchors.TopCenter  ,
						           Anchors.TopRight  ,
						           Anchors.Left  ,
						           Anchors.Center ,
						           Anchors.Right  ,
						           Anchors.BottomLeft  ,
						           Anchors.BottomCenter  ,
						           Anchors.BottomRight});

			#region Look for any anchors that may need to be crossed over
			BlockAddress Address = new BlockAddress();
			// The grid walk covers every row and column of the chart, so the work grows with the
			// full grid size times nine anchors.
			for (int Row = 0; Row < FlowChartContainer.NumberOfRows; Row++)
			{
				for (int Col = 0; Col < FlowChartContainer.NumberOfCols; Col++)
				{
					Address.SetRowCol(Row, Col);
					if (!_Cells.IsEmpty(Address) && _Cells[Address].Segments.Count > 0)
					{
						foreach (Anchors Anchor in SweeperList)
						{
							#region Initialize the return List
							// Gathers the cell's segments that start or end at this anchor in this
							// cell; a segment is added once even when both of its ends qualify.
							SegmentList = new List<Segment>();
							foreach (Segment S in _Cells[Row, Col].Segments)
							{
								if ((S.Start.Anchor == Anchor && S.Start.Address == Address) ||
									(S.End.Anchor == Anchor && S.End.Address == Address))
								{
									SegmentList.Add(S);
								}
							}
							#endregion

							#region Removed all Corners

							// Each removal loop deletes one match and breaks out of foreach before
							// the list is read again, since removing from a List<T> during foreach
							// makes the enumerator throw; the do/while restarts the scan until a
							// pass removes nothing.
							do
							{
								Repeat = false;

								foreach (Segment S in SegmentList)
								{
									// Segments that turn at this anchor are dropped, so a line
									// bending here never counts as crossing.
									if ((S.Start.Corner && S.Start.Anchor == Anchor && S.Start.Address == Address) || (S.End.Corner && S.End.Anchor == Anchor && S.End.Address == Address))
									{
										SegmentList.Remove(S);
										Repeat = true;
										break;
									}
								}
							}

							while (Repeat);

							#endregion

							#region Removed the Diagonal Segments

							Repeat = false;
							do
							{
								Repeat = false;
								foreach (Segment S in SegmentList)
								{
									// Normal-type segments are dropped and never receive CrossOver
									// from this sweep.
									if (S.Type == LineTypes.Normal)
									{
										SegmentList.Remove(S);
										Repeat = true;
										break;
									}
								}
							} while (Repeat);

							#endregion

							#region Removes the condition segements
							Repeat = false;
							do
							{
								Repeat = false;
								foreach (Segment S in SegmentList)
								{
									// DoLoop segments are dropped as well, matching the first
									// pass, which left their flags alone.
									if (S.Type == LineTypes.DoLoop)
									{
										SegmentList.Remove(S);
										Repeat = true;
										break;
									}
								}
							} while (Repeat);

							#endregion

							#region Isolates those segments that connect to this anchor

							// Up/Down segments are removed next, and removing any of them sets
							// FoundOne, because every gathered segment already has its start or
							// end at this anchor; whatever is left is not Up or Down.
							FoundOne = false;
							do
							{
								Repeat = false;

								foreach (Segment S in SegmentList)
								{
									if (S.Direction == Directions.Up || S.Direction == Directions.Down)
									{
										SegmentList.Remove(S);
										Repeat = true;
										if (S.End.Anchor == Anchor || S.Start.Anchor == Anchor)
										{
											FoundOne = true;
										}
										break;
									}
								}

							} while (Repeat);

							// A crossing is flagged only when both kinds met here; e.g. at Center
							// with one Up segment of one connector plus Left→Center and
							// Center→Right of another, the Up one is removed, FoundOne becomes
							// true, and the two horizontal segments get CrossOver at their Center
							// ends.
							if (FoundOne && SegmentList.Count > 0)
							{
								foreach (Segment S in SegmentList)
								{
									// Only the anchor is compared when setting the flag, not the
									// address.
									if (S.Start.Anchor == Anchor)
									{
										S.Start.CrossOver = true;
									}
									if (S.End.Anchor == Anchor)
									{
										S.End.CrossOver = true;
									}
								}
							}
							#endregion
						}
					}
				}
			}

			#endregion
		}

		// return a collection of rout around paths
		private List<InCellRouteAround> IPL_TestInCellRouteAround(Cell targetCell)
		{
			// The first pass pairs up straight runs through the cell's Center: one segment ends at
			// Center and another of the same connector leaves from Center to the opposite side, in
			// four orientations. The second pass gives each pair a free side of the cell, and a
			// last check makes the result all or nothing.
			List<InCellRouteAround> InCellRouteAroundList = new List<InCellRouteAround>();
			foreach(Segment s1 in targetCell.Segments)
			{
				// Only the Left→Center case breaks after its first partner; the other three cases
				// add one entry for every matching partner.
				if(s1.Start.Anchor == Anchors.Left && s1.End.Anchor == Anchors.Center)
				{
					foreach(Segment s2 in targetCell.Segments)
					{
						if((s2.Start.Anchor == Anchors.Center) &&  (s2.End.Anchor == Anchors.Right) && (s2.ConnectorID == s1.ConnectorID))
						{
							InCellRouteAround RouteAround = new InCellRouteAround();
							RouteAround.Segments.Add(s1);
							RouteAround.Segments.Add(s2);
							RouteAround.ConnectorNumber = s1.ConnectorID;
							RouteAround.Type = MoveableRouteTypes.HorizontalLeft2Right;
							InCellRouteAroundList.Add(RouteAround);
							break;
						}
					}
				}
				if((s1.Start.Anchor == Anchors.Right) && (s1.End.Anchor == Anchors.Center))
				{
					foreach(Segment s2 in targetCell.Segments)
					{
						if((s2.Start.Anchor == Anchors.Center) && (s2.End.Anchor == Anchors.Left) && (s2.ConnectorID  == s1.ConnectorID))
						{
							InCellRouteAround RouteAround = new InCellRouteAround();
							RouteAround.Segments.Add(s1);
							RouteAround.Segments.Add(s2);
							RouteAround.ConnectorNumber = s1.ConnectorID;
							RouteAround.Type = MoveableRouteTypes.HorizontalRight2Left;
							InCellRouteAroundList.Add(RouteAround);
						}
					}
				}

				if(s1.Start.Anchor == Anchors.TopCenter && s1.End.Anchor == Anchors.Center)
				{
					foreach(Segment s2 in targetCell.Segments)
					{
						if((s2.Start.Anchor == Anchors.Center) && (s2.End.Anchor == Anchors.BottomCenter) && (s2.ConnectorID == s1.ConnectorID))
						{
							InCellRouteAround RouteAround = new InCellRouteAround();
							RouteAround.Segments.Add(s1);
							RouteAround.Segments.Add(s2);
							RouteAround.ConnectorNumber = s1.ConnectorID;
							RouteAround.Type = MoveableRouteTypes.VerticalTopToBottom;
							InCellRouteAroundList.Add(RouteAround);
						}
					}
				}
				if((s1.Start.Anchor == Anchors.BottomCenter) && (s1.End.Anchor == Anchors.Center))
				{
					foreach(Segment s2 in targetCell.Segments)
					{
						if((s2.Start.Anchor == Anchors.Center) && (s2.End.Anchor == Anchors.TopCenter) && (s2.ConnectorID  == s1.ConnectorID))
						{
							InCellRouteAround RouteAround = new InCellRouteAround();
							RouteAround.Segments.Add(s1);
							RouteAround.Segments.Add(s2);
							RouteAround.ConnectorNumber = s1.ConnectorID;
							RouteAround.Type = MoveableRouteTypes.VerticalBottomToTop;
							InCellRouteAroundList.Add(RouteAround);
						}
					}
				}
			}

			// Second pass: for each pair, try one side of the cell, then the opposite side if the
			// first was not taken.
			foreach(InCellRouteAround RouteAround in InCellRouteAroundList)
			{
				switch (RouteAround.Type)
				{
					case MoveableRouteTypes.HorizontalLeft2Right:
						// route top left to right
						if(!IPL_SegmentExistsInCell(targetCell, Anchors.TopLeft, Anchors.Left, Directions.Down))
						{
							if(!IPL_SegmentExistsInCell(targetCell, Anchors.TopCenter, Anchors.TopLeft, Directions.Right))
							{
								if(!IPL_SegmentExistsInCell(targetCell, Anchors.TopRight, Anchors.TopCenter, Directions.Right))
								{
									if(!IPL_SegmentExistsInCell(targetCell, Anchors.Right, Anchors.TopRight, Directions.Up))
									{
										// Test blocks a side that another entry already holds in
										// the opposite direction; e.g. once a Right2Left pair
										// holds AcrossTheTopRightLeft, a Left2Right pair may not
										// take the top and falls to the bottom. Entries are
										// handled in list order, so earlier ones get first pick.
										bool Test = false;
										foreach(InCellRouteAround RouteAround2 in InCellRouteAroundList)
										{
											if(RouteAround2.OpenRoute == InCellRoutes.AcrossTheTopRightLeft)
											{
												Test = true;
												break;
											}
										}
										if(!Test)
										{
											RouteAround.OpenRoute = InCellRoutes.AcrossTheTopLeftRight;
											// The detour is stored as four direction steps, to be
											// expanded into segments from the pair's start anchor
											// by IPL_AutoRoute_DetailedRoute when it is applied.
											RouteAround.RouteAround = new AutoRouteNS.RouteList(new Directions[] { Directions.Down, Directions.Right, Directions.Right, Directions.Up });
										}
									}
								}
							}
						}
						// route bottom left to right
						if(RouteAround.OpenRoute == InCellRoutes.AllBlocked)
						{
							// The bottom side is tried only while OpenRoute still equals
							// AllBlocked, so a pair that got the top keeps it.
							if(!IPL_SegmentExistsInCell(targetCell, Anchors.BottomLeft, Anchors.Left, Directions.Up))
							{
								if(!IPL_SegmentExistsInCell(targetCell, Anchors.BottomCenter, Anchors.BottomLeft, Directions.Right))
								{
									if(!IPL_SegmentExistsInCell(targetCell, Anchors.BottomRight, Anchors.BottomCenter, Directions.Right))
									{
										if(!IPL_SegmentExistsInCell(targetCell, Anchors.Right, Anchors.BottomRight, Directions.Down))
										{
											bool Test = false;
											foreach(InCellRouteAround RouteAround2 in InCellRouteAroundList)
											{
												if(RouteAround2.OpenRoute == InCellRoutes.AcrossTheBottomRightLeft)
												{
													Test = true;
													break;
												}
											}
											if(!Test)
											{
												RouteAround.OpenRoute = InCellRoutes.AcrossTheBottomLeftRight;
												RouteAround.RouteAround = new AutoRouteNS.RouteList(new Directions[] { Directions.Up, Directions.Right, Directions.Right, Directions.Down });
											}
										}
									}
								}
							}
						}
						break;
					case MoveableRouteTypes.HorizontalRight2Left:
						// route top right to left
						if(!IPL_SegmentExistsInCell(targetCell, Anchors.TopRight, Anchors.Right, Directions.Down))
						{
							if(!IPL_SegmentExistsInCell(targetCell, Anchors.TopCenter, Anchors.TopRight, Directions.Left))
							{
								if(!IPL_SegmentExistsInCell(targetCell, Anchors.TopLeft, Anchors.TopCenter, Directions.Left))
								{
									if(!IPL_SegmentExistsInCell(targetCell, Anchors.Left, Anchors.TopLeft, Directions.Up))
									{
										bool Test = false;
										foreach(InCellRouteAround RouteAround2 in InCellRouteAroundList)
										{
											if(RouteAround2.OpenRoute == InCellRoutes.AcrossTheTopLeftRight)
											{
												Test = true;
												break;
											}
										}
										if(!Test)
										{
											RouteAround.OpenRoute = InCellRoutes.AcrossTheTopRightLeft;
											RouteAround.RouteAround = new AutoRouteNS.RouteList(new Directions[] { Directions.Down, Directions.Left, Directions.Left, Directions.Up });
										}
									}
								}
							}
						}
						// route bottom right to left
						if(RouteAround.OpenRoute == InCellRoutes.AllBlocked)
						{
							if(!IPL_SegmentExistsInCell(targetCell, Anchors.BottomRight, Anchors.Right, Directions.Down))
							{
								if(!IPL_SegmentExistsInCell(targetCell, Anchors.BottomCenter, Anchors.BottomRight, Directions.Left))
								{
									if(!IPL_SegmentExistsInCell(targetCell, Anchors.BottomLeft, Anchors.BottomCenter, Directions.Left))
									{
										if(!IPL_SegmentExistsInCell(targetCell, Anchors.BottomLeft, Anchors.Left, Directions.Up))
										{
											bool Test = false;
											foreach(InCellRouteAround RouteAround2 in InCellRouteAroundList)
											{
												if(RouteAround2.OpenRoute == InCellRoutes.AcrossTheBottomLeftRight)
												{
													Test = true;
													break;
												}
											}
											if(!Test)
											{
												RouteAround.OpenRoute = InCellRoutes.AcrossTheBottomRightLeft;
												RouteAround.RouteAround = new AutoRouteNS.RouteList(new Directions[] { Directions.Up, Directions.Left, Directions.Left, Directions.Down });
											}
										}
									}
								}
							}
						}
						break;
					case MoveableRouteTypes.VerticalTopToBottom:
						// route left top to bottom
						if(!IPL_SegmentExistsInCell(targetCell, Anchors.TopLeft, Anchors.TopCenter, Directions.Right))
						{
							if(!IPL_SegmentExistsInCell(targetCell, Anchors.Left, Anchors.TopLeft, Directions.Up))
							{
								if(!IPL_SegmentExistsInCell(targetCell, Anchors.BottomLeft, Anchors.Left, Directions.Up))
								{
									if(!IPL_SegmentExistsInCell(targetCell, Anchors.BottomCenter, Anchors.BottomLeft, Directions.Left))
									{
										bool Test = false;
										foreach(InCellRouteAround RouteAround2 in InCellRouteAroundList)
										{
											if(RouteAround2.OpenRoute == InCellRoutes.AcrossTheLeftSideBottomTop)
											{
												Test = true;
												break;
											}
										}
										if(!Test)
										{
											RouteAround.OpenRoute = InCellRoutes.AcrossTheLeftSideTopBottom;
											RouteAround.RouteAround = new AutoRouteNS.RouteList(new Directions[] { Directions.Left, Directions.Down, Directions.Down, Directions.Right });
										}
									}
								}
							}
						}
						// route right top to bottom
						if(RouteAround.OpenRoute == InCellRoutes.AllBlocked)
						{
							if(!IPL_SegmentExistsInCell(targetCell, Anchors.TopRight, Anchors.TopCenter, Directions.Left))
							{
								if(!IPL_SegmentExistsInCell(targetCell, Anchors.Right, Anchors.TopRight, Directions.Up))
								{
									if(!IPL_SegmentExistsInCell(targetCell, Anchors.BottomRight, Anchors.Right, Directions.Up))
									{
										if(!IPL_SegmentExistsInCell(targetCell, Anchors.BottomCenter, Anchors.BottomRight, Directions.Right))
										{
											bool Test = false;
											foreach(InCellRouteAround RouteAround2 in InCellRouteAroundList)
											{
												if(RouteAround2.OpenRoute == InCellRoutes.AcrossTheRightSideBottomTop)
												{
													Test = true;
													break;
												}
											}
											if(!Test)
											{
												RouteAround.OpenRoute = InCellRoutes.AcrossTheRightSideTopBottom;
												RouteAround.RouteAround = new AutoRouteNS.RouteList(new Directions[] { Directions.Right, Directions.Down, Directions.Down, Directions.Left });
											}
										}
									}
								}
							}
						}
						break;
					case MoveableRouteTypes.VerticalBottomToTop:
						// route left bottom to top
						if(!IPL_SegmentExistsInCell(targetCell, Anchors.BottomLeft, Anchors.BottomCenter, Directions.Right))
						{
							if(!IPL_SegmentExistsInCell(targetCell, Anchors.Left, Anchors.BottomLeft, Directions.Down))
							{
								if(!IPL_SegmentExistsInCell(targetCell, Anchors.TopLeft, Anchors.Left, Directions.Down))
								{
									if(!IPL_SegmentExistsInCell(targetCell, Anchors.TopCenter, Anchors.TopLeft, Directions.Left))
									{
										bool Test = false;
										foreach(InCellRouteAround RouteAround2 in InCellRouteAroundList)
										{
											if(RouteAround2.OpenRoute == InCellRoutes.AcrossTheLeftSideTopBottom)
											{
												Test = true;
												break;
											}
										}
										if(!Test)
										{
											RouteAround.OpenRoute = InCellRoutes.AcrossTheLeftSideBottomTop;
											RouteAround.RouteAround = new AutoRouteNS.RouteList(new Directions[] { Directions.Left, Directions.Up, Directions.Up, Directions.Right });
										}
									}
								}
							}
						}
						// route right bottom to top
						if(RouteAround.OpenRoute == InCellRoutes.AllBlocked)
						{
							if(!IPL_SegmentExistsInCell(targetCell, Anchors.BottomRight, Anchors.BottomCenter, Directions.Left))
							{
								if(!IPL_SegmentExistsInCell(targetCell, Anchors.Right, Anchors.BottomRight, Directions.Down))
								{
									if(!IPL_SegmentExistsInCell(targetCell, Anchors.TopRight, Anchors.Right, Directions.Down))
									{
										if(!IPL_SegmentExistsInCell(targetCell, Anchors.TopCenter, Anchors.TopRight, Directions.Right))
										{
											bool Test = false;
											foreach(InCellRouteAround RouteAround2 in InCellRouteAroundList)
											{
												if(RouteAround2.OpenRoute == InCellRoutes.AcrossTheRightSideTopBottom)
												{
													Test = true;
													break;
												}
											}
											if(!Test)
											{
												RouteAround.OpenRoute = InCellRoutes.AcrossTheRightSideBottomTop;
												RouteAround.RouteAround = new AutoRouteNS.RouteList(new Directions[] { Directions.Right, Directions.Up, Directions.Up, Directions.Left });
											}
										}
									}
								}
							}
						}
						break;
				}
			}

			// If any pair found no free side, the whole list is dropped and an empty list
			// returned, so a caller detours every straight run in the cell or none; an empty list
			// also results when no pair was found at all.
			foreach(InCellRouteAround RouteAround in InCellRouteAroundList)
			{
				if(RouteAround.OpenRoute == InCellRoutes.AllBlocked)
				{
					return new List<InCellRouteAround>();
				}
			}
			return InCellRouteAroundList;
		}

		/// <summary>
		/// Replaces each pair's two straight segments with its detour, editing both the cell's
		/// Segments and the connector's list in _FCEConnectors so the two stay in step. Pairs whose
		/// connector is not a key in _FCEConnectors are skipped in both passes.
		/// </summary>
		private void IPL_ApplyInCellRouteAround(Cell targetCell,
            List<InCellRouteAround> RouteAround,
            bool StartRecorder)
		{
			foreach(InCellRouteAround _RouteAround in RouteAround)
			{
				// Segment1 and Segment2 are looked up again in the cell's current list by
				// connector and anchors; when more than one segment matches, the last one found
				// wins.
				foreach(Segment s in targetCell.Segments)
				{
					if(s.ConnectorID == _RouteAround.ConnectorNumber && _FCEConnectors.ContainsKey(_RouteAround.ConnectorNumber))
					{
						switch(_RouteAround.Type)
						{
							case MoveableRouteTypes.HorizontalLeft2Right:
								if(s.Start.Anchor == Anchors.Left && s.End.Anchor == Anchors.Center)
								{
									_RouteAround.Segment1 = s;
								}
								if((s.Start.Anchor == Anchors.Center) && (s.End.Anchor == Anchors.Right))
								{
									_RouteAround.Segment2 = s;
								}
								break;
							case MoveableRouteTypes.HorizontalRight2Left:
								if(s.Start.Anchor == Anchors.Right && s.End.Anchor == Anchors.Center)
								{
									_RouteAround.Segment1 = s;
								}
								if((s.Start.Anchor == Anchors.Center) && (s.End.Anchor == Anchors.Left))
								{
									_RouteAround.Segment2 = s;
								}
								break;
							case MoveableRouteTypes.VerticalTopToBottom:
								if(s.Start.Anchor == Anchors.TopCenter && s.End.Anchor == Anchors.Center)
								{
									_RouteAround.Segment1 = s;
								}
								if((s.Start.Anchor == Anchors.Center) && (s.End.Anchor == Anchors.BottomCenter))
								{
									_RouteAround.Segment2 = s;
								}
								break;
							case MoveableRouteTypes.VerticalBottomToTop:
								if(s.Start.Anchor == Anchors.BottomCenter && s.End.Anchor == Anchors.Center)
								{
									_RouteAround.Segment1 = s;
								}
								if((s.Start.Anchor == Anchors.Center) && (s.End.Anchor == Anchors.TopCenter))
								{
									_RouteAround.Segment2 = s;
								}
								break;
						}
					}
				}
			}
			foreach(InCellRouteAround _RouteAround in RouteAround)
			{
				if(_FCEConnectors.ContainsKey(_RouteAround.ConnectorNumber))
				{
					// Segment2 is removed from both lists before Segment1 is replaced, so only the
					// detour remains where the two halves were.
					targetCell.Segments.Remove(_RouteAround.Segment2);
					_FCEConnectors[_RouteAround.ConnectorNumber].Remove(_RouteAround.Segment2);

					// The detour starts at this cell's address and at Segment1's start anchor, the
					// anchor where the straight run entered the cell.
					DetailedRoute Route = IPL_AutoRoute_DetailedRoute(_RouteAround.RouteAround, targetCell.Address, _RouteAround.Segment1.Start.Anchor, false);
					foreach(Segment s in Route.Segments)
					{
						// Segments built by the router are tagged with the pair's connector number
						// so later lookups by ConnectorID, such as the ones above, find them.
						s.ConnectorID = _RouteAround.ConnectorNumber;
					}
					// The same detour segment objects are spliced into both the connector list and
					// the cell list.
					ReplaceSegment(_FCEConnectors[_RouteAround.ConnectorNumber], _RouteAround.Segment1, Route.Segments);
					ReplaceSegment(targetCell.Segments, _RouteAround.Segment1, Route.Segments);
				}
			}
		}

		/// <summary>
		/// Applies a detour to a bare RouteList rather than to stored segments: it expands the
		/// directions into segments from the start address and anchor, swaps the straight run
		/// through the cell for the detour, and flattens the result back to one direction per
		/// segment. This method itself edits only its local lists.
		/// </summary>
		private AutoRouteNS.RouteList IPL_ApplyInCellRouteAroundToRoute(AutoRouteNS.RouteList Route, BlockAddress StartAddress, Anchors StartAnchor, InCellRouteAround RouteAround)
		{

			DetailedRoute currentRoute = IPL_AutoRoute_DetailedRoute(Route, StartAddress, StartAnchor, false);
			Segment s1 = Segment.Empty;
			Segment s2 = Segment.Empty;
			foreach(Segment s in currentRoute.Segments)
			{
				// Only segments whose ConnectorID equals the pair's connector number are
				// considered.
				if(s.ConnectorID == RouteAround.ConnectorNumber)
				{
					switch(RouteAround.Type)
					{
						case MoveableRouteTypes.HorizontalLeft2Right:
							if(s.Start.Anchor == Anchors.Left && s.End.Anchor == Anchors.Center)
							{
								s1 = s;
							}
							if((s.Start.Anchor == Anchors.Center) && (s.End.Anchor == Anchors.Right))
							{
								s2 = s;
							}
							break;
						case MoveableRouteTypes.HorizontalRight2Left:
							if(s.Start.Anchor == Anchors.Right && s.End.Anchor == Anchors.Center)
							{
								s1 = s;
							}
							if((s.Start.Anchor == Anchors.Center) && (s.End.Anchor == Anchors.Left))
							{
								s2 = s;
							}
							break;
						case MoveableRouteTypes.VerticalTopToBottom:
							if(s.Start.Anchor == Anchors.TopCenter && s.End.Anchor == Anchors.Center)
							{
								s1 = s;
							}
							if((s.Start.Anchor == Anchors.Center) && (s.End.Anchor == Anchors.BottomCenter))
							{
								s2 = s;
							}
							break;
						case MoveableRouteTypes.VerticalBottomToTop:
							if(s.Start.Anchor == Anchors.BottomCenter && s.End.Anchor == Anchors.Center)
							{
								s1 = s;
							}
							if((s.Start.Anchor == Anchors.Center) && (s.End.Anchor == Anchors.TopCenter))
							{
								s2 = s;
							}
							break;
					}
				}
				// The scan stops as soon as both halves have been found.
				if(s1 != Segment.Empty && s2 != Segment.Empty)
				{
					break;
				}
			}
			// s2 is dropped and s1 is replaced by the detour, which starts at s1's own start
			// address and anchor.
			currentRoute.Segments.Remove(s2);
			DetailedRoute newRoute = IPL_AutoRoute_DetailedRoute(RouteAround.RouteAround, s1.Start.Address, s1.Start.Anchor, false);
			ReplaceSegment(currentRoute.Segments, s1, newRoute.Segments);

			// Example: if the run through the cell was Right, Right and the detour expands to four
			// segments Down, Right, Right, Up, those four directions take the place of the two,
			// making the route two steps longer.
			AutoRouteNS.RouteList _Route = new AutoRouteNS.RouteList();
			foreach(Segment segment in currentRoute.Segments)
			{
				_Route.Add(segment.Direction);
			}

			return _Route;
		}

		/// <summary>
		/// Match needs the same start anchor, end anchor and direction; addresses are not compared,
		/// so any segment in this cell's list counts, and a segment running the same edge the other
		/// way does not.
		/// </summary>
		private bool IPL_SegmentExistsInCell(Cell targetCell, Anchors StartAnchor, Anchors EndAnchor, Directions Direction)
		{
			if(targetCell.Segments.Count == 0) { return false; }
			foreach(Segment s in targetCell.Segments)
			{
				if(s.Start.Anchor == StartAnchor && s.End.Anchor == EndAnchor && s.Direction == Direction)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Clears the hot zone of every visible cell that has one
		/// </summary>
		/// <param name="Hotties">Keeps a record of cleared cells</param>
		private void ClearHots(RedrawCellList Hotties)
		{
			// Unlike RedrawCell, the row range here stops at BottomRow; both bounds are inclusive
			// through the +1 on the maximum.
			int Rmax = FlowChartContainer.BottomRow + 1;
			int Cmax = FlowChartContainer.RightCol + 1;

			for (int Row = FlowChartContainer.TopRow; Row < Rmax; Row++)
			{
				for (int Col = FlowChartContainer.LeftCol; Col < Cmax; Col++)
				{
					if (!_Cells.IsEmpty(Row, Col) && _Cells[Row, Col].HotZone != Anchors.None)
					{
						_Cells[Row, Col].HotZone = Anchors.None;
						// Only cells whose HotZone actually changed are added, so Hotties lists
						// exactly the cells this call changed.
						Hotties.Add(new BlockAddress(Row, Col));
					}
				}
			}
		}
		#endregion
	}
	#endregion
}
