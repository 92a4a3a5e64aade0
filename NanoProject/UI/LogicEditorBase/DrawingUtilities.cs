/*
 * Draws rising- and falling-edge symbols, each a step line ending in a small filled arrowhead, and
 * draws text in which a marker character followed by R or F stands for such a symbol.
 * DrawTextWithSymbols splits the text with TokenizeBlockText, draws plain runs with DrawString and
 * symbol tokens with the private edge drawers, and advances x by each piece's width. The public
 * DrawRisingEdge and DrawFallingEdge instead draw one symbol just after a given piece of text,
 * without drawing the text. Every symbol is finished by DrawEdge.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace NanoProject.UI.LogicEditorBase
{
    static class DrawingUtilities
    {
        /// <summary>
        /// Edge symbol width as a multiple of the font size: at size 10, a symbol is about 18.2
        /// units wide.
        /// </summary>
        private static readonly double EDGE_SCALE = 1.8181818181818181;
        private static readonly float ARROWHEAD_SIZE = 3f;

        #region rising and falling edges
        public static void DrawRisingEdge(Graphics g, string text, Font font, Brush brush, float x, float y)
        {
            SizeF size = g.MeasureString(text, font);
            // The symbol box starts where the text's measured width ends and is as high as the
            // text.
            RectangleF rect = new RectangleF(x + size.Width, y, (float)(font.Size * EDGE_SCALE), size.Height);
            DrawRisingEdge(g, brush, rect);
        }
        public static void DrawFallingEdge(Graphics g, string text, Font font, Brush brush, float x, float y)
        {
            SizeF size = g.MeasureString(text, font);
            RectangleF rect = new RectangleF(x + size.Width, y, (float)(font.Size * EDGE_SCALE), size.Height);
            DrawFallingEdge(g, brush, rect);
        }

        private static void DrawRisingEdge(Graphics g, Brush brush, RectangleF rect)
        {
            // The top 4 units are trimmed so the step sits lower in the box. The vertical step is
            // at half the width, and the horizontal run stops ARROWHEAD_SIZE short of the right
            // edge so the arrowhead tip lands on it: width 18 at Left 0 gives the step at 9, the
            // run end at 15 and the tip at 18.
            rect.Y += 4.0f;
            rect.Height -= 4.0f;
            float TransitionPoint = rect.Width / 2.0f;
            float MaxX = rect.Width - ARROWHEAD_SIZE;

            PointF[] p = new PointF[3];
            p[0] = new PointF(rect.Left, rect.Bottom - 1);
            p[1] = new PointF(rect.Left + TransitionPoint, rect.Bottom - 1);
            p[2] = new PointF(rect.Left + TransitionPoint, rect.Top);
            PointF ptEnd = new PointF(rect.Left + MaxX, rect.Top);

            using (Pen pen = new Pen(brush))
            {
                DrawEdge(g, brush, pen, p, ptEnd);
            }
        }

        private static void DrawFallingEdge(Graphics g, Brush brush, RectangleF rect)
        {
            rect.Y += 4.0f;
            rect.Height -= 4.0f;
            float TransitionPoint = rect.Width / 2.0f;
            float MaxX = rect.Width - ARROWHEAD_SIZE;

            PointF[] p = new PointF[3];
            p[0] = new PointF(rect.Left, rect.Top);
            p[1] = new PointF(rect.Left + TransitionPoint, rect.Top);
            p[2] = new PointF(rect.Left + TransitionPoint, rect.Bottom - 1);
            PointF ptEnd = new PointF(rect.Left + MaxX, rect.Bottom - 1);

            using (Pen pen = new Pen(brush))
            {
                DrawEdge(g, brush, pen, p, ptEnd);
            }
        }

        private static void DrawEdge(Graphics g, Brush brush, Pen pen, PointF[] p, PointF ptEnd)
        {
            g.DrawLine(pen, p[0], p[1]);
            g.DrawLine(pen, p[1], p[2]);
            g.DrawLine(pen, p[2], ptEnd);
            // The point array is reused as the arrowhead triangle: one point 3 above the run end,
            // one 3 below it, and the tip 3 to its right.
            p[0] = p[1] = p[2] = ptEnd;
            p[0].Y -= ARROWHEAD_SIZE;
            p[1].Y += ARROWHEAD_SIZE;
            p[2].X += ARROWHEAD_SIZE;
            g.FillPolygon(brush, p);
        }
        #endregion

        public static void DrawTextWithSymbols(Graphics g, Brush brush, Font font, string text, PointF location)
        {
            // Fast path for text with no marker character.
            if (text.IndexOf('\u0007') < 0)
            {
                g.DrawString(text, font, brush, location);
                return;
            }

            SizeF sizeX = g.MeasureString("X", font);
            float h = sizeX.Height;
            float w = (float)(font.Size * EDGE_SCALE);
            List<string> l = TokenizeBlockText(text);
            float x = location.X;

            foreach (string s in l)
            {
                if (s.Length == 0)
                {
                    continue;
                }
                // A marker token draws an edge symbol in a box as high as a measured "X" and
                // advances x by the symbol width. A marker followed by anything other than R or F
                // is skipped without drawing or advancing.
                if (s[0] == '\u0007')
                {
                    if (s.Length > 1 && (s[1] == 'R' || s[1] == 'F'))
                    {
                        RectangleF rect = new RectangleF(x, location.Y, w, h);
                        switch (s[1])
                        {
                            case 'F':
                                DrawFallingEdge(g, brush, rect);
                                break;
                            case 'R':
                                DrawRisingEdge(g, brush, rect);
                                break;
                        }
                        x += w;
                    }
                    continue;
                }
                g.DrawString(s, font, brush, new PointF(x, location.Y));
                x += g.MeasureString(s, font).Width;
            }
        }

        private static List<string> TokenizeBlockText(string blockText)
        {
            List<string> l = new List<string>();
            StringBuilder s = new StringBuilder(blockText.Length);

            for (int i = 0; i < blockText.Length; i++)
            {
                if (blockText[i] != '\u0007')
                {
                    s.Append(blockText[i]);
                    continue;
                }
                if (s.Length > 0)
                {
                    l.Add(s.ToString());
                    s.Length = 0;
                }
                if (i >= blockText.Length - 1)
                {
                    continue;
                }
                s.Append(blockText[i]);
                s.Append(blockText[i+1]);
                l.Add(s.ToString());
                s.Length = 0;
                i++;
            }

            if (s.Length > 0)
            {
                l.Add(s.ToString());
            }
            return l;
        }

    }
}
