using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>Group G, round 4: MvcShipping/MsOpSeae's INTTR booking files.</summary>
    public class GroupG4Tests
    {
        const string Ok = "\"Success\": true";

        [Fact]
        public void InttrBookingFileIsWrittenAndSentByFtp()
        {
            var ftp = new MvcJob("MvcShipping/MsCodeFtpSet");
            var seae = new MvcJob("MvcShipping/MsOpSeae");
            string carrier = WebSession.Unique("CR", 8), bsno = WebSession.Unique("IT"), mblno = WebSession.Unique("MB"), ctn = WebSession.Unique("20G", 8);
            WebSession.Execute("INSERT INTO code_ctn (CTN, CTNALL, CTNSIZE, EDICODE) VALUES (@p0, @p0, '20', '22G1')", ctn);
            string pkg = WebSession.Unique("CTN", 8), prepaid = WebSession.Unique("PP");
            WebSession.Execute("INSERT INTO code_package (GID, PKGS, EDICODE) VALUES (@p0, @p1, 'CT')", Guid.NewGuid().ToString(), pkg);
            WebSession.Execute("INSERT INTO code_loadport (PORTID, PORT, EDICODE) VALUES (@p0, @p0, 'CNPPX')", prepaid);
            WebSession.Execute("INSERT INTO info_client (GId, CODENAME, SHORTNAME, EDICODE) VALUES (@p0, @p1, @p1, 'CRX')", Guid.NewGuid().ToString(), carrier);
            string data2 = "{\"VESSEL\":\"COSCO ASIA\",\"VESSELID\":\"UN9\",\"VOYNO\":\"V01\",\"PLACERECEIPT\":\"QINGDAO\",\"PLACERECEIPTID\":\"CNTAO\",\"PORTLOAD\":\"QINGDAO\",\"PORTLOADID\":\"CNTAO\","
                + "\"PORTDISCHARGE\":\"HAMBURG\",\"PORTDISCHARGEID\":\"DEHAM\",\"PLACEDELIVERY\":\"HAMBURG\",\"PLACEDELIVERYID\":\"DEHAM\",\"DESTINATION\":\"HAMBURG\",\"DESTINATIONID\":\"DEHAM\","
                + "\"BLFRT\":\"FREIGHT PREPAID\",\"PREPARDAT\":\"" + prepaid + "\",\"SERVICE\":\"CY-CY\",\"ISSUEPLACE\":\"QINGDAO\",\"ISSUEPLACEID\":\"CNTAO\",\"CONTRACTNO\":\"SC1\"}",
                data3 = "{\"CARGOID\":\"S\",\"SHIPPER\":\"QINGDAO SHIPPER TRADING CO LTD\\nNO 1 HONGKONG ROAD QINGDAO\",\"CONSIGNEE\":\"CONSIGNEE CO\",\"NOTIFYPARTY\":\"NOTIFY CO\",\"DESCRIPTION\":\"TOYS\",\"MARKS\":\"N/M\",\"KINDPKGS\":\"" + pkg + "\",\"PKGS\":10,\"KGS\":1000,\"CBM\":5}";
            Assert.Contains(Ok, seae.Call("Save", "opstatus", "add",
                "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"" + mblno + "\",\"BLTYPE\":\"整箱\",\"CUSTOMERNAME\":\"测试客户\",\"BSDATE\":\"2026-02-03\",\"ETD\":\"2026-02-10\",\"ETA\":\"2026-03-20\",\"ORDERNO\":\"ORD1\",\"ACCDATE\":\"2026-02\",\"OP\":\"管理员\",\"DOC\":\"管理员\",\"CARRIER\":\"" + carrier + "\"}",
                "data2", data2, "data3", data3,
                "body", "[{\"CTN_ID\":\"" + bsno + "-1\",\"BSNO\":\"*\",\"CTNALL\":\"" + ctn + "\",\"CTNNUM\":1,\"CNTRNO\":\"TGHU1234567\",\"SEALNO\":\"S1\",\"CTNSTATUS\":\"F\",\"KINDPKGS\":\"" + pkg + "\",\"PKGS\":10,\"KGS\":1000,\"CBM\":5}]"));
            string[] fields = { "bsnos", bsno, "mblno", mblno, "filetype", "B", "filerole", "9", "isbill", "0", "carrier", carrier, "IsNADFW", "0", "tbNADFWID", "", "tbNADFW", "" };
            // the company's INTTR settings (MsCodeFtpSet): the local FTP server, a folder of this test's own
            string ftpGid = Guid.NewGuid().ToString(), folder = OutsideHostsTests.LocalFtpSetting(ftp, ftpGid, "INTTR", "", ",\"SENDNAME\":\"QD FORWARDER\"");

            string written = seae.Call("SaveINTTRList", fields);
            Assert.True(written.Contains(Ok), written);
            string edi = seae.Web.Get("EDIFiles/SeaeEdi/" + System.Text.RegularExpressions.Regex.Match(written, "\"Message\": \"([^\"]+)\"").Groups[1].Value);
            Assert.StartsWith("UNB+UNOC:2+SNDCODESO:ZZZ+RCVCODE:ZZZ+", edi);
            Assert.Contains("BGM+335+" + mblno + "SO+9'", edi);
            Assert.Contains("RFF+BN:" + mblno + "'", edi);

            string sent = seae.Call("CreateINTTRList", fields);
            Assert.True(sent.Contains(Ok), sent);
            string[] files = System.IO.Directory.GetFiles(folder);
            Assert.Single(files);
            Assert.Contains("RFF+BN:" + mblno + "'", System.IO.File.ReadAllText(files[0]));
            Assert.Contains(Ok, ftp.Call("Delete", "data", "{\"GID\":\"" + ftpGid + "\"}"));
        }

        [Fact]
        public void TwoBookingsGiveOneInterchangeWithAMessageEachInTheCarriersBookingFiles()
        {
            var ftp = new MvcJob("MvcShipping/MsCodeFtpSet");
            var seae = new MvcJob("MvcShipping/MsOpSeae");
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
            string both = string.Join(",", bsnos);
            // the booking files, and the INTTR, Hanjin, YML and OOCL SI files (filetype E)
            foreach (string[] edi in new[] { new[] { "INTTR", "SaveINTTRList", "B" }, new[] { "MAERSK", "SaveMAERSKList", "B" }, new[] { "HANJIN", "SaveHANJINList", "B" },
                new[] { "INTTR", "SaveINTTRList", "E" }, new[] { "HANJIN", "SaveHANJINList", "E" }, new[] { "YMLSI", "SaveEDIList", "E" }, new[] { "OOCL", "SaveOOCLList", "B" }, new[] { "OOCL", "SaveOOCLList", "E" } })
            {
                string gid = Guid.NewGuid().ToString();
                OutsideHostsTests.LocalFtpSetting(ftp, gid, edi[0], edi[0] == "MAERSK" ? carrier : "", ",\"SENDNAME\":\"QD FORWARDER\"");
                string written = seae.Call(edi[1], "bsnos", both, "mblno", mblno, "filetype", edi[2], "filerole", "9", "isbill", "0", "carrier", carrier, "IsNADFW", "0", "tbNADFWID", "", "tbNADFW", "", "type", "YML", "isnoctn", "0");
                Assert.True(written.Contains(Ok), edi[1] + edi[2] + ": " + written);
                AssertOneInterchange(edi[1] + edi[2], seae.Web.Get("EDIFiles/SeaeEdi/" + System.Text.RegularExpressions.Regex.Match(written, "\"Message\": \"([^\"]+)\"").Groups[1].Value), 2);
                Assert.Contains(Ok, ftp.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            }
        }

        /// <summary>One UNB and one UNZ with the same reference and the count of the messages; each UNH closed by a UNT with its reference and the count of its segments, UNH and UNT included; no empty segment.</summary>
        static void AssertOneInterchange(string what, string edi, int messages)
        {
            string[] seg = edi.TrimStart('\uFEFF').Replace("\r", "").Replace("\n", "").Split('\'');
            Assert.True(seg[seg.Length - 1] == "", what + ": " + edi);
            var segs = new List<string>(seg);
            segs.RemoveAt(segs.Count - 1);
            Assert.DoesNotContain("", segs);
            Assert.Equal(1, segs.FindAll(x => x.StartsWith("UNB+")).Count);
            Assert.StartsWith("UNB+", segs[0]);
            Assert.StartsWith("UNZ+", segs[segs.Count - 1]);
            Assert.Equal(messages, segs.FindAll(x => x.StartsWith("UNH+")).Count);
            Assert.Equal("UNZ+" + messages + "+" + segs[0].Split('+')[5], segs[segs.Count - 1]);
            int at = -1;
            for (int i = 1; i < segs.Count - 1; i++)
            {
                if (segs[i].StartsWith("UNH+")) { Assert.True(at < 0, what + ": UNH at " + i); at = i; }
                else if (segs[i].StartsWith("UNT+"))
                {
                    Assert.True(at > 0, what + ": UNT at " + i);
                    Assert.Equal(what + ": UNT+" + (i - at + 1) + "+" + segs[at].Split('+')[1], what + ": " + segs[i]);
                    at = -1;
                }
                else Assert.True(at > 0, what + ": " + segs[i] + " outside a message");
            }
            Assert.True(at < 0, what + ": a UNH without its UNT");
        }
    }
}
