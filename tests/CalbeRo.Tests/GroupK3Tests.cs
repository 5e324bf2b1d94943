using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>Group K: the container business card's profit list and bill picker, and the truck
    /// warehouse's booking of its bills (CommMng/PubSys Account).</summary>
    public class GroupK3Tests
    {
        static string Field(string json, string name)
        {
            return System.Text.RegularExpressions.Regex.Match(json, "\"" + name + "\":\\s*\"?([^\",}]*)").Groups[1].Value;
        }

        [Fact]
        public void TheContainerCardsProfitListSumsTheCardsFeesByKind()
        {
            var tanks = new MvcJob("MvcContainer/MsCodeCtnTk");
            string tank = WebSession.Unique("TKP"), gid = Guid.NewGuid().ToString(), bsno = WebSession.Unique("BP");
            tanks.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + Guid.NewGuid() + "\",\"CTNNO\":\"" + tank + "\",\"MADEDATE\":\"\",\"CTNSTATUS\":\"在途\"}",
                "body", "[]", "Inspectbody", "[]", "Insurancebody", "[]");

            var job = new MvcJob("MvcContainer/MsOpCtnBsCard");
            Assert.Contains("GetDataFeeList", job.Web.Get("MvcContainer/MsOpCtnBsCard/ProfitIndex"));
            // saved with its fee: the container usage at the port of discharge, charged to the agent
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "iscreatefee", "true", "feetype", "2",
                "data", "{\"GID\":\"" + gid + "\",\"BSNO\":\"" + bsno + "\",\"CTNNO\":\"" + tank + "\",\"OP\":\"管理员\",\"AGENTNAME\":\"箱代理\",\"ETD\":\"2026-02-01\",\"ETA\":\"2026-02-20\",\"DESTPORT_OVER_DAYS_AMT\":300}",
                "data2", "{\"DESTPORT\":\"HAMBURG\"}", "data3", "{\"CURSTATOIN\":\"\"}", "data4", "{\"REMARKS\":\"\"}"));
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT Amount FROM ch_fee WHERE BsNo = @p0 AND FeeName = N'箱使费' AND Currency = 'USD'", gid)));
            string fee = "INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Amount, Currency, ExChangerate, FeeStatus) VALUES (@p0, @p1, @p2, @p3, N'箱代理', @p4, 'RMB', 1, 1)";
            WebSession.Execute(fee, Guid.NewGuid().ToString(), gid, 1, "换单费", 200m);
            WebSession.Execute(fee, Guid.NewGuid().ToString(), gid, 2, "堆存费", 700m);

            string list = job.Call("GetDataFeeList", "start", "0", "limit", "20", "sort", "", "condition", "b.BSNO='" + bsno + "'", "datetype", "");
            Assert.Contains("\"totalcount\": 1", list);
            Assert.Equal(300m, decimal.Parse(Field(list, "XSFUSDDR")));
            Assert.Equal(300m, decimal.Parse(Field(list, "USDDR")));
            Assert.Equal(200m, decimal.Parse(Field(list, "OTRMBDR")));
            Assert.Equal(200m, decimal.Parse(Field(list, "HDFDR")));
            Assert.Equal(700m, decimal.Parse(Field(list, "RMBCR")));
            Assert.Equal(0m, decimal.Parse(Field(list, "USDCR")));
        }

        [Fact]
        public void TheContainerCardsBillPickerFindsTheBillByItsInsuranceNumber()
        {
            var job = new MvcJob("MvcContainer/MsOpCtnBsCard");
            string bsno = WebSession.Unique("PK"), insurance = WebSession.Unique("BX", 16), custno = WebSession.Unique("PKNO");
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, CUSTOMERNAME, MBLNO, AGENT, PORTLOAD, PORTDISCHARGE, ETD, ETA, INSURANCENO, CORPID) "
                + "VALUES (@p0, @p1, N'罐箱客户', 'MBPK01', N'汉堡代理', 'QINGDAO', 'HAMBURG', '2026-03-01', '2026-04-01', @p2, 'C0000000-0000-0000-0000-000000000001')", bsno, custno, insurance);

            string found = job.Call("GetBsList", "bsno", insurance);
            Assert.Contains("\"totalcount\": 1", found);
            Assert.Equal(bsno, Field(found, "GID"));
            Assert.Equal(custno, Field(found, "BSNO"));
            Assert.Equal("汉堡代理", Field(found, "AGENTNAME"));
            Assert.Equal("HAMBURG", Field(found, "DESTPORT"));
            Assert.Equal("2026-04-01", Field(found, "ETA"));
            Assert.Contains("\"totalcount\": 0", job.Call("GetBsList", "bsno", WebSession.Unique("BX", 16)));
        }

        static string Account(WebSession web, string billNo, string kind)
        {
            return web.Post("CommMng/PubSys/Account", new System.Collections.Generic.Dictionary<string, string> { { "billno", billNo }, { "ywtype", kind } });
        }

        static string SaveBill(MvcJob job, string head, string body)
        {
            string saved = job.Call("Save", "opstatus", "add", "data", head, "body", body, "delbody", "[]");
            Assert.Matches("\"Success\":\\s*true", saved);
            return Field(saved, "BillNo");
        }

        static decimal Stock(MvcJob issues, string part)
        {
            string offered = issues.Call("GetPriceJxCountList", "PluCode", part);
            string count = Field(offered, "JxCount");
            return count == "" ? 0 : decimal.Parse(count);
        }

        [Fact]
        public void BookingAPartsReceiptAndIssuePutsThemInTheLedgerAndTheStockTheIssueScreenOffers()
        {
            var receipts = new MvcJob("TruckMng/MsKfJh");
            var issues = new MvcJob("TruckMng/MsKfLy");
            string part = WebSession.Unique("JZ");
            string receipt = SaveBill(receipts, "{\"BillNo\":\"*\",\"BillType\":\"0\",\"CkCode\":\"CK1\"}",
                "[{\"BillNo\":\"\",\"SerialNo\":1,\"PluCode\":\"" + part + "\",\"PluName\":\"机油\",\"Unit\":\"桶\",\"Price\":12.5,\"JhCount\":4,\"JhTotal\":50}]");
            Assert.Equal(0m, Stock(issues, part));

            string booked = Account(receipts.Web, receipt, "0");
            Assert.Contains("记账成功", booked);
            Assert.Equal(receipt, Field(booked, "BillNo"));
            Assert.NotEqual("", Field(booked, "JzDate"));
            Assert.Equal(4m, Stock(issues, part));
            Assert.Equal(4m, Convert.ToDecimal(WebSession.Scalar("SELECT JxJcCount FROM tMsLsPluAcc WHERE BillNo = @p0 AND PluCode = @p1", receipt, part)));
            Assert.Contains("单据已经记账", Account(receipts.Web, receipt, "0"));

            string issue = SaveBill(issues, "{\"BillNo\":\"*\",\"BillType\":\"0\",\"CkCode\":\"CK1\",\"TruckNo\":\"" + WebSession.Unique("J沪") + "\"}",
                "[{\"BillNo\":\"\",\"SerialNo\":1,\"PluCode\":\"" + part + "\",\"PluName\":\"机油\",\"Unit\":\"桶\",\"Price\":12.5,\"LyCount\":3,\"LyTotal\":37.5}]");
            Assert.Contains("记账成功", Account(issues.Web, issue, "1"));
            Assert.Equal(1m, Stock(issues, part));
            Assert.Equal(-3m, Convert.ToDecimal(WebSession.Scalar("SELECT JxFsCount FROM tMsLsPluAcc WHERE BillNo = @p0", issue)));
            Assert.Equal(1m, Convert.ToDecimal(WebSession.Scalar("SELECT JxJcCount FROM tMsLsPluAcc WHERE BillNo = @p0", issue)));

            // taking the issue's booking back gives its parts back to the stock, once
            Assert.Contains("记账成功", Account(issues.Web, issue, "3"));
            Assert.Equal(4m, Stock(issues, part));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM tMsLsPluAcc WHERE BillNo = @p0", issue)));
            Assert.Contains("单据尚未记账", Account(issues.Web, issue, "3"));
            Assert.Contains("单据不存在", Account(issues.Web, WebSession.Unique("JH"), "0"));
        }
    }
}
