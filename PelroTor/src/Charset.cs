/*
 * Loads key/value text from every embedded resource of the running assembly into per-language
 * maps, and answers lookups for the selected language. Instance() lazily creates one shared object
 * whose constructor loads all resources once; SetLanguage only changes which map GetData reads.
 * Lookups fall back from the selected language to zh_CN, then to the caller's default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;

namespace PelroTor
{
    public class Language
    {
        private static Language flanguage;
        /// <summary>
        /// Outer key is the language name taken from the resource name; inner map is key to text.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> fmap = new Dictionary<string, Dictionary<string, string>>();
        private LanguageEnum ftype = LanguageEnum.en_US;
        public Language()
        {
            LoadFile();
        }

        public LanguageEnum GetLanguage()
        {
            return ftype;
        }

        public void SetLanguage(LanguageEnum type)
        {
            ftype = type;
        }

        /// <summary>
        /// Example: with en_US selected and the key absent from en_US, the zh_CN text is returned
        /// if present, otherwise defaultvalue.
        /// </summary>
        public string GetData(string key, string defaultvalue = "")
        {
            string langname = ftype.ToString();
            if (fmap.ContainsKey(langname))
            {
                if (fmap[langname].ContainsKey(key))
                {
                    return fmap[langname][key];
                }
            }
            // zh_CN is itself the fallback, so there is nothing further to try.
            if (ftype == LanguageEnum.zh_CN)
            {
                return defaultvalue;
            }
            string deflangname = LanguageEnum.zh_CN.ToString();
            if (fmap.ContainsKey(deflangname) && fmap[deflangname].ContainsKey(key))
            {
                return fmap[deflangname][key];
            }
            return defaultvalue;
        }

        private void LoadFile()
        {
            Assembly thisExe = Assembly.GetExecutingAssembly();
            var names = thisExe.GetManifestResourceNames();
            foreach (var file in names)
            {
                StreamReader sr = new StreamReader(thisExe.GetManifestResourceStream(file));
                string filestr = sr.ReadToEnd();
                sr.Close();
                // The language is the second-to-last dot-separated segment, so a resource ending
                // "en-US.txt" yields "en_US", matching LanguageEnum names.
                var explode = file.Split('.');
                var langname = explode[explode.Length-2].Replace("-", "_");
                var data = ConvertFileLine(filestr);
                // The first resource for a language wins, and resources yielding no pairs are
                // ignored.
                if (data.Count > 0 && !fmap.ContainsKey(langname))
                {
                    fmap.Add(langname, data);
                }
            }
        }

        private Dictionary<string, string> ConvertFileLine(string filestr)
        {
            var retmap = new Dictionary<string, string>();
            var strlist = filestr.Split(new string[] { "\r\n" }, StringSplitOptions.None).ToList();
            foreach (var str in strlist.Where(s => !string.IsNullOrEmpty(s.Trim())).ToList())
            {
                // Only the text between the first and second '=' becomes the value, untrimmed; "a
                // = b=c" gives key "a" and value " b".
                var explode = str.Split('=');
                if (explode.Length >= 2 && !retmap.ContainsKey(explode[0].Trim()))
                {
                    retmap.Add(explode[0].Trim(), explode[1]);
                }
            }
            return retmap;
        }

        public static Language Instance()
        {
            if(flanguage == null)
            {
                flanguage = new Language();
            }
            return flanguage;
        }

    }

    public enum LanguageEnum
    { 
        zh_CN = 0,
        en_US = 1,
    }

}
