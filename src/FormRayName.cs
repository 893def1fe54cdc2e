/*
 * Edits a single string: the constructor pre-fills the text box, and the button, also fired by
 * Enter as the accept button, copies the text into result and closes with OK. result stays null if
 * the dialog is closed any other way.
 */
namespace armNastr
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Запрос строки: псевдоним района, база района, база Свод КС.
    /// </summary>
    public class FormRayName : System.Windows.Forms.Form
    {
        public string result;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button1;

        public FormRayName(string value)
        {
            InitializeComponent();
            textBox1.Text = value;
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            result = textBox1.Text;
            this.DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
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
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(283, 40);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(89, 25);
            this.button1.TabIndex = 1;
            this.button1.Text = "Запомнить";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // FormRayName
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 74);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRayName";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Введите псевдоним района";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
