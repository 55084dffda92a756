/*
 * Dialog that takes a license code and, on OK, hands it to Form1.SetLicenseCode and sets the
 * static Form1.bLicensed before closing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SEMI_G83 {
	public class LicenseForm : Form {
		private System.ComponentModel.IContainer components = null;
		private Label label1;
		private TextBox textBox1;
		private Button button1;

		public LicenseForm() {
			InitializeComponent();
		}

		//Store License Code
		private void button1_Click(object sender, EventArgs e) {
			// No check happens here: any text, even empty, is stored and marks the program
			// licensed.
			Form1.SetLicenseCode(textBox1.Text);
			Form1.bLicensed = true;
			Close();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			label1 = new Label();
			textBox1 = new TextBox();
			button1 = new Button();
			SuspendLayout();
			// 
			// label1
			// 
			label1.Location = new Point(12, 15);
			label1.Name = "label1";
			label1.Size = new Size(100, 23);
			label1.Text = "License Code";
			// 
			// textBox1
			// 
			textBox1.Location = new Point(118, 12);
			textBox1.MaxLength = 100;
			textBox1.Name = "textBox1";
			textBox1.Size = new Size(300, 23);
			textBox1.TabIndex = 0;
			// 
			// button1
			// 
			button1.Location = new Point(343, 45);
			button1.Name = "button1";
			button1.Size = new Size(75, 23);
			button1.TabIndex = 1;
			button1.Text = "OK";
			button1.UseVisualStyleBackColor = true;
			button1.Click += new EventHandler(button1_Click);
			// 
			// LicenseForm
			// 
			AutoScaleDimensions = new SizeF(7F, 15F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(430, 80);
			Controls.Add(label1);
			Controls.Add(textBox1);
			Controls.Add(button1);
			Font = new Font("Segoe UI", 9F);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "LicenseForm";
			StartPosition = FormStartPosition.CenterParent;
			Text = "Get License";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
