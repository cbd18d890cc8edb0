/*
 * Looks up translated strings from a JSON file loaded by the constructor. Entries are chosen by a
 * base key and a language, and "$$$" placeholders are filled with other translated entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;

namespace Draveza.ClassLib
{
    public class JsonLocalizer
    {
        private readonly List<JsonLocalization> localization = new List<JsonLocalization>();
        public JsonLocalizer()
        {
            // The file is Localization/localization.json beside the entry assembly, so the
            // constructor throws if that file is missing or malformed.
            string file = System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "/Localization/localization.json";
            localization = JsonConvert.DeserializeObject<List<JsonLocalization>>(File.ReadAllText(file));
        }

        public string GetString(string lang, string baseKey, List<string> subKeys = null)
        {
            try
            {
                if (lang == null) lang = "ar";
                if (lang.StartsWith("en")) lang = "en";
                var arr = lang?.Split("-");
                // Keeps only entries that have a translation for the part of lang before "-", so
                // "ar-SA" filters on "ar". A null lang has already become "ar", and any "en..."
                // has become "en".
                var local = localization.Where(x => x.Value.Keys.Any(y => y == arr[0]?.ToLower())); 
                var result = local.FirstOrDefault(x => x.Key == baseKey);
                // Entries with exactly three translations are indexed by the full lowercased lang,
                // and all others by its first part.
                var str = result?.Value[result?.Value.Count == 3 ? lang?.ToLower() : arr[0]?.ToLower()];
                if (subKeys != null)
                {
                    foreach (var item in subKeys)
                    {
                        result = local.FirstOrDefault(x => x.Key == item);
                        // Each sub key fills the next "$$$". A null base text becomes "???", and a
                        // missing sub text becomes "!!!".
                        str = ReplaceFirstOccurrence(str ?? "???", "$$$", result?.Value[arr[0].ToLower()]);
                    }
                }
                return str == "" ? null : str;
            }
            catch (Exception ex)
            {
                return ex.InnerException == null ? ex.Message : ex.InnerException.Message;
            }
        }

        public static string ReplaceFirstOccurrence(string Source, string Find, string Replace)
        {
            int Place = Source.IndexOf(Find);
            return Place >= 0 ? Source.Remove(Place, Find.Length).Insert(Place, Replace ?? "!!!") : Source;
        }
    }
}
