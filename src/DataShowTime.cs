/*
 * Bottom strip for the data screens: paints a grey gradient, shows the current time, and shows
 * either the device type or the host and page id set by its owner. Its own timer refreshes both
 * labels every 200 ms. Clicking the id label flips the owner's playing flag and colours the label
 * light for running and grey for stopped. Each constructor stores one kind of owner; pOwnerType is
 * 1 only for DataShowTT, and for type 0 a null pOwner marks a DataShowTS owner.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CallaRen
{
    public partial class DataShowTime : UserControl
    {
        /// <summary>
        /// Exactly one of these three owner fields is set, by the constructor that was called.
        /// </summary>
        DataShow pOwner;
        DataShowTS pOwnerTS;
        DataShowTT pOwnerTT;
        int pOwnerType;
        /// <summary>
        /// Each constructor sets its owner, then starts the 200 ms clock and marks the label as
        /// running.
        /// </summary>
        public DataShowTime(DataShow ds)
        {
            pOwner = ds;
            pOwnerType = 0;
            InitializeComponent();
            this.Paint += new PaintEventHandler(DataShowTime_Paint);
            timer.Tick += new EventHandler(timer_Tick);
            timer.Interval = 200;
            timer.Start();
            labelID.BackColor = ColorRunning;
        }
        public DataShowTime(DataShowTS ds)
        {
            pOwnerTS = ds;
            pOwnerType = 0;
            InitializeComponent();
            this.Paint += new PaintEventHandler(DataShowTime_Paint);
            timer.Tick += new EventHandler(timer_Tick);
            timer.Interval = 200;
            timer.Start();
            labelID.BackColor = ColorRunning;
        }
        public DataShowTime(DataShowTT ds)
        {
            pOwnerTT = ds;
            pOwnerType = 1;
            InitializeComponent();
            this.Paint += new PaintEventHandler(DataShowTime_Paint);
            timer.Tick += new EventHandler(timer_Tick);
            timer.Interval = 200;
            timer.Start();
            labelID.BackColor = ColorRunning;
        }
        /// <summary>
        /// Public so the owner can stop it when closing, as DataShowTS.CleanSelf does.
        /// </summary>
        public Timer timer = new Timer();

        /// <summary>
        /// Defaults shown until the owner first writes them; DataShowTS replaces both on every page
        /// tick.
        /// </summary>
        public string id = "主机1-P1";
        public string tag = "主机描述";
        /// <summary>
        /// Rewrites both labels on every tick, so any change to id shows within 200 ms.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            labelDate.Text = System.DateTime.Now.ToString();
            // When ProduceType is 1 the label shows the device type from pOwnerTS, which is set
            // only by the DataShowTS constructor; other owners would hit a null reference here.
            if (Form1.ProduceType == 1)
            {
                labelID.Text = Encoding.ASCII.GetString(pOwnerTS.pForm1.devType);
            }
            else
            {
                labelID.Text = id;
            }
        }
        /// <summary>
        /// Label colours for the running and the stopped state.
        /// </summary>
        Color ColorRunning = Color.WhiteSmoke;
        Color ColorStop = Color.FromArgb(PAN_C, PAN_C, PAN_C);
        float wjb = 0.01f;
        int PAN_L = 50;
        static int PAN_C = 100;
        /// <summary>
        /// Paints the background first, then sizes and places the labels for the current height.
        /// </summary>
        void DataShowTime_Paint(object sender, PaintEventArgs e)
        {
            drawBkg(e.Graphics);
            setContrlLayout();
        }

        /// <summary>
        /// Font sizes follow the strip height: the date uses Height/3, the id Height/4.
        /// </summary>
        void setContrlLayout()
        {
            Font f = new Font("微软雅黑", this.Height / 3, FontStyle.Regular);
            // A font set anew on every paint makes Mono paint without end, so fonts change with the size only.
            if (!f.Equals(labelDate.Font))
            {
                labelID.Font = new Font("微软雅黑", this.Height / 4, FontStyle.Regular);
                labelDate.Font = f;
            }
            else
            {
                f.Dispose();
            }
            if (Form1.ProduceType == 1)
            {
                labelID.Text = Encoding.ASCII.GetString(pOwnerTS.pForm1.devType);
            }
            else
            {
                labelID.Text = id;
            }
            // At height 40 the id label takes the left 120 by 40, and the date takes the rightmost
            // 200 pixels.
            labelID.SetBounds(0, 0, this.Height * 3, this.Height);
            int iw = this.Height * 5;

            labelDate.BackColor = Color.Transparent;
            labelDate.ForeColor = Color.FromArgb(PAN_C, PAN_C, PAN_C);
            labelDate.SetBounds(this.Width - iw, 0, iw, this.Height);
        }
        /// <summary>
        /// Fills a vertical gradient whose InterpolationColors replace c1 and c2: opaque dark grey
        /// at the top and bottom edges, half-transparent lighter grey between.
        /// </summary>
        void drawBkg(Graphics g)
        {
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
            LinearGradientBrush br = new LinearGradientBrush(pt1, pt2, c1, c2);
            ColorBlend cb = new ColorBlend();
            // The edge fade covers 5*wjb = 5% of the height at each end; at height 40 that is 2
            // pixels.
            cb.Positions = new float[] { 0, wjb * 5, 1 - wjb * 5, 1 };
            cb.Colors = cls;
            br.InterpolationColors = cb;
            g.FillRectangle(br, rectp);
            br.Dispose();
        }

        private void DataShowTime_MouseClick(object sender, MouseEventArgs e)
        {
           
        }

        /// <summary>
        /// The label is first set grey and then recoloured for the owner's new state.
        /// </summary>
        private void labelID_Click(object sender, EventArgs e)
        {
            labelID.BackColor = Color.Gray;
            if (pOwnerType == 0)
            {
                // A null pOwner with type 0 means the control was built for a DataShowTS.
                if (pOwner == null)
                {
                    pOwnerTS.playing = !pOwnerTS.playing;
                    labelID.BackColor = pOwnerTS.playing ? ColorRunning : ColorStop;
                }
                else if (pOwner.playing)
                {
                    pOwner.playing = false;
                    labelID.BackColor = ColorStop;
                }
                else
                {
                    pOwner.playing = true;
                    labelID.BackColor = ColorRunning;
                }   
            } 
            else
            {
                // Type 1 owner, DataShowTT: same toggle as for DataShow.
                if (pOwnerTT.playing)
                {
                    pOwnerTT.playing = false;
                    labelID.BackColor = ColorStop;
                }
                else
                {
                    pOwnerTT.playing = true;
                    labelID.BackColor = ColorRunning;
                }  
            }
        }
    }
}
