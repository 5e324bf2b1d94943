/*
 * Opens the grid sort page for op_seae in the admin session and posts a sort list through its save
 * button. It checks the reloaded page and also the user_setting_gridsort row. A second save must
 * replace the user's stored content instead of adding another row.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    public class UserSettingsTests
    {
        [Fact]
        public void GridSortSettingSavesTheSortOrderAndShowsIt()
        {
            var web = WebSession.Admin();
            const string page = "UserSettings/GridSortSetting.aspx?tablename=op_seae";
            string form = web.Get(page);
            // Before any save, the page offers each column of the table as an option, with its
            // field name as the value and its caption as the text.
            Assert.Contains("<option value=\"mblno\">主提单号</option>", form);

            // hd_listbox3 carries the comma-separated list of "field direction" pairs that the
            // save stores as CONTENT.
            form = web.PostBack(page, form, "btnSaveSort", new Dictionary<string, string> { { "hd_listbox3", "mblno desc,etd asc" } });
            Assert.Contains("reloadParent();", form);
            // Each saved pair comes back as an option whose value is the pair and whose text is
            // the caption followed by the direction's word.
            Assert.Contains("<option value=\"mblno desc\">主提单号 倒序</option>", form);
            Assert.Contains("<option value=\"etd asc\">开船日期 顺序</option>", form);

            // saved again: the user's one setting is updated, not repeated
            web.PostBack(page, form, "btnSaveSort", new Dictionary<string, string> { { "hd_listbox3", "vessel asc" } });
            Assert.Equal("vessel asc", WebSession.Scalar("SELECT CONTENT FROM user_setting_gridsort WHERE USERID = 'U0000000-0000-0000-0000-000000000001' AND TABLENAME = 'op_seae'"));
            // Exactly one row for this user in the whole table, so the second save overwrote the
            // first.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM user_setting_gridsort WHERE USERID = 'U0000000-0000-0000-0000-000000000001'")));
            Assert.Contains("<option value=\"vessel asc\">船名 顺序</option>", web.Get(page));
        }
    }
}
