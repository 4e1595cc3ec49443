namespace CallaRen
{
    partial class DataShowTime
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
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
            this.labelDate = new System.Windows.Forms.Label();
            this.labelID = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.labelHostInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelDate
            // 
            this.labelDate.Location = new System.Drawing.Point(784, 27);
            this.labelDate.Name = "labelDate";
            this.labelDate.Size = new System.Drawing.Size(171, 105);
            this.labelDate.TabIndex = 0;
            this.labelDate.Text = "0000/00/00 00:00:00";
            this.labelDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelID
            // 
            this.labelID.Location = new System.Drawing.Point(53, 40);
            this.labelID.Name = "labelID";
            this.labelID.Size = new System.Drawing.Size(99, 81);
            this.labelID.TabIndex = 1;
            this.labelID.Text = "0";
            this.labelID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelID.Click += new System.EventHandler(this.labelID_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(646, 40);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            // 
            // labelHostInfo
            // 
            this.labelHostInfo.Location = new System.Drawing.Point(221, 40);
            this.labelHostInfo.Name = "labelHostInfo";
            this.labelHostInfo.Size = new System.Drawing.Size(99, 81);
            this.labelHostInfo.TabIndex = 3;
            this.labelHostInfo.Text = "0";
            this.labelHostInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // DataShowTime
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelHostInfo);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.labelID);
            this.Controls.Add(this.labelDate);
            this.Name = "DataShowTime";
            this.Size = new System.Drawing.Size(1084, 150);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.DataShowTime_MouseClick);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label labelDate;
        public System.Windows.Forms.Label labelID;
        private System.Windows.Forms.Button button1;
        public System.Windows.Forms.Label labelHostInfo;

    }
}
