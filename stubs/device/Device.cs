// Stand-in for the gas-detector controller (not the real device): plays it on one end of a pty pair, every reply computed from its own state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace CallaRenDevice
{
    class Rec
    {
        public float Value;
        public DateTime Time;
    }

    static class Device
    {
        // Sensor type n (channel n % 17) has range Ranges[n]; every channel alarms at 1/4 and 1/2 of its range.
        static readonly float[] Ranges = { 1000, 100, 100, 30, 20, 100, 250, 20, 10, 100, 1000, 30, 10, 5, 1, 1, 10 };
        static readonly double[] Peaks = { 0.4, 0.75, 1.1 };
        static readonly string[] OtherState = { "BH-4C", "K-600M", "BH-4M", "S-40", "K10", "K40", "BT-S100" };
        static readonly string[] OtherRecord = { "K-600M_VOC", "K-600M_MOD", "BH-4C", "S-40", "K40", "K10", "BT-S100" };

        static FileStream port;
        static StreamWriter logFile;
        static string model = "EK-2016";
        static bool otherState, otherRecord;
        static int channels = 4, records = 3, logItems = 90;
        static int[] hosts = { 8, 30 };
        static byte beep = 1, version = 2;
        static DateTime t0 = DateTime.Now, lastRead, lastWrite;
        static List<Rec>[] recs;
        static byte[] updates;
        static readonly List<byte> buf = new List<byte>();
        static string fwName, fwVersion;
        static long fwSize;
        static readonly Dictionary<int, byte[]> fwBlocks = new Dictionary<int, byte[]>();

        static int Main(string[] args)
        {
            string path = "/tmp/callaren-dev";
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            foreach (string a in args)
            {
                string[] kv = a.Split(new[] { '=' }, 2);
                string v = kv.Length > 1 ? kv[1] : "";
                switch (kv[0])
                {
                    case "port": path = v; break;
                    case "model": model = v; break;
                    case "channels": channels = Math.Max(1, Math.Min(255, int.Parse(v))); break;
                    case "hosts": hosts = Array.ConvertAll(v.Split(','), int.Parse); break;
                    case "records": records = int.Parse(v); break;
                    case "logitems": logItems = Math.Max(1, Math.Min(8160, int.Parse(v))); break;
                    case "log": logFile = new StreamWriter(v, true) { AutoFlush = true }; break;
                    default:
                        Console.Error.WriteLine("options: port= model= channels= hosts=N,N.. records= logitems= log=");
                        return 2;
                }
            }
            otherState = OtherState.Any(model.Contains);
            otherRecord = OtherRecord.Any(model.Contains);
            var rnd = new Random(2016);
            recs = new List<Rec>[channels];
            updates = new byte[channels];
            for (int ch = 0; ch < channels; ch++)
            {
                recs[ch] = new List<Rec>();
                int n = records > 0 ? records + ch % 3 : 0;
                for (int k = 0; k < n; k++)
                {
                    float v = Round(ch, Alarm1(ch) + rnd.NextDouble() * (Range(ch) * 1.05 - Alarm1(ch)));
                    recs[ch].Add(new Rec { Value = v, Time = t0.AddMinutes(-(n - k) * (45 + 7 * ch)).AddSeconds(-rnd.Next(1800)) });
                }
            }
            port = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            Log("device {0} v{1}, {2} channels, {3} records, {4} log items; RS485 hosts {5}; on {6}",
                model, version, channels, recs.Sum(r => r.Count), logItems, string.Join(",", hosts), path);
            byte[] rb = new byte[4096];
            try
            {
                while (true)
                {
                    int n = port.Read(rb, 0, rb.Length);
                    if (n <= 0)
                    {
                        Thread.Sleep(50);
                        continue;
                    }
                    if (buf.Count > 0 && (DateTime.Now - lastRead).TotalMilliseconds > 1500)
                    {
                        Log("dropped {0} stale bytes", buf.Count);
                        buf.Clear();
                    }
                    lastRead = DateTime.Now;
                    buf.AddRange(rb.Take(n));
                    try
                    {
                        while (Step())
                        {
                        }
                    }
                    catch (Exception e) when (!(e is IOException))
                    {
                        Log("error, input dropped: {0}", e);
                        buf.Clear();
                    }
                }
            }
            catch (IOException e)
            {
                Log("port closed: {0}", e.Message);
                return 1;
            }
        }

        // Takes one request off the front of buf; false when more bytes are needed.
        static bool Step()
        {
            if (buf.Count == 0)
            {
                return false;
            }
            byte b = buf[0];
            if (b == 0xAA)
            {
                if (buf.Count < 3)
                {
                    return false;
                }
                int total = (buf[1] << 8 | buf[2]) + 4;
                if (total < 10 || total > 1100)
                {
                    return Drop("bad EK2016 length");
                }
                if (buf.Count >= total && (buf[total - 1] != 0x55 || Xor(buf, total - 2) != buf[total - 2]))
                {
                    return Drop("bad EK2016 frame");
                }
                return Block(total, OnEk);
            }
            if (b == 0)
            {
                buf.RemoveAt(0); // zero fill of the 64-byte firmware pieces
                return true;
            }
            if (buf.Count < 5)
            {
                return false;
            }
            if (b == 1 && buf[1] == 0 && buf[2] == 0 && buf[3] == 0xFF && buf[4] == 0xFF)
            {
                return Block(135, OnFirmware);
            }
            if (b == 2 && buf[3] == (byte)~buf[1] && buf[4] == (byte)~buf[2])
            {
                return Block(1031, OnFirmware);
            }
            if (buf.Count < 8)
            {
                return false;
            }
            if (buf[1] == 3 && Crc16(buf, 6) == (buf[6] | buf[7] << 8))
            {
                return Block(8, OnModbus);
            }
            return Drop("unknown byte");
        }

        static bool Drop(string why)
        {
            Log("{0}: dropped {1:X2}", why, buf[0]);
            buf.RemoveAt(0);
            return true;
        }

        static bool Block(int len, Action<byte[]> on)
        {
            if (buf.Count < len)
            {
                return false;
            }
            byte[] f = buf.GetRange(0, len).ToArray();
            buf.RemoveRange(0, len);
            on(f);
            return true;
        }

        // ---- channel model (host mode) ----
        static float Range(int ch) { return Ranges[ch % 17]; }
        static int Unit(int ch) { int t = ch % 17; return t == 2 ? 2 : t == 3 ? 1 : 3; } // %LEL, %VOL, ppm
        static int Dots(int ch) { float r = Range(ch); return r >= 100 ? 0 : r >= 10 ? 1 : 2; }
        static float Alarm1(int ch) { return Range(ch) / 4; }
        static float Alarm2(int ch) { return Range(ch) / 2; }
        static float Round(int ch, double v) { return (float)Math.Round(v, Dots(ch)); }

        static byte State(int ch, float v)
        {
            return (byte)(v > Range(ch) ? (otherState ? 6 : 4) : v >= Alarm2(ch) ? 3 : v >= Alarm1(ch) ? 2 : 1);
        }

        // Triangle between 5 % and peak (fractions of the range), period 61..112 s, phase k / n.
        static double Wave(double t, int k, int n, double peak)
        {
            double x = t / (61 + 17 * (k % 4)) + k / (double)n;
            return 0.05 + (peak - 0.05) * (1 - Math.Abs(2 * (x - Math.Floor(x)) - 1));
        }

        static float Value(int ch, DateTime at)
        {
            return Round(ch, Range(ch) * Wave((at - t0).TotalSeconds, ch, channels, Peaks[ch % 3]));
        }

        // ---- EK2016 (host mode) ----
        static void OnEk(byte[] f)
        {
            int type = f[4] << 8 | f[5], cmd = f[6];
            byte[] p = new byte[f.Length - 10];
            Array.Copy(f, 8, p, 0, p.Length);
            if (type != 0x1110)
            {
                Log("EK2016 typeId {0:X4} cmd {1}: not a PC request, ignored", type, cmd);
                return;
            }
            int ch = p.Length > 0 ? p[0] : 0;
            int idx = p.Length >= 5 ? BitConverter.ToInt32(p, 1) : 0;
            if (ch >= channels && cmd >= 3 && cmd <= 10 && cmd != 4 && cmd != 9)
            {
                Reply(cmd, new[] { (byte)ch }, "ch {0}: no such channel", ch);
                return;
            }
            List<Rec> rs = ch < channels ? recs[ch] : null;
            switch (cmd)
            {
                case 0:
                case 1:
                    Reply(cmd, new byte[] { 1 }, cmd == 0 ? "connect: ack" : "disconnect: ack");
                    break;
                case 2:
                    byte[] name = new byte[10];
                    byte[] mb = Encoding.ASCII.GetBytes(model);
                    Array.Copy(mb, name, Math.Min(10, mb.Length));
                    Reply(cmd, new[] { version, (byte)channels }.Concat(name).ToArray(),
                        "devinfo: {0} v{1} {2} channels", model, version, channels);
                    break;
                case 3:
                    Reply(cmd, Bytes(w =>
                    {
                        w.Write((byte)ch); w.Write((byte)1); w.Write((short)(ch % 17)); w.Write((short)Unit(ch));
                        w.Write((short)Dots(ch)); w.Write(Alarm1(ch)); w.Write(Alarm2(ch)); w.Write(Range(ch));
                    }), "param ch {0}: type {1} unit {2} alarms {3}/{4} range {5}", ch, ch % 17, Unit(ch), Alarm1(ch), Alarm2(ch), Range(ch));
                    break;
                case 5:
                    float v = Value(ch, DateTime.Now);
                    byte st = State(ch, v);
                    Reply(cmd, Bytes(w =>
                    {
                        w.Write((byte)ch); w.Write((byte)1); w.Write(updates[ch]++); w.Write(v); w.Write((short)Dots(ch));
                        w.Write((short)st); w.Write((short)(ch % 17)); w.Write((short)Unit(ch)); w.Write(Range(ch)); w.Write(beep);
                    }), "live ch {0}: {1} state {2}", ch, v, st);
                    break;
                case 6:
                    Reply(cmd, BitConverter.GetBytes(rs.Count), "record count ch {0}: {1}", ch, rs.Count);
                    break;
                case 7:
                    if (idx < 0 || idx >= rs.Count)
                    {
                        Reply(cmd, p.Take(5).ToArray(), "record ch {0} #{1}: none", ch, idx);
                        break;
                    }
                    Rec r = rs[idx];
                    byte rst = State(ch, r.Value);
                    Reply(cmd, Bytes(w =>
                    {
                        w.Write((byte)ch); w.Write(idx);
                        if (otherRecord)
                        {
                            w.Write((short)(ch % 17)); w.Write(r.Value); w.Write((byte)Unit(ch)); w.Write(rst);
                        }
                        else
                        {
                            w.Write((ushort)Math.Round(r.Value * 10)); w.Write(rst);
                        }
                        WriteTime(w, r.Time);
                    }), "record ch {0} #{1}: {2} state {3} at {4:yyyy-MM-dd HH:mm:ss}", ch, idx, r.Value, rst, r.Time);
                    break;
                case 8:
                    int had = rs.Count;
                    rs.Clear();
                    Reply(cmd, new[] { (byte)ch }, "clear ch {0}: {1} records removed", ch, had);
                    break;
                case 9:
                    if (p.Length > 0)
                    {
                        beep = p[0];
                    }
                    Reply(cmd, new[] { beep }, "beep {0}", beep);
                    break;
                case 10:
                    SendDataLog(ch, idx);
                    break;
                default:
                    Log("EK2016 cmd {0}: not supported, no answer", cmd);
                    break;
            }
        }

        // Command 10: a 16-byte header frame, then long packets of 138 bytes with up to 32 floats each.
        static void SendDataLog(int ch, int idx)
        {
            long now = DateTime.Now.Ticks;
            DateTime start = new DateTime(now - now % TimeSpan.TicksPerSecond).AddSeconds(-20 * logItems);
            int packs = (logItems + 31) / 32;
            Reply(10, Bytes(w =>
            {
                w.Write((byte)ch); w.Write(idx); w.Write((uint)logItems); WriteTime(w, start); w.Write((byte)packs);
            }), "data log ch {0}: {1} items from {2:yyyy-MM-dd HH:mm:ss}, {3} packets", ch, logItems, start, packs);
            Thread.Sleep(100);
            for (int k = 0; k < packs; k++)
            {
                byte[] b = new byte[138];
                int n = Math.Min(32, logItems - 32 * k);
                b[0] = 0xAA; b[1] = 0; b[2] = 134; b[3] = Xor(b, 3);
                b[4] = (byte)ch; b[5] = (byte)k; b[6] = (byte)(k == packs - 1 ? 0xFF : 0); b[7] = (byte)n;
                for (int j = 0; j < n; j++)
                {
                    BitConverter.GetBytes(Value(ch, start.AddSeconds(20 * (32 * k + j)))).CopyTo(b, 8 + 4 * j);
                }
                b[136] = Xor(b, 136);
                b[137] = 0x55;
                Thread.Sleep(50);
                Send(b);
                Log("  data log packet {0}/{1}: {2} values", k + 1, packs, n);
            }
        }

        static void Reply(int cmd, byte[] p, string what, params object[] a)
        {
            byte[] d = new byte[p.Length + 10];
            int len = p.Length + 6;
            d[0] = 0xAA; d[1] = (byte)(len >> 8); d[2] = (byte)len; d[3] = Xor(d, 3);
            d[4] = 0x01; d[5] = 0x10; d[6] = (byte)cmd; d[7] = 0;
            p.CopyTo(d, 8);
            d[8 + p.Length] = Xor(d, 8 + p.Length);
            d[9 + p.Length] = 0x55;
            Send(d);
            Log("EK2016 cmd " + cmd + " " + what, a);
        }

        static void WriteTime(BinaryWriter w, DateTime t)
        {
            w.Write(new[] { (byte)(t.Year - 2000), (byte)t.Month, (byte)t.Day, (byte)t.Hour, (byte)t.Minute, (byte)t.Second });
        }

        // ---- Modbus RTU (RS485 mode): 5 registers per channel ----
        static void OnModbus(byte[] q)
        {
            int addr = q[0], first = (q[2] << 8 | q[3]) / 5, n = (q[4] << 8 | q[5]) / 5, h = addr - 1;
            if (h < 0 || h >= hosts.Length)
            {
                Log("RTU addr {0}: no such host, no answer", addr);
                return;
            }
            byte[] r = new byte[5 + n * 10];
            r[0] = q[0]; r[1] = 3; r[2] = (byte)(n * 10);
            double t = (DateTime.Now - t0).TotalSeconds;
            string states = "";
            for (int i = 0; i < n; i++)
            {
                // Channel c: range 1000 shown with 0..3 decimals (codes 1, 2, 4, 8); every 8th channel not live.
                int c = first + i, raw = 0, nliv = 1, sta = 0;
                if (c < hosts[h] && c % 8 != 7)
                {
                    double f = Wave(t, c + h, hosts[h], Peaks[(c + h) % 3]);
                    nliv = 0;
                    raw = f > 1 ? 9999 : (int)Math.Round(f * 1000);
                    sta = f > 1 ? 4 : f >= 0.5 ? 3 : f >= 0.25 ? 2 : 1;
                }
                int[] regs = { raw, 1 << (c % 4), (c + h) % 4, nliv, sta };
                for (int k = 0; k < 5; k++)
                {
                    r[3 + i * 10 + 2 * k] = (byte)(regs[k] >> 8);
                    r[4 + i * 10 + 2 * k] = (byte)regs[k];
                }
                states += nliv == 1 ? "-" : sta.ToString();
            }
            int crc = Crc16(r, r.Length - 2);
            r[r.Length - 2] = (byte)crc;
            r[r.Length - 1] = (byte)(crc >> 8);
            Send(r);
            Log("RTU host {0} ch {1}..{2}: states {3}", addr, first + 1, first + n, states);
        }

        // ---- firmware (FormUpgrade's YMODEM-like blocks: 0x01 header or end, 0x02 data) ----
        static void OnFirmware(byte[] b)
        {
            int no = b[1] << 8 | b[2], n = b.Length - 7;
            byte[] pl = b.Skip(5).Take(n).ToArray();
            string what = b[0] == 2 ? "block " + no : pl.All(x => x == 0) ? "end" : "header";
            if (Xmodem(pl) != (b[n + 5] << 8 | b[n + 6]))
            {
                Send(0x15);
                Log("firmware {0}: bad CRC, NAK", what);
            }
            else if (b[0] == 2)
            {
                fwBlocks[no] = pl;
                Send(0x06);
                Log("firmware {0}: ACK", what);
            }
            else if (what == "end")
            {
                Send(0x06);
                Log("firmware end: ACK; {0}: {1} blocks, {2} of {3} bytes, version {4}",
                    fwName, fwBlocks.Count, Math.Min(fwSize, fwBlocks.Count * 1024L), fwSize, fwVersion);
            }
            else
            {
                string[] parts = Encoding.ASCII.GetString(pl).Split('\0');
                fwName = parts[0];
                long.TryParse(parts.Length > 1 ? parts[1] : "", out fwSize);
                fwVersion = parts.Length > 2 ? parts[2] : "";
                fwBlocks.Clear();
                Send(0x06, 0x43);
                Log("firmware header: {0}, {1} bytes, version {2}: ACK C", fwName, fwSize, fwVersion);
            }
        }

        // ---- helpers ----
        static void Send(params byte[] b)
        {
            double gap = (DateTime.Now - lastWrite).TotalMilliseconds;
            if (gap < 30)
            {
                Thread.Sleep(30 - (int)gap); // the program takes one frame per read
            }
            port.Write(b, 0, b.Length);
            port.Flush();
            lastWrite = DateTime.Now;
        }

        static byte[] Bytes(Action<BinaryWriter> fill)
        {
            var ms = new MemoryStream();
            using (var w = new BinaryWriter(ms))
            {
                fill(w);
            }
            return ms.ToArray();
        }

        static byte Xor(IList<byte> d, int len)
        {
            byte x = 0;
            for (int i = 0; i < len; i++)
            {
                x ^= d[i];
            }
            return x;
        }

        // Modbus CRC-16 register value: its low byte goes on the wire first.
        static int Crc16(IList<byte> d, int len)
        {
            int crc = 0xFFFF;
            for (int i = 0; i < len; i++)
            {
                crc ^= d[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
                }
            }
            return crc;
        }

        // CRC-16/XMODEM (poly 0x1021, init 0), sent high byte first.
        static int Xmodem(byte[] d)
        {
            int crc = 0;
            foreach (byte x in d)
            {
                crc ^= x << 8;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 0x8000) != 0 ? ((crc << 1) ^ 0x1021) & 0xFFFF : (crc << 1) & 0xFFFF;
                }
            }
            return crc;
        }

        static void Log(string fmt, params object[] a)
        {
            string s = DateTime.Now.ToString("HH:mm:ss.fff ") + string.Format(fmt, a);
            Console.WriteLine(s);
            if (logFile != null)
            {
                logFile.WriteLine(s);
            }
        }
    }
}
