/*
 * Turns module XML elements into ribbon control elements and writes the finished ribbon file.
 * BuildRibbonXml loads the shortcut key list, hands template and configuration to an
 * IRibbonBuilder and saves its text. HandleSubElemenet walks module elements recursively and
 * dispatches on their names, with BuildXmlButton producing plain buttons or template-folder menus.
 * A counter passed by reference numbers the controls: each menu, dynamic menu or button takes the
 * current value as its rRef, stamped on the module element and echoed in the control's tag, then
 * advances it. ClearRef strips those rRef stamps again.
 */
using CommonLib.Classes;
using CommonLib.Interfaces;
using CommonLib.System;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;

namespace CommonLib
{
    public class RibbonHandling
    {
        /// <summary>
        /// Shortcut list loaded by BuildRibbonXml and read by BuildXmlButton when it assigns keys
        /// from button labels, so building plain buttons relies on it having been loaded.
        /// </summary>
        internal static KeyList KeyList;

        /// <summary>
        /// The first argument is handed to XDocument.Parse, so it must hold the template's XML text
        /// itself. The key list is loaded before the builder runs because building buttons consults
        /// it. The output folder is created so the write does not fail on a missing folder. Any
        /// failure is logged with both arguments and rethrown unchanged.
        /// </summary>
        internal static void BuildRibbonXml(string ribbonPath, string autoPath, int excel_powerpoint_word, IRibbonBuilder ribbonBuilder)
        {
            try
            {
                KeyList = new KeyList(Entry.GetKeyFile);
                XDocument templrib = XDocument.Parse(ribbonPath);
                var ribStr = ribbonBuilder.ModuleToRibbon(templrib, Entry._config, excel_powerpoint_word);
                Directory.CreateDirectory(Path.GetDirectoryName(autoPath));
                File.WriteAllText(autoPath, ribStr);
            }
            catch (Exception e)
            {
                Log.Append(Log.EX_UNEXPECTED, "Error in RibbonHandling: " + e.Message + "Parameters was: path for ribbon = " + ribbonPath + " + path for auto = " + autoPath + "\nStack trace: " + e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Dispatches one module element by its local name, compared ignoring case; unrecognised
        /// names add nothing. Menus recurse into their children with the same counter, so numbering
        /// runs depth-first in document order. A label element consumes no counter value.
        /// </summary>
        public static void HandleSubElemenet(XElement xe, ref int i, XElement container, XNamespace xmlns, ICaseHandling caseHandling, bool refresh = false)
        {
            string tolower = xe.Name.LocalName;
            if (tolower.Equals("button", StringComparison.OrdinalIgnoreCase))
            {
                // folders is false only when special holds a value other than ShowAllTempl or
                // ShowTempl; with no special, or either of those two, it is true. A custom filter
                // value therefore lists its templates flat, without category submenus.
                bool folders = !(xe.Attribute("special") != null && xe.Attribute("special").Value != "ShowAllTempl") || !(xe.Attribute("special").Value != "ShowTempl");
                BuildXmlButton(ref i, container, xe, xmlns, caseHandling, folders, refresh);
            }
            else if (tolower.Equals("menu", StringComparison.OrdinalIgnoreCase))
            {
                XElement menu = new XElement(xmlns + "menu");
                menu.SetAttributeValue("tag", "rRef:" + i); 
                // The stamp is the value before the increment: with i = 7 the tag is rRef:7, the
                // module element gets rRef 7, and the children start from 8.
                xe.SetAttributeValue("rRef", i++);
                HandleIcon(xe, menu);
                HandleEnable(xe, menu);
                menu.SetAttributeValue("label", Entry.GetLabel(xe));
                foreach (var x in xe.Elements())
                {
                    HandleSubElemenet(x, ref i, menu, xmlns, caseHandling, refresh);
                }

                // The id uses the counter value that followed this menu's own rRef, so nested
                // controls cannot share it.
                menu.SetAttributeValue("id", "menu_" + ((int)xe.Attribute("rRef") + 1));

                container.Add(menu);
            }
            else if (tolower.Equals("splash", StringComparison.OrdinalIgnoreCase))
            {
                // Splash elements are passed to Entry.HandleSplash and produce no ribbon control.
                Entry.HandleSplash(xe);
            }
            else if (tolower.Equals("dynamicmenu", StringComparison.InvariantCultureIgnoreCase))
            {
                XElement menu = new XElement(xmlns + "dynamicMenu");
                menu.SetAttributeValue("tag", "rRef:" + i);
                xe.SetAttributeValue("rRef", i++); 
                HandleIcon(xe, menu);
                HandleEnable(xe, menu);
                menu.SetAttributeValue("label", Entry.GetLabel(xe));
                menu.SetAttributeValue("getContent", "GetMenuContent");
                // The id uses the already advanced counter, so a dynamic menu stamped 7 gets
                // menu_8, the same scheme as a plain menu. Its items are supplied through the
                // GetMenuContent callback, so no children are built here.
                menu.SetAttributeValue("id", "menu_" + i);
                container.Add(menu);
            }
            else if (tolower.Equals("inject", StringComparison.OrdinalIgnoreCase))
            {
                // Copies the inject element's first child into the ribbon as it stands; First
                // throws InvalidOperationException if the element has no child elements.
                container.Add(xe.Elements().First());
            }
            else if (tolower.Equals("label", StringComparison.OrdinalIgnoreCase))
            {
                XElement menu = new XElement(xmlns + "menuSeparator");
                menu.SetAttributeValue("id", "na");
                if (xe.Attribute("label") != null)
                    menu.SetAttributeValue("title", LanguageHandling.Translate(xe.Attribute("label").Value));
                // A separator is only added inside a menu; under any other container the label is
                // dropped.
                if (container.Name.LocalName.Equals("menu", StringComparison.OrdinalIgnoreCase))
                    container.Add(menu);
            }
        }

        private static void HandleEnable(XElement moduleElement, XElement ribbonElement)
        {
            // Only the presence of enable or visible matters here. Their values are not read; the
            // control is just pointed at the GetEnabled and GetVisible callbacks.
            if (moduleElement.Attribute("enable") != null)
                ribbonElement.SetAttributeValue("getEnabled", "GetEnabled");
            if (moduleElement.Attribute("visible") != null)
                ribbonElement.SetAttributeValue("getVisible", "GetVisible");
        }

        private static void HandleIcon(XElement moduleElement, XElement ribbonElement)
        {
            // An icon value containing a dot is taken as an image name, such as "logo.png";
            // otherwise it is a built-in imageMso name such as "FileOpen". iconX is used only when
            // icon is absent, and always as image.
            if (moduleElement.Attribute("icon") != null)
                ribbonElement.SetAttributeValue(moduleElement.Attribute("icon").Value.Contains('.') ? "image" : "imageMso", moduleElement.Attribute("icon").Value);
            else if (moduleElement.Attribute("iconX") != null)
                ribbonElement.SetAttributeValue("image", moduleElement.Attribute("iconX").Value);
        }

        public static XElement DeepCloneWithSize(XElement toClone, XElement elementWithSize)
        {
            // Copies by serialising and reparsing, so the clone shares no nodes with the source;
            // only the size attribute is taken from the second element.
            XElement clone = XElement.Parse(toClone.ToString());
            if (elementWithSize.Attribute("size") != null)
                clone.SetAttributeValue("size", elementWithSize.Attribute("size").Value);
            return clone;
        }

        /// <summary>
        /// With a special attribute, one call emits a button for each listed template, optionally
        /// nested in category menus, and all of them share the single counter value i; otherwise it
        /// emits one button. Either way i is advanced exactly once and the last button built is
        /// returned.
        /// </summary>
        public static XElement BuildXmlButton(ref int i, XElement container, XElement ele, XNamespace xmlns, ICaseHandling caseHandling, bool folders = true, bool refresh = false)
        {
            XElement xElement = new XElement(xmlns + "button", new XAttribute("id", "btn_" + i));

            if (refresh)
                FileHandling.RefreshTemplList();

            ele.SetAttributeValue("rRef", i);

            if (ele.Attribute("special") != null)
            {
                bool filter = false;
                List<Template> templates;
                string special = ele.Attribute("special").Value;
                // ShowAllTempl asks for GetTemplList(true) and ShowTempl for GetTemplList(false).
                // Any other value is passed through as a filter key, and those buttons are then
                // labelled from the template's SpecialLabel entry for that key.
                if (special == "ShowAllTempl")
                    templates = FileHandling.GetTemplList(true);
                else if (special == "ShowTempl")
                    templates = FileHandling.GetTemplList(false);
                else
                {
                    templates = FileHandling.GetTemplList(false, special);
                    filter = true;
                }
                var cont = container;
                // levelControls keeps the menus already made at each depth of category nesting, so
                // templates in the same folder path share one submenu. idSeq numbers every submenu
                // and button of this call, giving ids such as subm_5_0 and btn_5_1.
                Dictionary<int, List<XElement>> levelControls = new Dictionary<int, List<XElement>>();
                int idSeq = 0;
                foreach (var templ in templates)
                {
                    // Each template starts again from the caller's container before descending
                    // into its categories.
                    container = cont;
                    if (ele.Attribute("filter") != null)
                    {
                        // With a filter attribute, only templates whose first section equals it
                        // are kept; templates without sections are skipped.
                        if (templ.Section == null || templ.Section.First == null || templ.Section.First.Value != ele.Attribute("filter").Value)
                            continue;
                    }
                    if (templ.Section != null && folders)
                    {
                        //kod som hanterar kategorier
                        int cat = 0;
                        var node = templ.Section.First;
                        while (node != null)
                        {
                            XElement menu = null;
                            bool found = false;
                            if (levelControls.ContainsKey(cat))
                            {
                                foreach (var existing in levelControls[cat])
                                {
                                    // While building, a menu's label holds its parent's label plus
                                    // its own name, so a match needs the whole path. Under an
                                    // unlabelled container, sections A then B give menus labelled
                                    // A and AB, and a second template in A/B finds both.
                                    string orig = (container != null && container.Attribute("label") != null ? container.Attribute("label").Value : "") + node.Value;
                                    if (existing.Attribute("label") != null && existing.Attribute("label").Value == orig)
                                    {
                                        menu = existing;
                                        found = true;
                                        break;
                                    }
                                }
                            }
                            if (!found || !levelControls.ContainsKey(cat))
                            {
                                menu = new XElement(xmlns + "menu", new XAttribute("id", "subm_" + i + "_" + idSeq++), new XAttribute("imageMso", "FileOpen"));
                                menu.SetAttributeValue("label", node.Value);
                                // Only top-level category menus get the enable callbacks and the
                                // rRef tag.
                                if (cat == 0)
                                {
                                    HandleEnable(ele, menu);
                                    menu.SetAttributeValue("tag", "rRef:" + i);
                                }
                                if (!levelControls.ContainsKey(cat))
                                    levelControls.Add(cat, new List<XElement>());
                                if (container != null)
                                    container.Add(menu);
                                string shortLabel = (container != null && container.Attribute("label") != null ? container.Attribute("label").Value : "") + menu.Attribute("label").Value;
                                // The plain name is kept in oldLabel while label holds the
                                // combined path used for matching.
                                menu.SetAttributeValue("oldLabel", menu.Attribute("label").Value);
                                menu.SetAttributeValue("label", shortLabel);
                                levelControls[cat].Add(menu);
                            }
                            container = menu;
                            node = node.Next;
                            cat++;
                        }
                    }

                    // Buttons land in the deepest category menu reached, or in the caller's
                    // container when the template has no sections or folders is false.
                    xElement = new XElement(xmlns + "button", new XAttribute("id", "btn_" + i + "_" + idSeq++));
                    HandleIcon(ele, xElement);
                    HandleEnable(ele, xElement);
                    if (!filter)
                        xElement.SetAttributeValue("label", templ.Name);
                    else
                        xElement.SetAttributeValue("label", templ.SpecialLabel[special]);
                    // The tag carries both the rRef and the template id, for example rRef:5#12 for
                    // template 12 under rRef 5.
                    xElement.SetAttributeValue("tag", "rRef:" + i + '#' + templ.Id);
                    xElement.SetAttributeValue("onAction", "ButtonOnClick");
                    if (container != null)
                        container.Add(xElement);
                }
                // Once all templates are placed, each category menu's label is reset to its
                // translated plain name and oldLabel is removed, so the combined labels do not
                // reach the output.
                foreach (var pair in levelControls)
                {
                    foreach (var xe in pair.Value)
                    {
                        if (xe.Attribute("oldLabel") != null)
                        {
                            xe.SetAttributeValue("label", LanguageHandling.Translate(xe.Attribute("oldLabel").Value));
                            xe.Attribute("oldLabel").Remove();
                        }
                    }
                }
                i++;
                // If no template passed the checks, this is the unattached button created at the
                // start.
                return xElement;
            }
            else
            {
                HandleIcon(ele, xElement);
                HandleEnable(ele, xElement);

                xElement.SetAttributeValue("label", Entry.GetLabel(ele));
                xElement.SetAttributeValue("tag", "rRef:" + i);

                string screentip;
                // The screentip starts from the translated tip_head, or else the button label,
                // plus a space; a shortcut adds its combination in parentheses.
                if (ele.Attribute("tip_head") != null && !string.IsNullOrWhiteSpace(ele.Attribute("tip_head").Value))
                    screentip = LanguageHandling.Translate(ele.Attribute("tip_head").Value) + " ";
                else
                    screentip = xElement.Attribute("label").Value + " ";



                bool hasKey;
                // A key found in KeyList for the raw label value overwrites any key attribute the
                // module set.
                if(ele.Attribute("label") != null && !string.IsNullOrWhiteSpace(ele.Attribute("label").Value))
                {
                    var key = KeyList.GetKey(ele.Attribute("label").Value, out hasKey);
                    if (hasKey)
                        ele.SetAttributeValue("key", key);
                }
                if (ele.Attribute("key") != null && !string.IsNullOrWhiteSpace(ele.Attribute("key").Value))
                {
                    try
                    {
                        // The shortcut is registered against this button's rRef tag. Any failure,
                        // including an unknown combination, is logged, and the button is still
                        // built without the shortcut in its screentip.
                        Listener l = Listener.GetListener(caseHandling);
                        KeyCombo kc = l.AddHook(ele.Attribute("key").Value, "rRef:" + i);
                        if (kc != null)
                            screentip += string.Format("({0})", kc.PrettyPrint());
                    }
                    catch (Exception)
                    {
                        Log.Append(Log.EX_HANDLED, "Quick key not found in table of combinations: " + ele.Attribute("key").Value);
                    }
                }
                xElement.SetAttributeValue("screentip", screentip);

                if (ele.Attribute("tip_text") != null && !String.IsNullOrWhiteSpace(ele.Attribute("tip_text").Value))
                    xElement.SetAttributeValue("supertip", LanguageHandling.Translate(ele.Attribute("tip_text").Value));
                xElement.SetAttributeValue("onAction", "ButtonOnClick");
                // A null container still yields a button, returned but not placed.
                if (container != null)
                    container.Add(xElement);

                i++;
                return xElement;
            }
        }

        /// <summary>
        /// Removes the rRef stamps written into module elements, from the element itself and from
        /// every descendant.
        /// </summary>
        public static void ClearRef(XElement xElement)
        {
            var r = xElement.Attribute("rRef");
            if (r != null)
                r.Remove();
            foreach (XElement desc in xElement.Descendants())
            {
                r = desc.Attribute("rRef");
                if (r != null)
                    r.Remove();
            }
        }
    }
}
