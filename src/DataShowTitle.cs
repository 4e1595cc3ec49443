/*
 * Title band: paints the same edge-faded grey gradient as the time strip, then draws strTitle
 * centred in white. Everything is drawn in the paint handler, so size and text are read again on
 * each repaint; DataShowTS sets strTitle before adding the band.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CallaRen
{
    public partial class DataShowTitle : UserControl
    {
        public DataShowTitle()
        {
            InitializeComponent();
            this.Paint += new PaintEventHandler(DataShowTitle_Paint);
            this.DoubleBuffered = true;
         }
        /// <summary>
        /// Read only when painting; a later change shows after the next repaint.
        /// </summary>
        public string strTitle = "XXX控制系统";
        /// <summary>
        /// Each edge fade covers 5*wjb = 7.5% of the height; at height 80 that is 6 pixels.
        /// </summary>
        float wjb = 0.015f;
        int PAN_L = 50;
        int PAN_C = 100;

        void DataShowTitle_Paint(object sender, PaintEventArgs e)
        {
            drawBkg(e.Graphics);
        }
        void drawBkg(Graphics g)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
           
            Rectangle rectp = new Rectangle(0, 0, this.Width, this.Height);

            Color[] cls = new Color[]{
                Color.FromArgb(255, PAN_L, PAN_L, PAN_L),
                Color.FromArgb(100, PAN_C, PAN_C, PAN_C),
                Color.FromArgb(100, PAN_C, PAN_C, PAN_C),
                Color.FromArgb(255, PAN_L, PAN_L, PAN_L)
            };

            int x1 = rectp.X;
            int y1 = rectp.Y;
            int x2 = rectp.Width;
            int y2 = rectp.Height;
            Point pt1 = new Point(x1, y1);
            Point pt2 = new Point(x1, y2);
            Color c1 = Color.FromArgb(123, 123, 123, 123);
            Color c2 = Color.FromArgb(222, 222, 222, 222);
            // Start and end colours are replaced by the four-stop blend set below.
            LinearGradientBrush br = new LinearGradientBrush(pt1, pt2, c1, c2);
            ColorBlend cb = new ColorBlend();
            cb.Positions = new float[] { 0, wjb*5, 1-wjb*5, 1 };
            cb.Colors = cls;
            br.InterpolationColors = cb;
            g.FillRectangle(br, rectp);
            br.Dispose();

            // White text centred both ways in the whole band, with a font size of a third of its
            // height.
            StringFormat strFormat = new StringFormat();
            strFormat.Alignment = StringAlignment.Center;
            strFormat.LineAlignment = StringAlignment.Center;
            Brush brs = new SolidBrush(Color.FromArgb(0xff, 0xff, 0xff, 0xff));
            Font f1 = new Font("微软雅黑", this.Height / 3, FontStyle.Regular);
            g.DrawString(strTitle, f1, brs, rectp, strFormat);
            f1.Dispose();
            brs.Dispose();
            strFormat.Dispose();
        }

        private void DataShowTitle_Resize(object sender, EventArgs e)
        {

        }
    }
}
