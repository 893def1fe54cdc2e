/*
 * Lets the user pick a district from s_corr, either in the current database or over a given
 * connection, with the entry whose link equals corr preselected. Both constructors feed Fill,
 * which keeps the table so a list index maps to a row. The button returns that row's link in
 * result and the text box contents in corr_name.
 */
namespace armNastr
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Windows.Forms;

    /// <summary>
    /// Выбор района из справочника районов (s_corr) текущей базы или базы Свод КС.
    /// </summary>
    public class FormRayons : System.Windows.Forms.Form
    {
        public int result;
        public string corr_name;
        private DataTable rayons;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;

        /// <summary>
        /// Районы текущей базы; corrName показывается для правки.
        /// </summary>
        public FormRayons(int corr, string corrName)
        {
            InitializeComponent();
            textBox1.Text = corrName;
            Fill(SqlCommon.ExecuteDataTable("select link,name from s_corr order by name"), corr);
        }

        /// <summary>
        /// Районы базы, с которой установлено соединение connection.
        /// </summary>
        public FormRayons(int corr, SqlConnection connection)
        {
            InitializeComponent();
            // With an external connection the name box is hidden, so corr_name receives text the
            // user never edited.
            textBox1.Visible = false;
            Fill(SqlCommon.ExecuteDataTable(connection, "select link,name from s_corr order by name"), corr);
        }

        private void Fill(DataTable rayons, int corr)
        {
            this.rayons = rayons;
            foreach (DataRow dr in rayons.Rows)
            {
                listBox1.Items.Add(dr["name"].ToString());
                // If several rows have this link, the last one stays selected; with none, nothing
                // is selected.
                if (Convert.ToInt32(dr["link"]) == corr)
                    listBox1.SelectedIndex = listBox1.Items.Count - 1;
            }
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            // Without a selection the button does nothing and the dialog stays open.
            if (listBox1.SelectedIndex == -1)
                return;
            result = Convert.ToInt32(rayons.Rows[listBox1.SelectedIndex]["link"]);
            corr_name = textBox1.Text;
            this.DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(12, 12);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(360, 20);
            this.textBox1.TabIndex = 0;
            // 
            // listBox1
            // 
            this.listBox1.Location = new System.Drawing.Point(12, 38);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(360, 225);
            this.listBox1.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(283, 269);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(89, 25);
            this.button1.TabIndex = 2;
            this.button1.Text = "Запомнить";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // FormRayons
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 303);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.textBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRayons";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Выберите район";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
