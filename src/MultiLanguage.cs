using System;
using System.IO;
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
                IniFiles ini = new IniFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages", DefaultLanguage + ".ini"));
                string s = ini.IniReadValue(form.Name, "$this");
                if (s != "")
                {
                    form.Text = s;
                }
                ApplyControls(form, form.Name, ini);
            }
            catch (Exception ex)
            {
                errinfo = ex.Message;
            }
        }

        static void ApplyControls(Control parent, string section, IniFiles ini)
        {
            foreach (Control c in parent.Controls)
            {
                string s = string.IsNullOrEmpty(c.Name) ? "" : ini.IniReadValue(section, c.Name);
                if (s != "")
                {
                    c.Text = s;
                }
                ApplyControls(c, section, ini);
            }
        }
    }
}
