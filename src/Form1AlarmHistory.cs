/*
 * Holds a static ChannelParam array, shared through the class name.
 */
namespace CallaRen
{
    public class Form1AlarmHistory
    {
        public static ChannelParam[] channelParamAlarm;
    }
}
