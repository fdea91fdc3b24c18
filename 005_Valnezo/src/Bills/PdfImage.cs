using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;

namespace Valnezo.Bills
{
    /// <summary>
    /// MigraDocCore takes an image as an image source, not as a file name: this reads the file
    /// through ImageSharp. A name "base64:..." carries the image itself, as MigraDoc reads it.
    /// </summary>
    public static class PdfImage
    {
        public static ImageSource.IImageSource FromFile(string path)
        {
            if (ImageSource.ImageSourceImpl == null)
            {
                ImageSource.ImageSourceImpl = new ImageSharpImageSource<Rgba32>();
            }
            if (path != null && path.StartsWith("base64:"))
            {
                return ImageSource.FromBinary(path.GetHashCode().ToString(), () => System.Convert.FromBase64String(path.Substring(7)));
            }
            return ImageSource.FromFile(path);
        }
    }
}
