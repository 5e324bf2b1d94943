/*
 * Drives the sea-export booking controller to write EDI files and checks their text. Each test
 * seeds its own code rows, saves bookings through Save, and points an FTP setting at a local
 * folder. It then calls a Save…List action and fetches the file named in the answer's Message.
 * Interchange structure is checked by AssertOneInterchange: one UNB/UNZ pair, UNH/UNT pairs with
 * correct counts, and no empty segments. IFTMBF and manifest files are checked by their numbered
 * records and 99 trailer count.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>MvcShipping/MsOpSeae's booking files: INTTR's, the carriers' booking, manifest and SI files, the VGM files.</summary>
    public class SeaBookingEdiFilesTests
    {
        /// <summary>
        /// Every controller answer is JSON, and a call counts as passing only when this text is in
        /// it.
        /// </summary>
        const string Ok = "\"Success\": true";

        [Fact]
        public void InttrBookingFileIsWrittenAndSentByFtp()
        {
            var ftp = new MvcJob("MvcShipping/MsCodeFtpSet");
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            // Unique carrier, booking, bill and container codes keep the seeded code rows and
            // bookings from clashing with other tests or runs.
            string carrier = WebSession.Unique("CR", 8), bsno = WebSession.Unique("IT"), mblno = WebSession.Unique("MB"), ctn = WebSession.Unique("20G", 8);
            // The code tables give the writer an EDI code for the container type, package kind,
            // prepaid-at port and carrier; without these rows the file would lack those codes.
            WebSession.Execute("INSERT INTO code_ctn (CTN, CTNALL, CTNSIZE, EDICODE) VALUES (@p0, @p0, '20', '22G1')", ctn);
            string pkg = WebSession.Unique("CTN", 8), prepaid = WebSession.Unique("PP");
            WebSession.Execute("INSERT INTO code_package (GID, PKGS, EDICODE) VALUES (@p0, @p1, 'CT')", Guid.NewGuid().ToString(), pkg);
            WebSession.Execute("INSERT INTO code_loadport (PORTID, PORT, EDICODE) VALUES (@p0, @p0, 'CNPPX')", prepaid);
            WebSession.Execute("INSERT INTO info_client (GId, CODENAME, SHORTNAME, EDICODE) VALUES (@p0, @p1, @p1, 'CRX')", Guid.NewGuid().ToString(), carrier);
            string data2 = "{\"VESSEL\":\"COSCO ASIA\",\"VESSELID\":\"UN9\",\"VOYNO\":\"V01\",\"PLACERECEIPT\":\"QINGDAO\",\"PLACERECEIPTID\":\"CNTAO\",\"PORTLOAD\":\"QINGDAO\",\"PORTLOADID\":\"CNTAO\","
                + "\"PORTDISCHARGE\":\"HAMBURG\",\"PORTDISCHARGEID\":\"DEHAM\",\"PLACEDELIVERY\":\"HAMBURG\",\"PLACEDELIVERYID\":\"DEHAM\",\"DESTINATION\":\"HAMBURG\",\"DESTINATIONID\":\"DEHAM\","
                + "\"BLFRT\":\"FREIGHT PREPAID\",\"PREPARDAT\":\"" + prepaid + "\",\"SERVICE\":\"CY-CY\",\"ISSUEPLACE\":\"QINGDAO\",\"ISSUEPLACEID\":\"CNTAO\",\"CONTRACTNO\":\"SC1\"}",
                data3 = "{\"CARGOID\":\"S\",\"SHIPPER\":\"QINGDAO SHIPPER TRADING CO LTD\\nNO 1 HONGKONG ROAD QINGDAO\",\"CONSIGNEE\":\"CONSIGNEE CO\",\"NOTIFYPARTY\":\"NOTIFY CO\",\"DESCRIPTION\":\"TOYS\",\"MARKS\":\"N/M\",\"KINDPKGS\":\"" + pkg + "\",\"PKGS\":10,\"KGS\":1000,\"CBM\":5}";
            // Save with opstatus add creates the booking from four parts: data holds the main
            // fields, data2 the voyage and ports, data3 the cargo and parties, and body the
            // container rows.
            Assert.Contains(Ok, seae.Call("Save", "opstatus", "add",
                "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"" + mblno + "\",\"BLTYPE\":\"整箱\",\"CUSTOMERNAME\":\"测试客户\",\"BSDATE\":\"2026-02-03\",\"ETD\":\"2026-02-10\",\"ETA\":\"2026-03-20\",\"ORDERNO\":\"ORD1\",\"ACCDATE\":\"2026-02\",\"OP\":\"管理员\",\"DOC\":\"管理员\",\"CARRIER\":\"" + carrier + "\"}",
                "data2", data2, "data3", data3,
                "body", "[{\"CTN_ID\":\"" + bsno + "-1\",\"BSNO\":\"*\",\"CTNALL\":\"" + ctn + "\",\"CTNNUM\":1,\"CNTRNO\":\"TGHU1234567\",\"SEALNO\":\"S1\",\"CTNSTATUS\":\"F\",\"KINDPKGS\":\"" + pkg + "\",\"PKGS\":10,\"KGS\":1000,\"CBM\":5}]"));
            // Both the write and the write-and-send calls get the same arguments, so they act on
            // the same booking and file type B.
            string[] fields = { "bsnos", bsno, "mblno", mblno, "filetype", "B", "filerole", "9", "isbill", "0", "carrier", carrier, "IsNADFW", "0", "tbNADFWID", "", "tbNADFW", "" };
            // the company's INTTR settings (MsCodeFtpSet): the local FTP server, a folder of this test's own
            string ftpGid = Guid.NewGuid().ToString(), folder = OutsideHostsTests.LocalFtpSetting(ftp, ftpGid, "INTTR", "", ",\"SENDNAME\":\"QD FORWARDER\"");

            // The answer's Message carries the written file's name, which is then fetched from
            // EDIFiles/SeaeEdi.
            string written = seae.Call("SaveINTTRList", fields);
            Assert.True(written.Contains(Ok), written);
            string edi = seae.Web.Get("EDIFiles/SeaeEdi/" + System.Text.RegularExpressions.Regex.Match(written, "\"Message\": \"([^\"]+)\"").Groups[1].Value);
            Assert.StartsWith("UNB+UNOC:2+SNDCODESO:ZZZ+RCVCODE:ZZZ+", edi);
            // The BGM and RFF segments tie the document to this booking's MBLNO, so a file for
            // another booking would fail here.
            Assert.Contains("BGM+335+" + mblno + "SO+9'", edi);
            Assert.Contains("RFF+BN:" + mblno + "'", edi);

            // This call also sends the file, and the local folder set up above receives exactly
            // one file, with the same booking reference.
            string sent = seae.Call("CreateINTTRList", fields);
            Assert.True(sent.Contains(Ok), sent);
            string[] files = System.IO.Directory.GetFiles(folder);
            Assert.Single(files);
            Assert.Contains("RFF+BN:" + mblno + "'", System.IO.File.ReadAllText(files[0]));
            // The setting is removed at the end so later tests looking up the same EDI name do not
            // find this one.
            Assert.Contains(Ok, ftp.Call("Delete", "data", "{\"GID\":\"" + ftpGid + "\"}"));
        }

        [Fact]
        public void TwoBookingsGiveOneInterchangeWithAMessageEachInTheCarriersBookingFiles()
        {
            var ftp = new MvcJob("MvcShipping/MsCodeFtpSet");
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            // A unique service name is mapped in code_service_edi, so the writer's service lookup
            // hits only this test's row.
            string carrier = WebSession.Unique("CR", 8), ctn = WebSession.Unique("20G", 8), pkg = WebSession.Unique("CTN", 8), prepaid = WebSession.Unique("PP"), service = WebSession.Unique("CY-CY");
            WebSession.Execute("INSERT INTO code_ctn (CTN, CTNALL, CTNSIZE, EDICODE) VALUES (@p0, @p0, '20', '22G1')", ctn);
            WebSession.Execute("INSERT INTO code_package (GID, PKGS, EDICODE) VALUES (@p0, @p1, 'CT')", Guid.NewGuid().ToString(), pkg);
            WebSession.Execute("INSERT INTO code_loadport (PORTID, PORT, EDICODE) VALUES (@p0, @p0, 'CNPPX')", prepaid);
            WebSession.Execute("INSERT INTO code_service_edi (GID, SERVICE, EDINAME, EDICODE) VALUES (@p0, @p1, 'HANJIN', '30+2')", Guid.NewGuid().ToString(), service);
            WebSession.Execute("INSERT INTO info_client (GId, CODENAME, SHORTNAME, EDICODE) VALUES (@p0, @p1, @p1, 'CRX')", Guid.NewGuid().ToString(), carrier);
            string data2 = "{\"VESSEL\":\"COSCO ASIA\",\"VESSELID\":\"UN9\",\"VOYNO\":\"V01\",\"PLACERECEIPT\":\"QINGDAO\",\"PLACERECEIPTID\":\"CNTAO\",\"PORTLOAD\":\"QINGDAO\",\"PORTLOADID\":\"CNTAO\","
                + "\"PORTDISCHARGE\":\"HAMBURG\",\"PORTDISCHARGEID\":\"DEHAM\",\"PLACEDELIVERY\":\"HAMBURG\",\"PLACEDELIVERYID\":\"DEHAM\",\"DESTINATION\":\"HAMBURG\",\"DESTINATIONID\":\"DEHAM\","
                + "\"BLFRT\":\"FREIGHT PREPAID\",\"PREPARDAT\":\"" + prepaid + "\",\"SERVICE\":\"" + service + "\",\"ISSUEPLACE\":\"QINGDAO\",\"ISSUEPLACEID\":\"CNTAO\",\"CONTRACTNO\":\"SC1\",\"NOBILL\":\"3\"}",
                data3 = "{\"CARGOID\":\"S\",\"SHIPPER\":\"QINGDAO SHIPPER TRADING CO LTD\\nNO 1 HONGKONG ROAD QINGDAO\",\"CONSIGNEE\":\"CONSIGNEE CO\",\"NOTIFYPARTY\":\"NOTIFY CO\",\"DESCRIPTION\":\"TOYS\",\"MARKS\":\"N/M\",\"KINDPKGS\":\"" + pkg + "\",\"PKGS\":10,\"KGS\":1000,\"CBM\":5,\"EDIREMARK\":\"HANDLE WITH CARE\"}";
            // Both bookings share one MBLNO stem plus their index (0 and 1), so each has a
            // distinct bill number.
            var bsnos = new List<string>();
            string mblno = WebSession.Unique("MB");
            for (int n = 0; n < 2; n++)
            {
                string bsno = WebSession.Unique("IT");
                bsnos.Add(bsno);
                Assert.Contains(Ok, seae.Call("Save", "opstatus", "add",
                    "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"" + mblno + n + "\",\"BLTYPE\":\"整箱\",\"CUSTOMERNAME\":\"测试客户\",\"BSDATE\":\"2026-02-03\",\"ETD\":\"2026-02-10\",\"ETA\":\"2026-03-20\",\"ORDERNO\":\"ORD1\",\"ACCDATE\":\"2026-02\",\"OP\":\"管理员\",\"DOC\":\"管理员\",\"CARRIER\":\"" + carrier + "\"}",
                    "data2", data2, "data3", data3,
                    "body", "[{\"CTN_ID\":\"" + bsno + "-1\",\"BSNO\":\"*\",\"CTNALL\":\"" + ctn + "\",\"CTNNUM\":1,\"CNTRNO\":\"TGHU1234567\",\"SEALNO\":\"S1\",\"CTNSTATUS\":\"F\",\"KINDPKGS\":\"" + pkg + "\",\"PKGS\":10,\"KGS\":1000,\"CBM\":5}]"));
            }
            // A comma-joined BSNO list makes one call cover both bookings, which should give one
            // interchange with two messages.
            string both = string.Join(",", bsnos);
            // the booking files, and the INTTR, Hanjin, YML and OOCL SI files (filetype E)
            foreach (string[] edi in new[] { new[] { "INTTR", "SaveINTTRList", "B" }, new[] { "MAERSK", "SaveMAERSKList", "B" }, new[] { "HANJIN", "SaveHANJINList", "B" },
                new[] { "INTTR", "SaveINTTRList", "E" }, new[] { "HANJIN", "SaveHANJINList", "E" }, new[] { "YMLSI", "SaveEDIList", "E" }, new[] { "OOCL", "SaveOOCLList", "B" }, new[] { "OOCL", "SaveOOCLList", "E" } })
            {
                string gid = Guid.NewGuid().ToString();
                // Only the MAERSK entry's setting names the carrier; the others leave it blank.
                OutsideHostsTests.LocalFtpSetting(ftp, gid, edi[0], edi[0] == "MAERSK" ? carrier : "", ",\"SENDNAME\":\"QD FORWARDER\"");
                // Every action gets the same full argument list, including type and isnoctn.
                string written = seae.Call(edi[1], "bsnos", both, "mblno", mblno, "filetype", edi[2], "filerole", "9", "isbill", "0", "carrier", carrier, "IsNADFW", "0", "tbNADFWID", "", "tbNADFW", "", "type", "YML", "isnoctn", "0");
                Assert.True(written.Contains(Ok), edi[1] + edi[2] + ": " + written);
                // The failure label joins action and file type, so a failing file is named at
                // once; two messages are expected.
                AssertOneInterchange(edi[1] + edi[2], seae.Web.Get("EDIFiles/SeaeEdi/" + System.Text.RegularExpressions.Regex.Match(written, "\"Message\": \"([^\"]+)\"").Groups[1].Value), 2);
                Assert.Contains(Ok, ftp.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            }
        }

        /// <summary>A reefer booking with two container types, five marks lines and the agent that adds records 23 to 25: the IFTMBF booking file numbers its 40 lines 1 and 2, it and the ZT and (bill) COSCO manifests write no empty 44 line, end the 12 line and give the 99 trailer the count of the lines written.</summary>
        [Fact]
        public void BookingAndManifestFilesCountTheLinesTheyWrite()
        {
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            string bsno = WebSession.Unique("IT"), mblno = WebSession.Unique("MB"), pkg = WebSession.Unique("CTN", 8), ctn1 = WebSession.Unique("20G", 8), ctn2 = WebSession.Unique("40H", 8);
            // Two container types with different sizes, EDI codes and tare weights make the file
            // write two container records.
            WebSession.Execute("INSERT INTO code_ctn (CTN, CTNALL, CTNSIZE, EDICODE, CTNWEIGHT) VALUES (@p0, @p0, '20', '22G1', 2200)", ctn1);
            WebSession.Execute("INSERT INTO code_ctn (CTN, CTNALL, CTNSIZE, EDICODE, CTNWEIGHT) VALUES (@p0, @p0, '40', '45G1', 3900)", ctn2);
            WebSession.Execute("INSERT INTO code_package (GID, PKGS, EDICODE) VALUES (@p0, @p1, 'CT')", Guid.NewGuid().ToString(), pkg);
            // row closes each container object with its brace, so both body entries are built as
            // own fields + "," + row.
            string row = "\"BSNO\":\"*\",\"CTNNUM\":1,\"SEALNO\":\"S1\",\"CTNSTATUS\":\"F\",\"KINDPKGS\":\"" + pkg + "\",\"PKGS\":5,\"KGS\":500,\"CBM\":2}";
            Assert.Contains(Ok, seae.Call("Save", "opstatus", "add",
                "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"" + mblno + "\",\"BLTYPE\":\"整箱\",\"CUSTOMERNAME\":\"测试客户\",\"BSDATE\":\"2026-02-03\",\"ETD\":\"2026-02-10\",\"ETA\":\"2026-03-20\",\"OP\":\"管理员\",\"CARRIER\":\"COSCO\"}",
                "data2", "{\"VESSEL\":\"COSCO ASIA\",\"VESSELID\":\"UN9\",\"VOYNO\":\"V01\",\"PLACERECEIPT\":\"QINGDAO\",\"PLACERECEIPTID\":\"CNTAO\",\"PORTLOAD\":\"QINGDAO\",\"PORTLOADID\":\"CNTAO\",\"PORTDISCHARGE\":\"HAMBURG\",\"PORTDISCHARGEID\":\"DEHAM\","
                    + "\"PLACEDELIVERY\":\"HAMBURG\",\"PLACEDELIVERYID\":\"DEHAM\",\"DESTINATION\":\"HAMBURG\",\"DESTINATIONID\":\"DEHAM\",\"BLFRT\":\"FREIGHT PREPAID\",\"SERVICE\":\"CY-CY\",\"ISSUEPLACE\":\"QINGDAO\",\"ISSUEPLACEID\":\"CNTAO\"}",
                "data3", "{\"CARGOID\":\"R\",\"TEMPSET\":\"-18\",\"SHIPPER\":\"SHIPPER CO\",\"CONSIGNEE\":\"CONSIGNEE CO\",\"NOTIFYPARTY\":\"NOTIFY CO\",\"AGENTID\":\"日本顺发\",\"AGENT\":\"AGENT CO\",\"DESCRIPTION\":\"FROZEN FISH\",\"MARKS\":\"M1\\nM2\\nM3\\nM4\\nM5\",\"KINDPKGS\":\"" + pkg + "\",\"PKGS\":10,\"KGS\":1000,\"CBM\":4}",
                "body", "[{\"CTN_ID\":\"" + bsno + "-1\",\"CTNALL\":\"" + ctn1 + "\",\"CNTRNO\":\"TGHU1111111\"," + row + ",{\"CTN_ID\":\"" + bsno + "-2\",\"CTNALL\":\"" + ctn2 + "\",\"CNTRNO\":\"TGHU2222222\"," + row + "]"));
            // file checks the answer for success and returns the text of the file named in its
            // Message.
            Func<string, string> file = answer => { Assert.True(answer.Contains(Ok), answer); return seae.Web.Get("EDIFiles/SeaeEdi/" + System.Text.RegularExpressions.Regex.Match(answer, "\"Message\": \"([^\"]+)\"").Groups[1].Value); };
            // lines strips a leading BOM and line breaks, drops the final apostrophe and splits on
            // the rest: "00:A'\r\n40:1:'\r\n99:2'" becomes ["00:A", "40:1:", "99:2"].
            Func<string, List<string>> lines = edi => new List<string>(edi.TrimStart('\uFEFF').Replace("\r", "").Replace("\n", "").TrimEnd('\'').Split('\''));

            var ftp = new MvcJob("MvcShipping/MsCodeFtpSet");
            string carrier = WebSession.Unique("CR", 8), ftpGid = Guid.NewGuid().ToString();
            // An IFTMBF setting with empty server fields holds the send and receive codes for this
            // carrier; the file is only written, not sent.
            Assert.Contains(Ok, ftp.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + ftpGid + "\",\"EDINAME\":\"IFTMBF\",\"CARRIERID\":\"" + carrier + "\",\"SERVERIP\":\"\",\"FOLDERNAME\":\"\",\"USERNAME\":\"\",\"PASSWORD\":\"\",\"SENDCODE\":\"SNDCODE\",\"RECEIVECODE\":\"RCVCODE\"}"));
            List<string> booking = lines(file(seae.Call("SaveIFTMBFList", "bsnos", bsno, "mblno", mblno, "filetype", "B", "filerole", "9", "isbill", "0", "carrier", carrier)));
            // The setting is deleted as soon as the file is written, before any assertion can fail
            // and leave it behind.
            Assert.Contains(Ok, ftp.Call("Delete", "data", "{\"GID\":\"" + ftpGid + "\"}"));
            // Substring(0, 5) keeps only the record tag and sequence, so the two container records
            // must read "40:1:" and "40:2:" in that order.
            Assert.Equal(new[] { "40:1:", "40:2:" }, booking.FindAll(x => x.StartsWith("40:")).ConvertAll(x => x.Substring(0, 5)));
            // the 00 header is left out of the IFTMBF count
            Assert.Equal("99:" + (booking.Count - 1), booking[booking.Count - 1]);
            // A 44 line with nothing in its fields must not be written at all.
            Assert.DoesNotContain("44:::::", booking);
            // the COSCO manifest from the booking's bill
            WebSession.Execute("INSERT INTO op_seae_billmanage (AS_ID, BSNO, MBLNO, HBLNO, TEMPLATE, BILLTYPE, BLFRT, SHIPPER, CONSIGNEE, NOTIFYPARTY, MARKS, DESCRIPTION, PORTLOAD, PORTDISCHARGE, PLACEDELIVERY, SERVICE) "
                + "VALUES (@p0, @p1, @p2, '', N'标准', N'主单', 'FREIGHT PREPAID', 'SHIPPER CO', 'CONSIGNEE CO', 'NOTIFY CO', @p3, 'FROZEN FISH', 'QINGDAO', 'HAMBURG', 'HAMBURG', 'CY-CY')", Guid.NewGuid().ToString(), bsno, mblno, "M1\nM2\nM3\nM4\nM5");
            // ZT with isbill 0 builds the manifest from the booking; MANIFEST with isbill 1 builds
            // it from the bill row inserted above.
            foreach (string[] type in new[] { new[] { "ZT", "0" }, new[] { "MANIFEST", "1" } })
            {
                List<string> manifest = lines(file(seae.Call("SaveEDIList", "bsnos", bsno, "mblno", mblno, "type", type[0], "filetype", "9", "filerole", "9", "isbill", type[1], "isnoctn", "0", "portload", "", "portdischarge", "", "receiverop", "")));
                // Unlike IFTMBF, the manifest's 99 trailer counts every line, header included;
                // e.g. 25 lines need "99:25". The type prefix names the failing file.
                Assert.Equal(type[0] + ": 99:" + manifest.Count, type[0] + ": " + manifest[manifest.Count - 1]);
                // There must be exactly one 13 line, even though the marks run to five lines.
                Assert.Single(manifest.FindAll(x => x.StartsWith("13:")));
                // Trimming colons and the digits 1, 4 and 0 empties any 44 line with no content,
                // such as "44:::::" or "44:1::", so none may remain.
                Assert.Empty(manifest.FindAll(x => x.StartsWith("44:") && x.Trim(':', '1', '4', '0') == ""));
            }
        }

        /// <summary>Two bookings whose container goods share HS code, package kind and description: the YML SI file of one lists only its own container.</summary>
        [Fact]
        public void YmlSiFileListsOnlyTheBookingsOwnContainers()
        {
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            string ctn = WebSession.Unique("20G", 8), pkg = WebSession.Unique("CTN", 8), hs = WebSession.Unique("HS", 10), mblno = WebSession.Unique("MB"), carrier = WebSession.Unique("CR", 8), prepaid = WebSession.Unique("PP");
            WebSession.Execute("INSERT INTO code_loadport (PORTID, PORT, EDICODE) VALUES (@p0, @p0, 'CNPPX')", prepaid);
            WebSession.Execute("INSERT INTO info_client (GId, CODENAME, SHORTNAME, EDICODE) VALUES (@p0, @p1, @p1, 'CRX')", Guid.NewGuid().ToString(), carrier);
            WebSession.Execute("INSERT INTO code_ctn (CTN, CTNALL, CTNSIZE, EDICODE) VALUES (@p0, @p0, '20', '22G1')", ctn);
            WebSession.Execute("INSERT INTO code_package (GID, PKGS, EDICODE) VALUES (@p0, @p1, 'CT')", Guid.NewGuid().ToString(), pkg);
            var bsnos = new List<string>();
            for (int n = 0; n < 2; n++)
            {
                string bsno = WebSession.Unique("IT");
                bsnos.Add(bsno);
                Assert.Contains(Ok, seae.Call("Save", "opstatus", "add",
                    "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"" + mblno + n + "\",\"BLTYPE\":\"整箱\",\"CUSTOMERNAME\":\"测试客户\",\"BSDATE\":\"2026-02-03\",\"ETD\":\"2026-02-10\",\"ETA\":\"2026-03-20\",\"OP\":\"管理员\",\"CARRIER\":\"" + carrier + "\"}",
                    "data2", "{\"VESSEL\":\"COSCO ASIA\",\"VESSELID\":\"UN9\",\"VOYNO\":\"V01\",\"PLACERECEIPT\":\"QINGDAO\",\"PLACERECEIPTID\":\"CNTAO\",\"PORTLOAD\":\"QINGDAO\",\"PORTLOADID\":\"CNTAO\",\"PORTDISCHARGE\":\"HAMBURG\",\"PORTDISCHARGEID\":\"DEHAM\","
                        + "\"PLACEDELIVERY\":\"HAMBURG\",\"PLACEDELIVERYID\":\"DEHAM\",\"DESTINATION\":\"HAMBURG\",\"DESTINATIONID\":\"DEHAM\",\"BLFRT\":\"FREIGHT PREPAID\",\"SERVICE\":\"CY-CY\",\"ISSUEPLACE\":\"QINGDAO\",\"ISSUEPLACEID\":\"CNTAO\",\"NOBILL\":\"3\",\"PREPARDAT\":\"" + prepaid + "\",\"CONTRACTNO\":\"SC1\"}",
                    "data3", "{\"CARGOID\":\"S\",\"SHIPPER\":\"SHIPPER CO\",\"CONSIGNEE\":\"CONSIGNEE CO\",\"NOTIFYPARTY\":\"NOTIFY CO\",\"DESCRIPTION\":\"TOYS\",\"MARKS\":\"N/M\",\"KINDPKGS\":\"" + pkg + "\",\"PKGS\":10,\"KGS\":1000,\"CBM\":5}",
                    "body", "[{\"CTN_ID\":\"" + bsno + "-1\",\"BSNO\":\"*\",\"CTNALL\":\"" + ctn + "\",\"CTNNUM\":1,\"CNTRNO\":\"CNTR" + bsno + "\",\"SEALNO\":\"S1\",\"CTNSTATUS\":\"F\",\"KINDPKGS\":\"" + pkg + "\",\"PKGS\":10,\"KGS\":1000,\"CBM\":5}]"));
                // Each booking gets a goods row per container with the same HS code, package kind
                // and description, so goods cannot be told apart by those fields alone.
                WebSession.Execute("INSERT INTO op_ctn_detail (GID, CTN_ID, PKGS, KINDPKGS, KGS, CBM, HSCODE, DESCRIPTION, MARKS) SELECT @p0, CTN_ID, 10, @p2, 1000, 5, @p3, 'TOYS', 'N/M' FROM op_ctn WHERE BSNO = @p1",
                    Guid.NewGuid().ToString(), bsno, pkg, hs);
            }
            // Only the first booking is asked for, so the second booking's matching goods must not
            // join the file.
            string written = seae.Call("SaveEDIList", "bsnos", bsnos[0], "mblno", mblno, "type", "YML", "filetype", "E", "filerole", "9", "isbill", "0", "isnoctn", "0", "portload", "", "portdischarge", "", "receiverop", "");
            Assert.True(written.Contains(Ok), written);
            string edi = seae.Web.Get("EDIFiles/SeaeEdi/" + System.Text.RegularExpressions.Regex.Match(written, "\"Message\": \"([^\"]+)\"").Groups[1].Value);
            // The first booking's container shows up in an SGP segment with its 10 packages.
            Assert.Contains("SGP+CNTR" + bsnos[0] + "+10'", edi);
            Assert.DoesNotContain("CNTR" + bsnos[1], edi);
        }

        [Fact]
        public void TwoBookingsGiveOneInterchangeWithAMessageEachInTheVgmFiles()
        {
            var ftp = new MvcJob("MvcShipping/MsCodeFtpSet");
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            string carrier = WebSession.Unique("CR", 8), ctn = WebSession.Unique("20G", 8), mblno = WebSession.Unique("MB");
            WebSession.Execute("INSERT INTO code_ctn (CTN, CTNALL, CTNSIZE, EDICODE) VALUES (@p0, @p0, '20', '22G1')", ctn);
            WebSession.Execute("INSERT INTO info_client (GId, CODENAME, SHORTNAME, EDICODE) VALUES (@p0, @p1, @p1, 'CRX')", Guid.NewGuid().ToString(), carrier);
            string data2 = "{\"VESSEL\":\"COSCO ASIA\",\"VOYNO\":\"V01\",\"PORTLOAD\":\"QINGDAO\",\"PORTLOADID\":\"CNTAO\",\"PORTDISCHARGE\":\"HAMBURG\",\"PORTDISCHARGEID\":\"DEHAM\","
                + "\"PLACEDELIVERY\":\"HAMBURG\",\"PLACEDELIVERYID\":\"DEHAM\",\"DESTINATION\":\"HAMBURG\",\"DESTINATIONID\":\"DEHAM\",\"SERVICE\":\"CY-CY\"}";
            var bsnos = new List<string>();
            for (int n = 0; n < 2; n++)
            {
                // box gathers the booking's container objects as JSON text, comma-separated after
                // the first.
                string bsno = WebSession.Unique("VG"), box = "";
                bsnos.Add(bsno);
                for (int c = 1; c <= 2; c++)    // two weighed containers: each adds its segments to its message's UNT count
                    box += (c > 1 ? "," : "") + "{\"CTN_ID\":\"" + bsno + "-" + c + "\",\"BSNO\":\"*\",\"CTNALL\":\"" + ctn + "\",\"CTNNUM\":1,\"CNTRNO\":\"TGHU123456" + c + "\",\"SEALNO\":\"S" + c + "\","
                        + "\"WEIGHTYPE\":\"总重\",\"WEIGHKGS\":3200,\"WEIGHATTN\":\"LI MING\",\"WEIGHTEL\":\"0532-1234\",\"WEIGHSIGN\":\"LI MING\",\"WEIGHDATE\":\"2026-02-08\"}";
                Assert.Contains(Ok, seae.Call("Save", "opstatus", "add",
                    "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"" + mblno + n + "\",\"BLTYPE\":\"整箱\",\"CUSTOMERNAME\":\"测试客户\",\"BSDATE\":\"2026-02-03\",\"ETD\":\"2026-02-10\",\"ETA\":\"2026-03-20\",\"ACCDATE\":\"2026-02\",\"OP\":\"管理员\",\"CARRIER\":\"" + carrier + "\"}",
                    "data2", data2, "data3", "{\"CARGOID\":\"S\",\"SHIPPER\":\"QINGDAO SHIPPER TRADING CO LTD\",\"PKGS\":10,\"KGS\":1000,\"CBM\":5}", "body", "[" + box + "]"));
            }
            // Each entry pairs the VGM EDI name for the FTP setting with the action that writes
            // it; all get file type V.
            foreach (string[] vgm in new[] { new[] { "INTTRAVGM", "SaveINTTRList" }, new[] { "MAERSKVGM", "SaveMAERSKList" }, new[] { "CMAVGM", "SaveCMAVGMList" }, new[] { "HANJINVGM", "SaveHANJINList" } })
            {
                string gid = Guid.NewGuid().ToString();
                // As with the booking files, only the MAERSKVGM setting is tied to the carrier.
                OutsideHostsTests.LocalFtpSetting(ftp, gid, vgm[0], vgm[0] == "MAERSKVGM" ? carrier : "");
                // The tbWEIGH… arguments give the weighing party's company, contact, address,
                // phone and e-mail for the file.
                string written = seae.Call(vgm[1], "bsnos", string.Join(",", bsnos), "mblno", mblno, "filetype", "V", "filerole", "9", "isbill", "0", "carrier", carrier, "IsNADFW", "0", "tbNADFWID", "", "tbNADFW", "",
                    "tbWEIGHCompany", "QD WEIGH", "tbWEIGHATTN", "LI MING", "tbWEIGHAddr", "QINGDAO", "tbWEIGHTE", "0532-1234", "tbWEIGHEM", "vgm@weigh.test");
                Assert.True(written.Contains(Ok), vgm[0] + ": " + written);
                string edi = seae.Web.Get("EDIFiles/SeaeEdi/" + System.Text.RegularExpressions.Regex.Match(written, "\"Message\": \"([^\"]+)\"").Groups[1].Value).TrimStart('\uFEFF');
                // The UNA line is cut up to its first line break; if there were none, IndexOf
                // would give -1 and the whole text would be kept.
                AssertOneInterchange(vgm[0], edi.StartsWith("UNA") ? edi.Substring(edi.IndexOf('\n') + 1) : edi, 2);   // Maersk's starts with the UNA service string
                Assert.Contains(Ok, ftp.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            }
        }

        /// <summary>One UNB and one UNZ with the same reference and the count of the messages; each UNH closed by a UNT with its reference and the count of its segments, UNH and UNT included; no empty segment.</summary>
        static void AssertOneInterchange(string what, string edi, int messages)
        {
            // The input must already have BOM-free line breaks removed; splitting on the segment
            // terminator leaves an empty last element when the file ends with one.
            string[] seg = edi.TrimStart('\uFEFF').Replace("\r", "").Replace("\n", "").Split('\'');
            // A file not ending with an apostrophe fails here, with the whole file in the message.
            Assert.True(seg[seg.Length - 1] == "", what + ": " + edi);
            var segs = new List<string>(seg);
            segs.RemoveAt(segs.Count - 1);
            // After the trailing empty element is dropped, any empty entry means two terminators
            // in a row.
            Assert.DoesNotContain("", segs);
            Assert.Equal(1, segs.FindAll(x => x.StartsWith("UNB+")).Count);
            Assert.StartsWith("UNB+", segs[0]);
            Assert.StartsWith("UNZ+", segs[segs.Count - 1]);
            Assert.Equal(messages, segs.FindAll(x => x.StartsWith("UNH+")).Count);
            // The UNZ must give the message count and repeat the UNB's control reference, which is
            // the sixth '+'-separated element of the UNB.
            Assert.Equal("UNZ+" + messages + "+" + segs[0].Split('+')[5], segs[segs.Count - 1]);
            // at holds the index of the open UNH, or -1 between messages; it is never 0, because
            // index 0 is the UNB.
            int at = -1;
            for (int i = 1; i < segs.Count - 1; i++)
            {
                // A UNH while one is still open means a message without its UNT.
                if (segs[i].StartsWith("UNH+")) { Assert.True(at < 0, what + ": UNH at " + i); at = i; }
                else if (segs[i].StartsWith("UNT+"))
                {
                    Assert.True(at > 0, what + ": UNT at " + i);
                    // The count runs from UNH to UNT inclusive: with UNB, UNH, X, UNT, a UNT at 3
                    // after a UNH at 1 must read "UNT+3+" plus the UNH's reference.
                    Assert.Equal(what + ": UNT+" + (i - at + 1) + "+" + segs[at].Split('+')[1], what + ": " + segs[i]);
                    at = -1;
                }
                else Assert.True(at > 0, what + ": " + segs[i] + " outside a message");
            }
            // A UNH still open after the last message means its UNT was never written.
            Assert.True(at < 0, what + ": a UNH without its UNT");
        }
    }
}
