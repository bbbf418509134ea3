/*
 * Loads and serves the translated strings of the interface. AutoSelectLanguage picks a supported
 * two-letter code from the UI culture and falls back to English. LoadLanguage sets the order of
 * text suffixes, fills the key-to-text dictionary from Languages/<code>.xml, records the region
 * and then opens the start screen, so each language change restarts at that screen. Get returns an
 * empty string for unknown keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Globalization;
using PhoenixForce.Source.Menus;

namespace PhoenixForce.Source.Basics
{
    public static class Glossary
    {
        private static Dictionary<String, String> dictionary = new Dictionary<string, string>(), englishDictionary = new Dictionary<string, string>();
        /// <summary>
        /// A placeholder until a language is loaded.
        /// </summary>
        public static string language = "!";

        public static bool BLOCK_FACEBOOK = false;

        public static void ManualSelectLanguage()
        {
            SceneManager.GetInstance().LoadOverlayScene(new SelectLanguage());
        }

        public static string region;

        /// <summary>
        /// Keeps the first two letters of the current region's ISO code in upper case.
        /// </summary>
        private static void CheckRegionSettings()
        {
            String tempRegion = RegionInfo.CurrentRegion.TwoLetterISORegionName;
            StringBuilder builder = new StringBuilder(2);

            builder.Append(tempRegion[0]);
            builder.Append(tempRegion[1]);

            tempRegion = builder.ToString().ToUpper();

            region = tempRegion;
        }

        public static void AutoSelectLanguage()
        {
            try
            {
                String language = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
                StringBuilder builder = new StringBuilder(2);

                // Indexing the first two characters throws on a shorter name; the catch below then
                // falls back to English.
                builder.Append(language[0]);
                builder.Append(language[1]);

                Glossary.language = builder.ToString();

                switch (Glossary.language)
                {
                    case "pt":
                    case "es":
                    case "it":
                    case "en":
                    case "de":
                    case "fr":
                    case "ru":
                    case "zh":
                    case "th":
                    case "vi":
                        LoadLanguage(Glossary.language);
                        break;
                    // Unsupported languages fall back to English.
                    default:
                        LoadLanguage("en");
                        break;
                }
            }
            catch 
            {
                LoadLanguage("en");
            }
        }

        public static void LoadLanguage(string fileName)
        {
            Glossary.language = fileName;

            // Places the selected language's suffix first in the list Text uses. Languages without
            // their own case put the empty suffix first, followed by the four listed codes.
            switch (fileName)
            {
                case "ru":
                    Text.suffixPriority = new string[] { "ru", "", "zh", "th", "vi" };
                    break;
                case "zh":
                    Text.suffixPriority = new string[] { "zh", "", "ru", "th", "vi" };
                    break;
                case "th":
                    Text.suffixPriority = new string[] { "th", "", "ru", "zh", "vi" };
                    break;
                case "vi":
                    Text.suffixPriority = new string[] { "vi", "", "ru", "zh", "th" };
                    break;
                default:
                    Text.suffixPriority = new string[] { "", "ru", "zh", "th", "vi" };
                    break;
            }

            // Cleared first so that switching languages leaves no keys from the previous file.
            dictionary.Clear();
            String path = "Languages/" + fileName + ".xml";
            XElement source = XElement.Load(path);

            IEnumerable<XElement> phrases = source.Elements();
            foreach (XElement element in phrases)
            {
                // The element name is the key and its text attribute is the value; a repeated
                // element name makes Add throw.
                dictionary.Add(element.Name.ToString(), (String)element.Attribute("text"));
            }

            CheckRegionSettings();

            // The start screen is reloaded after every language load, so new text appears at once.
            SceneManager.GetInstance().LoadScene(new StartScreen());
        }

        private static void LoadEnglishDictionary()
        {
            englishDictionary = new Dictionary<string, string>();
            String path = "Languages/en.xml";
            XElement source = XElement.Load(path);

            IEnumerable<XElement> phrases = source.Elements();
            foreach (XElement element in phrases)
            {
                englishDictionary.Add(element.Name.ToString(), (String)element.Attribute("text"));
            }
        }

        /// <summary>
        /// A missing key gives an empty string instead of throwing.
        /// </summary>
        public static String Get(String key)
        {
            if (dictionary.ContainsKey(key))
            {
                return dictionary[key];
            }
            else
            {
                return "";
            }
        }
    }
}
