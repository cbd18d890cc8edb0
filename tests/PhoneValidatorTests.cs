/*
 * Tests that ValidPhoneNumber recognises Saudi, Kuwaiti and Egyptian numbers written in national
 * form, with + or 00, or with the bare country code, and gives the country, the national form and
 * the + international form. It also tests refusal of a malformed number or one outside a requested
 * country, and that BuildPhone reduces three spellings of a number to one form.
 */
using Xunit;

namespace Draveza.ClassLib.Tests
{
    public class PhoneValidatorTests
    {
        [Theory]
        [InlineData("0501234567", "SA", "0501234567", "+966501234567")]
        [InlineData("+966501234567", "SA", "0501234567", "+966501234567")]
        [InlineData("51234567", "KW", "51234567", "+96551234567")]
        [InlineData("0096551234567", "KW", "51234567", "+96551234567")]
        [InlineData("01012345678", "EG", "01012345678", "+201012345678")]
        [InlineData("201012345678", "EG", "01012345678", "+201012345678")]
        public void ValidPhoneNumberGivesTheCountryAndBothForms(string number, string country, string national, string international)
        {
            Assert.True(PhoneValidator.ValidPhoneNumber(number, out var phone));
            Assert.Equal(country, phone.Country);
            Assert.Equal(national, phone.National);
            Assert.Equal(international, phone.International);
        }

        [Fact]
        public void ValidPhoneNumberRefusesAWrongNumberOrAnotherCountry()
        {
            // A number that is too short fails, and phone is then null.
            Assert.False(PhoneValidator.ValidPhoneNumber("0591234", out var phone));
            Assert.Null(phone);
            // The third argument restricts the match to one country, so a valid Saudi number fails
            // when Egypt is asked for.
            Assert.False(PhoneValidator.ValidPhoneNumber("0501234567", out _, "EG"));
            // The same eight digits that read as Kuwaiti without a country read as Qatari when QA
            // is requested.
            Assert.True(PhoneValidator.ValidPhoneNumber("51234567", out phone, "QA"));
            Assert.Equal("+97451234567", phone.International);
        }

        [Fact]
        public void BuildPhoneGivesOneInternationalForm()
        {
            // Whether the input has a plus sign, only the country code, or neither, the result is
            // always the same + form.
            Assert.Equal("+966501234567", PhoneValidator.BuildPhone(966, "+966501234567"));
            Assert.Equal("+966501234567", PhoneValidator.BuildPhone(966, "966501234567"));
            Assert.Equal("+966501234567", PhoneValidator.BuildPhone(966, "501234567"));
        }
    }
}
