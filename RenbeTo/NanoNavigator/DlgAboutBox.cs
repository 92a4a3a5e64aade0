/*
 * Builds a fixed-size, centered dialog entirely in code: one label for the product line and one OK
 * button, with no designer file.
 */
namespace RenbeTo.NanoNavigator
{
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using Resources;

    /// <summary>
    /// Help › About: the program's name and version.
    /// </summary>
    internal sealed class DlgAboutBox : Form
    {
        public DlgAboutBox()
        {
            Text = Nano_Resources.MsgBox_About;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 110);

            Label lblProduct = new Label();
            lblProduct.Text = string.Format("{0}{1}Version {2}", Application.ProductName, System.Environment.NewLine, Assembly.GetExecutingAssembly().GetName().Version);
            lblProduct.Bounds = new Rectangle(12, 12, 296, 54);
            Controls.Add(lblProduct);

            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Bounds = new Rectangle(233, 76, 75, 24);
            Controls.Add(btnOK);
            // With the same button as accept and cancel, Enter and Escape both close the dialog
            // with DialogResult.OK.
            AcceptButton = btnOK;
            CancelButton = btnOK;
        }
    }
}
