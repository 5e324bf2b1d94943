/*
 * Checks signing in through Login.aspx and getting a session back from sign-in cookies. A
 * WebSession posts the login form, and the tests check the page it lands on, its LastUrl and the
 * user_login_status table. Other tests send raw HttpClient requests with hand-built DSUSERID and
 * DSLOGINID cookies to see where a stale or partial cookie ends up. A test that needs its own user
 * inserts rows into [user], user_baseinfo, user_company and user_userattribute before signing in.
 */
using Xunit;

namespace CalbeRo.Tests
{
    public class LoginTests
    {
        [Fact]
        public void LoginPageOpensWithItsForm()
        {
            string page = new WebSession().Get("Login.aspx");
            // The login form must offer the subcompany list, the code list, a password input and
            // the login button, found by their names in the page markup.
            Assert.Contains("name=\"list_subcompany\"", page);
            Assert.Contains("name=\"list_CODENAME\"", page);
            Assert.Contains("type=\"password\"", page);
            Assert.Contains("btLogin", page);
        }

        [Fact]
        public void SeededUserLogsInAndSeesTheMenu()
        {
            var web = new WebSession();
            string page = web.LogIn("DEMO", "admin", "123456");
            Assert.EndsWith("/Default.aspx", web.LastUrl);
            Assert.Contains("管理员", page);
            Assert.Contains("Modules/ModuleManagement.aspx", page);
            // Exactly one login record must exist for the seeded admin's user id after signing in,
            // so each successful login keeps one row in user_login_status.
            Assert.Equal(1, System.Convert.ToInt32(WebSession.Scalar(
                "SELECT COUNT(*) FROM user_login_status WHERE USERID = 'U0000000-0000-0000-0000-000000000001'")));
        }

        [Fact]
        public void AUserWithNoDepartmentLogsIn()
        {
            string code = WebSession.Unique("nd", 6), gid = System.Guid.NewGuid().ToString();
            // The new user gets rows in [user], user_baseinfo, user_company and one attribute, but
            // no department row, and that is still enough to reach Default.aspx.
            WebSession.Execute("INSERT INTO [user] (GID, USERNAME, CODENAME, PASSWORD, SHOWNAME) VALUES (@p0, @p1, @p1, 'pw1', @p1)", gid, code);
            WebSession.Execute("INSERT INTO user_baseinfo (GID, USERID, COMPANYNAME) VALUES (@p0, @p1, N'演示公司')", System.Guid.NewGuid().ToString(), gid);
            WebSession.Execute("INSERT INTO user_company (USERID, COMPANYID) VALUES (@p0, 'C0000000-0000-0000-0000-000000000001')", gid);
            WebSession.Execute("INSERT INTO user_userattribute (GID, USERID, ATTRIBUTEID, VALUE) VALUES (@p0, @p1, 'A0000000-0000-0000-0000-000000000001', 'true')", System.Guid.NewGuid().ToString(), gid);
            var web = new WebSession();
            web.LogIn("DEMO", code, "pw1");
            Assert.EndsWith("/Default.aspx", web.LastUrl);
        }

        [Fact]
        public void WrongPasswordGetsThePageMessage()
        {
            var web = new WebSession();
            string page = web.LogIn("DEMO", "admin", "wrong");
            Assert.EndsWith("/Login.aspx", web.LastUrl);
            Assert.Contains("用户名不存在，或用户名、密码错误", page);
        }

        // a sign-in cookie whose login record is gone sends the visitor to login, on both page bases
        [Fact]
        public void AStaleSignInCookieIsSentToLogin()
        {
            foreach (string page in new[] { "Default.aspx", "Invoice/InvoiceBookEdit.aspx?handle=add" })
            {
                var cookies = new System.Net.CookieContainer();
                cookies.Add(new System.Uri(WebSession.BaseUrl), new System.Net.Cookie("DSUSERID", System.Guid.NewGuid().ToString()));
                // A status below 500 means the page redirects instead of failing. The final
                // request URI is lower-cased because the redirect's casing is not fixed.
                var answer = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { CookieContainer = cookies }).GetAsync(WebSession.BaseUrl + page).Result;
                Assert.True((int)answer.StatusCode < 500, page + " answered " + (int)answer.StatusCode);
                Assert.EndsWith("/login.aspx", answer.RequestMessage.RequestUri.AbsolutePath.ToLowerInvariant());
            }
        }

        // a lost session comes back from the login's own cookies (the user's id and his login record's key), never from a user's id alone
        [Fact]
        public void AUsersIdInTheSignInCookieRestoresASessionOnlyWithHisLoginsKey()
        {
            string admin = "U0000000-0000-0000-0000-000000000001";
            new WebSession().LogIn("DEMO", "admin", "123456");
            string login = System.Convert.ToString(WebSession.Scalar("SELECT GID FROM user_login_status WHERE USERID = @p0", admin));
            foreach (string page in new[] { "Default.aspx", "Invoice/InvoiceBookEdit.aspx?handle=add" })
            {
                foreach (bool withKey in new[] { true, false })
                {
                    var cookies = new System.Net.CookieContainer();
                    cookies.Add(new System.Uri(WebSession.BaseUrl), new System.Net.Cookie("DSUSERID", admin));
                    // DSLOGINID is added only on the first pass, so the same DSUSERID is tried
                    // with and without the login record's key. Without the key the request must
                    // end on login.aspx.
                    if (withKey) cookies.Add(new System.Uri(WebSession.BaseUrl), new System.Net.Cookie("DSLOGINID", login));
                    var answer = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { CookieContainer = cookies }).GetAsync(WebSession.BaseUrl + page).Result;
                    Assert.Equal(withKey, !answer.RequestMessage.RequestUri.AbsolutePath.ToLowerInvariant().EndsWith("/login.aspx"));
                }
            }
        }

        [Fact]
        public void MainPageSendsAnonymousVisitorsToLogin()
        {
            var web = new WebSession();
            web.Get("Default.aspx");
            Assert.EndsWith("/login.aspx", web.LastUrl.ToLowerInvariant());
        }
    }
}
