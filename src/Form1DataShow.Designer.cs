namespace CallaRen
{
    partial class Form1DataShow
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1DataShow));
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            this.tableGridViewPanel = new System.Windows.Forms.Panel();
            this.tabRuntimeHistory = new DevComponents.DotNetBar.TabControl();
            this.button_find = new System.Windows.Forms.Button();
            this.button_export = new System.Windows.Forms.Button();
            this.dateTimePicker_time = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox_format = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_hostid = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.chart_his = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.tableGridViewPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabRuntimeHistory)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chart_his)).BeginInit();
            this.SuspendLayout();
            // 
            // tableGridViewPanel
            // 
            this.tableGridViewPanel.BackColor = System.Drawing.Color.DimGray;
            this.tableGridViewPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tableGridViewPanel.BackgroundImage")));
            this.tableGridViewPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableGridViewPanel.Controls.Add(this.tabRuntimeHistory);
            this.tableGridViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableGridViewPanel.Location = new System.Drawing.Point(3, 3);
            this.tableGridViewPanel.Name = "tableGridViewPanel";
            this.tableGridViewPanel.Size = new System.Drawing.Size(1048, 289);
            this.tableGridViewPanel.TabIndex = 0;
            // 
            // tabRuntimeHistory
            // 
            this.tabRuntimeHistory.BackColor = System.Drawing.Color.Transparent;
            this.tabRuntimeHistory.CanReorderTabs = true;
            this.tabRuntimeHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabRuntimeHistory.Location = new System.Drawing.Point(0, 0);
            this.tabRuntimeHistory.Name = "tabRuntimeHistory";
            this.tabRuntimeHistory.SelectedTabFont = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.tabRuntimeHistory.SelectedTabIndex = -1;
            this.tabRuntimeHistory.Size = new System.Drawing.Size(1048, 289);
            this.tabRuntimeHistory.TabIndex = 0;
            this.tabRuntimeHistory.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.tabRuntimeHistory.Text = "tabControl1";
            this.tabRuntimeHistory.SelectedTabChanged += new DevComponents.DotNetBar.TabStrip.SelectedTabChangedEventHandler(this.tabRuntimeHistory_SelectedTabChanged);
            // 
            // button_find
            // 
            this.button_find.BackColor = System.Drawing.Color.LightGray;
            this.button_find.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.button_find.FlatAppearance.BorderSize = 0;
            this.button_find.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_find.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_find.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.button_find.Location = new System.Drawing.Point(565, 10);
            this.button_find.Name = "button_find";
            this.button_find.Size = new System.Drawing.Size(94, 23);
            this.button_find.TabIndex = 8;
            this.button_find.Text = "查询";
            this.button_find.UseVisualStyleBackColor = false;
            this.button_find.Click += new System.EventHandler(this.button_find_Click);
            // 
            // button_export
            // 
            this.button_export.BackColor = System.Drawing.Color.LightGray;
            this.button_export.Enabled = false;
            this.button_export.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.button_export.FlatAppearance.BorderSize = 0;
            this.button_export.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_export.Font = new System.Drawing.Font("黑体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_export.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.button_export.Location = new System.Drawing.Point(666, 10);
            this.button_export.Name = "button_export";
            this.button_export.Size = new System.Drawing.Size(94, 23);
            this.button_export.TabIndex = 9;
            this.button_export.Text = "导出";
            this.button_export.UseVisualStyleBackColor = false;
            this.button_export.Click += new System.EventHandler(this.button_export_Click);
            // 
            // dateTimePicker_time
            // 
            this.dateTimePicker_time.CustomFormat = "yyyy/MM/dd HH:mm:ss";
            this.dateTimePicker_time.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker_time.Location = new System.Drawing.Point(78, 12);
            this.dateTimePicker_time.Name = "dateTimePicker_time";
            this.dateTimePicker_time.Size = new System.Drawing.Size(161, 21);
            this.dateTimePicker_time.TabIndex = 10;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(33, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 11;
            this.label1.Text = "时间";
            // 
            // comboBox_format
            // 
            this.comboBox_format.FormattingEnabled = true;
            this.comboBox_format.Items.AddRange(new object[] {
            "10",
            "20",
            "30",
            "40",
            "50",
            "60",
            "70",
            "80",
            "90",
            "100",
            "120",
            "240",
            "480"});
            this.comboBox_format.Location = new System.Drawing.Point(261, 12);
            this.comboBox_format.Name = "comboBox_format";
            this.comboBox_format.Size = new System.Drawing.Size(95, 20);
            this.comboBox_format.TabIndex = 12;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(363, 17);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 13;
            this.label2.Text = "分钟";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(410, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 14;
            this.label3.Text = "主机编号";
            // 
            // textBox_hostid
            // 
            this.textBox_hostid.Location = new System.Drawing.Point(468, 12);
            this.textBox_hostid.Name = "textBox_hostid";
            this.textBox_hostid.Size = new System.Drawing.Size(68, 21);
            this.textBox_hostid.TabIndex = 15;
            this.textBox_hostid.Text = "1";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.tableGridViewPanel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.chart_his, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 39);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 302F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1054, 597);
            this.tableLayoutPanel1.TabIndex = 16;
            // 
            // chart_his
            // 
            chartArea1.AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Minutes;
            chartArea1.Name = "ChartArea1";
            this.chart_his.ChartAreas.Add(chartArea1);
            this.chart_his.Dock = System.Windows.Forms.DockStyle.Fill;
            legend1.Name = "Legend1";
            legend1.Title = Form1.sHistoryCurve[Form1.language];
            legend1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chart_his.Legends.Add(legend1);
            this.chart_his.Location = new System.Drawing.Point(3, 298);
            this.chart_his.Name = "chart_his";
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
            series1.Color = System.Drawing.Color.Red;
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            series1.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            this.chart_his.Series.Add(series1);
            this.chart_his.Size = new System.Drawing.Size(1048, 296);
            this.chart_his.TabIndex = 1;
            this.chart_his.Text = "chart1";
            // 
            // Form1DataShow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1054, 636);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.textBox_hostid);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBox_format);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dateTimePicker_time);
            this.Controls.Add(this.button_export);
            this.Controls.Add(this.button_find);
            this.Name = "Form1DataShow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "设备历史数据";
            this.Load += new System.EventHandler(this.Form1DataShow_Load);
            this.tableGridViewPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabRuntimeHistory)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chart_his)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel tableGridViewPanel;
        private DevComponents.DotNetBar.TabControl tabRuntimeHistory;
        private System.Windows.Forms.Button button_find;
        private System.Windows.Forms.Button button_export;
        private System.Windows.Forms.DateTimePicker dateTimePicker_time;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox_format;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox_hostid;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart_his;
    }
}
