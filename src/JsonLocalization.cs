/*
 * Holds one key with a dictionary of string values.
 */
using System.Collections.Generic;

namespace Draveza.ClassLib
{
    public class JsonLocalization
    {
        public string Key { get; set; }
        public Dictionary<string, string> Value { get; set; }
    }
}
