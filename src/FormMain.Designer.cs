namespace armNastr
{
    partial class FormMain
    {
        private System.ComponentModel.IContainer components;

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
            Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.cmbControlPanel = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbAccState = new System.Windows.Forms.CheckBox();
            this.tbRegion = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnMap = new System.Windows.Forms.ToolStripMenuItem();
            this.mnReports = new System.Windows.Forms.ToolStripMenuItem();
            this.mnWeather = new System.Windows.Forms.ToolStripMenuItem();
            this.btnApply = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.ute1 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ute1)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbControlPanel
            // 
            this.cmbControlPanel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbControlPanel.FormattingEnabled = true;
            this.cmbControlPanel.Items.AddRange(new object[] {
            "Ведомость движения свободного остатка средств бюджета",
            "Выписка из лицевого счета бюджета"});
            this.cmbControlPanel.Location = new System.Drawing.Point(11, 23);
            this.cmbControlPanel.Margin = new System.Windows.Forms.Padding(4);
            this.cmbControlPanel.Name = "cmbControlPanel";
            this.cmbControlPanel.Size = new System.Drawing.Size(531, 24);
            this.cmbControlPanel.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cmbControlPanel);
            this.groupBox1.Location = new System.Drawing.Point(6, 97);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(550, 61);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Основной документ";
            // 
            // cbAccState
            // 
            this.cbAccState.AutoSize = true;
            this.cbAccState.Location = new System.Drawing.Point(5, 241);
            this.cbAccState.Name = "cbAccState";
            this.cbAccState.Size = new System.Drawing.Size(138, 20);
            this.cbAccState.TabIndex = 2;
            this.cbAccState.Text = "Состояние счета";
            this.cbAccState.UseVisualStyleBackColor = true;
            // 
            // tbRegion
            // 
            this.tbRegion.Location = new System.Drawing.Point(7, 20);
            this.tbRegion.Name = "tbRegion";
            this.tbRegion.Size = new System.Drawing.Size(536, 22);
            this.tbRegion.TabIndex = 5;
            this.tbRegion.Leave += new System.EventHandler(this.tbRegion_Leave);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tbRegion);
            this.groupBox2.Location = new System.Drawing.Point(5, 28);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox2.Size = new System.Drawing.Size(550, 61);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Название региона";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnMap,
            this.mnReports,
            this.mnWeather});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(568, 24);
            this.menuStrip1.TabIndex = 7;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // mnMap
            // 
            this.mnMap.Name = "mnMap";
            this.mnMap.Size = new System.Drawing.Size(50, 20);
            this.mnMap.Text = "Карта";
            this.mnMap.Click += new System.EventHandler(this.mnMap_Click);
            // 
            // mnReports
            // 
            this.mnReports.Name = "mnReports";
            this.mnReports.Size = new System.Drawing.Size(128, 20);
            this.mnReports.Text = "Отчеты и документы";
            this.mnReports.Click += new System.EventHandler(this.mnReports_Click);
            // 
            // mnWeather
            // 
            this.mnWeather.Name = "mnWeather";
            this.mnWeather.Size = new System.Drawing.Size(56, 20);
            this.mnWeather.Text = "Погода";
            this.mnWeather.Click += new System.EventHandler(this.mnWeather_Click);
            // 
            // btnApply
            // 
            this.btnApply.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnApply.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnApply.Location = new System.Drawing.Point(448, 234);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(107, 32);
            this.btnApply.TabIndex = 9;
            this.btnApply.Text = "Запомнить";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.ute1);
            this.groupBox3.Location = new System.Drawing.Point(6, 166);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox3.Size = new System.Drawing.Size(549, 61);
            this.groupBox3.TabIndex = 10;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Путь к мобильному центру управления бюджетом";
            // 
            // ute1
            // 
            this.ute1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            editorButton1.Text = "...";
            this.ute1.ButtonsRight.Add(editorButton1);
            this.ute1.Location = new System.Drawing.Point(7, 22);
            this.ute1.Name = "ute1";
            this.ute1.Size = new System.Drawing.Size(535, 24);
            this.ute1.TabIndex = 9;
            this.ute1.Validating += new System.ComponentModel.CancelEventHandler(this.ute1_Validating);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(568, 273);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.cbAccState);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(576, 300);
            this.MinimumSize = new System.Drawing.Size(576, 300);
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Настройка мобильного центра управления бюджетом";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ute1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ComboBox cmbControlPanel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbAccState;
        private System.Windows.Forms.TextBox tbRegion;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnMap;
        private System.Windows.Forms.ToolStripMenuItem mnReports;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.ToolStripMenuItem mnWeather;
        private System.Windows.Forms.GroupBox groupBox3;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor ute1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
    }
}
