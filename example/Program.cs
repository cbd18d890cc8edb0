/*
 * Runs the library's main features once and prints their results to the console: it pages 100
 * generated rows and builds the pager links for that page, reads one Saudi mobile number, prints
 * one localized message in each of two languages, and builds a ZATCA QR payload that it also draws
 * and saves as a PNG image.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;

namespace Draveza.ClassLib.Example
{
    public class Program
    {
        public static void Main()
        {
            var rows = Enumerable.Range(1, 100).Select(x => "Row " + x).ToList();
            // Page 6 with 10 rows a page should hold rows 51 to 60 of 100, with 10 pages in all.
            var paged = rows.GetPaged(6, 10);
            Console.WriteLine($"Page {paged.CurrentPage} of {paged.PageCount}, rows {paged.FirstRowOnPage}-{paged.LastRowOnPage} of {paged.RowCount}: {string.Join(", ", paged.Results)}");
            var pager = Pagination.PopulatePager(paged.RowCount, paged.CurrentPage, paged.PageSize);
            // Arrow links are the items whose Text starts with "<"; they are shown by value in
            // parentheses, and the selected page is shown in square brackets.
            Console.WriteLine("Pager, arrows in (): " + string.Join(" ", pager.Select(x => x.Text.StartsWith("<") ? $"({x.Value})" : x.Selected ? $"[{x.Value}]" : x.Value)));

            if (PhoneValidator.ValidPhoneNumber("0501234567", out var phone))
            {
                Console.WriteLine($"0501234567 is a mobile number of {phone.Country}: {phone.National}, {phone.International}");
            }
            Console.WriteLine("BuildPhone(20, \"1012345678\"): " + PhoneValidator.BuildPhone(20, "1012345678"));

            var localizer = new JsonLocalizer();
            foreach (var lang in new[] { "en", "ar" })
            {
                Console.WriteLine($"{lang}: {localizer.GetString(lang, "Required", new List<string> { "Name" })}");
            }

            // DateTime.Now has Kind Local, so this run also covers the conversion of a local time
            // to the UTC timestamp in the payload.
            var payload = ZATCA.GetBase64QrCode("Draveza", "300000000000003", DateTime.Now, 115m, 15m);
            Console.WriteLine("ZATCA QR payload: " + payload);
            // The bitmap is disposed once saved; qr.png is written to the current working
            // directory.
            using (var qr = ZATCA.GenerateQrCode(payload))
            {
                qr.Save("qr.png", ImageFormat.Png);
            }
            Console.WriteLine("QR code saved as qr.png");
        }
    }
}
