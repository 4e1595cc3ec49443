/*
 * Drives Form1 in host mode against a Device and checks the grids, labels, alarms, chart and
 * stored history that result. Each test opens a Device in a using block and lets Connect run the
 * start-up read. It then clicks form handlers and calls Serve until the requests the next check
 * needs have arrived. The expected figures come from Device's defaults: two channels, records {2,
 * 1}, values {10, 11} and levels 25, 50 and 100.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using TabControl = DevComponents.DotNetBar.TabControl;
using Xunit;

namespace CallaRen.Tests
{
    public class HostModeTests
    {
        [Fact]
        public void ConnectReadsDeviceInfoParamsAndStoredRecords()
        {
            using (Device d = new Device())
            {
            Form1 f = d.Connect(T.NewForm());
            // The order is 0 and 2, then 3 and 6 once per channel, 7 once per stored record (2 +
            // 1), and 1 last.
            Assert.Equal(new[] { 0, 2, 3, 3, 6, 6, 7, 7, 7, 1 }, d.Requests.Select(r => r[0]).ToArray());
            Assert.Equal(new[] { 0, 1 }, d.Requests.Where(r => r[0] == 3).Select(r => r[1]).ToArray());
            // Device pads the model to 10 bytes with NULs, so trailing NULs are trimmed before
            // comparing.
            Assert.Equal("EK-2016", ((Label)T.Get(f, "labelProduce")).Text.TrimEnd('\0'));
            TabControl rt = (TabControl)T.Get(f, "tabRuntimeHistory");
            Assert.Equal(new[] { "一氧化碳", "硫化氢" }, rt.Tabs.Cast<TabItem>().Select(t => t.Text).ToArray());
            DataGridView his = (DataGridView)T.Get(f, "dgvSingle");
            // One row per record; the short layout sends 555 and the grid shows 55.5.
            Assert.Equal(new[] { "55.5", "55.5", "55.5" }, his.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells[1].Value).ToArray());
            // Row 1 holds the record with index 1, whose last time byte is 30 + 1 = 31.
            Assert.Equal("2026/12/13 10:20:31", his.Rows[1].Cells[5].Value);
            Assert.True(((Button)T.Get(f, "buttonStartCollect")).Enabled);
            }
            // a model with no sheet in config.xls: reported, and the read goes on with the names it had
            using (Device d = new Device { Model = "XYZ-1" })
            {
                var shown = T.Answer(DialogResult.OK, () => d.Connect(T.NewForm()));
                Assert.Contains(shown, m => m.Contains("[XYZ-1]"));
                Assert.Contains(d.Requests, r => r[0] == 1);
            }
        }

        [Fact]
        public void OtherModelRecordsUseTheLongLayout()
        {
            // One record per channel gives two rows, so row 1 is channel 1's record.
            using (Device d = new Device { Model = "BH-4C", Records = new[] { 1, 1 } })
            {
            Form1 f = d.Connect(T.NewForm());
            DataGridView his = (DataGridView)T.Get(f, "dgvSingle");
            Assert.Equal("55.5", his.Rows[0].Cells[1].Value);
            Assert.Equal("硫化氢", his.Rows[1].Cells[4].Value);
            Assert.Equal("高报", his.Rows[1].Cells[3].Value);
            }
        }
    

        [Fact]
        public void CollectionShowsReadingsAlarmsChartAndStoresRows_AndStopsWhenTheDeviceIsLost()
        {
            // Channel 0 at 60 reports state 3, and channel 1 at 5 reports state 1.
            using (Device d = new Device { Values = new float[] { 60, 5 } })
            {
                Form1 f = d.Connect(T.NewForm());
                // The count of 2 below relies on this call before collecting.
                f.sqlHelper.ClearHistoryData(1);
                T.Click(f, "buttonStartCollect_Click");
                d.Serve(() => d.Requests.Count(r => r[0] == 5) >= 6);
                T.Click(f, "timerX_Tick");
                DataGridView[] rt = (DataGridView[])T.Get(f, "dgvRtH");
                Assert.Equal("60.0 ppm", rt[0].Rows[0].Cells[1].Value);
                Assert.Equal("高报", rt[0].Rows[0].Cells[2].Value);
                Assert.Equal("正常", rt[1].Rows[0].Cells[2].Value);
                DataGridView alarms = (DataGridView)T.Get(f, "dgvRtASingle");
                Assert.Equal("一氧化碳", alarms.Rows[0].Cells[4].Value);
                // Every alarm row shows channel 0's 60.0, since channel 1's 5 stays under 25.
                Assert.All(alarms.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow), r => Assert.Equal("60.0", r.Cells[1].Value));
                Assert.True((bool)T.Get(f, "AlarmPlaying"));
                Assert.NotEmpty(((System.Windows.Forms.DataVisualization.Charting.Chart)T.Get(f, "chart1")).Series[0].Points);
                // Rows are counted within a minute either side of now, so exact write times don't
                // matter.
                Assert.Equal(2, f.sqlHelper.GetBH4HistoryData(DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.AddMinutes(1).ToString("yyyy-MM-dd HH:mm:ss")));
                Assert.Equal("60.0", f.dLstHisData[0].Last().strShow);

                d.Values[0] = 160;  // over range: shown as HHHH, still stored
                // Six more live reads bring the 160 reading, state 4, to the form.
                d.Serve(() => d.Requests.Count(r => r[0] == 5) >= 12);
                T.Click(f, "timerX_Tick");
                // The result goes unchecked; the query runs before dLstHisData is read, in the
                // same order as the first check.
                f.sqlHelper.GetBH4HistoryData(DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now.AddMinutes(1).ToString("yyyy-MM-dd HH:mm:ss"));
                Assert.Equal("HHHH", f.dLstHisData[0].Last().strShow);
                d.Pty.Send(new byte[] { 0 });  // line noise before the next reply
                d.Serve(() => d.Requests.Count(r => r[0] == 5) >= 16);
                T.Pump(200);
                // The stray byte must not stay in the form's receive buffer once the later replies
                // are handled.
                Assert.Empty((System.Collections.Generic.List<byte>)T.Get(f, "buffer"));

                d.Silent = true;
                // With live replies withheld, this returns only after the program goes 300 ms
                // without sending a request.
                d.Serve(() => false, 300);
                // The port must close within 8 seconds, and the lost-connection message must be
                // among those dismissed.
                var shown = T.Answer(DialogResult.OK, () => T.Until(() => !f.serialPort.IsOpen, 8000));
                Assert.Contains("设备连接已断开", shown);
                Assert.False((bool)T.Get(f, "isRunTime"));
                Assert.True(((Button)T.Get(f, "buttonStartMonitor")).Enabled);
            }
        }

        [Fact]
        public void StopMonitorClosesThePortAndResetsTheButtons()
        {
            using (Device d = new Device())
            {
                Form1 f = d.Connect(T.NewForm());
                T.Click(f, "buttonStopMonitor_Click");
                Assert.False(f.serialPort.IsOpen);
                Assert.True(((Button)T.Get(f, "buttonStartMonitor")).Enabled);
                Assert.False(((Button)T.Get(f, "buttonStopMonitor")).Enabled);
                Assert.Equal("设备:未连接", ((Label)T.Get(f, "labelDevSta")).Text);
            }
        }

        [Fact]
        public void UpdateRereadsTheDeviceHistory_AndClearWalksEveryChannel()
        {
            using (Device d = new Device())
            {
                Form1 f = d.Connect(T.NewForm());
                // Channel 0 now has no records and channel 1 has one, so the re-read must leave
                // one row.
                d.Records = new[] { 0, 1 };
                T.Click(f, "button_update_Click");
                // The first cmd 1 came from Connect; the second ends the re-read.
                d.Serve(() => d.Requests.Count(r => r[0] == 1) >= 2);
                T.Pump(200);
                DataGridView his = (DataGridView)T.Get(f, "dgvSingle");
                Assert.Equal(1, his.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));

                var shown = T.Answer(DialogResult.OK, () =>
                {
                    T.Click(f, "btnClear_Click");
                    d.Serve(() => d.Requests.Count(r => r[0] == 8) >= 2);
                    T.Pump(300);
                });
                // Clearing visits channel 0 and then channel 1, and each reply zeroes Device's
                // count.
                Assert.Equal(new[] { 0, 1 }, d.Requests.Where(r => r[0] == 8).Select(r => r[1]).ToArray());
                Assert.Equal(new[] { 0, 0 }, d.Records);
                Assert.Contains("数据清空成功", shown);
            }
        }

        [Fact]
        public void DataLogFillsAGridPerChannel_AndExportWritesAFilePerChannel()
        {
            using (Device d = new Device())
            {
                Form1 f = d.Connect(T.NewForm());
                T.Click(f, "buttonDevRecord_Click");
                // Reply sends the header and both packets for cmd 10 itself, so serving can stop
                // at the first such request.
                d.Serve(() => d.Requests.Any(r => r[0] == 10));
                T.Pump(600);
                DataGridView[] grids = (DataGridView[])T.Get(f, "dgvEx");
                Assert.Equal(2, grids.Length);
                // 40 rows per channel: 32 points from the first packet and 8 from the last.
                Assert.All(grids, g => Assert.Equal(40, g.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow)));
                // 32 + 7 + 0.5.
                Assert.Equal("39.5 ppm", grids[1].Rows[39].Cells[1].Value);
                // Row 30 holds 30.5, which lies between the 25 and 50 levels in Device's
                // parameters.
                Assert.Equal("低报", grids[0].Rows[30].Cells[2].Value);
                // Files already present are excluded, so only the export's new files, one per
                // channel grid, are counted.
                string[] before = System.IO.Directory.GetFiles(Form1.pathApp, "*DevRecord*");
                T.Click(f, "buttonDevRecordExport_Click");
                Assert.Equal(2, System.IO.Directory.GetFiles(Form1.pathApp, "*DevRecord*").Except(before).Count());
            }
        }
    }
}
