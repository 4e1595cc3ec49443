/*
 * Covers the serial paths outside host mode: RS485 polling of Modbus hosts, a poll tick facing
 * unread bytes, and a firmware upgrade sent in checked blocks. Each test opens a PtyPair and
 * builds a Form1. It plays the far end by taking the program's bytes and sending replies, then
 * closes the form through its closing handler in finally. Modbus builds the checksummed frames
 * used for both the expected requests and the replies.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace CallaRen.Tests
{
    public class SerialTests
    {
        internal static byte[] Modbus(byte[] frame)
        {
            // Appends GetCRC's 16-bit result high byte first, the order the program's requests are
            // compared in.
            ushort crc = new CRC().GetCRC(frame, frame.Length);
            return frame.Concat(new[] { (byte)(crc >> 8), (byte)crc }).ToArray();
        }

        [Fact]
        public void Rs485PollsEachHostAndShowsAndStoresItsChannels()
        {
            // Two hosts: host 1 with 2 channels and host 2 with 27, which needs a second page. All
            // info fields are ----.
            string ini = "[Main]\nhostNum=2\npageMax=8\nshowTime=3\nmaxLine=1000\nSTT=False\nLun=0\nLANGUAGE=ChineseSimplified\nCOM=\nPRODUCT=1\n"
                + "[Host1]\nchNum=2\nHostInfo=----,----,----,----\nCh1=----,----,----,----\nCh2=----,----,----,----\n"
                + "[Host2]\nchNum=27\nHostInfo=----,----,----,----\n" + string.Concat(Enumerable.Range(1, 27).Select(i => "Ch" + i + "=----,----,----,----\n"));
            using (PtyPair pty = new PtyPair())
            {
                Form1 f = T.NewForm(ini);
                try
                {
                    f.sqlHelper.ClearHistoryData(2);
                    f.sps.Add(new SPraData { strShow = "9.9" });  // a host-mode device's one channel
                    T.Click(f, "buttonScreen_Click");
                    ComboBox com = (ComboBox)T.Get(f, "comboSelectCom");
                    com.Items.Add(pty.AppEnd);
                    com.SelectedItem = pty.AppEnd;
                    T.Click(f, "buttonStartMonitor_Click");
                    // host 1 (2 channels), then host 2 in pages of 25 and 2 channels
                    foreach (int[] page in new[] { new[] { 1, 0, 2 }, new[] { 2, 0, 25 }, new[] { 2, 25, 2 } })
                    {
                        // Each request is 8 bytes: host, function 3, a 16-bit start register and
                        // count, then the checksum.
                        byte[] req = pty.Take(8);
                        int host = page[0], n = page[2];
                        // Each channel takes five registers, so the page that starts at channel 25
                        // begins at register 125 and asks for 10.
                        Assert.Equal(Modbus(new byte[] { (byte)host, 3, 0, (byte)(page[1] * 5), 0, (byte)(n * 5) }), req);
                        // The byte count is 10 per channel; 25 channels give 250, which still fits
                        // in one byte.
                        byte[] reply = { (byte)host, 3, (byte)(n * 10) };
                        for (int c = 0; c < n; c++)
                        {
                            // value 123 with one decimal (host 1's first channel over range), unit ppm, live, state alarm 2 on the page's first channel
                            byte[] val = host == 1 && c == 0 ? new byte[] { 0x27, 0x10 } : new byte[] { 0, 123 };
                            reply = reply.Concat(val).Concat(new byte[] { 0, 2, 0, 2, 0, 0, 0, (byte)(c == 0 ? 3 : 1) }).ToArray();
                        }
                        pty.Send(Modbus(reply));
                    }
                    T.Pump(300);
                    var dcs = (System.Collections.Generic.List<DataCore>)T.Get(f, "dcs");
                    // All 27 of host 2's channels, across both pages, show 123 with one decimal.
                    Assert.All(dcs[1].dgvs.Take(27), g => Assert.Equal("12.3", g.Rows[0].Cells[2].Value));
                    // Channel 27 comes second on its page, so it carries state 1.
                    Assert.Equal(new object[] { "ppm", "正常" }, new[] { dcs[1].dgvs[26].Rows[0].Cells[3].Value, dcs[1].dgvs[26].Rows[0].Cells[4].Value });
                    // Two rows, one for each channel sent with state 3: channel 1 and channel 26,
                    // each first on its page.
                    Assert.Equal(new[] { "高报", "高报" }, dcs[1].dgvs[27].Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells[4].Value).ToArray());
                    Assert.Single(dcs[1].dgvs[25].Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow));
                    var queues = (System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<System.Collections.Generic.Queue<double>>>)T.Get(f, "dGdHost");
                    // One value is queued for channel 27 after a single poll.
                    Assert.Single(queues[2][26]);
                    string from = DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss"), to = DateTime.Now.AddMinutes(1).ToString("yyyy-MM-dd HH:mm:ss");
                    Assert.Equal(25, f.sqlHelper.GetBH50HistoryData(from, to, 2));
                    Assert.Equal(12.3f, float.Parse(f.dLstHisData[2][0].strShow));
                    // Host 1's first channel, sent as 0x2710 (10000), shows E-01; its second
                    // channel shows 12.3.
                    Assert.Equal(new object[] { "E-01", "12.3" }, dcs[0].dgvs.Take(2).Select(g => g.Rows[0].Cells[2].Value).ToArray());

                    // the full-screen display shows host 2 with host 2's own channels
                    T.Set(f.dsts, "cntHost", 1);
                    T.Set(f.dsts, "cntPage", 3);
                    T.Click(f.dsts, "timerUpdateShow_Tick");
                    Assert.Equal(new[] { "12.3", "12.3", "12.3" }, ((DataShowCore[])T.Get(f.dsts, "dsc")).Take(3).Select(c => c.labelVal.Text).ToArray());
                }
                finally
                {
                    // The full-screen display is hidden first, when it exists.
                    if (f.dsts != null)
                        T.Click(f.dsts, "buttonHide_Click");
                    T.Call(f, "Form1_FormClosing", f, null);
                    f.Dispose();
                }
            }
        }

        [Fact]
        public void PollTickReturnsWhenWaitingBytesAreLeftUnread()
        {
            using (PtyPair pty = new PtyPair())
            {
                Form1 f = T.NewForm();
                try
                {
                    // a late RTU reply waits in the port; nothing collects or upgrades
                    pty.Send(new byte[] { 1, 3, 10 });
                    // The sleep lets the bytes arrive before the port opens, so they are already
                    // waiting.
                    Thread.Sleep(300);
                    pty.Open(f);
                    Assert.True(f.serialPort.BytesToRead > 0);
                    // The tick runs off the test thread with a 3-second limit, so a tick that
                    // waits for the rest of the reply fails the test instead of hanging it.
                    Assert.True(Task.Run(() => T.Click(f, "timerPoll_Tick")).Wait(3000));
                }
                finally
                {
                    T.Call(f, "Form1_FormClosing", f, null);
                    f.Dispose();
                }
            }
        }

        [Fact]
        public void FirmwareUpgradeSendsCheckedBlocksAndSavesTheNewVersion()
        {
            using (PtyPair pty = new PtyPair())
            {
                Form1 f = T.NewForm();
                FormUpgrade up = new FormUpgrade();
                // Reading Handle creates the upgrade form's window handle without showing the
                // form.
                IntPtr h = up.Handle;
                try
                {
                    T.Set(f, "formUpgrade", up);
                    ComboBox com = (ComboBox)T.Get(f, "comboSelectCom");
                    com.Items.Add(pty.AppEnd);
                    com.SelectedItem = pty.AppEnd;
                    // Opens the port from the upgrade form; any message it shows is dismissed.
                    T.Answer(DialogResult.OK, () => T.Click(up, "button_com_Click"));
                    Assert.True(f.serialPort.IsOpen);
                    // 1500 bytes span two 1024-byte blocks, the second only partly filled.
                    byte[] image = Enumerable.Range(0, 1500).Select(i => (byte)i).ToArray();
                    T.Set(up, "allByteFile", image);
                    up.fileName = "fw.bin";
                    up.version = "V2.1";
                    ((TextBox)T.Get(up, "textBox_newv")).Text = "V2.1";
                    T.Click(up, "button_start_Click");

                    // The opening frame has 5 leading bytes, 128 data bytes, then a checksum high
                    // byte first; 192 bytes are read in all.
                    byte[] header = pty.Take(192);
                    Assert.Equal(new byte[] { 1, 0, 0, 0xFF, 0xFF }, header.Take(5).ToArray());
                    ushort crc = new CRC().Cal_CRC16(header.Skip(5).Take(128).ToArray());
                    Assert.Equal(new[] { (byte)(crc >> 8), (byte)crc }, header.Skip(133).Take(2).ToArray());
                    // ASCII ACK, then 'C', answer the opening frame.
                    pty.Send(new byte[] { 0x06, 0x43 });
                    // block 1, block 2 refused once (the program steps back a block), then accepted
                    int[] expect = { 1, 2, 1, 2 };
                    // Each answer pairs with the block at the same position in expect: the NAK
                    // (0x15) after block 2 is why block 1 comes again.
                    byte[] answer = { 0x06, 0x15, 0x06, 0x06 };
                    for (int k = 0; k < expect.Length; k++)
                    {
                        // Each block is 1088 bytes, with a 1024-byte payload after 5 leading bytes
                        // and its checksum at 1029.
                        byte[] block = pty.Take(1088, 5000);
                        Assert.Equal(new byte[] { 2, 0, (byte)expect[k] }, block.Take(3).ToArray());
                        crc = new CRC().Cal_CRC16(block.Skip(5).Take(1024).ToArray());
                        Assert.Equal(new[] { (byte)(crc >> 8), (byte)crc }, block.Skip(1029).Take(2).ToArray());
                        pty.Send(new[] { answer[k] });
                    }
                    // The closing frame has the opening frame's shape, but all 128 of its data
                    // bytes are zero.
                    byte[] end = pty.Take(192, 5000);
                    Assert.Equal(1, end[0]);
                    Assert.All(end.Skip(5).Take(128), b => Assert.Equal(0, b));
                    var shown = T.Answer(DialogResult.OK, () =>
                    {
                        // The final ACK ends the transfer; the wait on P_version covers the
                        // program saving the new version.
                        pty.Send(new byte[] { 0x06 });
                        T.Until(() => Form1.P_version == "V2.1", 5000);
                        T.Pump(300);
                    });
                    Assert.Contains("更新完成", shown);
                    // The new version is also written to the config file's Main section.
                    Assert.Equal("V2.1", new IniFiles(f.configFile).IniReadValue("Main", "VERSION"));
                }
                finally
                {
                    // The upgrade form's timer is stopped before it and Form1 are disposed.
                    up.StopTimer();
                    up.Dispose();
                    T.Call(f, "Form1_FormClosing", f, null);
                    f.Dispose();
                }
            }
        }
    }
}
