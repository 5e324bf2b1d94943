/*
 * Writes two colon-delimited EDI text files for sea export shipments: a manifest (CreateEdiZT) and
 * a booking order (CreateEdiJJ). Both build them from a list of shipment headers plus container
 * rows fetched by BSNO. Each method creates a timestamped file under the given folder and writes a
 * 00 header. For each header it then writes numbered records, each ending in an apostrophe, and it
 * closes the file with a 99 trailer carrying the running counter num. Party, marks and description
 * text passes through formatEdiStr and formatlengthStr before it is written. EscapeSqlValue quotes
 * each BSNO embedded in the filter strings handed to the lookup methods.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using System.Data.SqlTypes;
using Newtonsoft.Json.Converters;
using System.Web.UI.WebControls;
using System.Web.UI;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using CalbeRo.MvcShipping.Models.FtpSet;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.XSSF.Streaming;
using NPOI.XSSF.UserModel;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        /// <summary>
        /// Builds the manifest file and returns its full path. When isbill is 1, the voyage, port,
        /// party, marks and description text come from the bill record looked up by BSNO. Record
        /// 14, the agent code, the cargo figures and the container rows always come from the header
        /// and its detail rows. The filerole argument is overwritten with "9" before use.
        /// </summary>
        public static string CreateEdiZT(List<MsOpSeae> headData, string usercode, string path, string mblno, string filerole, CodeFtpSet ftpset,string type,int isbill,int isnotctn,string sportload,string sportdischarge,string srecerverop)
        {

            // The name is mblno followed by 17 digits of local time, from year down to
            // millisecond. Two calls for the same mblno within one millisecond map to the same
            // file, which is deleted and rewritten.
            string filename = path + "\\" + mblno + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";

            if (System.IO.File.Exists(filename))
            {
                System.IO.File.Delete(filename);
            }

            FileStream fs = new FileStream(filename, FileMode.Create);
            // Encoding.Default uses the server's default code page, so the bytes written depend on
            // that machine's settings.
            StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);

            // num is the value written into the 99 trailer. It is raised only at the points marked
            // below, so adding or removing a WriteLine does not change it by itself.
            int num = 0;
            // This instance is reused across the loop. When isbill is 1 it is replaced per header
            // by GetBillData; otherwise it stays the empty instance and is never read.
            Models.MsOpSeaeBill.MsOpSeaeBill bill = new Models.MsOpSeaeBill.MsOpSeaeBill();
            filerole = "9";
            // Header record: message type and name, role 9, the sender name and receiver code from
            // ftpset, and the creation time to the minute.
            sw.WriteLine("00:KMST:MANIFEST:" + filerole + ":" + ftpset.SENDNAME + ":" + ftpset.RECEIVECODE + ":" + DateTime.Now.ToString("yyyyMMddHHmm") + "'");
            num++;
            
            foreach (var item in headData)
            {
                if (isbill == 1)
                    bill = GetBillData("BSNO='" + EscapeSqlValue(item.BSNO) + "'");

                // The default P is always overwritten by GetFrtEDICode, applied to either the
                // bill's or the header's freight term.
                string frt = "P";
                if (isbill == 1)
                {
                    frt = GetFrtEDICode(bill.BLFRT);
                }
                else
                    frt = GetFrtEDICode(item.BLFRT);

                if (isbill == 1)
                {
                    // Record 12 carries the trimmed MBLNO, vessel, voyage, SERVICE twice, ETD and
                    // issue date as yyyyMMdd, the freight code and fixed trailing values. A null
                    // MBLNO makes Trim throw.
                    sw.WriteLine("12:" + bill.MBLNO.Trim() + ":::" + bill.VESSEL + ":" + bill.VOYNO + ":" + bill.SERVICE + "::" + GetDateStr(bill.ETD, "yyyyMMdd") + ":" + bill.SERVICE + ":" + frt + ":" + GetDateStr(bill.ISSUEDATE, "yyyyMMdd") + ":CCL:CCL:3'");
                    // Record 13 writes the load port code and name twice, then the discharge port,
                    // delivery place, destination and issue place. Each port is translated by
                    // GetPortEDICode for the given type.
                    sw.WriteLine("13:" + GetPortEDICode(bill.PORTLOADID, type) + ":" + bill.PORTLOAD + ":" + GetPortEDICode(bill.PORTLOADID, type) + ":" + bill.PORTLOAD + ":"
                   + GetPortEDICode(bill.PORTDISCHARGEID, type) + ":" + bill.PORTDISCHARGE + ":" + GetPortEDICode(bill.PLACEDELIVERYID, type) + ":" + bill.PLACEDELIVERY + ":::" +
                   GetPortEDICode(bill.DESTINATIONID, type) + ":" + bill.DESTINATION + "::" + bill.ISSUEPLACE + "'");

                }
                else
                {
                    sw.WriteLine("12:" + item.MBLNO.Trim() + ":::" + item.VESSEL + ":" + item.VOYNO + ":" + item.SERVICE + "::" + GetDateStr(item.ETD, "yyyyMMdd") + ":" + item.SERVICE + ":" + frt + ":" + GetDateStr(item.ISSUEDATE, "yyyyMMdd") + ":CCL:CCL:3'");
                    sw.WriteLine("13:" + GetPortEDICode(item.PORTLOADID, type) + ":" + item.PORTLOAD + ":" + GetPortEDICode(item.PORTLOADID, type) + ":" + item.PORTLOAD + ":"
                          + GetPortEDICode(item.PORTDISCHARGEID, type) + ":" + item.PORTDISCHARGE + ":" + GetPortEDICode(item.PLACEDELIVERYID, type) + ":" + item.PLACEDELIVERY + ":::" +
                          GetPortEDICode(item.DESTINATIONID, type) + ":" + item.DESTINATION + "::" + item.ISSUEPLACE + "'");
                }

                // Record 14 puts srecerverop into two consecutive fields and the yard code from
                // GetCustEdi.
                sw.WriteLine("14:" + GetLaneEDICode(item.LANE) + "::" + srecerverop + ":" + srecerverop + ":" + GetCustEdi(item.YARD) + ":ZLH:F:W:3:" + ftpset.SENDCODE + ":" + ftpset.SENDNAME + "'");
              
                string str = "";
                if (isbill==1)
                    str=formatEdiStr(bill.SHIPPER);
                else
                    str = formatEdiStr(item.SHIPPER);

                // An empty chunk list from formatlengthStr skips record 16 in the general branch
                // below.
                List<string> _strList = formatlengthStr(str, 70);
                // For these three AGENTID values, records 16, 17 and 18 are fixed text instead of
                // the shipment's shipper, consignee and notify party.
                if (item.AGENTID == "日本顺发" || item.AGENTID == "斗宇" || item.AGENTID == "CCL KOREA")
                {
                    sw.WriteLine("16:" + ftpset.SENDCODE + ":" + ftpset.SENDNAME + ":NORTHWIND FREIGHT AGENCY:::::::::'");
                    if (item.AGENTID == "日本顺发")
                    {
                        sw.WriteLine("17:::EASTBAY FREIGHT KK::::'");
                        sw.WriteLine("18:::EASTBAY FREIGHT KK::::'");
                        sw.WriteLine("23:" + ftpset.SENDCODE + ":" + ftpset.SENDNAME + ":NORTHWIND FREIGHT AGENCY:::::::::'");
                        sw.WriteLine("24:::EASTBAY FREIGHT KK::::'");
                        sw.WriteLine("25:::EASTBAY FREIGHT KK::::'");
                        // Only this agent adds records 23, 24 and 25, and num grows by three for
                        // them. The 16, 17 and 18 lines in this branch leave num unchanged.
                        num += 3;
                    }
                    if (item.AGENTID == "斗宇")
                    {
                        sw.WriteLine("17:::RIVERSIDE FREIGHT::::::::'");
                        sw.WriteLine("18:::RIVERSIDE FREIGHT::::::::'");
                    }
                    if (item.AGENTID == "CCL KOREA")
                    {
                        sw.WriteLine("17:::HARBOUR LINE CORP.:UNIT 101,SAMPLE TOWER,:1 SAMPLE ROAD,SAMPLE CITY 00000::::::'");
                        sw.WriteLine("18:::HARBOUR LINE CORP.:UNIT 101,SAMPLE TOWER,:1 SAMPLE ROAD,SAMPLE CITY 00000::::::'");
                    }
                }
                else
                {
                    // In this branch record 16 takes the shipper chunks, 17 the consignee and 18
                    // the notify party. Each is written only when its chunk list is non-empty.
                    if (_strList.Count > 0)
                        sw.WriteLine("16:" + ftpset.SENDCODE + ":" + ftpset.SENDNAME + ":" + formatListStr(_strList, 8) + "'");

                    if (isbill==1)
                        str = formatEdiStr(bill.CONSIGNEE);
                    else
                        str = formatEdiStr(item.CONSIGNEE);
                    _strList = formatlengthStr(str, 70);
                    if (_strList.Count > 0)
                        sw.WriteLine("17:::" + formatListStr(_strList, 8) + "'");
                    
                    if (isbill==1)
                        str = formatEdiStr(bill.NOTIFYPARTY);
                    else
                        str = formatEdiStr(item.NOTIFYPARTY);
                    _strList = formatlengthStr(str, 70);
                    if (_strList.Count > 0)
                        sw.WriteLine("18:::" + formatListStr(_strList, 8) + "'");
                }

                if (isbill==1)
                    str = formatEdiStr(bill.AGENT);
                else
                    str = formatEdiStr(item.AGENT);
                _strList = formatlengthStr(str, 70);
                // Record 20 pairs the code from GetCustEdi with the raw AGENTID and the agent text
                // chunks. It is written for every agent, including the three fixed ones above.
                if (_strList.Count > 0)
                    sw.WriteLine("20:" + GetCustEdi(item.AGENTID) + ":" + item.AGENTID + ":" + formatListStr(_strList, 9) + "'");



                // Each row returned by GetBodyListSum becomes a 31 line with the EDI container
                // code from GetCtnEDICode and CTNNUM.
                List<MsOpSeaeDetail> detail = GetBodyListSum("BSNO='" + EscapeSqlValue(item.BSNO) + "'");
                foreach (var data in detail)
                {
                    MsOpSeaeDetail d = (MsOpSeaeDetail)data;
                    sw.WriteLine("31:" + GetCtnEDICode(d.CTNALL) + ":" + d.CTNNUM + ":F'");
                    num++;
                }

               

                string cargoId = item.CARGOID; 
                // An empty CARGOID becomes S. A null CARGOID is left as is. Only R triggers the 43
                // temperature record.
                if (cargoId=="") cargoId = "S";

                // String.Format follows the current culture, so the decimal separator depends on
                // the server. For example, KGS 1234.5 and CBM 2.1 are written as 1234.50 and
                // 2.100.
                sw.WriteLine("41:1::" + item.PKGS.ToString() + ":" + GetPackageEDICode(item.KINDPKGS) + ":" + item.KINDPKGS + ":" + String.Format("{0:0.00}", item.KGS) + ":" + String.Format("{0:0.000}", item.CBM) + ":" + item.HSCODE + "'");
                // num rises by eight after the 41 record, however many lines follow.
                num++;
                num++;
                num++;
                num++;
                num++;
                num++;
                num++;
                num++;

                if (cargoId == "R")
                {
                    // When TEMPMIN is set, min and max are sent; otherwise TEMPSET fills both
                    // fields. A null TEMPMIN is not equal to "" and takes the first branch.
                    if (item.TEMPMIN != "")
                        sw.WriteLine("43:::::::::C:" + item.TEMPMIN + ":" + item.TEMPMAX + ":::'");
                    else
                        sw.WriteLine("43:::::::::C:" + item.TEMPSET + ":" + item.TEMPSET + ":::'");
                    num++;
                }
                // uu is the 1-based position of the next chunk within the current 44 line. With 12
                // chunks, the first line holds chunks 1 to 10, with no colon after the tenth.
                // Chunk 11 flushes that line and starts a new one holding chunks 11 and 12, which
                // ends with a trailing colon.
                int uu = 1;
                string _s = "";
                //唛头
                if (isbill==1)
                    str = formatEdiStr(bill.MARKS);
                else
                    str = formatEdiStr(item.MARKS);
                _strList = formatlengthStr(str, 70);
                if (_strList.Count > 0)
                {
                    for (int i = 0; i < _strList.Count; i++)
                    {
                        if (uu <= 10)
                        {
                            if (uu == 1)
                                _s = "44:1:" + _strList[i] + ":";
                            else
                            {
                                if (uu == 10)
                                    _s = _s + _strList[i];
                                else
                                    _s = _s + _strList[i] + ":";
                            }
                        }
                        else
                        {
                            // uu is reset to 1 and then raised to 2 by the increment below, so the
                            // chunk just placed counts as the first of the new line.
                            uu = 1;
                            sw.WriteLine(_s + "'");
                            _s =  "44:1:" + _strList[i] + ":";
                            num++;
                        }
                        uu++;

                    }
                    // This writes the last, partly filled line. num counts it and each earlier
                    // flushed line.
                    if (_s != "")
                    {
                        sw.WriteLine(_s + "'");
                        num++;


                    }
                }

                if (isbill==1)
                    str = formatEdiStr(bill.DESCRIPTION); 
                else
                    str = formatEdiStr(item.DESCRIPTION);
                _strList = formatlengthStr(str, 70);
                // Description uses the same grouping with five chunks per 47 line. Because _s is
                // reset here, an empty description writes nothing.
                uu = 1;
                _s = "";
                if (_strList.Count > 0)
                {
                    for (int i = 0; i < _strList.Count; i++)
                    {
                        if (uu <= 5)
                        {
                            if (uu == 1)
                                _s = "47:1:" + _strList[i] + ":";
                            else
                            {
                                if (uu == 5)
                                    _s = _s + _strList[i];
                                else
                                    _s = _s + _strList[i] + ":";
                            }
                        }
                        else
                        {
                            uu = 1;
                            sw.WriteLine(_s + "'");
                            _s = "47:1:" + _strList[i] + ":";
                            num++;
                        }
                         uu++;
                    }

                }
                if (_s != "")
                {
                    sw.WriteLine(_s + "'");
                    num++;
                }

                // When isnotctn is 1, a single placeholder 51 line replaces the per-container
                // lines.
                if (isnotctn == 1)
                {
                    sw.WriteLine("51:1:::::::::::::::'");
                    num++;
                }
                else
                {
                    // One 51 line is written per row from GetBodyList, including the weight that
                    // GetCtnWeight returns for CTNALL, formatted with two decimals.
                    List<MsOpSeaeDetail> ctnlist = GetBodyList("BSNO='" + EscapeSqlValue(item.BSNO) + "'");
                    foreach (var data in ctnlist)
                    {
                        MsOpSeaeDetail d = (MsOpSeaeDetail)data;
                        sw.WriteLine("51:1:" + d.CNTRNO + ":" + d.SEALNO + ":" + GetCtnEDICode(d.CTNALL) + ":F:" + d.PKGS.ToString() + ":" + GetPackageEDICode(d.KINDPKGS) + ":" + d.KINDPKGS + ":" + String.Format("{0:0.00}", d.KGS) + ":" + String.Format("{0:0.00}", GetCtnWeight(d.CTNALL)) + ":" + String.Format("{0:0.000}", d.CBM) + "'");
                        num++;
                    }
                }  
                                 
            }

            // num counts the 99 trailer itself before it is written.
            num++;
            sw.WriteLine("99:" + num.ToString() + "'");
            // Closing the writer flushes buffered text and also closes fs, so the second Close has
            // no further effect.
            sw.Close();
            fs.Close();

            return filename;
        }

        /// <summary>
        /// Builds the booking order file and returns its full path. Unlike the manifest, it always
        /// reads the header and never a bill. A filetype of E sets the iscommon field of record 12
        /// to Y.
        /// </summary>
        public static string CreateEdiJJ(List<MsOpSeae> headData, string usercode, string path, string mblno, string filerole, CodeFtpSet ftpset, string type, int isbill, int isnotctn, string sportload, string sportdischarge, string srecerverop,String filetype)
        {

            string filename = path + "\\" + mblno + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";

            if (System.IO.File.Exists(filename))
            {
                System.IO.File.Delete(filename);
            }

            FileStream fs = new FileStream(filename, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);

            int num = 0;
            Models.MsOpSeaeBill.MsOpSeaeBill bill = new Models.MsOpSeaeBill.MsOpSeaeBill();
            filerole = "9";
            sw.WriteLine("00:BOOKQD:BOOKING ORDER FORM:" + filerole + ":" + ftpset.SENDNAME + ":" + ftpset.RECEIVECODE + ":" + DateTime.Now.ToString("yyyyMMddHHmm") + "'");
            num++;

            // Records 10 (vessel, voyage, ETD, load port) and 11 are written once, from the first
            // header only; later headers' voyage fields are not written.
            bool isfirst = true;
            foreach (var item in headData)
            {
                if (isfirst)
                {
                    sw.WriteLine("10::" + item.VESSEL + "::" + item.VOYNO + "::::" + GetDateStr(item.ETD, "yyyyMMdd") + "::" + item.PORTLOAD + ":::'");
                    sw.WriteLine("11:SJJ:'");
                    num++;
                    num++;
                    isfirst = false;
                }


                string frt = "P";
                frt = GetFrtEDICode(item.BLFRT);
                string iscommon = "N";
                if (filetype == "E") iscommon = "Y";
                // For the "拼箱分票" BLTYPE, record 12 uses HBLNO and ends with Y and the MBLNO; other
                // types use MBLNO and end with N and an empty field.
                if (item.BLTYPE == "拼箱分票")
                {
                    sw.WriteLine("12:" + item.HBLNO.Trim() + "::::::" + GetPortEDICode(item.PORTLOADID, type) + ":" + item.PORTLOAD + ":" + item.SERVICE + ":" + frt + ":" + GetDateStr(item.ISSUEDATE, "yyyyMMdd") + "::::Y:"+iscommon+"::Y:" + item.MBLNO + "'");
                }
                else
                {
                    sw.WriteLine("12:" + item.MBLNO.Trim() + "::::::" + GetPortEDICode(item.PORTLOADID, type) + ":" + item.PORTLOAD + ":" + item.SERVICE + ":" + frt + ":" + GetDateStr(item.ISSUEDATE, "yyyyMMdd") + "::::Y:"+iscommon+"::N:'");
                }
                sw.WriteLine("13:" + GetPortEDICode(item.PORTDISCHARGEID, type) + ":" + item.PORTDISCHARGE + ":" + GetPortEDICode(item.PLACEDELIVERYID, type) + ":" + item.PLACEDELIVERY + ":::::'");

                string str = "";
                List<string> _s1 = new List<string>();
                List<string> _s2 = new List<string>();

                str = formatEdiStr(item.SHIPPER);
                // Newlines become backslashes and carriage returns become spaces, then the text is
                // split on backslash. For example, "A\r\nB" becomes "A \B" and then "A " and "B".
                // Split on a non-null string yields at least one element, so records 16, 17 and 18
                // are always written.
                str = str.Replace("\n", "\\");
                str = str.Replace("\r", " ");
                string[] _strList = str.Split('\\');
                string _d1 = formatEdiStr(item.CONSIGNEE);
                _d1 = _d1.Replace("\n", "\\");
                _d1 = _d1.Replace("\r", " ");
                string[] _strList1 = _d1.Split('\\');
                string _d2 = formatEdiStr(item.NOTIFYPARTY);
                _d2 = _d2.Replace("\n", "\\");
                _d2 = _d2.Replace("\r", " ");
                string[] _strList2 = _d2.Split('\\');


                if (_strList.Length > 0)
                {
                    // The first line goes through formatlengthStr with 35 into formatListStr with
                    // 4. The array overload called with 1 supplies the list passed to
                    // formatListStr with 5.
                    _s1 = formatlengthStr(_strList[0], 35);
                    _s2 = formatlengthStr(_strList, 35, 1);
                    sw.WriteLine("16::" + formatListStr(_s1, 4) + ":" + formatListStr(_s2, 5)  +"'");
                }

                if (_strList1.Length > 0)
                {
                    _s1 = formatlengthStr(_strList1[0], 35);
                    _s2 = formatlengthStr(_strList1, 35, 1);
                    sw.WriteLine("17::" + formatListStr(_s1, 4) + ":" + formatListStr(_s2, 5) + "'");
                }


                if (_strList2.Length > 0)
                {
                    _s1 = formatlengthStr(_strList2[0], 35);
                    _s2 = formatlengthStr(_strList2, 35, 1);
                    sw.WriteLine("18::" + formatListStr(_s1, 4) + ":" + formatListStr(_s2, 5) + "'");


                }

             
                string cargoId = item.CARGOID;
                if (cargoId == "") cargoId = "S";

                // Here HSCODE comes before the package count, and weight has one decimal: KGS
                // 1234.56 is written as 1234.6. num then rises by six.
                sw.WriteLine("41:1:" + item.HSCODE + ":" + item.PKGS.ToString() + ":" + GetPackageEDICode(item.KINDPKGS) + ":" + item.KINDPKGS + ":" + String.Format("{0:0.0}", item.KGS) + "::" + String.Format("{0:0.000}", item.CBM) + "'");
                num++;
                num++;
                num++;
                num++;
                num++;
                num++;
                 

                // Marks use the manifest's grouping of ten chunks per 44 line, but formatlengthStr
                // is called with 35 and there is no "1:" prefix.
                int uu = 1;
                string _s = "";
                //唛头

                str = formatEdiStr(item.MARKS);
                _s1 = formatlengthStr(str, 35);
                if (_s1.Count > 0)
                {
                    for (int i = 0; i < _s1.Count; i++)
                    {
                        if (uu <= 10)
                        {
                            if (uu == 1)
                                _s = "44:" + _s1[i] + ":";
                            else
                            {
                                if (uu == 10)
                                    _s = _s + _s1[i];
                                else
                                    _s = _s + _s1[i] + ":";
                            }
                        }
                        else
                        {
                            uu = 1;
                            sw.WriteLine(_s + "'");
                            _s = "44:" + _s1[i] + ":";
                            num++;
                        }
                        uu++;

                    }
                    if (_s != "")
                    {
                        sw.WriteLine(_s + "'");
                        num++;


                    }
                }

                str = formatEdiStr(item.DESCRIPTION);
                _s1 = formatlengthStr(str, 70);
                uu = 1;
                _s = "";
                if (_s1.Count > 0)
                {
                    for (int i = 0; i < _s1.Count; i++)
                    {
                        if (uu <= 5)
                        {
                            if (uu == 1)
                                _s = "47:" + _s1[i] + ":";
                            else
                            {
                                if (uu == 5)
                                    _s = _s + _s1[i];
                                else
                                    _s = _s + _s1[i] + ":";
                            }
                        }
                        else
                        {
                            uu = 1;
                            sw.WriteLine(_s + "'");
                            _s = "47:" + _s1[i] + ":";
                            num++;
                        }
                        uu++;
                    }

                }
                if (_s != "")
                {
                    sw.WriteLine(_s + "'");
                    num++;
                }

                if (item.BLTYPE == "拼箱分票")
                {
                    // Split bills read containers through GetFenCtnList, whose filter qualifies
                    // BSNO with alias f; other bills use GetBodyList. Both write CTNALL as stored,
                    // not through GetCtnEDICode, with L in place of the manifest's F.
                    List<MsOpSeaeDetail> ctnlist = GetFenCtnList(" f.BSNO='" + EscapeSqlValue(item.BSNO) + "'");
                    foreach (var data in ctnlist)
                    {
                        MsOpSeaeDetail d = (MsOpSeaeDetail)data;
                        sw.WriteLine("51:1:" + d.CNTRNO + ":" + d.SEALNO + ":" + d.CTNALL + ":L:" + d.PKGS.ToString() + ":" + String.Format("{0:0.00}", d.KGS) + "::" + String.Format("{0:0.000}", d.CBM) + "::::::'");
                        num++;
                    }
                }
                else
                {
                    List<MsOpSeaeDetail> ctnlist = GetBodyList("BSNO='" + EscapeSqlValue(item.BSNO) + "'");
                    foreach (var data in ctnlist)
                    {
                        MsOpSeaeDetail d = (MsOpSeaeDetail)data;
                        sw.WriteLine("51:1:" + d.CNTRNO + ":" + d.SEALNO + ":" + d.CTNALL + ":L:" + d.PKGS.ToString() + ":" + String.Format("{0:0.00}", d.KGS) + "::" + String.Format("{0:0.000}", d.CBM) + "::::::'");
                        num++;
                    }
                }


                // Record 52 splits CTNALL into its first two and next two characters, so ABCD
                // gives AB and CD. A CTNALL shorter than four characters makes Substring throw
                // ArgumentOutOfRangeException.
                List<MsOpSeaeDetail> lctnlist = GetCtnSum("BSNO='" + EscapeSqlValue(item.BSNO) + "'");
                foreach (var data in lctnlist)
                {
                    MsOpSeaeDetail d = (MsOpSeaeDetail)data; 
                    sw.WriteLine("52:"+d.CTNALL.Substring(0,2)+":"+d.CTNALL.Substring(2,2)+":" + d.CTNNUM + "'");
                    num++; 
                }

            }

            num++;
            sw.WriteLine("99:" + num.ToString() + "'");
            sw.Close();
            fs.Close();

            return filename;

        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: a'b becomes
        /// a''b. Null becomes an empty string.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            if (value == null)
                return "";
            return value.Replace("'", "''");
        }
         
    }

}
