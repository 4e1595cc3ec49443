namespace CallaRen
{
    partial class DataShowTS
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer timerUpdateShow;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataShowTS));
            this.timerUpdateShow = new System.Windows.Forms.Timer(this.components);
            this.dockManager1 = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.buttonHide = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // timerUpdateShow
            // 
            this.timerUpdateShow.Interval = 1000;
            this.timerUpdateShow.Tick += new System.EventHandler(this.timerUpdateShow_Tick);
            // 
            // dockManager1
            // 
            this.dockManager1.AllowGlyphSkinning = true;
            this.dockManager1.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "System.Windows.Forms.MenuStrip",
            "System.Windows.Forms.StatusStrip",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl",
            "DevExpress.XtraBars.Navigation.OfficeNavigationBar",
            "DevExpress.XtraBars.Navigation.TileNavPane"});
            // 
            // buttonHide
            // 
            this.buttonHide.BackColor = System.Drawing.Color.Transparent;
            this.buttonHide.BackgroundImage = global::CallaRen.Properties.Resources.close1;
            resources.ApplyResources(this.buttonHide, "buttonHide");
            this.buttonHide.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.buttonHide.FlatAppearance.BorderSize = 0;
            this.buttonHide.ForeColor = System.Drawing.Color.Transparent;
            this.buttonHide.Name = "buttonHide";
            this.buttonHide.UseVisualStyleBackColor = false;
            this.buttonHide.Click += new System.EventHandler(this.buttonHide_Click);
            // 
            // DataShowTS
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.buttonHide);
            this.DoubleBuffered = true;
            this.Name = "DataShowTS";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DataShowTS_FormClosed);
            this.Load += new System.EventHandler(this.DataShowTS_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DataShowTS_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private DevExpress.XtraBars.Docking.DockManager dockManager1;
        private System.Windows.Forms.Button buttonHide;


    }
}
