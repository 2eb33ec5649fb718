// Stand-in for DevExpress's EditorButtonCollection.
using System.Collections.Generic;

namespace DevExpress.XtraEditors.Controls
{
    public class EditorButtonCollection : List<EditorButton>
    {
    }
}
