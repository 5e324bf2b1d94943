/*
 * Tests the user authority page, where an admin picks a user and moves actions into the granted
 * list, by replaying its postbacks and counting the user's rows in user_action. The pages must be
 * posted in order, each postback starting from the page the previous one returned, so the selected
 * user and list contents carry forward.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    public class AuthorityTests
    {
        private const string Page = "Authority/UserAuthority.aspx";

        /// <summary>
        /// Number of actions granted to the user.
        /// </summary>
        private static int Grants(string user)
        {
            return Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM user_action WHERE USERID = @p0", user));
        }

        [Fact]
        public void UserAuthorityGrantsAllActionsThenTakesOneBack()
        {
            var web = WebSession.Admin();
            string user = Guid.NewGuid().ToString(), code = WebSession.Unique("auth"), module = "T0000000-0000-0000-0000-000000000002";
            // The total number of actions, which a grant-all should give the user.
            int actions = Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM [action]"));
            WebSession.Execute("INSERT INTO [user] (GID, USERNAME, CODENAME, PASSWORD, SHOWNAME) VALUES (@p0, @p1, @p1, '1', N'授权员')", user, code);
            string page = web.Get(Page);
            // The user is offered as code, " |  " and display name.
            Assert.Contains("<option value=\"" + user + "\">" + code + " |  授权员</option>", page);

            // choosing the user, every action moved to the granted list, submitted
            page = web.PostBack(Page, page, "ListBox1", new Dictionary<string, string> { { "ListBox1", user } });
            // Button1 moves every action into the granted list. The ibEnter.x and ibEnter.y fields
            // below are how a form reports an image-button click.
            page = web.PostBack(Page, page, "Button1", new Dictionary<string, string> { { "ListBox1", user } });
            Assert.Contains("成功提交", web.PostBack(Page, page, "", new Dictionary<string, string> { { "ListBox1", user }, { "ibEnter.x", "5" }, { "ibEnter.y", "5" } }));
            Assert.Equal(actions, Grants(user));

            // choosing the user again shows the grants; one taken back and submitted
            page = web.PostBack(Page, web.Get(Page), "ListBox1", new Dictionary<string, string> { { "ListBox1", user } });
            // ListBox3 is the granted list, cut out of the page to check that the module is among
            // the grants.
            string granted = System.Text.RegularExpressions.Regex.Match(page, "<select name=\"ListBox3\".*?</select>", System.Text.RegularExpressions.RegexOptions.Singleline).Value;
            Assert.Contains("<option value=\"" + module + "\">", granted);
            // Button4 takes the selected module back out of the granted list before the submit.
            page = web.PostBack(Page, page, "Button4", new Dictionary<string, string> { { "ListBox1", user }, { "ListBox3", module } });
            web.PostBack(Page, page, "", new Dictionary<string, string> { { "ListBox1", user }, { "ibEnter.x", "5" }, { "ibEnter.y", "5" } });
            Assert.Equal(actions - 1, Grants(user));
            // Exactly one grant is gone, and it is that module.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM user_action WHERE USERID = @p0 AND ACTIONID = @p1", user, module)));
        }

        [Fact]
        public void UserAuthorityAsksForAUserFirst()
        {
            var web = WebSession.Admin();
            string page = web.Get(Page);
            // Both moving actions and submitting without a chosen user are refused with the
            // choose-a-user-first message.
            Assert.Contains("请先选择要设置权限的用户！", web.PostBack(Page, page, "Button1", new Dictionary<string, string>()));
            Assert.Contains("请先选择要设置权限的用户！", web.PostBack(Page, page, "", new Dictionary<string, string> { { "ibEnter.x", "5" }, { "ibEnter.y", "5" } }));
        }
    }
}
