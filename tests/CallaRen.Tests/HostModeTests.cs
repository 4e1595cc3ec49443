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
            Assert.Equal(new[] { 0, 2, 3, 3, 6, 6, 7, 7, 7, 1 }, d.Requests.Select(r => r[0]).ToArray());
            Assert.Equal(new[] { 0, 1 }, d.Requests.Where(r => r[0] == 3).Select(r => r[1]).ToArray());
            Assert.Equal("EK-2016", ((Label)T.Get(f, "labelProduce")).Text.TrimEnd('\0'));
            TabControl rt = (TabControl)T.Get(f, "tabRuntimeHistory");
            Assert.Equal(new[] { "一氧化碳", "硫化氢" }, rt.Tabs.Cast<TabItem>().Select(t => t.Text).ToArray());
            DataGridView his = (DataGridView)T.Get(f, "dgvSingle");
            Assert.Equal(new[] { "55.5", "55.5", "55.5" }, his.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells[1].Value).ToArray());
            Assert.Equal("2026/12/13 10:20:31", his.Rows[1].Cells[5].Value);
            Assert.True(((Button)T.Get(f, "buttonStartCollect")).Enabled);
            }
        }

        [Fact]
        public void OtherModelRecordsUseTheLongLayout()
        {
            using (Device d = new Device { Model = "BH-4C", Records = new[] { 1, 1 } })
            {
            Form1 f = d.Connect(T.NewForm());
            DataGridView his = (DataGridView)T.Get(f, "dgvSingle");
            Assert.Equal("55.5", his.Rows[0].Cells[1].Value);
            Assert.Equal("硫化氢", his.Rows[1].Cells[4].Value);
            Assert.Equal("高报", his.Rows[1].Cells[3].Value);
            }
        }
    }
}
