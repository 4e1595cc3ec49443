/*
 * Edits a tree of devices held in a DevExpress TreeList, with a root node, child nodes added under
 * it through the TLOption dialog, and a further level of channel nodes under each added child. A
 * right-click on the focused node either appends children with their channels or deletes that
 * node. A right-click on an empty tree seeds a root. Restore and Save clear every node under the
 * root, then have the main form Form1.frmMain reload the tree and its views. The constructor
 * stores each control's designed geometry in its Tag so that setControls can rescale the layout
 * later.
 */
using CallaRen.Tools;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CallaRen
{
	public class FormDeviceConfig : Form
	{
		/// <summary>
		/// Form width and height at construction, used as denominators for the resize ratios.
		/// </summary>
		private float X;

		private float Y;

		private IContainer components;

		private Panel panel1;

		public TreeList treeListDS;

		private TreeListColumn mcType;

		private TreeListColumn chStart;

		private TreeListColumn chNum;

		private TreeListColumn sensorType;

		private TreeListColumn unit;

		private TreeListColumn time;

		private TreeListColumn tag;

		private TreeListColumn delet;

		private ImageList imageListDs;

		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;

		private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEdit1;

		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;

		private Button buttonReturn;

		private Button buttonSave;

		public FormDeviceConfig()
		{
			this.InitializeComponent();
			this.X = base.Width;
			this.Y = base.Height;
			// Must run after InitializeComponent so the tags hold the designed layout, because
			// setControls reads every control's Tag and would throw on a control whose Tag is
			// null.
			this.setTag(this);
			MultiLanguage.LoadLanguage(this, out string errInfo);
			this.SetLanguage(Form1.language);
		}

		private void setTag(Control cons)
		{
			foreach (Control control in cons.Controls)
			{
				// Tag format is width:height:left:top:fontsize, for example "94:23:723:607:10.5"
				// for buttonReturn.
				control.Tag = control.Width + ":" + control.Height + ":" + control.Left + ":" + control.Top + ":" + control.Font.Size;
				if (control.Controls.Count > 0)
				{
					this.setTag(control);
				}
			}
		}

		/// <summary>
		/// Multiplies each stored value by the ratio for its axis and truncates to int. With newx
		/// 1.5, a width of 94 becomes 141. Font size is scaled by the vertical ratio only.
		/// </summary>
		private void setControls(float newx, float newy, Control cons)
		{
			foreach (Control control in cons.Controls)
			{
				string[] parts = control.Tag.ToString().Split(new char[]
				{
					':'
				});
				float scaled = Convert.ToSingle(parts[0]) * newx;
				control.Width = (int)scaled;
				scaled = Convert.ToSingle(parts[1]) * newy;
				control.Height = (int)scaled;
				scaled = Convert.ToSingle(parts[2]) * newx;
				control.Left = (int)scaled;
				scaled = Convert.ToSingle(parts[3]) * newy;
				control.Top = (int)scaled;
				float size = Convert.ToSingle(parts[4]) * newy;
				control.Font = new Font(control.Font.Name, size, control.Font.Style, control.Font.Unit);
				if (control.Controls.Count > 0)
				{
					this.setControls(newx, newy, control);
				}
			}
		}

		/// <summary>
		/// Acts on the focused node, not the node under the pointer. Levels above 2 are ignored.
		/// </summary>
		private void treeListDS_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				if (this.treeListDS.Nodes.Count > 0)
				{
					TreeListNode focusedNode = this.treeListDS.FocusedNode;
					int level = focusedNode.Level;
					if (level > 2)
					{
						return;
					}
					TLOption optionDialog = new TLOption();
					optionDialog.Text = "[ " + focusedNode.GetDisplayText(0) + " ]";
					optionDialog.level = level;
					if (optionDialog.ShowDialog() == DialogResult.OK)
					{
						// Each new child is named type plus the sibling count after it is added,
						// so with two existing children and type "H" it becomes "H3". Each child
						// then gets chnum channel nodes numbered 1 to chnum.
						for (int i = 0; i < optionDialog.num; i++)
						{
							TreeListNode childNode = focusedNode.Nodes.Add(new object[0]);
							childNode["类型"] = optionDialog.type + focusedNode.Nodes.Count;
							childNode["起始通道"] = 1;
							childNode["通道个数"] = optionDialog.chnum;
							childNode["使能"] = 1;
							childNode["传感器类型"] = "----";
							childNode["单位"] = "----";
							childNode["精度"] = "----";
							childNode["状态"] = "----";
							childNode["时间"] = "----";
							childNode["描述"] = optionDialog.msPl;
							// Image index equals node level, selecting that level's picture in
							// imageListDs.
							childNode.ImageIndex = (childNode.SelectImageIndex = childNode.Level);
							for (int j = 0; j < optionDialog.chnum; j++)
							{
								TreeListNode channelNode = childNode.Nodes.Add(new object[0]);
								channelNode["类型"] = optionDialog.chtype + childNode.Nodes.Count;
								channelNode["起始通道"] = 1;
								channelNode["通道个数"] = "----";
								channelNode["使能"] = 1;
								channelNode["传感器类型"] = "----";
								channelNode["单位"] = "----";
								channelNode["精度"] = "----";
								channelNode["状态"] = "----";
								channelNode["时间"] = "----";
								channelNode["描述"] = optionDialog.msPl;
								channelNode.ImageIndex = (channelNode.SelectImageIndex = channelNode.Level);
							}
						}
						// The channel-count cell of the focused node holds how many children it
						// now has.
						focusedNode["通道个数"] = focusedNode.Nodes.Count;
					}
					else if (optionDialog.del == 1)
					{
						// Deletion happens only when the dialog was not confirmed and it set del
						// to 1.
						this.treeListDS.DeleteNode(focusedNode);
					}
				}
				else
				{
					// An empty tree gets a root named from Global.SoftWare for the current
					// language.
					TreeListNode seededRoot = this.treeListDS.Nodes.Add(new object[0]);
					seededRoot["类型"] = Global.SoftWare[Form1.language];
					seededRoot.ImageIndex = (seededRoot.SelectImageIndex = seededRoot.Level);
				}
				// The root's count cell is refreshed after every right-click branch.
				TreeListNode rootNode = this.treeListDS.Nodes[0];
				rootNode["通道个数"] = rootNode.Nodes.Count;
			}
		}

		private void buttonReturn_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(Form1.sIsReturn[Form1.language], Form1.prompt[Form1.language], MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
			{
				// The count is captured first because each pass deletes child index 0 and shrinks
				// the collection. The root itself is kept for readIniFile to refill.
				int count = this.treeListDS.Nodes[0].Nodes.Count;
				for (int i = 0; i < count; i++)
				{
					this.treeListDS.DeleteNode(this.treeListDS.Nodes[0].Nodes[0]);
				}
				Form1.frmMain.readIniFile();
				MessageBox.Show(Form1.sReturn[Form1.language], Form1.prompt[Form1.language]);
			}
		}

		private void buttonSave_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show(Form1.sIsSaveUpdate[Form1.language], Form1.prompt[Form1.language], MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
			{
				Form1.frmMain.reFlashPra();
				// The saved settings are read back as Restore does, so the pages, chart queues and
				// tags derived from the hosts follow the new layout.
				while (this.treeListDS.Nodes[0].Nodes.Count > 0)
				{
					this.treeListDS.DeleteNode(this.treeListDS.Nodes[0].Nodes[0]);
				}
				Form1.frmMain.readIniFile();
				Form1.frmMain.reFlashView();
				Form1.frmMain.InitChartGd();
				MessageBox.Show(Form1.sUpdateSuccess[Form1.language], Form1.prompt[Form1.language]);
			}
		}

		private void repositoryItemButtonEdit1_Click(object sender, EventArgs e)
		{
			// Node Id 0 is the first node created, the designer's root, so the delete button never
			// removes it.
			if (this.treeListDS.FocusedNode.Id != 0)
			{
				this.treeListDS.DeleteNode(this.treeListDS.FocusedNode);
			}
		}

		private void FormDeviceConfig_Resize(object sender, EventArgs e)
		{
			float ratioX = base.Width / this.X;
			float ratioY = base.Height / this.Y;
		}

		private void FormDeviceConfig_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Only captions change. FieldName keys such as "类型" stay fixed, so the cell lookups in the
		/// click handler work in every language.
		/// </summary>
		public void SetLanguage(int language)
		{
			this.mcType.Caption = Form1.sDeviceT[language];
			this.chStart.Caption = Form1.sDeviceStartCh[language];
			this.chNum.Caption = Form1.sDeviceChNum[language];
			this.sensorType.Caption = Form1.sDeviceSensorType[language];
			this.unit.Caption = Form1.sDeviceUnit[language];
			this.time.Caption = Form1.sDeviceTime[language];
			this.tag.Caption = Form1.sDeviceDes[language];
			this.delet.Caption = Form1.sDeviceDel[language];
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The designer appends one root node with eight values, one per column, and routes the
		/// delete column's button to repositoryItemButtonEdit1_Click.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(FormDeviceConfig));
			this.panel1 = new Panel();
			this.treeListDS = new TreeList();
			this.mcType = new TreeListColumn();
			this.chStart = new TreeListColumn();
			this.chNum = new TreeListColumn();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.sensorType = new TreeListColumn();
			this.unit = new TreeListColumn();
			this.time = new TreeListColumn();
			this.tag = new TreeListColumn();
			this.delet = new TreeListColumn();
			this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.repositoryItemCheckedComboBoxEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
			this.imageListDs = new ImageList(this.components);
			this.buttonReturn = new Button();
			this.buttonSave = new Button();
			this.panel1.SuspendLayout();
			((ISupportInitialize)this.treeListDS).BeginInit();
			((ISupportInitialize)this.repositoryItemComboBox1).BeginInit();
			((ISupportInitialize)this.repositoryItemButtonEdit1).BeginInit();
			((ISupportInitialize)this.repositoryItemCheckedComboBoxEdit1).BeginInit();
			base.SuspendLayout();
			this.panel1.BackColor = Color.FromArgb(60, 255, 255, 255);
			this.panel1.Controls.Add(this.treeListDS);
			this.panel1.Location = new Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(959, 600);
			this.panel1.TabIndex = 0;
			this.treeListDS.Columns.AddRange(new TreeListColumn[]
			{
				this.mcType,
				this.chStart,
				this.chNum,
				this.sensorType,
				this.unit,
				this.time,
				this.tag,
				this.delet
			});
			this.treeListDS.CustomizationFormBounds = new Rectangle(1165, 617, 210, 179);
			this.treeListDS.Dock = DockStyle.Fill;
			this.treeListDS.Location = new Point(0, 0);
			this.treeListDS.Name = "treeListDS";
			this.treeListDS.BeginUnboundLoad();
			this.treeListDS.AppendNode(new object[]
			{
				"控制系统",
				null,
				null,
				null,
				null,
				null,
				null,
				null
			}, -1);
			this.treeListDS.EndUnboundLoad();
			this.treeListDS.OptionsClipboard.AllowCopy = DevExpress.Utils.DefaultBoolean.True;
			this.treeListDS.OptionsClipboard.CopyNodeHierarchy = DevExpress.Utils.DefaultBoolean.True;
			this.treeListDS.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[]
			{
				this.repositoryItemCheckedComboBoxEdit1,
				this.repositoryItemComboBox1,
				this.repositoryItemButtonEdit1
			});
			this.treeListDS.SelectImageList = this.imageListDs;
			this.treeListDS.Size = new Size(959, 600);
			this.treeListDS.TabIndex = 0;
			this.treeListDS.MouseClick += new MouseEventHandler(this.treeListDS_MouseClick);
			this.mcType.Caption = "类型";
			this.mcType.FieldName = "类型";
			this.mcType.MinWidth = 51;
			this.mcType.Name = "mcType";
			this.mcType.OptionsColumn.AllowEdit = false;
			this.mcType.OptionsColumn.FixedWidth = true;
			this.mcType.Visible = true;
			this.mcType.VisibleIndex = 0;
			this.mcType.Width = 200;
			this.chStart.Caption = "起始通道";
			this.chStart.FieldName = "起始通道";
			this.chStart.Name = "chStart";
			this.chStart.OptionsColumn.AllowEdit = false;
			this.chStart.Visible = true;
			this.chStart.VisibleIndex = 1;
			this.chNum.Caption = "通道个数";
			this.chNum.ColumnEdit = this.repositoryItemComboBox1;
			this.chNum.FieldName = "通道个数";
			this.chNum.Name = "chNum";
			this.chNum.OptionsColumn.AllowEdit = false;
			this.chNum.Visible = true;
			this.chNum.VisibleIndex = 2;
			this.repositoryItemComboBox1.AutoHeight = false;
			this.repositoryItemComboBox1.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton(ButtonPredefines.Combo)
			});
			this.repositoryItemComboBox1.Items.AddRange(new object[]
			{
				"1",
				"4",
				"8",
				"16",
				"32"
			});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			this.sensorType.Caption = "传感器类型";
			this.sensorType.FieldName = "传感器类型";
			this.sensorType.Name = "sensorType";
			this.sensorType.Visible = true;
			this.sensorType.VisibleIndex = 3;
			this.unit.Caption = "单位";
			this.unit.FieldName = "单位";
			this.unit.Name = "unit";
			this.unit.Visible = true;
			this.unit.VisibleIndex = 4;
			this.time.Caption = "时间";
			this.time.FieldName = "时间";
			this.time.Name = "time";
			this.time.Visible = true;
			this.time.VisibleIndex = 5;
			this.tag.Caption = "描述";
			this.tag.FieldName = "描述";
			this.tag.Name = "tag";
			this.tag.Visible = true;
			this.tag.VisibleIndex = 6;
			this.delet.Caption = "删除";
			this.delet.ColumnEdit = this.repositoryItemButtonEdit1;
			this.delet.FieldName = "Delete";
			this.delet.Name = "delet";
			this.delet.Visible = true;
			this.delet.VisibleIndex = 7;
			this.repositoryItemButtonEdit1.AutoHeight = false;
			this.repositoryItemButtonEdit1.BorderStyle = BorderStyles.Simple;
			this.repositoryItemButtonEdit1.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton()
			});
			this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
			this.repositoryItemButtonEdit1.Click += new EventHandler(this.repositoryItemButtonEdit1_Click);
			this.repositoryItemCheckedComboBoxEdit1.AutoHeight = false;
			this.repositoryItemCheckedComboBoxEdit1.Buttons.AddRange(new EditorButton[]
			{
				new EditorButton(ButtonPredefines.Combo)
			});
			this.repositoryItemCheckedComboBoxEdit1.Name = "repositoryItemCheckedComboBoxEdit1";
			this.imageListDs.ImageStream = (ImageListStreamer)componentResourceManager.GetObject("imageListDs.ImageStream");
			this.imageListDs.TransparentColor = Color.Transparent;
			this.imageListDs.Images.SetKeyName(0, "bsa.png");
			this.imageListDs.Images.SetKeyName(1, "主机.png");
			this.imageListDs.Images.SetKeyName(2, "探头.png");
			this.buttonReturn.BackColor = Color.Transparent;
			this.buttonReturn.FlatAppearance.BorderColor = Color.White;
			this.buttonReturn.FlatAppearance.BorderSize = 0;
			this.buttonReturn.FlatStyle = FlatStyle.Flat;
			this.buttonReturn.Font = new Font("黑体", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
			this.buttonReturn.ForeColor = SystemColors.HighlightText;
			this.buttonReturn.Location = new Point(723, 607);
			this.buttonReturn.Name = "buttonReturn";
			this.buttonReturn.Size = new Size(94, 23);
			this.buttonReturn.TabIndex = 7;
			this.buttonReturn.Text = "还原";
			this.buttonReturn.UseVisualStyleBackColor = false;
			this.buttonReturn.Click += new EventHandler(this.buttonReturn_Click);
			this.buttonSave.BackColor = Color.Transparent;
			this.buttonSave.FlatAppearance.BorderColor = Color.White;
			this.buttonSave.FlatAppearance.BorderSize = 0;
			this.buttonSave.FlatStyle = FlatStyle.Flat;
			this.buttonSave.Font = new Font("黑体", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
			this.buttonSave.ForeColor = SystemColors.HighlightText;
			this.buttonSave.Location = new Point(832, 607);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new Size(94, 23);
			this.buttonSave.TabIndex = 8;
			this.buttonSave.Text = "保存";
			this.buttonSave.UseVisualStyleBackColor = false;
			this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.DimGray;
			base.ClientSize = new Size(957, 640);
			base.Controls.Add(this.buttonSave);
			base.Controls.Add(this.buttonReturn);
			base.Controls.Add(this.panel1);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Name = "FormDeviceConfig";
			this.Text = "主机探头配置页面";
			base.Load += new EventHandler(this.FormDeviceConfig_Load);
			base.Resize += new EventHandler(this.FormDeviceConfig_Resize);
			this.panel1.ResumeLayout(false);
			((ISupportInitialize)this.treeListDS).EndInit();
			((ISupportInitialize)this.repositoryItemComboBox1).EndInit();
			((ISupportInitialize)this.repositoryItemButtonEdit1).EndInit();
			((ISupportInitialize)this.repositoryItemCheckedComboBoxEdit1).EndInit();
			base.ResumeLayout(false);
		}
	}
}
