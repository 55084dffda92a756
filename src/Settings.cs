/*
 * Settings dialog whose Get* methods each copy one value into one control. Save passes every
 * control's value to Form1.SetRegistryValue. Only when that returns true does it set the shared
 * static Form1.bSettingsSaved and close; otherwise it stays open with a red message in label9 so
 * the user can correct the heights.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SEMI_G83 {
	public class Settings : Form {
		private System.ComponentModel.IContainer components = null;
		private Label label1;
		private ComboBox comboBox1;
		private Label label2;
		private NumericUpDown numericUpDown1;
		private Label label3;
		private NumericUpDown numericUpDown2;
		private Label label4;
		private NumericUpDown numericUpDown3;
		private Label label5;
		private NumericUpDown numericUpDown4;
		private Label label6;
		private NumericUpDown numericUpDown5;
		private CheckBox checkBox1;
		private Label label7;
		private ComboBox comboBox2;
		private Label label8;
		private TextBox textBox1;
		private Label label9;
		private Button button1;

		/// <summary>
		/// Form1 reads bSettingsSaved after ShowDialog returns, so every opening starts unsaved.
		/// </summary>
		public Settings() {
			InitializeComponent();

			Form1.bSettingsSaved = false;
		}

		//Symbol
		public void GetSymbol(int nSymbol) {
			// Valid indices are -1, 0 (Code 39) and 1 (Code 128); any other value makes the
			// ComboBox throw.
			comboBox1.SelectedIndex = nSymbol;
		}

		//Label Width
		public void GetLabelWidth(int nLabelWidth) {
			// Minimum and Maximum keep their defaults of 0 and 100, so here and in the next three
			// setters a value outside that range throws.
			numericUpDown1.Value = nLabelWidth;
		}

		//Label Height
		public void GetLabelHeight(int nLabelHeight) {
			numericUpDown2.Value = nLabelHeight;
		}

		//Barcode Height
		public void GetBarcodeHeight(int nBarcodeHeight) {
			numericUpDown3.Value = nBarcodeHeight;
		}

		//HR String Height
		public void GetHRHeight(int nHRHeight) {
			numericUpDown4.Value = nHRHeight;
		}

		//Space between Barcode and HR
		public void GetSpaceBetween(int nSpaceHeight) {
			numericUpDown5.Value = nSpaceHeight;
		}

		//Show Star
		public void GetShowStarOption(bool bShowStar) {
			checkBox1.Checked = bShowStar;
		}

		//Export Format
		public void GetFormat(int nFormat) {
			// Indices 0 to 3 are PNG, JPG, BMP and SVG.
			comboBox2.SelectedIndex = nFormat;
		}

		//Export folder
		public void GetExportFolder(string strFolder) {
			textBox1.Text = strFolder;
		}

		//Save
		private void button1_Click(object sender, EventArgs e) {
			// The gap (numericUpDown5) is passed before the HR height (numericUpDown4), the order
			// in which SetRegistryValue stores them.
			if (Form1.SetRegistryValue(comboBox1.SelectedIndex, (int)numericUpDown1.Value, (int)numericUpDown2.Value, (int)numericUpDown3.Value, (int)numericUpDown5.Value, (int)numericUpDown4.Value, checkBox1.Checked, comboBox2.SelectedIndex, textBox1.Text)) {
				Form1.bSettingsSaved = true;
				Close();
			} else {
				// For example, a label height of 15 fits barcode 8, gap 1 and HR 3 (8+1+3+2=14),
				// but not a barcode of 12 (18).
				label9.Text = "Barcode + gap + HR text height + 2 is more than the label height.";
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			label1 = new Label();
			comboBox1 = new ComboBox();
			label2 = new Label();
			numericUpDown1 = new NumericUpDown();
			label3 = new Label();
			numericUpDown2 = new NumericUpDown();
			label4 = new Label();
			numericUpDown3 = new NumericUpDown();
			label5 = new Label();
			numericUpDown4 = new NumericUpDown();
			label6 = new Label();
			numericUpDown5 = new NumericUpDown();
			checkBox1 = new CheckBox();
			label7 = new Label();
			comboBox2 = new ComboBox();
			label8 = new Label();
			textBox1 = new TextBox();
			label9 = new Label();
			button1 = new Button();
			((System.ComponentModel.ISupportInitialize)numericUpDown1).BeginInit();
			((System.ComponentModel.ISupportInitialize)numericUpDown2).BeginInit();
			((System.ComponentModel.ISupportInitialize)numericUpDown3).BeginInit();
			((System.ComponentModel.ISupportInitialize)numericUpDown4).BeginInit();
			((System.ComponentModel.ISupportInitialize)numericUpDown5).BeginInit();
			SuspendLayout();
			// 
			// label1
			// 
			label1.Location = new Point(12, 15);
			label1.Name = "label1";
			label1.Size = new Size(120, 23);
			label1.Text = "Symbol";
			// 
			// comboBox1
			// 
			comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox1.Items.AddRange(new object[] { "Code 39", "Code 128" });
			comboBox1.Location = new Point(140, 12);
			comboBox1.Name = "comboBox1";
			comboBox1.Size = new Size(180, 23);
			comboBox1.TabIndex = 0;
			// 
			// label2
			// 
			label2.Location = new Point(12, 44);
			label2.Name = "label2";
			label2.Size = new Size(120, 23);
			label2.Text = "Label Width";
			// 
			// numericUpDown1
			// 
			numericUpDown1.Location = new Point(140, 41);
			numericUpDown1.Name = "numericUpDown1";
			numericUpDown1.Size = new Size(180, 23);
			numericUpDown1.TabIndex = 1;
			// 
			// label3
			// 
			label3.Location = new Point(12, 73);
			label3.Name = "label3";
			label3.Size = new Size(120, 23);
			label3.Text = "Label Height";
			// 
			// numericUpDown2
			// 
			numericUpDown2.Location = new Point(140, 70);
			numericUpDown2.Name = "numericUpDown2";
			numericUpDown2.Size = new Size(180, 23);
			numericUpDown2.TabIndex = 2;
			// 
			// label4
			// 
			label4.Location = new Point(12, 102);
			label4.Name = "label4";
			label4.Size = new Size(120, 23);
			label4.Text = "Barcode Height";
			// 
			// numericUpDown3
			// 
			numericUpDown3.Location = new Point(140, 99);
			numericUpDown3.Name = "numericUpDown3";
			numericUpDown3.Size = new Size(180, 23);
			numericUpDown3.TabIndex = 3;
			// 
			// label5
			// 
			label5.Location = new Point(12, 131);
			label5.Name = "label5";
			label5.Size = new Size(120, 23);
			label5.Text = "HR Text Height";
			// 
			// numericUpDown4
			// 
			numericUpDown4.Location = new Point(140, 128);
			numericUpDown4.Name = "numericUpDown4";
			numericUpDown4.Size = new Size(180, 23);
			numericUpDown4.TabIndex = 4;
			// 
			// label6
			// 
			label6.Location = new Point(12, 160);
			label6.Name = "label6";
			label6.Size = new Size(120, 23);
			label6.Text = "Gap";
			// 
			// numericUpDown5
			// 
			numericUpDown5.Location = new Point(140, 157);
			numericUpDown5.Name = "numericUpDown5";
			numericUpDown5.Size = new Size(180, 23);
			numericUpDown5.TabIndex = 5;
			// 
			// checkBox1
			// 
			checkBox1.Location = new Point(140, 186);
			checkBox1.Name = "checkBox1";
			checkBox1.Size = new Size(180, 23);
			checkBox1.TabIndex = 6;
			checkBox1.Text = "Show Star";
			checkBox1.UseVisualStyleBackColor = true;
			// 
			// label7
			// 
			label7.Location = new Point(12, 218);
			label7.Name = "label7";
			label7.Size = new Size(120, 23);
			label7.Text = "Export Format";
			// 
			// comboBox2
			// 
			comboBox2.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBox2.Items.AddRange(new object[] { "PNG", "JPG", "BMP", "SVG" });
			comboBox2.Location = new Point(140, 215);
			comboBox2.Name = "comboBox2";
			comboBox2.Size = new Size(180, 23);
			comboBox2.TabIndex = 7;
			// 
			// label8
			// 
			label8.Location = new Point(12, 247);
			label8.Name = "label8";
			label8.Size = new Size(120, 23);
			label8.Text = "Export Folder";
			// 
			// textBox1
			// 
			textBox1.Location = new Point(140, 244);
			textBox1.Name = "textBox1";
			textBox1.Size = new Size(180, 23);
			textBox1.TabIndex = 8;
			// 
			// label9
			// 
			label9.ForeColor = Color.Red;
			label9.Location = new Point(12, 276);
			label9.Name = "label9";
			label9.Size = new Size(308, 38);
			// 
			// button1
			// 
			button1.Location = new Point(245, 317);
			button1.Name = "button1";
			button1.Size = new Size(75, 23);
			button1.TabIndex = 9;
			button1.Text = "Save";
			button1.UseVisualStyleBackColor = true;
			button1.Click += new EventHandler(button1_Click);
			// 
			// Settings
			// 
			AutoScaleDimensions = new SizeF(7F, 15F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(334, 352);
			Controls.Add(label1);
			Controls.Add(comboBox1);
			Controls.Add(label2);
			Controls.Add(numericUpDown1);
			Controls.Add(label3);
			Controls.Add(numericUpDown2);
			Controls.Add(label4);
			Controls.Add(numericUpDown3);
			Controls.Add(label5);
			Controls.Add(numericUpDown4);
			Controls.Add(label6);
			Controls.Add(numericUpDown5);
			Controls.Add(checkBox1);
			Controls.Add(label7);
			Controls.Add(comboBox2);
			Controls.Add(label8);
			Controls.Add(textBox1);
			Controls.Add(label9);
			Controls.Add(button1);
			Font = new Font("Segoe UI", 9F);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "Settings";
			StartPosition = FormStartPosition.CenterParent;
			Text = "SEMI-G83 Settings";
			((System.ComponentModel.ISupportInitialize)numericUpDown1).EndInit();
			((System.ComponentModel.ISupportInitialize)numericUpDown2).EndInit();
			((System.ComponentModel.ISupportInitialize)numericUpDown3).EndInit();
			((System.ComponentModel.ISupportInitialize)numericUpDown4).EndInit();
			((System.ComponentModel.ISupportInitialize)numericUpDown5).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
