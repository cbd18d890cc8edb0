/*
 * Tests the ZATCA helpers: the Base64 payload must decode to five TLV records in tag order
 * (seller, VAT number, UTC timestamp and two amounts with two decimals), with placeholders for a
 * blank seller and a null number and the same output under the ar-SA culture. The generated bitmap
 * must match, module by module, a QRCoder matrix built from the same text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using QRCoder;
using Xunit;

namespace Draveza.ClassLib.Tests
{
    public class ZATCATests
    {
        private static List<string> ReadTags(string base64)
        {
            var bytes = Convert.FromBase64String(base64);
            var values = new List<string>();
            // Each record is a tag byte, a length byte, and that many bytes of UTF-8 value. The
            // next record starts 2 + length bytes later, so a 7-byte value moves i by 9. The
            // length counts bytes, not characters.
            for (var i = 0; i < bytes.Length; i += 2 + bytes[i + 1])
            {
                // Tags must run 1, 2, 3 and so on in order, one record each.
                Assert.Equal(values.Count + 1, bytes[i]);
                values.Add(Encoding.UTF8.GetString(bytes, i + 2, bytes[i + 1]));
            }
            return values;
        }

        [Fact]
        public void GetBase64QrCodeEncodesTheFiveFields()
        {
            var date = new DateTime(2026, 12, 11, 10, 30, 0);
            var payload = ZATCA.GetBase64QrCode("شركة دراڤيزا", "300000000000003", date, 115m, 15m);
            Assert.Equal(new[] { "شركة دراڤيزا", "300000000000003", "2026-12-11T10:30:00Z", "115.00", "15.00" }, ReadTags(payload));

            // A whitespace-only seller name and a null VAT number are replaced by the placeholder
            // values expected below.
            var blank = ZATCA.GetBase64QrCode(" ", null, date, 115m, 15m);
            Assert.Equal(new[] { "☹ ☹ ☹", "xxxxxxxxxxxxxxx", "2026-12-11T10:30:00Z", "115.00", "15.00" }, ReadTags(blank));

            var culture = CultureInfo.CurrentCulture;
            try
            {
                // ar-SA uses a non-Gregorian default calendar and its own number formats; the
                // expected strings show that the payload stays Gregorian ISO 8601 with invariant
                // decimals.
                CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
                // This Local time is 10:30 UTC, and the expected 10:30:00Z shows that a Local
                // DateTime is converted to UTC. The unspecified date above keeps its clock time.
                var local = new DateTimeOffset(2026, 12, 11, 10, 30, 0, TimeSpan.Zero).LocalDateTime;
                var arabic = ZATCA.GetBase64QrCode("Draveza", "300000000000003", local, 115m, 15m);
                Assert.Equal(new[] { "Draveza", "300000000000003", "2026-12-11T10:30:00Z", "115.00", "15.00" }, ReadTags(arabic));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void GenerateQrCodeDrawsTheModulesOfTheText()
        {
            var text = ZATCA.GetBase64QrCode("Draveza", "300000000000003", DateTime.Now, 115m, 15m);
            // The ModuleMatrix built with error-correction level L includes a 4-module quiet zone
            // on each side, so 8 is subtracted from its size and 4 is added to each index when
            // comparing. For example, a 45-entry matrix means 37 modules and a 740-pixel square at
            // 20 pixels per module.
            var modules = new QRCodeGenerator().CreateQrCode(text, QRCodeGenerator.ECCLevel.L).ModuleMatrix;
            var size = modules.Count - 8;
            using (var bitmap = ZATCA.GenerateQrCode(text))
            {
                Assert.Equal(size * 20, bitmap.Width);
                Assert.Equal(size * 20, bitmap.Height);
                for (var y = 0; y < size; y++)
                {
                    for (var x = 0; x < size; x++)
                    {
                        // The centre pixel of each 20-pixel module is sampled, so edge smoothing
                        // cannot change the reading.
                        var black = bitmap.GetPixel(x * 20 + 10, y * 20 + 10).ToArgb() == Color.Black.ToArgb();
                        Assert.Equal(modules[y + 4][x + 4], black);
                    }
                }
            }
        }
    }
}
