namespace armNastr
{
    partial class FormMap
    {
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMap));
            this.openClientMap = new System.Windows.Forms.OpenFileDialog();
            this.openServerMap = new System.Windows.Forms.OpenFileDialog();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmnRename = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnServerMap = new System.Windows.Forms.ToolStripMenuItem();
            this.mnMapMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.mnAddNastr = new System.Windows.Forms.ToolStripMenuItem();
            this.mnRayBases = new System.Windows.Forms.ToolStripMenuItem();
            this.mnSvodUse = new System.Windows.Forms.ToolStripMenuItem();
            this.mnSvodBase = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mniAddMapLevel = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mniDelMapLevel = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSetMainClientMap = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.ulvMapLevels = new Infragistics.Win.UltraWinListView.UltraListView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ulvMapLevels)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.ContextMenuStrip = this.contextMenuStrip1;
            this.pictureBox1.Location = new System.Drawing.Point(3, 7);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 100);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.WaitOnLoad = true;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmnRename});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(227, 26);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // cmnRename
            // 
            this.cmnRename.Name = "cmnRename";
            this.cmnRename.Size = new System.Drawing.Size(226, 22);
            this.cmnRename.Text = "Сменить отображаемое имя";
            this.cmnRename.Click += new System.EventHandler(this.cmnRename_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnServerMap,
            this.mnMapMenu,
            this.mnAddNastr});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(617, 24);
            this.menuStrip1.TabIndex = 3;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // mnServerMap
            // 
            this.mnServerMap.Name = "mnServerMap";
            this.mnServerMap.Size = new System.Drawing.Size(163, 20);
            this.mnServerMap.Text = "Загрузить серверную карту";
            this.mnServerMap.Click += new System.EventHandler(this.mnServerMap_Click);
            // 
            // mnMapMenu
            // 
            this.mnMapMenu.Name = "mnMapMenu";
            this.mnMapMenu.Size = new System.Drawing.Size(103, 20);
            this.mnMapMenu.Text = "Настройка меню";
            this.mnMapMenu.Click += new System.EventHandler(this.mnMapMenu_Click);
            // 
            // mnAddNastr
            // 
            this.mnAddNastr.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnRayBases,
            this.mnSvodUse,
            this.mnSvodBase});
            this.mnAddNastr.Name = "mnAddNastr";
            this.mnAddNastr.Size = new System.Drawing.Size(163, 20);
            this.mnAddNastr.Text = "Дополнительные настройки";
            // 
            // mnRayBases
            // 
            this.mnRayBases.CheckOnClick = true;
            this.mnRayBases.Name = "mnRayBases";
            this.mnRayBases.Size = new System.Drawing.Size(312, 22);
            this.mnRayBases.Text = "Использовать для районов отдельные базы";
            this.mnRayBases.Click += new System.EventHandler(this.mnRayBases_Click);
            // 
            // mnSvodUse
            // 
            this.mnSvodUse.CheckOnClick = true;
            this.mnSvodUse.Name = "mnSvodUse";
            this.mnSvodUse.Size = new System.Drawing.Size(312, 22);
            this.mnSvodUse.Text = "Использовать информацию из базы Свод КС";
            this.mnSvodUse.CheckedChanged += new System.EventHandler(this.mnSvodUse_CheckedChanged);
            this.mnSvodUse.Click += new System.EventHandler(this.mnSvodUse_Click);
            // 
            // mnSvodBase
            // 
            this.mnSvodBase.Enabled = false;
            this.mnSvodBase.Name = "mnSvodBase";
            this.mnSvodBase.Size = new System.Drawing.Size(312, 22);
            this.mnSvodBase.Text = "База Свод КС";
            this.mnSvodBase.Click += new System.EventHandler(this.mnSvodBase_Click);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniAddMapLevel,
            this.toolStripMenuItem1,
            this.mniDelMapLevel,
            this.mniSetMainClientMap});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(209, 76);
            // 
            // mniAddMapLevel
            // 
            this.mniAddMapLevel.Name = "mniAddMapLevel";
            this.mniAddMapLevel.Size = new System.Drawing.Size(208, 22);
            this.mniAddMapLevel.Text = "Добавить уровень";
            this.mniAddMapLevel.Click += new System.EventHandler(this.mniAddMapLevel_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(205, 6);
            // 
            // mniDelMapLevel
            // 
            this.mniDelMapLevel.Name = "mniDelMapLevel";
            this.mniDelMapLevel.Size = new System.Drawing.Size(208, 22);
            this.mniDelMapLevel.Text = "Удалить уровень";
            this.mniDelMapLevel.Click += new System.EventHandler(this.mniDelMapLevel_Click);
            // 
            // mniSetMainClientMap
            // 
            this.mniSetMainClientMap.Name = "mniSetMainClientMap";
            this.mniSetMainClientMap.Size = new System.Drawing.Size(208, 22);
            this.mniSetMainClientMap.Text = "Задать основную карту";
            this.mniSetMainClientMap.Click += new System.EventHandler(this.mniSetMainClientMap_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(99, 16);
            this.label1.TabIndex = 6;
            this.label1.Text = "Уровни карты";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 24);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.ulvMapLevels);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AutoScroll = true;
            this.splitContainer1.Panel2.Controls.Add(this.pictureBox1);
            this.splitContainer1.Size = new System.Drawing.Size(617, 434);
            this.splitContainer1.SplitterDistance = 205;
            this.splitContainer1.TabIndex = 7;
            // 
            // ulvMapLevels
            // 
            this.ulvMapLevels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ulvMapLevels.ContextMenuStrip = this.contextMenuStrip2;
            this.ulvMapLevels.GroupHeadersVisible = Infragistics.Win.DefaultableBoolean.False;
            this.ulvMapLevels.ItemSettings.SelectionType = Infragistics.Win.UltraWinListView.SelectionType.Single;
            this.ulvMapLevels.Location = new System.Drawing.Point(3, 26);
            this.ulvMapLevels.MainColumn.AllowMoving = Infragistics.Win.DefaultableBoolean.False;
            this.ulvMapLevels.MainColumn.AllowSizing = Infragistics.Win.DefaultableBoolean.False;
            this.ulvMapLevels.MainColumn.AllowSorting = Infragistics.Win.DefaultableBoolean.False;
            this.ulvMapLevels.MainColumn.AutoSizeMode = Infragistics.Win.UltraWinListView.ColumnAutoSizeMode.None;
            this.ulvMapLevels.MainColumn.Width = 190;
            this.ulvMapLevels.Name = "ulvMapLevels";
            this.ulvMapLevels.ShowGroups = false;
            this.ulvMapLevels.Size = new System.Drawing.Size(199, 408);
            this.ulvMapLevels.TabIndex = 7;
            this.ulvMapLevels.Text = "ultraListView1";
            this.ulvMapLevels.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.List;
            this.ulvMapLevels.ViewSettingsDetails.ColumnsShowSortIndicators = false;
            this.ulvMapLevels.ViewSettingsList.ImageList = this.imageList1;
            this.ulvMapLevels.ViewSettingsList.ImageSize = new System.Drawing.Size(16, 16);
            this.ulvMapLevels.ViewSettingsList.MultiColumn = false;
            this.ulvMapLevels.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ulvMapLevels_MouseDown);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "1.gif");
            this.imageList1.Images.SetKeyName(1, "2.gif");
            // 
            // FormMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(617, 458);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FormMap";
            this.Text = "Настройка карты";
            this.Load += new System.EventHandler(this.FormMap_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMap_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStrip2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ulvMapLevels)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.OpenFileDialog openClientMap;
        private System.Windows.Forms.OpenFileDialog openServerMap;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnServerMap;
        private System.Windows.Forms.ToolStripMenuItem mnAddNastr;
        private System.Windows.Forms.ToolStripMenuItem mnRayBases;
        private System.Windows.Forms.ToolStripMenuItem mnSvodUse;
        private System.Windows.Forms.ToolStripMenuItem mnSvodBase;
        private System.Windows.Forms.ToolStripMenuItem mnMapMenu;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem cmnRename;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem mniAddMapLevel;
        private System.Windows.Forms.ToolStripMenuItem mniDelMapLevel;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mniSetMainClientMap;
        private Infragistics.Win.UltraWinListView.UltraListView ulvMapLevels;
        private System.Windows.Forms.ImageList imageList1;
    }
}
