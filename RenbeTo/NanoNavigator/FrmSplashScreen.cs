/*
 * Shows a borderless white window with the application's product name and the executing assembly's
 * version. A one-shot timer closes the window, and OnShown starts that timer, so the display time
 * counts from when the window appears, not from construction.
 */
namespace RenbeTo.NanoNavigator
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// The splash screen: the program's name and version, centred on its owner; it closes itself
    /// after the given time.
    /// </summary>
    internal sealed class FrmSplashScreen : Form
    {
        private readonly Timer _CloseTimer = new Timer();

        public FrmSplashScreen(Form owner, int milliseconds)
        {
            Owner = owner;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            BackColor = Color.White;
            ClientSize = new Size(360, 140);

            Label lblProduct = new Label();
            // Two lines: the product name, then "Version" followed by the assembly version.
            lblProduct.Text = string.Format("{0}{1}Version {2}", Application.ProductName, Environment.NewLine, Assembly.GetExecutingAssembly().GetName().Version);
            lblProduct.TextAlign = ContentAlignment.MiddleCenter;
            lblProduct.Font = new Font(Font.FontFamily, 14f, FontStyle.Bold);
            lblProduct.Dock = DockStyle.Fill;
            Controls.Add(lblProduct);

            // A timer interval must be positive, so a zero or negative time becomes 1 ms.
            _CloseTimer.Interval = Math.Max(1, milliseconds);
            // The timer is stopped before Close so it cannot tick again while the form is closing.
            _CloseTimer.Tick += delegate { _CloseTimer.Stop(); Close(); };
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            _CloseTimer.Start();
        }

        /// <summary>
        /// The form creates and owns the timer, so it disposes the timer with itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _CloseTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
