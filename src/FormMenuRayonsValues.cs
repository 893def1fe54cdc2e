/*
 * Shows the current special value of a menu item for each district granted by the access rows, and
 * lets it be edited in a grid. The constructor builds result with one row per distinct non-deleted
 * color, in the same order as the grid rows. The save button copies the grid's second column back
 * into result by that shared index.
 */
namespace armNastr
{
    using System;
    using System.Data;
    using System.Windows.Forms;

    /// <summary>
    /// Особые значения элемента меню для районов, которым он разрешен.
    /// </summary>
    public class FormMenuRayonsValues : System.Windows.Forms.Form
    {
        /// <summary>
        /// link_up, color, value: по строке на каждый показанный район.
        /// </summary>
        public DataTable result;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Rayon;
        private System.Windows.Forms.DataGridViewTextBoxColumn Value;
        private System.Windows.Forms.Button button1;

        public FormMenuRayonsValues(DataRow[] access, string title, DataTable values)
        {
            InitializeComponent();
            this.Text = title;
            result = new DataTable();
            result.Columns.Add("link_up", typeof(int));
            result.Columns.Add("color", typeof(int));
            result.Columns.Add("value");
            DataTable colorRay = SqlCommon.ExecuteDataTable("select Color,Note from ArmColorCorr");
            // access must not be null. Deleted rows and colors already in result are skipped, so
            // two rows with color 7 give one grid row.
            foreach (DataRow dr in access)
            {
                if (Convert.ToInt32(dr["deleted"]) != 0 || result.Select("color=" + dr["color"]).Length > 0)
                    continue;
                string value = "";
                // If several values rows match both link_up and color, the last one wins; with
                // none, value stays empty.
                foreach (DataRow v in values.Rows)
                {
                    if (v["link_up"].ToString() == dr["link_up"].ToString() && v["color"].ToString() == dr["color"].ToString())
                        value = v["value"].ToString();
                }
                string note = "";
                // The caption is the Note of the ArmColorCorr row with this Color; with no match
                // it stays blank.
                foreach (DataRow c in colorRay.Select("Color=" + dr["color"]))
                    note = c["Note"].ToString();
                result.Rows.Add(dr["link_up"], dr["color"], value);
                dataGridView1.Rows.Add(note, value);
            }
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            // EndEdit commits a cell that is still being edited, otherwise its typed text would
            // not reach result.
            dataGridView1.EndEdit();
            for (int i = 0; i < result.Rows.Count; i++)
                result.Rows[i]["value"] = Convert.ToString(dataGridView1.Rows[i].Cells[1].Value);
            this.DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Rayon = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Rayon,
            this.Value});
            this.dataGridView1.Location = new System.Drawing.Point(12, 12);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(549, 226);
            this.dataGridView1.TabIndex = 0;
            // 
            // Rayon
            // 
            this.Rayon.HeaderText = "Район";
            this.Rayon.Name = "Rayon";
            this.Rayon.ReadOnly = true;
            this.Rayon.Width = 200;
            // 
            // Value
            // 
            this.Value.HeaderText = "Значение";
            this.Value.Name = "Value";
            this.Value.Width = 300;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(472, 244);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(89, 25);
            this.button1.TabIndex = 1;
            this.button1.Text = "Запомнить";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // FormMenuRayonsValues
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(573, 281);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.dataGridView1);
            this.Name = "FormMenuRayonsValues";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Особые значения для районов";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
