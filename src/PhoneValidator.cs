/*
 * Recognizes mobile numbers for a fixed set of countries and rewrites them in national and
 * international form. A static constructor fills the shared formats list once, before first use.
 * ValidPhoneNumber turns each format into a regular expression, tries them in list order, and
 * returns the first match. BuildPhone separately prefixes a number with a country code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Draveza.ClassLib
{
    /// <summary>
    /// One country's mobile layout: its dialing Code, the Local digits written before the national
    /// form, a fixed Prefix, the allowed Network digits that follow it, and Suffix, the count of
    /// remaining digits.
    /// </summary>
    class PhoneFormat
    {
        public string Country { get; set; }
        public int Code { get; set; }
        public string Local { get; set; }
        public string Prefix { get; set; }
        public char[] Network { get; set; }
        public int Suffix { get; set; }
    }

    public class PhoneNumber
    {
        public string Country { get; set; }
        public int Code { get; set; }
        public string International { get; set; }
        public string National { get; set; }
    }

    public static class PhoneValidator
    {
        private static readonly List<PhoneFormat> formats;

        /// <summary>
        /// Strips a leading "+code" or "code" and prepends "+code". For 966, both "+966501234567"
        /// and "966501234567" give "+966501234567", and any other input is appended unchanged.
        /// phone must not be null.
        /// </summary>
        public static string BuildPhone(int countryCode, string phone)
        {
            if (phone.StartsWith('+'))
                phone = phone.Replace($"+{countryCode}", "");
            else if (phone.StartsWith($"{countryCode}"))
                phone = phone.Substring($"{countryCode}".Length);
            return $"+{countryCode}{phone}";
        }

        public static bool ValidPhoneNumber(string number, out PhoneNumber result, string country = null)
        {
            result = null;
            // A null country tries every format; otherwise only formats whose Country equals it,
            // such as "SA", are tried.
            var formatsList = formats.Where(x => country == null || x.Country == country).ToList();
            foreach (var item in formatsList)
            {
                // Matches an optional +code, 00code, code or Local digits, then Prefix, one
                // Network digit and exactly Suffix more digits, across the whole string. For SA
                // this is ^(\+966|00966|966|0)?5[053649871][0-9]{7}$, which matches "0551234567".
                var pattern = $@"^(\+{item.Code}|00{item.Code}|{item.Code}|{item.Local})?{item.Prefix}[{new string(item.Network)}][0-9]{{{item.Suffix}}}$";
                if (Regex.IsMatch(number, pattern, RegexOptions.Compiled))
                {
                    // Both forms are rebuilt from the last Suffix + 1 characters, which are the
                    // Network digit and the rest. So "0551234567" gives National "0551234567" and
                    // International "+966551234567".
                    result = new PhoneNumber()
                    {
                        Country = item.Country,
                        Code = item.Code,
                        National = item.Local + item.Prefix + new string(number.ToCharArray().TakeLast(item.Suffix + 1).ToArray()),
                        International = $"+{item.Code}{item.Prefix}{new string(number.ToCharArray().TakeLast(item.Suffix + 1).ToArray())}"
                    };
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs once before the class is first used. List order decides which country wins when no
        /// country is given and several patterns match.
        /// </summary>
        static PhoneValidator()
        {
            var list = new List<PhoneFormat>();
            list.Add(new PhoneFormat()
            {
                Country = "SA",
                Code = 966,
                Local = "0",
                Prefix = "5",
                Network = new char[] { '0', '5', '3', '6', '4', '9', '8', '7', '1' },
                Suffix = 7
            });
            list.Add(new PhoneFormat()
            {
                Country = "KW",
                Code = 965,
                Local = "",
                Prefix = "",
                Network = new char[] { '4', '5', '6', '9' },
                Suffix = 7
            });
            list.Add(new PhoneFormat()
            {
                Country = "AE",
                Code = 971,
                Local = "0",
                Prefix = "5",
                Network = new char[] { '0', '2', '4', '5', '6', '8' },
                Suffix = 7
            });
            list.Add(new PhoneFormat()
            {
                Country = "BH",
                Code = 973,
                Local = "",
                Prefix = "",
                Network = new char[] { '3' },
                Suffix = 7
            });
            list.Add(new PhoneFormat()
            {
                Country = "QA",
                Code = 974,
                Local = "",
                Prefix = "",
                Network = new char[] { '3', '4', '5', '6', '7' },
                Suffix = 7
            });
            list.Add(new PhoneFormat()
            {
                Country = "OM",
                Code = 968,
                Local = "",
                Prefix = "",
                Network = new char[] { '9', '7' },
                Suffix = 7
            });
            list.Add(new PhoneFormat()
            {
                Country = "EG",
                Code = 20,
                Local = "0",
                Prefix = "1",
                Network = new char[] { '0', '1', '2', '5' },
                Suffix = 8
            });
            formats = list;
        }
    }
}
