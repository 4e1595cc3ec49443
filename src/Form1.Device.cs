/*
 * Runs the PC side of a request and reply exchange with a measuring device over a serial port, and
 * builds the grids that show its readings. Each request method sets readState, wraps a small
 * payload with CEK2016.makePacket and sends it through writeData. Each bOnComm reply handler
 * stores what it received and sends the next request, so a session moves from connect to device
 * info, then to per-channel parameters, then to per-channel record counts, then to every record of
 * every channel, and ends with disconnect. The shared fields channelRead, dataRead, channelCount
 * and channelParam carry the position in that chain between replies. timerX_Tick either polls live
 * channel readings or sends paged register reads to several hosts through sendCmd.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using DevComponents.DotNetBar.Controls;
using System.Threading;

namespace CallaRen
{
    public partial class Form1 : Form
    {

        /// <summary>
        /// 根据页面选择的通道数创建数传界面控件
        /// </summary>
        private void addTabSingle(DevComponents.DotNetBar.TabControl tabControl,out DataGridView grid, string tabText, int i)
        {

            // Builds one tab that holds a single read-only grid and hands that grid back through
            // the out parameter. The tab's six columns use headers from the language tables, and i
            // is appended to every control name.
            DataGridViewTextBoxColumn colIndex = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn colValue = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn colState = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn colUnit = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn colType = new DataGridViewTextBoxColumn();
            DataGridViewTextBoxColumn colTime = new DataGridViewTextBoxColumn();
            // 
            // colIndex
            // 
            colIndex.HeaderText = ID[language];
            // Both callers in bOnCommRetParam pass 1, so the two grids they build get the same
            // control names. Each caller reaches its grid through the out parameter, not by name.
            colIndex.Name = "colIndex" + i;

            // 
            // colValue
            // 
            colValue.ReadOnly = true;
            colValue.Width = 50;
            colValue.HeaderText = SHOW[language];
            colValue.Name = "colValue" + i;
            colValue.ReadOnly = true;
            colValue.Width = 80;
            // 
            // colState
            // 
            colState.HeaderText = STATE[language];
            colState.Name = "colState" + i;
            colState.ReadOnly = true;
            colState.Width = 80;
            // 
            // colUnit
            // 
            colUnit.HeaderText = UNIT[language];
            colUnit.Name = "colUnit" + i;
            colUnit.ReadOnly = true;
            colUnit.Width = 80;
            // 
            // colType
            // 
            colType.HeaderText = TYPE[language];
            colType.Name = "colType" + i;
            colType.ReadOnly = true;
            colType.Width = 80;
            // 
            // colTime
            // 
            colTime.HeaderText = TIME[language];
            colTime.Name = "colTime" + i;
            colTime.ReadOnly = true;
            colTime.Width = 200;
            // With Fill, the time column takes whatever width the other five fixed-width columns
            // leave over.
            colTime.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;


            // 
            // dataCh
            // 
            DataGridViewX dataChIns = new DataGridViewX();
            // grid is set before the grid is configured, so the caller gets the same DataGridViewX
            // instance that is placed inside the new tab panel below.
            grid = dataChIns;
            dataChIns.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // Cell positions follow this AddRange order, not the order the columns were declared:
            // 0 index, 1 value, 2 unit, 3 state, 4 type, 5 time. saveXdata's alarm rows and
            // bOnCommRetRecordData write cells by these positions, so reordering here moves data
            // into the wrong headers.
            dataChIns.Columns.AddRange(new DataGridViewColumn[] {
                colIndex,
                colValue,
                colUnit,
                colState,
                colType,
                colTime});
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = System.Drawing.SystemColors.Window;
            cellStyle.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
            cellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            dataChIns.DefaultCellStyle = cellStyle;
            // Because Dock is Fill, the Location and Size set below are only starting values, and
            // the grid stretches with its panel.
            dataChIns.Dock = System.Windows.Forms.DockStyle.Fill;
            dataChIns.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            dataChIns.Location = new System.Drawing.Point(1, 1);
            dataChIns.Name = "dataCh"+ i;
            dataChIns.RowTemplate.Height = 23;
            dataChIns.Size = new System.Drawing.Size(817, 484);
            dataChIns.TabIndex = 0;
            // tabRecordData tabControlPanel
            // 
            DevComponents.DotNetBar.TabControlPanel tabControlPanel = new DevComponents.DotNetBar.TabControlPanel();
            DevComponents.DotNetBar.TabItem tabItem = new DevComponents.DotNetBar.TabItem();
            // The grid goes inside a TabControlPanel, and that panel becomes the content of a new
            // TabItem.
            tabControlPanel.Controls.Add(dataChIns);
            tabControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            tabControlPanel.Location = new System.Drawing.Point(0, 28);
            tabControlPanel.Name = "tabControlPanel"+i;
            tabControlPanel.Padding = new System.Windows.Forms.Padding(1);
            tabControlPanel.Size = new System.Drawing.Size(819, 486);         
            tabControlPanel.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(179)))), ((int)(((byte)(231)))));
            tabControlPanel.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
            tabControlPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            tabControlPanel.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
            tabControlPanel.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right) | DevComponents.DotNetBar.eBorderSide.Bottom)));
            tabControlPanel.Style.GradientAngle = 90;
            tabControlPanel.TabIndex = 1;
            // The panel and the tab item point at each other through TabItem and AttachedControl,
            // which is how DotNetBar finds which panel to show for a tab.
            tabControlPanel.TabItem = tabItem;
            tabItem.AttachedControl = tabControlPanel;
            tabItem.Name = "tabItem" + i;
            tabItem.Text = tabText;

            // Both the tab and its panel have to be added to the tab control. The tab alone would
            // show a header with no grid behind it.
            tabControl.Tabs.Add(tabItem);
            tabControl.Controls.Add(tabControlPanel);
        }

        /// <summary>
        /// 计算校验和
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="length">数据长度</param>
        /// <returns></returns>
        private byte getXor(byte[] data,int length)
        {
            // XORs the first length bytes together. For example, {0x01, 0x02, 0x03} with length 3
            // gives 0x00, and length 0 returns 0. length must not exceed data.Length, or the
            // indexer throws.
            byte sum = 0;
            for (int i = 0; i < length; i++)
            { 
                sum^= data[i];
            }
            return sum;
        }
        /// <summary>
        /// Same XOR as the array overload, over a List. A length past Count throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private byte getXor(List<byte> data, int length)
        {
            byte sum = 0;
            for (int i = 0; i < length; i++)
            {
                sum ^= data[i];
            }
            return sum;
        }
        
        /// <summary>
        /// 读取设备信息
        /// </summary>
        private void readDataDevInfor()
        {
            readState = 2;
            // Only the device-info request is sent here. readState 2 tells readData to resend it
            // if it is triggered again before the reply arrives.
            CEK2016 cek = new CEK2016();
            byte[] data = new byte[1];
            data[0] = 1;
            byte[] cmd = cek.makePacket((int)EK2016PC2MAIN.E_P2M_TYPEID.E_P2M_TYPEID_COMM, (int)EK2016PC2MAIN.E_P2M_CMDID_COMM.E_P2M_CMDID_COMM_GET_DEVINFOR, data);
            writeData(cmd);
        }
        /// <summary>
        /// 连接设备
        /// </summary>
        private void readDataConnect()
        {
            // readState 0 makes readData resend the connect request. The device's reply goes to
            // bOnCommAckConnect, which moves on to the device-info request.
            readState = 0;
            CEK2016 cek = new CEK2016();
            byte[] data = new byte[1];
            data[0] = 1;
            byte[] cmd = cek.makePacket((int)EK2016PC2MAIN.E_P2M_TYPEID.E_P2M_TYPEID_COMM, (int)EK2016PC2MAIN.E_P2M_CMDID_COMM.E_P2M_CMDID_COMM_CONNECT, data);
            writeData(cmd);
        }
        /// <summary>
        /// 断开设备
        /// </summary>
        private void disConnect()
        {
            // The disconnect request carries a single 0 byte. The UI is reset
            // straight after the write, without waiting for bOnCommAckDisConnect.
            CEK2016 cek = new CEK2016();
            byte[] data = new byte[1];
            data[0] = 0;
            byte[] cmd = cek.makePacket((int)EK2016PC2MAIN.E_P2M_TYPEID.E_P2M_TYPEID_COMM, (int)EK2016PC2MAIN.E_P2M_CMDID_COMM.E_P2M_CMDID_COMM_DISCONNECT, data);
            writeData(cmd);

            // Invoke runs the reset on the UI thread and blocks the caller until it finishes.
            // iDeviceState is set to 2 so the status label shows sDeviceState[2] in the current
            // language. ChartInit and SetLanguage then rebuild the chart and the texts.
            this.Invoke(new EventHandler(delegate
            {
                buttonStartCollect.Enabled = true;
                ToolDevelopLogin.Enabled = true;
                groupScreen.Enabled = true;
                setBtnState(1);
                iDeviceState = 2;
                labelDevSta.Text = sDeviceState[iDeviceState][language];
                labelDevSta.ForeColor = Color.GreenYellow;
                ChartInit();
                SetLanguage();

            }));
        }
        /// <summary>
        /// 读取参数数据
        /// </summary>
        private void readDataParam()
        {
            // Asks for the parameters of channel channelRead. bOnCommRetParam stores them and
            // increments channelRead, so channelRead must be 0 when the chain starts;
            // bOnCommAckRetDevInfor sets it to 0 first.
            readState = 3;
            CEK2016 cek = new CEK2016();
            byte[] data = new byte[1];
            data[0] = channelRead;
            byte[] cmd = cek.makePacket((int)EK2016PC2MAIN.E_P2M_TYPEID.E_P2M_TYPEID_COMM, (int)EK2016PC2MAIN.E_P2M_CMDID_COMM.E_P2M_CMDID_COMM_GET_PARAM, data);
            writeData(cmd);
        }
        /// <summary>
        /// 读取通道数据个数
        /// </summary>
        private void readDataCount()
        {
            // GET_RECORD_NUMBER asks for the number of stored records on channel channelRead.
            // bOnCommRetRecordNumber walks through the channels in order.
            readState = 4;
            CEK2016 cek = new CEK2016();
            byte[] data = new byte[1];
            data[0] = channelRead;
            byte[] cmd = cek.makePacket((int)EK2016PC2MAIN.E_P2M_TYPEID.E_P2M_TYPEID_COMM, (int)EK2016PC2MAIN.E_P2M_CMDID_COMM.E_P2M_CMDID_COMM_GET_RECORD_NUMBER, data);
            writeData(cmd);

        }
        /// <summary>
        /// 读取记录数据
        /// </summary>
        private void readRecordData()
        {
            readState = 5;
            CEK2016 cek = new CEK2016();
            byte[] data = new byte[5];
            data[0] = channelRead;
            // The payload is the channel byte followed by the first four bytes of
            // BitConverter.GetBytes(dataRead), in the machine's byte order. On a little-endian
            // machine, channel 2 and record 5 give 02 05 00 00 00.
            Array.Copy(BitConverter.GetBytes(dataRead), 0, data, 1, 4);
            byte[] cmd = cek.makePacket((int)EK2016PC2MAIN.E_P2M_TYPEID.E_P2M_TYPEID_COMM, (int)EK2016PC2MAIN.E_P2M_CMDID_COMM.E_P2M_CMDID_COMM_GET_RECORD_DATA, data);
            writeData(cmd);
        }
        /// <summary>
        /// 读取实时数据
        /// </summary>
        private void readRuntimeData()
        {
            // When isRunTime is false, nothing is sent and readState stays as it was. That ends
            // the polling loop that bOnCommRetRunTimeData keeps going after every reply.
            if(isRunTime)
            {
                readState = 6;
                CEK2016 cek = new CEK2016();
                byte[] data = new byte[1];
                data[0] = channelRead;
                byte[] cmd = cek.makePacket((int)EK2016PC2MAIN.E_P2M_TYPEID.E_P2M_TYPEID_COMM, (int)EK2016PC2MAIN.E_P2M_CMDID_COMM.E_P2M_CMDID_COMM_GET_RUNTIME_DATA, data);
                writeData(cmd);
            }
        }

        /// <summary>
        /// 读取设备数据保存记录
        /// </summary>
        private void readDevRecordData()
        {
            // readState 8 has no case in readData's switch, so calling readData while in this
            // state sends nothing.
            readState = 8;
            CEK2016 cek = new CEK2016();
            // This payload has the same layout as readRecordData.
            byte[] data = new byte[5];
            data[0] = channelRead;
            Array.Copy(BitConverter.GetBytes(dataRead), 0, data, 1, 4);
            byte[] cmd = cek.makePacket((int)EK2016PC2MAIN.E_P2M_TYPEID.E_P2M_TYPEID_COMM, (int)EK2016PC2MAIN.E_P2M_CMDID_COMM.E_P2M_CMDID_COMM_GET_DEV_RECORD_DATA, data);
            writeData(cmd);
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        private void readData()
        {
            // Resends the request that matches the current stage, using the current channelRead
            // and dataRead. States 1, 7, 8 and any other value send nothing. bOnCommRetRecordData
            // relies on this: while readState is 5, it calls readData to request the next record.
            switch (readState)
            {
                case 0:
                    readDataConnect();
                    break;              
                case 2:
                    readDataDevInfor();
                    break;
                case 3:
                    readDataParam();
                    break;
                case 4:
                    readDataCount();
                    break;
                case 5:
                    readRecordData();
                    break;
                case 6:
                    readRuntimeData();
                    break;
                case 1:
                    break;
                case 7:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 获取设备通道参数
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool bOnCommRetParam(Byte[] param)
        {
            // Replies that arrive after every channel's parameters have been read are ignored, and
            // the method returns false.
            if (channelRead < channelCount)
            {
                // This check skips storing when channelParam is shorter than channelCount.
                // channelRead still advances either way, so the chain does not stall on that
                // channel.
                if (channelRead < channelParam.Length)
                {
                    channelParam[channelRead] = new ChannelParam();
                    channelParam[channelRead].bSetData(param);
                }
                channelRead++;
                int tabCount = 0;
                if (channelRead >= channelCount)
                {
                    // Invoke blocks this reply thread until the UI rebuild is done. The
                    // Thread.Sleep(100) inside it therefore pauses the UI thread, and the reply
                    // thread waits as well.
                    this.Invoke(new EventHandler(delegate
                    {
                        // channelParam.Count() is the array length, so it includes disabled
                        // channels, and dgvRtH has one slot for each. Only enabled channels get a
                        // tab, and tabCount counts those tabs separately from i.
                        int hcount = channelParam.Count();                       
                        countChn = hcount;
                        tabAlarmHistory.Tabs.Clear();
                        // The new dgv, dgvRtH and dgvRtA arrays have one null slot per channel.
                        // Only enabled channels are passed to addTab, and bOnCommAckClearRecord
                        // checks dgv slots for null before using them.
                        dgv = new DataGridView[hcount];
                        tabRuntimeHistory.Tabs.Clear();             
                        dgvRtH = new DataGridView[hcount];
                        tabRuntimeAlarm.Tabs.Clear();                        
                        dgvRtA = new DataGridView[hcount];

                        // These two placeholder grids are replaced at once by the out parameters
                        // of the two addTabSingle calls below.
                        dgvSingle = new DataGridView();
                        dgvRtASingle= new DataGridView();

                        for (int i = 0; i < hcount; i++)
                        {
                            ChannelParam cP = channelParam[i];
                            Dictionary<string, string> cdi = new Dictionary<string, string>();

                            if (cP.isEnable())
                            {
                                cdi["colChannel"] = cP.getChannel();
                                cdi["colChannel"] = cP.getChannel();
                                cdi["colCount"] = (recordCounts[i]).ToString();
                                cdi["colEnable"] = cP.isEnable().ToString();
                                cdi["colSensorType"] = TYPE_SENSOR[cP.getType()][language];

                                lstQasName.Add(TYPE_SENSOR[cP.getType()][language]);

                                cdi["colUnin"] = UNIN_VALUE[cP.getUnit()];
                                cdi["colDoutMask"] = DOUT_MASK[cP.getDoutMask()];
                                cdi["colAlarm1"] = cP.getAlarm1();
                                cdi["colAlarm2"] = cP.getAlarm2();
                                cdi["colRange"] = cP.getRange();
                                // ChnInfo is keyed by the channel's array index i, so disabled
                                // channels leave their keys unset. Tab positions instead come from
                                // the separate tabCount.
                                ChnInfo[i] = cdi;

                                addTab(tabRuntimeHistory, dgvRtH, cP, tabCount);
                                tabCount++;
                            }
                        }
                        // Alarm history and runtime alarms each get one shared grid for all
                        // channels. saveXdata writes every channel's alarm rows into dgvRtASingle,
                        // and bOnCommRetRecordData writes every record row into dgvSingle.
                        addTabSingle(tabAlarmHistory, out dgvSingle,sDeviceHisAlarm[language], 1);
                        addTabSingle(tabRuntimeAlarm, out dgvRtASingle, sDeviceRealAlarm[language], 1);
                        Thread.Sleep(100);
                    }));                  
                    // channelRead goes back to 0 so the record-count chain starts with channel 0.
                    // Step_readDevice marks that every channel's parameters have been read.
                    channelRead = 0;
                    Step_readDevice = true;

                    // This hands over the same array reference, so Form1AlarmHistory sees later
                    // changes to these ChannelParam objects, such as the counts set by vSetCount.
                    Form1AlarmHistory.channelParamAlarm = channelParam;


                    // When isReadData is false, for example after bOnCommAckDisConnect, the chain
                    // stops here and no further request is sent.
                    if (isReadData)
                    {
                        readDataCount();
                    }

                }
                else
                {
                    // For a channel that is not the last, the next parameter request goes out for
                    // the channel channelRead now points to.
                    if (isReadData)
                    {
                        readDataParam();
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 设备连接回应接口
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool bOnCommAckConnect(Byte[] param)
        {
            // The connect reply's payload is not read. Receiving any connect reply is enough to
            // move on to the device-info request.
            readDataDevInfor();
            return true;
        }
        /// <summary>
        /// 断开设备回应接口
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool bOnCommAckDisConnect(Byte[] param)
        {
            // isReadData is cleared on the UI thread. Every reply handler checks it before sending
            // its next request, so this halts the reading chain.
            this.Invoke(new EventHandler(delegate
            {
                isReadData = false;
                
            }));
            return true;
        }
        /// <summary>
        /// 读取设备信息回应接口
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool bOnCommAckRetDevInfor(Byte[] param)
        {

            // Expected layout: byte 0 is the version, byte 1 the channel count, and from offset 2
            // come DEV_TYPE_LENGTH bytes of ASCII model name. A reply shorter than 12 bytes
            // changes nothing and returns false.
            if (param.Length >= 12)
            {
                version = param[0x0];

                channelCount = param[0x01];

                // countNum has one slot per channel. bOnCommRetRecordNumber fills it at index
                // ChnCnt, not channelRead.
                countNum = new int[channelCount];

                for (int i = 0; i < channelCount; i++)
                {
                    // dLstHisData is not reallocated here, so it must already have at least
                    // channelCount slots. Each slot gets a fresh empty list.
                    dLstHisData[i] = new List<SPraHisData>();
                }
                Array.Copy(param, 0x02, devType, 0, DEV_TYPE_LENGTH);
                // The string keeps every byte of the fixed-length field, including any padding.
                // The model checks below use Contains, so a padded name still matches.
                string tempProType = Encoding.ASCII.GetString(devType);
                ProType = tempProType;
                P_version = version.ToString();
                // isOtherModel picks the over-range state code and alarm text table used
                // everywhere else. For these models a state of 6 shows as "HHHH" and texts come
                // from STATE_ALARM_OTHER; for other models the code is 4 and texts come from
                // STATE_ALARM.
                if (ProType.Contains("BH-4C") 
                    || ProType.Contains("K-600M") 
                    || ProType.Contains("K-600M_VOC") 
                    || ProType.Contains("K-600M_MOD")
                    || ProType.Contains("BH-4M")
                    || ProType.Contains("S-40")
                    || ProType.Contains("K10")
                    || ProType.Contains("K40")
                    || ProType.Contains("BT-S100"))
                {
                    isOtherModel = true;
                }
                else
                {
                    isOtherModel = false;
                }
                // The model's configuration is loaded on this reply thread before the channel
                // structures below are rebuilt.
                LoadConfigFromExcel(pathApp + "config.xls", getName(tempProType));
                P_channelCount = channelCount.ToString();
                P_type = tempProType;
                this.Invoke(new EventHandler(delegate
                {
                    labelProduce.Text = ProType;
                }));
                // The new array holds only nulls. bOnCommRetParam fills it one channel at a time
                // as the parameter replies arrive.
                channelParam = new ChannelParam[channelCount];

                // sps gets exactly one SPraData per channel so bOnCommRetRunTimeData can index
                // sps[iCh] for any iCh below channelCount. timerX_Tick walks this same list on
                // every tick.
                sps.Clear();
                for (int i = 0; i < channelCount; i++)
                {
                    sps.Add(new SPraData());
                }
                // praX is jagged, with channelCount rows of CollectCnt strings each.
                praX = new string[channelCount][];
                for(int j=0;j<channelCount;j++)
                {
                    praX[j] = new string[CollectCnt];
                }
                // The parameter chain starts at channel 0. bOnCommRetParam advances channelRead
                // until it reaches channelCount.
                channelRead = 0;
                readDataParam();
                return true;
            }
            return false;
        }

        private bool bOnCommAckSetBeep(Byte[] param)
        {
            // Reads the first payload byte without a length check, so param must hold at least one
            // byte.
            m_bBeep = param[0];
            return true;
        }


        /// <summary>
        /// 读取实时数据回应接口
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool bOnCommRetRunTimeData(Byte[] param)
        {

            // Expected 20-byte layout: 0 channel, 1 enable, 2 update, 3–6 float reading, 7–8
            // decimal places, 9–10 state, 11–12 sensor type, 13–14 unit, 15–18 float range, 19
            // beep flag. The multi-byte fields are read with BitConverter in the machine's byte
            // order.
            if (param.Length >= 20)
            {
                // Resetting iSendTimes tells timerX_Tick that the device is still answering. Only
                // replies of at least 20 bytes reset it.
                iSendTimes = 0;
                byte iCh = param[0x0];
                byte iEnable = param[0x01];
                byte iUpdate = param[0x02];
                Single iShow = BitConverter.ToSingle(param, 0x03);
               
                int iDoutMask = BitConverter.ToInt16(param, 0x07);
                int iStates = BitConverter.ToInt16(param, 0x09);
                int iSensorType = BitConverter.ToInt16(param, 0x0b);
                int iUnins = BitConverter.ToInt16(param, 0x0d);
                Single iRange = BitConverter.ToSingle(param, 0x0f);
                byte bBeep = param[0x13];
                m_bBeep = bBeep;
                if (iCh < channelCount)
                {

                    // iDoutMask picks the number of decimal places, from 0 to 6 through F0..F6,
                    // and any other value falls back to F0. For example, a reading of 12.345 with
                    // mask 2 shows "12.35".
                    string showText = "";
                    /*小数点的显示*/

                    if (iDoutMask == 0)
                    {
                        showText = string.Format("{0:F0}", iShow);
                    }
                    else if (iDoutMask == 1)
                    {
                      
                        showText = string.Format("{0:F1}", iShow);

                    }
                    else if (iDoutMask == 2)
                    {

                        showText = string.Format("{0:F2}", iShow);
                    }
                    else if (iDoutMask == 3)
                    {
                        showText = string.Format("{0:F3}", iShow);
                    }
                    else if (iDoutMask == 4)
                    {
                        showText = string.Format("{0:F4}", iShow);
                    }
                    else if (iDoutMask == 5)
                    {
                        showText = string.Format("{0:F5}", iShow);
                    }
                    else if (iDoutMask == 6)
                    {
                        showText = string.Format("{0:F6}", iShow);
                    }
                    else
                    {
                        showText = string.Format("{0:F0}", iShow);
                    }

                    // An over-range state replaces the number with "HHHH". The state code for this
                    // is 6 for the listed models and 4 for the rest.
                    if (isOtherModel)
                    {
                        if(iStates==6)
                        {
                            showText = "HHHH";
                        }
                    }
                    else
                    { 
                        if (iStates == 4)
                        {
                            showText = "HHHH";
                        }
                    }
                    // The parsed values are kept only while isCollect is set. Otherwise they are
                    // dropped, but polling still moves on to the next channel below.
                    if (isCollect)
                    {
                        SPraData sp = sps[iCh];
                        sp.channel = iCh;
                        sp.enable = iEnable;
                        sp.update = iUpdate;
                        sp.show = iShow;

                        sp.doutMask = iDoutMask;
                        sp.states = iStates;
                        sp.sensorType = iSensorType;
                        sp.unins = iUnins;
                        sp.range = iRange;
                        sp.bBeep = bBeep;
                        sp.strShow = showText;
                    }
                }
            }
            // The runtime poll cycles through channels whether or not the reply was valid. With 4
            // channels, channelRead goes 0, 1, 2, 3, 0. The channelCount check prevents a modulo
            // by zero before the device info is known.
            if (channelCount > 0)
            {
                channelRead++;
                channelRead %= (byte)channelCount;
                readRuntimeData();
            }
            return false;
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool bOnCommAckClearRecord(Byte[] param)
        {

            // Clearing goes one channel at a time. Each acknowledgment clears that channel's grid
            // and then sends the clear request for the next channel.
            if (dgv[channelRead] != null)
            {
                // The acknowledgment is taken to belong to channel channelRead, so channelRead
                // must be 0 when the first clear request is sent.
                dgv[channelRead].Rows.Clear();
            }
            channelRead++;
            if (channelRead < channelCount)
            {
                CEK2016 cek = new CEK2016();
                byte[] data = new byte[1];
                data[0] = channelRead;
                byte[] cmd = cek.makePacket((int)EK2016PC2MAIN.E_P2M_TYPEID.E_P2M_TYPEID_COMM, (int)EK2016PC2MAIN.E_P2M_CMDID_COMM.E_P2M_CMDID_COMM_CLEAR_RECORD, data);
                writeData(cmd);
            }
            else
            {
                // language indexes this three-entry array directly, so it must be 0, 1 or 2. The
                // message box appears once, after the last channel's acknowledgment.
                string[] doneText = { "数据清空成功", "數據清空成功", "Data emptying was completed successfully" };
                MessageBox.Show(doneText[language]);
            }
            return false;
        }
        /// <summary>
        /// 查询数据条数回应接口
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool bOnCommRetRecordNumber(Byte[] param)
        {
            // The record count is a 4-byte Int32 at offset 0. countNum is filled by ChnCnt, while
            // recordCounts and channelParam are filled by channelRead.
            if (param.Length >= 4)
            {
                // Replies that arrive after the last channel take the else branch below, which
                // restarts record reading from channel 0.
                if (channelRead < channelCount)
                {
                    int number = BitConverter.ToInt32(param, 0);
                    // ChnCnt is not reset in this method, so it must be 0 at the start of each
                    // count round. Otherwise it runs past the end of countNum, which has
                    // channelCount slots.
                    countNum[ChnCnt] = number;
                    ChnCnt++;
                    if (channelRead < channelCount)
                    {
                        recordCounts[channelRead] = number;
                    }

                    if (channelParam != null)
                    {
                        if (channelParam[channelRead] != null)
                        {
                            channelParam[channelRead].vSetCount(number);
                        }
                    }

                    // If the port is closed, channelRead does not advance and no further request
                    // is sent, so the chain stops on this channel.
                    if (serialPort.IsOpen)
                    {
                        channelRead++;
                        if (channelRead < channelCount)
                        {
                            if (isReadData)
                            {
                                readDataCount();
                            }
                        }
                        else
                        {
                            // Once every channel's count is known, record reading starts at
                            // channel 0 and record 0.
                            dataRead = 0;
                            channelRead = 0;
                            if (isReadData)
                            {
                                while (channelRead < channelCount)
                                {
                                    if (channelParam[channelRead].getCount() != 0)
                                    {
                                        break;
                                    }
                                    channelRead++;
                                }
                                channelRead = 0;

                                // This first record request always goes to channel 0. When that
                                // channel's count is 0, bOnCommRetRecordData treats the reply as
                                // finished and moves on to the next channel that has records.
                                readRecordData();
                            }
                        }
                    }
                }
                else
                {
                    // A count reply that arrives out of sequence restarts record reading from
                    // channel 0, record 0.
                    dataRead = 0;
                    channelRead = 0;
                    if (isReadData)
                    {
                        readRecordData();
                    }
                }
            }

            return false;
        }

        private void timerX_Tick(object sender, EventArgs e)
        {
            // 主机模式 对数据进行采集
            if (ProduceType == 1)
            {
                // iSendTimes counts ticks since the last valid runtime reply. If replies stop, the
                // second tick restarts polling at channel 0, and the third stops collecting and
                // monitoring through the two button handlers, then shows the break message.
                iSendTimes++;
                if (iSendTimes == 2)
                {
                    channelRead = 0;
                    readRuntimeData(); 
                }
                if(iSendTimes>=3)
                {
                    buttonStartCollect_Click(sender, e);
                    buttonStopMonitor_Click(sender, e);
                    MessageBox.Show(sDeviceBreak[language],prompt[language]);
                    return;
                }
                
                // datetimeQueue holds at most iChartNum timestamps. When a new timestamp pushes it
                // over, the oldest timestamp is dropped along with the head of every non-empty
                // queue in lstDataQueue, so the time axis and the data stay aligned.
                DateTime tickTime = DateTime.Now;
                datetimeQueue.Enqueue(tickTime);
                if (datetimeQueue.Count > iChartNum)
                {
                    datetimeQueue.Dequeue();
                    for (int i = 0; i < lstDataQueue.Count; i++)
                    {
                        if (lstDataQueue[i].Count != 0)
                        {
                            lstDataQueue[i].Dequeue();
                        }
                    }
                }

                // Grid, database and chart updates run on the UI thread. bAllNormal starts true,
                // and saveXdata clears it for any channel whose state is above 1.
                this.Invoke(new EventHandler(delegate
                {

                    // An exception anywhere in this block ends the tick's UI work without notice.
                    // The remaining channels, the database write and the alarm handling are
                    // skipped for that tick.
                    try
                    {
                        bAllNormal = true;

                        foreach (SPraData sp in sps)
                        {
                            saveXdata(sp);
                            UpdateQueueValue(sp);
                        }
                        // Every channel in this tick is stored under the same timestamp string,
                        // taken once when the tick started.
                        DataBH4InSQLite(tickTime.ToString("yyyy-MM-dd HH:mm:ss"));
                        // The X axis uses OLE Automation dates, and its maximum is set one second
                        // ahead of now, so the newest point is not drawn on the edge.
                        chart1.ChartAreas[0].AxisX.Maximum = DateTime.Now.AddSeconds(1).ToOADate();

                        // A playing alarm stops once AlarmCnt passes 3 ticks. It also stops as
                        // soon as a whole tick finds no channel in alarm.
                        if(AlarmOn)
                        {
                            if (AlarmPlaying)
                            {
                                AlarmCnt++;
                                if (AlarmCnt > 3)
                                {
                                    stopAlarm();                                    
                                }
                            }
                            if(AlarmPlaying&& bAllNormal)
                            {
                                stopAlarm();
                            }
                        }
                        
                    }
                    catch (Exception)
                    {
                       
                    }
                }));

            }
            else
            {
                // In host mode the tick does nothing while an automatic export is running. A
                // request is only built while getRev is set.
                if (AutoExport_Running) return;
                int stCur = 0;
                int chNum = 0;
                if (getRev)
                {
                    // pcnt is the page within host hcnt, and Pages[hcnt] is that host's page
                    // count. Going past the last page moves to the next host. Going past the last
                    // host wraps to host 0, and that full sweep is what advances AlarmCnt in this
                    // mode.
                    if (pcnt > Pages[hcnt] - 1)
                    {
                        pcnt = 0;
                        hcnt++;
                        if (hcnt > Hosts.Length - 1)
                        {
                            hcnt = 0;
                            if (AlarmPlaying)
                            {
                                AlarmCnt++;
                                if (AlarmCnt > 3)
                                {
                                    stopAlarm();
                                }
                            }               
                        }
                    }
                    // 调整出能够被25整除的通道数
                    if (pcnt == Pages[hcnt] - 1)
                    {
                        // Full pages cover chMax channels, and the last page covers the rest. With
                        // chMax 25 and 60 channels in 3 pages, the pages start at 0, 25 and 50 and
                        // read 25, 25 and 10 channels.
                        stCur = pcnt * chMax;
                        chNum = Hosts[hcnt] - stCur;
                    }
                    else if (pcnt < Pages[hcnt] - 1)
                    {
                        stCur = pcnt * chMax;
                        chNum = chMax;
                    }

                    // The queue is trimmed before the new time is added, so it can hold up to
                    // iChartNumGd + 1 entries.
                    if (datetimeQueueGd.Count > iChartNumGd)
                    {
                        datetimeQueueGd.Dequeue();
                    }
                    
                    datetimeQueueGd.Enqueue(DateTime.Now);
                    try
                    {
                        UpdateQueueValueGD(curHostId);
                    }
                    catch (Exception)
                    {

                    }
                    chart1.ChartAreas[0].AxisX.Maximum = DateTime.Now.AddSeconds(1).ToOADate();

                    // The read for the current page is sent, then pcnt advances, so the next tick
                    // asks for the following page.
                    sendCmd(hcnt, stCur, chNum, 0x03);
                    pcnt++;
                }

            }

            this.Invoke(new EventHandler(delegate
            {
              

            }));
        }

        /// <summary>
        /// 往RS485中写数据
        /// </summary>
        /// <param name="hostID"></param>
        /// <param name="stCH"></param>
        /// <param name="chNum"></param>
        /// <param name="cmd"></param>
        private void sendCmd(int hostID, int stCH, int chNum, byte cmd)
        {
            // revStartCh is the one-based number of the first channel requested, and revChNum the
            // number of channels. The reply handler has to match these.
            revStartCh = stCH + 1;
            revChNum = chNum;
            // Each channel takes 5 registers, so 10 channels request 50 registers.
            readLen = chNum * 5;// 计算待读物理字节
            // The reply holds 5 two-byte registers (10 bytes) per channel, plus the address,
            // function code, byte count and the 2-byte CRC.
            readByte = chNum * 10 + 5;// 总物理字节=设备型号+状态字+报警等级+采样时间+通道号+数据+通道屏蔽
            byte cmdLen = 8;// 发送数据的长度
            // The start register is the zero-based channel times 5. For example, hostID 0, stCH 25
            // and chNum 10 give slave address 1, start 125 (0x007D), count 50 (0x0032) and an
            // expected reply of 105 bytes.
            int saddr = stCH * 5;
            byte[] frame = new byte[cmdLen];
            sentAddress = (byte)(hostID + 1);
            sentFunction = cmd;
            // Frame layout: slave address, function code, start register high and low bytes,
            // register count high and low bytes, then the CRC.
            frame[0] = sentAddress;
            frame[1] = sentFunction;
            frame[2] = (byte)(saddr >> 8);
            frame[3] = (byte)(saddr & 0xff);
            frame[4] = (byte)(readLen >> 8);
            frame[5] = (byte)(readLen & 0xff);
            CRC tcrc = new CRC();
            // The CRC covers the first 6 bytes, and its high byte is placed first, at index 6.
            ushort crc = tcrc.GetCRC(frame, cmdLen - 2);
            frame[6] = (byte)(crc >> 8);
            frame[7] = (byte)(crc & 0xff);
            // With the port closed, nothing is sent, but the expected-reply fields above have
            // already been updated.
            if (serialPort.IsOpen)
            {
                serialPort.Write(frame, 0, cmdLen);
            }
        }
        /// <summary>
        /// Writes one live reading into that channel's history grid, into the shared alarm grid
        /// when the channel is in alarm, and into the ds structure.
        /// </summary>
        private void saveXdata(SPraData sp)
        {
            int rownum = 0;
            DateTime currentT = DateTime.Now;
            string v = sp.strShow +" "+ UNIN_VALUE[sp.unins];
            
            // After Rows.Add, RowCount also counts the grid's blank new-row line, so the row just
            // added is at RowCount − 2. After the first add, RowCount is 2, so row 0 gets the
            // number 1. This depends on the grid keeping that new-row line.
            dgvRtH[sp.channel].Rows.Add();
            if(isOtherModel)
            {
                if(sp.states==6)
                { 
                    v = "HHHH"; 
                }
            }
            else
            {            
                if (sp.states == 4)
                {
                    v = "HHHH";
                }
            }
            rownum = dgvRtH[sp.channel].RowCount;
            dgvRtH[sp.channel].Rows[rownum - 2].Cells[0].Value = rownum - 1;
            dgvRtH[sp.channel].Rows[rownum - 2].Cells[1].Value = v;
            if (isOtherModel)
            {
                dgvRtH[sp.channel].Rows[rownum - 2].Cells[2].Value = STATE_ALARM_OTHER[sp.states][language];
            }
            else
            {
                dgvRtH[sp.channel].Rows[rownum - 2].Cells[2].Value = STATE_ALARM[sp.states][language];
            }
            dgvRtH[sp.channel].Rows[rownum - 2].Cells[3].Value = currentT.ToString("yyyy/MM/dd HH:mm:ss");
            dgvRtH[sp.channel].FirstDisplayedScrollingRowIndex = rownum - 2;
            // Any state above 1 counts as an alarm. The sound starts only if AlarmOn is set and
            // nothing is playing yet, and AlarmCnt starts again from 0 for timerX_Tick.
            if (sp.states > 1)//报警
            {
                if(AlarmOn)
                {
                    if (!AlarmPlaying)
                    {
                        playAlarm();
                        AlarmCnt = 0;
                    }
                }

                bAllNormal=false;
   
                // The alarm row uses the cell positions from addTabSingle: number, value, unit,
                // state, sensor type, time. It takes its position with the same RowCount − 2 rule.
                dgvRtASingle.Rows.Add();
                string val = "";
                rownum = dgvRtASingle.RowCount;
                val  = sp.strShow;
                if (isOtherModel)
                {
                    if (sp.states == 6)
                    {
                        val = "HHHH";
                    }
                }
                else
                {
                    if (sp.states == 4)
                    {
                        val = "HHHH";
                    }
                }
                dgvRtASingle.Rows[rownum - 2].Cells[0].Value = rownum - 1;
                dgvRtASingle.Rows[rownum - 2].Cells[1].Value = val;
                dgvRtASingle.Rows[rownum - 2].Cells[2].Value = UNIN_VALUE[sp.unins];
                if (isOtherModel)
                {
                    dgvRtASingle.Rows[rownum - 2].Cells[3].Value = STATE_ALARM_OTHER[sp.states][language];

                }
                else
                {
                    dgvRtASingle.Rows[rownum - 2].Cells[3].Value = STATE_ALARM[sp.states][language];
                }
                dgvRtASingle.Rows[rownum - 2].Cells[4].Value = TYPE_SENSOR[sp.sensorType][language];
                dgvRtASingle.Rows[rownum - 2].Cells[5].Value = currentT.ToString("yyyy/MM/dd HH:mm:ss");
                dgvRtASingle.FirstDisplayedScrollingRowIndex = rownum - 2;
            }

            // Past maxline rows, the channel's history grid is emptied, and row numbering starts
            // again at 1.
            if (dgvRtH[sp.channel].Rows.Count > maxline)
            {
                dgvRtH[sp.channel].Rows.Clear();
                dgvRtH[sp.channel].Refresh();
                dgvRtH[sp.channel].Update();
                GC.Collect();
                firstDT = DateTime.Now;                   
            }
         
            /* 获取通道数据到配额*/                
            int hostID = 1; // 主机赋值

            int nliv = 0;
            int cid = 1;
            // The value is taken from the reading, not its text, which is "HHHH" over range.
            // The value is stored ×10, so 12.3 becomes 123.
            int scaledValue = (int)(sp.show * 10);  // 通道值

            // Because hostID is 1, every reading goes into ds.hss[0] at the slot for its channel,
            // with cid 1 and nliv 0. sta keeps the raw state code.
            if (ds != null)
            {
                ds.hss[hostID-1].chs[sp.channel].cid = cid;
                ds.hss[hostID-1].chs[sp.channel].val = scaledValue;
                // dot is the decimal-place count plus one, so mask 2 stores 3.
                ds.hss[hostID-1].chs[sp.channel].dot = sp.doutMask + 1;
                ds.hss[hostID-1].chs[sp.channel].uni = sp.unins;
                ds.hss[hostID-1].chs[sp.channel].nliv = nliv;
                ds.hss[hostID-1].chs[sp.channel].sta = sp.states;

            }

        }

        private bool bOnCommRetRecordData(Byte[] param)
        {


            // param[0] is read before any length check, so the reply must hold at least one byte.
            byte iChnIndex = param[0x0];

            // Every call starts with dgvSingle, so each record row goes into that one shared
            // history grid. The dgv[channelRead] taken further down is used only for the clear.
            DataGridView dataCh = dgvSingle;
            if (channelRead < channelCount)
            {
                if (dataRead < channelParam[channelRead].getCount())
                {
                    if (param.Length >= 14)
                    {
                        // Expected layout: 0 channel, 1–4 record number, 5–6 unsigned value ×10, 7
                        // state, then one byte each for year (offset from 2000), month, day, hour,
                        // minute and second. A raw value of 123 shows as 12.3.
                        Int32 tCount = BitConverter.ToInt32(param, 0x01);
                        UInt16 chValue = BitConverter.ToUInt16(param, 0x05);
                        byte states = param[7];
                        byte year = param[8];
                        byte month = param[9];
                        byte day = param[10];
                        byte hour = param[11];
                        byte minute = param[12];
                        byte second = param[13];
                        int index = 0;
                        // Invoke is synchronous, so index holds the new row's position before the
                        // second Invoke below fills that row.
                        this.Invoke(new EventHandler(delegate
                        {
                            if (dataCh != null)
                            {
                                index = dataCh.Rows.Add();
                            }
                        }));

                        string strShow = "";
                        // The number format comes from the channel named in the reply, iChnIndex.
                        // The unit and sensor type below come from channelRead.
                        string format = pszFormat1[channelParam[iChnIndex].doutMask];
                        float value = chValue / 10.0f;
                        strShow = string.Format(format, value);
                        if(isOtherModel)
                        {
                            if(states==6)
                            {
                                strShow = "HHHH";
                            }
                        }
                        else
                        {
                            if (states == 4)
                            {
                                strShow = "HHHH";
                            }
                        }
                        // The year byte is added to 2000 and every field is zero-padded, giving
                        // the yyyy/MM/dd HH:mm:ss form.
                        string time = string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2}", year + 2000, month, day, hour, minute, second);
                        this.Invoke(new EventHandler(delegate
                        {
                            if (dataCh != null)
                            {
                                dataCh.Rows[index].Cells[0].Value = (index + 1);
                                dataCh.Rows[index].Cells[1].Value = strShow;
                                dataCh.Rows[index].Cells[2].Value = UNIN_VALUE[channelParam[channelRead].getUnit()];
                                if (isOtherModel)
                                {
                                    dataCh.Rows[index].Cells[3].Value = STATE_ALARM_OTHER[states][language];
                                }
                                else
                                {
                                    dataCh.Rows[index].Cells[3].Value = STATE_ALARM[states][language];
                                }
                            dataCh.Rows[index].Cells[4].Value = TYPE_SENSOR[channelParam[channelRead].getType()][language];
                            dataCh.Rows[index].Cells[5].Value = time;
                            
                            }
                        }));
                        // The same record is also kept as a dictionary for later use. Its ID is
                        // the device's zero-based record number plus one.
                        Dictionary<string, string> cdi = new Dictionary<string, string>();

                        cdi["ID"] = (tCount + 1).ToString();
                        cdi["SHOW"] = strShow;
                        cdi["UNIT"] = UNIN_VALUE[channelParam[channelRead].getUnit()];
                        if (isOtherModel)
                        {
                            cdi["STATE"] = STATE_ALARM_OTHER[states][language];
                        }
                        else
                        {
                            cdi["STATE"] = STATE_ALARM[states][language];
                        }
                        cdi["TYPE"] = TYPE_SENSOR[channelParam[channelRead].getType()][language];
                        cdi["TIME"] = time;
                        // countRead runs on across all channels and is not reset in this method,
                        // so each record gets its own slot in HistoryAlarmInfo.
                        HistoryAlarmInfo[countRead] = cdi;
                        countRead++;
                    }
                }
            }

            // Decides what comes next: another record from the same channel, the first record of
            // the next channel that has any, or the end of the session.
            Boolean isSendRecord = false;
            Boolean isNext = false;
            if (channelRead < channelCount)
            {
                if (dataRead < channelParam[channelRead].getCount())
                {
                    // With a count of 3, the replies come for records 0, 1 and 2. After the third,
                    // dataRead reaches 3 and the method moves to the next channel.
                    dataRead++;
                    if (dataRead >= channelParam[channelRead].getCount())
                    {
                        isNext = true;
                    }
                    else
                    {
                        isSendRecord = true;
                    }
                }
                else
                {
                    isNext = true;
                }
            }
            else
            {
                isNext = true;
            }
            if (isNext)
            {
                channelRead++;
                // Channels with no records are skipped. The first channel with records has its
                // grid cleared and starts again at record 0.
                while (channelRead < channelCount)
                {
                    if (channelParam[channelRead].getCount() == 0)
                    {
                        channelRead++;

                    }
                    else
                    {
                        dataCh = dgv[channelRead];
                        this.Invoke(new EventHandler(delegate
                        {
                            if (dataCh != null)
                            {
                                dataCh.Rows.Clear();
                            }
                        }));

                        isSendRecord = true;
                        dataRead = 0;
                        break;
                    }

                }
                // After the last channel, the timer stops, the receive window is closed on the UI
                // thread, and disConnect sends the disconnect request and resets the controls.
                if (channelRead >= channelCount)
                {
                    isSendRecord = false;

                    timer.Stop();
                    this.Invoke(new EventHandler(delegate
                    {
                        if (formRecv != null)
                        {
                            formRecv.Close();
                        }
                        formRecv = null;
                    }));
                    disConnect();
                }
            }
            if (isSendRecord)
            {
                // readState is still 5 from readRecordData, so readData requests record dataRead
                // of channel channelRead.
                readData();
            }
            return false;
        }
    }
}
