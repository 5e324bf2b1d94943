using System;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The sea import bill's views, the sea EDI records' containers and customs EDI, statuses set on
    /// several bills at once and the truck letters, each through the actions that its screen calls with what it sends.</summary>
    public class SeaImportBillViewsTests
    {
        const string Corp = "C0000000-0000-0000-0000-000000000001", Admin = "U0000000-0000-0000-0000-000000000001";

        static int Count(string sql, params object[] values) { return Convert.ToInt32(WebSession.Scalar(sql, values)); }

        static string Zenmerio(string sale)
        {
            string bs = WebSession.Unique("Z60B");
            WebSession.Execute("INSERT INTO op_zenmerio (MASTERNO, BSNO, CUSTNO, MBLNO, CUSTOMERNAME, OP, SALE, CORPID, BSSTATUS, FEESTATUS, BSTYPE) VALUES (@p0, @p0, @p0, @p0, N'青岛客户', N'管理员', @p1, @p2, 0, 0, '2')", bs, sale, Corp);
            return bs;
        }

        // MsOpLetter's TruckLSEdit: a letter saved with its land-transport dispatch (SaveLSTruck), then both deleted (DeleteLS)
        [Fact]
        public void ATruckLetterIsSavedWithItsDispatchAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpLetter");
            string to = WebSession.Unique("车队"), cust = WebSession.Unique("客户");
            string saved = job.Call("SaveLSTruck", "opstatus", "add", "oplb", "海运出口",
                "data", "{\"BSNO\":\"S60B\",\"HEAD_TO\":\"" + to + "\"}", "body", "{\"CustName\":\"" + cust + "\",\"FactoryAddr\":\"ADDR\"}");
            Assert.Contains("\"Success\": true", saved);
            string le = (string)WebSession.Scalar("SELECT LE_ID FROM op_letter WHERE HEAD_TO = @p0", to);
            Assert.Equal(1, Count("SELECT COUNT(*) FROM tValreRelPcHead WHERE RefBillNose = @p0 AND CustName = @p1 AND F_CustomerName = @p2 AND DetiNation = 'ADDR'", le, cust, to));
            string gid = Regex.Match(saved, "\"gId\": \"([^\"]+)\"").Groups[1].Value, billNo = Regex.Match(saved, "\"BillNo\": \"([^\"]+)\"").Groups[1].Value;
            Assert.Contains("\"Success\": true", job.Call("DeleteLS", "data", "{\"gId\":\"" + gid + "\",\"BillNo\":\"" + billNo + "\",\"RefBillNose\":\"" + le + "\"}"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tValreRelPcHead WHERE RefBillNose = @p0", le) + Count("SELECT COUNT(*) FROM op_letter WHERE LE_ID = @p0", le));
        }

        // MsOpStatus's PiLiang: two status rows set on two chosen sea bills at once (PiliangSave)
        [Fact]
        public void TwoStatusesAreSetOnTwoBillsAtOnce()
        {
            var job = new MvcJob("MvcShipping/MsOpStatus");
            string a = WebSession.Unique("S60B"), b = WebSession.Unique("S60B");
            Assert.Contains("保存成功", job.Call("PiliangSave", "bill", "[{\"BSNO\":\"" + a + "\"},{\"BSNO\":\"" + b + "\"}]",
                "body", "[{\"STATUS\":\"已订舱\",\"ISCOMP\":\"true\",\"ORDNO\":\"1\"},{\"STATUS\":\"已装箱\",\"ORDNO\":\"2\"}]"));
            Assert.Equal(4, Count("SELECT COUNT(*) FROM op_status WHERE BSNO IN (@p0, @p1)", a, b));
            Assert.Equal(2, Count("SELECT COUNT(*) FROM op_status WHERE BSNO IN (@p0, @p1) AND STATUS = N'已订舱' AND ISCOMP = 1 AND ORDNO = 1", a, b));
        }

        // MsOpSeaeEdi's CustomEdit and Edit: a customs EDI record (EDITYPE CN) saved with two containers and two cargo rows in one of them, listed
        // on CustomIndex, and a container deleted (DeleteDetail)
        [Fact]
        public void ACustomsEdiRecordIsSavedWithItsContainersAndOneIsDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpSeaeEdi");
            string mfno = Guid.NewGuid().ToString(), mbl = WebSession.Unique("CN"), c1 = Guid.NewGuid().ToString(), c2 = Guid.NewGuid().ToString();
            string body = "[{\"MFNO\":\"*\",\"CTN_ID\":\"" + c1 + "\",\"CTNALL\":\"20GP\",\"CTNNUM\":\"1\",\"CNTRNO\":\"C1\",\"MARKS\":\"\",\"DESCRIPTION\":\"\"},"
                + "{\"MFNO\":\"*\",\"CTN_ID\":\"" + c2 + "\",\"CTNALL\":\"40HQ\",\"CTNNUM\":\"1\",\"CNTRNO\":\"C2\",\"MARKS\":\"\",\"DESCRIPTION\":\"\"}]";
            Assert.Contains("保存成功", job.Call("Save", "opstatus", "add", "data", "{\"MFNO\":\"" + mfno + "\",\"EDITYPE\":\"CN\"}", "data2", "{\"MBLNO\":\"" + mbl + "\"}",
                "body", body, "cargobody", "[{\"MFNO\":\"*\",\"GID\":\"" + Guid.NewGuid() + "\",\"CTN_ID\":\"" + c2 + "\",\"PKGS\":\"5\"},{\"MFNO\":\"*\",\"GID\":\"" + Guid.NewGuid() + "\",\"CTN_ID\":\"" + c2 + "\",\"PKGS\":\"6\"}]"));
            Assert.Contains(mbl, job.Call("GetDataList", "start", "0", "limit", "100", "sort", "", "condition", "EDITYPE='CN' and MBLNO='" + mbl + "'"));
            Assert.Equal(11, Count("SELECT SUM(PKGS) FROM op_seae_edi_ctndetail WHERE MFNO = @p0 AND CTN_ID = @p1", mfno, c2));   // two cargo rows in one container
            Assert.Contains("操作成功", job.Call("DeleteDetail", "data", "{\"CTN_ID\":\"" + c1 + "\",\"MFNO\":\"" + mfno + "\"}"));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM op_seae_edi_ctn WHERE MFNO = @p0", mfno));
        }

        // MsOpSeaeEdi's Index: a search for two records (an OR) keeps to the user's data range, which gives a user
        // who has no right to the sea export bills (modOrderManagement), none of them
        [Fact]
        public void AnEdiSearchForTwoRecordsKeepsToTheUsersDataRange()
        {
            string a = WebSession.Unique("EDI"), b = WebSession.Unique("EDI");
            foreach (string mbl in new[] { a, b })
                WebSession.Execute("INSERT INTO op_seae_edi (MFNO, BSNO, MASTERNO, EDITYPE, INPUTBY, MBLNO, CORPID) VALUES (@p0, @p0, @p0, 'AFR', N'管理员', @p0, @p1)", mbl, Corp);
            var web = BillFormsListsAndViewsTests.UserWithoutDepartment(WebSession.Unique("sl", 6));
            foreach (string condition in new[] { "MBLNO='" + a + "'", "MBLNO='" + a + "' or MBLNO='" + b + "'" })
                Assert.DoesNotContain(a, web.Post("MvcShipping/MsOpSeaeEdi/GetDataList", new System.Collections.Generic.Dictionary<string, string> {
                    { "start", "0" }, { "limit", "100" }, { "sort", "" }, { "condition", condition } }));
        }

        // MsOpZenmerio's PiLiangFeeEdit (and HistryFeeIndex's copy): each chosen bill's fees sent to MsChFee's Save, a listed one
        // changed and a new one (BsNo *) added under each bill
        [Fact]
        public void TheChosenBillsFeesAreChangedAndAFeeAddedToEach()
        {
            var job = new MvcJob("MvcShipping/MsOpZenmerio");
            string a = Zenmerio("x"), b = Zenmerio("x"), fee = a + "-F";
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Amount, Currency, ExChangerate, FeeStatus, EnteroPerator) VALUES (@p0, @p1, 1, N'运费', N'青岛客户', 100, 'RMB', 1, 1, @p2)", fee, a, Admin);
            foreach (string bs in new[] { a, b })
            {
                string rows = "{\"GId\":\"" + Guid.NewGuid() + "\",\"BsNo\":\"*\",\"FeeStatus\":1,\"FeeType\":2,\"FeeName\":\"报关费\",\"CustomerName\":\"青岛客户\",\"Amount\":50,\"Currency\":\"RMB\",\"ExChangerate\":1,\"WmsOutBsNo\":\"\",\"EnteroPerator\":\"" + Admin + "\"}";
                if (bs == a) rows = "{\"GId\":\"" + fee + "\",\"BsNo\":\"" + a + "\",\"FeeType\":1,\"FeeName\":\"运费\",\"CustomerName\":\"青岛客户\",\"Amount\":150,\"Currency\":\"RMB\",\"ExChangerate\":1,\"FeeStatus\":1,\"WmsOutBsNo\":\"\"}," + rows;
                Assert.Contains("更新成功", job.Web.Post("MvcShipping/MsChFee/Save", new System.Collections.Generic.Dictionary<string, string> { { "bsno", bs }, { "chfeebody", "[" + rows + "]" } }));
            }
            Assert.Equal(150m, Convert.ToDecimal(WebSession.Scalar("SELECT Amount FROM ch_fee WHERE GId = @p0", fee)));
            Assert.Equal(2, Count("SELECT COUNT(*) FROM ch_fee WHERE BsNo IN (@p0, @p1) AND FeeName = N'报关费' AND FeeType = 2 AND Amount = 50", a, b));
        }

        // MsOpZenmerio's SaleIndex and SaleEdit: the user's own sales listed (GetSaleDataList), and one's order made (SaveBG)
        [Fact]
        public void TheUsersSalesAreListedAndOneMakesItsOrder()
        {
            var job = new MvcJob("MvcShipping/MsOpZenmerio");
            string mine = Zenmerio("管理员"), other = Zenmerio("张三");
            string list = job.Call("GetSaleDataList", "start", "0", "limit", "1000", "sort", "", "condition", "BSNO IN ('" + mine + "','" + other + "')");
            Assert.Contains(mine, list);
            Assert.DoesNotContain(other, list);
            Assert.Contains("生成成功", job.Call("SaveBG", "data", "{\"BSNO\":\"" + mine + "\",\"MBLNO\":\"" + mine + "\"}", "data2", "{\"CUSTOMERNAME\":\"青岛客户\"}", "data3", "{\"SALE\":\"管理员\"}"));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM op_apply WHERE MASTERNO = @p0 AND MBLNO = @p0 AND CUSTOMERNAME = N'青岛客户'", mine));
        }

        // MsOpZenmerio's Edit: a stored container deleted at once by 删行 (DeleteDetail)
        [Fact]
        public void AStoredContainerOfTheBillIsDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpZenmerio");
            string bs = Zenmerio("x"), ctn = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO op_ctn (CTN_ID, BSNO, CTNALL, CTNNUM) VALUES (@p0, @p1, '20GP', 1)", ctn, bs);
            Assert.Contains("\"Success\": true", job.Call("DeleteDetail", "data", "{\"CTN_ID\":\"" + ctn + "\",\"BSNO\":\"" + bs + "\"}"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM op_ctn WHERE BSNO = @p0", bs));
        }
    }
}
