/*
 * Holds the header fields and float samples of one device data log read. clear resets every field
 * and empties fbuf in place, so the same instance and list can be reused for the next read.
 */
using System.Collections.Generic;

namespace CallaRen
{
    /// <summary>
    /// Header and values of the device data log (command 10).
    /// </summary>
    public class DevRecord
    {
        public int chNum;
        public uint itemNum;
        public int years;
        public int month;
        public int day;
        public int hours;
        public int minutes;
        public int seconds;
        public int packNum;
        public int secSpace;
        public List<float> fbuf = new List<float>();

        public void clear()
        {
            chNum = 0;
            itemNum = 0;
            years = month = day = hours = minutes = seconds = 0;
            packNum = 0;
            secSpace = 0;
            fbuf.Clear();
        }
    }
}
