/*
 * Merges the modules of the application configuration into a ribbon template and returns the
 * result as XML text. ModuleToRibbon first reads RibbonShowMap.xml, which maps each show label to
 * template anchors: tabs found by an sd:-prefixed idQ and other controls found by idMso. Then, for
 * each group element in the configuration, it creates one customui group per distinct anchor. It
 * renders each module through RibbonHandling.HandleSubElemenet and files the output under every
 * anchor named in the module's show attribute. Finally it attaches the filled groups to the
 * template, renumbers every id and serializes the document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using CommonLib.Enum;
using CommonLib.Interfaces;

namespace CommonLib.Classes
{
    internal class RibbonBuilder : IRibbonBuilder
    {
        private readonly CommonFacade _facade;

        public RibbonBuilder(CommonFacade facade)
        {
            _facade = facade;
        }

        /// <summary>
        /// Mutates templrib in place: controls are appended to anchors, groups are inserted and ids
        /// are rewritten.
        /// </summary>
        public string ModuleToRibbon(XDocument templrib, XDocument _config, int excel_powerpoint_word)
        {
            var path = Entry.GetRootFolder + "\\\\Configuration\\RibbonShowMap.xml";
            string showmaptext;
            if (File.Exists(path))
                showmaptext = File.ReadAllText(path);
            else
                throw new FileNotFoundException("No RibbonShowMap file was found at path: " + path);
            var showdoc = XDocument.Parse(showmaptext);

            // Keys are show-map element names compared case-insensitively, so a show value Home
            // also matches an element named home. The first element with a given name wins, and
            // later duplicates are skipped.
            var labels = new Dictionary<string, Parent>(StringComparer.OrdinalIgnoreCase);
            //Read RibbonShowMap and get elements from RibbonTemplate
            foreach (var elem in showdoc.Elements().First().Elements())
            {
                if (!labels.ContainsKey(elem.Name.LocalName))
                {
                    var par = new Parent()
                                  {
                                      Name = elem.Name.LocalName,
                                      Children = new List<Child>()
                                  };
                    foreach (var xElement in elem.Elements())
                    {
                        Child child;
                        XElement tmp;
                        if (xElement.Name.LocalName.Equals("tab", StringComparison.OrdinalIgnoreCase))
                        {
                            child = new Child()
                                        {
                                            Name = xElement.Attribute("idQ").Value,
                                            Type = Child.IDQ
                                        };
                            tmp = templrib.XPathSelectElement("//*[@idQ='sd:" + TryLookup(child.Name) + "']");
                            child.Pointer = tmp;
                        }
                        else
                        {
                            child = new Child()
                                        {
                                            Name = xElement.Attribute("idMso").Value,
                                            Type = Child.IDMSO
                                        };
                            tmp = templrib.XPathSelectElement("//*[@idMso='" + TryLookup(child.Name) + "']");
                            child.Pointer = tmp;
                        }

                        // Anchors missing from the template are dropped, so modules shown under
                        // that label have nowhere to go for that anchor.
                        if (child.Pointer != null)
                            par.Children.Add(child);
                    }
                    labels.Add(elem.Name.LocalName, par);
                }
            }


            // Distinct relies on Child.Equals, so an anchor listed under several labels appears
            // once.
            var children = labels.ToList().SelectMany(x => x.Value.Children).Distinct();

            XNamespace customui;
            if (Specifics.CompatabilityMode())
                customui = "http://schemas.microsoft.com/office/2006/01/customui";
            else
                customui = "http://schemas.microsoft.com/office/2009/07/customui";

            // n is passed by reference to every HandleSubElemenet call and is not reset between
            // groups.
            int n = 0;
            //Run through all groups(topelements) in applicationconfig.xml
            foreach (var group in _config.Elements().First().Elements())
            {
                var nameGroup = group.Name.LocalName;
                if (nameGroup.Equals("group", StringComparison.OrdinalIgnoreCase))
                {
                    var label = Entry.GetLabel(group);
                    // Dictionary<child name, XPointeBelonger(pointer: where to put item in xml, belonger: the group, type)>
                    var grps = new Dictionary<string, XPointeBelonger>();
                    // A fresh set of groups is built for each configuration group, one per anchor,
                    // all carrying this group's label. grps.Add throws ArgumentException if two
                    // distinct children share a Name, for example a tab idQ and an idMso with the
                    // same text.
                    foreach (var child in children)
                    {
                        var other = new XElement(customui + "group");
                        other.SetAttributeValue("label", label);
                        other.SetAttributeValue("id", child.Name);
                        if (child.Type == Child.IDQ)
                            grps.Add(child.Name, new XPointeBelonger()
                                                     {
                                                         Belonger = other,
                                                         Pointer = child.Pointer,
                                                         Type = Child.IDQ
                                                     });
                        else
                            grps.Add(child.Name, new XPointeBelonger()
                                                     {
                                                         Belonger = other,
                                                         Pointer = child.Pointer,
                                                         Type = Child.IDMSO
                                                     });
                    }

                    //Run through all modules(subelements) inside the group.
                    foreach (var module in group.Elements())
                    {
                        // A module is skipped only when the attribute for the current application
                        // exists and equals false in any letter case. A missing attribute shows
                        // the module.
                        switch (_facade.GetApplicationType())
                        {
                            case AppEnum.EXCEL :
                                if (module.Attribute("showInExcel") != null && module.Attribute("showInExcel").Value.ToLower() == "false") { continue; }
                                break;
                            case AppEnum.WORD :
                                if (module.Attribute("showInWord") != null && module.Attribute("showInWord").Value.ToLower() == "false") { continue; }
                                break;
                            case AppEnum.POWERPOINT :
                                if (module.Attribute("showInPowerpoint") != null && module.Attribute("showInPowerpoint").Value.ToLower() == "false") { continue; }
                                break;
                        }
                        // Output goes into a throwaway bl wrapper. A module that renders nothing
                        // is skipped, and otherwise only its first rendered element is kept.
                        var newElem = new XElement("bl");
                        RibbonHandling.HandleSubElemenet(module, ref n, newElem, customui, _facade.GetCaseHandler());
                        if (!newElem.Elements().Any())
                            continue;
                        newElem = newElem.Elements().First();

                        // This check runs after rendering, so a module without show has already
                        // advanced n when it is skipped.
                        if (module.Attribute("show") == null)
                        {
                            Log.Append(EventType.WARNING, "No show attribute for " + Entry.GetLabel(module) + ". This item was not added!");
                            continue;
                        }
                        // "Home;Insert" places the module under every anchor of both labels.
                        // Labels not in the show map are ignored without a warning.
                        var tmp = module.Attribute("show").Value.Split(';');
                        foreach (var t in tmp)
                        {
                            if (!labels.ContainsKey(t))
                            {
                                continue;
                            }
                            var el = labels[t];
                            foreach (var child in el.Children)
                            {
                                // newElem still has the bl wrapper as its parent, so LINQ to XML
                                // adds a copy each time. Tab anchors instead get a copy made by
                                // DeepCloneWithSize from the element and the module.
                                if (grps[child.Name].Type == Child.IDMSO)
                                    grps[child.Name].Belonger.Add(newElem);
                                else
                                    grps[child.Name].Belonger.Add(RibbonHandling.DeepCloneWithSize(newElem, module));
                            }
                        }
                    }

                    foreach (var grp in grps)
                    {
                        // For a built-in control the group wrapper is not inserted; its collected
                        // elements go inside the control itself. For a tab the whole group is
                        // placed before the anchor, and only if it received something, so empty
                        // groups never appear.
                        if (grp.Value.Type == Child.IDMSO)
                            grp.Value.Belonger.Elements().ToList().ForEach(x => grp.Value.Pointer.Add(x)); //Add all boxes directly to control(do not duplicate them.)
                        else if (grp.Value.Belonger.Elements().Any())
                        {
                            if (grp.Value.Pointer.Attribute("idQ") != null)
                                grp.Value.Belonger.SetAttributeValue("insertBeforeQ", grp.Value.Pointer.Attribute("idQ").Value);
                            grp.Value.Pointer.AddBeforeSelf(grp.Value.Belonger);
                        }
                    }
                }
            }

            // Every id in the template, including the group ids set to anchor names, is rewritten
            // in document order, so three elements become id0, id1 and id2. This keeps ids unique
            // even when one element was copied under several anchors.
            n = 0;
            string str;
            foreach (var xElement in templrib.Descendants())
            {
                if (xElement.Attribute("id") != null)
                    xElement.Attribute("id").Value = "id" + (n++);
            }


            str = templrib.ToString();
            // Elements created without a namespace serialize with xmlns="" inside namespaced
            // parents. Removing that text lets them take the default namespace in scope when the
            // string is parsed again.
            str = str.Replace("xmlns=\"\"", "");
            return str;
        }

        /// <summary>
        /// Pairs the group being filled (Belonger) with its template anchor (Pointer); Type decides
        /// how the group is attached.
        /// </summary>
        class XPointeBelonger
        {
            internal int Type { get; set; }
            internal XElement Pointer { get; set; }
            internal XElement Belonger { get; set; }
        }

        class Parent
        {
            internal List<Child> Children { get; set; }
            internal string Name { get; set; }
        }

        /// <summary>
        /// Equality covers Type, Name and Pointer, with Pointer compared by reference because
        /// XElement does not override Equals.
        /// </summary>
        class Child
        {
            internal const int IDQ = 0;
            internal const int IDMSO = 1;
            internal int Type { get; set; }

            internal string Name { get; set; }
            internal XElement Pointer { get; set; }

            protected bool Equals(Child other)
            {
                return Type == other.Type && string.Equals(Name, other.Name) && Equals(Pointer, other.Pointer);
            }

            public override int GetHashCode()
            {
                unchecked
                {
                    // Fields are combined with 397 and XOR, wrapping on overflow. For example,
                    // Type 1 with null Name and Pointer gives 397 and then 397*397 = 157609.
                    int hashCode = Type;
                    hashCode = (hashCode * 397) ^ (Name != null ? Name.GetHashCode() : 0);
                    hashCode = (hashCode * 397) ^ (Pointer != null ? Pointer.GetHashCode() : 0);
                    return hashCode;
                }
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (ReferenceEquals(this, obj)) return true;
                if (obj.GetType() != GetType()) return false;
                return Equals((Child) obj);
            }
        }

        /// <summary>
        /// Returns the Entry.RibbonConfigs mapping for the name if one exists, otherwise the name
        /// unchanged.
        /// </summary>
        private string TryLookup(string s)
        {
            if (Entry.RibbonConfigs.ContainsKey(s))
                return Entry.RibbonConfigs[s];
            return s;
        }
    }
}
