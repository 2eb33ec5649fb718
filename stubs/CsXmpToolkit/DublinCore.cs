// Stand-in for the C# XMP toolkit (closed here): the Dublin Core schema's dc:subject.
using XmpCore;

namespace SE.Halligang.CsXmpToolkit.Schemas
{
    public class DublinCore
    {
        public DublinCore(Xmp xmp)
        {
            Subject = new XmpArray<string>(xmp, XmpConstants.NsDC, "subject");
        }

        public XmpArray<string> Subject { get; }
    }
}
