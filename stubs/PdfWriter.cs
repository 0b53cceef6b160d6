// Stand-in for PowerPoint's PDF export: a page for each slide, the slide's size in points, showing
// the slide's picture as an embedded JPEG.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.PowerPoint
{
    internal static class PdfWriter
    {
        internal static void Write(string fileName, List<Slide> slides, float width, float height)
        {
            string size = string.Format(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##}", width, height);
            List<long> offsets = new List<long>();
            using (FileStream file = new FileStream(Path.GetFullPath(fileName), FileMode.Create))
            {
                Put(file, "%PDF-1.4\n");
                // Objects: 1 catalog, 2 page tree, then page, content and image for each slide.
                StringBuilder kids = new StringBuilder();
                for (int i = 0; i < slides.Count; i++)
                {
                    kids.Append(3 + 3 * i).Append(" 0 R ");
                }
                Object(file, offsets, "<< /Type /Catalog /Pages 2 0 R >>");
                Object(file, offsets, "<< /Type /Pages /Kids [" + kids + "] /Count " + slides.Count + " >>");
                for (int i = 0; i < slides.Count; i++)
                {
                    int page = 3 + 3 * i;
                    byte[] jpeg;
                    // Each slide becomes a picture at one pixel per point, so a 720 by 540 point
                    // slide gives a 720 by 540 pixel JPEG. PowerPoint's own PDF export keeps text
                    // and shapes as vector content.
                    using (Bitmap picture = slides[i].Draw((int)width, (int)height))
                    using (MemoryStream stream = new MemoryStream())
                    {
                        picture.Save(stream, ImageFormat.Jpeg);
                        jpeg = stream.ToArray();
                    }
                    string draw = "q " + size.Replace(" ", " 0 0 ") + " 0 0 cm /Im0 Do Q";
                    Object(file, offsets, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + size + "] /Contents " + (page + 1) +
                        " 0 R /Resources << /XObject << /Im0 " + (page + 2) + " 0 R >> >> >>");
                    Object(file, offsets, "<< /Length " + draw.Length + " >>\nstream\n" + draw + "\nendstream");
                    offsets.Add(file.Position);
                    Put(file, (page + 2) + " 0 obj\n<< /Type /XObject /Subtype /Image /Width " + (int)width + " /Height " + (int)height +
                        " /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode /Length " + jpeg.Length + " >>\nstream\n");
                    file.Write(jpeg, 0, jpeg.Length);
                    Put(file, "\nendstream\nendobj\n");
                }
                long xref = file.Position;
                StringBuilder table = new StringBuilder("xref\n0 " + (offsets.Count + 1) + "\n0000000000 65535 f \n");
                foreach (long offset in offsets)
                {
                    table.Append(offset.ToString("D10")).Append(" 00000 n \n");
                }
                table.Append("trailer\n<< /Size " + (offsets.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
                Put(file, table.ToString());
            }
        }

        private static void Object(FileStream file, List<long> offsets, string body)
        {
            offsets.Add(file.Position);
            Put(file, offsets.Count + " 0 obj\n" + body + "\nendobj\n");
        }

        private static void Put(FileStream file, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            file.Write(bytes, 0, bytes.Length);
        }
    }
}
