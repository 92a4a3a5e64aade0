/*
 * Abstract base for block expressions: each subclass is bound to its owning block, collects
 * problems in an error list, and implements clearing, parsing from and formatting to text,
 * validity and emptiness checks and data item offsetting, while GetToken is the shared tokenizer
 * that subclasses call repeatedly with one index.
 */
using System;
using Utilities;
using System.Drawing.Drawing2D;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Diagnostics;

namespace NanoProject.Blocks
{
    public abstract class ExpressionBase : IDisposable
    {
        protected BlockBase _Block;

        protected ErrorList _Errors = new ErrorList();
        public ErrorList Errors
        { [DebuggerStepThrough] get { return _Errors; } }

        public ExpressionBase(BlockBase block)
        {
            _Block = block;
        }

        public abstract void Clear();
        public abstract bool ParseStringIntoExpression(string exprString);
        public abstract string ExpressionToString();
        public abstract bool IsValid();
        public abstract bool IsEmpty();
        public abstract void OffsetDataItems(DataItemOffsetObject dioo);

        /// <summary>
        /// Skips spaces, then returns '(', ')' or ',' as a one-character token, or else the run of
        /// characters up to the next delimiter or the end. It leaves startIndex just past the
        /// token, and an empty string means the input is used up. For "ABS(x, y)" from 0 the calls
        /// yield "ABS", "(", "x", ",", "y", ")", then an empty string.
        /// </summary>
        protected string GetToken(string str, ref int startIndex)
        {
            int index;

            while (startIndex < str.Length && str[startIndex] == ' ')
            { startIndex++; }
            if (startIndex == str.Length)
            { return string.Empty; }

            string token;
            if (str.IndexOfAny(new char[] {'(', ')', ',', ' '}, startIndex, 1) == startIndex)
            {   // token is single char
                token = str.Substring(startIndex++, 1);
            }
            else
            {   // token is multiple chars
                index = str.IndexOfAny(new char[] { '(', ')', ',', ' ' }, startIndex + 1);
                if (index == -1)
                { index = str.Length; }
                token = str.Substring(startIndex, index - startIndex);
                startIndex = index;
            }
            return token;
        }

        #region IDisposable Members

        public virtual void Dispose()
        {
            
        }

        #endregion
    }
}
