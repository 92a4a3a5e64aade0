using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using NanoProject.Resources;

namespace NanoProject.DAL
{
	public class XMLProjectDAL : IProjectDAL
	{

		#region PrivateMembers
		// the path to the current file
		private string _Path = string.Empty;

		// error indicator and list
		private bool _Errors = false;
		private List<string> _ErrorList;

		// Project data structure
		private ProjectDataSet _ProjectDS = new ProjectDataSet();
		#endregion

		#region Public Methods
		/// <summary>
		/// On a failed first read, the file is reloaded without the FlowChart_Notes foreign key.
		/// Notes whose flow chart is missing are deleted, the key is put back, and the repaired
		/// data is written over the original file.
		/// </summary>
		void IProjectDAL.Load(string Name)
		{
			_Errors = false;
			_ErrorList = new List<string>();
			try
			{
				//make sure we're starting fresh...
				_ProjectDS.Clear();
				_ProjectDS.AcceptChanges();

				//this very well may fail if the file is corrupted.
				_ProjectDS.ReadXml(Name);
			}
			catch (Exception e)
			{
				_Errors = true;
				_ErrorList.Add(e.Message);
			}

			// if we have errors, try to fix them
			// for now the only thing I know of to fix is the problem where
			// FlowChart_Notes references a nonexistent FlowChart.  To fix this
			// we shall
			// 1. remove the constraint on FlowChart_Notes_FlowChart
			// 2. load the file
			// 3. search out FlowChart_Notes entries that reference non-existent FlowCharts
			// 4. delete those entries that we find.
			// 5. write the file back out and try again.
			if (true == _Errors)
			{
				try
				{
					//make sure we're starting fresh...
					_Errors = false;
					_ErrorList.Clear();
					_ProjectDS.Clear();
					_ProjectDS.AcceptChanges();
                    var flowConstraints = _ProjectDS.FlowChart_Notes.Constraints;
                    // The constraint is found by its position, 1, not by its name. If the order of
                    // the constraints in the dataset schema changes, a different key would be
                    // removed.
                    var flowConstraint = flowConstraints[1] as ForeignKeyConstraint;

					// do we have a foreign key constraint that we think is bad?
                    if (null != flowConstraint)
					{

						// remove the constraint on FlowChart_Notes_FlowChart
                        flowConstraints.RemoveAt(1);

						// reload the file
						_ProjectDS.ReadXml(Name);

						// search for missing flow charts
						List<ProjectDataSet.FlowChart_NotesRow> FlowChartNotesRowsToBeRemoved = new List<ProjectDataSet.FlowChart_NotesRow>();
						foreach (ProjectDataSet.FlowChart_NotesRow FlowChartNotesRow in _ProjectDS.FlowChart_Notes)
						{
							ProjectDataSet.FlowChartRow FlowChartRow = _ProjectDS.FlowChart.FindByID(FlowChartNotesRow.FlowChart_ID);
							if (null == FlowChartRow)
							{
								FlowChartNotesRowsToBeRemoved.Add(FlowChartNotesRow);
							}
						}

						// do we have FlowChart_Notes rows to be removed?
						if (FlowChartNotesRowsToBeRemoved.Count > 0)
						{
							// remove the offending rows
							foreach (ProjectDataSet.FlowChart_NotesRow FlowChartNotesRowToBeRemoved in FlowChartNotesRowsToBeRemoved)
							{
								FlowChartNotesRowToBeRemoved.Delete();
							}
							// Accepting the changes makes the deletes final before the constraint
							// is added back. Adding it back checks the rows that remain.
							_ProjectDS.FlowChart_Notes.AcceptChanges();
						}

						// put the constraint back on FlowChart_Notes_FlowChart
                        flowConstraints.Add(flowConstraint);

						// write the file
						_ProjectDS.WriteXml(Name);

					}
				}
				catch (Exception ex)
				{
					_Errors = true;
					_ErrorList.Add(ex.Message);
				}
			}

		}

		void IProjectDAL.Save(string Name)
		{
			try
			{
				_Errors = false;
				// A fresh list is created here, as in the two Load methods, so Save also works
				// before any Load.
				_ErrorList = new List<string>();
				_ProjectDS.WriteXml(Name);
			}
			catch (Exception e)
			{
				_Errors = true;
				_ErrorList.Add(e.Message);
			}
		}

		void IProjectDAL.Delete(string Name)
		{
			File.Delete(Name);
		}

		bool IProjectDAL.Errors
		{
			get { return _Errors; }
		}

		List<string> IProjectDAL.ErrorList
		{
			get { return _ErrorList; }
		}
		#endregion

		#region Public Properties
		ProjectDataSet IProjectDAL.ProjectDS
		{
			get { return _ProjectDS; }
			set { _ProjectDS = value; }
		}

        private ConfigurationDataSet _ConfigurationDS;
        ConfigurationDataSet IProjectDAL.ConfigurationDS
        {
            get { return _ConfigurationDS; }
        }
        void IProjectDAL.LoadConfigurations(string Name)
        {
            _Errors = false;
            _ErrorList = new List<string>();
            _ConfigurationDS = new ConfigurationDataSet();

            // A missing file is reported as an error instead of being thrown.
            if (false == File.Exists(Name))
            {
                _Errors = true;
                _ErrorList.Add(string.Format("Could not find file '{0}'.",
                                                Name));
                return;
            }

            try
            {
                //make sure we're starting fresh...
                _ConfigurationDS.Clear();
                _ConfigurationDS.AcceptChanges();

                //this very well may fail if the file is corrupted.
                _ConfigurationDS.ReadXml(Name);
            }
            catch (Exception e)
            {
                _Errors = true;
                _ErrorList.Add(e.Message);
            }
        }
		#endregion

	}
}
