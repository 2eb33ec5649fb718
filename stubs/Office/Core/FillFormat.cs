// Stand-in for Office's core interface FillFormat: the members the add-ins call.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Core
{
    [ComImport, Guid("C1EA3517-EF37-4310-8049-1374CF13ECC9")]
    public partial interface FillFormat
    {
        MsoFillType Type { get; }
        MsoTriState Visible { get; set; }
        string TextureName { get; }
        void UserPicture(string PictureFile);
        void Solid();
        ColorFormat ForeColor { get; }
    }
}
