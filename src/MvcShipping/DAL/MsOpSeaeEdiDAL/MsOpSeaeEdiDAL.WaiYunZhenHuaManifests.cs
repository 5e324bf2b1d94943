/*
 * Writes a sea export bill as a manifest text file of colon-separated fields, each record ending
 * in an apostrophe, and returns the path of the file written. Each of the two methods produces its
 * own layout in the same order: header 00, then vessel, carrier, bill, port and party records,
 * cargo totals, an optional dangerous or reefer record, marks and description, per-container
 * records, and a 99 trailer. Container rows come from MsOpSeaeDAL.GetBodyList keyed by the bill's
 * BSNO. Every record written after the header must bump intCount, because the trailer carries that
 * count.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.FtpSet;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeEdiDAL
{
    public partial class MsOpSeaeEdiDAL
    {

        /// <summary>
        /// Builds the file in the layout whose header ends in version 2.0. The file is named from
        /// billmblno plus a timestamp, and FILEROLE goes into the header; the carrier code is
        /// looked up under the WYCDEDI key.
        /// </summary>
        public static string CreateExportManifestWaiYun(MsOpSeae bill,
            string usercode,
            string path, CodeFtpSet ftpset, string dcarrier,
            string companyname, string billmblno, int FILEROLE)
        {
            // The timestamp runs to milliseconds, so billmblno "MB1" yields "MB1-" followed by 17
            // digits and ".txt" under path. Any file already at that name is deleted before it is
            // created again.
            string sPath = path + @"\" + billmblno + "-" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (System.IO.File.Exists(sPath))
            {
                System.IO.File.Delete(sPath);
            }
            System.IO.FileStream f = new System.IO.FileStream(sPath, System.IO.FileMode.Create);
            // Text is written in the platform's default encoding, not a fixed one, so non-ASCII
            // party names depend on the host.
            System.IO.StreamWriter m_sw = new System.IO.StreamWriter(f, System.Text.Encoding.Default);
            //01 INTERCHANGE HEADER (ICH) 数据交换文件段： ICH 
            m_sw.WriteLine("00:IFCSUM:MANIFEST:" + FILEROLE + ":" + ftpset.SENDCOMPANYCODE + ":" + ftpset.RECEIVECODE + ":"
                + DateTime.Now.ToString("yyyyMMddHHmmss") + ":::2.0'");
            // intCount holds the number of records after the header line; the header itself is
            // never counted.
            Int32 intCount = 0;
            m_sw.WriteLine("10::" + bill.VESSEL + "::" + bill.VOYNO + "::::"
                + MsOpSeaeDAL.MsOpSeaeDAL.GetDateStr(bill.ETD, "yyyyMMddHHmm") + ":" + bill.PORTLOADID + ":"
                + bill.PORTLOAD + ":::1'");
            intCount++;
            m_sw.WriteLine("11:" + MsOpSeaeDAL.MsOpSeaeDAL.GetCustEDICode(bill.CARRIER, "WYCDEDI") + "::" + ftpset.SENDCOMPANYCODE 
                + "::" + MsOpSeaeDAL.MsOpSeaeDAL.GetDateStr(bill.ETD, "yyyyMMddHHmm") + ":" + bill.PORTDISCHARGEID + ":'");
            intCount++;

            string vFREIGHTTYPE = "";
            // Only an exact match picks PP or CC; any other value, including null, falls back to
            // PP.
            if (bill.BLFRT == "FREIGHT PREPAID")
                vFREIGHTTYPE = "PP";
            else if (bill.BLFRT == "FREIGHT COLLECT")
                vFREIGHTTYPE = "CC";
            else
                vFREIGHTTYPE = "PP";
            // MBLNO is trimmed in the first field but written untrimmed near the end. A null MBLNO
            // throws at Trim before anything else is written to this line.
            m_sw.WriteLine("12:"+ bill.MBLNO.Trim() + "::::" 
                 + bill.PLACEDELIVERYID + ":" + bill.PLACEDELIVERY + ":" + bill.PORTLOADID 
                 + ":" + bill.PORTLOAD + ":" + bill.SERVICE + ":" + vFREIGHTTYPE + ":" 
                 + MsOpSeaeDAL.MsOpSeaeDAL.GetDateStr(bill.ETD, "yyyyMMddHHmm")
                 + "::::::" + bill.MBLNO + "::::'");
            intCount++;

            m_sw.WriteLine("13:" + bill.PORTDISCHARGEID + ":" + bill.PORTDISCHARGE + ":" + bill.DESTINATIONID
                + ":" + bill.DESTINATION + ":::CN:::::'");
            intCount++;

            String SHIPPER = "";
            // The text is split on CRLF first; if that gives exactly one piece, it is split again
            // on bare LF so LF-only text is also broken into lines. Empty pieces are dropped.
            String[] shiparr = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.SHIPPER).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (shiparr.Length == 1)
                shiparr = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.SHIPPER).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (shiparr.Length > 0)
            {
                // Exactly two party lines are always emitted. A missing second line makes the
                // index throw, and the catch adds an empty field instead. For example "ACME" alone
                // gives ":ACME:". Empty text skips the loop, so the record keeps no party fields.
                for (int i = 0; i < 2; i++)
                {
                    try
                    {
                        SHIPPER = SHIPPER + ":" + shiparr[i];
                    }
                    catch (Exception ex)
                    {
                        SHIPPER = SHIPPER + ":";
                    }
                }
            }
            m_sw.WriteLine("16:" + SHIPPER + "::::::::'");
            intCount++;

            String CONSIGNEE = "";
            String[] CONSIGNEEarr = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.CONSIGNEE).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (CONSIGNEEarr.Length == 1)
                CONSIGNEEarr = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.CONSIGNEE).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (CONSIGNEEarr.Length > 0)
            {
                for (int i = 0; i < 2; i++)
                {
                    try
                    {
                        CONSIGNEE = CONSIGNEE + ":" + CONSIGNEEarr[i];
                    }
                    catch (Exception ex)
                    {
                        CONSIGNEE = CONSIGNEE + ":";
                    }
                }
            }
            m_sw.WriteLine("17:" + CONSIGNEE + "::::::::::::'");
            intCount++;

            String NOTIFYPARTY = "";
            String[] NOTIFYPARTYarr = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.NOTIFYPARTY).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (NOTIFYPARTYarr.Length == 1)
                NOTIFYPARTYarr = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.NOTIFYPARTY).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (NOTIFYPARTYarr.Length > 0)
            {
                for (int i = 0; i < 2; i++)
                {
                    try
                    {
                        NOTIFYPARTY = NOTIFYPARTY + ":" + NOTIFYPARTYarr[i];
                    }
                    catch (Exception ex)
                    {
                        NOTIFYPARTY = NOTIFYPARTY + ":";
                    }
                }
            }
            m_sw.WriteLine("18:" + NOTIFYPARTY + "::::::::'");
            intCount++;

            m_sw.WriteLine("41:1::" + bill.PKGS + ":" + MsOpSeaeDAL.MsOpSeaeDAL.GetPackageEDICode(bill.KINDPKGS).Trim() + ":" + bill.KINDPKGS + ":" + bill.KGS + ":" + bill.KGS + ":" +bill.CBM + "::::'");
            intCount++;

            // Only CARGOID "D" (class and UN number) or "R" (temperature setting) writes a 43
            // record and counts it; any other value writes none.
            if (bill.CARGOID == "D")
            {
                m_sw.WriteLine("43:" + bill.DCLASS + ":none:" + bill.DUNNO + ":none::::::::::::'");
                intCount++;
            }
            else if (bill.CARGOID == "R")
            {
                m_sw.WriteLine("43:::::::::C:" + bill.TEMPSET + "::::::'");
                intCount++;
            }

            // CR and LF are each replaced by a space, so a CRLF becomes two spaces and the marks
            // stay on one physical line. These two records are counted together below.
            m_sw.WriteLine("44:" + (MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.MARKS).Replace("\n", " ").Replace("\r", " ")) + "'");
            m_sw.WriteLine("47:" + (MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.DESCRIPTION).Replace("\n", " ").Replace("\r", " ")) + "'");
            intCount = intCount + 2;

            // The filter is built as SQL text; single quotes in BSNO are doubled and a null BSNO
            // becomes an empty string.
            List<MsOpSeaeDetail> bslist = MsOpSeaeDAL.MsOpSeaeDAL.GetBodyList("BSNO='" + (bill.BSNO ?? "").Replace("'", "''") + "'");
            foreach (MsOpSeaeDetail bs in bslist)
            {
                // Each container adds two records, 51 with status fixed to F and 52 with the seal
                // number, so three containers add 6 to the count.
                m_sw.WriteLine("51:001:" + bs.CNTRNO + ":" + bs.SEALNO + ":" + bs.CTNALL + ":F:" + bs.PKGS + ":"
                    + bs.KGS + ":" + bs.TAREWEIGHT + ":" + bs.CBM + ":::::::2'");
                intCount++;
                m_sw.WriteLine("52:M:CA:" + bs.SEALNO + "'");
                intCount++;
            }
            // Write is used, not WriteLine, so the file ends at the apostrophe with no newline.
            // For general cargo with two containers the count is 8 header-area records, plus 2 for
            // marks and description, plus 4, giving "99:14'".
            m_sw.Write("99:" + intCount.ToString() + "'");
            // Closing the writer flushes buffered text to the stream before the stream itself is
            // closed.
            m_sw.Close();
            f.Close();
            return sPath;
        }

        /// <summary>
        /// Builds the file in the layout whose header ends in version 1.0, with shorter records. It
        /// adds a service code, a 42 record per container before the cargo-type record, and
        /// container status and seal order that differ from the other layout. The carrier code is
        /// looked up under the ZHCDEDI key.
        /// </summary>
        public static string CreateExportManifestZhenHua(MsOpSeae bill, 
            string usercode,
            string path, CodeFtpSet ftpset, string dcarrier, 
            string companyname,string billmblno,int FILEROLE)
        {
            string sPath = path + @"\" + billmblno + "-" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (System.IO.File.Exists(sPath))
            {
                System.IO.File.Delete(sPath);
            }
            System.IO.FileStream f = new System.IO.FileStream(sPath, System.IO.FileMode.Create);
            System.IO.StreamWriter m_sw = new System.IO.StreamWriter(f, System.Text.Encoding.Default);
            //01 INTERCHANGE HEADER (ICH) 数据交换文件段： ICH 
            m_sw.WriteLine("00:IFCSUM:MANIFEST:" + FILEROLE + ":" + ftpset.SENDCOMPANYCODE + ":" + ftpset.RECEIVECODE + ":"
                + DateTime.Now.ToString("yyyyMMddHHmmss") + ":1.0'");
            Int32 intCount = 0;
            m_sw.WriteLine("10::" + bill.VESSEL + "::" + bill.VOYNO + "'");
            intCount++;
            // Only the carrier code is written here, without the sender code, date and discharge
            // port that the other layout adds.
            m_sw.WriteLine("11:" + MsOpSeaeDAL.MsOpSeaeDAL.GetCustEDICode(bill.CARRIER, "ZHCDEDI") + ":'");
            intCount++;

            string vFREIGHTTYPE = "";
            // The terms are matched as substrings, so any BLFRT containing "FREIGHT PREPAID" gives
            // PO. A null BLFRT throws here. Anything unmatched defaults to PO.
            if ((bill.BLFRT).IndexOf("FREIGHT PREPAID") > -1)
                vFREIGHTTYPE = "PO";
            else if ((bill.BLFRT).IndexOf("FREIGHT COLLECT") > -1)
                vFREIGHTTYPE = "CC";
            else
                vFREIGHTTYPE = "PO";

            string vREQUIREMENTTYPE = "";
            // Service names map to codes by exact match: "DOOR-PIER" gives 28. Any unlisted value,
            // including null, falls back to 10, the same code as CY-CY.
            if (bill.SERVICE == "CY-CY")
                vREQUIREMENTTYPE = "10";
            else if (bill.SERVICE == "DOOR-DOOR")
                vREQUIREMENTTYPE = "27";
            else if (bill.SERVICE == "DOOR-PIER")
                vREQUIREMENTTYPE = "28";
            else if (bill.SERVICE == "PIER-DOOR")
                vREQUIREMENTTYPE = "29";
            else
                vREQUIREMENTTYPE = "10";

            // "086" is appended directly to the ETD date with no separator. The record ends with
            // HBLNO, not a second copy of MBLNO.
            m_sw.WriteLine("12:" + bill.MBLNO.Trim() + "::::"
                 + bill.PLACEDELIVERYID + ":" + bill.PLACEDELIVERY + ":" + bill.PORTLOADID + ":" 
                 + bill.PORTLOAD + ":" + vREQUIREMENTTYPE + ":" + vFREIGHTTYPE + ":"
                 + MsOpSeaeDAL.MsOpSeaeDAL.GetDateStr(bill.ETD, "yyyyMMddHHmm") + "086:::::"
                 + bill.HBLNO + "'");
            intCount++;

            m_sw.WriteLine("13:" + bill.PORTDISCHARGEID + ":" + bill.PORTDISCHARGE + ":" 
                + bill.DESTINATIONID + ":" + bill.DESTINATION + ":::CN::'");
            intCount++;

            string SHIPPER = "";
            string[] shiparr = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.SHIPPER).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (shiparr.Length == 1)
                shiparr = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.SHIPPER).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (shiparr.Length > 0)
            {
                for (int i = 0; i < 2; i++)
                {
                    try
                    {
                        SHIPPER = SHIPPER + ":" + shiparr[i];
                    }
                    catch (Exception ex)
                    {
                        SHIPPER = SHIPPER + ":";
                    }
                }
            }
            // The party records here carry no padding fields after the two lines.
            m_sw.WriteLine("16:" + SHIPPER + "'");
            intCount++;

            string CONSIGNEE = "";
            string[] CONSIGNEEarr = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.CONSIGNEE).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (CONSIGNEEarr.Length == 1)
                CONSIGNEEarr = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.CONSIGNEE).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (CONSIGNEEarr.Length > 0)
            {
                for (int i = 0; i < 2; i++)
                {
                    try
                    {
                        CONSIGNEE = CONSIGNEE + ":" + CONSIGNEEarr[i];
                    }
                    catch (Exception ex)
                    {
                        CONSIGNEE = CONSIGNEE + ":";
                    }
                }
            }
            m_sw.WriteLine("17:" + CONSIGNEE + "'");
            intCount++;

            String NOTIFYPARTY = "";
            String[] NOTIFYPARTYarr = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.NOTIFYPARTY).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (NOTIFYPARTYarr.Length == 1)
                NOTIFYPARTYarr = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.NOTIFYPARTY).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (NOTIFYPARTYarr.Length > 0)
            {
                for (int i = 0; i < 2; i++)
                {
                    try
                    {
                        NOTIFYPARTY = NOTIFYPARTY + ":" + NOTIFYPARTYarr[i];
                    }
                    catch (Exception ex)
                    {
                        NOTIFYPARTY = NOTIFYPARTY + ":";
                    }
                }
            }
            m_sw.WriteLine("18:" + NOTIFYPARTY + "'");
            intCount++;

            // The raw SERVICE text is written again in this record, besides the mapped code in
            // record 12.
            m_sw.WriteLine("41:1::" + bill.PKGS + ":" + MsOpSeaeDAL.MsOpSeaeDAL.GetPackageEDICode(bill.KINDPKGS).Trim() + ":" + bill.KINDPKGS + ":" + bill.KGS + ":" + bill.KGS + ":" + bill.CBM + ":" + bill.SERVICE + "::'");
            intCount++;
            // The container list is fetched once and walked twice: first for one 42 record per
            // container here, then for the 51 and 52 records after marks and description.
            List<MsOpSeaeDetail> bslist = MsOpSeaeDAL.MsOpSeaeDAL.GetBodyList("BSNO='" + (bill.BSNO ?? "").Replace("'", "''") + "'");
            foreach (MsOpSeaeDetail bs in bslist)
            {
                m_sw.WriteLine("42:" + bs.CNTRNO + "'");
                intCount++;
            }

            if (bill.CARGOID == "D")
            {
                m_sw.WriteLine("43:" + bill.DCLASS + ":none:" + bill.DUNNO + ":none::::::::::::'");
                intCount++;
            }
            else if (bill.CARGOID == "R")
            {
                m_sw.WriteLine("43:::::::::C:" + bill.TEMPSET + "::::::'");
                intCount++;
            }
            m_sw.WriteLine("44:" + (MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.MARKS).Replace("\n", " ").Replace("\r", " ")) + "'");
            m_sw.WriteLine("47:" + (MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.DESCRIPTION).Replace("\n", " ").Replace("\r", " ")) + "'");
            intCount = intCount + 2;
            // Status comes from each container's CTNSTATUS rather than a fixed value, and the 52
            // record puts the seal number before M and CA.
            foreach (MsOpSeaeDetail bs in bslist)
            {
                m_sw.WriteLine("51:001:" + bs.CNTRNO + ":" + bs.SEALNO + ":" + bs.CTNALL + ":" + bs.CTNSTATUS + ":" + bs.PKGS + ":"
                    + bs.KGS + ":" + bs.TAREWEIGHT + ":" + bs.CBM + ":::::::2'");
                intCount++;
                m_sw.WriteLine("52:" + bs.SEALNO + ":M:CA'");
                intCount++;
            }

            // For general cargo with two containers the count is 8 records, plus 2 for 42, plus 2
            // for marks and description, plus 4, giving "99:16'".
            m_sw.Write("99:" + intCount.ToString() + "'");
            m_sw.Close();
            f.Close();
            return sPath;
        }
    }
}
