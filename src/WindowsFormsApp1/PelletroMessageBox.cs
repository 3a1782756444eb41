/*
 * A small window showing one message in a single auto-sized label; its constructor puts the given
 * text into that label.
 */
using System.Windows.Forms;
using System.Drawing;

namespace WindowsFormsApp1
{
    public class PelletroMessageBox : System.Windows.Forms.Form
    {
        string m_sMessage;
        #region class members
        private System.ComponentModel.IContainer components;
        private Label lblMessage;
        #endregion
        public PelletroMessageBox(string message)
        {
            InitializeComponent();
            m_sMessage = message;
            lblMessage.Text = message;
        }

        private void lblMessage_Click(object sender, System.EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The label grows with the text from its position at (21, 24), while the client area stays
        /// 414 by 86.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Font = new Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.Location = new Point(21, 24);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(45, 16);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "label1";
            this.lblMessage.Click += new System.EventHandler(this.lblMessage_Click);
            // 
            // PelletroMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(414, 86);
            this.Controls.Add(this.lblMessage);
            this.Name = "PelletroMessageBox";
            this.Text = "Youtube Downloader";

            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
