/*
 * Groups RecorderStep objects under one operation type and description, keeping them in the order
 * AddOperation receives them. Each instance takes a sequence number from a counter shared by all
 * instances, and ToString shows that number after the description.
 */
using System;
using System.Collections.Generic;

namespace NanoProject.UI.UndoRedo
{
    public sealed class RecorderOperation
    {
        static int _NextItemID;

        int _ItemID;
        RecorderOperationTypes _Type;
        string _Description;
        List<RecorderStep> _Steps;

        public string Description
        {
            get { return _Description; }
        }

        public RecorderOperationTypes Type
        {
            get { return _Type; }
        }

        /// <summary>
        /// Returns the same list that AddOperation appends to, not a copy.
        /// </summary>
        public List<RecorderStep> Steps
        {
            get { return _Steps; }
        }

        internal RecorderOperation(RecorderOperationTypes type, string name)
        {
            // Post-increment gives the first instance 0, the next 1, and so on.
            _ItemID = _NextItemID++;
            _Steps = new List<RecorderStep>();
            _Type = type;
            _Description = name;
        }

        public void AddOperation(RecorderStep step)
        {
            _Steps.Add(step);
        }

        public override string ToString()
        {
            return string.Format("{0}<ID:{1}>", _Description, _ItemID);
        }

        public void Dump()
        {
            for (int i = 0; i < _Steps.Count; i++)
            {

            }
        }
    }
}
