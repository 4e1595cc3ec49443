using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace CallaRen
{
    /// <summary>
    /// Applies the texts of Languages/&lt;DefaultLanguage&gt;.ini beside the program to a form:
    /// section = form name, key = control name ("$this" for the form's own caption).
    /// </summary>
    public static class MultiLanguage
    {
        // "ChineseSimplified", "Chinese" or "English"
        public static string DefaultLanguage = "ChineseSimplified";

        public static void LoadLanguage(Form form, out string errinfo)
        {
            errinfo = "";
            try
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages", DefaultLanguage + ".ini");
                Dictionary<string, string> texts = ReadSection(path, form.Name);
                string s;
                if (texts.TryGetValue("$this", out s))
                {
                    form.Text = s;
                    texts.Remove("$this");
                }
                ApplyControls(form, texts);
                // Keys left over may name designer fields that are not in a Controls tree
                // (components with a Text or Caption, pages of a custom tab control).
                foreach (KeyValuePair<string, string> kv in texts)
                {
                    FieldInfo fi = form.GetType().GetField(kv.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    object o = fi == null ? null : fi.GetValue(form);
                    if (o == null)
                    {
                        continue;
                    }
                    PropertyInfo pi = o.GetType().GetProperty("Text", typeof(string)) ?? o.GetType().GetProperty("Caption", typeof(string));
                    if (pi != null && pi.CanWrite)
                    {
                        pi.SetValue(o, kv.Value, null);
                    }
                }
            }
            catch (Exception ex)
            {
                errinfo = ex.Message;
            }
        }

        static void ApplyControls(Control parent, Dictionary<string, string> texts)
        {
            foreach (Control c in parent.Controls)
            {
                string s;
                if (!string.IsNullOrEmpty(c.Name) && texts.TryGetValue(c.Name, out s))
                {
                    c.Text = s;
                    texts.Remove(c.Name);
                }
                if (c.Controls.Count > 0)
                {
                    ApplyControls(c, texts);
                }
            }
        }

        static Dictionary<string, string> ReadSection(string path, string section)
        {
            Dictionary<string, string> texts = new Dictionary<string, string>();
            bool inSection = false;
            foreach (string raw in File.ReadAllLines(path, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    continue;
                }
                int eq = line.IndexOf('=');
                if (inSection && eq > 0 && !line.StartsWith(";"))
                {
                    texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            return texts;
        }
    }
}
