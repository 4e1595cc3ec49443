/*
 * Plays the controller for host-mode tests. Connect puts the pseudo-terminal's application end
 * into Form1's port list and starts monitoring. Serve then reads the device end, cuts the bytes
 * into request frames, logs each command and channel in Requests, and sends back what Reply
 * builds. Tests shape the replies through Model, Channels, Records, Values and Silent, before or
 * between Serve calls. Dispose runs the form's closing handler, then disposes the form and the
 * pseudo-terminal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace CallaRen.Tests
{
    /// <summary>
    /// The test's side of the serial line in host mode: reads the program's EK2016 requests and
    /// answers each with a reply frame made by the program's own CEK2016.makePacket.
    /// </summary>
    class Device : IDisposable
    {
        public Form1 Form;
        public readonly PtyPair Pty = new PtyPair();
        public string Model = "EK-2016";
        public int Channels = 2;
        /// <summary>
        /// Stored record count per channel; the default {2, 1} leads to three cmd 7 reads, and cmd
        /// 8 zeroes an entry.
        /// </summary>
        public int[] Records = { 2, 1 };
        public float[] Values = { 10, 11 };
        public bool Silent;
        public readonly List<int[]> Requests = new List<int[]>();  // cmd, channel
        /// <summary>
        /// Bytes read but not yet making up a whole frame, kept across Serve calls.
        /// </summary>
        List<byte> pending = new List<byte>();

        public static byte[] Frame(int cmd, params byte[] p)
        {
            return new CEK2016().makePacket(0x0110, cmd, p);
        }

        /// <summary>
        /// A 20-byte parameter block: channel, 1, three 16-bit fields (type, 3, 1) and three
        /// floats, all in the machine's byte order.
        /// </summary>
        public static byte[] Param(int ch, int type, float alarm1, float alarm2, float range)
        {
            return new byte[] { (byte)ch, 1 }.Concat(BitConverter.GetBytes((short)type)).Concat(BitConverter.GetBytes((short)3))
                .Concat(BitConverter.GetBytes((short)1)).Concat(BitConverter.GetBytes(alarm1)).Concat(BitConverter.GetBytes(alarm2))
                .Concat(BitConverter.GetBytes(range)).ToArray();
        }

        /// <summary>
        /// A 20-byte live reading: channel, 1, 7, the float value, 16-bit 1, state, type and 3, a
        /// float 100 and a final 1.
        /// </summary>
        public static byte[] Live(int ch, float value, int state, int type)
        {
            return new byte[] { (byte)ch, 1, 7 }.Concat(BitConverter.GetBytes(value)).Concat(BitConverter.GetBytes((short)1))
                .Concat(BitConverter.GetBytes((short)state)).Concat(BitConverter.GetBytes((short)type)).Concat(BitConverter.GetBytes((short)3))
                .Concat(BitConverter.GetBytes(100f)).Concat(new byte[] { 1 }).ToArray();
        }

        public byte[] Record(int ch, int index)
        {
            // The last time byte is 30 + index, so index 1 reads back as 2026/12/13 10:20:31.
            byte[] time = { 26, 12, 13, 10, 20, (byte)(30 + index) };
            // BH-4C gets a 19-byte record with a float value. Other models get 14 bytes, with the
            // value as the unsigned 16-bit 555. The tests expect 55.5 from both layouts.
            if (Model == "BH-4C")
            {
                return new byte[] { (byte)ch }.Concat(BitConverter.GetBytes(index)).Concat(BitConverter.GetBytes((short)ch))
                    .Concat(BitConverter.GetBytes(55.5f)).Concat(new byte[] { 3, 3 }).Concat(time).ToArray();
            }
            return new byte[] { (byte)ch }.Concat(BitConverter.GetBytes(index)).Concat(BitConverter.GetBytes((ushort)555))
                .Concat(new byte[] { 3 }).Concat(time).ToArray();
        }

        /// <summary>The reply a controller gives to one request, or null for none.</summary>
        public virtual byte[] Reply(int cmd, byte[] p)
        {
            int ch = p[0];
            switch (cmd)
            {
                case 0: case 1: case 9: return Frame(cmd, 1);
                case 2: return Frame(2, new byte[] { 3, (byte)Channels }.Concat(Encoding.ASCII.GetBytes(Model.PadRight(10, '\0'))).ToArray());
                case 3: return Frame(3, Param(ch, ch, 25, 50, 100));
                // The states follow Param's levels 25, 50 and 100: 60 gives 3, 5 gives 1 and 160
                // gives 4. Silent suppresses only this reply.
                case 5: return Silent ? null : Frame(5, Live(ch, Values[ch], Values[ch] > 100 ? 4 : Values[ch] >= 50 ? 3 : Values[ch] >= 25 ? 2 : 1, ch));
                case 6: return Frame(6, BitConverter.GetBytes(ch < Records.Length ? Records[ch] : 0));
                case 7: return Frame(7, Record(ch, BitConverter.ToInt32(p, 1)));
                case 8: Records[ch] = 0; return Frame(8, (byte)ch);
                case 10:
                    // cmd 10 sends its own header and packets and returns null, so Serve adds
                    // nothing. The header's 40 matches the 32 + 8 points in the two packets.
                    Pty.Send(Frame(10, new byte[] { (byte)ch, 0, 0, 0, 0, 40, 0, 0, 0, 26, 12, 13, 10, 0, 0, 2 }));
                    for (int k = 0; k < 2; k++)
                    {
                        T.Pump(150);
                        int n = k == 0 ? 32 : 8;
                        byte[] pk = new byte[138];
                        // 138-byte packet: 0xAA, the big-endian length 134 with its XOR check,
                        // channel, packet index, 0xFF on the last packet only, and the point
                        // count.
                        pk[0] = 0xAA; pk[2] = 134; pk[3] = (byte)(0xAA ^ 134); pk[4] = (byte)ch; pk[5] = (byte)k;
                        pk[6] = (byte)(k == 1 ? 0xFF : 0); pk[7] = (byte)n;
                        for (int j = 0; j < n; j++)
                        {
                            // Values run from 0.5 to 39.5; for example, k = 1 and j = 7 give 39.5.
                            BitConverter.GetBytes(k * 32 + j + 0.5f).CopyTo(pk, 8 + j * 4);
                        }
                        for (int j = 0; j < 136; j++)
                        {
                            pk[136] ^= pk[j];
                        }
                        pk[137] = 0x55;
                        Pty.Send(pk);
                    }
                    return null;
            }
            return null;
        }

        /// <summary>Answers requests until done() or no request comes for ms.</summary>
        public void Serve(Func<bool> done, int ms = 1500)
        {
            while (!done())
            {
                // An empty read ends serving, so a done condition that never turns true still
                // returns once the line is quiet for ms.
                byte[] got = Pty.Take(1, ms);
                if (got.Length == 0)
                {
                    return;
                }
                pending.AddRange(got);
                CEK2016 c = new CEK2016();
                // A frame needs 10 bytes, a leading 0xAA, and the big-endian length in bytes 1 and
                // 2 plus 4 available. The loop drains every complete frame.
                while (pending.Count >= 10 && pending[0] == 0xAA && pending.Count >= pending[2] + pending[1] * 256 + 4)
                {
                    int len = pending[2] + pending[1] * 256 + 4;
                    // Any request that fails to parse, or that has a type other than 0x1110, fails
                    // the test.
                    Assert(c.bProcessPacket(pending.Take(len).ToArray()) && c.typeId == 0x1110);
                    pending.RemoveRange(0, len);
                    Requests.Add(new[] { c.cmdId, c.param[0] });
                    byte[] r = Reply(c.cmdId, c.param);
                    if (r != null)
                    {
                        Pty.Send(r);
                    }
                }
            }
        }

        public void Dispose()
        {
            if (Form != null)
            {
                T.Call(Form, "Form1_FormClosing", Form, null);
                Form.Dispose();
            }
            Pty.Dispose();
        }

        static void Assert(bool b)
        {
            if (!b) throw new Exception("bad request frame");
        }

        /// <summary>Starts monitoring in host mode and serves the whole read sequence.</summary>
        public Form1 Connect(Form1 f)
        {
            Form = f;
            ComboBox com = (ComboBox)T.Get(f, "comboSelectCom");
            com.Items.Add(Pty.AppEnd);
            com.SelectedItem = Pty.AppEnd;
            T.Click(f, "buttonStartMonitor_Click");
            // Connect sends 0, 2, 3 and 6 per channel, 7 per record, and then 1, so cmd 1 ends
            // serving.
            Serve(() => Requests.Any(r => r[0] == 1));
            T.Pump(200);
            return f;
        }
    }
}
