using System.Collections.Generic;

using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.OpenXML.Factory;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Workers.Concrete;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Workers
{
    internal static class WorkerFactory
    {
        /// <summary>
        /// The parser wins: a presentation source gives a SlideWorker and a directory source a
        /// DocumentWorker. Only without such a parser does imageFolderObj lead to an ImageWorker.
        /// Returns null otherwise, and a null multipage is passed on as is.
        /// </summary>
        public static BaseWorker CreateWorker(IParser<BaseData> parser, object imageFolderObj = null,
                                                IEnumerable<BaseData> favorites = null,
                                                MultipageArgs multipage = null)
        {
            if (parser != null)
            {
                if (parser.Source.IsPresentation()) return new SlideWorker(parser, favorites, multipage);
                if (parser.Source.IsDirectory()) return new DocumentWorker(parser, favorites, multipage);
            }
            if (imageFolderObj != null) return new ImageWorker(imageFolderObj, favorites, multipage);
            return null;
        }
    }
}
