using System;

using System.Collections;
using System.Collections.Generic;

namespace NanoProject
{
  /// <summary>
  /// The implementation of the service.
  /// You create a project and optionally, its first flowchart.
  /// </summary>
	public class ProjectService : IProjectService
	{
		/// <summary>
		/// Creates a project
		/// </summary>
		/// <returns>The created project</returns>
		public IProject CreateProject(CreationMode creationMode)
		{
			return new Project(creationMode);
		}

    /// <summary>
    /// Creates a flowchart (default or user type) with the given name
    /// under the specified project
    /// </summary>
    /// <param name="name">Flowchart name</param>
    /// <param name="type">Sequence, State Machine or Timing type</param>
    /// <param name="project">Project where to add the flowchart</param>
    /// <returns>The flowchart</returns>
    public FlowChart CreateFlowChart(string name, ChartTypes type, IProject project)
    {
      return new FlowChart(name, type, project);
    }
	}

  /// <summary>
  /// Temporarily hold a copy of the data item offsets
  /// </summary>
  public class DataItemOffsetObject
  {
    /// <summary>
    /// Sorted list of type DITypes to OffsetItem
    /// </summary>
    private SortedList<DITypes, OffsetItem> _OffsetItems;

    // property accessor for _OffsetItems
    public SortedList<DITypes, OffsetItem> OffsetItems
    {
      get { return _OffsetItems; }
    }

    /// <summary>
    /// For each of the data item types, create an offset item and add
    /// them to the list.
    /// </summary>
    public DataItemOffsetObject()
    {
      // Capacity is sized to the configured type list, so a rebuilt list holds one entry per data
      // item type.
      _OffsetItems = new SortedList<DITypes, OffsetItem>(NanoConfig.ModuleConfig.DITypeList.Count);

      // Adding a type twice to DITypeList would make SortedList.Add throw ArgumentException.
      foreach (var entry in NanoConfig.ModuleConfig.DITypeList)
      {
        _OffsetItems.Add(entry, new OffsetItem(entry));
      }
    }

    /// <summary>
    /// For each of the data item types, copy the source's offset item and add
    /// them to the list.
    /// </summary>
    public DataItemOffsetObject(DataItemOffsetObject diooSource)
    {
      // The copy follows the current DITypeList, not the source's own keys.
      _OffsetItems = new SortedList<DITypes, OffsetItem>(NanoConfig.ModuleConfig.DITypeList.Count);

      OffsetItem oiCurrent;

      foreach (var entry in NanoConfig.ModuleConfig.DITypeList)
      {
        // The indexer throws KeyNotFoundException if the source lacks a type now in DITypeList. A
        // new OffsetItem is made so later edits do not alter the source.
        oiCurrent = new OffsetItem(diooSource.OffsetItems[entry]);
        _OffsetItems.Add(entry, oiCurrent);
      }
    }

    /// <summary>
    /// Preset all the values to 0
    /// </summary>
    public void Clear()
    {
      // Clear resets existing entries in place and adds none; a type missing from the list would
      // throw KeyNotFoundException.
      foreach (var entry in NanoConfig.ModuleConfig.DITypeList)
      {
        _OffsetItems[entry].FirstItemIndex = 0;
        _OffsetItems[entry].LastItemIndex = 0;
        _OffsetItems[entry].Offset = 0;
        _OffsetItems[entry].DeleteOverlap = false;
      }
    }

    /// <summary>
    /// Item to use in the sorted list above
    /// </summary>
    public class OffsetItem
    {
      /// <summary>
      /// Public mutable fields; the copy constructor copies them field by field, so any new field
      /// must be added there too.
      /// </summary>
      public DITypes Type;
      public int FirstItemIndex;
      public int LastItemIndex;
      public int Offset;
      public bool DeleteOverlap;

      public OffsetItem(DITypes type)
      {
        this.Type = type;
        this.FirstItemIndex = 0;
        this.LastItemIndex = 0;
        this.Offset = 0;
        this.DeleteOverlap = false;
      }

      public OffsetItem(OffsetItem oiSource)
      {
        this.Type = oiSource.Type;
        this.FirstItemIndex = oiSource.FirstItemIndex;
        this.LastItemIndex = oiSource.LastItemIndex;
        this.Offset = oiSource.Offset;
        this.DeleteOverlap = oiSource.DeleteOverlap;
      }
    }
  }
}
