// Stand-in for Office's core interface PictureFormat: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    [ComImport, Guid("67267CDC-F24F-4602-A5A8-6749D021C890")]
    public partial interface PictureFormat
    {
        float CropLeft { get; set; }
        float CropTop { get; set; }
        float CropRight { get; set; }
        float CropBottom { get; set; }
        Crop Crop { get; }
    }
}
