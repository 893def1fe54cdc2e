/*
 * Builds a permission dialog from two checklists, users from s_users and districts from
 * ArmColorCorr. The entries whose uid or Color appears in a non-deleted row of the given access
 * rows start out checked. On save, the checked captions become comma-separated quoted SQL literals
 * in users and corrs, and DialogResult becomes OK.
 */
namespace armNastr
{
    using System;
    using System.Data;
    using System.Windows.Forms;

    /// <summary>
    /// Разрешения на элементы меню: пользователи и районы.
    /// </summary>
    public class FormAccess : System.Windows.Forms.Form
    {
        /// <summary>
        /// Отмеченные логины и районы строковыми литералами SQL через запятую, для "in (...)".
        /// </summary>
        public string users;
        /// <summary>
        /// corrs holds the checked Note captions, not Color codes; both fields stay null unless the
        /// save button succeeds.
        /// </summary>
        public string corrs;
        private DataTable dtUsers;
        private DataTable dtCorrs;
        private System.Windows.Forms.CheckedListBox clbUsers;
        private System.Windows.Forms.CheckedListBox clbCorrs;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button button1;

        /// <summary>
        /// access - строки armMenuAccess элемента (link_up, color, userID), их пользователи и районы
        /// отмечаются; null - ничего не отмечено.
        /// </summary>
        public FormAccess(DataRow[] access)
        {
            InitializeComponent();
            dtUsers = SqlCommon.ExecuteDataTable("select uid,Name,loginame from s_users order by loginame");
            dtCorrs = SqlCommon.ExecuteDataTable("select Color,Note from ArmColorCorr order by Note");
            // Items are added in the same order as the query rows, so a list index matches a table
            // row index.
            foreach (DataRow dr in dtUsers.Rows)
                clbUsers.Items.Add(dr["loginame"].ToString(), Granted(access, "userID", dr["uid"]));
            foreach (DataRow dr in dtCorrs.Rows)
                clbCorrs.Items.Add(dr["Note"].ToString(), Granted(access, "color", dr["Color"]));
        }

        private static bool Granted(DataRow[] access, string column, object value)
        {
            if (access == null)
                return false;
            foreach (DataRow dr in access)
            {
                // Rows with nonzero deleted are ignored, so a deleted grant leaves its item
                // unchecked.
                if (Convert.ToInt32(dr["deleted"]) != 0)
                    continue;
                // Values are compared by string form, so an int uid 5 matches a stored "5"
                // whatever the column types.
                if (dr[column].ToString() == value.ToString())
                    return true;
            }
            return false;
        }

        private static string Literals(CheckedListBox list)
        {
            // Example: checked items a and b'c give 'a','b''c'; quotes are doubled so each caption
            // stays one literal.
            string s = "";
            foreach (object item in list.CheckedItems)
                s += (s == "" ? "" : ",") + "'" + item.ToString().Replace("'", "''") + "'";
            return s;
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            // Both lists need at least one checked item; otherwise a message is shown and the
            // dialog stays open with the fields unchanged.
            if (clbUsers.CheckedItems.Count == 0 || clbCorrs.CheckedItems.Count == 0)
            {
                MessageBox.Show("Отметьте пользователей и районы");
                return;
            }
            users = Literals(clbUsers);
            corrs = Literals(clbCorrs);
            this.DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.clbUsers = new System.Windows.Forms.CheckedListBox();
            this.clbCorrs = new System.Windows.Forms.CheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Text = "Пользователи";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(262, 9);
            this.label2.Name = "label2";
            this.label2.Text = "Районы";
            // 
            // clbUsers
            // 
            this.clbUsers.CheckOnClick = true;
            this.clbUsers.Location = new System.Drawing.Point(12, 28);
            this.clbUsers.Name = "clbUsers";
            this.clbUsers.Size = new System.Drawing.Size(240, 244);
            this.clbUsers.TabIndex = 0;
            // 
            // clbCorrs
            // 
            this.clbCorrs.CheckOnClick = true;
            this.clbCorrs.Location = new System.Drawing.Point(262, 28);
            this.clbCorrs.Name = "clbCorrs";
            this.clbCorrs.Size = new System.Drawing.Size(240, 244);
            this.clbCorrs.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(413, 280);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(89, 25);
            this.button1.TabIndex = 2;
            this.button1.Text = "Запомнить";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // FormAccess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(514, 314);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.clbCorrs);
            this.Controls.Add(this.clbUsers);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAccess";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Разрешения";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
