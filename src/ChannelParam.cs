/*
 * Holds one channel's configuration decoded from a 20-byte payload, plus a data count that only
 * vSetCount sets. bSetData fills the fields from fixed offsets, and the getters return them raw or
 * as strings. The constants give the numeric codes for sensor type, unit, digital-output mask and
 * channel state.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;

namespace CallaRen
{
    public class ChannelParam
    {
        
        private const int CHANNEL_COUNT_MAX = 6;
        private const int SENSOR_TYPE_CO = 0;
        private const int SENSOR_TYPE_H2S = 1;
        private const int SENSOR_TYPE_EX = 2;
        private const int SENSOR_TYPE_O2 = 3;
        private const int SENSOR_TYPE_SO2 = 4;
        private const int SENSOR_TYPE_CH4 = 5;
        private const int SENSOR_TYPE_NO = 6;
        private const int SENSOR_TYPE_NO2 = 7;
        private const int SENSOR_TYPE_CL2 = 8;
        private const int SENSOR_TYPE_NH3 = 9;
        private const int SENSOR_TYPE_H2 = 10;
        private const int SENSOR_TYPE_HCN = 11;
        private const int SENSOR_TYPE_HCL = 12;
        private const int SENSOR_TYPE_PH3 = 13;
        private const int SENSOR_TYPE_O3 = 14;
        private const int SENSOR_TYPE_CLO2 = 15;
        private const int SENSOR_TYPE_C2H4O = 16;
        /// <summary>
        /// Sensor codes run from 0 to 16, so 17 is one past the last.
        /// </summary>
        public const int SENSOR_TYPE_COUNT = 17;
        private const int UNIT_MOL = 0;
        private const int UNIT_VOL = 1;
        private const int UNIT_LEL = 2;
        private const int UNIT_PPM = 3;
        private const int UNIT_MGM3 = 4;
        private const int UNIT_PER = 5;
        private const int UNIT_10_6 = 6;
        private const int UNIT_COUNT = 7;
        public const int DOUT_MASK_00 = 0;
        public const int DOUT_MASK_01 = 1;
        public const int DOUT_MASK_02 = 2;
        public const int DOUT_MASK_03 = 3;
        public const int DOUT_MASK_04 = 4;
        public const int DOUT_MASK_05 = 5;
        public const int DOUT_MASK_06 = 6;
        public const int DOUT_MASK_COUNT = 7;
        public const int STATE_INVALIDATE = 0;
        public const int STATE_NOMAL = 1;
        public const int STATE_ALARM1 = 2;
        public const int STATE_ALARM2 = 3;
        public const int STATE_OVER = 4;
        public const int STATE_COUNT = 5;

        public byte channel;
        public byte bEnable;
        public int sensorType;
        public int unit;
        public int doutMask;
        public float alarm1;
        public float alarm2;
        public float YRange;

        /// <summary>
        /// bSetData does not fill this; only vSetCount changes it.
        /// </summary>
        public int dataCount;
        public int getCount()
        {
            return dataCount;
        }
        public void vSetCount(int count)
        {
            dataCount = count;
        }
        public bool bSetData(byte []param)
        {
            // Shorter input returns false and leaves every field as it was; bytes past the
            // twentieth are ignored.
            if (param.Length >= 20)
            {
                // Layout: channel at 0, enable flag at 1, three 16-bit codes at 2, 4 and 6, and
                // three 32-bit floats at 8, 12 and 16.
                channel = param[0];
                bEnable = param[1];
                // BitConverter reads in the machine's byte order, unlike the big-endian frame
                // header, and ToInt16 sign-extends, so a raw 0xFFFF becomes -1.
                sensorType = BitConverter.ToInt16(param, 2);
                unit = BitConverter.ToInt16(param, 4);
                doutMask = BitConverter.ToInt16(param, 6);
                alarm1 = BitConverter.ToSingle(param, 8);
                alarm2 = BitConverter.ToSingle(param, 12);
                YRange = BitConverter.ToSingle(param, 16);
                return true;
            }
            return false;
        }
        public string getChannel()
        {
            return channel.ToString();
        }
        public bool isEnable()
        {
            // Any nonzero byte counts as enabled.
            return bEnable != 0;
        }
        
        public int getType()
        {
            return sensorType;
        }
        public int getUnit()
        {
            return unit;
        }

        public int getDoutMask()
        {
            return doutMask;
        }

        public string getAlarm1()
        {
            // Formatted with the current culture, so the decimal separator can be a comma.
            return alarm1.ToString();
        }

        public string getAlarm2()
        {
            return alarm2.ToString();
        }

        public string getRange()
        {
            return YRange.ToString();
        }
    }


}
