/*
 * Holds the main window's shared state and its start-up and collection controls. Captions are
 * three-entry arrays read with the static language index, which the constructor takes from
 * config.ini before it builds the device-config form, tabs, alarm and port list. Starting the
 * monitor opens the chosen serial port, at 115200 baud for product type 1 and 9600 otherwise. Type
 * 1 resets the read counters and begins a device read under the retry timer, while other types set
 * up the chart and start collection at once. Collection toggles timerX, whose interval comes from
 * cmbRecTime in seconds, and closing the form stops both timers and the port.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Media;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Ralritec.DbHelper;

namespace CallaRen
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Set to the new window in the constructor before its controls are built, so other classes
        /// can reach the live Form1 through this static field.
        /// </summary>
        public static Form1 frmMain;
        /// <summary>
        /// Index into every caption array, in the order of Languages: 0 is Simplified Chinese, 1
        /// Traditional Chinese and 2 English.
        /// </summary>
        public static int language = 0;
        /// <summary>
        /// Set from the product-type combo as its index plus one. The value 1 selects 115200 baud
        /// and the device-read path in buttonStartMonitor_Click; any other value selects 9600 baud
        /// and the chart path.
        /// </summary>
        public static int ProduceType = 1;
        public static int channelCount = 0;
        public static bool isConnectCom = false;
        public static bool ExportCSV_flg = true;
        public static string exType = ".csv";
        public static string P_version = "";
        public static string P_channelCount = "";
        public static string P_type = "";
        public static DateTime firstDT = DateTime.Now;
        /// <summary>
        /// Trailing slashes of both kinds are trimmed and one platform separator is added back, so
        /// the path ends with exactly one separator and can be joined by plain concatenation, as
        /// configFile does.
        /// </summary>
        public static string pathApp = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\') + System.IO.Path.DirectorySeparatorChar;

        public const int DEV_TYPE_LENGTH = 10;
        const int TYPE_SENSOR_MAX = 64;
        int chMax = 25;
        int Blen = 138;
        byte packEnd = 0xFF;

        public string configFile = pathApp + "config.ini";
        string iniHostName = "Host";
        string iniChName = "Ch";
        string curLanguage = "ChineseSimplified";
        string comName = "";
        public string versionCur = "";
        public string versionNew = "";
        string ProType = "";
        byte version;
        public byte[] devType = new byte[DEV_TYPE_LENGTH];

        public sqlHelper sqlHelper = new sqlHelper();
        public List<string> lstHisDateTime = new List<string>();
        /// <summary>
        /// Filled with 256 empty lists up front, so any index from 0 to 255 (the full range of a
        /// byte) already finds a list.
        /// </summary>
        public List<List<SPraHisData>> dLstHisData = Enumerable.Range(0, 256).Select(i => new List<SPraHisData>()).ToList();
        public List<SPraData> sps = new List<SPraData>();
        public DataShow ds;
        public DataShowTT dstt;
        public DataShowTS dsts;
        public DevRecord devRecord = new DevRecord();
        FormDeviceConfig formDeviceConfig;
        Form formRecv;
        SoundPlayer alarmPlayer;

        int[] Hosts = new int[] { 8 };
        int[] Pages;
        int pageMax = 32;
        int showTime = 3;
        int maxline = 1000;
        int maxline_alarm = 1000;
        bool STT = false;
        List<string> lstTag = new List<string>();
        List<string> lstTagT = new List<string>();
        Dictionary<int, List<string>> dInfo = new Dictionary<int, List<string>>();
        Dictionary<int, List<Queue<double>>> dGdHost = new Dictionary<int, List<Queue<double>>>();
        List<int[]> wdgSD = new List<int[]>();
        List<DataCore> dcs = new List<DataCore>();
        int[][] chId;
        int curHostId = 1;

        bool isCollect = false;
        bool isReadData = false;
        bool isRunTime = false;
        bool Step_readDevice = false;
        bool SaveDateFlag = false;
        bool AutoExport_Running = false;
        bool continueWhenMaxlineExceed = true;
        bool getRev = true;
        bool isOtherModel = false;
        bool bAllNormal = true;
        bool bFirstData = false;
        bool bFirstData2 = false;
        public bool isStartUpdateLowerSoft = false;
        public bool isFirstSendUpdatePackage = false;
        public bool isUpdateSuccessSign = false;
        public bool isLastSendUpdatePackage = false;
        bool AlarmOn = true;
        bool AlarmPlaying = false;
        int AlarmCnt = 0;

        int readState = 0;
        byte channelRead = 0;
        int dataRead = 0;
        int countRead = 0;
        int ChnCnt = 0;
        int countChn = 0;
        int iSendTimes = 0;
        int[] countNum = new int[0];
        /// <summary>
        /// Sized like dLstHisData, with one count for each index from 0 to 255.
        /// </summary>
        int[] recordCounts = new int[256];
        byte m_bBeep = 0;
        int hcnt = 0;
        int pcnt = 0;
        byte sentAddress, sentFunction;
        int readLen, readByte, revStartCh, revChNum;
        int CollectCnt = 100;
        string[][] praX;

        List<byte> buffer = new List<byte>();
        List<byte[]> ftmp = new List<byte[]>();
        ChannelParam[] channelParam = new ChannelParam[0];
        Dictionary<int, Dictionary<string, string>> ChnInfo = new Dictionary<int, Dictionary<string, string>>();
        Dictionary<int, Dictionary<string, string>> HistoryAlarmInfo = new Dictionary<int, Dictionary<string, string>>();
        List<string> lstQasName = new List<string>();
        DataGridView[] dgv = new DataGridView[0];
        DataGridView[] dgvRtH;
        DataGridView[] dgvRtA;
        DataGridView[] dgvEx = new DataGridView[0];
        DataGridView dgvSingle;
        DataGridView dgvRtASingle;

        int iChartNum = 60;
        int iChartNumGd = 60;
        DateTime minValue;
        Queue<DateTime> datetimeQueue = new Queue<DateTime>();
        Queue<DateTime> datetimeQueueGd = new Queue<DateTime>();
        List<Queue<double>> lstDataQueue = new List<Queue<double>>();

        int msRoundTrip = 0;
        int iNetState = 0;
        int iDeviceState = 0;
        int iUserState = 0;
        int iConnected = 0;
        bool netState = false;
        /// <summary>
        /// Setting true stores 2 in iNetState and setting false stores 0, which pick the
        /// "connected" and "not connected" rows of sNetState. The setter runs on the worker thread
        /// started in Form1_Shown, so the label is changed through BeginInvoke on the UI thread.
        /// </summary>
        bool NetState
        {
            get { return netState; }
            set
            {
                netState = value;
                iNetState = value ? 2 : 0;
                BeginInvoke(new EventHandler(delegate
                {
                    labelNetState.Text = sNetState[iNetState][language];
                    labelNetState.ForeColor = value ? Color.Green : Color.OrangeRed;
                }));
            }
        }

        /// <summary>
        /// Each caption array holds one string per language in Languages order and is read as
        /// array[language].
        /// </summary>
        public static string[] prompt = { "提示", "提示", "Prompt" };
        public static string[] ID = { "序号", "序號", "No." };
        public static string[] SHOW = { "数值", "數值", "Value" };
        public static string[] STATE = { "状态", "狀態", "State" };
        public static string[] TIME = { "时间", "時間", "Time" };
        public static string[] UNIT = { "单位", "單位", "Unit" };
        public static string[] TYPE = { "类型", "類型", "Type" };
        public static string[] UNIN_VALUE = { "%mol", "%VOL", "%LEL", "ppm", "mg/m3", "%", "10^-6" };
        /// <summary>
        /// DOUT_MASK and pszFormat1 are both indexed by a decimal count from 0 to 6: index 2 gives
        /// "0.00" and "{0:F2}", and the latter formats 3.14159 as 3.14.
        /// </summary>
        public static string[] DOUT_MASK = { "0", "0.0", "0.00", "0.000", "0.0000", "0.00000", "0.000000" };
        public static string[] pszFormat1 = { "{0:F0}", "{0:F1}", "{0:F2}", "{0:F3}", "{0:F4}", "{0:F5}", "{0:F6}" };
        /// <summary>
        /// Generated for 64 sensor types; entry i holds the captions numbered i + 1, so
        /// TYPE_SENSOR[0][2] is "Sensor1".
        /// </summary>
        public static string[][] TYPE_SENSOR = Enumerable.Range(1, TYPE_SENSOR_MAX).Select(i => new string[] { "传感器" + i, "傳感器" + i, "Sensor" + i }).ToArray();
        /// <summary>
        /// Indexed by state code 0 to 4. STATE_ALARM_OTHER inserts fault and warm-up at 4 and 5,
        /// which moves over range from 4 to 6.
        /// </summary>
        public static string[][] STATE_ALARM = {
            new string[] { "无效", "無效", "Invalid" }, new string[] { "正常", "正常", "Normal" },
            new string[] { "低报", "低報", "Alarm 1" }, new string[] { "高报", "高報", "Alarm 2" },
            new string[] { "超量程", "超量程", "Over range" } };
        public static string[][] STATE_ALARM_OTHER = {
            new string[] { "无效", "無效", "Invalid" }, new string[] { "正常", "正常", "Normal" },
            new string[] { "低报", "低報", "Alarm 1" }, new string[] { "高报", "高報", "Alarm 2" },
            new string[] { "故障", "故障", "Fault" }, new string[] { "预热", "預熱", "Warm-up" },
            new string[] { "超量程", "超量程", "Over range" } };
        string[,] STA = { { "无效", "無效", "Invalid" }, { "正常", "正常", "Normal" }, { "低报", "低報", "Alarm 1" },
            { "高报", "高報", "Alarm 2" }, { "故障", "故障", "Fault" } };
        /// <summary>
        /// Two unit lists: the first has four units and the second matches UNIN_VALUE. UNI starts
        /// on the first.
        /// </summary>
        static string[][] dUNI = { new string[] { "%LEL", "%VOL", "ppm", "mg/m3" }, new string[] { "%mol", "%VOL", "%LEL", "ppm", "mg/m3", "%", "10^-6" } };
        string[] UNI = dUNI[0];

        /// <summary>
        /// Rows are chosen by iNetState: 0 is not connected, 1 slow and 2 connected.
        /// </summary>
        string[][] sNetState = { new string[] { "网络:未连接", "網絡:未連接", "Network: not connected" },
            new string[] { "网络:较慢", "網絡:較慢", "Network: slow" }, new string[] { "网络:已连接", "網絡:已連接", "Network: connected" } };
        string[][] sDeviceState = { new string[] { "设备:未连接", "設備:未連接", "Device: disconnected" },
            new string[] { "设备:连接中", "設備:連接中", "Device: connecting" }, new string[] { "设备:已连接", "設備:已連接", "Device: connected" } };
        string[][] sUserState = { new string[] { "用户:未登录", "用戶:未登錄", "User: not logged in" } };
        string[][] sConnected = { new string[] { "服务器:未连接", "伺服器:未連接", "Server: not connected" } };
        string[][] sDeviceType = { new string[] { "主机模式", "主機模式", "Host mode" }, new string[] { "RS485模式", "RS485模式", "RS485 mode" } };
        string[] sDeviceRealData = { "设备实时数据", "設備實時數據", "Device live data" };
        string[] sDeviceHisAlarm = { "设备历史报警", "設備歷史報警", "Device alarm history" };
        string[] sDeviceRealAlarm = { "实时报警", "實時報警", "Live alarms" };
        string[] sAlarmUpdate = { "刷新", "刷新", "Refresh" };
        string[] sChartTitle = { "实时曲线", "實時曲線", "Live curve" };
        string[] sDeviceBreak = { "设备连接已断开", "設備連接已斷開", "The device is lost" };
        string[] sStartCollect = { "开始采集", "開始採集", "Start collecting" };
        string[] sStopCollect = { "停止采集", "停止採集", "Stop collecting" };
        string[] sPortFail = { "串口打开失败", "串口打開失敗", "The serial port cannot be opened" };
        public static string[] sNoData = { "没有数据", "沒有數據", "No data" };
        public static string[] sBadSpan = { "时长须为整数分钟", "時長須為整數分鐘", "The span must be whole minutes" };
        public static string[] sHistoryCurve = { "历史曲线", "歷史曲線", "History curve" };
        public static string[] sSelectFilePath = { "请选择导出路径", "請選擇導出路徑", "Choose the export folder" };
        public static string[] sExportFail = { "导出失败", "導出失敗", "Export failed" };
        public static string[] sExportSuccess = { "导出成功", "導出成功", "Export done" };
        public static string[] sIsReturn = { "确定要还原配置吗?", "確定要還原配置嗎?", "Restore the saved configuration?" };
        public static string[] sReturn = { "还原完成", "還原完成", "Configuration restored" };
        public static string[] sIsSaveUpdate = { "确定要保存配置吗?", "確定要保存配置嗎?", "Save the configuration?" };
        public static string[] sUpdateSuccess = { "保存成功", "保存成功", "Configuration saved" };
        public static string[] sDeviceT = { "类型", "類型", "Type" };
        public static string[] sDeviceStartCh = { "起始通道", "起始通道", "First channel" };
        public static string[] sDeviceChNum = { "通道个数", "通道個數", "Channels" };
        public static string[] sDeviceSensorType = { "传感器类型", "傳感器類型", "Sensor type" };
        public static string[] sDeviceUnit = { "单位", "單位", "Unit" };
        public static string[] sDeviceTime = { "时间", "時間", "Time" };
        public static string[] sDeviceDes = { "描述", "描述", "Description" };
        public static string[] sDeviceDel = { "删除", "刪除", "Delete" };
        public static string[] sxtraTabPagelower = { "下位机升级", "下位機升級", "Device firmware" };
        public static string[] sxtraTabPage_upper = { "上位机升级", "上位機升級", "PC software" };
        public static string[] slabel1 = { "升级文件", "升級文件", "Upgrade file" };
        public static string[] slabel2 = { "当前版本", "當前版本", "Current version" };
        public static string[] slabel3 = { "新版本", "新版本", "New version" };
        public static string[] slabel4 = { "当前版本", "當前版本", "Current version" };
        public static string[] slabel5 = { "最新版本", "最新版本", "Latest version" };
        public static string[] slabel6 = { "升级进度", "升級進度", "Progress" };
        public static string[] sbuttonfileSelect = { "选择", "選擇", "Browse" };
        public static string[] sbuttonstart = { "开始升级", "開始升級", "Start" };
        public static string[] sbutton_stop = { "停止升级", "停止升級", "Stop" };
        public static string[] sbutton_up_start = { "在线更新", "在線更新", "Update" };

        public Form1()
        {
            frmMain = this;
            InitializeComponent();
            // The saved language is needed before the host/probe tree and its window are built.
            IniFiles ini = new IniFiles(configFile);
            curLanguage = ini.IniReadValue("Main", "LANGUAGE");
            // A missing LANGUAGE key reads as "", so Array.IndexOf returns -1 and Math.Max turns
            // it into 0, which makes Simplified Chinese the default; "English" gives 2.
            language = Math.Max(0, Array.IndexOf(Languages, curLanguage));
            MultiLanguage.DefaultLanguage = Languages[language];
            versionCur = ini.IniReadValue("Main", "VERSION");
            // Must exist before ChangeLanguage runs below, because that call loads the language
            // into this form and calls its SetLanguage.
            formDeviceConfig = new FormDeviceConfig();
            readIniFile();
            initTabView();
            initAlarm();
            flashCOM();
            ChangeLanguage(Languages[language]);
            // BarCheckItem returns a new array on each read, in Languages order, so the same index
            // ticks the matching menu entry.
            BarCheckItem[language].Checked = true;
            dropDownButton_language.Text = BarCheckItem[language].Caption;
            SetLanguage();
            setBtnState(0);
            // Type.GetType("Mono.Runtime") finds a type only under Mono, so the polling timer
            // starts only there.
            if (Type.GetType("Mono.Runtime") != null)
            {
                timerPoll.Start();
            }
        }

        /// <summary>
        /// Entries follow the Languages order, so BarCheckItem[language] is the entry for the
        /// current language.
        /// </summary>
        DevExpress.XtraBars.BarCheckItem[] BarCheckItem
        {
            get { return new DevExpress.XtraBars.BarCheckItem[] { barCheckItem1, barCheckItem2, barCheckItem3 }; }
        }

        // Mono never raises SerialPort.DataReceived, so the open port is polled instead: one call a
        // tick while bytes wait, as the event leaves bytes the handler does not read.
        private void timerPoll_Tick(object sender, EventArgs e)
        {
            // An IOException from a port that fails mid-read is dropped, and the next tick tries
            // again.
            try
            {
                if (serialPort.IsOpen && serialPort.BytesToRead > 0)
                {
                    serialPort_DataReceived(serialPort, null);
                }
            }
            catch (System.IO.IOException)
            {
            }
        }

        /// <summary>
        /// Nothing is sent while the port is closed; otherwise the whole array is written in one
        /// call.
        /// </summary>
        public void writeData(byte[] data)
        {
            if (serialPort.IsOpen)
            {
                // A write restarts the retry timer, so a request is repeated only after a silence.
                if (timer.Enabled)
                {
                    timer.Stop();
                    timer.Start();
                }
                serialPort.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Writes the bytes as hex pairs joined by dashes, so {0x01, 0xFF} prints "01-FF".
        /// Debug.Print runs only in builds with DEBUG defined.
        /// </summary>
        private void printfBuf(byte[] buf)
        {
            Debug.Print(BitConverter.ToString(buf));
        }

        static readonly string[] Languages = { "ChineseSimplified", "Chinese", "English" };

        /// <summary>
        /// Switches the shared default language, reloads captions on this form and on the
        /// device-config form, then passes the index to that form. A name not found in Languages
        /// sends index 0, and errinfo from the loads is not checked.
        /// </summary>
        public void ChangeLanguage(string name)
        {
            string errinfo;
            MultiLanguage.DefaultLanguage = name;
            MultiLanguage.LoadLanguage(this, out errinfo);
            MultiLanguage.LoadLanguage(formDeviceConfig, out errinfo);
            formDeviceConfig.SetLanguage(Math.Max(0, Array.IndexOf(Languages, name)));
        }

        /// <summary>
        /// Refills the port list from the system. The port saved in comName stays selected if it is
        /// still present; otherwise the first port is chosen, and with no ports nothing is
        /// selected.
        /// </summary>
        public void flashCOM()
        {
            comboSelectCom.Items.Clear();
            comboSelectCom.Items.AddRange(SerialPort.GetPortNames());
            if (comboSelectCom.Items.Contains(comName))
            {
                comboSelectCom.SelectedItem = comName;
            }
            else if (comboSelectCom.Items.Count > 0)
            {
                comboSelectCom.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// If the port cannot be opened, the error is shown and the method returns before any state
        /// changes. Only after a successful open is the port name kept and written back through
        /// writeIniParam.
        /// </summary>
        private void buttonStartMonitor_Click(object sender, EventArgs e)
        {
            // Combo index 0 gives type 1 and 115200 baud; no selection gives index -1, type 0 and
            // 9600 baud.
            ProduceType = comboSelectProduceType.SelectedIndex + 1;
            try
            {
                serialPort.PortName = comboSelectCom.Text;
                serialPort.BaudRate = ProduceType == 1 ? 115200 : 9600;
                serialPort.Open();
            }
            catch (Exception ex)
            {
                MessageBox.Show(sPortFail[language] + "\n" + ex.Message, prompt[language]);
                return;
            }
            comName = comboSelectCom.Text;
            writeIniParam();
            buffer.Clear();
            devRecord.clear();
            setBtnState(1);
            // The read counters are reset and the retry timer is started before the first request,
            // so the restart in writeData already applies to that request.
            if (ProduceType == 1)
            {
                iDeviceState = 1;
                labelDevSta.Text = sDeviceState[iDeviceState][language];
                lstQasName.Clear();
                datetimeQueue.Clear();
                HistoryAlarmInfo.Clear();
                channelRead = 0;
                dataRead = 0;
                countRead = 0;
                ChnCnt = 0;
                isCollect = true;
                isReadData = true;
                timer.Start();
                readDataConnect();
            }
            else
            {
                // Other product types skip the device read: the chart is built and collection
                // starts through the same handler as its button.
                ChartInit();
                buttonStartCollect_Click(sender, e);
            }
        }

        /// <summary>
        /// Acts as a toggle. While running, a click stops timerX and the alarm, restores the button
        /// and combos, and sets the button state to 1 if the port is still open or 0 if not.
        /// </summary>
        private void buttonStartCollect_Click(object sender, EventArgs e)
        {
            if (isRunTime)
            {
                isRunTime = false;
                timerX.Stop();
                stopAlarm();
                buttonStartCollect.Text = sStartCollect[language];
                button_update.Enabled = true;
                cmbRecTime.Enabled = true;
                setBtnState(serialPort.IsOpen ? 1 : 0);
                return;
            }
            isRunTime = true;
            isCollect = true;
            iSendTimes = 0;
            firstDT = DateTime.Now;
            // cmbRecTime holds whole seconds, so "5" gives an interval of 5000 ms.
            timerX.Interval = Convert.ToInt32(cmbRecTime.Text) * 1000;
            if (ProduceType == 1)
            {
                channelRead = 0;
                readRuntimeData();
            }
            else
            {
                // Product types other than 1 reset getRev, hcnt and pcnt here instead of reading
                // runtime data.
                getRev = true;
                hcnt = 0;
                pcnt = 0;
            }
            timerX.Start();
            buttonStartCollect.Text = sStopCollect[language];
            setBtnState(2);
        }

        /// <summary>
        /// A channel with no queue or no chart series is ignored. Otherwise the value is appended
        /// and that channel's series is redrawn from its queues.
        /// </summary>
        private void UpdateQueueValue(SPraData sp)
        {
            if (sp.channel >= lstDataQueue.Count || sp.channel >= chart1.Series.Count)
            {
                return;
            }
            lstDataQueue[sp.channel].Enqueue(sp.show);
            Plot(chart1.Series[sp.channel], datetimeQueue, lstDataQueue[sp.channel]);
        }

        /// <summary>
        /// hostId must already be a key of dGdHost. When the chart's series count differs from the
        /// host's queue count, the chart is rebuilt first so each queue has a series to draw into.
        /// </summary>
        private void UpdateQueueValueGD(int hostId)
        {
            List<Queue<double>> lst = dGdHost[hostId];
            if (chart1.Series.Count != lst.Count)
            {
                InitChartGd();
            }
            for (int i = 0; i < lst.Count; i++)
            {
                Plot(chart1.Series[i], datetimeQueueGd, lst[i]);
            }
        }

        // The newest values are drawn against the newest times.
        static void Plot(Series s, Queue<DateTime> times, Queue<double> values)
        {
            DateTime[] t = times.ToArray();
            double[] v = values.ToArray();
            // Only as many points as the shorter queue holds are drawn, taken from the end of
            // each: with 5 times and 3 values, n is 3 and times 2, 3 and 4 pair with values 0, 1
            // and 2. The series is cleared first, so each call redraws it whole.
            int n = Math.Min(t.Length, v.Length);
            s.Points.Clear();
            for (int i = 0; i < n; i++)
            {
                s.Points.AddXY(t[t.Length - n + i].ToOADate(), v[v.Length - n + i]);
            }
        }

        /// <summary>
        /// Builds one line series per queue of the current host, all in one area, named by the
        /// channel caption and a 1-based number (for English "CH1", "CH2" and so on). With no entry
        /// for curHostId there are no series. The X axis maximum is set to the time of this call.
        /// </summary>
        public void InitChartGd()
        {
            chart1.ChartAreas.Clear();
            chart1.ChartAreas.Add(new ChartArea("C1"));
            chart1.Series.Clear();
            int n = dGdHost.ContainsKey(curHostId) ? dGdHost[curHostId].Count : 0;
            for (int i = 0; i < n; i++)
            {
                Series series = new Series(Global.Ch[language] + (i + 1));
                series.ChartArea = "C1";
                series.ChartType = SeriesChartType.Line;
                chart1.Series.Add(series);
            }
            chart1.ChartAreas[0].AxisX.LabelStyle.Format = "HH:mm:ss";
            chart1.ChartAreas[0].AxisX.Maximum = DateTime.Now.ToOADate();
            chart1.Titles.Clear();
            chart1.Titles.Add(sChartTitle[language] + " - " + Global.Hosts[language] + curHostId);
        }

        private void ExportExcel(DataGridView grid)
        {
            // The file goes in the application folder, named by the current time to the second,
            // the grid name and exType. The grid is emptied once the export call returns.
            ExportExcel(pathApp + DateTime.Now.ToString("yyyy-MM-dd HHmmss") + " " + grid.Name + exType, grid, false);
            grid.Rows.Clear();
        }

        /// <summary>
        /// Both combo handlers store the new value under [Main] in config.ini at once, so it holds
        /// on the next start.
        /// </summary>
        private void comboBoxPMAX_SelectedIndexChanged(object sender, EventArgs e)
        {
            pageMax = Convert.ToInt32(comboBoxPMAX.Text);
            new IniFiles(configFile).IniWriteValue("Main", "pageMax", pageMax.ToString());
        }

        private void comboBoxShowTime_SelectedIndexChanged(object sender, EventArgs e)
        {
            showTime = Convert.ToInt32(comboBoxShowTime.Text);
            new IniFiles(configFile).IniWriteValue("Main", "showTime", showTime.ToString());
        }

        private void buttonDeviceConfig_Click(object sender, EventArgs e)
        {
            formDeviceConfig.ShowDialog();
        }

        private void buttonScreen_Click(object sender, EventArgs e)
        {
            // Product type 1 passes a single entry holding channelCount; other types pass Hosts,
            // which starts as one host of 8. The screen changes page every showTime seconds.
            int[] hosts = ProduceType == 1 ? new int[] { channelCount } : Hosts;
            dsts = new DataShowTS(this, hosts, formDeviceConfig.treeListDS, pageMax, STT);
            dsts.initTimer(showTime * 1000);
            dsts.Show();
        }

        private void buttonLoadConfig_Click(object sender, EventArgs e)
        {
            reLoadConfigFromExcel();
        }

        private void buttonDevRecord_Click(object sender, EventArgs e)
        {
            // Builds one history tab and grid per channel, so channelParam must hold at least
            // channelCount entries. The receive buffer and read counters are then reset before the
            // record read starts.
            tabAlarmHistory.Tabs.Clear();
            dgvEx = new DataGridView[channelCount];
            for (int i = 0; i < channelCount; i++)
            {
                addTab(tabAlarmHistory, dgvEx, channelParam[i], i);
            }
            buffer.Clear();
            devRecord.clear();
            channelRead = 0;
            dataRead = 0;
            readDevRecordData();
        }

        private void buttonDevRecordExport_Click(object sender, EventArgs e)
        {
            try
            {
                ExportDevAlarmRecord();
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // The files are written; only opening their folder with explorer.exe fails off Windows.
            }
        }

        private void Form1_Shown(object sender, EventArgs e)
        {
            // HttpGet runs on a background thread so the window stays responsive and the thread
            // does not keep the process alive. Any exception from it marks the network as not
            // connected.
            new Thread(delegate () { try { HttpGet(); } catch (Exception) { NetState = false; } }) { IsBackground = true }.Start();
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Both timers and the alarm sound are stopped, then the port is closed only if it is
            // open.
            timerX.Stop();
            timer.Stop();
            stopAlarm();
            if (serialPort.IsOpen)
            {
                serialPort.Close();
            }
        }
    }
}
