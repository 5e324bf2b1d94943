using Xunit;

namespace CalbeRo.Tests
{
    public class LoginTests
    {
        [Fact]
        public void LoginPageOpensWithItsForm()
        {
            string page = new WebSession().Get("Login.aspx");
            Assert.Contains("name=\"list_subcompany\"", page);
            Assert.Contains("name=\"list_CODENAME\"", page);
            Assert.Contains("type=\"password\"", page);
            Assert.Contains("btLogin", page);
        }
    }
}
