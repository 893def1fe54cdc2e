/*
 * Lists the NODE_FOLD_ARM nodes of the gate table in the database named by baseName and returns
 * the chosen node's code and name. The constructor opens the connection and fills arms. When no
 * connection comes back, arms stays null and the Load handler closes the dialog with Cancel.
 */
namespace armNastr
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Windows.Forms;

    /// <summary>
    /// Выбор папки отчетов (узел NODE_FOLD_ARM) в базе "сервер.база".
    /// </summary>
    public class FormSelectArm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Both start empty, so a caller reading them after Cancel gets empty strings, not null.
        /// </summary>
        public string armCode = "";
        public string armName = "";
        private DataTable arms;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button button1;

        public FormSelectArm(string baseName)
        {
            InitializeComponent();
            SqlConnection conn = LoginManager.checkOtherBaseConnection(baseName);
            if (conn == null)
                return;
            arms = SqlCommon.ExecuteDataTable(conn, "select code,name from gate where node_type='NODE_FOLD_ARM' order by name");
            // Items are added in row order, so a list index is also a row index in arms.
            foreach (DataRow dr in arms.Rows)
                listBox1.Items.Add(dr["name"].ToString());
        }

        /// <summary>
        /// Без соединения с базой выбирать нечего: форма закрывается с Cancel.
        /// </summary>
        private void FormSelectArm_Load(object sender, System.EventArgs e)
        {
            if (arms == null)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            // Nothing happens until an item is selected.
            if (listBox1.SelectedIndex == -1)
                return;
            armCode = arms.Rows[listBox1.SelectedIndex]["code"].ToString();
            armName = arms.Rows[listBox1.SelectedIndex]["name"].ToString();
            this.DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.Location = new System.Drawing.Point(12, 12);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(360, 225);
            this.listBox1.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(283, 243);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(89, 25);
            this.button1.TabIndex = 1;
            this.button1.Text = "Запомнить";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // FormSelectArm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 277);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.listBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSelectArm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Выберите АРМ отчетов";
            this.Load += new System.EventHandler(this.FormSelectArm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
