using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CallaRen.Tests
{
    /// <summary>
    /// Test access to the program: private members by reflection, a fresh main window over the
    /// shipped default settings, and answers to the message boxes a handler shows.
    /// </summary>
    static class T
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly string Dir = Form1.pathApp;

        public static object Get(object o, string name)
        {
            Type t = o as Type ?? o.GetType();
            FieldInfo f = t.GetField(name, All);
            return f != null ? f.GetValue(o is Type ? null : o) : t.GetProperty(name, All).GetValue(o is Type ? null : o);
        }

        public static void Set(object o, string name, object v)
        {
            Type t = o as Type ?? o.GetType();
            t.GetField(name, All).SetValue(o is Type ? null : o, v);
        }

        public static object Call(object o, string name, params object[] args)
        {
            Type t = o as Type ?? o.GetType();
            MethodInfo m = t.GetMethods(All).First(x => x.Name == name && x.GetParameters().Length == args.Length);
            try
            {
                return m.Invoke(o is Type ? null : o, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public static void Click(object o, string handler)
        {
            Call(o, handler, o, EventArgs.Empty);
        }

        /// <summary>Writes the settings file the program reads at start (default: the shipped one).</summary>
        public static void Settings(string text = null)
        {
            string ini = Dir + "config.ini";
            if (!File.Exists(ini + ".orig"))
            {
                File.Copy(ini, ini + ".orig");
            }
            if (text == null)
            {
                File.Copy(ini + ".orig", ini, true);
            }
            else
            {
                File.WriteAllText(ini, text);
            }
        }

        public static Form1 NewForm(string settings = null)
        {
            Settings(settings);
            Form1.language = 0;
            Form1.ProduceType = 1;
            Form1.channelCount = 0;
            Form1 f = new Form1();
            IntPtr h = f.Handle;
            return f;
        }

        /// <summary>Runs a handler; every message box it shows is answered with r. Returns their texts.</summary>
        public static List<string> Answer(DialogResult r, Action a)
        {
            List<string> texts = new List<string>();
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 50 };
            t.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        texts.Add((string)T.Get(f, "msgbox_text"));
                        f.DialogResult = r;
                    }
                }
            };
            t.Start();
            try
            {
                a();
            }
            finally
            {
                t.Stop();
            }
            return texts;
        }

        /// <summary>Lets queued UI work and the serial poll run for a while.</summary>
        public static void Pump(int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        public static void Until(Func<bool> done, int ms = 5000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }
    }

    /// <summary>
    /// A pseudo-terminal pair made by socat: the program opens one end as its serial port, the
    /// test plays the device on the other end. Needs the ioctl shim preloaded (see README).
    /// </summary>
    sealed class PtyPair : IDisposable
    {
        public readonly string AppEnd;
        readonly Process socat;
        readonly FileStream dev;
        readonly List<byte> got = new List<byte>();

        public PtyPair()
        {
            string d = Path.Combine(Path.GetTempPath(), "callaren-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            AppEnd = d + "/app";
            socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + d + "/dev pty,raw,echo=0,link=" + AppEnd) { UseShellExecute = false });
            T.Until(() => File.Exists(AppEnd) && File.Exists(d + "/dev"));
            dev = new FileStream(d + "/dev", FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            new Thread(delegate ()
            {
                byte[] b = new byte[4096];
                try
                {
                    int n;
                    while ((n = dev.Read(b, 0, b.Length)) > 0)
                    {
                        lock (got) got.AddRange(b.Take(n));
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        /// <summary>Opens the program's serial port on this pair, as the monitor button does.</summary>
        public Form1 Open(Form1 f)
        {
            f.serialPort.PortName = AppEnd;
            f.serialPort.Open();
            return f;
        }

        public void Send(byte[] data)
        {
            dev.Write(data, 0, data.Length);
            dev.Flush();
        }

        /// <summary>What the program wrote so far (waits up to ms for at least n bytes), then forgets it.</summary>
        public byte[] Take(int n = 1, int ms = 3000)
        {
            T.Until(() => { lock (got) return got.Count >= n; }, ms);
            lock (got)
            {
                byte[] r = got.ToArray();
                got.Clear();
                return r;
            }
        }

        public void Dispose()
        {
            try { socat.Kill(); } catch (Exception) { }
            dev.Dispose();
        }
    }
}
