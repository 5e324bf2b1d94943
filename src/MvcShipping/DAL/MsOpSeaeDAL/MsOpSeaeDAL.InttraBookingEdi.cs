/*
 * Writes an IFTMIN booking file in EDIFACT text form for a list of sea-export bookings and returns
 * the file's path. One interchange header opens the file, each booking becomes one message, and
 * one trailer closes the file. Each message is built from the booking row and its AMS record
 * looked up by BSNO. When isbill is 1, a bill record replaces many booking fields, and its AS_ID
 * drives the container lookup. The carrier code changes several segments (HLCU, COSU, UASC). Port,
 * package and container codes come from lookup helpers keyed by "INTTR", and a running segment
 * count per message feeds the UNT trailer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using CalbeRo.MvcShipping.Models.FtpSet;
using System.IO;
using System.Data.Common;
using CalbeRo.EntityDA;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        /// <summary>
        /// 生成INTTEREDI
        /// </summary>
        public static string CreateEdiINTTR(List<MsOpSeae> headData, string usercode, string path, string mblno, string filerole, CodeFtpSet ftpset, int isbill, string carrier, string filetype, int IsNADFW, string tbNADFWID, string tbNADFW)
        {
            // The name is the folder, a backslash, mblno and a 17-digit timestamp down to
            // milliseconds, so two calls for the same MBL in the same millisecond would resolve to
            // the same file.
            string innerFilename = path + "\\" + mblno + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (File.Exists(innerFilename))
            {
                File.Delete(innerFilename);
            }
            FileStream fs1 = new FileStream(innerFilename, FileMode.Create);
            // The writer uses the platform's default encoding, so the bytes written for non-ASCII
            // text depend on the machine's setting.
            StreamWriter sw = new StreamWriter(fs1, System.Text.Encoding.Default);
            // Used only for the per-booking operator lookup that fills the contact segments after
            // NAD+HI.
            T_ALL_DA al = new T_ALL_DA();
            // Counts the segments written for the UNT trailer. Every segment written after UNB
            // must add to it, because UNT reports this number. UNT is counted with UNH at the
            // start of each booking.
            int count = 0;//整票统计数
            // Holds the customer number of the booking being written. Its UNT trailer uses it as
            // the reference, the same as its UNH.
            string docno = "";//文件头唯一编码        
            // Replaced per booking only in bill mode; when isbill is not 1 none of its fields are
            // read, so the empty instance is never consulted.
            MsOpSeaeBill modelBill = new MsOpSeaeBill();
            // One UNB opens the file, each booking gets its own UNH header and UNT trailer, and
            // one UNZ closes the file after the loop. The first booking's customer number is the
            // interchange reference.
            string unbref = null;
            // With an empty list no UNB is written and unbref stays null, so the file holds only
            // "UNZ+0+'" because concatenating null adds nothing.
            foreach (MsOpSeae item in headData)
            {
                // Looks up the operator by the display name held in DOC. Quotes are doubled to
                // keep the SQL literal intact. If no user matches, the contact segments are left
                // out.
                DataSet ds2= al.GetAllSQL("select top 1 * from [user] as u INNER JOIN user_baseinfo as b on u.GID=b.USERID where [SHOWNAME]='" + item.DOC.ToString().Replace("'", "''") + "'");
                // docno carries the customer number to the UNT line.
                docno = item.CUSTNO;
                // Bill mode loads the bill by the booking's BSNO before any segment that may read
                // it.
                if (isbill == 1)
                    modelBill = GetBillData("BSNO='" + item.BSNO.Replace("'", "''") + "'");

                //第一层交换用对象头
                if (unbref == null)
                {
                    unbref = item.CUSTNO;
                    // The sender id is SENDCODE followed by "SO", and both parties use qualifier
                    // ZZZ. The time is yyMMdd:HHmm.
                    sw.WriteLine("UNB+UNOC:2+" + ftpset.SENDCODE + "SO:" + "ZZZ+" + ftpset.RECEIVECODE + ":" + "ZZZ+"
                        + DateTime.Now.ToString("yyMMdd:HHmm") + "+" + item.CUSTNO + "'");
                }

                //过渡型报文头
                sw.WriteLine("UNH+" + item.CUSTNO + "+IFTMIN:D:99B:UN'");
                // Counts UNH together with the UNT that closes the message, which the count
                // includes.
                count += 2;

                // The BGM document number is the MBL number plus "SO". Exceptions: a non-bill HLCU
                // booking uses its customer number, and bill mode uses the bill's MBL.
                if (isbill != 1)
                {
                    if (carrier == "HLCU")
                    {
                        // filerole "9" writes message function 9 (original); any other value,
                        // including null, writes 5 (replacement).
                        if (filerole == "9")
                            sw.WriteLine("BGM+335+" + item.CUSTNO + "SO+9'");
                        else
                            sw.WriteLine("BGM+335+" + item.CUSTNO + "SO+5'");
                    }
                    else
                    {
                        //订舱报文
                        if (filerole == "9")
                            sw.WriteLine("BGM+335+" + item.MBLNO + "SO+9'");
                        else
                            sw.WriteLine("BGM+335+" + item.MBLNO + "SO+5'");
                    }
                }
                else
                {
                    if (filerole == "9")
                        sw.WriteLine("BGM+335+" + modelBill.MBLNO + "SO+9'");
                    else
                        sw.WriteLine("BGM+335+" + modelBill.MBLNO + "SO+5'");
                }

                // DTM+137 is the document date, with format code 203 (CCYYMMDDHHMM). The += 2
                // covers BGM and this DTM.
                sw.WriteLine("DTM+137:" + DateTime.Now.ToString("yyyyMMddHHmm") + ":203'");
                count += 2;

                //增加Service Code

                if (item.SERVICE.ToUpper() == "DOOR-DOOR")
                {
                    sw.WriteLine("TSR+27+2'");
                }
                else if (item.SERVICE.ToUpper() == "DOOR-CY")
                {
                    sw.WriteLine("TSR+28+2'");
                }
                else if (item.SERVICE.ToUpper() == "CY-DOOR")
                {
                    sw.WriteLine("TSR+29+2'");
                }
                else
                {
                    sw.WriteLine("TSR+30+2'");
                }

                #region//付费地
                // If BLFRT contains both words, COLLECT is checked last and wins, so payable is
                // PAYABLEAT. If it contains neither, payable stays empty.
                string payable = "";
                if (item.BLFRT.IndexOf("PREPAID") >= 0)
                    payable = item.PREPARDAT;
                if (item.BLFRT.IndexOf("COLLECT") >= 0)
                    payable = item.PAYABLEAT;

                // FTX+AAI free text, varying by carrier. HLCU adds the contract number. COSU gets
                // only the freight term, place and remark. Others add service and package count
                // with kind. Remark line breaks become spaces before formatINTTREdiStr runs.
                if (isbill != 1)
                {
                    if (carrier == "HLCU")
                    {
                        sw.WriteLine("FTX+AAI+++" + item.BLFRT + " Payable at " + payable + " " + item.SERVICE + " " + item.CONTRACTNO + " " + item.PKGS +
                            item.KINDPKGS + "  " + formatINTTREdiStr(item.EDIREMARK.Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ")) + "'");

                    }
                    else if (carrier == "COSU")
                    {
                        sw.WriteLine("FTX+AAI+++" + item.BLFRT + " Payable at " + payable + " " +
                            formatINTTREdiStr(item.EDIREMARK.Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ")) + "'");
                    }
                    else
                    {
                        sw.WriteLine("FTX+AAI+++" + item.BLFRT + " Payable at " + payable + " " + item.SERVICE + " " + item.PKGS +
                            item.KINDPKGS + " " + formatINTTREdiStr(item.EDIREMARK.Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ")) + "'");
                    }
                }
                else
                {
                    // In bill mode COSU gets the contract number and no remark. Others take
                    // service and packages from the bill but keep the booking's remark.
                    if (carrier == "COSU")
                    {
                        sw.WriteLine("FTX+AAI+++" + item.BLFRT + " Payable at " + payable + " " + item.CONTRACTNO + "'");
                    }
                    else
                    {
                        sw.WriteLine("FTX+AAI+++" + item.BLFRT + " Payable at " + payable + " " +
                            modelBill.SERVICE + " " + modelBill.PKGS + modelBill.KINDPKGS + " " + formatINTTREdiStr(item.EDIREMARK.Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ")) + "'");
                    }
                }

                // Counts the TSR written above together with this FTX+AAI.
                count += 2;
                #endregion

                #region 包装总数、重量、体积
                // CNT+7 is gross weight in kilograms rounded to three decimals, e.g. 1234.56789
                // becomes 1234.568.
                if (isbill != 1)
                    sw.WriteLine("CNT+7:" + Math.Round(item.KGS, 3) + ":KGM'");
                else
                    sw.WriteLine("CNT+7:" + Math.Round(modelBill.KGS, 3) + ":KGM'");

                // CNT+11 is the package count; CNT+15 below is volume in cubic metres, rounded the
                // same way.
                if (isbill != 1)
                    sw.WriteLine("CNT+11:" + item.PKGS + "'");
                else
                    sw.WriteLine("CNT+11:" + modelBill.PKGS + "'");

                if (isbill != 1)
                    sw.WriteLine("CNT+15:" + Math.Round(item.CBM, 3) + ":MTQ'");
                else
                    sw.WriteLine("CNT+15:" + Math.Round(modelBill.CBM, 3) + ":MTQ'");

                // Counts the three CNT segments.
                count += 3;
                #endregion

                #region//CNT+16 柜子数量

                // Only UASC gets CNT+16. It uses CTNNUM from the first row of the container total,
                // and nothing is written if that query returns no rows.
                if (carrier == "UASC")
                {
                    List<MsOpSeaeDetail> ctntlist = GetCtnTTLSum("BSNO='" + item.BSNO.Replace("'", "''") + "'");
                    if (ctntlist.Count > 0)
                    {
                        MsOpSeaeDetail m = ctntlist[0];
                        sw.WriteLine("CNT+16:" + m.CTNNUM + "'");
                        count = count + 1;
                    }
                }
                #endregion

                #region//LOC+57付费地代码
                // Unlike the payable text, this needs BLFRT to equal "FREIGHT COLLECT" exactly.
                // Any other value writes the prepaid place even when PREPARDAT is empty, while a
                // collect booking with no PAYABLEAT writes no LOC+57.
                if (item.BLFRT == "FREIGHT COLLECT")
                {
                    if (item.PAYABLEAT != "")
                    {
                        // The port code is looked up by the place's English name, and the name
                        // itself follows in the location description.
                        sw.WriteLine("LOC+57+" + GetPortEDICodeByEname(item.PAYABLEAT, "INTTR") + "::6:" + item.PAYABLEAT + "'");
                        count = count + 1;
                    }

                }
                else
                {
                    sw.WriteLine("LOC+57+" + GetPortEDICodeByEname(item.PREPARDAT, "INTTR") + "::6:" + item.PREPARDAT + "'");
                    count = count + 1;
                }
                #endregion

                #region 客户参考号

                // With a forwarder override both references are written even for an empty ORDERNO;
                // otherwise they are written only when ORDERNO has text. FF and ON always carry
                // the same value.
                if (IsNADFW == 1)
                {
                    sw.WriteLine("RFF+FF:" + item.ORDERNO.Trim() + "'");
                    sw.WriteLine("RFF+ON:" + item.ORDERNO.Trim() + "'");
                    count += 2;
                }
                else
                {
                    if (item.ORDERNO.Trim() != "")
                    {
                        sw.WriteLine("RFF+FF:" + item.ORDERNO.Trim() + "'");
                        sw.WriteLine("RFF+ON:" + item.ORDERNO.Trim() + "'");
                        count += 2;
                    }

                }
                #endregion

                #region 提单或订单号
                // COSU gets no RFF+BN or RFF+BM. HLCU gets only RFF+BM from the booking MBL, even
                // in bill mode, and it is counted as one segment.
                if (carrier != "COSU")
                {
                    if (carrier == "HLCU")
                    {
                        sw.WriteLine("RFF+BM:" + item.MBLNO + "'");
                        count++;
                    }
                    else
                    {
                        // Carriers other than HLCU and COSU get both RFF+BN and RFF+BM with the
                        // same MBL number, counted together as two.
                        if (isbill != 1)
                        {
                            sw.WriteLine("RFF+BN:" + item.MBLNO + "'");
                        }
                        else
                        {
                            sw.WriteLine("RFF+BN:" + modelBill.MBLNO + "'");
                        }


                        if (isbill != 1)
                        {
                            sw.WriteLine("RFF+BM:" + item.MBLNO + "'");
                        }
                        else
                        {
                            sw.WriteLine("RFF+BM:" + modelBill.MBLNO + "'");
                        }
                        count += 2;
                    }
                }
                #endregion

                // The contract reference is always written, even when CONTRACTNO is empty, and is
                // counted with CPI below.
                sw.WriteLine("RFF+CT:" + item.CONTRACTNO + "'");

                #region//CPI

                // Here PREPAID is checked first, so a BLFRT containing both words gives P, while
                // the payable place above took the COLLECT value. B covers any term naming
                // neither.
                if (item.BLFRT.IndexOf("PREPAID") >= 0)
                    sw.WriteLine("CPI+4++P'");
                else if (item.BLFRT.IndexOf("COLLECT") >= 0)
                    sw.WriteLine("CPI+4++C'");
                else
                    sw.WriteLine("CPI+4++B'");

                // Counts RFF+CT and CPI.
                count += 2;
                #endregion

                #region 航运-承运人
                string voyageno = "";
                // Keeps only the text after the first dot, e.g. "ABC.123W" gives "123W"; a voyage
                // without a dot is used whole.
                if (item.VOYNO.IndexOf(".") >= 0)
                    voyageno = item.VOYNO.Substring(item.VOYNO.IndexOf(".") + 1, item.VOYNO.Length - item.VOYNO.IndexOf(".") - 1);
                else
                    voyageno = item.VOYNO;
                // TDT+20 is main carriage with transport mode 1 (sea), the carrier code and the
                // vessel name in the last component.
                sw.WriteLine("TDT+20+" + voyageno + "+1++" + carrier + "+++:::" + item.VESSEL + "'");

                // LOC+9 and LOC+88 both use the load port's code and name, and ETD is written
                // between them as CCYYMMDD (code 102). LOC+11 is the discharge port.
                sw.WriteLine("LOC+9+" + GetPortEDICode(item.PORTLOADID, "INTTR") + ":139:6:" + item.PORTLOAD + "'");
                sw.WriteLine("DTM+133:" + GetDateStr(item.ETD, "yyyyMMdd") + ":102'");
                sw.WriteLine("LOC+88+" + GetPortEDICode(item.PORTLOADID, "INTTR") + ":139:6:" + item.PORTLOAD + "'");
                sw.WriteLine("LOC+11+" + GetPortEDICode(item.PORTDISCHARGEID, "INTTR") + ":139:6:" + item.PORTDISCHARGE + "'");
                // Counts TDT, LOC+9, DTM+133, LOC+88 and LOC+11.
                count += 5;
                // Final destination is sent only when DESTINATION has text.
                if (item.DESTINATION != "")
                {
                    sw.WriteLine("LOC+7+" + GetPortEDICode(item.DESTINATIONID, "INTTR") + ":139:6:" + item.DESTINATION + "'");
                    count++;
                }
                #endregion
                // t1 is reused as the buffer for each party segment. t2 (shipper), t4 (consignee)
                // and t3 (notify) collect address text past the fifth piece, which is written
                // later as extra FTX+AAA lines.
                string t1 = "";
                string t2 = "";
                // A non-empty BYCOUNTRY on this record switches the party texts to the AMS
                // versions and adds country-specific NAD fields and tax references.
                MsOpSeaeAms modelAms = GetAmsData("BSNO='" + item.BSNO.Replace("'", "''") + "'");
                #region 委托人

                if (isbill != 1)
                {
                    if (modelAms.BYCOUNTRY != "")
                        t1 = formatINTTREdiStr(modelAms.AMSSHIPPER);
                    else
                        t1 = formatINTTREdiStr(item.SHIPPER);
                }
                else
                    t1 = formatINTTREdiStr(modelBill.SHIPPER);

                // Piece 0 becomes the party name, followed by "+". Piece 1 is the first street
                // component, and pieces 2 to 4 are joined with ":". With exactly five pieces, all
                // go into the NAD. With more, piece 4 is cut at 34 characters and a one-character
                // marker is added, "-" for HLCU or "*" otherwise. The cut-off rest and every later
                // piece go into t2 behind the same marker.
                List<string> list = formatlengthStr(t1, 35);
                if (list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {

                        if (i == 0)
                            t1 = "NAD+CZ+++" + list[0] + "+";
                        if (i == 1)
                            t1 = t1 + list[i];
                        if (i == 2 || i == 3)
                            t1 = t1 + ":" + list[i];
                        if (i >= 4)
                        {
                            if (list.Count > 5)
                            {
                                if (i == 4)
                                {
                                    // Example: seven pieces with a 40-character piece 4. t1 gets
                                    // its first 34 characters plus "*" (35 in all), and t2 becomes
                                    // "*" + its last 6 characters + " " + piece 5 + " " + piece 6.
                                    if (list[i].Length > 34)
                                    {
                                        t1 = t1 + ":" + list[i].Substring(0, 34);
                                        t2 = list[i].Substring(34);
                                    }
                                    else
                                    {
                                        t1 = t1 + ":" + list[i];
                                    }

                                    if (carrier == "HLCU")
                                    {
                                        t1 = t1 + "-";
                                        t2 = "-" + t2;
                                    }
                                    else
                                    {
                                        t1 = t1 + "*";
                                        t2 = "*" + t2;
                                    }
                                }
                                else if (i > 4)
                                {
                                    t2 = t2 + " " + list[i];
                                }
                            }
                            else
                            {
                                if (i == 4)
                                    t1 = t1 + ":" + list[i];
                            }

                        }
                    }
                }



                sw.WriteLine(t1 + "'");
                count = count + 1;

                #endregion

                #region 收货人
                // The consignee follows the shipper's layout but cuts piece 4 at 33 characters and
                // uses a two-character marker, so the cut piece plus marker is again 35. The
                // different marker lengths tell which party an overflow line belongs to.
                if (isbill != 1)
                {
                    if (modelAms.BYCOUNTRY != "")
                        t1 = formatINTTREdiStr(modelAms.AMSCONSIGNEE);
                    else
                        t1 = formatINTTREdiStr(item.CONSIGNEE);
                }
                else
                    t1 = formatINTTREdiStr(modelBill.CONSIGNEE);

                list = formatlengthStr(t1, 35);

                string t4 = "";
                if (list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i == 0)
                            t1 = "NAD+CN+++" + list[0] + "+";
                        if (i == 1)
                            t1 = t1 + list[i];
                        if (i == 2 || i == 3)
                            t1 = t1 + ":" + list[i];
                        if (i >= 4)
                        {
                            if (list.Count > 5)
                            {
                                if (i == 4)
                                {
                                    if (list[i].Length > 33)
                                    {
                                        t1 = t1 + ":" + list[i].Substring(0, 33);
                                        t4 = list[i].Substring(33);
                                    }
                                    else
                                    {
                                        t1 = t1 + ":" + list[i];
                                    }

                                    if (carrier == "HLCU")
                                    {
                                        t1 = t1 + "--";
                                        t4 = "--" + t4;
                                    }
                                    else
                                    {
                                        t1 = t1 + "**";
                                        t4 = "**" + t4;
                                    }
                                }
                                else if (i > 4)
                                {
                                    t4 = t4 + " " + list[i];
                                }
                            }
                            else
                            {
                                if (i == 4)
                                    t1 = t1 + ":" + list[i];
                            }
                        }
                    }
                }

                // For USA, "+++" skips the city and subdivision elements to place the postcode.
                // Canada also adds country code CA, and Brazil skips to the country element and
                // writes the consignee tax number as RFF+GN, counted separately.
                if (modelAms.BYCOUNTRY == "USA")
                {
                    t1 = t1 + "+++" + modelAms.CONSIGNEEPOSTCODE;
                    sw.WriteLine(t1 + "'");
                }
                else if (modelAms.BYCOUNTRY == "CANADA")
                {
                    t1 = t1 + "+++" + modelAms.CONSIGNEEPOSTCODE + "+CA";
                    sw.WriteLine(t1 + "'");
                }
                else if (modelAms.BYCOUNTRY == "BRAZIL")
                {
                    t1 = t1 + "++++" + modelAms.CONSIGNEECOUNTRY;
                    sw.WriteLine(t1 + "'");
                    sw.WriteLine("RFF+GN:" + modelAms.CONSIGNEETAXNO + "'");
                    count++;
                }
                else
                    sw.WriteLine(t1 + "'");


                // Counts the NAD+CN segment for every country branch.
                count++;
                #endregion

                #region 被通知人
                // The notify party cuts piece 4 at 32 characters and uses a three-character
                // marker, keeping the cut piece plus marker at 35.
                if (isbill != 1)
                {
                    if (modelAms.BYCOUNTRY != "")
                        t1 = formatINTTREdiStr(modelAms.AMSNOTIFYPARTY);
                    else
                        t1 = formatINTTREdiStr(item.NOTIFYPARTY);
                }
                else
                    t1 = formatINTTREdiStr(modelBill.NOTIFYPARTY);

                list = formatlengthStr(t1, 35);
                string t3 = "";
                if (list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i == 0)
                            t1 = "NAD+NI+++" + list[0] + "+";
                        if (i == 1)
                            t1 = t1 + list[i];
                        if (i == 2 || i == 3)
                            t1 = t1 + ":" + list[i];
                        if (i >= 4)
                        {
                            if (list.Count > 5)
                            {
                                if (i == 4)
                                {
                                    if (list[i].Length > 32)
                                    {
                                        t1 = t1 + ":" + list[i].Substring(0, 32);
                                        t3 = list[i].Substring(32);
                                    }
                                    else
                                    {
                                        t1 = t1 + ":" + list[i];
                                    }

                                    if (carrier == "HLCU")
                                    {
                                        t1 = t1 + "---";
                                        t3 = "---" + t3;
                                    }
                                    else
                                    {
                                        t1 = t1 + "***";
                                        t3 = "***" + t3;
                                    }
                                }
                                else if (i > 4)
                                {
                                    t3 = t3 + " " + list[i];
                                }
                            }
                            else
                            {
                                if (i == 4)
                                    t1 = t1 + ":" + list[i];
                            }
                        }
                    }
                }


                // Notify extras: USA adds the postcode. Brazil adds the country and tax reference
                // only when each has text. Canada gets none.
                if (modelAms.BYCOUNTRY == "USA")
                {
                    t1 = t1 + "+++" + modelAms.NOTIFYPARTYPOSTCODE;
                    sw.WriteLine(t1 + "'");
                }
                else if (modelAms.BYCOUNTRY == "BRAZIL")
                {
                    if (modelAms.NOTIFYPARTYCOUNTRY != "")
                        t1 = t1 + "++++" + modelAms.NOTIFYPARTYCOUNTRY;
                    sw.WriteLine(t1 + "'");
                    if (modelAms.NOTIFYPARTYTAXNO != "")
                    {
                        sw.WriteLine("RFF+GN:" + modelAms.NOTIFYPARTYTAXNO + "'");
                        count++;
                    }
                }
                else
                    sw.WriteLine(t1 + "'");
                // Counts the NAD+NI segment.
                count++;
                #endregion

                #region 承运人

                // The carrier is identified by its code under code list 160, agency 86, with the
                // name from GetCarrierName.
                sw.WriteLine("NAD+CA+" + carrier + ":160:86++" + GetCarrierName(carrier) + "'");
                count++;

                #endregion

                // Door-to-door adds a ship-from and ship-to party, each followed by the AMS
                // contact name, phone and email. These parties are not cut or overflowed: piece 0
                // is the name, piece 1 the first street component and every later piece is joined
                // with ":".
                if (item.SERVICE == "DOOR-DOOR")
                {
                    #region  发货人
                    if (isbill != 1)
                    {
                        // Unlike NAD+CZ, the ship-from text is always the booking or bill shipper,
                        // never the AMS shipper.
                        t1 = formatINTTREdiStr(item.SHIPPER);
                    }
                    else
                        t1 = formatINTTREdiStr(modelBill.SHIPPER);
                    list = formatlengthStr(t1, 35);
                    if (list.Count > 0)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (i == 0)
                                t1 = "NAD+SF+++" + list[0] + "+";
                            if (i == 1)
                                t1 = t1 + list[i];
                            if (i >= 2)
                                t1 = t1 + ":" + list[i];
                        }
                    }

                    sw.WriteLine(t1 + "'");

                    sw.WriteLine("CTA+IC+:" + modelAms.ATTN + "'");
                    sw.WriteLine("COM+" + modelAms.ATTNTEL + ":TE'");
                    sw.WriteLine("COM+" + modelAms.ATTNEMAIL + ":EM'");

                    // Counts NAD+SF, CTA and the two COM segments.
                    count = count + 4;
                    #endregion

                    #region 收货人
                    if (isbill != 1)
                    {
                        if (modelAms.BYCOUNTRY != "")
                            t1 = formatINTTREdiStr(modelAms.AMSCONSIGNEE);
                        else
                            t1 = formatINTTREdiStr(item.CONSIGNEE);
                        // A consignee reading "TO ORDER" or "SAME AS" names no delivery address,
                        // so the notify party's text is used for ship-to instead. This swap is
                        // only done outside bill mode.
                        if (t1.ToUpper().IndexOf("TO ORDER") >= 0 || t1.ToUpper().IndexOf("SAME AS") >= 0)
                            if (modelAms.BYCOUNTRY != "")
                                t1 = formatINTTREdiStr(modelAms.AMSNOTIFYPARTY);
                            else
                                t1 = formatINTTREdiStr(item.NOTIFYPARTY);

                    }
                    else
                        t1 = formatINTTREdiStr(modelBill.CONSIGNEE);
                    list = formatlengthStr(t1, 35);
                    if (list.Count > 0)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (i == 0)
                                t1 = "NAD+ST+++" + list[0] + "+";
                            if (i == 1)
                                t1 = t1 + list[i];
                            if (i >= 2)
                                t1 = t1 + ":" + list[i];
                        }
                    }

                    sw.WriteLine(t1 + "'");
                    sw.WriteLine("CTA+IC+:" + modelAms.ATTN + "'");
                    sw.WriteLine("COM+" + modelAms.ATTNTEL + ":TE'");
                    sw.WriteLine("COM+" + modelAms.ATTNEMAIL + ":EM'");

                    // Counts NAD+ST, CTA and the two COM segments.
                    count = count + 4;
                    #endregion
                }

                if (item.SERVICE == "DOOR-CY")
                {
                    #region  发货人
                    // For door-to-yard, the ship-from address is the AMS attention address.
                    t1 = formatINTTREdiStr(modelAms.ATTNADDR);
                    list = formatlengthStr(t1, 35);
                    if (list.Count > 0)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (i == 0)
                                t1 = "NAD+SF+++" + list[0] + "+";
                            if (i == 1)
                                t1 = t1 + list[i];
                            if (i >= 2)
                                t1 = t1 + ":" + list[i];
                        }
                    }

                    sw.WriteLine(t1 + "'");

                    sw.WriteLine("CTA+IC+:" + modelAms.ATTN + "'");
                    sw.WriteLine("COM+" + modelAms.ATTNTEL + ":TE'");
                    sw.WriteLine("COM+" + modelAms.ATTNEMAIL + ":EM'");

                    count = count + 4;

                    #endregion
                }

                if (item.SERVICE == "CY-DOOR")
                {
                    #region  收货人地址

                    // For yard-to-door, the ship-to address is the AMS door address.
                    t1 = formatINTTREdiStr(modelAms.DOORADDR);
                    list = formatlengthStr(t1, 35);
                    if (list.Count > 0)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (i == 0)
                                t1 = "NAD+ST+++" + list[0] + "+";
                            if (i == 1)
                                t1 = t1 + list[i];
                            if (i >= 2)
                                t1 = t1 + ":" + list[i];
                        }
                    }

                    sw.WriteLine(t1 + "'");

                    sw.WriteLine("CTA+IC+:" + modelAms.ATTN + "'");
                    sw.WriteLine("COM+" + modelAms.ATTNTEL + ":TE'");
                    sw.WriteLine("COM+" + modelAms.ATTNEMAIL + ":EM'");

                    count = count + 4;
                    #endregion


                }


                #region 装货人
                if (IsNADFW == 1)
                {
                    // With the override flag, the forwarder is the supplied id and name, written
                    // as given.
                    sw.WriteLine("NAD+FW+" + tbNADFWID + ":160:86++" + tbNADFW + "'");
                    count++;
                }
                else
                {
                    // The sender name is split at 35 characters into two name components, e.g. a
                    // 50-character name becomes the first 35, "+", then the remaining 15. The
                    // remainder itself is not limited.
                    if (ftpset.SENDNAME.Length > 35)
                    {
                        sw.WriteLine("NAD+FW+" + ftpset.SENDCODE + ":160:86++" + ftpset.SENDNAME.Substring(0, 35) + "+" + ftpset.SENDNAME.Substring(35) + "'");
                    }
                    else
                    {
                        sw.WriteLine("NAD+FW+" + ftpset.SENDCODE + ":160:86++" + ftpset.SENDNAME + "'");
                    }
                    count++;
                }
                #endregion

                #region 货物交接地点
                // NAD+HI repeats the sender as the handover party. It is counted in the += 3 after
                // GID.
                if (ftpset.SENDNAME.Length > 35)
                {
                    sw.WriteLine("NAD+HI+" + ftpset.SENDCODE + ":160:86++" + ftpset.SENDNAME.Substring(0, 35) + "+" + ftpset.SENDNAME.Substring(35) + "'");
                }
                else
                {
                    sw.WriteLine("NAD+HI+" + ftpset.SENDCODE + ":160:86++" + ftpset.SENDNAME + "'");
                }

                #endregion

                #region 制单人

                // The operator's name, office phone and email are written only when the lookup
                // found a user. Because they follow NAD+HI, they belong to that party.
                if (ds2.Tables[0].Rows.Count > 0)
                {
                    sw.WriteLine("CTA+IC+:" + ds2.Tables[0].Rows[0]["USERNAME"].ToString().Trim() + "'");
                    sw.WriteLine("COM+" + ds2.Tables[0].Rows[0]["OFFICEPHONE"].ToString().Trim() + ":TE'");
                    sw.WriteLine("COM+" + ds2.Tables[0].Rows[0]["EMAIL1"].ToString().Trim() + ":EM'");
                    count += 3;
                }

                // NAD+MR always carries the full sender name without splitting. Its notification
                // contact is added only when a user was found.
                sw.WriteLine("NAD+MR+++" + ftpset.SENDNAME + "'");
                if (ds2.Tables[0].Rows.Count > 0)
                {
                    sw.WriteLine("CTA+NT+:" + ds2.Tables[0].Rows[0]["USERNAME"].ToString().Trim() + "'");
                    sw.WriteLine("COM+" + ds2.Tables[0].Rows[0]["EMAIL1"].ToString().Trim() + ":EM'");
                    count += 2;
                }
                #endregion

                #region 件数及包装种类
                if (isbill != 1)
                {
                    // GID+1 gives the package count, the trimmed EDI package code and the original
                    // package text as description.
                    sw.WriteLine("GID+1+" + item.PKGS.ToString() + ":" + GetPackageEDICode(item.KINDPKGS, "INTTR").Trim() + "::6:" + item.KINDPKGS + "'");
                }
                else
                {
                    sw.WriteLine("GID+1+" + modelBill.PKGS.ToString() + ":" + GetPackageEDICode(modelBill.KINDPKGS, "INTTR").Trim() + "::6:" + modelBill.KINDPKGS + "'");
                }

                // Counts NAD+HI, NAD+MR and GID. The operator segments and the forwarder NAD are
                // counted where they are written.
                count += 3;
                #endregion


                // The HS code is sent only when HSCODE has text.
                if (item.HSCODE != "")
                {
                    sw.WriteLine("PIA+5+" + item.HSCODE + ":HS'");
                    count += 1;
                }
                #region 英文中文品名
                if (isbill != 1)
                {
                    t1 = formatINTTREdiStr(item.DESCRIPTION);
                }
                else
                    t1 = formatINTTREdiStr(modelBill.DESCRIPTION);
                // Line breaks become separate FTX+AAA lines. Example: "A\r\nB" becomes "A\r\B",
                // then "A \B", and splits into "A " and "B". Any backslash already in the text
                // also splits a line. An empty description still writes one empty FTX+AAA, because
                // Split returns one element.
                t1 = t1.Replace("\n", "\\");
                t1 = t1.Replace("\r", " ");
                string[] temstr = t1.Split('\\');
                if (temstr.Length > 0)
                {
                    for (int i = 0; i < temstr.Length; i++)
                    {
                        sw.WriteLine("FTX+AAA+++" + temstr[i] + "'");
                        count++;
                    }
                }
                // Address overflow is written after the description, in the order shipper,
                // consignee, notify.
                if (t2 != "")
                {
                    sw.WriteLine("FTX+AAA+++" + t2 + "'");
                    count++;
                }

                if (t4 != "")
                {
                    sw.WriteLine("FTX+AAA+++" + t4 + "'");
                    count++;
                }
                if (t3 != "")
                {
                    sw.WriteLine("FTX+AAA+++" + t3 + "'");
                    count++;
                }
                #endregion
                //aaa=品名

                #region 毛重体积
                if (isbill != 1)
                {
                    // Weight and volume are repeated as MEA under the goods item, rounded to three
                    // decimals like CNT.
                    sw.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(item.KGS, 3) + "'");
                    sw.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(item.CBM, 3) + "'");
                }
                else
                {
                    sw.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(modelBill.KGS, 3) + "'");
                    sw.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(modelBill.CBM, 3) + "'");
                }

                count += 2;
                #endregion

                #region 唛头

                if (isbill != 1)
                {
                    t1 = formatINTTREdiStr(item.MARKS);

                }
                else
                    t1 = formatINTTREdiStr(modelBill.MARKS);
                // Shipping marks are split into lines the same way as the description, each line
                // becoming one PCI.
                t1 = t1.Replace("\n", "\\");
                t1 = t1.Replace("\r", " ");
                string[] imake = t1.Split('\\');
                if (imake.Length > 0)
                {
                    for (int i = 0; i < imake.Length; i++)
                    {
                        sw.WriteLine("PCI++" + imake[i] + "'");
                        count++;
                    }
                }
                #endregion

                #region 危险品

                // CARGOID "D" adds DGS with the IMDG class and UN number, followed by the AMS
                // attention contact and phone as the hazard contact.
                if (item.CARGOID == "D")
                {
                    sw.WriteLine("DGS+IMD+" + item.DCLASS + "+" + item.DUNNO + "'");
                    sw.WriteLine("CTA+HG+:" + modelAms.ATTN + "'");
                    sw.WriteLine("COM+" + modelAms.ATTNTEL + ":TE'");
                    count += 3;
                }
                #endregion


                // The container summary is keyed by BSNO for bookings and by the bill's AS_ID in
                // bill mode.
                if (isbill != 1)
                {
                    t1 = item.BSNO;
                }
                else
                {
                    t1 = modelBill.AS_ID;
                }

                List<MsOpSeaeDetail> ctnlist = GetCtnSum("BSNO='" + t1.Replace("'", "''") + "'");
                #region  柜型及柜子数量
                // One EQD/EQN pair is written per summary row. The EQD supplier flag is 1 when
                // ISCONTAINERSOC is true and 2 otherwise, and EQN carries that row's container
                // count.
                foreach (MsOpSeaeDetail ctnitem in ctnlist)
                {
                    if (item.ISCONTAINERSOC)
                        sw.WriteLine("EQD+CN++" + GetCtnEDICode(ctnitem.CTNALL, "INTTR") + "+1'");
                    else
                        sw.WriteLine("EQD+CN++" + GetCtnEDICode(ctnitem.CTNALL, "INTTR") + "+2'");

                    sw.WriteLine("EQN+" + ctnitem.CTNNUM.ToString() + "'");
                    count += 2;
                    // Reefer cargo repeats its ventilation and temperature settings for every
                    // container type. MEA is written only when a ventilation value is present, and
                    // only then counted.
                    if (item.CARGOID == "R")
                    {
                        if (item.REEFERF != "")
                        {
                            sw.WriteLine("MEA+AAE+AAS+CBM:" + item.REEFERF + "'");
                            count++;
                        }

                        sw.WriteLine("TMP+2+" + item.TEMPSET + ":CEL'");
                        count++;
                    }
                }
                #endregion
                // UNT closes the message using its count and the booking's customer number, and
                // the count starts again for the next message.
                sw.WriteLine("UNT+" + count.ToString() + "+" + docno + "'");
                count = 0;
            }
            // The UNZ count is the number of bookings, one message each, and it repeats the UNB
            // reference taken from the first booking.
            sw.WriteLine("UNZ+" + headData.Count.ToString() + "+" + unbref + "'");
            // Closing the writer flushes buffered text before the stream is closed. An exception
            // earlier in the method leaves both open.
            sw.Close();
            fs1.Close();
            return innerFilename;
        }

    }
}
