/*
 * Reroutes connector wires that pass straight through a cell's center so they run around one edge
 * of the cell, and lays out and wraps the text drawn inside blocks. IPL_TestInCellRouteAround
 * finds the pass-through pairs in a cell and picks a free side for each.
 * IPL_ApplyInCellRouteAround then rewrites the cell and its connector, or
 * IPL_ApplyInCellRouteAroundToRoute rewrites a direction list before it is drawn. Text layout goes
 * from Layout_AllText or Layout_BlockText into Layout_CellText, and wrapping uses Layout_SplitText
 * followed by TruncateSplitText. The rest clears hot zones, deletes all connectors and resets the
 * drawing mode.
 */
namespace NanoProject.UI
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using NanoProject.Blocks;
	using NanoProject.UI.LogicEditor;
	using LogicEditorBase = NanoProject.UI.LogicEditor.FrmLogicEditorBase;
	using System.Drawing;
	using System.Windows.Forms.VisualStyles;

	public sealed partial class FrmLadderDiagramEditor : LogicEditorBase
	{
		/// <summary>
		/// Returns every center-crossing segment pair in the cell, each with a chosen detour side,
		/// or an empty list if any pair has no free side. The result is all-or-nothing, so a caller
		/// either reroutes every pair or none.
		/// </summary>
		private List<InCellRouteAround> IPL_TestInCellRouteAround(LogicEditor.Cell targetCell)
		{
			List<InCellRouteAround> routeAroundList = new List<InCellRouteAround>();

			// Pass one pairs each segment that runs from an edge anchor into Center with a segment
			// of the same connector that runs from Center to the opposite edge anchor. For
			// example, Right→Center plus Center→Left on connector 7 becomes one
			// HorizontalLeft2Right entry with ConnectorNumber 7.
			var startEnum = targetCell.Segments.GetEnumerator();
			IEnumerator<Segment> endEnum = null;
			while (startEnum.MoveNext())
			{
				if (startEnum.Current.Start.Anchor == Anchors.Right &&
					startEnum.Current.End.Anchor == Anchors.Center)
				{
					// A new enumerator is taken so that the partner search scans all of the cell's
					// segments from the start, independent of the outer position.
					endEnum = targetCell.Segments.GetEnumerator();
					while (endEnum.MoveNext())
					{
						if (endEnum.Current.Start.Anchor == Anchors.Center &&
							endEnum.Current.End.Anchor == Anchors.Left &&
							endEnum.Current.ConnectorID == startEnum.Current.ConnectorID)
						{
							InCellRouteAround routeAround = new InCellRouteAround();
							routeAround.Segments.Add(startEnum.Current);
							routeAround.Segments.Add(endEnum.Current);
							routeAround.ConnectorNumber = startEnum.Current.ConnectorID;
							routeAround.Type = MoveableRouteTypes.HorizontalLeft2Right;
							routeAroundList.Add(routeAround);
							// Stops at the first matching partner for this start segment, so at
							// most one entry is added per Right→Center segment.
							break;
						}
					}
				}

				if (startEnum.Current.Start.Anchor == Anchors.Left &&
					startEnum.Current.End.Anchor == Anchors.Center)
				{
					// The other three pass-through shapes use the same search but keep scanning
					// after a match, so each matching partner adds its own entry.
					endEnum = targetCell.Segments.GetEnumerator();
					while (endEnum.MoveNext())
					{
						if (endEnum.Current.Start.Anchor == Anchors.Center &&
							endEnum.Current.End.Anchor == Anchors.Right &&
							endEnum.Current.ConnectorID == startEnum.Current.ConnectorID)
						{
							InCellRouteAround routeAround = new InCellRouteAround();
							routeAround.Segments.Add(startEnum.Current);
							routeAround.Segments.Add(endEnum.Current);
							routeAround.ConnectorNumber = startEnum.Current.ConnectorID;
							routeAround.Type = MoveableRouteTypes.HorizontalRight2Left;
							routeAroundList.Add(routeAround);
						}
					}
				}

				if (startEnum.Current.Start.Anchor == Anchors.TopCenter &&
					startEnum.Current.End.Anchor == Anchors.Center)
				{
					endEnum = targetCell.Segments.GetEnumerator();
					while (endEnum.MoveNext())
					{
						if (endEnum.Current.Start.Anchor == Anchors.Center &&
							endEnum.Current.End.Anchor == Anchors.BottomCenter &&
							endEnum.Current.ConnectorID == startEnum.Current.ConnectorID)
						{
							InCellRouteAround routeAround = new InCellRouteAround();
							routeAround.Segments.Add(startEnum.Current);
							routeAround.Segments.Add(endEnum.Current);
							routeAround.ConnectorNumber = startEnum.Current.ConnectorID;
							routeAround.Type = MoveableRouteTypes.VerticalTopToBottom;
							routeAroundList.Add(routeAround);
						}
					}
				}

				if (startEnum.Current.Start.Anchor == Anchors.BottomCenter &&
					startEnum.Current.End.Anchor == Anchors.Center)
				{
					endEnum = targetCell.Segments.GetEnumerator();
					while (endEnum.MoveNext())
					{
						if (endEnum.Current.Start.Anchor == Anchors.Center &&
							endEnum.Current.End.Anchor == Anchors.TopCenter &&
							endEnum.Current.ConnectorID == startEnum.Current.ConnectorID)
						{

							InCellRouteAround routeAround = new InCellRouteAround();
							routeAround.Segments.Add(startEnum.Current);
							routeAround.Segments.Add(endEnum.Current);
							routeAround.ConnectorNumber = startEnum.Current.ConnectorID;
							routeAround.Type = MoveableRouteTypes.VerticalBottomToTop;
							routeAroundList.Add(routeAround);
						}
					}
				}
			}

			// Pass two picks a detour side for each pair. A side is usable only when none of its
			// four edge segments already exists in the cell, and when no earlier pair has already
			// claimed the same side in the opposite direction.
			foreach (InCellRouteAround routeAround in routeAroundList)
			{
				switch (routeAround.Type)
				{
					case MoveableRouteTypes.HorizontalLeft2Right:
						// Top side for a left-to-right pass: each of the four edge legs, from
						// Right up to TopRight across to TopLeft and down to Left, must be free in
						// the direction checked.
						if (!IPL_SegmentExistsInCell(targetCell,
													Anchors.TopRight,
													Anchors.Right,
													Directions.Down)
						   &&
						   !IPL_SegmentExistsInCell(targetCell,
													Anchors.TopCenter,
													Anchors.TopRight,
													Directions.Right)
						   &&
						   !IPL_SegmentExistsInCell(targetCell,
													Anchors.TopLeft,
													Anchors.TopCenter,
													Directions.Right)
						   &&
						   !IPL_SegmentExistsInCell(targetCell,
													Anchors.Left,
													Anchors.TopLeft,
													Directions.Up))
						{
							// This scans the whole list, so any pair that was already given the
							// top side running right-to-left blocks this one from taking it.
							bool anyAlreadyRouted = false;
							foreach (InCellRouteAround routeAround1 in routeAroundList)
							{
								if (routeAround1.OpenRoute == InCellRoutes.AcrossTheTopRightLeft)
								{
									anyAlreadyRouted = true;
								}
							}

							if (anyAlreadyRouted == false)
							{
								routeAround.OpenRoute = InCellRoutes.AcrossTheTopLeftRight;
								// Stores the four-step direction list that
								// IPL_AutoRoute_DetailedRoute later turns into segments, starting
								// from the first segment's start anchor.
								routeAround.RouteAround =
									new AutoRouteNS.RouteList(Directions.Down, Directions.Right, Directions.Right,
															  Directions.Up);
							}
						}

						// The bottom side is tried only if OpenRoute still reads AllBlocked, which
						// means the top side was not assigned above.
						if (routeAround.OpenRoute == InCellRoutes.AllBlocked &&
							!IPL_SegmentExistsInCell(targetCell,
													Anchors.BottomRight,
													Anchors.Right,
													Directions.Up)
						   &&
						   !IPL_SegmentExistsInCell(targetCell,
													Anchors.BottomCenter,
													Anchors.BottomRight,
													Directions.Right)
						   &&
						   !IPL_SegmentExistsInCell(targetCell,
													Anchors.BottomLeft,
													Anchors.BottomCenter,
													Directions.Right)
						   &&
						   !IPL_SegmentExistsInCell(targetCell,
													Anchors.Left,
													Anchors.BottomLeft,
													Directions.Down))
						{
							bool anyAlreadyRouted = false;
							foreach (InCellRouteAround routeAround1 in routeAroundList)
							{
								if (routeAround1.OpenRoute == InCellRoutes.AcrossTheBottomRightLeft)
								{
									anyAlreadyRouted = true;
								}
							}

							if (anyAlreadyRouted == false)
							{
								routeAround.OpenRoute = InCellRoutes.AcrossTheBottomLeftRight;
								routeAround.RouteAround =
									new AutoRouteNS.RouteList(Directions.Up, Directions.Right, Directions.Right,
															  Directions.Down);
							}
						}
						break;
					case MoveableRouteTypes.HorizontalRight2Left:
						// Mirrors the left-to-right case with Left as the entry anchor. The top
						// edge legs are checked in the leftward direction.
						if (!IPL_SegmentExistsInCell(targetCell,
													 Anchors.TopLeft,
													 Anchors.Left,
													 Directions.Down)
							&&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.TopCenter,
													 Anchors.TopLeft,
													 Directions.Left)
							&&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.TopRight,
													 Anchors.TopCenter,
													 Directions.Left)
							&&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.Right,
													 Anchors.TopRight,
													 Directions.Up))
						{
							bool anyAlreadyRouted = false;
							foreach (InCellRouteAround routeAround1 in routeAroundList)
							{
								if (routeAround1.OpenRoute == InCellRoutes.AcrossTheTopLeftRight)
								{
									anyAlreadyRouted = true;
								}
							}

							if (anyAlreadyRouted == false)
							{
								routeAround.OpenRoute = InCellRoutes.AcrossTheTopRightLeft;
								routeAround.RouteAround =
									new AutoRouteNS.RouteList(Directions.Down, Directions.Left, Directions.Left,
															  Directions.Up);
							}
						}

						// Bottom-side alternative for the right-to-left pass. It is tried only if
						// the top side was not taken.
						if (routeAround.OpenRoute == InCellRoutes.AllBlocked &&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.BottomLeft,
													 Anchors.Left,
													 Directions.Up)
							&&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.BottomCenter,
													 Anchors.BottomLeft,
													 Directions.Left)
							&&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.BottomRight,
													 Anchors.BottomCenter,
													 Directions.Left)
							&&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.BottomRight,
													 Anchors.Right,
													 Directions.Up))
						{
							bool anyAlreadyRouted = false;
							foreach (InCellRouteAround routeAround1 in routeAroundList)
							{
								if (routeAround1.OpenRoute == InCellRoutes.AcrossTheBottomLeftRight)
								{
									anyAlreadyRouted = true;
								}
							}

							if (anyAlreadyRouted == false)
							{
								routeAround.OpenRoute = InCellRoutes.AcrossTheBottomRightLeft;
								routeAround.RouteAround =
									new AutoRouteNS.RouteList(Directions.Up, Directions.Left, Directions.Left,
															  Directions.Down);
							}
						}
						break;
					case MoveableRouteTypes.VerticalTopToBottom:
						// For a vertical top-to-bottom pass, the first side tried is checked along
						// the right-hand edge cells (TopRight, Right, BottomRight). Its OpenRoute
						// value is AcrossTheLeftSideTopBottom, and its directions start with Left.
						if (!IPL_SegmentExistsInCell(targetCell,
													 Anchors.TopRight,
													 Anchors.TopCenter,
													 Directions.Right)
							&&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.Right,
													 Anchors.TopRight,
													 Directions.Up)
							&&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.BottomRight,
													 Anchors.Right,
													 Directions.Up)
							&&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.BottomCenter,
													 Anchors.BottomRight,
													 Directions.Left))
						{
							bool anyAlreadyRouted = false;
							foreach (InCellRouteAround routeAround1 in routeAroundList)
							{
								if (routeAround1.OpenRoute == InCellRoutes.AcrossTheLeftSideBottomTop)
								{
									anyAlreadyRouted = true;
								}
							}

							if (anyAlreadyRouted == false)
							{
								routeAround.OpenRoute = InCellRoutes.AcrossTheLeftSideTopBottom;
								routeAround.RouteAround =
									new AutoRouteNS.RouteList(Directions.Left, Directions.Down, Directions.Down,
															  Directions.Right);
							}
						}

						// The second vertical option checks the left-hand edge anchors, and it is
						// tried only while OpenRoute is still AllBlocked.
						if (routeAround.OpenRoute == InCellRoutes.AllBlocked &&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.TopLeft,
													 Anchors.TopCenter,
													 Directions.Left)
							&&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.Left,
													 Anchors.TopLeft,
													 Directions.Up)
							&&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.BottomLeft,
													 Anchors.Left,
													 Directions.Up)
							&&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.BottomCenter,
													 Anchors.BottomLeft,
													 Directions.Right))
						{
							bool anyAlreadyRouted = false;
							foreach (InCellRouteAround routeAround1 in routeAroundList)
							{
								if (routeAround1.OpenRoute == InCellRoutes.AcrossTheRightSideBottomTop)
								{
									anyAlreadyRouted = true;
								}
							}

							if (anyAlreadyRouted == false)
							{
								routeAround.OpenRoute = InCellRoutes.AcrossTheRightSideTopBottom;
								routeAround.RouteAround =
									new AutoRouteNS.RouteList(Directions.Right, Directions.Down, Directions.Down,
															  Directions.Left);
							}
						}
						break;
					case MoveableRouteTypes.VerticalBottomToTop:
						// Bottom-to-top pass: the same two-sided test as top-to-bottom, with the
						// edge legs checked in the reversed order and direction.
						if (!IPL_SegmentExistsInCell(targetCell,
													 Anchors.BottomRight,
													 Anchors.BottomCenter,
													 Directions.Right)
							&&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.Right,
													 Anchors.BottomRight,
													 Directions.Down)
							&&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.TopRight,
													 Anchors.Right,
													 Directions.Down)
							&&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.TopCenter,
													 Anchors.TopRight,
													 Directions.Left))
						{
							bool anyAlreadyRouted = false;
							foreach (InCellRouteAround routeAround1 in routeAroundList)
							{
								if (routeAround1.OpenRoute == InCellRoutes.AcrossTheLeftSideTopBottom)
								{
									anyAlreadyRouted = true;
								}
							}

							if (anyAlreadyRouted == false)
							{
								routeAround.OpenRoute = InCellRoutes.AcrossTheLeftSideBottomTop;
								routeAround.RouteAround =
									new AutoRouteNS.RouteList(Directions.Left, Directions.Up, Directions.Up,
															  Directions.Right);
							}
						}

						if (routeAround.OpenRoute == InCellRoutes.AllBlocked &&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.BottomLeft,
													 Anchors.BottomCenter,
													 Directions.Left)
							&&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.Left,
													 Anchors.BottomLeft,
													 Directions.Down)
							&&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.TopLeft,
													 Anchors.Left,
													 Directions.Down)
							&&
							!IPL_SegmentExistsInCell(targetCell,
													 Anchors.TopCenter,
													 Anchors.TopLeft,
													 Directions.Right))
						{
							bool anyAlreadyRouted = false;
							foreach (InCellRouteAround routeAround1 in routeAroundList)
							{
								if (routeAround1.OpenRoute == InCellRoutes.AcrossTheRightSideTopBottom)
								{
									anyAlreadyRouted = true;
								}
							}

							if (anyAlreadyRouted == false)
							{
								routeAround.OpenRoute = InCellRoutes.AcrossTheRightSideBottomTop;
								routeAround.RouteAround =
									new AutoRouteNS.RouteList(Directions.Right, Directions.Up, Directions.Up,
															  Directions.Left);
							}
						}
						break;
				}
			}

			// If any single pair is still AllBlocked, the whole cell is reported as not reroutable
			// by returning a fresh empty list.
			foreach (InCellRouteAround routeAround in routeAroundList)
			{
				if (routeAround.OpenRoute == InCellRoutes.AllBlocked)
				{
					return new List<InCellRouteAround>();
				}
			}

			return routeAroundList;
		}

		/// <summary>
		/// Rewrites the cell's and the connector's segment lists so that each pass-through pair
		/// follows its stored detour. Pairs whose connector is not in _FCEConnectors are left
		/// untouched.
		/// </summary>
		private void IPL_ApplyInCellRouteAround(LogicEditor.Cell targetCell, List<InCellRouteAround> RouteAround, bool StartRecorder)
		{
			// Pass one re-reads Segment1 (edge→Center) and Segment2 (Center→opposite edge) from
			// the cell's current segments. This ties each entry to the segment objects the cell
			// and connector actually hold now.
			IEnumerator<InCellRouteAround> routeAroundEnum = RouteAround.GetEnumerator();
			while (routeAroundEnum.MoveNext())
			{
				IEnumerator<Segment> segmentEnum = targetCell.Segments.GetEnumerator();
				while (segmentEnum.MoveNext())
				{
					// Only segments of the entry's own connector can be taken, so pairs for other
					// connectors that share the cell are not mixed up.
					if (segmentEnum.Current.ConnectorID == routeAroundEnum.Current.ConnectorNumber)
					{
						if (_FCEConnectors.ContainsKey(routeAroundEnum.Current.ConnectorNumber))
						{
							switch (routeAroundEnum.Current.Type)
							{
								case MoveableRouteTypes.HorizontalLeft2Right:
									if (segmentEnum.Current.Start.Anchor == Anchors.Right)
									{
										if (segmentEnum.Current.End.Anchor == Anchors.Center)
										{
											routeAroundEnum.Current.Segment1 = segmentEnum.Current;
										}
									}
									if (segmentEnum.Current.Start.Anchor == Anchors.Center)
									{
										if (segmentEnum.Current.End.Anchor == Anchors.Left)
										{
											routeAroundEnum.Current.Segment2 = segmentEnum.Current;
										}
									}
									break;
								case MoveableRouteTypes.HorizontalRight2Left:
									if (segmentEnum.Current.Start.Anchor == Anchors.Left)
									{
										if (segmentEnum.Current.End.Anchor == Anchors.Center)
										{
											routeAroundEnum.Current.Segment1 = segmentEnum.Current;
										}
									}
									if (segmentEnum.Current.Start.Anchor == Anchors.Center)
									{
										if (segmentEnum.Current.End.Anchor == Anchors.Right)
										{
											routeAroundEnum.Current.Segment2 = segmentEnum.Current;
										}
									}
									break;
								case MoveableRouteTypes.VerticalTopToBottom:
									if (segmentEnum.Current.Start.Anchor == Anchors.TopCenter)
									{
										if (segmentEnum.Current.End.Anchor == Anchors.Center)
										{
											routeAroundEnum.Current.Segment1 = segmentEnum.Current;
										}
									}
									if (segmentEnum.Current.Start.Anchor == Anchors.Center)
									{
										if (segmentEnum.Current.End.Anchor == Anchors.BottomCenter)
										{
											routeAroundEnum.Current.Segment2 = segmentEnum.Current;
										}
									}
									break;
								case MoveableRouteTypes.VerticalBottomToTop:
									if (segmentEnum.Current.Start.Anchor == Anchors.BottomCenter)
									{
										if (segmentEnum.Current.End.Anchor == Anchors.Center)
										{
											routeAroundEnum.Current.Segment1 = segmentEnum.Current;
										}
									}
									if (segmentEnum.Current.Start.Anchor == Anchors.Center)
									{
										if (segmentEnum.Current.End.Anchor == Anchors.TopCenter)
										{
											routeAroundEnum.Current.Segment2 = segmentEnum.Current;
										}
									}
									break;
							}
						}
					}
				}
			}

			// Pass two runs only after every entry has its Segment1 and Segment2. This keeps
			// removals made for one entry from affecting the lookup for another.
			routeAroundEnum = RouteAround.GetEnumerator();
			while (routeAroundEnum.MoveNext())
			{

				if (_FCEConnectors.ContainsKey(routeAroundEnum.Current.ConnectorNumber))
				{
					// The Center→edge half is dropped from both the cell and the connector. The
					// detour built from Segment1's start anchor then replaces the edge→Center
					// half, so the pass-through is fully replaced.
					targetCell.Segments.Remove(routeAroundEnum.Current.Segment2);
					_FCEConnectors[routeAroundEnum.Current.ConnectorNumber].Remove(routeAroundEnum.Current.Segment2);
					DetailedRoute route = IPL_AutoRoute_DetailedRoute(routeAroundEnum.Current.RouteAround,
																	  targetCell.Address,
																	  routeAroundEnum.Current.Segment1.Start.Anchor, false);

					IEnumerator<Segment> segmentEnum = route.Segments.GetEnumerator();

					while (segmentEnum.MoveNext())
					{
						// The connector ID is stamped on each new segment before it is inserted,
						// so later lookups by ConnectorID in the cell and the connector find them.
						segmentEnum.Current.ConnectorID = routeAroundEnum.Current.ConnectorNumber;
					}

					// Replacement is done in the connector's list and in the cell's list, so both
					// views of the wire stay the same.
					ReplaceSegment(_FCEConnectors[routeAroundEnum.Current.ConnectorNumber], routeAroundEnum.Current.Segment1, route.Segments);
					ReplaceSegment(targetCell.Segments, routeAroundEnum.Current.Segment1, route.Segments);
				}
			}
		}

		/// <summary>
		/// Expands Route into segments from StartAddress/StartAnchor, swaps the pass-through pair
		/// for RouteAround's detour, and flattens the result back into a direction list. This lets
		/// a route being planned take the detour before any segments are added to the diagram.
		/// </summary>
		private AutoRouteNS.RouteList IPL_ApplyInCellRouteAroundToRoute(AutoRouteNS.RouteList Route, BlockAddress StartAddress,
																		Anchors StartAnchor, InCellRouteAround RouteAround)
		{
			DetailedRoute workingRoute = IPL_AutoRoute_DetailedRoute(Route, StartAddress, StartAnchor, false);

			// Segment.Empty marks "not found yet". The scan stops as soon as both halves of the
			// pair have been found.
			Segment targetSeg1 = Segment.Empty;
			Segment targetSeg2 = Segment.Empty;

			IEnumerator<Segment> segmentEnum = workingRoute.Segments.GetEnumerator();
			while (segmentEnum.MoveNext())
			{
				// Only segments whose ConnectorID equals RouteAround.ConnectorNumber are
				// considered, using the same anchor shapes per type as in
				// IPL_ApplyInCellRouteAround.
				if (segmentEnum.Current.ConnectorID == RouteAround.ConnectorNumber)
				{
					switch (RouteAround.Type)
					{
						case MoveableRouteTypes.HorizontalLeft2Right:
							if (segmentEnum.Current.Start.Anchor == Anchors.Right)
							{
								if (segmentEnum.Current.End.Anchor == Anchors.Center)
								{
									targetSeg1 = segmentEnum.Current;
								}
							}
							if (segmentEnum.Current.Start.Anchor == Anchors.Center)
							{
								if (segmentEnum.Current.End.Anchor == Anchors.Left)
								{
									targetSeg2 = segmentEnum.Current;
								}
							}
							break;
						case MoveableRouteTypes.HorizontalRight2Left:
							if (segmentEnum.Current.Start.Anchor == Anchors.Left)
							{
								if (segmentEnum.Current.End.Anchor == Anchors.Center)
								{
									targetSeg1 = segmentEnum.Current;
								}
							}
							if (segmentEnum.Current.Start.Anchor == Anchors.Center)
							{
								if (segmentEnum.Current.End.Anchor == Anchors.Right)
								{
									targetSeg2 = segmentEnum.Current;
								}
							}
							break;
						case MoveableRouteTypes.VerticalTopToBottom:
							if (segmentEnum.Current.Start.Anchor == Anchors.TopCenter)
							{
								if (segmentEnum.Current.End.Anchor == Anchors.Center)
								{
									targetSeg1 = segmentEnum.Current;
								}
							}
							if (segmentEnum.Current.Start.Anchor == Anchors.Center)
							{
								if (segmentEnum.Current.End.Anchor == Anchors.BottomCenter)
								{
									targetSeg2 = segmentEnum.Current;
								}
							}
							break;
						case MoveableRouteTypes.VerticalBottomToTop:
							if (segmentEnum.Current.Start.Anchor == Anchors.BottomCenter)
							{
								if (segmentEnum.Current.End.Anchor == Anchors.Center)
								{
									targetSeg1 = segmentEnum.Current;
								}
							}
							if (segmentEnum.Current.Start.Anchor == Anchors.Center)
							{
								if (segmentEnum.Current.End.Anchor == Anchors.TopCenter)
								{
									targetSeg2 = segmentEnum.Current;
								}
							}
							break;
					}
				}
				if (targetSeg1 != Segment.Empty && targetSeg2 != Segment.Empty)
				{
					break;
				}
			}

			// Removes the Center→edge half first. The edge→Center half is then expanded in place
			// into the detour, starting from its own start address and anchor.
			workingRoute.Segments.Remove(targetSeg2);

			DetailedRoute tempRoute = IPL_AutoRoute_DetailedRoute(RouteAround.RouteAround, targetSeg1.Start.Address, targetSeg1.Start.Anchor, false);

			ReplaceSegment(workingRoute.Segments, targetSeg1, tempRoute.Segments);

			AutoRouteNS.RouteList newRoute = new AutoRouteNS.RouteList();

			// Only each segment's Direction is kept, so the returned list encodes the path as
			// steps and is re-expanded from the caller's start point later.
			segmentEnum = workingRoute.Segments.GetEnumerator();
			while (segmentEnum.MoveNext())
			{
				newRoute.Add(segmentEnum.Current.Direction);
			}

			return newRoute;
		}

		/// <summary>
		/// True if the cell holds a segment with exactly this start anchor, end anchor and
		/// direction. The same two anchors with another direction do not count. An empty cell
		/// returns false at once.
		/// </summary>
		private bool IPL_SegmentExistsInCell(LogicEditor.Cell targetCell, Anchors StartAnchor, Anchors EndAnchor, Directions Direction)
		{
			if (targetCell.Segments.Count == 0)
			{
				return false;
			}

			IEnumerator<Segment> segmentEnum = targetCell.Segments.GetEnumerator();
			while (segmentEnum.MoveNext())
			{
				if (segmentEnum.Current.Start.Anchor == StartAnchor &&
					segmentEnum.Current.End.Anchor == EndAnchor &&
					segmentEnum.Current.Direction == Direction)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Clears the hot-zone mark on every non-empty cell in the visible range and adds each
		/// changed address to Hotties for redraw. The end bounds add 1 so that BottomRow and
		/// RightCol are included, e.g. rows 3..7 scan r = 3 through 7.
		/// </summary>
		private void ClearHots(LogicEditor.RedrawCellList Hotties)
		{
			int rowEnd = LadderChartContainer.BottomRow + 1;
			int colEnd = LadderChartContainer.RightCol + 1;

			for (int r = LadderChartContainer.TopRow; r < rowEnd; r++)
			{
				for (int c = LadderChartContainer.LeftCol; c < colEnd; c++)
				{
					if (!_Cells.IsEmpty(r, c) && _Cells[r, c].HotZone != Anchors.None)
					{
						_Cells[r, c].HotZone = Anchors.None;
						Hotties.Add(new BlockAddress(r, c));
					}
				}
			}
		}

		/// <summary>
		/// Lays out text for every block in the whole grid, not just the viewport, then invalidates
		/// the viewport once at the end.
		/// </summary>
		public override void Layout_AllText()
		{
			for (int r = 0; r < LadderChartContainer.NumberOfRows; r++)
			{
				for (int c = 0; c < LadderChartContainer.NumberOfCols; c++)
				{
					if (_Cells[r, c] != null)
					{
						if (_Cells[r, c].Block != null)
						{
							// Blocks that span several cells are laid out only from their root
							// cell, so each block's text is computed once.
							if (_Cells[r, c].IsRootCell)
							{
								Layout_CellText(_Cells[r, c]);
							}
						}
					}
				}
			}

			this.Invalidate(RedrawModes.ViewPort);
		}

		/// <summary>
		/// Re-lays out the text of one block, looked up by its address, and repaints the viewport.
		/// </summary>
		public void Layout_BlockText(BlockBase block)
		{
			Layout_CellText(_Cells[block.Address]);
			this.Invalidate(RedrawModes.ViewPort);
		}

		/// <summary>
		/// Builds the rectangles for drawing s inside layoutRect. Centered alignments either place
		/// one measured line or wrap and cut the text to the rectangle's height. Any other
		/// alignment wraps left-aligned at full width with no cut, and layoutRect (passed by ref)
		/// is resized so the caller sees the height actually used.
		/// </summary>
		private LogicEditor.BlockTextList Layout_InsideBlockTextEx(Graphics g, string s, Font textFont, ref RectangleF layoutRect, TextAlignments textAlignment)

		{
			LogicEditor.BlockTextList blockTexts = new LogicEditor.BlockTextList();

			SizeF size = g.MeasureString(s, textFont);
			// Line spacing is 10% above the single-line measured height. For example, a 12-pixel
			// line advances by 13.2 pixels.
			float actualLineHeight = size.Height * 1.1f;

			if (textAlignment == TextAlignments.TopCenter ||
				textAlignment == TextAlignments.Center ||
				textAlignment == TextAlignments.BottomCenter)
			{
				// Truncate the string if needed to fit within the rectangle
				if (size.Width <= layoutRect.Width)
				{
					switch (textAlignment)
					{
						case TextAlignments.TopCenter:
							// The single-line rectangle is centered horizontally. If layoutRect is
							// 100 wide and the text 60 wide, X is offset by (100-60)/2 = 20.
							blockTexts.Add(new LogicEditor.BlockText(s,
																	 new RectangleF(layoutRect.X +
																					(layoutRect.Width - size.Width) / 2,
																					layoutRect.Y,
																					size.Width,
																					size.Height)));
							break;

						case TextAlignments.Center:
							blockTexts.Add(new LogicEditor.BlockText(s,
																	 new RectangleF(layoutRect.X +
																					(layoutRect.Width - size.Width) / 2,
																					layoutRect.Y +
																					(layoutRect.Height - size.Height) / 2,
																					size.Width,
																					size.Height)));
							break;
						case TextAlignments.BottomCenter:
							blockTexts.Add(new LogicEditor.BlockText(s, new RectangleF(layoutRect.X + (layoutRect.Width - size.Width) / 2, layoutRect.Y + layoutRect.Height - size.Height, size.Width, size.Height)));
							break;
					}
				}
				else
				{
					// Text too wide for one line is wrapped at the rectangle width. Lines that
					// would overflow the height are then removed, and TotalHeight is the height of
					// the lines kept.
					List<string> lines = Layout_SplitText(g, s, textFont, layoutRect.Width);

					float TotalHeight = TruncateSplitText(g, lines, textFont, layoutRect.Height);

					float topPosition = 0.0f;

					switch (textAlignment)
					{
						case TextAlignments.TopCenter:
							topPosition = layoutRect.Y;
							break;
						case TextAlignments.Center:
							// The block of kept lines is centered vertically. If layoutRect is 50
							// high and TotalHeight is 26.4, it starts 11.8 below the top.
							topPosition = layoutRect.Y + (layoutRect.Height - TotalHeight) / 2;
							break;
						case TextAlignments.BottomCenter:
							topPosition = layoutRect.Y + (layoutRect.Height - TotalHeight);
							break;
					}

					foreach (string ss in lines)
					{
						// Each wrapped line is measured again so that it can be centered on its
						// own width.
						float textWidth = g.MeasureString(ss, textFont).Width;
						RectangleF textRect = new RectangleF((layoutRect.X + (layoutRect.Width - textWidth) / 2),
															 topPosition,
															 textWidth,
															 TotalHeight);
						blockTexts.Add(new LogicEditor.BlockText(ss, textRect));

						topPosition += actualLineHeight;
					}
				}
			}
			else
			{
				List<string> lines = Layout_SplitText(g, s, textFont, layoutRect.Width);
				// Here the height becomes line count times spaced line height. Three lines of 12
				// give 3 × 13.2 = 39.6, and this value flows back to the caller through ref.
				layoutRect = new RectangleF(layoutRect.X, layoutRect.Y, layoutRect.Width, actualLineHeight * lines.Count);

				float topPosition = layoutRect.Y;
				foreach (string ss in lines)
				{
					RectangleF textRect = new RectangleF(layoutRect.X, topPosition, layoutRect.Width, size.Height);

					blockTexts.Add(new LogicEditor.BlockText(ss, textRect));
					topPosition += actualLineHeight;
				}
			}

			return blockTexts;
		}

		/// <summary>
		/// Greedy word wrap: characters are added until the measured width exceeds Width, then the
		/// line is broken at the last space in that prefix, or else just before the overflowing
		/// character. An empty input returns an empty list.
		/// </summary>
		List<string> Layout_SplitText(Graphics g, string s, Font TextFont, float Width)
		{
			List<string> res = new List<string>();

			if (s.Length == 0)
			{
				return res;
			}

			string StringToTest = string.Empty;
			int idx = 0;

			while (s.Length > 0)
			{
				StringToTest = string.Empty;

				for (int i = 0; i < s.Length; i++)
				{
					StringToTest = StringToTest + s.Substring(i, 1);
					SizeF TestSize = g.MeasureString(StringToTest, TextFont);

					if (TestSize.Width > Width)
					{
						// idx is found in StringToTest, which is a prefix of s, so it is also the
						// break index in s. For "AB CDE" with room for four characters, "AB CD"
						// overflows, idx = 2, "AB" is added and s becomes "CDE", dropping the
						// space.
						idx = StringToTest.LastIndexOf(" ");

						if (idx != -1)
						{
							res.Add(s.Substring(0, idx));
							s = s.Substring(idx + 1, s.Length - (idx + 1));

							break;
						}
						else
						{
							// i is the position of the character that overflowed, so the line
							// keeps the characters before it. Math.Max forces at least one
							// character per line, so a single character wider than Width still
							// consumes input.
							i = Math.Max(i, 1);
							res.Add(s.Substring(0, i));
							s = s.Substring(i, s.Length - i);

							break;
						}
					}
				}

				// After each break, the remainder is returned as the last line if it is empty or
				// fits; otherwise the outer loop wraps it again.
				if (s == string.Empty)
				{
					return res;
				}
				else if (g.MeasureString(s, TextFont).Width <= Width)
				{
					res.Add(s);
					return res;
				}
			}

			throw new Exception("FrmLadderLogicEditor.SplitInsideText Can't split " + s);
		}

		/// <summary>
		/// Removes lines from the end until the rest fit in Height, and returns their total height.
		/// Lines must hold at least one entry, because the line height is measured from Lines[0]
		/// and scaled by 1.1.
		/// </summary>
		float TruncateSplitText(Graphics g, List<string> Lines, Font TextFont, float Height)
		{
			int CutLines = 0;

			float LineHeight = g.MeasureString(Lines[0], TextFont).Height * 1.1F;
			float CumHeight = 0;
			foreach (string Line in Lines)
			{
				CumHeight += LineHeight;

				// Every line whose running total exceeds Height counts as cut. For example, with
				// Height 50, LineHeight 20 and 4 lines, the totals 20, 40, 60 and 80 cut 2 lines,
				// keep 2 and return 40.
				if (CumHeight > Height)
				{
					CutLines++;
				}
			}

			if (CutLines > 0)
			{
				for (int II = 0; II < CutLines; II++)
				{
					Lines.RemoveAt(Lines.Count - 1);
				}
			}

			return LineHeight * Lines.Count;
		}

		/// <summary>
		/// Removes every connector from the diagram and clears each block connection's destination
		/// anchor.
		/// </summary>
		void DeleteAllConnectors()
		{
			bool modified;

			foreach (BlockBase block in _Flowchart.Blocks)
			{
				// ChangesMade is saved and restored around the anchor reset, so clearing
				// connections alone does not mark a block as modified.
				modified = block.ChangesMade;
				foreach (Connection Conn in block.Connections)
				{
					Conn.DestAnchor = Anchors.None;
				}
				block.ChangesMade = modified;
			}

			// Keys[0] is deleted over and over instead of enumerating the collection, because
			// DeleteConnector changes the collection. The loop depends on each call removing that
			// key.
			while (_FCEConnectors.Count > 0)
			{
				_FCEConnectors.DeleteConnector(_Cells, _FCEConnectors.Keys[0]);
			}
		}

		/// <summary>
		/// Raises the reset notification first, then returns the grid to Drawing mode with the
		/// default cursor type and cursor.
		/// </summary>
		private void ResetDrawingMode()
		{
			OnDrawingModeReset();

			_GridMode = GridModes.Drawing;
			_CursorType = CursorTypes.Default;
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Formats each segment's start and end cell addresses as "[row,col]" strings and counts
		/// the segments.
		/// </summary>
		private void DumpSegments(List<Segment> SegmentList)
		{
			string line = string.Empty;

			int count = 0;

			foreach (Segment seg in SegmentList)
			{
				string a = "[" + Convert.ToString(seg.Start.Address.Row) + "," + Convert.ToString(seg.Start.Address.Col) + "]";
				string b = "[" + Convert.ToString(seg.End.Address.Row) + "," + Convert.ToString(seg.End.Address.Col) + "]";

				count++;
			}
		}

		/// <summary>
		/// Wraps one segment in a list so it goes through the same path as DumpSegments.
		/// </summary>
		private void DumpSegment(Segment segment)
		{
			List<Segment> SegmentList = new List<Segment>();
			SegmentList.Add(segment);

			DumpSegments(SegmentList);
		}

		/// <summary>
		/// Passes the detailed route's segment list to DumpSegments.
		/// </summary>
		private void DumpRoute(DetailedRoute Route)
		{
			DumpSegments(Route.Segments);
		}

		/// <summary>
		/// Walks every grid position and reads the cell stored there, including cells that are
		/// null.
		/// </summary>
		private void DumpCells()
		{
			for (int r = 0; r < LadderChartContainer.NumberOfRows; r++)
			{
				for (int c = 0; c < LadderChartContainer.NumberOfCols; c++)
				{
					var actual = _Cells[r, c];
				}
			}
		}
	}
}
