/*
 * Turns one sea-export bill and its container rows into one of two colon-delimited text manifests,
 * each record ending in an apostrophe, and returns the path of the timestamped file it wrote under
 * the given folder. Both methods follow the same order: a header record 00, then voyage, carrier
 * and bill records, the shipper/consignee/notify records 16/17/18, the cargo records 41/43/44/47,
 * the per-container records, and a closing 99 record. Counter i tracks every record written after
 * the header, and the trailer carries that count. Date formatting, code lookups, text cleaning and
 * container loading all come from MsOpSeaeDAL.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using CalbeRo.MvcShipping.Models;
using System.IO;
using CalbeRo.MvcShipping.DAL.MsOpSeaeDAL;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeEdiDAL
{
    public partial class MsOpSeaeEdiDAL
    {

        /// <summary>
        /// Writes the layout with record 02 for sender contact details, fixed trailing colon
        /// padding, single-field marks and description, and three records per container.
        /// </summary>
        public static string CreateExportManifestWaiDai(Models.MsOpSeae.MsOpSeae bill, string usercode, string path, Models.FtpSet.CodeFtpSet ftpset, string dcarrier, string companyname, string billmblno,int FILEROLE)
        {
            //创建模板文件
            string tmpFileName = path + "\\" + billmblno + "-" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            // The name carries a millisecond timestamp, so a clash needs the same billmblno within
            // the same millisecond; any file already at that path is removed before writing.
            if (File.Exists(tmpFileName))
            {
                File.Delete(tmpFileName);
            }
            FileStream fs = new FileStream(tmpFileName, FileMode.Create);
            // Text is encoded with the platform's default encoding, so the bytes written for
            // non-ASCII party text depend on where this runs.
            StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);
            //开始写文件
            sw.WriteLine("00:CN2101::"+FILEROLE+":" + ftpset.SENDCOMPANYCODE + ":" + ftpset.RECEIVECODE + ":" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "000:1.0'");
            int i = 0;
            sw.WriteLine("02:" + ftpset.SENDCOMPANYCODE + ":" + ftpset.SENDNAME + ":" + ftpset.SENDATTN + ":" + ftpset.SENDTEL + ":" + ftpset.SENDEMAIL + "::'");
            i++;
            // The literal 086 is written directly after the formatted ETD, and the same
            // date-plus-suffix pattern is repeated in record 12.
            sw.WriteLine("10::" + bill.VESSEL + "::" + bill.VOYNO + "::::" + MsOpSeaeDAL.MsOpSeaeDAL.GetDateStr(bill.ETD, "yyyyMMddHHmm") + "086:" + bill.PORTLOADID + ":" + bill.PORTLOAD + "::::1'");
            i++;
            // The carrier's code is looked up with the WDCDEDI key; the other layout uses a
            // different key for the same carrier.
            sw.WriteLine("11:" + MsOpSeaeDAL.MsOpSeaeDAL.GetCustEDICode(bill.CARRIER, "WDCDEDI") + "::" + ftpset.SENDCOMPANYCODE + "::"
                + bill.PORTDISCHARGEID + ":'");
            i++;
            // Only an exact "FREIGHT COLLECT" gives CC; every other value, including null or
            // different spacing, falls through to PO.
            string FREIGHT = "";//默认是预付
            if (bill.BLFRT == "FREIGHT PREPAID")
            {
                FREIGHT = "PO";
            } else if (bill.BLFRT == "FREIGHT COLLECT")
            {
                FREIGHT = "CC";
            }else
            {
                FREIGHT = "PO";
            }
            // Unmatched service text, including null, maps to 10 in the same way as PORT TO PORT.
            string strService = "";
            if (bill.SERVICE == "PORT TO PORT")
            {
                strService = "10";
            }
            else if (bill.SERVICE == "DOOR TO DOOR")
            {
                strService = "27";
            }
            else if (bill.SERVICE == "DOOR TO PIER")
            {
                strService = "28";
            }
            else if (bill.SERVICE == "PIER TO DOOR")
            {
                strService = "29";
            }
            else
            {
                strService = "10";
            }
            // MBLNO must be non-null because it is trimmed here; PKGS, the package code and KGS
            // are repeated later in record 41.
            sw.WriteLine("12:" + bill.MBLNO.Trim() + "::::" + bill.PLACEDELIVERYID + ":" + bill.PLACEDELIVERY + ":" + bill.PORTLOADID + ":" + bill.PORTLOAD + ":" + strService + ":" + FREIGHT + ":" + MsOpSeaeDAL.MsOpSeaeDAL.GetDateStr(bill.ETD, "yyyyMMddHHmm") + "086:::::" + bill.HBLNO + ":" + bill.PKGS.ToString() + ":" + MsOpSeaeDAL.MsOpSeaeDAL.GetPackageEDICode(bill.KINDPKGS).Trim() + ":" + bill.KGS.ToString() + ":::::::001'");
            i++;
            sw.WriteLine("13:" + bill.PORTDISCHARGEID + ":" + bill.PORTDISCHARGE + ":" + bill.DESTINATIONID + ":" + bill.DESTINATION + ":::CN:::::'");
            i++;
            string sr = "";
            // The text is split on CRLF first; if that gives a single piece, it is split again on
            // LF so LF-only text still breaks into lines, e.g. "ACME\nSHANGHAI" gives two pieces
            // on the second pass.
            string[] arr = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.SHIPPER).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (arr.Length == 1)
            {
                arr = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.SHIPPER).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (arr.Length > 0)
            {
                // Exactly two slots are always filled; a missing index throws and the catch adds
                // an empty field, so "ACME" becomes ":ACME:" and a third line is dropped. Empty
                // text skips the loop and leaves sr empty.
                for (int iarr= 0; iarr < 2; iarr++)//最多支持2行
                {
                    try
                    {
                        sr = sr + ":" + arr[iarr];
                    }
                    catch (Exception ex)
                    {
                        sr = sr + ":" ;
                    }
                }
            }
            // The fixed run of colons after the party fields pads the record to the same field
            // count whatever sr holds.
            sw.WriteLine("16:" + sr + "::::::::'");
            i++;
            sr = "";
            // Consignee lines use the same CRLF-then-LF split and two-slot rule as the shipper.
            string[] CNEE = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.CONSIGNEE).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (CNEE.Length == 1)
            {
                CNEE = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.CONSIGNEE).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (CNEE.Length > 0)
            {
                for (int iarr = 0; iarr < 2; iarr++)//最多支持2行
                {
                    try
                    {
                        sr = sr + ":" + CNEE[iarr];
                    }
                    catch (Exception ex)
                    {
                        sr = sr + ":";
                    }
                }
            }
            sw.WriteLine("17:" + sr + "::::::::::::'");
            i++;
            sr = "";
            // Notify-party lines use the same split and two-slot rule, with shorter padding than
            // record 17.
            string[] NTFY = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.NOTIFYPARTY).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (NTFY.Length == 1)
            {
                NTFY = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.NOTIFYPARTY).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (NTFY.Length > 0)
            {
                for (int iarr = 0; iarr < 2; iarr++)//最多支持2行
                {
                    try
                    {
                        sr = sr + ":" + NTFY[iarr];
                    }
                    catch (Exception ex)
                    {
                        sr = sr + ":";
                    }
                }
            }
            sw.WriteLine("18:" + sr + "::::::::'");
            i++;
            // KGS is written into two adjacent fields.
            sw.WriteLine("41:1::" + bill.PKGS + ":" + MsOpSeaeDAL.MsOpSeaeDAL.GetPackageEDICode(bill.KINDPKGS).Trim() + ":" + bill.KINDPKGS + ":" + bill.KGS + ":" + bill.KGS + ":" + bill.CBM + ":::'");
            i++;
            // Quotes in BSNO are doubled so the value stays inside the filter literal, and a null
            // BSNO becomes an empty match. This list is walked twice: once for record 42 and again
            // for records 51/52.
            List<CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeaeDetail> dsbody = MsOpSeaeDAL.MsOpSeaeDAL.GetBodyList("BSNO='" + (bill.BSNO ?? "").Replace("'", "''") + "'");
            foreach (CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeaeDetail detail in dsbody)
            {
                sw.WriteLine("42:" + detail.CNTRNO + "'");
                i++;
            }
            // Record 43 is written only for cargo types D and R. Any other type adds no record and
            // no count.
            if (bill.CARGOID == "D")
            {
                sw.WriteLine("43:" + bill.DCLASS + ":none:" + bill.DUNNO + ":none::::::::::::'");
                i++;
            }
            else if (bill.CARGOID == "R")
            {
                sw.WriteLine("43:::::::::C:" + bill.TEMPSET + "::::::'");
                i++;
            }
            // Line breaks in marks and description become spaces, so each stays one record.
            sw.WriteLine("44:" + MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.MARKS).Replace("\n", " ").Replace("\r", " ") + "'");
            sw.WriteLine("47:" + MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.DESCRIPTION).Replace("\n", " ").Replace("\r", " ") + "'");
            // Adds two to cover both records 44 and 47.
            i = i + 2;
            // Each container therefore adds three records in total. Example: general cargo with
            // two containers counts nine header-section records, two 42s, 44 and 47, and four
            // 51/52 records, so the trailer reads 99:17'.
            foreach (CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeaeDetail detail in dsbody)
            {
                sw.WriteLine("51:001:" + detail.CNTRNO + ":" + detail.SEALNO + ":" + detail.CTNALL + ":8:" + detail.PKGS + ":" + detail.KGS + ":" + detail.KINDPKGS + ":" + detail.CBM + ":::::::2'");
                i++;
                sw.WriteLine("52:" + detail.SEALNO + ":M:CA'");
                i++;
            }
            // Write rather than WriteLine, so the file ends at the trailer's apostrophe with no
            // newline.
            sw.Write("99:" + i + "'");

            // Closing the writer flushes buffered text, which must happen before the path is
            // returned for the caller to use.
            sw.Close();
            fs.Close();
            return tmpFileName;


        }


        /// <summary>
        /// Writes the IFCSUM layout for the same bill: no record 02, shorter voyage and bill
        /// records, freight matched by substring, hyphenated service names, marks and description
        /// split into up to five fields, and one container record with status and tare weight.
        /// </summary>
        public static string CreateExportManifestLianDai(Models.MsOpSeae.MsOpSeae bill, string usercode, string path, Models.FtpSet.CodeFtpSet ftpset, string dcarrier, string companyname,string billmblno, int FILEROLE)
        {
            //创建模板文件
            string tmpFileName = path + "\\" + billmblno + "-" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (File.Exists(tmpFileName))
            {
                File.Delete(tmpFileName);
            }
            FileStream fs = new FileStream(tmpFileName, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);
            //开始写文件
            sw.WriteLine("00:IFCSUM:MANIFEST:"+ FILEROLE + ":" + ftpset.SENDCOMPANYCODE + ":" + ftpset.RECEIVECODE + ":" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ":1.0'");
            // With no record 02 in this layout, the count starts at record 10.
            int i = 0;
            sw.WriteLine("10::" + bill.VESSEL + "::" + bill.VOYNO + "'");
            i++;
            // The carrier code is looked up with the LDCDEDI key.
            sw.WriteLine("11:" + MsOpSeaeDAL.MsOpSeaeDAL.GetCustEDICode(bill.CARRIER, "LDCDEDI") + ":'");
            i++;
            string FREIGHT = "";//默认是预付
            // This is a substring test, so "FREIGHT PREPAID AS ARRANGED" gives P; PREPAID is
            // tested first and wins if both words appear. BLFRT must be non-null.
            if (bill.BLFRT.IndexOf("PREPAID") > -1)
            {
                FREIGHT = "P";
            }
            else if (bill.BLFRT.IndexOf("COLLECT") > -1)
            {
                FREIGHT = "C";
            }
            else
            {
                FREIGHT = "P";
            }
            string strService = "";
            // Service names here use CY-CY and hyphenated forms, and anything else maps to 10.
            if (bill.SERVICE == "CY-CY")
            {
                strService = "10";
            }
            else if (bill.SERVICE == "DOOR-DOOR")
            {
                strService = "27";
            }
            else if (bill.SERVICE == "DOOR-PIER")
            {
                strService = "28";
            }
            else if (bill.SERVICE == "PIER-DOOR")
            {
                strService = "29";
            }
            else
            {
                strService = "10";
            }
            // The bill record ends at HBLNO; package and weight appear only in record 41.
            sw.WriteLine("12:" + bill.MBLNO.Trim() + "::::" + bill.PLACEDELIVERYID + ":" +bill.PLACEDELIVERY + ":" + bill.PORTLOADID + ":" + bill.PORTLOAD + ":" + strService + ":" + FREIGHT + ":" + MsOpSeaeDAL.MsOpSeaeDAL.GetDateStr(bill.ETD, "yyyyMMddHHmm") + "086:::::" + bill.HBLNO + "'");
            i++;
            // The country code sits one field later than in the other layout.
            sw.WriteLine("13:" + bill.PORTDISCHARGEID + ":" + bill.PORTDISCHARGE + ":" + bill.DESTINATIONID + ":" + bill.DESTINATION + "::::CN::'");
            i++;

            string sr = "";
            string[] arr = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.SHIPPER).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (arr.Length == 1)
            {
                arr = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.SHIPPER).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (arr.Length > 0)
            {
                for (int iarr = 0; iarr < 2; iarr++)//最多支持2行
                {
                    try
                    {
                        sr = sr + ":" + arr[iarr];
                    }
                    catch (Exception ex)
                    {
                        sr = sr + ":";
                    }
                }
            }
            // Party records carry no trailing padding, so the number of fields comes only from the
            // two slots.
            sw.WriteLine("16:" + sr + "'");
            i++;
            sr = "";
            string[] CNEE = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.CONSIGNEE).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (CNEE.Length == 1)
            {
                CNEE = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.CONSIGNEE).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (CNEE.Length > 0)
            {
                for (int iarr = 0; iarr < 2; iarr++)//最多支持2行
                {
                    try
                    {
                        sr = sr + ":" + CNEE[iarr];
                    }
                    catch (Exception ex)
                    {
                        sr = sr + ":" ;
                    }
                }
            }
            sw.WriteLine("17:" + sr + "'");
            i++;
            sr = "";
            string[] NTFY = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.NOTIFYPARTY).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (NTFY.Length == 1)
            {
                NTFY = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.NOTIFYPARTY).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (NTFY.Length > 0)
            {
                for (int iarr = 0; iarr < 2; iarr++)//最多支持2行
                {
                    try
                    {
                        sr = sr + ":" + NTFY[iarr];
                    }
                    catch (Exception ex)
                    {
                        sr = sr +  ":" ;
                    }
                }
            }
            sw.WriteLine("18:" + sr + "'");
            i++;
            // The raw SERVICE text is appended after CBM, next to the code already written in
            // record 12.
            sw.WriteLine("41:1::" + bill.PKGS + ":" + MsOpSeaeDAL.MsOpSeaeDAL.GetPackageEDICode(bill.KINDPKGS).Trim() + ":" + bill.KINDPKGS + ":" + bill.KGS + ":" + bill.KGS + ":" + bill.CBM + ":" + bill.SERVICE + "::'");
            i++;
            if (bill.CARGOID == "D")
            {
                sw.WriteLine("43:" + bill.DCLASS + ":none:" + bill.DUNNO + ":none::::::::::::'");
                i++;
            }
            else if (bill.CARGOID == "R")
            {
                sw.WriteLine("43:::::::::C:" + bill.TEMPSET + "::::::'");
                i++;
            }
            string sr2 = "";
            // Marks keep their line structure: up to five colon-separated fields, padded or
            // truncated, so two lines give ":L1:L2:::" and seven lines keep only the first five.
            string[] arr2 = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.MARKS).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (arr2.Length == 1)
            {
                arr2 = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.MARKS).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (arr2.Length > 0)
            {
                for (int iarr = 0; iarr < 5; iarr++)
                {
                    try
                    {
                        sr2 = sr2 + ":" + arr2[iarr];
                    }
                    catch (Exception ex)
                    {
                        sr2 = sr2 + ":" ;
                    }
                }
            }
            sw.WriteLine("44:" + sr2 + "'");
            i++;
            string sr3 = "";
            // Description follows the same five-field rule as marks.
            string[] arr3 = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.DESCRIPTION).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (arr3.Length == 1)
            {
                arr3 = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.DESCRIPTION).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (arr3.Length > 0)
            {
                for (int iarr = 0; iarr < 5; iarr++)
                {
                    try
                    {
                        sr3 = sr3 + ":" + arr3[iarr];
                    }
                    catch (Exception ex)
                    {
                        sr3 = sr3 + ":" ;
                    }
                }
            }
            sw.WriteLine("47:" + sr3 + "'");
            i++;
            // Containers are loaded only after the cargo records, and each one yields a single
            // record 51 with CTNSTATUS and TAREWEIGHT.
            List<CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeaeDetail> dsbody = MsOpSeaeDAL.MsOpSeaeDAL.GetBodyList("BSNO='" + (bill.BSNO ?? "").Replace("'", "''") + "'");
            foreach (CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeaeDetail detail in dsbody)
            {
                sw.WriteLine("51:001:" + detail.CNTRNO + ":" + detail.SEALNO + ":" + detail.CTNALL + ":" + detail.CTNSTATUS + ":" + detail.PKGS + ":" + detail.KGS + ":" + detail.TAREWEIGHT + ":" + detail.CBM + ":::::::'");
                i++;
            }
            // Example: one reefer container gives eight records from 10 to 41, one 43, records 44
            // and 47, and one 51, so the trailer reads 99:12'.
            sw.Write("99:" + i + "'");
            sw.Close();
            fs.Close();
            return tmpFileName;
        }

        
  }
}
