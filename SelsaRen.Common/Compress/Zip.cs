/*
 * Exposes SharpZipLib's zip output stream and entry under this library's own namespace; each
 * constructor passes its argument straight to the base class.
 */
using System.IO;

namespace SelsaRen.Common.Compress.Zip
{
    /// <summary>A zip archive written to a stream (SharpZipLib's).</summary>
    public class ZipOutputStream : ICSharpCode.SharpZipLib.Zip.ZipOutputStream
    {
        public ZipOutputStream(Stream baseOutputStream)
            : base(baseOutputStream)
        {
        }
    }

    public class ZipEntry : ICSharpCode.SharpZipLib.Zip.ZipEntry
    {
        public ZipEntry(string name)
            : base(name)
        {
        }
    }
}
