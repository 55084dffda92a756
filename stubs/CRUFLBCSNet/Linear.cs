// Working replacement for the outside barcode library CRUFLBCSNet (Encoder.OneD.Linear), which
// no package registry serves: only the members that Form1 calls, encoding from the published
// Code 39 and Code 128 tables.
using System.Text;

namespace CRUFLBCSNet.Encoder.OneD {
	public static class Linear {
		//Code 39 characters, in the order of Code39Patterns
		private const string Code39Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
		//Code 39 start and stop character '*'
		private const string Code39Star = "NWNNWNWNN";
		//Code 39 bars and spaces, 'N' narrow and 'W' wide
		private static readonly string[] Code39Patterns = {
			"NNNWWNWNN", "WNNWNNNNW", "NNWWNNNNW", "WNWWNNNNN", "NNNWWNNNW", "WNNWWNNNN",
			"NNWWWNNNN", "NNNWNNWNW", "WNNWNNWNN", "NNWWNNWNN", "WNNNNWNNW", "NNWNNWNNW",
			"WNWNNWNNN", "NNNNWWNNW", "WNNNWWNNN", "NNWNWWNNN", "NNNNNWWNW", "WNNNNWWNN",
			"NNWNNWWNN", "NNNNWWWNN", "WNNNNNNWW", "NNWNNNNWW", "WNWNNNNWN", "NNNNWNNWW",
			"WNNNWNNWN", "NNWNWNNWN", "NNNNNNWWW", "WNNNNNWWN", "NNWNNNWWN", "NNNNWNWWN",
			"WWNNNNNNW", "NWWNNNNNW", "WWWNNNNNN", "NWNNWNNNW", "WWNNWNNNN", "NWWNWNNNN",
			"NWNNNNWNW", "WWNNNNWNN", "NWWNNNWNN", "NWNWNWNNN", "NWNWNNNWN", "NWNNNWNWN",
			"NNNWNWNWN"
		};
		//Code 128 bars and spaces in modules, by symbol value; 104 is Start B
		private static readonly string[] Code128Patterns = (
			"212222 222122 222221 121223 121322 131222 122213 122312 132212 221213 " +
			"221312 231212 112232 122132 122231 113222 123122 123221 223211 221132 " +
			"221231 213212 223112 312131 311222 321122 321221 312212 322112 322211 " +
			"212123 212321 232121 111323 131123 131321 112313 132113 132311 211313 " +
			"231113 231311 112133 112331 132131 113123 113321 133121 313121 211331 " +
			"231131 213113 213311 213131 311123 311321 331121 312113 312311 332111 " +
			"314111 221411 431111 111224 111422 121124 121421 141122 141221 112214 " +
			"112412 122114 122411 142112 142211 241211 221114 413111 241112 134111 " +
			"111242 121142 121241 114212 124112 124211 411212 421112 421211 212141 " +
			"214121 412121 111143 111341 131141 114113 114311 411113 411311 113141 " +
			"114131 311141 411131 211412 211214 211232").Split(' ');
		//Code 128 stop character
		private const string Code128Stop = "2331112";

		//Code 39 with start and stop, a narrow gap between characters; data keeps what was encoded
		public static string Code39(ref string data) {
			StringBuilder encoded = new StringBuilder();
			StringBuilder pattern = new StringBuilder(Code39Star);

			foreach (char c in data) {
				int index = Code39Chars.IndexOf(c);
				if (index >= 0) {
					encoded.Append(c);
					pattern.Append('N').Append(Code39Patterns[index]);
				}
			}

			data = encoded.ToString();
			return pattern.Append('N').Append(Code39Star).ToString();
		}

		//Code 128 code set B with start, mod 103 check character and stop; data keeps what was encoded
		public static string Code128B(ref string data) {
			StringBuilder encoded = new StringBuilder();
			StringBuilder pattern = new StringBuilder(Code128Patterns[104]);
			int checksum = 104;

			foreach (char c in data) {
				if (c >= ' ' && c <= '\x7f') {
					encoded.Append(c);
					checksum += encoded.Length * (c - ' ');
					pattern.Append(Code128Patterns[c - ' ']);
				}
			}

			data = encoded.ToString();
			return pattern.Append(Code128Patterns[checksum % 103]).Append(Code128Stop).ToString();
		}

		//Pattern width in narrow units
		public static void GetNWSize(float nwRatio, string pattern, int symbol, ref float width) {
			width = 0;
			foreach (char c in pattern) {
				width += c == 'W' ? nwRatio : 1;
			}
		}

		//Pattern width in modules
		public static void Get12Size(string pattern, ref float width) {
			width = 0;
			foreach (char c in pattern) {
				width += c - '0';
			}
		}
	}
}
