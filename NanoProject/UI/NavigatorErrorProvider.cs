/*
 * Ties an ErrorProvider to one control fixed at construction, so Text reads or sets that control's
 * error message.
 */
using System;
using System.Windows.Forms;

namespace NanoProject.UI
{
    public class NavigatorErrorProvider : ErrorProvider
    {
        private Control _Control;

        public NavigatorErrorProvider(Control control)
        {
            this._Control = control;
        }

        public String Text
        {
            get { return this.GetError(this._Control); }
            set { this.SetError(this._Control, value); }
        }

        /// <summary>
        /// An empty error string removes the error icon from the bound control.
        /// </summary>
        public void Clear()
        {
            this.SetError(this._Control, String.Empty);
        }
    }
}
