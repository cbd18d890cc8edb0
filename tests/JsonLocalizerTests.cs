/*
 * Checks JsonLocalizer against its shipped file: a regional culture such as en-US falls back to
 * its language, a null language gives the Arabic text, ar-EG has its own wording, an argument list
 * fills the message placeholders, and an unknown key gives null.
 */
using System.Collections.Generic;
using Xunit;

namespace Draveza.ClassLib.Tests
{
    public class JsonLocalizerTests
    {
        [Fact]
        public void GetStringReadsTheShippedFile()
        {
            var localizer = new JsonLocalizer();
            Assert.Equal("Welcome", localizer.GetString("en", "Welcome"));
            Assert.Equal("Welcome", localizer.GetString("en-US", "Welcome"));
            Assert.Equal("أهلاً بك", localizer.GetString("ar", "Welcome"));
            Assert.Equal("أهلاً بك", localizer.GetString(null, "Welcome"));
            Assert.Equal("أهلاً بيك", localizer.GetString("ar-EG", "Welcome"));
            Assert.Equal("Name is required", localizer.GetString("en", "Required", new List<string> { "Name" }));
            Assert.Equal("الاسم مطلوب", localizer.GetString("ar", "Required", new List<string> { "Name" }));
            Assert.Null(localizer.GetString("en", "Missing"));
        }
    }
}
