using System;
using System.Collections;


namespace BRINENOR.EngineComponents.OfficeTreeView
{
    /// <summary>
    /// A sort comparer that can be used to sort a node collection by type
    /// </summary>
    public class SortByType : IComparer
    {
        public int Compare(object x, Object y)
        {
            OfficeNode nodeX = x as OfficeNode;
            OfficeNode nodeY = y as OfficeNode;

            // Lower group sorts first; groups 2 and 5 give -3.
            int compareResult = nodeX.SortGroup - nodeY.SortGroup;
            if (compareResult == 0)
            {
                // Within the same group, nodes fall back to culture-sensitive text order.
                compareResult = nodeX.Text.CompareTo(nodeY.Text);
            }
            return compareResult;
        }
    }
}
