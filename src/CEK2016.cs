/*
 * Builds and parses frames of a byte protocol: head byte 170, a two-byte big-endian length, a
 * header XOR byte, a big-endian typeId, a cmdId, a zero byte, the payload, an XOR of every byte
 * before it, and tail byte 85. makePacket writes that layout. bProcessPacket checks it and, when
 * it returns true, leaves the decoded typeId, cmdId and payload in the public fields.
 */
using System;

namespace CallaRen
{
    class CEK2016
    {
        /// <summary>
        /// Ten is the frame size with no payload: eight header bytes plus the checksum and the
        /// tail.
        /// </summary>
        private const int EK2016_PROTOCOL_MIN_LEN=10;
		private const int EK2016_PROTOCOL_MAX_LEN=1024;

        public const int EK2016_PROTOCOL_HEAD=170;
        public const int EK2016_PROTOCOL_TAIL=85;

        public byte[] param;
        public int typeId;
        public int cmdId;
     

        /// <summary>
        /// XOR of the first length bytes.
        /// </summary>
        private byte getXor(byte []data, int length)
        {
            byte sum=0;
            for (int i = 0; i < length; i++)
            {
                sum ^= data[i];
            }
            return sum;
        }

        private bool bCheckSum(byte []recv, int length)
        {
            if(getXor(recv, length-1)==recv[length-1])
                return true;
            return false;
        }

        public bool bProcessPacket(byte []recv)
        {
            // Fields are reset first, so after a false return they read null and zero.
            param=null;
            typeId=0;
            cmdId=0;

            if(recv.Length > EK2016_PROTOCOL_MIN_LEN && recv[0]==EK2016_PROTOCOL_HEAD)
			{
				// The length counts the payload plus six, so the whole frame spans pkgLen+4 bytes;
				// e.g. a 4-byte payload gives 10, a 14-byte frame, the checksum at index 12 and
				// the tail at 13.
				int pkgLen=((recv[1]&0xff)<<8)+(recv[2]&0xff);	
				if(pkgLen+4<=recv.Length && recv[pkgLen+4-1]==EK2016_PROTOCOL_TAIL && bCheckSum(recv, pkgLen+4-1))
				{
                    typeId = ((recv[4] & 0xff) << 8) + (recv[5] & 0xff);
                    cmdId = (recv[6]&0xff);

                    if (pkgLen - 6 > 0)
                    {
                        param = new byte[pkgLen - 6];

                        Array.Copy(recv, 8, param, 0, pkgLen - 6);
                    }
                    return true;
             	}
			}
            return false;
        }

        public byte[] makePacket(int typeId, int cmdId, byte []param)
        {
            byte []data=new byte[param.Length+EK2016_PROTOCOL_MIN_LEN];
            data[0]=(byte)EK2016_PROTOCOL_HEAD;
            int len = param.Length + 6;
            data[1] = (byte)(len / 256); 
            data[2] = (byte)(len % 256); 
            data[3] = getXor(data, 3); 
            data[4] = (byte)(typeId/256); 
            data[5] = (byte)(typeId%256); 
            data[6] = (byte)(cmdId); 
            data[7] = 0;
            Array.Copy(param, 0, data, 8, param.Length);
            data[8+param.Length] = getXor(data, 8+param.Length);
            data[8+param.Length+1] = (byte)EK2016_PROTOCOL_TAIL;
            return data;
        }       


    }
}
