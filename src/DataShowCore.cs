/*
 * Draws one channel as a scalable cell. The top fifth holds the channel number and a round lamp,
 * the middle half holds the value, and the rest holds unit, sensor type and state text. update
 * copies a DataShowTS.ChData into the labels, using Form1's static language tables, and picks lamp
 * and background colours from the state code. The Resize handler recomputes each child's bounds
 * and pixel font from the client size, so the cell fills whatever size its container gives it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CallaRen
{
    /// <summary>
    /// One cell of the full-screen display DataShowTS: channel number and state lamp on top, the
    /// value in large text, then unit, sensor type and state text.
    /// </summary>
    public class DataShowCore : UserControl
    {
        public Label labelChID;
        public Label labelVal;
        public Label labelAdd;
        public PictureBox pictureBoxZC;

        // Lamp colour and cell background per state: 0 invalid, 1 normal, 2 low alarm,
        // 3 high alarm, 4 over range; other codes (faults) use the last entry.
        static readonly Color[] lampColor = { Color.Gray, Color.LimeGreen, Color.Orange, Color.Red, Color.Magenta, Color.Yellow };
        static readonly Color[] backColor = { Color.FromArgb(30, 30, 30), Color.FromArgb(10, 40, 10), Color.FromArgb(70, 40, 0), Color.FromArgb(80, 0, 0), Color.FromArgb(70, 0, 70), Color.FromArgb(60, 60, 0) };

        public DataShowCore()
        {
            labelChID = new Label();
            labelVal = new Label();
            labelAdd = new Label();
            pictureBoxZC = new PictureBox();
            SuspendLayout();
            labelChID.Name = "labelChID";
            labelChID.TextAlign = ContentAlignment.MiddleLeft;
            labelVal.Name = "labelVal";
            labelVal.TextAlign = ContentAlignment.MiddleCenter;
            labelAdd.Name = "labelAdd";
            labelAdd.TextAlign = ContentAlignment.MiddleCenter;
            pictureBoxZC.Name = "pictureBoxZC";
            pictureBoxZC.BackColor = lampColor[0];
            foreach (Label l in new Label[] { labelChID, labelVal, labelAdd })
            {
                l.BackColor = Color.Transparent;
                l.ForeColor = Color.White;
                l.AutoSize = false;
                Controls.Add(l);
            }
            Controls.Add(pictureBoxZC);
            BackColor = backColor[0];
            Name = "DataShowCore";
            Resize += new EventHandler(DataShowCore_Resize);
            ResumeLayout(false);
        }

        public string chID
        {
            get { return labelChID.Text; }
            set { labelChID.Text = value; }
        }

        public void setVal(string v)
        {
            labelVal.Text = v;
        }

        public void update(DataShowTS.ChData d, int number)
        {
            int lang = Form1.language;
            labelChID.Text = number.ToString();
            labelVal.Text = d.strShow ?? "---";
            // Falls back to the raw unit code as text when the table is missing or the index is
            // outside it.
            string unit = Form1.UNIN_VALUE != null && d.unins >= 0 && d.unins < Form1.UNIN_VALUE.Length ? Form1.UNIN_VALUE[d.unins] : d.unins.ToString();
            labelAdd.Text = unit + "  " + Text3(Form1.TYPE_SENSOR, d.sensorType, lang) + "\n" + Text3(Form1.STATE_ALARM, d.states, lang);
            // Clamps the state to a colour index: negative codes use entry 0 and codes above 5 use
            // entry 5, so state 7 gives a yellow lamp.
            int s = d.states < 0 ? 0 : Math.Min(d.states, lampColor.Length - 1);
            pictureBoxZC.BackColor = lampColor[s];
            BackColor = backColor[s];
            // Normal values stay white; every other state colours the value like its lamp.
            labelVal.ForeColor = s == 1 ? Color.White : lampColor[s];
        }

        /// <summary>
        /// Returns table[i][lang] only when every index is in range, otherwise the code as text, so
        /// a missing translation still shows something.
        /// </summary>
        static string Text3(string[][] table, int i, int lang)
        {
            if (table != null && i >= 0 && i < table.Length && table[i] != null && lang >= 0 && lang < table[i].Length)
            {
                return table[i][lang];
            }
            return i.ToString();
        }

        private void DataShowCore_Resize(object sender, EventArgs e)
        {
            int w = ClientSize.Width, h = ClientSize.Height;
            // Skips layout while the cell is tiny, where the sizes computed below would collapse
            // to zero or negative.
            if (w < 4 || h < 4)
            {
                return;
            }
            // For h = 200 this gives a top strip of 40, a lamp of 30 and padding of 5; the lamp is
            // then centred in the strip at y = 5.
            int top = h / 5, lamp = h * 3 / 20, pad = Math.Max(1, h / 40);
            labelChID.SetBounds(pad, 0, w - lamp - 3 * pad, top);
            pictureBoxZC.SetBounds(w - lamp - pad, (top - lamp) / 2, lamp, lamp);
            using (GraphicsPath gp = new GraphicsPath())
            {
                gp.AddEllipse(0, 0, lamp, lamp);
                // Clipping the PictureBox to an ellipse makes the lamp round; a new region is
                // built on every resize to match the new lamp size.
                pictureBoxZC.Region = new Region(gp);
            }
            labelVal.SetBounds(0, top, w, h / 2);
            // Takes whatever height is left, so integer rounding never leaves a gap: with h = 200
            // the three rows are 40, 100 and 60.
            labelAdd.SetBounds(0, top + h / 2, w, h - top - h / 2);
            SetFont(labelChID, top * 0.6f, FontStyle.Bold);
            SetFont(labelVal, Math.Min(h * 0.3f, w / 4f), FontStyle.Bold);
            SetFont(labelAdd, h * 0.1f, FontStyle.Regular);
        }

        static void SetFont(Label l, float px, FontStyle st)
        {
            // Pixel units tie text size to cell size rather than screen DPI, with a 6 px floor.
            l.Font = new Font(FontFamily.GenericSansSerif, Math.Max(6f, px), st, GraphicsUnit.Pixel);
        }
    }
}
