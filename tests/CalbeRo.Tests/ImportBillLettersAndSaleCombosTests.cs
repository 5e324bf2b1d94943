using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>An import bill's Letters → Add → Enter opens the chosen kind's form, whose save
    /// is listed on the bill's Letters page; the SALE combos ask SALEAdapter for the issaleman attribute.</summary>
    public class ImportBillLettersAndSaleCombosTests
    {
        // SeaImportInfoBusinessAdding as the Letters page's Add opens it; each kind it offers opens its form for the bill,
        // and 电放保函's form, posted as its Enter posts, stores a letter that the Letters page's grid source lists
        [Fact]
        public void ALetterAddedToAnImportBillIsListedOnItsLetters()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("topseai"), to = WebSession.Unique("TO");
            WebSession.Execute("INSERT INTO op_zenmerio (BSNO, MBLNO) VALUES (@p0, @p0)", bsno);
            string adding = web.Get("ZenmerioInfo/SeaImportInfoBusinessAdding.aspx?id=" + bsno), form = null;
            Assert.Contains("onclick=\"enter(); return false;", adding);
            Assert.Contains("location.href = pages[document.getElementById(\"ddlAdd\").value] + \"?handle=add&id=\" + id;", adding);
            foreach (Match kind in Regex.Matches(adding, "\"(\\w+)\": \"\\.\\./(Shipping/\\w+\\.aspx)\""))
            {
                string url = kind.Groups[2].Value + "?handle=add&id=" + bsno, page = web.Get(url);
                Assert.Contains("id=\"form1\"", page);
                if (kind.Groups[1].Value == "电放保函") web.PostBack(form = url, page, "", new Dictionary<string, string> { { "tbTO", to }, { "ibEnter.x", "1" }, { "ibEnter.y", "1" } });
            }
            Assert.NotNull(form);
            string leid = (string)WebSession.Scalar("SELECT LE_ID FROM op_letter WHERE BSNO = @p0 AND HEAD_TO = @p1 AND LETTERNAME = N'电放保函'", bsno, to);
            Assert.Contains(leid, web.Data("ZenmerioInfo/SeaImportInfoBusinessGridSource.aspx?handle=list&cur_page=1&show_page=100&strBSNO=" + bsno));
        }

        // a user marked 是否销售 is offered by SALEAdapter as SeaExportInfo's and SeaeOrderInfo's SALE combos ask it; admin, not marked, is not
        [Fact]
        public void TheSaleCombosOfferAUserMarkedAsSalesman()
        {
            var web = WebSession.Admin();
            string sale = Guid.NewGuid().ToString(), name = WebSession.Unique("销售");
            WebSession.Execute("INSERT INTO [user] (GID, USERNAME, CODENAME, PASSWORD, SHOWNAME) VALUES (@p0, @p1, @p1, '1', @p1)", sale, name);
            WebSession.Execute("INSERT INTO user_company (USERID, COMPANYID) VALUES (@p0, 'C0000000-0000-0000-0000-000000000001')", sale);
            WebSession.Execute("INSERT INTO user_userattribute (GID, USERID, ATTRIBUTEID, VALUE) SELECT TOP 1 @p0, @p1, GID, 'true' FROM user_attribute WHERE NAME = 'issaleman'", Guid.NewGuid().ToString(), sale);
            foreach (string page in new[] { "Shipping/SeaExportInfo.aspx?handle=add", "Shipping/SeaeOrderInfo.aspx?handle=add" })
            {
                string rName = Regex.Match(web.Get(page), "SALEAdapter\\.aspx\\?[^;]*?rName=(\\w*)").Groups[1].Value;
                Assert.Contains(name + " | " + name, web.Get("FeeCodes/SALEAdapter.aspx?mask=%25&pos=0&rName=" + rName + "&userID=" + sale));
                Assert.DoesNotContain("admin | ", web.Get("FeeCodes/SALEAdapter.aspx?mask=%25&pos=0&rName=" + rName + "&userID=U0000000-0000-0000-0000-000000000001"));
            }
        }
    }
}
