/*
 * A list of error message strings that callers fill as problems are found, test with HasErrors,
 * merge from other lists with optional indentation and render as one newline-separated text.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Utilities
{
    public class ErrorList : List<string>
    {
        public bool HasErrors { get { return (Count > 0); } }

        public void ResetErrors()
        {
            if (Count > 0) Clear();
        }

        public void AddFromErrorList(ErrorList errorList)
        {
            AddFromErrorList(errorList, 0);
        }

        public void AddFromErrorList(ErrorList errorList, int indent)
        {
            // indent is in spaces

            StringBuilder builder = new StringBuilder();
            int i;
            
            foreach (string errorLine in errorList)
            {
                // The builder is reused for each line, so clearing it keeps earlier text out; with
                // indent 2, "Bad color" is added as "  Bad color".
                builder.Length = 0;

                for (i = 0; i < indent; i++) builder.Append(' ');
                builder.Append(errorLine);

                Add(builder.ToString());
            }

        }

        public string ToFormattedList()
        {
            // Indent in spaces
            return ToFormattedList(0);
        }

        public string ToFormattedList(int indent)
        {
            // Indent in spaces
            StringBuilder builder = new StringBuilder();
            int i;

            foreach (string errorLine in this)
            {
                for (i = 0; i < indent; i++) builder.Append(' ');
                builder.Append(errorLine);
                // Every line, the last one included, ends with Environment.NewLine, and an empty
                // list gives an empty string.
                builder.Append(System.Environment.NewLine);
            }

            return builder.ToString();
        }
    }
}
