namespace CallaRen
{
    /// <summary>
    /// One channel's live reading, plus the rolling list shown by the screen view.
    /// </summary>
    public class SPraData
    {
        public byte channel;
        public byte enable;
        public byte update;
        public float show;
        public int doutMask;
        public int states;
        public int sensorType;
        public int unins;
        public float range;
        public byte bBeep;
        public string strShow = "0";

        public int rowIndex;
        public string[] strTims = new string[3002];
        public int[] cids = new int[3002];
        public UssCoreEx[] uis = { new UssCoreEx() };
    }
}
