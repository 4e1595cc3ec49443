/*
 * Covers several jobs for the main form: a looping alarm sound, exporting grids to CSV or to Excel
 * through Office automation, reading spreadsheets into DataTables with ExcelDataReader or OLE DB,
 * loading sensor names from a config workbook, and setting up the real-time line chart. The load
 * helpers all go through chkFile, then ExcelUp, which reads one sheet by name and yields null on
 * failure, then merge or copy the rows. The Excel exports drive a live Excel instance and release
 * its COM objects at the end so the process can exit. The single-grid export turns into a CSV
 * export when ExportCSV_flg is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Linq;
using ExcelDataReader;
using System.IO;
using System.Media;
using Excel = Microsoft.Office.Interop.Excel;
using System.Data.SQLite;
using System.Windows.Forms.DataVisualization.Charting;

namespace CallaRen
{
    public partial class Form1 : Form
    {
        #region 报警声音

        ///<summary>
        ///加载声音文件
        ///</summary>
        public void initAlarm()
        {
            // The sound comes from an embedded resource. Load reads it synchronously here so the
            // first playAlarm starts without delay.
            alarmPlayer = new SoundPlayer(CallaRen.Properties.Resources.AlarmeEx);
            alarmPlayer.Load();
        }

        ///<summary>
        ///循环播放
        ///</summary>
        public void playAlarm()
        {
            // Calling this before initAlarm does nothing, because the player is still null.
            // AlarmPlaying is then left unchanged.
            if (null != alarmPlayer)
            {
                // PlayLooping repeats the sound until stopAlarm is called. AlarmPlaying records
                // that it is sounding.
                alarmPlayer.PlayLooping();
                AlarmPlaying = true;
            }
        }

        ///<summary>
        ///停止声音
        ///</summary>
        public void stopAlarm()
        {
            if (null != alarmPlayer)
            {
                alarmPlayer.Stop();
                AlarmPlaying = false;
            }
        }
        #endregion


        #region dataGridView导出到CSV文件
        /// <summary>
        /// 导出到csv文件
        /// </summary>
        /// <param name="fileName">导出文件路径</param>
        /// <param name="dataGridView">数据源</param>
        public static bool dataGridViewToCSV(string fileName, DataGridView dataGridView, bool showDialog = true)
        {
            // Both message arrays are indexed by language, so language must be 0, 1 or 2.
            string[] noDataText = { "没有数据可导出!", "沒有數據可導出", "No data is available to export " };
            string[] errorTitle = { "导出错误", "導出錯誤", "Export Error " };
            if (dataGridView.Rows.Count == 0)
            {
                MessageBox.Show(noDataText[language], prompt[language], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // Missing folders on the target path are created first, so an export into a new
            // subfolder does not fail.
            FileInfo finfo = new FileInfo(fileName);
            if (!finfo.Directory.Exists)
            {
                finfo.Directory.Create();
            }

            // FileMode.Create truncates any existing file of that name.
            FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
            // GetEncoding(0) selects the system's default ANSI code page, not UTF-8.
            StreamWriter streamWriter = new StreamWriter(fileStream, System.Text.Encoding.GetEncoding(0));
            string strLine = "";

            try
            {
                //写标题   
                for (int i = 0; i < dataGridView.ColumnCount; i++)
                {
                    if (i > 0)
                        strLine += ",";
                    // Header texts are joined with commas and are not quoted.
                    strLine += dataGridView.Columns[i].HeaderText;
                }
                strLine.Remove(strLine.Length - 1);
                streamWriter.WriteLine(strLine);
                strLine = "";

                //写内容  
                for (int j = 0; j < dataGridView.Rows.Count; j++)
                {
                    strLine = "";
                    int colCount = dataGridView.Columns.Count;
                    for (int k = 0; k < colCount; k++)
                    {
                        if (k > 0)
                            strLine += ",";
                        // A null cell becomes an empty field, with nothing between its two commas.
                        if (dataGridView.Rows[j].Cells[k].Value == null)
                            strLine += "";
                        else
                        {
                            string cell = dataGridView.Rows[j].Cells[k].Value.ToString().Trim();
                            //防止里面含有特殊符号  
                            cell = cell.Replace("\"", "\"\"");
                            cell = "\"" + cell + "\" ";
                            strLine += cell;
                        }
                    }
                    streamWriter.WriteLine(strLine);
                }
                // The writer is closed before the stream so buffered text is flushed to the file.
                streamWriter.Close();
                fileStream.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, errorTitle[language], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        #endregion

        #region 必须先下载excel的动态库链接库组件
        /// <summary>
        /// myDGV and tabName are parallel arrays, and tabName needs at least one name per grid. fpb
        /// is closed at the end, so the caller must not reuse it.
        /// </summary>
        public static void ExportExcel(string fileName, DataGridView[] myDGV, string[] tabName, FormProgressBar fpb)
        {
            Missing miss = Missing.Value;

            //创建Excel对象          
            Excel.Application excel = new Excel.Application();
            //新建Excel工作簿
            Excel.Workbook excelBook = excel.Workbooks.Add(true);
            if (myDGV.Length > 1)
            {
                // The new book starts with at least one sheet. Length−1 more are inserted after
                // sheet 1 so that sheets 1..Length exist. For example, 3 grids add 2 sheets.
                excelBook.Sheets.Add(miss, excelBook.Sheets[1], myDGV.Length - 1, miss);
            }
            //打开Excel
            for (int i = 0; i < myDGV.Length; i++)
            {
                // Progress is reported before each sheet is written. With 4 grids it shows 25, 50,
                // 75, then 100.
                fpb.UpdateInfo((int)((float)(i + 1) / myDGV.Length * 100));

                // Excel sheet indices are 1-based, so grid i goes to sheet i+1.
                Excel.Worksheet worksheet = excelBook.Worksheets[i + 1] as Excel.Worksheet;
                worksheet.Name = tabName[i];

                #region 方法一

                //----方法一
                //头                       
                Excel.Range range = worksheet.get_Range(worksheet.Cells[1, 1], worksheet.Cells[1, myDGV[i].ColumnCount]);
                for (int j = 0; j < myDGV[i].ColumnCount; j++)
                {
                    // The header is row 1. The whole header range gets the grey fill, bold
                    // 10-point font and autofit once per column.
                    range.Cells[1, j + 1] = myDGV[i].Columns[j].HeaderText;
                    range.Interior.ColorIndex = 15; //15代表灰色
                    range.Font.Bold = true;
                    range.Font.Size = 10;
                    range.EntireColumn.AutoFit();//自动调整列宽
                    range.EntireRow.AutoFit();
                }
                //体                  
                for (int k = 0; k < myDGV[i].Rows.Count - 1; k++)
                {
                    for (int l = 0; l < myDGV[i].ColumnCount; l++)
                    {
                        try
                        {
                            // A null cell value throws here. The empty catch leaves that Excel
                            // cell blank and moves on to the next column.
                            string cellText = " " + myDGV[i].Rows[k].Cells[l].Value.ToString() + " ";
                            worksheet.Cells[k + 2, l + 1] = cellText;
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    // Pumping messages after each row keeps the form and the progress bar
                    // repainting during long exports.
                    Application.DoEvents();
                }
                worksheet.Columns.EntireColumn.AutoFit();  //列宽自适应
                //清除
                Marshal.ReleaseComObject(range);
                range = null;
                Marshal.ReleaseComObject(worksheet);
                worksheet = null;
                #endregion
            }
            if (fileName != "")     //保存EXCEL文件
            {
                try
                {
                    // Marking the book saved, and writing through SaveCopyAs, lets the later Close
                    // run without any save prompt.
                    excelBook.Saved = true;
                    excelBook.SaveCopyAs(fileName);
                }
                catch (Exception ex)
                {
                    // A failed save only shows the message. Cleanup still runs, so Excel is quit
                    // either way.
                    MessageBox.Show("导出文件时出错,文件可能正被打开！\n" + ex.Message);
                }
            }
            Excel.Worksheet ws = (Excel.Worksheet)excelBook.Sheets[1];         //设置开机打开第一个表格
            ws.Select(true);

            // The copy above is the only file written; the book itself closes without saving,
            // also when no file name was given.
            excelBook.Close(false, miss, miss);                    //关闭时不保存更改
            Marshal.ReleaseComObject(excelBook);
            excelBook = null;

            // Quit, ReleaseComObject and the two GC calls together drop the remaining runtime
            // wrappers so the Excel process can end.
            excel.Quit();
            Marshal.ReleaseComObject(excel);
            excel = null;
            GC.Collect();               // 垃圾回收
            GC.WaitForPendingFinalizers();
            fpb.Close();
            fpb = null;
        }

        /// <summary>
        /// With ExportCSV_flg set, fileName is used directly as the CSV path and no dialog is
        /// shown. Otherwise the user picks the .xls path, with fileName as the suggestion.
        /// </summary>
        public static void ExportExcel(string fileName, DataGridView myDGV, bool showDialog = true)
        {

            if (ExportCSV_flg == true)
            {
                dataGridViewToCSV(fileName, myDGV, showDialog);
                return;
            }
            if (myDGV.Rows.Count > 0)
            {

                SaveFileDialog saveDialog = new SaveFileDialog();
                saveDialog.DefaultExt = "xls";
                saveDialog.Filter = "Excel文件|*.xls";
                saveDialog.FileName = fileName;
                // A cancelled dialog leaves a name with no drive colon, which the check below
                // treats as cancel. A UNC path such as \\server\share also has no colon and is
                // treated the same way.
                saveDialog.ShowDialog();
                string saveFileName = saveDialog.FileName;
                if (saveFileName.IndexOf(":") < 0)
                {
                    return; 
                }
                //创建Excel对象
                Excel.Application xlApp = new Excel.Application();
                if (xlApp == null)
                {
                    MessageBox.Show("无法创建Excel对象，可能您的机子未安装Excel");
                    return;
                }

                // The xlWBATWorksheet template creates a workbook with exactly one worksheet,
                // which receives the whole grid.
                Excel.Workbook workbookData = xlApp.Workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);      //新建Excel工作簿
                Excel.Worksheet worksheetData = (Excel.Worksheet)workbookData.Worksheets[1];                //设置第一个空白数据表为默认表格

                //添加标题
                for (int i = 0; i < myDGV.ColumnCount; i++)
                {
                    worksheetData.Cells[1, i + 1] = myDGV.Columns[i].HeaderText;
                }


                // As in the multi-sheet export, the grid's last row is skipped and each value is
                // written padded with one space on each side. Null values leave their cells blank.
                for (int r = 0; r < myDGV.Rows.Count - 1; r++)
                {
                    for (int l = 0; l < myDGV.ColumnCount; l++)
                    {
                        try
                        {
                            string cellText = " " + myDGV.Rows[r].Cells[l].Value.ToString() + " ";
                            worksheetData.Cells[r + 2, l + 1] = cellText;
                        }
                        catch (Exception ex)
                        {

                        }

                    }
                    Application.DoEvents();
                }

                worksheetData.Columns.EntireColumn.AutoFit();  //列宽自适应

                if (saveFileName != "")
                {
                    try
                    {
                        workbookData.Saved = true;
                        workbookData.SaveCopyAs(saveFileName);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("导出文件时出错,文件可能正被打开！\n" + ex.Message);
                    }
                }
                // Only Quit and one collection run here. The workbook is not closed first, and
                // Saved was set to true so Quit does not prompt.
                xlApp.Quit();
                GC.Collect();       // 垃圾回收
            }
            else
            {
                MessageBox.Show("报表为空,无表格需要导出",  prompt[language], MessageBoxButtons.OK);
            }
        }
        #endregion 必须先下载excel的动态库链接库组件


        /// <summary>
        /// Copies every character except '\0', for example "AB\0\0" gives "AB". An empty or
        /// all-'\0' input returns null, not "".
        /// </summary>
        string getName(string type)
        {
            string name = null;
            for (int i = 0; i < type.Length; i++)
                if (type[i] != '\0')
                    name += type[i];
            return name;
        }

        /// <summary>
        /// Any existing target is first copied to the same name with "_bk" appended, overwriting an
        /// older backup. Then the source overwrites the target. Copy failures surface as
        /// exceptions, and the result is otherwise true.
        /// </summary>
        bool copyFileToAppDir(string srcFileName, string dstFileName)
        {
            if (chkFile(dstFileName))
                File.Copy(dstFileName, dstFileName + "_bk", true);
            File.Copy(srcFileName, dstFileName, true); //将原始数据文件复制到程序目录下，并覆盖已存在的文件
            return true;
        }

        /// <summary>
        /// 从指定excel文件部分内容
        /// </summary>
        /// <param name="strSheetName">指定sheet名</param>
        /// <param name="strExcelFileName">指定excel文件名(包括路径)</param>
        /// <returns>通过SQL从sheet中取到数据返回</returns>
        private DataTable GetDataTable(string strSheetName, string strExcelFileName)
        {
            //
            // 优点：使用起来简单，效率较高，附带的excel错误导出工具快速高效
            // 缺点：需要安装微软的AccessDatabaseEngine_x64.exe组件，另外连接代码每次在net平台下会出现版本错误警告
            ////根据Excel 2007

            string strConnection =
            string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties='Excel 8.0;HDR=NO;IMEX=1';", strExcelFileName);
            // The sheet is addressed as [name$]. Any ']' is removed so the name cannot end the
            // bracket early, and a null name becomes an empty one.
            string strSQLString = string.Format("select * from [{0}$]", (strSheetName ?? "").Replace("]", ""));

            //定义DataSet
            DataSet dataSet = new DataSet();

            //连接Excel
            OleDbConnection oleDbConnection = new OleDbConnection(strConnection);

            // HDR=NO makes the first sheet row a data row. IMEX=1 reads mixed-type columns as
            // text.
            try
            {
                //打开连接
                oleDbConnection.Open();

                //创建OleDbDataAdapter
                OleDbDataAdapter oleDbDataAdaper =
                new OleDbDataAdapter(strSQLString, strConnection);

                //将oleDbDataAdapter的值加入dataSet
                oleDbDataAdaper.Fill(dataSet, strSheetName);
            }
            catch (Exception ex)
            {
                // On any failure the user is told about the Access database engine and the
                // exception is thrown on to the caller.
                MessageBox.Show("加载失败!确认AccessDatabaseEngine.exe已安装.");
                throw ex;
            }
            finally
            {
                //关闭OleDbConnection
                oleDbConnection.Close();
            }
            //返回数据table
            return dataSet.Tables[strSheetName];

        }

        //数据表，工作表名
        public DataTable ExcelUp(string fileName, string SheetName)
        {
            // Goes through the ExcelDataReader path, which returns null instead of throwing.
            return getExcelDataTable(fileName, SheetName);
        }

        #region  带操作一行读取
        /// <summary>
        /// indexRow counts data rows below the header row, because UseHeaderRow is true. Any
        /// failure, including an unknown extension, a missing sheet or an index out of range, gives
        /// "".
        /// </summary>
        private string readExcelCell(string filePath, string sheetName, int indexRow, int indexCol)
        {
            string str = "";
            try
            {
                string extension = Path.GetExtension(filePath).ToLower();
                using (var stream = File.Open(filePath, FileMode.Open, FileAccess.Read))
                {
                    IExcelDataReader excelReader = null;
                    // The reader is chosen by file extension only. Other extensions produce no
                    // reader and return "".
                    if (extension == ".xls")
                    {
                        excelReader = ExcelReaderFactory.CreateBinaryReader(stream);
                    }
                    else if (extension == ".xlsx")
                    {
                        excelReader = ExcelReaderFactory.CreateOpenXmlReader(stream);
                    }
                    else if (extension == ".csv")
                    {
                        excelReader = ExcelReaderFactory.CreateCsvReader(stream);
                    }

                    if (null == excelReader)
                    {
                        return "";
                    }

                    DataSet ds;
                    using (excelReader)
                    {
                        ds = excelReader.AsDataSet(new ExcelDataSetConfiguration
                        {
                            UseColumnDataType = false,
                            ConfigureDataTable = _ => new ExcelDataTableConfiguration
                            {
                                UseHeaderRow = true
                            }
                        });
                    }
                    // ItemArray[indexCol] is the zero-based column. A DBNull cell gives "".
                    str = ds.Tables[sheetName].Rows[indexRow].ItemArray[indexCol].ToString();
                    return str;
                }
            }
            catch (Exception)
            {
            }
            return str;
            #endregion


        }

        /// <summary>
        /// Unlike readExcelCell, UseHeaderRow is false here, so the sheet's first row is row 0 of
        /// the result and columns get generated names.
        /// </summary>
        private DataTable getExcelDataTable(string filePath, string sheetName)
        {
            DataTable table = null;
            try
            {
                string extension = Path.GetExtension(filePath).ToLower();
                using (var stream = File.Open(filePath, FileMode.Open, FileAccess.Read))
                {
                    IExcelDataReader excelReader = null;
                    if (extension == ".xls")
                    {
                        excelReader = ExcelReaderFactory.CreateBinaryReader(stream);
                    }
                    else if (extension == ".xlsx")
                    {
                        excelReader = ExcelReaderFactory.CreateOpenXmlReader(stream);
                    }
                    else if (extension == ".csv")
                    {
                        excelReader = ExcelReaderFactory.CreateCsvReader(stream);
                    }

                    if (null == excelReader)
                    {
                        // An unsupported extension returns null, as do a thrown read error and a
                        // sheet name that is not found in the file.
                        return table;
                    }

                    DataSet ds;
                    using (excelReader)
                    {
                        ds = excelReader.AsDataSet(new ExcelDataSetConfiguration
                        {
                            UseColumnDataType = false,
                            ConfigureDataTable = _ => new ExcelDataTableConfiguration
                            {
                                UseHeaderRow = false
                            }
                        });
                    }
                    // DataTableCollection returns null when no sheet has this name, and that null
                    // is passed back to the caller.
                    table = ds.Tables[sheetName];
                    return table;
                }
            }
            catch (Exception)
            {
            }
            return table;
        }
        //判断文件是否存在
        public bool chkFile(string fn)
        {
            if (File.Exists(fn))
                return true;
            else
                return false;
        }

        /// <summary>
        /// 从EXCEL文件导入数据到指定的表格
        /// </summary>
        /// <param name="fn">指定EXCEL文件名</param>
        /// <param name="SheetName">指定SHEET位置</param>
        /// <param name="dt">DATA TABLE</param>
        /// <param name="dgv">DATA GRID VIEW</param>
        /// <returns>BOOL</returns>
        private bool LoadDataFromExcelToDataGridView(string fn, string SheetName, DataTable dt, DataGridView dgv)
        {
            // A missing file returns false without clearing dt or touching the grid.
            if (chkFile(fn) == true)
            {
                // The rows read are merged into the caller's table, which the grid then shows;
                // a failed read leaves the table empty and returns false.
                dt.Clear();
                DataTable read = ExcelUp(fn, SheetName);
                if (read == null)
                {
                    return false;
                }
                dt.Merge(read);
                dgv.AutoGenerateColumns = true;
                dgv.DataSource = dt;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 从EXCEL文件导入配置信息
        /// </summary>
        /// <param name="fn">指定EXCEL文件名</param>
        /// <param name="sn">指定SHEET位置</param>
        /// <returns>BOOL</returns>
        private bool LoadConfigFromExcel(string fn, string sn)
        {
            // On success this rebuilds TYPE_SENSOR as TYPE_SENSOR_MAX three-string entries, taken
            // from the first three columns of each sheet row.
            DataTable sensorTable = new DataTable();
            if (chkFile(fn) == true)
            {
                sensorTable.Clear();
                // ExcelUp returns null on any read failure or a missing sheet; that is reported and
                // the sensor names stay as they were.
                sensorTable = ExcelUp(fn, sn);
                if (sensorTable == null)
                {
                    // Shown once the device reply is handled, so the connection goes on meanwhile.
                    BeginInvoke(new EventHandler(delegate { MessageBox.Show(fn + " [" + sn + "] 配置读取失败,请重新加载!"); }));
                    return false;
                }
                // TYPE_SENSOR is only replaced after a successful read, so a failed read keeps the
                // previous names.
                TYPE_SENSOR = new string[TYPE_SENSOR_MAX][];
                int i = 0;
                // Rows past TYPE_SENSOR_MAX are not read; every row needs at least three columns.
                for (i = 0; i < sensorTable.Rows.Count && i < TYPE_SENSOR_MAX; i++)
                {
                    // DBNull cells become "". A row with fewer than three columns throws here.
                    TYPE_SENSOR[i] = new string[3] { sensorTable.Rows[i][0].ToString(), sensorTable.Rows[i][1].ToString(), sensorTable.Rows[i][2].ToString() };
                }

                // Entries not filled from the sheet get numbered placeholders. For example, with
                // TYPE_SENSOR_MAX 8 and 5 rows, entries 5..7 become xxCHS6/xxCH6/xxEN6 through
                // xxCHS8/xxCH8/xxEN8.
                for (; i < TYPE_SENSOR_MAX; i++)
                {
                    TYPE_SENSOR[i] = new string[3] { "xxCHS" + (i + 1).ToString(), "xxCH" + (i + 1).ToString(), "xxEN" + (i + 1).ToString() };
                }
                return true;
            }
            else
            {
                MessageBox.Show(fn + "配置文件不存在,请重新加载!");
                return false;
            }
        }

        /// <summary>
        /// 从EXCEL文件导入数据到DataTable
        /// </summary>
        /// <param name="fn">指定EXCEL文件名</param>
        /// <param name="SheetName">指定SHEET位置</param>
        /// <param name="dt">DATA TABLE</param>
        /// <returns>BOOL</returns>
        private bool LoadDataFromExcel(string fn, string SheetName, DataTable dt)
        {
            // Same as LoadDataFromExcelToDataGridView without the grid binding. A missing file
            // leaves dt untouched, and a failed read leaves it empty.
            if (chkFile(fn) == true)
            {
                dt.Clear();
                DataTable read = ExcelUp(fn, SheetName);
                if (read == null)
                {
                    return false;
                }
                dt.Merge(read);
                return true;
            }
            else
            {
                return false;
            }
        }

        private bool reLoadConfigFromExcel()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            {
                ofd.DefaultExt = "xls";
                ofd.Filter = "Excel文件|*.xls";
            }
            ofd.ShowDialog();
            string fn = ofd.FileName;
            // No drive colon is treated as cancel, as in the export dialog.
            if (fn.IndexOf(":") < 0)
            {
                return false; //被点了取消 
            }
            // config.xls is a relative name, so it resolves against the process's current
            // directory. Any existing copy is first saved as config.xls_bk.
            copyFileToAppDir(fn, "config.xls");
            return false;
        }

        public void ChartInit()
        {
            // ProduceType 1 selects the layout built in InitChart, and any other value selects
            // InitChartGd.
            if (ProduceType == 1)
            {
                InitChart();
            }
            else
            {
                InitChartGd();
            }
        }

        private void InitChart()
        {
            // Queues are rebuilt with one per channel, each pre-sized for iChartNum+1 points,
            // which drops any buffered data.
            lstDataQueue.Clear();
            //初始化图表
            for (int j = 0; j < channelCount; j++)
            {
                lstDataQueue.Add(new Queue<double>(iChartNum + 1));
            }

            // minValue marks the chart's start time, and the X axis maximum is set to the same
            // moment below.
            minValue = DateTime.Now;
            chart1.ChartAreas.Clear();
            chart1.ChartAreas.Add(new ChartArea("C1"));
            chart1.Series.Clear();
            for (int i = 0; i < channelParam.Count(); i++)
            {
                // One series per channelParam entry, named from lstQasName. The Chart control
                // needs these names to be distinct, and lstQasName must be at least as long as
                // channelParam.
                Series series = new Series(lstQasName[i]);
                series.ChartArea = "C1";
                chart1.Series.Add(series);
            }
            chart1.ChartAreas[0].AxisX.LabelStyle.Format = "HH:mm:ss";
            chart1.ChartAreas[0].AxisX.LabelStyle.IntervalType = DateTimeIntervalType.Seconds;
            chart1.ChartAreas[0].AxisX.LabelStyle.Interval = 1;             //设置显示频度，1表示1s显示一次
            chart1.ChartAreas[0].AxisX.LabelStyle.IsEndLabelVisible = false;//设置结束字体不可见
            chart1.ChartAreas[0].AxisX.MajorGrid.IntervalType = DateTimeIntervalType.Seconds;
            chart1.ChartAreas[0].AxisX.MajorGrid.Interval = 1;              //设置网格间距为1s
            // The X axis uses OLE Automation dates, so labels read as time of day, one label and
            // one grid line per second.
            chart1.ChartAreas[0].AxisX.Maximum = DateTime.Now.ToOADate();

            float Max_Range = 100;   //最大量程
            // The Y scale follows the largest channel range, or stays at 100 when there are no
            // channels. For example, ranges 50, 200 and 100 give a maximum of 200.
            for (int i = 0; i < channelParam.Length; i++)
            {
                if (i == 0)
                    Max_Range = Convert.ToSingle(channelParam[i].getRange());
                else if (Convert.ToSingle(channelParam[i].getRange()) > Max_Range)
                    Max_Range = Convert.ToSingle(channelParam[i].getRange());
            }
            // The Y axis starts one tenth of the range below zero, so zero readings stay visible.
            // With a maximum of 200 it runs from −20 to 200 with labels every 20.
            chart1.ChartAreas[0].AxisY.Minimum = 0.0F - Max_Range / 10;        //Y轴坐标轴最小值
            chart1.ChartAreas[0].AxisY.LabelStyle.Interval = Max_Range / 10;
            chart1.ChartAreas[0].AxisY.Maximum = Max_Range;        //Y轴坐标轴最大值
            // Max_Range / 10 * 10 equals Max_Range, so major Y grid lines are a full range apart.
            chart1.ChartAreas[0].AxisY.MajorGrid.Interval = Max_Range / 10 * 10;          //设置网格间距
            chart1.ChartAreas[0].AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
            chart1.ChartAreas[0].AxisX.MajorGrid.LineColor = Color.Olive;
            chart1.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
            chart1.ChartAreas[0].AxisY.MajorGrid.LineColor = Color.Olive;
            chart1.Titles.Clear();
            chart1.Titles.Add("");
            // The title text is chosen from sChartTitle by the current language index.
            chart1.Titles[0].Text = sChartTitle[language];
            chart1.Titles[0].ForeColor = Color.RoyalBlue;
            chart1.Titles[0].Font = new Font("Microsoft Sans Serif", 12F);

            // Every series is drawn as a line and starts empty.
            for (int i = 0; i < chart1.Series.Count; i++)
            {
                chart1.Series[i].ChartType = SeriesChartType.Line;
                chart1.Series[i].Points.Clear();
            }
        }
    }
}
