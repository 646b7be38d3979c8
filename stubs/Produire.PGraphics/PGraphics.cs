// Stand-in for the Produire runtime's Produire.PGraphics: screen capture and image effects on System.Drawing.
using System;
using System.Drawing;

namespace Produire.PGraphics
{
	/// <summary>
	/// Copies a screen rectangle into a new bitmap. Each effect builds a new bitmap one pixel at a
	/// time, clamps every channel to 0–255, and at the edges reads the nearest pixel inside the
	/// image in place of a missing neighbour.
	/// </summary>
	public class スクリーンショット
	{
		public Bitmap 取り込む(Rectangle area)
		{
			Bitmap bitmap = new Bitmap(area.Width, area.Height);
			using (Graphics graphics = Graphics.FromImage(bitmap)) graphics.CopyFromScreen(area.Location, Point.Empty, area.Size);
			return bitmap;
		}
	}

	public class ImageEffect
	{
		public Bitmap 明るく(Bitmap image, int value) { return Map(image, c => c + value); }
		public Bitmap コントラスト調整(Bitmap image, int value) { return Map(image, c => (c - 128) * (100 + value) / 100 + 128); }
		public Bitmap ガンマ補正(Bitmap image, double gamma) { return Map(image, c => (int)Math.Round(255 * Math.Pow(c / 255.0, 1 / gamma))); }

		public Bitmap グレイスケール化(Bitmap image)
		{
			return Filter(image, (x, y) =>
			{
				Color c = image.GetPixel(x, y);
				int v = (int)(c.R * 0.299 + c.G * 0.587 + c.B * 0.114);
				return Color.FromArgb(v, v, v);
			});
		}

		public Bitmap 鮮明化(Bitmap image)
		{
			return Filter(image, (x, y) =>
			{
				Color c = image.GetPixel(x, y), l = At(image, x - 1, y), r = At(image, x + 1, y), u = At(image, x, y - 1), d = At(image, x, y + 1);
				return Color.FromArgb(Clamp(5 * c.R - l.R - r.R - u.R - d.R), Clamp(5 * c.G - l.G - r.G - u.G - d.G), Clamp(5 * c.B - l.B - r.B - u.B - d.B));
			});
		}

		static Bitmap Map(Bitmap image, Func<int, int> channel)
		{
			return Filter(image, (x, y) =>
			{
				Color c = image.GetPixel(x, y);
				return Color.FromArgb(Clamp(channel(c.R)), Clamp(channel(c.G)), Clamp(channel(c.B)));
			});
		}

		static Bitmap Filter(Bitmap image, Func<int, int, Color> pixel)
		{
			Bitmap result = new Bitmap(image.Width, image.Height);
			for (int y = 0; y < image.Height; y++)
				for (int x = 0; x < image.Width; x++)
					result.SetPixel(x, y, pixel(x, y));
			return result;
		}

		static Color At(Bitmap image, int x, int y) { return image.GetPixel(Math.Min(Math.Max(x, 0), image.Width - 1), Math.Min(Math.Max(y, 0), image.Height - 1)); }
		static int Clamp(int v) { return Math.Min(Math.Max(v, 0), 255); }
	}
}
