/*
 * Encodes five invoice fields as tag-length-value records and returns them as Base64, and
 * separately renders any text as a QR bitmap. CreateTagHex builds each record as hex, the records
 * are joined in tag order 1 to 5, and ConvertHexToBase64String turns the hex back into bytes.
 */
using QRCoder;
using System;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace Draveza.ClassLib
{
    public static class ZATCA
    {
        public static string GetBase64QrCode(string SellerName, string TaxNumber, DateTime Date, decimal Total, decimal VAT)
        {
            try
            {
                var Tag1 = CreateTagHex(1, SellerName.CheckNullable() ?? "☹ ☹ ☹");
                var Tag2 = CreateTagHex(2, TaxNumber.CheckNullable() ?? "xxxxxxxxxxxxxxx");
                // Local times are converted to UTC, and other kinds are formatted as given with a
                // Z suffix.
                var Tag3 = CreateTagHex(3, (Date.Kind == DateTimeKind.Local ? Date.ToUniversalTime() : Date).ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture));
                var Tag4 = CreateTagHex(4, Total.ToString("F2", CultureInfo.InvariantCulture));
                var Tag5 = CreateTagHex(5, VAT.ToString("F2", CultureInfo.InvariantCulture));
                return ConvertHexToBase64String(Tag1 + Tag2 + Tag3 + Tag4 + Tag5);
            }
            catch (Exception ex)
            {
                // A failure returns the exception message in place of Base64 text.
                return ex.InnerException?.Message ?? ex.Message;
            }
        }
        /// <summary>
        /// Builds a one-byte tag, a one-byte byte count, then the UTF-8 value; for example, tag 4
        /// with "100.00" gives "04" + "06" + "3130302E3030". The value must be at most 255 bytes so
        /// that the length stays two hex digits.
        /// </summary>
        private static string CreateTagHex(int tag, string value)
        {
            string tagHex = tag.ToString("X2");
            string valueHex = BitConverter.ToString(Encoding.UTF8.GetBytes(value)).Replace("-", "");
            string lengthHex = (valueHex.Length / 2).ToString("X2");
            return tagHex + lengthHex + valueHex;
        }
        private static string ConvertHexToBase64String(string inputHex)
        {
            var array = new byte[inputHex.Length / 2];
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = Convert.ToByte(inputHex.Substring(i * 2, 2), 16);
            }
            return Convert.ToBase64String(array);
        }
        public static Bitmap GenerateQrCode(string input)
        {
            QRCodeGenerator qrGenerator = new QRCodeGenerator();
            QRCodeData qrCodeData = qrGenerator.CreateQrCode(input, QRCodeGenerator.ECCLevel.L);
            QRCode qrCode = new QRCode(qrCodeData);
            // Draws 20 pixels per module, black on white, without a quiet-zone border.
            return qrCode.GetGraphic(20, Color.Black, Color.White, false);
        }
    }
}
