/*
 * Builds linear barcode labels from typed text. It shows one label in a picture box as a preview,
 * and exports each line of valid length to a PNG, JPG, BMP or SVG file. Layout sizes, symbol
 * choice, export format and folder are kept in static fields. These are loaded from the current
 * user's registry when the form is built and rewritten by SetRegistryValue, so every later draw
 * uses the latest values. The preview path (DrawBarcode) and the export path (DrawBarcodeDPI) both
 * encode the text through Linear and work out a pixel width per unit. They then call
 * DrawFixedLinear or DrawVariedLinear, which paint the bars and the spaced human-readable
 * characters while also building SVG markup. A valid license code read from the registry turns off
 * demo mode; demo mode otherwise prefixes the printed text and covers the area above the bars with
 * a white box marked "Demo".
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SkiaSharp;
using System.IO;
using CRUFLBCSNet.Encoder.OneD;
using CRUFLBCSNet.Common;
using System.Text;
using System.Security;
using Microsoft.Win32;

namespace SEMI_G83 {
	public class Form1 : Form {
		/// <summary>
		/// Selects the symbol path: 0 goes through Linear.Code39 and DrawFixedLinear, 1 through
		/// Linear.Code128B and DrawVariedLinear; only these two values have drawing code.
		/// </summary>
		static int nSymbol = 0;
		/// <summary>
		/// Label sizes below are in label units, multiplied by fPPI for the preview and fDPI for
		/// export, e.g. width 42 × 29 = 1218 export pixels.
		/// </summary>
		static float fLabelWidth  = 42f;		//Label Width
		static float fLabelHeight = 15f;		//Label Height
		static float fBarcodeHeight = 8f;		//Barcode Height
		static float fSpaceHeight = 1f;			//Space between Barcode and HR
		static float _hrTextHeight = 3f;		//HR String Height
		static float fPPI = 9.3f;				//Pixels per unit in preview
		static float fDPI = 29f;				//Pixels per unit in exported file
		static bool bShowStar = true;		        //Show Star
		/// <summary>
		/// 0 is PNG, 1 JPG, 2 BMP and 3 SVG, as handled in DrawBarcodeDPI.
		/// </summary>
		static int nFormat = 0;	        //Export Format
		/// <summary>
		/// Default export folder, replaced by the registry value once one has been stored.
		/// </summary>
		static string strFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);     //Export folder

		//Reg variables		
		public static bool bSettingsSaved = false;
		/// <summary>
		/// Static flag read after LicenseForm closes in button4_Click; the stored code is only
		/// validated again when a new Form1 is constructed.
		/// </summary>
		public static bool bLicensed = false;
		/*******SEMI-G83 Settings*******/

		/*******Layout Settings*******/
		private const float _nwRatio = 2.5f;				//NW Ratio
		/// <summary>
		/// Pixel size of the human-readable text, recomputed as _hrTextHeight × fDPI or × fPPI
		/// before each draw and read by DrawFixedLinear, DrawVariedLinear and DrawDemo.
		/// </summary>
		private float _hrfontsize = _hrTextHeight;
		private readonly string _hrfont = "Arial";          //HR Font
		/// <summary>
		/// Both quiet zones are overwritten at the start of each draw method.
		/// </summary>
		private float _quietzoneX = 10;						//_quietzoneX
		private float _quietzoneY = 10;						//_quietzoneY
		private const float fCoefficient = 0.6f;			//Coefficient to display barcode image
		/*******Layout Settings*******/

		bool bDemo = true;
		/// <summary>
		/// Width in pixels of one width unit, set before drawing and passed on as _barwidth.
		/// </summary>
		float _pixel = 1;
		string strLicenseCode = string.Empty;

		private System.ComponentModel.IContainer components = null;
		private Button button1;
		private TextBox DataTextBox;
		private Button button2;
		private Button button3;
		private PictureBox pictureBox1;
		private TextBox MessageTextBox;
		private TextBox LicenseTextBox;
		private Button button4;
		
		/// <summary>
		/// GetRegistryValue must run before the license check because it is what loads
		/// strLicenseCode. A valid code shows the text from index 28 on, hides the license button
		/// and turns off demo mode.
		/// </summary>
		public Form1() {
			InitializeComponent();

			GetRegistryValue();

			if (ValidateLicense() == 1) {
				LicenseTextBox.Text = "Licensed To: " + strLicenseCode.Substring(28);
				LicenseTextBox.BackColor = Color.Green;
				button4.Enabled = false;
				button4.Visible = false;
				bDemo = false;
			} else if (ValidateLicense() == 0) {
				LicenseTextBox.Text = "Demo";
				LicenseTextBox.BackColor = Color.Red;		
			}
			
			MessageTextBox.Text = "Please input your data in the textbox above. One code per line.";
		}

		//Validate License
		private int ValidateLicense() {
			// Codes of 34 characters or fewer, empty included, fail at once, so Substring(28)
			// below always has at least 7 characters.
			if (strLicenseCode == null || strLicenseCode == string.Empty || strLicenseCode.Length <= 34) {
				return 0;
			}

			// The first 26 characters must equal the first 26 of HashEncode applied to the text
			// from index 28 on; characters 26 and 27 are not compared.
			if (LicenseManager.Regcode.HashEncode(strLicenseCode.Substring(28), "LICENSE_SALT", "1", 35).Substring(0, 26).CompareTo(strLicenseCode.Substring(0, 26)) == 0) {
				return 1;	//Validate success
			} else {
				return 0;	//Validate failed
			}
		}

		//Get values from reg
		private bool GetRegistryValue() {
			// All settings are named values under this current-user key; Registry.GetValue returns
			// null when the key itself does not exist.
			string strKey = "HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMI-G83\\";

			// A missing Symbol value is taken as a first run. The defaults written match the
			// static field initialisers, and the license code written is the still-empty field.
			if (Registry.GetValue(strKey, "Symbol", null) == null) {
				//First run, write default values
				Registry.SetValue(strKey, "Symbol", 0, RegistryValueKind.DWord);
				Registry.SetValue(strKey, "LabeWidth", 42, RegistryValueKind.DWord);
				Registry.SetValue(strKey, "LabelHeight", 15, RegistryValueKind.DWord);
				Registry.SetValue(strKey, "BarcodeHeight", 8, RegistryValueKind.DWord);
				Registry.SetValue(strKey, "GapHeight", 1, RegistryValueKind.DWord);
				Registry.SetValue(strKey, "HRHeight", 3, RegistryValueKind.DWord);
				Registry.SetValue(strKey, "ShowStar", 1, RegistryValueKind.DWord);
				Registry.SetValue(strKey, "ExportFormat", 0, RegistryValueKind.DWord);
				Registry.SetValue(strKey, "ExportFolder", strFolder, RegistryValueKind.String);
				Registry.SetValue(strKey, "LicenseCode", strLicenseCode, RegistryValueKind.String);

				MessageTextBox.Text = "SEMI-G83 data initialized.";
			} else {
				// Each value is parsed with int.Parse from its string form, so every value must
				// exist and be numeric. A missing one yields the empty-string default, and the
				// resulting FormatException leaves the constructor.
				nSymbol = int.Parse(Registry.GetValue(strKey, "Symbol", 0).ToString());
				fLabelWidth = int.Parse(Registry.GetValue(strKey, "LabeWidth", string.Empty).ToString());
				fLabelHeight = int.Parse(Registry.GetValue(strKey, "LabelHeight", string.Empty).ToString());
				fBarcodeHeight = int.Parse(Registry.GetValue(strKey, "BarcodeHeight", string.Empty).ToString());
				fSpaceHeight = int.Parse(Registry.GetValue(strKey, "GapHeight", string.Empty).ToString());
				_hrTextHeight = int.Parse(Registry.GetValue(strKey, "HRHeight", string.Empty).ToString());
				bShowStar = int.Parse(Registry.GetValue(strKey, "ShowStar", 0).ToString()) == 1;
				nFormat = int.Parse(Registry.GetValue(strKey, "ExportFormat", 0).ToString());
				strFolder = Registry.GetValue(strKey, "ExportFolder", string.Empty).ToString();
				// The code loaded here is the one ValidateLicense checks; nothing in this form
				// reloads it later.
				strLicenseCode = Registry.GetValue(strKey, "LicenseCode", string.Empty).ToString();

				MessageTextBox.Text = "SEMI-G83 data retrieved.";
			}

			return true;
		}

		//License Management
		public static void SetLicenseCode(string strLicenseCode) {
			// Writes only to the registry, so a new code takes effect only when a new Form1 is
			// constructed.
			Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMI-G83\\", "LicenseCode", strLicenseCode, RegistryValueKind.String);
		}

		//Set values to reg
		public static bool SetRegistryValue(int _Symbol, int _LabelWidth, int _LabelHeight, int _BarcodeHeight, int _GapHeight, int _HRHeight, bool _Show, int _Format, string _strFolder) {
			string strKey = "HKEY_CURRENT_USER\\SOFTWARE\\Pelsania\\SEMI-G83\\";

			// Rejects layouts whose vertical parts plus 2 units exceed the label height. The
			// defaults give 8+1+3+2 = 14 ≤ 15 and pass, but a barcode height of 10 gives 16 > 15
			// and returns false before any field or registry value changes.
			if (_BarcodeHeight + _GapHeight + _HRHeight + 2 > _LabelHeight) {
				return false;
			}

			// Each setting is compared with its static field and written only when it differs,
			// keeping the field and the registry in step; float sizes are truncated to int for the
			// comparison.
			if (nSymbol != _Symbol) {
				nSymbol = _Symbol;
				Registry.SetValue(strKey, "Symbol", _Symbol, RegistryValueKind.DWord);
			}

			if ((int)fLabelWidth != _LabelWidth) {
				fLabelWidth = _LabelWidth;
				Registry.SetValue(strKey, "LabeWidth", _LabelWidth, RegistryValueKind.DWord);
			}

			if ((int)fLabelHeight != _LabelHeight) {
				fLabelHeight = _LabelHeight;
				Registry.SetValue(strKey, "LabelHeight", _LabelHeight, RegistryValueKind.DWord);
			}

			if ((int)fBarcodeHeight != _BarcodeHeight) {
				fBarcodeHeight = _BarcodeHeight;
				Registry.SetValue(strKey, "BarcodeHeight", _BarcodeHeight, RegistryValueKind.DWord);
			}

			if ((int)fSpaceHeight != _GapHeight) {
				fSpaceHeight = _GapHeight;
				Registry.SetValue(strKey, "GapHeight", _GapHeight, RegistryValueKind.DWord);
			}

			if ((int)_hrTextHeight != _HRHeight) {
				_hrTextHeight = _HRHeight;
				Registry.SetValue(strKey, "HRHeight", _HRHeight, RegistryValueKind.DWord);
			}

			if (bShowStar != _Show) {
				bShowStar = _Show;
				Registry.SetValue(strKey, "ShowStar", _Show ? 1 : 0, RegistryValueKind.DWord);
			}

			if (nFormat != _Format) {
				nFormat = _Format;
				Registry.SetValue(strKey, "ExportFormat", nFormat, RegistryValueKind.DWord);
			}

			if (strFolder != _strFolder) {
				strFolder = _strFolder;
				Registry.SetValue(strKey, "ExportFolder", strFolder, RegistryValueKind.String);
			}

			return true;
		}

		//Export Label
		private void button1_Click(object sender, EventArgs e) {
			if (DataTextBox.Text == string.Empty) {
				return;
			}

			// Export font is HR height times export density, 3 × 29 = 87 pixels with defaults; it
			// is set before any DrawBarcodeDPI call because the drawing methods read it.
			_hrfontsize = _hrTextHeight * fDPI;	//Refresh font size

			// Windows line ends become "\n" so that a single separator covers both.
			string strDataToEncode = DataTextBox.Text.Replace("\r\n", "\n");
			string strLine = string.Empty;
			
			// Lines are split on "\n", which typed lines end in under Mono; an empty line (index 0)
			// is passed on and dropped by the length check in DrawBarcodeDPI.
			int index = strDataToEncode.IndexOf("\n");
			if (index >= 0) {
				strLine = strDataToEncode.Substring(0, index);
				strDataToEncode = strDataToEncode.Substring(index + 1);
				DrawBarcodeDPI(strLine);

				// Repeats until no separator remains; each line found is exported as its own file,
				// and the remainder is left for the final call below.
				while (index >= 0) {
					index = strDataToEncode.IndexOf("\n");
					if (index >= 0) {
						strLine = strDataToEncode.Substring(0, index);
						strDataToEncode = strDataToEncode.Substring(index + 1);
						DrawBarcodeDPI(strLine);
					}
				}
			}

			// The text after the last line break is always drawn; an empty tail is dropped by the
			// length check in DrawBarcodeDPI.
			DrawBarcodeDPI(strDataToEncode);
		}

		//Settings Form
		private void button3_Click(object sender, EventArgs e) {
			// Current settings are pushed into the dialog before it is shown modally, with float
			// sizes truncated to the int values SetRegistryValue stores.
			Settings setting = new Settings {
				Owner = this
			};
			setting.GetLabelHeight((int)fLabelHeight);
			setting.GetLabelWidth((int)fLabelWidth);
			setting.GetBarcodeHeight((int)fBarcodeHeight);
			setting.GetHRHeight((int)_hrTextHeight);
			setting.GetSpaceBetween((int)fSpaceHeight);
			setting.GetSymbol(nSymbol);
			setting.GetShowStarOption(bShowStar);
			setting.GetFormat(nFormat);
			setting.GetExportFolder(strFolder);
			setting.ShowDialog();

			// Static flag read only after ShowDialog returns.
			if (bSettingsSaved == true) {
				MessageTextBox.Text = "SEMI-G83 Settings have been saved.";
			} else {
				MessageTextBox.Text = "SEMI-G83 Settings unchanged.";
			}
		}

		//Draw Barcode in preview picturebox
		private void button2_Click(object sender, EventArgs e) {
			if (DataTextBox.Text == string.Empty) {
				MessageTextBox.Text = "Empty data.";
				return;
			}

			if (DataTextBox.Text.Length < 15 || DataTextBox.Text.Length > 26) {
				MessageTextBox.Text = "Incorrect data.";
				MessageBox.Show("Incorrect data.");
			}

			// Preview font is 3 × 9.3 = 27.9 pixels with defaults.
			_hrfontsize = _hrTextHeight * fPPI;	//Refresh font size

			DrawBarcode();

			MessageTextBox.Text = "SEMI-G83 barcode label generated successfully.";
		}

		// Draw Demo on Barcode
		private void DrawDemo(SKCanvas g, int width, int height, int Resolution) {
			// Paints a white rectangle from the canvas origin to width by height, then writes
			// "Demo" with its baseline on that rectangle's lower edge.
			SKRect rect = SKRect.Create(0f, 0f, width, height);
			SKPaint paint = new SKPaint {
				Style = SKPaintStyle.Fill,
				Color = SKColors.White
			};

			g.DrawRect(rect, paint);
			// The first paint is disposed by hand before the variable is reused in the using
			// block.
			paint.Dispose();
			
			using (paint = new SKPaint()) {
				paint.TextSize = _hrfontsize;
				paint.IsAntialias = true;
				paint.Color = SKColors.Black;
				paint.IsStroke = false;
				paint.Typeface = SKTypeface.FromFamilyName(_hrfont);

				g.DrawText("Demo", 1, height, paint);
			}
		}

		//FL Symbol
		private void DrawFixedLinear(SKCanvas canvas, ref StringBuilder strSVG, Point startPt, string strToEncode, string strHR, float nwRatio, bool _hr, float fBarcodeWidth, float _barwidth, float BarHeight, float fGapHeight, float _hrTextHeight, int Resolution, bool bDemo) {
			
			// Even positions of the pattern are bars and odd positions are spaces. 'N' advances
			// _barwidth and 'W' advances nwRatio × _barwidth; for "NWN" with _barwidth 5 and ratio
			// 2.5, bars are drawn at 0 and 17.5, each 5 wide. Other characters draw and advance
			// nothing. Each bar is also appended to strSVG as a rect with the same coordinates.
			float startX = 0;

			for (int i = 0; i < strToEncode.Length; i++) {
				if (i % 2 == 0) {
					if (strToEncode[i] == 'N') {
						if (_hr == true) {
							common.DrawRectangle(canvas, startPt.X + startX, startPt.Y, _barwidth, BarHeight);//Barcode
							strSVG.AppendFormat("<rect x=\"{0}\" y=\"{1}\" width=\"{2}\" height=\"{3}\" style=\"fill:black; stroke:black;\" />\r\n", startPt.X + startX, startPt.Y, _barwidth, BarHeight);
						} else {
							common.DrawRectangle(canvas, startPt.X + startX, startPt.Y, _barwidth, BarHeight);
							strSVG.AppendFormat("<rect x=\"{0}\" y=\"{1}\" width=\"{2}\" height=\"{3}\" style=\"fill:black; stroke:black;\" />\r\n", startPt.X + startX, startPt.Y, _barwidth, BarHeight);
						}

						startX += _barwidth;
					} else if (strToEncode[i] == 'W') {
						if (_hr == true) {
							common.DrawRectangle(canvas, startPt.X + startX, startPt.Y, nwRatio * _barwidth, BarHeight);
							strSVG.AppendFormat("<rect x=\"{0}\" y=\"{1}\" width=\"{2}\" height=\"{3}\" style=\"fill:black; stroke:black;\" />\r\n", startPt.X + startX, startPt.Y, nwRatio * _barwidth, BarHeight);
						} else {
							common.DrawRectangle(canvas, startPt.Y + startX, startPt.Y, nwRatio * _barwidth, BarHeight);
							strSVG.AppendFormat("<rect x=\"{0}\" y=\"{1}\" width=\"{2}\" height=\"{3}\" style=\"fill:black; stroke:black;\" />\r\n", startPt.Y + startX, startPt.Y, nwRatio * _barwidth, BarHeight);
						}

						startX += nwRatio * _barwidth;
					}
				} else {
					if (strToEncode[i] == 'N') {
						startX += _barwidth;
					} else if (strToEncode[i] == 'W') {
						startX += nwRatio * _barwidth;
					}
				}
			}

			//HR
			if (_hr == false) {
				// When _hr is false, no text is drawn and neither is the Demo overlay.
				return;
			}

			float startXX, startYY;
			// Characters are spread evenly: with 1160 pixels and 17 characters, delta = 1160/18 ≈
			// 64.4, and the first character starts 2/3 × delta ≈ 43 pixels in.
			float delta = fBarcodeWidth / (strHR.Length + 1);

			startXX = startPt.X + delta * 2 / 3;
			startYY = startPt.Y + BarHeight + fGapHeight;

			using (SKPaint paint = new SKPaint()) {
				
				paint.IsAntialias = true;
				paint.Color = SKColors.Black;
				paint.IsStroke = false;
				paint.Typeface = SKTypeface.FromFamilyName(_hrfont);
				paint.TextSize = _hrfontsize;

				// The baseline is pushed a further 3 × (font size − cap height + 4) down, using
				// the cap height at the starting text size.
				startYY = startYY + 3 * (_hrfontsize - paint.FontMetrics.CapHeight + 4);	//Magic
				// Text size then grows in steps of 1 until the cap height reaches _hrfontsize, so
				// capitals are about that many pixels tall; the baseline above is not recomputed.
				while (paint.FontMetrics.CapHeight < _hrfontsize) {
					paint.TextSize += 1;
				}

				canvas.DrawText(strHR[0].ToString(), startXX, startYY, paint);
				// Each character is escaped for XML and written as its own text element, whose
				// font-size is _hrfontsize rather than the grown paint size.
				strSVG.AppendFormat("<text x=\"{0}\" y=\"{1}\" font-size=\"{2}\">{3}</text>\r\n", startXX, startYY, _hrfontsize, SecurityElement.Escape(strHR[0].ToString()));
				
				for (int i = 1; i < strHR.Length; i++) {
					startXX = startXX + delta;
					canvas.DrawText(strHR[i].ToString(), startXX, startYY, paint);
					strSVG.AppendFormat("<text x=\"{0}\" y=\"{1}\" font-size=\"{2}\">{3}</text>\r\n", startXX, startYY, _hrfontsize, SecurityElement.Escape(strHR[i].ToString()));
				}

				//Draw Demo on barcode
				if (bDemo == true) {
					// Drawn last, 100 pixels wide and down to the top of the bars, so it covers
					// the canvas above them.
					DrawDemo(canvas, 100, startPt.Y, Resolution);
				}
			}	
		}

		//DL Symbol
		private void DrawVariedLinear(SKCanvas canvas, ref StringBuilder strSVG, Point startPt, string strToEncode, string strHR, bool _hr, float fBarcodeWidth, float _barwidth, float BarHeight, float fGapHeight, float _hrTextHeight, int Resolution, bool bDemo) {

			// Each pattern character is a digit giving the element width in units of _barwidth,
			// with bars at even positions and spaces at odd ones, and both advance startX. For
			// "2112" with _barwidth 4, a bar spans 0–8, a space runs to 12, a bar spans 12–16 and
			// a space runs to 24. A non-digit character makes int.Parse throw.
			float startX = 0;
			int width = 0;
			
			for (int i = 0; i < strToEncode.Length; i++) {
				width = int.Parse(strToEncode[i].ToString());

				if (i % 2 == 0) {
					if (_hr == true) {
						common.DrawRectangle(canvas, startPt.X + startX, startPt.Y, width * _barwidth, BarHeight);
						strSVG.AppendFormat("<rect x=\"{0}\" y=\"{1}\" width=\"{2}\" height=\"{3}\" style=\"fill:black; stroke:black;\" />\r\n", startPt.X + startX, startPt.Y, width * _barwidth, BarHeight);
					} else {
						common.DrawRectangle(canvas, startPt.Y + startX, startPt.Y, width * _barwidth, BarHeight);
						strSVG.AppendFormat("<rect x=\"{0}\" y=\"{1}\" width=\"{2}\" height=\"{3}\" style=\"fill:black; stroke:black;\" />\r\n", startPt.Y + startX, startPt.Y, width * _barwidth, BarHeight);
					}
				}
				
				startX += _barwidth * width;
			}

			//HR
			if (_hr == false) {
				return;
			}

			float startXX, startYY;
			// The text placement and Demo overlay below follow the same steps as in
			// DrawFixedLinear.
			float delta = fBarcodeWidth / (strHR.Length + 1);

			startXX = startPt.X + delta * 2 / 3;
			startYY = startPt.Y + BarHeight + fGapHeight;

			using (SKPaint paint = new SKPaint()) {

				paint.IsAntialias = true;
				paint.Color = SKColors.Black;
				paint.IsStroke = false;
				paint.Typeface = SKTypeface.FromFamilyName(_hrfont);
				paint.TextSize = _hrfontsize;

				startYY = startYY + 3 * (_hrfontsize - paint.FontMetrics.CapHeight + 4);	//Magic
				while (paint.FontMetrics.CapHeight < _hrfontsize) {
					paint.TextSize += 1;
				}

				canvas.DrawText(strHR[0].ToString(), startXX, startYY, paint);
				strSVG.AppendFormat("<text x=\"{0}\" y=\"{1}\" font-size=\"{2}\">{3}</text>\r\n", startXX, startYY, _hrfontsize, SecurityElement.Escape(strHR[0].ToString()));

				for (int i = 1; i < strHR.Length; i++) {
					startXX = startXX + delta;
					canvas.DrawText(strHR[i].ToString(), startXX, startYY, paint);
					strSVG.AppendFormat("<text x=\"{0}\" y=\"{1}\" font-size=\"{2}\">{3}</text>\r\n", startXX, startYY, _hrfontsize, SecurityElement.Escape(strHR[i].ToString()));
				}

				//Draw Demo on barcode
				if (bDemo == true) {
					DrawDemo(canvas, 100, startPt.Y, Resolution);
				}
			}
		}

		//HR Height
		private void AddHRHeight(string strToEncode, ref float nHeight) {
			nHeight = _hrfontsize;
		}

		/*******Draw Image to Files*******/

		//Draw barcode and HR at export resolution
		private void DrawBarcodeDPI(string strToEncode) {

			// Lines outside 15–26 characters produce no file and no message.
			if (strToEncode.Length < 15 || strToEncode.Length > 26) {
				return;
			}

			string data = strToEncode;//Barcdoe Data
			int barcodewidthpixels = 0;//Barcode Pixel Width
			float nwbar = 1;//NW Bar & Space Width Unit
			string strFileName = string.Empty;

			StringBuilder strSVGContent = new StringBuilder("");

			// The vertical quiet zone centres the stack, (15 − 8 − 1 − 3)/2 = 1.5 units with
			// defaults; the horizontal one is 1 unit per side.
			_quietzoneY = (fLabelHeight - fBarcodeHeight - fSpaceHeight - _hrTextHeight) / 2;
			_quietzoneX = 1;

			switch (nSymbol) {
				//Fixed Linear
				case 0:
					// The file is named after data as it stands once Linear.Code39 has returned it
					// through ref.
					data = data.ToUpper();
					strToEncode = Linear.Code39(ref data).ToUpper();
					strFileName = data;
					Linear.GetNWSize(_nwRatio, strToEncode, nSymbol, ref nwbar);

					// The demo prefix keeps the length the same: "ZR11N9BK6DTX024" becomes "DEMO
					// ZR11N9BK6DTX024" and is cut back to 15 as "DEMO ZR11N9BK6D". Only the
					// printed text changes, because strToEncode already holds the pattern.
					if (bDemo) {
						data = "DEMO " + data;
						data = data.Substring(0, data.Length - 5);
					}

					if (bShowStar) {
						data = "*" + data + "*";
					}

					// The available width is (42 − 1 − 1) × 29 = 1160 pixels; that width divided
					// by nwbar from Linear.GetNWSize becomes the bar unit.
					barcodewidthpixels = (int)((fLabelWidth - _quietzoneX - _quietzoneX) * fDPI);
					_pixel = (fLabelWidth - _quietzoneX - _quietzoneX) * fDPI / nwbar;
					break;
				//Double Density Linear
				case 1:
					strToEncode = Linear.Code128B(ref data);
					strFileName = data;

					// In this case the text is neither upper-cased nor wrapped in stars.
					Linear.Get12Size(strToEncode, ref nwbar);

					if (bDemo) {
						data = "DEMO " + data;
						data = data.Substring(0, data.Length - 5);
					}

					barcodewidthpixels = (int)((fLabelWidth - _quietzoneX - _quietzoneX) * fDPI);
					_pixel = (fLabelWidth - _quietzoneX - _quietzoneX) * fDPI / nwbar;
					break;
			}

			try {
				// The raster is the full label at export density, 1218 × 435 with defaults, and
				// the SVG header uses the same pixel size.
				SKImageInfo imageInfo = new SKImageInfo((int)(fLabelWidth * fDPI), (int)(fLabelHeight * fDPI));
				// SVG markup is gathered during drawing whatever the format, but is closed and
				// written only for format 3.
				strSVGContent.AppendFormat("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{0}\" height=\"{1}\"\r\n>", imageInfo.Rect.Width, imageInfo.Rect.Height);

				using (SKSurface surface = SKSurface.Create(imageInfo)) {
					SKCanvas canvas = surface.Canvas;

					canvas.Clear(SKColors.White);

					switch (nSymbol) {
						//Fixed Linear
						case 0:
							// With defaults the bars start at (29, 43) pixels, from 1 × 29 and 1.5
							// × 29 = 43.5 truncated.
							DrawFixedLinear(canvas,
											ref strSVGContent,
											new Point((int)(_quietzoneX * fDPI), (int)(_quietzoneY * fDPI)),
											strToEncode,
											data,
											_nwRatio,
											true,
											barcodewidthpixels,
											_pixel,
											fBarcodeHeight * fDPI,
											fSpaceHeight * fDPI,
											_hrTextHeight * fDPI,
											0,
											bDemo);
							break;
						//Double Density Linear
						case 1:
							DrawVariedLinear(canvas,
											 ref strSVGContent,
											 new Point((int)(_quietzoneX * fDPI), (int)(_quietzoneY * fDPI)),
											 strToEncode,
											 data,
											 true,
											 barcodewidthpixels,
											 _pixel,
											 fBarcodeHeight * fDPI,
											 fSpaceHeight * fDPI,
											 _hrTextHeight * fDPI,
											 0,
											 bDemo);
							break;
					}

					//Export Format
					SKEncodedImageFormat format = SKEncodedImageFormat.Png;
					string strFormat = string.Empty;

					// Any other value keeps PNG encoding and adds no extension.
					switch (nFormat) {
						case 0:	//PNG
							format = SKEncodedImageFormat.Png;
							strFormat = ".png";
							break;
						case 1: //JPG
							format = SKEncodedImageFormat.Jpeg;
							strFormat = ".jpg";
							break;
						case 2: //BMP, written from the PNG below: SkiaSharp has no BMP encoder
							strFormat = ".bmp";
							break;
						case 3: //SVG
							strFormat = ".svg";
							strSVGContent.Append("</svg>");
							break;
					}

					// The surface is always encoded with format, so BMP and SVG get PNG bytes; for
					// SVG those bytes are not written.
					using (var image = surface.Snapshot())
					using (var png = image.Encode(format, 100)) {
						// Folder, name and extension are joined with a backslash, and File.Create
						// replaces any existing file of that name.
						strFileName = strFolder + "\\" + strFileName + strFormat;
						
						//output the data
						using (var output = File.Create(strFileName)) {
							//SVG
							if (nFormat == 3) {
								string strTemp = strSVGContent.ToString();
								// The SVG text is written as ASCII bytes.
								output.Write(Encoding.ASCII.GetBytes(strTemp), 0, Encoding.ASCII.GetBytes(strTemp).Length);
							} else if (nFormat == 2) {
								// BMP output decodes the PNG bytes into a System.Drawing Bitmap
								// and saves that as BMP.
								using (Bitmap bitmap = new Bitmap(png.AsStream())) {
									bitmap.Save(output, System.Drawing.Imaging.ImageFormat.Bmp);
								}
							} else {
								png.SaveTo(output);
							}

							MessageTextBox.Text = strFileName + " exported successfully.";
						}
					}
				}
			} catch (Exception ex) {
				// Failures are reported in a message box and in the message bar, and the remaining
				// lines in button1_Click are still exported.
				MessageBox.Show(ex.ToString());
				MessageTextBox.Text = ex.ToString();
			}
		}

		//Draw barcode and HR in preview picturebox
		private void DrawBarcode() {

			// The preview encodes the whole DataTextBox text as one code, line breaks included.
			string strToEncode = DataTextBox.Text;//DataToEncode
			string strTemp = strToEncode;
			int barcodewidthpixels = 0;//Barcode Pixel Width
			float nwbar = 1;//NW Bar & Space Width Unit
			StringBuilder strSVGContent = new StringBuilder("");

			_quietzoneY = (fLabelHeight - fBarcodeHeight - fSpaceHeight - _hrTextHeight) / 2;
			_quietzoneX = 1;

			switch (nSymbol) {
				//Fixed Linear
				case 0:
					strTemp = strTemp.ToUpper();
					strToEncode = Linear.Code39(ref strTemp).ToUpper();
					Linear.GetNWSize(_nwRatio, strToEncode, nSymbol, ref nwbar);

					if (bDemo) {
						strTemp = "DEMO " + strTemp;
						strTemp = strTemp.Substring(0, strTemp.Length - 5);
					}

					if (bShowStar) {
						strTemp = "*" + strTemp + "*";
					}

					// Preview width is (42 − 2) × 9.3 = 372 pixels with defaults.
					barcodewidthpixels = (int)((fLabelWidth - _quietzoneX - _quietzoneX) * fPPI);
					_pixel = (fLabelWidth - _quietzoneX - _quietzoneX) * fPPI / nwbar;
					break;
				//Double Density Linear
				case 1:
					strToEncode = Linear.Code128B(ref strTemp);
					Linear.Get12Size(strToEncode, ref nwbar);

					if (bDemo) {
						strTemp = "DEMO " + strTemp;
						strTemp = strTemp.Substring(0, strTemp.Length - 5);
					}

					barcodewidthpixels = (int)((fLabelWidth - _quietzoneX - _quietzoneX) * fPPI);
					_pixel = (fLabelWidth - _quietzoneX - _quietzoneX) * fPPI / nwbar;
					break;
			}

			try {
				
				// The preview surface is 390 × 139 pixels with defaults, from 390.6 and 139.5
				// truncated.
				using (SKSurface surface = SKSurface.Create(new SKImageInfo((int)(fLabelWidth * fPPI), 
					 (int)(fLabelHeight * fPPI)))) {
					SKCanvas canvas = surface.Canvas;

					canvas.Clear(SKColors.White);
					
					// 42 × 9.3 × 0.6 / 371 ≈ 0.63 with defaults, which shrinks the drawing inside
					// the surface.
					float fScaleValue = (fLabelWidth * fPPI * fCoefficient) / pictureBox1.Width;
					
					canvas.Scale(fScaleValue);
					
					switch (nSymbol) {
						//Fixed Linear
						case 0:
							DrawFixedLinear(canvas, 
											ref strSVGContent,
											new Point((int)(_quietzoneX * fPPI), (int)(_quietzoneY * fPPI)),
											strToEncode,
											strTemp,
											_nwRatio,
											true,
											barcodewidthpixels,
											_pixel,
											fBarcodeHeight * fPPI,
											fSpaceHeight * fPPI,
											_hrTextHeight * fPPI,
											0,
											bDemo);
							break;
						//Double Density Linear
						case 1:
							DrawVariedLinear(canvas, 
											 ref strSVGContent,
											 new Point((int)(_quietzoneX * fPPI), (int)(_quietzoneY * fPPI)),
											 strToEncode,
											 strTemp, 
											 true,
											 barcodewidthpixels,
											 _pixel,
											 fBarcodeHeight * fPPI,
											 fSpaceHeight * fPPI,
											 _hrTextHeight * fPPI,
											 0,
											 bDemo);
							break;
					}
					
					//Preview Format		
					SKEncodedImageFormat format = SKEncodedImageFormat.Png;
					// There is no SVG or BMP case, so formats 2 and 3 keep the PNG default for the preview.
					switch (nFormat) {
						case 0: //PNG
							format = SKEncodedImageFormat.Png;
							break;
						case 1: //JPG
							format = SKEncodedImageFormat.Jpeg;
							break;
					}

					// The snapshot is encoded and then decoded through a MemoryStream into a
					// Bitmap for the picture box.
					using (var image = surface.Snapshot())
					using (var data = image.Encode(format, 100)) {	
						using (var memory = new MemoryStream(data.ToArray()))
						using (Bitmap bitmap = new Bitmap(memory, false)) {
							// The new image is assigned before the old one is disposed, so the
							// picture box never holds a disposed image.
							Image previous = pictureBox1.Image;
							pictureBox1.Image = new Bitmap(bitmap);	//A copy that does not need the stream
							previous?.Dispose();
						}
					}
				}

			} catch(Exception ex) {
				MessageBox.Show(ex.ToString());
				MessageTextBox.Text = ex.ToString();
			}
		}

		private void LicenseTextBox_TextChanged(object sender, EventArgs e) {

		}

		//License management
		private void button4_Click(object sender, EventArgs e) {
			// LicenseForm is shown modally, and bLicensed is read only after it closes.
			LicenseForm lForm = new LicenseForm {
				Owner = this
			};
			lForm.ShowDialog();

			if (bLicensed == true) {
				MessageBox.Show("Please restart program for license validation.");
				MessageTextBox.Text = "Please restart program for license validation.";
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the controls and wires button1 to export, button2 to preview, button3 to
		/// settings and button4 to licensing; the sample text has 15 characters, inside the
		/// accepted range.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			button1 = new Button();
			DataTextBox = new TextBox();
			button2 = new Button();
			button3 = new Button();
			pictureBox1 = new PictureBox();
			MessageTextBox = new TextBox();
			LicenseTextBox = new TextBox();
			button4 = new Button();
			((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
			SuspendLayout();
			// 
			// button1
			// 
			button1.Location = new Point(318, 382);
			button1.Name = "button1";
			button1.Size = new Size(101, 23);
			button1.TabIndex = 0;
			button1.Text = "Export Label";
			button1.UseVisualStyleBackColor = true;
			button1.Click += new EventHandler(button1_Click);
			// 
			// DataTextBox
			// 
			DataTextBox.Location = new Point(48, 98);
			DataTextBox.Multiline = true;
			DataTextBox.Name = "DataTextBox";
			DataTextBox.Size = new Size(371, 272);
			DataTextBox.TabIndex = 4;
			DataTextBox.Text = "ZR11N9BK6DTX024";
			// 
			// button2
			// 
			button2.Location = new Point(48, 382);
			button2.Name = "button2";
			button2.Size = new Size(121, 23);
			button2.TabIndex = 5;
			button2.Text = "Refresh";
			button2.UseVisualStyleBackColor = true;
			button2.Click += new EventHandler(button2_Click);
			// 
			// button3
			// 
			button3.Location = new Point(192, 382);
			button3.Name = "button3";
			button3.Size = new Size(106, 23);
			button3.TabIndex = 6;
			button3.Text = "Settings";
			button3.UseVisualStyleBackColor = true;
			button3.Click += new EventHandler(button3_Click);
			// 
			// pictureBox1
			// 
			pictureBox1.Location = new Point(48, 414);
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new Size(371, 202);
			pictureBox1.TabIndex = 9;
			pictureBox1.TabStop = false;
			// 
			// MessageTextBox
			// 
			MessageTextBox.Location = new Point(0, 627);
			MessageTextBox.Name = "MessageTextBox";
			MessageTextBox.ReadOnly = true;
			MessageTextBox.Size = new Size(465, 23);
			MessageTextBox.TabIndex = 10;
			// 
			// LicenseTextBox
			// 
			LicenseTextBox.Location = new Point(192, 13);
			LicenseTextBox.MaxLength = 100;
			LicenseTextBox.Name = "LicenseTextBox";
			LicenseTextBox.ReadOnly = true;
			LicenseTextBox.Size = new Size(226, 23);
			LicenseTextBox.TabIndex = 11;
			LicenseTextBox.TextChanged += new EventHandler(LicenseTextBox_TextChanged);
			// 
			// button4
			// 
			button4.Location = new Point(48, 12);
			button4.Name = "button4";
			button4.Size = new Size(75, 23);
			button4.TabIndex = 12;
			button4.Text = "Get License";
			button4.UseVisualStyleBackColor = true;
			button4.Click += new EventHandler(button4_Click);
			// 
			// Form1
			// 
			AutoScaleDimensions = new SizeF(7F, 15F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(467, 650);
			Controls.Add(button4);
			Controls.Add(LicenseTextBox);
			Controls.Add(MessageTextBox);
			Controls.Add(pictureBox1);
			Controls.Add(button3);
			Controls.Add(button2);
			Controls.Add(DataTextBox);
			Controls.Add(button1);
			Font = new Font("Segoe UI", 9F);
			FormBorderStyle = FormBorderStyle.Fixed3D;
			Icon = (Icon)resources.GetObject("$this.Icon");
			Name = "Form1";
			Text = "SEMI G83 Label";
			((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
