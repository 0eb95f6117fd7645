namespace MetaPlanes
{
    public partial class MainForm
    {
        public static readonly int NUM_PLANESX = 2;
        public static readonly int NUM_PLANESY = 2;

        public static readonly int PLANE_BORDERX = 20;
        public static readonly int PLANE_BORDERY = 20;
        public static readonly int PLANE_SPACEX = 20;
        public static readonly int PLANE_SPACEY = 20;
        public static readonly int PLANE_SIZEX = 320;
        public static readonly int PLANE_SIZEY = 300;

        public static readonly int HEADER_HEIGHT = 55;

        public static readonly int INSPECTOR_WIDTH = 250;
        public static readonly int INSPECTOR_HEIGHT = PLANE_SIZEY;
        public static readonly int INSPECTOR_BORDERX = (PLANE_BORDERX * 2) + ((PLANE_SIZEX * NUM_PLANESX) + (PLANE_SPACEX * (NUM_PLANESX - 1)));
        public static readonly int INSPECTOR_BORDERY = HEADER_HEIGHT + PLANE_BORDERY;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.m_btnMetaPlanes = new MetaPlanes.Controls.MPButton();
            this.m_btnGameSynthAPI = new MetaPlanes.Controls.MPButton();
            this.m_btnRefresh = new MetaPlanes.Controls.MPButton();
            this.m_btnPlay = new MetaPlanes.Controls.MPButton();
            this.m_btnSave = new MetaPlanes.Controls.MPButton();
            this.m_btnLoad = new MetaPlanes.Controls.MPButton();
            this.m_btnClear = new MetaPlanes.Controls.MPButton();
            this.m_btnClose = new MetaPlanes.Controls.MPButton();
            this.SuspendLayout();
            // 
            // m_btnMetaPlanes
            // 
            this.m_btnMetaPlanes.BackColor = System.Drawing.Color.Transparent;
            this.m_btnMetaPlanes.ButtonState = MetaPlanes.Controls.MPButton.State.Normal;
            this.m_btnMetaPlanes.IsPushed = false;
            this.m_btnMetaPlanes.Location = new System.Drawing.Point(243, 95);
            this.m_btnMetaPlanes.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnMetaPlanes.Name = "m_btnMetaPlanes";
            this.m_btnMetaPlanes.PictureName = "";
            this.m_btnMetaPlanes.Size = new System.Drawing.Size(173, 25);
            this.m_btnMetaPlanes.TabIndex = 1;
            // 
            // m_btnGameSynthAPI
            // 
            this.m_btnGameSynthAPI.BackColor = System.Drawing.Color.Transparent;
            this.m_btnGameSynthAPI.ButtonState = MetaPlanes.Controls.MPButton.State.Normal;
            this.m_btnGameSynthAPI.IsPushed = false;
            this.m_btnGameSynthAPI.Location = new System.Drawing.Point(43, 95);
            this.m_btnGameSynthAPI.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnGameSynthAPI.Name = "m_btnGameSynthAPI";
            this.m_btnGameSynthAPI.PictureName = "";
            this.m_btnGameSynthAPI.Size = new System.Drawing.Size(167, 25);
            this.m_btnGameSynthAPI.TabIndex = 1;
            // 
            // m_btnRefresh
            // 
            this.m_btnRefresh.BackColor = System.Drawing.Color.Transparent;
            this.m_btnRefresh.ButtonState = MetaPlanes.Controls.MPButton.State.Normal;
            this.m_btnRefresh.IsPushed = false;
            this.m_btnRefresh.Location = new System.Drawing.Point(201, 9);
            this.m_btnRefresh.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnRefresh.Name = "m_btnRefresh";
            this.m_btnRefresh.PictureName = "";
            this.m_btnRefresh.Size = new System.Drawing.Size(30, 30);
            this.m_btnRefresh.TabIndex = 1;
            // 
            // m_btnPlay
            // 
            this.m_btnPlay.BackColor = System.Drawing.Color.Transparent;
            this.m_btnPlay.ButtonState = MetaPlanes.Controls.MPButton.State.Normal;
            this.m_btnPlay.IsPushed = false;
            this.m_btnPlay.Location = new System.Drawing.Point(162, 9);
            this.m_btnPlay.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnPlay.Name = "m_btnPlay";
            this.m_btnPlay.PictureName = "";
            this.m_btnPlay.Size = new System.Drawing.Size(30, 30);
            this.m_btnPlay.TabIndex = 1;
            // 
            // m_btnSave
            // 
            this.m_btnSave.BackColor = System.Drawing.Color.Transparent;
            this.m_btnSave.ButtonState = MetaPlanes.Controls.MPButton.State.Normal;
            this.m_btnSave.IsPushed = false;
            this.m_btnSave.Location = new System.Drawing.Point(123, 9);
            this.m_btnSave.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.PictureName = "";
            this.m_btnSave.Size = new System.Drawing.Size(30, 30);
            this.m_btnSave.TabIndex = 1;
            // 
            // m_btnLoad
            // 
            this.m_btnLoad.BackColor = System.Drawing.Color.Transparent;
            this.m_btnLoad.ButtonState = MetaPlanes.Controls.MPButton.State.Normal;
            this.m_btnLoad.IsPushed = false;
            this.m_btnLoad.Location = new System.Drawing.Point(84, 9);
            this.m_btnLoad.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnLoad.Name = "m_btnLoad";
            this.m_btnLoad.PictureName = "";
            this.m_btnLoad.Size = new System.Drawing.Size(30, 30);
            this.m_btnLoad.TabIndex = 1;
            // 
            // m_btnClear
            // 
            this.m_btnClear.BackColor = System.Drawing.Color.Transparent;
            this.m_btnClear.ButtonState = MetaPlanes.Controls.MPButton.State.Normal;
            this.m_btnClear.IsPushed = false;
            this.m_btnClear.Location = new System.Drawing.Point(43, 9);
            this.m_btnClear.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnClear.Name = "m_btnClear";
            this.m_btnClear.PictureName = "";
            this.m_btnClear.Size = new System.Drawing.Size(30, 30);
            this.m_btnClear.TabIndex = 1;
            // 
            // m_btnClose
            // 
            this.m_btnClose.BackColor = System.Drawing.Color.Transparent;
            this.m_btnClose.ButtonState = MetaPlanes.Controls.MPButton.State.Normal;
            this.m_btnClose.IsPushed = false;
            this.m_btnClose.Location = new System.Drawing.Point(680, 5);
            this.m_btnClose.Margin = new System.Windows.Forms.Padding(0);
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.PictureName = "";
            this.m_btnClose.Size = new System.Drawing.Size(14, 13);
            this.m_btnClose.TabIndex = 1;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(921, 489);
            this.Controls.Add(this.m_btnMetaPlanes);
            this.Controls.Add(this.m_btnGameSynthAPI);
            this.Controls.Add(this.m_btnRefresh);
            this.Controls.Add(this.m_btnPlay);
            this.Controls.Add(this.m_btnSave);
            this.Controls.Add(this.m_btnLoad);
            this.Controls.Add(this.m_btnClear);
            this.Controls.Add(this.m_btnClose);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "MainForm";
            this.Text = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MainForm_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion

        private MetaPlanes.Controls.MPButton m_btnClose;
        private MetaPlanes.Controls.MPButton m_btnClear;
        private MetaPlanes.Controls.MPButton m_btnLoad;
        private MetaPlanes.Controls.MPButton m_btnSave;
        private MetaPlanes.Controls.MPButton m_btnPlay;
        private MetaPlanes.Controls.MPButton m_btnRefresh;
        private MetaPlanes.Controls.MPButton m_btnGameSynthAPI;
        private MetaPlanes.Controls.MPButton m_btnMetaPlanes;
    }
}
