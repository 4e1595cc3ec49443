/*
 * Drives the main window, the history window, the full-screen view and the device configuration
 * through their private handlers, and checks the settings file, the history store, the INI reader
 * and the CRC helpers. Most tests build a fresh Form1 with T.NewForm, which rewrites the settings
 * file first, so each test starts from known settings. WithRows stores two readings that the
 * history, clearing and full-screen tests read back. Message boxes and modal dialogs are answered
 * by timers that fire inside the handler's own modal loop. The tests share the settings file and
 * static Form1 fields, so the assembly turns off parallel runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CallaRen.Tools;
using DevComponents.DotNetBar;
using DevExpress.XtraTreeList;
using Xunit;
using TabControl = DevComponents.DotNetBar.TabControl;

namespace CallaRen.Tests
{
    public class WindowTests
    {
        /// <summary>
        /// A two-minute window around the timestamp WithRows stores, used for the queries that
        /// should find those rows.
        /// </summary>
        const string Range0 = "2026-12-13 09:59:00", Range1 = "2026-12-13 10:01:00";

        /// <summary>
        /// Replaces both product types' history with exactly two rows. The strShow values are
        /// "12.5" and "13.5", the states are 1 and 2, the sensor types are 0 and 1, and the unit
        /// code is 3 for both. All rows share one timestamp inside the Range0 to Range1 window.
        /// </summary>
        static Form1 WithRows(Form1 f)
        {
            f.sqlHelper.ClearHistoryData(1);
            f.sqlHelper.ClearHistoryData(2);
            f.sps.Clear();
            for (int i = 0; i < 2; i++)
            {
                // Formatting 12.5 + i with F1 gives the display strings later asserted, for
                // example "13.5" for channel 1.
                f.sps.Add(new SPraData { strShow = (12.5 + i).ToString("F1"), unins = 3, states = 1 + i, sensorType = i });
            }
            T.Call(f, "DataBH4InSQLite", "2026-12-13 10:00:00");
            return f;
        }

        [Fact]
        public void StartBuildsHostTabsFromTheSettingsInTheSavedLanguage()
        {
            // Host2 lists three channels with "-" fields, so chNum comes from the chNum key and
            // not from well-formed channel lines. LANGUAGE=English is expected to select the
            // English labels and check barCheckItem3.
            Form1 f = T.NewForm("[Main]\nhostNum=2\npageMax=8\nshowTime=3\nmaxLine=1000\nSTT=False\nLun=2\nLANGUAGE=English\nCOM=\nPRODUCT=0\n"
                + "[Host1]\nchNum=1\nHostInfo=a,b,c,d\nCh1=CO,ppm,1,p1\n[Host2]\nchNum=3\nHostInfo=a,b,c,d\nCh1=-,-,-,-\nCh2=-,-,-,-\nCh3=-,-,-,-\n");
            var hosts = (System.Windows.Forms.TabControl)T.Get(f, "tabControlHost");
            Assert.Equal(new[] { "Host1", "Host2" }, hosts.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray());
            Assert.Equal(new[] { 1, 3 }, ((List<DataCore>)T.Get(f, "dcs")).Select(d => d.chNum).ToArray());
            Assert.Equal("Device: disconnected", ((Label)T.Get(f, "labelDevSta")).Text);
            Assert.Equal("Start monitor", ((Button)T.Get(f, "buttonStartMonitor")).Text);
            Assert.True(((DevExpress.XtraBars.BarCheckItem)T.Get(f, "barCheckItem3")).Checked);
            TreeList tree = ((FormDeviceConfig)T.Get(f, "formDeviceConfig")).treeListDS;
            // The first channel node under the first host takes the fourth field of Ch1, "p1".
            Assert.Equal("p1", tree.Nodes[0].Nodes[0].Nodes[0]["描述"]);
            f.Dispose();
        }

        [Fact]
        public void RefreshListsThePortsPresent()
        {
            Form1 f = T.NewForm();
            // Adds a device-like entry so that, when the link could be made, the port list has a
            // known name to contain.
            System.Diagnostics.Process.Start("ln", "-sf /dev/null /dev/ttyUSB42").WaitForExit();
            bool made = File.Exists("/dev/ttyUSB42");
            T.Click(f, "buttonAutoConnect_Click");
            ComboBox com = (ComboBox)T.Get(f, "comboSelectCom");
            // The combo must match the port enumeration exactly and in the same order, not just
            // contain the new name.
            Assert.Equal(System.IO.Ports.SerialPort.GetPortNames(), com.Items.Cast<string>().ToArray());
            if (made)
            {
                Assert.Contains("/dev/ttyUSB42", com.Items.Cast<string>());
                File.Delete("/dev/ttyUSB42");
            }
            f.Dispose();
        }

        [Fact]
        public void SwitchingToEnglishRelabelsAndIsRestoredAtNextStart()
        {
            Form1 f = T.NewForm();
            ((DevExpress.XtraBars.BarCheckItem)T.Get(f, "barCheckItem3")).PerformClick();
            DataCore dc = ((List<DataCore>)T.Get(f, "dcs"))[0];
            Assert.Equal("No.", dc.dgvs[0].Columns[0].HeaderText);
            // The tab at index chNum comes after the channel tabs, so here it is the alarm-record
            // tab.
            Assert.Equal("Alarm record", dc.tabControlCh.TabPages[dc.chNum].Text);
            Assert.Equal("Start monitor", ((Button)T.Get(f, "buttonStartMonitor")).Text);
            Assert.Equal("English", ((DevExpress.XtraEditors.DropDownButton)T.Get(f, "dropDownButton_language")).Text);
            f.Dispose();
            // NewForm resets Form1.language to 0 before building, so a 2 after this start can only
            // come from the language the first window saved to config.ini.
            Form1 g = T.NewForm(File.ReadAllText(Form1.pathApp + "config.ini"));
            Assert.Equal(2, Form1.language);
            Assert.Equal("Device: disconnected", ((Label)T.Get(g, "labelDevSta")).Text);
            g.Dispose();
        }

        [Fact]
        public void StoredRowsReadBackSplitPerChannel_AndClearingEmptiesOnlyThatProductType()
        {
            Form1 f = WithRows(T.NewForm());
            // Adds a row for the other product type directly, so the check after clearing can show
            // that only the BH4 data was removed.
            f.sqlHelper.NewTable("INSERT INTO BH50HistoryData VALUES (NULL, 1,'1','ppm','正常','2026-12-13 10:00:00');");
            // The count is 2 for two channel rows, while lstHisDateTime holds the shared timestamp
            // only once.
            Assert.Equal(2, f.sqlHelper.GetBH4HistoryData(Range0, Range1));
            Assert.Equal(new[] { "2026-12-13 10:00:00" }, f.lstHisDateTime);
            // Reading back turns the stored codes into text: unit 3 becomes "ppm", state 2 becomes
            // the asserted label, and sensor type 1 becomes TYPE_SENSOR[1][0].
            Assert.Equal(new[] { "13.5", "ppm", "低报", Form1.TYPE_SENSOR[1][0] }, new[] { f.dLstHisData[1][0].strShow, f.dLstHisData[1][0].unins, f.dLstHisData[1][0].states, f.dLstHisData[1][0].sensorType });
            // The query appends to lstHisDateTime, so it is emptied first; otherwise the emptiness
            // check could not show that a range with no rows adds nothing.
            f.lstHisDateTime.Clear();
            Assert.Equal(0, f.sqlHelper.GetBH4HistoryData("2026-12-14 00:00:00", "2026-12-14 01:00:00"));
            Assert.Empty(f.lstHisDateTime);

            // Each message box the clear handler shows is confirmed, and exactly two are expected.
            var shown = T.Answer(DialogResult.OK, () => T.Click(f, "button_clearData_Click"));
            Assert.Equal(2, shown.Count);
            Assert.Equal(0, f.sqlHelper.GetBH4HistoryData(Range0, Range1));
            Assert.Equal(1, f.sqlHelper.GetBH50HistoryData(Range0, Range1, 1));
            f.Dispose();
        }

        [Fact]
        public void HistoryWindowBuildsATabPerSensor_AndAnEmptyRangeAddsNone()
        {
            Form1 f = WithRows(T.NewForm());
            // The history window is built after WithRows, so its queries see the two stored rows.
            Form1DataShow w = new Form1DataShow();
            ((DateTimePicker)T.Get(w, "dateTimePicker_time")).Value = new DateTime(2026, 12, 13, 9, 59, 30);
            T.Click(w, "button_find_Click");
            TabControl tabs = (TabControl)T.Get(w, "tabRuntimeHistory");
            // One tab per sensor type found in the range, in sensor-type order.
            Assert.Equal(new[] { Form1.TYPE_SENSOR[0][0], Form1.TYPE_SENSOR[1][0] }, tabs.Tabs.Cast<TabItem>().Select(t => t.Text).ToArray());
            DataGridView[] grids = (DataGridView[])T.Get(w, "dgv");
            Assert.Equal("13.5", grids[1].Rows[0].Cells[1].Value);
            var chart = (System.Windows.Forms.DataVisualization.Charting.Chart)T.Get(w, "chart_his");
            // The two rows share one timestamp, so the chart of the selected sensor has a single
            // point.
            Assert.Single(chart.Series[0].Points);
            w.ClientSize = new System.Drawing.Size(900, 600);
            // The layout panel is expected to follow the window's client width.
            Assert.Equal(900, ((Control)T.Get(w, "tableLayoutPanel1")).Width);

            ((DateTimePicker)T.Get(w, "dateTimePicker_time")).Value = new DateTime(2026, 12, 14);
            var shown = T.Answer(DialogResult.OK, () => T.Click(w, "button_find_Click"));
            // An empty range shows one message and leaves the earlier tabs in place instead of
            // adding or removing any.
            Assert.Equal(new[] { "没有数据" }, shown);
            Assert.Equal(2, tabs.Tabs.Count);
            tabs.SelectedTabIndex = 1;
            // Selecting a tab switches the chart's series to that tab's sensor.
            Assert.Equal(Form1.TYPE_SENSOR[1][0], chart.Series[0].Name);
            ((ComboBox)T.Get(w, "comboBox_format")).Text = "1h";
            // A "1h" format with this range is refused with the first sBadSpan message.
            Assert.Equal(new[] { Form1.sBadSpan[0] }, T.Answer(DialogResult.OK, () => T.Click(w, "button_find_Click")));
            w.Dispose();
            f.Dispose();
        }

        [Fact]
        public void FullScreenShowsChannelCells_PausesOnTheClock_AndClosesOnEscape()
        {
            Form1 f = WithRows(T.NewForm());
            // Two channels but a page of four cells: cells past the channel count stay hidden.
            Form1.channelCount = 2;
            ((ComboBox)T.Get(f, "comboBoxPMAX")).SelectedItem = "4";
            // Choosing a page size writes it to the settings file at once, not on close.
            Assert.Equal("4", new IniFiles(f.configFile).IniReadValue("Main", "pageMax"));
            ((ComboBox)T.Get(f, "comboBoxShowTime")).SelectedItem = "1";
            T.Click(f, "buttonScreen_Click");
            DataShowTS s = f.dsts;
            // Gives the full-screen view time to build its cells and show a page at the one-second
            // interval.
            T.Pump(1500);
            DataShowCore[] cells = (DataShowCore[])T.Get(s, "dsc");
            Assert.Equal(4, cells.Length);
            Assert.Equal("13.5", cells[1].labelVal.Text);
            Assert.False(cells[2].labelVal.Visible);
            // Clicking the clock label pauses the paging.
            T.Click(T.Get(s, "dstim"), "labelID_Click");
            Assert.False(s.playing);
            T.Call(s, "DataShowTS_KeyDown", s, new KeyEventArgs(Keys.Escape));
            Assert.Null(f.dsts);
            f.Dispose();
        }

        [Fact]
        public void DeviceConfigAddsAHostThroughTheDialog_SaveRewritesSettingsAndTabs_RestoreReloads()
        {
            Form1 f = T.NewForm();
            FormDeviceConfig cfg = (FormDeviceConfig)T.Get(f, "formDeviceConfig");
            // Timers keep ticking inside the modal option dialog's loop, so this fills in four
            // channels and presses Add while the right-click handler is still blocked.
            Timer answer = new Timer { Interval = 50 };
            answer.Tick += delegate
            {
                foreach (TLOption o in Application.OpenForms.OfType<TLOption>().ToList())
                {
                    ((ComboBox)T.Get(o, "comboBoxChNum")).SelectedItem = "4";
                    ((Button)T.Get(o, "buttonAdd")).PerformClick();
                }
            };
            answer.Start();
            // A right-click on the tree opens the dialog that adds a host.
            T.Call(cfg, "treeListDS_MouseClick", cfg.treeListDS, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
            answer.Stop();
            Assert.Equal(2, cfg.treeListDS.Nodes[0].Nodes.Count);
            Assert.Equal(4, cfg.treeListDS.Nodes[0].Nodes[1].Nodes.Count);

            // The save handler shows a message box that must be answered, or the call would not
            // return.
            T.Answer(DialogResult.OK, () => T.Click(cfg, "buttonSave_Click"));
            IniFiles ini = new IniFiles(f.configFile);
            Assert.Equal("2", ini.IniReadValue("Main", "hostNum"));
            Assert.Equal("4", ini.IniReadValue("Host2", "chNum"));
            Assert.Equal(2, ((System.Windows.Forms.TabControl)T.Get(f, "tabControlHost")).TabPages.Count);

            // RS485 polling takes the new layout with no restart: host 1 (8 channels), then host 2 (4)
            using (PtyPair pty = new PtyPair())
            {
                ((ComboBox)T.Get(f, "comboSelectProduceType")).SelectedIndex = 1;
                ComboBox com = (ComboBox)T.Get(f, "comboSelectCom");
                com.Items.Add(pty.AppEnd);
                com.SelectedItem = pty.AppEnd;
                T.Click(f, "buttonStartMonitor_Click");
                foreach (int n in new[] { 8, 4 })
                {
                    // Each poll is read as an 8-byte request, and its first byte gives the host
                    // address to reply from.
                    byte host = pty.Take(8)[0];
                    // The reply is address, function 3, a byte count of n*10, then n*10 zero
                    // bytes, 10 per channel. For host 1, n = 8 gives a count of 80 and 80 zeros;
                    // for host 2, n = 4 gives 40.
                    pty.Send(SerialTests.Modbus(new byte[] { host, 3, (byte)(n * 10) }.Concat(new byte[n * 10]).ToArray()));
                }
                T.Pump(300);
                T.Call(f, "Form1_FormClosing", f, null);
                // Each of the new host's four channel grids shows the zeroed reading.
                Assert.All(((List<DataCore>)T.Get(f, "dcs"))[1].dgvs.Take(4), g => Assert.Equal("0", g.Rows[0].Cells[2].Value));
            }

            // The deletion is never saved, so returning should reload the two saved hosts.
            cfg.treeListDS.DeleteNode(cfg.treeListDS.Nodes[0].Nodes[1]);
            T.Answer(DialogResult.OK, () => T.Click(cfg, "buttonReturn_Click"));
            Assert.Equal(2, cfg.treeListDS.Nodes[0].Nodes.Count);
            f.Dispose();
        }

        [Fact]
        public void VoiceIconTogglesTheAlarmSound()
        {
            Form1 f = T.NewForm();
            // Starts the alarm so the first click has a playing sound to stop.
            T.Call(f, "playAlarm");
            T.Click(f, "pictureBox_voice_Click");
            Assert.False((bool)T.Get(f, "AlarmOn"));
            Assert.False((bool)T.Get(f, "AlarmPlaying"));
            T.Click(f, "pictureBox_voice_Click");
            Assert.True((bool)T.Get(f, "AlarmOn"));
            f.Dispose();
        }

        [Fact]
        public void NetworkStateShowsNotConnectedWithoutANetwork()
        {
            Form1 f = T.NewForm();
            Label net = (Label)T.Get(f, "labelNetState");
            // Blanking the label lets the wait below notice when the shown handler's check writes
            // its result.
            net.Text = "";
            T.Click(f, "Form1_Shown");
            T.Until(() => net.Text != "", 5000);
            Assert.Equal("网络:未连接", net.Text);
            f.Dispose();
        }

        [Fact]
        public void IniKeepsValuesAndAnswersEmptyForMissingKeys()
        {
            string path = Path.GetTempFileName();
            // Only a free path is kept, so the INI object starts without a file.
            File.Delete(path);
            IniFiles ini = new IniFiles(path);
            Assert.False(ini.ExistINIFile());
            ini.IniWriteValue("Main", "COM", "/dev/ttyUSB0");
            ini.IniWriteValue("Host1", "chNum", "8");
            // Writing the same key twice keeps only the second value, read back by a new instance
            // from disk.
            ini.IniWriteValue("Main", "COM", "/dev/ttyUSB1");
            Assert.Equal("/dev/ttyUSB1", new IniFiles(path).IniReadValue("Main", "COM"));
            Assert.Equal("8", ini.IniReadValue("Host1", "chNum"));
            // Both a missing key and a missing section read back as an empty string.
            Assert.Equal("", ini.IniReadValue("Main", "nothing"));
            Assert.Equal("", ini.IniReadValue("Host9", "chNum"));
            File.Delete(path);
        }

        [Fact]
        public void CrcMatchesModbusAndXmodemVectors()
        {
            // The length argument 6 leaves the trailing 0xFF out of the checksum.
            Assert.Equal(0xC5CD, new CRC().GetCRC(new byte[] { 1, 3, 0, 0, 0, 0x0A, 0xFF }, 6));
            Assert.Equal(0x31C3, new CRC().Cal_CRC16(System.Text.Encoding.ASCII.GetBytes("123456789")));
        }
    }
}
