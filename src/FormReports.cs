/*
 * Manages armReportsFromCP rows: the list shows each Note, and the add, edit and delete buttons
 * run parameterized commands and then reload the list. The reports table backs the list, so a list
 * index is used directly as a row index; each reload replaces both and clears the selection. Menu
 * items open the extra-bases and document-fields dialogs modally. Closing this form shows the
 * parent form again.
 */
namespace armNastr
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Windows.Forms;

    /// <summary>
    /// Отчеты и документы: элементы armReportsFromCP, дополнительные базы и поля документов.
    /// </summary>
    public class FormReports : System.Windows.Forms.Form
    {
        /// <summary>
        /// Родительская форма, скрыта пока открыта эта
        /// </summary>
        private FormMain parent;
        private DataTable reports;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnBases;
        private System.Windows.Forms.ToolStripMenuItem mnDocFields;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnDel;

        public FormReports(FormMain parent)
        {
            InitializeComponent();
            this.parent = parent;
        }

        private void FormReports_Load(object sender, System.EventArgs e)
        {
            LoadReports();
        }

        private void LoadReports()
        {
            // The list items are added in the same Note order as the rows, which keeps indexes
            // aligned.
            reports = SqlCommon.ExecuteDataTable("select link,Note,value,Type from armReportsFromCP order by Note");
            listBox1.Items.Clear();
            foreach (DataRow dr in reports.Rows)
                listBox1.Items.Add(dr["Note"].ToString());
        }

        private void FormReports_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The parent stays hidden while this form is open; without this call it would remain
            // hidden.
            parent.Show();
        }

        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            FormAddReport form = new FormAddReport(2, null);
            // Nothing is written unless the dialog returns OK; its title, value and type become
            // Note, value and Type.
            if (form.ShowDialog() != DialogResult.OK)
                return;
            SqlCommand cmd = new SqlCommand("insert into armReportsFromCP(Note,value,Type) values(@note,@value,@type)");
            cmd.Parameters.AddWithValue("@note", form.title);
            cmd.Parameters.AddWithValue("@value", form.value);
            cmd.Parameters.AddWithValue("@type", form.type);
            SqlCommon.ExecuteDataSet(cmd);
            LoadReports();
        }

        private void btnEdit_Click(object sender, System.EventArgs e)
        {
            if (listBox1.SelectedIndex == -1)
                return;
            // The link is kept as a string for the dialog and converted to int for the update
            // parameter.
            string link = reports.Rows[listBox1.SelectedIndex]["link"].ToString();
            FormAddReport form = new FormAddReport(3, link);
            if (form.ShowDialog() != DialogResult.OK)
                return;
            SqlCommand cmd = new SqlCommand("update armReportsFromCP set Note=@note,value=@value,Type=@type where link=@link");
            cmd.Parameters.AddWithValue("@note", form.title);
            cmd.Parameters.AddWithValue("@value", form.value);
            cmd.Parameters.AddWithValue("@type", form.type);
            cmd.Parameters.AddWithValue("@link", Convert.ToInt32(link));
            SqlCommon.ExecuteDataSet(cmd);
            LoadReports();
        }

        private void btnDel_Click(object sender, System.EventArgs e)
        {
            if (listBox1.SelectedIndex == -1)
                return;
            // The selected row is deleted at once, with no confirmation.
            SqlCommand cmd = new SqlCommand("delete from armReportsFromCP where link=@link");
            cmd.Parameters.AddWithValue("@link", Convert.ToInt32(reports.Rows[listBox1.SelectedIndex]["link"]));
            SqlCommon.ExecuteDataSet(cmd);
            LoadReports();
        }

        private void mnBases_Click(object sender, System.EventArgs e)
        {
            // These dialogs do not call LoadReports, so the list is not refreshed after them.
            new FormAddBase().ShowDialog();
        }

        private void mnDocFields_Click(object sender, System.EventArgs e)
        {
            new FormDocFields().ShowDialog();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnBases = new System.Windows.Forms.ToolStripMenuItem();
            this.mnDocFields = new System.Windows.Forms.ToolStripMenuItem();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnDel = new System.Windows.Forms.Button();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnBases,
            this.mnDocFields});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(573, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // mnBases
            // 
            this.mnBases.Name = "mnBases";
            this.mnBases.Text = "Дополнительные базы";
            this.mnBases.Click += new System.EventHandler(this.mnBases_Click);
            // 
            // mnDocFields
            // 
            this.mnDocFields.Name = "mnDocFields";
            this.mnDocFields.Text = "Настройка отображения документов";
            this.mnDocFields.Click += new System.EventHandler(this.mnDocFields_Click);
            // 
            // listBox1
            // 
            this.listBox1.Location = new System.Drawing.Point(12, 33);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(549, 225);
            this.listBox1.TabIndex = 1;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(12, 264);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(89, 25);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "Добавить";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(107, 264);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(110, 25);
            this.btnEdit.TabIndex = 3;
            this.btnEdit.Text = "Редактировать";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnDel
            // 
            this.btnDel.Location = new System.Drawing.Point(223, 264);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(89, 25);
            this.btnDel.TabIndex = 4;
            this.btnDel.Text = "Удалить";
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // FormReports
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(573, 298);
            this.Controls.Add(this.btnDel);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FormReports";
            this.Text = "Отчеты и документы";
            this.Load += new System.EventHandler(this.FormReports_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormReports_FormClosed);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
