// Stand-in for the Produire runtime's Produire.WinControl: the image that the program saves.
using System.Drawing;
using System.Drawing.Imaging;

namespace Produire.WinControl
{
	public class プロデル画像
	{
		readonly Bitmap bitmap;
		public プロデル画像(Bitmap bitmap) { this.bitmap = bitmap; }
		public void 保存(string fileName) { bitmap.Save(fileName, ImageFormat.Jpeg); }
		public static implicit operator Bitmap(プロデル画像 image) { return image.bitmap; }
	}
}
