using System.Data.OleDb;
using System.Windows.Forms;
namespace CallaRen
{
    class EK2016PC2MAIN
    {
        /// <summary>
        /// 4368 is 0x1110, the typeId of frames sent to the device.
        /// </summary>
        private const int P2M_TYPEID_START = 4368; //0x1110
        public enum E_P2M_TYPEID
        {
            E_P2M_TYPEID_COMM=P2M_TYPEID_START,     //0x1110
        };
        /// <summary>
        /// Values start at 0 and go into frame byte 6, so they must stay below 256.
        /// </summary>
        public enum E_P2M_CMDID_COMM
        {
            E_P2M_CMDID_COMM_CONNECT, //连接
            E_P2M_CMDID_COMM_DISCONNECT,	//连接结束	
            E_P2M_CMDID_COMM_GET_DEVINFOR,   //得到控制器信息
            E_P2M_CMDID_COMM_GET_PARAM,      //得到控制器参数
            E_P2M_CMDID_COMM_SET_PARAM,      //设置控制器参数
            E_P2M_CMDID_COMM_GET_RUNTIME_DATA,       //得到运行数据
            E_P2M_CMDID_COMM_GET_RECORD_NUMBER,       //得到存储数据的条数
            E_P2M_CMDID_COMM_GET_RECORD_DATA,                //得到存储数据
            E_P2M_CMDID_COMM_CLEAR_RECORD,       //清除历史存储数据
            E_P2M_CMDID_COMM_SET_BEEP,      //设置报警声
            E_P2M_CMDID_COMM_GET_DEV_RECORD_DATA // get device record data
        };
    }
}
