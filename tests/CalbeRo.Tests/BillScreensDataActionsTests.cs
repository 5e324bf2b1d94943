/*
 * Drives the remaining actions of MvcShipping's base-data, fee, client, letter, bill, receipt,
 * web-booking, booking-form and warehouse screens, and proves each through its JSON reply and the
 * database. Most tests bind an MvcJob to one controller and use Call, with alternating names and
 * values, or Web.Post for a neighbouring controller; some log in a WebSession directly. Responses
 * are matched as text, so each expected fragment keeps the exact serializer spacing, such as a
 * space after the colon. The tests share only the database: they seed their own rows with fresh
 * keys and rely on rows already present, such as the company and user GIDs and the customer name
 * they reuse. WebBooking seeds the web booking tables for the two booking tests.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The untested actions of MvcShipping's bases, fees, clients, letters, bills,
    /// receipts, web bookings and warehouse screens.</summary>
    public class BillScreensDataActionsTests
    {
        /// <summary>
        /// The success flag as the actions serialize it, with the space after the colon that a
        /// plain text match needs.
        /// </summary>
        const string Ok = "\"Success\": true";

        /// <summary>A booking as the web booking site enters it (its own tables, in the same database): the booking,
        /// a change its customer asked for (weight and vessel), one container line of a box type of the site.</summary>
        static string WebBooking(string status, out string vessel, out string boxType)
        {
            string bsno = WebSession.Unique("WB", 20);
            vessel = WebSession.Unique("V");
            boxType = WebSession.Unique("BT");
            // The container line refers to the box type by this ID, so the lists resolve it to
            // "40HQ" through this row.
            WebSession.Execute("INSERT INTO BoxTypeInfo (boxType, boxTypeID, del_sign) VALUES ('40HQ', @p0, 0)", boxType);
            // its entering user and auditor, whom a refusal is mailed to and from (no customer company: see OutsideHostsTests)
            string user = Guid.NewGuid().ToString(), auditor = Guid.NewGuid().ToString();
            // The booking refers to these two users through INPUTBY and AUDITOR, and each carries
            // an email for the refusal mail.
            WebSession.Execute("INSERT INTO userinfo (userid, username, email, Mobile) VALUES (@p0, N'订舱人', @p1, '139'), (@p2, N'审核人', 'audit@calbero.test', '138')",
                user, WebSession.Unique("w").ToLowerInvariant() + "@client.test", auditor);
            // The booking itself has vessel OLD and weight 120.5; the change rows below must
            // override both when it is listed.
            WebSession.Execute("INSERT INTO BookingCargoSpace (BSNO, BSDATE, BSSTATUS, FORWARDER, MBLNO, VESSEL, VOYNO, PKGS, KGS, CBM, ETD, INPUTBY, AUDITOR) VALUES (@p0, '2026-03-01', @p1, 'FWD', @p2, 'OLD', 'V1', 10, 120.5, 3.2, '2026-03-10', @p3, @p4)",
                bsno, status, "M" + bsno, user, auditor);
            // Both change rows share one changeID and are not deleted; one sets KGS to 130 and the
            // other sets VESSEL to the fresh vessel.
            WebSession.Execute("INSERT INTO BookingCargoSpaceChange (BSNO, changeID, del_sign, fieldName, fieldValue, isContainer, userID) VALUES (@p0, @p1, 0, 'KGS', '130', 0, 'u'), (@p0, @p1, 0, 'VESSEL', @p2, 0, 'u')",
                bsno, Guid.NewGuid().ToString(), vessel);
            // Two containers of the site's box type, with weight 130, so the bill made from the
            // booking totals 40HQ*2.
            WebSession.Execute("INSERT INTO BookingCargoContainer (CTN_ID, BSNO, CTN, CTNNUM, PKGS, KGS, CBM, del_sign) VALUES (@p0, @p1, @p2, 2, 10, 130, 3.2, 0)", Guid.NewGuid().ToString(), bsno, boxType);
            return bsno;
        }

        [Fact]
        public void WebBookingIsListedWithItsChangesAcceptedAsASeaExportBillAndItsBillConfirmedAndRefused()
        {
            var job = new MvcJob("MvcShipping/MsSeaeOrder");
            // The booking starts in the status passed here, and the audits below move it to other
            // codes.
            string bsno = WebBooking("CI20150711000002", out string vessel, out string boxType);
            string status = WebSession.Unique("待审核");
            // A fresh status name is filed under the parent class that GetOrderStatus lists, so
            // the list must return it.
            WebSession.Execute("INSERT INTO InfoClass (classID, className, parentID) VALUES (@p0, @p1, 'CI20150711000001')", Guid.NewGuid().ToString(), status);

            // the list shows the booking with its customer's changes (the weight is a number, as the booking's column)
            string list = job.Call("GetWebDataList", "start", "0", "limit", "20", "sort", "", "condition", "B.BSNO='" + bsno + "'");
            // The booking has two change rows, yet the list counts it once, so the changes are
            // folded into one row per booking.
            Assert.Contains("\"totalCount\": 1", list);
            // The listed weight is 130 from the change, not the booking's 120.5, and it is
            // serialized unquoted.
            Assert.Contains("\"KGS\": 130", list);
            Assert.Contains("\"VESSEL\": \"" + vessel + "\"", list);
            string one = job.Call("GetWebData", "condition", "BSNO='" + bsno + "'");
            // The single view builds GROSSWEIGHT by appending "KGS" to the changed weight: 130
            // becomes "130KGS".
            Assert.Contains("\"GROSSWEIGHT\": \"130KGS\"", one);
            Assert.Contains("\"CTNALL\": \"40HQ\"", job.Call("GetWebBodyList", "condition", "BSNO='" + bsno + "'"));
            Assert.Contains(status, job.Call("GetOrderStatus", "condition", ""));

            // accepted: a sea export bill of the booking, with its containers; the booking is marked accepted
            string booking = "{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"M" + bsno + "\",\"CUSTOMERNAME\":\"测试客户\",\"VESSEL\":\"" + vessel + "\",\"VOYNO\":\"V1\",\"ETD\":\"2026-03-10\",\"PKGS\":10,\"NOPKGS\":\"10\",\"KINDPKGS\":\"CTNS\",\"KGS\":130,\"GROSSWEIGHT\":\"130KGS\",\"CBM\":3.2,\"MEASUREMENT\":\"3.2CBM\"}";
            // Accepting posts the booking, the accounting month, and the operator and customer
            // service names that the new bill must carry.
            Assert.Contains(Ok, job.Call("AuditWebOrder", "data", booking, "accdate", "2026-03", "op", "DEMO-OP", "custservice", "DEMO-CS"));
            // The bill must have the web order type, the given operator, the customer's vessel and
            // the derived gross weight all at once.
            Assert.Equal("130KGS", Convert.ToString(WebSession.Scalar("SELECT GROSSWEIGHT FROM op_seae WHERE BSNO=@p0 AND ORDERTYPE=N'网上订舱' AND OP='DEMO-OP' AND VESSEL=@p1", bsno, vessel)));
            // CNTRTOTAL joins the container type and count, so one line of 40HQ with CTNNUM 2
            // gives "40HQ*2".
            Assert.Equal("40HQ*2", Convert.ToString(WebSession.Scalar("SELECT CNTRTOTAL FROM op_seae WHERE BSNO=@p0", bsno)));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT CTNNUM FROM op_ctn WHERE BSNO=@p0 AND CTNALL='40HQ'", bsno)));
            // Acceptance moves the booking from the status it was seeded with to CI20150711000006.
            Assert.Equal("CI20150711000006", Convert.ToString(WebSession.Scalar("SELECT BSSTATUS FROM BookingCargoSpace WHERE BSNO=@p0", bsno)));
            // The bill's CUSTNO is kept so the confirmation below can be shown to update this same
            // bill.
            string custno = Convert.ToString(WebSession.Scalar("SELECT CUSTNO FROM op_seae WHERE BSNO=@p0", bsno));
            Assert.Contains("\"VESSEL\": \"" + vessel + "\"", job.Call("GetWebBillData", "condition", "BSNO='" + bsno + "'"));

            // the customer sends its bill: the vessel it asks for is taken, the weight it doesn't tick is not
            WebSession.Execute("UPDATE BookingCargoSpace SET BSSTATUS='CI_BLC_Send' WHERE BSNO=@p0", bsno);
            // The UP flags choose which fields reach the bill: UPVESSEL true takes the new vessel,
            // UPKGS false leaves the weight alone.
            string confirmed = job.Call("AuditWebOrderBillForm", "data", "{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"M" + bsno + "\",\"VESSEL\":\"BILL" + vessel + "\",\"UPVESSEL\":true}",
                "data2", "{\"KGS\":999,\"GROSSWEIGHT\":\"999KGS\",\"UPKGS\":false}", "body", "[]", "accdate", "2026-03", "op", "DEMO-OP", "custservice", "DEMO-CS");
            Assert.True(confirmed.Contains(Ok), confirmed);
            // The bill keeps GROSSWEIGHT 130KGS and its CUSTNO while the vessel changes, so the
            // unticked 999 was dropped and no new bill was made.
            Assert.Equal("BILL" + vessel, Convert.ToString(WebSession.Scalar("SELECT VESSEL FROM op_seae WHERE BSNO=@p0 AND GROSSWEIGHT='130KGS' AND CUSTNO=@p1", bsno, custno)));
            Assert.Equal("CI_BLC_Rec", Convert.ToString(WebSession.Scalar("SELECT BSSTATUS FROM BookingCargoSpace WHERE BSNO=@p0", bsno)));

            string reason = WebSession.Unique("提单有误");
            // Refusing the sent bill takes only the BSNO and the reason text.
            Assert.Contains(Ok, job.Call("AuditBackWebOrderBill", "data", "{\"BSNO\":\"" + bsno + "\"}", "orreason", reason));
            Assert.Equal("CI_BLC_Refuse", Convert.ToString(WebSession.Scalar("SELECT BSSTATUS FROM BookingCargoSpace WHERE BSNO=@p0", bsno)));
            // The refusal writes one history row whose Remark is the reason, besides changing the
            // status.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM BookingCargoSpaceStatus WHERE bsno=@p0 AND Remark=@p1", bsno, reason)));
        }

        [Fact]
        public void WebBookingFormIsAcceptedWithItsAmsPartiesOrRefused()
        {
            var job = new MvcJob("MvcShipping/MsSeaeOrder");
            string bsno = WebBooking("CI20150711000002", out string vessel, out string boxType);
            // CTN_ID is empty, so the form action inserts the container line rather than updating
            // one.
            string body = "[{\"CTN_ID\":\"\",\"BSNO\":\"" + bsno + "\",\"CTN\":\"" + boxType + "\",\"CTNALL\":\"40HQ\",\"CTNNUM\":2,\"PKGS\":10,\"KGS\":130,\"CBM\":3.2}]";
            string shipper = WebSession.Unique("AMS SHIPPER ");
            // The AMS shipper goes in data2 beside the weight, and the action must split it out
            // into op_seae_ams.
            string accepted = job.Call("AuditWebOrderForm", "data", "{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"M" + bsno + "\",\"CUSTOMERNAME\":\"测试客户\",\"VESSEL\":\"" + vessel + "\",\"VOYNO\":\"V1\",\"ETD\":\"2026-03-10\"}",
                "data2", "{\"KGS\":130,\"GROSSWEIGHT\":\"130KGS\",\"AMSShipper\":\"" + shipper + "\"}", "body", body, "accdate", "2026-03", "op", "DEMO-OP", "custservice", "DEMO-CS", "type", "海运出口");
            Assert.True(accepted.Contains(Ok), accepted);
            // The reply carries the bill's BSNO, which the screen can use to open the new bill.
            Assert.Contains("\"BSNO\": \"" + bsno + "\"", accepted);
            // Exactly one bill with the booking's vessel, so the form made a single bill for the
            // booking.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_seae WHERE BSNO=@p0 AND VESSEL=@p1", bsno, vessel)));
            Assert.Equal(shipper, Convert.ToString(WebSession.Scalar("SELECT AMSSHIPPER FROM op_seae_ams WHERE BSNO=@p0", bsno)));
            Assert.Equal("40HQ*2", Convert.ToString(WebSession.Scalar("SELECT CNTRTOTAL FROM op_seae WHERE BSNO=@p0", bsno)));
            Assert.Equal("CI20150711000006", Convert.ToString(WebSession.Scalar("SELECT BSSTATUS FROM BookingCargoSpace WHERE BSNO=@p0", bsno)));

            // A second, untouched booking is made for the refusal; its out values overwrite the
            // first booking's and are not used again.
            string other = WebBooking("CI20150711000002", out vessel, out boxType), reason = WebSession.Unique("舱位已满");
            // The form refusal sends the booking, an extra data2 object and the reason.
            string refused = job.Call("AuditBackWebOrderForm", "data", "{\"BSNO\":\"" + other + "\",\"ETD\":\"2026-03-10\"}", "data2", "{\"DESTINATION\":\"HAMBURG\"}", "orreason", reason);
            Assert.True(refused.Contains(Ok), refused);
            // A refused booking form ends in CI20150711000005, a different code from the bill
            // refusal's CI_BLC_Refuse.
            Assert.Equal("CI20150711000005", Convert.ToString(WebSession.Scalar("SELECT BSSTATUS FROM BookingCargoSpace WHERE BSNO=@p0", other)));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM BookingCargoSpaceStatus WHERE bsno=@p0 AND Remark=@p1", other, reason)));
        }

        [Fact]
        public void ViewsOfTheFeesClientsLettersBillsBookingsAndUnitsOpenWithTheirForms()
        {
            var web = new WebSession();
            // The views are fetched as the DEMO company's admin, so each request carries that
            // session.
            web.LogIn("DEMO", "admin", "123456");
            foreach (string view in new[] { "MsChFee/TemplateAddIndex", "MsInfoClient/ContactIndex", "MsInfoClient/ContactEdit", "MsInfoClient/ContractIndex",
                "MsInfoClient/ShipperIndex", "MsInfoClient/ShipperEdit", "MsInfoClient/ClientView", "MsOpLetter/PcLSEdit", "MsOpLetter/YardEdit",
                "MsOpLetter/TruckEdit", "MsOpLetter/TruckView", "MsOpLetter/TruckLSEdit", "MsOpLetter/SurEdit", "MsOpLetter/ChangeEdit",
                "MsOpBill/MsFeeHistoryView", "MsOpBill/MsOpFeeView", "MsOpReceipt/TemplateAddIndex", "MsSeaeFee/AmendEdit", "MsSeaeFee/HistryIndex",
                "MsZenmerioFee/AmendEdit", "MsZenmerioFee/HistryIndex", "MsSeaeOrder/WebAudit", "MsSeaeOrder/WebEdit", "MsSeaeOrder/WebBillEdit",
                "RptWms/RptWmsSettlementListEdit", "MsExchangesUnit/MsExchangesUnitAccountIndex", "MsExchangesUnit/MsExchangesUnitContactIndex", "MsOpStatus/PiLiang" })
            {
                string page = web.Get("MvcShipping/" + view);
                // Each page must show the view name with the slash replaced:
                // "MsChFee/TemplateAddIndex" must appear as "MsChFee - TemplateAddIndex", along
                // with a form; the view name is the failure message.
                Assert.True(page.Contains(view.Replace("/", " - ")) && page.Contains("<form"), view);
            }
        }

        [Fact]
        public void BaseInfoPickersListTheRowsEnteredForThem()
        {
            var job = new MvcJob("MvcShipping/MsBaseInfo");
            // Each picker gets its own fresh key, so each list can be filtered down to the row
            // seeded for it.
            string port = WebSession.Unique("P", 8), goods = WebSession.Unique("G", 8), bank = WebSession.Unique("BK"), form = WebSession.Unique("F"), group = WebSession.Unique("RG", 30), mfno = WebSession.Unique("MF", 20);
            // The same PORTID goes into both the discharge and loading port tables, so each picker
            // must read its own table to return its own port name.
            WebSession.Execute("INSERT INTO code_disport (PORTID, PORT, CNAME) VALUES (@p0, 'HAMBURG', N'汉堡')", port);
            WebSession.Execute("INSERT INTO code_loadport (PORTID, PORT, CNAME) VALUES (@p0, 'QINGDAO', N'青岛')", port);
            WebSession.Execute("INSERT INTO code_goods (GID, GOODCODE, GOODNAME) VALUES (@p0, @p1, N'玩具')", Guid.NewGuid().ToString(), goods);
            // The bank row is linked to the company GID the tests rely on, and ISSTOP 0 leaves it
            // in use.
            WebSession.Execute("INSERT INTO sys_bank (GID, LINKID, CODENAME, CURRENCY, BANKNAME, ACCOUNT, ACCOUNTNAME, ISSTOP) VALUES (@p0, 'C0000000-0000-0000-0000-000000000001', @p1, 'RMB', N'中国银行', '6222', N'演示公司', 0)", Guid.NewGuid().ToString(), bank);
            WebSession.Execute("INSERT INTO sys_queryfield_setting (GID, FORMNAME, FIELDCNAME, FIELDTYPE, FIELDNAME, SORT) VALUES (@p0, @p1, N'提单号', 'string', 'MBLNO', '1')", Guid.NewGuid().ToString(), form);
            WebSession.Execute("INSERT INTO code_feegroup_format (DM_ID, RPTNAME, RPTTYPE, INPUTBY) VALUES (@p0, N'费用分组', '1', 'admin')", group);
            WebSession.Execute("INSERT INTO op_edi_log (MFNO, BSNO, EDITYPE, FILETYPE, CARRIER, SENDER, SENDDATE) VALUES (@p0, @p0, '1', 'B', 'COSCO', 'admin', '2026-03-01')", mfno);

            Assert.Contains("\"PORT\": \"HAMBURG\"", job.Call("GetPortRefList", "condition", "PORTID='" + port + "'"));
            Assert.Contains("\"PORT\": \"QINGDAO\"", job.Call("GetOurPortRefList", "condition", "PORTID='" + port + "'"));
            Assert.Contains("\"GOODNAME\": \"玩具\"", job.Call("GetGoodsRefList", "condition", "GOODCODE='" + goods + "'"));
            Assert.Contains("\"CODENAME\": \"" + bank + "\"", job.Call("GetBANKList", "condition", "CODENAME='" + bank + "'"));
            Assert.Contains("\"CODENAME\": \"" + bank + "\"", job.Call("GetAllBANKList", "condition", "CODENAME='" + bank + "'"));
            // This action's JSON has no space after the colon, unlike the other lists, so its
            // expected text differs.
            Assert.Contains("\"FIELDNAME\":\"MBLNO\"", job.Call("GetQueryFieldSetting", "formname", form));
            Assert.Contains("\"RPTNAME\": \"费用分组\"", job.Call("GetCodeRptFeeGroup", "condition", "DM_ID='" + group + "'"));
            // The stored FILETYPE 'B' comes back as a name, so the log list maps the code before
            // returning it.
            Assert.Contains("\"FILETYPE\": \"订舱\"", job.Call("GetOpEdiLog", "condition", "MFNO='" + mfno + "'"));
            // The empty condition relies on a settlement mode already present under this name.
            Assert.Contains("\"STLNAME\": \"现金\"", job.Call("GetStlModeList", "condition", ""));
            Assert.Contains("\"NAME\":\"演示公司\"", job.Call("GetCompanyEN", "condition", "1=1"));
            Assert.Contains("\"GID\":\"C0000000-0000-0000-0000-000000000001\"", job.Call("GetCompanyGps", "condition", ""));
            // The list of other companies must leave out the logged-in company's own name.
            Assert.DoesNotContain("演示公司", job.Call("GetOTCompanyEN", "condition", "1=1"));
            Assert.Contains("\"NAME\": \"modSeaExpo", job.Call("GetModuTreeRefList", "PARENTID", "0"));
            Assert.Contains("\"NAME\": \"BaseSet\"", job.Call("GetUserModuTreeList", "condition", ""));
            Assert.Contains("\"Total\": ", job.Call("GetSysModuleList", "condition", ""));
            // The range list for this module returns operators by name, the one that uses OPID
            // returns IDs, and the third only reports success.
            Assert.Contains("\"OPID\": \"管理员\"", job.Call("GetOpRang", "optype", "modSeaeOrderSearch"));
            Assert.Contains("\"OPID\": \"", job.Call("GetOpIDRang", "optype", "modSeaeOrderSearch"));
            Assert.Contains(Ok, job.Call("GetOpRang4", "optype", "modSeaeOrderSearch"));
            Assert.Contains("我的消息", job.Call("GetMessageStr"));
            Assert.Contains("\"VALUE\": \"测试客户\"", job.Call("GetQueryListValue", "type", "CUST"));
            // A module name that exists nowhere must be reported as not enabled.
            Assert.Contains("\"Success\": false", job.Call("GetUserModuleEnable", "modulename", WebSession.Unique("mod")));
            string rule = WebSession.Unique("规则");
            // While no rule of this name exists, GetRuleEdit allows the edit.
            Assert.Contains(Ok, job.Call("GetRuleEdit", "rulename", rule, "ruletype", "1"));
            WebSession.Execute("INSERT INTO code_rule (GID, RULENAME, RULETYPE, ISSTARTUSING, ISALLOWEDITS) VALUES (@p0, @p1, '1', 1, 0)", Guid.NewGuid().ToString(), rule);
            // Once a rule of this name is in use and does not allow edits, the same call answers
            // false.
            Assert.Contains("\"Success\": false", job.Call("GetRuleEdit", "rulename", rule, "ruletype", "1"));

            // the voucher numbers of the finance set (one is made through its screen when there is none)
            if (WebSession.Scalar("SELECT TOP 1 GID FROM cw_design_startusing WHERE ISDELETE = 0") == null)
                job.Web.Post("MvcShipping/MsCwDesignStartusing/Save", new Dictionary<string, string> { { "body", "[{\"GID\":\"*\",\"STARTNAME\":\"G3账套\",\"STARTMONTH\":\"2024-01-01\",\"ISENABLE\":false}]" } });
            // The number has the shape four digits, two digits, a count and four digits, each
            // followed by "~"; both voucher actions must return that shape.
            Assert.Matches("\"Data\": \"\\d{4}~\\d{2}~\\d+~\\d{4}~", job.Call("GetVOUNO", "VKNO", "记"));
            Assert.Matches("\"Data\": \"\\d{4}~\\d{2}~\\d+~\\d{4}~", job.Call("GetCwVOUNO", "VKNO", "记"));
        }

        [Fact]
        public void ABillWhoseVolumeOutweighsItsTonsIsChargedByItsVolume()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            string bsno = WebSession.Unique("SE", 30);
            // The bill weighs 2000 KGS, which is 2 tons, against a volume of 30 CBM.
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, MBLNO, PKGS, KGS, CBM) VALUES (@p0, @p0, @p0, 10, 2000, 30)", bsno);
            // The larger of 2 tons and 30 CBM is 30, so the chargeable-ton unit must show quantity
            // 30. The fee controller is posted directly because the job is bound to MsOpSeae.
            Assert.Matches("\"UNIT\": \"计费吨\",\\s*\"SUNIT\": \"[^\"]*\",\\s*\"QUANTITY\": 30", job.Web.Post("MvcShipping/MsChFee/GetCtnUnitList", new Dictionary<string, string> { { "bsno", bsno }, { "bstype", "op_Seae" } }));
        }

        [Fact]
        public void FeeScreenReadsABillsContainersUnitsCurrenciesGainsAndModifyApplications()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            string bsno = WebSession.Unique("SE", 30), fee = Guid.NewGuid().ToString();
            // The saved bill has 10 packages and one container line of 40HQ with CTNNUM 2, which
            // the unit checks below count on.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add",
                "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"BLTYPE\":\"整箱\",\"CUSTOMERNAME\":\"测试客户\",\"ETD\":\"2024-05-08\",\"ACCDATE\":\"2024-05\",\"OP\":\"管理员\"}",
                "data2", "{\"VESSEL\":\"COSCO\",\"VOYNO\":\"V1\"}", "data3", "{\"PKGS\":10}", "body", "[{\"CTN_ID\":\"" + bsno + "-1\",\"BSNO\":\"*\",\"CTNALL\":\"40HQ\",\"CTNNUM\":2}]"));
            // One fee of 1000 per 40HQ for 2 boxes comes to 2000 USD at rate 6.5; its GId is kept
            // to find it in later lists.
            Assert.Contains(Ok, job.Web.Post("MvcShipping/MsChFee/Save", new Dictionary<string, string> { { "bsno", bsno }, { "chfeebody",
                "[{\"GId\":\"" + fee + "\",\"BsNo\":\"*\",\"FeeType\":1,\"FeeName\":\"海运费\",\"CustomerName\":\"测试客户\",\"Unit\":\"40HQ\",\"UnitPrice\":1000,\"Quantity\":2,\"Amount\":2000,\"Currency\":\"USD\",\"ExChangerate\":6.5,\"FeeStatus\":1,\"IsOpen\":\"0\",\"IsAdvancedpay\":\"0\"}]" } }));
            // Posts to MsChFee with the strings taken in name and value pairs; a trailing unpaired
            // name is dropped because the loop needs both items of a pair.
            Func<string, string[], string> call = (action, fields) =>
            {
                var form = new Dictionary<string, string>();
                for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
                return job.Web.Post("MvcShipping/MsChFee/" + action, form);
            };

            // the bill's container units and a fee's default unit
            string units = call("GetCtnUnitList", new[] { "bsno", bsno, "bstype", "op_Seae" });
            // Each container type becomes a unit whose quantity is its box count, here 40HQ with
            // 2.
            Assert.Matches("\"UNIT\": \"40HQ\",\\s*\"SUNIT\": \"[^\"]*\",\\s*\"QUANTITY\": 2", units);
            // The package count becomes a unit with quantity 10, taken from PKGS.
            Assert.Matches("\"UNIT\": \"件数\",\\s*\"SUNIT\": \"[^\"]*\",\\s*\"QUANTITY\": 10", units);
            string unit = call("GetFeeDefaultUnit", new[] { "BSNO", bsno, "FEENAME", "海运费" });
            Assert.Contains("\"CTNALL\": \"40HQ\"", unit);
            // Two 40-foot boxes make 4 TEU, which the default unit returns as the string "4".
            Assert.Contains("\"TEU\": \"4\"", unit);
            // the sea fee screens' container unit: the bill's TEU, the import fee screen's: its container type
            Assert.Matches("\"UNIT\": \"TEU\",\\s*\"QUANTITY\": 4", job.Web.Post("MvcShipping/MsSeaeFee/GetCtnUnitList", new Dictionary<string, string> { { "condition", "BSNO='" + bsno + "'" } }));
            Assert.Matches("\"UNIT\": \"40HQ\",\\s*\"QUANTITY\": 2", job.Web.Post("MvcShipping/MsZenmerioFee/GetCtnUnitList", new Dictionary<string, string> { { "condition", "BSNO='" + bsno + "'" } }));

            // currencies and the rates in force (a currency of its own, with rates over every date)
            string code = WebSession.Unique("C", 5), currency = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO code_currency (GID, CODENAME, NAME, DESCRIPTION, DEFAULTRATE) VALUES (@p0, @p1, N'测试币', 'Test', 6.9)", currency, code);
            // The rate's start and end are set far apart, so it is in force whatever day the test
            // runs; VALUE is 6.88 and CRVALUE is 6.86.
            WebSession.Execute("INSERT INTO currency_exchange (GID, CURRENCYID, VALUE, CRVALUE, TYPE, STARTTIME, ENDTIME, COMPANYID, ISDELETE) VALUES (@p0, @p1, 6.88, 6.86, '1', '2000-01-01', '2999-12-31', 'C0000000-0000-0000-0000-000000000001', 0)", Guid.NewGuid().ToString(), currency);
            // The invoice rate, 6.87, sits in its own table, so the two rate lists below must each
            // return their own figure.
            WebSession.Execute("INSERT INTO currency_exchange_inv (GID, CURRENCYID, VALUE, STARTTIME, ENDTIME) VALUES (@p0, @p1, 6.87, '2000-01-01', '2999-12-31')", Guid.NewGuid().ToString(), currency);
            Assert.Contains("\"CURR\": \"" + code + "\"", call("GetFeeCurrList", new[] { "condition", "" }));
            Assert.Contains("\"CURR\": \"" + code + "\"", call("GetCurrList", new string[0]));
            // The current rate list gives the new currency DEFRATE 6.88 from currency_exchange's
            // VALUE, not the currency's default of 6.9.
            Assert.Matches("\"CURR\": \"" + code + "\",\\s*\"DEFRATE\": 6.88", call("GetFeeNowCurrList", new string[0]));
            Assert.Matches("\"CURR\": \"" + code + "\",\\s*\"DEFRATE\": 6.87", call("GetFeeNowInvCurrList", new string[0]));
            // by the bill's date only where the company sets which date (attribute refSubCompanyExchangeRate): here none
            Assert.Contains("\"Data\": []", call("GetFeeDateCurrList", new[] { "optype", "op_Seae", "bsno", bsno }));

            // the operators the fee screen may pick, the bill's gain, its imported fees
            Assert.Contains("\"OPID\": \"", call("GetFeeOpRang", new[] { "optype", "op_Seae" }));
            Assert.Contains(Ok, call("GetGainPrint", new[] { "bsno", bsno, "oplb", "op_Seae" }));
            Assert.Contains("\"TotalCount\": ", call("GetOrderGainList", new[] { "bsno", bsno }));
            // The fee saved above must be offered for import when the list is asked for this bill
            // and fee type 1.
            Assert.Contains("\"GId\": \"" + fee + "\"", call("GetImportDataList", new[] { "billno", bsno, "type", "1", "optype", "op_Seae" }));

            // the reconciliation screen's totals of the fees chosen (the bill's) and of those already reconciled (none)
            Assert.Matches("\"CURRENCY\": \"USD\",\\s*\"DR\": 2000(\\.0+)?,\\s*\"NODR\": 2000(\\.0+)?,\\s*\"CR\": 0", job.Web.Post("MvcShipping/MsChDui/GetSelectSum",
                new Dictionary<string, string> { { "duino", "" }, { "duistr", " F.BSNO='" + bsno + "' " }, { "feesql", "F.BSNO='" + bsno + "'" } }));

            // a change asked for the fee: listed when approved (status 1), every one in the full list
            const string modify = "INSERT INTO ch_fee_modify (GID, BSNO, FEEID, FEENAME, [TYPE], APPLYTYPE, APPLYSTATUS, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY, EXCHANGERATE, REASON) VALUES (@p0, @p1, @p2, N'海运费', 1, '1', @p3, N'测试客户', '40HQ', 900, 2, 1800, 'USD', 6.5, N'改价')";
            // Two requests for the same fee, one with status 1 and one with status 0.
            WebSession.Execute(modify, Guid.NewGuid().ToString(), bsno, fee, 1);
            WebSession.Execute(modify, Guid.NewGuid().ToString(), bsno, fee, 0);
            // Only the status 1 request counts in the approved list.
            Assert.Contains("\"TotalCount\": 1", call("GetModifyData", new[] { "FeeID", fee, "ApplyType", "1" }));
            string all = call("GetModifyAllData", new[] { "FeeID", fee, "ApplyType", "1" });
            // The full list counts both requests whatever their status.
            Assert.Contains("\"TotalCount\": 2", all);
            // The requested amount, 900 for 2 boxes, comes to 1800.
            Assert.Contains("\"Amount\": 1800", all);
        }

        [Fact]
        public void DispatchesOfSeaAndAirBillsAreSavedWithTheirTrucksListedAndADispatchDeletedWithItsLetter()
        {
            var job = new MvcJob("MvcShipping/MsOpLetter");
            // Each entry gives the save action, the business name expected in MblNoSe, and the
            // expected VoyVeg text.
            foreach (var kind in new[] { new[] { "SavePC_SH", "海运出口", "COSCO V1" }, new[] { "SaveAirPC", "空运出口", "CA" }, new[] { "SaveAirPC_SH", "空运出口", "CA" } })
            {
                string bsno = WebSession.Unique("PC", 30);
                string saved = job.Call(kind[0], "opstatus", "add", "data", "{\"LE_ID\":\"\",\"BSNO\":\"" + bsno + "\",\"HEAD_TO\":\"顺达车队\"}", "body", "{\"LE_ID\":\"\",\"BSNO\":\"" + bsno + "\",\"CTNS\":\"40HQ*2\"}",
                    "bs", "{\"BSNO\":\"" + bsno + "\",\"VESSEL\":\"" + kind[2].Split(' ')[0] + "\",\"VOYNO\":\"V1\",\"MBLNO\":\"M1\",\"CUSTOMERNAME\":\"测试客户\",\"ETD\":\"2024-06-01\"}");
                Assert.True(saved.Contains(Ok), kind[0] + ": " + saved);
                // The truck row carrying this BSNO and the container text holds the letter's
                // LE_ID, which the list and the delete below need.
                string letter = Convert.ToString(WebSession.Scalar("SELECT LE_ID FROM op_letter_truck WHERE BSNO = @p0 AND CTNS = '40HQ*2'", bsno));
                // Each save must also write a head keyed by the bill, whose vessel text and
                // business name are checked together as one joined string.
                Assert.Equal(kind[2] + "|" + kind[1], Convert.ToString(WebSession.Scalar("SELECT VoyVeg + '|' + MblNoSe FROM tValreRelPcHead WHERE RefBillNo = @p0", bsno)));
                Assert.Contains("\"LE_ID\": \"" + letter + "\"", job.Call("GetTruckList", "condition", "BSNO='" + bsno + "'"));

                // Only the last kind goes on to the delete.
                if (kind[0] != "SaveAirPC_SH") continue;
                string billNo = Convert.ToString(WebSession.Scalar("SELECT BillNo FROM tValreRelPcHead WHERE RefBillNo = @p0", bsno));
                string gid = Convert.ToString(WebSession.Scalar("SELECT GId FROM tValreRelPcHead WHERE RefBillNo = @p0", bsno));
                // DeleteLS takes the head's BillNo and GId, with the letter's LE_ID as
                // RefBillNose.
                Assert.Contains(Ok, job.Call("DeleteLS", "data", "{\"BillNo\":\"" + billNo + "\",\"gId\":\"" + gid + "\",\"RefBillNose\":\"" + letter + "\"}"));
                Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM tValreRelPcHead WHERE BillNo = @p0", billNo)));
                // Deleting the dispatch also removes its letter, not only the head.
                Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_letter WHERE LE_ID = @p0", letter)));
            }
        }

        [Fact]
        public void ClientScreenLoadsAClientsContactAndShipperAndListsItAmongAllAndItsGroup()
        {
            var job = new MvcJob("MvcShipping/MsInfoClient");
            string name = WebSession.Unique("客户"), gid = Guid.NewGuid().ToString(), contact = Guid.NewGuid().ToString(), shipper = Guid.NewGuid().ToString();
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"SHORTNAME\":\"" + name + "\",\"CODENAME\":\"" + name + "\",\"DESCRIPTION\":\"" + name + "有限公司\"}", "data2", "{}", "body", "[]"));
            // The contact is tied to the new client through LINKID.
            Assert.Contains(Ok, job.Call("SaveContact", "opstatus", "add", "data", "{\"GID\":\"" + contact + "\",\"LINKID\":\"" + gid + "\",\"SHOWNAME\":\"李四\",\"TEL\":\"021-1\"}"));
            // The shipper is tied to the client by CODENAME, not by GID.
            Assert.Contains(Ok, job.Call("SaveShipper", "opstatus", "add", "data", "{\"SHIPPERID\":\"" + shipper + "\",\"CODENAME\":\"" + name + "\",\"SHORTNAME\":\"ACME\",\"SHIPPERDETAIL\":\"ACME LTD\",\"SHIPPERTYPE\":1}"));

            string one = job.Call("GetContactData", "handle", "edit", "condition", "GID='" + contact + "'");
            Assert.Contains("\"SHOWNAME\": \"李四\"", one);
            Assert.Contains("\"LINKID\": \"" + gid + "\"", one);
            Assert.Contains("\"SHIPPERDETAIL\": \"ACME LTD\"", job.Call("GetShipperData", "handle", "edit", "condition", "SHIPPERID='" + shipper + "'"));
            Assert.Contains("\"SHORTNAME\": \"" + name + "\"", job.Call("GetDataListAll", "condition", "SHORTNAME='" + name + "'", "sort", ""));
            // Both the code and the short name hold the same fresh name here, so CodeAndName reads
            // that name, a dash, and the name again.
            Assert.Contains("\"CodeAndName\": \"" + name + "-" + name + "\"", job.Call("GetClientGroupList", "condition", "SHORTNAME='" + name + "'"));
        }

        [Fact]
        public void DocumentsOfABillAreMarkedSentReceivedRepeatedAndReturned()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("OT", 30), no = WebSession.Unique("RC");
            // The bill is saved through MsOpOther and gives the receipts a BSNO to belong to.
            Assert.Contains(Ok, web.Post("MvcShipping/MsOpOther/Save", new Dictionary<string, string> { { "opstatus", "add" },
                { "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"OPLBNAME\":\"综合业务\",\"ETD\":\"2024-06-03\",\"BSDATE\":\"2024-06-01\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\"}" }, { "data2", "{}" } }));
            // Both receipts are sent with BSNO "*" and are filed under the BSNO form value, as the
            // count below shows.
            Assert.Contains(Ok, web.Post("MvcShipping/MsOpReceipt/Save", new Dictionary<string, string> { { "BSNO", bsno },
                { "OpReceiptbody", "[{\"GID\":\"\",\"BSNO\":\"*\",\"RECEIPTNO\":\"" + no + "A\",\"RECEIPTTYPE\":\"提单\",\"ISREPEAT\":false,\"ISRECEIVE\":false},"
                    + "{\"GID\":\"\",\"BSNO\":\"*\",\"RECEIPTNO\":\"" + no + "B\",\"RECEIPTTYPE\":\"发票\",\"ISREPEAT\":false,\"ISRECEIVE\":false}]" } }));
            string a = Convert.ToString(WebSession.Scalar("SELECT GID FROM op_receipt WHERE RECEIPTNO = @p0", no + "A"));
            string b = Convert.ToString(WebSession.Scalar("SELECT GID FROM op_receipt WHERE RECEIPTNO = @p0", no + "B"));
            // The gids are passed as a comma list of quoted GIDs, and the type names the step to
            // apply to them.
            Func<string, string, string> set = (gids, type) => web.Post("MvcShipping/MsOpReceipt/onSetRECEIPT", new Dictionary<string, string> { { "strBSNO", bsno }, { "gids", gids }, { "onSetType", type } });

            Assert.Contains(Ok, set("'" + a + "','" + b + "'", "SEND"));
            // SEND stamps both receipts with the admin user's name and a date.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_receipt WHERE BSNO = @p0 AND SEND_MAN = N'管理员' AND SEND_DATE IS NOT NULL", bsno)));
            Assert.Contains(Ok, set("'" + a + "'", "RECEIVE"));
            Assert.Contains(Ok, set("'" + a + "'", "REPEAT"));
            Assert.Contains(Ok, set("'" + b + "'", "RETURN"));
            // After receiving and then repeating, receipt A keeps its receiver and has ISREPEAT 1,
            // while ISRECEIVE reads 0 (a null counts as 0).
            Assert.Equal("管理员|1|0", Convert.ToString(WebSession.Scalar("SELECT RECEIVE_MAN + '|' + CAST(CAST(ISREPEAT AS int) AS varchar(1)) + '|' + CAST(CAST(ISNULL(ISRECEIVE, 0) AS int) AS varchar(1)) FROM op_receipt WHERE GID = @p0", a)));
            // Returning receipt B sets ISRECEIVE 1 and a return user while leaving its receiver
            // empty.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_receipt WHERE GID = @p0 AND ISRECEIVE = 1 AND RETURN_MAN = N'管理员' AND ISNULL(RECEIVE_MAN, '') = ''", b)));
            // The admin appears among the receipt operators, which sets up the opposite check in
            // the next test.
            Assert.Contains("\"OPID\": \"U0000000-0000-0000-0000-000000000001\"", web.Post("MvcShipping/MsOpReceipt/GetReceiptOpRang", new Dictionary<string, string>()));
        }

        [Fact]
        public void AUserSeesTheClientsAndOperatorsOfHisOwnRanges()
        {
            string code = WebSession.Unique("rg", 6), client = WebSession.Unique("RC");
            // The session logs in as a user made by another test class from this code and the
            // ranges passed.
            var web = BillFormsListsAndViewsTests.UserWithoutDepartment(code, "modExchangesUnit", 2, 2, "modOpReceiptManagement", 3, 2);
            // The client's SALE holds the user's code, and that link is what the user's own range
            // matches.
            WebSession.Execute("INSERT INTO info_client (GID, CODENAME, SHORTNAME, SALE, CORPID) VALUES (@p0, @p1, @p1, @p2, 'C0000000-0000-0000-0000-000000000001')", Guid.NewGuid().ToString(), client, code);
            Func<string, string> clients = condition => web.Post("MvcShipping/MsInfoClient/GetDataList", new Dictionary<string, string> { { "start", "0" }, { "limit", "20" }, { "sort", "" }, { "condition", condition } });
            // his department lists no users: no client
            Assert.DoesNotContain(client, clients("SHORTNAME='" + client + "'"));
            // his own: the client he sells to, and only where it meets the search
            WebSession.Execute("UPDATE user_authority_range SET VISIBLERANGE = 3 WHERE USERID = (SELECT GID FROM [user] WHERE CODENAME = @p0)", code);
            Assert.Contains(client, clients("SHORTNAME='" + client + "'"));
            // Range and search are combined, so a name that doesn't match returns nothing even
            // within his range.
            Assert.DoesNotContain(client, clients("SHORTNAME='" + client + "X'"));
            // operators within his operate range (his department), not every user
            Assert.DoesNotContain("U0000000-0000-0000-0000-000000000001", web.Post("MvcShipping/MsOpReceipt/GetReceiptOpRang", new Dictionary<string, string>()));
        }

        [Fact]
        public void WarehouseIssueIsLoadedItsFeeWorkedOutAgainDeletedAndItsReceiptUnlocked()
        {
            // a receipt of 10 (charged from 2024-06-01 at 0.8 a day), booked, and an issue of 4 of it on 2024-06-10, entered through the screen
            var job = new MvcJob("MvcShipping/WMS");
            string cust = WebSession.Unique("出库客户"), outno = WebSession.Unique("CK", 20);
            // The receipt holds 10 of the goods, with no free storage period, and is saved with
            // empty detail and rate bodies.
            string saved = job.Call("Save", "opstatus", "add", "WMSINBody", "[]", "WMSINBodyDel", "[]", "WMSRATEBody", "[]", "WMSRATEBodyDel", "[]",
                "data", "{\"GID\":\"\",\"WMSDATE\":\"2024-06-01\",\"STARTBILLINGDATE\":\"2024-06-01\",\"FREESTORAGEPERIOD\":0,\"CUSTOMERNAME\":\"" + cust + "\",\"GOODSNAME\":\"铝锭\",\"GOODSRKSL\":10,\"GOODSSTOCK\":10,\"GOODSPACKSTOCK\":0,\"ASSOCIATEDNO\":\"\"}");
            // The new receipt's GID is only in the save's reply; the rate, lock, issue and fee
            // calls all key on it.
            string gid = System.Text.RegularExpressions.Regex.Match(saved, "\"GID\": \"([^\"]+)\"").Groups[1].Value;
            string rate = Guid.NewGuid().ToString();
            // One rate of 0.8 per day, linked to the receipt through the BSNO name and value pair.
            Assert.Contains(Ok, job.Call("SaveRate", "BSNONAME", "BSNO", "BSNO", gid, "WMSRATEBodyDel", "[]",
                "WMSRATEBody", "[{\"GID\":\"" + rate + "\",\"BSNO\":\"\",\"FEETYPE\":1,\"FEEGRADE\":1,\"FEESCALE\":30,\"FEEPRICE\":0.8,\"ADDPRICE\":0,\"CAPPRICE\":0,\"FEEUNIT\":\"天\",\"ENDBILLINGDATE\":\"2024-12-31\"}]"));
            // Locking answers with a booked message and sets ISLOCK to 1.
            Assert.Contains("已经费用入账", job.Call("LockWMS", "WMSGID", gid, "USERID", "U0000000-0000-0000-0000-000000000001", "LOCK", "1"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT ISLOCK FROM wms WHERE GID = @p0", gid)));
            // ISCHANGE is sent as the string "False", and the head's BSNO is the issue number used
            // to find and delete it.
            string head = "{\"GID\":\"\",\"BSNO\":\"" + outno + "\",\"ASSOCIATEDNO\":\"\",\"INGIDNEW\":\"\",\"ISCHANGE\":\"False\",\"DODATE\":\"2024-06-10\",\"CUSTOMERNAME\":\"" + cust + "\",\"TRUCKNAME\":\"顺达车队\"}";
            // The line draws 4 from the receipt through INBSNO, with billing running from the
            // receipt's start date to the issue date.
            string line = "[{\"GID\":\"" + Guid.NewGuid() + "\",\"INBSNO\":\"" + gid + "\",\"OUTBSNO\":\"*\",\"CUSTOMERNAME\":\"" + cust + "\",\"GOODSNAME\":\"铝锭\",\"GOODSPFSL\":4,\"GOODSPACKPFSL\":0,\"STARTBILLINGDATE\":\"2024-06-01\",\"ENDBILLINGDATE\":\"2024-06-10\",\"ENDBILLINGDATEAP\":\"2024-06-10\"}]";
            Assert.Contains(Ok, job.Call("SaveWMSOUT", "opstatus", "add", "data", head, "WMSOUTDetailBody", line, "WMSOUTDetailBodyDel", "[]"));

            Assert.Contains("\"CUSTOMERNAME\": \"" + cust + "\"", job.Call("GetWMSOUTData", "handle", "edit", "condition", "BSNO='" + outno + "'"));

            // the issue's storage fee worked out again from the receipt's rate: 9 days of 4 at 0.8
            WebSession.Execute("UPDATE wms_out_detail SET GOODSOUTFEE = 0 WHERE INBSNO = @p0", gid);
            Assert.Contains(Ok, job.Call("SetNewWMSFee", "WMSGID", gid));
            // The recalculated fee is 4 goods × 9 days × 0.8 = 28.8.
            Assert.Equal(28.8m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSOUTFEE FROM wms_out_detail WHERE INBSNO = @p0", gid)));
            string details = job.Call("GetWMSRATEDetailList", "start", "0", "limit", "20", "sort", "", "condition", "CUSTOMERNAME='" + cust + "'");
            Assert.Contains("\"FEETYPEREF\": \"收\"", details);
            // The rate detail list shows the receipt's rate as income and returns the fee as text
            // with four decimals.
            Assert.Contains("\"OUTFEE\": \"28.8000\"", details);

            // the receipt can't be unbooked while it has an issue; the issue deleted, it can
            Assert.Contains("已有出库操作", job.Call("LockWMS", "WMSGID", gid, "USERID", "U0000000-0000-0000-0000-000000000001", "LOCK", "0"));
            Assert.Contains(Ok, job.Call("DeleteOUTByBSNO", "BSNO", outno));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM wms_out WHERE BSNO = @p0", outno)));
            // Deleting by the issue number removes both the head and its lines.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM wms_out_detail WHERE INBSNO = @p0", gid)));
            Assert.Contains("已经取消费用入账", job.Call("LockWMS", "WMSGID", gid, "USERID", "U0000000-0000-0000-0000-000000000001", "LOCK", "0"));
            // With no issue left, unlocking succeeds and resets ISLOCK to 0.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT ISLOCK FROM wms WHERE GID = @p0", gid)));
        }

        [Fact]
        public void ServicesOfACustomsApplicationAreListedWithTheApplicationAndLoaded()
        {
            var job = new MvcJob("MvcShipping/MsOpApplyService");
            string bsno = WebSession.Unique("AP", 30);
            // The customs application is saved through MsOpApply, and its MBLNO is what the
            // service list must join in.
            Assert.Contains(Ok, job.Web.Post("MvcShipping/MsOpApply/Save", new Dictionary<string, string> { { "opstatus", "add" },
                { "data", "{\"BsNo\":\"" + bsno + "\",\"CustNo\":\"\",\"Mblno\":\"M" + bsno + "\",\"AccDate\":\"2024-06\",\"CustomerName\":\"测试客户\",\"CUSTOMNO\":\"" + bsno + "\"}" }, { "data2", "{}" }, { "body", "[]" } }));
            // The service row is sent with BSNO "*" and a work line carrying the real BSNO, both
            // under OPFIELD SERVICE1.
            Assert.Contains(Ok, job.Call("Save", "bsno", bsno, "data", "{\"BSNO\":\"*\",\"OPFIELD\":\"SERVICE1\",\"GID\":\"" + Guid.NewGuid() + "\",\"STATUS\":\"进行中\",\"SERVICE\":\"报检\"}",
                "body", "[{\"GID\":\"\",\"BSNO\":\"" + bsno + "\",\"OPFIELD\":\"SERVICE1\",\"STATUS\":\"完成\",\"WORK\":\"递单\"}]"));
            string list = job.Call("GetDataViewList", "start", "0", "limit", "20", "sort", "", "condition", "S.BSNO='" + bsno + "'");
            // The work line does not add a row, so the list holds a single service for the
            // application.
            Assert.Contains("\"totalCount\": 1", list);
            Assert.Contains("\"MBLNO\": \"M" + bsno + "\"", list);
            Assert.Contains("\"CUSTOMERNAME\": \"测试客户\"", job.Call("GetViewData", "handle", "edit", "BsNo", bsno));
        }

        [Fact]
        public void AirReceiptBatchMakesItsReceiptLines()
        {
            var job = new MvcJob("MvcShipping/MsOpAirn_RECEIPTWMS");
            string code = WebSession.Unique("R", 6);
            // The batch names a code and a number range, from 1 to 2, with an empty detail body.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"FIRSTCODE\":\"" + code + "\",\"STARTNO\":\"1\",\"ENDNO\":\"2\",\"RCOUNT\":\"2\"}", "DetailBody", "", "DetailDelBody", ""));
            // The batch's GID is found by its fresh code, since the save's reply isn't parsed.
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM op_airn_RECEIPTWMS WHERE FIRSTCODE = @p0", code));
            // The two lines are numbered with the code followed by 0001 and 0002, and both are
            // sent with BSNO "*".
            string made = job.Call("MakeDetail", "BSNO", gid, "DetailBody",
                "[{\"GID\":\"" + Guid.NewGuid() + "\",\"BSNO\":\"*\",\"CUSTOMERNAME\":\"测试客户\",\"FIRSTCODE\":\"" + code + "\",\"RECEIPTNO\":\"" + code + "0001\",\"RTYPE\":\"1\"},"
                + "{\"GID\":\"" + Guid.NewGuid() + "\",\"BSNO\":\"*\",\"CUSTOMERNAME\":\"测试客户\",\"FIRSTCODE\":\"" + code + "\",\"RECEIPTNO\":\"" + code + "0002\",\"RTYPE\":\"1\"}]", "DetailDelBody", "[]");
            Assert.True(made.Contains(Ok), made);
            // The lines are listed under the batch's GID, which shows MakeDetail filed them there.
            string lines = job.Call("GetBodyList", "start", "0", "limit", "20", "sort", "", "condition", "BSNO='" + gid + "'");
            Assert.Contains(code + "0001", lines);
            Assert.Contains(code + "0002", lines);
        }

        [Fact]
        public void SeaBookingFormIsAuditedIntoASeaExportBillOrRejected()
        {
            var job = new MvcJob("MvcShipping/MsSeaeOrder");
            // Each pass makes its own booking, so accepting and rejecting never touch the same
            // row.
            foreach (bool accept in new[] { true, false })
            {
                string bsno = WebSession.Unique("SO", 30);
                Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"ETD\":\"2024-06-10\"}", "data2", "{\"VESSEL\":\"COSCO\"}",
                    "body", "[{\"CTN_ID\":\"\",\"ORDNO\":\"*\",\"CTNALL\":\"40HQ\",\"CTNNUM\":2}]"));
                // ORDNO is given by the save, and the audit calls need it in the booking JSON.
                string ordno = Convert.ToString(WebSession.Scalar("SELECT ORDNO FROM crm_seaeorder WHERE BSNO = @p0", bsno));
                string booking = "{\"BSNO\":\"" + bsno + "\",\"ORDNO\":\"" + ordno + "\",\"CUSTOMERNAME\":\"测试客户\",\"ETD\":\"2024-06-10\"}";
                // The booking is submitted first, so both the audit and the rejection act on a
                // submitted booking.
                Assert.Contains(Ok, job.Call("SubmitAudit", "data", booking));
                if (accept)
                {
                    string audited = job.Call("AuditOrderForm", "data", booking, "data2", "{\"VESSEL\":\"EVER\",\"VOYNO\":\"V2\"}", "accdate", "2024-06", "op", "管理员", "custservice", "管理员");
                    Assert.True(audited.Contains(Ok), audited);
                    // An accepted booking's ORSTATUS reads "0".
                    Assert.Equal("0", Convert.ToString(WebSession.Scalar("SELECT ORSTATUS FROM crm_seaeorder WHERE BSNO = @p0", bsno)));
                    // The vessel given at audit replaces the one the booking was saved with.
                    Assert.Equal("EVER", Convert.ToString(WebSession.Scalar("SELECT VESSEL FROM op_seae WHERE BSNO = @p0", bsno)));
                    // The booking's container line is copied to the new bill, 2 boxes in all.
                    Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT SUM(CTNNUM) FROM op_ctn WHERE BSNO = @p0", bsno)));
                }
                else
                {
                    string reason = WebSession.Unique("船期不符");
                    Assert.Contains(Ok, job.Call("AuditBackOrderForm", "data", booking, "data2", "{\"VESSEL\":\"COSCO\"}", "orreason", reason));
                    // A rejected booking's ORSTATUS reads "2", and no bill is made.
                    Assert.Equal("2", Convert.ToString(WebSession.Scalar("SELECT ORSTATUS FROM crm_seaeorder WHERE BSNO = @p0", bsno)));
                    // The rejection reason shows in the booking list.
                    Assert.Contains(reason, job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "B.BSNO='" + bsno + "'"));
                    Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_seae WHERE BSNO = @p0", bsno)));
                }
            }
        }

        [Fact]
        public void BillScreenListsAFeesSettlementsAndInvoiceWriteOffs()
        {
            // a fee's settlement and its invoice write-off, as the settlement and invoice screens record them
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("OT", 30), fee = Guid.NewGuid().ToString(), settlement = WebSession.Unique("ST", 20), writeOff = WebSession.Unique("HX", 20), inv = WebSession.Unique("INV");
            // The settlement's user is stored as the admin's GID, and the lists must resolve it to
            // a name.
            WebSession.Execute("INSERT INTO ch_fee_settlement (GID, BILLNO, BILLDATE, SETTLEUSER) VALUES (@p0, @p1, '2024-06-05', 'U0000000-0000-0000-0000-000000000001')", Guid.NewGuid().ToString(), settlement);
            // The fee was settled for 800 of its 1000, and the row is tied to the settlement
            // through BILLNO.
            WebSession.Execute("INSERT INTO ch_fee_do (Gid, bsno, customername, feeid, feename, Doamount, feetype, createtime, BILLNO, CURRENCY, AMOUNT, CATEGORY, EXCHANGERATE, ORIGCURRENCY, ORIGAMOUNT, ISDELETED) "
                + "VALUES (@p0, @p1, N'测试客户', @p2, N'海运费', 800, 1, '2024-06-05', @p3, 'RMB', 1000, 1, 1, 'RMB', 800, 0)", Guid.NewGuid().ToString(), bsno, fee, settlement);
            // The write-off stores its operator by name in OP.
            WebSession.Execute("INSERT INTO ch_fee_invoicehexiao (BILLNO, INVNO, INVDATE, OP) VALUES (@p0, @p1, '2024-06-06', N'管理员')", writeOff, inv);
            WebSession.Execute("INSERT INTO ch_fee_do_invoice (GID, BSNO, CUSTOMERNAME, FEEID, FEENAME, DOAMOUNT, FEETYPE, CREATETIME, BILLNO, CURRENCY, AMOUNT, EXCHANGERATE, ORIGCURRENCY, ORIGAMOUNT, ISDELETED) "
                + "VALUES (@p0, @p1, N'测试客户', @p2, N'海运费', 800, '1', '2024-06-06', @p3, 'RMB', 1000, 1, 'RMB', 800, 0)", Guid.NewGuid().ToString(), bsno, fee, writeOff);

            string done = web.Post("MvcShipping/MsOpBill/GetFeeDoList", new Dictionary<string, string> { { "condition", "c.FEEID='" + fee + "'" }, { "dotype", "1" } });
            // The fee has exactly one settlement row.
            Assert.Contains("\"num\": 1", done);
            Assert.Contains("\"BILLNO\": \"" + settlement + "\"", done);
            // BILLUSER comes from the settlement's SETTLEUSER, turned from the GID into the
            // admin's name.
            Assert.Contains("\"BILLUSER\": \"管理员\"", done);
            string written = web.Post("MvcShipping/MsOpBill/GetInvHXFeeDoList", new Dictionary<string, string> { { "condition", "c.FEEID='" + fee + "'" } });
            Assert.Contains("\"INVNO\": \"" + inv + "\"", written);
            // The write-off list gives BILLUSER from the write-off's OP.
            Assert.Contains("\"BILLUSER\": \"管理员\"", written);
        }
    }
}
