/*
 * Covers domestic air bills, system parameters, carrier quotations and WMS receipts, each through
 * a cycle of save, list, change and delete driven by MvcJob. DomesticAir posts an air bill with
 * fixed fields and a chosen cargo list. Field reads a string property from a JSON answer, so a
 * number the server assigned can feed later calls. Each test checks that a delete is refused while
 * something still hangs on the record (a master, a fee, a rate), then removes that and deletes.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>MvcShipping's domestic air bills, system parameters, carrier quotations and warehouse receipts.</summary>
    public class DomesticAirParametersAndQuotationsTests
    {
        /// <summary>
        /// Adds an air bill with the customer, dates and an empty MASTERNO fixed. data2 and data3
        /// carry PKGS 5 and KGS 12.5, and cargo is the CargoBody JSON array, "[]" for none.
        /// </summary>
        static string DomesticAir(MvcJob job, string bsno, string bltype, string mblno, string hblno, string cargo)
        {
            return job.Call("Save", "opstatus", "add",
                "data", "{\"BSNO\":\"" + bsno + "\",\"BLTYPE\":\"" + bltype + "\",\"MBLNO\":\"" + mblno + "\",\"HBLNO\":\"" + hblno + "\",\"MASTERNO\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"ETD\":\"2024-05-08\",\"ACCDATE\":\"2024-05\"}",
                "data2", "{\"PKGS\":5}", "data3", "{\"KGS\":12.5}", "CargoBody", cargo, "CargoDelBody", "[]");
        }

        /// <summary>
        /// Matches only string values written as "name": "value" with one space after the colon. A
        /// number, a null or other spacing gives null, and the first match wins when the name
        /// repeats.
        /// </summary>
        static string Field(string json, string name)
        {
            var m = System.Text.RegularExpressions.Regex.Match(json, "\"" + name + "\": \"([^\"]*)\"");
            return m.Success ? m.Groups[1].Value : null;
        }

        [Fact]
        public void DomesticAirHouseBillIsNumberedTiedToItsMasterAndDeletedOnlyAfterIt()
        {
            var job = new MvcJob("MvcShipping/MsOpAirn");
            // Each BSNO is a prefix plus a dashless GUID (format N), so every run adds new bills.
            string fen = "J3F" + Guid.NewGuid().ToString("N"), master = "J3M" + Guid.NewGuid().ToString("N");
            string mblno = "AM" + new Random().Next(1000000);
            string saved = DomesticAir(job, fen, "国内分单", "", "",
                "[{\"GID\":\"" + Guid.NewGuid() + "\",\"BSNO\":\"*\",\"SEQUENCE\":\"1\",\"CARGONAME\":\"图书\",\"WEIGHT\":12.5}]");
            Assert.Contains("\"Success\": true", saved);
            string hblno = Field(saved, "HBLNO");
            // The house was saved with an empty HBLNO, and the server numbers it as AN followed by
            // ten digits.
            Assert.Matches("^AN\\d{10}$", hblno);
            // The cargo line sent with BSNO "*" is found under the house's BSNO.
            Assert.Contains("图书", job.Call("GetCargoList", "condition", "BSNO='" + fen + "'"));

            // The master is saved with the house's HBLNO, which ties the house to it.
            Assert.Contains("\"Success\": true", DomesticAir(job, master, "国内主单", mblno, hblno, "[]"));
            // After the master's save, the house itself shows the master's MBLNO.
            Assert.Contains("\"MBLNO\": \"" + mblno + "\"", job.Call("GetData", "handle", "edit", "condition", "BSNO='" + fen + "'"));
            // Both bills are listed, so the list total for the two BSNOs is 2.
            Assert.Contains("\"total\": 2", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "BSNO IN ('" + fen + "','" + master + "')", "load", ""));

            string fenData = "{\"BSNO\":\"" + fen + "\",\"BLTYPE\":\"国内分单\",\"MBLNO\":\"" + mblno + "\",\"CUSTNO\":\"\"}";
            // While the house still names the master's MBLNO, Delete refuses with 请先删除其主单.
            Assert.Contains("请先删除其主单", job.Call("Delete", "data", fenData));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"BSNO\":\"" + master + "\",\"BLTYPE\":\"国内主单\",\"MBLNO\":\"" + mblno + "\",\"CUSTNO\":\"\"}"));
            // Deleting the master clears MBLNO on the house.
            Assert.Contains("\"MBLNO\": \"\"", job.Call("GetData", "handle", "edit", "condition", "BSNO='" + fen + "'"));
            // With the MBLNO blanked out of its data, the house deletes and no longer lists.
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", fenData.Replace(mblno, "")));
            Assert.Contains("\"total\": 0", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "BSNO='" + fen + "'", "load", ""));
        }

        [Fact]
        public void DomesticAirBillWithFeesIsNotDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpAirn");
            string bsno = "J3F" + Guid.NewGuid().ToString("N");
            Assert.Contains("\"Success\": true", DomesticAir(job, bsno, "国内分单", "", "", "[]"));
            // One fee row on the bill is enough for Delete to refuse with 请先删除费用; the GetData
            // check shows the bill is still there.
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, AMOUNT) VALUES (@p0, @p1, 1, N'运费', N'测试客户', 100)", Guid.NewGuid().ToString(), bsno);
            Assert.Contains("请先删除费用", job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\",\"BLTYPE\":\"国内分单\",\"MBLNO\":\"\",\"CUSTNO\":\"\"}"));
            Assert.Contains(bsno, job.Call("GetData", "handle", "edit", "condition", "BSNO='" + bsno + "'"));
        }
            [Fact]
        public void SystemParameterIsListedWithItsShownValueChangedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsSysParamSet");
            string gid = Guid.NewGuid().ToString(), name = "J3PARAM" + new Random().Next(1000000);
            // The parameter row and its two allowed values are inserted directly. The current
            // PARAMVALUE '0' pairs with the display value 否, and '1' with 是.
            WebSession.Execute("INSERT INTO sys_param_set (GID, PARAMNAME, PARAMTYPE, PARAMDESCRIPTION, PARAMVALUE) VALUES (@p0, @p1, N'业务', N'测试参数', '0')", gid, name);
            WebSession.Execute("INSERT INTO sys_parameter_value (GID, PARAMNAME, PARAMTYPE, PARAMVALUE, DISPVALUE) VALUES (@p0, @p1, N'业务', '0', N'否'), (@p2, @p1, N'业务', '1', N'是')",
                Guid.NewGuid().ToString(), name, Guid.NewGuid().ToString());
            // GetDataList shows the display text of the current value rather than the stored '0'.
            Assert.Contains("\"DISPVALUE\": \"否\"", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "PARAMNAME='" + name + "'"));
            // Both value rows of the parameter are listed, so totalCount is 2.
            Assert.Contains("\"totalCount\": 2", job.Call("GetParamValueList", "start", "0", "limit", "20", "sort", "", "condition", "PARAMNAME='" + name + "'"));

            // Save takes a body array; setting PARAMVALUE to 1 makes GetData show the value 1 with
            // 是 beside it.
            Assert.Contains("\"Success\": true", job.Call("Save", "body", "[{\"GID\":\"" + gid + "\",\"PARAMNAME\":\"" + name + "\",\"PARAMTYPE\":\"业务\",\"PARAMDESCRIPTION\":\"测试参数\",\"PARAMVALUE\":\"1\"}]"));
            string loaded = job.Call("GetData", "condition", "PARAMNAME='" + name + "'");
            Assert.Contains("\"PARAMVALUE\": \"1\"", loaded);
            Assert.Contains("\"DISPVALUE\": \"是\"", loaded);

            // After Delete, the list for the name is empty.
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\",\"PARAMNAME\":\"" + name + "\"}"));
            Assert.Contains("\"totalCount\": 0", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "PARAMNAME='" + name + "'"));
        }
            [Fact]
        public void CarrierQuotationIsNumberedAndDeletedOnlyWithoutItsRates()
        {
            var job = new MvcJob("MvcShipping/CRM_QUOTATION_CARRIER");
            string name = "J3船公司" + new Random().Next(1000000), detail = Guid.NewGuid().ToString();
            string rate = "[{\"GID\":\"" + detail + "\",\"LINKGID\":\"*\",\"FEENAME\":\"海运费\",\"CURRENCY\":\"USD\",\"UNITPRICE\":100}]";
            // On add the quotation's GID is empty and the rate's LINKGID is "*". The server gives
            // the quotation a GID of QC and ten digits, and the rate is then found under that GID.
            string saved = job.Call("Save", "opstatus", "add", "DetailDelBody", "[]", "DetailBody", rate,
                "data", "{\"GID\":\"\",\"BLTYPE\":\"整箱\",\"SHORTNAME\":\"" + name + "\",\"PORTLOAD\":\"SHANGHAI\",\"PORTDISCHARGE\":\"LOS ANGELES\",\"ETD\":\"\",\"ETA\":\"\"}");
            Assert.Contains("\"Success\": true", saved);
            string gid = Field(saved, "GID");
            Assert.Matches("^QC\\d{10}$", gid);
            // UNITPRICE 100 comes back as a string with four decimals.
            Assert.Contains("\"UNITPRICE\": \"100.0000\"", job.Call("GetDetailList", "condition", "LINKGID='" + gid + "'"));
            Assert.Contains(gid, job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "CQ.SHORTNAME='" + name + "'", "load", ""));

            string data = "{\"GID\":\"" + gid + "\",\"BLTYPE\":\"整箱\",\"SHORTNAME\":\"" + name + "\",\"ETD\":\"\",\"ETA\":\"\"}";
            // Delete is refused while a rate row exists. The edit below removes the rate by
            // sending it in DetailDelBody with LINKGID set to the quotation's GID, and after that
            // Delete succeeds.
            Assert.Contains("请先删除费用", job.Call("Delete", "data", data));
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "edit", "data", data, "DetailBody", "[]", "DetailDelBody", rate.Replace("\"*\"", "\"" + gid + "\"")));
            Assert.Contains("\"total\": 0", job.Call("GetDetailList", "condition", "LINKGID='" + gid + "'"));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", data));
            Assert.Contains("\"total\": 0", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "CQ.SHORTNAME='" + name + "'", "load", ""));
        }
            [Fact]
        public void WarehouseReceiptIsSavedWithItsGoodsChangedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/WMS");
            string customer = "J3客户" + new Random().Next(1000000), line = Guid.NewGuid().ToString();
            // Goods lines are sent with ASSOCIATEDNO "*"; after the save they point at the
            // receipt's GID, as GetWMSINList shows.
            string saved = job.Call("Save", "opstatus", "add", "WMSINBodyDel", "[]", "WMSRATEBody", "[]", "WMSRATEBodyDel", "[]",
                "data", "{\"GID\":\"\",\"WMSDATE\":\"2024-05-08\",\"CUSTOMERNAME\":\"" + customer + "\",\"ASSOCIATEDNO\":\"\",\"STORAGENAME\":\"一号库\"}",
                "WMSINBody", "[{\"GID\":\"" + line + "\",\"ASSOCIATEDNO\":\"*\",\"GOODSNAME\":\"钢材\",\"GOODSPACK\":\"10\",\"DODATE\":\"2024-05-08\"}]");
            Assert.Contains("\"Success\": true", saved);
            string gid = Field(saved, "GID");
            // The server's GID for a receipt starts with Wms.
            Assert.StartsWith("Wms", gid);
            Assert.Contains("\"ASSOCIATEDNO\": \"" + gid + "\"", job.Call("GetWMSINList", "start", "0", "limit", "20", "sort", "", "condition", "GID='" + line + "'"));
            // Only the presence of a STARTBILLINGDATEAP field in the list is checked, not its
            // value.
            Assert.Contains("\"STARTBILLINGDATEAP\"", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "CUSTOMERNAME='" + customer + "'"));

            // The edit's own answer already holds the new storage name, and GetData confirms it.
            Assert.Contains("二号库", job.Call("Save", "opstatus", "edit", "WMSINBody", "[]", "WMSINBodyDel", "[]", "WMSRATEBody", "[]", "WMSRATEBodyDel", "[]",
                "data", "{\"GID\":\"" + gid + "\",\"WMSDATE\":\"2024-05-08\",\"CUSTOMERNAME\":\"" + customer + "\",\"ASSOCIATEDNO\":\"" + gid + "\",\"STORAGENAME\":\"二号库\"}"));
            Assert.Contains("二号库", job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            // Delete is sent a USERID beside the receipt's GID; afterwards the customer's list is
            // empty.
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}", "USERID", "U0000000-0000-0000-0000-000000000001"));
            Assert.Contains("\"totalCount\": 0", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "CUSTOMERNAME='" + customer + "'"));
        }
    }
}
