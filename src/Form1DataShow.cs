/*
 * Shows stored sensor history for a chosen time window, with one read-only grid tab per sensor and
 * a line chart of the selected sensor. The query button builds the window from the date picker and
 * the minute span. It then has Form1.frmMain.sqlHelper fill the shared lists dLstHisData (one list
 * per sensor) and lstHisDateTime (timestamps by record position). After that, InitPar rebuilds the
 * tabs and the dgv array, ViewTabData fills the grids and ViewChart plots one sensor. A tab index,
 * a dgv index, a sensorType index and a dLstHisData index all name the same sensor, which lets a
 * tab change redraw the chart and lets export name each file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


using System.Data.OleDb;
using System.Timers;


using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;
using System.Windows.Forms.DataVisualization.Charting;
using ExcelDataReader;

using System.Data.SQLite;

namespace CallaRen
{
    public partial class Form1DataShow : Form
    {
        public string[] sensorType; // 传感器名称
        /// <summary>
        /// Number of sensors in the last shown query; it bounds the loops in InitPar and
        /// ViewTabData and should equal sensorType.Length.
        /// </summary>
        int count = 0; // 传感器数量

        /// <summary>
        /// One grid per sensor, created by addTab through InitPar; it stays null until a query
        /// returns rows, and export is enabled only after that point.
        /// </summary>
        DataGridView[] dgv;

        public Form1DataShow()
        {
            InitializeComponent();

            // Index 0 selects "10", so the default window runs ten minutes past the start time.
            comboBox_format.SelectedIndex = 0;

            // For product type 1 the host number label and box are hidden.
            if (Form1.ProduceType == 1)
            {
                label3.Visible = false;
                textBox_hostid.Visible = false;
            }

            // The start time defaults to Form1.firstDT.
            dateTimePicker_time.Value = Form1.firstDT;
            MultiLanguage.LoadLanguage(this, out string errinfo);
        }

        /// <summary>
        /// Builds one grid inside a new tab and stores it in dgv[i]; the suffix i keeps the column,
        /// grid, panel and tab item names distinct across tabs, and item becomes the tab caption.
        /// </summary>
        public void addTab(DevComponents.DotNetBar.TabControl tabControl, DataGridView[] dgv, string item, int i)
        {
            // 新建datagridview =================================================================
            DataGridViewTextBoxColumn colIndex = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn colValue = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn colState = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn colunit = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn colTime = new DataGridViewTextBoxColumn();
            
            colIndex.HeaderText = Form1.ID[Form1.language]; colIndex.Name = "colIndex" + i; colIndex.ReadOnly = true; colIndex.Width = 80;
            colValue.HeaderText = Form1.SHOW[Form1.language]; colValue.Name = "colValue" + i; colValue.ReadOnly = true; colValue.Width = 180;
            colState.HeaderText = Form1.STATE[Form1.language]; colState.Name = "colState" + i; colState.ReadOnly = true; colState.Width = 180;
            colunit.HeaderText = Form1.UNIT[Form1.language]; colunit.Name = "colUnit" + i; colunit.ReadOnly = true; colunit.Width = 180;
            colTime.HeaderText = Form1.TIME[Form1.language]; colTime.Name = "colTime" + i; colTime.ReadOnly = true; colTime.Width = 200; colTime.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            DevComponents.DotNetBar.Controls.DataGridViewX dataCh = new DevComponents.DotNetBar.Controls.DataGridViewX();
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            dgv[i] = dataCh;

            // dataCh
            dataCh.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // Columns are added as index, value, unit, state, time rather than in creation order,
            // so cell 2 holds the unit and cell 3 the state, which ViewTabData writes to match.
            dataCh.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            colIndex,
            colValue,
            colunit,
            colState,
            colTime});
            cellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = System.Drawing.SystemColors.Window;
            cellStyle.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            cellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dataCh.DefaultCellStyle = cellStyle;
            dataCh.Dock = System.Windows.Forms.DockStyle.Fill;
            
            dataCh.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            dataCh.Location = new System.Drawing.Point(1, 1);
            dataCh.Name = "dataCh" + i;
            dataCh.RowTemplate.Height = 23;
            dataCh.Size = new System.Drawing.Size(817, 484);
            dataCh.TabIndex = 0;

            // 新建tabPanel =================================================================
            DevComponents.DotNetBar.TabControlPanel tabControlPanel = new DevComponents.DotNetBar.TabControlPanel();
            DevComponents.DotNetBar.TabItem tabItem = new DevComponents.DotNetBar.TabItem();
            tabControlPanel.Controls.Add(dataCh);
            tabControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControlPanel.Location = new System.Drawing.Point(0, 28);
            tabControlPanel.Name = "tabControlPanel" + i;
            tabControlPanel.Padding = new System.Windows.Forms.Padding(1);
            tabControlPanel.Size = new System.Drawing.Size(819, 486);
            tabControlPanel.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(179)))), ((int)(((byte)(231)))));
            tabControlPanel.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
            tabControlPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            tabControlPanel.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
            tabControlPanel.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Bottom)
            | DevComponents.DotNetBar.eBorderSide.Right)));
            tabControlPanel.Style.GradientAngle = 90;
            tabControlPanel.TabIndex = 1;
            // The panel and tab item are linked both ways, since each side refers to the other.
            tabControlPanel.TabItem = tabItem;

            // 新建tabItem =================================================================
            tabItem.AttachedControl = tabControlPanel;
            tabItem.Name = "tabItem" + i;
            tabItem.Text = item;

            // 最后
            tabControl.Tabs.Add(tabItem);
            // The tab item goes into Tabs and its panel into Controls; both are needed for the tab
            // to show its grid.
            tabControl.Controls.Add(tabControlPanel);
            tabControl.Refresh();
            // Layout of the whole form resumes once the tab is in place.
            this.ResumeLayout();
        }
        
        private void Form1DataShow_Load(object sender, EventArgs e)
        {
            InitChart();
        }

        
        /// <summary>
        /// Replaces the tabs with one per sensor. The first old tab is kept while the new ones are
        /// appended and is removed last, so the new tabs start at index 0 and line up with dgv and
        /// sensorType. For example, with 3 old tabs and count 2, tabs 2 and 1 go, new tabs land at
        /// 1 and 2, and removing tab 0 shifts them to 0 and 1.
        /// </summary>
        private bool InitPar()
        {
            int tabCount = tabRuntimeHistory.Tabs.Count;
            
            // Removal runs from the end so the remaining indexes do not shift during the loop.
            for (int i = tabCount - 1; i >= 1; i--)
            {
                tabRuntimeHistory.Tabs.RemoveAt(i);
            }

            if (dgv != null) 
            {
               
                dgv = null;
            }

            dgv = new DataGridView[count];

            for (int i = 0; i < count; i++)
            {
                addTab(tabRuntimeHistory, dgv, sensorType[i], i);
            }

            if (tabCount > 0)
            {
                tabRuntimeHistory.Tabs.RemoveAt(0);
            }

            // Returns true in every case, and the caller does not read it.
            return true;
        }

        // 曲线图相关函数 ======================================================================
        public void InitChart()
        {
            //曲线图初始化
            chart_his.ChartAreas[0].AxisX.LabelStyle.Format = "HH:mm";
            chart_his.ChartAreas[0].AxisX.LabelStyle.IntervalType = DateTimeIntervalType.Seconds;
            chart_his.ChartAreas[0].AxisX.LabelStyle.Interval = 1;//x轴大标签时间
            chart_his.ChartAreas[0].AxisX.LabelStyle.IsEndLabelVisible = false;
            chart_his.ChartAreas[0].AxisX.MajorGrid.IntervalType = DateTimeIntervalType.Minutes;
            chart_his.ChartAreas[0].AxisX.MajorGrid.Interval = 1;


            chart_his.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Minutes;//x轴刻度间距

            // The Y axis is fixed from -10 to 100, with labels and grid lines every 10, and does
            // not rescale to the data.
            chart_his.ChartAreas[0].AxisY.Minimum = -10;
            chart_his.ChartAreas[0].AxisY.LabelStyle.Interval = 10;
            chart_his.ChartAreas[0].AxisY.Maximum = 100;//仔细分析你的曲线范围才能设置
            chart_his.ChartAreas[0].AxisY.MajorGrid.Interval = 10;

            chart_his.ChartAreas[0].AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
            chart_his.ChartAreas[0].AxisX.MajorGrid.LineColor = Color.Olive;
            chart_his.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
            chart_his.ChartAreas[0].AxisY.MajorGrid.LineColor = Color.Olive;

            // Runs on Load before any query and clears every series, setting date X values and
            // double Y values.
            for (int i = 0; i < chart_his.Series.Count; ++i)
            {
                chart_his.Series[i].ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
                chart_his.Series[i].Points.Clear();
                chart_his.Series[i].YValueType = ChartValueType.Double;
                chart_his.Series[i].XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            }
        }

        public void ViewTabData()
        {
            for (int j = 0; j < count; j++)
            {
                // The grid counts its trailing new-row line, so each record is written at RowCount
                // - 2. After the first Add, RowCount is 2 and the data goes in row 0 with number
                // 1.
                int rowCount = 0;
                for (int i = 0; i < Form1.frmMain.dLstHisData[j].Count; i++)
                {
                    dgv[j].Rows.Add();
                    rowCount = dgv[j].RowCount;

                    dgv[j].Rows[rowCount - 2].Cells[0].Value = (rowCount - 1);  // 序号
                    dgv[j].Rows[rowCount - 2].Cells[1].Value = Form1.frmMain.dLstHisData[j][i].strShow; // 数值
                    dgv[j].Rows[rowCount - 2].Cells[3].Value = Form1.frmMain.dLstHisData[j][i].states; // 数值
                    dgv[j].Rows[rowCount - 2].Cells[2].Value = Form1.frmMain.dLstHisData[j][i].unins; // 数值
                    // The time comes from the shared timestamp list by record position, so record
                    // i of every sensor pairs with the i-th timestamp.
                    dgv[j].Rows[rowCount - 2].Cells[4].Value = Form1.frmMain.lstHisDateTime[i]; // 时间

                    // Scrolls so the row just written is the first one visible.
                    dgv[j].FirstDisplayedScrollingRowIndex = rowCount - 2; // 设置窗口显示指定行为第一行
                }
            }
        }

        // 查看某个历史数据曲线图
        public void ViewChart(int select)
        {
            // Renaming the single series makes the legend show the sensor name; select must be a
            // valid index into sensorType and dLstHisData.
            chart_his.Series[0].Name = sensorType[select];
            chart_his.Series[0].Points.Clear();

            for (int i = 0; i < Form1.frmMain.dLstHisData[select].Count; i++)
            {
                // Each point pairs the i-th timestamp, converted with Convert.ToDateTime, with the
                // record's strShow value.
                chart_his.Series[0].Points.AddXY(Convert.ToDateTime(Form1.frmMain.lstHisDateTime[i]), Form1.frmMain.dLstHisData[select][i].strShow);
            }
        }

        // 查询按钮====================================================================================
        private void button_find_Click(object sender, EventArgs e)
        {
            Form1.frmMain.lstHisDateTime.Clear();
            // The previous names are kept so an empty result can restore them.
            string[] shownType = sensorType;

            // 界面数据 => spStartTime, spEndTime, Nums
            String spStartTime = ""; // 起始时间
            String spEndTime = ""; // 结束时间
            int Nums;           // 放大倍数

            // Every sensor list is cleared before the store fills it again.
            for (int i = 0; i < Form1.frmMain.dLstHisData.Count; i++)
            {
                Form1.frmMain.dLstHisData[i].Clear();
            }

            spStartTime = dateTimePicker_time.Value.ToString("yyyy-MM-dd HH:mm:ss");
            DateTime dt = dateTimePicker_time.Value;
            // The combo box is editable, so its text is parsed here; text that is not an integer
            // is refused.
            if (!int.TryParse(comboBox_format.Text, out int span))
            {
                MessageBox.Show(Form1.sBadSpan[Form1.language], Form1.prompt[Form1.language]);
                return;
            }
            // The end time is the start plus the span, for example 10:00:00 with span 30 gives
            // 10:30:00.
            dt = dt.AddMinutes(span);
            spEndTime = dt.ToString("yyyy-MM-dd HH:mm:ss");

            if (Form1.ProduceType == 1)
            {
                // The store call returns the sensor count, and each name is read from the first
                // record of that sensor's list.
                count = Form1.frmMain.sqlHelper.GetBH4HistoryData(spStartTime, spEndTime);
                sensorType = new string[count];
                for (int i = 0; i < count; ++i)
                {
                    sensorType[i] = Form1.frmMain.dLstHisData[i][0].sensorType;
                }
            }
            else
            {
                count = Form1.frmMain.sqlHelper.GetBH50HistoryData(spStartTime, spEndTime, 1);
                sensorType = new string[count];
                for (int i = 0; i < count; ++i)
                {
                    // Names are the Global.Ch text plus a 1-based number, so the third sensor ends
                    // in 3.
                    sensorType[i] = Global.Ch[Form1.language] + (i + 1);
                }
            }

            // Both stores are queried first and the empty result is checked afterwards, so with no
            // rows the existing tabs and chart stay as they were, with the sensor names they show.
            if (Form1.frmMain.lstHisDateTime.Count == 0)
            {
                sensorType = shownType;
                count = shownType == null ? 0 : shownType.Length;
                MessageBox.Show(Form1.sNoData[Form1.language], Form1.prompt[Form1.language]);
                return;
            }

            // Tabs are rebuilt before the grids are filled, because ViewTabData writes into dgv
            // entries that InitPar creates.
            InitPar();
            ViewTabData();

            // Integer division sets the axis step in seconds: 30 gives 30 / 10 * 60 = 180, and 25
            // gives 2 * 60 = 120.
            Nums = Convert.ToInt32(comboBox_format.Text) / 10 * 60;
            chart_his.ChartAreas[0].AxisX.IntervalType = DateTimeIntervalType.Seconds;
            chart_his.ChartAreas[0].AxisX.Interval = Nums;
            chart_his.ChartAreas[0].AxisX.LabelStyle.Interval = Nums;
            chart_his.Series[0].ShadowColor = System.Drawing.Color.Black;
            // The axis starts Nums / 60 minutes before the start time, so span 30 opens the axis 3
            // minutes early.
            int decrease = 0 - Nums / 60;
            chart_his.ChartAreas[0].AxisX.Minimum = dateTimePicker_time.Value.AddMinutes(decrease).ToOADate();
            // Axis limits are set as OLE Automation dates, because the series X values are
            // DateTime.
            chart_his.ChartAreas[0].AxisX.Maximum = dt.ToOADate();

            // The label shows the date and the time on two lines.
            chart_his.ChartAreas[0].AxisX.LabelStyle.Format = "MM-dd\nHH:mm";
            // The chart opens on the first sensor, which matches the first tab.
            ViewChart(0);
            chart_his.Legends[0].Title = Form1.sHistoryCurve[Form1.language];
            // Export is enabled only after a query that returned rows, so dgv and sensorType are
            // filled for it.
            button_export.Enabled = true;
        }

        // 历史数据导出
        #region 导出到excel
        private void button_export_Click(object sender, EventArgs e)
        {
            // This default is replaced by the chosen folder, and it is used only when OK is
            // pressed.
            String path = Application.StartupPath + "\\";
            FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();
            folderBrowserDialog1.Description = Form1.sSelectFilePath[Form1.language];

            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK) //如果点击确定
            {
                path = folderBrowserDialog1.SelectedPath; //获取选择的路径

                // One timestamp is taken for the whole export, so every file of a run shares the
                // same prefix.
                DateTime dt = DateTime.Now;

                // Any exception stops the loop and shows the failure message instead of the
                // success one; files written before it stay on disk.
                try
                {
                    for (int i = 0; i < dgv.Length; i++)
                    {
                        // Each name joins the export time in the pattern yyyy-MM-dd HHmmss, "
                        // History-", the sensor name and the .csv extension.
                        string fileName = dt.ToString("yyyy-MM-dd HHmmss") + " History-" + sensorType[i] + ".csv";
                        Form1.ExportExcel(path + "\\" + fileName, dgv[i], true);
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(Form1.sExportFail[Form1.language], Form1.prompt[Form1.language]);
                    return;
                }

                MessageBox.Show(Form1.sExportSuccess[Form1.language], Form1.prompt[Form1.language]);
            }
        }
        #endregion

        private void tabRuntimeHistory_SelectedTabChanged(object sender, DevComponents.DotNetBar.TabStripTabChangedEventArgs e)
        {
            // The selected tab index is used as the sensor index, which holds because InitPar puts
            // the tabs in sensor order.
            ViewChart(this.tabRuntimeHistory.SelectedTabIndex);
        }
    }
}
