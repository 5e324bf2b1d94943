/*
 * Exercises the shared lookup endpoints under CommMng/BasicDataRef, the export, report and print
 * screens, the container status and repair picture actions, and the trade contract's AMS and
 * document actions, using HTTP calls and direct database inserts. Each test first seeds its own
 * rows, with names from WebSession.Unique or fresh GUIDs, so its assertions match only what it
 * entered in a database shared with other runs. It then posts to an action and checks fragments of
 * the JSON or HTML answer. Lookups turns a controller into a compact caller, Field reads one value
 * out of a JSON answer, and SaveCard creates the container card that both container tests need
 * before anything can be listed or attached.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The reference lookups that the edit screens fill their pickers from
    /// (CommMng/BasicDataRef), the shared export, report demo and print screens (CommMng/PubSys,
    /// CommMng/Print), the container status screens and repair pictures (MvcContainer/MsOpCtnBsCard),
    /// and the trade contract's AMS filing and document files (Import/ImportTrade).</summary>
    public class SharedLookupsPrintsAndContainerStatusTests
    {
        /// <summary>
        /// Admin is the GID expected back wherever an answer reports the session user, and it is
        /// the user in the seeded rights row; Demo is written into CORPID and COMPANYID columns and
        /// is expected back from GetcompanyList.
        /// </summary>
        const string Admin = "U0000000-0000-0000-0000-000000000001", Demo = "C0000000-0000-0000-0000-000000000001";

        /// <summary>
        /// Returns the value of the first occurrence of the key anywhere in the JSON, quoted or
        /// not. The capture stops at the first quote, comma or closing brace, so "A": "x,y" yields
        /// "x". A missing key yields "" because an unmatched group's Value is empty. On a list
        /// answer this reads the first row only.
        /// </summary>
        static string Field(string json, string name)
        {
            return System.Text.RegularExpressions.Regex.Match(json, "\"" + name + "\":\\s*\"?([^\",}]*)").Groups[1].Value;
        }

        /// <summary>
        /// Returns a caller that takes an action name and flat name/value pairs such as
        /// {"condition", "X='1'"}. Pairs are read two at a time: an odd trailing name is dropped,
        /// and a repeated name keeps its last value. Every space, LF and CR is removed from the
        /// answer so expected JSON can be written without whitespace. This also removes spaces
        /// inside values.
        /// </summary>
        static Func<string, string[], string> Lookups(WebSession web, string controller)
        {
            return (action, fields) =>
            {
                var form = new Dictionary<string, string>();
                for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
                return web.Post(controller + "/" + action, form).Replace(" ", "").Replace("\n", "").Replace("\r", "");
            };
        }

        /// <summary>
        /// Seeds one row in each shipping code table and checks that every matching BasicDataRef
        /// list returns it with the expected key names. Lists without a condition are only checked
        /// for containing the row. The ref lists that take a condition answer success true with
        /// data, or success false when nothing matches.
        /// </summary>
        [Fact]
        public void TheShippingCodeLookupsFindTheContainerLanePortVesselPackageCurrencyAndCountryCodesEntered()
        {
            var call = Lookups(WebSession.Admin(), "CommMng/BasicDataRef");
            // Each code is unique to this run, so the assertions can use Contains against full
            // lists that also hold rows from other tests.
            string ctn = WebSession.Unique("C"), lane = WebSession.Unique("L"), frt = WebSession.Unique("F"), bl = WebSession.Unique("BL"), service = WebSession.Unique("SV"),
                template = WebSession.Unique("T"), vessel = WebSession.Unique("V"), package = WebSession.Unique("PK"), curr = WebSession.Unique("CU"), country = WebSession.Unique("CN"),
                port = WebSession.Unique("DP"), load = WebSession.Unique("LP"), voy = WebSession.Unique("VY");
            WebSession.Execute("INSERT INTO code_ctn (CTNID, CTNSIZE, CTNTYPE, CTN, EDICODE) VALUES (@p0, '45', 'HQ', @p1, '45G1')", ctn, ctn + "HQ");
            WebSession.Execute("INSERT INTO code_lanes (gid, LANEID, LANE, LANEEN, EDICODE) VALUES (@p0, @p1, @p2, 'EUROPE', 'EU')", Guid.NewGuid().ToString(), lane, lane + "欧洲线");
            WebSession.Execute("INSERT INTO code_frt (FEID, FRT, FRTCNAME, EDICODE) VALUES (@p0, @p1, N'整箱', 'FCL')", frt, frt + "FCL");
            WebSession.Execute("INSERT INTO code_bltype (GID, BLTYPE) VALUES (@p0, @p1)", Guid.NewGuid().ToString(), bl);
            WebSession.Execute("INSERT INTO code_service (GID, SERVICE) VALUES (@p0, @p1)", Guid.NewGuid().ToString(), service);
            WebSession.Execute("INSERT INTO code_Template (TEMPLATEID, TEMPLATE) VALUES (@p0, N'电放提单')", template);
            WebSession.Execute("INSERT INTO code_vessel (VSID, VESSEL, CNAME, EDICODE) VALUES (@p0, @p1, N'中远之星', 'CSX')", Guid.NewGuid().ToString(), vessel);
            WebSession.Execute("INSERT INTO code_package (GID, PKGS, CEXPLAIN, EDICODE) VALUES (@p0, 0, @p1, 'CT')", Guid.NewGuid().ToString(), package);
            WebSession.Execute("INSERT INTO code_currency (GID, CODENAME, NAME, DEFAULTRATE) VALUES (@p0, @p1, N'测试币', 6.5)", Guid.NewGuid().ToString(), curr);
            WebSession.Execute("INSERT INTO code_country (GID, COUNTRYID, COUNTRY, COUNTRYENAME) VALUES (@p0, @p1, N'测试国', 'TESTLAND')", Guid.NewGuid().ToString(), country);
            WebSession.Execute("INSERT INTO code_disport (PORTID, PORT, CNAME, COUNTRY, EDICODE) VALUES (@p0, @p1, N'汉堡', 'GERMANY', 'DEHAM')", port, port + "HAMBURG");
            WebSession.Execute("INSERT INTO code_loadport (PORTID, PORT, CNAME, EDICODE) VALUES (@p0, @p1, N'青岛', 'CNTAO')", load, load + "QINGDAO");
            // The voyage is tied to the vessel only through the VESSEL column, which is what
            // GetVoyRefList is filtered on below.
            WebSession.Execute("INSERT INTO code_voyno (VOID, VOYNO, VESSEL) VALUES (@p0, @p1, @p2)", Guid.NewGuid().ToString(), voy, vessel);

            Assert.Contains("\"CTNID\":\"" + ctn + "\",\"CTNSIZE\":\"45\",\"CTNTYPE\":\"HQ\",\"CTN\":\"" + ctn + "HQ\",\"EDICODE\":\"45G1\"", call("GetCodeCtnList", new string[0]));
            // The ref shape shared by the two container lists: code, name, and both joined with a
            // dash. StartsWith requires the seeded row to be first in data, and the single-id
            // condition makes it the only row.
            string ctnRef = "[{\"CtnCode\":\"" + ctn + "\",\"CtnName\":\"" + ctn + "HQ\",\"CodeAndName\":\"" + ctn + "-" + ctn + "HQ\"";
            Assert.StartsWith("{\"success\":true,\"data\":" + ctnRef, call("GetCtnRefList", new[] { "condition", "CTNID='" + ctn + "'" }));
            // GetCtnDispList expects its condition written against the c alias, while
            // GetCtnRefList takes the bare column.
            Assert.StartsWith("{\"success\":true,\"data\":" + ctnRef, call("GetCtnDispList", new[] { "condition", "c.CTNID='" + ctn + "'" }));
            // A fresh unique id matches no row, and the ref list then reports success false rather
            // than an empty data array.
            Assert.Contains("\"success\":false", call("GetCtnRefList", new[] { "condition", "CTNID='" + WebSession.Unique("C") + "'" }));
            // GetCtnDisp takes no input; the test only checks that an entry with ID "1" is
            // present.
            Assert.Contains("\"ID\":\"1\"", call("GetCtnDisp", new string[0]));
            Assert.Contains("\"LANEID\":\"" + lane + "\",\"LANE\":\"" + lane + "欧洲线\",\"LANEEN\":\"EUROPE\"", call("GetCodeLaneList", new string[0]));
            Assert.Contains("\"FEID\":\"" + frt + "\",\"FRT\":\"" + frt + "FCL\",\"FRTCNAME\":\"整箱\"", call("GetCodeFrtList", new string[0]));
            Assert.Contains("\"BLTYPE\":\"" + bl + "\"", call("GetCodeBLTYPEList", new string[0]));
            Assert.Contains("\"SERVICE\":\"" + service + "\"", call("GetCodeSERVICEList", new string[0]));
            Assert.Contains("{\"TEMPLATEID\":\"" + template + "\",\"TEMPLATE\":\"电放提单\"}", call("GetCodeTemplateList", new string[0]));
            Assert.Contains("\"VESSEL\":\"" + vessel + "\",\"CNAME\":\"中远之星\",\"CodeAndName\":\"" + vessel + "-中远之星\"", call("GetVesselList", new[] { "condition", "VESSEL='" + vessel + "'" }));
            Assert.Contains("\"CEXPLAIN\":\"" + package + "\",\"EDICODE\":\"CT\"", call("GetCodePackageList", new string[0]));
            Assert.Contains("\"CODENAME\":\"" + curr + "\",\"NAME\":\"测试币\"", call("GetCodeCurrencyList", new[] { "condition", "CODENAME='" + curr + "'" }));
            // GetcurrRefList answers in lowercase keys and formats the rate with four decimals, so
            // the 6.5 inserted above comes back as "6.5000".
            Assert.Contains("\"codename\":\"" + curr + "\",\"defaultrate\":\"6.5000\"", call("GetcurrRefList", new[] { "condition", "CODENAME='" + curr + "'" }));
            Assert.Contains("\"countryid\":\"" + country + "\",\"country\":\"测试国\",\"country_idandname\":\"" + country + "-测试国\"", call("GetCountryRefList", new[] { "condition", "COUNTRYID='" + country + "'" }));
            Assert.Contains("\"PORTID\":\"" + port + "\",\"PORT\":\"" + port + "HAMBURG\",\"CNAME\":\"汉堡\"", call("GetCodeDisportList", new string[0]));
            Assert.Contains("\"PORTID\":\"" + load + "\",\"PORT\":\"" + load + "QINGDAO\",\"CNAME\":\"青岛\",\"EDICODE\":\"CNTAO\"", call("GetCodeLoadportList", new string[0]));
            // For a voyage, the code, the name and CodeAndName all carry the voyage number alone,
            // with no dash.
            Assert.Contains("{\"VoyCode\":\"" + voy + "\",\"VoyName\":\"" + voy + "\",\"CodeAndName\":\"" + voy + "\"}", call("GetVoyRefList", new[] { "condition", "VESSEL='" + vessel + "'" }));
        }

        /// <summary>
        /// Seeds a goods type with goods and a CIQ detail, a fee in a group, a source with a
        /// detail, a key code, an explanation detail, a bank and a reminder. It then reads each
        /// back through its BasicDataRef lookup, mostly by a condition on the code entered.
        /// </summary>
        [Fact]
        public void TheGoodsFeeSourceAndBankLookupsFindTheRowsEnteredByTheirCodes()
        {
            var call = Lookups(WebSession.Admin(), "CommMng/BasicDataRef");
            // The goods type and goods ids are GUIDs because other rows point at them, through
            // GoodsTypeGID and LINKGID.
            string type = Guid.NewGuid().ToString(), typeCode = WebSession.Unique("GT"), goods = Guid.NewGuid().ToString(), goodCode = WebSession.Unique("HS"), ciq = WebSession.Unique("CIQ");
            string fee = WebSession.Unique("FEE"), group = WebSession.Unique("组"), source = Guid.NewGuid().ToString(), sourceName = WebSession.Unique("SRC"), key = WebSession.Unique("KEY");
            string explan = Guid.NewGuid().ToString(), bank = WebSession.Unique("BK"), remind = WebSession.Unique("RM");
            WebSession.Execute("INSERT INTO code_goodsType (gid, GoodsTypeCode, GoodsTypeName, Description) VALUES (@p0, @p1, N'冻品', N'冷冻')", type, typeCode);
            WebSession.Execute("INSERT INTO code_goods (GID, GOODCODE, GOODNAME, DESCRIP, ARRATE, APRATE, ISSTOP, GoodsTypeGID) VALUES (@p0, @p1, N'冻牛肉', '0202', 12, 9, 0, @p2)", goods, goodCode, type);
            WebSession.Execute("INSERT INTO code_goods_detail (GID, LINKGID, GOODCODE, GOODNAME) VALUES (@p0, @p1, @p2, N'去骨牛肉')", Guid.NewGuid().ToString(), goods, ciq);
            WebSession.Execute("INSERT INTO code_fee (GID, CODE, NAME, FEEGROUP) VALUES (@p0, @p1, N'查验费', @p2)", Guid.NewGuid().ToString(), fee, group);
            // SOURCEID is given the same GUID as GID. GetSource answers it as SourceID, and the
            // detail row links to the source through that value.
            WebSession.Execute("INSERT INTO code_source (GID, SOURCEID, SOURCENAME, CORPID) VALUES (@p0, @p0, @p1, @p2)", source, sourceName, Demo);
            WebSession.Execute("INSERT INTO code_source_detail (GID, SOURCEID, SOURCEDETAIL) VALUES (@p0, @p1, N'直客')", Guid.NewGuid().ToString(), source);
            WebSession.Execute("INSERT INTO crm_keycode (GID, KEYTYPE, KEYVALUE) VALUES (@p0, N'危险品', @p1)", Guid.NewGuid().ToString(), key);
            WebSession.Execute("INSERT INTO ct_explan_detail (GID, LINKGID, EXPLAN) VALUES (@p0, @p1, N'收货款')", Guid.NewGuid().ToString(), explan);
            WebSession.Execute("INSERT INTO sys_bank (GID, CODENAME, BANKNAME, FINANCESOFTCODE, CURRENCY) VALUES (@p0, @p1, N'中国银行青岛分行', '1002', 'RMB')", Guid.NewGuid().ToString(), bank);
            WebSession.Execute("INSERT INTO sys_remind (REMINDNAME, REMINDSQL) VALUES (@p0, 'select 1')", remind);

            Assert.Contains("\"GoodsTypeCode\":\"" + typeCode + "\",\"GoodsTypeName\":\"冻品\"", call("GetCodeGoodsTypeList", new string[0]));
            string goodsList = call("GetCodeGoodsList", new[] { "condition", "GOODCODE='" + goodCode + "'" });
            Assert.Contains("\"GOODNAME\":\"冻牛肉\"", goodsList);
            Assert.Contains("\"CodeAndName\":\"" + goodCode + "-冻牛肉\",\"GoodsTypeGID\":\"" + type + "\",\"GoodsTypeName\":\"冻品\"", goodsList);
            // The cargo shape expected from two lookups. tariff carries the DESCRIP inserted above
            // ("0202"), and tax carries ARRATE 12 in four-decimal form, not APRATE 9.
            // GetCargoRefList finds it by code and GetCargoTax by the goods GID.
            string cargo = "\"code\":\"" + goodCode + "\",\"name\":\"冻牛肉\",\"codeandname\":\"" + goodCode + "-冻牛肉\",\"tariff\":\"0202\",\"tax\":\"12.0000\"";
            Assert.Contains(cargo, call("GetCargoRefList", new[] { "condition", "GOODCODE='" + goodCode + "'" }));
            Assert.Contains(cargo, call("GetCargoTax", new[] { "condition", "GID='" + goods + "'" }));
            Assert.Contains("\"PluCode\":\"" + goodCode + "\",\"PluName\":\"冻牛肉\"", call("GetPluRefList", new[] { "condition", "GOODCODE='" + goodCode + "'" }));
            Assert.Contains("\"cargoinfoid\":\"" + goods + "\",\"ciqcode\":\"" + ciq + "\",\"ciqname\":\"去骨牛肉\"", call("GetCargociqRefList", new[] { "condition", "LINKGID='" + goods + "'" }));
            Assert.Contains("\"Name\":\"查验费\",\"CodeAndName\":\"" + fee + "-查验费\"", call("GetFeeTypeRefList", new[] { "condition", "CODE='" + fee + "'" }));
            // Filtered by the fee's CODE, GetFeeGroupRefList answers the fee's group as its code,
            // name and CodeAndName alike.
            Assert.Contains("{\"FeeCode\":\"" + group + "\",\"Name\":\"" + group + "\",\"CodeAndName\":\"" + group + "\"", call("GetFeeGroupRefList", new[] { "condition", "CODE='" + fee + "'" }));
            Assert.Contains("\"SourceID\":\"" + source + "\",\"SourceName\":\"" + sourceName + "\"", call("GetSource", new string[0]));
            // GetSourceDetail takes the source id in its own SourceId field, while
            // GetSourceDetail2 takes a condition.
            Assert.Contains("\"SourceID\":\"" + source + "\",\"SourceDetail\":\"直客\"", call("GetSourceDetail", new[] { "SourceId", source }));
            Assert.Contains("\"SourceDetail\":\"直客\"", call("GetSourceDetail2", new[] { "condition", "SOURCEID='" + source + "'" }));
            Assert.Contains("\"KEYTYPE\":\"危险品\",\"KEYVALUE\":\"" + key + "\"", call("GetCrmKeyCodeList", new[] { "condition", "KEYVALUE='" + key + "'" }));
            Assert.Contains("\"EXPLAN\":\"收货款\"", call("GetEXPLAN", new[] { "condition", "LINKGID='" + explan + "'" }));
            // An explanation LINKGID with no detail rows answers success false.
            Assert.Contains("\"success\":false", call("GetEXPLAN", new[] { "condition", "LINKGID='" + Guid.NewGuid() + "'" }));
            Assert.Contains("\"bankname\":\"中国银行青岛分行\",\"FINANCESOFTCODE\":\"1002\",\"codename\":\"" + bank + "\"", call("GetBank", new[] { "condition", "CODENAME='" + bank + "'" }));
            // The reminder SQL inserted as "select 1" is expected as "select1" because Lookups
            // strips spaces from the answer.
            Assert.Contains("{\"RemindName\":\"" + remind + "\",\"RemindSql\":\"select1\"", call("Getimportremind", new[] { "condition", "REMINDNAME='" + remind + "'" }));
        }

        /// <summary>
        /// Creates a client through MsInfoClient's Save with one bank account, and adds a contact
        /// through SaveContact. It then reads both back through the customer, invoice, account,
        /// contact and trader lookups.
        /// </summary>
        [Fact]
        public void TheCustomerLookupsFindAClientEnteredWithItsBankAccountAndContact()
        {
            var job = new MvcJob("MvcShipping/MsInfoClient");
            string name = WebSession.Unique("客户"), gid = Guid.NewGuid().ToString(), contact = Guid.NewGuid().ToString(), account = WebSession.Unique("6222");
            // The client is added with a GID chosen here so that later conditions can point at it.
            // data2 is empty, and body holds one RMB account whose blank GID and LINKID are left
            // for the save to fill.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"SHORTNAME\":\"" + name + "\",\"CODENAME\":\"" + name + "\",\"DESCRIPTION\":\"" + name + "有限公司\",\"ENFULLNAME\":\"ACME\",\"ADDR\":\"青岛市\",\"ISCONTROLLER\":true}",
                "data2", "{}", "body", "[{\"GID\":\"\",\"LINKID\":\"\",\"BANKNAME\":\"中国银行\",\"ACCOUNT\":\"" + account + "\",\"CURRENCY\":\"RMB\"}]"));
            // The contact's LINKID is the client's GID, which is how GetCustomContact and
            // GetInfoClientContactList find it below.
            Assert.Contains("\"Success\": true", job.Call("SaveContact", "opstatus", "add", "data", "{\"GID\":\"" + contact + "\",\"LINKID\":\"" + gid + "\",\"SHOWNAME\":\"李四\",\"TEL\":\"021-1\",\"EMAIL\":\"li@acme.example\"}"));

            var call = Lookups(job.Web, "CommMng/BasicDataRef");
            string mine = "CODENAME='" + name + "'";
            string custom = call("GetCustomRefList", new[] { "condition", mine });
            Assert.Contains("{\"GId\":\"" + gid + "\",\"CustCode\":\"" + name + "\",\"CustName\":\"" + name + "\"", custom);
            // ISCONTROLLER, saved as JSON true, is answered as the string "True".
            Assert.Contains("\"ISCONTROLLER\":\"True\"", custom);
            Assert.Contains("\"ADDR\":\"青岛市\"", call("GetCustomYardRefList", new[] { "condition", mine }));
            string invoice = call("GetCustomInvRefList", new[] { "condition", mine });
            // The invoice lookup takes the RMB title from DESCRIPTION and the RMB bank and account
            // from the saved RMB row. The USD title comes from ENFULLNAME, and the USD bank is
            // empty because no USD account was saved.
            Assert.Contains("\"RMBBillRises\":\"" + name + "有限公司\",\"RMBBank\":\"中国银行\",\"RMBAccount\":\"" + account + "\",\"USDBillRises\":\"ACME\",\"USDBank\":\"\"", invoice);
            Assert.Contains("\"BANKNAME\":\"中国银行\"", call("GetCustomACCOUNTList", new[] { "condition", "LINKID='" + gid + "'" }));
            Assert.Contains("\"CUSTNAME\":\"" + name + "\"", call("GetCustomACCOUNTList", new[] { "condition", "LINKID='" + gid + "'" }));
            Assert.Contains("\"SHOWNAME\":\"李四\",\"TEL\":\"021-1\"", call("GetCustomContact", new[] { "linkId", gid }));
            Assert.Contains("\"EMAIL\":\"li@acme.example\"", call("GetCustomContactList", new[] { "custCode", name }));
            // An unknown custCode answers success true with an empty data array, unlike the ref
            // lists, which answer success false when nothing matches.
            Assert.Contains("{\"success\":true,\"data\":[]}", call("GetCustomContactList", new[] { "custCode", WebSession.Unique("无") }));
            Assert.Contains("\"LINKID\":\"" + gid + "\",\"SHOWNAME\":\"李四\"", call("GetInfoClientContactList", new[] { "condition", "LINKID='" + gid + "'" }));
            // codename joins the code and the name with a dash, and codeEnName joins the code and
            // the English full name; GetTrader and GetPCTrader must both give this shape.
            string trader = "{\"gid\":\"" + gid + "\",\"name\":\"" + name + "\",\"code\":\"" + name + "\",\"codename\":\"" + name + "-" + name + "\",\"description\":\"" + name + "有限公司\",\"EnFullName\":\"ACME\",\"codeEnName\":\"" + name + "-ACME\"";
            Assert.Contains(trader, call("GetTrader", new[] { "condition", mine }));
            Assert.Contains(trader, call("GetPCTrader", new[] { "condition", mine }));
            Assert.Contains("{\"gid\":\"" + Demo + "\",\"code\":\"DEMO\",\"name\":\"演示公司\"", call("GetcompanyList", new[] { "condition", "CODENAME='DEMO'" }));
        }

        /// <summary>
        /// Saves an item through MsCwItem, then seeds a parent and a child account in the latest
        /// started set, three department cheques and a sea export business. It checks the account,
        /// currency, unused cheque and business kind lookups against these rows.
        /// </summary>
        [Fact]
        public void TheAccountLookupsFindTheAccountsOfTheStartedSetTheirCurrenciesItemsUnusedChequesAndBusinessKinds()
        {
            var items = new MvcJob("MvcShipping/MsCwItem");
            string item = WebSession.Unique("IT");
            // GID "*" marks a new row. The listed item then carries the session user's name as its
            // modifier.
            Assert.Contains("\"Success\": true", items.Call("Save", "body", "[{\"GID\":\"*\",\"ITEMCODE\":\"" + item + "\",\"ITEMNAME\":\"差旅费\",\"FINANCESOFTCODE\":\"F01\"}]"));
            var call = Lookups(items.Web, "CommMng/BasicDataRef");
            Assert.Contains("\"ITEMNAME\":\"差旅费\"", call("GetCwItemList", new[] { "condition", "ITEMCODE='" + item + "'" }));
            Assert.Contains("\"MODIFIEDUSERNAME\":\"管理员\",\"CodeAndName\":\"" + item + "-差旅费\"", call("GetCwItemList", new[] { "condition", "ITEMCODE='" + item + "'" }));

            // acc becomes the non-detailed parent account and detail its detailed child; parent
            // and child are their GL row GIDs.
            string acc = WebSession.Unique("6601", 12), detail = WebSession.Unique("6602", 12), parent = Guid.NewGuid().ToString(), child = Guid.NewGuid().ToString();
            // Takes the started set with the latest STARTMONTH among those not deleted, so the GL
            // rows below belong to it.
            string start = Convert.ToString(WebSession.Scalar("SELECT TOP 1 GID FROM cw_design_startusing WHERE (ISDELETE = 0 OR ISDELETE IS NULL) ORDER BY STARTMONTH DESC"));
            WebSession.Execute("INSERT INTO cw_accitems (GID, ACCID, ACCNAME, DC, DETAILED, ISFCY, ISDEPTACC, ISEMPLACC, ISCORPACC, ISITEMACC) VALUES (@p0, @p1, N'管理费用', N'借', 1, 0, 1, 0, 0, 0)", Guid.NewGuid().ToString(), acc);
            // The year is the first four digits of the accounting date answered by
            // MsCwCurrencyRate's GetACCDATE, which puts the GL rows in the accounting year in use.
            string year = System.Text.RegularExpressions.Regex.Match(new MvcJob("MvcShipping/MsCwCurrencyRate").Call("GetACCDATE"), "\"data\": \"(\\d{4})-").Groups[1].Value;
            // The parameters are numbered out of order: each call passes GID, ACCID, name,
            // DETAILED flag, parent GID, started set and year as @p0 to @p6, and @p6 fills YEAR.
            string gl = "INSERT INTO cw_accitems_gl (GID, ACCID, ACCNAME, DETAILED, DC, YEAR, MONTH, ISENABLE, PACCGID, STARTGID, ISFCY) VALUES (@p0, @p1, @p2, @p3, N'借', @p6, '01', 1, @p4, @p5, 1)";
            // The parent is not detailed and has PACCGID "0"; the child is detailed and points at
            // the parent's GID.
            WebSession.Execute(gl, parent, acc, "管理费用", false, "0", start, year);
            WebSession.Execute(gl, child, detail, "办公费", true, parent, start, year);
            // Only the child gets a currency row, USD, linked by its GL GID.
            WebSession.Execute("INSERT INTO cw_accitems_currency (GID, LINKGID, CURRENCY, CORPID) VALUES (@p0, @p1, 'USD', @p2)", Guid.NewGuid().ToString(), child, Demo);

            Assert.Contains("\"ACCIDNAME\":\"" + acc + "-管理费用\",\"DC\":\"借\"", call("GetAccitems", new[] { "condition", "ACCID='" + acc + "'" }));
            // ISDEPTACC, inserted as 1, is answered as the JSON boolean true.
            Assert.Contains("\"ISDEPTACC\":true", call("GetAccitems", new[] { "condition", "ACCID='" + acc + "'" }));
            string both = "ACCID in ('" + acc + "','" + detail + "')";
            Assert.Contains("\"ACCIDNAME\":\"" + detail + "-办公费\"", call("GetMngAccitems", new[] { "condition", both }));
            // Of the two accounts, GetCwAccitemsGl answers only the detailed child, while
            // GetCwAccitemsGlAll below answers both.
            string started = call("GetCwAccitemsGl", new[] { "condition", both });
            Assert.Contains("\"ACCIDNAME\":\"" + detail + "-办公费\"", started);
            Assert.DoesNotContain(acc + "-管理费用", started);
            string all = call("GetCwAccitemsGlAll", new[] { "condition", both });
            Assert.Contains(acc + "-管理费用", all);
            Assert.Contains(detail + "-办公费", all);
            Assert.Contains("\"PACCGID\":\"" + parent + "\"", call("GetCwAccitems", new[] { "condition", "ACCID='" + detail + "'" }));
            Assert.Contains("\"LINKGID\":\"" + child + "\",\"CURRENCY\":\"USD\"", call("GetCwAccitemsCurrencyList", new[] { "condition", "LINKGID='" + child + "'" }));

            // a department's cheques that no other claim has taken
            string dept = Guid.NewGuid().ToString(), claim = Guid.NewGuid().ToString();
            // A non-negative number below 10^12 taken from a fresh GUID. This makes the three
            // consecutive cheque numbers unlikely to collide with those of other runs.
            long first = Math.Abs(BitConverter.ToInt64(Guid.NewGuid().ToByteArray(), 0) % 1000000000000L);
            // The three cheques are first, first+1 and first+2; only first+2 is marked used.
            for (long n = first; n < first + 3; n++)
                WebSession.Execute("INSERT INTO ch_cheque (CHEQUENUM, DEPTID, ISUSED) VALUES (@p0, @p1, @p2)", n, dept, n == first + 2);
            // first+1 is held by some other claim, and first is held by the claim that will ask.
            WebSession.Execute("INSERT INTO OA_Baoxiao (BXGID, GID, CHEQUENUM) VALUES (@p0, @p0, @p1)", Guid.NewGuid().ToString(), first + 1);
            WebSession.Execute("INSERT INTO OA_Baoxiao (BXGID, GID, CHEQUENUM) VALUES (@p0, @p0, @p1)", claim, first);
            // For its own claim, the department's free cheques are only first: first+1 is held
            // elsewhere and first+2 is used. The number is answered with four decimals, e.g. 123
            // as "123.0000", and exactly one CHEQUENUM may appear.
            string cheques = call("GetUnusedCHEQUENUM", new[] { "DEPTID", dept, "BXGID", claim });
            Assert.StartsWith("{\"success\":true,\"data\":[{\"CHEQUENUM\":\"" + first + ".0000\"", cheques);
            Assert.Equal(1, System.Text.RegularExpressions.Regex.Matches(cheques, "\"CHEQUENUM\"").Count);
            // For any other claim, first counts as taken by the claim holding it and is not
            // offered.
            Assert.DoesNotContain(first + ".0000", call("GetUnusedCHEQUENUM", new[] { "DEPTID", dept, "BXGID", Guid.NewGuid().ToString() }));

            string bsno = WebSession.Unique("OPLB");
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, CORPID) VALUES (@p0, @p0, @p1)", bsno, Demo);
            // The business number exists in op_seae, so GetOPLBList answers that table as its
            // kind, together with its display name.
            Assert.Contains("{\"OPLB\":\"op_seae\",\"OPLBNAME\":\"海运出口\"}", call("GetOPLBList", new[] { "condition", "BSNO='" + bsno + "'" }));
        }

        /// <summary>The smallest JPEG file (start and end of image), as the upload forms send a picture.</summary>
        static readonly byte[] Jpeg = { 0xFF, 0xD8, 0xFF, 0xD9 };

        /// <summary>
        /// Checks the user, rights, existence, field, general select and workflow lookups against
        /// rows entered here, then checks the file upload and its answer when no file is sent.
        /// </summary>
        [Fact]
        public void TheRightFlowAndQueryLookupsAnswerForTheRowsEnteredAndAFileIsUploaded()
        {
            var web = WebSession.Admin();
            var call = Lookups(web, "CommMng/BasicDataRef");
            Assert.Contains("{\"GID\":\"" + Admin + "\",\"UserCode\":\"admin\",\"UserName\":\"管理员\",\"CodeAndName\":\"admin-管理员\",\"Tel\":\"0532-80000000\"", call("GetUserLinkRefList", new string[0]));

            string right = WebSession.Unique("mod"), info = Guid.NewGuid().ToString(), range = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, ISDELETE) VALUES (@p0, @p1, N'测试权限', 0)", info, right);
            // A rights row for Admin on the new right, with visible range 2 and operate range 1,
            // which GetAuthorityRange must echo.
            WebSession.Execute("INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES (@p0, @p1, @p2, 2, 1)", range, Admin, info);
            Assert.Contains("\"GID\":\"" + range + "\",\"VISIBLERANGE\":\"2\",\"OPERATERANGE\":\"1\"", call("GetAuthorityRange", new[] { "modName", right, "USERID", Admin }));
            // For a user with no rights row, the answer still comes back with GID null rather than
            // failing.
            Assert.Contains("\"GID\":null", call("GetAuthorityRange", new[] { "modName", right, "USERID", Guid.NewGuid().ToString() }));

            string mine = "NAME='" + right + "'";
            // GetExist answers the count of matching rows: 1 for the seeded name and 0 for an
            // unknown one. GetExist2 answers 2 when each of its two tables has one match.
            Assert.Contains("\"data\":1}", call("GetExist", new[] { "tablename", "user_authority_info", "condition", mine }));
            Assert.Contains("\"data\":2}", call("GetExist2", new[] { "tablename", "user_authority_info", "condition", mine, "tablename2", "user_authority_range", "condition2", "AUTHORITYID='" + info + "'" }));
            Assert.Contains("\"data\":0}", call("GetExist", new[] { "tablename", "user_authority_info", "condition", "NAME='" + WebSession.Unique("mod") + "'" }));
            Assert.Contains("\"DESCRIPTION\":\"测试权限\"", call("GetField", new[] { "tablename", "user_authority_info", "condition", mine }));
            // GeneralSelect takes a whole select statement in condition and answers its columns
            // under the aliases given, here DESCRIPTION as GVALUE.
            Assert.Contains("{\"GID\":\"" + info + "\",\"GVALUE\":\"测试权限\"}", call("GeneralSelect", new[] { "condition", "select GID, DESCRIPTION GVALUE from user_authority_info where " + mine }));

            // a company's flow, its steps in their order, and its type number
            string flow = Guid.NewGuid().ToString(), flowName = WebSession.Unique("流程"), typeNo = WebSession.Unique("TN");
            WebSession.Execute("INSERT INTO workflow (GID, NAME, TYPENO, ISDELETE, COMPANYID) VALUES (@p0, @p1, @p2, 0, @p3)", flow, flowName, typeNo, Demo);
            // GROUPID is given the same value as STEPNO. Steps are inserted with 2 before 1, and
            // the assertion below requires them answered in STEPNO order, with ISLAST as "False"
            // or "True".
            string step = "INSERT INTO workflow_step (GID, NAME, STEPNO, GROUPID, ISMUST, ISLAST, WORKFLOWID) VALUES (@p0, @p1, @p2, @p2, 1, @p3, @p4)";
            WebSession.Execute(step, Guid.NewGuid().ToString(), "经理", 2, true, flow);
            WebSession.Execute(step, Guid.NewGuid().ToString(), "主管", 1, false, flow);
            string steps = call("GetWorkFlowStep", new[] { "WorkFlowName", flowName });
            Assert.Matches("\"NAME\":\"主管\",\"STEPNO\":\"1\".*\"ISLAST\":\"False\".*\"NAME\":\"经理\",\"STEPNO\":\"2\".*\"ISLAST\":\"True\"", steps);
            // An unknown flow name answers success false.
            Assert.Contains("\"success\":false", call("GetWorkFlowStep", new[] { "WorkFlowName", WebSession.Unique("流程") }));
            Assert.Contains("{\"GID\":\"" + flow + "\",\"NAME\":\"" + flowName + "\",\"TYPENO\":\"" + typeNo + "\"", call("GetTYPENO", new[] { "condition", "NAME='" + flowName + "'" }));

            // The file goes in a part named file, with the target folder in FilePath; posting the
            // folder alone answers the prompt to choose a file.
            Assert.Contains("文件上传成功", web.Upload("CommMng/BasicDataRef/File", null, "file", "附件.jpg", Jpeg, "FilePath", "~/UploadFiles/Common"));
            Assert.Contains("请选择上传的文件", web.Post("CommMng/BasicDataRef/File", new Dictionary<string, string> { { "FilePath", "~/UploadFiles/Common" } }));
        }

        // GetExist, GetExist2 and GetField on the users' table, whose name (user) is a word of SQL itself
        [Fact]
        public void TheRecordLookupsTakeTheUsersTableByItsName()
        {
            var call = Lookups(WebSession.Admin(), "CommMng/BasicDataRef");
            string me = "GID='" + Admin + "'";
            // The table is named by the bare word user; GetExist2 pairs it with user_baseinfo,
            // which holds one row for the same user.
            Assert.Contains("\"data\":1}", call("GetExist", new[] { "tablename", "user", "condition", me }));
            Assert.Contains("\"data\":2}", call("GetExist2", new[] { "tablename", "user", "condition", me, "tablename2", "user_baseinfo", "condition2", "USERID='" + Admin + "'" }));
            Assert.Contains("\"data\":0}", call("GetExist", new[] { "tablename", "user", "condition", "GID='" + Guid.NewGuid() + "'" }));
            Assert.Contains("\"CODENAME\":\"admin\"", call("GetField", new[] { "tablename", "user", "condition", me }));
        }

        /// <summary>
        /// Exports an HTML grid as an Excel download, checks that the truck report lists only one
        /// organisation's trucks, and opens the print screen with a given type.
        /// </summary>
        [Fact]
        public void AGridIsExportedAsASheetTheReportDemoListsTheCompanysTrucksAndThePrintScreenOpens()
        {
            var web = WebSession.Admin();
            string cell = WebSession.Unique("CELL");
            // The grid goes as base64 of UTF-8 HTML. The raw client is used so the response
            // headers can be read: the same HTML must come back with the Excel media type as an
            // attachment.
            var sheet = web.Client.PostAsync("CommMng/PubSys/ExportGrid", new System.Net.Http.FormUrlEncodedContent(new Dictionary<string, string> {
                { "ExportContent", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("<table><tr><td>" + cell + "</td></tr></table>")) }, { "ExportFile", "车辆.xls" } })).Result;
            Assert.Equal("application/vnd.ms-excel", sheet.Content.Headers.ContentType.MediaType);
            Assert.Contains("attachment", string.Join(";", sheet.Content.Headers.GetValues("Content-Disposition")));
            Assert.Contains("<td>" + cell + "</td>", sheet.Content.ReadAsStringAsync().Result);

            string truck = WebSession.Unique("鲁B");
            // Two trucks with organisation codes 001 and 002. The report, asked with an empty sql
            // and a limit of 100000, must list the first and not the second.
            WebSession.Execute("INSERT INTO TMSWLTRUCK (GID, ORGCODE, TRUCKNO, TRUNCCLASS, NATIVEADDR) VALUES (@p0, '001', @p1, N'牵引车', N'青岛')", Guid.NewGuid().ToString(), truck);
            WebSession.Execute("INSERT INTO TMSWLTRUCK (GID, ORGCODE, TRUCKNO, TRUNCCLASS) VALUES (@p0, '002', @p1, N'挂车')", Guid.NewGuid().ToString(), truck + "X");
            string trucks = web.Post("CommMng/PubSys/RptPluInfoQryData", new Dictionary<string, string> { { "start", "0" }, { "limit", "100000" }, { "sql", "" } }).Replace(" ", "");
            Assert.Contains("{\"ORGCODE\":\"001\",\"TRUCKNO\":\"" + truck + "\",\"TRUNCCLASS\":\"牵引车\",\"NATIVEADDR\":\"青岛\"", trucks);
            Assert.DoesNotContain(truck + "X", trucks);

            // The print screen must put the type given into a form value and reference
            // GetPrintInfo.
            string print = web.Get("CommMng/Print/Index?type=" + cell + "&billno=B1");
            Assert.Contains("<form", print);
            Assert.Contains("value=\"" + cell + "\"", print);
            Assert.Contains("GetPrintInfo", print);
        }

        /// <summary>
        /// Adds a card with the given GID, business number and tank number. data2 carries the
        /// destination port with the loading and return times, and data3 and data4 carry an empty
        /// station and remarks. Returns the raw answer so callers can check Success or read fields.
        /// </summary>
        static string SaveCard(MvcJob job, string gid, string bsno, string tank, string loaded, string returned)
        {
            return job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"BSNO\":\"" + bsno + "\",\"CTNNO\":\"" + tank + "\",\"OP\":\"管理员\",\"ETD\":\"\",\"ETA\":\"\"}",
                "data2", "{\"DESTPORT\":\"HAMBURG\",\"PORTLOAD_CNT_TIME\":\"" + loaded + "\",\"DEST_RTCNT_TIME\":\"" + returned + "\"}", "data3", "{\"CURSTATOIN\":\"\"}", "data4", "{\"REMARKS\":\"\"}");
        }

        /// <summary>
        /// Checks that each container status screen renders and names its data action. Then it
        /// saves two cards for one tank and checks that the status report keeps only the later
        /// card, while the card list keeps both.
        /// </summary>
        [Fact]
        public void TheContainerStatusScreensListEachTanksLatestCardWithTheNextLoadingOfTheEarlierOne()
        {
            var job = new MvcJob("MvcContainer/MsOpCtnBsCard");
            // views.js must mention records, the key the status lists answer their rows under.
            Assert.Contains("\"records\"", job.Web.Get("Scripts/views.js"));
            // For each screen the expected data action differs: the detail screen uses
            // GetDataList, the edit screen GetRptCtnStatusData, and the other two
            // GetRptCtnStatusList.
            foreach (string screen in new[] { "CtnStatusIndex", "CtnStatusEdit", "CtnStatusDetail", "RptCtnStatus" })
            {
                string view = job.Web.Get("MvcContainer/MsOpCtnBsCard/" + screen);
                Assert.Contains("<form", view);
                Assert.Contains(screen == "CtnStatusDetail" ? "GetDataList" : screen == "CtnStatusEdit" ? "GetRptCtnStatusData" : "GetRptCtnStatusList", view);
                if (screen != "CtnStatusEdit") Assert.Contains("views.js", view);   // the lists answer their rows as records, which views.js reads
            }
            string tank = WebSession.Unique("TKS"), first = WebSession.Unique("BS1"), second = WebSession.Unique("BS2");
            // The first card has both a loading and a return time; the second, on the same tank,
            // loads about a month later and has no return time yet.
            Assert.Contains("\"Success\": true", SaveCard(job, Guid.NewGuid().ToString(), first, tank, "2026-01-05", "2026-01-30"));
            Assert.Contains("\"Success\": true", SaveCard(job, Guid.NewGuid().ToString(), second, tank, "2026-02-05", ""));

            // By tank the report gives one row, the second card. Its next loading time is empty
            // because no later card follows it. Asked by the first card's number it gives no rows.
            string latest = job.Call("GetRptCtnStatusList", "start", "0", "limit", "20", "sort", "", "condition", "CTNNO='" + tank + "'");
            Assert.Contains("\"totalcount\": 1", latest);
            Assert.Equal(second, Field(latest, "BSNO"));
            Assert.Equal("", Field(latest, "NPORTLOAD_CNT_TIME"));
            Assert.Contains("\"totalcount\": 0", job.Call("GetRptCtnStatusList", "start", "0", "limit", "20", "sort", "", "condition", "BSNO='" + first + "'"));
            // The card list is not reduced to the latest card, so both cards of the tank appear.
            string cards = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "b.CTNNO='" + tank + "'", "pricetype", "");
            Assert.Contains("\"totalcount\": 2", cards);
        }

        /// <summary>
        /// Adds a card, then adds a repair picture row to it, uploads the image file, changes the
        /// description, and deletes the row. It checks the listing after each step.
        /// </summary>
        [Fact]
        public void AContainerCardsRepairPicturesAreAddedUploadedChangedListedAndDeleted()
        {
            var job = new MvcJob("MvcContainer/MsOpCtnBsCard");
            string card = Guid.NewGuid().ToString(), bsno = WebSession.Unique("BI"), owner = "LINKGID='" + card + "'";
            Assert.Contains("\"Success\": true", SaveCard(job, card, bsno, WebSession.Unique("TKI"), "2026-01-05", ""));
            // GID "*" asks for a new picture row under the card given as PID.
            Assert.Contains("保存成功", job.Call("SaveOpCtnRepairImg", "PID", card, "body", "[{\"GID\":\"*\",\"IMAGEDESC\":\"阀门损坏\",\"REMARKS\":\"左侧\"}]"));
            string list = job.Call("GetOpCtnRepairListImg", "condition", owner, "sort", "");
            Assert.Contains("\"totalcount\": 1", list);
            Assert.Equal("阀门损坏", Field(list, "IMAGEDESC"));
            // INPUTBY records the GID of the session user.
            Assert.Equal(Admin, Field(list, "INPUTBY"));
            string img = Field(list, "GID");

            // Uploading with type 1 for the picture row's GID fills IMAGE1 with the file name. It
            // also fills IMAGE_LINDADDR1 with a path under UploadFiles/MsOpFiles/<business
            // number>/ that ends with that name.
            Assert.Contains("\"success\": true", job.Web.Upload("MvcContainer/MsOpCtnBsCard/UploadFile", null, "LoadFile", "valve.jpg", Jpeg, "GID", img, "BSNO", bsno, "type", "1"));
            list = job.Call("GetOpCtnRepairListImg", "condition", owner, "sort", "");
            Assert.Equal("valve.jpg", Field(list, "IMAGE1"));
            Assert.StartsWith("../../UploadFiles/MsOpFiles/" + bsno + "/", Field(list, "IMAGE_LINDADDR1"));
            Assert.EndsWith("valve.jpg", Field(list, "IMAGE_LINDADDR1"));

            // Saving with the existing picture GID changes that row in place.
            Assert.Contains("保存成功", job.Call("SaveOpCtnRepairImg", "PID", card, "body", "[{\"GID\":\"" + img + "\",\"IMAGEDESC\":\"阀门已修\",\"REMARKS\":\"\"}]"));
            Assert.Equal("阀门已修", Field(job.Call("GetOpCtnRepairListImg", "condition", owner, "sort", ""), "IMAGEDESC"));
            // Delete takes a JSON array of picture GIDs; afterwards the card lists none.
            Assert.Contains("删除成功", job.Call("DeleteOpCtnRepairImg", "data", "[{\"GID\":\"" + img + "\"}]"));
            Assert.Contains("\"totalcount\": 0", job.Call("GetOpCtnRepairListImg", "condition", owner, "sort", ""));
        }

        /// <summary>
        /// Saves an AMS filing for a contract twice and checks that it stays one row. Then it adds
        /// a document row, uploads its file, and deletes it.
        /// </summary>
        [Fact]
        public void ATradeContractsAmsFilingIsSavedAndChangedAndItsDocumentFileUploadedAndRemoved()
        {
            var job = new MvcJob("Import/ImportTrade");
            string contract = WebSession.Unique("HT");
            // AMSNO "*" asks the server to assign a number, which the answer returns together with
            // the contract as BSNO.
            string saved = job.Call("SaveAms", "bsno", contract, "data", "{\"AMSNO\":\"*\",\"AMSSHIPPER\":\"ACME CN\",\"AMSCONSIGNEE\":\"ACME USA\",\"SCACCODE\":\"COSU\"}");
            Assert.Contains("\"Success\": true", saved);
            string ams = Field(saved, "AMSNO");
            Assert.NotEqual("*", ams);
            Assert.Equal(contract, Field(saved, "BSNO"));
            // Saving again with the assigned number updates the consignee rather than adding a
            // row, as the count of 1 below confirms.
            Assert.Contains("\"Success\": true", job.Call("SaveAms", "bsno", contract, "data", "{\"AMSNO\":\"" + ams + "\",\"AMSSHIPPER\":\"ACME CN\",\"AMSCONSIGNEE\":\"ACME LA\",\"SCACCODE\":\"COSU\"}"));
            string loaded = job.Call("GetAmsData", "condition", "BSNO='" + contract + "'");
            Assert.Equal(ams, Field(loaded, "AMSNO"));
            Assert.Equal("ACME LA", Field(loaded, "AMSCONSIGNEE"));
            Assert.Equal("COSU", Field(loaded, "SCACCODE"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_seae_ams WHERE BSNO = @p0", contract)));

            string doc = Guid.NewGuid().ToString();
            // SaveDoc creates the document row with an empty URL. The upload that follows, naming
            // the row by fileGid, is what fills in its addresses.
            Assert.Contains("\"Success\": true", job.Web.Post("Import/ReceiptDoc/SaveDoc", new Dictionary<string, string> { { "BSNO", contract }, { "DocBodyDel", "[]" },
                { "DocBody", "[{\"GID\":\"" + doc + "\",\"RECEIPTTYPE\":\"单据\",\"R_GID\":\"\",\"BSNO\":\"\",\"URL\":\"\",\"Driect_URL\":\"\"}]" } }));
            Assert.Contains("上传成功", job.Web.Upload("Import/ImportTrade/UploadFile", null, "LoadImage", "invoice.pdf", Jpeg, "fileGid", doc, "HTH", contract, "RECEIPTTYPE", "单据", "fileName_EX", "发票"));
            string url = Convert.ToString(WebSession.Scalar("SELECT URL FROM Receipt_Doc WHERE GID = @p0", doc));
            // The stored name begins with the contract and fileName_EX followed by an underscore.
            // The direct address joins a fixed prefix, the RECEIPTTYPE folder, the contract, that
            // name and the uploaded file's .pdf extension.
            Assert.StartsWith(contract + "发票_", url);
            Assert.Equal("ftp://selsalin:@/单据/" + contract + "/" + url + ".pdf", Convert.ToString(WebSession.Scalar("SELECT Driect_URL FROM Receipt_Doc WHERE GID = @p0", doc)));

            // DeleteUploadFile takes the GID in single quotes rather than as JSON, and removes the
            // document row.
            Assert.Contains("删除成功", job.Call("DeleteUploadFile", "data", "'" + doc + "'"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Receipt_Doc WHERE GID = @p0", doc)));
        }
    }
}
