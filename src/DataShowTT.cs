namespace CallaRen
{
    /// <summary>
    /// Data of the one-channel-per-host screen view; uses DataShow's host and channel types.
    /// </summary>
    public class DataShowTT
    {
        public DataShow.HsData[] hss;
        public bool playing = true;
    }
}
