/*
 * Sends a chosen .bin firmware image to a device over the serial port owned by Form1.frmMain, and
 * can launch a separate updater program. Choosing a file loads the whole image into allByteFile
 * and reads a version string from its tail. Opening the port enables the start button, which sends
 * a 135-byte header packet and resets shared flags on Form1.frmMain. Once StartTimer runs, each
 * tick either sends the next 1024-byte data packet when isUpdateSuccessSign is set, or resends the
 * current one. After the final empty packet, a tick without that flag finishes the update and
 * stores the new version in the config file.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.Drawing;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.IO.Ports;

namespace CallaRen
{
    public partial class FormUpgrade : Form
    {
        /// <summary>
        /// Byte length of the selected file, also sent as decimal text in the header packet; reset
        /// to 0 when the file is rejected.
        /// </summary>
        public long fileSize =0;
        /// <summary>
        /// Whole image held in memory; null means no usable file is loaded, and button_start_Click
        /// then does nothing.
        /// </summary>
        private byte[] allByteFile;
        /// <summary>
        /// Kept from the last selection and closed before another file is opened.
        /// </summary>
        private FileStream fs;    //定义一个文件流对象
        private BinaryReader reader;   //定义一个二进制文件读取对象

        public string fileName = "";     //文件名字
        public string version = "";//文件版本
        /// <summary>
        /// allPackage counts 1024-byte data packets, and curPackage is the packet in progress: 0 is
        /// the header, 1..allPackage are data, and allPackage + 1 is the closing empty packet.
        /// </summary>
        public int allPackage = 0;
        public int curPackage = 0;

        /// <summary>
        /// Win32 call that starts a program from a command line; used only by
        /// button_up_start_Click.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int WinExec(string exeName, int operType); 

        public FormUpgrade()
        {
            InitializeComponent();
            textBox_curv.Text = Form1.P_version;
            label_updatePro.BackColor = Color.Transparent;
            // The errInfo result of LoadLanguage is not checked; setLanguage runs afterwards, so
            // the texts it sets are the ones left on those controls.
            MultiLanguage.LoadLanguage(this , out string errInfo);
            setLanguage(Form1.language);
        }

        private void button_start_Click(object sender, EventArgs e)
        {
            // An upload needs both an open port and a loaded image; otherwise the click returns
            // silently.
            if (Form1.frmMain.serialPort.IsOpen == false)
            {
                return;
            }
            if (allByteFile == null)
            {
                return;
            }
            curPackage = 0;
            // Header layout: byte 0 is 0x01, bytes 1-2 are packet number 0, bytes 3-4 are its
            // complement 0xFFFF, bytes 5-132 are a 128-byte payload, and bytes 133-134 hold the
            // CRC.
            byte[] sendVersonPackage = new byte[135];
            byte[] dataPackage = new byte[128];
            byte[] fileNameByte = System.Text.Encoding.Default.GetBytes(fileName);
            byte[] fileVersionByte = System.Text.Encoding.Default.GetBytes(version);
            byte[] fileSizeByte = System.Text.Encoding.Default.GetBytes(fileSize.ToString());

            sendVersonPackage[0] = 0x01;
            sendVersonPackage[1] = 0x00;
            sendVersonPackage[2] = 0x00;
            sendVersonPackage[3] = 0xFF;
            sendVersonPackage[4] = 0xFF;

            // Payload is name, NUL, size as text, NUL, version, with zeros after. For "a.bin",
            // size 2500 and a 20-char version, that is 5+1+4+1+20 = 31 bytes. A longer total than
            // 128 makes Array.Copy throw.
            Array.Copy(fileNameByte, 0, dataPackage, 0, fileNameByte.Length);
            dataPackage[fileNameByte.Length] = 0x00;
            Array.Copy(fileSizeByte, 0, dataPackage, fileNameByte.Length + 1, fileSizeByte.Length);
            dataPackage[fileNameByte.Length + 1 + fileSizeByte.Length] = 0x00;
            Array.Copy(fileVersionByte, 0, dataPackage, fileNameByte.Length + fileSizeByte.Length + 2, fileVersionByte.Length);

            CRC crc = new CRC();
            // The CRC covers all 128 payload bytes including the zero padding, and is stored high
            // byte first.
            ushort usData = crc.Cal_CRC16(dataPackage);

            Array.Copy(dataPackage, 0, sendVersonPackage, 5, 128);

            sendVersonPackage[133] = (byte)(usData >> 8);
            sendVersonPackage[134] = (byte)(usData & 0x00ff);

            // These flags live on Form1.frmMain. timer_start_Tick advances only when
            // isUpdateSuccessSign is true, so it is cleared here before the header goes out.
            Form1.frmMain.isStartUpdateLowerSoft = true;

            Form1.frmMain.isFirstSendUpdatePackage = true;
            Form1.frmMain.isUpdateSuccessSign = false;
            Form1.frmMain.isLastSendUpdatePackage = false;

            // A 2500-byte file gives 2500 / 1024 + 1 = 3 packets, holding 1024, 1024 and 452
            // bytes.
            allPackage = allByteFile.Length / 1024 + 1;
            curPackage = 0;

            // 135 bytes go out as 135 / 64 + 1 = 3 writes of 64 bytes. The last carries 135 % 64 =
            // 7 real bytes followed by 57 zeros, so 192 bytes are written.
            for (int i = 0; i < (sendVersonPackage.Length / 64 + 1); i++)
            {
                byte[] temByte = new byte[64];
                if (i == (sendVersonPackage.Length / 64))
                {
                    Array.Copy(sendVersonPackage, 64 * i, temByte, 0, sendVersonPackage.Length % 64);
                }
                else
                {
                    Array.Copy(sendVersonPackage, 64 * i, temByte, 0, 64);
                }
                Form1.frmMain.writeData(temByte);
                // Runs on the UI thread, so each 10 ms pause blocks the form.
                Thread.Sleep(10);
            }

            button_start.Enabled = false;
            button_stop.Enabled = true;
        }

        private void button_fileSelect_Click(object sender, EventArgs e)
        {
            // Text tables are indexed by Form1.language, so only 0, 1 and 2 are valid there.
            string[] selectTitle ={ "请选择升级文件","請選擇升級文件","Please select an upgrade file" };
            string[] selectError = { "升级文件选择错误", "升級文件選擇錯誤", "Upgrade file selection error"};
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "bin files (*.bin)|*.bin";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Title = selectTitle[Form1.language];
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                textBox_fileName.Text = openFileDialog.FileName;
                fileName = openFileDialog.SafeFileName;
                if (fs != null)
                {
                    fs.Close();
                }
                if (reader != null)
                {
                    reader.Close();
                }
                fs = new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read);  //创建文件流对象
                reader = new BinaryReader(fs);  //创建二进制阅读对象
                fileSize = fs.Length;
                // Reads the whole file at once; closing the BinaryReader also closes fs.
                allByteFile = reader.ReadBytes((int)fileSize);
                reader.Close();

                byte[] versionByte = new byte[20];
                // The version is taken from the last 17 bytes of the file; a shorter file leaves the
                // buffer zero and is refused below. The three unused bytes in the 20-byte buffer
                // stay zero and end up in the string.
                if (fileSize >= 17)
                    Array.Copy(allByteFile, fileSize - 17, versionByte, 0, 17);

                // The 20 bytes become a 20-character string. A file is accepted only if a 'V'
                // appears in that tail.
                version = System.Text.Encoding.ASCII.GetString(versionByte);
                if (version.Contains("V") == false)
                {
                    MessageBox.Show(selectError[Form1.language]);
                    fileSize = 0;
                    fileName = "";
                    if (fs != null)
                    {
                        fs.Close();
                    }
                    if (reader != null)
                    {
                        reader.Close();
                    }
                    allByteFile = null;
                    return;
                }
                // Keeps only the text between the first 'V' and any next 'V'. For a tail
                // "FW_V1.2.3", textBox_newv shows "V1.2.3" plus the trailing zero characters.
                string[] versionParts = version.Split('V');
                textBox_newv.Text = "V" + versionParts[1]; 

            }
        }

        private void button_stop_Click(object sender, EventArgs e)
        {
            string[] confirmText ={ "确定要停止更新软件版本吗？","確定要停止更新軟件版本嗎？", "Are you sure you want to stop updating the software version?"};
            string[] stoppedText = { "停止更新成功", "更新失敗", "Stop the update successfully" };
            if (MessageBox.Show(confirmText[Form1.language], Form1.prompt[Form1.language], MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                // Stopping only halts the timer and resets local counters and the two flags;
                // nothing is sent to the device, and button_stop stays enabled.
                StopTimer();

                progressBar_u.Value = 0;

                label_updatePro.Text = "0%";

                allPackage = 0;
                curPackage = 0;

                Form1.frmMain.isUpdateSuccessSign = false;
                Form1.frmMain.isStartUpdateLowerSoft = false;

                button_start.Enabled = true;
                MessageBox.Show(stoppedText[Form1.language], Form1.prompt[Form1.language]);

            }
        }

        private void timer_start_Tick(object sender, EventArgs e)
        {
            // The flag is consumed here, so each acknowledgement moves the upload forward by
            // exactly one packet.
            if (Form1.frmMain.isUpdateSuccessSign)
            {
                Form1.frmMain.isUpdateSuccessSign = false;
                curPackage = curPackage + 1;
                byte[] sendDataPackage = null; 
                CRC crc = new CRC();
                // Closing packet: same layout as the header, but with an all-zero payload and its
                // CRC.
                if (curPackage == (allPackage + 1))
                {
                    sendDataPackage = new byte[135];
                    byte[] dataPackage = new byte[128];
                    sendDataPackage[0] = 0x01;
                    sendDataPackage[1] = 0x00;
                    sendDataPackage[2] = 0x00;
                    sendDataPackage[3] = 0xFF;
                    sendDataPackage[4] = 0xFF;

                    ushort usData = crc.Cal_CRC16(dataPackage);

                    Array.Copy(dataPackage, 0, sendDataPackage, 5, 128);
                    sendDataPackage[133] = (byte)(usData >> 8);
                    sendDataPackage[134] = (byte)(usData & 0x00ff);

                    Form1.frmMain.isLastSendUpdatePackage = true;
                }
                else if (curPackage <= allPackage)
                {
                    sendDataPackage = new byte[1031];
                    // Bytes past the end of the image stay 0x1A; in the 2500-byte example, packet
                    // 3 has 452 file bytes and 572 padding bytes.
                    byte[] dataPackage = Enumerable.Repeat((byte)0x1A, 1024).ToArray();
                    if (curPackage == allPackage)
                    {
                        Array.Copy(allByteFile, (curPackage - 1) * 1024, dataPackage, 0, allByteFile.Length - (curPackage - 1) * 1024);
                    }
                    else
                    {
                        Array.Copy(allByteFile, (curPackage - 1) * 1024, dataPackage, 0, 1024);
                    }

                    sendDataPackage[0] = 0x02;
                    sendDataPackage[1] = (byte)(curPackage >> 8);
                    sendDataPackage[2] = (byte)(curPackage & 0x00ff); 
                    // The one's complement of the number, e.g. packet 3 is 0x0003, giving 0xFFFC.
                    ushort invercurPackage = (ushort)~curPackage;
                    sendDataPackage[3] = (byte)(invercurPackage >> 8);
                    sendDataPackage[4] = (byte)(invercurPackage & 0x00ff);

                    ushort usData = crc.Cal_CRC16(dataPackage);
                    Array.Copy(dataPackage, 0, sendDataPackage, 5, 1024);
                    sendDataPackage[1029] = (byte)(usData >> 8);
                    sendDataPackage[1030] = (byte)(usData & 0x00ff);
                }
                else
                {
                    // Past the closing packet, nothing more is sent; the flag has already been
                    // cleared.
                    return;
                }
                // File names containing "S-40" get each packet in one write. Others get 1031 / 64
                // + 1 = 17 writes of 64 bytes, the last holding 7 real bytes.
                if(fileName.Contains("S-40"))
                {
                    Form1.frmMain.writeData(sendDataPackage);
                }
                else
                {
                    for (int i = 0; i < (sendDataPackage.Length / 64 + 1); i++)
                    {
                        byte[] temByte = new byte[64];
                        if (i == (sendDataPackage.Length / 64))
                        {
                            Array.Copy(sendDataPackage, 64 * i, temByte, 0, sendDataPackage.Length % 64);
                        }
                        else
                        {
                            Array.Copy(sendDataPackage, 64 * i, temByte, 0, 64);
                        }
                        Form1.frmMain.writeData(temByte);
                        Thread.Sleep(10);
                    }
                }

                // Integer percent: with 3 packets, ticks give 33, 66, 100, then 4*100/3 = 133 for
                // the closing packet, clamped to 100 because ProgressBar rejects values above its
                // Maximum.
                int value = curPackage * 100 / allPackage;
                if (value > 100)
                {
                    value = 100;
                }
                progressBar_u.Value = value;
                label_updatePro.Text = value + "%";
            }
            else
            {
                // With no new acknowledgement after the closing packet has been sent, the upload
                // counts as finished.
                if(curPackage >= (allPackage + 1))
                {
                    StopTimer();
                    // The queued delegate copies the new version into Form1.P_version, the
                    // current-version box and the config file's Main/VERSION key.
                    this.BeginInvoke((EventHandler)(delegate
                    {
                        Form1.P_version = textBox_newv.Text;
                        textBox_curv.Text = textBox_newv.Text;
                        IniFiles iniFiles = new IniFiles(Form1.frmMain.configFile);
                        iniFiles.IniWriteValue("Main" , "VERSION", Form1.P_version);
                    }));
                    string[] doneText = { "更新完成", "更新完成", "Update has success" };
                    MessageBox.Show(doneText[Form1.language], Form1.prompt[Form1.language]);
                    button_start.Enabled = true;
                    return;
                }

                // No acknowledgement yet, so the packet for the unchanged curPackage is rebuilt
                // and sent again.
                if (curPackage <= allPackage)
                {
                    byte[] sendDataPackage = new byte[1031];
                    byte[] dataPackage = Enumerable.Repeat((byte)0x1A, 1024).ToArray();
                    if (curPackage == allPackage)
                    {
                        Array.Copy(allByteFile, (curPackage - 1) * 1024, dataPackage, 0, allByteFile.Length - (curPackage - 1) * 1024);
                    }
                    else
                    {
                        Array.Copy(allByteFile, (curPackage - 1) * 1024, dataPackage, 0, 1024);
                    }

                    sendDataPackage[0] = 0x02;
                    sendDataPackage[1] = (byte)(curPackage >> 8);
                    sendDataPackage[2] = (byte)(curPackage & 0x00ff);
                    ushort invercurPackage = (ushort)~curPackage;
                    sendDataPackage[3] = (byte)(invercurPackage >> 8);
                    sendDataPackage[4] = (byte)(invercurPackage & 0x00ff);

                    CRC temCRC = new CRC();
                    ushort usData = temCRC.Cal_CRC16(dataPackage);
                    Array.Copy(dataPackage, 0, sendDataPackage, 5, 1024);
                    sendDataPackage[1029] = (byte)(usData >> 8);
                    sendDataPackage[1030] = (byte)(usData & 0x00ff);

                    if (fileName.Contains("S-40"))
                    {
                        Form1.frmMain.writeData(sendDataPackage);
                    }
                    else
                    {
                        for (int i = 0; i < (sendDataPackage.Length / 64 + 1); i++)
                        {
                            byte[] temByte = new byte[64];
                            if (i == (sendDataPackage.Length / 64))
                            {
                                Array.Copy(sendDataPackage, 64 * i, temByte, 0, sendDataPackage.Length % 64);
                            }
                            else
                            {
                                Array.Copy(sendDataPackage, 64 * i, temByte, 0, 64);
                            }
                            Form1.frmMain.writeData(temByte);
                            Thread.Sleep(10);
                        }
                    }

                    int value = curPackage * 100 / allPackage;
                    if (value > 100)
                    {
                        value = 100;
                    }
                    progressBar_u.Value = value;
                    label_updatePro.Text = value + "%";
                }
                else
                {
                    StopTimer();
                    string[] failedText = { "更新失败", "更新失敗", "Update has failed" };
                    MessageBox.Show(failedText[Form1.language], Form1.prompt[Form1.language]);
                }
            }
        }

        /// <summary>
        /// "S-40" files use a shorter 500 ms tick; others use 800 ms, matching the designer
        /// default.
        /// </summary>
        public void StartTimer()
        {
            if(fileName.Contains("S-40"))
            {
                timer_start.Interval = 500;
            }
            else
            {
                timer_start.Interval = 800;
            }
            timer_start.Start();
        }

        public void StopTimer()
        {
            timer_start.Stop();
        }

        /// <summary>
        /// Disables both upload buttons; button_com_Click and button_stop_Click re-enable
        /// button_start.
        /// </summary>
        public void ViewButton()
        {
            button_start.Enabled = false;
            button_stop.Enabled = false;
        }

        /// <summary>
        /// Only shows a message; e.Cancel is left unset, so the form still closes while an upload
        /// runs.
        /// </summary>
        private void FormUpgrade_FormClosing(object sender, FormClosingEventArgs e)
        {
            string[] waitText ={ "等待更新完成" , "等待更新完成", "Wait for the updates to complete" };
            if (Form1.frmMain.isStartUpdateLowerSoft == true)
            {
                MessageBox.Show(waitText[Form1.language], Form1.prompt[Form1.language]);
            }
        }

        /// <summary>
        /// The second WinExec argument, 1, is the normal show-window state; the return value is not
        /// checked.
        /// </summary>
        private void button_up_start_Click(object sender, EventArgs e)
        {
            // The updater is looked up in the program's folder; the path is quoted, as it may hold
            // spaces.
            WinExec("\"" + Application.StartupPath + "\\BHv2AutoUpdate.exe\"", 1);
        }

        /// <summary>
        /// Each Form1 table is indexed by the same language number as the local text arrays.
        /// </summary>
        public void setLanguage(int language)
        {
            xtraTabPage_lower.Text = Form1.sxtraTabPagelower[language];
            label2.Text = Form1.slabel2[language];
            label3.Text = Form1.slabel3[language];
            label6.Text = Form1.slabel6[language];
            label1.Text = Form1.slabel1[language];
            label4.Text = Form1.slabel4[language];
            label5.Text = Form1.slabel5[language];
            button_fileSelect.Text = Form1.sbuttonfileSelect[language];
            button_start.Text = Form1.sbuttonstart[language];
            button_stop.Text = Form1.sbutton_stop[language];
            xtraTabPage_upper.Text = Form1.sxtraTabPage_upper[language];
            button_up_start.Text = Form1.sbutton_up_start[language];
        }

        private void FormUpgrade_Load(object sender, EventArgs e)
        {
            // Host-program versions come from Form1.frmMain fields, filled in each time the form
            // loads.
            textBox_cur.Text = Form1.frmMain.versionCur;
            textBox_versionNew.Text = Form1.frmMain.versionNew;
        }

        private void button_com_Click(object sender, EventArgs e)
        {
            string[] checkPortText ={ "请检查串口！", "請檢查串口！" , "Please check the serial port!"};
            string[] openedText = { "打开成功！", "打開成功！", "Open successfully!" };
            string[] openPortText = { "打开串口！", "打開串口！", "Open the serial port!"};
            string[] closePortText = { "关闭串口！", "關閉串口！", "Close the serial port!"};
            // The toggle follows Form1.isConnectCom rather than serialPort.IsOpen, so the two can
            // differ if the port is opened or closed elsewhere.
            if (Form1.isConnectCom == true)
            {
                button_com.Text = openPortText[Form1.language];
                try
                {
                    Form1.frmMain.serialPort.Close();
                }
                catch
                {
                    MessageBox.Show(checkPortText[Form1.language]);
                }
                
                Form1.isConnectCom = false;
            }
            else
            {
                // An already open port is closed first so the port name and baud rate can be set
                // again.
                if (Form1.frmMain.serialPort.IsOpen == true)
                {
                    try
                    {
                        Form1.frmMain.serialPort.Close();
                    }
                    catch
                    {
                        MessageBox.Show(checkPortText[Form1.language]);
                    }
                }
                if (Form1.frmMain.serialPort.IsOpen == false)
                {
                    string portNumber ;
                    try
                    {
                        // With no port selected, SelectedItem is null and ToString throws, so the
                        // click just returns.
                        portNumber = Form1.frmMain.comboSelectCom.SelectedItem.ToString();
                    }
                    catch
                    {
                        return;
                    }
                    if (portNumber.Length > 0)
                    {
                        // isConnectCom is set before Open and cleared again, with a message, if
                        // Open throws.
                        Form1.isConnectCom = true;
                        Form1.frmMain.serialPort.PortName = portNumber;
                        // Fixed at 115200 baud whatever the port had before.
                        Form1.frmMain.serialPort.BaudRate = 115200;
                        Form1.ProduceType = 1;
                        try
                        {
                            Form1.frmMain.serialPort.Open();
                            MessageBox.Show(openedText[Form1.language]);
                            button_com.Text = closePortText[Form1.language];
                            // Uploads can start only after the port opened here succeeds.
                            button_start.Enabled = true;
                        }
                        catch
                        {
                            Form1.isConnectCom = false;
                            MessageBox.Show(checkPortText[Form1.language]);
                        }
                    }
                }
            }
        }
    }
}
