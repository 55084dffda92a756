// Working replacement for the outside barcode library CRUFLBCSNet (Common.common), which no
// package registry serves: the one drawing member that Form1 calls.
using SkiaSharp;

namespace CRUFLBCSNet.Common {
	public static class common {
		//Filled black rectangle
		public static void DrawRectangle(SKCanvas canvas, float x, float y, float width, float height) {
			using (SKPaint paint = new SKPaint { Style = SKPaintStyle.Fill, Color = SKColors.Black }) {
				canvas.DrawRect(SKRect.Create(x, y, width, height), paint);
			}
		}
	}
}
