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
    }
}
