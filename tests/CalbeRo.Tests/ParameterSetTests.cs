/*
 * Each test opens a parameter screen as admin, checks that the page renders its grid container,
 * inserts one code row straight into the table, and then asks the screen's grid source for it.
 * Grid sources answer in one of two ways: a JSON-like rows text, where each row is an id plus its
 * data cells in column order, or an XML grid together with a comma-separated recover line. Filter
 * values come from WebSession.Unique, so filtering by them is expected to match the inserted row
 * alone. That lets the filtered checks use Assert.Equal while the unfiltered ones, which see every
 * row in the table, use Assert.Contains.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    public class ParameterSetTests
    {
        [Fact]
        public void CountryCodesListAndFilterByCountryName()
        {
            var web = WebSession.Admin();
            Assert.Contains("mygrid_log", web.Get("ParameterSet/CodeCountrySet.aspx"));
            string gid = Guid.NewGuid().ToString(), name = WebSession.Unique("国家");
            // COUNTRYID is the fixed 'ZZ', so the row is told apart only by its GID and unique
            // name.
            WebSession.Execute("INSERT INTO code_country (GID, COUNTRYID, COUNTRY, CAPITAL, CHAU) VALUES (@p0, 'ZZ', @p1, N'首都', N'亚洲')", gid, name);

            // Expected row text: the id is the GID and the cells follow COUNTRYID, COUNTRY,
            // CAPITAL, CHAU, with unquoted keys and no spaces, so it must match character for
            // character.
            string row = "{id:\"" + gid + "\",data:[\"ZZ\",\"" + name + "\",\"首都\",\"亚洲\"]}";
            // The unfiltered list holds every country, so only containment can be checked.
            Assert.Contains(row, web.Data("ParameterSet/CodeCountrySetGridSource.aspx?handle=list"));
            // The name holds non-ASCII text, so it is escaped for the query string; filtering on
            // COUNTRY must yield exactly this one row.
            Assert.Equal("{rows:[" + row + "]}", web.Data("ParameterSet/CodeCountrySetGridSource.aspx?handle=list&COUNTRY=" + Uri.EscapeDataString(name)));
            // With one matching row the page handle answers 1.
            Assert.Equal("1", web.Data("ParameterSet/CodeCountrySetGridSource.aspx?handle=page&COUNTRY=" + Uri.EscapeDataString(name)));
        }

        [Fact]
        public void LoadPortsListByPortAndFilterByChineseName()
        {
            var web = WebSession.Admin();
            Assert.Contains("mygrid_container_log", web.Get("ParameterSet/CodeLoadportSet.aspx"));
            string id = Guid.NewGuid().ToString(), cname = WebSession.Unique("青岛");
            WebSession.Execute("INSERT INTO code_loadport (PORTID, PORT, CNAME, EDICODE) VALUES (@p0, 'QINGDAO', @p1, 'CNTAO')", id, cname);

            // PORTID is the row id and the cells are PORT, CNAME, EDICODE.
            string row = "{id:\"" + id + "\",data:[\"QINGDAO\",\"" + cname + "\",\"CNTAO\"]}";
            Assert.Contains(row, web.Data("ParameterSet/CodeLoadportSetGridSource.aspx?handle=list"));
            Assert.Equal("{rows:[" + row + "]}", web.Data("ParameterSet/CodeLoadportSetGridSource.aspx?handle=list&CNAME=" + Uri.EscapeDataString(cname)));
        }

        [Fact]
        public void DischargePortsListWithTheirLane()
        {
            var web = WebSession.Admin();
            Assert.Contains("mygrid_container_log", web.Get("ParameterSet/CodeDisportSet.aspx"));
            string id = Guid.NewGuid().ToString(), lane = Guid.NewGuid().ToString(), port = WebSession.Unique("HAMBURG");
            // The lane goes in first so the port's LANEGID points at an existing lane.
            WebSession.Execute("INSERT INTO code_lanes (GID, LANE) VALUES (@p0, N'欧洲线')", lane);
            WebSession.Execute("INSERT INTO code_disport (PORTID, PORT, CNAME, COUNTRY, CHAU, PORTTYPE, LANEGID, EDICODE) VALUES (@p0, @p1, N'汉堡', 'GERMANY', N'欧洲', '1', @p2, 'DEHAM')", id, port, lane);

            // The sixth cell is the lane's name, not LANEGID, so the list resolves the lane
            // through code_lanes.
            Assert.Equal("{rows:[{id:\"" + id + "\",data:[\"" + port + "\",\"汉堡\",\"GERMANY\",\"欧洲\",\"1\",\"欧洲线\",\"DEHAM\"]}]}",
                web.Data("ParameterSet/CodeDisportSetGridSource.aspx?handle=list&PORT=" + port));
        }

        [Fact]
        public void PackagesListAndFilterByExplanation()
        {
            var web = WebSession.Admin();
            Assert.Contains("mygrid_container_log", web.Get("ParameterSet/CodePackageSet.aspx"));
            string gid = Guid.NewGuid().ToString(), text = WebSession.Unique("纸箱");
            WebSession.Execute("INSERT INTO code_package (GID, PKGS, CEXPLAIN, EDICODE) VALUES (@p0, 7, @p1, 'CT')", gid, text);

            // PKGS is read back rather than written as 7, so the expected cell follows however the
            // column stores and prints the number.
            string pkgs = Convert.ToString(WebSession.Scalar("SELECT PKGS FROM code_package WHERE GID = @p0", gid));
            Assert.Equal("{rows:[{id:\"" + gid + "\",data:[\"" + pkgs + "\",\"" + text + "\",\"CT\"]}]}",
                web.Data("ParameterSet/CodePackageSetGridSource.aspx?handle=list&CEXPLAIN=" + Uri.EscapeDataString(text)));
        }

        [Fact]
        public void CurrencyGridReadsRecoversAndSavesTheFinanceCode()
        {
            var web = WebSession.Admin();
            // The page text is kept because PostBack below posts back from it.
            string page = web.Get("ParameterSet/ATCodeCurrencySet.aspx");
            string gid = Guid.NewGuid().ToString(), code = WebSession.Unique("C", 8);
            WebSession.Execute("INSERT INTO code_currency (GID, CODENAME, NAME, DESCRIPTION, DEFAULTRATE, FINANCESOFTCODE) VALUES (@p0, @p1, N'美元', 'US Dollar', 6.5, '01')", gid, code);

            // read=1 answers XML rows; DEFAULTRATE 6.5 comes out as 6.5000, with four decimal
            // places.
            Assert.Contains("<row id=\"" + gid + "\"><cell>" + code + "</cell><cell>美元</cell><cell>US Dollar</cell><cell>6.5000</cell><cell>01</cell></row>",
                web.Data("ParameterSet/CodeCurrencySetGridSource.aspx?read=1"));
            // recover returns the row as one comma-separated line in column order, GID first.
            Assert.Equal(gid + "," + code + ",美元,US Dollar,6.5000,01", web.Data("ParameterSet/CodeCurrencySetGridSource.aspx?read=recover&gid=" + gid));

            // Payload in Json.NET's $type form: CodeCurrencySet1 to 6 follow the recover order
            // GID, CODENAME, NAME, DESCRIPTION, DEFAULTRATE, FINANCESOFTCODE, and only the last
            // one changes, from 01 to 1002.
            string json = "{\"$type\":\"CalbeRo.Models.JsonCodeCurrencySetGroupEntity, CalbeRo\",\"JsonCodeCurrencySetEntities\":[{\"$type\":\"CalbeRo.Models.JsonCodeCurrencySetEntity, CalbeRo\","
                + "\"CodeCurrencySet1\":\"" + gid + "\",\"CodeCurrencySet2\":\"" + code + "\",\"CodeCurrencySet3\":\"美元\",\"CodeCurrencySet4\":\"US Dollar\",\"CodeCurrencySet5\":\"6.5\",\"CodeCurrencySet6\":\"1002\"}]}";
            // The JSON travels in the recvContainer form field; its effect is checked in the table
            // below.
            web.PostBack("ParameterSet/ATCodeCurrencySet.aspx", page, "", new System.Collections.Generic.Dictionary<string, string> { { "recvContainer", json } });
            Assert.Equal("1002", WebSession.Scalar("SELECT FINANCESOFTCODE FROM code_currency WHERE GID = @p0", gid));
            // The save also stamps MODIFIEDUSER with the logged-in admin's user id.
            Assert.Equal("U0000000-0000-0000-0000-000000000001", WebSession.Scalar("SELECT MODIFIEDUSER FROM code_currency WHERE GID = @p0", gid));
        }

        [Fact]
        public void ContainerTypesReadAndRecover()
        {
            var web = WebSession.Admin();
            // This screen's grid container is the recv one, unlike the log containers of the other
            // screens.
            Assert.Contains("mygrid_container_recv", web.Get("ParameterSet/CodeCtnSet.aspx"));
            string id = Guid.NewGuid().ToString(), ctn = WebSession.Unique("40HQ");
            WebSession.Execute("INSERT INTO code_ctn (CTNID, CTNSIZE, CTNTYPE, CTN, EDICODE, CTNWEIGHT, EEXPLAIN, CEXPLAIN) VALUES (@p0, '40', 'HQ', @p1, '45G1', 3.8, 'High cube', N'高箱')", id, ctn);

            string grid = web.Data("ParameterSet/CodeCtnSetGridSource.aspx?read=1");
            Assert.Contains("<row id=\"" + id + "\">", grid);
            Assert.Contains("<cell>" + ctn + "</cell><cell>45G1</cell>", grid);
            // recover lists CTNID, CTNSIZE, CTNTYPE, CTN, EDICODE, CTNWEIGHT, EEXPLAIN, CEXPLAIN;
            // the weight 3.8 prints as 3.8000.
            Assert.Equal(id + ",40,HQ," + ctn + ",45G1,3.8000,High cube,高箱", web.Data("ParameterSet/CodeCtnSetGridSource.aspx?read=recover&gid=" + id));
        }

        [Fact]
        public void VesselsListByPageAndTheScreensCondition()
        {
            var web = WebSession.Admin();
            // Only visits the screen; its content is not checked.
            web.Get("ParameterSet/CodeVesselSet.aspx");
            string id = Guid.NewGuid().ToString(), vessel = WebSession.Unique("VESSEL ");
            WebSession.Execute("INSERT INTO code_vessel (VSID, VESSEL, CNAME, CARRIER, EDICODE) VALUES (@p0, @p1, N'中远亚洲', 'COSCO', 'CAS')", id, vessel);

            // cur_page and show_page choose the page and its size; with 500 rows a page and an
            // empty strSel, the new vessel is expected on page 1 among all vessels.
            string all = web.Data("ParameterSet/CodeVesselSetGridSource.aspx?handle=list&cur_page=1&show_page=500&strSel=");
            Assert.Contains("{id:\"" + id + "\",data:[\"" + vessel + "\",\"中远亚洲\",\"COSCO\",\"CAS\"]}", all);
            // The screen's condition is a where-clause fragment that starts with ' and'; it holds
            // spaces, quotes and percent signs, so it is escaped.
            string condition = Uri.EscapeDataString(" and VESSEL like '%" + vessel + "%'");
            Assert.Equal("{rows:[{id:\"" + id + "\",data:[\"" + vessel + "\",\"中远亚洲\",\"COSCO\",\"CAS\"]}]}",
                web.Data("ParameterSet/CodeVesselSetGridSource.aspx?handle=list&cur_page=1&show_page=30&strSel=" + condition));
            // The page handle with the same condition counts one row.
            Assert.Equal("1", web.Data("ParameterSet/CodeVesselSetGridSource.aspx?handle=page&strSel=" + condition));
        }
    }
}
