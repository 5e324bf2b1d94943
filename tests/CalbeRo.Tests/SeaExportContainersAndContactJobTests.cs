/*
 * Drives the sea export bill form and the CRM contact form as an admin through WebSession, then
 * reads the results back from the grid's XML and from the database. Each test takes the new
 * record's id from the add page's hdGid hidden field, posts the form, and then looks the record up
 * by that id. TextBoxes rebuilds the text box values a browser would resend, so an edit posts
 * every shown field and not only the one being changed.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>A new sea export bill's containers come back on its container grid, which
    /// offers the seeded package kinds; a contact's job reopens on its form and stays through an edit of another field.</summary>
    public class SeaExportContainersAndContactJobTests
    {
        // what the form sends: its hidden fields (PostBack adds them) and its text boxes as they are shown
        private static Dictionary<string, string> TextBoxes(string page, params string[] pairs)
        {
            // Each text input's name maps to its HTML-decoded value, and the pairs then override
            // or add entries, so the test's values win over the page's.
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(page, "<input[^>]*type=\"text\"[^>]*>"))
                form[Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value] = WebUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value);
            // Pairs are read two at a time, and the i + 1 bound skips an odd trailing element.
            for (int i = 0; i + 1 < pairs.Length; i += 2) form[pairs[i]] = pairs[i + 1];
            return form;
        }

        [Fact]
        public void ABillsTwoContainersComeBackWithTheSeededPackageKinds()
        {
            var web = WebSession.Admin();
            string page = web.Get("Shipping/SeaExportInfo.aspx?handle=add"), a = Guid.NewGuid().ToString(), b = Guid.NewGuid().ToString();
            // The regex needs id, type and value in that order within the hidden input.
            string bsno = Regex.Match(page, "id=\"hdGid\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            // Builds one container's JSON. TopCtn1 is the row id, TopCtn4 is C plus the id's first
            // eight characters, TopCtn7 is the package kind checked later, and TopCtn12 ties the
            // container to the bill.
            Func<string, string, string> ctn = (id, kind) => "{\"$type\":\"CalbeRo.Models.JsonTopCtnEntity, CalbeRo\",\"TopCtn1\":\"" + id + "\",\"TopCtn2\":\"20GP\",\"TopCtn3\":1,\"TopCtn4\":\"C" + id.Substring(0, 8)
                + "\",\"TopCtn5\":\"\",\"TopCtn6\":10,\"TopCtn7\":\"" + kind + "\",\"TopCtn8\":1000,\"TopCtn9\":0,\"TopCtn10\":0,\"TopCtn11\":\"\",\"TopCtn12\":\"" + bsno + "\"}";
            web.PostBack("Shipping/SeaExportInfo.aspx?handle=add", page, "", new Dictionary<string, string> { { "hdEnter", "1" }, { "hd_comboCUSTOMERNAME", "测试客户" },
                { "tbMBLNO", WebSession.Unique("M") }, { "recvContainer", "{\"$type\":\"CalbeRo.Models.JsonTopCtnGroupEntity, CalbeRo\",\"JsonTopCtnEntities\":[" + ctn(a, "CARTONS") + "," + ctn(b, "PALLETS") + "]}" } });
            // The remark on the second container holds markup characters, so the grid must escape
            // it.
            WebSession.Execute("UPDATE op_ctn SET REMARK = 'A<B & C' WHERE CTN_ID = @p0", b);
            // the container grid's load (loadCtn): a 500 while code_package is empty
            string view = web.Data("Shipping/SeaExportInfoGridSource.aspx?read=view&BSNO=" + bsno);
            Assert.Contains("<row id=\"" + a + "\"><cell xmlcontent=\"1\">20GP", view);
            Assert.Contains("<row id=\"" + b + "\">", view);
            Assert.Contains("<cell xmlcontent=\"1\">PALLETS<option value=", view);
            Assert.Contains("<option value=\"CARTONS\">CARTONS</option>", view);
            var xml = new System.Xml.XmlDocument();
            xml.LoadXml(view);
            // LoadXml would throw on unescaped markup, so a successful parse proves the escaping.
            // The XPath cell[10] is the tenth cell, where the remark comes back decoded.
            Assert.Equal("A<B & C", xml.SelectSingleNode("//row[@id='" + b + "']/cell[10]").InnerText);
        }

        [Fact]
        public void AContactsJobReopensAndStaysThroughAnEdit()
        {
            var web = WebSession.Admin();
            string client = Guid.NewGuid().ToString(), name = WebSession.Unique("王"), add = "CRM/CRMClientContactInfo.aspx?handle=add&LINKID=" + client, page = web.Get(add);
            string gid = Regex.Match(page, "id=\"hdGid\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            // The btnEnter.x and .y coordinates are how a click on an image button reaches the
            // server.
            web.PostBack(add, page, "", TextBoxes(page, "tbSHOWNAME", name, "tbJOB", "经理", "btnEnter.x", "1", "btnEnter.y", "1"));

            string edit = "CRM/CRMClientContactInfo.aspx?handle=edit&id=" + gid + "&LINKID=" + client, form = web.Get(edit);
            Assert.Contains("value=\"经理\" name=\"tbJOB\"", form);
            // Only the email changes here; the job goes back as the form showed it, so the check
            // below needs both values.
            web.PostBack(edit, form, "", TextBoxes(form, "tbEMAIL", "w@example.com", "btnEnter.x", "1", "btnEnter.y", "1"));
            Assert.Equal("经理|w@example.com", WebSession.Scalar("SELECT JOB + '|' + EMAIL FROM info_client_contact WHERE GID = @p0", gid));
        }
    }
}
