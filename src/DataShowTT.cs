namespace CallaRen
{
    /// <summary>
    /// Data of the one-channel-per-host screen view; uses DataShow's host and channel types.
    /// </summary>
    public class DataShowTT
    {
        public DataShow.HsData[] hss;
        public bool playing = true;

        public DataShowTT(int hostCount)
        {
            int[] counts = new int[hostCount];
            for (int i = 0; i < hostCount; i++)
            {
                counts[i] = 1;
            }
            hss = DataShow.MakeHosts(counts);
        }
    }
}
