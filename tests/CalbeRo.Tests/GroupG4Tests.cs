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
    }
}
