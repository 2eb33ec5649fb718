// Part of the Office stand-in: the stacking order of floating shapes, shared by PowerPoint's and Word's shapes.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    internal static class ZOrderList
    {
        /// <summary>Moves <paramref name="item"/> within <paramref name="list"/> (back to front) as the command says.</summary>
        internal static void Move<T>(List<T> list, T item, MsoZOrderCmd command)
        {
            var at = list.IndexOf(item);
            list.RemoveAt(at);
            switch (command)
            {
                case MsoZOrderCmd.msoBringToFront: list.Add(item); break;
                case MsoZOrderCmd.msoSendToBack: list.Insert(0, item); break;
                case MsoZOrderCmd.msoBringForward: list.Insert(Math.Min(at + 1, list.Count), item); break;
                case MsoZOrderCmd.msoSendBackward: list.Insert(Math.Max(at - 1, 0), item); break;
                default: list.Insert(at, item); break;
            }
        }
    }
}
