using SollaDor.Common;
using Xunit;

namespace SollaDor.Tests
{
    public class CommonTests
    {
        // The login cookie and invite links carry DES tokens: they must read back with the same
        // key and IV, stay usable in URLs, and give nothing with another key.
        [Fact]
        public void DesTokenRoundTripsAndRefusesOtherKey()
        {
            string token = DES.Encrypt("12|0cc175b9c0f1b6a831c399e269772661|127.0.0.1", "Sd7uK2pQ", "u4Nc9xWe");

            Assert.Matches("^[0-9A-F]+$", token);
            Assert.Equal("12|0cc175b9c0f1b6a831c399e269772661|127.0.0.1", DES.Decrypt(token, "Sd7uK2pQ", "u4Nc9xWe"));
            Assert.NotEqual("12|0cc175b9c0f1b6a831c399e269772661|127.0.0.1", DES.Decrypt(token, "In9vR4tY", "i1Gf6cXz"));
            Assert.Equal("", DES.Decrypt("not a token", "Sd7uK2pQ", "u4Nc9xWe"));
        }

        // Passwords are stored as the 32-character lower-case MD5 hex.
        [Fact]
        public void Md5IsLowerCaseHex()
        {
            Assert.Equal("e10adc3949ba59abbe56e057f20f883e", Input.MD5("123456", false));
            Assert.Equal("49ba59abbe56e057", Input.MD5("123456", true));
        }

        [Fact]
        public void InputFiltersAndChecks()
        {
            Assert.Equal("&lt;b&gt;&amp;&quot;", Input.HtmlEncode("<b>&\""));
            Assert.Equal("<p>hi<b>x</b></p>", Input.FilterHTML("<p onclick=\"evil()\">hi<script>alert(1)</script><b>x</b></p>"));
            Assert.Equal("<a href=\"alert(1)\">x</a>", Input.FilterHTML("<a href=\"javascript:alert(1)\">x</a>"));
            Assert.Equal("hix", Input.LostHTML("<p>hi<b>x</b></p>"));
            Assert.Equal("O''Neil", Input.Filter("O'Neil"));
            Assert.True(Input.IsInteger("-42"));
            Assert.False(Input.IsInteger("-42", false));
            Assert.False(Input.IsInteger("4.2"));
            Assert.False(Input.IsInteger("99999999999"));
        }
    }
}
