/*
 * A read-only typed list of EnumWindowsItem wrappers built from window handles. Add wraps each
 * handle, and the indexer and generic enumerator cast items back from the untyped inner list in
 * insertion order.
 */
namespace BRINENOR.EngineComponents.Configurations.Application.Win32API {
  using System;
  using System.Collections;
  using System.Collections.Generic;

  public class EnumWindowsCollection : ReadOnlyCollectionBase, IEnumerable<EnumWindowsItem> {
    public void Add(IntPtr hWnd) {
      var item = new EnumWindowsItem(hWnd);
      InnerList.Add(item);
    }

    public EnumWindowsItem this[int index] {
      get {
        return (EnumWindowsItem)InnerList[index];
      }
    }

    public new IEnumerator<EnumWindowsItem> GetEnumerator() {
      for (int index = 0; index < Count; index++) {
        yield return this[index];
      }
    }
  }
}
