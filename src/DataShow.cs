namespace CallaRen
{
    /// <summary>
    /// Data of the host/channel screen view: one HsData per host, one ChData per channel.
    /// </summary>
    public class DataShow
    {
        public class ChData
        {
            public int cid;
            public int val;
            public int dot;
            public int uni;
            public int nliv;
            public int sta;
            public string tag;
        }

        public class HsData
        {
            public ChData[] chs;
        }

        public HsData[] hss;
        public bool playing = true;

        public static HsData[] MakeHosts(int[] chCounts)
        {
            HsData[] h = new HsData[chCounts.Length];
            for (int i = 0; i < h.Length; i++)
            {
                h[i] = new HsData();
                h[i].chs = new ChData[chCounts[i]];
                for (int j = 0; j < chCounts[i]; j++)
                {
                    h[i].chs[j] = new ChData();
                }
            }
            return h;
        }

        public DataShow(int[] chCounts)
        {
            hss = MakeHosts(chCounts);
        }
    }
}
