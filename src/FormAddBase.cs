/*
 * Edits the list of additional databases whose report nodes are used alongside the current one.
 * Two comma-separated settings in armNastr, BKSBase and ArmForReports, are read as
 * position-aligned lists whose entry 0 belongs to the current database. Load turns the entries
 * from 1 onward into rows and looks up each node's display name on that node's own database.
 * dtBases and dataGridView1 are kept in lockstep, row for row, by Load, btnAdd and btnDel, so one
 * index addresses both. Nothing is written until button1 rebuilds both settings from dtBases and
 * closes the dialog with OK.
 */
namespace armNastr
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Summary description for FormAddBase.
    /// </summary>
    public class FormAddBase : System.Windows.Forms.Form
    {
        /// <summary>
        /// Rows hold Base, ArmCode and ArmName; a table set by the caller before the form loads is
        /// kept, otherwise Load creates one.
        /// </summary>
        public DataTable dtBases;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnDel;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Base;
        private System.Windows.Forms.DataGridViewTextBoxColumn ArmName;
        private System.Windows.Forms.Button button1;

        public FormAddBase()
        {
            InitializeComponent();
        }

        private void FormAddBase_Load(object sender, System.EventArgs e)
        {
            if (dtBases == null)
            {
                dtBases = new DataTable();
                dtBases.Columns.Add("Base"); 
                dtBases.Columns.Add("ArmCode");
                dtBases.Columns.Add("ArmName");
            }
            string baseNames = SqlCommon.GetScalar("select top 1 BKSBase from armNastr");
            string armNames = SqlCommon.GetScalar("select top 1 ArmForReports from armNastr");
            string[] names = baseNames.Split(',');
            string[] arms = armNames.Split(',');
            // Without a comma there are no additional bases, so dtBases and the grid are left as
            // they are; for example, "A" splits into one entry.
            if (names.Length == 1)
                return;
            dtBases.Rows.Clear();
            dataGridView1.Rows.Clear();
            // Both buffers are reused on each pass, since each Rows.Add copies the values into a
            // new row.
            object[] newRow = new object[3];
            object[] row = new object[2];
            // Starts at 1 because entry 0 belongs to the current database; with BKSBase ",db2" and
            // ArmForReports "A,B", one row (db2, B) is produced.
            for (int i = 1; i < names.Length; i++)
            {
                newRow[0] = names[i];
                newRow[1] = arms[i];
                SqlConnection conn = LoginManager.checkOtherBaseConnection(names[i]);
                // The display name comes from that base's own connection: it is the gate node
                // whose code is the arm code and whose node_type is NODE_FOLD_ARM, with quotes
                // doubled for the literal.
                newRow[2] = SqlCommon.ExecuteScalar(conn,String.Format("select name from gate where code='{0}' and node_type='NODE_FOLD_ARM'",arms[i].Replace("'", "''")));

                // The grid shows only the base and the name; the code stays in dtBases for saving.
                row[0] = newRow[0];
                row[1] = newRow[2];
                dtBases.Rows.Add(newRow);
                dataGridView1.Rows.Add(row);
            }
        }

        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            // The base name is typed first and then passed to FormSelectArm, which supplies the
            // node's name and code; cancelling, or leaving any of the three values blank, adds
            // nothing.
            FormRayName fr = new FormRayName("");

            fr.Text = "Введите базу";
            if (fr.ShowDialog() != DialogResult.OK || fr.result.Trim() == "")
                return;

            string baseName = fr.result.Trim();
            FormSelectArm fsa = new FormSelectArm(baseName);

            if (fsa.ShowDialog() != DialogResult.OK || fsa.armName.Trim() == "" || fsa.armCode.Trim() == "")
                return;

            string armName = fsa.armName.Trim();
            string armCode = fsa.armCode.Trim();

            object[] newRow = new object[3];
            object[] row = new object[2];
            newRow[0] = baseName;
            newRow[1] = armCode;
            newRow[2] = armName;

            row[0] = newRow[0];
            row[1] = newRow[2];

            dtBases.Rows.Add(newRow);
            dataGridView1.Rows.Add(row);


        }

        /// <summary>
        /// Removes the selected base; like an addition, it is saved by button1.
        /// </summary>
        private void btnDel_Click(object sender, System.EventArgs e)
        {
            if (dataGridView1.CurrentRow == null)
                return;
            // The same index works for both collections because rows are added to them in the same
            // order and the grid does not let the user add or remove rows itself.
            int i = dataGridView1.CurrentRow.Index;
            dtBases.Rows.RemoveAt(i);
            dataGridView1.Rows.RemoveAt(i);
        }

        /// <summary>
        /// The first report code, which belongs to the current database, is kept and the rest are
        /// rebuilt from dtBases. bases starts with a comma so its first entry stays empty and the
        /// positions stay aligned. For example, "A" plus the row (db2, B) gives "A,B" and ",db2".
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            // With no rows in dtBases, bases stays empty and arms keeps only its first code, which
            // Load then reads as having no additional bases.
            string bases = "";
            string arms = SqlCommon.GetScalar("select top 1 armForReports from armNastr");
            if (arms.IndexOf(',') > -1)
                arms = arms.Substring(0,arms.IndexOf(','));
            foreach (DataRow dr in dtBases.Rows)
            {
                bases += ","+dr["Base"];
                arms += "," + dr["ArmCode"];
            }
            SqlCommon.ExecuteNonQuery(String.Format("update armNastr set armForReports='{0}', BKSBase='{1}'", arms.Replace("'", "''"), bases.Replace("'", "''")));
            // Setting DialogResult closes the modally shown form and reports OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAddBase));
            this.btnDel = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Base = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ArmName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnDel
            // 
            this.btnDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDel.Location = new System.Drawing.Point(107, 244);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(89, 25);
            this.btnDel.TabIndex = 12;
            this.btnDel.Text = "Удалить";
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAdd.Location = new System.Drawing.Point(12, 244);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(89, 25);
            this.btnAdd.TabIndex = 11;
            this.btnAdd.Text = "Добавить";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Base,
            this.ArmName});
            this.dataGridView1.Location = new System.Drawing.Point(12, 12);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(549, 226);
            this.dataGridView1.TabIndex = 13;
            // 
            // Base
            // 
            this.Base.FillWeight = 200F;
            this.Base.HeaderText = "База";
            this.Base.Name = "Base";
            this.Base.ReadOnly = true;
            this.Base.Width = 200;
            // 
            // ArmName
            // 
            this.ArmName.FillWeight = 300F;
            this.ArmName.HeaderText = "АРМ";
            this.ArmName.Name = "ArmName";
            this.ArmName.Width = 300;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(472, 244);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(89, 25);
            this.button1.TabIndex = 14;
            this.button1.Text = "Запомнить";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // FormAddBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(573, 281);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.btnDel);
            this.Controls.Add(this.btnAdd);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormAddBase";
            this.Text = "Дополнительные базы";
            this.Load += new System.EventHandler(this.FormAddBase_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
