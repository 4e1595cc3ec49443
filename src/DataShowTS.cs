/*
 * Shows live channel values full screen as a grid of DataShowCore cells, with a title band on top
 * and a DataShowTime strip at the bottom, stepping through every page of every host on a timer.
 * The constructor copies the per-host channel counts, builds one HsData per host and works out the
 * page count and grid shape from pageMax. The first paint creates the title, cells and time strip;
 * the timer stays off until initTimer is called. Each tick fills the cells from hss, and
 * pForm1.sps in host mode, then moves to the next page. Clicking the strip's label toggles
 * playing, which holds the current page. Escape, the hide button or closing the form all run
 * CleanSelf.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using DevExpress.XtraTreeList;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace CallaRen
{
    public partial class DataShowTS : Form
    {
        /// <summary>
        /// One channel's display state. Each tick hands one of these to a cell; in host mode it
        /// first copies strShow, states, sensorType and unins from pForm1.sps.
        /// </summary>
        public class ChData
        {
            public byte channel;
            public byte enable;		// 是否启用该通道
            public byte update;		// 连续的编号，以用于计算刷新频率
            public float show;			// 返回显示值
            public int doutMask;		// 报警输出屏蔽
            public int states;			// 报警状态或工作状态
            public int sensorType;	// 传感器工作状态类型，具体一个通道几个传感器
            public int unins;		// 不平衡量 
            public float range;                       // 该通道量程
            public byte bBeep;
            public string strShow;
        }
       
        /// <summary>
        /// Channels of one host. The constructor sizes chs to chnum and fills every slot with a new
        /// ChData, so indexes 0 to chn-1 are never null; tag is passed to the time strip on each
        /// tick.
        /// </summary>
        public class HsData
        {
            public string tag;
            public ChData[] chs;
            public int chn;

            public HsData(int chnum)
            {
                chn = chnum;
                chs = new ChData[chn];
                for (int i = 0; i < chs.Length; i++)
                {
                    chs[i] = new ChData();
                }
            }
        }

        /// <summary>
        /// One entry per element of Hosts, in the same order; built by initPra.
        /// </summary>
        public HsData[] hss;
        /// <summary>
        /// Set by the first paint, so the child controls are built only once.
        /// </summary>
        bool firstInit = false;

        public Form1 pForm1;

        public TreeList treeList;
        public int[] Hosts;		// 0,通道数；1 每通道频率小组片选数，每片数据个数；3，4主频率；
        public int[] Pages;		// 界面页数
        /// <summary>
        /// Cell controls in row-major order, ly[0]*ly[1] long; index i*ly[1]+j is row i, column j.
        /// </summary>
        DataShowCore[] dsc;
        /// <summary>
        /// Created on the first paint; CleanSelf stops its timer, so that paint must have run
        /// first.
        /// </summary>
        DataShowTime dstim;
        /// <summary>
        /// Set to 1 only while gDrawPans makes dsc for the first time, which tells gDrawPan to add
        /// each cell to Controls.
        /// </summary>
        int ini = 0;
        /// <summary>
        /// Lets a pause step cntPage back just once. The tick that showed the current page has
        /// already moved cntPage past it.
        /// </summary>
        bool pageBkFlg = false;
        public List<UssCoreEx> ussEx = new List<UssCoreEx>();

        /// <summary>
        /// Grid rows and columns. These defaults are replaced from pageMax by initPra and again by
        /// the constructor.
        /// </summary>
        private int[] ly = new int[] { 4, 8 };
        public int pageMax = 32;
        // 界面设定参数
        Color bkColor = Color.Black;
        /// <summary>
        /// Largest entry of Hosts, never below 1.
        /// </summary>
        public int chMaxNum = 1;        //通道屏MAX值
        /// <summary>
        /// Host and page shown by the next tick.
        /// </summary>
        int cntHost;
        int cntPage;
        /// <summary>
        /// Gap sizes as fractions: [0] of the client height between rows, [1] of the client width
        /// between columns.
        /// </summary>
        float[] lw = new float[] { 0.005f, 0.0025f};
        /// <summary>
        /// Fractions of the client height taken by the title band (htil) and the time strip (hbot).
        /// </summary>
        float htil = 0.1f;
        float hbot = 0.05f;
        int PAN_L = 50;
        static int PAN_C = 100;
        public int nMs = 1000;
        float wjb = 0.01f;

        // 播放状态
        public bool playing = true;
        /// <summary>
        /// pageMax and Hosts must be set before initPra, which reads both to build hss, Pages and
        /// the grid shape.
        /// </summary>
        public DataShowTS(Control p, int[] hc, TreeList tl, int opCh, bool tt)
        {
            InitializeComponent();
            pageMax = opCh;
            pForm1 = (Form1)p;
            treeList = tl;
            Hosts = hc;
           
            initPra();

            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.Paint += new PaintEventHandler(DataShow_Paint);

            // Rows are the integer square root of pageMax, one fewer when that root does not
            // divide pageMax and is above 2; columns are pageMax divided by rows, rounded up. For
            // 32: root 5, remainder 2, so 4 rows of 8. For 7: root 2, kept, so 2 rows of 4, eight
            // cells.
            int rows = (int)Math.Sqrt(pageMax);
            if (pageMax % rows != 0)
            {
                if (rows > 2)
                {
                    rows = rows - 1;
                }
            }
            ly[0] = rows;
            ly[1] = pageMax / ly[0];
            if (pageMax % ly[0] != 0)
            {
                ly[1]++;
            }

            buttonHide.BackColor = Color.FromArgb(100, PAN_C, PAN_C, PAN_C);
        }
        private void DataShowTS_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Disabling first and then calling Start restarts the count, so the new interval applies
        /// from now.
        /// </summary>
        private void runTimer(int n)
        {
            timerUpdateShow.Enabled = false;
            timerUpdateShow.Interval = n;
            timerUpdateShow.Start();
        }

        /// <summary>
        /// The designer never enables the timer, so pages do not change until this is called.
        /// </summary>
        public void initTimer(int sn)
        {
            nMs = sn;
            runTimer(nMs);
        }

        /// <summary>
        /// Stops the strip's clock, disposes the form and clears pForm1.dsts so the main form drops
        /// its reference.
        /// </summary>
        void CleanSelf()
        {
            dstim.timer.Stop();
            dstim = null;
            this.Dispose();
            pForm1.dsts = null;
        }

        private void DataShowTS_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                CleanSelf();
            }
        }

        private void DataShowTS_FormClosed(object sender, FormClosedEventArgs e)
        {
            CleanSelf();
        }
        /// <summary>
        /// Layout uses the client size at the first paint; later resizes repaint but leave the
        /// child controls where they are.
        /// </summary>
        void DataShow_Paint(object sender, PaintEventArgs e)
        {
            if (!firstInit)
            {
                firstInit = true;
                gDrawAll(e.Graphics);
            }
        }
        /// <summary>
        /// Builds the cells, then the title, then the time strip. All three are child controls that
        /// paint themselves; the quality settings apply only to this Graphics.
        /// </summary>
        void gDrawAll(Graphics g)
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            this.BackColor = bkColor;
            gDrawPans(g);
           
            gDrawTitle(g);
            gDrawTime(g);
        }

        /// <summary>
        /// The strip fills the bottom hbot of the client area: at height 800 it starts at y 760 and
        /// is 40 high.
        /// </summary>
        void gDrawTime(Graphics g)
        {
            if (dstim == null)
            {
                dstim = new DataShowTime(this);
            }
                 
            dstim.SetBounds(0, System.Convert.ToInt16(this.ClientSize.Height * (1 - hbot))
                          , this.ClientSize.Width, System.Convert.ToInt16(this.ClientSize.Height * hbot));
            this.Controls.Add(dstim);
        }
        /// <summary>
        /// In host mode the title starts with the device type from pForm1.devType. The hide button
        /// sits in the title's right end: with a title 80 high it goes to x = width-80, y 10, 60 by
        /// 60.
        /// </summary>
        void gDrawTitle(Graphics g)
        {
            DataShowTitle dsct = new DataShowTitle();
            if (Form1.ProduceType == 1)
            {
                dsct.strTitle = System.Text.Encoding.ASCII.GetString(pForm1.devType) + Global.ControlSoftWareBX[Form1.language];
            }
            else
            {
                dsct.strTitle = Global.ControlSoftWareBX[Form1.language];
            }
            dsct.SetBounds(0, 0, this.ClientSize.Width, System.Convert.ToInt16(this.ClientSize.Height * htil));
            this.Controls.Add(dsct);

            int ih = System.Convert.ToInt16(this.ClientSize.Height * htil);
            buttonHide.SetBounds(this.ClientSize.Width - ih, (ih) / 8, ih * 3 / 4, ih * 3 / 4);
        }

        /// <summary>
        /// Cells begin one gap in from the left and one gap below the title band. At 1200 by 800
        /// with 4 by 8 cells: x 3, y 84, gaps 3 and 4, cells 147 wide and 165 high.
        /// </summary>
        void gDrawPans(Graphics g)
        {
            if (dsc == null)
            {
                dsc = new DataShowCore[ly[0] * ly[1]];
                ini = 1;
            }
            else
            {
                ini = 0;
            }
            Rectangle rect = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);
            Rectangle rectp = new Rectangle();
            int x, y, w, h,ws,hs;
            float cellWidth, cellHeight;
            x = System.Convert.ToInt16(rect.Width * lw[1]);
            y = System.Convert.ToInt16(rect.Height * (htil + lw[0]));
            h = System.Convert.ToInt16(rect.Height * lw[0]);
            w = System.Convert.ToInt16(rect.Width * lw[1]);
            // The columns share the width left after cols+1 gaps: 1200*(1-9*0.0025)/8 = 146.6,
            // rounded to 147.
            cellWidth = (rect.Width * (1 - (ly[1] + 1) * lw[1])) / ly[1];
            cellHeight = (rect.Height * (1 - htil - hbot - (ly[0] + 1) * lw[0])) / ly[0];
            ws = System.Convert.ToInt16(cellWidth);
            hs = System.Convert.ToInt16(cellHeight);
            rectp.Width = ws;
            rectp.Height = hs;
            for (int i = 0; i < ly[0]; i++)
            {
                rectp.Y = y + (hs + h) * i;
                for (int j = 0; j < ly[1]; j++)
                {
                    rectp.X = x + (ws + w) * j;
                    dsc[i * ly[1] + j] = new DataShowCore();
                    gDrawPan(dsc[i * ly[1] + j], rectp, i, j,i * ly[1] + j, ini);
                }
            }
        }

        /// <summary>
        /// Each cell shows "---" and its 1-based position until the first tick fills it.
        /// </summary>
        void gDrawPan(DataShowCore dsc, Rectangle rectp, int i, int j, int id,int ini)
        {
            dsc.setVal("---");
            dsc.chID = (id + 1).ToString();
            dsc.SetBounds(rectp.X, rectp.Y, rectp.Width, rectp.Height);
            if (ini == 1)
            {
                this.Controls.Add(dsc);
            }

        }

        /// <summary>
        /// Also sets chMaxNum, and Pages as each host's channel count divided by pageMax, rounded
        /// up.
        /// </summary>
        public void initPra()
        {
            hss = new HsData[Hosts.Length];
            for (int i = 0; i < hss.Length; i++)
            {
                hss[i] = new HsData(Hosts[i]);
                if (Hosts[i] > chMaxNum)
                {
                    chMaxNum = Hosts[i];
                }
            }

            // Only host 0 is filled from pForm1.sps, for Form1.channelCount channels, and only in
            // host mode, where that host has exactly that many channels.
            for (int j = 0; Form1.ProduceType == 1 && j < Form1.channelCount; j++)
            {
                hss[0].chs[j].bBeep = pForm1.sps[j].bBeep;
                hss[0].chs[j].enable = pForm1.sps[j].enable;
                hss[0].chs[j].update = pForm1.sps[j].update;
                hss[0].chs[j].show = pForm1.sps[j].show;
                hss[0].chs[j].doutMask = pForm1.sps[j].doutMask;
                hss[0].chs[j].states = pForm1.sps[j].states;
                hss[0].chs[j].sensorType = pForm1.sps[j].sensorType;
                hss[0].chs[j].unins = pForm1.sps[j].unins;

                hss[0].chs[j].channel = pForm1.sps[j].channel;
                hss[0].chs[j].range = pForm1.sps[j].range;

                hss[0].chs[j].strShow = pForm1.sps[j].strShow;
            }

            Pages = new int[Hosts.Length];
            
            for (int i = 0; i < hss.Length; i++)
            {
                // 40 channels with pageMax 32 gives 1, plus 1 for the remainder, so 2 pages.
                Pages[i] = (Hosts[i] / pageMax);
                if (Hosts[i] % pageMax != 0)
                {
                    Pages[i]++;
                }
            }

            int rows = (int)Math.Sqrt(pageMax);
            if (pageMax % rows != 0)
            {
                if (rows > 2)
                {
                    rows = rows - 1;
                }
            }
            ly[0] = rows;
            ly[1] = pageMax / ly[0];
            if (pageMax % ly[0] != 0)
            {
                ly[1]++;
            }
        }
        /// <summary>
        /// While playing, a page index past the host's last page wraps to page 0 of the next host,
        /// and after the last host back to host 0.
        /// </summary>
        private void timerUpdateShow_Tick(object sender, EventArgs e)
        {
            int cellCount = ly[0] * ly[1];
            if (playing == true)
            {
                pageBkFlg = false;
                if (cntPage > Pages[cntHost] - 1)
                {
                    cntPage = 0;
                    cntHost++;
                    if (cntHost > Hosts.Length - 1)
                    {
                        cntHost = 0;
                    }
                }
            }
            else
            {
                // At the first paused tick cntPage steps back to the page already on screen. Later
                // paused ticks keep it there, because cntPage only advances while playing.
                if (pageBkFlg == false)
                {
                    cntPage--;
                    pageBkFlg = true;
                }
            }

            for (int i = 0; i < cellCount; i++)
            {
                // Channels run on from page to page: with 32 cells, page 1 and cell 5 give channel
                // 37. Cells whose channel is at or past the host's count have their contents
                // hidden.
                int chIndex = cntPage * cellCount + i;
                if (chIndex < Hosts[cntHost])
                {
                    // In host mode pForm1.sps holds the one host's channels by index chIndex; RS485
                    // hosts are filled per host by Form1.todoMain.
                    if (Form1.ProduceType == 1)
                    {
                        hss[cntHost].chs[chIndex].strShow = pForm1.sps[chIndex].strShow;
                        hss[cntHost].chs[chIndex].states = pForm1.sps[chIndex].states;
                        hss[cntHost].chs[chIndex].sensorType = pForm1.sps[chIndex].sensorType;
                        hss[cntHost].chs[chIndex].unins = pForm1.sps[chIndex].unins;
                    }
                    dsc[i].update(hss[cntHost].chs[chIndex], chIndex + 1);
                    dsc[i].labelChID.Show();
                    dsc[i].labelVal.Show();
                    dsc[i].labelAdd.Show();
                    dsc[i].pictureBoxZC.Show();
                    dsc[i].Show();
                }
                else
                {
                    dsc[i].labelChID.Hide();
                    dsc[i].labelVal.Hide();
                    dsc[i].labelAdd.Hide();
                    dsc[i].pictureBoxZC.Hide();
                }
            }
            // Label for the strip: the host word in the current language, the 1-based host number,
            // then "-P" and the 1-based page.
            dstim.id = Global.Hosts[Form1.language] + (cntHost + 1).ToString() + "-P" + (cntPage + 1);
            dstim.tag = hss[cntHost].tag;
            // Advancing after the cells are filled is why a pause must step back once.
            if (playing == true)
            {
                cntPage++;
            }
        }

        private void buttonHide_Click(object sender, EventArgs e)
        {
            CleanSelf();
        }
    }
}
