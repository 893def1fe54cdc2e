/*
 * Chooses which fields of a document are shown. Load follows each report node code in
 * ArmForReports on the database named at the same position in BKSBase, collects the document nodes
 * under that node's folders and binds them to comboBox1 by code. Picking a document splits its
 * fields from GET_OBJECT_FIELDS between listView1, the fields not yet chosen, and listView2, the
 * fields listed in armDocFields for that document. The arrow buttons move selected fields across
 * and write each change to armDocFields at once.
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
    /// Summary description for FormDocFields.
    /// </summary>
    public class FormDocFields : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the field list of the last selected document; its first table supplies obj_code
        /// and title.
        /// </summary>
        private System.Data.DataSet dsFields1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        /// <summary>
        /// Both list views key each item by obj_code and show its title, so items are moved and
        /// removed by that key.
        /// </summary>
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ListView listView2;

        public FormDocFields()
        {
            InitializeComponent();
        }

        private void FormDocFields_Load(object sender, System.EventArgs e)
        {
            string armsCode = SqlCommon.GetScalar("select armForReports from armNastr");
            string[] arms = armsCode.Split(',');
            string bases = SqlCommon.GetScalar("select BKSBase from armNastr");
            string[] baseList = bases.Split(',');

            DataTable dt = new DataTable();
            dt.Columns.Add("Code");
            dt.Columns.Add("Name");
            int i;

            // Index i aligns the two lists: with ArmForReports "A,B" and BKSBase ",db2", A is read
            // on the current connection and B on db2.
            for(i = 0; i < arms.Length; i++)
            {
                if (arms[i] == "")
                    continue;

                DataTable dtSql;
                // An empty or missing base entry means the code is looked up on the current
                // connection.
                if (i >= baseList.Length || String.IsNullOrEmpty(baseList[i]))
                    dtSql = SqlCommon.ExecuteDataTable(String.Format("select link,name,'' as base from gate where link in (select child_id from t_gate where parent_id=(select link from gate where code='{0}')) and object is null", arms[i].Replace("'", "''")));
                else
                {
                    SqlConnection conn = LoginManager.checkOtherBaseConnection(baseList[i]);
                    // Each row carries its base name in the base column, so the next step can
                    // query the document nodes on the same database.
                    dtSql = SqlCommon.ExecuteDataTable(conn, String.Format("select link,name,'{1}' as base from gate where link in (select child_id from t_gate where parent_id=(select link from gate where code='{0}')) and object is null", arms[i].Replace("'", "''"), baseList[i].Replace("'", "''")));
                }
                if (dtSql.Rows.Count > 0)
                {
                    foreach (DataRow dr in dtSql.Rows)
                    {
                        // Selects the code and name of NODE_DOC_ARM nodes that are children of
                        // this folder in t_gate and are linked to an object in s_objects.
                        string query = String.Format("select s_objects.code,gate.name from gate,s_objects where gate.link in (select child_id from t_gate where parent_id={0}) and gate.object=s_objects.link and node_type='NODE_DOC_ARM'", dr["link"]);
                        DataTable docDt;
                        if (dr["base"].ToString() == "")
                            docDt = SqlCommon.ExecuteDataTable(query);
                        else
                        {
                            SqlConnection conn = LoginManager.checkOtherBaseConnection(dr["base"].ToString());
                            docDt = SqlCommon.ExecuteDataTable(conn, query);
                        }
                        foreach (DataRow docDr in docDt.Rows)
                        {
                            // The two result columns, code then name, fill Code and Name by
                            // position.
                            dt.Rows.Add(docDr.ItemArray);
                        }
                    }
                }
            }

            // Binding after dt is complete shows each document's name and gives its code as
            // SelectedValue, which the other handlers use as DocCode.
            comboBox1.DisplayMember = "name";
            comboBox1.ValueMember = "code";
            comboBox1.DataSource = dt;
        }

        private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (comboBox1.SelectedIndex == -1 || comboBox1.SelectedValue.ToString()=="")
                return;

            // The field list and armDocFields are read on the current connection, whichever base
            // the document came from.
            dsFields1 = SqlCommon.ExecuteDataSet(string.Format("exec GET_OBJECT_FIELDS @cObj = '{0}'", comboBox1.SelectedValue.ToString().Replace("'", "''")));
            DataTable dtShow = SqlCommon.ExecuteDataTable(String.Format("select * from armDocFields where DocCode='{0}'", comboBox1.SelectedValue.ToString().Replace("'", "''")));
            listView1.Items.Clear();
            listView2.Items.Clear();
            foreach (DataRow dr in dsFields1.Tables[0].Rows)
            {
                bool found = false;
                foreach (DataRow dr2 in dtShow.Rows)
                {
                    // A field counts as chosen when its obj_code equals any Field value stored for
                    // this document; every stored row is checked, so duplicates still count once.
                    if (dr["obj_code"].ToString() == dr2["Field"].ToString())
                        found = true;
                }
                if (found)
                    listView2.Items.Add(dr["obj_code"].ToString(), dr["title"].ToString(), 0);
                else
                    listView1.Items.Add(dr["obj_code"].ToString(), dr["title"].ToString(), 0);
            }
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            // Each selected field is copied to listView2 and inserted into armDocFields only when
            // the count query returns 0, so a field already stored is not inserted again.
            foreach (ListViewItem item in listView1.SelectedItems)
            {
                listView2.Items.Add(item.Name, item.Text, 0);
                string chk = SqlCommon.GetScalar(String.Format("select count(*) from armDocFields where DocCode='{0}' and Field='{1}'", comboBox1.SelectedValue.ToString().Replace("'", "''"), item.Name.Replace("'", "''")));
                if (chk == "0")
                    SqlCommon.ExecuteNonQuery(String.Format("insert into armDocFields(DocCode,Field)values('{0}','{1}')", comboBox1.SelectedValue.ToString().Replace("'", "''"), item.Name.Replace("'", "''")));
            }
            // The removal runs after the copy loop, so listView1's SelectedItems is not changed
            // while it is being enumerated; every key now in listView2 is removed from listView1.
            foreach (ListViewItem item in listView2.Items)
            {
                listView1.Items.RemoveByKey(item.Name);
            }


        }

        private void button2_Click(object sender, System.EventArgs e)
        {
            foreach (ListViewItem item in listView2.SelectedItems)
            {
                listView1.Items.Add(item.Name, item.Text, 0);
            }

            // A delete runs for every field left in listView1, not only the moved ones; for a
            // field that was never stored, it matches no row.
            foreach (ListViewItem item in listView1.Items)
            {
                listView2.Items.RemoveByKey(item.Name);
                SqlCommon.ExecuteNonQuery(String.Format("delete from armDocFields where DocCode='{0}' and Field='{1}'", comboBox1.SelectedValue.ToString().Replace("'", "''"), item.Name.Replace("'", "''")));
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDocFields));
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.listView2 = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // comboBox1
            // 
            this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(101, 22);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(503, 21);
            this.comboBox1.TabIndex = 0;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Документ";
            // 
            // button1
            // 
            this.button1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.button1.Location = new System.Drawing.Point(294, 86);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(28, 38);
            this.button1.TabIndex = 4;
            this.button1.Text = ">";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.button2.Location = new System.Drawing.Point(294, 263);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(28, 38);
            this.button2.TabIndex = 5;
            this.button2.Text = "<";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.listView1.Location = new System.Drawing.Point(12, 49);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(276, 291);
            this.listView1.TabIndex = 7;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.List;
            // 
            // listView2
            // 
            this.listView2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listView2.Location = new System.Drawing.Point(328, 49);
            this.listView2.Name = "listView2";
            this.listView2.Size = new System.Drawing.Size(276, 291);
            this.listView2.TabIndex = 8;
            this.listView2.UseCompatibleStateImageBehavior = false;
            this.listView2.View = System.Windows.Forms.View.List;
            // 
            // FormDocFields
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(616, 352);
            this.Controls.Add(this.listView2);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormDocFields";
            this.Text = "Настройка отображения документов";
            this.Load += new System.EventHandler(this.FormDocFields_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
