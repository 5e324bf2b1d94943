/*
 * Calls the sea export and apply controllers through MvcJob and checks what they return when they
 * look up bills, vessel calls, air waybills, clearance stages and yard containers on outside
 * sites, which the stub web answers from its record files. Each test sends name/value pairs to one
 * action and unescapes the answer with Decoded. It then checks for text known to be in the stub's
 * records, and repeats the call with a bill number from WebSession.Unique that no record holds to
 * get the empty answer. Tests that store data seed rows with WebSession.Execute and read them back
 * with WebSession.Scalar.
 */
using System;
using System.Data.SqlClient;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>
    /// The sea export bill's lookups of the port's, the data centre's and the cargo
    /// tracking sites, answered by stubs/OutsideWeb from its records (portsite.json, qdcdc.json,
    /// cargotrack.json), and a bill copied into a branch company's own database.
    /// </summary>
    public class OutsideLookupsTests
    {
        static string Decoded(string json)
        {
            return System.Text.RegularExpressions.Regex.Unescape(json);
        }

        [Fact]
        public void TerminalBillQueryShowsTheTerminalsPageForTheBill()
        {
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            // The stub's record for QDPORT0001 holds container TGHU1234567, and the answer must be
            // the result page itself rather than a form still to be submitted; bsno is passed only
            // because the action takes it.
            string page = Decoded(seae.Call("GetQQCTBILL", "mblno", "QDPORT0001", "bsno", "x"));
            Assert.Contains("TGHU1234567", page);
            Assert.DoesNotContain("<form", page);
            // A number made by WebSession.Unique matches no stub record, so the same action must
            // fall back to its no-data text.
            Assert.Contains("暂无数据", Decoded(seae.Call("GetQQCTBILL", "mblno", WebSession.Unique("NB"), "bsno", "x")));
        }

        [Fact]
        public void UnitedTerminalBillQueryShowsItsPageForTheBill()
        {
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            Assert.Contains("TGHU7654321", Decoded(seae.Call("GetQQCTUBILL", "mblno", "QDPORT0001", "bsno", "x")));
            Assert.Contains("暂无数据", Decoded(seae.Call("GetQQCTUBILL", "mblno", WebSession.Unique("NB"), "bsno", "x")));
        }

        [Fact]
        public void CustomsReleaseOfTheBillShowsThePortsReleasePage()
        {
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            // The release lookup finds its record under its own bill number, not under QDPORT0001
            // as the terminal lookups do.
            Assert.Contains("CBHU1111111", Decoded(seae.Call("GetQQCTQQCTUBILL", "mblno", "COSU6066673580", "bsno", "x")));
            Assert.Contains("暂无数据", Decoded(seae.Call("GetQQCTQQCTUBILL", "mblno", WebSession.Unique("NB"), "bsno", "x")));
        }

        [Fact]
        public void VesselScheduleShowsTheVoyagesCall()
        {
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            // The lookup is keyed by vessel and voyage together: the same vessel with voyage V99
            // finds no call.
            Assert.Contains("2026-02-08 12:00", Decoded(seae.Call("GetQDVESSEL", "vessel", "COSCO ASIA", "voyno", "V01")));
            Assert.Contains("暂无数据", Decoded(seae.Call("GetQDVESSEL", "vessel", "COSCO ASIA", "voyno", "V99")));
        }

        [Fact]
        public void AirWaybillStatusShowsTheTrackingSitesEvents()
        {
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            // The waybill is passed in two parts, its three-digit prefix as mblnohead and the rest
            // as mblother.
            string page = Decoded(seae.Call("GetEFSTATUS", "mblnohead", "784", "mblother", "12345675"));
            Assert.Contains("<title>主单货物状态及跟踪</title>", page);
            Assert.Contains("已配载 CZ6096", page);
            Assert.Contains("没有找到该主单的信息", Decoded(seae.Call("GetEFSTATUS", "mblnohead", "784", "mblother", "99999999")));
        }

        [Fact]
        public void SeaExportClearanceStatusOnlyFetchesTheCheckWordAndFails()
        {
            // the code saves the data centre's check word picture and parses an empty text: it always fails
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            // Whatever the bill, the answer is the error text, so the known number QDCDC0001 shows
            // that even a bill with a record fails.
            Assert.Contains("提取数据过程中发生错误", Decoded(seae.Call("Get56CDCSTATUSList", "mblno", "QDCDC0001", "bsno", "x")));
        }

        [Fact]
        public void SeaExportClearanceRefreshStoresTheStageThatTheDataCentreShows()
        {
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            string bsno = WebSession.Unique("CD"), other = WebSession.Unique("CN");
            // The refresh takes its bill numbers from the posted JSON rather than from the rows,
            // so the second row is looked up as NONE and its stage must stay null.
            WebSession.Execute("INSERT INTO op_seae (BSNO, MBLNO) VALUES (@p0, 'QDCDC0001'), (@p1, @p2)", bsno, other, WebSession.Unique("NB"));
            Assert.Contains("更新成功", seae.Call("Refresh56CDCSTATUSList", "data", "[{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"QDCDC0001\"},{\"BSNO\":\"" + other + "\",\"MBLNO\":\"NONE\"}]"));
            // Stage 3 is what the data centre's record for QDCDC0001 yields; ISNULL below turns an
            // untouched null into an empty string so both checks compare strings.
            Assert.Equal("3", Convert.ToString(WebSession.Scalar("SELECT MANIFESTSTATUS FROM op_seae WHERE BSNO=@p0", bsno)));
            Assert.Equal("", Convert.ToString(WebSession.Scalar("SELECT ISNULL(MANIFESTSTATUS, '') FROM op_seae WHERE BSNO=@p0", other)));
        }

        [Fact]
        public void ApplyClearanceStatusNamesAndStoresTheStage()
        {
            var apply = new MvcJob("MvcShipping/MsOpApply");
            string bsno = WebSession.Unique("AP"), other = WebSession.Unique("AN");
            WebSession.Execute("INSERT INTO op_apply (BSNO, MBLNO) VALUES (@p0, 'QDCDC0001'), (@p1, @p2)", bsno, other, WebSession.Unique("NB"));
            // Unlike the sea export action, the apply one answers with the stage's name and also
            // writes the stage to the row named by bsno, so a real BSNO is sent here.
            Assert.Contains("\"报关放行\"", Decoded(apply.Call("Get56CDCSTATUSList", "mblno", "QDCDC0001", "bsno", bsno)));
            Assert.Equal("3", Convert.ToString(WebSession.Scalar("SELECT MANIFESTSTATUS FROM op_apply WHERE BSNO=@p0", bsno)));
            // A bill with no record gets the no-related-data text, and its row's stage is left
            // empty.
            Assert.Contains("暂无相关数据", Decoded(apply.Call("Get56CDCSTATUSList", "mblno", "NONE", "bsno", other)));
            Assert.Equal("", Convert.ToString(WebSession.Scalar("SELECT ISNULL(MANIFESTSTATUS, '') FROM op_apply WHERE BSNO=@p0", other)));
        }

        [Fact]
        public void ApplyClearanceRefreshStoresTheStage()
        {
            var apply = new MvcJob("MvcShipping/MsOpApply");
            string bsno = WebSession.Unique("AR"), other = WebSession.Unique("AQ");
            WebSession.Execute("INSERT INTO op_apply (BSNO, MBLNO) VALUES (@p0, 'QDCDC0001'), (@p1, @p2)", bsno, other, WebSession.Unique("NB"));
            Assert.Contains("更新成功", apply.Call("Refresh56CDCSTATUSList", "data", "[{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"QDCDC0001\"},{\"BSNO\":\"" + other + "\",\"MBLNO\":\"NONE\"}]"));
            Assert.Equal("3", Convert.ToString(WebSession.Scalar("SELECT MANIFESTSTATUS FROM op_apply WHERE BSNO=@p0", bsno)));
            Assert.Equal("", Convert.ToString(WebSession.Scalar("SELECT ISNULL(MANIFESTSTATUS, '') FROM op_apply WHERE BSNO=@p0", other)));
        }

        [Fact]
        public void BillSentToTheBranchCompanyLandsInItsOwnDatabase()
        {
            // the branch company (db/308) names the connection SHIPPINGBRANCH: its own database
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            // cntr is made with 11 as Unique's second argument, the same count of characters as
            // the container numbers in the tests above.
            string bsno = WebSession.Unique("SB"), mblno = WebSession.Unique("TJ"), cntr = WebSession.Unique("BR", 11);
            // The fee is seeded in the main database under the bill's BSNO before the save (100 ×
            // 2 = 200), so the branch copy can only show it if SubCompSave carries the bill's fees
            // across.
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, UNITPRICE, QUANTITY, AMOUNT, CURRENCY, EXCHANGERATE, FEESTATUS) VALUES (NEWID(), @p0, 1, N'海运费', N'演示客户', 100, 2, 200, 'USD', 6.5, 1)", bsno);
            // The container row uses * for BSNO and CTN_ID, and comp is the branch company's id,
            // which the branch copy must then hold as its CORPID.
            string answer = seae.Call("SubCompSave", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"" + mblno + "\"}",
                "data2", "{\"CUSTOMERNAME\":\"演示客户\",\"BLTYPE\":\"整箱\"}", "data3", "{\"ETD\":\"2026-03-01\",\"ACCDATE\":\"2026-03\"}",
                "body", "[{\"BSNO\":\"*\",\"CTN_ID\":\"*\",\"CTNALL\":\"40GP\",\"CTNNUM\":1,\"CNTRNO\":\"" + cntr + "\",\"SEALNO\":\"S1\"}]",
                "comp", "C0000000-0000-0000-0308-000000000001", "op", "演示操作", "custservice", "演示客服");
            Assert.Contains("\"Success\": true", answer);
            // The branch connection string is the main one with the database name swapped, so the
            // Replace only takes effect if WebSession.Database spells it exactly as
            // database=shippingweb.
            using (var branch = new SqlConnection(WebSession.Database.Replace("database=shippingweb", "database=shippingbranch")))
            {
                branch.Open();
                // One joined row, concatenated with |, checks operator, company, container, fee
                // name and amount at once; the expected 200.0000 shows the amount converting with
                // four decimals.
                var cmd = new SqlCommand("SELECT s.OP + '|' + s.CORPID + '|' + c.CNTRNO + '|' + f.FEENAME + '|' + CONVERT(varchar, f.AMOUNT) FROM op_seae s JOIN op_ctn c ON c.BSNO = s.BSNO JOIN ch_fee f ON f.BSNO = s.BSNO WHERE s.MBLNO = @p0", branch);
                cmd.Parameters.AddWithValue("@p0", mblno);
                Assert.Equal("演示操作|C0000000-0000-0000-0308-000000000001|" + cntr + "|海运费|200.0000", Convert.ToString(cmd.ExecuteScalar()));
            }
            // The bill must not also land in the main database, so no op_seae row there may carry
            // its MBLNO.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_seae WHERE MBLNO=@p0", mblno)));
        }

        [Fact]
        public void YardContainersOfTheBillComeFromTheYardsPage()
        {
            // the yard MGCZ's page on the port's site lists what was loaded for QDPORT0001
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            // yardid names the yard's page directly, and a bill that page does not list gives an
            // empty blData array rather than an error.
            string list = seae.Call("GetyardidctnList", "bsno", "x", "mblno", "QDPORT0001", "yardid", "MGCZ");
            Assert.Contains("\"CNTRNO\": \"TGHU1234567\"", list);
            Assert.Contains("\"CTNALL\": \"40HC\"", list);
            Assert.Contains("\"blData\": []", seae.Call("GetyardidctnList", "bsno", "x", "mblno", WebSession.Unique("NB"), "yardid", "MGCZ"));
        }

        [Fact]
        public void YardNamedOnTheBillIsAskedThroughItsCodeAfterItsLogin()
        {
            // the company's yard settings name the yard's site (KEYUN, whose page needs the session of its login page)
            var yards = new MvcJob("MvcShipping/MsCodeYardDataSet");
            string yard = WebSession.Unique("场站");
            // Saving a yard with code KEYUN and an empty login name and password ties the unique
            // yard name to that site, and GetyardctnList below names the yard only by that name.
            Assert.Contains("\"Success\": true", yards.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + Guid.NewGuid() + "\",\"YARDCODE\":\"KEYUN\",\"YARD\":\"" + yard + "\",\"LOGINNAME\":\"\",\"PASSWORD\":\"\"}"));
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            string list = seae.Call("GetyardctnList", "bsno", "x", "mblno", "KYBILL0001", "yard", yard);
            Assert.Contains("\"CNTRNO\": \"KYCU1000002\"", list);
            Assert.Contains("\"SEALNO\": \"KY002\"", list);
            Assert.Contains("\"blData\": []", seae.Call("GetyardctnList", "bsno", "x", "mblno", WebSession.Unique("NB"), "yard", yard));
        }
    }
}
