// Stand-in for Office's core interface PictureFormat: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Core
{
    [ComImport, Guid("8CD1A1B1-4E46-42B2-B081-87EA56255134")]
    public partial interface PictureFormat
    {
        float CropLeft { get; set; }
        float CropRight { get; set; }
        float CropTop { get; set; }
        float CropBottom { get; set; }
        Crop Crop { get; }
    }
}
