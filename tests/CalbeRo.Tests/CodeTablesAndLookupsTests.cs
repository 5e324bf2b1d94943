/*
 * Exercises the ParameterSet code-table screens and the FeeCodes lookup adapters over HTTP through
 * WebSession, comparing their raw grid, XML, JSON or delimited-text answers. The private helpers
 * build the requests. FromMenu signs in and fetches a screen. Enter and Click post a fetched form
 * back as its Enter button or an image button. GridJson and SaveGrid post the recvContainer JSON
 * of edited grids, and Added enters a row and reads its id back. Set-up rows go straight into the
 * database with WebSession.Execute and are read back with WebSession.Scalar, so most tests pair
 * what a page answers with what the tables hold.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>
    /// The code-table screens of ParameterSet (a list from the menu, its grid source and the
    /// form it opens) and the FeeCodes lookups that the forms call.
    /// </summary>
    public class CodeTablesAndLookupsTests
    {
        /// <summary>Signs in, finds the screen on the main page's menu and opens it.</summary>
        private static WebSession FromMenu(string page, out string screen)
        {
            // A new session for each call, so every test using FromMenu signs in on its own.
            var web = new WebSession();
            // The answer to signing in must contain the screen's path, which shows that the main
            // page's menu links to it.
            Assert.Contains(page, web.LogIn("DEMO", "admin", "123456"));
            // The fetched markup is handed back through screen and later used as the base page for
            // postbacks.
            screen = web.Get(page);
            return web;
        }

        /// <summary>Opens a form and saves it as its Enter button does (hdEnter set, the fields given).</summary>
        private static string Enter(WebSession web, string form, params string[] fields)
        {
            // PostBack is given the form's own markup, so the form is fetched again before each
            // save.
            string page = web.Get(form);
            // hdEnter=1 is what the form's Enter button sets. The remaining fields follow as
            // name/value pairs from one flat array.
            var values = new Dictionary<string, string> { { "hdEnter", "1" } };
            // Pairs are read two at a time. A trailing name with no value is dropped by the i + 1
            // < Length test, and a repeated name keeps its last value.
            for (int i = 0; i + 1 < fields.Length; i += 2) values[fields[i]] = fields[i + 1];
            // An empty event target posts a plain submit carrying the fields.
            return web.PostBack(form, page, "", values);
        }

        /// <summary>Opens a page and posts it back as a click on its image button.</summary>
        private static string Click(WebSession web, string path, string button, params string[] fields)
        {
            string page = web.Get(path);
            // Only the given fields and the button coordinates are posted on top of the fetched
            // page.
            var values = new Dictionary<string, string>();
            for (int i = 0; i + 1 < fields.Length; i += 2) values[fields[i]] = fields[i + 1];
            // An image button click is sent as its name with .x and .y coordinates. Any value
            // marks it as the button pressed.
            values[button + ".x"] = "1";
            values[button + ".y"] = "1";
            return web.PostBack(path, page, "", values);
        }

        /// <summary>The JSON that an edited grid's page script puts into recvContainer: each row's id, then its cells.</summary>
        private static string GridJson(string group, string list, string entity, string prefix, params string[][] rows)
        {
            // Worked example: GridJson("G", "L", "E", "P", new[] { "id1", "a" }) gives
            // {"$type":"CalbeRo.Models.G, CalbeRo","L":[{"$type":"CalbeRo.Models.E,
            // CalbeRo","P1":"id1","P2":"a"}]}.
            var items = new List<string>();
            foreach (string[] row in rows)
            {
                // Each row names its model type in $type, the form the saving page reads.
                string item = "{\"$type\":\"CalbeRo.Models." + entity + ", CalbeRo\"";
                // Cells are numbered from 1 after the prefix, and cell 1 is the row id. Values are
                // inserted as they are, with no JSON escaping.
                for (int i = 0; i < row.Length; i++) item += ",\"" + prefix + (i + 1) + "\":\"" + row[i] + "\"";
                items.Add(item + "}");
            }
            // No rows gives an empty list, "L":[].
            return "{\"$type\":\"CalbeRo.Models." + group + ", CalbeRo\",\"" + list + "\":[" + string.Join(",", items) + "]}";
        }

        private static string SaveGrid(WebSession web, string page, string json)
        {
            // Only recvContainer is posted, with an empty event target, on top of a freshly
            // fetched page.
            return web.PostBack(page, web.Get(page), "", new Dictionary<string, string> { { "recvContainer", json } });
        }

        /// <summary>A sea export bill as its form saves it: every text field filled ('' where left empty),
        /// with its master bill number and vessel.</summary>
        private static void SaveBill(string bsno, string mblno, string vessel)
        {
            // The bill starts as a bare row with only BSNO. The update below fills in the rest the
            // way a form save leaves it.
            WebSession.Execute("INSERT INTO op_seae (BSNO) VALUES (@p0)", bsno);
            var fields = new List<string>();
            // A direct connection is used to read the column list of op_seae.
            using (var conn = new System.Data.SqlClient.SqlConnection(WebSession.Database))
            {
                conn.Open();
                // WHERE 1 = 0 returns no rows but still gives the reader the table's column names
                // and types.
                using (var reader = new System.Data.SqlClient.SqlCommand("SELECT * FROM op_seae WHERE 1 = 0", conn).ExecuteReader())
                    for (int i = 0; i < reader.FieldCount; i++)
                        if (reader.GetFieldType(i) == typeof(string) && Array.IndexOf(new[] { "BSNO", "ISSUEDATE", "ACCDATE", "MBLNO", "VESSEL", "VOYNO" }, reader.GetName(i).ToUpperInvariant()) < 0)
                            fields.Add("[" + reader.GetName(i) + "] = ''");
            }
            // Every other string column becomes '', so only the checked EDI fields are missing.
            // ISSUEDATE and ACCDATE are kept out of the blanking along with the columns set here,
            // and stay NULL.
            WebSession.Execute("UPDATE op_seae SET " + string.Join(", ", fields) + ", MBLNO = @p1, VESSEL = @p2, VOYNO = 'V01' WHERE BSNO = @p0", bsno, mblno, vessel);
        }

        private static string Esc(string value)
        {
            // Percent-encodes values placed in query strings, such as Chinese names, spaces and
            // SQL fragments with quotes.
            return Uri.EscapeDataString(value);
        }

        [Fact]
        public void LanesAddedThroughTheFormListedEditedAndDeleted()
        {
            string list;
            // Opened from the menu, so the list page's markup is kept for the delete postback at
            // the end.
            var web = FromMenu("ParameterSet/CodeLanesSet.aspx", out list);
            // The list page must point its grid at the grid source with handle=list.
            Assert.Contains("CodeLanesSetGridSource.aspx?handle=list", list);
            string id = WebSession.Unique("L"), lane = WebSession.Unique("航线");
            // The lane name goes both in tbLANE and in the hidden hdLANE, as the form holds it in
            // both.
            string saved = Enter(web, "ParameterSet/CodeLanesSetInfo.aspx?handle=add", "tbLANEID", id, "tbLANE", lane, "hdLANE", lane, "tbLANEEN", "EUROPE", "tbEDICODE", "EU");
            // A successful save answers a script that calls reloadParent.
            Assert.Contains("<script>reloadParent(", saved);
            // The row's GID is read from the table by its unique LANEID and used as the grid id
            // and edit key below.
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_lanes WHERE LANEID = @p0", id));
            // Filtered by LANE, the grid source answers a single row: the id is the GID, and data
            // holds LANEID, LANE, LANEEN and EDICODE in that order.
            Assert.Equal("{rows:[{id:\"" + gid + "\",data:[\"" + id + "\",\"" + lane + "\",\"EUROPE\",\"EU\"]}]}",
                web.Data("ParameterSet/CodeLanesSetGridSource.aspx?handle=list&LANE=" + Esc(lane)));

            // the same code again is refused; the form edits the lane it opened
            Assert.Contains("航线代码不允许重复", Enter(web, "ParameterSet/CodeLanesSetInfo.aspx?handle=add", "tbLANEID", id, "tbLANE", lane + "2", "hdLANE", lane + "2"));
            // The edit form loads the lane it was opened on.
            Assert.Contains(lane, web.Get("ParameterSet/CodeLanesSetInfo.aspx?handle=edit&id=" + gid));
            // Edit keeps the code and name and changes only LANEEN, so the repeat check must not
            // refuse the row's own code.
            Enter(web, "ParameterSet/CodeLanesSetInfo.aspx?handle=edit&id=" + gid, "tbLANEID", id, "tbLANE", lane, "hdLANE", lane, "tbLANEEN", "NORTH EUROPE", "tbEDICODE", "EU");
            Assert.Equal("NORTH EUROPE", WebSession.Scalar("SELECT LANEEN FROM code_lanes WHERE GID = @p0", gid));

            // The list page's btDel event, with the row id in hid_id, deletes the lane.
            web.PostBack("ParameterSet/CodeLanesSet.aspx", list, "btDel", new Dictionary<string, string> { { "hid_id", gid } });
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_lanes WHERE GID = @p0", gid)));
        }

        [Fact]
        public void FreightTermsAddedListedAndTheEmptyOrRepeatedNameRefused()
        {
            string list;
            var web = FromMenu("ParameterSet/CodeFrtSet.aspx", out list);
            // The freight term list binds its grid through handle=list.
            Assert.Contains("CodeFrtSetGridSource.aspx?handle=list", list);
            string frt = WebSession.Unique("PREPAID "), cname = WebSession.Unique("预付");
            // tbFRTCNAME is the Chinese name, and EDICODE P shows up as the third grid cell.
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodeFrtSetInfoEdit.aspx?handle=add", "tbFRT", frt, "tbFRTCNAME", cname, "tbEDICODE", "P"));
            // Freight terms are keyed by FEID, which is also the grid row id.
            string id = Convert.ToString(WebSession.Scalar("SELECT FEID FROM code_frt WHERE FRT = @p0", frt));
            // Filtered by FRTCNAME, the grid shows English name, Chinese name and EDI code.
            Assert.Equal("{rows:[{id:\"" + id + "\",data:[\"" + frt + "\",\"" + cname + "\",\"P\"]}]}",
                web.Data("ParameterSet/CodeFrtSetGridSource.aspx?handle=list&FRTCNAME=" + Esc(cname)));

            // An empty English name (tbFRT) is refused before any repeat check.
            Assert.Contains("付费方式英文名称不允许为空", Enter(web, "ParameterSet/CodeFrtSetInfoEdit.aspx?handle=add", "tbFRT", "", "tbFRTCNAME", "x"));
            // The same English name again is refused even though the Chinese name differs.
            Assert.Contains("付费方式英文名称不允许重复", Enter(web, "ParameterSet/CodeFrtSetInfoEdit.aspx?handle=add", "tbFRT", frt, "tbFRTCNAME", "x"));
            // Delete is the edit form's ibDel image button, sent as a click.
            Click(web, "ParameterSet/CodeFrtSetInfoEdit.aspx?handle=edit&id=" + id, "ibDel");
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_frt WHERE FEID = @p0", id)));
        }

        [Fact]
        public void GoodsTypesAddedListedEditedAndARepeatedCodeRefused()
        {
            string list;
            var web = FromMenu("ParameterSet/CodeGoodsTypeSet.aspx", out list);
            Assert.Contains("CodeGoodsTypeSetGridSource.aspx?handle=list", list);
            // The code and name are unique for this run, so the repeat check below can only hit
            // this row.
            string code = WebSession.Unique("GT"), name = WebSession.Unique("危险品");
            // tbDescription DG comes back as the third grid cell.
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodeGoodsTypeSetInfo.aspx?handle=add", "tbGoodsTypeCode", code, "tbGoodsTypeName", name, "tbDescription", "DG"));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_GoodsType WHERE GoodsTypeCode = @p0", code));
            // Filtered by GoodsTypeName, the grid shows code, name and description.
            Assert.Equal("{rows:[{id:\"" + gid + "\",data:[\"" + code + "\",\"" + name + "\",\"DG\"]}]}",
                web.Data("ParameterSet/CodeGoodsTypeSetGridSource.aspx?handle=list&GoodsTypeName=" + Esc(name)));

            // A repeated type code is refused even though the name differs.
            Assert.Contains("类型代码名称不允许重复", Enter(web, "ParameterSet/CodeGoodsTypeSetInfo.aspx?handle=add", "tbGoodsTypeCode", code, "tbGoodsTypeName", name + "2"));
            // Saving the edit form with the row's own code is accepted and changes only the
            // description.
            Enter(web, "ParameterSet/CodeGoodsTypeSetInfo.aspx?handle=edit&id=" + gid, "tbGoodsTypeCode", code, "tbGoodsTypeName", name, "tbDescription", "dangerous");
            Assert.Equal("dangerous", WebSession.Scalar("SELECT Description FROM code_GoodsType WHERE GID = @p0", gid));
        }

        [Fact]
        public void ServiceTermsAddedListedAndDeletedFromTheList()
        {
            string list;
            var web = FromMenu("ParameterSet/CodeServiceSet.aspx", out list);
            // The service term list binds its grid through handle=list.
            Assert.Contains("CodeServiceSetGridSource.aspx?handle=list", list);
            string service = WebSession.Unique("CY-CY ");
            // The form has a single field, the service term text.
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodeServiceSetInfo.aspx?handle=add", "tbSERVICE", service));
            // The same term posted again is refused, before its GID is read.
            Assert.Contains("运输条款不允许重复", Enter(web, "ParameterSet/CodeServiceSetInfo.aspx?handle=add", "tbSERVICE", service));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_service WHERE SERVICE = @p0", service));
            // Filtered by SERVICE, the grid shows just the term.
            Assert.Equal("{rows:[{id:\"" + gid + "\",data:[\"" + service + "\"]}]}",
                web.Data("ParameterSet/CodeServiceSetGridSource.aspx?handle=list&SERVICE=" + Esc(service)));

            // Deleted from the list page (btDel with hid_id). The same filter then answers an
            // empty rows array.
            web.PostBack("ParameterSet/CodeServiceSet.aspx", list, "btDel", new Dictionary<string, string> { { "hid_id", gid } });
            Assert.Equal("{rows:[]}", web.Data("ParameterSet/CodeServiceSetGridSource.aspx?handle=list&SERVICE=" + Esc(service)));
        }

        [Fact]
        public void LoadPortAndPackageFormsAddAndRefuseARepeatedName()
        {
            // Admin gives a signed-in session without the menu check that FromMenu does.
            var web = WebSession.Admin();
            string port = WebSession.Unique("NINGBO "), cname = WebSession.Unique("宁波");
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodeLoadportSetInfo.aspx?handle=add", "tbPORT", port, "tbCNAME", cname, "tbEDICODE", "CNNGB"));
            // Load ports are keyed by PORTID.
            string id = Convert.ToString(WebSession.Scalar("SELECT PORTID FROM code_loadport WHERE PORT = @p0", port));
            // Filtered by CNAME, the row shows English name, Chinese name and EDI code.
            Assert.Equal("{rows:[{id:\"" + id + "\",data:[\"" + port + "\",\"" + cname + "\",\"CNNGB\"]}]}",
                web.Data("ParameterSet/CodeLoadportSetGridSource.aspx?handle=list&CNAME=" + Esc(cname)));
            // A repeated English name is refused even with a new Chinese name.
            Assert.Contains("港口英文名称不允许重复", Enter(web, "ParameterSet/CodeLoadportSetInfo.aspx?handle=add", "tbPORT", port, "tbCNAME", cname + "2"));
            // A new English name with an empty Chinese name is refused with the message that
            // neither name may be empty.
            Assert.Contains("港口英文名称或中文名称不允许为空", Enter(web, "ParameterSet/CodeLoadportSetInfo.aspx?handle=add", "tbPORT", port + "2", "tbCNAME", ""));

            string pkgs = WebSession.Unique("WOODEN CASES "), text = WebSession.Unique("木箱");
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodePackageSetInfo.aspx?handle=add", "tbPKGS", pkgs, "tbCEXPLAIN", text, "tbEDICODE", "WC"));
            // A repeated English package name is refused.
            Assert.Contains("包装类型英文名称不允许重复", Enter(web, "ParameterSet/CodePackageSetInfo.aspx?handle=add", "tbPKGS", pkgs, "tbCEXPLAIN", text));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_package WHERE PKGS = @p0", pkgs));
            // The filter is named CEXPLAIN but is given the PKGS value, and the row is still
            // expected as the only match.
            Assert.Equal("{rows:[{id:\"" + gid + "\",data:[\"" + pkgs + "\",\"" + text + "\",\"WC\"]}]}",
                web.Data("ParameterSet/CodePackageSetGridSource.aspx?handle=list&CEXPLAIN=" + Esc(pkgs)));
        }

        [Fact]
        public void GoodsWithTheirTypeAndDetailsAddedThroughTheFormsAndListed()
        {
            string list;
            var web = FromMenu("ParameterSet/CodeGoodsSet.aspx", out list);
            Assert.Contains("CodeGoodsSetGridSource.aspx?handle=list", list);
            // Three run-unique values: the goods type code, the goods code and the goods name.
            string type = WebSession.Unique("GTN"), code = WebSession.Unique("G"), name = WebSession.Unique("钢材");
            // The type is entered with its code as its name, so the picker option reads "type |
            // type".
            Enter(web, "ParameterSet/CodeGoodsTypeSetInfo.aspx?handle=add", "tbGoodsTypeCode", type, "tbGoodsTypeName", type);
            // the form's type picker offers the types as "code | name"
            Assert.Contains("<option value=\"" + type + "\">" + type + " | " + type + "</option>", web.Data("FeeCodes/TcoodeGoodsTypeAdapter.aspx?mask=" + type + "&pos=0"));

            // hd_comboGoodsTypeName carries the type code that the form's picker fills in.
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodeGoodsSetInfo.aspx?handle=add", "tbGOODCODE", code, "tbGOODNAME", name, "hd_comboGoodsTypeName", type,
                "tbARRATE", "1.5", "tbAPRATE", "2", "tbAROUTRATE", "0", "tbAPOUTRATE", "0"));
            // The goods row's GID, read by its unique code. The brand added below must link to it.
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_goods WHERE GOODCODE = @p0", code));
            // The expected row is an empty first cell, then type, code and name, then ARRATE and
            // APRATE with four decimals (1.5 becomes 1.5000, 2 becomes 2.0000). Contains checks
            // only this leading part of the row.
            Assert.Contains("{id:\"" + gid + "\",data:[\"\",\"" + type + "\",\"" + code + "\",\"" + name + "\",\"1.5000\",\"2.0000\"",
                web.Data("ParameterSet/CodeGoodsSetGridSource.aspx?handle=list&cur_page=1&show_page=30&GOODNAME=" + Esc(name)));
            // A repeated goods code is refused.
            Assert.Contains("品名编号不允许重复", Enter(web, "ParameterSet/CodeGoodsSetInfo.aspx?handle=add", "tbGOODCODE", code, "tbGOODNAME", name));

            string detail = WebSession.Unique("螺纹钢");
            // The brand list page hosts its grid in mygrid_container.
            Assert.Contains("mygrid_container", web.Get("ParameterSet/CodeGoodsDetailSet.aspx"));
            // A brand names its goods through hd_comboGOODSNAME, by name.
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodeGoodsDetailSetInfo.aspx?handle=add", "hd_comboGOODSNAME", name, "tbGOODSDETAILNAME", detail, "tbREMARK", "HRB400"));
            // The same brand for the same goods is refused.
            Assert.Contains("同一品名的品牌不允许重复", Enter(web, "ParameterSet/CodeGoodsDetailSetInfo.aspx?handle=add", "hd_comboGOODSNAME", name, "tbGOODSDETAILNAME", detail));
            // The brand's LINKGID is the goods GID, found from the goods name that was posted.
            string detailGid = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_goods_detail WHERE LINKGID = @p0", gid));
            // The brand grid shows the goods name and the brand, filtered by brand name.
            Assert.Equal("{rows:[{id:\"" + detailGid + "\",data:[\"" + name + "\",\"" + detail + "\"]}]}",
                web.Data("ParameterSet/CodeGoodsDetailSetGridSource.aspx?handle=list&cur_page=1&show_page=30&GOODSDETAILNAME=" + Esc(detail)));
            // handle=page answers with a count rather than rows: "1" for the single brand of this
            // goods.
            Assert.Equal("1", web.Data("ParameterSet/CodeGoodsDetailSetGridSource.aspx?handle=page&GOODSNAME=" + Esc(name)));
        }

        [Fact]
        public void FeeCodesAddedThroughTheFormListedAndAFeeInUseKeptFromDeletion()
        {
            string list;
            var web = FromMenu("ParameterSet/CodeFeeSetList.aspx", out list);
            // The fee code list binds its grid through handle=list.
            Assert.Contains("CodeFeeSetListGridSource.aspx?handle=list", list);
            string code = WebSession.Unique("F"), name = WebSession.Unique("海运费");
            // The same add URL is reused for the refusals below.
            string form = "ParameterSet/CodeFeeSetInfo.aspx?handle=add";
            // The name goes both in tbNAME and the hidden hdNAME. The checks below show that
            // hdNAME is the one tested for empty or repeated.
            Assert.Contains("<script>reloadParent(", Enter(web, form, "tbFEECODE", code, "tbNAME", name, "hdNAME", name, "hd_comboDEFAULTCURR", "USD",
                "cbISSEA", "on", "ddlDEFAULTUNIT", "5", "ddlDEFAULTDEBIT", "5", "ddlDEFAULTCREDIT", "1", "hd_comboFEEGROUP", "OF"));
            // The fee code's GID, read by its unique code, is the key for the edit and delete
            // attempts.
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_fee WHERE FEECODE = @p0", code));
            // Worked mapping from the posted values to the grid: cbISSEA on shows "1",
            // ddlDEFAULTUNIT 5 shows TEU, ddlDEFAULTDEBIT 5 shows 委托单位 and ddlDEFAULTCREDIT 1
            // shows 船公司. The row ends with the creator, 管理员.
            Assert.Contains("{id:\"" + gid + "\",data:[\"" + code + "\",\"" + name + "\",\"USD\",\"1\",\"0\",\"0\",\"0\",\"0\",\"TEU\",\"委托单位\",\"船公司\",\"管理员\"",
                web.Data("ParameterSet/CodeFeeSetListGridSource.aspx?handle=list&cur_page=1&show_page=30&FEECODE=" + code));

            // An empty hdNAME is refused even with a new code.
            Assert.Contains("费用代码或名称不允许为空", Enter(web, form, "tbFEECODE", code + "X", "hdNAME", ""));
            // A repeated name is refused even under a new code.
            Assert.Contains("费用名称不允许重复", Enter(web, form, "tbFEECODE", code + "X", "hdNAME", name));
            // a fee that a bill charges keeps its name and stays
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeName) VALUES (@p0, 'BS-FEE-USE', @p1)", Guid.NewGuid().ToString(), name);
            // Once a ch_fee row uses the name, deleting the code is refused with the message that
            // the fee name is in use.
            Assert.Contains("费用名称已经启用，因此不允许删除", Click(web, "ParameterSet/CodeFeeSetInfo.aspx?handle=edit&id=" + gid, "ibDel"));
            // Renaming an in-use fee is refused the same way.
            Assert.Contains("费用名称已经启用，因此不允许修改", Enter(web, "ParameterSet/CodeFeeSetInfo.aspx?handle=edit&id=" + gid, "tbFEECODE", code, "hdNAME", name + "2"));
            // The stored name is unchanged after both refusals.
            Assert.Equal(name, WebSession.Scalar("SELECT NAME FROM code_fee WHERE GID = @p0", gid));
        }

        [Fact]
        public void DischargePortFormAddsAPortWithItsLaneAndEditsIt()
        {
            var web = WebSession.Admin();
            // The lane's GID is random and its name run-unique, so the grid can be checked to show
            // the name.
            string lane = Guid.NewGuid().ToString(), laneName = WebSession.Unique("地中海"), port = WebSession.Unique("GENOA "), cname = WebSession.Unique("热那亚");
            // The lane is inserted directly. Only its GID is posted by the form.
            WebSession.Execute("INSERT INTO code_lanes (GID, LANE) VALUES (@p0, @p1)", lane, laneName);
            // hd_comboLANEGID posts the lane's GID. The other combos post text that the grid shows
            // as it is.
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodeDisportSetInfo.aspx?handle=add", "tbPORT", port, "tbCNAME", cname, "hd_comboCOUNTRY", "ITALY",
                "hd_comboCHAU", "欧洲", "ddlPORTTYPE", "1", "tbCOUNTRYID", "IT", "hd_comboLANEGID", lane, "tbEDICODE", "ITGOA"));
            string id = Convert.ToString(WebSession.Scalar("SELECT PORTID FROM code_disport WHERE PORT = @p0", port));
            // The grid shows English and Chinese name, country, continent, port type, then the
            // lane's name (not the GID posted), then the EDI code.
            Assert.Equal("{rows:[{id:\"" + id + "\",data:[\"" + port + "\",\"" + cname + "\",\"ITALY\",\"欧洲\",\"1\",\"" + laneName + "\",\"ITGOA\"]}]}",
                web.Data("ParameterSet/CodeDisportSetGridSource.aspx?handle=list&PORT=" + Esc(port)));
            // A repeated Chinese name is refused even with a new English name.
            Assert.Contains("港口中文名称不允许重复", Enter(web, "ParameterSet/CodeDisportSetInfo.aspx?handle=add", "tbPORT", port + "2", "tbCNAME", cname));

            // The whole form is posted again, and only ddlPORTTYPE changes from 1 to 2.
            Enter(web, "ParameterSet/CodeDisportSetInfo.aspx?handle=edit&id=" + id, "tbPORT", port, "tbCNAME", cname, "hd_comboCOUNTRY", "ITALY", "hd_comboCHAU", "欧洲",
                "ddlPORTTYPE", "2", "tbCOUNTRYID", "IT", "hd_comboLANEGID", lane, "tbEDICODE", "ITGOA");
            // PORTTYPE reads back as the text "2".
            Assert.Equal("2", WebSession.Scalar("SELECT PORTTYPE FROM code_disport WHERE PORTID = @p0", id));
        }

        [Fact]
        public void DischargePortAddedAndSavedAgainOnTheSameFormKeepsTheChange()
        {
            var web = WebSession.Admin();
            string port = WebSession.Unique("PIRAEUS "), form = "ParameterSet/CodeDisportSetInfo.aspx?handle=add";
            // The answer to the first add is kept. It is the page the user sees after saving.
            string page = Enter(web, form, "tbPORT", port, "tbCNAME", port, "tbEDICODE", "GRPIR");
            // Posting again from that answer, with only the EDI code changed, must update the new
            // port instead of refusing it as a repeat.
            string again = web.PostBack(form, page, "", new Dictionary<string, string> { { "hdEnter", "1" }, { "tbPORT", port }, { "tbCNAME", port }, { "tbEDICODE", "GRPI2" } });
            Assert.DoesNotContain("不允许重复", again);
            // The second EDI code is stored.
            Assert.Equal("GRPI2", WebSession.Scalar("SELECT EDICODE FROM code_disport WHERE PORT = @p0", port));
        }

        [Fact]
        public void VesselFormAddsAVesselItsVoyageFormAVoyageAndAVesselWithVoyagesStays()
        {
            var web = WebSession.Admin();
            string vessel = WebSession.Unique("EVER "), voyage = WebSession.Unique("V", 6);
            // The vessel is saved with a Chinese name, carrier and EDI code, which the grid shows
            // below.
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodeVesselSetInfo.aspx?handle=add", "tbVESSEL", vessel, "tbCNAME", "长荣", "hd_comboCARRIER", "EMC", "tbEDICODE", "EVR"));
            // A repeated English vessel name is refused.
            Assert.Contains("船名英文名称不允许重复", Enter(web, "ParameterSet/CodeVesselSetInfo.aspx?handle=add", "tbVESSEL", vessel));
            // Vessels are keyed by VSID, which the voyage form and grid filters take.
            string vsid = Convert.ToString(WebSession.Scalar("SELECT VSID FROM code_vessel WHERE VESSEL = @p0", vessel));
            // strSel carries a condition fragment starting with " and", here a LIKE on the vessel
            // name, for the grid to filter by.
            Assert.Contains("{id:\"" + vsid + "\",data:[\"" + vessel + "\",\"长荣\",\"EMC\",\"EVR\"]}",
                web.Data("ParameterSet/CodeVesselSetGridSource.aspx?handle=list&cur_page=1&show_page=30&strSel=" + Esc(" and VESSEL like '%" + vessel + "%'")));

            // The voyage form is opened for this vessel through vsid.
            string form = "ParameterSet/CodeVoynoSet.aspx?handle=add&vsid=" + vsid;
            // The form shows the vessel it was opened for.
            Assert.Contains(vessel, web.Get(form));
            Assert.Contains("<script>reloadParent(", Enter(web, form, "tbVESSEL", vessel, "tbVOYNO", voyage, "hd_comboPORTLOAD", "QINGDAO", "hd_comboPORTDISCHARGE", "ROTTERDAM", "tbETD", "2026-05-01"));
            // The voyage grid is filtered through hid_strSel on the vessel's VSID.
            string voyages = web.Data("ParameterSet/CodeVesselSetGridSource_2.aspx?handle=list&cur_page=1&show_page=30&hid_strSel=" + Esc(" and VSID='" + vsid + "'"));
            // Row cells: a leading "0", vessel, voyage, load port, an empty cell, discharge port,
            // then ETD written without zero padding as 2026-5-1 0:00:00.
            Assert.Contains("data:[\"0\",\"" + vessel + "\",\"" + voyage + "\",\"QINGDAO\",\"\",\"ROTTERDAM\",\"2026-5-1 0:00:00\"", voyages);

            // A vessel with voyages cannot be deleted. The refusal reads 请先删除相关的航线信息 (delete the
            // related route information first).
            Assert.Contains("请先删除相关的航线信息", Click(web, "ParameterSet/CodeVesselSetInfo.aspx?handle=edit&id=" + vsid, "ibDel"));
            // The vessel row is still there after the refused delete.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_vessel WHERE VSID = @p0", vsid)));
        }

        // CodeVesselSetGridSource and _2: a search for two vessels (two voyages), shown a row a page, lists the second on the
        // second page, its condition kept as one term beside the page's own NOT IN
        [Fact]
        public void VesselsAndVoyagesOfASearchForTwoListedOnePerPage()
        {
            var web = WebSession.Admin();
            // ToString("N") gives 32 hex digits with no hyphens.
            string u = WebSession.Unique("EVER "), vsid = Guid.NewGuid().ToString("N"), other = Guid.NewGuid().ToString("N");
            string a = u + "A", b = u + "B", voyA = Guid.NewGuid().ToString(), voyB = Guid.NewGuid().ToString();
            // Two vessels, u+"A" under vsid and u+"B" under other.
            WebSession.Execute("INSERT INTO code_vessel (VSID, VESSEL, CNAME) VALUES (@p0, @p1, N'长荣'), (@p2, @p3, N'长荣')", vsid, a, other, b);
            // Both voyages belong to vsid. Their VOYNO values are a and b, so the voyage search
            // can pick them apart.
            WebSession.Execute("INSERT INTO code_voyno (VOID, VSID, VOYNO, VESSEL) VALUES (@p0, @p1, @p2, @p3), (@p4, @p1, @p5, @p3)", voyA, vsid, a, a, voyB, b);
            // The fragment " and VESSEL='b' or VESSEL='a'" has a bare OR. With one row per page,
            // page 2 must hold just one of the two vessels.
            string second = web.Data("ParameterSet/CodeVesselSetGridSource.aspx?handle=list&cur_page=2&show_page=1&strSel=" + Esc(" and VESSEL='" + b + "' or VESSEL='" + a + "'"));
            // Page 2 holds the …B vessel (other), and the …A vessel is left on page 1.
            Assert.Contains("{id:\"" + other + "\"", second);
            Assert.DoesNotContain(vsid, second);
            // The same paging over voyages. The fragment matches both voyages by VOYNO.
            second = web.Data("ParameterSet/CodeVesselSetGridSource_2.aspx?handle=list&cur_page=2&show_page=1&hid_strSel=" + Esc(" and VOYNO='" + b + "' or VOYNO='" + a + "'"));
            // Page 2 holds the voyage numbered b, and the one numbered a is not repeated there.
            Assert.Contains("{id:\"" + voyB + "\"", second);
            Assert.DoesNotContain(voyA, second);
        }

        [Fact]
        public void BusinessSourcesWithTheirDetailsAddedListedAndDeletedDetailsFirst()
        {
            string list;
            var web = FromMenu("ParameterSet/CodeSourceSet.aspx", out list);
            // The source list binds its grid through handle=list.
            Assert.Contains("CodeSourceSetGridSource.aspx?handle=list", list);
            string source = WebSession.Unique("来源"), detail = WebSession.Unique("展会");
            // A source needs only its name.
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodeSourceSetInfo.aspx?handle=add", "tbSOURCENAME", source));
            // A repeated source name is refused.
            Assert.Contains("市场来源大类不允许重复", Enter(web, "ParameterSet/CodeSourceSetInfo.aspx?handle=add", "tbSOURCENAME", source));
            // Sources are keyed by SOURCEID, which the detail form takes.
            string id = Convert.ToString(WebSession.Scalar("SELECT SOURCEID FROM code_source WHERE SOURCENAME = @p0", source));
            // Filtered through strSel, the row shows the source name and an empty second cell.
            Assert.Equal("{rows:[{id:\"" + id + "\",data:[\"" + source + "\",\"\"]}]}",
                web.Data("ParameterSet/CodeSourceSetGridSource.aspx?handle=list&cur_page=1&show_page=30&strSel=" + Esc(" and SOURCENAME='" + source + "'")));

            // The detail form is opened for its source through SOURCEID.
            string form = "ParameterSet/CodeSourceDetailInfo.aspx?handle=add&SOURCEID=" + id;
            // The form shows the source it was opened for.
            Assert.Contains(source, web.Get(form));
            Assert.Contains("<script>reloadParent(", Enter(web, form, "tbSOURCEDETAIL", detail));
            // A repeated detail under the same source is refused.
            Assert.Contains("市场来源细类不允许重复", Enter(web, form, "tbSOURCEDETAIL", detail));
            string detailId = Convert.ToString(WebSession.Scalar("SELECT SOURCEDETAILID FROM code_source_detail WHERE SOURCEID = @p0", id));
            // The detail grid row reads "0", the source name, then the detail.
            Assert.Equal("{rows:[{id:\"" + detailId + "\",data:[\"0\",\"" + source + "\",\"" + detail + "\"]}]}",
                web.Data("ParameterSet/CodeSourceSetGridSource_2.aspx?handle=list&cur_page=1&show_page=30&hid_strSel=" + Esc(" and SOURCEID='" + id + "'")));

            // Deleting a source that still has a detail is refused. The message is the same one
            // the vessel delete gives.
            Assert.Contains("请先删除相关的航线信息", web.PostBack("ParameterSet/CodeSourceSet.aspx", list, "btDel", new Dictionary<string, string> { { "hid_id", id } }));
            // btDel2, with the detail's id in hid_id2, deletes the detail first.
            web.PostBack("ParameterSet/CodeSourceSet.aspx", list, "btDel2", new Dictionary<string, string> { { "hid_id2", detailId } });
            // With no detail left, the same source delete goes through.
            web.PostBack("ParameterSet/CodeSourceSet.aspx", list, "btDel", new Dictionary<string, string> { { "hid_id", id } });
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_source WHERE SOURCEID = @p0", id)));
        }

        // CodeSourceSetGridSource and _2: a search for two sources (two details), shown a row a page, lists the second on the
        // second page, its condition kept as one term beside the page's own NOT IN
        [Fact]
        public void SourcesAndDetailsOfASearchForTwoListedOnePerPage()
        {
            var web = WebSession.Admin();
            // u is shared by both source names, so a and b differ only in their last letter.
            string u = WebSession.Unique("来源"), id = Guid.NewGuid().ToString("N"), other = Guid.NewGuid().ToString("N");
            string a = u + "A", b = u + "B", detailA = Guid.NewGuid().ToString(), detailB = Guid.NewGuid().ToString();
            // GID and SOURCEID are given the same value for each source.
            WebSession.Execute("INSERT INTO code_source (GID, SOURCEID, SOURCENAME) VALUES (@p0, @p0, @p1), (@p2, @p2, @p3)", id, a, other, b);
            // Both details belong to source id. Their texts are a and b.
            WebSession.Execute("INSERT INTO code_source_detail (GID, SOURCEDETAILID, SOURCEID, SOURCEDETAIL) VALUES (@p0, @p0, @p1, @p2), (@p3, @p3, @p1, @p4)", detailA, id, a, detailB, b);
            string second = web.Data("ParameterSet/CodeSourceSetGridSource.aspx?handle=list&cur_page=2&show_page=1&strSel=" + Esc(" and SOURCENAME='" + b + "' or SOURCENAME='" + a + "'"));
            // Page 2 of the two-source search holds only source b (other), with its empty second
            // cell.
            Assert.Equal("{rows:[{id:\"" + other + "\",data:[\"" + b + "\",\"\"]}]}", second);
            second = web.Data("ParameterSet/CodeSourceSetGridSource_2.aspx?handle=list&cur_page=2&show_page=1&hid_strSel=" + Esc(" and SOURCEDETAIL='" + b + "' or SOURCEDETAIL='" + a + "'"));
            // Worked example: detailB sits under source id, named a, so its row reads "0", a (the
            // source name), b (its own text).
            Assert.Equal("{rows:[{id:\"" + detailB + "\",data:[\"0\",\"" + a + "\",\"" + b + "\"]}]}", second);
        }

        [Fact]
        public void StorageAreasAddedThroughTheFormListedAndDeleted()
        {
            string list;
            var web = FromMenu("ParameterSet/CodeWmsStorageAreaSetList.aspx", out list);
            // The storage area list binds its grid through handle=list.
            Assert.Contains("CodeWmsStorageAreaSetListGridSource.aspx?handle=list", list);
            string code = WebSession.Unique("A"), name = WebSession.Unique("一号库区");
            // The same add URL serves both the save and the repeat attempt.
            string form = "ParameterSet/CodeWmsStorageAreaSet.aspx?handle=add";
            // This form saves through its ibEnter image button rather than hdEnter. cbISENABLE on
            // later shows as 是 (yes).
            Assert.Contains("<script>reloadParent(", Click(web, form, "ibEnter", "hd_comboSTORAGENAME", "一号仓库", "tbAREACODE", code, "tbAREANAME", name, "tbACREAGE", "120", "cbISENABLE", "on"));
            // A repeated area code is refused even with a new name.
            Assert.Contains("代码不允许重复", Click(web, form, "ibEnter", "hd_comboSTORAGENAME", "一号仓库", "tbAREACODE", code, "tbAREANAME", name + "2"));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM wms_storage_area WHERE AREACODE = @p0", code));
            // Row cells: warehouse, code, name, ACREAGE 120 as 120.0000, and enabled as 是.
            Assert.Equal("{rows:[{id:\"" + gid + "\",data:[\"一号仓库\",\"" + code + "\",\"" + name + "\",\"120.0000\",\"是\"]}]}",
                web.Data("ParameterSet/CodeWmsStorageAreaSetListGridSource.aspx?handle=list&cur_page=1&show_page=30&AREANAME=" + Esc(name)));

            // Deleted through the edit form's ibDel button.
            Click(web, "ParameterSet/CodeWmsStorageAreaSet.aspx?handle=edit&id=" + gid, "ibDel");
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM wms_storage_area WHERE GID = @p0", gid)));
        }

        [Fact]
        public void ExchangeRateFormAddsARateByCurrencyCodeChangesAndDeletesIt()
        {
            var web = WebSession.Admin();
            string currency = Guid.NewGuid().ToString(), code = WebSession.Unique("K", 6);
            // A currency made for this test. The rate form refers to it by its code.
            WebSession.Execute("INSERT INTO code_currency (GID, CODENAME, NAME, DESCRIPTION, DEFAULTRATE) VALUES (@p0, @p1, N'港币', 'HK Dollar', 0.9)", currency, code);
            // hd_comboCURRENCY posts the code. ddlTYPE shipping, start and end dates go with the
            // value 0.91.
            Assert.Contains("<script>reloadParent(", Click(web, "ParameterSet/ExchangeRateInfo.aspx?handle=add", "ibEnter", "hd_comboCURRENCY", code, "tbVALUE", "0.91", "ddlTYPE", "shipping",
                "tbSTARTTIME", "2026-01-01", "tbENDTIME", "2026-12-31"));
            // The rate's CURRENCYID is the currency's GID, found from the code that was posted.
            string rate = Convert.ToString(WebSession.Scalar("SELECT GID FROM currency_exchange WHERE CURRENCYID = @p0", currency));
            Assert.Equal("shipping", WebSession.Scalar("SELECT TYPE FROM currency_exchange WHERE GID = @p0", rate));

            string edit = "ParameterSet/ExchangeRateInfo.aspx?handle=edit&id=" + rate;
            // Prefix match, so a stored value shown with more decimals such as 0.9100 still
            // passes.
            Assert.Contains("value=\"0.91", web.Get(edit));
            // The end date is posted empty, and the value changes to 0.92.
            Click(web, edit, "ibEnter", "hd_comboCURRENCY", code, "tbVALUE", "0.92", "ddlTYPE", "shipping", "tbSTARTTIME", "2026-01-01", "tbENDTIME", "");
            Assert.Equal(0.92m, Convert.ToDecimal(WebSession.Scalar("SELECT VALUE FROM currency_exchange WHERE GID = @p0", rate)));
            // The cleared end date is stored as NULL and comes back as DBNull.Value.
            Assert.Equal(DBNull.Value, WebSession.Scalar("SELECT ENDTIME FROM currency_exchange WHERE GID = @p0", rate));

            // its copy button keeps the fields for a new rate, saved beside the first
            string copy = web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "ibFullAdd.x", "1" }, { "ibFullAdd.y", "1" } });
            // Saving from the copy page adds a second rate for the same currency, with value 0.93
            // and a new start date.
            Assert.Contains("<script>reloadParent(", web.PostBack(edit, copy, "", new Dictionary<string, string> { { "ibEnter.x", "1" }, { "ibEnter.y", "1" },
                { "hd_comboCURRENCY", code }, { "tbVALUE", "0.93" }, { "ddlTYPE", "shipping" }, { "tbSTARTTIME", "2027-01-01" } }));
            // GID <> rate picks the copy, so the first rate is left as it was.
            Assert.Equal(0.93m, Convert.ToDecimal(WebSession.Scalar("SELECT VALUE FROM currency_exchange WHERE CURRENCYID = @p0 AND GID <> @p1", currency, rate)));

            // The edit form's ibDel button deletes the first rate.
            Click(web, edit, "ibDel");
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM currency_exchange WHERE GID = @p0", rate)));
        }

        [Fact]
        public void SettlementModesAddedChangedAndDeletedThroughTheEditedGrid()
        {
            string page;
            var web = FromMenu("ParameterSet/CodeStlmodeSet.aspx", out page);
            // This screen's grid source uses read=1 rather than handle=list.
            Assert.Contains("CodeStlmodeSetGridSource.aspx?read=1", page);
            // The row's GID is chosen here, since the edited grid sends its rows with their ids.
            string gid = Guid.NewGuid().ToString(), code = WebSession.Unique("S", 8), name = WebSession.Unique("信用证");
            // Cells: GID, code, name and an empty finance code.
            SaveGrid(web, "ParameterSet/CodeStlmodeSet.aspx", GridJson("JsonCodeStlmodeSetGroupEntity", "JsonCodeStlmodeSetEntities", "JsonCodeStlmodeSetEntity", "CodeStlmodeSet", new[] { gid, code, name, "" }));
            // The read=1 grid answers XML rows with one cell per column.
            Assert.Contains("<row id=\"" + gid + "\"><cell>" + code + "</cell><cell>" + name + "</cell><cell></cell></row>", web.Data("ParameterSet/CodeStlmodeSetGridSource.aspx?read=1"));

            // the finance screen changes only the finance code of the same rows
            Assert.Contains("CodeStlmodeSetGridSource.aspx?read=1", web.Get("ParameterSet/ATCodeStlmodeSet.aspx"));
            // The finance screen saves the same row with the finance code 1001.
            SaveGrid(web, "ParameterSet/ATCodeStlmodeSet.aspx", GridJson("JsonCodeStlmodeSetGroupEntity", "JsonCodeStlmodeSetEntities", "JsonCodeStlmodeSetEntity", "CodeStlmodeSet", new[] { gid, code, name, "1001" }));
            // read=recover answers one row's cells joined by commas.
            Assert.Equal(gid + "," + code + "," + name + ",1001", web.Data("ParameterSet/CodeStlmodeSetGridSource.aspx?read=recover&gid=" + gid));
            // A later save from the first screen changes the name and still sends the finance
            // code.
            SaveGrid(web, "ParameterSet/CodeStlmodeSet.aspx", GridJson("JsonCodeStlmodeSetGroupEntity", "JsonCodeStlmodeSetEntities", "JsonCodeStlmodeSetEntity", "CodeStlmodeSet", new[] { gid, code, name + "X", "1001" }));
            Assert.Equal(name + "X", WebSession.Scalar("SELECT STLNAME FROM code_stlmode WHERE GID = @p0", gid));

            // read=delete answers "1" for a row it removed.
            Assert.Equal("1", web.Data("ParameterSet/CodeStlmodeSetGridSource.aspx?read=delete&gid=" + gid));
            // A second delete of the same GID answers "-3".
            Assert.Equal("-3", web.Data("ParameterSet/CodeStlmodeSetGridSource.aspx?read=delete&gid=" + gid));
        }

        [Fact]
        public void BankAccountsListedByBankNameAndGivenTheirFinanceCode()
        {
            string page;
            var web = FromMenu("ParameterSet/ATSysBankSet.aspx", out page);
            Assert.Contains("ATSysBankSetGridSource.aspx?read=1", page);
            // The bank name is run-unique, so the codename filter leaves this single row.
            string gid = Guid.NewGuid().ToString(), bank = WebSession.Unique("招商银行");
            // LINKID ties the bank to the company whose name the grid shows.
            WebSession.Execute("INSERT INTO sys_bank (GID, LINKID, BANKNAME, ACCOUNT, CURRENCY) VALUES (@p0, 'C0000000-0000-0000-0000-000000000001', @p1, '6225001', 'RMB')", gid, bank);
            // The whole XML document is compared: company name, bank, account, currency and an
            // empty finance code.
            Assert.Equal("<?xml version=\"1.0\" encoding=\"UTF-8\"?><rows><row id=\"" + gid + "\"><cell>演示公司</cell><cell>" + bank + "</cell><cell>6225001</cell><cell>RMB</cell><cell></cell></row></rows>",
                web.Data("ParameterSet/ATSysBankSetGridSource.aspx?read=1&codename=" + Esc(bank)));

            // Cells: GID, company name, bank, account, currency, finance code 100201.
            SaveGrid(web, "ParameterSet/ATSysBankSet.aspx", GridJson("JsonSysBankGroupEntity", "JsonSysBankEntities", "JsonSysBankEntity", "SysBank", new[] { gid, "演示公司", bank, "6225001", "RMB", "100201" }));
            // Recover reads back all six values in the same order.
            Assert.Equal(gid + ",演示公司," + bank + ",6225001,RMB,100201", web.Data("ParameterSet/ATSysBankSetGridSource.aspx?read=recover&gid=" + gid));
        }

        [Fact]
        public void DepartmentsListedByNameAndGivenTheirFinanceCode()
        {
            string page;
            var web = FromMenu("ParameterSet/ATSysDeptSet.aspx", out page);
            Assert.Contains("ATSysDeptSetGridSource.aspx?read=1", page);
            string gid = Guid.NewGuid().ToString(), dept = WebSession.Unique("财务部");
            // LINKID ties the department to the company whose name the grid shows first.
            WebSession.Execute("INSERT INTO sys_dept (GID, DEPTNAME, LINKID) VALUES (@p0, @p1, 'C0000000-0000-0000-0000-000000000001')", gid, dept);
            // Cells: company name, department name and an empty finance code.
            Assert.Contains("<row id=\"" + gid + "\"><cell>演示公司</cell><cell>" + dept + "</cell><cell></cell></row>", web.Data("ParameterSet/ATSysDeptSetGridSource.aspx?read=1&codename=" + Esc(dept)));

            SaveGrid(web, "ParameterSet/ATSysDeptSet.aspx", GridJson("JsonSysDeptGroupEntity", "JsonSysDeptEntities", "JsonSysDeptEntity", "SysDept", new[] { gid, "演示公司", dept, "D01" }));
            // The finance code posted in the grid is stored as FINANCESOFTCODE.
            Assert.Equal("D01", WebSession.Scalar("SELECT FINANCESOFTCODE FROM sys_dept WHERE GID = @p0", gid));
            // Recovering a GID that was never stored answers "-3".
            Assert.Equal("-3", web.Data("ParameterSet/ATSysDeptSetGridSource.aspx?read=recover&gid=" + Guid.NewGuid()));
        }

        [Fact]
        public void CustomersListedByNameGivenTheirReceivableAndPayableCodesAndDeleted()
        {
            string page;
            var web = FromMenu("ParameterSet/CRMClient.aspx", out page);
            Assert.Contains("ATClientSetGridSource.aspx?read=1", page);
            string gid = Guid.NewGuid().ToString(), code = WebSession.Unique("KH"), name = WebSession.Unique("远洋贸易");
            // DESCRIPTION is the customer's full name cell in the grid.
            WebSession.Execute("INSERT INTO info_client (GId, CODENAME, SHORTNAME, DESCRIPTION) VALUES (@p0, @p1, @p2, 'Ocean Trading')", gid, code, name);
            // Cells: code, short name, description, then two empty finance codes.
            Assert.Equal("<?xml version=\"1.0\" encoding=\"UTF-8\"?><rows><row id=\"" + gid + "\"><cell>" + code + "</cell><cell>" + name + "</cell><cell>Ocean Trading</cell><cell></cell><cell></cell></row></rows>",
                web.Data("ParameterSet/ATClientSetGridSource.aspx?read=1&codename=" + Esc(name)));

            // The two finance codes saved are 1122.01 and 2202.01, the receivable and payable
            // codes of the test's name.
            SaveGrid(web, "ParameterSet/CRMClient.aspx", GridJson("JsonCRMClientGroupEntity", "JsonCRMClientEntities", "JsonCRMClientEntity", "CRMClient", new[] { gid, code, name, "Ocean Trading", "1122.01", "2202.01" }));
            Assert.Equal(gid + "," + code + "," + name + ",Ocean Trading,1122.01,2202.01", web.Data("ParameterSet/ATClientSetGridSource.aspx?read=recover&gid=" + gid));
            // Delete answers "1", and a repeat answers "-3", the same codes as the other edited
            // grids.
            Assert.Equal("1", web.Data("ParameterSet/ATClientSetGridSource.aspx?read=delete&gid=" + gid));
            Assert.Equal("-3", web.Data("ParameterSet/ATClientSetGridSource.aspx?read=delete&gid=" + gid));
        }

        [Fact]
        public void UsersFinanceCodesListedAndRecovered()
        {
            var web = WebSession.Admin();
            // Read once and checked below for both its start and one row.
            string grid = web.Data("ParameterSet/ATUserSetGridSource.aspx?read=1");
            // The admin's user_baseinfo GID, which the grid uses as the row id.
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM user_baseinfo WHERE USERID = 'U0000000-0000-0000-0000-000000000001'"));
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"UTF-8\"?><rows><row id=", grid);
            // Cells: login, display name, empty finance code.
            Assert.Contains("<row id=\"" + gid + "\"><cell>admin</cell><cell>管理员</cell><cell></cell></row>", grid);
            Assert.Equal(gid + ",admin,管理员,", web.Data("ParameterSet/ATUserSetGridSource.aspx?read=recover&gid=" + gid));
            // A request without read answers "-2".
            Assert.Equal("-2", web.Data("ParameterSet/ATUserSetGridSource.aspx"));
        }

        [Fact]
        public void AccountItemsAddedChangedRecoveredAndDeletedThroughTheEditedGrid()
        {
            string page;
            var web = FromMenu("ParameterSet/ATCwAccitemsSet.aspx", out page);
            Assert.Contains("ATCwAccitemsSetGridSource.aspx?read=1", page);
            // A run-unique account code beginning with 6601.
            string gid = Guid.NewGuid().ToString(), acc = WebSession.Unique("6601", 10);
            // Cells: GID, code, name, direction 借 (debit), five true/false flags and the category
            // 费用.
            string[] row = { gid, acc, "销售费用", "借", "false", "true", "false", "false", "false", "费用" };
            SaveGrid(web, "ParameterSet/ATCwAccitemsSet.aspx", GridJson("JsonATCwAccitemsSetGroupEntity", "JsonATCwAccitemsSetEntities", "JsonATCwAccitemsSetEntity", "ATCwAccitemsSet", row));
            // Worked example: flags posted as false, true, false, false, false read back as
            // 0,1,0,0,0.
            Assert.Equal(gid + "," + acc + ",销售费用,借,0,1,0,0,0,费用", web.Data("ParameterSet/ATCwAccitemsSetGridSource.aspx?read=recover&gid=" + gid));
            Assert.Contains("<row id=\"" + gid + "\"><cell>" + acc + "</cell><cell>销售费用</cell>", web.Data("ParameterSet/ATCwAccitemsSetGridSource.aspx?read=1"));

            // Name and direction change, and the same GID makes the save an update.
            row[2] = "营业费用";
            row[3] = "贷";
            SaveGrid(web, "ParameterSet/ATCwAccitemsSet.aspx", GridJson("JsonATCwAccitemsSetGroupEntity", "JsonATCwAccitemsSetEntities", "JsonATCwAccitemsSetEntity", "ATCwAccitemsSet", row));
            // The flags are unchanged by the second save.
            Assert.Equal(gid + "," + acc + ",营业费用,贷,0,1,0,0,0,费用", web.Data("ParameterSet/ATCwAccitemsSetGridSource.aspx?read=recover&gid=" + gid));
            Assert.Equal("1", web.Data("ParameterSet/ATCwAccitemsSetGridSource.aspx?read=delete&gid=" + gid));
            // The row is gone from cw_accitems after read=delete.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM cw_accitems WHERE GID = @p0", gid)));
        }

        [Fact]
        public void KeyValuesOfAKeyTypeAddedListedAndDeleted()
        {
            string page;
            var web = FromMenu("ParameterSet/CrmKeyCodeSet.aspx", out page);
            // The key type dropdown offers 客户拜访方式 (customer visit method).
            Assert.Contains("<option value=\"客户拜访方式\">客户拜访方式</option>", page);
            // handle=add answers a new row, whose id is taken from the XML.
            string id = web.Data("ParameterSet/CrmKeyCodeSetGridSource.aspx?handle=add");
            // Cuts the 36 characters after <row id=" (9 characters), the length of a hyphenated
            // GUID.
            id = id.Substring(id.IndexOf("<row id=\"") + 9, 36);
            string value = WebSession.Unique("电话拜访");
            // Fields as the page's script posts them: keyid, keytype and keycalue.
            string json = "[{\"keyid\":\"" + id + "\",\"keytype\":\"客户拜访方式\",\"keycalue\":\"" + value + "\"}]";
            // h_post=1 and the chosen key type go with the rows.
            web.PostBack("ParameterSet/CrmKeyCodeSet.aspx", page, "", new Dictionary<string, string> { { "recvContainer", json }, { "h_post", "1" }, { "ddlKEYTYPE", "客户拜访方式" } });
            // The list for that key type shows the row: "0", then the value.
            Assert.Contains("<row id=\"" + id + "\"><cell>0</cell><cell>" + value + "</cell></row>", web.Data("ParameterSet/CrmKeyCodeSetGridSource.aspx?handle=list&keytype=" + Esc("客户拜访方式")));
            // the forms' key value picker offers it
            Assert.Contains("<option value=\"" + value + "\">" + value + "</option>", web.Data("FeeCodes/TcodeTradeType.aspx?mask=a&pos=0&keytype=" + Esc("客户拜访方式")));

            // handle=delete takes gids and answers "1".
            Assert.Equal("1", web.Data("ParameterSet/CrmKeyCodeSetGridSource.aspx?handle=delete&gids=" + id));
            Assert.DoesNotContain(id, web.Data("ParameterSet/CrmKeyCodeSetGridSource.aspx?handle=list&keytype=" + Esc("客户拜访方式")));
        }

        [Fact]
        public void NumberingRuleOfABusinessSavedAndShownAgain()
        {
            string page;
            var web = FromMenu("ParameterSet/CodeRuleSet.aspx", out page);
            // The screen opens on rule type 1, 海运出口 (sea export).
            Assert.Contains("<option selected=\"selected\" value=\"1\">海运出口</option>", page);
            // The rule name dropdown offers 分提单号 (house bill number).
            Assert.Contains("value=\"分提单号\">分提单号</option>", page);
            // The existing rule is deleted, so the first save below inserts.
            WebSession.Execute("DELETE FROM code_rule WHERE RULETYPE = 1 AND RULENAME = N'分提单号'");
            // Rule content HBL, date YYYYMM, a 4-digit year and length 5, submitted through
            // ibEnter.
            var fields = new Dictionary<string, string> { { "ddlRULETYPE", "1" }, { "ddlRULENAME", "分提单号" }, { "tbRULECONTENT", "HBL" }, { "ddlRULEDATE", "YYYYMM" },
                { "ddlRULEYEAR", "4" }, { "tbRULENOLENGTH", "5" }, { "cbISSTARTUSING", "on" }, { "ibEnter.x", "1" }, { "ibEnter.y", "1" } };
            // 成功提交 means submitted successfully.
            Assert.Contains("成功提交", web.PostBack("ParameterSet/CodeRuleSet.aspx", page, "", fields));
            // RULENOLENGTH is compared as text, "5".
            Assert.Equal("5", WebSession.Scalar("SELECT RULENOLENGTH FROM code_rule WHERE RULETYPE = 1 AND RULENAME = N'分提单号'"));

            // the screen opens on the saved rule, which a second save changes
            string shown = web.Get("ParameterSet/CodeRuleSet.aspx");
            // The screen shows the saved length when opened again.
            Assert.Contains("value=\"5\"", shown);
            fields["tbRULENOLENGTH"] = "6";
            Assert.Contains("成功提交", web.PostBack("ParameterSet/CodeRuleSet.aspx", shown, "", fields));
            // Exactly one row with length 6, so the second save changed the rule instead of adding
            // one.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_rule WHERE RULETYPE = 1 AND RULENAME = N'分提单号' AND RULENOLENGTH = '6'")));
        }

        [Fact]
        public void FeeTemplatesSavedWithTheirFeesListedAndAFeeDeleted()
        {
            string list;
            var web = FromMenu("ParameterSet/CodeFeeTemplateSet.aspx", out list);
            // The template list binds its grid through handle=list.
            Assert.Contains("CodeFeeTemplateSetGridSource.aspx?handle=list", list);
            string name = WebSession.Unique("出口模板"), form = "ParameterSet/CodeFeeTemplateSetEdit.aspx?handle=add";
            string page = web.Get(form);
            // h_post=2 saves the template header. sel_optype 1 and sel_feetype 1 show as 海运出口 and
            // 收.
            Assert.Contains("保存成功", web.PostBack(form, page, "", new Dictionary<string, string> {
                { "h_post", "2" }, { "sel_optype", "1" }, { "sel_feetype", "1" }, { "txt_name", name }, { "txt_description", "FOB" }, { "txt_remark", "" } }));
            // The template's GID, read by its unique name.
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_fee_template WHERE NAME = @p0", name));
            // Row: "0", business type, fee direction, name, description, creator 管理员.
            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"海运出口\",\"收\",\"" + name + "\",\"FOB\",\"管理员\"",
                web.Data("ParameterSet/CodeFeeTemplateSetGridSource.aspx?handle=list&cur_page=1&show_page=30&hid_sel=" + Esc(" and NAME='" + name + "'")));

            string edit = "ParameterSet/CodeFeeTemplateSetEdit.aspx?handle=edit&id=" + gid, detail = Guid.NewGuid().ToString();
            page = web.Get(edit);
            // The edit page shows the template's name.
            Assert.Contains("value=\"" + name + "\"", page);
            // One fee in the JSON the page keeps in h_feecache: id, type, name, customer, client,
            // unit, price, currency, rate, remark, sort.
            string fees = "[{\"id\":\"" + detail + "\",\"type\":\"1\",\"fname\":\"海运费\",\"cust\":\"\",\"client\":\"委托单位\",\"unit\":\"TEU\",\"price\":\"1200\",\"cur\":\"USD\",\"exchange\":\"6.5\",\"remark\":\"\",\"sort\":\"1\"}]";
            // h_post=1 saves the cached fees into the template.
            Assert.Contains("保存成功", web.PostBack(edit, page, "", new Dictionary<string, string> { { "h_post", "1" }, { "h_feecache", fees } }));
            // Detail row: "0", fee, client, empty customer, unit, price 1200.0000, currency, rate
            // 6.5000, empty remark, sort 1.
            Assert.Equal("{rows:[{id:\"" + detail + "\",data:[\"0\",\"海运费\",\"委托单位\",\"\",\"TEU\",\"1200.0000\",\"USD\",\"6.5000\",\"\",\"1\"]}]}",
                web.Data("ParameterSet/CodeFeeTemplateSetGridSource.aspx?handle=detaillist&cur_page=1&show_page=30&id=" + gid));

            // handle=deletedetail removes one fee and answers "1".
            Assert.Equal("1", web.Data("ParameterSet/CodeFeeTemplateSetGridSource.aspx?handle=deletedetail&detailid=" + detail));
            Assert.Equal("{rows:[]}", web.Data("ParameterSet/CodeFeeTemplateSetGridSource.aspx?handle=detaillist&cur_page=1&show_page=30&id=" + gid));
        }

        [Fact]
        public void FeeTemplateFeeSavedWithCommasAndColonsInItsRemark()
        {
            var web = WebSession.Admin();
            string name = WebSession.Unique("出口模板"), form = "ParameterSet/CodeFeeTemplateSetEdit.aspx?handle=add";
            // Only the header is saved. The answer is not checked here.
            web.PostBack(form, web.Get(form), "", new Dictionary<string, string> { { "h_post", "2" }, { "sel_optype", "1" }, { "sel_feetype", "1" }, { "txt_name", name } });
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_fee_template WHERE NAME = @p0", name)), detail = Guid.NewGuid().ToString();
            // The remark holds commas and colons, both carried inside the fee JSON.
            string edit = "ParameterSet/CodeFeeTemplateSetEdit.aspx?handle=edit&id=" + gid, remark = "FOB, cut-off 10:30, per TEU";
            string fees = "[{\"id\":\"" + detail + "\",\"type\":\"1\",\"fname\":\"海运费\",\"cust\":\"\",\"client\":\"委托单位\",\"unit\":\"TEU\",\"price\":\"1200\",\"cur\":\"USD\",\"exchange\":\"6.5\",\"remark\":\"" + remark + "\",\"sort\":\"1\"}]";
            Assert.Contains("保存成功", web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "h_post", "1" }, { "h_feecache", fees } }));
            // The remark is stored unchanged, with commas and colons intact.
            Assert.Equal(remark, WebSession.Scalar("SELECT REMARK FROM code_fee_templatedetail WHERE GID = @p0", detail));
        }

        [Fact]
        public void FeeTemplatePickerListsTemplatesOfAFeeTypeWithTheirFeesAndDeletesOne()
        {
            var web = WebSession.Admin();
            string gid = Guid.NewGuid().ToString(), detail = Guid.NewGuid().ToString(), name = WebSession.Unique("付费模板");
            // OPTYPE 2 and FEETYPE 2 show as 海运进口 and 付费.
            WebSession.Execute("INSERT INTO code_fee_template (GID, OPTYPE, FEETYPE, NAME, DESCRIPTION, CREATEUSER, CREATETIME) VALUES (@p0, 2, 2, @p1, 'CIF', 'U0000000-0000-0000-0000-000000000001', GETDATE())", gid, name);
            // One fee detail under the template, with CLIENT 3 and FEETYPE '2'.
            WebSession.Execute("INSERT INTO code_fee_templatedetail (GID, TEMPLATEID, FEENAME, CLIENT, UNIT, UNITPRICE, CURRENCY, EXCHANGERATE, SORT, FEETYPE, CREATEUSER) VALUES (@p0, @p1, N'码头费', 3, N'单票', 300, 'RMB', 1, 1, '2', 'U0000000-0000-0000-0000-000000000001')", detail, gid);

            // templatelist shows every template, with the business type and fee direction as
            // words.
            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"海运进口\",\"付费\",\"" + name + "\",\"CIF\",\"管理员\"", web.Data("ParameterSet/FeeTemplateGridSource.aspx?handle=templatelist&cur_page=1&show_page=500"));
            // poptemplate with type=2 lists the payable template.
            Assert.Contains("{id:\"" + gid + "\"", web.Data("ParameterSet/FeeTemplateGridSource.aspx?handle=poptemplate&type=2&cur_page=1&show_page=500"));
            // type=1 leaves it out.
            Assert.DoesNotContain(gid, web.Data("ParameterSet/FeeTemplateGridSource.aspx?handle=poptemplate&type=1&cur_page=1&show_page=500"));
            // The detail list shows the fee by name.
            Assert.Contains("{id:\"" + detail + "\",data:[\"0\",\"码头费\"", web.Data("ParameterSet/FeeTemplateGridSource.aspx?handle=detaillist&cur_page=1&show_page=30&id=" + gid));

            // handle=deletetemplate answers "1".
            Assert.Equal("1", web.Data("ParameterSet/FeeTemplateGridSource.aspx?handle=deletetemplate&id=" + gid));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_fee_template WHERE GID = @p0", gid)));
            // The template's details are deleted with it.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_fee_templatedetail WHERE TEMPLATEID = @p0", gid)));
        }

        // CodeFeeTemplateSetGridSource: a search for two templates keeps to the user's data range (a user who sees his company's
        // templates, not the branch's) and the picker's fee type (the receivable template, not the payable one)
        [Fact]
        public void FeeTemplateSearchForTwoKeepsToTheUsersCompanyAndThePickersFeeType()
        {
            string branch = WebSession.Unique("收费模板"), own = WebSession.Unique("付费模板"), gidBranch = Guid.NewGuid().ToString(), gidOwn = Guid.NewGuid().ToString();
            // The branch template belongs to company …0308… with FEETYPE 1. The own template
            // belongs to the demo company with FEETYPE 2.
            WebSession.Execute("INSERT INTO code_fee_template (GID, OPTYPE, FEETYPE, NAME, DESCRIPTION, CREATEUSER, CORPID, CREATETIME) VALUES (@p0, 1, 1, @p1, 'FOB', 'U0000000-0000-0000-0000-000000000001', 'C0000000-0000-0000-0308-000000000001', GETDATE()), (@p2, 1, 2, @p3, 'FOB', 'U0000000-0000-0000-0000-000000000001', 'C0000000-0000-0000-0000-000000000001', GETDATE())", gidBranch, branch, gidOwn, own);
            // A bare OR between the two names. The filters of this screen must still apply to
            // both.
            string search = Esc(" and NAME='" + branch + "' or NAME='" + own + "'");
            // A user made by the other test class for module modCodeFeeTemplateSet.
            var web = BillFormsListsAndViewsTests.UserWithoutDepartment(WebSession.Unique("ft", 6), "modCodeFeeTemplateSet", 1, 1);
            string list = web.Data("ParameterSet/CodeFeeTemplateSetGridSource.aspx?handle=list&cur_page=1&show_page=30&hid_sel=" + search);
            // Only the template of the user's company is listed.
            Assert.Contains("{id:\"" + gidOwn + "\"", list);
            Assert.DoesNotContain(gidBranch, list);
            // handle=page counts one row for the same search.
            Assert.Equal("1", web.Data("ParameterSet/CodeFeeTemplateSetGridSource.aspx?handle=page&hid_sel=" + search));

            // The admin's picker for fee type 1.
            string picker = WebSession.Admin().Data("ParameterSet/CodeFeeTemplateSetGridSource.aspx?handle=poptemplate&type=1&cur_page=1&show_page=30&hid_sel=" + search);
            // The receivable (type 1) branch template is offered, and the payable one is not.
            Assert.Contains("{id:\"" + gidBranch + "\"", picker);
            Assert.DoesNotContain(gidOwn, picker);
        }

        [Fact]
        public void BranchSeaExportDefaultsSavedAndOfferedToTheBookingForms()
        {
            string page;
            var web = FromMenu("ParameterSet/PreferencesSet.aspx", out page);
            // the screen also writes its login setting into src/vote.xml: the test leaves the file as it found it
            string vote = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../src/vote.xml");
            // The file's bytes, or null when it does not exist.
            byte[] kept = System.IO.File.Exists(vote) ? System.IO.File.ReadAllBytes(vote) : null;
            try
            {
                SaveBranchDefaults(web, page);
            }
            finally
            {
                // The file is put back only when it existed. One created by the save is left in
                // place.
                if (kept != null) System.IO.File.WriteAllBytes(vote, kept);
            }
        }

        private static void SaveBranchDefaults(WebSession web, string page)
        {
            // The load port name is run-unique, so the count below finds only this branch's row.
            string port = WebSession.Unique("SHANGHAI ");
            // DEMO is the branch. Port, freight term, service and weight kind are posted along
            // with two check boxes.
            var fields = new Dictionary<string, string> { { "hd_comboSubCompanyID", "DEMO" }, { "hd_comboPORTLOADID", "CNSHA" }, { "hd_comboPORTLOAD", port },
                { "hd_comboBLFRT", "FREIGHT PREPAID" }, { "hd_comboSERVICE", "CY-CY" }, { "hd_kgs", "净重" }, { "chkIsShowRemember", "on" }, { "cbISCGOL", "on" },
                { "ibEnter.x", "1" }, { "ibEnter.y", "1" } };
            Assert.Contains("成功提交", web.PostBack("ParameterSet/PreferencesSet.aspx", page, "", fields));
            // The adapter joins the branch's defaults with &&: port, freight term, service, weight
            // kind, then two flags as True and False.
            Assert.Equal(port + "&&FREIGHT PREPAID&&CY-CY&&净重&&True&&False", web.Data("FeeCodes/SubCompSeaeDefAdapter.aspx?CORPID=DEMO"));

            // saved again, the branch keeps one row of defaults
            fields["hd_comboSERVICE"] = "CFS-CFS";
            // The same page is posted again with only the service changed.
            Assert.Contains("成功提交", web.PostBack("ParameterSet/PreferencesSet.aspx", page, "", fields));
            Assert.Equal(port + "&&FREIGHT PREPAID&&CFS-CFS&&净重&&True&&False", web.Data("FeeCodes/SubCompSeaeDefAdapter.aspx?CORPID=DEMO"));
            // Still one defaults row for the port: the branch's row was updated.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM subcomp_seae_def WHERE PORTLOAD = @p0", port)));
        }

        [Fact]
        public void FinanceSettingsSavedIntoTheOneSettingsRow()
        {
            string page;
            var web = FromMenu("ParameterSet/CwDesignSet.aspx", out page);
            // A run-unique voucher word, so its readback proves this save.
            string word = WebSession.Unique("转", 6);
            // rblFSOFTCODE and rblAMCODE are radio choices. AR and AP are 1122 and 2202.
            var fields = new Dictionary<string, string> { { "rblFSOFTCODE", "2" }, { "tbTVW", word }, { "tbBPVW", "付" }, { "tbBRTW", "收" }, { "tbAFFIXNO", "3" },
                { "rblAMCODE", "2" }, { "tbAR", "1122" }, { "tbAP", "2202" }, { "ibEnter.x", "1" }, { "ibEnter.y", "1" } };
            // 操作成功 means the operation succeeded.
            Assert.Contains("操作成功", web.PostBack("ParameterSet/CwDesignSet.aspx", page, "", fields));
            // cw_design holds a single row.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM cw_design")));
            Assert.Equal(word, WebSession.Scalar("SELECT TVW FROM cw_design"));
            Assert.Equal("1122", WebSession.Scalar("SELECT AR FROM cw_design"));

            // opened again, the screen shows the saved row, and a second save changes it
            page = web.Get("ParameterSet/CwDesignSet.aspx");
            // Opened again, the screen shows the saved word.
            Assert.Contains("value=\"" + word + "\"", page);
            fields["tbAFFIXNO"] = "4";
            Assert.Contains("操作成功", web.PostBack("ParameterSet/CwDesignSet.aspx", page, "", fields));
            // AFFIXNO is read back as 4 after the second save.
            Assert.Equal("4", Convert.ToString(WebSession.Scalar("SELECT AFFIXNO FROM cw_design")));
            // Still one row after the second save.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM cw_design")));
        }

        [Fact]
        public void UsersDataRangesSetPerModuleAndAUserRequiredFirst()
        {
            string page;
            var web = FromMenu("ParameterSet/UserAuthorityRangeSet.aspx", out page);
            // Saving with no user chosen is refused with 请先选择要设置权限的用户 (choose a user first).
            Assert.Contains("请先选择要设置权限的用户", web.PostBack("ParameterSet/UserAuthorityRangeSet.aspx", page, "", new Dictionary<string, string> { { "ibEnter.x", "1" }, { "ibEnter.y", "1" } }));

            string user = Guid.NewGuid().ToString(), code = WebSession.Unique("u", 10), module = Guid.NewGuid().ToString(), description = WebSession.Unique("模块");
            // [user] is bracketed because USER is a reserved word in SQL Server.
            WebSession.Execute("INSERT INTO [user] (GID, CODENAME, SHOWNAME, ISDELETED, ISDISABLE) VALUES (@p0, @p1, N'操作员', 0, 0)", user, code);
            // The module's NAME is "mod" + code, which the view lookup below uses.
            WebSession.Execute("INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, ISDELETE) VALUES (@p0, @p1, @p2, 0)", module, "mod" + code, description);
            // the list keys a module by the user's range row of it (AUTHORITYID), as a new user gets one per module
            WebSession.Execute("INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES (@p0, @p1, @p2, 4, 4)", Guid.NewGuid().ToString(), user, module);
            page = web.Get("ParameterSet/UserAuthorityRangeSet.aspx");
            // The option text is code, " | ", a space and the display name, so two spaces come
            // before 操作员.
            Assert.Contains("<option value=\"" + user + "\">" + code + " |  操作员</option>", page);

            // the user's modules, each with its visible and operate range; an operate range under the visible one is raised to it
            page = web.PostBack("ParameterSet/UserAuthorityRangeSet.aspx", page, "ListBox1", new Dictionary<string, string> { { "ListBox1", user } });
            // The regex finds the control name of the repeater item that follows the module's
            // description.
            string item = System.Text.RegularExpressions.Regex.Match(page.Substring(page.IndexOf(description)), "name=\"(dllist\\$ctl\\d+)\\$RadioButtonList1\"").Groups[1].Value;
            // Visible range 2 and operate range 0 are posted for this module.
            Assert.Contains("成功提交", web.PostBack("ParameterSet/UserAuthorityRangeSet.aspx", page, "", new Dictionary<string, string> {
                { "ListBox1", user }, { item + "$RadioButtonList1", "2" }, { item + "$RadioButtonList2", "0" }, { "ibEnter.x", "1" }, { "ibEnter.y", "1" } }));
            // The visible range is stored as 2.
            Assert.Equal("2", Convert.ToString(WebSession.Scalar("SELECT VISIBLERANGE FROM VW_User_Authority WHERE USERID = @p0 AND NAME = @p1", user, "mod" + code)));
            // The operate range 0 comes back as 2, raised to the visible range.
            Assert.Equal("2", Convert.ToString(WebSession.Scalar("SELECT OPERATERANGE FROM VW_User_Authority WHERE USERID = @p0 AND NAME = @p1", user, "mod" + code)));
        }

        [Fact]
        public void CodeTableLookupsOfferWhatTheCodeScreensEntered()
        {
            var web = WebSession.Admin();
            string lane = WebSession.Unique("航线"), frt = WebSession.Unique("COLLECT "), service = WebSession.Unique("DOOR-DOOR "), port = WebSession.Unique("PIRAEUS ");
            // Lane code and name are the same value, so the picker option reads "lane | lane".
            Enter(web, "ParameterSet/CodeLanesSetInfo.aspx?handle=add", "tbLANEID", lane, "tbLANE", lane, "hdLANE", lane);
            Enter(web, "ParameterSet/CodeFrtSetInfoEdit.aspx?handle=add", "tbFRT", frt, "tbFRTCNAME", frt);
            Enter(web, "ParameterSet/CodeServiceSetInfo.aspx?handle=add", "tbSERVICE", service);
            // The lane's GID, which the port form takes.
            string laneGid = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_lanes WHERE LANEID = @p0", lane));
            // A discharge port tied to the lane, with EDI code GRPIR.
            Enter(web, "ParameterSet/CodeDisportSetInfo.aspx?handle=add", "tbPORT", port, "tbCNAME", port, "hd_comboLANEGID", laneGid, "tbEDICODE", "GRPIR");
            // The port's PORTID, the option value the port picker shows.
            string portId = Convert.ToString(WebSession.Scalar("SELECT PORTID FROM code_disport WHERE PORT = @p0", port));

            // The lanes picker shows "code | name".
            Assert.Contains("<option value=\"" + lane + "\">" + lane + " | " + lane + "</option>", web.Data("FeeCodes/TCodeLanesAdapter.aspx?mask=A&pos=0"));
            // The freight term picker shows the English name as both value and text.
            Assert.Contains("<option value=\"" + frt + "\">" + frt + "</option>", web.Data("FeeCodes/TCodeFrtAdapter.aspx?mask=C&pos=0"));
            // With pos=1 the answer opens with complete add="true".
            Assert.StartsWith("<?xml version=\"1.0\"?><complete add=\"true\"><option", web.Data("FeeCodes/TcodeServiceAdapter.aspx?mask=D&pos=1"));
            Assert.Contains("<option value=\"" + service + "\">" + service + "</option>", web.Data("FeeCodes/TcodeServiceAdapter.aspx?mask=D&pos=1"));
            // the discharge port picker: the ports from what was typed, a port's lane and its EDI code
            Assert.Equal("<?xml version=\"1.0\"?><complete><option value=\"" + portId + "\">" + port + "</option><option value=\"\"></option></complete>",
                web.Data("FeeCodes/TCodeDisportAdapter2.aspx?mask=P&pos=0&strSel=" + Esc(port)));
            // port= answers the port's lane name.
            Assert.Equal(lane, web.Data("FeeCodes/TCodeDisportAdapter2.aspx?port=" + Esc(port)));
            // edicode= answers the port's EDI code, looked up by the port name.
            Assert.Equal("GRPIR", web.Data("FeeCodes/TCodeDisportAdapter2.aspx?edicode=" + Esc(port)));

            // fixed choices of the booking forms
            Assert.Equal("<?xml version=\"1.0\"?><complete><option value=\"海运\">海运</option><option value=\"空运\">空运</option><option value=\"陆运\">陆运</option><option value=\"铁路\">铁路</option></complete>",
                web.Data("FeeCodes/TRANTYPEAdapter.aspx?mask=A&pos=0"));
            // The week picker offers MON.
            Assert.Contains("<option value=\"MON\">MON</option>", web.Data("FeeCodes/WEEKAdapter.aspx?mask=A&pos=0"));
            // The bill type picker offers 整箱 (full container).
            Assert.Contains("<option value=\"整箱\">整箱</option>", web.Data("FeeCodes/BLTYPEAdapter.aspx?mask=A&pos=0"));
            // The business-adding picker offers 电放保函 (telex-release guarantee).
            Assert.Contains("<option value=\"电放保函\">电放保函</option>", web.Data("FeeCodes/SeaExportInfoBusinessAdding.aspx?mask=A&pos=0"));
            // The template picker shows "1 | 标准提单" (standard bill of lading).
            Assert.Contains("<option value=\"1\">1 | 标准提单</option>", web.Data("FeeCodes/TCodeTemplateAdapter.aspx?mask=A&pos=0"));
        }

        [Fact]
        public void VoyageSourceCountryAndGoodsLookupsAnswerForTheChosenParent()
        {
            var web = WebSession.Admin();
            string vessel = WebSession.Unique("MAERSK "), voyage = WebSession.Unique("E", 6), source = WebSession.Unique("网络"), detail = WebSession.Unique("官网");
            string code = WebSession.Unique("G"), chau = WebSession.Unique("洲");
            // A vessel with EDI code MSK, checked by the vessel adapter below.
            Enter(web, "ParameterSet/CodeVesselSetInfo.aspx?handle=add", "tbVESSEL", vessel, "tbEDICODE", "MSK");
            string vsid = Convert.ToString(WebSession.Scalar("SELECT VSID FROM code_vessel WHERE VESSEL = @p0", vessel));
            // One voyage for the vessel.
            Enter(web, "ParameterSet/CodeVoynoSet.aspx?handle=add&vsid=" + vsid, "tbVESSEL", vessel, "tbVOYNO", voyage);
            Enter(web, "ParameterSet/CodeSourceSetInfo.aspx?handle=add", "tbSOURCENAME", source);
            // The source's SOURCEID, which the detail form and detail picker take.
            string sourceId = Convert.ToString(WebSession.Scalar("SELECT SOURCEID FROM code_source WHERE SOURCENAME = @p0", source));
            Enter(web, "ParameterSet/CodeSourceDetailInfo.aspx?handle=add&SOURCEID=" + sourceId, "tbSOURCEDETAIL", detail);
            string detailId = Convert.ToString(WebSession.Scalar("SELECT SOURCEDETAILID FROM code_source_detail WHERE SOURCEID = @p0", sourceId));
            // tbDESCRIP STEEL COILS is what the goods code lookup answers.
            Enter(web, "ParameterSet/CodeGoodsSetInfo.aspx?handle=add", "tbGOODCODE", code, "tbGOODNAME", code, "tbDESCRIP", "STEEL COILS");
            // A country with a run-unique continent name.
            WebSession.Execute("INSERT INTO code_country (GID, COUNTRYID, COUNTRY, CHAU) VALUES (@p0, 'ZQ', 'ZQLAND', @p1)", Guid.NewGuid().ToString(), chau);

            // The voyage's VOID, the option value of the voyage picker.
            string voyageId = Convert.ToString(WebSession.Scalar("SELECT VOID FROM code_voyno WHERE VSID = @p0", vsid));
            // strVESSEL takes the vessel's VSID, not its name. The answer is the voyage then an
            // empty option.
            Assert.Equal("<?xml version=\"1.0\"?><complete><option value=\"" + voyageId + "\">" + voyage + "</option><option value=\"\"></option></complete>",
                web.Data("FeeCodes/TCodeVoynoAdapter.aspx?mask=E&pos=0&strVESSEL=" + vsid));
            // edicode= answers the vessel's EDI code, looked up by name.
            Assert.Equal("MSK", web.Data("FeeCodes/TCodeVesselAdapter.aspx?edicode=" + Esc(vessel)));
            // The source picker's value is SOURCEID and its text the name.
            Assert.Contains("<option value=\"" + sourceId + "\">" + source + "</option>", web.Data("FeeCodes/tTCodeSourceAdapter.aspx?mask=W&pos=0"));
            // The detail picker for the source's SOURCEID answers this detail and an empty option.
            Assert.Equal("<?xml version=\"1.0\"?><complete><option value=\"" + detailId + "\">" + detail + "</option><option value=\"\"></option></complete>",
                web.Data("FeeCodes/TCodeSourceDetailAdapter.aspx?mask=W&pos=0&strSOURCEID=" + sourceId));
            // GOODCODE= answers the goods' description.
            Assert.Equal("STEEL COILS", web.Data("FeeCodes/GOODCODEAdapter.aspx?GOODCODE=" + code));
            // type=chau offers continents.
            Assert.Contains("<option value=\"" + chau + "\">" + chau + "</option>", web.Data("FeeCodes/CodeCountrySetAdapter.aspx?mask=Z&pos=0&type=chau"));
            // type=guo offers countries as "code | name".
            Assert.Contains("<option value=\"ZQ\">ZQ | ZQLAND</option>", web.Data("FeeCodes/CodeCountrySetAdapter.aspx?mask=Z&pos=0&type=guo"));
        }

        [Fact]
        public void PeopleLookupsOfferTheCompanysUsersByRoleWithTheirContacts()
        {
            var web = WebSession.Admin();
            // The admin's user id and the demo company id, used as query values.
            const string admin = "U0000000-0000-0000-0000-000000000001", company = "C0000000-0000-0000-0000-000000000001";
            // role is the attribute NAME that the adapters get as rName.
            string user = Guid.NewGuid().ToString(), code = WebSession.Unique("op", 10), name = WebSession.Unique("操作员"), role = WebSession.Unique("isOP", 12);
            WebSession.Execute("INSERT INTO [user] (GID, CODENAME, SHOWNAME, ISDELETED, ISDISABLE) VALUES (@p0, @p1, @p2, 0, 0)", user, code, name);
            // The user belongs to the company, which the operator list is built from.
            WebSession.Execute("INSERT INTO user_company (USERID, COMPANYID) VALUES (@p0, @p1)", user, company);
            // Office phone, fax and email, which UserAdapter answers below.
            WebSession.Execute("INSERT INTO user_baseinfo (GID, USERID, OFFICEPHONE, FAX, EMAIL1) VALUES (@p0, @p1, '0532-1', '0532-2', 'op@demo.cn')", Guid.NewGuid().ToString(), user);
            string attribute = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO user_attribute (GID, NAME, DESCRIPTION) VALUES (@p0, @p1, N'操作')", attribute, role);
            // The user holds the role: VALUE 'true' on the attribute.
            WebSession.Execute("INSERT INTO user_userattribute (GID, USERID, ATTRIBUTEID, VALUE) VALUES (@p0, @p1, @p2, 'true')", Guid.NewGuid().ToString(), user, attribute);

            // the operators of the signed-in user's company: those whose role attribute is set
            Assert.Equal("<?xml version=\"1.0\"?><complete><option value=\"" + code + "\">" + code + " | " + name + "</option><option value=\"\"></option></complete>",
                web.Data("FeeCodes/OPAdapter.aspx?mask=o&pos=0&userID=" + admin + "&rName=" + role));
            // the salesman picker offers the user himself when he holds the role
            Assert.Contains("<option value=\"" + code + "\">" + code + " | " + name + "</option>", web.Data("FeeCodes/SALEAdapter.aspx?mask=o&pos=0&userID=" + user + "&rName=" + role));
            // The admin lacks the role, so the salesman picker offers him nothing under it.
            Assert.DoesNotContain(code, web.Data("FeeCodes/SALEAdapter.aspx?mask=o&pos=0&userID=" + admin + "&rName=" + role));
            // Looked up by display name: phone, fax and email joined by &&.
            Assert.Equal("0532-1&&0532-2&&op@demo.cn", web.Data("FeeCodes/UserAdapter.aspx?SHOWNAME=" + Esc(name)));
            // login=1 with company DEMO and the login code answers the display name.
            Assert.Equal(name, web.Data("FeeCodes/UserAdapter.aspx?login=1&strSubcompany=DEMO&username=" + code));
            // strSubcompany takes the company's name, 演示公司.
            Assert.Contains("<option value=\"" + code + "\">" + code + " | " + name + "</option>", web.Data("FeeCodes/UserAdapter.aspx?mask=o&pos=0&strSubcompany=" + Esc("演示公司")));
            // The companies picker shows "DEMO | 演示公司".
            Assert.Contains("<option value=\"DEMO\">DEMO | 演示公司</option>", web.Data("FeeCodes/CompanysAdapter.aspx?mask=D&pos=0"));
            // The department picker offers 操作部.
            Assert.Contains(" | 操作部</option>", web.Data("FeeCodes/SALEDEPTAdapter.aspx?mask=o&pos=0&userID=" + admin));
        }

        [Fact]
        public void CustomerLookupsOfferTheCompanysCustomersTheirTermsAndContacts()
        {
            var web = WebSession.Admin();
            // full is the short name plus 有限公司, used as the invoice titles.
            string gid = Guid.NewGuid().ToString(), code = WebSession.Unique("KH"), name = WebSession.Unique("客户"), full = name + "有限公司";
            // A customer of the demo company, marked as a yard (ISYARD 1), settling 月结 (monthly),
            // with RMB bank details and a USD title ZZ LTD.
            WebSession.Execute("INSERT INTO info_client (GId, CODENAME, SHORTNAME, DESCRIPTION, CORPID, ISSTOP, ISYARD, STLNAME, RMBBillRises, RMBBank, RMBAccount, ADDR, SALE, BILLRISES1, BILLRISES2, USDBillRises) " +
                "VALUES (@p0, @p1, @p2, @p3, 'C0000000-0000-0000-0000-000000000001', 0, 1, N'月结', @p3, N'中国银行', '001', N'青岛', N'管理员', @p3, @p3, 'ZZ LTD')", gid, code, name, full);
            string contact = Guid.NewGuid().ToString(), person = WebSession.Unique("联系人");
            // An operator contact (ISOPERATOR 1) of the customer.
            WebSession.Execute("INSERT INTO info_client_contact (GID, LINKID, CODENAME, SHOWNAME, TEL, FAX, EMAIL, ISOPERATOR, ISDELETED) VALUES (@p0, @p1, 'c1', @p2, '0532-8', '0532-9', 'op@client.cn', 1, 0)", contact, gid, person);

            // The customer picker shows "code | short name".
            Assert.Contains("<option value=\"" + code + "\">" + code + " | " + name + "</option>", web.Data("FeeCodes/WebCrmClientAdapter.aspx?mask=K&pos=0"));
            // The settlement 月结 comes back as stl "3".
            Assert.Equal("{customer:[{\"id\":\"" + gid + "\",\"code\":\"" + code + "\",\"name\":\"" + name + "\",\"stl\":\"3\"}]}", web.Data("FeeCodes/CRMClientInfo.aspx?handle=clientstl&name=" + Esc(name)));
            // type=1 offers two options, each the full name, then an empty option.
            Assert.Equal("<?xml version=\"1.0\"?><complete><option value=\"" + full + "\">" + full + "</option><option value=\"" + full + "\">" + full + "</option><option value=\"\"></option></complete>",
                web.Data("FeeCodes/CRMClientInfo.aspx?mask=a&pos=0&type=1&name=" + Esc(name)));
            // the USD title differs from the full name: the form asks whether to set them all to it
            Assert.Equal("发票和支票抬头是否要全部默认为公司全称？", web.Data("FeeCodes/CRMClientInfo.aspx?handle=rises&gid=" + gid));
            // For RMB: title, bank, account and address joined by &&.
            Assert.Equal(full + "&&中国银行&&001&&青岛", web.Data("FeeCodes/CLIENTCURRENCYIDAdapter.aspx?CURRENCY=RMB&CUSTOMERNAME=" + Esc(name)));
            // SALE=1 answers the customer's salesman.
            Assert.Equal("管理员", web.Data("FeeCodes/CLIENTCURRENCYIDAdapter.aspx?SALE=1&CUSTOMERNAME=" + Esc(name)));
            // Five &&-separated fields, all empty except the fourth, 月结.
            Assert.Equal("&&&&&&月结&&", web.Data("FeeCodes/STLDATEAdapter.aspx?CUSTOMERNAME=" + Esc(name)));
            // a yard's address for the booking forms
            Assert.Equal("青岛", web.Data("FeeCodes/YARDAddressAdapter.aspx?strIS=ISYARD&strF=ADDR&CODENAME=" + code));

            // The contact picker's value and text are both the contact's name.
            Assert.Equal("<?xml version=\"1.0\"?><complete><option value=\"" + person + "\">" + person + "</option><option value=\"\"></option></complete>",
                web.Data("FeeCodes/InfoClientContactAdapter.aspx?mask=a&pos=0&CUSTOMERNAME=" + Esc(name)));
            // The operator picker's value is the contact's GID.
            Assert.Equal("<?xml version=\"1.0\"?><complete><option value=\"" + contact + "\">" + person + "</option><option value=\"\"></option></complete>",
                web.Data("FeeCodes/OPERATORAdapter.aspx?mask=a&pos=0&rName=ISOPERATOR&CUSTOMERNAME=" + Esc(name)));
            // With a customer name, phone, fax and email come joined by full-width commas.
            Assert.Equal("0532-8，0532-9，op@client.cn", web.Data("FeeCodes/OPERATORCODEAdapter.aspx?SHOWNAME=" + Esc(person) + "&CUSTOMERNAME=" + Esc(name)));
            // With rName, the same three come joined by &&.
            Assert.Equal("0532-8&&0532-9&&op@client.cn", web.Data("FeeCodes/OPERATORCODEAdapter.aspx?rName=ISOPERATOR&SHOWNAME=" + Esc(person)));
        }

        [Fact]
        public void CarrierPricesLockedAndUnlockedUnlessPublishedAndOfferedToThePricePickers()
        {
            var web = WebSession.Admin();
            // Forwarder and port are shared by the three price rows and the pickers checked below.
            string forwarder = WebSession.Unique("FWD"), port = WebSession.Unique("SANTOS ");
            // the FCL, LC and LCL price lists each lock and unlock their own type of price
            foreach (var list in new[] { new[] { "FeeCodes/CrmPriceCarrierListAdapter.aspx", "FCL" }, new[] { "FeeCodes/CrmPriceCarrierLCListAdapter.aspx", "LC" }, new[] { "FeeCodes/CrmPriceCarrierLCLListAdapter.ashx", "LCL" } })
            {
                // handle=btSubmit with the row's GID in hdLOCKFLAGGID.
                string gid = Guid.NewGuid().ToString(), adapter = list[0] + "?handle=btSubmit&hdLOCKFLAGGID=" + gid;
                // An unlocked row (LOCKFLAG 0) of the list's TYPE.
                WebSession.Execute("INSERT INTO crm_price_carrier (GID, TYPE, LOCKFLAG, FORWARDER, PORTDISCHARGE, LANE) VALUES (@p0, @p1, 0, @p2, @p3, N'南美线')", gid, list[1], forwarder, port);
                // isLOCKFLAGGID=1 locks and answers an empty string.
                Assert.Equal("", web.Data(adapter + "&isLOCKFLAGGID=1"));
                Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_price_carrier WHERE GID = @p0 AND LOCKFLAG = 1", gid)));
                // isLOCKFLAGGID=0 unlocks.
                Assert.Equal("", web.Data(adapter + "&isLOCKFLAGGID=0"));
                Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_price_carrier WHERE GID = @p0 AND LOCKFLAG = 0", gid)));
            }

            // a price published to the booking portal stays locked until it is withdrawn
            string published = Guid.NewGuid().ToString();
            // A locked LCL price.
            WebSession.Execute("INSERT INTO crm_price_carrier (GID, TYPE, LOCKFLAG) VALUES (@p0, 'LCL', 1)", published);
            // An eb_pricequery row linked to it, which marks it as published.
            WebSession.Execute("INSERT INTO eb_pricequery (GID, LINKGID, TYPE) VALUES (@p0, @p1, 'LCL')", Guid.NewGuid().ToString(), published);
            // Unlocking is refused: 有已发布的数据 (there is published data), withdraw it first.
            Assert.Equal("有已发布的数据，请先取消数据发布！", web.Data("FeeCodes/CrmPriceCarrierLCLListAdapter.ashx?handle=btSubmit&isLOCKFLAGGID=0&hdLOCKFLAGGID=" + published));
            // Still locked after the refused unlock.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_price_carrier WHERE GID = @p0 AND LOCKFLAG = 1", published)));

            // The forwarder picker offers the forwarder of the rows added above.
            Assert.Contains("<option value=\"" + forwarder + "\">" + forwarder + "</option>", web.Data("FeeCodes/CrmPriceCarrierAdapter.aspx?mask=F&pos=0&yunjia=forwarder"));
            // getlanegid answers the lane of a price row for the discharge port.
            Assert.Equal("南美线", web.Data("FeeCodes/CrmPriceCarrierAdapter.aspx?yunjia=getlanegid&portdischarge=" + Esc(port)));
        }

        [Fact]
        public void CurrencyDescriptionLookupAnswersByCode()
        {
            var web = WebSession.Admin();
            string code = WebSession.Unique("D", 6);
            WebSession.Execute("INSERT INTO code_currency (GID, CODENAME, NAME, DESCRIPTION, DEFAULTRATE) VALUES (@p0, @p1, N'新币', 'Singapore Dollar', 5.3)", Guid.NewGuid().ToString(), code);
            // The description of the currency, looked up by its code.
            Assert.Equal("Singapore Dollar", web.Data("FeeCodes/CURRENCYDESCRIPTIONAdapter.ashx?CODENAME=" + code));
            // An unknown code answers an empty string.
            Assert.Equal("", web.Data("FeeCodes/CURRENCYDESCRIPTIONAdapter.ashx?CODENAME=" + code + "X"));
        }

        [Fact]
        public void BankAndAccountLookupsOfferTheCompanysBanksAndTheLedgerAccounts()
        {
            var web = WebSession.Admin();
            // Bank name, account, bank code and finance account are all run-unique.
            string bank = WebSession.Unique("建设银行"), account = WebSession.Unique("6227", 12), code = WebSession.Unique("CCB", 8), acc = WebSession.Unique("1002", 10);
            // A USD account of the demo company, whose finance code is a ledger account.
            WebSession.Execute("INSERT INTO sys_bank (GID, LINKID, CODENAME, BANKNAME, ACCOUNT, CURRENCY, FINANCESOFTCODE) VALUES (@p0, 'C0000000-0000-0000-0000-000000000001', @p1, @p2, @p3, 'USD', @p4)",
                Guid.NewGuid().ToString(), code, bank, account, acc);

            // strIS=USD filters by currency, and the option shows "code | bank".
            Assert.Contains("<option value=\"" + code + "\">" + code + " | " + bank + "</option>", web.Data("FeeCodes/SysBankAdapter.aspx?mask=C&pos=0&strIS=USD"));
            // strIS=RMB leaves the USD bank out.
            Assert.DoesNotContain(bank, web.Data("FeeCodes/SysBankAdapter.aspx?mask=C&pos=0&strIS=RMB"));
            // Currency and bank name answer the account number.
            Assert.Equal(account, web.Data("FeeCodes/PAYBANKACCOUNTAdapter.aspx?CURRENCY=USD&BANKNAME=" + Esc(bank)));
            // type=1 offers banks.
            Assert.Contains("<option value=\"" + bank + "\">" + bank + "</option>", web.Data("FeeCodes/CompanyInfo.aspx?mask=a&pos=0&type=1&currency=USD"));
            // type=2 offers account numbers.
            Assert.Contains("<option value=\"" + account + "\">" + account + "</option>", web.Data("FeeCodes/CompanyInfo.aspx?mask=a&pos=0&type=2&currency=USD"));
            // the ledger accounts: the account items and the banks' finance codes
            Assert.Contains("<option value=\"" + acc + "\">" + acc + " | " + bank + "</option>", web.Data("FeeCodes/ACCIDAdapter.aspx?mask=1&pos=0"));
            // handle=accid maps a ledger account back to its bank's name.
            Assert.Equal(bank, web.Data("FeeCodes/ACCIDAdapter.aspx?handle=accid&accid=" + acc));
        }

        [Fact]
        public void ShipperPickerListsACustomersShippersAndGivesThePickedOnesDetail()
        {
            var web = WebSession.Admin();
            // shipper and other are two shipper ids. Only shipper is linked to the customer.
            string code = WebSession.Unique("KH"), name = WebSession.Unique("货主"), shipper = WebSession.Unique("SH"), other = WebSession.Unique("SH");
            WebSession.Execute("INSERT INTO info_client (GId, CODENAME, SHORTNAME, ISSTOP) VALUES (@p0, @p1, @p2, 0)", Guid.NewGuid().ToString(), code, name);
            // The shipper's CODENAME is the customer's code, which links them.
            WebSession.Execute("INSERT INTO info_shipper (SHIPPERID, CODENAME, SHORTNAME, SHIPPERDETAIL, SHIPPERTYPE, ISPUBLIC) VALUES (@p0, @p1, 'QD STEEL', 'QINGDAO STEEL CO. LTD', 1, 0)", shipper, code);
            // This one belongs to code OTHER.
            WebSession.Execute("INSERT INTO info_shipper (SHIPPERID, CODENAME, SHORTNAME, SHIPPERDETAIL, SHIPPERTYPE, ISPUBLIC) VALUES (@p0, 'OTHER', 'OTHER CO', 'OTHER CO. LTD', 1, 0)", other);

            // SHORTNAME takes the customer's name, and shippertype 1 is asked for.
            string shippers = web.Data("FeeCodes/InfoShipperAdapter.aspx?mask=Q&pos=0&shippertype=1&SHORTNAME=" + Esc(name));
            // Options read "id | short name".
            Assert.Contains("<option value=\"" + shipper + "\">" + shipper + " | QD STEEL</option>", shippers);
            // A shipper of another customer is left out.
            Assert.DoesNotContain(other, shippers);
            // shipperID answers the full shipper text.
            Assert.Equal("QINGDAO STEEL CO. LTD", web.Data("FeeCodes/Shipperdetail.aspx?shipperID=" + shipper));
            // An unknown id answers an empty string.
            Assert.Equal("", web.Data("FeeCodes/Shipperdetail.aspx?shipperID=" + shipper + "X"));
        }

        [Fact]
        public void BookingRegisterPickersOfferSourcesDepartmentsSalesmenAndTheCustomersContactsAndConsignees()
        {
            var web = WebSession.Admin();
            // Shared query string. Each call adds its handle.
            const string page = "FeeCodes/OpSeaBookingRegisterWZ.aspx?ctype=xml&mask=a&pos=0";
            string source = WebSession.Unique("来源"), user = Guid.NewGuid().ToString(), code = WebSession.Unique("sa", 10), sale = WebSession.Unique("销售");
            Enter(web, "ParameterSet/CodeSourceSetInfo.aspx?handle=add", "tbSOURCENAME", source);
            string sourceId = Convert.ToString(WebSession.Scalar("SELECT SOURCEID FROM code_source WHERE SOURCENAME = @p0", source));
            // handle=codesource offers the sources by SOURCEID.
            Assert.Contains("<option value=\"" + sourceId + "\">" + source + "</option>", web.Data(page + "&handle=codesource"));
            // handle=deptinfo offers departments, among them 操作部.
            Assert.Contains(" | 操作部</option>", web.Data(page + "&handle=deptinfo"));

            // salesmen: the company's users whose isSaleMan attribute is true
            string attribute = Guid.NewGuid().ToString();
            // The attribute is named isSaleMan.
            WebSession.Execute("INSERT INTO user_attribute (GID, NAME, DESCRIPTION) VALUES (@p0, 'isSaleMan', N'销售')", attribute);
            WebSession.Execute("INSERT INTO [user] (GID, CODENAME, SHOWNAME, ISDELETED, ISDISABLE) VALUES (@p0, @p1, @p2, 0, 0)", user, code, sale);
            // The salesman must belong to the demo company.
            WebSession.Execute("INSERT INTO user_company (USERID, COMPANYID) VALUES (@p0, 'C0000000-0000-0000-0000-000000000001')", user);
            WebSession.Execute("INSERT INTO user_userattribute (GID, USERID, ATTRIBUTEID, VALUE) VALUES (@p0, @p1, @p2, 'true')", Guid.NewGuid().ToString(), user, attribute);
            // utype=sale: the option's value is the display name, its text "code | name".
            Assert.Contains("<option value=\"" + sale + "\">" + code + " | " + sale + "</option>", web.Data(page + "&handle=user&utype=sale"));
            // utype=doc leaves the salesman out.
            Assert.DoesNotContain(sale, web.Data(page + "&handle=user&utype=doc"));

            string client = Guid.NewGuid().ToString(), ccode = WebSession.Unique("KH"), name = WebSession.Unique("订舱客户"), person = WebSession.Unique("单证员"), consignee = WebSession.Unique("CN");
            WebSession.Execute("INSERT INTO info_client (GId, CODENAME, SHORTNAME, ISSTOP) VALUES (@p0, @p1, @p2, 0)", client, ccode, name);
            // An operator contact with code d1.
            WebSession.Execute("INSERT INTO info_client_contact (GID, LINKID, CODENAME, SHOWNAME, ISOPERATOR, ISDELETED) VALUES (@p0, @p1, 'd1', @p2, 1, 0)", Guid.NewGuid().ToString(), client, person);
            // Shipper type 1 linked to the customer's code.
            WebSession.Execute("INSERT INTO info_shipper (SHIPPERID, CODENAME, SHORTNAME, SHIPPERTYPE) VALUES (@p0, @p1, 'BUYER CO', 1)", consignee, ccode);
            // utype=op offers the contact as "d1 | name".
            Assert.Contains("<option value=\"" + person + "\">d1 | " + person + "</option>", web.Data(page + "&handle=clientcontact&utype=op&checkname=" + Esc(name)));
            // contact=cons lists the type 1 shipper.
            Assert.Contains(consignee, web.Data(page + "&handle=clientinfo&contact=cons&checkname=" + Esc(name)));
            // contact=ship does not list it.
            Assert.DoesNotContain(consignee, web.Data(page + "&handle=clientinfo&contact=ship&checkname=" + Esc(name)));
        }

        [Fact]
        public void FeeCodePickerListsTheFeeCodesWithTheirDefaults()
        {
            var web = WebSession.Admin();
            // The picker page loads its list from FeeCodeService.aspx with handle=feecode.
            Assert.Contains("FeeCodeService.aspx?handle=feecode", web.Get("ParameterSet/FeeCodeList.aspx"));
            string code = WebSession.Unique("F"), name = WebSession.Unique("订舱费");
            // Unit 1, debit 5 and credit 2, read back by the getcurrency call.
            Enter(web, "ParameterSet/CodeFeeSetInfo.aspx?handle=add", "tbFEECODE", code, "tbNAME", name, "hdNAME", name, "hd_comboDEFAULTCURR", "RMB",
                "cbISSEA", "on", "ddlDEFAULTUNIT", "1", "ddlDEFAULTDEBIT", "5", "ddlDEFAULTCREDIT", "2");
            // The fee code's GID, which getcurrency returns as id.
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_fee WHERE FEECODE = @p0", code));

            // the picker's own list is cached once read (the code keeps it until the cache drops it)
            Assert.StartsWith("{feecode:[", web.Data("FeeCodes/FeeCodeService.aspx?handle=feecode"));
            // Option value is the name, text "code | name".
            Assert.Contains("<option value=\"" + name + "\">" + code + " | " + name + "</option>", web.Data("FeeCodes/FeeCodeService.aspx?mask=F&pos=0"));
            // Worked example: issea is the number 1, while isair, unit, debit and credit are
            // quoted strings ("0", "1", "5", "2").
            Assert.Equal("{feecode:[{id:\"" + gid + "\",\"code\":\"" + code + "\",\"name\":\"" + name + "\",\"cur\":\"RMB\",\"issea\":1,\"isair\":\"0\",\"unit\":\"1\",\"debit\":\"5\",\"credit\":\"2\"}]}",
                web.Data("FeeCodes/FeeCodeService.aspx?handle=getcurrency&feename=" + Esc(name)));
        }

        [Fact]
        public void BillOfLadingHelpersSpellTotalsAndCheckContainersPortsPackagesAndFeeGroups()
        {
            var web = WebSession.Admin();
            // 25 CONTAINERS is spelled out in words.
            Assert.Equal("TWENTY FIVE CONTAINERS ONLY.", web.Data("FeeCodes/TOTALNOAdapter.aspx?iums=25&sums=CONTAINERS"));
            // 1250 is spelled with AND before the tens: ONE THOUSAND TWO HUNDRED AND FIFTY.
            Assert.Equal("ONE THOUSAND TWO HUNDRED AND FIFTY PACKAGES ONLY.", web.Data("FeeCodes/TOTALNOAdapter.aspx?iums=1250&sums=PACKAGES"));

            // Container type, port, package and fee group names are all run-unique.
            string ctn = WebSession.Unique("45R", 8), port = WebSession.Unique("DALIAN "), pkgs = WebSession.Unique("PALLETS "), group = WebSession.Unique("海运组");
            WebSession.Execute("INSERT INTO code_ctn (CTNID, CTN) VALUES (@p0, @p1)", Guid.NewGuid().ToString(), ctn);
            Enter(web, "ParameterSet/CodeLoadportSetInfo.aspx?handle=add", "tbPORT", port, "tbCNAME", port, "tbEDICODE", "CNDLC");
            Enter(web, "ParameterSet/CodePackageSetInfo.aspx?handle=add", "tbPKGS", pkgs, "tbCEXPLAIN", "托盘");
            // A fee group under code OF.
            WebSession.Execute("INSERT INTO code_fee_group (FEEGROUPCODE, FEEGROUPNAME) VALUES ('OF', @p0)", group);

            // A known container type echoes its code.
            Assert.Equal(ctn, web.Data("FeeCodes/TopCtnAdapter.aspx?ctn=" + ctn));
            // An unknown one answers an empty string.
            Assert.Equal("", web.Data("FeeCodes/TopCtnAdapter.aspx?ctn=" + ctn + "X"));
            // edicode= answers the load port's EDI code, looked up by name.
            Assert.Equal("CNDLC", web.Data("FeeCodes/TCodeLoadportAdapter.aspx?edicode=" + Esc(port)));
            Assert.Contains("<option value=\"" + port + "\">" + port + "</option>", web.Data("FeeCodes/TCodeLoadportAdapter.aspx?mask=D&pos=0"));
            Assert.Contains("<option value=\"" + pkgs + "\">" + pkgs + "</option>", web.Data("FeeCodes/TCodePackageAdapter.aspx?mask=P&pos=0"));
            Assert.Contains("<option value=\"" + group + "\">" + group + "</option>", web.Data("FeeCodes/FeeGroupAdapter.aspx?mask=a&pos=0"));
            // Fixed list of legs, from 前程 to 五程.
            Assert.Equal("<?xml version=\"1.0\"?><complete><option value=\"前程\">前程</option><option value=\"二程\">二程</option><option value=\"三程\">三程</option><option value=\"四程\">四程</option><option value=\"五程\">五程</option></complete>",
                web.Data("FeeCodes/MIDNUMAdapter.aspx?mask=a&pos=0"));
            // Fixed packing types: 内装 and 门到门.
            Assert.Equal("<?xml version=\"1.0\"?><complete><option value=\"内装\">内装</option><option value=\"门到门\">门到门</option></complete>", web.Data("FeeCodes/PACKINGTYPEAdapter.aspx?mask=a&pos=0"));
        }

        [Fact]
        public void CustomerFormChecksFindARepeatedCodeTheCustomersIdAndWhetherItIsTheCompanys()
        {
            var web = WebSession.Admin();
            string gid = Guid.NewGuid().ToString(), code = WebSession.Unique("KH"), name = WebSession.Unique("远东物流");
            // The CRM customer and the info_client row share the GID.
            WebSession.Execute("INSERT INTO crm_info_client (GID, CODENAME, SHORTNAME, DESCRIPTION, OPNAME) VALUES (@p0, @p1, @p2, @p2, N'张三')", gid, code, name);
            WebSession.Execute("INSERT INTO info_client (GId, CODENAME, SHORTNAME, DESCRIPTION, CORPID, ISSTOP) VALUES (@p0, @p1, @p2, @p2, 'C0000000-0000-0000-0000-000000000001', 0)", gid, code, name);

            // a code that another customer holds answers with that customer's operator; its own code answers nothing
            Assert.Equal("张三", web.Data("FeeCodes/CRMClientInfoAdapter.aspx?handle=codename&codename=" + code + "&gid=" + Guid.NewGuid()));
            // Its own GID answers nothing for its own code.
            Assert.Equal("", web.Data("FeeCodes/CRMClientInfoAdapter.aspx?handle=codename&codename=" + code + "&gid=" + gid));
            // An unused code answers nothing.
            Assert.Equal("", web.Data("FeeCodes/CRMClientInfoAdapter.aspx?handle=codename&codename=" + code + "X&gid=" + gid));
            // The customer's name answers its GID.
            Assert.Equal(gid, web.Data("FeeCodes/CUSTOMERNAMEGIDAdapter.aspx?handle=gid&CUSTOMERNAME=" + Esc(name)));
            // the range check: a customer of the user's company
            Assert.Equal(gid, web.Data("FeeCodes/Adapter.aspx?RangeName=modExchangesUnit&RangeID=1&strGID=" + gid));
            // A GID that matches no customer answers an empty string.
            Assert.Equal("", web.Data("FeeCodes/Adapter.aspx?RangeName=modExchangesUnit&RangeID=1&strGID=" + Guid.NewGuid()));
        }

        [Fact]
        public void AttributeLookupsOfferTheAttributesAndTheCompanysInvoiceName()
        {
            var web = WebSession.Admin();
            string gid = Guid.NewGuid().ToString(), name = WebSession.Unique("ref"), description = WebSession.Unique("属性");
            // An attribute under type Y…0001.
            WebSession.Execute("INSERT INTO attribute (GID, NAME, DESCRIPTION, DEFAULTVALUE, TYPEID, ISDELETE) VALUES (@p0, @p1, @p2, '1', 'Y0000000-0000-0000-0000-000000000001', 0)", gid, name, description);
            // The attribute picker's value is the GID and its text the description.
            Assert.Contains("<option value=\"" + gid + "\">" + description + "</option>", web.Data("FeeCodes/AttributeAdapter.aspx?mask=a&pos=0"));
            // attrinfo: id, name, description, default value, type name 系统参数 and type id.
            Assert.Equal("{attr:[{\"id\":\"" + gid + "\",\"name\":\"" + name + "\",\"desp\":\"" + description + "\",\"dval\":\"1\",\"type\":\"系统参数\",\"typeid\":\"Y0000000-0000-0000-0000-000000000001\"}]}",
                web.Data("FeeCodes/AttributeAdapter.aspx?handle=attrinfo&attrid=" + gid));

            // the invoice forms' name of the company: its refSubCompanyInvoiceTotalName attribute
            string invoiceName = WebSession.Unique("演示公司开票");
            // Clears the company's existing values of this attribute, so the one inserted below is
            // the answer.
            WebSession.Execute("DELETE FROM company_attribute WHERE ATTRIBUTEID IN (SELECT GID FROM attribute WHERE NAME = 'refSubCompanyInvoiceTotalName')");
            string attribute = Guid.NewGuid().ToString();
            // An attribute named refSubCompanyInvoiceTotalName.
            WebSession.Execute("INSERT INTO attribute (GID, NAME, DESCRIPTION, TYPEID, ISDELETE) VALUES (@p0, 'refSubCompanyInvoiceTotalName', N'开票总名称', 'Y0000000-0000-0000-0000-000000000001', 0)", attribute);
            WebSession.Execute("INSERT INTO company_attribute (GID, COMPANYID, ATTRIBUTEID, VALUE) VALUES (@p0, 'C0000000-0000-0000-0000-000000000001', @p1, @p2)", Guid.NewGuid().ToString(), attribute, invoiceName);
            // The demo company's value is answered.
            Assert.Equal(invoiceName, web.Data("FeeCodes/AttributeService.aspx?handle=getinvoicerename"));
        }

        [Fact]
        public void CustomerPortalSignInByTheCustomersLoginAndAWrongPasswordRefused()
        {
            // A session that never signed in. The portal sign-in adapter answers without one.
            var web = new WebSession();
            string gid = Guid.NewGuid().ToString(), login = WebSession.Unique("eb");
            // LOGINNAME is the customer code, password pw123.
            WebSession.Execute("INSERT INTO info_client (GId, CODENAME, SHORTNAME, DESCRIPTION, LOGINNAME, LOGINPASSWORD, ISSTOP) VALUES (@p0, @p1, N'网上客户', N'网上客户公司', @p1, 'pw123', 0)", gid, login);
            // handle=youke answers the portal page with an empty uid.
            Assert.Equal("/PriceSearch/default.html?uid=", web.Data("FeeCodes/LoginEBAdapter.aspx?handle=youke"));
            // A wrong password is refused with the not-found-or-wrong-password message.
            Assert.Equal("用户名不存在，或用户名、密码错误，请重新登陆！", web.Data("FeeCodes/LoginEBAdapter.aspx?handle=logineb&tbLOGINNAME=" + login + "&tbLOGINPASSWORD=wrong"));
            // The right password answers the portal page with the customer's GID as uid.
            Assert.Equal("/PriceSearch/default.html?uid=" + gid, web.Data("FeeCodes/LoginEBAdapter.aspx?handle=logineb&tbLOGINNAME=" + login + "&tbLOGINPASSWORD=pw123"));
            // A login status row is recorded under the customer's GID.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM user_login_status WHERE USERID = @p0", gid)));
        }

        [Fact]
        public void InvoiceNumberPickerOffersTheOpenBooksUnusedNumbers()
        {
            var web = WebSession.Admin();
            // Three numbers: one free, one made out, one in a locked book.
            string book = Guid.NewGuid().ToString(), locked = Guid.NewGuid().ToString(), free = WebSession.Unique("FP", 10), used = WebSession.Unique("FP", 10), lockedNo = WebSession.Unique("FP", 10);
            // An open book.
            WebSession.Execute("INSERT INTO ch_fee_invoicebooks (GID, ISDELETE, ISLOCK) VALUES (@p0, 0, 0)", book);
            // A locked book (ISLOCK 1).
            WebSession.Execute("INSERT INTO ch_fee_invoicebooks (GID, ISDELETE, ISLOCK) VALUES (@p0, 0, 1)", locked);
            WebSession.Execute("INSERT INTO ch_fee_invoiceitems (GID, BOOKID, INVOICENUM, ISDELETE, ISLOCK, ISMAKEOUT) VALUES (@p0, @p1, @p2, 0, 0, 0)", Guid.NewGuid().ToString(), book, free);
            // ISMAKEOUT 1, already issued.
            WebSession.Execute("INSERT INTO ch_fee_invoiceitems (GID, BOOKID, INVOICENUM, ISDELETE, ISLOCK, ISMAKEOUT) VALUES (@p0, @p1, @p2, 0, 0, 1)", Guid.NewGuid().ToString(), book, used);
            WebSession.Execute("INSERT INTO ch_fee_invoiceitems (GID, BOOKID, INVOICENUM, ISDELETE, ISLOCK, ISMAKEOUT) VALUES (@p0, @p1, @p2, 0, 0, 0)", Guid.NewGuid().ToString(), locked, lockedNo);

            string numbers = web.Data("FeeCodes/InvoicenoAdapter.aspx?mask=F&pos=0");
            // The open book's unused number is offered.
            Assert.Contains("<option value=\"" + free + "\">" + free + "</option>", numbers);
            // The issued number is not offered.
            Assert.DoesNotContain(used, numbers);
            // A number in a locked book is not offered.
            Assert.DoesNotContain(lockedNo, numbers);
        }

        [Fact]
        public void BillOfLadingApplicationReleaseAndContainerPickersOfASeaExportBill()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("BS"), mblno = WebSession.Unique("MBL"), cntr = WebSession.Unique("TGHU", 11);
            // A sea export bill with its master bill number, issue type, salesman and a closing
            // time of 10:30.
            WebSession.Execute("INSERT INTO op_seae (BSNO, MBLNO, ISSUETYPE, SALE, CLOSINGDATE) VALUES (@p0, @p1, N'正本', N'张销售', '2026-05-01 10:30')", bsno, mblno);
            // One container on the bill.
            WebSession.Execute("INSERT INTO op_ctn (CTN_ID, BSNO, CNTRNO) VALUES (@p0, @p1, @p2)", Guid.NewGuid().ToString(), bsno, cntr);

            // applying for the bill of lading: the first call files the application, a second answers its bill number
            Assert.Equal("", web.Data("FeeCodes/SeaExportInfoBlissueAdapter.aspx?OPNAME=U0000000-0000-0000-0000-000000000001&BSINKNO=IN01&BSNO=" + bsno));
            // One op_blissue row with status 申请提单 and the bill's MBLNO.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_blissue WHERE BSNO = @p0 AND BLSTATUS = N'申请提单' AND BLNO = @p1", bsno, mblno)));
            // Called again, the adapter answers the bill number.
            Assert.Equal(mblno, web.Data("FeeCodes/SeaExportInfoBlissueAdapter.aspx?OPNAME=U0000000-0000-0000-0000-000000000001&BSINKNO=IN01&BSNO=" + bsno));

            // a release asked for: the checkout answers the released bill; only the bill's salesman may ask again
            Assert.Equal("", web.Data("FeeCodes/SeaExportInfoBlissueCheckoutAdapter.aspx?handle=put&bsno=" + bsno));
            // A release application row for the bill.
            WebSession.Execute("INSERT INTO op_blissue (BSNO, BLNO, BLSTATUS) VALUES (@p0, @p1, N'放单申请')", bsno, mblno);
            // Once a release is asked for, the checkout answers the bill number.
            Assert.Equal(mblno, web.Data("FeeCodes/SeaExportInfoBlissueCheckoutAdapter.aspx?handle=put&bsno=" + bsno));
            // The admin is not the bill's salesman, so the call is refused.
            Assert.Equal("如果不是本业务的销售，则不允许操作！", web.Data("FeeCodes/OpBlissueAdapter.aspx?handle=put&BSNO=" + bsno));
            // the release form's state: telex issue?, releases asked, telex asked (2), fees still open
            Assert.Equal("0,1,0,1", web.Data("FeeCodes/OpBlissueAdapter.aspx?handle=feestatus&BSNO=" + bsno));
            // A telex-release application row, DElFLAG 0.
            WebSession.Execute("INSERT INTO op_blissue (BSNO, BLNO, BLSTATUS, DElFLAG) VALUES (@p0, @p1, N'申请电放', 0)", bsno, mblno);
            // The third field goes from 0 to 2 once a telex release is asked for.
            Assert.Equal("0,1,2,1", web.Data("FeeCodes/OpBlissueAdapter.aspx?handle=feestatus&BSNO=" + bsno));

            // The bill's container numbers, then an empty option.
            Assert.Equal("<?xml version=\"1.0\"?><complete><option value=\"" + cntr + "\">" + cntr + "</option><option value=\"\"></option></complete>", web.Data("FeeCodes/CNTRNOAdapter.aspx?mask=T&pos=0&bsno=" + bsno));
            // The closing time is answered as yyyy-MM-dd HH:mm.
            Assert.Equal("2026-05-01 10:30", web.Data("FeeCodes/CLOSINGDATEAdapter.aspx?hdBSNO=" + bsno));
            // an afternoon closing keeps its hour
            WebSession.Execute("UPDATE op_seae SET CLOSINGDATE = '2026-05-01 15:45' WHERE BSNO = @p0", bsno);
            // A 15:45 closing stays 15:45.
            Assert.Equal("2026-05-01 15:45", web.Data("FeeCodes/CLOSINGDATEAdapter.aspx?hdBSNO=" + bsno));

            // the terminal's cargo query needs the master bill number before it asks the port
            string draft = WebSession.Unique("BS");
            // A bill with an empty master bill number.
            WebSession.Execute("INSERT INTO op_seae (BSNO, MBLNO, SALE) VALUES (@p0, '', N'张销售')", draft);
            // The query answers 主提单号为空 (master bill number empty).
            Assert.Equal("主提单号为空！", web.Data("FeeCodes/QQCTAdapter.aspx?BSNO=" + draft));
        }

        [Fact]
        public void FeeFormsGetABillsQuantityByUnitAndItsCurrencysRateForTheAccountingMonth()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("BS"), currency = Guid.NewGuid().ToString(), code = WebSession.Unique("Q", 6);
            // KGS 12500, CBM 28.5, TEU 2, accounting month 2026-05.
            WebSession.Execute("INSERT INTO op_seae (BSNO, MBLNO, SALE, ACCDATE, KGS, CBM, TEU) VALUES (@p0, 'M1', N'张销售', '2026-05', 12500, 28.5, 2)", bsno);
            WebSession.Execute("INSERT INTO code_currency (GID, CODENAME, NAME, DESCRIPTION, DEFAULTRATE) VALUES (@p0, @p1, N'测试币', 'Test', 7)", currency, code);
            // An account rate of 7.1 valid through 2026. The currency's default rate is 7.
            WebSession.Execute("INSERT INTO currency_exchange (GID, CURRENCYID, VALUE, TYPE, STARTTIME, ENDTIME, COMPANYID, ISDELETE, CREATETIME) VALUES (@p0, @p1, '7.1', 'account', '2026-01-01', '2026-12-31', 'C0000000-0000-0000-0000-000000000001', 0, GETDATE())",
                Guid.NewGuid().ToString(), currency);

            // type=1 on op_Seae. unittype picks the quantity.
            const string unit = "FeeCodes/FeeUnitService.aspx?handle=quantity&type=1&oplb=op_Seae&bsno=";
            // Unit 1, per bill (单票): 1.
            Assert.Equal("{quantity:[{value:1,name:\"单票\"}]}", web.Data(unit + bsno + "&unittype=1"));
            // Weight with four decimals: 12500.0000.
            Assert.Equal("{quantity:[{value:12500.0000,name:\"重量\"}]}", web.Data(unit + bsno + "&unittype=2"));
            // Measurement: 28.5000.
            Assert.Equal("{quantity:[{value:28.5000,name:\"尺码\"}]}", web.Data(unit + bsno + "&unittype=3"));
            // TEU: 2.
            Assert.Equal("{quantity:[{value:2,name:\"TEU\"}]}", web.Data(unit + bsno + "&unittype=5"));
            // an import bill's: its net weight, measurement and TEU
            string import = WebSession.Unique("BI");
            // Import bill: net weight 800, CBM 3.5, TEU 1.
            WebSession.Execute("INSERT INTO op_zenmerio (BSNO, NETWEIGHT, CBM, TEU, ACCDATE) VALUES (@p0, 800, 3.5, 1, '2026-05')", import);
            // quantityseai on op_Zenmerio.
            const string seai = "FeeCodes/FeeUnitService.aspx?handle=quantityseai&type=2&oplb=op_Zenmerio&bsno=";
            // Weight from NETWEIGHT: 800.0000.
            Assert.Equal("{quantity:[{value:800.0000,name:\"重量\"}]}", web.Data(seai + import + "&unittype=2"));
            // Unit 4, 计费吨 (freight ton), answers 3.5000 for this bill.
            Assert.Equal("{quantity:[{value:3.5000,name:\"计费吨\"}]}", web.Data(seai + import + "&unittype=4"));
            // TEU: 1.
            Assert.Equal("{quantity:[{value:1,name:\"TEU\"}]}", web.Data(seai + import + "&unittype=5"));
            // a unit that reads nothing (total price), and a bill of no weight, give 0
            Assert.Equal("{quantity:[{value:0,name:\"总价\"}]}", web.Data(seai + import + "&unittype=7"));
            string unweighed = WebSession.Unique("BI");
            // No NETWEIGHT, so the weight is NULL.
            WebSession.Execute("INSERT INTO op_zenmerio (BSNO, CBM, TEU, ACCDATE) VALUES (@p0, 3.5, 1, '2026-05')", unweighed);
            // A bill with no weight answers 0.
            Assert.Equal("{quantity:[{value:0,name:\"重量\"}]}", web.Data(seai + unweighed + "&unittype=2"));

            // the account rate whose period holds the bill's accounting month; an unknown currency gives 0
            Assert.Equal("7.1000", web.Data("FeeCodes/CurrencyCodeService.aspx?type=1&oplb=op_Seae&bsno=" + bsno + "&currency=" + code));
            // An unknown currency answers "0".
            Assert.Equal("0", web.Data("FeeCodes/CurrencyCodeService.aspx?type=1&oplb=op_Seae&bsno=" + bsno + "&currency=" + code + "X"));
            // an import bill's by its accounting month; a booking order's (type 2): the shipping rate of its ETD, else the currency's default
            Assert.Equal("7.1000", web.Data("FeeCodes/CurrencyCodeService.aspx?type=1&oplb=op_Zenmerio&bsno=" + import + "&currency=" + code));
            string order = WebSession.Unique("BO");
            // A booking order with ETD 2027-03-05.
            WebSession.Execute("INSERT INTO crm_seaeorder (ordno, BSNO, BSDATE, ETD, PKGS, KGS, CBM, CUSTOMSNUM) VALUES (@p0, @p0, '2027-03-01', '2027-03-05', 0, 0, 0, 0)", order);
            // No shipping rate covers that date yet, so the currency's default 7 comes back as
            // 7.0000.
            Assert.Equal("7.0000", web.Data("FeeCodes/CurrencyCodeService.aspx?type=2&bsno=" + order + "&currency=" + code));
            // A shipping rate of 7.2 for March 2027.
            WebSession.Execute("INSERT INTO currency_exchange (GID, CURRENCYID, VALUE, TYPE, STARTTIME, ENDTIME, COMPANYID, ISDELETE, CREATETIME) VALUES (@p0, @p1, '7.2', 'shipping', '2027-03-01', '2027-03-31', 'C0000000-0000-0000-0000-000000000001', 0, GETDATE())",
                Guid.NewGuid().ToString(), currency);
            // Now the ETD falls inside its period, so the answer is 7.2000.
            Assert.Equal("7.2000", web.Data("FeeCodes/CurrencyCodeService.aspx?type=2&bsno=" + order + "&currency=" + code));
            // a fee on a bill of no accounting month: the currency's default
            string undated = WebSession.Unique("BS"), fee = Guid.NewGuid().ToString();
            // A bill with no ACCDATE.
            WebSession.Execute("INSERT INTO op_seae (BSNO, MBLNO) VALUES (@p0, 'M2')", undated);
            // A fee on that bill, in the test currency.
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CURRENCY) VALUES (@p0, @p1, 1, N'海运费', @p2)", fee, undated, code);
            // Looked up by the fee's gid: the currency's default, 7.0000.
            Assert.Equal("7.0000", web.Data("FeeCodes/CurrencyCodeService.aspx?currency=" + code + "&gid=" + fee));
            // a currency of no default rate and no rate of its own answers its 0
            string unrated = WebSession.Unique("Q", 6);
            // A currency whose default rate is 0 and which has no rate rows.
            WebSession.Execute("INSERT INTO code_currency (GID, CODENAME, NAME, DESCRIPTION, DEFAULTRATE) VALUES (@p0, @p1, N'无汇率币', 'Unrated', 0)", Guid.NewGuid().ToString(), unrated);
            // It answers 0.0000, where an unknown code answers "0".
            Assert.Equal("0.0000", web.Data("FeeCodes/CurrencyCodeService.aspx?type=1&oplb=op_Seae&bsno=" + bsno + "&currency=" + unrated));
        }

        [Fact]
        public void WarehouseEntryGetsTheCustomersFreeStoragePeriodForTheGoodsOnTheDay()
        {
            var web = WebSession.Admin();
            string customer = WebSession.Unique("仓储客户"), goods = WebSession.Unique("钢卷");
            // A 30-day free period for this customer and goods during 2026.
            WebSession.Execute("INSERT INTO wms_rate (GID, CUSTOMERNAME, GOODSNAME, STARTTIME, ENDTIME, FEESCALE) VALUES (@p0, @p1, @p2, '2026-01-01', '2026-12-31', '30')", Guid.NewGuid().ToString(), customer, goods);
            string adapter = "FeeCodes/WmsInAdapter.aspx?handle=freestorageperiod&clientname=" + Esc(customer) + "&goodsname=" + Esc(goods) + "&dodate=";
            // A date inside the period answers 30.
            Assert.Equal("30", web.Data(adapter + "2026-05-01"));
            // A date outside it answers 0.
            Assert.Equal("0", web.Data(adapter + "2027-05-01"));
        }

        [Fact]
        public void EdiExportChecksNameWhatABillStillLacksAndKeepToOneVessel()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("BS"), other = WebSession.Unique("BS"), mblno = WebSession.Unique("MBL");
            // Vessel EVER GIVEN, voyage V01.
            SaveBill(bsno, mblno, "EVER GIVEN");
            // Another bill on EVER GREEN.
            SaveBill(other, WebSession.Unique("MBL"), "EVER GREEN");

            // INTTRA export names the bill and what it lacks: call sign, load port code, discharge
            // port code and more.
            Assert.StartsWith("主提单号：" + mblno + "，其中船舶呼号、装货港代码、卸货港代码", web.Data("FeeCodes/INTTRAEDIExportAdapter.ashx?handle=isexport&ids=" + bsno));
            // The Npsesa export gives the same opening.
            Assert.StartsWith("主提单号：" + mblno + "，其中船舶呼号、装货港代码、卸货港代码", web.Data("FeeCodes/NpsesaEDIExportAdapter.aspx?handle=isexport&ishbl=0&ids=" + bsno));
            // Bills of two vessels are refused: only one vessel and voyage may be exported
            // together.
            Assert.Equal("请注意：只能导出同一船名、航次的业务！", web.Data("FeeCodes/INTTRAEDIExportAdapter.ashx?handle=isexport&ids=" + bsno + "," + other));
            // a first container of no number is named though the last one has its number; a reefer lacks its temperatures
            WebSession.Execute("INSERT INTO op_ctn (CTN_ID, BSNO, CTNALL, CNTRNO) VALUES (@p0, @p1, '20GP', ''), (@p2, @p1, '40GP', 'TGHU7654321')", Guid.NewGuid().ToString(), bsno, Guid.NewGuid().ToString());
            // With sRadioGroup1=1, the container without a number is reported under 集装箱箱号
            // (container number).
            Assert.Contains("集装箱箱号", web.Data("FeeCodes/INTTRAEDIExportAdapter.ashx?handle=isexport&sRadioGroup1=1&ids=" + bsno));
            // Npsesa reports the same.
            Assert.Contains("集装箱箱号", web.Data("FeeCodes/NpsesaEDIExportAdapter.aspx?handle=isexport&ishbl=0&ids=" + bsno));
            // CARGOID R.
            WebSession.Execute("UPDATE op_seae SET CARGOID = 'R' WHERE BSNO = @p0", bsno);
            // Npsesa then asks for the 温度计量单位 (temperature unit).
            Assert.Contains("温度计量单位", web.Data("FeeCodes/NpsesaEDIExportAdapter.aspx?handle=isexport&ishbl=0&ids=" + bsno));
        }
        /// <summary>
        /// Takes the first input tag with the given id, then its value. Answers empty if either is
        /// missing. [^&gt;]* lets the id sit anywhere in the tag.
        /// </summary>
        private static string Hidden(string page, string id)
        {
            string input = System.Text.RegularExpressions.Regex.Match(page, "<input[^>]*id=\"" + id + "\"[^>]*>").Value;
            return System.Text.RegularExpressions.Regex.Match(input, "value=\"([^\"]*)\"").Groups[1].Value;
        }

        [Fact]
        public void ArrearsModuleGetsItsFieldsAndFeesThenItsTableOnce()
        {
            // One URL for every postback of the screen.
            const string url = "ParameterSet/CodeOwefeeModuleSet.aspx";
            string fee = WebSession.Unique("欠费");
            // A fee that the fee lists offer.
            WebSession.Execute("INSERT INTO code_fee (GID, NAME, FEETYPE) VALUES (@p0, @p1, N'普通')", Guid.NewGuid().ToString(), fee);
            string page;
            var web = FromMenu(url, out page);
            // The business fields offer mblno.
            Assert.Contains("<option value=\"mblno\">mblno</option>", page);
            // The fee list offers the new fee.
            Assert.Contains("<option value=\"" + fee + "\">" + fee + "</option>", page);
            // Saving fields with no module chosen is refused.
            Assert.Contains("alert('请先选择模块名！！')", web.PostBack(url, page, "", new Dictionary<string, string> { { "Button5", "保存栏位" } }));

            // a new module: its table's name comes from the rule, the grid offers it to be named
            page = web.PostBack(url, page, "", new Dictionary<string, string> { { "imgadd.x", "1" }, { "imgadd.y", "1" } });
            // gv_gid holds the new module's GID.
            string module = Hidden(page, "gv_gid"), name = WebSession.Unique("模块");
            // The table name is stored on the module row.
            string table = Convert.ToString(WebSession.Scalar("SELECT TABLENAME FROM code_owefee_module WHERE GID=@p0", module));
            // Table names start with temp_owefee_module_.
            Assert.StartsWith("temp_owefee_module_", table);
            // Finds the grid row whose radio button calls getgvFee with this module's GID. &#39;
            // is the HTML-escaped apostrophe.
            string row = System.Text.RegularExpressions.Regex.Match(page, "name=\"(gvModule\\$ctl\\d+)\\$rbtSelect\"[^>]*getgvFee\\(&#39;" + module + "&#39;\\)").Groups[1].Value;
            // An empty match means the row was not found.
            Assert.NotEqual("", row);
            // lbSave stores the name typed in the row.
            page = web.PostBack(url, page, row + "$lbSave", new Dictionary<string, string> { { row + "$txt_MODULENAME", name } });
            Assert.Equal(name, Convert.ToString(WebSession.Scalar("SELECT MODULENAME FROM code_owefee_module WHERE GID=@p0", module)));

            // its fields: the bill number picked from the business fields, then saved
            page = web.PostBack(url, page, "btgvfee", new Dictionary<string, string> { { "gv_gid", module } });
            // mblno is moved from ListBox1 into the fields list.
            page = web.PostBack(url, page, "", new Dictionary<string, string> { { "ListBox1", "mblno" }, { "Button2", "加入栏位" } });
            // Searches from ListBox2 onward, so a match in ListBox1 does not count.
            Assert.Contains("<option value=\"mblno\">mblno</option>", page.Substring(page.IndexOf("id=\"ListBox2\"")));
            // Saves the fields.
            page = web.PostBack(url, page, "", new Dictionary<string, string> { { "Button5", "保存栏位" } });
            // A field row with ISFEEFIELD 0.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_owefee_module_detail WHERE LINKGID=@p0 AND FIELDS='mblno' AND ISFEEFIELD=0", module)));

            // a fee column, and the fee summed into it
            page = web.PostBack(url, page, "", new Dictionary<string, string> { { "imgaddfee.x", "1" }, { "imgaddfee.y", "1" } });
            // gv_gidfee holds the new fee column's GID.
            string column = Hidden(page, "gv_gidfee");
            // A detail row with ISFEEFIELD 1 under the module.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_owefee_module_detail WHERE GID=@p0 AND LINKGID=@p1 AND ISFEEFIELD=1", column, module)));
            // The inner HTML of a select, by id. Singleline lets .*? span lines, and the lazy
            // match stops at the first </select>.
            Func<string, string, string> box = (html, id) => System.Text.RegularExpressions.Regex.Match(html, "id=\"" + id + "\"[^>]*>(.*?)</select>", System.Text.RegularExpressions.RegexOptions.Singleline).Groups[1].Value;
            // Adds all fees to ListBox4.
            page = web.PostBack(url, page, "", new Dictionary<string, string> { { "Button6", "全部费用" } });
            Assert.Contains(">" + fee + "</option>", box(page, "ListBox4"));
            // Removes the chosen fee.
            page = web.PostBack(url, page, "", new Dictionary<string, string> { { "ListBox4", fee }, { "Button9", "移除费用" } });
            Assert.DoesNotContain(fee, box(page, "ListBox4"));
            page = web.PostBack(url, page, "", new Dictionary<string, string> { { "Button6", "全部费用" } });
            // Clears all fees.
            page = web.PostBack(url, page, "", new Dictionary<string, string> { { "Button8", "清空费用" } });
            Assert.Equal("", box(page, "ListBox4").Trim());
            // Adds the fee back from ListBox3.
            page = web.PostBack(url, page, "", new Dictionary<string, string> { { "ListBox3", fee }, { "Button7", "加入费用" } });
            // Saves the column's fees.
            page = web.PostBack(url, page, "", new Dictionary<string, string> { { "Button10", "保存费用" } });
            // The fee is stored by name under the column.
            Assert.Equal(fee, Convert.ToString(WebSession.Scalar("SELECT FIELDNAME FROM code_owefee_module_detail_fee WHERE LINKGID=@p0", column)));
            // the fee column chosen again shows its saved fee; the fields' list emptied by its clear button
            Assert.Contains(">" + fee + "</option>", box(web.PostBack(url, page, "btgvDetailFee", new Dictionary<string, string> { { "gv_gidfee", column } }), "ListBox4"));
            // Posted from the same page, the clear button empties ListBox2.
            Assert.Equal("", box(web.PostBack(url, page, "", new Dictionary<string, string> { { "Button3", "清空栏位" } }), "ListBox2").Trim());

            // the module's table, made once
            Assert.Contains("alert('生成成功！！')", page = web.PostBack(url, page, "", new Dictionary<string, string> { { "btCreate", "生成表" } }));
            // The table has a mblno column.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME=@p0 AND COLUMN_NAME='mblno'", table)));
            // A second generate is refused: 已经生成过 (already generated).
            Assert.Contains("alert('已经生成过，不允许重复生成！！')", page = web.PostBack(url, page, "", new Dictionary<string, string> { { "btCreate", "生成表" } }));

            // The test drops the generated table itself before deleting the module.
            WebSession.Execute("DROP TABLE " + table);
            // the grid is ordered by name: the renamed module's row is found again among the other modules
            row = System.Text.RegularExpressions.Regex.Match(page, "name=\"(gvModule\\$ctl\\d+)\\$rbtSelect\"[^>]*getgvFee\\(&#39;" + module + "&#39;\\)").Groups[1].Value;
            // lbDelete on the module's row.
            web.PostBack(url, page, row + "$lbDelete", new Dictionary<string, string>());
            // The module's details are gone.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_owefee_module_detail WHERE LINKGID=@p0", module)));
            // So is the module.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_owefee_module WHERE GID=@p0", module)));
        }
        [Fact]
        public void CurrencyListShowsTheCurrenciesWithWhoEnteredThemAndRefusesADetailOfNoNumber()
        {
            const string url = "FeeCodes/CurrencyList.aspx";
            string code = WebSession.Unique("K", 6), name = WebSession.Unique("币");
            string gid = Guid.NewGuid().ToString();
            // Default rate 6.5, entered by the admin.
            WebSession.Execute("INSERT INTO code_currency (GID, CODENAME, NAME, DESCRIPTION, DEFAULTRATE, CREATEUSER) VALUES (@p0, @p1, @p2, 'Test', 6.5, 'U0000000-0000-0000-0000-000000000001')",
                gid, code, name);
            string page;
            var web = FromMenu(url, out page);
            // the row, whose double click opens its detail with the name of who entered it
            Assert.Matches("openLink\\(&#39;" + gid + "&#39;,&#39;admin&#39;\\)[^>]*>\\s*<td>.*?</td><td>" + code + "</td><td>" + name + "</td><td>Test</td><td>6.5000</td>", page);
            // A non-numeric id answers "error".
            Assert.Equal("error", web.Data(url + "?getinfo=1&id=x"));
            // a currency whose id is a number: its detail, with who entered it
            string number = (Math.Abs(Guid.NewGuid().GetHashCode()) % 900000000 + 100000000).ToString();
            // The same code and name under a numeric GID.
            WebSession.Execute("INSERT INTO code_currency (GID, CODENAME, NAME, DEFAULTRATE, CREATEUSER) VALUES (@p0, @p1, @p2, 1, 'U0000000-0000-0000-0000-000000000001')", number, code, name);
            // Read before the row is deleted on the next line.
            string detail = web.Data(url + "?getinfo=1&id=" + number);
            WebSession.Execute("DELETE FROM code_currency WHERE GID = @p0", number); // a number sorts first and would push the grid's rows off its page
            // The detail shows the number, then admin, the currency code and admin under the
            // labels 报价单号, 客户名称 and 录入人.
            Assert.Equal("<table><tr><td>详细信息</td></tr><tr><td>ID：</td><td>" + number + "</td></tr><tr><td>报价单号：</td><td>admin</td></tr><tr><td>客户名称：</td><td>" + code + "</td></tr><tr><td>录入人：</td><td>admin</td></tr></table>", detail);
        }
        [Fact]
        public void BillTemplateSettingsListTheBillsFieldsAndAreSavedForTheChosenTemplate()
        {
            const string url = "ParameterSet/TSysTemplateSet.aspx";
            string page;
            var web = FromMenu(url, out page);
            // Template 1, 标准提单.
            Assert.Contains("<option value=\"1\">标准提单</option>", page);
            // the bill's columns with their descriptions (the first word of each)
            Assert.Contains("<option value=\"mblno\">mblno | 主提单号</option>", page);
            // marks with its description 唛头.
            Assert.Contains("<option value=\"marks\">marks | 唛头</option>", page);
            // A column without a description shows "-".
            Assert.Contains("<option value=\"bsno\">bsno | -</option>", page);
            // Saving with no template chosen is refused.
            Assert.Contains("alert('请先选择要设置的提单模板！')", web.PostBack(url, page, "", new Dictionary<string, string> { { "ibEnter.x", "1" }, { "ibEnter.y", "1" } }));

            string marks = WebSession.Unique("MARKS"), description = WebSession.Unique("DESC");
            // Chooses template 1.
            page = web.PostBack(url, page, "ListBox1", new Dictionary<string, string> { { "ListBox1", "1" } });
            // Per 1470: TextBox1 sets KGS_DIGITAL 3, TextBox2 CBM_DIGITAL 2, TextBox3 marks,
            // TextBox4 description.
            Assert.Contains("alert('成功提交！')", web.PostBack(url, page, "", new Dictionary<string, string> { { "ListBox1", "1" }, { "TextBox1", "3" }, { "TextBox2", "2" },
                { "TextBox3", marks }, { "TextBox4", description }, { "ibEnter.x", "1" }, { "ibEnter.y", "1" } }));
            // One settings row for template 1.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM sys_Template_set WHERE TEMPLATEID='1'")));
            // Read back as marks|description|3|2.
            Assert.Equal(marks + "|" + description + "|3|2", Convert.ToString(WebSession.Scalar("SELECT MARKS_SET + '|' + DESCRIPTION_SETS + '|' + KGS_DIGITAL + '|' + CBM_DIGITAL FROM sys_Template_set WHERE TEMPLATEID='1'")));

            // chosen again, the template shows its settings
            page = web.PostBack(url, web.Get(url), "ListBox1", new Dictionary<string, string> { { "ListBox1", "1" } });
            // Chosen again, the template shows its saved marks.
            Assert.Contains("value=\"" + marks + "\"", page);
            Assert.Contains("value=\"" + description + "\"", page);
        }

        /// <summary>Adds through a code form and returns the new row's id, read back by its unique column.</summary>
        private static string Added(WebSession web, string form, string table, string idColumn, string column, string value, params string[] fields)
        {
            // Adds tb+column and its value after the caller's fields. Enter keeps the last value
            // of a repeated name.
            var all = new List<string>(fields) { "tb" + column, value };
            Assert.Contains("<script>reloadParent(", Enter(web, form, all.ToArray()));
            // The column's value is passed as a parameter. Table and column names go into the SQL
            // text.
            return Convert.ToString(WebSession.Scalar("SELECT " + idColumn + " FROM " + table + " WHERE " + column + " = @p0", value));
        }

        [Fact]
        public void CodeFormsOpenedOnARowChangeItAndRefuseTheNameOfAnother()
        {
            var web = WebSession.Admin();
            // b is a + "B", a second port whose name the edit will try to take.
            string a = WebSession.Unique("PORT "), b = a + "B";
            string port = Added(web, "ParameterSet/CodeLoadportSetInfo.aspx?handle=add", "code_loadport", "PORTID", "PORT", a, "tbCNAME", a + "港");
            Added(web, "ParameterSet/CodeLoadportSetInfo.aspx?handle=add", "code_loadport", "PORTID", "PORT", b, "tbCNAME", b + "港");
            string form = "ParameterSet/CodeLoadportSetInfo.aspx?handle=edit&id=" + port;
            // The edit form shows port a.
            Assert.Contains("value=\"" + a + "\"", web.Get(form));
            // Renaming a to b's name is refused.
            Assert.Contains("港口英文名称不允许重复", Enter(web, form, "tbPORT", b, "tbCNAME", a + "港"));
            // Renamed to a+"X", with a new Chinese name and EDI code.
            Assert.Contains("<script>reloadParent(", Enter(web, form, "tbPORT", a + "X", "tbCNAME", a + "新", "tbEDICODE", "E1"));
            // Found by its new name.
            Assert.Equal(a + "新|E1", WebSession.Scalar("SELECT CNAME + '|' + EDICODE FROM code_loadport WHERE PORT = @p0", a + "X"));

            string pkgs = WebSession.Unique("BAGS ");
            string gid = Added(web, "ParameterSet/CodePackageSetInfo.aspx?handle=add", "code_package", "GID", "PKGS", pkgs, "tbCEXPLAIN", "袋");
            // A package edited on the same name.
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodePackageSetInfo.aspx?handle=edit&id=" + gid, "tbPKGS", pkgs, "tbCEXPLAIN", "麻袋", "tbEDICODE", "BG"));
            Assert.Equal("麻袋|BG", WebSession.Scalar("SELECT CEXPLAIN + '|' + EDICODE FROM code_package WHERE GID = @p0", gid));

            string service = WebSession.Unique("CFS ");
            gid = Added(web, "ParameterSet/CodeServiceSetInfo.aspx?handle=add", "code_service", "GID", "SERVICE", service);
            // A service renamed.
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodeServiceSetInfo.aspx?handle=edit&id=" + gid, "tbSERVICE", service + "-DOOR"));
            Assert.Equal(service + "-DOOR", WebSession.Scalar("SELECT SERVICE FROM code_service WHERE GID = @p0", gid));

            string source = WebSession.Unique("来源");
            string id = Added(web, "ParameterSet/CodeSourceSetInfo.aspx?handle=add", "code_source", "SOURCEID", "SOURCENAME", source);
            // A source renamed.
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodeSourceSetInfo.aspx?handle=edit&id=" + id, "tbSOURCENAME", source + "改"));
            Assert.Equal(source + "改", WebSession.Scalar("SELECT SOURCENAME FROM code_source WHERE SOURCEID = @p0", id));
            string detail = Added(web, "ParameterSet/CodeSourceDetailInfo.aspx?handle=add&SOURCEID=" + id, "code_source_detail", "SOURCEDETAILID", "SOURCEDETAIL", source + "展会");
            // A detail renamed. The edit needs both SOURCEID and id.
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodeSourceDetailInfo.aspx?handle=edit&SOURCEID=" + id + "&id=" + detail, "tbSOURCEDETAIL", source + "网络"));
            Assert.Equal(source + "网络", WebSession.Scalar("SELECT SOURCEDETAIL FROM code_source_detail WHERE SOURCEDETAILID = @p0", detail));

            string code = WebSession.Unique("G"), name = WebSession.Unique("铝材");
            // Goods with rates 1, 1, 0, 0.
            gid = Added(web, "ParameterSet/CodeGoodsSetInfo.aspx?handle=add", "code_goods", "GID", "GOODCODE", code, "tbGOODNAME", name, "tbARRATE", "1", "tbAPRATE", "1", "tbAROUTRATE", "0", "tbAPOUTRATE", "0");
            // A second goods, code+"B".
            Added(web, "ParameterSet/CodeGoodsSetInfo.aspx?handle=add", "code_goods", "GID", "GOODCODE", code + "B", "tbGOODNAME", name + "B", "tbARRATE", "1", "tbAPRATE", "1", "tbAROUTRATE", "0", "tbAPOUTRATE", "0");
            form = "ParameterSet/CodeGoodsSetInfo.aspx?handle=edit&id=" + gid;
            // Taking the other goods' code is refused.
            Assert.Contains("品名编号不允许重复", Enter(web, form, "tbGOODCODE", code + "B", "tbGOODNAME", name));
            // Renamed to name+"锭" with ARRATE 3.
            Assert.Contains("<script>reloadParent(", Enter(web, form, "tbGOODCODE", code, "tbGOODNAME", name + "锭", "tbARRATE", "3", "tbAPRATE", "1", "tbAROUTRATE", "0", "tbAPOUTRATE", "0"));
            // ARRATE is stored with four decimals: 3.0000.
            Assert.Equal(name + "锭|3.0000", WebSession.Scalar("SELECT GOODNAME + '|' + CONVERT(varchar(20), ARRATE) FROM code_goods WHERE GID = @p0", gid));
            // Two brands under the renamed goods.
            string brand = Added(web, "ParameterSet/CodeGoodsDetailSetInfo.aspx?handle=add", "code_goods_detail", "GID", "GOODSDETAILNAME", name + "甲", "hd_comboGOODSNAME", name + "锭");
            Added(web, "ParameterSet/CodeGoodsDetailSetInfo.aspx?handle=add", "code_goods_detail", "GID", "GOODSDETAILNAME", name + "乙", "hd_comboGOODSNAME", name + "锭");
            form = "ParameterSet/CodeGoodsDetailSetInfo.aspx?handle=edit&id=" + brand;
            // Taking the other brand's name is refused.
            Assert.Contains("同一品名的品牌不允许重复", Enter(web, form, "hd_comboGOODSNAME", name + "锭", "tbGOODSDETAILNAME", name + "乙"));
            // Renamed to 丙, remark 6063.
            Assert.Contains("<script>reloadParent(", Enter(web, form, "hd_comboGOODSNAME", name + "锭", "tbGOODSDETAILNAME", name + "丙", "tbREMARK", "6063"));
            Assert.Equal(name + "丙|6063", WebSession.Scalar("SELECT GOODSDETAILNAME + '|' + REMARK FROM code_goods_detail WHERE GID = @p0", brand));

            string vessel = WebSession.Unique("MSC "), vsid = Added(web, "ParameterSet/CodeVesselSetInfo.aspx?handle=add", "code_vessel", "VSID", "VESSEL", vessel);
            // A voyage for the new vessel.
            string voyage = Added(web, "ParameterSet/CodeVoynoSet.aspx?handle=add&vsid=" + vsid, "code_voyno", "VOID", "VOYNO", WebSession.Unique("W", 6), "tbVESSEL", vessel);
            // Changed to W2, XIAMEN, with an ETD.
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodeVoynoSet.aspx?handle=edit&vsid=" + vsid + "&id=" + voyage, "tbVESSEL", vessel, "tbVOYNO", "W2", "hd_comboPORTLOAD", "XIAMEN", "tbETD", "2026-06-01"));
            // VOYNO|PORTLOAD reads W2|XIAMEN.
            Assert.Equal("W2|XIAMEN", WebSession.Scalar("SELECT VOYNO + '|' + PORTLOAD FROM code_voyno WHERE VOID = @p0", voyage));

            // the lists' page counts: the rows their filter finds
            Assert.Equal("1", web.Data("ParameterSet/CodePackageSetGridSource.aspx?handle=page&CEXPLAIN=" + Esc(pkgs)));
            // One service.
            Assert.Equal("1", web.Data("ParameterSet/CodeServiceSetGridSource.aspx?handle=page&SERVICE=" + Esc(service)));
            // "2": both goods, name+"锭" and name+"B", match name.
            Assert.Equal("2", web.Data("ParameterSet/CodeGoodsSetGridSource.aspx?handle=page&GOODNAME=" + Esc(name)));
            // "2": brands 乙 and 丙 under name+"锭".
            Assert.Equal("2", web.Data("ParameterSet/CodeGoodsDetailSetGridSource.aspx?handle=page&GOODSNAME=" + Esc(name + "锭")));
            // The source found by strSel.
            Assert.Equal("1", web.Data("ParameterSet/CodeSourceSetGridSource.aspx?handle=page&strSel=" + Esc(" and SOURCEID='" + id + "'")));
            // Its one detail.
            Assert.Equal("1", web.Data("ParameterSet/CodeSourceSetGridSource_2.aspx?handle=page&hid_strSel=" + Esc(" and SOURCEID='" + id + "'")));
            // The vessel's one voyage.
            Assert.Equal("1", web.Data("ParameterSet/CodeVesselSetGridSource_2.aspx?handle=page&hid_strSel=" + Esc(" and VSID='" + vsid + "'")));
        }

        [Fact]
        public void GoodsListServiceDescribesItselfWithNoOperations()
        {
            // the service's class is a page with no web methods: its description and WSDL name no operation
            var web = WebSession.Admin();
            // The description page names OpZenmerioTruckAdapter.
            Assert.Contains("OpZenmerioTruckAdapter Web Service", web.Get("FeeCodes/OpSeaIcGoodsListService.asmx"));
            string wsdl = web.Get("FeeCodes/OpSeaIcGoodsListService.asmx?wsdl");
            // The WSDL's service element is empty.
            Assert.Contains("<wsdl:service name=\"OpZenmerioTruckAdapter\" />", wsdl);
            // No operation appears anywhere in the WSDL.
            Assert.DoesNotContain("operation", wsdl);
        }

        [Fact]
        public void BillIssueButtonsRefuseTheListsRowFilterAndVoyagesGiveTheirBillsOrderNumbers()
        {
            // the buttons run "update op_blissue set " + the row filter that the list's script keeps: refused as an error
            var web = WebSession.Admin();
            // Both list pages carry the same buttons.
            foreach (string list in new[] { "ParameterSet/CodeSourceSet.aspx", "ParameterSet/CodeVesselSet.aspx" })
            {
                // Fetched once and reused for every button posted below.
                string page = web.Get(list);
                // btBLORDERNO posted without hid_strSel raises no alert.
                Assert.DoesNotContain("alert(", web.PostBack(list, page, "", new Dictionary<string, string> { { "btBLORDERNO", "BLORDERNO" } }));
                foreach (string button in new[] { "btBLORDERNO", "btISSUETYPE", "btREMARK" })
                    Assert.Contains("alert('提单签发管理表op_blissue更新操作出错！');history.back();", web.PostBack(list, page, "", new Dictionary<string, string> { { button, button.Substring(2) }, { "hid_strSel", " and SOURCEID='S1'" } }));
            }
            // the voyages' grid gives order numbers to a voyage's bills applied for; another bill's number changes nothing
            string vsid = Guid.NewGuid().ToString(), bl = WebSession.Unique("BL");
            // A voyage with a bill in status 申请提单.
            WebSession.Execute("INSERT INTO code_voyno (VOID, VSID, VOYNO, BLNO, BLSTATUS) VALUES (@p0, @p1, 'V1', @p2, N'申请提单')", Guid.NewGuid().ToString(), vsid, bl);
            // save carries records as vsid,blno,order number,issue type,remark, each ending with
            // ";".
            const string save = "ParameterSet/CodeVesselSetGridSource_2.aspx?handle=save&save=";
            // With -1 in the remark slot, REMARK reads back as an empty string in 7|正本|.
            Assert.Equal("", web.Data(save + Esc(vsid + "," + bl + ",7,正本,-1;")));
            Assert.Equal("7|正本|", WebSession.Scalar("SELECT BLORDERNO + '|' + ISSUETYPE + '|' + REMARK FROM code_voyno WHERE VSID = @p0", vsid));
            // bl+"X" matches no bill.
            Assert.Equal("", web.Data(save + Esc(vsid + "," + bl + "X,8,-1,-1;")));
            // BLORDERNO is still 7.
            Assert.Equal("7", WebSession.Scalar("SELECT BLORDERNO FROM code_voyno WHERE VSID = @p0", vsid));
        }

        [Fact]
        public void FeeTemplatesPickedForABillKeepTheirCheckedFeesUntilImported()
        {
            var web = WebSession.Admin();
            // cache names this test's picks.
            string gid = Guid.NewGuid().ToString(), fee1 = Guid.NewGuid().ToString(), fee2 = Guid.NewGuid().ToString(), name = WebSession.Unique("拼箱模板"), cache = WebSession.Unique("c", 12);
            WebSession.Execute("INSERT INTO code_fee_template (GID, OPTYPE, FEETYPE, NAME, DESCRIPTION, CREATEUSER, CREATETIME) VALUES (@p0, 1, 1, @p1, 'LCL', 'U0000000-0000-0000-0000-000000000001', GETDATE())", gid, name);
            // Two fees, sorted 1 and 2.
            foreach (var f in new[] { new[] { fee1, "拼箱费", "1" }, new[] { fee2, "文件费", "2" } })
                WebSession.Execute("INSERT INTO code_fee_templatedetail (GID, TEMPLATEID, FEENAME, CLIENT, UNIT, UNITPRICE, CURRENCY, EXCHANGERATE, SORT, FEETYPE, CREATEUSER) VALUES (@p0, @p1, @p2, 1, N'单票', 100, 'RMB', 1, @p3, '1', 'U0000000-0000-0000-0000-000000000001')", f[0], gid, f[1], f[2]);
            const string src = "ParameterSet/CodeFeeTemplateSetGridSource.aspx?handle=";
            // Type 1 lists the template.
            Assert.Contains("{id:\"" + gid + "\"", web.Data(src + "poptemplate&type=1&cur_page=1&show_page=500"));
            // Type 2 does not.
            Assert.DoesNotContain(gid, web.Data(src + "poptemplate&type=2&cur_page=1&show_page=500"));
            // At least one page, whatever other templates exist.
            Assert.True(int.Parse(web.Data(src + "poptemplatepage&type=1&cur_page=1&show_page=500")) >= 1);

            // nothing picked yet; a template checked checks its fees; a fee unchecked is left out; the template unchecked leaves none
            Assert.Equal("-1", web.Data(src + "importfee&cachename=" + cache));
            // Checking the template checks its fees.
            Assert.Equal("1", web.Data(src + "checktemplate&op=check&id=" + gid + "&cachename=" + cache));
            string fees = web.Data(src + "popfee&id=" + gid + "&cachename=" + cache);
            Assert.Contains("{id:\"" + fee1 + "\",data:[\"1\",\"拼箱费\"", fees);
            Assert.Contains("{id:\"" + fee2 + "\",data:[\"1\",\"文件费\"", fees);
            // fee2 unchecked.
            Assert.Equal("1", web.Data(src + "checkfee&op=uncheck&detailid=" + fee2 + "&cachename=" + cache));
            // fee2 now shows "0".
            Assert.Contains("{id:\"" + fee2 + "\",data:[\"0\"", web.Data(src + "popfee&id=" + gid + "&cachename=" + cache));
            // Import has fees to bring: "1".
            Assert.Equal("1", web.Data(src + "importfee&cachename=" + cache));
            // Unchecking the template.
            Assert.Equal("1", web.Data(src + "checktemplate&op=uncheck&id=" + gid + "&cachename=" + cache));
            // Nothing left to import: "-2".
            Assert.Equal("-2", web.Data(src + "importfee&cachename=" + cache));
        }

        [Fact]
        public void ListColumnSettingsSavedForTheUserReadBackRenamedAndChanged()
        {
            // as the list's column dialog posts them: per column its name, description, index, width, visibility (-1: the built-in default)
            Func<int, string, string> settings = (show, width) => "{\"$type\":\"CalbeRo.Models.JsonColumnGroupEntity, CalbeRo\",\"ShowCount\":" + show + ",\"JsonColumnEntities\":["
                + "{\"$type\":\"CalbeRo.Models.JsonColumnEntity, CalbeRo\",\"col1\":\"1\",\"col2\":\"COUNTRYID\",\"col3\":\"国家代码\",\"col4\":0,\"col5\":" + width + ",\"col6\":-1},"
                + "{\"$type\":\"CalbeRo.Models.JsonColumnEntity, CalbeRo\",\"col1\":\"2\",\"col2\":\"COUNTRY\",\"col3\":\"国家名称\",\"col4\":1,\"col5\":120,\"col6\":-1}]}";
            // The admin's user id.
            const string admin = "U0000000-0000-0000-0000-000000000001";
            // Clears the admin's saved layout of type 41.
            WebSession.Execute("DELETE FROM user_setting WHERE USERID = @p0 AND TYPE = 41", admin);
            var web = WebSession.Admin();
            // List page and grid source of the country list.
            const string list = "ParameterSet/CodeCountrySet.aspx", source = "ParameterSet/CodeCountrySetGridSource.aspx?handle=";
            // No layout saved yet: "-3".
            Assert.Equal("-3", web.Data(source + "setting"));
            // Show count 20, width 80.
            web.PostBack(list, web.Get(list), "", new Dictionary<string, string> { { "hid_setting", settings(20, "80") } });
            // The saved layout: col6 -1 reads back as visible 0.
            Assert.Equal("{\"show\":20,\"columns\":[{\"name\":\"COUNTRYID\",\"description\":\"国家代码\",\"index\":0,\"width\":80,\"visible\":0},{\"name\":\"COUNTRY\",\"description\":\"国家名称\",\"index\":1,\"width\":120,\"visible\":0}]}", web.Data(source + "setting"));
            // Renames the header 国家名称 to 国名.
            Assert.Equal("1", web.Data(source + "rename&old_header=" + Esc("国家名称") + "&new_header=" + Esc("国名")));
            // Show count 50, width 90.
            web.PostBack(list, web.Get(list), "", new Dictionary<string, string> { { "hid_setting", settings(50, "90") } });
            string shown = web.Data(source + "setting");
            // The new show count and width.
            Assert.StartsWith("{\"show\":50,\"columns\":[{\"name\":\"COUNTRYID\",\"description\":\"国家代码\",\"index\":0,\"width\":90,", shown);
            // The rename is kept after the second save.
            Assert.Contains("\"description\":\"国名\"", shown);
            // Still one layout row.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM user_setting WHERE USERID = @p0 AND TYPE = 41", admin)));
            // the list then shows only the chosen columns; the admin's default list is put back
            string gid = Guid.NewGuid().ToString();
            // A country with a capital that the layout does not list.
            WebSession.Execute("INSERT INTO code_country (GID, COUNTRYID, COUNTRY, CAPITAL) VALUES (@p0, 'ZC', 'ZCLAND', 'ZCITY')", gid);
            // The list shows only the two chosen columns.
            Assert.Contains("{id:\"" + gid + "\",data:[\"ZC\",\"ZCLAND\"]}", web.Data(source + "list"));
            // Puts the admin's default list back.
            WebSession.Execute("DELETE FROM user_setting WHERE USERID = @p0 AND TYPE = 41", admin);
        }

        [Fact]
        public void ContainerTypesSavedThroughTheEditedGridChangedDeletedAndShownOnTheBills()
        {
            string page;
            var web = FromMenu("ParameterSet/CodeCtnSet.aspx", out page);
            // One grid source. read picks the action.
            const string grid = "ParameterSet/CodeCtnSetGridSource.aspx?read=";
            // read=add answers a new row.
            Assert.Contains("<row id=\"", web.Data(grid + "add"));
            // addname answers the user's name, 管理员.
            Assert.Equal("管理员", web.Data(grid + "addname"));
            Assert.Matches("^\\d{1,4}/\\d{1,2}/\\d{1,4}$", web.Data(grid + "addrq"));  // today, its date part
            // exist answers "1".
            Assert.Equal("1", web.Data(grid + "exist"));

            string id = Guid.NewGuid().ToString(), ctn = WebSession.Unique("FR", 8);
            // Cells: id, size 40, type FR, code, ISO 45P3, weight, English and Chinese names.
            Func<string, string> row = weight => GridJson("JsonCodeCtnSetGroupEntity", "JsonCodeCtnSetEntities", "JsonCodeCtnSetEntity", "CodeCtnSet", new[] { id, "40", "FR", ctn, "45P3", weight, "Flat rack", "框架箱" });
            // Weight 5.2.
            SaveGrid(web, "ParameterSet/CodeCtnSet.aspx", row("5.2"));
            // The grid shows code and ISO code.
            Assert.Contains("<cell>" + ctn + "</cell><cell>45P3</cell>", web.Data(grid + "1"));
            // Weight changed to 5.5.
            SaveGrid(web, "ParameterSet/CodeCtnSet.aspx", row("5.5"));
            // The weight is updated.
            Assert.Equal(5.5m, Convert.ToDecimal(WebSession.Scalar("SELECT CTNWEIGHT FROM code_ctn WHERE CTNID = @p0", id)));
            // Still one row.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_ctn WHERE CTN = @p0", ctn)));

            // the box types the bill forms show
            page = web.PostBack("ParameterSet/CodeCtnSet.aspx", page, "", new Dictionary<string, string> { { "hdCTN", "1" }, { "hd_comboCTN1", "20GP" }, { "hd_comboCTN2", ctn } });
            // CNT2 is the hd_comboCTN2 value, read from the single row of code_ctn_disp.
            Assert.Equal(ctn, WebSession.Scalar("SELECT CNT2 FROM code_ctn_disp"));
            // The screen shows it when opened again.
            Assert.Contains("value=\"" + ctn + "\"", web.Get("ParameterSet/CodeCtnSet.aspx"));

            // Delete answers "1".
            Assert.Equal("1", web.Data(grid + "delete&gid=" + id));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_ctn WHERE CTNID = @p0", id)));
            // A second delete answers "-3".
            Assert.Equal("-3", web.Data(grid + "delete&gid=" + id));
        }

        [Fact]
        public void ContainerTypeWeightClearedInTheEditedGridSavedAsZero()
        {
            var web = WebSession.Admin();
            string id = Guid.NewGuid().ToString(), ctn = WebSession.Unique("FR", 8);
            Func<string, string> row = weight => GridJson("JsonCodeCtnSetGroupEntity", "JsonCodeCtnSetEntities", "JsonCodeCtnSetEntity", "CodeCtnSet", new[] { id, "40", "FR", ctn, "45P3", weight, "Flat rack", "框架箱" });
            // Weight 5.2 first.
            SaveGrid(web, "ParameterSet/CodeCtnSet.aspx", row("5.2"));
            // Weight sent empty.
            SaveGrid(web, "ParameterSet/CodeCtnSet.aspx", row(""));
            // Stored as 0.
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT CTNWEIGHT FROM code_ctn WHERE CTNID = @p0", id)));
            // Removes the row.
            Assert.Equal("1", web.Data("ParameterSet/CodeCtnSetGridSource.aspx?read=delete&gid=" + id));
        }

        [Fact]
        public void VoyageFormAddsASecondVoyageOfAVesselAndRefusesTheSameVoyageAgain()
        {
            var web = WebSession.Admin();
            // A new vessel.
            string vessel = WebSession.Unique("COSCO "), vsid = Added(web, "ParameterSet/CodeVesselSetInfo.aspx?handle=add", "code_vessel", "VSID", "VESSEL", vessel);
            string form = "ParameterSet/CodeVoynoSet.aspx?handle=add&vsid=" + vsid, first = WebSession.Unique("V", 6), second = WebSession.Unique("V", 6);
            // First voyage.
            Assert.Contains("<script>reloadParent(", Enter(web, form, "tbVESSEL", vessel, "tbVOYNO", first));
            // A second voyage of the same vessel is accepted.
            Assert.Contains("<script>reloadParent(", Enter(web, form, "tbVESSEL", vessel, "tbVOYNO", second));
            // The first voyage again is refused, with the vessel-name message.
            Assert.Contains("船名英文名称不允许重复", Enter(web, form, "tbVESSEL", vessel, "tbVOYNO", first));
            // Two voyages under the vessel.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_voyno WHERE VSID = @p0", vsid)));
        }

        [Fact]
        public void GoodsTypeFormSavedAgainAfterAddingChangesTheNewType()
        {
            var web = WebSession.Admin();
            string form = "ParameterSet/CodeGoodsTypeSetInfo.aspx?handle=add", code = WebSession.Unique("GT", 8), name = WebSession.Unique("类型");
            // The add answer is kept.
            string added = Enter(web, form, "tbGoodsTypeCode", code, "tbGoodsTypeName", name, "tbDescription", "first");
            Assert.Contains("<script>reloadParent(", added);
            // Posted again from that answer with a new description.
            Assert.Contains("<script>reloadParent(", web.PostBack(form, added, "", new Dictionary<string, string> { { "hdEnter", "1" },
                { "tbGoodsTypeCode", code }, { "tbGoodsTypeName", name }, { "tbDescription", "second" } }));
            // The new type's description changes.
            Assert.Equal("second", WebSession.Scalar("SELECT Description FROM code_GoodsType WHERE GoodsTypeCode = @p0", code));
            // One row, not two.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_GoodsType WHERE GoodsTypeCode = @p0", code)));
        }

        [Fact]
        public void GoodsDetailFormSavedAgainAfterAddingChangesTheNewBrand()
        {
            var web = WebSession.Admin();
            string goods = WebSession.Unique("钢材"), detail = WebSession.Unique("品牌"), form = "ParameterSet/CodeGoodsDetailSetInfo.aspx?handle=add";
            // The goods the brand belongs to.
            string gid = Added(web, "ParameterSet/CodeGoodsSetInfo.aspx?handle=add", "code_goods", "GID", "GOODCODE", WebSession.Unique("G"), "tbGOODNAME", goods, "tbARRATE", "1", "tbAPRATE", "1", "tbAROUTRATE", "0", "tbAPOUTRATE", "0");
            // The add answer is kept.
            string added = Enter(web, form, "hd_comboGOODSNAME", goods, "tbGOODSDETAILNAME", detail, "tbREMARK", "first");
            Assert.Contains("<script>reloadParent(", added);
            // Posted again with the brand renamed to detail+"B".
            Assert.Contains("<script>reloadParent(", web.PostBack(form, added, "", new Dictionary<string, string> { { "hdEnter", "1" },
                { "hd_comboGOODSNAME", goods }, { "tbGOODSDETAILNAME", detail + "B" }, { "tbREMARK", "second" } }));
            // The brand row reads back renamed, with the new remark.
            Assert.Equal(detail + "B|second", WebSession.Scalar("SELECT GOODSDETAILNAME + '|' + REMARK FROM code_goods_detail WHERE LINKGID = @p0", gid));
            // One brand.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_goods_detail WHERE LINKGID = @p0", gid)));
        }

        [Fact]
        public void LoadPortListLayoutKeepsAColumnsVisibilityWhenSentAgainOrRenamed()
        {
            // The admin's user id, the load port list and its grid source.
            const string admin = "U0000000-0000-0000-0000-000000000001", list = "ParameterSet/CodeLoadportSet.aspx", source = "ParameterSet/CodeLoadportSetGridSource.aspx?handle=";
            // One PORT column. visible is given as text.
            Func<string, string> layout = visible => "{\"$type\":\"CalbeRo.Models.JsonColumnGroupEntity, CalbeRo\",\"ShowCount\":20,\"JsonColumnEntities\":["
                + "{\"$type\":\"CalbeRo.Models.JsonColumnEntity, CalbeRo\",\"col1\":\"1\",\"col2\":\"PORT\",\"col3\":\"英文名称\",\"col4\":0,\"col5\":80,\"col6\":" + visible + "}]}";
            // Clears the load port layout (type 36).
            WebSession.Execute("DELETE FROM user_setting WHERE USERID = @p0 AND TYPE = 36", admin);
            try
            {
                var web = WebSession.Admin();
                // Visible 1.
                web.PostBack(list, web.Get(list), "", new Dictionary<string, string> { { "hid_setting", layout("1") } });
                // Sent again with -1.
                web.PostBack(list, web.Get(list), "", new Dictionary<string, string> { { "hid_setting", layout("-1") } });
                // Visibility stays 1.
                Assert.Contains("\"visible\":1", web.Data(source + "setting"));
                // Renames the header to 港口.
                web.Data(source + "rename&old_header=" + Esc("英文名称") + "&new_header=" + Esc("港口"));
                // Renamed, with index, width and visibility kept.
                Assert.Contains("\"description\":\"港口\",\"index\":0,\"width\":80,\"visible\":1", web.Data(source + "setting"));
            }
            finally
            {
                // Clears it whatever the outcome.
                WebSession.Execute("DELETE FROM user_setting WHERE USERID = @p0 AND TYPE = 36", admin);
            }
        }
    }
}
