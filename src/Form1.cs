/*
 * Builds one data-collection tab per host, saves and restores the host and channel configuration
 * in an INI file, and switches button states and UI language. readIniFile reads the Main section
 * and the per-host sections into Hosts, which holds each host's channel count. It then rebuilds
 * the configuration tree, the chart queues in dGdHost, the page counts in Pages and the
 * per-channel values in wdgSD. initTabView and reFlashView create one DataCore tab for each Hosts
 * entry, so Hosts must be set before either runs. saveIniFile writes the tree back, and the
 * language handlers save the chosen index before SetLanguage relabels the controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms.DataVisualization.Charting;
using System.Media;
using System.IO;
using System.Net;
using Ralritec.DbHelper;
using System.Net.NetworkInformation;
using CallaRen.Properties;
using DevExpress.XtraBars;
using System.Management;

namespace CallaRen
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// 初始化TabView的方法，用来生成多个数据采集界面
        /// </summary>
        public void initTabView()
        {
            // Hides the first layout panel, shows the second and puts it inside groupBox1. The
            // lines after this set it up as a one-column grid with tabControlHost in row 0 and
            // panel3 in row 1.
            tableLayoutPanelView.Visible = false;
            tableLayoutPanelView2.Visible = true;
            groupBox1.Controls.Add(tableLayoutPanelView2);

            tableLayoutPanelView2.BackColor = System.Drawing.SystemColors.ActiveCaption;
            tableLayoutPanelView2.ColumnCount = 1;
            tableLayoutPanelView2.Controls.Add(this.tabControlHost, 0, 0);
            tableLayoutPanelView2.Controls.Add(this.panel3, 0, 1);
            tableLayoutPanelView2.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanelView2.Name = "tableLayoutPanelView2";
            tableLayoutPanelView2.RowCount = 2;
            // The two 50 percent rows split the group box height evenly between the host tabs and
            // panel3.
            tableLayoutPanelView2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanelView2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanelView2.TabIndex = 100;

            // tabControlHost
            this.tabControlHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlHost.BackColor = Color.Transparent;
            this.tabControlHost.Name = "tabControlHost";
            this.tabControlHost.SelectedIndex = 0;
            this.tabControlHost.TabIndex = 108;
            // Keeps curHostId in step with whichever host tab is selected.
            this.tabControlHost.SelectedIndexChanged += new System.EventHandler(this.tabControlHost_SelectedIndexChanged);


            // Clearing both the pages and dcs keeps tab index i, dcs[i] and chId[i] all referring
            // to host Hosts[i].
            tabControlHost.TabPages.Clear();
            dcs.Clear();

            // chId is jagged with one row per host. Each row has Hosts[i] + 1 slots, so a host
            // with 8 channels gets indexes 0 through 8.
            chId = new int[Hosts.Length][];

            for (int i = 0; i < Hosts.Length; i++)
            {

                // The caption is the localized host word plus a 1-based number, so the host at
                // index 0 is labelled with 1. Its DataCore is built from that host's channel
                // count.
                tabControlHost.TabPages.Add(new TabPage(Global.Hosts[language] + (i + 1)));

                DataCore dataCore = new DataCore(Hosts[i]);
                dataCore.Text = "DataCore " + Global.Hosts[language] + (i + 1);
                dataCore.Dock = System.Windows.Forms.DockStyle.Fill;
                tabControlHost.TabPages[i].Controls.Add(dataCore);
                dcs.Add(dataCore);

                chId[i] = new int[Hosts[i] + 1];
            }

        }

        /// <summary>
        /// curHostId is 1-based. When no tab is selected (SelectedIndex -1, for example after the
        /// pages are cleared), it falls back to host 1.
        /// </summary>
        private void tabControlHost_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControlHost.SelectedIndex == -1)
            {
                curHostId = 1;
            }
            else
            {
                curHostId = tabControlHost.SelectedIndex + 1;
            }
        }

        /// <summary>
        /// Returns true only when a network is available, the GET answers with status description
        /// "OK", and the round trip takes 500 ms or less. On a slow answer it sets the label to
        /// state 1 but leaves NetState unchanged, so the previous value is returned. Nothing here
        /// catches the WebException that GetResponse throws, so it reaches the caller.
        /// </summary>
        private bool HttpGet()
        {
            if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
            {
                // The elapsed time covers connecting and receiving headers. For example, 320 ms
                // sets NetState to true, while 800 ms shows net state 1 in orange.
                DateTime startTime = DateTime.Now;
                HttpWebRequest hwr = (HttpWebRequest)WebRequest.Create("http://www.vendor-home.example/");
                hwr.Method = "GET";

                // If no response arrives within 5000 ms, GetResponse throws instead of returning.
                hwr.Timeout = 5000;
                hwr.ContentType = "text/html, application/xhtml+xml, */*";
                HttpWebResponse hws = (HttpWebResponse)hwr.GetResponse();
                Stream receStream = hws.GetResponseStream();
                
                // The check compares the status description text, not the numeric status code.
                if (hws.StatusDescription == "OK")
                {             
                    
                    msRoundTrip = (int)(DateTime.Now - startTime).TotalMilliseconds;
                    if (msRoundTrip <= 500)
                    {
                        NetState = true;
                    }
                    else
                    {
                        iNetState = 1;
                        labelNetState.Text = sNetState[iNetState][language];
                        labelNetState.ForeColor = System.Drawing.Color.OrangeRed;   
                    }
                }
                else
                    NetState = false;

                // Closing the response releases the connection before the result is returned.
                hws.Close();
                return NetState;
            }
            else
            {
                iNetState = 0;
                labelNetState.Text = sNetState[iNetState][language];
                labelNetState.ForeColor = System.Drawing.Color.OrangeRed;

                NetState = false;
                return NetState;
            }
        }
 
        /// <summary>
        /// While isRunTime is true, this first calls the start-collect click handler with the same
        /// arguments. It then clears both collection flags and closes the port. The one-second
        /// Sleep runs on the UI thread, so the form does not respond during it.
        /// </summary>
        private void buttonStopMonitor_Click(object sender, EventArgs e)
        {
            if (isRunTime)
            {
                buttonStartCollect_Click(sender, e);
            }
            isCollect = false;
            isRunTime = false;
            Thread.Sleep(1000);
            if (this.serialPort.IsOpen)
            {
                this.serialPort.Close();
            }
            // Resets the device state to index 0 and shows its localized text, then returns the
            // buttons to the idle layout.
            iDeviceState = 0;
            labelDevSta.Text = sDeviceState[iDeviceState][language];

            buttonStartCollect.Enabled = false;

            // setBtnState(0) does not touch cmbRecTime, which case 2 disables, so it has to be
            // re-enabled here.
            cmbRecTime.Enabled = true;
            setBtnState(0);
        }

        /// <summary>
        /// Each case sets only the controls it lists, and every other control keeps its last state.
        /// The result therefore depends on the previous call. For example, case 5 enables only
        /// groupBox2 and button_upgrading, and cases 3 and 4 change nothing.
        /// </summary>
        private void setBtnState(int state)
        {
            switch (state)
            {
                // Idle: the port and product can be chosen, monitoring can start, and the
                // collection groups are disabled.
                case 0:
                    comboSelectCom.Enabled = true;
                    comboSelectProduceType.Enabled = true;
                    buttonStartMonitor.Enabled = true;
                    buttonStopMonitor.Enabled = false;
                    groupBox2.Enabled = false;
                    groupBox3.Enabled = true;
                    buttonProduceDetails.Enabled = false;
                    buttonClearHistoryAlarm.Enabled = false;
                    button_clearData.Enabled = true;
                    groupScreen.Enabled = false;
                    button_upgrading.Enabled = true;
                    break;
                // Monitoring: port and product selection are locked, and the alarm buttons and
                // groupBox2 are enabled.
                case 1:
                    comboSelectCom.Enabled = false;
                    comboSelectProduceType.Enabled = false;
                    buttonStartMonitor.Enabled = false;
                    buttonStopMonitor.Enabled = true;
                    groupBox2.Enabled = true;

                    groupBox3.Enabled = true;
                    buttonProduceDetails.Enabled = true;
                    buttonClearHistoryAlarm.Enabled = true;
                    buttonAlarmHistory.Enabled = true;
                    groupScreen.Enabled = false;
                    button_clearData.Enabled = true;
                    button_upgrading.Enabled = false;
                    break;
                case 2:  //菜单实时采集进行中
                    comboSelectCom.Enabled = false;
                    comboSelectProduceType.Enabled = false;
                    buttonStartMonitor.Enabled = false;
                    buttonStopMonitor.Enabled = true;
                    groupBox2.Enabled = true;
                    buttonProduceDetails.Enabled = true;
                    buttonClearHistoryAlarm.Enabled = false;
                    groupScreen.Enabled = true;
                    cmbRecTime.Enabled = false;
                    button_clearData.Enabled = false;
                    button_upgrading.Enabled = false;
                    button_update.Enabled = false;
                    break;
                case 5:  //菜单实时采集开始
                    groupBox2.Enabled = true;
                    button_upgrading.Enabled = true;
                    break;
                // Cases 3 and 4 leave every control as it was.
                case 3:  //自动采集完成
                    break;
                case 4:  // 菜单实时采集完成
                    break;
            }
        }

        private void setBtnStateShow(int state)
        {//手动显示时，自动采集完成显示
        }

        private void buttonHistoryView_Click(object sender, EventArgs e)
        {
            // Opens the history window modally and returns only after it closes.
            new Form1DataShow().ShowDialog();
        }

        private void buttonAutoConnect_Click(object sender, EventArgs e)
        {
            flashCOM();
        }

        //自由配置产品型号
        public void reFlashPra()
        {
            // Hosts is rebuilt only when the tree has exactly one root. There is one entry per
            // child of the root, and each value is that child's number of channel nodes. For
            // example, host nodes with 8 and 4 channel children give Hosts = {8, 4}. In every case
            // the current Hosts is then saved.
            if (formDeviceConfig.treeListDS.Nodes.Count == 1)
            {
                int hostNumber = formDeviceConfig.treeListDS.Nodes[0].Nodes.Count;
                Hosts = new int[hostNumber];
                for (int i = 0; i < hostNumber; i++)
                {
                    int chnumber = formDeviceConfig.treeListDS.Nodes[0].Nodes[i].Nodes.Count;
                    Hosts[i] = chnumber;
                    for (int j = 0; j < chnumber; j++)
                    {
                    }
                }
            }
            saveIniFile();



        }

        //=================================================增加关键信息配置
        /// <summary>
        /// 保存INI文件，用来记录产品的关键信息
        /// </summary>
        private void saveIniFile()
        {
            // Deleting the old file first means keys for hosts or channels that no longer exist do
            // not survive the save. Every key is then written again from current state.
            IniFiles ini = new IniFiles(configFile);
            if (ini.ExistINIFile())
            {
                File.Delete(configFile);
            }

            // Host and channel sections are named by iniHostName and iniChName plus a 1-based
            // index. For example, the third host's fifth channel is key iniChName + 5 in section
            // iniHostName + 3.
            int hostNumber = Hosts.Length;

            ini.IniWriteValue("Main", "hostNum", hostNumber.ToString());
            ini.IniWriteValue("Main", "pageMax", pageMax.ToString());
            ini.IniWriteValue("Main", "showTime", showTime.ToString());
            ini.IniWriteValue("Main", "maxLine", maxline.ToString());
            ini.IniWriteValue("Main", "STT", STT.ToString());
            ini.IniWriteValue("Main", "Lun", language.ToString());
            ini.IniWriteValue("Main", "LANGUAGE", curLanguage);
            ini.IniWriteValue("Main", "COM", comboSelectCom.Text);
            // PRODUCT is stored as the 0-based combo index, and both readers add 1 to get
            // ProduceType.
            ini.IniWriteValue("Main", "PRODUCT", comboSelectProduceType.SelectedIndex.ToString());

            // dInfo is refilled with one entry per 0-based host index, each holding that host's
            // channel descriptions.
            dInfo.Clear();

            for (int i = 0; i < hostNumber; i++)
            {
                int chnumber = Hosts[i];//实际配置通道数
                ini.IniWriteValue(iniHostName + (i + 1), "ID", (i + 1).ToString());
                ini.IniWriteValue(iniHostName + (i + 1), "chNum", chnumber.ToString());
                string hostInfo = "";

                // HostInfo is four comma-joined fields: sensor type, unit, time and description.
                // If a cell is null, ToString throws and the partial string is written. For
                // example, a null unit cell leaves "type," in hostInfo.
                try
                {
                    hostInfo += formDeviceConfig.treeListDS.Nodes[0].Nodes[i]["传感器类型"].ToString();
                    hostInfo += ",";
                    hostInfo += formDeviceConfig.treeListDS.Nodes[0].Nodes[i]["单位"].ToString();
                    hostInfo += ",";
                    hostInfo += formDeviceConfig.treeListDS.Nodes[0].Nodes[i]["时间"].ToString();
                    hostInfo += ",";
                    hostInfo += formDeviceConfig.treeListDS.Nodes[0].Nodes[i]["描述"].ToString();
                }
                catch (Exception e)
                {
                }
                ini.IniWriteValue(iniHostName + (i + 1), "HostInfo", hostInfo);


                // lstTag and lstTagT are shared fields cleared for every host. After the loop they
                // hold only the last host's sensor types and descriptions.
                lstTag.Clear();
                lstTagT.Clear();
                for (int j = 0; j < chnumber; j++)
                {
                    string tag = "";
                    // This index is outside the try. If host i has fewer than Hosts[i] channel
                    // nodes, the exception leaves saveIniFile with the file only partly written.
                    DevExpress.XtraTreeList.Nodes.TreeListNode nodeCh = formDeviceConfig.treeListDS.Nodes[0].Nodes[i].Nodes[j];

                    // Each channel tag uses the same four-field format. Both lists get an entry
                    // only when every field converted, so lstTag and lstTagT stay the same length.
                    try
                    {
                        tag += nodeCh["传感器类型"].ToString();
                        tag += ",";
                        tag += nodeCh["单位"].ToString();
                        tag += ",";
                        tag += nodeCh["时间"].ToString();
                        tag += ",";
                        tag += nodeCh["描述"].ToString();

                        lstTag.Add(nodeCh["传感器类型"].ToString());
                        lstTagT.Add(nodeCh["描述"].ToString());
                    }
                    catch (Exception e)
                    {

                    }
                    ini.IniWriteValue(iniHostName + (i + 1), iniChName + (j + 1), tag);
                }
                // A copy is stored because lstTagT is cleared and reused for the next host.
                dInfo[i] = new List<string>(lstTagT);
            }

        }
        /// <summary>
        /// 读取INI文件，用来记录产品的关键信息
        /// </summary>
        public void readIniFile()
        {
            // Main keys are applied only when the file exists; otherwise the current Hosts and
            // settings are kept. Unlike saveIniFile, lstTag is cleared once here, so it collects
            // the sensor types of all hosts in order.
            IniFiles ini = new IniFiles(configFile);
            lstTag.Clear();
            if (ini.ExistINIFile())
            {
                int hostCount = Convert.ToInt16(ini.IniReadValue("Main", "hostNum"));
                pageMax = Convert.ToInt16(ini.IniReadValue("Main", "pageMax"));
                comboBoxPMAX.SelectedItem = pageMax.ToString();
                showTime = Convert.ToInt16(ini.IniReadValue("Main", "showTime"));
                comboBoxShowTime.SelectedItem = showTime.ToString();
                maxline = Convert.ToInt32(ini.IniReadValue("Main", "maxLine"));
                    STT = Convert.ToBoolean(ini.IniReadValue("Main", "STT"));
                    // Setting Checked raises checkBoxSTT_CheckedChanged when the value changes,
                    // which writes STT back to the file.
                    checkBoxSTT.Checked = STT;
                comName = ini.IniReadValue("Main", "COM");
                comboSelectCom.Text = comName;
                // Converts the stored 0-based index to the 1-based ProduceType, then back for the
                // combo. A stored "1" gives ProduceType 2 and SelectedIndex 1.
                ProduceType = Convert.ToInt32(ini.IniReadValue("Main", "PRODUCT")) + 1;
                comboSelectProduceType.SelectedIndex = ProduceType - 1;
                curLanguage = ini.IniReadValue("Main", "LANGUAGE");
                Hosts = new int[hostCount];
                for (int i = 0; i < hostCount; i++)
                {
                    Hosts[i] = Convert.ToInt16(ini.IniReadValue(iniHostName + (i + 1), "chNum"));
                }
            }


            //创建图表显示分页控件
            dGdHost.Clear();
            for (int i = 0; i < Hosts.Length; i++)
            {
                List<Queue<double>> channelQueues = new List<Queue<double>>();
                for (int j = 0; j < Hosts[i]; j++)
                {
                    channelQueues.Add(new Queue<double>(iChartNumGd + 1));

                }
                dGdHost[i + 1] = channelQueues;

            }

            //根据读取的配置文件，修改treeConfigure上的显示

            DevExpress.XtraTreeList.Nodes.TreeListNode root = formDeviceConfig.treeListDS.Nodes[0];
            // Host nodes are appended to the existing root, which must already be present in the
            // tree.
            root.SetValue(0, Global.ControlSoftWareBX[language]);
            dInfo.Clear();
            for (int i = 0; i < Hosts.Length; i++)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode nodeHost = root.Nodes.Add();

                // Split must produce at least four fields, or hostInfo[1] to hostInfo[3] throw. A
                // description containing a comma is cut at it: "a,b" is read back as "a".
                string[] hostInfo = ini.IniReadValue(iniHostName + (i + 1), "HostInfo").Split(',');

                nodeHost["类型"] = Global.Hosts[language] + (i + 1);
                nodeHost["起始通道"] = 1;
                nodeHost["通道个数"] = Hosts[i];
                nodeHost["使能"] = 1;
                nodeHost["传感器类型"] = hostInfo[0];
                nodeHost["单位"] = hostInfo[1];
                nodeHost["精度"] = "----";
                nodeHost["状态"] = "----";
                nodeHost["时间"] = hostInfo[2];
                nodeHost["描述"] = hostInfo[3];
                // The image follows tree depth, so hosts (level 1) and channels (level 2) get
                // different icons.
                nodeHost.ImageIndex = nodeHost.SelectImageIndex = nodeHost.Level;

                lstTagT.Clear();
                for (int j = 0; j < Hosts[i]; j++)
                {

                    DevExpress.XtraTreeList.Nodes.TreeListNode nodeCh = nodeHost.Nodes.Add();


                    // Channel tags are parsed the same way as HostInfo, with the same four-field
                    // requirement and comma truncation.
                    string[] chInfo = ini.IniReadValue(iniHostName + (i + 1), iniChName + (j + 1)).Split(',');

                    nodeCh["类型"] = Global.Detector[language] + (j + 1);
                    nodeCh["起始通道"] = 1;
                    nodeCh["通道个数"] = "----";
                    nodeCh["使能"] = 1;
                    nodeCh["传感器类型"] = chInfo[0];
                    nodeCh["单位"] = chInfo[1];
                    nodeCh["精度"] = "----";
                    nodeCh["状态"] = "----";
                    nodeCh["时间"] = chInfo[2];
                    nodeCh["描述"] = chInfo[3];
                    lstTag.Add(chInfo[0]);
                    lstTagT.Add(chInfo[3]);
                    nodeCh.ImageIndex = nodeCh.SelectImageIndex = nodeCh.Level;
                }

                dInfo[i] = new List<string>(lstTagT);
            }
            // The root's channel-count column shows how many host nodes it holds.
            root["通道个数"] = root.Nodes.Count;

            Pages = new int[Hosts.Length];
            for (int i = 0; i < Hosts.Length; i++)
            {
                // Pages is the ceiling of Hosts[i] / chMax. With chMax 4, 10 channels give 2 plus
                // a page for the remainder, so 3, while 8 channels give exactly 2.
                Pages[i] = Hosts[i] / chMax;
                if (Hosts[i] % chMax != 0)
                {
                    Pages[i]++;
                }
            }
            // wdgSD gets one array per host with one slot per channel, each set to 5.
            wdgSD.Clear();
            for (int i = 0; i < Hosts.Length; i++)
            {
                int[] wdg = new int[Hosts[i]];
                for (int j = 0; j < wdg.Length; j++)
                {
                    wdg[j] = 5;
                }

                wdgSD.Add(wdg);

            }
        }

        /// <summary>
        /// Rebuilds only the host tabs, DataCore list and chId from the current Hosts, without the
        /// layout and event wiring done in initTabView.
        /// </summary>
        public void reFlashView()
        {
            dcs.Clear();
            tabControlHost.TabPages.Clear();
            chId = new int[Hosts.Length][];
            for (int i = 0; i < Hosts.Length; i++)
            {

                tabControlHost.TabPages.Add(new TabPage(Global.Hosts[language] + (i + 1)));

                DataCore dataCore = new DataCore(Hosts[i]);
                dataCore.Text = "DataCore " + Global.Hosts[language] + (i + 1);
                dataCore.Dock = System.Windows.Forms.DockStyle.Fill;
                tabControlHost.TabPages[i].Controls.Add(dataCore);
                dcs.Add(dataCore);

                chId[i] = new int[Hosts[i] + 1];
            }
        }

        /// <summary>
        /// 读取INI文件，用来记录产品的关键信息
        /// </summary>
        public void readIniParam()
        {
            // Lighter reload that refreshes maxline, port, product, language and Hosts only. The
            // tree, queues and Pages are left as they are. STT is not read here: the checkbox is
            // set from the current field.
            IniFiles ini = new IniFiles(configFile);
            if (ini.ExistINIFile())
            {
                int hostCount = Convert.ToInt32(ini.IniReadValue("Main", "hostNum"));
                maxline = Convert.ToInt32(ini.IniReadValue("Main", "maxLine"));
                checkBoxSTT.Checked = STT;
                comName = ini.IniReadValue("Main", "COM");
                comboSelectCom.Text = comName;
                ProduceType = Convert.ToInt32(ini.IniReadValue("Main", "PRODUCT")) + 1;
                comboSelectProduceType.SelectedIndex = ProduceType - 1;
                curLanguage = ini.IniReadValue("Main", "LANGUAGE");
                Hosts = new int[hostCount];
                for (int i = 0; i < hostCount; i++)
                {
                    Hosts[i] = Convert.ToInt16(ini.IniReadValue(iniHostName + (i + 1), "chNum"));
                }
            }
        }

        /// <summary>
        /// 写INI文件，记录选中的com口和产品信息
        /// </summary>
        public void writeIniParam()
        {
            // Only these two keys are rewritten, and every other key in the file keeps its value.
            IniFiles ini = new IniFiles(configFile);
            ini.IniWriteValue("Main", "COM", comboSelectCom.Text);
            ini.IniWriteValue("Main", "PRODUCT", comboSelectProduceType.SelectedIndex.ToString());
        }

        public void writeLanguageParam()
        {
            IniFiles ini = new IniFiles(configFile);
            ini.IniWriteValue("Main", "LANGUAGE", curLanguage);
            ini.IniWriteValue("Main", "Lun", language.ToString());
        }

        /// <summary>
        /// Mirrors the checkbox into STT. The value is written only to an existing file, so this
        /// handler never creates a file holding just this key.
        /// </summary>
        private void checkBoxSTT_CheckedChanged(object sender, EventArgs e)
        {


            if (checkBoxSTT.CheckState == CheckState.Checked)
            {
                STT = true;
            }
            else
            {
                STT = false;
            }

            IniFiles ini = new IniFiles(configFile);
            if (ini.ExistINIFile())
            {
                ini.IniWriteValue("Main", "STT", STT.ToString());
            }


        }

        private void button_clearData_Click(object sender, EventArgs e)
        {


            // Message arrays are indexed by language: 0 simplified, 1 traditional, 2 English,
            // matching the three barCheckItem handlers.
            string[] confirmText = new string[] { "确定要清除当前本地历史数据记录吗?", "確定要清楚當前本地歷史數據記錄嗎？", "Areyou sure you want to clear the current local history data record?" };
            string[] doneText = new string[] { "本地数据清空完成", "本地數據清空完成", "Local data emptying is complete " };

            if (MessageBox.Show(confirmText[language], prompt[language], MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                // Clears stored history only for the current 1-based product type.
                sqlHelper.ClearHistoryData(ProduceType);
                MessageBox.Show(doneText[language], prompt[language]);
            }
        }

        FormUpgrade formUpgrade;
        private void button_upgrading_Click(object sender, EventArgs e)
        {
            formUpgrade = new FormUpgrade();
            formUpgrade.ShowDialog();
        }


        /// <summary>
        /// Each language handler unchecks the other two items, sets the language name and index,
        /// and saves both keys. SetLanguage runs last because every text lookup uses the new index.
        /// </summary>
        private void barCheckItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
            barCheckItem2.Checked = false;
            barCheckItem3.Checked = false;

            this.dropDownButton_language.Text = barCheckItem1.Caption;
            ChangeLanguage("ChineseSimplified");
            curLanguage = "ChineseSimplified";
            language = 0;
            writeLanguageParam();
            SetLanguage();
        }

        private void barCheckItem2_ItemClick(object sender, ItemClickEventArgs e)
        {
            barCheckItem1.Checked = false;
            barCheckItem3.Checked = false;

            this.dropDownButton_language.Text = barCheckItem2.Caption;
            ChangeLanguage("Chinese");
            curLanguage = "Chinese";
            language = 1;
            writeLanguageParam();
            SetLanguage();
        }

        private void barCheckItem3_ItemClick(object sender, ItemClickEventArgs e)
        {
            barCheckItem1.Checked = false;
            barCheckItem2.Checked = false;

            this.dropDownButton_language.Text = barCheckItem3.Caption;
            ChangeLanguage("English");
            curLanguage = "English";
            language = 2;
            writeLanguageParam();
            SetLanguage();
        }


        public void SetLanguage()
        {
            // Status tables are indexed [state][language], so each state index and language (0 to
            // 2) must be in range.
            labelLoginSta.Text = sUserState[iUserState][language];
            labelDevSta.Text = sDeviceState[iDeviceState][language];
            labelNetState.Text = sNetState[iNetState][language];
            labelNet.Text = sConnected[iConnected][language];
            label13.Text = sDeviceRealData[language];
            label12.Text = sDeviceHisAlarm[language];
            label11.Text = sDeviceRealAlarm[language];

            button_update.Text = sAlarmUpdate[language];

            // 设置实时集中报警表的列标题
            if(dgvRtH != null)
            {
                foreach (DataGridView dgv in dgvRtH)
                {
                    dgv.Columns[0].HeaderText = ID[language];
                    dgv.Columns[1].HeaderText = SHOW[language];
                    dgv.Columns[2].HeaderText = STATE[language];
                    dgv.Columns[3].HeaderText = TIME[language];
                }
            }
            // 历史集中报警表的列标题
            if (dgvSingle != null)
            {
                dgvSingle.Columns[0].HeaderText = ID[language];
                dgvSingle.Columns[1].HeaderText = SHOW[language];
                dgvSingle.Columns[2].HeaderText = UNIT[language];
                dgvSingle.Columns[3].HeaderText = STATE[language];
                dgvSingle.Columns[4].HeaderText = TYPE[language];
                dgvSingle.Columns[5].HeaderText = TIME[language];
            }

            // 实时集中单个通道的列标题
            if (dgvRtASingle != null)
            {
                dgvRtASingle.Columns[0].HeaderText = ID[language];
                dgvRtASingle.Columns[1].HeaderText = SHOW[language];
                dgvRtASingle.Columns[2].HeaderText = UNIT[language];
                dgvRtASingle.Columns[3].HeaderText = STATE[language];
                dgvRtASingle.Columns[4].HeaderText = TYPE[language];
                dgvRtASingle.Columns[5].HeaderText = TIME[language];
            }
            try
            {
                // If channelParam has fewer entries than the chart has series, the exception stops
                // renaming at that series. The catch lets the rest of the relabelling continue.
                if (chart1.Series.Count != 0 && TYPE_SENSOR != null)
                {
                    for (int i = 0; i < chart1.Series.Count; i++)
                    {
                        chart1.Series[i].Name = TYPE_SENSOR[channelParam[i].getType()][language];
                    }
                }
            }
            catch (Exception)
            {
                
            }


            chart1.Titles[0].Text = sChartTitle[language];

            comboSelectProduceType.Items.Clear();
            comboSelectProduceType.Items.Add(sDeviceType[0][language]);
            comboSelectProduceType.Items.Add(sDeviceType[1][language]);
            // Clearing Items resets the selection, so it is restored from the 1-based ProduceType.
            comboSelectProduceType.SelectedIndex = ProduceType - 1;

            if (tabAlarmHistory.Tabs.Count != 0)
            {
                tabAlarmHistory.Tabs[0].Text = sDeviceHisAlarm[language];
            }

            if (tabRuntimeAlarm.Tabs.Count != 0)
            {
                tabRuntimeAlarm.Tabs[0].Text = sDeviceRealAlarm[language];
            }

            if (tabRuntimeHistory.Tabs.Count != 0)
            {
                for (int i = 0; i < tabRuntimeHistory.Tabs.Count; i++)
                {
                    // This loop is not guarded: TYPE_SENSOR must be set and channelParam needs at
                    // least one entry per tab.
                    tabRuntimeHistory.Tabs[i].Text = TYPE_SENSOR[channelParam[i].getType()][language];
                }
            }

            if (dcs.Count > 0)
            {
                for (int i = 0; i < dcs.Count; i++)
                {
                    DataCore dataCore = dcs[i];
                    for (int j = 0; j < dataCore.dgvs.Count; j++)
                    {
                        DataGridView dgv = dataCore.dgvs[j];
                        dgv.Columns[0].HeaderText = ID[language];
                        dgv.Columns[1].HeaderText = TYPE[language];
                        dgv.Columns[2].HeaderText = SHOW[language];
                        dgv.Columns[3].HeaderText = UNIT[language];
                        dgv.Columns[4].HeaderText = STATE[language];
                        dgv.Columns[5].HeaderText = TIME[language];
                    }
                    // The last page of each DataCore's channel tabs is the alarm-record page.
                    dataCore.tabControlCh.TabPages[dataCore.tabControlCh.TabPages.Count-1].Text = Global.AlarmRecord[language];
                    dataCore.tabControlCh.Refresh();
                }
            }

        }

        private void comboSelectProduceType_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Empties the grid, buffer and device record, zeros the read counters and sets isReadData
        /// before readDataCount starts a fresh read.
        /// </summary>
        private void button_update_Click(object sender, EventArgs e)
        {
            if(dgvSingle != null)
                dgvSingle.Rows.Clear();
            buffer.Clear();
            devRecord.clear();

            channelRead = 0;
            countRead = 0;
            ChnCnt = 0;

            isReadData = true;

            HistoryAlarmInfo.Clear();

            readDataCount();
        }

        private void pictureBox_voice_Click(object sender, EventArgs e)
        {
            // AlarmOn is toggled. When it becomes true the voice icon is shown. When it becomes
            // false the alarm is stopped and the muted icon is shown.
            if (AlarmOn)
                AlarmOn = false;
            else
                AlarmOn = true;

            if(AlarmOn == true)
            {
                pictureBox_voice.BackgroundImage = Resources.voice;
            }
            else
            {
                stopAlarm();
                pictureBox_voice.BackgroundImage = Resources.voice_close;
            }
        }


        /// <summary>
        /// Builds a four-column grid (channel, reading, state, time), stores it in dgv[i] and adds
        /// it to a new tab titled with the sensor type of item. dgv must have more than i slots.
        /// The column order matches the headers SetLanguage applies to dgvRtH.
        /// </summary>
        private void addTab(DevComponents.DotNetBar.TabControl tabControl, DataGridView[] dgv, ChannelParam item, int i)
        {
            DataGridViewTextBoxColumn colIndex = new DataGridViewTextBoxColumn();     //通道
            DataGridViewTextBoxColumn colValue = new DataGridViewTextBoxColumn();     //读数
            DataGridViewTextBoxColumn colState = new DataGridViewTextBoxColumn();      //状态
            DataGridViewTextBoxColumn colTime = new DataGridViewTextBoxColumn();      //时间

            colIndex.HeaderText = ID[language];
            colIndex.Name = "colIndex" + i;

            colValue.ReadOnly = true;
            colValue.Width = 50;
            colValue.HeaderText = SHOW[language];
            colValue.Name = "colValue" + i;
            colValue.ReadOnly = true;
            // The later Width assignment of 180 overrides the 50 set above.
            colValue.Width = 180;

            colState.HeaderText = STATE[language];
            colState.Name = "colState" + i;
            colState.ReadOnly = true;

            colState.Width = 180;
            colTime.HeaderText = TIME[language];
            colTime.Name = "colTime" + i;
            colTime.ReadOnly = true;
            colTime.Width = 200;
            // The time column takes whatever width the fixed columns leave.
            colTime.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DevComponents.DotNetBar.Controls.DataGridViewX grid = new DevComponents.DotNetBar.Controls.DataGridViewX();

            DataGridViewCellStyle dataGridViewCellDisplay = new DataGridViewCellStyle();
            dgv[i] = grid;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            grid.Columns.AddRange(new DataGridViewColumn[] { colIndex, colValue, colState, colTime });
            dataGridViewCellDisplay.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellDisplay.BackColor = SystemColors.Window;
            dataGridViewCellDisplay.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.World);
            dataGridViewCellDisplay.ForeColor = SystemColors.ControlText;
            dataGridViewCellDisplay.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellDisplay.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellDisplay.WrapMode = DataGridViewTriState.False;
            grid.DefaultCellStyle = dataGridViewCellDisplay;
            grid.Dock = DockStyle.Fill;
            grid.GridColor = Color.FromArgb(208, 215, 229);
            grid.Location = new Point(1, 1);
            grid.Name = "dataCh" + i;
            grid.RowTemplate.Height = 23;
            grid.Size = new Size(817, 484);
            grid.TabIndex = 0;
            DevComponents.DotNetBar.TabControlPanel panel = new DevComponents.DotNetBar.TabControlPanel();
            DevComponents.DotNetBar.TabItem tabItem = new DevComponents.DotNetBar.TabItem();

            panel.Style.BackColor1.Color = Color.FromArgb(142, 179, 231);
            panel.Style.BackColor2.Color = Color.FromArgb(223, 237, 254);
            panel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            panel.Style.BorderColor.Color = Color.FromArgb(59, 97, 156);
            panel.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            panel.Style.GradientAngle = 90;
            panel.Controls.Add(grid);
            panel.Dock = DockStyle.Fill;
            panel.Location = new Point(0, 28);
            panel.Name = "tabControlPanel" + i;
            panel.Padding = new System.Windows.Forms.Padding(1);
            panel.Size = new Size(819, 486);

            panel.TabIndex = 1;
            // The panel and tab item are linked to each other before the tab and its panel are
            // added to the tab control.
            panel.TabItem = tabItem;
            tabItem.AttachedControl = panel;
            tabItem.Name = "tabItem" + i;
            tabItem.Text = TYPE_SENSOR[item.getType()][language];

            tabControl.Tabs.Add(tabItem);
            tabControl.Controls.Add(panel);
        }
    }

}
