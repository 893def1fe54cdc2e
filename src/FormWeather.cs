/*
 * Edits the Weather setting in the armNastr table: Load shows the value from the first row
 * returned, and the button writes the box text back and closes with OK.
 */
namespace armNastr
{
    using System;
    using System.Data.SqlClient;
    using System.Windows.Forms;

    /// <summary>
    /// Адрес источника погоды, который показывает мобильный центр (armNastr.Weather).
    /// </summary>
    public class FormWeather : System.Windows.Forms.Form
    {
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbWeather;
        private System.Windows.Forms.Button btnApply;

        public FormWeather()
        {
            InitializeComponent();
        }

        private void FormWeather_Load(object sender, System.EventArgs e)
        {
            // If the table has several rows, only one of them is shown here.
            tbWeather.Text = SqlCommon.GetScalar("select top 1 Weather from armNastr");
        }

        private void btnApply_Click(object sender, System.EventArgs e)
        {
            // The update has no where clause, so every armNastr row gets the same Weather value.
            SqlCommand cmd = new SqlCommand("update armNastr set Weather=@weather");
            cmd.Parameters.AddWithValue("@weather", tbWeather.Text);
            SqlCommon.ExecuteDataSet(cmd);
            this.DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbWeather = new System.Windows.Forms.TextBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbWeather);
            this.groupBox1.Location = new System.Drawing.Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(550, 50);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Адрес источника погоды";
            // 
            // tbWeather
            // 
            this.tbWeather.Location = new System.Drawing.Point(7, 19);
            this.tbWeather.Name = "tbWeather";
            this.tbWeather.Size = new System.Drawing.Size(536, 20);
            this.tbWeather.TabIndex = 0;
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(449, 62);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(107, 28);
            this.btnApply.TabIndex = 1;
            this.btnApply.Text = "Запомнить";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // FormWeather
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(568, 98);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormWeather";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Погода";
            this.Load += new System.EventHandler(this.FormWeather_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
