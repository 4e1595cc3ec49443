namespace CallaRen
{
    /// <summary>
    /// One stored reading of one channel, as read back from the history database.
    /// </summary>
    public class SPraHisData
    {
        public string strShow;
        public string states;
        public string unins;
        public string sensorType;
    }
}
