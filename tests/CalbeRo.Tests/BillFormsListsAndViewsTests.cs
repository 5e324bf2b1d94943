/*
 * Drives the shipping back office through its MvcShipping controller actions over HTTP, then reads
 * the database directly to confirm what each action stored, changed or deleted. Posts go either
 * through the local Call helper, which turns alternating name/value arguments into a form for an
 * admin WebSession, or through MvcJob, whose Call is used the same way against one controller.
 * Each test builds its own bills from values made by WebSession.Unique, and keys the server
 * assigns (AS_ID, ORDNO, GID) are read back by SQL before later steps use them. Replies are
 * matched as text, with Compact stripping whitespace where the server's spacing would get in the
 * way. The EDI test also downloads written files from EDIFiles/SeaeEdi and reads files sent to a
 * local FTP folder.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The forms, lists and views that MvcShipping's bill screens open (sea, air,
    /// railway, bulk, other business, customs, sea import, branch bookings), and their data actions.</summary>
    public class BillFormsListsAndViewsTests
    {
        /// <summary>
        /// The success flag exactly as the save and delete replies spell it, with one space after
        /// the colon; the asserts match this raw text, so a reply spaced any other way would not
        /// match.
        /// </summary>
        const string Ok = "\"Success\": true";

        /// <summary>
        /// Posts to MvcShipping/ plus path, where path is "Controller/Action", with a form built
        /// from fields. For example, Call(web, "MsOpAire/Save", "opstatus", "add") sends
        /// opstatus=add.
        /// </summary>
        static string Call(WebSession web, string path, params string[] fields)
        {
            var form = new Dictionary<string, string>();
            // Pairs are read two at a time. An odd trailing name is dropped because i + 1 must
            // stay inside the array, and a repeated name keeps its last value because the indexer
            // overwrites.
            for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
            return web.Post("MvcShipping/" + path, form);
        }

        /// <summary>
        /// Removes every space, LF and CR, including those inside string values. A pretty-printed
        /// "C20GP": 1, therefore becomes "C20GP":1, and can be matched whatever the server's
        /// indentation.
        /// </summary>
        static string Compact(string json)
        {
            return json.Replace(" ", "").Replace("\n", "").Replace("\r", "");
        }

        [Fact]
        public void TheBillScreensOpenTheirFormsListsAndViews()
        {
            var web = WebSession.Admin();
            // Each entry maps a controller to a space-separated list of its view actions. Every
            // action is fetched by GET and must render a form page.
            var views = new Dictionary<string, string>
            {
                { "MsOpSeae", "SaleEdit SaleIndex FenList SeaeFeeView ReceiptEdit BillEdit BillLSEdit FenEdit RptCtnList PiLiangFeeEdit PiLiangFeeLREdit PiLiangOpBillEdit HistryFeeIndex HistryBillIndex HistryFenIndex FenBillList PiLiangFenFee FenAdd EditView OpCtnDetailEdit" },
                { "MsOpAire", "SaleEdit SaleIndex FenList SeaeFeeView ReceiptEdit BillEdit FenEdit PiLiangFeeEdit HistryFeeIndex HistryBillIndex FenBillList PiLiangFenFee PiLiangOpBill EditView" },
                { "MsOpAiri", "SaleEdit SaleIndex FenList AiriFeeView ReceiptEdit BillEdit FenEdit PiLiangFeeEdit HistryFeeIndex HistryBillIndex FenBillList PiLiangFenFee EditView" },
                { "MsOpAirn", "FenList SeaeFeeView ReceiptEdit BillEdit FenEdit PiLiangFeeEdit HistryFeeIndex HistryBillIndex FenBillList PiLiangFenFee PiLiangOpBill EditView" },
                { "MsOpRailway", "HistryFeeIndex FenList RailwayFeeView ReceiptEdit BillEdit FenEdit PiLiangFeeEdit PortIndex PortEdit FrPortIndex FrPortEdit TrackingEdit PiLiangTracking OrderIndex OrderEdit" },
                { "MsOpBulk", "HistryFeeIndex StationKc ApplyFeeView StationKcDetail StationKcModify ReceiptEdit PiLiangFeeEdit" },
                { "MsOpOther", "HistryFeeIndex OtherFeeView ReceiptEdit PiLiangFeeEdit PiLiangServiceFeeEdit" },
                { "MsOpApply", "HistryFeeIndex ApplyFeeView ReceiptEdit PiLiangFeeEdit PiLiangServiceFeeEdit LSEdit" },
                { "MsOpZenmerio", "HistryFeeIndex ZenmerioFeeView ReceiptEdit WMSIN WMSINEdit WMSOUT WMSOUTEdit PiLiangFeeEdit EditView SaleIndex SaleEdit" },
                { "MsOpSubSeaOrder", "AuditImport CtnStatus CtnStatusImport Import AgentImport AgentExport EditAgentExport CtnStatusA CtnStatusAImport CompanyOrderFeeEdit EditArrival ArrivalList ArrivalYardList EditArrivalYard" },
            };
            // Failures are collected rather than asserted one by one, so a single run reports
            // every screen that did not open, not just the first.
            var failed = new List<string>();
            foreach (var screen in views)
                foreach (string action in screen.Value.Split(' '))
                {
                    string page = web.Get("MvcShipping/" + screen.Key + "/" + action);
                    // A page passes when its h2 heading holds "Controller - Action" and the page
                    // has a form. The [^<]* lets other heading text come first, and the \b stops a
                    // page headed PiLiangOpBillEdit from passing for PiLiangOpBill.
                    if (!System.Text.RegularExpressions.Regex.IsMatch(page, "<h2>[^<]*" + screen.Key + " - " + action + "\\b") || !page.Contains("<form"))
                        failed.Add(screen.Key + "/" + action);
                }
            Assert.Empty(failed);
        }

        [Fact]
        public void RailwayWaybillTrainsRoadsTrackingContainersAndStationsAreKeptLoadedAndDeleted()
        {
            // MvcJob is built on the controller path, and its Call takes an action name followed
            // by name/value pairs, just like Call above.
            var job = new MvcJob("MvcShipping/MsOpRailway");
            string bsno = WebSession.Unique("RW", 30), train = WebSession.Unique("X", 8), carrier = WebSession.Unique("汽运");
            // A new waybill is saved with an empty AS_ID, plus one train row and one road row
            // whose GID is empty and BSNO is "*". The reads below show these child rows end up
            // filed under the bill's AS_ID, not its BSNO.
            Assert.Contains(Ok, job.Call("BillSave", "opstatus", "add", "data", "{\"AS_ID\":\"\",\"BSNO\":\"" + bsno + "\",\"REMARK\":\"整列\"}",
                "body", "[{\"GID\":\"\",\"BSNO\":\"*\",\"SORTNO\":1,\"TRAINNO\":\"" + train + "\",\"KGS\":10,\"SHAFTNUM\":4,\"TRAINKGS\":20,\"AFTERKGS\":0,\"AFTERPKGS\":0}]",
                "bodyroad", "[{\"GID\":\"\",\"BSNO\":\"*\",\"SORTNO\":1,\"CARRIER\":\"" + carrier + "\",\"FRSTATION\":\"阿拉山口\",\"TOSTATION\":\"多斯特克\"}]"));
            // AS_ID is assigned by the save, so it is read back by BSNO before the bill can be
            // loaded or its rows touched.
            string id = Convert.ToString(WebSession.Scalar("SELECT AS_ID FROM op_railway_bill WHERE BSNO = @p0", bsno));
            Assert.Contains("\"BSNO\": \"" + bsno + "\"", job.Call("GetBillData", "handle", "edit", "condition", "AS_ID='" + id + "'"));
            Assert.Contains("多斯特克", job.Call("GetBodyRoadList", "condition", "BSNO='" + id + "'"));
            // Road and train rows are looked up with BSNO = id, the AS_ID they were saved under.
            string road = Convert.ToString(WebSession.Scalar("SELECT GID FROM op_railway_bill_road WHERE BSNO = @p0", id)),
                trainGid = Convert.ToString(WebSession.Scalar("SELECT GID FROM op_railway_bill_train WHERE BSNO = @p0", id));
            // Each detail row is deleted by its GID together with the bill's AS_ID given as BSNO.
            // The counts that follow must then drop to zero.
            Assert.Contains(Ok, job.Call("DeleteBillRoadDetail", "data", "{\"GID\":\"" + road + "\",\"BSNO\":\"" + id + "\"}"));
            Assert.Contains(Ok, job.Call("DeleteBillTrainDetail", "data", "{\"GID\":\"" + trainGid + "\",\"BSNO\":\"" + id + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_railway_bill_road WHERE BSNO = @p0", id)));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_railway_bill_train WHERE BSNO = @p0", id)));

            // Tracking rows, unlike train and road rows, are keyed by the business number itself.
            // That is why they are saved, listed and counted with bsno.
            Assert.Contains(Ok, job.Call("SaveTrackingDetail", "bsno", bsno, "body", "[{\"TK_ID\":\"\",\"BSNO\":\"*\",\"SORTNO\":1,\"TRAINNO\":\"" + train + "\",\"INPUTDATE\":\"\",\"TRACKDATE\":\"2024-06-05\",\"ACTIVITY\":\"已到站\",\"LOCATION\":\"霍尔果斯\",\"DISTANCE\":100,\"DISTANCEDEST\":900}]"));
            Assert.Contains("霍尔果斯", job.Call("GetBodyTrackingList", "condition", "BSNO='" + bsno + "'", "isfirst", "false"));
            string track = Convert.ToString(WebSession.Scalar("SELECT TK_ID FROM op_railway_tracking WHERE BSNO = @p0", bsno));
            Assert.Contains(Ok, job.Call("DeleteTrackingDetail", "body", "{\"TK_ID\":\"" + track + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_railway_tracking WHERE BSNO = @p0", bsno)));

            string cntr = WebSession.Unique("TGHU", 11);
            // The container row brings its own CTN_ID and a "*" BSNO. The op_ctn lookup then finds
            // it under bsno, so the save puts the bill's number in that column.
            Assert.Contains(Ok, job.Call("SaveCtnDetail", "bsno", bsno, "body", "[{\"CTN_ID\":\"" + Guid.NewGuid() + "\",\"BSNO\":\"*\",\"CTNALL\":\"40HQ\",\"CTNNUM\":1,\"CNTRNO\":\"" + cntr + "\",\"KGS\":5}]"));
            Assert.Equal(cntr, Convert.ToString(WebSession.Scalar("SELECT CNTRNO FROM op_ctn WHERE BSNO = @p0", bsno)));

            string port = Guid.NewGuid().ToString(), code = WebSession.Unique("R", 8);
            // A border port is added with a known GID, so it can be loaded, unmarked as often
            // used, listed and deleted by that GID.
            Assert.Contains(Ok, job.Call("SavePort", "opstatus", "add", "data", "{\"GID\":\"" + port + "\",\"PORTID\":\"" + code + "\",\"PORTENAME\":\"KHORGOS\",\"PORTCNAME\":\"霍尔果斯\",\"ISBORDERPORT\":true}"));
            Assert.Contains("\"PORTID\": \"" + code + "\"", job.Call("GetPortData", "handle", "edit", "condition", "GID='" + port + "'"));
            Assert.Contains(Ok, job.Call("UpPortOffen", "data", "[{\"GID\":\"" + port + "\",\"ISOFTEN\":false}]"));
            // The new port is expected in GetAllPortList even though the condition 1=0 matches no
            // rows by itself and ISOFTEN was just set to false.
            Assert.Contains(code, job.Call("GetAllPortList", "condition", "1=0", "sort", ""));
            Assert.Contains(Ok, job.Call("DeletePort", "data", port));
            string fr = Guid.NewGuid().ToString(), frCode = WebSession.Unique("F", 8);
            // SaveFrPort is checked by its reply echoing the saved English port name, not by the
            // success flag.
            Assert.Contains("BREST", job.Call("SaveFrPort", "opstatus", "add", "data", "{\"GID\":\"" + fr + "\",\"PORTID\":\"" + frCode + "\",\"PORTENAME\":\"BREST\",\"PORTCNAME\":\"布列斯特\",\"PORTTYPE\":\"F\",\"ISOFTEN\":false}"));
            Assert.Contains("布列斯特", job.Call("GetFrPortData", "handle", "edit", "condition", "GID='" + fr + "'"));
            Assert.Contains(Ok, job.Call("DeleteFrPort", "data", fr));
            // The waybill itself is deleted last, by AS_ID and BSNO together, once its train, road
            // and tracking rows are already gone.
            Assert.Contains(Ok, job.Call("BillDelete", "data", "{\"AS_ID\":\"" + id + "\",\"BSNO\":\"" + bsno + "\"}"));
        }

        [Fact]
        public void SeaExportBillsAreSummedForOperationsAndSalesTurnedIntoACustomsApplicationCancelledAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            // Sea export list and sum conditions qualify BSNO with the alias B., whereas the
            // other-business and customs screens further down use the column bare.
            string bsno = WebSession.Unique("SE", 30), mbl = WebSession.Unique("MB"), cntr = WebSession.Unique("TGHU", 11), cond = "B.BSNO='" + bsno + "'";
            // Save takes the head in data, vessel details in data2, cargo figures in data3 and the
            // containers in body.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"" + mbl + "\",\"CUSTOMERNAME\":\"测试客户\",\"ETD\":\"2024-06-10\",\"ACCDATE\":\"2024-06\",\"SALE\":\"管理员\"}",
                "data2", "{\"VESSEL\":\"COSCO\"}", "data3", "{\"PKGS\":7,\"KGS\":700}", "body", "[{\"CTN_ID\":\"*\",\"BSNO\":\"*\",\"CTNALL\":\"20GP\",\"CTNNUM\":1,\"CNTRNO\":\"" + cntr + "\"}]"));
            // For a condition matching just this bill, the sum reply must hold NOBILL 1 and the
            // KGS of 700 sent in data3.
            string sum = job.Call("GetDataListSum", "start", "0", "limit", "20", "sort", "", "condition", cond);
            Assert.Contains("\"NOBILL\": 1", sum);
            Assert.Contains("\"KGS\": 700", sum);
            Assert.Contains(bsno, job.Call("GetSaleDataList", "start", "0", "limit", "20", "sort", "", "condition", cond, "load", ""));
            Assert.Contains("\"KGS\": 700", job.Call("GetSaleDataListSum", "start", "0", "limit", "20", "sort", "", "condition", cond));
            // The trailing comma keeps the match exact: a count of 12 compacts to "C20GP":12, and
            // fails, which a match on "C20GP":1 alone would let through.
            Assert.Contains("\"C20GP\":1,", Compact(job.Call("GetCtnSum", "condition", cond)));
            Assert.Contains("\"C20GP\":1,", Compact(job.Call("GetSaleCtnSum", "condition", cond)));
            Assert.Contains(cntr, job.Call("GetOpCtnList", "start", "0", "limit", "20", "sort", "", "condition", cond));

            // SaveBG turns the bill into a customs application: the op_apply row it writes has
            // MASTERNO set to the sea bill's BSNO and carries its MBLNO.
            Assert.Contains(Ok, job.Call("SaveBG", "data", "{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"" + mbl + "\",\"CUSTOMERNAME\":\"测试客户\"}", "data2", "{\"VESSEL\":\"COSCO\"}", "data3", "{\"PKGS\":7,\"KGS\":700}"));
            Assert.Equal(mbl, Convert.ToString(WebSession.Scalar("SELECT MBLNO FROM op_apply WHERE MASTERNO = @p0", bsno)));
            // Cancelling the shipping order records the status text checked next in op_status
            // under the same BSNO.
            Assert.Contains(Ok, job.Call("CancelShippingOrderList", "data", "[{\"BSNO\":\"" + bsno + "\"}]"));
            Assert.Equal("退舱", Convert.ToString(WebSession.Scalar("SELECT STATUS FROM op_status WHERE BSNO = @p0", bsno)));
            // DeleteList is checked by its message text instead of the success flag, then by the
            // bill's row being gone from op_seae.
            Assert.Contains("删除成功", job.Call("DeleteList", "data", "[{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"ORDERTYPE\":\"\"}]"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_seae WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void SeaExportBillsContainerCountsAreClearedWhenItsLastContainerIsDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            // counts adds the ten CNTR columns and OTCNTR, so it gives the bill's total container
            // count whichever column a size is kept in. Here that is 1 after one 20GP and 0 once
            // it is deleted.
            string bsno = WebSession.Unique("SE", 30), ctn = bsno + "-1", counts = "SELECT CNTR1+CNTR2+CNTR3+CNTR4+CNTR5+CNTR6+CNTR7+CNTR8+CNTR9+CNTR10+OTCNTR FROM op_seae WHERE BSNO = @p0";
            // The container's CTN_ID is built from bsno, so DeleteDetail can name it without
            // reading it back first.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"" + WebSession.Unique("MB") + "\",\"CUSTOMERNAME\":\"测试客户\",\"ETD\":\"2024-06-10\",\"ACCDATE\":\"2024-06\"}",
                "data2", "{\"VESSEL\":\"COSCO\"}", "data3", "{\"PKGS\":7,\"KGS\":700}", "body", "[{\"CTN_ID\":\"" + ctn + "\",\"BSNO\":\"*\",\"CTNALL\":\"20GP\",\"CTNNUM\":1,\"TEU\":1}]"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar(counts, bsno)));
            // Deleting the bill's last container must clear the count columns on op_seae as well
            // as the container row.
            Assert.Contains(Ok, job.Call("DeleteDetail", "data", "{\"CTN_ID\":\"" + ctn + "\",\"BSNO\":\"" + bsno + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar(counts, bsno)));
        }

        [Fact]
        public void BranchBookingsContainerIsMarkedReceivedItsArrivalNoticeListedItsFeeDeletedAndTheBookingTurnedIntoASeaImportBill()
        {
            var job = new MvcJob("MvcShipping/MsOpSubSeaOrder");
            string bsno = WebSession.Unique("SB", 30);
            // The branch booking is saved with empty fee and carrier-fee lists and ortype 0. Its
            // ORDNO and its container's CTN_ID are assigned by the save and read back below.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"BILLTYPE\":1,\"ETD\":\"2024-06-10\"}", "data2", "{\"VESSEL\":\"MSC\"}",
                "body", "[{\"CTN_ID\":\"\",\"BSNO\":\"*\",\"CTNALL\":\"20GP\",\"CTNNUM\":2}]", "fee", "[]", "feecarrier", "[]", "ortype", "0"));
            string ordno = Convert.ToString(WebSession.Scalar("SELECT ORDNO FROM op_sub_seaorder WHERE BSNO = @p0", bsno));
            string ctn = Convert.ToString(WebSession.Scalar("SELECT CTN_ID FROM op_seaorder_ctn WHERE BSNO = @p0", bsno));
            // Type 2 with opdatetime marks the listed containers received. The stored CTNSTATUS is
            // " Receipt ON " followed by that time, leading space included.
            Assert.Contains(Ok, job.Call("CtnOpStatus", "data", "[{\"CTN_ID\":\"" + ctn + "\",\"BSNO\":\"" + bsno + "\"}]", "type", "2", "opdatetime", "2024-06-05 10:00"));
            Assert.Equal(" Receipt ON 2024-06-05 10:00", Convert.ToString(WebSession.Scalar("SELECT CTNSTATUS FROM op_seaorder_ctn WHERE CTN_ID = @p0", ctn)));
            // The arrival notice is saved with GID "*" and one fee whose ORDNO is "*".
            Assert.Contains(Ok, job.Call("SaveArrival", "opstatus", "add", "data", "{\"GID\":\"*\",\"ORDNO\":\"" + ordno + "\",\"REFNO\":\"" + ordno + "\",\"MBLNO\":\"M" + ordno + "\",\"ETA\":\"2024-07-01\",\"MARKS\":\"N/M\"}",
                "fee", "[{\"FEEID\":\"\",\"ORDNO\":\"*\",\"FeeName\":\"THC\",\"Unit\":\"票\",\"UnitPrice\":1000,\"Quantity\":2,\"AmountJpy\":2000,\"AmountUsd\":15,\"Currency\":\"JPY\",\"EXCHANGERATE\":1,\"SORT\":1}]"));
            Assert.Contains("\"MBLNO\": \"M" + ordno + "\"", job.Call("GetArrivaList", "start", "0", "limit", "20", "sort", "", "condition", "ORDNO='" + ordno + "'"));
            Assert.Contains("op_sub_seaorder_arrival", job.Call("GetArrivaListStr", "condition", "ORDNO='" + ordno + "'", "sort", ""));
            Assert.Contains("\"MARKS\": \"N/M\"", job.Call("GetArrivalData", "handle", "edit", "condition", "ORDNO='" + ordno + "'", "ordno", ordno));
            // The lookup accepts a fee whose ORDNO holds either the arrival's GID or the order's
            // ORDNO, so the check does not depend on which one the save wrote.
            string fee = Convert.ToString(WebSession.Scalar("SELECT f.GID FROM op_sub_seaorder_arrivalfee f WHERE f.ORDNO IN (SELECT GID FROM op_sub_seaorder_arrival WHERE ORDNO = @p0) OR f.ORDNO = @p0", ordno));
            Assert.Contains(Ok, job.Call("DeleteArrivalFeeDetail", "data", "{\"FEEID\":\"" + fee + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_sub_seaorder_arrivalfee WHERE GID = @p0", fee)));

            // One booking is posted as its list row. AddZenmerio also takes the accounting month
            // and the operator and customer-service user names.
            string booking = "{\"BSNO\":\"" + bsno + "\",\"ORDNO\":\"" + ordno + "\",\"BILLTYPE\":1,\"CUSTOMERNAME\":\"测试客户\",\"VESSEL\":\"MSC\",\"ETD\":\"2024-06-10\",\"BLTYPE\":\"整箱\"}";
            Assert.Contains(Ok, job.Call("AddZenmerio", "data", "[" + booking + "]", "accdate", "2024-06", "op", "管理员", "custservice", "管理员"));
            // The sea import bill keeps the booking's BSNO, gets the ORDERTYPE value checked here,
            // and receives the booking's 20GP container in op_ctn.
            Assert.Equal("分部订舱", Convert.ToString(WebSession.Scalar("SELECT ORDERTYPE FROM op_zenmerio WHERE BSNO = @p0", bsno)));
            Assert.Equal("20GP", Convert.ToString(WebSession.Scalar("SELECT CTNALL FROM op_ctn WHERE BSNO = @p0", bsno)));
        }

        /// <summary>
        /// Builds an air bill document with only BSNO, HBLNO, ETD and KGS filled in; every other
        /// amount and date goes as an empty string. Both MsOpAire and MsOpAirn store it in
        /// op_aire_bill, and their saves are expected to accept those empty fields.
        /// </summary>
        static string AirDoc(string bsno, string hbl)
        {
            return "{\"AS_ID\":\"\",\"BSNO\":\"" + bsno + "\",\"HBLNO\":\"" + hbl + "\",\"ETD\":\"2024-06-03\",\"ETA\":\"\",\"ISSUEDATE\":\"\",\"KGS\":\"12\",\"PKGS\":\"\",\"CBM\":\"\",\"FEEKGS\":\"\",\"PRICE\":\"\",\"TTLFREIGHT\":\"\",\"TOTALAMOUNT\":\"\","
                + "\"OTFEE1AMOUNT\":\"\",\"OTFEE2AMOUNT\":\"\",\"OTFEE3AMOUNT\":\"\",\"OTFEE4AMOUNT\":\"\",\"OTFEE5AMOUNT\":\"\",\"OTFEE6AMOUNT\":\"\",\"OTFEE7AMOUNT\":\"\",\"OTFEE8AMOUNT\":\"\"}";
        }

        [Fact]
        public void AirBillsAreListedForSalesSummedTheirDocumentsLoadedAndTurnedIntoCustomsApplications()
        {
            var web = WebSession.Admin();
            string ae = WebSession.Unique("AE", 30), ai = WebSession.Unique("AI", 30), an = WebSession.Unique("AN", 30), fen = WebSession.Unique("AF", 30);
            // The BSNO slot is filled with Replace rather than string.Format, because the JSON's
            // own braces would make string.Format throw a FormatException.
            string head = "{\"BSNO\":\"{0}\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"HBLNO\":\"\",\"ETD\":\"2024-06-03\",\"ETA\":\"2024-06-04\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\",\"SALE\":\"管理员\"}";
            Assert.Contains(Ok, Call(web, "MsOpAire/Save", "opstatus", "add", "data", head.Replace("{0}", ae), "data2", "{\"PKGS\":5,\"KGS\":120}"));
            Assert.Contains(ae, Call(web, "MsOpAire/GetSaleDataList", "start", "0", "limit", "20", "sort", "", "condition", "B.BSNO='" + ae + "'", "load", ""));
            string hbl = WebSession.Unique("HB");
            // BillSave's reply is expected to echo the house bill number.
            Assert.Contains(hbl, Call(web, "MsOpAire/BillSave", "opstatus", "add", "data", AirDoc(ae, hbl), "body", "[]"));
            string id = Convert.ToString(WebSession.Scalar("SELECT AS_ID FROM op_aire_bill WHERE BSNO = @p0", ae));
            Assert.Contains("\"HBLNO\": \"" + hbl + "\"", Call(web, "MsOpAire/GetBillData", "handle", "edit", "condition", "AS_ID='" + id + "'"));
            Assert.Contains(Ok, Call(web, "MsOpAire/SaveBG", "data", head.Replace("{0}", ae), "data2", "{\"PKGS\":5,\"KGS\":120}"));
            // Each air SaveBG must make exactly one op_apply row whose MASTERNO is that air bill's
            // BSNO.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_apply WHERE MASTERNO = @p0", ae)));

            Assert.Contains(Ok, Call(web, "MsOpAiri/Save", "opstatus", "add", "data", head.Replace("{0}", ai), "data2", "{\"PKGS\":5,\"KGS\":120}"));
            Assert.Contains(ai, Call(web, "MsOpAiri/GetSaleDataList", "start", "0", "limit", "20", "sort", "", "condition", "B.BSNO='" + ai + "'", "load", ""));
            Assert.Contains("\"KGS\": 120", Call(web, "MsOpAiri/GetDataListSum", "start", "0", "limit", "20", "sort", "", "condition", "B.BSNO='" + ai + "'"));
            Assert.Contains(Ok, Call(web, "MsOpAiri/SaveBG", "data", head.Replace("{0}", ai), "data2", "{\"PKGS\":5,\"KGS\":120}"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_apply WHERE MASTERNO = @p0", ai)));
            // The house bill is sent with MASTERNO "*" and is stored with the master's BSNO, as
            // the next assert reads.
            Assert.Contains(Ok, Call(web, "MsOpAiri/SaveFen", "bsno", ai, "fenbody", "[{\"BSNO\":\"" + fen + "\",\"MASTERNO\":\"*\",\"CUSTNO\":\"" + fen + "\",\"HBLNO\":\"" + WebSession.Unique("HB") + "\",\"ETA\":\"2024-06-03\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\",\"BLTYPE\":\"空运分票\"}]"));
            Assert.Equal(ai, Convert.ToString(WebSession.Scalar("SELECT MASTERNO FROM op_airi WHERE BSNO = @p0", fen)));
            // saved again from its list, the house bill keeps its business date
            WebSession.Execute("UPDATE op_airi SET BSDATE = '2024-05-20' WHERE BSNO = @p0", fen);
            // The HBLNO given at the first save is read back, so the second save sends the same
            // house bill number.
            string fhbl = Convert.ToString(WebSession.Scalar("SELECT HBLNO FROM op_airi WHERE BSNO = @p0", fen));
            // This save sends the real master number and the business date set by SQL above. The
            // row must still hold that date afterwards.
            Assert.Contains(Ok, Call(web, "MsOpAiri/SaveFen", "bsno", ai, "fenbody", "[{\"BSNO\":\"" + fen + "\",\"MASTERNO\":\"" + ai + "\",\"CUSTNO\":\"" + fen + "\",\"HBLNO\":\"" + fhbl + "\",\"BSDATE\":\"2024-05-20\",\"ETA\":\"2024-06-03\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\",\"BLTYPE\":\"空运分票\"}]"));
            Assert.Equal("2024-05-20", Convert.ToDateTime(WebSession.Scalar("SELECT BSDATE FROM op_airi WHERE BSNO = @p0", fen)).ToString("yyyy-MM-dd"));
            // Cancelling the split sets MASTERNO back to the house bill's own BSNO; the sea export
            // cancel further down leaves the same mark.
            Assert.Contains(Ok, Call(web, "MsOpAiri/CancelFenAdd", "data", "[{\"BSNO\":\"" + fen + "\"}]"));
            Assert.Equal(fen, Convert.ToString(WebSession.Scalar("SELECT MASTERNO FROM op_airi WHERE BSNO = @p0", fen)));

            // The domestic air bill is saved with empty cargo and deleted-cargo lists. Its KGS
            // comes in data3, whereas the export and import air saves above put it in data2.
            Assert.Contains(Ok, Call(web, "MsOpAirn/Save", "opstatus", "add", "data", "{\"BSNO\":\"" + an + "\",\"BLTYPE\":\"国内分单\",\"MBLNO\":\"\",\"HBLNO\":\"\",\"MASTERNO\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"ETD\":\"2024-05-08\",\"ACCDATE\":\"2024-05\"}",
                "data2", "{\"PKGS\":5}", "data3", "{\"KGS\":12.5}", "CargoBody", "[]", "CargoDelBody", "[]"));
            string nhbl = WebSession.Unique("HN");
            // Replacing the key "OTFEE1AMOUNT" with an OTFEE1 name field followed by that key
            // inserts one named extra fee just ahead of its amount, and the JSON stays valid.
            Assert.Contains(Ok, Call(web, "MsOpAirn/BillSave", "opstatus", "add", "data", AirDoc(an, nhbl).Replace("\"OTFEE1AMOUNT\"", "\"OTFEE1\":\"燃油费\",\"OTFEE1AMOUNT\""), "body", "[]"));
            // The domestic bill document also lands in op_aire_bill, found there by its BSNO.
            string nid = Convert.ToString(WebSession.Scalar("SELECT AS_ID FROM op_aire_bill WHERE BSNO = @p0", an));
            string nbill = Call(web, "MsOpAirn/GetBillData", "handle", "edit", "condition", "AS_ID='" + nid + "'");
            Assert.Contains("\"HBLNO\": \"" + nhbl + "\"", nbill);
            Assert.Contains("\"OTFEE1\": \"燃油费\"", nbill);
            Assert.Contains(Ok, Call(web, "MsOpAirn/SaveBG", "data", "{\"BSNO\":\"" + an + "\",\"MBLNO\":\"\",\"CUSTOMERNAME\":\"测试客户\"}", "data2", "{\"PKGS\":5}"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_apply WHERE MASTERNO = @p0", an)));

            string plan = WebSession.Unique("运价");
            // A freight plan is saved with one cargo line whose PLAN_GID is empty. The plan's GID
            // is then found by its unique DESCRIPTION, and the line must list under it, so the
            // save links the line to its plan.
            Assert.Contains(Ok, Call(web, "MsOpAirn_Freight/Save", "opstatus", "add", "data", "{\"GID\":\"\",\"DESCRIPTION\":\"" + plan + "\",\"CUSTOMERNAME\":\"测试客户\",\"STARTDATE\":\"2024-06-01\",\"ENDDATE\":\"2024-12-31\"}",
                "CargoBody", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"PLAN_GID\":\"\",\"CARGO_NAME\":\"普货\",\"MINFEE\":\"300\",\"W_100\":\"12.5\"}]", "CargoDelBody", "[]"));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM OpAirn_FreightPLAN WHERE DESCRIPTION = @p0", plan));
            Assert.Contains("12.5", Call(web, "MsOpAirn/GetFreightList", "start", "0", "limit", "20", "sort", "", "condition", "PLAN_GID='" + gid + "'"));
        }

        /// <summary>A user of DEMO (a code of six characters at most) signed in, in no department, given each right named at the visible and operate ranges that follow it.</summary>
        internal static WebSession UserWithoutDepartment(string code, params object[] rights)
        {
            // The user's GID is generated here and ties the user, baseinfo, company, attribute and
            // right rows together.
            string gid = Guid.NewGuid().ToString();
            // code fills USERNAME, CODENAME and SHOWNAME alike, and it is the name the session
            // signs in with below.
            WebSession.Execute("INSERT INTO [user] (GID, USERNAME, CODENAME, PASSWORD, SHOWNAME) VALUES (@p0, @p1, @p1, 'pw1', @p1)", gid, code);
            WebSession.Execute("INSERT INTO user_baseinfo (GID, USERID, COMPANYNAME) VALUES (@p0, @p1, N'演示公司')", Guid.NewGuid().ToString(), gid);
            // The user is attached to one fixed company id and given one attribute set to 'true'.
            // No department row is written.
            WebSession.Execute("INSERT INTO user_company (USERID, COMPANYID) VALUES (@p0, 'C0000000-0000-0000-0000-000000000001')", gid);
            WebSession.Execute("INSERT INTO user_userattribute (GID, USERID, ATTRIBUTEID, VALUE) VALUES (@p0, @p1, 'A0000000-0000-0000-0000-000000000001', 'true')", Guid.NewGuid().ToString(), gid);
            // rights is read as triples of right name, visible range and operate range, and an
            // incomplete trailing triple is skipped by i + 2 < Length. ("modOpAireList", 2, 2)
            // inserts one range row, while a name with no user_authority_info row inserts nothing.
            for (int i = 0; i + 2 < rights.Length; i += 3)
                WebSession.Execute("INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) SELECT NEWID(), @p0, GID, @p1, @p2 FROM user_authority_info WHERE NAME = @p3", gid, rights[i + 1], rights[i + 2], rights[i]);
            var web = new WebSession();
            web.LogIn("DEMO", code, "pw1");
            // Sign-in is judged successful by the session's last URL ending in /Default.aspx.
            Assert.EndsWith("/Default.aspx", web.LastUrl);
            return web;
        }

        [Fact]
        public void AUserWhoseDepartmentListsNoUsersSeesNoAirBills()
        {
            // Each list right is granted with visible and operate ranges of 2. The test expects
            // these ranges to reach no bills for a user who has no department.
            var web = UserWithoutDepartment(WebSession.Unique("rg", 6), "modOpAireList", 2, 2, "modOpAiriList", 2, 2, "modOpAirnList", 2, 2);
            // The pattern accepts the count under the key total or totalCount, and requires the
            // number after ": " to be 0 followed by a word boundary.
            foreach (string list in new[] { "MsOpAire", "MsOpAiri", "MsOpAirn" })
                Assert.Matches("\"total(Count)?\": 0\\b", Call(web, list + "/GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "", "load", ""));
        }

        [Fact]
        public void SeaImportBillIsListedForSalesItsContainersSummedAndTurnedIntoACustomsApplication()
        {
            var job = new MvcJob("MvcShipping/MsOpZenmerio");
            string bsno = WebSession.Unique("SI", 30), mbl = WebSession.Unique("MB"), cond = "B.BSNO='" + bsno + "'";
            string head = "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"" + mbl + "\",\"HBLNO\":\"\",\"ETD\":\"2024-06-20\",\"ETA\":\"2024-07-01\",\"BSDATE\":\"2024-06-18\",\"ACCDATE\":\"2024-07\",\"INPUTBY\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"SALE\":\"管理员\"}";
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", head, "data2", "{\"VESSEL\":\"EVER\"}", "data3", "{\"PKGS\":3,\"KGS\":300}",
                "body", "[{\"CTN_ID\":\"" + Guid.NewGuid() + "\",\"BSNO\":\"*\",\"CTNALL\":\"20GP\",\"CTNNUM\":2}]"));
            Assert.Contains(bsno, job.Call("GetSaleDataList", "start", "0", "limit", "20", "sort", "", "condition", cond, "load", ""));
            // CTNNUM 2 on the single 20GP row must show as C20GP 2 in both the operations and the
            // sales container sums.
            Assert.Contains("\"C20GP\":2,", Compact(job.Call("GetCtnSum", "condition", cond)));
            Assert.Contains("\"C20GP\":2,", Compact(job.Call("GetSaleCtnSum", "condition", cond)));
            // SaveBG re-sends the same head, and the customs application it creates must carry
            // this bill's MBLNO.
            Assert.Contains(Ok, job.Call("SaveBG", "data", head, "data2", "{\"VESSEL\":\"EVER\"}", "data3", "{\"PKGS\":3,\"KGS\":300}"));
            Assert.Equal(mbl, Convert.ToString(WebSession.Scalar("SELECT MBLNO FROM op_apply WHERE MASTERNO = @p0", bsno)));
        }

        [Fact]
        public void OtherAndCustomsBillsAreSummedTheirDeclarantsListedAndABulkStockCorrectionLoaded()
        {
            var web = WebSession.Admin();
            string other = WebSession.Unique("OT", 30), apply = WebSession.Unique("AP", 30), enterp = WebSession.Unique("报关行"), station = WebSession.Unique("站");
            // IsSERVICE3 "1" flags the third service. ENTERP gets a trailing O so this declarant
            // can be told apart from the customs bill's.
            Assert.Contains(Ok, Call(web, "MsOpOther/Save", "opstatus", "add", "data", "{\"BSNO\":\"" + other + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"OPLBNAME\":\"综合业务\",\"ETD\":\"2024-06-03\",\"BSDATE\":\"2024-06-01\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\",\"IsSERVICE3\":\"1\",\"ENTERP\":\"" + enterp + "O\"}", "data2", "{\"GOODSNAME\":\"钢材\"}"));
            // The sum counts one bill and, for each service flag, how many bills set it; only
            // SERVICE3 is 1 here. Compact lets the fields be matched in order without spaces.
            Assert.Contains("\"NOBILL\":1,\"SERVICE1\":0,\"SERVICE2\":0,\"SERVICE3\":1,", Compact(Call(web, "MsOpOther/GetDataListSum", "start", "0", "limit", "20", "sort", "", "condition", "BSNO='" + other + "'")));
            // The customs bill posts its head fields in mixed case (BsNo, CustNo, Mblno) and sets
            // CUSTOMSNUM 3 and the second service flag.
            Assert.Contains(Ok, Call(web, "MsOpApply/Save", "opstatus", "add", "data", "{\"BsNo\":\"" + apply + "\",\"CustNo\":\"\",\"Mblno\":\"\",\"AccDate\":\"2024-06\",\"CustomerName\":\"测试客户\",\"CUSTOMNO\":\"" + apply + "\",\"ENTERP\":\"" + enterp + "\",\"ENTERPID\":\"" + enterp + "ID\",\"CUSTOMSNUM\":3,\"IsSERVICE2\":\"1\"}", "data2", "{}", "body", "[]"));
            Assert.Contains("\"NOBILL\":1,\"CUSTOMSNUM\":3,\"SERVICE1\":0,\"SERVICE2\":1,", Compact(Call(web, "MsOpApply/GetDataListSum", "start", "0", "limit", "20", "sort", "", "condition", "BsNo='" + apply + "'")));
            // The customs declarant list shows ENTERPID values, while the other-business list
            // shows ENTERP names. The closing quote in the second match makes sure the name ends
            // right after the O.
            Assert.Contains(enterp + "ID", Call(web, "MsOpApply/GetENTERPLIST"));
            Assert.Contains(enterp + "O\"", Call(web, "MsOpOther/GetENTERPLIST"));

            string fix = Guid.NewGuid().ToString();
            // A stock correction with a negative KGS is saved under its own GID and then loaded by
            // it.
            Assert.Contains(Ok, Call(web, "MsOpBulk/SaveKcModify", "opstatus", "add", "data", "{\"GID\":\"" + fix + "\",\"STATIONNO\":\"" + station + "\",\"BSDATE\":\"2024-06-06\",\"PKGS\":0,\"KGS\":-5,\"REMARK\":\"盘亏\"}"));
            Assert.Contains("盘亏", Call(web, "MsOpBulk/GetKcModifyData", "handle", "edit", "condition", "GID='" + fix + "'"));
        }

        /// <summary>
        /// Saves a sea export bill with fixed head, vessel and cargo fields, MBLNO "M" + bsno, and
        /// the given container JSON as body, then returns the raw reply.
        /// </summary>
        static string SeaBill(MvcJob job, string bsno, string body)
        {
            return job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"M" + bsno + "\",\"CUSTOMERNAME\":\"测试客户\",\"ETD\":\"2024-06-10\",\"ACCDATE\":\"2024-06\",\"CARRIER\":\"COSCO\"}",
                "data2", "{\"VESSEL\":\"COSCO\"}", "data3", "{\"PKGS\":1,\"DESCRIPTION\":\"CHAIRS\"}", "body", body);
        }

        [Fact]
        public void SeaExportHouseBillIsAddedToAMasterWithItsContainerShareChangedAndCancelledAndTheBillsDetailsDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            string master = WebSession.Unique("SM", 30), house = WebSession.Unique("SH", 30), cntr = WebSession.Unique("TGHU", 11);
            string ctn = Guid.NewGuid().ToString();
            Assert.Contains(Ok, SeaBill(job, master, "[{\"CTN_ID\":\"" + ctn + "\",\"BSNO\":\"*\",\"CTNALL\":\"20GP\",\"CTNNUM\":1,\"CNTRNO\":\"" + cntr + "\"}]"));
            Assert.Contains(Ok, SeaBill(job, house, "[]"));

            // AddFenAdd attaches the house bill to the master and gives it a share of container
            // ctn with 3 packages, 30 KGS and 1 CBM.
            Assert.Contains(Ok, job.Call("AddFenAdd", "bsno", master, "ctnid", ctn, "data", "[{\"BSNO\":\"" + house + "\",\"PKGS\":3,\"KGS\":30,\"CBM\":1,\"KINDPKGS\":\"CTNS\"}]"));
            Assert.Equal(master, Convert.ToString(WebSession.Scalar("SELECT MASTERNO FROM op_seae WHERE BSNO = @p0", house)));
            // GetFenCtnList is queried by MASTERNO on alias f. It must show both the container
            // number and the house bill.
            string share = job.Call("GetFenCtnList", "condition", "f.MASTERNO='" + master + "'");
            Assert.Contains(cntr, share);
            Assert.Contains("\"BSNO\": \"" + house + "\"", share);
            // The share row written by AddFenAdd is read back by its GID so SaveFenCtn can update
            // it; second is a new GID for an extra row.
            string first = Convert.ToString(WebSession.Scalar("SELECT GID FROM op_ctn_fen WHERE BSNO = @p0", house)), second = Guid.NewGuid().ToString();
            // The first row is resent with KGS 35 (it was 30) and the second is added with
            // MASTERNO "*". The house bill's KGS total becomes 35 + 10 = 45, and deleting the
            // second row leaves 35.
            Assert.Contains(Ok, job.Call("SaveFenCtn", "bsno", master, "fenbody", "[{\"GID\":\"" + first + "\",\"MASTERNO\":\"" + master + "\",\"CTN_ID\":\"" + ctn + "\",\"BSNO\":\"" + house + "\",\"PKGS\":3,\"KGS\":35,\"CBM\":1},"
                + "{\"GID\":\"" + second + "\",\"MASTERNO\":\"*\",\"CTN_ID\":\"" + ctn + "\",\"BSNO\":\"" + house + "\",\"PKGS\":1,\"KGS\":10,\"CBM\":0}]"));
            Assert.Equal(45m, Convert.ToDecimal(WebSession.Scalar("SELECT SUM(KGS) FROM op_ctn_fen WHERE BSNO = @p0", house)));
            Assert.Contains(Ok, job.Call("DeleteFenCtn", "data", "{\"GID\":\"" + second + "\"}"));
            Assert.Equal(35m, Convert.ToDecimal(WebSession.Scalar("SELECT SUM(KGS) FROM op_ctn_fen WHERE BSNO = @p0", house)));
            // Cancelling the split resets MASTERNO to the house bill's own BSNO and removes all of
            // its share rows.
            Assert.Contains(Ok, job.Call("CancelFenAdd", "data", "[{\"BSNO\":\"" + house + "\"}]"));
            Assert.Equal(house, Convert.ToString(WebSession.Scalar("SELECT MASTERNO FROM op_seae WHERE BSNO = @p0", house)));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_ctn_fen WHERE BSNO = @p0", house)));

            // modify writes the fields in modifydata to every bill listed in data, here YARD and
            // LANE on both the master and the house bill.
            Assert.Contains(Ok, job.Call("modify", "data", "[{\"BSNO\":\"" + master + "\"},{\"BSNO\":\"" + house + "\"}]", "modifydata", "{\"YARD\":\"前湾堆场\",\"LANE\":\"欧洲线\"}"));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_seae WHERE BSNO IN (@p0, @p1) AND YARD = N'前湾堆场' AND LANE = N'欧洲线'", master, house)));

            // A packing line for the master's container is saved with GID "*" and found again by
            // CTN_ID.
            Assert.Contains(Ok, job.Call("SaveOpCtnDetail", "body", "[{\"GID\":\"*\",\"CTN_ID\":\"" + ctn + "\",\"PKGS\":10,\"KINDPKGS\":\"CTNS\",\"KGS\":100,\"CBM\":1,\"DESCRIPTION\":\"CHAIRS\"}]"));
            string line = Convert.ToString(WebSession.Scalar("SELECT GID FROM op_ctn_detail WHERE CTN_ID = @p0", ctn));
            Assert.Contains(Ok, job.Call("DeleteOpCtnDetail", "data", "{\"GID\":\"" + line + "\",\"CTN_ID\":\"" + ctn + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_ctn_detail WHERE CTN_ID = @p0", ctn)));
            string manifest = Guid.NewGuid().ToString();
            // A manifest line is saved with a known GID and BSNO "*", and is counted under the
            // master's BSNO.
            Assert.Contains(Ok, job.Call("SaveOpManifest", "bsno", master, "body", "[{\"GID\":\"" + manifest + "\",\"BSNO\":\"*\",\"MBLNO\":\"M" + master + "\",\"CNTRNO\":\"" + cntr + "\",\"SEALNO\":\"S1\",\"PKGS\":10,\"KGS\":100,\"CBM\":1,\"DESCRIPTION\":\"CHAIRS\"}]"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_manifest WHERE BSNO = @p0", master)));
            string saved = Convert.ToString(WebSession.Scalar("SELECT GID FROM op_manifest WHERE BSNO = @p0", master));
            // Deletion uses the GID read from the table, and the reply is checked by its message
            // text rather than the success flag.
            Assert.Contains("删除成功", job.Call("DeleteOpManifestDetail", "data", "[{\"GID\":\"" + saved + "\",\"BSNO\":\"" + master + "\"}]"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_manifest WHERE BSNO = @p0", master)));

            string hbl = WebSession.Unique("HB");
            // A bill document with its own container row is saved under the master. Its AS_ID,
            // assigned by the save, is read from op_seae_billmanage.
            Assert.Contains(Ok, job.Call("BillSave", "opstatus", "add", "data", "{\"AS_ID\":\"\",\"BSNO\":\"" + master + "\",\"MBLNO\":\"M" + master + "\",\"HBLNO\":\"" + hbl + "\",\"SHIPPER\":\"SHIPPER CO\",\"PKGS\":1,\"KGS\":0,\"CBM\":0}",
                "body", "[{\"CTN_ID\":\"" + Guid.NewGuid() + "\",\"BSNO\":\"*\",\"CTNALL\":\"20GP\",\"CTNNUM\":1,\"CNTRNO\":\"" + cntr + "\",\"SEALNO\":\"S1\",\"PKGS\":1,\"KGS\":0,\"CBM\":0}]"));
            string id = Convert.ToString(WebSession.Scalar("SELECT AS_ID FROM op_seae_billmanage WHERE BSNO = @p0", master));
            Assert.Contains("\"HBLNO\": \"" + hbl + "\"", job.Call("GetBillData", "handle", "edit", "condition", "AS_ID='" + id + "'"));

            // the customs and AFR manifests, of the bill and of its bill document
            Assert.Contains("生成成功", job.Call("CreateCustomList", "bsnos", master, "type", "1"));
            Assert.Contains("生成成功", job.Call("CreateAfrList", "bsnos", master, "type", "1"));
            // Bill-level manifests for the master write one CN row and one AFR row in op_seae_edi.
            // Their HBLNO differs from the bill document's, which keeps them apart from the
            // document-level rows made below.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_seae_edi WHERE BSNO = @p0 AND HBLNO <> @p1 AND EDITYPE = 'CN'", master, hbl)));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_seae_edi WHERE BSNO = @p0 AND HBLNO <> @p1 AND EDITYPE = 'AFR'", master, hbl)));
            // The document-level variants take the document's AS_ID in bsnos and the master's
            // number in bsno.
            string fen = job.Call("CreateCustomListFen", "bsnos", id, "type", "1", "bsno", master);
            Assert.True(fen.Contains("生成成功"), fen);
            Assert.Contains("生成成功", job.Call("CreateAfrListFen", "bsnos", id, "type", "1", "bsno", master));
            // The document-level CN row is filed under the master's BSNO with the document's
            // HBLNO. The AFR row is instead filed with BSNO set to the AS_ID and MASTERNO set to
            // the master.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_seae_edi WHERE BSNO = @p0 AND HBLNO = @p1 AND EDITYPE = 'CN'", master, hbl)));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_seae_edi WHERE BSNO = @p0 AND MASTERNO = @p1 AND HBLNO = @p2 AND EDITYPE = 'AFR'", id, master, hbl)));
        }

        [Fact]
        public void SeaEdiFilesAreWrittenSentByFtpAndReadBackAndAnImportBillsRefusedWithoutAContainerStatus()
        {
            var ftp = new MvcJob("MvcShipping/MsCodeFtpSet");
            string carrier = WebSession.Unique("CR", 8), ftpGid = Guid.NewGuid().ToString();
            // This carrier's booking EDI setting has no server, folder or login. Its send and
            // receive codes are what the written file's header carries.
            Assert.Contains(Ok, ftp.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + ftpGid + "\",\"EDINAME\":\"IFTMBF\",\"CARRIERID\":\"" + carrier
                + "\",\"SERVERIP\":\"\",\"FOLDERNAME\":\"\",\"USERNAME\":\"\",\"PASSWORD\":\"\",\"SENDCODE\":\"SNDCODE\",\"RECEIVECODE\":\"RCVCODE\"}"));

            var seae = new MvcJob("MvcShipping/MsOpSeae");
            string bsno = WebSession.Unique("FT"), mblno = WebSession.Unique("MB"), pkg = WebSession.Unique("CTN", 8), goods = WebSession.Unique("GOODS"), ctn = WebSession.Unique("20G", 8);
            // Reference rows give this test's container type, package kind, goods name, carrier
            // and prepaid place the EDI codes the writers look up. Each row is keyed by a unique
            // value created here.
            WebSession.Execute("INSERT INTO code_ctn (CTN, CTNALL, CTNSIZE, EDICODE) VALUES (@p0, @p0, '20', '22G1')", ctn);
            WebSession.Execute("INSERT INTO code_package (GID, PKGS, EDICODE) VALUES (@p0, @p1, 'CT')", Guid.NewGuid().ToString(), pkg);
            WebSession.Execute("INSERT INTO code_goods (GID, GOODNAME, GOODCODE) VALUES (@p0, @p1, '9503')", Guid.NewGuid().ToString(), goods);
            string prepaid = WebSession.Unique("PP");
            WebSession.Execute("INSERT INTO info_client (GId, CODENAME, SHORTNAME, EDICODE) VALUES (@p0, @p1, @p1, 'CRX')", Guid.NewGuid().ToString(), carrier);
            WebSession.Execute("INSERT INTO code_loadport (PORTID, PORT, EDICODE) VALUES (@p0, @p0, 'CNPPX')", prepaid);
            // data2 and data3 fill the port, vessel, party and cargo fields the EDI writers read.
            // PREPARDAT points at the code_loadport row above and KINDPKGS at the code_package
            // row.
            string data2 = "{\"VESSEL\":\"COSCO ASIA\",\"VESSELID\":\"UN9\",\"VOYNO\":\"V01\",\"PLACERECEIPT\":\"QINGDAO\",\"PLACERECEIPTID\":\"CNTAO\",\"PORTLOAD\":\"QINGDAO\",\"PORTLOADID\":\"CNTAO\","
                + "\"PORTDISCHARGE\":\"HAMBURG\",\"PORTDISCHARGEID\":\"DEHAM\",\"PLACEDELIVERY\":\"HAMBURG\",\"PLACEDELIVERYID\":\"DEHAM\",\"DESTINATION\":\"HAMBURG\",\"DESTINATIONID\":\"DEHAM\","
                + "\"BLFRT\":\"FREIGHT PREPAID\",\"PREPARDAT\":\"" + prepaid + "\",\"SERVICE\":\"CY-CY\",\"ISSUEPLACE\":\"QINGDAO\",\"ISSUEPLACEID\":\"CNTAO\",\"CONTRACTNO\":\"SC1\"}",
                data3 = "{\"CARGOID\":\"S\",\"SHIPPER\":\"QINGDAO SHIPPER TRADING CO LTD\\nNO 1 HONGKONG ROAD QINGDAO\",\"CONSIGNEE\":\"CONSIGNEE CO\",\"NOTIFYPARTY\":\"NOTIFY CO\",\"DESCRIPTION\":\"TOYS\",\"GOODSNAME\":\"" + goods + "\",\"MARKS\":\"N/M\",\"KINDPKGS\":\"" + pkg + "\",\"PKGS\":10,\"KGS\":1000,\"CBM\":5}";
            // The container row carries weighing fields (method, weight, contact, signature, date)
            // and a CTNSTATUS of F alongside its packages, weight and volume.
            Assert.Contains(Ok, seae.Call("Save", "opstatus", "add",
                "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"" + mblno + "\",\"BLTYPE\":\"整箱\",\"CUSTOMERNAME\":\"测试客户\",\"BSDATE\":\"2026-02-03\",\"ETD\":\"2026-02-10\",\"ETA\":\"2026-03-20\",\"ORDERNO\":\"ORD1\",\"ACCDATE\":\"2026-02\",\"OP\":\"管理员\",\"CARRIER\":\"" + carrier + "\"}",
                "data2", data2, "data3", data3,
                "body", "[{\"CTN_ID\":\"" + bsno + "-1\",\"BSNO\":\"*\",\"CTNALL\":\"" + ctn + "\",\"CTNNUM\":1,\"CNTRNO\":\"TGHU1234567\",\"SEALNO\":\"S1\",\"CTNSTATUS\":\"F\",\"KINDPKGS\":\"" + pkg + "\",\"PKGS\":10,\"KGS\":1000,\"CBM\":5,"
                    + "\"WEIGHTYPE\":\"SM1\",\"WEIGHKGS\":3200,\"WEIGHATTN\":\"LI MING\",\"WEIGHTEL\":\"0532-1234\",\"WEIGHSIGN\":\"LI MING\",\"WEIGHDATE\":\"2026-02-08\"}]"));
            // filetype B, filerole 9 and isbill 0 go to the booking writer, and the reply's
            // Message holds the written file's name.
            string saved = seae.Call("SaveIFTMBFList", "bsnos", bsno, "mblno", mblno, "filetype", "B", "filerole", "9", "isbill", "0", "carrier", carrier);
            Assert.Contains(Ok, saved);
            // The file name is taken from the reply's first Message value and must begin with the
            // MBL number.
            string file = System.Text.RegularExpressions.Regex.Match(saved, "\"Message\": \"([^\"]+)\"").Groups[1].Value;
            Assert.StartsWith(mblno, file);
            string edi = seae.Web.Get("EDIFiles/SeaeEdi/" + file);
            // The header record gives the message type, the word BOOKING and role 9, followed by
            // SNDCODE and RCVCODE from this carrier's setting.
            Assert.StartsWith("00:IFTMBF:BOOKING:9:SNDCODE:RCVCODE:", edi);
            Assert.Contains("14:SNDCODE::B:" + mblno + ":", edi);
            // download fetches whichever file a reply's Message names from EDIFiles/SeaeEdi. If
            // the reply has no Message, the group is empty and the folder path itself is
            // requested.
            Func<string, string> download = answer => seae.Web.Get("EDIFiles/SeaeEdi/" + System.Text.RegularExpressions.Regex.Match(answer, "\"Message\": \"([^\"]+)\"").Groups[1].Value);
            string manifest = download(seae.Call("SaveEDIList", "bsnos", bsno, "mblno", mblno, "type", "MANIFEST", "filetype", "9", "filerole", "9", "isbill", "0", "isnoctn", "0", "portload", "CNTAO", "portdischarge", "DEHAM", "receiverop", ""));
            // TrimStart drops a leading byte-order mark, so the header check works whether or not
            // the manifest text begins with one.
            Assert.StartsWith("00:IFCSUM:MANIFEST:9:", manifest.TrimStart('\uFEFF'));
            Assert.Contains("12:" + mblno + "::::::CNTAO:QINGDAO:CY-CY:", manifest);

            // the manifest, read back as a new bill under another bill number (the screen's EDI import)
            string copy = WebSession.Unique("MI");
            // The manifest is uploaded with every occurrence of the MBL number replaced. The
            // import therefore creates a separate bill, found by the new number, and the reply
            // must report one bill imported.
            string read = seae.Web.Upload("MvcShipping/MsOpSeae/ImportEdi", null, "file", copy + ".txt", System.Text.Encoding.UTF8.GetBytes(manifest.Replace(mblno, copy)));
            Assert.True(read.Contains("导入成功1票"), read);
            Assert.Equal("EDI导入", Convert.ToString(WebSession.Scalar("SELECT ORDERTYPE FROM op_seae WHERE MBLNO = @p0", copy)));
            // The imported bill's container keeps the container number from the manifest, found by
            // joining op_ctn to op_seae on BSNO.
            Assert.Equal("TGHU1234567", Convert.ToString(WebSession.Scalar("SELECT C.CNTRNO FROM op_ctn C JOIN op_seae B ON B.BSNO = C.BSNO WHERE B.MBLNO = @p0", copy)));
            // and by the sea import screen's EDI import, as a sea import bill
            string arriving = WebSession.Unique("MZ");
            string imported = seae.Web.Upload("MvcShipping/MsOpZenmerio/ImportEdi", null, "file", arriving + ".txt", System.Text.Encoding.UTF8.GetBytes(manifest.Replace(mblno, arriving)));
            Assert.True(imported.Contains("导入成功1票"), imported);
            Assert.Equal("EDI导入", Convert.ToString(WebSession.Scalar("SELECT ORDERTYPE FROM op_zenmerio WHERE MBLNO = @p0", arriving)));

            // the same manifest sent to the FTP server of its settings (the local one)
            string manifestFtp = Guid.NewGuid().ToString(), folder = OutsideHostsTests.LocalFtpSetting(ftp, manifestFtp, "MANIFEST", "");
            // CreateEDIList gets the same manifest fields as SaveEDIList, but the result checked
            // is the file arriving in the FTP folder.
            string sent = seae.Call("CreateEDIList", "bsnos", bsno, "mblno", mblno, "type", "MANIFEST", "filetype", "9", "filerole", "9", "isbill", "0", "isnoctn", "0", "portload", "CNTAO", "portdischarge", "DEHAM", "recerverop", "");
            Assert.True(sent.Contains(Ok), sent);
            string[] sentFiles = System.IO.Directory.GetFiles(folder);
            Assert.Single(sentFiles);
            Assert.Contains("12:" + mblno + "::::::CNTAO:QINGDAO:CY-CY:", System.IO.File.ReadAllText(sentFiles[0]));
            Assert.Equal("127.0.0.1:" + OutsideHostsTests.FtpPort, Convert.ToString(WebSession.Scalar("SELECT TOP 1 EDISERVICE FROM op_edi_log WHERE BSNO = @p0 AND EDITYPE = 'MANIFEST'", bsno)));
            Assert.Contains(Ok, ftp.Call("Delete", "data", "{\"GID\":\"" + manifestFtp + "\"}"));

            // the carriers' VGM files (the YT and HMM ones give the shipper's first two 35-character lines): written, then sent to the FTP server of their settings
            string weigh = "QD WEIGH";
            // Each triple holds a setting's EDI name, the action that writes the file for download
            // and the action that sends it. Both actions get the same form fields, including the
            // weighing party's details.
            foreach (string[] vgm in new[] { new[] { "CMAVGM", "SaveCMAVGMList", "CreateCMAVGMList" }, new[] { "HANJINVGM", "SaveHANJINList", "CreateHANJINList" },
                new[] { "YTVGM", "SaveYTList", "CreateYTList" }, new[] { "HMMVGM", "SaveHMMList", "CreateHMMList" } })
            {
                // Each format gets a fresh setting and folder, so the Single check below sees only
                // that format's file.
                string vgmFtp = Guid.NewGuid().ToString(), vgmFolder = OutsideHostsTests.LocalFtpSetting(ftp, vgmFtp, vgm[0], "");
                string[] fields = { "bsnos", bsno, "mblno", mblno, "filetype", "V", "filerole", "9", "isbill", "0", "carrier", carrier,
                    "tbWEIGHCompany", weigh, "tbWEIGHATTN", "LI MING", "tbWEIGHAddr", "QINGDAO", "tbWEIGHTE", "0532-1234", "tbWEIGHEM", "vgm@weigh.test" };
                string written = seae.Call(vgm[1], fields);
                Assert.True(written.Contains(Ok), vgm[1] + ": " + written);
                // Both the downloaded file and the sent file must name the container number from
                // the bill's container row.
                Assert.Contains("TGHU1234567", download(written));
                string vgmSent = seae.Call(vgm[2], fields);
                Assert.True(vgmSent.Contains(Ok), vgm[2] + ": " + vgmSent);
                string[] vgmFiles = System.IO.Directory.GetFiles(vgmFolder);
                Assert.Single(vgmFiles);
                Assert.Contains("TGHU1234567", System.IO.File.ReadAllText(vgmFiles[0]));
                Assert.Contains(Ok, ftp.Call("Delete", "data", "{\"GID\":\"" + vgmFtp + "\"}"));
            }
            // the Maersk and OOCL booking files, with the carrier's and the prepaid place's EDI codes: written, then sent to the FTP server of their settings
            foreach (string[] booking in new[] { new[] { "MAERSK", "SaveMAERSKList", "CreateMAERSKList" }, new[] { "OOCL", "SaveOOCLList", "CreateOOCLList" } })
            {
                // Booking formats get a setting tied to this carrier, whereas the VGM settings
                // above pass an empty carrier.
                string bookingFtp = Guid.NewGuid().ToString(), bookingFolder = OutsideHostsTests.LocalFtpSetting(ftp, bookingFtp, booking[0], carrier);
                string[] fields = { "bsnos", bsno, "mblno", mblno, "filetype", "B", "filerole", "9", "isbill", "0", "carrier", carrier };
                string written = seae.Call(booking[1], fields);
                Assert.True(written.Contains(Ok), booking[1] + ": " + written);
                Assert.Contains(mblno, download(written));
                string bookingSent = seae.Call(booking[2], fields);
                Assert.True(bookingSent.Contains(Ok), booking[2] + ": " + bookingSent);
                string[] bookingFiles = System.IO.Directory.GetFiles(bookingFolder);
                Assert.Single(bookingFiles);
                Assert.Contains(mblno, System.IO.File.ReadAllText(bookingFiles[0]));
                Assert.Contains(Ok, ftp.Call("Delete", "data", "{\"GID\":\"" + bookingFtp + "\"}"));
            }
            // Any PIL setting already kept for the company is removed first, leaving the one saved
            // next as that company's only PIL setting.
            WebSession.Execute("DELETE FROM code_ftpset WHERE EDINAME = 'PIL' AND CORPID = 'C0000000-0000-0000-0000-000000000001'");
            string pilFtp = Guid.NewGuid().ToString();
            // The PIL setting carries mail addresses and codes instead of an FTP server, and its
            // file is written and downloaded here.
            Assert.Contains(Ok, ftp.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + pilFtp + "\",\"EDINAME\":\"PIL\",\"SENDEMAIL\":\"booking@calbero.test\",\"RECEIVEEMAIL\":\"pil@carrier.test\",\"SENDCODE\":\"SNDCODE\",\"RECEIVECODE\":\"PIL\"}"));
            // SavePILList takes a load port, agent, carrier agent and forwarder code instead of
            // the carrier field the other writers use.
            string pil = seae.Call("SavePILList", "bsnos", bsno, "mblno", mblno, "filetype", "E", "portload", "CNSHA", "agent", "AGT", "cagent", "CAG", "forward", "FWD");
            Assert.True(pil.Contains(Ok), pil);
            Assert.Contains(mblno, download(pil));
            Assert.Contains(Ok, ftp.Call("Delete", "data", "{\"GID\":\"" + pilFtp + "\"}"));

            // a sea import bill's booking file: its containers are kept without a container status, which the file needs
            var import = new MvcJob("MvcShipping/MsOpZenmerio");
            string ibsno = WebSession.Unique("ZI"), imbl = WebSession.Unique("MB");
            // The sea import bill reuses data2 and data3 with one container row marked CTNSTATUS
            // F.
            Assert.Contains(Ok, import.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + ibsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"" + imbl + "\",\"HBLNO\":\"\",\"BLTYPE\":\"整箱\",\"ETD\":\"2026-02-10\",\"ETA\":\"2026-03-20\",\"BSDATE\":\"2026-02-03\",\"ACCDATE\":\"2026-02\",\"INPUTBY\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"OP\":\"管理员\",\"CARRIER\":\"" + carrier + "\"}",
                "data2", data2, "data3", data3,
                "body", "[{\"CTN_ID\":\"" + ibsno + "-1\",\"BSNO\":\"*\",\"CTNALL\":\"" + ctn + "\",\"CTNNUM\":1,\"CNTRNO\":\"TGHU7654321\",\"SEALNO\":\"S2\",\"CTNSTATUS\":\"F\",\"KINDPKGS\":\"" + pkg + "\",\"PKGS\":10,\"KGS\":1000,\"CBM\":5}]"));
            // The refusal names the bill by its MBL number: the label, the number, then the status
            // text.
            Assert.Contains("提单号：" + imbl + "箱状态不能为空", import.Call("SaveIFTMBFList", "bsnos", ibsno, "mblno", imbl, "filerole", "9", "carrier", carrier));
            // The booking setting made at the start is deleted last, after the import bill's
            // refusal, which was also requested for this carrier.
            Assert.Contains(Ok, ftp.Call("Delete", "data", "{\"GID\":\"" + ftpGid + "\"}"));
        }

        [Fact]
        public void ServiceFeeTemplateChargesTheBillsChosenServicesOnceForCustomsAndOtherBills()
        {
            var web = WebSession.Admin();
            // The template holds two receivable fee rows: one tied to SERVICE2 (150 at a tax rate
            // of 6) and one tied to SERVICE3 (80, no tax). OPField names the bill service flag
            // each row answers to.
            string template = Guid.NewGuid().ToString(), customs = Guid.NewGuid().ToString(), trucking = Guid.NewGuid().ToString(), name = WebSession.Unique("SF");
            Assert.Contains(Ok, Call(web, "MsCodeServiceFeeTemplate/Save", "opstatus", "add", "data", "{\"GID\":\"" + template + "\",\"OPTYPE\":\"1\",\"CUSTOMERNAME\":\"测试客户\",\"NAME\":\"" + name + "\"}",
                "body", "[{\"GID\":\"" + customs + "\",\"TemplateID\":\"*\",\"FEENAME\":\"报关费\",\"OPField\":\"SERVICE2\",\"CustomerType\":\"委托单位\",\"CUSTOMERNAME\":\"\",\"UNIT\":\"票\",\"CURRENCY\":\"RMB\",\"UNITPRICE\":150,\"TAXRATE\":6,\"EXCHANGERATE\":1,\"FEETYPE\":1},"
                    + "{\"GID\":\"" + trucking + "\",\"TemplateID\":\"*\",\"FEENAME\":\"拖车费\",\"OPField\":\"SERVICE3\",\"CustomerType\":\"委托单位\",\"CUSTOMERNAME\":\"\",\"UNIT\":\"票\",\"CURRENCY\":\"RMB\",\"UNITPRICE\":80,\"TAXRATE\":0,\"EXCHANGERATE\":1,\"FEETYPE\":1}]"));
            // fee names only the template's SERVICE2 row.
            string fee = "[{\"GID\":\"" + customs + "\",\"TemplateID\":\"" + template + "\"}]";

            string apply = WebSession.Unique("AP", 30), other = WebSession.Unique("OT", 30), cust = WebSession.Unique("客户");
            Assert.Contains(Ok, Call(web, "MsOpApply/Save", "opstatus", "add", "data", "{\"BsNo\":\"" + apply + "\",\"CustNo\":\"\",\"Mblno\":\"\",\"AccDate\":\"2024-06\",\"CustomerName\":\"" + cust + "\",\"CUSTOMNO\":\"" + apply + "\",\"IsSERVICE2\":\"1\"}", "data2", "{}", "body", "[]"));
            // The customs bill sets only IsSERVICE2. Posting the same bill and fee twice must
            // still leave just one fee row, so the second call adds nothing.
            Assert.Contains(Ok, Call(web, "MsOpApply/PiliangServiceFee", "bill", "[{\"BSNO\":\"" + apply + "\",\"CUSTOMERNAME\":\"" + cust + "\"}]", "fee", fee));
            Assert.Contains(Ok, Call(web, "MsOpApply/PiliangServiceFee", "bill", "[{\"BSNO\":\"" + apply + "\",\"CUSTOMERNAME\":\"" + cust + "\"}]", "fee", fee));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE BSNO = @p0", apply)));
            // The charged amount is 159, which is 150 with 6 percent added: 150 × 1.06.
            Assert.Equal(159m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNT FROM ch_fee WHERE BSNO = @p0 AND FEENAME = N'报关费' AND CUSTOMERNAME = @p1", apply, cust)));

            // The other-business bill sets both IsSERVICE2 and IsSERVICE3.
            Assert.Contains(Ok, Call(web, "MsOpOther/Save", "opstatus", "add", "data", "{\"BSNO\":\"" + other + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"OPLBNAME\":\"综合业务\",\"ETD\":\"2024-06-03\",\"BSDATE\":\"2024-06-01\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"" + cust + "\",\"IsSERVICE2\":\"1\",\"IsSERVICE3\":\"1\"}", "data2", "{}"));
            Assert.Contains(Ok, Call(web, "MsOpOther/PiliangServiceFee", "bill", "[{\"BSNO\":\"" + other + "\",\"CUSTOMERNAME\":\"" + cust + "\"}]", "fee", fee));
            // Although fee names a single template row, this bill must get two fees and two
            // ch_fee_do_service rows under the template, one for each service flag it sets.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE BSNO = @p0 AND CUSTOMERNAME = @p1", other, cust)));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_do_service WHERE BSNO = @p0 AND TEMPLATEID = @p1", other, template)));
        }

        [Fact]
        public void SeaExportBillIsImportedAsAFullContainerBranchBookingWithItsContainersAndItsManifestFilesWritten()
        {
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            string bsno = WebSession.Unique("SX", 30), mbl = WebSession.Unique("MB"), cntr = WebSession.Unique("TGHU", 11);
            Assert.Contains(Ok, SeaBill(seae, bsno, "[{\"CTN_ID\":\"" + Guid.NewGuid() + "\",\"BSNO\":\"*\",\"CTNALL\":\"20GP\",\"CTNNUM\":1,\"CNTRNO\":\"" + cntr + "\"}]"));
            // ImportSeae on the branch-booking controller is posted through the sea export job's
            // WebSession. It turns the sea export bill into a booking under the same BSNO.
            string imported = Call(seae.Web, "MsOpSubSeaOrder/ImportSeae", "data", "[{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"" + mbl + "\",\"CUSTOMERNAME\":\"测试客户\",\"VESSEL\":\"COSCO\",\"ETD\":\"2024-06-10\",\"AGENTID\":\"\",\"ISSUEDATE\":\"\"}]");
            Assert.Contains(Ok, imported);
            // ORTYPE reads as "2" for a booking made this way, against the 0 passed when a booking
            // is saved directly.
            Assert.Equal("2", Convert.ToString(WebSession.Scalar("SELECT ORTYPE FROM op_sub_seaorder WHERE BSNO = @p0 AND MBLNO = @p1", bsno, mbl)));
            Assert.Equal(cntr, Convert.ToString(WebSession.Scalar("SELECT CNTRNO FROM op_seaorder_ctn WHERE BSNO = @p0", bsno)));

            // its manifest files, written for download from the booking as the screen sends it
            string ordno = Convert.ToString(WebSession.Scalar("SELECT ORDNO FROM op_sub_seaorder WHERE BSNO = @p0", bsno));
            // head mirrors the booking row the screen posts, with the port ids, freight term and
            // cargo figures the manifest writers read; its BSNO leads them to the booking's
            // containers.
            string head = "[{\"BSNO\":\"" + bsno + "\",\"ORDNO\":\"" + ordno + "\",\"MBLNO\":\"" + mbl + "\",\"BLFRT\":\"FREIGHT PREPAID\",\"VESSEL\":\"COSCO\",\"VOYNO\":\"V1\",\"PORTLOADID\":\"CNTAO\",\"PORTLOAD\":\"QINGDAO\","
                + "\"ETD\":\"2024-06-10\",\"PORTDISCHARGEID\":\"JPTYO\",\"PORTDISCHARGE\":\"TOKYO\",\"DESTINATION\":\"TOKYO\",\"CARGOID\":\"S\",\"DESCRIPTION\":\"TOYS\",\"MARKS\":\"N/M\",\"PKGS\":10,\"KGS\":100,\"CBM\":1}]";
            Func<string, string> file = saved => seae.Web.Get("EDIFiles/SeaeEdi/" + System.Text.RegularExpressions.Regex.Match(saved, "\"Message\": \"([^\"]+)\"").Groups[1].Value);
            // SaveEDIList writes the manifest. It is checked for its header, the record 12 line
            // with the MBL number and load port, and the container line with 20GP.
            string manifest = file(Call(seae.Web, "MsOpSubSeaOrder/SaveEDIList", "headData", head, "mblno", mbl));
            Assert.Contains("00:PENSUM:MANIFEST:9:", manifest);
            Assert.Contains("12:" + mbl + "::::CNTAO:QINGDAO:", manifest);
            Assert.Contains(":" + cntr + "::20GP:", manifest);
            // SaveEDIList2 writes the CN1101 manifest for the same booking, and its record 42 must
            // begin with the container number.
            string cn1101 = file(Call(seae.Web, "MsOpSubSeaOrder/SaveEDIList2", "headData", head, "mblno", mbl));
            Assert.Contains("00:CN1101::9:", cn1101);
            Assert.Contains("42:" + cntr, cn1101);
        }

        [Fact]
        public void SubOrderCn1101ManifestWritesACollectBillAsCollectAndKeepsEachRecordOnItsLine()
        {
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            // The BSNO is a fresh GUID with no bill behind it. The writer works from the one
            // container row inserted directly and from headData alone.
            string bsno = Guid.NewGuid().ToString(), mbl = WebSession.Unique("MB");
            WebSession.Execute("INSERT INTO op_seaorder_ctn (CTN_ID, BSNO, CTNALL, CNTRNO, STATUS, PKGS, KGS, CBM) VALUES (@p0, @p1, '20GP', @p2, 'F', 10, 100, 1)", Guid.NewGuid().ToString(), bsno, WebSession.Unique("TGHU", 11));
            // In the C# source, \\r\\n and \\n become JSON escapes, so DESCRIPTION and MARKS hold
            // real line breaks once the server parses them.
            string head = "[{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"" + mbl + "\",\"BLFRT\":\"FREIGHT COLLECT\",\"VESSEL\":\"COSCO\",\"VOYNO\":\"V1\",\"PORTLOADID\":\"CNTAO\",\"PORTLOAD\":\"QINGDAO\",\"ETD\":\"2024-06-10\",\"ETA\":\"2024-06-20\","
                + "\"PORTDISCHARGEID\":\"JPTYO\",\"PORTDISCHARGE\":\"TOKYO\",\"DESTINATION\":\"TOKYO\",\"CARGOID\":\"S\",\"DESCRIPTION\":\"TOYS\\r\\nGAMES\",\"MARKS\":\"N/M\\nNO 1\",\"PKGS\":10,\"KGS\":100,\"CBM\":1}]";
            string saved = Call(seae.Web, "MsOpSubSeaOrder/SaveEDIList2", "headData", head, "mblno", mbl);
            string cn1101 = seae.Web.Get("EDIFiles/SeaeEdi/" + System.Text.RegularExpressions.Regex.Match(saved, "\"Message\": \"([^\"]+)\"").Groups[1].Value);
            // FREIGHT COLLECT is written as CC in the freight field.
            Assert.Contains(":10:CC:", cn1101);
            // The discharge record carries TOKYO, the country code JP and the ETA as eight digits
            // without dashes, closed by the record terminator '.
            Assert.Contains(":TOKYO:::JP:::20240620::'", cn1101);
            // Each line break inside MARKS and DESCRIPTION becomes one space, so no record runs
            // onto a second line. N/M\nNO 1 becomes N/M NO 1, and TOYS\r\nGAMES becomes TOYS
            // GAMES, with CRLF counted as a single break.
            Assert.Contains("44:N/M NO 1'", cn1101);
            Assert.Contains("47:TOYS GAMES'", cn1101);
        }
    }
}
