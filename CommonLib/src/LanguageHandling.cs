/*
 * Loads a case-insensitive translation table from XML files in a language folder and answers
 * lookups from it. Build picks a culture name from the preference, then loads up to three files in
 * this order: the client file for that culture, the product file for that culture, and the en-GB
 * product fallback. ExtractTranslation never overwrites a key, so earlier files win. Build must
 * run before Translate, which reads the table Build creates. Translate returns its input unchanged
 * when no entry exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Win32;

namespace CommonLib
{
    public  class LanguageHandling
    {
        private static  Dictionary<string, string> language;


        public static string Translate(string toTranslate)
        {
            // Lookups ignore case because the table is built with OrdinalIgnoreCase.
            if (language.ContainsKey(toTranslate)) toTranslate = language[toTranslate];
            return toTranslate;
        }

        internal static void Build(String path, String productName)
        {

            // "OFFICE" and "OS" both take the name of the current UI culture. Any other preference
            // is used, upper-cased, as the culture part of the file names.
            string preference = Entry.LanguagePref.ToUpper();

            if (preference == "OFFICE")
            {
                var c = Thread.CurrentThread.CurrentUICulture;
                preference = c.Name;
            }

            else if(preference == "OS")
            {
                var c = CultureInfo.CurrentUICulture;
                preference = c.Name;
            }
            

            language = new Dictionary<String, String>(StringComparer.OrdinalIgnoreCase);
            if (Directory.Exists(path))
            {

                // E.g. productName "Tool" and culture "de-DE" give "Tool.en-GB.xml",
                // "Tool.de-DE.xml" and "ToolClient.de-DE.xml".
                var generic = path + "/" + productName + ".en-GB.xml";
                var pref = path + "/" + productName + "." + preference + ".xml";
                var client = path + "/" + productName + "Client." + preference + ".xml";
                bool genericExist = false, prefExist = false, clientExist = false;
                if (File.Exists(generic)) genericExist = true;
                else Log.Append(Log.Severity.Warning, "No fallback language found at path: " + path);
               
                if (File.Exists(pref)) prefExist = true;
                else Log.Append(Log.Severity.Error, "Language preference '"+preference+"' not  found at path: " + path);
                
                if (File.Exists(client)) clientExist = true;
                else Log.Append(Log.Severity.Error, "Client language not found for for language preference '" + preference + "' at path: " + path);

                
                
                if (clientExist) ExtractTranslation(language, client);
                if (prefExist) ExtractTranslation(language, pref);
                // When the culture is exactly "en-GB" the preferred path equals the fallback path,
                // so that file is not read twice.
                if (genericExist && generic != pref) ExtractTranslation(language, generic);
                

            }
            else Log.Append(Log.Severity.Information, "Language directory is inaccessible. Check path." + path);
        }


        internal static void ExtractTranslation(Dictionary<string, string> dictionary, string path)
        {

            if (File.Exists(path))
            {
                try
                {
                    string all = File.ReadAllText(path);
                    XElement xmltWithNs = XElement.Parse(all);
                    var xmlt = xmltWithNs;
                    foreach (var element in xmlt.Elements())
                    {
                        // The key is the element name, including the namespace in braces when the
                        // element has one. The value is the element's text.
                        var translation = element.Name.ToString();
                        
                        var binding = element.Value;
                        // An existing key is kept, which gives files loaded earlier priority.
                        if (!dictionary.ContainsKey(translation)) dictionary.Add(translation, binding);
                    }
                }
                catch (Exception e)
                {
                    // Entries added before a parse failure stay in the dictionary.
                    Log.Append(Log.Severity.Critical, "LangguageHandling failed to parse: " + e);
                }
            }
            else Log.Append(Log.Severity.Information, "LanguageHandling looked for file " + path + ". But this file was not found.");
        }

        }

    }
