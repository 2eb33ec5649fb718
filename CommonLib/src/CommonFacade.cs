/*
 * Gives the add-in one entry point for ribbon building, button clicks, translation, images,
 * templates and dynamic menus, mostly by delegating to Entry, FileHandling and RibbonHandling. A
 * single instance is kept in a static field. GetFacade creates it on the first call, and
 * construction builds the ribbon at once and stores its path. Tag-based lookups reduce the tag
 * with PureTagFromTag and use the first configuration element whose rRef matches, throwing
 * KeyNotFoundException when none does.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using CommonLib.Classes;
using CommonLib.Interfaces;

namespace CommonLib
{
    public class CommonFacade
    {
        private static CommonFacade _facade;
        private readonly IAddin _addin;
        private readonly IRibbonBuilder _ribbonBuilder;
        private readonly string _ribbonPath;
        private IFileHelper _fileHelper;
        private ICaseHandling _caseHandler;
        private IEnumerable<XElement> _lastDynamic = null; 


        /// <summary>
        /// _addin is assigned before the builder is created because RibbonBuilder reads the
        /// application type and case handler back through this facade.
        /// </summary>
        private CommonFacade(IAddin addin, IRibbonBuilder builder)
        {
            _addin = addin;
            if (builder == null)
                _ribbonBuilder = new RibbonBuilder(this);
            else
                _ribbonBuilder = builder;
            _ribbonPath = Entry.MakeRibbon(_addin.ApplicationType(), _addin.GetProductName(),_ribbonBuilder, GetFileHelper(),
                                           _addin.GetWindowPointer);
        }

        /// <summary>
        /// Only the first call's addin and builder are used; later calls return the existing
        /// instance and ignore their arguments.
        /// </summary>
        public static CommonFacade GetFacade(IAddin addin, IRibbonBuilder builder = null)
        {
            if (_facade == null)
                _facade = new CommonFacade(addin, builder);
            return _facade;
        }

        public string GetRibbonPath()
        {
            
            return _ribbonPath;
        }


        public void ButtonClicked(string tag)
        {
            Entry.ButtonClick(tag, _addin.CaseHandler());
        }

        public string Translate(string s)
        {
            return LanguageHandling.Translate(s);
        }

        /// <summary>
        /// Bitmap is disposable, and the caller owns the returned image.
        /// </summary>
        public Bitmap LoadImage(string imageName)
        {
            string imagepath = global::System.IO.Path.Combine(Entry.GetIconFolderPath, imageName);
            return new Bitmap(imagepath);
        }

        public int GetTemplateIdFromString(string infoTag)
        {
            return FileHandling.TemplateIdFromString(infoTag);
        }

        public string GetTemplatePathFromId( int id)
        {
            return FileHandling.GetTemplPath(id);
        }

        public string GetEnableFromTag( string tag)
        {
            tag = PureTagFromTag(tag);
            var tmp = Entry._config.Descendants().ToList().Where(x => x.Attribute("rRef") != null && x.Attribute("rRef").Value == tag);

            if (!tmp.Any())
                throw new KeyNotFoundException("No module for tag found");
            return tmp.First().Attribute("enable").Value;
        }

        public string GetVisibleFromTag(string tag)
        {
            tag = PureTagFromTag(tag);
            var tmp = Entry._config.Descendants().ToList().Where(x=> x.Attribute("rRef") != null &&  x.Attribute("rRef").Value == tag);

            if (!tmp.Any())
                throw new KeyNotFoundException("No module for tag found");
            return tmp.First().Attribute("visible").Value;
        }

        //tag = facade:module#children
        public string GetContentForMenu(string tag)
        {
            // Each call first hands the elements behind the previous menu to
            // RibbonHandling.ClearRef.
            if (_lastDynamic != null)
            {
                    foreach (var xElement in _lastDynamic)
                    {
                        RibbonHandling.ClearRef(xElement);
                    }
            }
            tag = PureTagFromTag(tag);
            var tmp = Entry._config.Descendants().ToList().Where(x => x.Attribute("rRef") != null && x.Attribute("rRef").Value == tag);

            if (!tmp.Any())
                throw new KeyNotFoundException("No module for tag found");

            XNamespace customui;
            if (Specifics.CompatabilityMode())
                customui = "http://schemas.microsoft.com/office/2006/01/customui";
            else
                customui = "http://schemas.microsoft.com/office/2009/07/customui";

            var n = new XElement(customui + "menu");
            // This counter starts at int.MinValue and is separate from the one used when building
            // the ribbon. The ids are renumbered from id0 below.
            var i = int.MinValue;
            var elements = tmp.First().Elements();
            // Materialized so _lastDynamic keeps exactly the elements rendered here.
            var xElements = elements as XElement[] ?? elements.ToArray();
            foreach (var xElement in xElements)
            {
                RibbonHandling.HandleSubElemenet(xElement, ref i, n, customui, GetCaseHandler(),true);
            }

            _lastDynamic = xElements;

            var count = 0;
            foreach (var xElement in n.Descendants())
            {
                if( xElement.Attribute("id") != null)
                    xElement.Attribute("id").Value = "id" + (count++);
            }
            return n.ToString().Replace("xmlns=\"\"", "");
        }

        /// <summary>
        /// Drops everything up to the first colon and everything from a # after position 0, so
        /// "facade:module#children" gives "module". A tag without a colon keeps its beginning.
        /// </summary>
        internal string PureTagFromTag(string tag)
        {
            var colon = tag.IndexOf(':');
            tag = tag.Substring(colon + 1);

            var pound = tag.IndexOf('#');
            if (pound > 0) tag = tag.Remove(pound);
            return tag;
        }

        /// <summary>
        /// The file helper and case handler are fetched from the add-in on first use and cached.
        /// </summary>
        internal IFileHelper GetFileHelper()
        {
            if (_fileHelper == null)
                _fileHelper = _addin.FileHelper();
            return _fileHelper;
        }

        internal ICaseHandling GetCaseHandler()
        {
            if (_caseHandler == null) _caseHandler = _addin.CaseHandler();
            return _caseHandler;
        }

        internal int GetApplicationType()
        {
            return _addin.ApplicationType();
        }
    }
}
