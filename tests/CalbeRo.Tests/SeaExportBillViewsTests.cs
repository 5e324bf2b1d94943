using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>MsOpSeae: the views that showed only the bill (sales, containers, batch changes, histories) and
    /// the Index's buttons over other rows, as the screens where those rows are send them.</summary>
    public class SeaExportBillViewsTests
    {
        const string Admin = "U0000000-0000-0000-0000-000000000001";

        /// <summary>A sea master bill of client cust, sold and handled by the admin, with one container.</summary>
        static string Bill(string cust, string sale = "管理员")
        {
            string bs = WebSession.Unique("S60T", 30);
            WebSession.Execute("INSERT INTO op_seae (BSNO, MASTERNO, CUSTNO, MBLNO, CUSTOMERNAME, SALE, OP, CORPID, BSSTATUS, FEESTATUS, BSDATE) VALUES (@p0, @p0, @p0, @p0, @p1, @p2, N'管理员', 'C0000000-0000-0000-0000-000000000001', 0, 0, '2026-12-01')", bs, cust, sale);
            WebSession.Execute("INSERT INTO op_ctn (CTN_ID, BSNO, MASTERNO, CTNALL, CTNNUM, TEU, CNTRNO) VALUES (@p0, @p1, @p1, '20GP', 1, 1, @p0)", bs + "-C", bs);
            return bs;
        }

        static int Count(string sql, params object[] values) { return Convert.ToInt32(WebSession.Scalar(sql, values)); }

        // SaleIndex: the bills whose SALE is the signed-in user are listed (GetSaleDataList), another seller's are not
        [Fact]
        public void SaleIndexListsTheUsersSalesBillsOnly()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            string cust = WebSession.Unique("客户"), mine = Bill(cust), other = Bill(cust, "别人");
            Assert.Contains("GetSaleDataList", job.Web.Get("MvcShipping/MsOpSeae/SaleIndex"));
            string list = job.Call("GetSaleDataList", "start", "0", "limit", "100", "sort", "", "load", "", "condition", "CUSTOMERNAME='" + cust + "'");
            Assert.Contains(mine, list);
            Assert.DoesNotContain(other, list);
        }

        // RptCtnList: the containers of the bills that the search finds, with their bill's MBLNO (GetOpCtnList)
        [Fact]
        public void RptCtnListReportsTheBillsContainers()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            string bs = Bill(WebSession.Unique("客户"));
            string list = job.Call("GetOpCtnList", "start", "0", "limit", "100", "sort", "", "condition", "B.MBLNO='" + bs + "'");
            Assert.Contains("\"CTN_ID\": \"" + bs + "-C\"", list);
        }

        // OpCtnDetailEdit: two goods rows go into a container (SaveOpCtnDetail, GID *), are listed, and one is deleted
        [Fact]
        public void GoodsAreAddedToAContainerAndOneIsDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            string bs = Bill(WebSession.Unique("客户")), ctn = bs + "-C";
            Assert.Contains("\"Success\": true", job.Call("SaveOpCtnDetail", "body", "[{\"GID\":\"*\",\"CTN_ID\":\"" + ctn + "\",\"PKGS\":5,\"DESCRIPTION\":\"DOLLS\"},{\"GID\":\"*\",\"CTN_ID\":\"" + ctn + "\",\"PKGS\":3,\"DESCRIPTION\":\"BALLS\"}]"));
            string list = job.Call("GetOpCtnDetailList", "condition", "CTN_ID in ('" + ctn + "')");   // the bill's containers, as the view lists them (GetBodyList)
            Assert.Contains("BALLS", list);
            Assert.Contains("\"CNTRNO\": \"" + ctn + "\"", list);   // the container's number, from op_ctn
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM op_ctn_detail WHERE CTN_ID = @p0 AND DESCRIPTION = 'BALLS'", ctn));
            Assert.Contains("\"Success\": true", job.Call("DeleteOpCtnDetail", "data", "{\"GID\":\"" + gid + "\",\"CTN_ID\":\"" + ctn + "\"}"));
            Assert.Equal("DOLLS", WebSession.Scalar("SELECT DESCRIPTION FROM op_ctn_detail WHERE CTN_ID = @p0", ctn));
        }

        // PiLiangOpBillEdit: modify sets the vessel and voyage entered on both chosen bills, and leaves what was left empty
        [Fact]
        public void ModifySetsTheVesselOnTwoBills()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            string cust = WebSession.Unique("客户"), a = Bill(cust), b = Bill(cust), voy = WebSession.Unique("V");
            Assert.Contains("act_modify", job.Web.Get("MvcShipping/MsOpSeae/PiLiangOpBillEdit?bsnos=" + a + "," + b));
            Assert.Contains("\"Success\": true", job.Call("modify", "data", "[{\"BSNO\":\"" + a + "\"},{\"BSNO\":\"" + b + "\"}]", "modifydata", "{\"VESSEL\":\"COSCO STAR\",\"VOYNO\":\"" + voy + "\"}"));
            Assert.Equal(2, Count("SELECT COUNT(*) FROM op_seae WHERE VOYNO = @p0 AND VESSEL = 'COSCO STAR' AND CUSTOMERNAME = @p1", voy, cust));
        }

        // PiLiangFeeEdit: the fee entered once goes in under each of two chosen bills (MsChFee's Save, a new GId and BsNo * a bill)
        [Fact]
        public void ABatchFeeGoesUnderTwoBills()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            string cust = WebSession.Unique("客户"), a = Bill(cust), b = Bill(cust);
            Assert.Contains("View.saveFees", job.Web.Get("MvcShipping/MsOpSeae/PiLiangFeeEdit?bsnos=" + a + "," + b));
            foreach (string bs in new[] { a, b })
                Assert.Contains("\"Success\": true", job.Web.Post("MvcShipping/MsChFee/Save", new System.Collections.Generic.Dictionary<string, string> { { "bsno", bs },
                    { "chfeebody", "[{\"GId\":\"" + Guid.NewGuid() + "\",\"BsNo\":\"*\",\"FeeType\":1,\"FeeName\":\"报关费\",\"CustomerName\":\"" + cust + "\",\"Amount\":100,\"Currency\":\"RMB\",\"ExChangerate\":1,\"FeeStatus\":1,\"EnteroPerator\":\"" + Admin + "\"}]" } }));
            Assert.Equal(2, Count("SELECT COUNT(*) FROM ch_fee WHERE BsNo IN (@p0, @p1) AND FeeName = N'报关费' AND Amount = 100", a, b));
        }

        // HistryFenIndex: a house bill of the client's earlier master is copied under this master (SaveFen, MASTERNO *)
        [Fact]
        public void AnEarlierHouseBillIsCopiedUnderTheMaster()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            string cust = WebSession.Unique("客户"), master = Bill(cust), copy = Guid.NewGuid().ToString(), shipper = WebSession.Unique("SHIPPER");
            Assert.Contains("\"Success\": true", job.Call("SaveFen", "bsno", master, "fenbody", "[{\"BSNO\":\"" + copy + "\",\"MASTERNO\":\"*\",\"CUSTNO\":\"\",\"HBLNO\":\"\",\"CUSTOMERNAME\":\"" + cust + "\",\"SHIPPER\":\"" + shipper + "\",\"MBLNO\":\"" + master + "\",\"ETD\":\"2026-12-20\",\"ACCDATE\":\"2026-12\"}]"));
            Assert.Equal(master, WebSession.Scalar("SELECT MASTERNO FROM op_seae WHERE BSNO = @p0 AND SHIPPER = @p1", copy, shipper));
            // a house bill with no sailing date yet is numbered and copied too
            string undated = Guid.NewGuid().ToString();
            Assert.Contains("\"Success\": true", job.Call("SaveFen", "bsno", master, "fenbody", "[{\"BSNO\":\"" + undated + "\",\"MASTERNO\":\"*\",\"CUSTNO\":\"\",\"HBLNO\":\"\",\"CUSTOMERNAME\":\"" + cust + "\",\"SHIPPER\":\"" + shipper + "\",\"MBLNO\":\"" + master + "\",\"ETD\":\"\",\"ACCDATE\":\"2026-12\"}]"));
            Assert.Equal(master, WebSession.Scalar("SELECT MASTERNO FROM op_seae WHERE BSNO = @p0", undated));
        }

        // Edit: the bill's manifest rows saved (SaveOpManifest, BSNO *) and one deleted (DeleteOpManifestDetail)
        [Fact]
        public void ManifestRowsAreSavedAndOneDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            string bs = Bill(WebSession.Unique("客户")), a = Guid.NewGuid().ToString(), b = Guid.NewGuid().ToString();
            Assert.Contains("\"Success\": true", job.Call("SaveOpManifest", "bsno", bs, "body", "[{\"GID\":\"" + a + "\",\"BSNO\":\"*\",\"CNTRNO\":\"C1\",\"KGS\":100},{\"GID\":\"" + b + "\",\"BSNO\":\"*\",\"CNTRNO\":\"C2\",\"KGS\":200}]"));
            Assert.Contains(b, job.Call("GetManifestList", "condition", "BSNO='" + bs + "'"));
            job.Call("DeleteOpManifestDetail", "data", "[{\"GID\":\"" + b + "\",\"BSNO\":\"" + bs + "\"}]");
            Assert.Equal(a, WebSession.Scalar("SELECT GID FROM op_manifest WHERE BSNO = @p0", bs));
        }

        // Edit: the bill's AMS added (AMSNO *, as GetAmsData answers where there is none) and changed (SaveAms)
        [Fact]
        public void TheBillsAmsIsAddedAndChanged()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            string bs = Bill(WebSession.Unique("客户"));
            Assert.Contains("\"AMSNO\": \"*\"", job.Call("GetAmsData", "condition", "BSNO='" + bs + "'"));
            Assert.Contains("\"Success\": true", job.Call("SaveAms", "bsno", bs, "data", "{\"AMSNO\":\"*\",\"SCACCODE\":\"EGLV\"}"));
            string amsno = Convert.ToString(WebSession.Scalar("SELECT AMSNO FROM op_seae_ams WHERE BSNO = @p0", bs));
            Assert.Contains("\"Success\": true", job.Call("SaveAms", "bsno", bs, "data", "{\"AMSNO\":\"" + amsno + "\",\"SCACCODE\":\"COSU\"}"));
            Assert.Equal("COSU", WebSession.Scalar("SELECT SCACCODE FROM op_seae_ams WHERE BSNO = @p0", bs));
        }

        /// <summary>A user of company DEMO who has no right to the sea export bills (modOrderManagement),
        /// so the lists' data range gives him none of them; an action of the controller posted in his session.</summary>
        static string AsSalesman(string action, params string[] fields)
        {
            var web = BillFormsListsAndViewsTests.UserWithoutDepartment(WebSession.Unique("sl", 6));
            var form = new System.Collections.Generic.Dictionary<string, string>();
            for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
            return web.Post("MvcShipping/MsOpSeae/" + action, form);
        }

        // Index: a search for two bills (an OR) lists those two masters, not every master that the list's own join
        // (a master with a bill of the condition) would have let the OR escape
        [Fact]
        public void ASearchForTwoBillsListsThoseTwoMastersOnly()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            string cust = WebSession.Unique("客户"), a = Bill(cust), b = Bill(cust), c = Bill(cust);
            string list = job.Call("GetDataList", "start", "0", "limit", "1000", "sort", "", "load", "", "condition", "MBLNO='" + a + "' or MBLNO='" + b + "'");
            Assert.Contains(a, list);
            Assert.Contains(b, list);
            Assert.DoesNotContain(c, list);
        }

        // Index, its sums, RptCtnList and the house bills: a search for two bills (an OR) keeps to the user's data range, which
        // gives a user with no right to the sea export bills none of them
        [Fact]
        public void ASearchForTwoBillsKeepsToTheUsersDataRange()
        {
            string cust = WebSession.Unique("客户"), a = Bill(cust), b = Bill(cust), or = "B.MBLNO='" + a + "' or B.MBLNO='" + b + "'";
            Assert.DoesNotContain(a, AsSalesman("GetDataList", "start", "0", "limit", "1000", "sort", "", "load", "", "condition", "MBLNO='" + a + "'"));
            Assert.DoesNotContain(a, AsSalesman("GetDataList", "start", "0", "limit", "1000", "sort", "", "load", "", "condition", "MBLNO='" + a + "' or MBLNO='" + b + "'"));
            Assert.DoesNotContain(a, AsSalesman("GetFenList", "start", "0", "limit", "1000", "sort", "", "condition", or));
            Assert.DoesNotContain(a, AsSalesman("GetOpCtnList", "start", "0", "limit", "1000", "sort", "", "condition", or));
            Assert.Contains("\"NOBILL\": 0,", AsSalesman("GetDataListSum", "start", "0", "limit", "1000", "sort", "", "condition", or));
            Assert.Contains("\"sum\": 0,", AsSalesman("GetCtnList", "condition", or));
            Assert.Contains("\"sum\": 0,", AsSalesman("GetCtnSum", "condition", or));
        }

        // SaleIndex: a search for two bills (an OR) lists and sums the user's own sales, not another seller's bill
        [Fact]
        public void ASalesSearchForTwoBillsKeepsToTheUsersSales()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            string cust = WebSession.Unique("客户"), mine = Bill(cust), other = Bill(cust, "别人"), or = "MBLNO='" + mine + "' or MBLNO='" + other + "'";
            string list = job.Call("GetSaleDataList", "start", "0", "limit", "100", "sort", "", "load", "", "condition", or);
            Assert.Contains(mine, list);
            Assert.DoesNotContain(other, list);
            Assert.Contains("\"NOBILL\": 1,", job.Call("GetSaleDataListSum", "start", "0", "limit", "100", "sort", "", "condition", or));
        }

        // Edit: a saved container is deleted with the goods in it (DeleteDetail)
        [Fact]
        public void AContainerIsDeletedWithItsGoods()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            string bs = Bill(WebSession.Unique("客户")), ctn = bs + "-C";
            WebSession.Execute("INSERT INTO op_ctn_detail (GID, CTN_ID, PKGS) VALUES (@p0, @p1, 1)", Guid.NewGuid().ToString(), ctn);
            Assert.Contains("\"Success\": true", job.Call("DeleteDetail", "data", "{\"CTN_ID\":\"" + ctn + "\",\"BSNO\":\"" + bs + "\"}"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM op_ctn WHERE BSNO = @p0", bs) + Count("SELECT COUNT(*) FROM op_ctn_detail WHERE CTN_ID = @p0", ctn));
        }
    }
}
