/*
 * Integration tests for the MvcShipping controllers that drive each controller through MvcJob's
 * Call or Web.Post and assert on the raw JSON text returned. Each test makes its keys unique with
 * a fresh Guid or random number, so runs against a shared database don't collide. Each test also
 * deletes what it created. WebSession reads and writes tables directly, either to check stored
 * values or to set up numbering rules first. The assertions match exact JSON spacing, such as a
 * space after each colon, and each controller's own total key ("total", "totalCount", "totalRow").
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>MvcShipping's code tables: one record at a time, or the grid's rows at once.</summary>
    public class MvcShippingTests
    {
        [Fact]
        public void BlTypeIsAddedLoadedForEditChangedDeletedAndEnteredInTheGrid()
        {
            // One MvcJob is used for the whole record life cycle, so every Call goes to the same
            // controller.
            var job = new MvcJob("MvcShipping/MsCodeBltype");
            string gid = Guid.NewGuid().ToString();
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"BLTYPE\":\"正本提单\"}"));
            Assert.Contains("正本提单", job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));

            // An edit Save echoes the saved record, which is why the changed BLTYPE can be checked
            // in the response itself.
            string changed = job.Call("Save", "opstatus", "edit", "data", "{\"GID\":\"" + gid + "\",\"BLTYPE\":\"电放提单\"}");
            Assert.Contains("\"BLTYPE\": \"电放提单\"", changed);
            Assert.Contains("电放提单", job.Call("GetDataList", "condition", "GID='" + gid + "'", "sort", "[{\"property\":\"BLTYPE\",\"direction\":\"DESC\"}]"));

            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            // Listing the deleted GID has to report a total of zero, which shows the record is
            // gone and not just hidden.
            Assert.Contains("\"total\": 0", job.Call("GetDataList", "condition", "GID='" + gid + "'", "sort", ""));

            string name = "副本" + new Random().Next(100000);
            // Grid rows with GID "" and "*" must both be stored as new records. The count of 2
            // below proves that. The random name keeps the LIKE search from matching rows left by
            // other runs.
            Assert.Contains("\"Success\": true", job.Call("SaveDetail", "body", "[{\"GID\":\"\",\"BLTYPE\":\"" + name + "\"},{\"GID\":\"*\",\"BLTYPE\":\"" + name + "B\"}]"));
            // The prefix pattern name% matches both name and nameB, so exactly those two rows are
            // counted.
            Assert.Contains("\"total\": 2", job.Call("GetDataList", "condition", "BLTYPE LIKE '" + name + "%'", "sort", ""));
        }

        [Fact]
        public void CountryIsAddedAndFoundByCodeWhateverItsCase()
        {
            var job = new MvcJob("MvcShipping/MsCodeCountry");
            // The code is upper case ("Q" plus digits) so that the lowercase search below tests a
            // lookup that ignores case.
            string gid = Guid.NewGuid().ToString(), code = "Q" + new Random().Next(10000);
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add",
                "data", "{\"GID\":\"" + gid + "\",\"COUNTRYID\":\"" + code + "\",\"COUNTRY\":\"测试国\",\"COUNTRYENAME\":\"TESTLAND\",\"CHAU\":\"亚洲\"}"));
            // The condition uses the lowercased code, yet the row must still come back.
            Assert.Contains("TESTLAND", job.Call("GetDataList", "condition", "COUNTRYID='" + code.ToLowerInvariant() + "'", "sort", ""));
            Assert.Contains("测试国", job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
        }
        [Fact]
        public void AirportIsAddedListedWithItsCodeAndNameLoadedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsCodeAirPort");
            // Next(100, 999) gives a three-digit number, for example X512.
            string gid = Guid.NewGuid().ToString(), code = "X" + new Random().Next(100, 999);
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add",
                "data", "{\"GID\":\"" + gid + "\",\"PORTID\":\"" + code + "\",\"PORTENAME\":\"PUDONG\",\"PORTCNAME\":\"浦东\",\"COUNTRY\":\"CHINA\",\"CITY\":\"SHANGHAI\"}"));
            string list = job.Call("GetDataList", "condition", "PORTID='" + code + "'", "sort", "");
            // CODEANDNAME is the port code, a hyphen and the English name, for example
            // "X512-PUDONG".
            Assert.Contains("\"CODEANDNAME\": \"" + code + "-PUDONG\"", list);
            Assert.Contains("浦东", job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            // Once deleted, the GID must not appear in the list for that code.
            Assert.DoesNotContain(gid, job.Call("GetDataList", "condition", "PORTID='" + code + "'", "sort", ""));
        }
            /// <summary>
            /// Saves a new sea export bill built from the header (data), data2 and data3 sections
            /// and a container grid (body). The bill is sent with an empty CUSTNO so that the
            /// controller assigns the number. The response is returned unchecked, because one
            /// caller expects success and another expects a duplicate rejection.
            /// </summary>
            static string SeaExport(MvcJob job, string bsno, string mblno)
        {
            return job.Call("Save", "opstatus", "add",
                "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"" + mblno + "\",\"BLTYPE\":\"整箱\",\"CUSTOMERNAME\":\"测试客户\",\"ETD\":\"2024-05-08\",\"ACCDATE\":\"2024-05\",\"OP\":\"管理员\"}",
                "data2", "{\"VESSEL\":\"COSCO\",\"VOYNO\":\"V1\"}", "data3", "{\"PKGS\":10}",
                "body", "[{\"CTN_ID\":\"" + bsno + "-1\",\"BSNO\":\"*\",\"CTNALL\":\"40HQ\",\"CTNNUM\":2}]");
        }

        [Fact]
        public void SeaExportBillIsNumberedSavedWithItsContainersListedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            // The bill key is "SE" plus a Guid without hyphens, and the master bill number is
            // random so that the duplicate check is only triggered on purpose.
            string bsno = "SE" + Guid.NewGuid().ToString("N"), mblno = "MB" + new Random().Next(1000000);
            string saved = SeaExport(job, bsno, mblno);
            Assert.Contains("\"Success\": true", saved);
            // The assigned CUSTNO is SE, the year and month taken from the bill's dates, and four
            // more digits.
            Assert.Matches("\"CUSTNO\": \"SE202405\\d{4}\"", saved);
            // The container summary is built from the body rows as type*count, for example 40HQ
            // with 2 containers gives 40HQ*2.
            Assert.Contains("\"CNTRTOTAL\": \"40HQ*2", saved);
            // Two 40-foot containers count as 2 TEU each, so 2 × 2 = 4.
            Assert.Contains("\"TEU\": 4", job.Call("GetBodyList", "condition", "BSNO='" + bsno + "'"));
            Assert.Contains(bsno, job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "B.MBLNO='" + mblno + "'", "load", ""));
            Assert.Contains("\"VESSEL\": \"COSCO\"", job.Call("GetData", "handle", "edit", "condition", "BSNO='" + bsno + "'"));

            // A second bill with another BSNO but the same MBLNO is rejected with the duplicate
            // master bill message.
            Assert.Contains("主提单号重复", SeaExport(job, bsno + "B", mblno));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\"}"));
            // Deleting the bill also removes its container rows, so the body list is empty.
            Assert.Contains("\"totalCount\": 0", job.Call("GetBodyList", "condition", "BSNO='" + bsno + "'"));
        }

        [Fact]
        public void FeesOnABillAreSavedSubmittedForAuditAndKeepTheBillFromBeingDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            string bsno = "SE" + Guid.NewGuid().ToString("N"), gid = Guid.NewGuid().ToString();
            // Passing an empty MBLNO avoids clashing with any other test's master bill number.
            SeaExport(job, bsno, "");
            // The fee line is consistent: UnitPrice 1000 × Quantity 2 = Amount 2000 at exchange
            // rate 1. It starts at FeeStatus 1.
            string fee = "[{\"GId\":\"" + gid + "\",\"BsNo\":\"*\",\"FeeType\":1,\"FeeName\":\"海运费\",\"CustomerName\":\"测试客户\",\"Unit\":\"40HQ\",\"UnitPrice\":1000,\"Quantity\":2,\"Amount\":2000,\"Currency\":\"RMB\",\"ExChangerate\":1,\"FeeStatus\":1,\"IsOpen\":\"0\",\"IsAdvancedpay\":\"0\"}]";
            Assert.Contains("\"Success\": true", job.Web.Post("MvcShipping/MsChFee/Save", new Dictionary<string, string> { { "bsno", bsno }, { "chfeebody", fee } }));
            string list = job.Web.Post("MvcShipping/MsChFee/GetDataList", new Dictionary<string, string> { { "billno", bsno }, { "type", "1" }, { "optype", "op_Seae" }, { "condition", "" } });
            Assert.Contains("\"FeeStatus_Ref\": \"录入状态\"", list);
            // With this single fee at rate 1, the bill's TTLPROFIT in fee_gain equals the fee
            // amount, 2000.
            Assert.Equal(2000m, Convert.ToDecimal(WebSession.Scalar("SELECT TTLPROFIT FROM fee_gain WHERE BsNo = @p0", bsno)));

            string audit = "[{\"GId\":\"" + gid + "\",\"BsNo\":\"" + bsno + "\",\"FeeStatus\":1}]";
            // Moving the fee to status 0 is refused while it is still at status 1. The response
            // carries the message about the required audit state.
            Assert.Contains("只有在‘提交审核’状态下", job.Web.Post("MvcShipping/MsChFee/Audit", new Dictionary<string, string> { { "newStatus", "0" }, { "list", audit } }));
            // Moving to status 2 is allowed from status 1, and the direct read below confirms it
            // was stored.
            Assert.Contains("\"Success\": true", job.Web.Post("MvcShipping/MsChFee/Audit", new Dictionary<string, string> { { "newStatus", "2" }, { "list", audit } }));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT FeeStatus FROM ch_fee WHERE GId = @p0", gid)));

            // The bill can't be deleted while a fee is attached. Removing the fee first lets the
            // final bill delete succeed.
            Assert.Contains("存在费用", job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\"}"));
            Assert.Contains("删除成功", job.Web.Post("MvcShipping/MsChFee/Delete", new Dictionary<string, string> { { "bsno", bsno }, { "data", gid } }));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\"}"));
        }
            [Fact]
        public void BillNumberRuleIsAddedForABusinessKindListedWithItsBillTypeAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsSysBillNoSet");
            // Three values keep this run apart from others: a random bill code, a Guid for the
            // bill type, and a Guid for the rule.
            string code = "R" + new Random().Next(1000, 9999), type = Guid.NewGuid().ToString(), rule = Guid.NewGuid().ToString();
            // The bill type must exist before the rule that names it in BILLTYPE.
            Assert.Contains("\"Success\": true", job.Call("SaveBillType", "opstatus", "add",
                "data", "{\"GID\":\"" + type + "\",\"BillCode\":\"" + code + "\",\"BillName\":\"铁路测试\",\"IsRule\":\"1\",\"SerialLen\":3,\"IsPrefix\":\"1\",\"PrefixNo\":\"RW\",\"IsDate\":\"1\",\"DateFmt\":\"YYMM\"}"));
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add",
                "data", "{\"GID\":\"" + rule + "\",\"COMPANYID\":\"C0000000-0000-0000-0000-000000000001\",\"OPLBNAME\":\"铁路" + code + "\",\"RULEDATETYPE\":\"业务日期\",\"BILLTYPE\":\"" + code + "\",\"ISEDIT\":\"0\"}"));
            // The list resolves BILLTYPE to the bill type's name, returned as BILLTYPEREF.
            Assert.Contains("\"BILLTYPEREF\": \"铁路测试\"", job.Call("GetDataList", "condition", "OPLBNAME='铁路" + code + "'", "sort", ""));

            // The rule is deleted before its bill type, the reverse of the order they were created
            // in.
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + rule + "\"}"));
            Assert.Contains("\"Success\": true", job.Call("DeleteBillType", "data", "{\"GID\":\"" + type + "\"}"));
            Assert.Contains("\"totalRow\": 0", job.Call("GetDataList", "condition", "OPLBNAME='铁路" + code + "'", "sort", ""));
        }

        [Fact]
        public void AirExportBillTakesItsNumberFromTheRuleAndANumberIsNotGivenTwice()
        {
            var job = new MvcJob("MvcShipping/MsOpAire");
            string code = "A" + new Random().Next(1000, 9999), bsno = "AE" + Guid.NewGuid().ToString("N");
            // Rules already stored for this business kind are cleared first so that only the rule
            // inserted below decides the number.
            WebSession.Execute("DELETE FROM sys_billno_set WHERE OPLBNAME = N'空运出口'");
            // In this bill type the number is PrefixNo (2 characters) + YYMM (4) + a 3-digit
            // serial, so 2 + 4 + 3 = 9, which is NoLength. MaxSerial 0 makes the first serial 001.
            WebSession.Execute("INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, NoLength, SerialLen, IsPrefix, PrefixLen, PrefixNo, IsDate, DateFmt, MaxSerial) VALUES (NEWID(), @p0, N'空运出口', 1, 9, 3, 1, 2, 'AE', 1, 'YYMM', 0)", code);
            WebSession.Execute("INSERT INTO sys_billno_set (GID, COMPANYID, OPLBNAME, RULEDATETYPE, BILLTYPE, ISEDIT) VALUES (NEWID(), 'C0000000-0000-0000-0000-000000000001', N'空运出口', N'业务日期', @p0, 0)", code);

            string saved = job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"HBLNO\":\"\",\"ETD\":\"2024-06-03\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\"}", "data2", "{\"PKGS\":5,\"KGS\":120}");
            // The expected number is AE, then the YYMM of the bill's dates, then serial 001.
            Assert.Contains("\"CUSTNO\": \"AE2406001\"", saved);
            Assert.Contains("AE2406001", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "B.BSNO='" + bsno + "'", "load", ""));
            // Saving another bill whose CUSTNO is set to the number just given is rejected with
            // the duplicate number message.
            Assert.Contains("委托编号重复", job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"X" + bsno + "\",\"CUSTNO\":\"AE2406001\",\"ETD\":\"2024-06-03\",\"ACCDATE\":\"2024-06\"}", "data2", "{}"));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\"}"));
            // The rule is removed again so that later saves for this business kind don't use the
            // test's bill type.
            WebSession.Execute("DELETE FROM sys_billno_set WHERE OPLBNAME = N'空运出口'");
        }
            [Fact]
        public void SeaImportBillIsSavedListedLoadedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpZenmerio");
            string bsno = "SI" + Guid.NewGuid().ToString("N");
            // An empty body array saves the bill with no container rows.
            string saved = job.Call("Save", "opstatus", "add",
                "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"MB" + bsno + "\",\"HBLNO\":\"\",\"ETD\":\"2024-06-20\",\"ETA\":\"2024-07-01\",\"BSDATE\":\"2024-06-18\",\"ACCDATE\":\"2024-07\",\"INPUTBY\":\"\",\"CUSTOMERNAME\":\"测试客户\"}",
                "data2", "{\"VESSEL\":\"EVER\"}", "data3", "{\"PKGS\":3}", "body", "[]");
            Assert.Contains("\"Success\": true", saved);
            Assert.Contains("MB" + bsno, job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "B.BSNO='" + bsno + "'"));
            // No BSTYPE is sent, so the value asserted here is one the save filled in by itself.
            Assert.Contains("\"BSTYPE\": \"普通货\"", job.Call("GetData", "handle", "edit", "condition", "BSNO='" + bsno + "'"));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\"}"));
            // The same list query returns nothing once the bill is deleted.
            Assert.Contains("\"totalCount\": 0", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "B.BSNO='" + bsno + "'"));
        }
    }
}
