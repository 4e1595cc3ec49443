/*
 * Builds a tab control with one grid per measurement channel plus a final alarm-record tab, each
 * grid having six text columns for ID, type, value, unit, state and time. The constructor stores
 * the channel count, creates the tab control, then fills it. changeLaun later relabels headers and
 * tab titles, and tbChCur tracks the selected tab. tbs and dgvs are filled in step, so index i in
 * either refers to the same tab.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;

namespace CallaRen
{
    public class DataCore : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Index of the selected tab; the value chNum means the alarm-record tab.
        /// </summary>
        public int tbChCur;
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.TabControl tabControlCh;
        private string strChName = "Ch";
        public int chNum = 1;
        /// <summary>
        /// Indexed in step with colTextEn and with the grid column positions, so both arrays must
        /// stay six long.
        /// </summary>
        private string[] colText = { "ID", "类型", "数值", "单位", "状态", "时间" };

        private string[] colTextEn = { "ID", "Type", "Value", "UNIT", "STATE", "Time" };

        /// <summary>
        /// 数据列表
        /// </summary>
        public List<TabPage> tbs = new List<TabPage>();
        public List<DevComponents.DotNetBar.Controls.DataGridViewX> dgvs = new List<DataGridViewX>(); //DataGridView

        /// <summary>
        /// 初始化界面
        /// </summary>
        public DataCore(int channelCount)
        {
            chNum = channelCount;
            // Must run before iniPra, which adds pages to the tab control created here.
            InitializeComponent();
            this.Load += new System.EventHandler(this.DataCore_Load);
            iniPra();

        }

        /// <summary>
        /// 切换语言
        /// </summary>
        /// <param name="language"></param>
        public void changeLaun(int language)
        {
            foreach (DataGridViewX dgv in dgvs)
            {
                for (int i = 0; i < dgv.Columns.Count; i++)
                {
                    // Only 0 selects the Chinese names here, while iniPra picks English only for
                    // language 2, so language 1 builds Chinese headers but switches to English
                    // when relabelled.
                    if (language == 0)
                    {
                        dgv.Columns[i].Name = colText[i];
                    }
                    else
                    {
                        dgv.Columns[i].Name = colTextEn[i];
                    }
                }
            }


            for (int i = 0; i < tbs.Count; i++)
            {
                // The last tab is the alarm record, since iniPra adds it after the channel tabs.
                if (i == tbs.Count - 1)
                {
                    if (language == 0)
                    {
                        tbs[i].Text = "报警记录";
                    }
                    else
                    {
                        tbs[i].Text = "AlarmRecord";
                    }
                }
                else if (language == 0)
                {
                    tbs[i].Text = "通道" + (i + 1).ToString();
                }
                else
                {
                    tbs[i].Text = "CH" + (i + 1).ToString();
                }
            }
        }

        private void iniPra()
        {
            // One extra pass builds the alarm-record tab; with chNum 2, indexes 0 and 1 become Ch1
            // and Ch2 and index 2 the alarm tab.
            for (int i = 0; i < chNum + 1; i++)
            {
                TabPage tb;
                if (i == chNum)
                {
                    tb = new TabPage(Global.AlarmRecord[Form1.language]);
                }
                else
                {
                    tb = new TabPage(strChName + (i + 1));
                }
                tabControlCh.TabPages.Add(tb);
                tbs.Add(tb);
                DataGridViewX dgv = new DataGridViewX();
                // Even the alarm grid gets a channel-style text, e.g. Ch3 when chNum is 2.
                dgv.Text = strChName + (i + 1);
                dgv.Dock = DockStyle.Fill;
                dgv.ForeColor = Color.Black;

                for (int j = 0; j < colText.Length; j++)
                {
                    DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                    if (Form1.language == 2)
                    {
                        column.Name = colTextEn[j];
                    }
                    else
                    {
                        column.Name = colText[j];
                    }
                    column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                    // Only the last column, time, gets weight 20, so it fills twice the width of
                    // each other column.
                    if (j >= colText.Length - 1)
                    {
                        column.FillWeight = 20;
                    }
                    else
                    {
                        column.FillWeight = 10;
                    }


                    dgv.Columns.Add(column);
                }
                // Page i is the one just added, since the tab control starts empty.
                tabControlCh.TabPages[i].Controls.Add(dgv);
                dgvs.Add(dgv);
            }
        }

        private void DataCore_Load(object sender, EventArgs e)
        {

        }



        private void tabControlCh_SelectedIndexChanged(object sender, EventArgs e)
        {
            tbChCur = tabControlCh.SelectedIndex;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControlCh = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // tabControlCh
            // 
            this.tabControlCh.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlCh.Location = new System.Drawing.Point(0, 0);
            this.tabControlCh.Name = "tabControlCh";
            this.tabControlCh.SelectedIndex = 0;
            this.tabControlCh.Size = new System.Drawing.Size(667, 416);
            this.tabControlCh.TabIndex = 0;
            this.tabControlCh.SelectedIndexChanged += new System.EventHandler(this.tabControlCh_SelectedIndexChanged);
            // 
            // DataCore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlCh);
            this.Name = "DataCore";
            this.Size = new System.Drawing.Size(667, 416);
            this.Load += new System.EventHandler(this.DataCore_Load);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
