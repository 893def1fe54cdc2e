/*
 * Splits an image file into tiles of a given side length and writes each tile as a JPEG into a
 * folder named after the file plus ".pieces", creating that folder if needed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

namespace armNastr
{
    class MapManager
    {
        /// <summary>
        /// Режет картинку на кусочки
        /// </summary>
        public static bool CutMap(string filename, int size)
        {
            Image img = Image.FromFile(filename);
            if (img == null)
            {
                ClientLogger.Error("Неудалось загрузить картинку из файла "+filename);
                return false;
            }
            DirectoryInfo dir = new DirectoryInfo(filename + ".pieces");
            if (!dir.Exists)
                dir.Create();

            // Steps by size pixels, so size must be positive. Tiles are named by column and row
            // index: a width of 1000 with size 256 gives columns 0 to 3.
            for (int x = 0; x < img.Width; x += size)
            {
                for (int y = 0; y < img.Height; y += size)
                {
                    string pfilename = Path.Combine(dir.FullName, String.Format("x{0}y{1}.jpg", x / size, y / size));

                    // Tiles on the right and bottom edges are clipped to the pixels that remain,
                    // so in that example the last column is 1000 - 768 = 232 pixels wide.
                    int sizex = Math.Min(size, img.Width - x);
                    int sizey = Math.Min(size, img.Height - y);

                    Bitmap b = new Bitmap(sizex, sizey);
                    Graphics g = Graphics.FromImage(b);
                    // Copies the source block at (x, y) to the tile's origin at the same pixel
                    // size, with no scaling.
                    g.DrawImage(
                        img,
                        new Rectangle(0, 0, sizex, sizey),
                        new Rectangle(x, y, sizex, sizey),
                        System.Drawing.GraphicsUnit.Pixel
                    );

                    g.Dispose();
                    b.Save(pfilename, ImageFormat.Jpeg);
                    b.Dispose();
                }
            }

            // The source image stays open until every tile has been written.
            img.Dispose();
            return true;
        }
    }
}
