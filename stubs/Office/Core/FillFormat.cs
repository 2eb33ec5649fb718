// Stand-in for Office's core interface FillFormat: the members the add-ins call.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    [ComImport, Guid("9076F199-CBB4-4830-8066-67AF53DC02FA")]
    public partial interface FillFormat
    {
        MsoFillType Type { get; }
        void UserPicture(string PictureFile);
    }
}
