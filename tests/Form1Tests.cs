/*
 * Integration tests that open real Form1 windows against the current user's registry key, plus
 * direct checks of the Linear encoders. The tests share the key, Form1's static flags and the
 * application's open-form list, so the assembly attribute below runs them one at a time. Modal
 * dialogs are answered by a Windows Forms timer whose ticks run inside the dialog's own message
 * loop while the clicking call is still blocked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using CRUFLBCSNet.Encoder.OneD;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SEMI_G83.Tests {
	/// <summary>
	/// Drives Form1 as a user does, by control name; every test starts from a cleared registry key
	/// and exports into its own temporary folder.
	/// </summary>
	public class Form1Tests : IDisposable {
		const string Key = "HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMI-G83\\";
		/// <summary>
		/// xUnit builds a new instance per test, so each test gets its own random folder, which
		/// Dispose removes.
		/// </summary>
		readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
		Timer timer = new Timer();

		//Form1 on a cleared key, with the default settings and the temporary export folder
		Form1 Start() {
			// Defaults and the temporary folder go through SetRegistryValue before the key is
			// removed; the first test then finds these same values in the key once the form has
			// started.
			Form1.SetRegistryValue(0, 42, 15, 8, 1, 3, true, 0, folder);
			// false makes a missing key no error, as on a first run.
			Registry.CurrentUser.DeleteSubKeyTree("SOFTWARE\\Pelsania\\SEMI-G83", false);
			return Restart();
		}

		//Form1 on the key as it stands
		static Form1 Restart() {
			Form1 form = new Form1();
			form.Show();
			return form;
		}

		//Answers once each dialog that a modal call opens over Form1; the timer keeps ticking, so a
		//modal loop whose dialog was closed while it was being shown still wakes and returns
		void OnDialog(Action<Form> answer) {
			// Only one timer may be live, or an earlier answer would also handle the new dialogs.
			timer.Dispose();
			timer = new Timer { Interval = 100 };
			HashSet<Form> answered = new HashSet<Form>(Application.OpenForms.Cast<Form>());
			timer.Tick += (s, e) => {
				Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => !(f is Form1) && !answered.Contains(f));
				if (dialog != null) {
					// The dialog is marked before answering, so a tick running inside a modal loop
					// that the answer opens cannot answer it again.
					answered.Add(dialog);
					answer(dialog);
				}
			};
			timer.Start();
		}

		/// <summary>
		/// PerformClick raises Click synchronously, so a click that opens a modal dialog returns
		/// only after it closes; OnDialog must be armed first.
		/// </summary>
		static void Click(Form form, string name) {
			((Button)form.Controls[name]).PerformClick();
		}

		static string Export(Form1 form, string text) {
			form.Controls["DataTextBox"].Text = text;
			Click(form, "button1");
			return form.Controls["MessageTextBox"].Text;
		}

		//Characters of the human-readable text in an SVG label
		static string SvgText(string file) {
			// Only text elements holding exactly one character are matched, and they are joined in
			// file order.
			return string.Concat(Regex.Matches(File.ReadAllText(file), ">(.)</text>").Cast<Match>().Select(m => m.Groups[1].Value));
		}

		public void Dispose() {
			timer.Dispose();
			Directory.Delete(folder, true);
		}

		[Fact]
		public void StartWritesDefaultsShowsDemoAndReadsSettingsBack() {
			using (Form1 form = Start()) {
				Assert.Equal("Demo", form.Controls["LicenseTextBox"].Text);
				Assert.Equal(Color.Red, form.Controls["LicenseTextBox"].BackColor);
				Assert.Equal("Please input your data in the textbox above. One code per line.", form.Controls["MessageTextBox"].Text);
			}
			// Show Star is stored as 1 and the license code as empty text; the value names must
			// match Form1's character for character.
			Assert.Equal(new object[] { 0, 42, 15, 8, 1, 3, 1, 0, folder, "" },
				new[] { "Symbol", "LabeWidth", "LabelHeight", "BarcodeHeight", "GapHeight", "HRHeight", "ShowStar", "ExportFormat", "ExportFolder", "LicenseCode" }.Select(n => Registry.GetValue(Key, n, null)));

			// 3 selects SVG; Restart shows that a new Form1 reads the format from the key.
			Registry.SetValue(Key, "ExportFormat", 3, RegistryValueKind.DWord);
			using (Form1 form = Restart()) {
				Export(form, "ZR11N9BK6DTX024");
			}
			Assert.True(File.Exists(Path.Combine(folder, "ZR11N9BK6DTX024.svg")));
		}

		[Fact]
		public void RefreshDrawsThePreviewAndWarnsOnEmptyOrOddLengths() {
			using (Form1 form = Start()) {
				PictureBox pictureBox = (PictureBox)form.Controls["pictureBox1"];
				// The form starts with data in DataTextBox, since this first refresh succeeds
				// without any being typed.
				Click(form, "button2");
				Assert.NotNull(pictureBox.Image);
				Assert.Equal("SEMI-G83 barcode label generated successfully.", form.Controls["MessageTextBox"].Text);

				form.Controls["DataTextBox"].Text = string.Empty;
				Click(form, "button2");
				Assert.Equal("Empty data.", form.Controls["MessageTextBox"].Text);

				bool warned = false;
				OnDialog(dialog => { warned = true; dialog.Close(); });
				// The image is cleared first, so the later NotNull proves the warned-about data
				// was still drawn.
				pictureBox.Image = null;
				form.Controls["DataTextBox"].Text = "SHORT";
				Click(form, "button2");
				Assert.True(warned);
				Assert.NotNull(pictureBox.Image);
			}
		}

		[Fact]
		public void ExportWritesOneFilePerValidLineInEachFormat() {
			using (Form1 form = Start()) {
				// CRLF and LF both split lines; the blank line and SHORT give no file, and the
				// message ends with the last export.
				string message = Export(form, "ZR11N9BK6DTX024ABCDEFGHIJK\r\n\r\nZR11N9BK6DTX025\nZR11N9BK6DTX026\r\nSHORT");
				Assert.EndsWith("ZR11N9BK6DTX026.png exported successfully.", message);
				Assert.Equal(new[] { "ZR11N9BK6DTX024ABCDEFGHIJK.png", "ZR11N9BK6DTX025.png", "ZR11N9BK6DTX026.png" },
					Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
				using (Bitmap bitmap = new Bitmap(Path.Combine(folder, "ZR11N9BK6DTX025.png"))) {
					// Both sides are 29 times the label size: 42 × 29 = 1218 and 15 × 29 = 435.
					Assert.Equal(new Size(1218, 435), bitmap.Size);
					//The demo mark above the bars
					Assert.Contains(Enumerable.Range(0, 100 * 43), i => bitmap.GetPixel(i % 100, i / 100).R < 128);
				}

				// Settings written this way reach the open form's next export without a restart; 3
				// is SVG.
				Form1.SetRegistryValue(0, 42, 15, 8, 1, 3, true, 3, folder);
				Export(form, "ZR11N9BK6DTX024");
				string svg = File.ReadAllText(Path.Combine(folder, "ZR11N9BK6DTX024.svg"));
				Assert.Equal(XName.Get("svg", "http://www.w3.org/2000/svg"), XDocument.Parse(svg).Root.Name);
				Assert.EndsWith("</svg>", svg);
				// With Show Star on, the demo text is DEMO and the first ten data characters,
				// between stars.
				Assert.Equal("*DEMO ZR11N9BK6D*", SvgText(Path.Combine(folder, "ZR11N9BK6DTX024.svg")));

				Form1.SetRegistryValue(0, 42, 15, 8, 1, 3, true, 2, folder);
				Export(form, "ZR11N9BK6DTX024");
				Assert.Equal("BM", File.ReadAllText(Path.Combine(folder, "ZR11N9BK6DTX024.bmp")).Substring(0, 2));
				Click(form, "button2");
				Assert.Equal("SEMI-G83 barcode label generated successfully.", form.Controls["MessageTextBox"].Text);
			}
		}

		[Fact]
		public void SettingsRefusesHeightsThatDoNotFitAndSavesWhatChanged() {
			using (Form1 form = Start()) {
				string refusal = null;
				bool savedAfterRefusal = true;
				OnDialog(dialog => {
					((NumericUpDown)dialog.Controls["numericUpDown3"]).Value = 12;
					// Barcode 12 gives 12+1+3+2=18, over the label height of 15, so this save is
					// refused and the dialog stays open.
					Click(dialog, "button1");
					refusal = dialog.Controls["label9"].Text;
					savedAfterRefusal = Form1.bSettingsSaved;

					((NumericUpDown)dialog.Controls["numericUpDown3"]).Value = 8;
					((ComboBox)dialog.Controls["comboBox1"]).SelectedIndex = 1;
					((ComboBox)dialog.Controls["comboBox2"]).SelectedIndex = 3;
					Click(dialog, "button1");
				});
				Click(form, "button3");
				Assert.NotEmpty(refusal);
				Assert.False(savedAfterRefusal);
				Assert.Equal("SEMI-G83 Settings have been saved.", form.Controls["MessageTextBox"].Text);
				Assert.Equal(1, Registry.GetValue(Key, "Symbol", null));
				Assert.Equal(8, Registry.GetValue(Key, "BarcodeHeight", null));

				Export(form, "ZR11N9BK6DTX024");
				// With Code 128 the stars are absent, although Show Star is still checked.
				Assert.Equal("DEMO ZR11N9BK6D", SvgText(Path.Combine(folder, "ZR11N9BK6DTX024.svg")));

				OnDialog(dialog => dialog.Close());
				Click(form, "button3");
				Assert.Equal("SEMI-G83 Settings unchanged.", form.Controls["MessageTextBox"].Text);
			}
		}

		[Fact]
		public void GetLicenseStoresTheCodeAndAnInvalidCodeStaysInDemo() {
			string code = "00000000000000000000000000 - Test User Of This Program";
			using (Form1 form = Start()) {
				OnDialog(dialog => {
					if (dialog is LicenseForm) {
						dialog.Controls["textBox1"].Text = code;
						Click(dialog, "button1");
					} else {
						dialog.Close();
					}
				});
				Click(form, "button4");
				Assert.True(Form1.bLicensed);
				Assert.Equal("Please restart program for license validation.", form.Controls["MessageTextBox"].Text);
			}
			// The code is stored exactly as typed, yet a restarted form still shows Demo.
			Assert.Equal(code, Registry.GetValue(Key, "LicenseCode", null));
			using (Form1 form = Restart()) {
				Assert.Equal("Demo", form.Controls["LicenseTextBox"].Text);
			}
		}

		[Fact]
		public void EncodersFollowTheSymbologyTables() {
			string data = "A#1";
			// '#' is not in the Code 39 table and is dropped, leaving start, A (index 10), 1
			// (index 1) and stop, joined by narrow N gaps.
			Assert.Equal("NWNNWNWNN" + "N" + "WNNNNWNNW" + "N" + "WNNWNNNNW" + "N" + "NWNNWNWNN", Linear.Code39(ref data));
			Assert.Equal("A1", data);

			data = "A\u00e9B";
			string pattern = Linear.Code128B(ref data);
			Assert.Equal("AB", data);
			// é lies outside ' ' to '\x7f' and is dropped. The check value is 104 + 1×33 + 2×34 =
			// 205, and 205 mod 103 = 102; its pattern follows start, A and B at offset 18.
			Assert.Equal("411131", pattern.Substring(18, 6));

			float width = 0;
			Linear.GetNWSize(2.5f, "NWN", 0, ref width);
			Assert.Equal(4.5f, width);
			Linear.Get12Size(pattern, ref width);
			// Four 11-module symbols plus the 13-module stop give 44 + 13 = 57.
			Assert.Equal(57f, width);
		}
	}
}
