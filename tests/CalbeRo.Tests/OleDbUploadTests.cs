/*
 * Drives the Excel-upload screens of the web application through a logged-in session. Each test
 * seeds the rows the screen looks up and builds a workbook in memory with Workbook. It posts the
 * workbook with WebSession.Upload, then reads the resulting tables back with WebSession.Scalar.
 * WebForms pages are posted from the page fetched by Get, while MVC actions get null there.
 * DbfRows covers the opposite direction, parsing the dBASE file that the finance export sends
 * back. Many expected strings are built with SQL '+' concatenation, which in SQL Server yields
 * NULL when any part is NULL, so these assertions also prove every joined column is filled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The Excel uploads that read their workbook through OLEDB (stubs/OleDb):
    /// each test makes a small workbook, uploads it as the screen does and checks the rows that land.</summary>
    public class OleDbUploadTests
    {
        /// <summary>A workbook of one sheet "Sheet1" (or the name given by a leading "!name" row), one row an array.</summary>
        static byte[] Workbook(bool xlsx, params object[][] rows)
        {
            // XSSFWorkbook writes the .xlsx format and HSSFWorkbook the older .xls format, so the
            // flag only picks the file format of the upload.
            IWorkbook book = xlsx ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
            // A first row holding exactly one cell that starts with "!" names the sheet. Any other
            // first row, including a one-cell title, becomes data on "Sheet1".
            ISheet sheet = book.CreateSheet(rows.Length > 0 && rows[0].Length == 1 && ("" + rows[0][0]).StartsWith("!") ? ("" + rows[0][0]).Substring(1) : "Sheet1");
            // first is 1 only when the name row was used up, so sheet rows start at 0 either way.
            // For example, rows {"!Data"},{"A"} give sheet "Data" with "A" in its row 0.
            int first = sheet.SheetName == "Sheet1" ? 0 : 1;
            for (int r = first; r < rows.Length; r++)
            {
                // An empty array still creates a row, which keeps later rows at their positions.
                // The bill test relies on this to put cells at fixed addresses.
                IRow row = sheet.CreateRow(r - first);
                for (int c = 0; c < rows[r].Length; c++)
                {
                    // A null leaves the cell absent rather than holding empty text; that is how
                    // the tests model a blank cell.
                    if (rows[r][c] == null) continue;
                    // Only int and double become numeric cells. Anything else, including dates, is
                    // stored as a string.
                    if (rows[r][c] is double || rows[r][c] is int) row.CreateCell(c).SetCellValue(Convert.ToDouble(rows[r][c]));
                    else row.CreateCell(c).SetCellValue("" + rows[r][c]);
                }
            }
            // The workbook is serialised to a byte array so it can be posted as the file field of
            // the form.
            var ms = new MemoryStream();
            book.Write(ms);
            return ms.ToArray();
        }

        /// <summary>
        /// The null NAME cell is expected to render as &amp;nbsp;, and the numeric cells as 3 and
        /// 4.5, with no added decimals.
        /// </summary>
        [Fact]
        public void ImportDemoShowsTheRowsOfTheUploadedSheet()
        {
            var web = WebSession.Admin();
            string code = WebSession.Unique("D");
            string page = web.Get("ImportDemo.aspx");
            string answer = web.Upload("ImportDemo.aspx", page, "import_file", "demo.xls",
                Workbook(false, new object[] { "CODE", "NAME", "QTY" }, new object[] { code, "第一行", 3 }, new object[] { code + "B", null, 4.5 }),
                "btn_import", "import");
            Assert.Contains("<td>" + code + "</td><td>第一行</td><td>3</td>", answer);
            Assert.Contains("<td>" + code + "B</td><td>&nbsp;</td><td>4.5</td>", answer);
        }
            /// <summary>
            /// Gives a value shaped like a container number: four letters plus the hash modulo
            /// 10,000,000, zero-padded to seven digits. For example, a hash of 4321 gives
            /// "TOLE0004321".
            /// </summary>
            static string BoxNo()
        {
            return "TOLE" + (Math.Abs(Guid.NewGuid().GetHashCode()) % 10000000).ToString("D7");
        }

        /// <summary>
        /// "AB12" lacks that shape and is expected to be skipped. The two BoxNo rows are both new,
        /// hence 2 added, 0 updated and 1 skipped.
        /// </summary>
        [Fact]
        public void BoxListImportsTheContainersOfTheSheetAndSkipsAWrongNumber()
        {
            var web = WebSession.Admin();
            string a = BoxNo(), b = BoxNo();
            string answer = web.Upload("box/boxlist.aspx", web.Get("box/boxlist.aspx"), "file", "boxes.xls",
                Workbook(false, new object[] { "cntrno", "cntype", "status", "REMARK" }, new object[] { a, "20GP", 1, "新箱" },
                    new object[] { "AB12", "40HQ", 1, "错号" }, new object[] { b, "40HQ", 2, null }), "Button1", "Import");
            Assert.Contains("导入完成：新增2个，更新0个，跳过1行", answer);
            Assert.Equal("20GP/1/新箱", WebSession.Scalar("SELECT cntype + '/' + CAST(status AS varchar(5)) + '/' + REMARK FROM container_info WHERE cntrno = @p0", a));
            // The REMARK IS NULL filter shows that a blank cell is stored as NULL rather than as
            // empty text.
            Assert.Equal("40HQ", WebSession.Scalar("SELECT cntype FROM container_info WHERE cntrno = @p0 AND status = 2 AND REMARK IS NULL", b));
        }

        [Fact]
        public void BoxBusinessExcelRecordsABusinessForEachRegisteredContainerOfTheSheet()
        {
            // Only container a is registered beforehand; missing never is.
            var web = WebSession.Admin();
            string a = BoxNo(), missing = BoxNo(), voyage = WebSession.Unique("V");
            WebSession.Execute("INSERT INTO container_info (cntrno, cntype, status) VALUES (@p0, '20GP', 1)", a);
            string vessel = WebSession.Unique("VS");
            WebSession.Execute("INSERT INTO code_vessel (VSID, VESSEL, CNAME) VALUES (@p0, @p1, N'测试船')", Guid.NewGuid().ToString(), vessel);
            // The form fields supply vessel, voyage, ports and a port name. The assertions expect
            // fobport from ddlPORT0, position from ddlPORT and positionname from hd_comboPORT.
            string answer = web.Upload("box/BoxBusinessExcel.aspx", web.Get("box/BoxBusinessExcel.aspx"), "file", "business.xls",
                Workbook(false, new object[] { "box_no", "blno" }, new object[] { a, "BL" + voyage }, new object[] { missing, "BL2" }),
                "Vessel", vessel, "Voyage", voyage, "Etd", "2026-03-01", "ReachTime", "2026-03-20", "ddlPORT0", "CNTAO", "ddlPORT", "DEHAM", "hd_comboPORT", "HAMBURG", "ibexcel", "excel");
            // One business is recorded, and the message lists the unregistered number.
            Assert.Contains("导入成功1个箱子，以下箱号未登记：" + missing, answer);
            Assert.Equal("BL" + voyage, WebSession.Scalar("SELECT blno FROM container_business WHERE box_no = @p0 AND voyage = @p1 AND position = 'DEHAM' AND fobport = 'CNTAO'", a, voyage));
            // Besides the business row, the container's own record is expected to be stamped with
            // the voyage and the port name.
            Assert.Equal(voyage, WebSession.Scalar("SELECT voyage FROM container_info WHERE cntrno = @p0 AND positionname = 'HAMBURG'", a));
        }
            /// <summary>
            /// Of three rows, the one flagged N is left out, so the lane ends up with two LC rows.
            /// The third row has a blank EFFECTIVEDATE and is still imported.
            /// </summary>
            [Fact]
        public void TheLcRateListImportsTheRowsFlaggedY()
        {
            var web = WebSession.Admin();
            string lane = WebSession.Unique("LN");
            string answer = web.Upload("PriceCarrier/CrmPriceCarrierLCList.aspx", web.Get("PriceCarrier/CrmPriceCarrierLCList.aspx"), "import_file", "lc.xls",
                Workbook(false, new object[] { "FLAG", "CARRIER", "CARRIERCN", "LANE", "EFFECTIVEDATE", "BOOKINGFEE", "CTNFEE", "THCFEE", "FILEFEE", "REMARK", "REMARK2" },
                    new object[] { "Y", "MSK", "马士基", lane, "2026-04-01", 100, 20, 370, 50, "拼箱", null },
                    new object[] { "N", "CMA", "达飞", lane, "2026-04-01", 90, 20, 370, 50, "不导入", null },
                    new object[] { "Y", "COSCO", "中远", lane, null, 80.5, 10, 300, 40, null, "备注2" }), "btExcel2", "Excel2");
            Assert.Contains("导入完毕", answer);
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_price_carrier WHERE LANE = @p0 AND TYPE = 'LC'", lane)));
            // Fees are expected to come back as 100 and 370, with no decimals.
            Assert.Equal("100/370", WebSession.Scalar("SELECT BOOKINGFEE + '/' + THCFEE FROM crm_price_carrier WHERE LANE = @p0 AND CARRIER = 'MSK'", lane));
            // 80.5 keeps its decimal, and the REMARK2 text of the last row is stored even though
            // its REMARK cell is blank.
            Assert.Equal("80.5/备注2", WebSession.Scalar("SELECT BOOKINGFEE + '/' + REMARK2 FROM crm_price_carrier WHERE LANE = @p0 AND CARRIER = 'COSCO'", lane));
        }
            [Fact]
        public void TheLcRateListImportsASheetWhoseLastRowIsNotFlaggedAndUpdatesItOnTheNextImport()
        {
            var web = WebSession.Admin();
            string lane = WebSession.Unique("LN");
            // Each call builds and uploads the same two-row sheet with only BOOKINGFEE changed, so
            // the second call meets the row created by the first.
            Func<int, string> import = fee => web.Upload("PriceCarrier/CrmPriceCarrierLCList.aspx", web.Get("PriceCarrier/CrmPriceCarrierLCList.aspx"), "import_file", "lc.xls",
                Workbook(false, new object[] { "FLAG", "CARRIER", "CARRIERCN", "LANE", "EFFECTIVEDATE", "BOOKINGFEE", "CTNFEE", "THCFEE", "FILEFEE", "REMARK", "REMARK2" },
                    new object[] { "Y", "MSK", "马士基", lane, "2026-04-01", fee, 20, 370, 50, "拼箱", null },
                    new object[] { "N", "CMA", "达飞", lane, "2026-04-01", 90, 20, 370, 50, "不导入", null }), "btExcel2", "Excel2");
            Assert.Contains("导入完毕", import(100));
            // the rates that the sheet has no column for start at 0
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT [20RS0] + [PROFIT20RS1] + [40NOR0] + [AG40NOR] FROM crm_price_carrier WHERE LANE = @p0 AND CARRIER = 'MSK'", lane)));
            Assert.Contains("导入完毕", import(120));
            // After the upload with 120, BOOKINGFEE reads 120, so the existing row is updated
            // rather than kept at 100.
            Assert.Equal("120", WebSession.Scalar("SELECT BOOKINGFEE FROM crm_price_carrier WHERE LANE = @p0 AND CARRIER = 'MSK'", lane));
            // The rate columns absent from the sheet are checked again after the update, this time
            // with AG40RH in place of PROFIT20RS1.
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT [20RS0] + [AG40RH] + [40NOR0] + [AG40NOR] FROM crm_price_carrier WHERE LANE = @p0 AND CARRIER = 'MSK'", lane)));
        }
            /// <summary>
            /// 40HC is expected to become CTNCODE 01, SIZE 40, CTN HC and TEU 2, and 20GP to become
            /// CTNCODE 02. KGS is cast to one decimal so that 1200.5 compares as text.
            /// </summary>
            [Fact]
        public void SeaExportImportsTheContainersOfAnXlsxSheet()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("BS"), a = BoxNo(), b = BoxNo();
            // bsno names the bill the containers attach to; the sheet itself carries no bill
            // number.
            string answer = web.Upload("MvcShipping/MsOpSeae/ImportCtn", null, "LoadExcel", "ctn.xlsx",
                Workbook(true, new object[] { "箱号", "铅封号", "尺寸类型", "件数", "重量", "包装单位", "尺码" },
                    new object[] { a, "S1", "40HC", 10, 1200.5, "CARTONS", 20 }, new object[] { b, "S2", "20GP", 5, 800, "CARTONS", 10.5 }),
                "bsno", bsno);
            Assert.Contains("上传成功", answer);
            Assert.Equal("01/40/HC/2/S1/10/1200.5", WebSession.Scalar("SELECT CTNCODE + '/' + CAST([SIZE] AS varchar(5)) + '/' + CTN + '/' + CAST(TEU AS varchar(5)) + '/' + SEALNO + '/' + CAST(PKGS AS varchar(10)) + '/' + CAST(CAST(KGS AS decimal(10,1)) AS varchar(20)) FROM op_ctn WHERE BSNO = @p0 AND CNTRNO = @p1", bsno, a));
            Assert.Equal("02", WebSession.Scalar("SELECT CTNCODE FROM op_ctn WHERE BSNO = @p0 AND CNTRNO = @p1 AND CTNALL = '20GP'", bsno, b));
        }
            /// <summary>
            /// The row without a policy number is dropped, leaving two policies under the head.
            /// Policy B keeps its own end date and insurer.
            /// </summary>
            [Fact]
        public void TheContainerSetImportsItsInsurancePoliciesAndSkipsARowWithoutNumber()
        {
            var web = WebSession.Admin();
            string head = Guid.NewGuid().ToString(), policy = WebSession.Unique("PI");
            string answer = web.Upload("MvcContainer/MsCodeCtnTk/ImportCtnTkInsurance", null, "LoadExcel", "insurance.xls",
                Workbook(false, new object[] { "保险编号", "开始时间", "结束时间", "保险企业" }, new object[] { policy + "A", "2026-01-01", "2026-12-31", "人保" },
                    new object[] { null, "2026-01-01", "2026-12-31", "无编号" }, new object[] { policy + "B", "2026-02-01", "2027-01-31", "平安" }),
                "bsno", head);
            Assert.Contains("上传成功", answer);
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Code_CtnTkInsurance WHERE LINKGID = @p0", head)));
            Assert.Equal("平安", WebSession.Scalar("SELECT CORPSNAME FROM Code_CtnTkInsurance WHERE LINKGID = @p0 AND BSNO = @p1 AND ENDDATE = '2027-01-31'", head, policy + "B"));
        }
            [Fact]
        public void TheColdStoreUploadBooksTheStockMovesAndNamesAnUnknownWarehouse()
        {
            var web = WebSession.Admin();
            string contract = WebSession.Unique("HT"), box = BoxNo(), store = WebSession.Unique("KF");
            // The contract row ties the contract number to the box and to an HTH value, which the
            // message later uses to report the row.
            WebSession.Execute("INSERT INTO import_main (ContractNo, HTH, buyer, ContainerNo) VALUES (@p0, @p1, N'买家', @p2)", contract, "H" + contract, box);
            // A client flagged ISWAREHOUSE is what makes store a known warehouse name.
            WebSession.Execute("INSERT INTO info_client (GId, CODENAME, SHORTNAME, ISWAREHOUSE) VALUES (@p0, @p1, @p1, 1)", Guid.NewGuid().ToString(), store);
            string answer = web.Upload("Import/GARTADOR_single/File", null, "file", "kc.xls",
                Workbook(false, new object[] { "序号", "入库日期", "操作日期", "库房", "箱号", "货物", "操作", "件数", "数量", "单价", "金额", "备注" },
                    new object[] { 1, "2026/03/01", "2026/03/05", store, box, "C1", "入库", 100, 100, 2, 200, "首批" },
                    new object[] { 2, "2026/03/01", "2026/03/06", "没有的库房", box, "C1", "出库", 10, 10, 2, 20, null }),
                "hidden", "");
            // The second row names a warehouse that is not on file, so only one stock move is
            // added. The message pairs the contract's HTH with that name.
            Assert.Contains("新增1个", answer);
            Assert.Contains("H" + contract + ":没有的库房", answer);
            // The expected days value is 5 for a row whose operation date is four days after its
            // entry date. innum reads back with four decimals, and Amount is 200, that is 100 × 2.
            Assert.Equal("5/100.0000/200", WebSession.Scalar("SELECT days + '/' + CAST(innum AS varchar(20)) + '/' + CAST(CAST(Amount AS int) AS varchar(10)) FROM import_kc WHERE ContractNo = @p0 AND kfstate = @p1 AND czstate = 1", contract, store));
            // The fee rows named 出入库费 for the contract are expected to have FeeType values from 1
            // up to 2.
            Assert.Equal("1/2", WebSession.Scalar("SELECT MIN(CAST(FeeType AS varchar(2))) + '/' + MAX(CAST(FeeType AS varchar(2))) FROM ch_fee WHERE BSNO = @p0 AND FeeName = N'出入库费'", contract));
        }
            /// <summary>A dBASE file's records, each a field name to its text (trimmed), as a dBASE reader gives them.</summary>
        static List<Dictionary<string, string>> DbfRows(byte[] dbf)
        {
            // Reads the dBASE header with BitConverter: the record count as a 32-bit value at byte
            // 4, then the header length and record length as 16-bit values at bytes 8 and 10.
            int count = BitConverter.ToInt32(dbf, 4), headLength = BitConverter.ToUInt16(dbf, 8), recordLength = BitConverter.ToUInt16(dbf, 10);
            var fields = new List<Tuple<string, int, int>>();
            // Field descriptors are 32 bytes each, starting at offset 32 and ending at the 0x0D
            // terminator. at starts at 1 because each record's first byte is the deletion flag,
            // and each field's length (byte 16 of its descriptor) moves it forward.
            for (int p = 32, at = 1; dbf[p] != 0x0D; at += dbf[p + 16], p += 32)
                fields.Add(Tuple.Create(System.Text.Encoding.ASCII.GetString(dbf, p, 11).TrimEnd('\0'), at, (int)dbf[p + 16]));
            // Field bytes are decoded as code page 936, so the Chinese texts in the records
            // compare equal to the expected strings.
            var gbk = System.Text.Encoding.GetEncoding(936);
            var rows = new List<Dictionary<string, string>>();
            for (int r = 0; r < count; r++)
            {
                var row = new Dictionary<string, string>();
                // A field starts at headLength + r × recordLength + its offset. For example, with
                // a 97-byte header and 50-byte records, a field at offset 1 of record 1 begins at
                // byte 148. Pad spaces are trimmed.
                foreach (var f in fields) row[f.Item1] = gbk.GetString(dbf, headLength + r * recordLength + f.Item2, f.Item3).Trim();
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// Two vouchers with identical lines are seeded, but only chosen's ORDNO goes into gids, so
        /// the file must hold exactly that voucher's two records.
        /// </summary>
        [Fact]
        public void TheFinanceSoftwareExportSendsTheChosenVoucherAsADbfFile()
        {
            string chosen = WebSession.Unique("VOU"), other = WebSession.Unique("VOU"), client = WebSession.Unique("KH");
            // Sets FSOFTCODE to 2 on every cw_design row, which is the setting this export is
            // exercised under.
            WebSession.Execute("UPDATE cw_design SET FSOFTCODE = 2");
            foreach (string ordno in new[] { chosen, other })
            {
                WebSession.Execute("INSERT INTO cw_vouchers (ORDNO, VOUNO, VKNO, VOUDATE, ACCYEAR, ACCMONTH, ATTACHS, PREPARED) VALUES (@p0, '12', N'记', '2026-03-15', '2026', '03', 2, N'张三')", ordno);
                WebSession.Execute("INSERT INTO cw_vouitems (GID, ORDNO, ITEMNO, ACCID, DC, AMTDR, AMTCR, FCYNO, FCYEXRATE, FCYDR, FCYCR, EXPLAN, CORPID, CUSTOMERNAME, CORPACC, BLNO) " +
                    "VALUES (@p0, @p1, 1, '1122', N'借', 650.5, 0, 'USD', 6.5, 100.08, 0, N'应收运费', @p2, N'测试客户', N'客户', 'BL001')", Guid.NewGuid().ToString(), ordno, client);
                WebSession.Execute("INSERT INTO cw_vouitems (GID, ORDNO, ITEMNO, ACCID, DC, AMTDR, AMTCR, FCYNO, FCYEXRATE, FCYDR, FCYCR, EXPLAN) " +
                    "VALUES (@p0, @p1, 2, '6001', N'贷', 0, 650.5, 'RMB', 1, 0, 0, N'运费收入')", Guid.NewGuid().ToString(), ordno);
            }
            var web = WebSession.Admin();
            // The export is fetched with the raw HTTP client, because the body is a binary file
            // rather than a page.
            var response = web.Client.GetAsync("Reports/RptExport.aspx?handle=MsCwVouchersIndex&formname=MsCwVouchers&gids=" + chosen).Result;
            // The file name is looked for in Content-Disposition when that header is present, and
            // otherwise in the text of all content headers.
            Assert.Contains("vouitems.dbf", response.Content.Headers.ContentDisposition?.ToString() ?? response.Content.Headers.ToString());
            var rows = DbfRows(response.Content.ReadAsByteArrayAsync().Result);
            Assert.Equal(2, rows.Count);
            // The first record's expected shape: the date as yyyyMMdd, the period as the month
            // without a leading zero, the rate with eight decimals, amounts with two decimals, the
            // voucher's attachment count of 2, and FPOSTED as F.
            Assert.Equal("20260315|3|记|12|1|应收运费|1122|客户|" + client + "|测试客户|BL001|USD|6.50000000|借|100.08|650.50|0.00|张三|2|F", string.Join("|", new[] { "FDATE", "FPERIOD", "FGROUP", "FNUM", "FENTRYID", "FEXP", "FACCTID", "FCLSNAME1", "FOBJID1", "FOBJNAME1", "FTRANSID", "FCYID", "FEXCHRATE", "FDC", "FFCYAMT", "FDEBIT", "FCREDIT", "FPREPARE", "FATTCHMENT", "FPOSTED" }.Select(f => rows[0][f])));
            // The RMB credit line reports FFCYAMT 650.50 even though its FCYCR is 0, matching its
            // local credit amount.
            Assert.Equal("2|运费收入|6001|贷|650.50|0.00|650.50", string.Join("|", new[] { "FENTRYID", "FEXP", "FACCTID", "FDC", "FFCYAMT", "FDEBIT", "FCREDIT" }.Select(f => rows[1][f])));
            // The export is also expected to flag the chosen voucher with ISEXPORT.
            Assert.True(Convert.ToBoolean(WebSession.Scalar("SELECT ISEXPORT FROM cw_vouchers WHERE ORDNO = @p0", chosen)));
        }
            /// <summary>
            /// The row without a 委托单位 is skipped, so two bookings result. The container cell holds
            /// space-separated number/seal pairs.
            /// </summary>
            [Fact]
        public void TheTruckingBookingUploadMakesABookingWithItsContainersForEachRowWithACustomer()
        {
            var web = WebSession.Admin();
            string mbl = WebSession.Unique("YD"), a = BoxNo(), b = BoxNo();
            string answer = web.Upload("TruckMng/ValreRelBs/File", null, "file", "bs.xls",
                Workbook(false, new object[] { "委托单位", "委托日期", "船名/航次", "运单号", "送货地", "目的地", "联系人", "电话", "备注", "货名", "类型", "箱号/封号", "箱型" },
                    new object[] { "演示客户", "2026-03-01", "COSCO/001E", mbl + "A", "青岛港", "济南", "李四", "13800000000", "急", "轮胎", "出口", a + "/S1 " + b + "/S2", "40HC" },
                    new object[] { null, "2026-03-01", "COSCO/001E", mbl + "X", "青岛港", "济南", null, null, "无委托单位", "轮胎", "出口", a + "/S9", "20GP" },
                    new object[] { "演示客户", "2026-03-02", "COSCO/002E", mbl + "B", "青岛港", "潍坊", "王五", "13900000000", null, "钢材", "进口", b + "/S3", "20GP" }));
            Assert.Contains("上传成功，共生成2个托单", answer);
            Assert.Equal("演示客户/轮胎/济南/2026-03-01", WebSession.Scalar("SELECT CustName + '/' + GoodsName + '/' + DstArea + '/' + CONVERT(varchar(10), CustDate, 120) FROM tValreRelBsHead WHERE MblNo = @p0", mbl + "A"));
            // Each serial is queried on its own and the results are joined, so both the pairs and
            // their order 1, 2 are checked.
            Assert.Equal(a + "/S1," + b + "/S2", string.Join(",", new[] { 1, 2 }.Select(n => WebSession.Scalar("SELECT c.ContainerNo + '/' + c.SealNo FROM tValreRelBsCtn c JOIN tValreRelBsHead h ON h.GId = c.BillNo WHERE h.MblNo = @p0 AND c.SerialNo = @p1", mbl + "A", n))));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM tValreRelBsHead WHERE MblNo = @p0", mbl + "X")));
        }
            /// <summary>
            /// A row with an empty container cell still makes a booking. A container given without
            /// "/seal" is stored with an empty seal.
            /// </summary>
            [Fact]
        public void TheTruckingBookingUploadKeepsARowWithoutContainersOrWithoutASeal()
        {
            var web = WebSession.Admin();
            string mbl = WebSession.Unique("YD"), a = BoxNo();
            string answer = web.Upload("TruckMng/ValreRelBs/File", null, "file", "bs.xls",
                Workbook(false, new object[] { "委托单位", "委托日期", "船名/航次", "运单号", "送货地", "目的地", "联系人", "电话", "备注", "货名", "类型", "箱号/封号", "箱型" },
                    new object[] { "演示客户", "2026-03-01", "COSCO/001E", mbl + "A", "青岛港", "济南", "李四", "13800000000", null, "轮胎", "出口", null, "40HC" },
                    new object[] { "演示客户", "2026-03-01", "COSCO/001E", mbl + "B", "青岛港", "济南", "李四", "13800000000", null, "轮胎", "出口", a, "20GP" }));
            Assert.Contains("上传成功，共生成2个托单", answer);
            // a + "/" can only match if SealNo holds empty text, because a NULL seal would turn
            // the whole concatenation into NULL.
            Assert.Equal(a + "/", WebSession.Scalar("SELECT c.ContainerNo + '/' + c.SealNo FROM tValreRelBsCtn c JOIN tValreRelBsHead h ON h.GId = c.BillNo WHERE h.MblNo = @p0", mbl + "B"));
        }
            [Fact]
        public void TheBankStatementUploadReadsTheRowsOfItsLayoutAndSkipsARowWithoutDate()
        {
            var web = WebSession.Admin();
            string acc = Guid.NewGuid().ToString(), explan = WebSession.Unique("LS");
            // The account row must exist and be detailed and enabled; the deploy row that follows
            // refers to it by ACCGID.
            WebSession.Execute("INSERT INTO cw_accitems_gl (GID, ACCID, ACCNAME, DETAILED, DC, [YEAR], [MONTH], ISENABLE, ISDELETE) VALUES (@p0, @p1, N'银行存款', 1, N'借', '2024', '01', 1, 0)", acc, WebSession.Unique("1002", 12));
            // The deploy row describes the bank layout: STARTROW A2:E reads columns A to E from
            // row 2 on, and the fields name those columns F1 to F5 as OLEDB names the columns of a
            // headerless range.
            WebSession.Execute("INSERT INTO ct_bank_deploy (GID, ACCGID, FCYNO, STARTROW, VOUDATE, VOUTIME, EXPLAN, DR, CR, BLC) VALUES (@p0, @p1, 'RMB', 'A2:E', 'F1', '', 'F2', 'F3', 'F4', 'F5')", Guid.NewGuid().ToString(), acc);
            string answer = web.Upload("MvcShipping/MsCtBankStatement/onImportExcelData", null, "file", "statement.xls",
                Workbook(false, new object[] { "交易日期", "摘要", "收入", "支出", "余额" }, new object[] { "20240110", explan + "收", 1000, "--", 1000 },
                    new object[] { null, "合计", 1000, 300, null }, new object[] { "2024-01-11", explan + "付", null, 300, 700 }),
                "strACCGID", acc, "strFCYNO", "RMB");
            // Two rows are processed and both are added, so the skipped total row is counted
            // neither as processed nor as failed.
            Assert.Contains("共处理2条流水,其中新增2条,失败0条", answer);
            // The income row is stored as a debit with DR 1000, CR 0 and a balance of 1000.
            Assert.Equal("借/1000/0/1000", WebSession.Scalar("SELECT DC + '/' + CAST(CAST(DR AS int) AS varchar(10)) + '/' + CAST(CAST(CR AS int) AS varchar(10)) + '/' + CAST(CAST(BLC AS int) AS varchar(10)) FROM ct_bank_statement WHERE ACCGID = @p0 AND EXPLAN = @p1 AND VOUDATE = '2024-01-10'", acc, explan + "收"));
            // The expense row is stored as a credit of 300 with a balance of 700, and its ACCDATE
            // holds year and month only.
            Assert.Equal("贷/300/700", WebSession.Scalar("SELECT DC + '/' + CAST(CAST(CR AS int) AS varchar(10)) + '/' + CAST(CAST(BLC AS int) AS varchar(10)) FROM ct_bank_statement WHERE ACCGID = @p0 AND EXPLAN = @p1 AND ACCDATE = '2024-01'", acc, explan + "付"));
        }
            /// <summary>
            /// The booking sheet is read by fixed cell addresses: A3 shipper, A10 consignee, A24
            /// vessel, D24 and F24 the ports, F26 the MBL, and row 29 the marks, packages,
            /// description, weight and volume.
            /// </summary>
            [Fact]
        public void SeaExportImportsABillFromTheCellsOfTheBookingSheet()
        {
            var web = WebSession.Admin();
            string mbl = WebSession.Unique("MB");
            var rows = new object[29][];
            // Every row starts as an empty array, so Workbook still creates it and the filled rows
            // land at their fixed positions.
            for (int r = 0; r < rows.Length; r++) rows[r] = new object[0];
            // The one-cell title does not start with "!", so it stays as data and the sheet keeps
            // the name Sheet1.
            rows[0] = new object[] { "BOOKING" };
            rows[2] = new object[] { "QINGDAO SHIPPER CO" };
            rows[9] = new object[] { "HAMBURG CONSIGNEE GMBH" };
            rows[23] = new object[] { "COSCO STAR", null, null, "QINGDAO", null, "HAMBURG" };
            rows[25] = new object[] { null, null, null, null, null, mbl };
            // "10CARTONS" is expected to be split into 10 and CARTONS. "1,250.5KGS" and "12.5CBM"
            // are read as 1250.5 and 12.5 once the comma and the unit are dropped.
            rows[28] = new object[] { "N/M", null, "10CARTONS", "TYRES", null, null, "1,250.5KGS", "12.5CBM" };
            // An empty bsno makes the upload create a new bill, which the assertions then find by
            // its MBLNO.
            string answer = web.Upload("MvcShipping/MsOpSeae/ImportBill", null, "LoadExcel", "bill.xls", Workbook(false, rows), "bsno", "");
            Assert.Contains("上传成功", answer);
            Assert.Equal("QINGDAO SHIPPER CO/HAMBURG CONSIGNEE GMBH/COSCO STAR/HAMBURG/10/CARTONS/TYRES", WebSession.Scalar("SELECT SHIPPER + '/' + CONSIGNEE + '/' + VESSEL + '/' + PORTDISCHARGE + '/' + CAST(CAST(PKGS AS int) AS varchar(5)) + '/' + KINDPKGS + '/' + DESCRIPTION FROM op_seae WHERE MBLNO = @p0", mbl));
            Assert.Equal("1250.5/12.5", WebSession.Scalar("SELECT CAST(CAST(KGS AS decimal(10,1)) AS varchar(12)) + '/' + CAST(CAST(CBM AS decimal(10,1)) AS varchar(12)) FROM op_seae WHERE MBLNO = @p0", mbl));
        }
            [Fact]
        public void SeaExportImportsTheManifestLinesOfItsBill()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("BS"), hbl = WebSession.Unique("HB"), box = BoxNo();
            // The bill is seeded with DESCRIPTION TYRES, which a manifest line without a
            // description takes over.
            WebSession.Execute("INSERT INTO op_seae (BSNO, MBLNO, DESCRIPTION, BSSTATUS, FEESTATUS, BSDATE) VALUES (@p0, @p1, 'TYRES', 0, 0, '2026-03-01')", bsno, WebSession.Unique("MB"));
            string answer = web.Upload("MvcShipping/MsOpSeae/ImportMN", null, "LoadExcel", "mn.xls",
                Workbook(false, new object[] { "分单号", "箱号", "铅封号", "件", "重", "包装", "尺", "品名" },
                    new object[] { hbl + "1", box, "S1", 10, 1200.5, "CARTONS", 20, "STEEL" }, new object[] { null, box, "S1", 3, 30, "CARTONS", 1, "无分单号" },
                    new object[] { hbl + "2", box, "S1", 5, 800, "PALLETS", 10, null }), "bsno", bsno);
            Assert.Contains("上传成功", answer);
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_manifest WHERE BSNO = @p0", bsno)));
            Assert.Equal(box + "/CARTONS/STEEL", WebSession.Scalar("SELECT CNTRNO + '/' + KINDPKGS + '/' + DESCRIPTION FROM op_manifest WHERE BSNO = @p0 AND MBLNO = @p1", bsno, hbl + "1"));
            // The last row's blank description is expected to come back as the bill's TYRES.
            Assert.Equal("PALLETS/TYRES", WebSession.Scalar("SELECT KINDPKGS + '/' + DESCRIPTION FROM op_manifest WHERE BSNO = @p0 AND MBLNO = @p1", bsno, hbl + "2"));
        }
            [Fact]
        public void TheBulkBillImportsItsWeighingLinesAndSkipsARowWithoutDate()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("BK");
            // The total row has no date and is expected to be skipped; updatetype is posted as
            // "1".
            string answer = web.Upload("MvcShipping/MsOpBulk/ImportDetail", null, "LoadExcel", "bulk.xls",
                Workbook(false, new object[] { "序号", "日期", "车号", "袋数", "毛重", "净重", "皮重", "包装物重", "磅单编号" },
                    new object[] { 1, "2026-03-01", "鲁B12345", 100, 31000, 30000, 900, 100, "P001" }, new object[] { 2, null, "合计", 100, 31000, 30000, 900, 100, null },
                    new object[] { 3, "2026-03-02", "鲁B54321", 50, 16000, 15500, 450, 50, "P002" }), "bsno", bsno, "updatetype", "1");
            Assert.Contains("上传成功", answer);
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_Bulk_detail WHERE BSNO = @p0", bsno)));
            // SerialNo keeps the sheet's number 3 rather than being renumbered, and NETKGS comes
            // from the 净重 column.
            Assert.Equal("鲁B54321/P002/15500", WebSession.Scalar("SELECT TruckNo + '/' + POUNDNO + '/' + CAST(CAST(NETKGS AS int) AS varchar(10)) FROM op_Bulk_detail WHERE BSNO = @p0 AND SerialNo = 3 AND ExpDate = '2026-03-02'", bsno));
        }
            [Fact]
        public void TheRailwayImportsItsForeignStationsAndSkipsARowWithoutEnglishName()
        {
            var web = WebSession.Admin();
            string code = WebSession.Unique("ST");
            // The row without an English station name is dropped. The other rows take their
            // Chinese, Russian, country and city names from the matching columns.
            string answer = web.Upload("MvcShipping/MsOpRailway/ImportFrPort", null, "LoadExcel", "stations.xls",
                Workbook(false, new object[] { "Code", "英文站名", "俄文站名", "中文站名", "国家代码", "国家代码俄文", "国家铁路简称", "国家", "国家名俄文", "所属城市", "铁路局", "地址" },
                    new object[] { code + "A", "MOSCOW " + code, "Москва", "莫斯科", "RU", "РФ", "RZD", "RUSSIA", "Россия", "MOSCOW", "MSK", "地址1" },
                    new object[] { code + "X", null, "Нет", "无英文名", "RU", "РФ", "RZD", "RUSSIA", "Россия", null, null, null },
                    new object[] { code + "B", "MINSK " + code, "Минск", "明斯克", "BY", "РБ", "BCH", "BELARUS", "Беларусь", "MINSK", "BCH", null }));
            Assert.Contains("上传成功", answer);
            Assert.Equal("莫斯科/Москва/RU/MOSCOW", WebSession.Scalar("SELECT PORTCNAME + '/' + PORTRNAME + '/' + COUNTRY + '/' + CITYENAME FROM code_railway_frport WHERE PORTID = @p0", code + "A"));
            Assert.Equal("明斯克", WebSession.Scalar("SELECT PORTCNAME FROM code_railway_frport WHERE PORTID = @p0", code + "B"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_railway_frport WHERE PORTID = @p0", code + "X")));
        }
            [Fact]
        public void TheSubOrderImportsTheContainerListOfTheTerminal()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("SO"), a = BoxNo(), b = BoxNo();
            // The terminal's size codes 22 and 42 are expected to map to 20GP and 40HC, with
            // CTNCODE 1 and 3. These codes carry no leading zero, unlike the 01 of ImportCtn.
            string answer = web.Upload("MvcShipping/MsOpSubSeaOrder/ImportDetail", null, "LoadExcel", "ecu.xls",
                Workbook(false, new object[] { "CONTAINER NO", "SIZE", "TYPE", "STATUS" }, new object[] { a, 22, "DR", "F" },
                    new object[] { null, 40, "HC", "E" }, new object[] { b, 42, "HC", "E" }), "bsno", bsno);
            // The row without a container number gets no assertion of its own.
            Assert.Contains("上传成功", answer);
            Assert.Equal("1/20GP/F", WebSession.Scalar("SELECT CTNCODE + '/' + CTNALL + '/' + STATUS FROM op_seaorder_ctn WHERE BSNO = @p0 AND CNTRNO = @p1", bsno, a));
            Assert.Equal("3/40HC", WebSession.Scalar("SELECT CTNCODE + '/' + CTNALL FROM op_seaorder_ctn WHERE BSNO = @p0 AND CNTRNO = @p1", bsno, b));
        }
            [Fact]
        public void TheAirFreightPlanImportsItsRatesAndNamesAnUnknownCargoCode()
        {
            var web = WebSession.Admin();
            string plan = Guid.NewGuid().ToString(), airline = WebSession.Unique("AL"), cargo = WebSession.Unique("CG"), client = Guid.NewGuid().ToString(), cargoGid = Guid.NewGuid().ToString();
            string pol = WebSession.Unique("P", 5), pod = WebSession.Unique("Q", 5);
            // The airline is seeded as a client, and the cargo code is registered under that
            // client so it can be looked up.
            WebSession.Execute("INSERT INTO info_client (GId, CODENAME, SHORTNAME) VALUES (@p0, @p1, @p1)", client, airline);
            WebSession.Execute("INSERT INTO Import_CargoName (GID, CLIENTGID, CODENAME, CNNAME) VALUES (@p0, @p1, @p2, N'手机')", cargoGid, client, cargo);
            // Both airport codes are inserted in one statement, so the rate rows' loading and
            // discharge ports are known.
            WebSession.Execute("INSERT INTO code_air_port (GID, PORTID, PORTENAME) VALUES (@p0, @p1, 'QINGDAO'), (@p2, @p3, 'FRANKFURT')", Guid.NewGuid().ToString(), pol, Guid.NewGuid().ToString(), pod);
            // Builds a 24-cell rate row: serial, ports, flight at index 5, cargo code at index 6,
            // and numeric rates from index 11 on, with 300 at 11, 24 at 19 and 45 at 23.
            Func<string, string, object[]> rate = (flight, code) => new object[] { 1, pol, pod, null, null, flight, code, null, null, "备注2", "备注3", 300, 50, 45, 40, 35, 30, 28, 26, 24, null, null, null, 45 };
            var head = new object[24];
            for (int c = 0; c < head.Length; c++) head[c] = "列" + (c + 1);
            // The one-cell title row does not start with "!", so it stays as data above the head
            // row, and the rates begin at sheet row 3.
            string answer = web.Upload("MvcShipping/MsOpAirn_Freight/File", null, "file", "rates.xls",
                Workbook(false, new object[] { "运价表" }, head, rate("CA931", cargo), rate("CA933", "NOSUCH"), rate("CA935", cargo)), "GID", plan, "AIRLINES", airline);
            // The NOSUCH row is reported and not added, which leaves two rows.
            Assert.Contains("新增2个", answer);
            Assert.Contains("NOSUCH", answer);
            // CARGOGID is expected to resolve from the cargo's code. MINFEE is 300, W_1000 is 24
            // and MINWEIGHT is 45, and PORTLOADID holds pol.
            Assert.Equal(cargoGid + "/300/24/45/" + pol, WebSession.Scalar("SELECT CARGOGID + '/' + CAST(CAST(MINFEE AS int) AS varchar(10)) + '/' + CAST(CAST(W_1000 AS int) AS varchar(10)) + '/' + CAST(CAST(MINWEIGHT AS int) AS varchar(10)) + '/' + PORTLOADID FROM OpAirn_Freight_Detail WHERE PLAN_GID = @p0 AND VESSEL = 'CA931'", plan));
        }
            [Fact]
        public void TheContainerSetImportsItsInspectionsAndSkipsARowWithoutDepot()
        {
            var web = WebSession.Admin();
            string head = Guid.NewGuid().ToString();
            // The second row has no depot and is dropped.
            string answer = web.Upload("MvcContainer/MsCodeCtnTk/ImportCtnTkInspect", null, "LoadExcel", "inspect.xlsx",
                Workbook(true, new object[] { "场站", "入场时间", "年检时间", "周期", "年检企业", "场站费用", "场站币别", "年检费用", "年检币别" },
                    new object[] { "前湾堆场", "2026-01-05", "2026-01-10", 12, "船级社", 150, "RMB", null, "USD" },
                    new object[] { null, "2026-01-06", "2026-01-11", 12, "无场站", 100, "RMB", 50, "USD" }), "bsno", head);
            Assert.Contains("上传成功", answer);
            // The blank inspection fee is expected to be stored as 0, and INSPECTDATE to hold the
            // 年检时间 cell.
            Assert.Equal("前湾堆场/12/150/0/2026-01-10", WebSession.Scalar("SELECT DEPOT + '/' + CAST(CAST(CYCLE AS int) AS varchar(5)) + '/' + CAST(CAST(DEPOTAMOUNT AS int) AS varchar(10)) + '/' + CAST(CAST(INSPECTAMOUNT AS int) AS varchar(10)) + '/' + CONVERT(varchar(10), INSPECTDATE, 120) FROM Code_CtnTkInspect WHERE LINKGID = @p0", head));
        }
            [Fact]
        public void TheLclRateListImportsTheRowsFlaggedY()
        {
            var web = WebSession.Admin();
            string destination = WebSession.Unique("DS");
            // The row flagged N is left out. The single Y row's costs are expected to read back as
            // 35 and 45, without decimals.
            string answer = web.Upload("PriceCarrier/CrmPriceCarrierLCLList.aspx", web.Get("PriceCarrier/CrmPriceCarrierLCLList.aspx"), "import_file", "lcl.xls",
                Workbook(false, new object[] { "FLAG", "LANE", "DESTINATION", "CARRIER", "LCLCOST", "LCLPRICE", "ETD", "TT", "VIA", "EFFECTIVEDATE", "CISF", "REMARK", "REMARK2", "PIRICEVIAPORT" },
                    new object[] { "Y", "欧洲线", destination, "MSK", 35, 45, "周三", 30, "SIN", "2026-04-01", 10, "拼箱", null, "SINGAPORE" },
                    new object[] { "N", "欧洲线", destination, "CMA", 30, 40, "周五", 32, null, "2026-04-01", 10, "不导入", null, null }), "btExcel2", "Excel2");
            Assert.Contains("导入完毕", answer);
            Assert.Equal("MSK/35/45/周三/SIN/SINGAPORE", WebSession.Scalar("SELECT CARRIER + '/' + CAST(LCLCOST AS varchar(10)) + '/' + CAST(LCLPRICE AS varchar(10)) + '/' + ETD + '/' + VIA + '/' + PIRICEVIAPORT FROM crm_price_carrier WHERE DESTINATION = @p0 AND TYPE = 'LCL'", destination));
        }
            [Fact]
        public void TheFclRateListImportsTheRowsFlaggedY()
        {
            var web = WebSession.Admin();
            string pod = WebSession.Unique("PD");
            // The header names the full FCL layout in order. Each data row below is built against
            // this list, so a cell lines up with its column by position.
            string[] heads = "FLAG,LANE,COUNTRY,PORTDISCHARGE,DESTINATION,20GP1,40GP1,40HQ1,40RH1,45HQ1,CARRIER,ETD,TT,VIA,SVC,CARRIERLANE,POC,COMMODITY,OWS,EFFECTIVEDATE,VALIDDATE,REMARK,20GP0,40GP0,40HQ0,40RH0,45HQ0,PROFIT20GP1,PROFIT40GP1,PROFIT40HQ1,PROFIT40RH1,PROFIT45HQ1,OF20GP,OF40GP,OF40HQ,OF40RH,OF45HQ,BAF20GP,BAF40GP,BAF40HQ,BAF40RH,BAF45HQ,CAF20GP,CAF40GP,CAF40HQ,CAF40RH,CAF45HQ,PSS20GP,PSS40GP,PSS40HQ,PSS40RH,PSS45HQ,GRI20GP,GRI40GP,GRI40HQ,GRI40RH,GRI45HQ,INLAND20GP,INLAND40GP,INLAND40HQ,INLAND40RH,INLAND45HQ,ISPS20GP,ISPS40GP,ISPS40HQ,ISPS40RH,ISPS45HQ,SZ20GP,SZ40GP,SZ40HQ,SZ40RH,SZ45HQ,AG20GP,AG40GP,AG40HQ,AG40RH,AG45HQ,MODIFYTIME,PIRICEVIAPORT,PODLOAD,20RS0,20RS1,PROFIT20RS1,OF20RS,BAF20RS,CAF20RS,PSS20RS,GRI20RS,INLAND20RS,ISPS20RS,SZ20RS,AG20RS,40NOR0,40NOR1,PROFIT40NOR1,OF40NOR,BAF40NOR,CAF40NOR,PSS40NOR,GRI40NOR,INLAND40NOR,ISPS40NOR,SZ40NOR,AG40NOR".Split(',');
            var text = new Dictionary<string, string> { { "LANE", "欧洲线" }, { "COUNTRY", "GERMANY" }, { "PORTDISCHARGE", pod }, { "DESTINATION", "HAMBURG" }, { "CARRIER", "MSK" },
                { "ETD", "周三" }, { "TT", "30" }, { "VIA", "DIRECT" }, { "SVC", "AE1" }, { "CARRIERLANE", "AE" }, { "POC", "" }, { "COMMODITY", "FAK" }, { "OWS", "" },
                { "EFFECTIVEDATE", "2026-04-01" }, { "VALIDDATE", "2026-04-30" }, { "REMARK", "整箱" }, { "MODIFYTIME", "" }, { "PIRICEVIAPORT", "" }, { "PODLOAD", "QINGDAO" } };
            // FLAG gets the given flag, text columns take their values from text, 20GP1 gets 1200
            // and every other column gets 10 as a numeric cell.
            Func<string, object[]> rate = flag => heads.Select(h => h == "FLAG" ? flag : text.ContainsKey(h) ? (object)text[h] : h == "20GP1" ? 1200 : 10).ToArray();
            string answer = web.Upload("PriceCarrier/CrmPriceCarrierList.aspx", web.Get("PriceCarrier/CrmPriceCarrierList.aspx"), "import_file", "fcl.xls",
                Workbook(false, heads, rate("Y"), rate("N")), "btExcel2", "Excel2");
            Assert.Contains("导入完毕", answer);
            // Only the Y row is imported, and 20GP1 reads back as 1200 with no decimals.
            Assert.Equal("MSK/HAMBURG/1200/FAK", WebSession.Scalar("SELECT CARRIER + '/' + DESTINATION + '/' + CAST(CAST([20GP1] AS int) AS varchar(10)) + '/' + COMMODITY FROM crm_price_carrier WHERE PORTDISCHARGE = @p0 AND TYPE = 'FCL'", pod));
        }
            [Fact]
        public void TheTruckingPortListUploadDatesTheBookingsOfItsWaybills()
        {
            var web = WebSession.Admin();
            string mbl = WebSession.Unique("YD");
            // Two bookings are seeded with waybill numbers mbl + "A" and mbl + "B", which the
            // sheet's 运单号 column refers to.
            foreach (string n in new[] { "A", "B" })
                WebSession.Execute("INSERT INTO tValreRelBsHead (BillNo, GId, MblNo, CustName) VALUES (@p0, @p1, @p2, N'演示客户')", WebSession.Unique("BN"), WebSession.Unique("TMSBS"), mbl + n);
            string answer = web.Upload("TruckMng/ValreRelBs_HT/File", null, "file", "port.xls",
                Workbook(false, new object[] { "运单号", "二程船名航次", "到港日期", "截港日期" }, new object[] { mbl + "A", "MSC ANNA/012W", "2026-03-20", "2026-03-18" },
                    new object[] { mbl + "B", "MSC LISA/013W", "2026-03-27", null }));
            Assert.Contains("上传成功", answer);
            // The upload is expected to set the second-leg vessel and voyage, the arrival date and
            // the cut-off date on the matching booking.
            Assert.Equal("MSC ANNA/012W/2026-03-20/2026-03-18", WebSession.Scalar("SELECT VoyVegSe + '/' + CONVERT(varchar(10), EtDate, 120) + '/' + CONVERT(varchar(10), EndPortDate, 120) FROM tValreRelBsHead WHERE MblNo = @p0", mbl + "A"));
            // Row B has no cut-off date, so EndPortDate is left out of its query, since a NULL
            // would blank the whole concatenated string.
            Assert.Equal("MSC LISA/013W/2026-03-27", WebSession.Scalar("SELECT VoyVegSe + '/' + CONVERT(varchar(10), EtDate, 120) FROM tValreRelBsHead WHERE MblNo = @p0", mbl + "B"));
        }
            [Fact]
        public void TheHaulageUploadRecordsEachContractOfAKnownTruckAndPlace()
        {
            var web = WebSession.Admin();
            string truck = WebSession.Unique("鲁B", 7), city = WebSession.Unique("城"), contract = WebSession.Unique("HT");
            // The truck and the place must both be on file for a contract row to be recorded.
            WebSession.Execute("INSERT INTO tValreRelTruck (TruckNo) VALUES (@p0)", truck);
            WebSession.Execute("INSERT INTO City_Distance (id, NAME, DISTANCE, PAY_DISTANCE) VALUES (@p0, @p1, 120, 100)", Guid.NewGuid().ToString(), city);
            // The sheet has a title, a blank row, a header row and a second header row, so data
            // starts at sheet row 5.
            var rows = new object[][] { new object[] { "海运自营运输明细" }, new object[0], new object[] { "承运单号", "发运日期", "承运车辆", "客户名称", "合同号", "合同数量" },
                new object[] { "单号", "日期", "车辆", "地点", "合同", "数量" },
                new object[] { "N001", "2026/03/05", truck, city, contract + "A", 1500 },
                new object[] { null, "2026/03/05", "鲁X0000", city, contract + "X", 500 },
                new object[] { null, null, truck, city, contract + "B", 1000 } };
            // The three _Price fields are posted alongside the sheet as 0.5, 0.4 and 0.
            string answer = web.Upload("TruckMng/ValreRel_HH_ZY/File", null, "file", "haulage.xls", Workbook(false, rows), "_Price_1", "0.5", "_Price_2", "0.4", "_Price_3", "0");
            Assert.Contains("新增2个", answer);
            // The row with an unknown truck is reported and not recorded.
            Assert.Contains("鲁X0000", answer);
            // Quantity 1500 is expected to become 30 tons. Distance 120 is taken from DISTANCE,
            // not from PAY_DISTANCE.
            Assert.Equal("N001/2026-03-05/30/120", WebSession.Scalar("SELECT MBLNO + '/' + CONVERT(varchar(10), ExpDate, 120) + '/' + CAST(CAST(Tons AS int) AS varchar(10)) + '/' + CAST(CAST(Distance AS int) AS varchar(10)) FROM tValreRel_HH_ZY WHERE ContractNo = @p0", contract + "A"));
            // The last row has a blank number and date but still gets MBLNO N001 from the row
            // above it, and its quantity 1000 becomes 20 tons.
            Assert.Equal("N001/20", WebSession.Scalar("SELECT MBLNO + '/' + CAST(CAST(Tons AS int) AS varchar(10)) FROM tValreRel_HH_ZY WHERE ContractNo = @p0", contract + "B"));
        }
            [Fact]
        public void TheTruckCostUploadRecordsTheMonthOfEachKnownTruckAndDriver()
        {
            var web = WebSession.Admin();
            string truck = WebSession.Unique("鲁C", 7), driver = WebSession.Unique("司机"), code = WebSession.Unique("D");
            WebSession.Execute("INSERT INTO tValreRelTruck (TruckNo) VALUES (@p0)", truck);
            WebSession.Execute("INSERT INTO tValreRelDriver (GID, DrvCode, DrvName) VALUES (@p0, @p1, @p2)", Guid.NewGuid().ToString(), code, driver);
            var head = new object[27];
            head[0] = "序号"; head[1] = "车号"; head[2] = "驾驶员";
            for (int c = 3; c < head.Length; c++) head[c] = "项目" + c;
            // Column 0 holds the serial, 1 the truck and 2 the driver, and each later column c
            // holds c × 10, so the values run from 30 to 260.
            Func<string, string, object[]> cost = (no, name) => { var r = new object[27]; r[0] = 1; r[1] = no; r[2] = name; for (int c = 3; c < r.Length; c++) r[c] = c * 10; return r; };
            string answer = web.Upload("TruckMng/ValreRel_IxridexMain/File", null, "file", "cost.xls",
                Workbook(false, new object[] { "车辆成本" }, new object[0], head, cost(truck, driver), cost(truck, "没有的司机")), "ACCDATE", "2026-03");
            Assert.Contains("新增1个", answer);
            // Only the row with the registered driver is added, and the unknown driver name is
            // reported.
            Assert.Contains("没有的司机", answer);
            // TotalMil is expected to come from column 3 (30), FuelAmount from column 4 (40) and
            // Amount_3 from the last column (260).
            Assert.Equal("30/40/260", WebSession.Scalar("SELECT CAST(CAST(TotalMil AS int) AS varchar(10)) + '/' + CAST(CAST(FuelAmount AS int) AS varchar(10)) + '/' + CAST(CAST(Amount_3 AS int) AS varchar(10)) FROM tmswl_IxridexMain WHERE TruckNo = @p0 AND DrvCode = @p1 AND ACCDATE = '2026-03'", truck, code));
        }
            [Fact]
        public void ThePortContainerUploadCountsTheBoxesOfEachTruckByItsWorkNumber()
        {
            var web = WebSession.Admin();
            string truck = WebSession.Unique("鲁D", 7), work = WebSession.Unique("W", 8), fuel = WebSession.Unique("F", 8), bsno = Guid.NewGuid().ToString();
            // The fuel type is registered as an enum value first, so the truck's FuelType and the
            // fuel price can refer to it.
            WebSession.Execute("INSERT INTO tSysEnumValue (EnumTypeID, EnumValueID, EnumValueName) VALUES ('99034', @p0, @p0)", fuel);
            WebSession.Execute("INSERT INTO tValreRelTruck (TruckNo, WORKNO, FuelType) VALUES (@p0, @p1, @p2)", truck, work, fuel);
            WebSession.Execute("INSERT INTO tValreRel_Port_FuelPrice (GID, FuelDate, FuelType, Price) VALUES (@p0, '2026-01-01', @p1, 7.5)", Guid.NewGuid().ToString(), fuel);
            // Three leading rows precede the header, whose first column is blank. The sheet's work
            // number carries a "T-" prefix ahead of the truck's WORKNO.
            var rows = new object[][] { new object[] { "港内倒箱" }, new object[0], new object[0],
                new object[] { null, "工作编号", "车号", "司机", "部门", "20尺", "40尺", "45尺", "合计", "移箱", "备注" },
                new object[] { null, "T-" + work, truck, "张三", "车队", 10, 5, 2, 17, 3, null },
                new object[] { null, "T-NOSUCH", "鲁X0000", "李四", "车队", 1, 1, 0, 2, 0, null } };
            // The price fields set the adjustments and the multipliers for 20- and 40-foot boxes.
            string answer = web.Upload("TruckMng/ValreRel_Port/File", null, "file", "port.xls", Workbook(false, rows),
                "BSNO", bsno, "priceAdd", "0", "priceCut", "0", "priceMul", "1", "_20GPMul", "2", "_40GPMul", "3");
            Assert.Contains("新增1个", answer);
            Assert.Contains("NOSUCH", answer);
            // Expected: box counts 10, 5 and 2, TEU 24.5, Amount_2 41, and AvrOil 7.5, the price
            // seeded for the truck's fuel type.
            Assert.Equal("10/5/2/24.5/41/7.5", WebSession.Scalar("SELECT Ctn20 + '/' + Ctn40 + '/' + Ctn45 + '/' + CAST(CAST(TEU AS decimal(10,1)) AS varchar(10)) + '/' + CAST(CAST(Amount_2 AS int) AS varchar(10)) + '/' + AvrOil FROM tValreRel_Port_Ctn WHERE LINKID = @p0 AND TRUCKNO = @p1", bsno, truck));
        }
            [Fact]
        public void TheFuelCardUploadKeepsTheFillsOfKnownTrucks()
        {
            var web = WebSession.Admin();
            string truck = WebSession.Unique("鲁E", 7), card = WebSession.Unique("K");
            WebSession.Execute("INSERT INTO tValreRelTruck (TruckNo) VALUES (@p0)", truck);
            // The header row is plain data here, because its name does not start with "!"; the
            // fills follow it directly.
            var head = new object[22];
            for (int c = 0; c < head.Length; c++) head[c] = "列" + c;
            // Each fill puts the station in column 0, the card in 3, the truck in 7, litres in 11,
            // the price in 13, the amount in 14 and the fill time in 21.
            Func<string, string, object[]> fill = (no, time) => new object[] { "中石化一站", "B1", null, card, null, "主卡", "张三", no, "JH1", "0#", null, 200, null, 7.5, 1500, 0, null, 1500, 3000, 0, "车队", time };
            string answer = web.Upload("TruckMng/ValreRel_ZALDEREN_FuelTruckList/File", null, "file", "fuel.xls",
                Workbook(false, head, fill(truck, "2026-03-05 10:00:00"), fill("鲁X0000", "2026-03-05 11:00:00"), fill(truck, "2026-03-06 09:30:00")));
            // The fill of the unknown truck is reported and not stored, so two fills remain.
            Assert.Contains("新增2个", answer);
            Assert.Contains("鲁X0000", answer);
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM tValreRel_FuelDateInput WHERE CH = @p0 AND ZH = @p1", truck, card)));
            // The later fill is found by its time and is expected to read back as 200 litres at
            // 7.50 for 1500.
            Assert.Equal("中石化一站/200/7.50/1500", WebSession.Scalar("SELECT STATION + '/' + CAST(CAST(FUEL AS int) AS varchar(10)) + '/' + CAST(CAST(PRICE AS decimal(10,2)) AS varchar(10)) + '/' + CAST(CAST(AMOUNT AS int) AS varchar(10)) FROM tValreRel_FuelDateInput WHERE CH = @p0 AND JYTIME = '2026-03-06 09:30:00'", truck));
        }
    }
}
