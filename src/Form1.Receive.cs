using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System.Linq;
using System.IO.Ports;
using System.Text;
using System.Runtime;
namespace CallaRen
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Handles one stored record from a device. It adds the record as a row of dgvSingle and an
        /// entry of HistoryAlarmInfo, then advances the read position and asks for the next record.
        /// channelRead and dataRead walk every channel and every record index below
        /// channelParam[channelRead].getCount(). Each reply that arrives in range moves dataRead on
        /// by one, so reading only moves forward as replies come in. After the last channel the
        /// timer stops, the receive form closes and the link is dropped. Always returns false.
        /// </summary>
        private bool bOnCommRetRecordDataOther(byte[] param)
        {
            // param[0] only picks the channel whose display format is used below; the read
            // sequence itself follows channelRead, not this byte.
            byte chIndex = param[0];
            // Records are always written into dgvSingle; dataCh is repointed later only to clear
            // the next channel's grid.
            DataGridView dataCh = dgvSingle;
            bool isRead = false;
            bool isChangeCh = false;
            // A record is parsed only while a channel and a record index remain and the payload
            // holds all 19 bytes: the channel byte, a 4-byte record number, a 2-byte sensor type,
            // a 4-byte float, then the unit, the state and six date bytes.
            if (channelRead < channelCount && dataRead < channelParam[channelRead].getCount() && param.Length >= 19)
            {
                int recordNo, type, unit;
                float value;
                byte state, year, month, day, hour, minute;
                byte second;
                // BitConverter reads the record number, type and value in the machine's byte
                // order.
                recordNo = BitConverter.ToInt32(param, 1);
                type = BitConverter.ToInt16(param, 5);
                value = BitConverter.ToSingle(new byte[] { param[7], param[8], param[9], param[10] }, 0);
                unit = param[11];
                state = param[12];
                // The year byte is an offset from 2000, which the time string below adds back.
                year = param[13];
                month = param[14];
                day = param[15];
                hour = param[16];
                minute = param[17];
                second = param[18];
                int row = 0;

                // Invoke runs the row add on the UI thread and waits for it, so row holds the new
                // index before the second Invoke writes into that row.
                this.Invoke(new EventHandler((timer1, e1) =>
                {
                    if (dataCh != null)
                    {
                        row = dataCh.Rows.Add();
                    }
                }));
                // The format string is chosen by channelParam[chIndex].doutMask and applied to the
                // float value.
                string strShow = string.Format(pszFormat1[channelParam[chIndex].doutMask], value);
                string time = string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2}", year + 2000, month, day, hour, minute, second);

                this.Invoke(new EventHandler((timer1, e1) =>
                {
                    if (dataCh != null)
                    {
                        // A sensor type outside TYPE_SENSOR marks a record with no usable reading.
                        // In the grid's first row it is left blank and bFirstData is raised; in
                        // any later row it copies the row above, so the grid has no empty gaps.
                        if (type >= TYPE_SENSOR.Count() || type < 0)
                        {
                            if (row == 0)
                            {
                                bFirstData = true;

                                dataCh.Rows[row].Cells[0].Value = (row + 1);
                                dataCh.Rows[row].Cells[1].Value = "";
                                dataCh.Rows[row].Cells[2].Value = "";
                                dataCh.Rows[row].Cells[3].Value = "";
                                dataCh.Rows[row].Cells[4].Value = "";
                                dataCh.Rows[row].Cells[5].Value = "";
                            }
                            else
                            {
                                dataCh.Rows[row].Cells[0].Value = (row + 1);
                                dataCh.Rows[row].Cells[1].Value = dataCh.Rows[row - 1].Cells[1].Value;
                                dataCh.Rows[row].Cells[2].Value = dataCh.Rows[row - 1].Cells[2].Value;
                                dataCh.Rows[row].Cells[3].Value = dataCh.Rows[row - 1].Cells[3].Value;
                                dataCh.Rows[row].Cells[4].Value = dataCh.Rows[row - 1].Cells[4].Value;
                                dataCh.Rows[row].Cells[5].Value = dataCh.Rows[row - 1].Cells[5].Value;
                            }
                        }
                        else
                        {
                            dataCh.Rows[row].Cells[0].Value = (row + 1);
                            dataCh.Rows[row].Cells[1].Value = strShow;
                            dataCh.Rows[row].Cells[2].Value = UNIN_VALUE[unit];
                            if (isOtherModel)
                            {
                                dataCh.Rows[row].Cells[3].Value = STATE_ALARM_OTHER[state][language];
                            }
                            else
                            {
                                dataCh.Rows[row].Cells[3].Value = STATE_ALARM[state][language];
                            }
                            dataCh.Rows[row].Cells[4].Value = TYPE_SENSOR[type][language];

                            dataCh.Rows[row].Cells[5].Value = time;

                            // Once a real record follows blank leading rows, its values are copied
                            // back into every row above it. Example: rows 0 and 1 had invalid
                            // types and row 2 is valid, so rows 0 and 1 take row 2's value, unit,
                            // state, type and time, and the flag is cleared.
                            if (bFirstData)
                            {
                                for (int i = 0; i < row; i++)
                                {
                                    dataCh.Rows[i].Cells[1].Value = dataCh.Rows[row].Cells[1].Value;
                                    dataCh.Rows[i].Cells[2].Value = dataCh.Rows[row].Cells[2].Value;
                                    dataCh.Rows[i].Cells[3].Value = dataCh.Rows[row].Cells[3].Value;
                                    dataCh.Rows[i].Cells[4].Value = dataCh.Rows[row].Cells[4].Value;
                                    dataCh.Rows[i].Cells[5].Value = dataCh.Rows[row].Cells[5].Value;
                                }
                                bFirstData = false;
                            }
                        }
                    }
                }));

                // HistoryAlarmInfo follows the same scheme keyed by countRead, but it tests
                // recordNo for the first entry. A copied entry is the same Dictionary instance as
                // the one before it, not a separate copy.
                if (type >= TYPE_SENSOR.Count() || type < 0)
                {
                    if (recordNo == 0)
                    {
                        bFirstData2 = true;
                        Dictionary<string, string> temp = new Dictionary<string, string>();
                        temp["ID"] = (recordNo + 1).ToString();
                        temp["SHOW"] = "";
                        temp["UNIT"] = "";
                        temp["STATE"] = "";
                        temp["TYPE"] = "";
                        temp["TIME"] = "";
                        HistoryAlarmInfo[countRead] = temp;
                    }
                    else
                    {
                        HistoryAlarmInfo[countRead] = HistoryAlarmInfo[countRead - 1];
                    }
                }
                else
                {
                    Dictionary<string, string> temp = new Dictionary<string, string>();
                    // The ID here is the grid row number, while the placeholder entry above takes
                    // its ID from recordNo.
                    temp["ID"] = (row + 1).ToString();
                    temp["SHOW"] = strShow;
                    temp["UNIT"] = UNIN_VALUE[unit];
                    if (isOtherModel)
                    {
                        temp["STATE"] = STATE_ALARM_OTHER[state][language];
                    }
                    else
                    {
                        temp["STATE"] = STATE_ALARM[state][language];
                    }
                    temp["TYPE"] = TYPE_SENSOR[type][language];
                    temp["TIME"] = time;
                    HistoryAlarmInfo[countRead] = temp;
                }
                // The back-fill runs up to the grid row index, so those earlier entries end up
                // sharing the current entry's dictionary.
                if (bFirstData2)
                {
                    for (int i = 0; i < row; i++)
                    {
                        HistoryAlarmInfo[i] = HistoryAlarmInfo[countRead];
                    }
                    bFirstData2 = false;
                }
                countRead++;
            }

            // Advances the read position. Example: with getCount() of 3, the first two replies
            // move dataRead from 0 to 1 and then to 2, each time with a new request, and the third
            // moves it to 3, which switches to the next channel.
            isRead = false;
            isChangeCh = false;
            if (channelRead < channelCount)
            {
                if (dataRead < channelParam[channelRead].getCount())
                {
                    dataRead++;
                    if (dataRead >= channelParam[channelRead].getCount())
                    {
                        isChangeCh = true;
                    }
                    else
                    {
                        isRead = true;
                    }
                }
                else
                {
                    isChangeCh = true;
                }
            }
            else
            {
                isChangeCh = true;
            }
            // Stepping past the last channel ends the session: the timer that calls readData
            // stops, the receive form is closed on the UI thread and disConnect runs.
            if (isChangeCh)
            {
                channelRead++;
                if (channelRead >= channelCount)
                {
                    isRead = false;
                    timer.Stop();
                    this.Invoke(new EventHandler((timer1, e1) =>
                    {
                        if (formRecv != null)
                        {
                            formRecv.Close();
                        }
                        formRecv = null;
                    }));
                    disConnect();
                }
                else
                {
                    // Otherwise that channel's grid is cleared on the UI thread and reading
                    // restarts at record 0 of the new channel.
                    dataCh = dgv[channelRead];
                    this.Invoke(new EventHandler((timer1, e1) =>
                    {
                        if (dataCh != null)
                        {
                            dataCh.Rows.Clear();
                        }
                    }));
                    isRead = true;
                    dataRead = 0;
                }
            }
            // readData is called only when records remain on the current channel or on the next
            // one.
            if (isRead)
            {
                readData();
            }
            return false;
        }

        private bool bOnCommRetDevRecordDataNum(byte[] param)
        {
            return false;
        }

        private bool bOnCommRetDevRecordData(byte[] param)
        {
            printfBuf(param);
            devRecord.chNum = param[0];
            devRecord.itemNum = (uint)param[8] << 24 | (uint)param[7] << 16 | (uint)param[6] << 8 | (uint)param[5];
            devRecord.years = 2000 + param[9];
            devRecord.month = param[10];
            devRecord.day = param[11];
            devRecord.hours = param[12];
            devRecord.minutes = param[13];
            devRecord.seconds = param[14];
            devRecord.packNum = param[15];
            devRecord.secSpace = 20;
            return false;
        }

        //作为各协议的调度函数
        private void ProcessData(EK2016MAIN2PC.E_M2P_TYPEID typeId, EK2016MAIN2PC.E_M2P_CMDID_COMM cmdId, byte[] param)
        {
            // Only the COMM type id is handled; other type ids, and any command not listed, pass
            // through with no action. Each handler runs in its own try block, so an exception from
            // a malformed payload is printed to the debug output and the receive handler keeps
            // running.
            if (typeId == EK2016MAIN2PC.E_M2P_TYPEID.E_M2P_TYPEID_COMM)
            {
                switch (cmdId)
                {
                    // An acknowledgement of a parameter write needs no handling.
                    case EK2016MAIN2PC.E_M2P_CMDID_COMM.E_M2P_CMDID_COMM_ACK_SET_PARAM:
                        break;
                    case EK2016MAIN2PC.E_M2P_CMDID_COMM.E_M2P_CMDID_COMM_ACK_CONNECT:
                        try
                        {
                            bOnCommAckConnect(param);
                        }
                        catch (Exception ex)
                        {
                            Debug.Print(ex.Message);
                            Debug.Print(ex.Source + "  " + ex.StackTrace);
                        }

                        break;
                    case EK2016MAIN2PC.E_M2P_CMDID_COMM.E_M2P_CMDID_COMM_ACK_DISCONNECT:
                        try
                        {
                            bOnCommAckDisConnect(param);
                        }
                        catch (Exception ex)
                        {
                            Debug.Print(ex.Message);
                            Debug.Print(ex.Source + "  " + ex.StackTrace);
                        }
                        break;
                    case EK2016MAIN2PC.E_M2P_CMDID_COMM.E_M2P_CMDID_COMM_RET_DEVINFOR:
                        try
                        {
                            bOnCommAckRetDevInfor(param);
                        }
                        catch (Exception ex)
                        {
                            Debug.Print(ex.Message);
                            Debug.Print(ex.Source + "  " + ex.StackTrace);
                        }
                        break;
                    case EK2016MAIN2PC.E_M2P_CMDID_COMM.E_M2P_CMDID_COMM_RET_PARAM:
                        try
                        {
                            bOnCommRetParam(param);
                        }
                        catch (Exception ex)
                        {
                            Debug.Print(ex.Message);
                            Debug.Print(ex.Source + "  " + ex.StackTrace);
                        }
                        break;
                    case EK2016MAIN2PC.E_M2P_CMDID_COMM.E_M2P_CMDID_COMM_RET_RECORD_NUMBER:
                        try
                        {
                            bOnCommRetRecordNumber(param);
                        }
                        catch (Exception ex)
                        {
                            Debug.Print(ex.Message);
                            Debug.Print(ex.Source + "  " + ex.StackTrace);
                        }

                        break;
                    case EK2016MAIN2PC.E_M2P_CMDID_COMM.E_M2P_CMDID_COMM_RET_RECORD_DATA:
                        {
                            try
                            {
                                // A ProType containing any of these substrings uses the per-record
                                // layout parsed by bOnCommRetRecordDataOther; every other product
                                // goes to bOnCommRetRecordData.
                                if (ProType.Contains("K-600M_VOC") || ProType.Contains("K-600M_MOD") || ProType.Contains("BH-4C") || ProType.Contains("S-40") || ProType.Contains("K40") || ProType.Contains("K10") || ProType.Contains("BT-S100"))
                                {
                                    //记录数据
                                    bOnCommRetRecordDataOther(param);
                                }
                                else
                                {
                                    bOnCommRetRecordData(param);
                                }
                            }
                            catch (Exception ex)
                            {
                                Debug.Print(ex.Message);
                                Debug.Print(ex.Source + "  " + ex.StackTrace);
                            }
                            break;
                        }
                    case EK2016MAIN2PC.E_M2P_CMDID_COMM.E_M2P_CMDID_COMM_RET_RUNTIME_DATA:
                        try
                        {
                            //记录数据
                            bOnCommRetRunTimeData(param);
                        }
                        catch (Exception ex)
                        {
                            Debug.Print(ex.Message);
                            Debug.Print(ex.Source + "  " + ex.StackTrace);
                        }
                        break;
                    case EK2016MAIN2PC.E_M2P_CMDID_COMM.E_M2P_CMDID_COMM_ACK_CLEAR_RECORD:
                        try
                        {
                            bOnCommAckClearRecord(param);
                        }
                        catch (Exception ex)
                        {
                            Debug.Print(ex.Message);
                            Debug.Print(ex.Source + "  " + ex.StackTrace);
                        }

                        break;
                    case EK2016MAIN2PC.E_M2P_CMDID_COMM.E_M2P_CMDID_COMM_ACK_SET_BEEP:
                        try
                        {
                            bOnCommAckSetBeep(param);
                        }
                        catch (Exception ex)
                        {
                            Debug.Print(ex.Message);
                            Debug.Print(ex.Source + "  " + ex.StackTrace);
                        }
                        break;
                    case EK2016MAIN2PC.E_M2P_CMDID_COMM.E_M2P_CMDID_COMM_RET_DEV_RECORD_DATA:
                        try
                        {
                            //记录数据
                            bOnCommRetDevRecordData(param);
                        }
                        catch (Exception ex)
                        {
                            Debug.Print(ex.Message);
                            Debug.Print(ex.Source + "  " + ex.StackTrace);
                        }
                        break;
                }

            }
        }

        /// <summary>
        /// Runs on the serial port's worker thread each time bytes arrive. With ProduceType 1 it
        /// serves either the firmware upgrade handshake or the framed collect traffic. Any other
        /// ProduceType treats the buffer as fixed-length replies whose first two bytes must match
        /// sentAddress and sentFunction.
        /// </summary>
        private void serialPort_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            if (ProduceType == 1)
            {
                // While an upgrade runs, every read is taken as a handshake reply, and nothing
                // reaches the data parsers.
                if (isStartUpdateLowerSoft)
                {

                    byte[] temp = new byte[serialPort.BytesToRead];
                    serialPort.Read(temp, 0, temp.Length);
                    // The event can come with nothing left to read.
                    if (temp.Length == 0)
                        return;
                    // The two-byte reply 0x06 0x43 is handled as both single-byte cases below at
                    // once: the package counts as accepted and the upgrade form's timer is started
                    // again.
                    if (temp.Length==2)
                    {
                        if (temp[0] == 0x06 && temp[1] == 0x43)
                        {
                            if(!isFirstSendUpdatePackage)
                                isUpdateSuccessSign = true;
                            // After the last package, update mode ends here and ViewButton runs on
                            // the UI thread, so later bytes go back to the normal paths.
                            if (isLastSendUpdatePackage)
                            {
                                this.isStartUpdateLowerSoft = false;    
                                // BeginInvoke queues the call without waiting, so the port thread
                                // is not held up by the upgrade form.
                                this.BeginInvoke(new EventHandler((timer1, e1) =>
                                {
                                    formUpgrade.ViewButton();
                                }));
                            }
                            isFirstSendUpdatePackage = false;
                            isUpdateSuccessSign = true;
                            this.BeginInvoke(new EventHandler((timer1, e1) =>
                            {
                                formUpgrade.StartTimer();
                            }));
                        }
                    }
                    else if (temp[0] == 0x06)
                    {
                        if (!isFirstSendUpdatePackage)
                            isUpdateSuccessSign = true;
                        if (isLastSendUpdatePackage)
                        {
                            this.isStartUpdateLowerSoft = false;
                            this.BeginInvoke(new EventHandler((timer1, e1) =>
                            {
                                formUpgrade.ViewButton();
                             
                            }));
                        }
                    }
                    else if (temp[0] == 0x15)
                    {
                        // A reply starting with 0x15 steps the upgrade form's curPackage back by
                        // one.
                        formUpgrade.curPackage--;
                    }
                    else if (temp[0] == 0x43)
                    {
                        // A reply starting with 0x43 clears the first-package flag, marks success
                        // and restarts the upgrade form's timer.
                        isFirstSendUpdatePackage = false;
                        isUpdateSuccessSign = true;
                        this.BeginInvoke(new EventHandler((timer1, e1) =>
                        {
                            formUpgrade.StartTimer();
                        }));
                    }
                    return;
                }

                // Collect mode appends every read to buffer, so a frame split across several
                // events is rebuilt before it is parsed.
                if (isCollect)
                {
                    byte[] temp = new byte[serialPort.BytesToRead];
                    serialPort.Read(temp, 0, temp.Length);
                    UNI = dUNI[1];

                    buffer.AddRange(temp);
                    // A nonzero packNum, set by a bulk record header, means the buffer holds
                    // fixed-length record packets rather than 0xaa/0x55 frames.
                    if (devRecord.packNum > 0)
                    {
                        todoLongData(buffer);
                    }
                    else
                    {
                        // Parsing waits until at least DEV_TYPE_LENGTH bytes are buffered. Only
                        // one frame is taken per event, and if the head or tail is not in place
                        // the bytes stay buffered for a later event.
                        if (buffer.Count >= DEV_TYPE_LENGTH)
                        {

                            int i = 0;
                            bool headFound = false;
                            for (i = 0; i < buffer.Count; i++)
                            {
                                if (buffer[i] == 0xaa)
                                {
                                    headFound = true;
                                    break;
                                }
                            }
                            int lenData = 0;
                            bool tailFound = false;

                            int j = 0;
                            if (headFound && i + 2 < buffer.Count)
                            {
                                // The two bytes after the 0xaa head give the payload length, high
                                // byte first, and the 0x55 tail must sit right after the payload.
                                // Example: a head at index 2 with length bytes 0x00 0x05 gives
                                // lenData 5, so the tail is expected at index 10 and a 9-byte
                                // frame is copied from index 2.
                                lenData = (buffer[i + 1] << 8) + buffer[i + 2];
                                j = i + lenData + 3;//帧头 帧尾
                                if (j < buffer.Count())
                                {
                                    if (buffer[j] == 0x55)
                                    {
                                        tailFound = true;
                                    }
                                }
                            }
                            if (headFound && tailFound)
                            {
                                int frameLen = j - i + 1;
                                byte[] recvBuf = new byte[frameLen];
                                buffer.CopyTo(i, recvBuf, 0, frameLen);
                                // Removing from index 0 rather than from i also drops any stray
                                // bytes that came before the head.
                                buffer.RemoveRange(0, i + frameLen);

                                // Only packets that bProcessPacket accepts are dispatched; the
                                // frame has already been taken out of buffer either way.
                                CEK2016 cek = new CEK2016();
                                if (cek.bProcessPacket(recvBuf))
                                {
                                    EK2016MAIN2PC.E_M2P_TYPEID typeId = (EK2016MAIN2PC.E_M2P_TYPEID)cek.typeId;
                                    EK2016MAIN2PC.E_M2P_CMDID_COMM cmdId = (EK2016MAIN2PC.E_M2P_CMDID_COMM)cek.cmdId;
                                    ProcessData(typeId, cmdId, cek.param);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // For other product types, the read is appended to buffer and logged through
                // printfBuf before any matching.
                byte[] temp = new byte[serialPort.BytesToRead];
                serialPort.Read(temp, 0, temp.Length);
                buffer.AddRange(temp);
                printfBuf(temp);

                // Any leading byte that does not start with sentAddress followed by sentFunction
                // is dropped one at a time, until a match is found or no more than DEV_TYPE_LENGTH
                // bytes remain.
                while (buffer.Count > DEV_TYPE_LENGTH)
                {
                    if (buffer[0] == sentAddress && buffer[1] == sentFunction)
                    {
                        // Fewer than readByte bytes means the reply is still arriving, so the loop
                        // stops and waits for the next event.
                        if (buffer.Count <= readByte - 1)
                        {
                            break;
                        }
                        byte[] recvBuf = new byte[readByte];
                        buffer.CopyTo(0, recvBuf, 0, readByte);
                        try
                        {
                            todoMain(recvBuf, revStartCh, revChNum);
                            buffer.RemoveRange(0, readByte);
                            getRev = true;
                        }
                        catch (Exception)
                        {
                            buffer.RemoveRange(0, readByte);
                        }
                    }
                    else
                    {
                        buffer.RemoveAt(0);
                    }
                }
            }
        }

        /// <summary>
        /// Decodes one reply from host recvBuf[0] covering chNum channels, starting at channel sCh,
        /// which counts from 1. Each channel takes ten bytes from offset 3: val, dot, uni, nliv and
        /// sta, two bytes each, high byte first. For each channel it adds a row to that channel's
        /// grid, updates the chart queue and the display objects, and adds an alarm row when sta is
        /// above 1. After the loop the comma-joined values go to DataBH50InSQLite.
        /// </summary>
        void todoMain(byte[] recvBuf, int sCh, int chNum)
        {
            var hostId = recvBuf[0];
            int len = recvBuf.Length;
            CRC crc = new CRC();
            // The CRC covers every byte except the last two, which must hold it high byte first. A
            // mismatch drops the whole reply, with no grid, chart or database update.
            var crcCal = crc.GetCRC(recvBuf, len - 2);
            byte crcHigh = (byte)(crcCal >> 8);
            byte crcLow = (byte)(crcCal & 0xff);

            string strTim = DateTime.Now.ToString();
            if (crcHigh == recvBuf[len - 2] && crcLow == recvBuf[len - 1])
            {
                SaveDateFlag = true;
                string showValue = "";
                string sUni = "";
                string sSta = "";
                string strDateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                bool bAlarming = false;
                for (int i = 0; i < chNum; i++)
                {
                    // sCh counts from 1, so sCh 1 with chNum 4 fills chIndex 0 to 3; host arrays
                    // here are indexed by hostId - 1.
                    int chIndex = sCh + i - 1;
                    // chId keeps a running row id per host and channel. The post-increment hands
                    // out the current value, and ClearAllGrids resets it to 0.
                    int cid = chId[hostId - 1][chIndex]++;

                    var strId = "";
                    var strVal = "";
                    var strUni = "";
                    var strSta = "";

                    // Channel i starts at byte i * 10 + 3. For example, channel 1 reads val from
                    // bytes 13 and 14 and sta from bytes 21 and 22.
                    int val = recvBuf[i * 10 + 3] * 256 + recvBuf[i * 10 + 4];
                    int dot = recvBuf[i * 10 + 5] * 256 + recvBuf[i * 10 + 6];
                    int uni = recvBuf[i * 10 + 7] * 256 + recvBuf[i * 10 + 8];
                    int nliv = recvBuf[i * 10 + 9] * 256 + recvBuf[i * 10 + 10];
                    int sta = recvBuf[i * 10 + 11] * 256 + recvBuf[i * 10 + 12];

                    strId = cid.ToString();
                    strVal = "----";
                    strUni = UNI[uni];
                    strSta = STA[sta, language];

                    double data = 0.0;

                    // When nliv is 0 the reading is formatted. When nliv is 1 the channel shows
                    // ---- with state 0 and a chart value of 0. Any other nliv keeps ---- and the
                    // state that was sent.
                    if (nliv == 0)
                    {
                        var intPart = 0;
                        var fracPart = 0;

                        // A reading up to 9960 is formatted by dot: 0 or 1 shows the integer,
                        // while 2, 4 and 8 put one, two or three digits after the point. Example:
                        // val 1234 with dot 4 splits into 12 and 34 and is shown as 12.34.
                        if (val <= 9960)
                        {
                            switch (dot)
                            {
                                case 0:
                                case 1:
                                    intPart = val;
                                    strVal = string.Format("{0:G4}", intPart);
                                    break;
                                case 2:
                                    intPart = val / 10;
                                    fracPart = val % 10;
                                    strVal = string.Format("{0:G3}.{1:D1}", intPart, fracPart);
                                    break;
                                case 4:
                                    intPart = val / 100;
                                    fracPart = val % 100;
                                    strVal = string.Format("{0:G2}.{1:D2}", intPart, fracPart);
                                    break;
                                case 8:
                                    intPart = val / 1000;
                                    fracPart = val % 1000;
                                    strVal = string.Format("{0:G1}.{1:D3}", intPart, fracPart);
                                    break;
                            }
                        }
                        else
                        {
                            strVal = "E-01";
                            sta = 4;
                            strSta = STA[sta, language];
                        }

                        // An over-range reading ("E-01") is charted as 0, as a channel that is not live.
                        data = val <= 9960 ? Convert.ToSingle(strVal) : 0.0;
                    }
                    else if (nliv == 1)
                    {
                        strVal = "----";
                        sta = 0;
                        strSta = STA[sta, language];
                        data = 0.0;
                    }
                    // The oldest point is dropped only once the queue already holds more than
                    // iChartNumGd points, so the queue settles at iChartNumGd + 1 points. dGdHost
                    // is indexed by hostId itself, not by hostId - 1.
                    if (dGdHost[hostId][chIndex].Count > iChartNumGd)
                    {
                        dGdHost[hostId][chIndex].Dequeue();
                    }
                    dGdHost[hostId][chIndex].Enqueue(data);

                    // This host and channel's wdgSD entry is set back to 5 on every valid reading.
                    wdgSD[hostId - 1][chIndex] = 5;
                    DataCore dc = dcs[hostId - 1];
                    var chGrid = dc.dgvs[chIndex];
                    // Invoke waits for the UI thread, so rows are added in reply order, using the
                    // strings captured from this iteration.
                    this.Invoke(new EventHandler((b, e1) =>
                    {
                        if (chGrid != null)
                        {

                            //表格
                            if (chGrid.Rows.Count > maxline && continueWhenMaxlineExceed == false)
                            {
                                // With continueWhenMaxlineExceed off, a grid that already holds
                                // more than maxline rows is exported first, and the new row is
                                // still added afterwards.
                                ExportExcel(chGrid);
                            }
                            int row_count = chGrid.Rows.Add();
                            var time = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                            chGrid.Rows[row_count].Cells[0].Value = strId;
                            chGrid.Rows[row_count].Cells[2].Value = strVal;
                            chGrid.Rows[row_count].Cells[3].Value = strUni;
                            chGrid.Rows[row_count].Cells[4].Value = strSta;
                            chGrid.Rows[row_count].Cells[5].Value = time;
                            chGrid.FirstDisplayedScrollingRowIndex = row_count;
                        }
                    }));

                    // ds, dstt and dsts may be null, and each is updated only when present; dstt
                    // keeps only channel 0 of each host.
                    if (ds != null)
                    {
                        ds.hss[hostId - 1].chs[chIndex].cid = cid;

                        ds.hss[hostId - 1].chs[chIndex].val = val;
                        ds.hss[hostId - 1].chs[chIndex].dot = dot;
                        ds.hss[hostId - 1].chs[chIndex].uni = uni;
                        ds.hss[hostId - 1].chs[chIndex].nliv = nliv;
                        ds.hss[hostId - 1].chs[chIndex].sta = sta;
                        ds.hss[hostId - 1].chs[chIndex].tag = dInfo[hostId - 1][chIndex];
                    }

                    if (dstt != null)
                    {
                        if (chIndex == 0)
                        {
                            dstt.hss[hostId - 1].chs[0].cid = cid;

                            dstt.hss[hostId - 1].chs[0].val = val;
                            dstt.hss[hostId - 1].chs[0].dot = dot;
                            dstt.hss[hostId - 1].chs[0].uni = uni;
                            dstt.hss[hostId - 1].chs[0].nliv = nliv;
                            dstt.hss[hostId - 1].chs[0].sta = sta;
                        }
                    }

                    if (dsts != null)
                    {
                        // The full-screen display keeps each RS485 host's channels apart.
                        dsts.hss[hostId - 1].chs[chIndex].strShow = strVal;
                        dsts.hss[hostId - 1].chs[chIndex].states = sta;
                        dsts.hss[hostId - 1].chs[chIndex].unins = Array.IndexOf(UNIN_VALUE, strUni);

                        // sps holds the channels of a host-mode device, so it may hold fewer
                        // entries than there are hosts.
                        if (chIndex == 0 && hostId <= sps.Count)
                        {
                            this.Invoke(new EventHandler((b, e1) =>
                            {
                                // rowIndex wraps to 0 once it passes 3000, so the strTims and cids
                                // slots are reused from slot 0. cids stores the row number counted
                                // from 1.
                                if (sps[hostId - 1].rowIndex > 3000)
                                {
                                    sps[hostId - 1].rowIndex = 0;
                                }
                                int row = sps[hostId - 1].rowIndex;
                                sps[hostId - 1].rowIndex++;
                                sps[hostId - 1].uis[0].dgvj.Rows.Add();
                                sps[hostId - 1].strTims[row] = strTim;
                                sps[hostId - 1].cids[row] = sps[hostId - 1].rowIndex;

                                sps[hostId - 1].uis[0].dgvj.Rows[row].Cells[0].Value = sps[hostId - 1].rowIndex.ToString();
                                sps[hostId - 1].uis[0].dgvj.Rows[row].Cells[1].Value = sps[hostId - 1].strTims[row].ToString();
                                sps[hostId - 1].uis[0].dgvj.Rows[row].Cells[2].Value = strVal;
                                sps[hostId - 1].uis[0].dgvj.Rows[row].Cells[3].Value = strUni;
                                sps[hostId - 1].uis[0].dgvj.Rows[row].Cells[4].Value = strSta;
                                sps[hostId - 1].uis[0].dgvj.FirstDisplayedScrollingRowIndex = sps[hostId - 1].rowIndex;
                            }));
                        }
                    }

                    // A state above 1 counts as an alarm. The sound starts if alarms are on and
                    // nothing is playing yet, and the row is also copied to the host's alarm grid.
                    // That grid sits at index chNum, after the channel grids, and has its own chId
                    // counter.
                    if (sta > 1)
                    {
                        bAlarming = true;
                        if (AlarmOn && !AlarmPlaying)
                        {
                            playAlarm();
                            AlarmCnt = 0;
                        }

                        DataGridView dgvj = dc.dgvs[dc.chNum];

                        var cidj = chId[hostId - 1][dc.chNum]++;
                        var strIdj = cidj.ToString();
                        this.Invoke(new EventHandler((b, e1) =>
                        {
                            // Once the alarm grid holds maxline_alarm rows, further alarm rows are
                            // dropped.
                            if (dgvj.Rows.Count < maxline_alarm)
                            {
                                int row_count = dgvj.Rows.Add();
                                var time = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                                dgvj.Rows[row_count].Cells[0].Value = strIdj;
                                dgvj.Rows[row_count].Cells[2].Value = strVal;
                                dgvj.Rows[row_count].Cells[3].Value = strUni;
                                dgvj.Rows[row_count].Cells[4].Value = strSta;
                                dgvj.Rows[row_count].Cells[5].Value = time;
                                dgvj.FirstDisplayedScrollingRowIndex = row_count;
                            }
                        }));
                    }

                    // showValue, sUni and sSta collect one entry per channel. Leaving the loop at
                    // the last channel keeps a trailing comma out.
                    showValue = showValue + data;
                    sUni = sUni + strUni;
                    sSta = sSta + strSta;

                    if (i == chNum - 1)
                    {

                        break;
                    }
                    showValue = showValue + ",";
                    sSta = sSta + ",";
                    sUni = sUni + ",";

                    // Past maxline rows, every grid of every host is cleared and the ids restart.
                    // The last channel leaves the loop before reaching this check.
                    if (dcs[hostId - 1].dgvs[chIndex].Rows.Count > maxline)
                    {
                        firstDT = DateTime.Now;
                        ClearAllGrids(true);
                    }
                }

                // The sound stops only after a whole reply in which no channel had a state above
                // 1.
                if (AlarmOn && AlarmPlaying && bAlarming == false)
                {
                    stopAlarm();
                }
                // Each valid reply becomes one SQLite row, with every channel's chart value, unit
                // and state held as comma-joined text.
                DataBH50InSQLite(hostId, showValue, sUni, sSta, strDateTime);
            }
        }

        private void ClearAllGrids(bool invoke = true)
        {
            this.Invoke(new EventHandler((b, e1) =>
            {
                for (int hostId = 0; hostId < dcs.Count; hostId++)
                {
                    for (int chIndex = 0; chIndex < dcs[hostId].dgvs.Count; chIndex++)
                    {
                        dcs[hostId].dgvs[chIndex].Rows.Clear();
                        chId[hostId][chIndex] = 0;
                    }
                }
            }));
        }
        /// <summary>
        /// Exports each channel's record grid in dgvEx to its own file under pathApp, named with
        /// one shared timestamp, the tab text and exType, then opens pathApp in Explorer. The loop
        /// runs to dgv.Length but indexes dgvEx and tabAlarmHistory.Tabs, so those need at least as
        /// many entries. An exception ends the loop and is printed, and Explorer opens either way.
        /// </summary>
        public void ExportDevAlarmRecord()
        {
            DateTime now = System.DateTime.Now;
            try
            {
                for (int ch = 0; ch < dgv.Length; ch++)//全通道
                {
                    string saveFileName = now.ToString("yyyy-MM-dd HHmmss") + " DevRecord " + tabAlarmHistory.Tabs[ch].Text + exType;
                    ExportExcel(pathApp + saveFileName, dgvEx[ch], true);
                }
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message);
                Debug.Print(ex.Source + "  " + ex.StackTrace);
            }
            System.Diagnostics.Process.Start("explorer.exe", pathApp);//打开目录
        }


        /// <summary>
        /// Cuts buffer into packets of Blen bytes that start with 0xaa 0x00 and pass checkPack, and
        /// adds each to ftmp. A byte that cannot start a valid packet is dropped to resync. When
        /// ftmp reaches devRecord.packNum packets, or a packet's byte 6 equals packEnd,
        /// longDataCore decodes the whole set. The loop needs a full Blen bytes, so a partial
        /// packet waits for more data.
        /// </summary>
        private void todoLongData(List<byte> buffer)
        {
            while (buffer.Count >= Blen)
            {
                if (buffer[0] == 0xaa && buffer[1] == 0x00)
                {
                    if (checkPack(buffer))
                    {
                        byte[] frame = new byte[Blen];
                        for (int i = 0; i < Blen; i++)
                        {
                            frame[i] = buffer[i];
                        }
                        ftmp.Add(frame);

                        buffer.RemoveRange(0, Blen);
                        if (ftmp.Count >= devRecord.packNum || frame[6] == packEnd)
                        {
                            longDataCore(ftmp);
                        }
                    }
                    else
                    {
                        buffer.RemoveAt(0);
                    }
                }
                else
                {
                    buffer.RemoveAt(0);
                }
            }
        }

        private void todoLongDataBk(List<byte> buffer)
        {
            while (buffer.Count > 0)
            {
                if (buffer[0] == 0xaa && buffer[1] == 0x00)
                {
                    if (checkPack(buffer))
                    {
                        byte[] frame = new byte[Blen];
                        for (int i = 0; i < Blen; i++)
                        {
                            frame[i] = buffer[i];
                        }
                        ftmp.Add(frame);

                        buffer.RemoveRange(0, Blen);
                        if (ftmp.Count >= devRecord.packNum || frame[6] == packEnd)
                        {
                            longDataCore(ftmp);
                        }
                    }
                    else
                    {
                        buffer.RemoveAt(0);
                    }
                }
                else
                {
                    buffer.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Decodes the collected packets into devRecord.fbuf and writes them into the record grids.
        /// Byte 7 of each packet gives the number of floats, stored four bytes each from offset 8.
        /// A count of 3 reads offsets 8, 12 and 16, and the bound stops any read that would pass
        /// the packet end. Afterwards devRecord, buffer and ftmp are cleared, so the next transfer
        /// starts empty.
        /// </summary>
        private void longDataCore(List<byte[]> ftmp)
        {
            for (int i = 0; i < ftmp.Count; i++)
            {
                var len = ftmp[i][7];
                for (int j = 0; j < len && 8 + j * 4 + 4 <= ftmp[i].Length; j++)
                {
                    var val = BitConverter.ToSingle(ftmp[i], 8 + j * 4);
                    devRecord.fbuf.Add(val);
                }
            }
            string strShow = "";
            string strState = "";
            // Every grid in dgvEx gets every value in fbuf, formatted with that channel's doutMask
            // and unit.
            for (int ch = 0; ch < dgvEx.Length; ch++)
            {
                for (int i = 0; i < devRecord.fbuf.Count; i++)
                {
                    DataGridView dataCh = dgvEx[ch];
                    int row = 0;
                    this.Invoke(new EventHandler((timer1, e1) =>
                    {
                        if (dataCh != null)
                        {
                            row = dataCh.Rows.Add();
                            dataCh.Rows[row].Cells[0].Value = (i + 1);

                            double value = devRecord.fbuf[i];
                            strShow = string.Format(pszFormat1[channelParam[ch].doutMask], value);

                            dataCh.Rows[row].Cells[1].Value = strShow + " " + UNIN_VALUE[channelParam[ch].getUnit()];
                            //判断是否为报警记录
                            int state = 0;
                            // The state comes from the channel's limits, checked from the highest
                            // down. Example: with alarm1 10, alarm2 20 and YRange 100, a value of
                            // 5 gives 1, 15 gives 2, 25 gives 3 and 120 gives 4.
                            if (value > channelParam[ch].YRange)
                            {
                                state = 4;
                            }
                            else if (value >= channelParam[ch].alarm2)
                            {
                                state = 3;
                            }
                            else if (value >= channelParam[ch].alarm1)
                            {
                                state = 2;
                            }
                            else
                            {
                                state = 1;
                            }
                            if (isOtherModel)
                            {
                                strState = STATE_ALARM_OTHER[state][language];
                            }
                            else
                            {
                                strState = STATE_ALARM[state][language];
                            }

                            dataCh.Rows[row].Cells[2].Value = strState;
                            // Row i's time is the header start plus i * secSpace seconds.
                            dataCh.Rows[row].Cells[3].Value = getTime(i);
                        }
                    }));
                }
            }

            devRecord.clear();
            buffer.Clear();
            ftmp.Clear();
        }
        /// <summary>
        /// A packet is valid when getXor over its first Blen - 2 bytes equals byte Blen - 2 and its
        /// last byte is 0x55. It reads buffer from index 0, so callers check the 0xaa 0x00 head
        /// first.
        /// </summary>
        private bool checkPack(List<byte> buffer)
        {
            if (getXor(buffer, Blen - 2) == buffer[Blen - 2] && 0x55 == buffer[Blen - 1])
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the start time from the devRecord header and adds secSpace * i seconds. With
        /// secSpace 20, record 3 is 60 seconds after the start. The text uses the current culture's
        /// format.
        /// </summary>
        private string getTime(int i)
        {
            DateTime timeStart = new DateTime(devRecord.years, devRecord.month, devRecord.day, devRecord.hours, devRecord.minutes, devRecord.seconds);
            timeStart = timeStart.AddSeconds(devRecord.secSpace * i);
            return timeStart.ToString();
        }

        /// <summary>
        /// Each tick calls readData; bOnCommRetRecordDataOther stops this timer after the last
        /// channel.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            readData();
        }

        /// <summary>
        /// Writes one BH4HistoryData row holding the value, unit, state and sensor of every entry
        /// in sps, comma-joined in sps order. The value is replaced by HHHH for state 6 on other
        /// models and for state 4 otherwise. Each text goes through EscapeSql before it is placed
        /// inside quotes.
        /// </summary>
        void DataBH4InSQLite(string datetime)
        {
            string value = "";
            string unit = "";
            string state = "";
            string sensor = "";
            string showData = "";

            for (int i = 0; i < sps.Count; i++)
            {
                showData = sps[i].strShow;
                if (isOtherModel)
                {
                    if (sps[i].states == 6)
                    {
                        showData = "HHHH";
                    }
                }
                else
                {
                    if (sps[i].states == 4)
                    {
                        showData = "HHHH";
                    }
                }
                value += showData;
                unit += UNIN_VALUE[sps[i].unins];
                if (isOtherModel)
                {
                    state += STATE_ALARM_OTHER[sps[i].states][language];
                }
                else
                {
                    state += STATE_ALARM[sps[i].states][language];
                }
                sensor += TYPE_SENSOR[sps[i].sensorType][language];
                if (i == sps.Count - 1)
                {
                    break;
                }
                value += ",";
                unit += ",";
                state += ",";
                sensor += ",";
            }
            sqlHelper.NewTable(string.Format("INSERT INTO BH4HistoryData VALUES(NULL, '{0}', '{1}','{2}','{3}','{4}');", EscapeSql(value), EscapeSql(unit), EscapeSql(state), EscapeSql(sensor), EscapeSql(datetime)));
        }

        /// <summary>
        /// Writes one BH50HistoryData row. hostId goes in unquoted as a number, and the text fields
        /// go in quoted after EscapeSql.
        /// </summary>
        void DataBH50InSQLite(int hostId, string value, string unit, string state, string datetime)
        {
            sqlHelper.NewTable(string.Format("INSERT INTO BH50HistoryData VALUES (NULL, {0},'{1}','{2}','{3}','{4}');", hostId, EscapeSql(value), EscapeSql(unit), EscapeSql(state), EscapeSql(datetime)));
        }

        /// <summary>
        /// Doubles every single quote so the text can sit inside a quoted SQL literal. A null stays
        /// null, which string.Format prints as empty.
        /// </summary>
        private static string EscapeSql(string text)
        {
            return text == null ? null : text.Replace("'", "''");
        }

        /// <summary>
        /// Asks for confirmation in the current language, then sends a clear-record command only if
        /// the port is open. channelRead is reset to 0, and that value becomes the single parameter
        /// byte. If the port is closed, nothing is sent and channelRead is left unchanged.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show((new string[] { "确定要清除当前设备内的历史报警记录?", "確定要清除當前設備內的歷史報警記錄？", "Determine if you want to clear the historical alarms within the current device?" })[language],
                prompt[language],
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }
            if (this.serialPort.IsOpen)
            {
                channelRead = 0;
                CEK2016 cek = new CEK2016();
                byte[] param = new byte[1];
                param[0] = channelRead;
                byte[] cmd = cek.makePacket((int)EK2016PC2MAIN.E_P2M_TYPEID.E_P2M_TYPEID_COMM, (int)EK2016PC2MAIN.E_P2M_CMDID_COMM.E_P2M_CMDID_COMM_CLEAR_RECORD, param);
                writeData(cmd);
            }
        }

        /// <summary>
        /// Disposes the designer's components container when disposing is true, then lets the base
        /// Form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }//回收资源
    }
}
