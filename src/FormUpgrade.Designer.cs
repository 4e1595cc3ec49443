namespace CallaRen
{
    partial class FormUpgrade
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
            this.components = new System.ComponentModel.Container();
            this.xtraTabControl_upgrade = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage_upper = new DevExpress.XtraTab.XtraTabPage();
            this.button_up_start = new System.Windows.Forms.Button();
            this.textBox_versionNew = new System.Windows.Forms.TextBox();
            this.textBox_cur = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.xtraTabPage_lower = new DevExpress.XtraTab.XtraTabPage();
            this.button_com = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.label_updatePro = new System.Windows.Forms.Label();
            this.progressBar_u = new System.Windows.Forms.ProgressBar();
            this.textBox_newv = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_curv = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.button_stop = new System.Windows.Forms.Button();
            this.button_start = new System.Windows.Forms.Button();
            this.button_fileSelect = new System.Windows.Forms.Button();
            this.textBox_fileName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.timer_start = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl_upgrade)).BeginInit();
            this.xtraTabControl_upgrade.SuspendLayout();
            this.xtraTabPage_upper.SuspendLayout();
            this.xtraTabPage_lower.SuspendLayout();
            this.SuspendLayout();
            // 
            // xtraTabControl_upgrade
            // 
            this.xtraTabControl_upgrade.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl_upgrade.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Top;
            this.xtraTabControl_upgrade.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.xtraTabControl_upgrade.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControl_upgrade.Name = "xtraTabControl_upgrade";
            this.xtraTabControl_upgrade.SelectedTabPage = this.xtraTabPage_upper;
            this.xtraTabControl_upgrade.Size = new System.Drawing.Size(618, 242);
            this.xtraTabControl_upgrade.TabIndex = 0;
            this.xtraTabControl_upgrade.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage_upper,
            this.xtraTabPage_lower});
            // 
            // xtraTabPage_upper
            // 
            this.xtraTabPage_upper.Controls.Add(this.button_up_start);
            this.xtraTabPage_upper.Controls.Add(this.textBox_versionNew);
            this.xtraTabPage_upper.Controls.Add(this.textBox_cur);
            this.xtraTabPage_upper.Controls.Add(this.label5);
            this.xtraTabPage_upper.Controls.Add(this.label4);
            this.xtraTabPage_upper.Name = "xtraTabPage_upper";
            this.xtraTabPage_upper.Size = new System.Drawing.Size(514, 236);
            this.xtraTabPage_upper.Text = "上位机软件升级";
            // 
            // button_up_start
            // 
            this.button_up_start.Location = new System.Drawing.Point(324, 90);
            this.button_up_start.Name = "button_up_start";
            this.button_up_start.Size = new System.Drawing.Size(88, 30);
            this.button_up_start.TabIndex = 4;
            this.button_up_start.Text = "查看更新";
            this.button_up_start.UseVisualStyleBackColor = true;
            this.button_up_start.Click += new System.EventHandler(this.button_up_start_Click);
            // 
            // textBox_versionNew
            // 
            this.textBox_versionNew.Location = new System.Drawing.Point(150, 95);
            this.textBox_versionNew.Name = "textBox_versionNew";
            this.textBox_versionNew.ReadOnly = true;
            this.textBox_versionNew.Size = new System.Drawing.Size(100, 22);
            this.textBox_versionNew.TabIndex = 3;
            // 
            // textBox_cur
            // 
            this.textBox_cur.Location = new System.Drawing.Point(150, 40);
            this.textBox_cur.Name = "textBox_cur";
            this.textBox_cur.ReadOnly = true;
            this.textBox_cur.Size = new System.Drawing.Size(100, 22);
            this.textBox_cur.TabIndex = 2;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(41, 98);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(91, 14);
            this.label5.TabIndex = 1;
            this.label5.Text = "最新软件版本：";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(41, 43);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(91, 14);
            this.label4.TabIndex = 0;
            this.label4.Text = "当前软件版本：";
            // 
            // xtraTabPage_lower
            // 
            this.xtraTabPage_lower.Controls.Add(this.button_com);
            this.xtraTabPage_lower.Controls.Add(this.label6);
            this.xtraTabPage_lower.Controls.Add(this.label_updatePro);
            this.xtraTabPage_lower.Controls.Add(this.progressBar_u);
            this.xtraTabPage_lower.Controls.Add(this.textBox_newv);
            this.xtraTabPage_lower.Controls.Add(this.label3);
            this.xtraTabPage_lower.Controls.Add(this.textBox_curv);
            this.xtraTabPage_lower.Controls.Add(this.label2);
            this.xtraTabPage_lower.Controls.Add(this.button_stop);
            this.xtraTabPage_lower.Controls.Add(this.button_start);
            this.xtraTabPage_lower.Controls.Add(this.button_fileSelect);
            this.xtraTabPage_lower.Controls.Add(this.textBox_fileName);
            this.xtraTabPage_lower.Controls.Add(this.label1);
            this.xtraTabPage_lower.Name = "xtraTabPage_lower";
            this.xtraTabPage_lower.Size = new System.Drawing.Size(514, 236);
            this.xtraTabPage_lower.Text = "下位机软件升级";
            // 
            // button_com
            // 
            this.button_com.Location = new System.Drawing.Point(429, 47);
            this.button_com.Name = "button_com";
            this.button_com.Size = new System.Drawing.Size(75, 28);
            this.button_com.TabIndex = 12;
            this.button_com.Text = "打开串口";
            this.button_com.UseVisualStyleBackColor = true;
            this.button_com.Click += new System.EventHandler(this.button_com_Click);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(21, 128);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(67, 20);
            this.label6.TabIndex = 11;
            this.label6.Text = "更新进度";
            // 
            // label_updatePro
            // 
            this.label_updatePro.AutoSize = true;
            this.label_updatePro.Location = new System.Drawing.Point(218, 157);
            this.label_updatePro.Name = "label_updatePro";
            this.label_updatePro.Size = new System.Drawing.Size(26, 14);
            this.label_updatePro.TabIndex = 10;
            this.label_updatePro.Text = "0%";
            // 
            // progressBar_u
            // 
            this.progressBar_u.Location = new System.Drawing.Point(0, 151);
            this.progressBar_u.Name = "progressBar_u";
            this.progressBar_u.Size = new System.Drawing.Size(514, 25);
            this.progressBar_u.TabIndex = 9;
            // 
            // textBox_newv
            // 
            this.textBox_newv.Enabled = false;
            this.textBox_newv.Location = new System.Drawing.Point(104, 89);
            this.textBox_newv.Name = "textBox_newv";
            this.textBox_newv.Size = new System.Drawing.Size(120, 22);
            this.textBox_newv.TabIndex = 8;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(21, 92);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(67, 14);
            this.label3.TabIndex = 7;
            this.label3.Text = "更新版本：";
            // 
            // textBox_curv
            // 
            this.textBox_curv.Enabled = false;
            this.textBox_curv.Location = new System.Drawing.Point(105, 51);
            this.textBox_curv.Name = "textBox_curv";
            this.textBox_curv.Size = new System.Drawing.Size(119, 22);
            this.textBox_curv.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(21, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 14);
            this.label2.TabIndex = 5;
            this.label2.Text = "当前版本：";
            // 
            // button_stop
            // 
            this.button_stop.Enabled = false;
            this.button_stop.Location = new System.Drawing.Point(288, 193);
            this.button_stop.Name = "button_stop";
            this.button_stop.Size = new System.Drawing.Size(95, 33);
            this.button_stop.TabIndex = 4;
            this.button_stop.Text = "停止更新";
            this.button_stop.UseVisualStyleBackColor = true;
            this.button_stop.Click += new System.EventHandler(this.button_stop_Click);
            // 
            // button_start
            // 
            this.button_start.Enabled = false;
            this.button_start.Location = new System.Drawing.Point(106, 193);
            this.button_start.Name = "button_start";
            this.button_start.Size = new System.Drawing.Size(95, 33);
            this.button_start.TabIndex = 3;
            this.button_start.Text = "开始更新";
            this.button_start.UseVisualStyleBackColor = true;
            this.button_start.Click += new System.EventHandler(this.button_start_Click);
            // 
            // button_fileSelect
            // 
            this.button_fileSelect.Location = new System.Drawing.Point(429, 13);
            this.button_fileSelect.Name = "button_fileSelect";
            this.button_fileSelect.Size = new System.Drawing.Size(75, 23);
            this.button_fileSelect.TabIndex = 2;
            this.button_fileSelect.Text = "打开文件";
            this.button_fileSelect.UseVisualStyleBackColor = true;
            this.button_fileSelect.Click += new System.EventHandler(this.button_fileSelect_Click);
            // 
            // textBox_fileName
            // 
            this.textBox_fileName.Location = new System.Drawing.Point(104, 14);
            this.textBox_fileName.Name = "textBox_fileName";
            this.textBox_fileName.Size = new System.Drawing.Size(307, 22);
            this.textBox_fileName.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "选择升级文件";
            // 
            // timer_start
            // 
            this.timer_start.Interval = 800;
            this.timer_start.Tick += new System.EventHandler(this.timer_start_Tick);
            // 
            // FormUpgrade
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(618, 242);
            this.Controls.Add(this.xtraTabControl_upgrade);
            this.Name = "FormUpgrade";
            this.Text = "软件升级";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormUpgrade_FormClosing);
            this.Load += new System.EventHandler(this.FormUpgrade_Load);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl_upgrade)).EndInit();
            this.xtraTabControl_upgrade.ResumeLayout(false);
            this.xtraTabPage_upper.ResumeLayout(false);
            this.xtraTabPage_upper.PerformLayout();
            this.xtraTabPage_lower.ResumeLayout(false);
            this.xtraTabPage_lower.PerformLayout();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraTab.XtraTabControl xtraTabControl_upgrade;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage_upper;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage_lower;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox_fileName;
        private System.Windows.Forms.Button button_fileSelect;
        private System.Windows.Forms.Button button_stop;
        private System.Windows.Forms.Button button_start;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox_curv;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox_newv;
        private System.Windows.Forms.ProgressBar progressBar_u;
        private System.Windows.Forms.Label label_updatePro;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBox_versionNew;
        private System.Windows.Forms.TextBox textBox_cur;
        private System.Windows.Forms.Button button_up_start;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button button_com;
        public System.Windows.Forms.Timer timer_start;
    }
}
