using System;
using System.Drawing;
using System.Windows.Forms;

namespace CallaRen.Tools
{
    /// <summary>
    /// Add/delete dialog of the host/probe tree (FormDeviceConfig). The caller sets level
    /// (0 root, 1 host, 2 probe) before ShowDialog and reads the other fields after it.
    /// </summary>
    public class TLOption : Form
    {
        public int level = 0;
        public int num = 1;
        public string type = "";
        public int chnum = 0;
        public string chtype = "";
        public string msPl = "----";
        public int del = 0;

        private Label labelNum;
        private Label labelChNum;
        private Label labelDes;
        private NumericUpDown numericUpDownNum;
        private ComboBox comboBoxChNum;
        private TextBox textBoxDes;
        private Button buttonAdd;
        private Button buttonDel;
        private Button buttonCancel;

        public TLOption()
        {
            InitializeComponent();
            string errinfo;
            MultiLanguage.LoadLanguage(this, out errinfo);
        }

        private void InitializeComponent()
        {
            labelNum = new Label();
            labelChNum = new Label();
            labelDes = new Label();
            numericUpDownNum = new NumericUpDown();
            comboBoxChNum = new ComboBox();
            textBoxDes = new TextBox();
            buttonAdd = new Button();
            buttonDel = new Button();
            buttonCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)numericUpDownNum).BeginInit();
            SuspendLayout();

            labelNum.Name = "labelNum";
            labelNum.Text = "数量";
            labelNum.SetBounds(12, 15, 80, 20);
            numericUpDownNum.Name = "numericUpDownNum";
            numericUpDownNum.Minimum = 1;
            numericUpDownNum.Maximum = 32;
            numericUpDownNum.Value = 1;
            numericUpDownNum.SetBounds(100, 12, 150, 21);
            labelChNum.Name = "labelChNum";
            labelChNum.Text = "通道数";
            labelChNum.SetBounds(12, 45, 80, 20);
            comboBoxChNum.Name = "comboBoxChNum";
            comboBoxChNum.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxChNum.Items.AddRange(new object[] { "1", "4", "8", "16", "32" });
            comboBoxChNum.SelectedIndex = 2;
            comboBoxChNum.SetBounds(100, 42, 150, 21);
            labelDes.Name = "labelDes";
            labelDes.Text = "描述";
            labelDes.SetBounds(12, 75, 80, 20);
            textBoxDes.Name = "textBoxDes";
            textBoxDes.Text = "----";
            textBoxDes.SetBounds(100, 72, 150, 21);

            buttonAdd.Name = "buttonAdd";
            buttonAdd.Text = "添加";
            buttonAdd.SetBounds(12, 110, 75, 25);
            buttonAdd.Click += new EventHandler(buttonAdd_Click);
            buttonDel.Name = "buttonDel";
            buttonDel.Text = "删除";
            buttonDel.SetBounds(94, 110, 75, 25);
            buttonDel.Click += new EventHandler(buttonDel_Click);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Text = "取消";
            buttonCancel.SetBounds(176, 110, 75, 25);
            buttonCancel.DialogResult = DialogResult.Cancel;

            AcceptButton = buttonAdd;
            CancelButton = buttonCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(264, 148);
            Controls.AddRange(new Control[] { labelNum, numericUpDownNum, labelChNum, comboBoxChNum, labelDes, textBoxDes, buttonAdd, buttonDel, buttonCancel });
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "TLOption";
            Load += new EventHandler(TLOption_Load);
            ((System.ComponentModel.ISupportInitialize)numericUpDownNum).EndInit();
            ResumeLayout(false);
        }

        private void TLOption_Load(object sender, EventArgs e)
        {
            // Only the root adds hosts, which need a channel count; a probe has no children and
            // the root cannot be deleted.
            comboBoxChNum.Enabled = level == 0;
            buttonAdd.Enabled = level < 2;
            numericUpDownNum.Enabled = level < 2;
            textBoxDes.Enabled = level < 2;
            buttonDel.Enabled = level > 0;
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            num = (int)numericUpDownNum.Value;
            msPl = textBoxDes.Text.Length > 0 ? textBoxDes.Text : "----";
            chtype = Global.Detector[Form1.language];
            if (level == 0)
            {
                type = Global.Hosts[Form1.language];
                chnum = int.Parse(comboBoxChNum.SelectedItem.ToString());
            }
            else
            {
                type = Global.Detector[Form1.language];
                chnum = 0;
            }
            DialogResult = DialogResult.OK;
        }

        private void buttonDel_Click(object sender, EventArgs e)
        {
            del = 1;
            DialogResult = DialogResult.Cancel;
        }
    }
}
