/*
 * Runs the shared library's start with an invalid licence and then tests what it left in static
 * state. The constructor writes a ribbon configuration, two modules, template folders and registry
 * values under a temp folder, then expects GetFacade to throw LicenseException after reading them.
 * The tests call the next ribbon and template steps by reflection, with the nested Addin class
 * playing the host add-in: it decides what counts as a template folder and hands out template ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Linq;
using CommonLib;
using CommonLib.Classes;
using CommonLib.Interfaces;
using Microsoft.Win32;
using Xunit;

namespace Tests.CommonLib
{
    /// <summary>
    /// The add-in's start (CommonFacade.GetFacade) reads the folders from the registry, the modules and the
    /// templates, and then refuses: there is no valid licence. The tests go on behind that check, with the
    /// steps the start would take next.
    /// </summary>
    [Collection("CommonLib")]
    public class RibbonAndTemplateTests : IDisposable
    {
        /// <summary>
        /// Registry key name under HKCU\SOFTWARE, and the name expected as the ribbon tab's label.
        /// </summary>
        const string Product = "RibbonTestProduct";
        readonly string root = Path.Combine(Path.GetTempPath(), "commonlib-" + Guid.NewGuid().ToString("N"));
        readonly Addin addin = new Addin();

        public RibbonAndTemplateTests()
        {
            // The tab label TABNAME is replaced by the product name, and the Anchor group is where
            // module groups get inserted.
            Write("root/Configuration/RibbonTemplate.xml",
                "<customUI xmlns='~V~'><ribbon><tabs><tab idQ='sd:Main' label='TABNAME'><group idQ='sd:Anchor' label='end'/></tab></tabs></ribbon></customUI>");
            Write("root/Configuration/RibbonConfig.xml", "<RibbonConfig/>");
            Write("root/Configuration/RibbonShowMap.xml", "<ShowMap><Main><tab idQ='Anchor'/></Main></ShowMap>");
            // The folder 10_Charts becomes a group labelled "Charts". The key and icon attributes
            // end up as the button's screentip and image.
            Write("modules/10_Charts/new.xml", "<button label='New chart' show='Main' key='Ctrl+K' icon='Chart.png'/>");
            Write("modules/10_Charts/more.xml", "<menu label='More' show='Main'><button label='Colours'/></menu>");
            // A folder is a template only when it holds [Content_Types].xml, as the nested Addin
            // checks, so these files may be empty.
            Write("content/reports/[Content_Types].xml", "");
            Write("content/finance/q3/[Content_Types].xml", "");
            Write("content/old/[Content_Types].xml", "");
            // A config.xml holding "hide" keeps the template out of the list.
            Write("content/old/config.xml", "hide");
            Write("user/Content/mine/[Content_Types].xml", "");
            using (var key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\" + Product))
            {
                key.SetValue("License", "not-a-licence");
                key.SetValue("RootFolder", Path.Combine(root, "root"));
                key.SetValue("UserRootFolder", Path.Combine(root, "user"));
                key.SetValue("ModulesFolder1", Path.Combine(root, "modules"));
                key.SetValue("ContentFolder1", Path.Combine(root, "content"));
            }
            // The start reads folders, modules and templates before the licence check, so the
            // static state the tests use is already loaded when it throws.
            Assert.Throws<LicenseException>(() => CommonFacade.GetFacade(addin));
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\" + Product);
            Directory.Delete(root, true);
        }

        [Fact]
        public void The_ribbon_holds_the_modules_of_the_module_folder_in_the_shown_place()
        {
            string template = (string)Call(typeof(Entry), "FinalRibbonMods", Path.Combine(root, "root/Configuration/RibbonTemplate.xml"), 1, Product);
            Call(typeof(LanguageHandling), "Build", Path.Combine(root, "root/Language"), Product);
            var facade = FormatterServices.GetUninitializedObject(typeof(CommonFacade));
            typeof(CommonFacade).GetField("_addin", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(facade, addin);
            var builder = Activator.CreateInstance(typeof(Entry).Assembly.GetType("CommonLib.Classes.RibbonBuilder"), facade);
            string target = Path.Combine(root, "ribbon.xml");

            // The last two arguments are the same application-type value passed to FinalRibbonMods
            // and a RibbonBuilder built over a facade created without its constructor.
            Call(typeof(RibbonHandling), "BuildRibbonXml", template, target, 1, builder);

            var ribbon = XDocument.Load(target);
            var tab = ribbon.Descendants().Single(e => e.Name.LocalName == "tab");
            Assert.Equal(Product, tab.Attribute("label").Value);
            var group = tab.Elements().First();
            Assert.Equal("Charts", group.Attribute("label").Value);
            // The show map's Main entry places the group before the Anchor group of the template.
            Assert.Equal("sd:Anchor", group.Attribute("insertBeforeQ").Value);
            var button = group.Elements().Single(e => e.Name.LocalName == "button");
            Assert.Equal(new[] { "New chart", "image", "Chart.png", "ButtonOnClick", "New chart (Ctrl+K)" },
                new[] { button.Attribute("label").Value, "image", button.Attribute("image").Value, button.Attribute("onAction").Value, button.Attribute("screentip").Value });
            var menu = group.Elements().Single(e => e.Name.LocalName == "menu");
            Assert.Equal("Colours", menu.Elements().Single().Attribute("label").Value);
            // The tag links the ribbon button back to its module element through the rRef the
            // start assigned in Entry._config.
            Assert.Equal(button.Attribute("tag").Value, "rRef:" + Entry._config.Descendants().Single(e => (string)e.Attribute("label") == "New chart").Attribute("rRef").Value);
        }

        [Fact]
        public void The_template_list_is_sorted_by_folder_with_user_templates_last_and_hidden_ones_left_out()
        {
            var list = (List<Template>)Call(typeof(FileHandling), "GetTemplList", false, null);
            // Templates are ordered by folder, the nested q3 taking its parent folder as its
            // section. The user template comes last with " (User)" added to its name, and old,
            // marked hidden, is left out.
            Assert.Equal(new[] { "q3", "reports", "mine (User)" }, list.Select(t => t.Name));
            Assert.Equal("finance", list[0].Section.Single());
            // GetTemplates yields four distinct ids, one more than the three listed.
            Assert.Equal(4, FileHandling.GetTemplates().Select(t => t.Id).Distinct().Count());
        }

        [Fact]
        public void A_menu_holding_a_menu_and_a_template_button_give_every_control_its_own_id()
        {
            Call(typeof(Entry), "FinalRibbonMods", Path.Combine(root, "root/Configuration/RibbonTemplate.xml"), 1, Product);
            Call(typeof(LanguageHandling), "Build", Path.Combine(root, "root/Language"), Product);
            var module = XElement.Parse("<menu label='Outer'><button special='ShowTempl'/><menu label='Inner'/></menu>");
            var group = new XElement("group");
            int i = 0;
            // i is passed by reference and moves on with every control made, which keeps ids
            // unique across nested menus and the template button's expansion.
            RibbonHandling.HandleSubElemenet(module, ref i, group, XNamespace.None, null);

            var ids = group.Descendants().Select(e => e.Attribute("id").Value).ToList();
            // The outer menu with its template button and inner menu become six controls, each
            // with a distinct id.
            Assert.Equal(6, ids.Count);
            Assert.Equal(ids.Count, ids.Distinct().Count());
        }

        /// <summary>
        /// Writes text to a path under root, creating any missing folders first.
        /// </summary>
        void Write(string relative, string text)
        {
            string path = Path.Combine(root, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        /// <summary>
        /// Invokes a static method of any visibility by name. The name must be unique among the
        /// type's static methods, or GetMethod throws.
        /// </summary>
        static object Call(Type type, string method, params object[] args) =>
            type.GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);

        /// <summary>The add-in's part, as the chart add-in plays it: a template is a folder holding a package's content types.</summary>
        class Addin : IAddin, IFileHelper
        {
            public string GetProductName() => Product;
            public int GetWindowPointer() => 0;
            public int ApplicationType() => 1;
            public ICaseHandling CaseHandler() => null;
            public IFileHelper FileHelper() => this;
            /// <summary>
            /// A template is any folder holding a package's [Content_Types].xml.
            /// </summary>
            public bool IsTemplate(string folderPath) => File.Exists(Path.Combine(folderPath, "[Content_Types].xml"));
            public string GetConfigCSVFullPath(string folderPath) => Path.Combine(folderPath, "config.xml");
            public IEnumerable<Template> GetTemplates(string path, Template baseTemplate, ref int templateIdCounter)
            {
                // Each folder yields one template, which takes the next id from the shared
                // counter; the counter is advanced for the next call.
                baseTemplate.Id = templateIdCounter++;
                return new[] { baseTemplate };
            }
        }
    }
}
