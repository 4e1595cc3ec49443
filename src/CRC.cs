namespace CallaRen
{
    public class CRC
    {
        /// <summary>
        /// Modbus RTU CRC-16 of the first len bytes. The byte sent first on the wire is the high
        /// byte of the result (01 03 00 00 00 0A gives 0xC5CD, sent as C5 CD).
        /// </summary>
        public ushort GetCRC(byte[] data, int len)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < len; i++)
            {
                crc ^= data[i];
                for (int b = 0; b < 8; b++)
                {
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                }
            }
            return (ushort)((crc << 8) | (crc >> 8));
        }

        /// <summary>
        /// CRC-16/XMODEM (poly 0x1021, init 0) over the whole array.
        /// </summary>
        public ushort Cal_CRC16(byte[] data)
        {
            ushort crc = 0;
            foreach (byte d in data)
            {
                crc ^= (ushort)(d << 8);
                for (int b = 0; b < 8; b++)
                {
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }
            return crc;
        }
    }
}
