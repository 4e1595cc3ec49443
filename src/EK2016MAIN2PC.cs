/*
 * Names the typeId and command codes of frames sent from the device to the PC.
 */
using System.Data.OleDb;
using System.Windows.Forms;
namespace CallaRen
{
    class EK2016MAIN2PC
    {
        /// <summary>
        /// 0x0110 tags frames from the device; EK2016PC2MAIN uses 0x1110 for the other direction.
        /// </summary>
        private const int M2P_TYPEID_START = 272; //0x0110
        public enum E_M2P_TYPEID
        {
            E_M2P_TYPEID_COMM = M2P_TYPEID_START,     //0x0110
        };
        public enum E_M2P_CMDID_COMM
        {
            /// <summary>
            /// Codes count up from 0, so RET_DEV_RECORD_DATA is 10, and each reply sits at the same
            /// position as its request in EK2016PC2MAIN.
            /// </summary>
            E_M2P_CMDID_COMM_ACK_CONNECT,
            E_M2P_CMDID_COMM_ACK_DISCONNECT,
            E_M2P_CMDID_COMM_RET_DEVINFOR,
            E_M2P_CMDID_COMM_RET_PARAM,
            E_M2P_CMDID_COMM_ACK_SET_PARAM,
            E_M2P_CMDID_COMM_RET_RUNTIME_DATA,
            E_M2P_CMDID_COMM_RET_RECORD_NUMBER,
            E_M2P_CMDID_COMM_RET_RECORD_DATA,
            E_M2P_CMDID_COMM_ACK_CLEAR_RECORD,
            E_M2P_CMDID_COMM_ACK_SET_BEEP,
            E_M2P_CMDID_COMM_RET_DEV_RECORD_DATA
        };
    }
}
