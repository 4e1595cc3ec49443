namespace CallaRen
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.comboSelectCom = new System.Windows.Forms.ComboBox();
            this.buttonAutoConnect = new System.Windows.Forms.Button();
            this.comboSelectProduceType = new System.Windows.Forms.ComboBox();
            this.buttonStartMonitor = new System.Windows.Forms.Button();
            this.buttonStopMonitor = new System.Windows.Forms.Button();
            this.dropDownButton_language = new DevExpress.XtraEditors.DropDownButton();
            this.pictureBox_voice = new System.Windows.Forms.PictureBox();
            this.ToolDevelopLogin = new System.Windows.Forms.Button();
            this.labelCom = new System.Windows.Forms.Label();
            this.labelProduct = new System.Windows.Forms.Label();
            this.buttonStartCollect = new System.Windows.Forms.Button();
            this.labelRecTime = new System.Windows.Forms.Label();
            this.cmbRecTime = new System.Windows.Forms.ComboBox();
            this.buttonClearHistoryAlarm = new System.Windows.Forms.Button();
            this.button_update = new System.Windows.Forms.Button();
            this.buttonDevRecord = new System.Windows.Forms.Button();
            this.buttonDevRecordExport = new System.Windows.Forms.Button();
            this.buttonProduceDetails = new System.Windows.Forms.Button();
            this.buttonAlarmHistory = new System.Windows.Forms.Button();
            this.buttonHistoryView = new System.Windows.Forms.Button();
            this.button_clearData = new System.Windows.Forms.Button();
            this.buttonDeviceConfig = new System.Windows.Forms.Button();
            this.buttonLoadConfig = new System.Windows.Forms.Button();
            this.button_upgrading = new System.Windows.Forms.Button();
            this.labelPMAX = new System.Windows.Forms.Label();
            this.comboBoxPMAX = new System.Windows.Forms.ComboBox();
            this.labelShowTime = new System.Windows.Forms.Label();
            this.comboBoxShowTime = new System.Windows.Forms.ComboBox();
            this.checkBoxSTT = new System.Windows.Forms.CheckBox();
            this.buttonScreen = new System.Windows.Forms.Button();
            this.labelNetState = new System.Windows.Forms.Label();
            this.labelDevSta = new System.Windows.Forms.Label();
            this.labelLoginSta = new System.Windows.Forms.Label();
            this.labelNet = new System.Windows.Forms.Label();
            this.labelProduce = new System.Windows.Forms.Label();
            this.groupBoxCom = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupScreen = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panelTop = new System.Windows.Forms.FlowLayoutPanel();
            this.panelStatus = new System.Windows.Forms.FlowLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelView = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanelView2 = new System.Windows.Forms.TableLayoutPanel();
            this.tabControlHost = new System.Windows.Forms.TabControl();
            this.panelRuntimeHistory = new System.Windows.Forms.Panel();
            this.panelRuntimeAlarm = new System.Windows.Forms.Panel();
            this.panelAlarmHistory = new System.Windows.Forms.Panel();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.tabRuntimeHistory = new DevComponents.DotNetBar.TabControl();
            this.tabRuntimeAlarm = new DevComponents.DotNetBar.TabControl();
            this.tabAlarmHistory = new DevComponents.DotNetBar.TabControl();
            this.chart1 = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.barCheckItem1 = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItem2 = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItem3 = new DevExpress.XtraBars.BarCheckItem();
            this.popupMenu_language = new DevExpress.XtraBars.PopupMenu(this.components);
            this.serialPort = new System.IO.Ports.SerialPort(this.components);
            this.timer = new System.Timers.Timer();
            this.timerX = new System.Windows.Forms.Timer(this.components);
            this.timerPoll = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // comboSelectCom
            // 
            this.comboSelectCom.Location = new System.Drawing.Point(60, 20);
            this.comboSelectCom.Name = "comboSelectCom";
            this.comboSelectCom.Size = new System.Drawing.Size(110, 20);
            this.comboSelectCom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.groupBoxCom.Controls.Add(this.comboSelectCom);
            // 
            // buttonAutoConnect
            // 
            this.buttonAutoConnect.Location = new System.Drawing.Point(175, 18);
            this.buttonAutoConnect.Name = "buttonAutoConnect";
            this.buttonAutoConnect.Size = new System.Drawing.Size(75, 25);
            this.buttonAutoConnect.Text = "刷新串口";
            this.buttonAutoConnect.Click += new System.EventHandler(this.buttonAutoConnect_Click);
            this.groupBoxCom.Controls.Add(this.buttonAutoConnect);
            // 
            // comboSelectProduceType
            // 
            this.comboSelectProduceType.Location = new System.Drawing.Point(60, 50);
            this.comboSelectProduceType.Name = "comboSelectProduceType";
            this.comboSelectProduceType.Size = new System.Drawing.Size(110, 20);
            this.comboSelectProduceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSelectProduceType.SelectedIndexChanged += new System.EventHandler(this.comboSelectProduceType_SelectedIndexChanged);
            this.groupBoxCom.Controls.Add(this.comboSelectProduceType);
            // 
            // buttonStartMonitor
            // 
            this.buttonStartMonitor.Location = new System.Drawing.Point(175, 48);
            this.buttonStartMonitor.Name = "buttonStartMonitor";
            this.buttonStartMonitor.Size = new System.Drawing.Size(75, 25);
            this.buttonStartMonitor.Text = "开始监控";
            this.buttonStartMonitor.Click += new System.EventHandler(this.buttonStartMonitor_Click);
            this.groupBoxCom.Controls.Add(this.buttonStartMonitor);
            // 
            // buttonStopMonitor
            // 
            this.buttonStopMonitor.Location = new System.Drawing.Point(255, 48);
            this.buttonStopMonitor.Name = "buttonStopMonitor";
            this.buttonStopMonitor.Size = new System.Drawing.Size(75, 25);
            this.buttonStopMonitor.Text = "停止监控";
            this.buttonStopMonitor.Click += new System.EventHandler(this.buttonStopMonitor_Click);
            this.groupBoxCom.Controls.Add(this.buttonStopMonitor);
            // 
            // dropDownButton_language
            // 
            this.dropDownButton_language.Location = new System.Drawing.Point(255, 18);
            this.dropDownButton_language.Name = "dropDownButton_language";
            this.dropDownButton_language.Size = new System.Drawing.Size(75, 25);
            this.dropDownButton_language.Text = "简体中文";
            this.groupBoxCom.Controls.Add(this.dropDownButton_language);
            // 
            // pictureBox_voice
            // 
            this.pictureBox_voice.Location = new System.Drawing.Point(340, 20);
            this.pictureBox_voice.Name = "pictureBox_voice";
            this.pictureBox_voice.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_voice.Click += new System.EventHandler(this.pictureBox_voice_Click);
            this.groupBoxCom.Controls.Add(this.pictureBox_voice);
            // 
            // ToolDevelopLogin
            // 
            this.ToolDevelopLogin.Location = new System.Drawing.Point(335, 58);
            this.ToolDevelopLogin.Name = "ToolDevelopLogin";
            this.ToolDevelopLogin.Size = new System.Drawing.Size(45, 22);
            this.ToolDevelopLogin.Text = "登录";
            this.groupBoxCom.Controls.Add(this.ToolDevelopLogin);
            // 
            // labelCom
            // 
            this.labelCom.Location = new System.Drawing.Point(8, 23);
            this.labelCom.Name = "labelCom";
            this.labelCom.Size = new System.Drawing.Size(50, 15);
            this.labelCom.Text = "串口";
            this.groupBoxCom.Controls.Add(this.labelCom);
            // 
            // labelProduct
            // 
            this.labelProduct.Location = new System.Drawing.Point(8, 53);
            this.labelProduct.Name = "labelProduct";
            this.labelProduct.Size = new System.Drawing.Size(50, 15);
            this.labelProduct.Text = "产品";
            this.groupBoxCom.Controls.Add(this.labelProduct);
            // 
            // buttonStartCollect
            // 
            this.buttonStartCollect.Location = new System.Drawing.Point(8, 18);
            this.buttonStartCollect.Name = "buttonStartCollect";
            this.buttonStartCollect.Size = new System.Drawing.Size(80, 25);
            this.buttonStartCollect.Text = "开始采集";
            this.buttonStartCollect.Click += new System.EventHandler(this.buttonStartCollect_Click);
            this.groupBox2.Controls.Add(this.buttonStartCollect);
            // 
            // labelRecTime
            // 
            this.labelRecTime.Location = new System.Drawing.Point(8, 53);
            this.labelRecTime.Name = "labelRecTime";
            this.labelRecTime.Size = new System.Drawing.Size(80, 15);
            this.labelRecTime.Text = "记录间隔(秒)";
            this.groupBox2.Controls.Add(this.labelRecTime);
            // 
            // cmbRecTime
            // 
            this.cmbRecTime.Location = new System.Drawing.Point(90, 50);
            this.cmbRecTime.Name = "cmbRecTime";
            this.cmbRecTime.Size = new System.Drawing.Size(50, 20);
            this.cmbRecTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.groupBox2.Controls.Add(this.cmbRecTime);
            // 
            // buttonClearHistoryAlarm
            // 
            this.buttonClearHistoryAlarm.Location = new System.Drawing.Point(93, 18);
            this.buttonClearHistoryAlarm.Name = "buttonClearHistoryAlarm";
            this.buttonClearHistoryAlarm.Size = new System.Drawing.Size(90, 25);
            this.buttonClearHistoryAlarm.Text = "清除设备记录";
            this.buttonClearHistoryAlarm.Click += new System.EventHandler(this.btnClear_Click);
            this.groupBox2.Controls.Add(this.buttonClearHistoryAlarm);
            // 
            // button_update
            // 
            this.button_update.Location = new System.Drawing.Point(188, 18);
            this.button_update.Name = "button_update";
            this.button_update.Size = new System.Drawing.Size(70, 25);
            this.button_update.Text = "刷新";
            this.button_update.Click += new System.EventHandler(this.button_update_Click);
            this.groupBox2.Controls.Add(this.button_update);
            // 
            // buttonDevRecord
            // 
            this.buttonDevRecord.Location = new System.Drawing.Point(145, 48);
            this.buttonDevRecord.Name = "buttonDevRecord";
            this.buttonDevRecord.Size = new System.Drawing.Size(90, 25);
            this.buttonDevRecord.Text = "读取数据记录";
            this.buttonDevRecord.Click += new System.EventHandler(this.buttonDevRecord_Click);
            this.groupBox2.Controls.Add(this.buttonDevRecord);
            // 
            // buttonDevRecordExport
            // 
            this.buttonDevRecordExport.Location = new System.Drawing.Point(240, 48);
            this.buttonDevRecordExport.Name = "buttonDevRecordExport";
            this.buttonDevRecordExport.Size = new System.Drawing.Size(90, 25);
            this.buttonDevRecordExport.Text = "导出数据记录";
            this.buttonDevRecordExport.Click += new System.EventHandler(this.buttonDevRecordExport_Click);
            this.groupBox2.Controls.Add(this.buttonDevRecordExport);
            // 
            // buttonProduceDetails
            // 
            this.buttonProduceDetails.Location = new System.Drawing.Point(263, 18);
            this.buttonProduceDetails.Name = "buttonProduceDetails";
            this.buttonProduceDetails.Size = new System.Drawing.Size(70, 25);
            this.buttonProduceDetails.Text = "设备详情";
            this.groupBox2.Controls.Add(this.buttonProduceDetails);
            // 
            // buttonAlarmHistory
            // 
            this.buttonAlarmHistory.Location = new System.Drawing.Point(338, 18);
            this.buttonAlarmHistory.Name = "buttonAlarmHistory";
            this.buttonAlarmHistory.Size = new System.Drawing.Size(70, 25);
            this.buttonAlarmHistory.Text = "报警历史";
            this.groupBox2.Controls.Add(this.buttonAlarmHistory);
            // 
            // buttonHistoryView
            // 
            this.buttonHistoryView.Location = new System.Drawing.Point(8, 18);
            this.buttonHistoryView.Name = "buttonHistoryView";
            this.buttonHistoryView.Size = new System.Drawing.Size(80, 25);
            this.buttonHistoryView.Text = "历史数据";
            this.buttonHistoryView.Click += new System.EventHandler(this.buttonHistoryView_Click);
            this.groupBox3.Controls.Add(this.buttonHistoryView);
            // 
            // button_clearData
            // 
            this.button_clearData.Location = new System.Drawing.Point(93, 18);
            this.button_clearData.Name = "button_clearData";
            this.button_clearData.Size = new System.Drawing.Size(90, 25);
            this.button_clearData.Text = "清除本地数据";
            this.button_clearData.Click += new System.EventHandler(this.button_clearData_Click);
            this.groupBox3.Controls.Add(this.button_clearData);
            // 
            // buttonDeviceConfig
            // 
            this.buttonDeviceConfig.Location = new System.Drawing.Point(8, 48);
            this.buttonDeviceConfig.Name = "buttonDeviceConfig";
            this.buttonDeviceConfig.Size = new System.Drawing.Size(90, 25);
            this.buttonDeviceConfig.Text = "主机探头配置";
            this.buttonDeviceConfig.Click += new System.EventHandler(this.buttonDeviceConfig_Click);
            this.groupBox3.Controls.Add(this.buttonDeviceConfig);
            // 
            // buttonLoadConfig
            // 
            this.buttonLoadConfig.Location = new System.Drawing.Point(103, 48);
            this.buttonLoadConfig.Name = "buttonLoadConfig";
            this.buttonLoadConfig.Size = new System.Drawing.Size(80, 25);
            this.buttonLoadConfig.Text = "加载配置表";
            this.buttonLoadConfig.Click += new System.EventHandler(this.buttonLoadConfig_Click);
            this.groupBox3.Controls.Add(this.buttonLoadConfig);
            // 
            // button_upgrading
            // 
            this.button_upgrading.Location = new System.Drawing.Point(188, 18);
            this.button_upgrading.Name = "button_upgrading";
            this.button_upgrading.Size = new System.Drawing.Size(70, 25);
            this.button_upgrading.Text = "软件升级";
            this.button_upgrading.Click += new System.EventHandler(this.button_upgrading_Click);
            this.groupBox3.Controls.Add(this.button_upgrading);
            // 
            // labelPMAX
            // 
            this.labelPMAX.Location = new System.Drawing.Point(8, 23);
            this.labelPMAX.Name = "labelPMAX";
            this.labelPMAX.Size = new System.Drawing.Size(60, 15);
            this.labelPMAX.Text = "每页通道";
            this.groupScreen.Controls.Add(this.labelPMAX);
            // 
            // comboBoxPMAX
            // 
            this.comboBoxPMAX.Location = new System.Drawing.Point(70, 20);
            this.comboBoxPMAX.Name = "comboBoxPMAX";
            this.comboBoxPMAX.Size = new System.Drawing.Size(50, 20);
            this.comboBoxPMAX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPMAX.SelectedIndexChanged += new System.EventHandler(this.comboBoxPMAX_SelectedIndexChanged);
            this.groupScreen.Controls.Add(this.comboBoxPMAX);
            // 
            // labelShowTime
            // 
            this.labelShowTime.Location = new System.Drawing.Point(8, 53);
            this.labelShowTime.Name = "labelShowTime";
            this.labelShowTime.Size = new System.Drawing.Size(60, 15);
            this.labelShowTime.Text = "翻页(秒)";
            this.groupScreen.Controls.Add(this.labelShowTime);
            // 
            // comboBoxShowTime
            // 
            this.comboBoxShowTime.Location = new System.Drawing.Point(70, 50);
            this.comboBoxShowTime.Name = "comboBoxShowTime";
            this.comboBoxShowTime.Size = new System.Drawing.Size(50, 20);
            this.comboBoxShowTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxShowTime.SelectedIndexChanged += new System.EventHandler(this.comboBoxShowTime_SelectedIndexChanged);
            this.groupScreen.Controls.Add(this.comboBoxShowTime);
            // 
            // checkBoxSTT
            // 
            this.checkBoxSTT.Location = new System.Drawing.Point(125, 20);
            this.checkBoxSTT.Name = "checkBoxSTT";
            this.checkBoxSTT.Size = new System.Drawing.Size(60, 20);
            this.checkBoxSTT.Text = "标题";
            this.checkBoxSTT.CheckedChanged += new System.EventHandler(this.checkBoxSTT_CheckedChanged);
            this.groupScreen.Controls.Add(this.checkBoxSTT);
            // 
            // buttonScreen
            // 
            this.buttonScreen.Location = new System.Drawing.Point(125, 48);
            this.buttonScreen.Name = "buttonScreen";
            this.buttonScreen.Size = new System.Drawing.Size(75, 25);
            this.buttonScreen.Text = "全屏显示";
            this.buttonScreen.Click += new System.EventHandler(this.buttonScreen_Click);
            this.groupScreen.Controls.Add(this.buttonScreen);
            this.labelNetState.AutoSize = true;
            this.labelNetState.Margin = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.labelNetState.Name = "labelNetState";
            this.panelStatus.Controls.Add(this.labelNetState);
            this.labelDevSta.AutoSize = true;
            this.labelDevSta.Margin = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.labelDevSta.Name = "labelDevSta";
            this.panelStatus.Controls.Add(this.labelDevSta);
            this.labelLoginSta.AutoSize = true;
            this.labelLoginSta.Margin = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.labelLoginSta.Name = "labelLoginSta";
            this.panelStatus.Controls.Add(this.labelLoginSta);
            this.labelNet.AutoSize = true;
            this.labelNet.Margin = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.labelNet.Name = "labelNet";
            this.panelStatus.Controls.Add(this.labelNet);
            this.labelProduce.AutoSize = true;
            this.labelProduce.Margin = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.labelProduce.Name = "labelProduce";
            this.panelStatus.Controls.Add(this.labelProduce);
            // 
            // groups
            // 
            this.groupBoxCom.Name = "groupBoxCom";
            this.groupBoxCom.Size = new System.Drawing.Size(385, 85);
            this.groupBoxCom.Text = "连接";
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(415, 85);
            this.groupBox2.Text = "设备";
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(265, 85);
            this.groupBox3.Text = "数据";
            this.groupScreen.Name = "groupScreen";
            this.groupScreen.Size = new System.Drawing.Size(210, 85);
            this.groupScreen.Text = "大屏";
            this.panelTop.Controls.Add(this.groupBoxCom);
            this.panelTop.Controls.Add(this.groupBox2);
            this.panelTop.Controls.Add(this.groupBox3);
            this.panelTop.Controls.Add(this.groupScreen);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(1300, 92);
            this.panelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelStatus.Name = "panelStatus";
            this.panelStatus.Size = new System.Drawing.Size(1300, 26);
            this.pictureBox_voice.BackgroundImage = global::CallaRen.Properties.Resources.voice;
            this.pictureBox_voice.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.comboSelectProduceType.Items.AddRange(new object[] { "主机模式", "RS485模式" });
            this.cmbRecTime.Items.AddRange(new object[] { "1", "2", "5", "10", "30", "60" });
            this.cmbRecTime.SelectedIndex = 0;
            this.comboBoxPMAX.Items.AddRange(new object[] { "4", "8", "16", "24", "32" });
            this.comboBoxShowTime.Items.AddRange(new object[] { "1", "2", "3", "5", "10" });
            this.barCheckItem1.Caption = "简体中文";
            this.barCheckItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItem1_ItemClick);
            this.barCheckItem2.Caption = "繁體中文";
            this.barCheckItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItem2_ItemClick);
            this.barCheckItem3.Caption = "English";
            this.barCheckItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItem3_ItemClick);
            this.popupMenu_language.AddItems(new DevExpress.XtraBars.BarItem[] { this.barCheckItem1, this.barCheckItem2, this.barCheckItem3 });
            this.dropDownButton_language.DropDownControl = this.popupMenu_language;
            // 
            // panel3: live data, live alarms, device alarm history and the chart
            // 
            this.label11.Dock = System.Windows.Forms.DockStyle.Top;
            this.label11.Name = "label11";
            this.label12.Dock = System.Windows.Forms.DockStyle.Top;
            this.label12.Name = "label12";
            this.label13.Dock = System.Windows.Forms.DockStyle.Top;
            this.label13.Name = "label13";
            this.tabRuntimeHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabRuntimeHistory.Name = "tabRuntimeHistory";
            this.tabRuntimeAlarm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabRuntimeAlarm.Name = "tabRuntimeAlarm";
            this.tabAlarmHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabAlarmHistory.Name = "tabAlarmHistory";
            this.panelRuntimeHistory.Controls.Add(this.tabRuntimeHistory);
            this.panelRuntimeHistory.Controls.Add(this.label13);
            this.panelRuntimeHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRuntimeAlarm.Controls.Add(this.tabRuntimeAlarm);
            this.panelRuntimeAlarm.Controls.Add(this.label11);
            this.panelRuntimeAlarm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAlarmHistory.Controls.Add(this.tabAlarmHistory);
            this.panelAlarmHistory.Controls.Add(this.label12);
            this.panelAlarmHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart1.Name = "chart1";
            this.chart1.ChartAreas.Add(new System.Windows.Forms.DataVisualization.Charting.ChartArea("C1"));
            this.chart1.Titles.Add("");
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.Controls.Add(this.panelRuntimeHistory, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.panelRuntimeAlarm, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.panelAlarmHistory, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.chart1, 1, 1);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Controls.Add(this.tableLayoutPanel3);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Name = "panel3";
            this.tableLayoutPanelView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelView.Name = "tableLayoutPanelView";
            this.groupBox1.Controls.Add(this.tableLayoutPanelView);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Name = "groupBox1";
            // 
            // serialPort, timers
            // 
            this.serialPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(this.serialPort_DataReceived);
            this.timer.Interval = 2000;
            this.timer.SynchronizingObject = this;
            this.timer.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_Tick);
            this.timerX.Interval = 1000;
            this.timerX.Tick += new System.EventHandler(this.timerX_Tick);
            this.timerPoll.Interval = 20;
            this.timerPoll.Tick += new System.EventHandler(this.timerPoll_Tick);
            // 
            // Form1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1300, 800);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panelStatus);
            this.Controls.Add(this.panelTop);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "气体报警控制系统";
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.ComboBox comboSelectCom;
        private System.Windows.Forms.Button buttonAutoConnect;
        private System.Windows.Forms.ComboBox comboSelectProduceType;
        private System.Windows.Forms.Button buttonStartMonitor;
        private System.Windows.Forms.Button buttonStopMonitor;
        private DevExpress.XtraEditors.DropDownButton dropDownButton_language;
        private System.Windows.Forms.PictureBox pictureBox_voice;
        private System.Windows.Forms.Button ToolDevelopLogin;
        private System.Windows.Forms.Label labelCom;
        private System.Windows.Forms.Label labelProduct;
        private System.Windows.Forms.Button buttonStartCollect;
        private System.Windows.Forms.Label labelRecTime;
        private System.Windows.Forms.ComboBox cmbRecTime;
        private System.Windows.Forms.Button buttonClearHistoryAlarm;
        private System.Windows.Forms.Button button_update;
        private System.Windows.Forms.Button buttonDevRecord;
        private System.Windows.Forms.Button buttonDevRecordExport;
        private System.Windows.Forms.Button buttonProduceDetails;
        private System.Windows.Forms.Button buttonAlarmHistory;
        private System.Windows.Forms.Button buttonHistoryView;
        private System.Windows.Forms.Button button_clearData;
        private System.Windows.Forms.Button buttonDeviceConfig;
        private System.Windows.Forms.Button buttonLoadConfig;
        private System.Windows.Forms.Button button_upgrading;
        private System.Windows.Forms.Label labelPMAX;
        private System.Windows.Forms.ComboBox comboBoxPMAX;
        private System.Windows.Forms.Label labelShowTime;
        private System.Windows.Forms.ComboBox comboBoxShowTime;
        private System.Windows.Forms.CheckBox checkBoxSTT;
        private System.Windows.Forms.Button buttonScreen;
        private System.Windows.Forms.Label labelNetState;
        private System.Windows.Forms.Label labelDevSta;
        private System.Windows.Forms.Label labelLoginSta;
        private System.Windows.Forms.Label labelNet;
        private System.Windows.Forms.Label labelProduce;
        private System.Windows.Forms.GroupBox groupBoxCom;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupScreen;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.FlowLayoutPanel panelTop;
        private System.Windows.Forms.FlowLayoutPanel panelStatus;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelView;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelView2;
        private System.Windows.Forms.TabControl tabControlHost;
        private System.Windows.Forms.Panel panelRuntimeHistory;
        private System.Windows.Forms.Panel panelRuntimeAlarm;
        private System.Windows.Forms.Panel panelAlarmHistory;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private DevComponents.DotNetBar.TabControl tabRuntimeHistory;
        private DevComponents.DotNetBar.TabControl tabRuntimeAlarm;
        private DevComponents.DotNetBar.TabControl tabAlarmHistory;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart1;
        private DevExpress.XtraBars.BarCheckItem barCheckItem1;
        private DevExpress.XtraBars.BarCheckItem barCheckItem2;
        private DevExpress.XtraBars.BarCheckItem barCheckItem3;
        private DevExpress.XtraBars.PopupMenu popupMenu_language;
        public System.IO.Ports.SerialPort serialPort;
        private System.Timers.Timer timer;
        private System.Windows.Forms.Timer timerX;
        private System.Windows.Forms.Timer timerPoll;
    }
}
