/*
 * Shared read-only captions, read as Global.Name[language]; Form1 uses Ch to name chart series and
 * Hosts to title the live chart.
 */
namespace CallaRen
{
    /// <summary>
    /// Captions per language: index 0 Simplified Chinese, 1 Traditional Chinese, 2 English.
    /// </summary>
    public static class Global
    {
        public static readonly string[] Hosts = { "主机", "主機", "Host" };
        public static readonly string[] Detector = { "探头", "探頭", "Probe" };
        public static readonly string[] Ch = { "通道", "通道", "CH" };
        public static readonly string[] AlarmRecord = { "报警记录", "報警記錄", "Alarm record" };
        public static readonly string[] SoftWare = { "气体监测软件", "氣體監測軟體", "Gas monitoring software" };
        public static readonly string[] ControlSoftWareBX = { "气体报警控制系统", "氣體報警控制系統", "Gas alarm control system" };
    }
}
