namespace RenbeTo.ColorPicker
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using RenbeTo.NanoNavigator.Resources;

    /// <summary>
    /// A small pop-up palette for choosing a color. Show places it at a point of its owner; a
    /// click on a swatch, or a choice in the "More Colors" dialog, sets Color, raises
    /// SelectedColorChanged and closes the palette.
    /// </summary>
    internal class OfficeColorPicker : Form
    {
        private const int SwatchSize = 16;
        private const int Columns = 8;

        private static readonly Color[] _Palette =
        {
            Color.Black, Color.Brown, Color.Olive, Color.DarkGreen, Color.Teal, Color.Navy, Color.Indigo, Color.DimGray,
            Color.DarkRed, Color.Orange, Color.OliveDrab, Color.Green, Color.DarkCyan, Color.Blue, Color.SlateGray, Color.Gray,
            Color.Red, Color.SandyBrown, Color.YellowGreen, Color.SeaGreen, Color.MediumTurquoise, Color.RoyalBlue, Color.Purple, Color.DarkGray,
            Color.Magenta, Color.Gold, Color.Yellow, Color.Lime, Color.Cyan, Color.DeepSkyBlue, Color.Plum, Color.Silver,
            Color.Pink, Color.NavajoWhite, Color.LightYellow, Color.PaleGreen, Color.PaleTurquoise, Color.LightSkyBlue, Color.Lavender, Color.White
        };

        private Color _Color;

        /// <summary>
        /// Raised when a color has been chosen.
        /// </summary>
        public event EventHandler SelectedColorChanged;

        public OfficeColorPicker(Color color)
        {
            _Color = color;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            MaximizeBox = false;
            MinimizeBox = false;
            KeyPreview = true;

            int rows = (_Palette.Length + Columns - 1) / Columns;
            for (int i = 0; i < _Palette.Length; i++)
            {
                Button swatch = new Button();
                swatch.FlatStyle = FlatStyle.Flat;
                swatch.BackColor = _Palette[i];
                swatch.Tag = _Palette[i];
                swatch.Bounds = new Rectangle(4 + (i % Columns) * (SwatchSize + 4), 4 + (i / Columns) * (SwatchSize + 4), SwatchSize + 2, SwatchSize + 2);
                swatch.Click += Swatch_Click;
                Controls.Add(swatch);
            }

            Button more = new Button();
            more.Text = Nano_Resources.ColorPicker_MoreColors;
            more.Bounds = new Rectangle(4, 8 + rows * (SwatchSize + 4), Columns * (SwatchSize + 4) - 4, 24);
            more.Click += More_Click;
            Controls.Add(more);

            ClientSize = new Size(Columns * (SwatchSize + 4) + 4, more.Bottom + 4);
        }

        /// <summary>
        /// The chosen color; before a choice, the color the picker was opened with.
        /// </summary>
        public Color Color
        {
            get { return _Color; }
        }

        /// <summary>
        /// Shows the palette at a point given in the owner's client coordinates.
        /// </summary>
        public void Show(Control owner, Point location)
        {
            Location = owner.PointToScreen(location);
            Show(owner);
        }

        private void Swatch_Click(object sender, EventArgs e)
        {
            SetColor((Color)((Control)sender).Tag);
        }

        private void More_Click(object sender, EventArgs e)
        {
            using (ColorDialog dlg = new ColorDialog())
            {
                dlg.Color = _Color;
                dlg.FullOpen = true;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    SetColor(dlg.Color);
            }
        }

        private void SetColor(Color color)
        {
            _Color = color;
            if (SelectedColorChanged != null)
                SelectedColorChanged(this, EventArgs.Empty);
            Close();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
                Close();
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            Close();
        }
    }
}
