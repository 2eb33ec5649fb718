/*
 * Extracts tags from the code text of Word MACROBUTTON fields; a null field or any other field
 * type yields 0 without parsing.
 */
using Microsoft.Office.Interop.Word;
using BRINENOR.EngineComponents.VSTOContrib.Extensions;
using System;

namespace BRINENOR.EngineComponents.ObjectShopper.Tags.Managers
{
    internal class FieldTagManager : DefaultTagManager, ITagManager<Field>
    {
        public FieldTagManager()
        { }

        public int Find(Field objectWithTag)
        {
            if (objectWithTag == null) return 0;

            if (objectWithTag.Type != WdFieldType.wdFieldMacroButton) return 0;

            // The code range is released once its text has been read.
            using (var r = objectWithTag.Code.WithComCleanup())
                return base.Find(r.Resource.Text);
        }
    }
}
