/*
 * Mirrors Word's WdSelectionType values, which Selection.Type returns.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdSelectionType")]
    public enum WdSelectionType
    {
        /// <summary>
        /// Values count up from 0 in declaration order, so wdNoSelection is 0 and wdSelectionShape
        /// is 8. Reordering the members would change which number each name maps to.
        /// </summary>
        wdNoSelection,
        wdSelectionIP,
        wdSelectionNormal,
        wdSelectionFrame,
        wdSelectionColumn,
        wdSelectionRow,
        wdSelectionBlock,
        wdSelectionInlineShape,
        wdSelectionShape
    }
}
