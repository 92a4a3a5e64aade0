/*
 * An XmlTextReader that keeps a stack of the names of the elements enclosing the current node,
 * plus a backslash path built from that stack. Read pushes each start element that has content and
 * pops on each end element. The skip helpers move forward only through Read, so the stack and path
 * stay in step while skipping.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace NanoProject.DAL
{
    class SmartXmlTextReader : XmlTextReader
    {
        private Stack<string> elementStack;
        public string StackList;
        public Stack<string> ElementStack
        {
            get { return elementStack; }
        }

        public SmartXmlTextReader(string Name)
            : base(Name)
        {
            elementStack = new Stack<string>(20);
        }
        public override bool Read()
        {
            if (!base.Read())
                return false;

            int Ocount = elementStack.Count;
            // Empty elements never get an end element, so pushing them would leave a name that is
            // never popped.
            if (this.NodeType == XmlNodeType.Element && this.IsEmptyElement == false)
                elementStack.Push(this.Name);
            else if (this.NodeType == XmlNodeType.EndElement)
                elementStack.Pop();
            if (Ocount != elementStack.Count)
            {
                StackList = "\\";
                // Stack enumeration runs innermost first and each name is prepended, so with root
                // then item open StackList becomes \root\item\.
                foreach (string S in ElementStack)
                {
                    StackList = "\\" + S + StackList;
                }
            }
            return true;
        }

        public bool SkipToEnd()
        {
            // On a start element, reads to its matching end element. Otherwise reads until the
            // reader goes above the depth of its parent, which consumes the rest of the current element.
            if (this.NodeType == XmlNodeType.Element && this.IsEmptyElement == false)
            {
                int startDepth = Depth;
                if (!Read())
                    return false;
                return SkipToEnd(startDepth);
            }
            return SkipToEnd(Depth - 1);
        }

        /// <summary>
        /// Reads until Depth is at or above the level of endDepth, that is Depth &lt;= endDepth; if
        /// that already holds, nothing is read. Returns false only when Read reaches the end of the
        /// document first.
        /// </summary>
        public bool SkipToEnd(int endDepth)
        {
            bool run = true;
            while (endDepth < this.Depth && run != false) run = Read();
            return run;
        }

        public bool SkipRemainingSiblings()
        {
            int depth = Depth - 1;
            bool run = true;
            while (depth < this.Depth && run != false) run = Read();
            return run;
        }

    }
}
