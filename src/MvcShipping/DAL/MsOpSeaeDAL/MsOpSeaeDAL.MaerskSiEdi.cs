/*
 * Writes one EDIFACT IFTMIN shipping-instruction text file for a list of sea-export bookings and
 * returns the file's path. All bookings share a single UNB…UNZ interchange, and each booking is
 * written as its own UNH…UNT message. Each message is built from the booking row, from its AMS
 * record fetched by BSNO and, when isbill is 1, from its bill record. Direct SQL queries supply
 * the operator contact and the container cargo-detail rows. Port, package and container codes come
 * from lookup helpers called with the "MAERSK" code set. Free text is passed through formatEdiStr
 * and, for party addresses, wrapped by formatlengthStr.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Odbc;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using CalbeRo.MvcShipping.Models.FtpSet;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {

        #region 马士基SI

        /// <summary>
        /// 生成马士基EDI格式
        /// </summary>
        public static string CreateEdiMAERSKSI(List<MsOpSeae> headData, string usercode, string path, string mblno, string filerole, CodeFtpSet ftpset, int isbill,string carrier,string filetype)
        {
            // The file name is the directory, then mblno, then the current time down to
            // milliseconds, then ".txt". Two calls with the same mblno in the same millisecond
            // would produce the same name.
            string filepath = path + "\\" + mblno + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            // A file with the same name is removed first; the FileMode.Create below would also
            // truncate it.
            if (System.IO.File.Exists(filepath))
            {
                System.IO.File.Delete(filepath);
            }

            //生成文件
            System.IO.FileStream fs = new System.IO.FileStream(filepath, System.IO.FileMode.Create);
            // Text is written in the platform's default encoding, not a fixed one, so any
            // non-ASCII characters in names or descriptions depend on the machine that runs this.
            System.IO.StreamWriter sw = new System.IO.StreamWriter(fs, System.Text.Encoding.Default);

            // i counts the segments written, from UNH onward, and is later written into UNT as the
            // segment count. Every sw.WriteLine after UNB must add to i, or the count in UNT will
            // be wrong. i is reset to 0 when the next booking's message starts, after its UNT.
            Int32 i = 0;

            // Starts as an empty bill, so billhead is never null even when isbill is not 1. In
            // bill mode it is replaced for each booking before any of its fields are read.
            CalbeRo.MvcShipping.Models.MsOpSeaeBill.MsOpSeaeBill billhead = new CalbeRo.MvcShipping.Models.MsOpSeaeBill.MsOpSeaeBill();

            // Only the last booking's CUSTNO ends up here. It becomes the reference in the final
            // UNT.
            string mbllist = "";
            // The first booking's CUSTNO, used as the interchange reference in UNB and UNZ.
            string unbref = null;
            // Each pass writes one complete IFTMIN message for one booking. The segments are
            // written in a fixed order: header, references, transport, parties, contacts,
            // document, goods, then equipment.
            foreach (MsOpSeae msOpSeae in headData)
            {
                // The data-access object runs the raw SQL lookups for this booking: the operator
                // contact, the detail-row count and the grouped cargo queries.
                T_ALL_DA T_ALL_DA = new T_ALL_DA();
                // Looks up the operator by display name, for the CTA/COM contact lines further
                // down. If no user matches, the contact lines are left out.
                DataSet opds = T_ALL_DA.GetAllSQL("select top 1 * from [user] as u INNER JOIN user_baseinfo as b on u.GID=b.USERID where [SHOWNAME]='" + msOpSeae.OP.ToString().Replace("'", "''") + "'");


                // unbref is set only after the first booking, so this branch closes the previous
                // booking's message before the next UNH is written.
                if (unbref != null)
                {
                    // The count is i + 1 so that the UNT counts itself. For example, if the
                    // previous message had 30 counted segments from UNH onward, the line reads
                    // UNT+31+ followed by that booking's CUSTNO.
                    sw.WriteLine("UNT+" + (i + 1).ToString() + "+" + mbllist + "'");
                    i = 0;
                }
                // This must come after the UNT above, which still needs the previous booking's
                // CUSTNO. From here on, mbllist names the message that is being written now.
                mbllist = msOpSeae.CUSTNO;
                // The AMS record drives every country-specific branch below through BYCOUNTRY. It
                // also supplies the ITN, NCM, postcodes, tax numbers and the hazardous-cargo
                // contact.
                MsOpSeaeAms amshead = GetAmsData("BSNO='" + msOpSeae.BSNO.ToString().Replace("'", "''") + "'");

                // In bill mode, the MBLNO, service, package, weight, volume, party, description
                // and marks values come from this bill record. Freight terms, ports and vessel
                // still come from the booking.
                if (isbill == 1)
                    billhead = GetBillData("BSNO='" + msOpSeae.BSNO.ToString().Replace("'", "''") + "'");

                // A UNB is written once, for the first booking, and a UNH for each booking. Each
                // message is closed by its own UNT, and the UNZ is written at the very end, after
                // the loop. The UNB control reference is the first booking's CUSTNO.
                if (unbref == null)
                {
                    // Only the first booking reaches this point, so the interchange header and its
                    // control reference are written exactly once.
                    unbref = msOpSeae.CUSTNO;
                    // UNB uses syntax UNOA level 1, and both the sender and receiver codes take
                    // the ZZZ qualifier. It is written before i starts counting, because UNT
                    // counts only the segments from UNH onward.
                    sw.WriteLine("UNB+UNOA:1+" + ftpset.SENDCODE + ":ZZZ+" + ftpset.RECEIVECODE + ":ZZZ+" + DateTime.Now.ToString("yyMMdd:HHmm") + "+" + msOpSeae.CUSTNO + "'");
                }
                // The message reference is the booking's CUSTNO, and the message type is IFTMIN,
                // directory D, release 99B.
                sw.WriteLine("UNH+" + msOpSeae.CUSTNO + "+IFTMIN:D:99B:UN'");
                i++;

                //单证信息报文头

                if (isbill != 1)
                    sw.WriteLine("BGM+340+" + msOpSeae.MBLNO + "+" + filerole + "'");
                else
                    sw.WriteLine("BGM+340+" + billhead.MBLNO + "+" + filerole + "'");

                // Counts the single BGM written above, whichever branch wrote it.
                i++;

                //运输条款
                if (msOpSeae.SERVICE.ToUpper() == "DOOR-DOOR")
                {
                    // The service is compared in upper case. DOOR-DOOR maps to 27, DOOR-CY to 28,
                    // CY-DOOR to 29, and every other value, CY-CY included, maps to 30.
                    sw.WriteLine("TSR+27+2'");
                }
                else if (msOpSeae.SERVICE.ToUpper() == "DOOR-CY")
                {
                    sw.WriteLine("TSR+28+2'");
                }
                else if (msOpSeae.SERVICE.ToUpper() == "CY-DOOR")
                {
                    sw.WriteLine("TSR+29+2'");
                }
                else sw.WriteLine("TSR+30+2'");
                // Exactly one TSR is written for each booking, so one increment covers it.
                i++;
                // Stays empty when BLFRT contains neither PREPAID nor COLLECT, and the text then
                // reads "Payable at" followed by two spaces.
                string payat = "";
                if (msOpSeae.BLFRT.IndexOf("PREPAID") >= 0)
                    payat = msOpSeae.PREPARDAT;
                // This test runs after the PREPAID test, so a BLFRT containing both words ends up
                // with PAYABLEAT.
                if (msOpSeae.BLFRT.IndexOf("COLLECT") >= 0)
                    payat = msOpSeae.PAYABLEAT;

                // Package count and kind are joined without a space. For example, a service of
                // CY-CY with 10 and CARTONS gives "CY-CY 10CARTONS".
                if (isbill != 1)
                    sw.WriteLine("FTX+AAI+++" + msOpSeae.BLFRT + " Payable at " + payat + " " + msOpSeae.SERVICE + " " + msOpSeae.PKGS + msOpSeae.KINDPKGS + "'");
                else
                    sw.WriteLine("FTX+AAI+++" + msOpSeae.BLFRT + " Payable at " + payat + " " + billhead.SERVICE + " " + billhead.PKGS + billhead.KINDPKGS + "'");


                // This counts the FTX. The TSR is counted just after it is written.
                i++;

                //备注
                string edi = "";
                // Line feeds become backslash markers and carriage returns become spaces, so each
                // remark line is split into its own FTX. For example, "A\r\nB" becomes "A \B" and
                // then the pieces "A " and "B"; blank pieces are skipped.
                edi = formatEdiStr(msOpSeae.EDIREMARK);
                edi = edi.Replace("\n", "\\");
                edi = edi.Replace("\r", " ");
                string[] a = edi.Split('\\');
                if (a.Length > 0)
                {
                    for (int j = 0; j < a.Length; j++)
                    {
                        if (a[j] != "")
                        {
                            {
                                sw.WriteLine("FTX+AAI+++" + a[j] + "'");
                                i++;
                            }
                        }
                    }
                }

                //件数、重量、体积信息

                if (isbill != 1)
                {
                    // Gross weight and volume are rounded to three decimals using Math.Round's
                    // default midpoint rule (to even). The package count is written as it is.
                    sw.WriteLine("CNT+7:" + Math.Round(msOpSeae.KGS, 3) + ":KGM'");
                    i++;
                    sw.WriteLine("CNT+11:" + msOpSeae.PKGS + "'");
                    i++;
                    sw.WriteLine("CNT+15:" + Math.Round(msOpSeae.CBM,3) + ":MTQ'");
                    i++;
                }
                else
                {
                    sw.WriteLine("CNT+7:" + Math.Round(billhead.KGS, 3) + ":KGM'");
                    i++;
                    sw.WriteLine("CNT+11:" + billhead.PKGS + "'");
                    i++;
                    sw.WriteLine("CNT+15:" + Math.Round(billhead.CBM,3) + ":MTQ'");
                    i++;
                }

                //提单签发地
                if (msOpSeae.BLFRT == "FREIGHT COLLECT")
                {
                    // This test uses exact equality, unlike the substring tests above. Only the
                    // exact text "FREIGHT COLLECT" takes PAYABLEAT; every other value takes
                    // PREPARDAT. The code is looked up by the place's name, while LOC+73 below
                    // uses an id.
                    sw.WriteLine("LOC+57+" + GetPortEDICodeByEname(msOpSeae.PAYABLEAT, "MAERSK") + "::6:" + msOpSeae.PAYABLEAT + "'");
                }
                else sw.WriteLine("LOC+57+" + GetPortEDICodeByEname(msOpSeae.PREPARDAT, "MAERSK") + "::6:" + msOpSeae.PREPARDAT + "'");
                i++;

                // The issue place is looked up by its id, and its name follows the code after
                // "::6:".
                sw.WriteLine("LOC+73+" + GetPortEDICode(msOpSeae.ISSUEPLACEID, "MAERSK") + "::6:" + msOpSeae.ISSUEPLACE + "'");
                i++;

                //提单编号
                if (isbill != 1)
                {
                    // The AMS booking-number list is split into lines in the same way as the
                    // remarks. Every piece gets its own RFF+BN, because no blank check is made
                    // here.
                    string[] bsnolist = formatEdiStr(amshead.BSNOLIST).Replace("\n", "\\").Replace("\r", " ").Split('\\');
                    // The test is on the raw BSNOLIST, so an empty list falls back to ORDERNO, and
                    // to MBLNO when ORDERNO is also empty. For example, "B1\nB2" gives two RFF+BN
                    // lines.
                    if (bsnolist.Length > 0 && amshead.BSNOLIST != "")
                    {
                        for (int j = 0; j < bsnolist.Length; j++)
                        {
                            sw.WriteLine("RFF+BN:" + bsnolist[j] + "'");
                            i++;
                        }
                    }
                    else
                    {
                        if (amshead.ORDERNO != "")
                            sw.WriteLine("RFF+BN:" + amshead.ORDERNO + "'");
                        else
                            sw.WriteLine("RFF+BN:" + msOpSeae.MBLNO + "'");
                        // Counts the one RFF+BN written by the fallback.
                        i++;
                    }
                }
                else
                {
                    // In bill mode RFF+BN is written from the booking's MBLNO.
                    sw.WriteLine("RFF+BN:" + msOpSeae.MBLNO + "'");
                    i++;
                }
                // The bill-of-lading reference follows the same booking/bill split as the BGM.
                if (isbill != 1)
                    sw.WriteLine("RFF+BM:" + msOpSeae.MBLNO + "'");
                else
                    sw.WriteLine("RFF+BM:" + billhead.MBLNO + "'");

                i++;
                // Compares the carrier parameter exactly. For this carrier only, the booking's
                // CUSTNO is added as an RFF+SI.
                if (carrier == "UASC")
                {
                    sw.WriteLine("RFF+SI:" + msOpSeae.CUSTNO + "'");
                    i++;
                }
                if (amshead.BYCOUNTRY == "USA")
                {
                    // Only for USA: the ITN code goes out in an RFF segment.
                    sw.WriteLine("RFF+TN:" + amshead.ITNCODE + "'");
                    i++;
                }

                //运费
                if (msOpSeae.BLFRT.IndexOf("PREPAID") >= 0)
                    sw.WriteLine("CPI+4++P'"); //预付
                else if (msOpSeae.BLFRT.IndexOf("COLLECT") >= 0)
                    sw.WriteLine("CPI+4++C'"); //到付
                else sw.WriteLine("CPI+4++B'");
                // Counts the one CPI written above. The code is P when BLFRT contains PREPAID, C
                // when it contains COLLECT, and B otherwise. PREPAID is tested first here, so a
                // BLFRT containing both words gives P, even though payat above takes PAYABLEAT in
                // that case.
                i++;
                //船名，航次
                string voyno = "";
                // Keeps only the text after the first dot. For example, "AB.123E" gives "123E"; a
                // voyage number without a dot is used whole.
                if (msOpSeae.VOYNO.IndexOf(".") >= 0)
                {
                    voyno = msOpSeae.VOYNO.Substring(msOpSeae.VOYNO.IndexOf(".") + 1, msOpSeae.VOYNO.Length - msOpSeae.VOYNO.IndexOf(".") - 1);
                }
                else
                {
                    voyno = msOpSeae.VOYNO;
                }
                // TDT+20 with transport mode 1 carries the voyage number, and the vessel name is
                // placed after the empty elements.
                sw.WriteLine("TDT+20+" + voyno + "+1+++++:::" + msOpSeae.VESSEL + "'");
                // LOC+9 and LOC+88 both take the port of loading, and LOC+11 takes the port of
                // discharge. All three are looked up by id.
                sw.WriteLine("LOC+9+" + GetPortEDICode(msOpSeae.PORTLOADID, "MAERSK") + ":139:6:" + msOpSeae.PORTLOAD + "'");
                sw.WriteLine("LOC+88+" + GetPortEDICode(msOpSeae.PORTLOADID, "MAERSK") + ":139:6:" + msOpSeae.PORTLOAD + "'");
                sw.WriteLine("LOC+11+" + GetPortEDICode(msOpSeae.PORTDISCHARGEID, "MAERSK") + ":139:6:" + msOpSeae.PORTDISCHARGE + "'");
                // Counts the TDT together with the three LOC segments.
                i = i + 4;
                //目的港
                if (msOpSeae.DESTINATION != "")
                {
                    // A final destination is written only when one is set.
                    sw.WriteLine("LOC+7+" + GetPortEDICode(msOpSeae.DESTINATIONID, "MAERSK") + ":139:6:" + msOpSeae.DESTINATION + "'");
                    i++;
                }
                // Receives any shipper address text that does not fit in the NAD. It is emitted
                // later as an FTX+AAA, but only in the branch without cargo-detail rows.
                string ddd12 = "";
                //------------------发件人----------

                List<string> contentList;
                if (isbill != 1)
                {
                    // Any non-empty BYCOUNTRY switches the shipper text to the AMS version, not
                    // only the three countries handled below.
                    if (amshead.BYCOUNTRY != "")
                        edi = formatEdiStr(amshead.AMSSHIPPER);
                    else
                        edi = formatEdiStr(msOpSeae.SHIPPER);
                }
                else
                    edi = formatEdiStr(billhead.SHIPPER);
                // Each entry of the list returned by formatlengthStr is placed in one NAD
                // component below.
                contentList = formatlengthStr(edi, 35);


                if (contentList.Count > 0)
                {
                    for (int j = 0; j < contentList.Count; j++)
                    {
                        // Entry 0 is the name. Entry 1 begins the street element, which is why no
                        // colon precedes it, and entries 2 and 3 follow it as further components
                        // separated by colons.
                        if (j == 0) edi = "NAD+CZ+++" + contentList[0] + "+";
                        if (j == 1) edi = edi + contentList[j];
                        if (j == 2 || j == 3)
                        {
                            edi = edi + ":" + contentList[j];
                        }
                        // The overflow path is taken only when there are at least six entries;
                        // with exactly five, the fifth entry is just added with a colon.
                        if (j >= 4 && contentList.Count > 5)
                        {
                            if (j == 4)
                            {
                                // The fifth entry is cut at 34 characters, and one star is then
                                // added. That makes 34 + 1 = 35 characters, and the consignee (33
                                // + 2) and notify (32 + 3) cases follow the same sum.
                                if (contentList[j].Length > (38 - 4))
                                {
                                    edi = edi + ":" + contentList[j].Substring(0, 38 - 4);
                                    // The cut-off remainder begins the overflow text. Entries from
                                    // the sixth onward are then added with spaces, so seven
                                    // entries give "*" + remainder + " L5 L6".
                                    ddd12 = contentList[j].Substring(38 - 4);
                                }
                                else edi = edi + ":" + contentList[j];
                                // The star ends the NAD, and the matching star at the start of
                                // ddd12 ties the FTX overflow text back to it. One star marks the
                                // shipper, two the consignee and three the notify party.
                                edi = edi + "*";
                                ddd12 = "*" + ddd12;
                            }
                            else if (j > 4)
                            {
                                ddd12 = ddd12 + " " + contentList[j];
                            }
                        }
                        else if (j == 4) edi = edi + ":" + contentList[j];
                    }
                }
                // The shipper NAD is written for every booking, even when the address list is
                // empty.
                sw.WriteLine(edi + "'");
                i++;
                //------------------收货人-----------
                if (isbill != 1)
                {
                    if (amshead.BYCOUNTRY != "")
                        edi = formatEdiStr(amshead.AMSCONSIGNEE);
                    else
                        edi = formatEdiStr(msOpSeae.CONSIGNEE);
                }
                else
                    edi = formatEdiStr(billhead.CONSIGNEE);


                // The consignee NAD is built in the same way as the shipper's. The differences are
                // the CN qualifier, a 33-character cut, a "**" marker, and overflow kept in ddd11.
                contentList = formatlengthStr(edi, 35);
                string ddd11 = "";
                if (contentList.Count > 0)
                {
                    for (int j = 0; j < contentList.Count; j++)
                    {
                        if (j == 0) edi = "NAD+CN+++" + contentList[0] + "+";
                        if (j == 1) edi = edi + contentList[j];
                        if (j == 2 || j == 3)
                        {
                            edi = edi + ":" + contentList[j];
                        }
                        if (j >= 4 && contentList.Count > 5)
                        {
                            if (j == 4)
                            {
                                if (contentList[j].Length > (38 - 5))
                                {
                                    edi = edi + ":" + contentList[j].Substring(0, 38 - 5);
                                    ddd11 = contentList[j].Substring(38 - 5);
                                }
                                else edi = edi + ":" + contentList[j];
                                edi = edi + "**";
                                ddd11 = "**" + ddd11;
                            }
                            else if (j > 4)
                            {
                                ddd11 = ddd11 + " " + contentList[j];
                            }
                        }
                        else if (j == 4) edi = edi + ":" + contentList[j];
                    }
                }
                // The country-specific parts are added after the address components. USA adds a
                // postcode, CANADA adds a postcode plus CA, and BRAZIL adds the country and then a
                // tax-number RFF.
                if (amshead.BYCOUNTRY == "USA")
                {
                    edi = edi + "+++" + amshead.CONSIGNEEPOSTCODE;
                    sw.WriteLine(edi + "'");
                }
                else if (amshead.BYCOUNTRY == "CANADA")
                {
                    edi = edi + "+++" + amshead.CONSIGNEEPOSTCODE + "+CA";
                    sw.WriteLine(edi + "'");
                }
                else if (amshead.BYCOUNTRY == "BRAZIL")
                {
                    edi = edi + "++++" + amshead.CONSIGNEECOUNTRY;
                    sw.WriteLine(edi + "'");
                    // For BRAZIL, the consignee tax RFF is written even when CONSIGNEETAXNO is
                    // empty.
                    sw.WriteLine("RFF+GN:" + amshead.CONSIGNEETAXNO + "'");
                    i++;
                }
                else sw.WriteLine(edi + "'");
                // Counts the consignee NAD in every branch; the Brazil RFF is counted separately
                // above.
                i++;

                //------------------货代-----------
                if (ftpset.SENDNAME.Length > 35)
                {
                    // A sender name longer than 35 characters is split across two name elements at
                    // position 35. For example, a 50-character name becomes 35 characters plus 15.
                    sw.WriteLine("NAD+FW+" + ftpset.SENDCODE + ":160:86++" + ftpset.SENDNAME.Substring(0, 35) + "+" + ftpset.SENDNAME.Substring(35) + "'");
                }
                else sw.WriteLine("NAD+FW+" + ftpset.SENDCODE + ":160:86++" + ftpset.SENDNAME + "'");
                i++;

                //------------------通知方-----------
                if (isbill != 1)
                {
                    if (amshead.BYCOUNTRY != "")
                        edi = formatEdiStr(amshead.AMSNOTIFYPARTY);
                    else
                        edi = formatEdiStr(msOpSeae.NOTIFYPARTY);
                }
                else
                    edi = formatEdiStr(billhead.NOTIFYPARTY);

                // The notify party follows the same layout with the NI qualifier, a 32-character
                // cut, a "***" marker, and overflow kept in ddd13.
                contentList = formatlengthStr(edi, 35);

                string ddd13 = "";
                if (contentList.Count > 0)
                {

                    for (int j = 0; j < contentList.Count; j++)
                    {
                        if (j == 0) edi = "NAD+NI+++" + contentList[0] + "+";
                        if (j == 1) edi = edi + contentList[j];
                        if (j == 2 || j == 3)
                        {
                            edi = edi + ":" + contentList[j];
                        }
                        if (j >= 4 && contentList.Count > 5)
                        {
                            if (j == 4)
                            {
                                if (contentList[j].Length > (38 - 6))
                                {
                                    edi = edi + ":" + contentList[j].Substring(0, 38 - 6);
                                    ddd13 = contentList[j].Substring(38 - 6);
                                }
                                else edi = edi + ":" + contentList[j];
                                edi = edi + "***";
                                ddd13 = "***" + ddd13;
                            }
                            else if (j > 4)
                            {
                                ddd13 = ddd13 + " " + contentList[j];
                            }
                        }
                        else if (j == 4) edi = edi + ":" + contentList[j];
                    }
                }

                // Only USA and BRAZIL add country data for the notify party, and for CANADA it is
                // written plain.
                if (amshead.BYCOUNTRY == "USA")
                {
                    edi = edi + "+++" + amshead.NOTIFYPARTYPOSTCODE;
                    sw.WriteLine(edi + "'");
                }
                else if (amshead.BYCOUNTRY == "BRAZIL")
                {
                    // Unlike the consignee branch, the country and the tax RFF are each added only
                    // when that value is not empty.
                    if (amshead.NOTIFYPARTYCOUNTRY != "")
                        edi = edi + "++++" + amshead.NOTIFYPARTYCOUNTRY;
                    sw.WriteLine(edi + "'");
                    if (amshead.NOTIFYPARTYTAXNO != "")
                    {
                        sw.WriteLine("RFF+GN:" + amshead.NOTIFYPARTYTAXNO + "'");
                        i++;
                    }
                }
                else sw.WriteLine(edi + "'");
                // Counts the notify NAD written by whichever branch ran.
                i++;

                //承运人
                sw.WriteLine("NAD+CA+" + carrier + ":160:86++" + msOpSeae.CARRIER + "'");

                if (ftpset.SENDNAME.Length > 35)
                {
                    sw.WriteLine("NAD+BA+" + ftpset.SENDCOMPANYCODE + ":160:86++" + ftpset.SENDNAME.Substring(0, 35) + "+" + ftpset.SENDNAME.Substring(35) + "'");
                }
                else sw.WriteLine("NAD+BA+" + ftpset.SENDCOMPANYCODE + ":160:86++" + ftpset.SENDNAME + "'");

                //写联系方式
                // If no user matches, the contact segments are left out.
                if (opds.Tables[0].Rows.Count > 0)
                {
                    // The user name, office phone and first email address come from the operator
                    // row. Each value is trimmed, and the three values are written as CTA+IC, COM
                    // with TE, and COM with EM.
                    sw.WriteLine("CTA+IC+:" + opds.Tables[0].Rows[0]["USERNAME"].ToString().Trim() + "'");
                    sw.WriteLine("COM+" + opds.Tables[0].Rows[0]["OFFICEPHONE"].ToString().Trim() + ":TE'");
                    sw.WriteLine("COM+" + opds.Tables[0].Rows[0]["EMAIL1"].ToString().Trim() + ":EM'");
                    // Counts the CTA and the two COM segments.
                    i = i + 3;
                }

                // Adds 2 for the carrier NAD and the booking-agent NAD.
                i = i + 2;

                //------------------单证发行信息-----------
                if (msOpSeae.ISSUETYPE == "正本")
                {
                    // ISSUETYPE "正本" gives document code 706. The number of copies comes from
                    // GetBillNum(NOBILL).
                    sw.WriteLine("DOC+706+++" + GetBillNum(msOpSeae.NOBILL) + "'");
                    i++;
                }
                else if (msOpSeae.ISSUETYPE == "海运单" || msOpSeae.ISSUETYPE == "WAYBILL" || msOpSeae.ISSUETYPE == "Seaway" || msOpSeae.ISSUETYPE == "SWB正本" || msOpSeae.ISSUETYPE == "SWB无正本")
                {
                    // The waybill variants listed here all give code 710.
                    sw.WriteLine("DOC+710+++" + GetBillNum(msOpSeae.NOBILL) + "'");
                    i++;
                }
                else if (msOpSeae.ISSUETYPE == "BILL COPY" || msOpSeae.ISSUETYPE == "电放" || msOpSeae.ISSUETYPE == "正副本")
                {
                    // These three values also give code 706, the same as "正本" above.
                    sw.WriteLine("DOC+706+++" + GetBillNum(msOpSeae.NOBILL) + "'");
                    i++;
                }
                else if (msOpSeae.ISSUETYPE == "HOUSE BILL")
                {
                    // A HOUSE BILL gives 714, and any other ISSUETYPE writes no DOC at all.
                    sw.WriteLine("DOC+714+++" + GetBillNum(msOpSeae.NOBILL) + "'");
                    i++;
                }

                // Counts the cargo-detail rows under all of the booking's containers. This count
                // chooses between the booking-level goods block and the per-group block.
                string sqll = "select count(*) as inum from op_ctn_detail where CTN_ID in (select CTN_ID from op_ctn where bsno='" + msOpSeae.BSNO.ToString().Replace("'", "''") + "')";
                // The count comes back as text and is parsed, so an unexpected result makes
                // int.Parse throw.
                int inum = int.Parse(T_ALL_DA.GetStrSQL("inum", sqll));
                // With no detail rows, the goods are described once, as a single GID+1, from the
                // booking or the bill totals.
                if (inum < 1)
                {
                    if (isbill != 1)
                        sw.WriteLine("GID+1+" + msOpSeae.PKGS.ToString() + ":" + GetPackageEDICode(msOpSeae.KINDPKGS, "MAERSK").Trim() + "::6:" + msOpSeae.KINDPKGS + "'");
                    else
                        sw.WriteLine("GID+1+" + billhead.PKGS.ToString() + ":" + GetPackageEDICode(billhead.KINDPKGS, "MAERSK").Trim() + "::6:" + billhead.KINDPKGS + "'");

                    i++;
                    // The HS code PIA is written only when HSCODE is set.
                    if (msOpSeae.HSCODE != "")
                    {
                        sw.WriteLine("PIA+5+" + msOpSeae.HSCODE + ":HS'");
                        i++;
                    }
                    if (isbill != 1)
                    {
                        edi = formatEdiStr(msOpSeae.DESCRIPTION);
                    }
                    else
                        edi = formatEdiStr(billhead.DESCRIPTION);

                    // The description is split into lines like the remarks, and each non-empty
                    // line becomes an FTX+AAA.
                    edi = edi.Replace("\n", "\\");
                    edi = edi.Replace("\r", " ");
                    string[] aaa = edi.Split('\\');
                    if (aaa.Length > 0)
                    {
                        for (int j = 0; j < aaa.Length; j++)
                        {
                            if (aaa[j] != "")
                            {
                                {
                                    sw.WriteLine("FTX+AAA+++" + aaa[j] + "'");
                                    i++;
                                }
                            }
                        }
                    }
                    // Party overflow text is placed after the description, in the order shipper,
                    // consignee, notify. Each piece is non-empty only when its party had six or
                    // more address entries.
                    if (ddd12 != "")
                    {
                        sw.WriteLine("FTX+AAA+++" + ddd12 + "'");
                        i++;
                    }
                    if (ddd11 != "")
                    {
                        sw.WriteLine("FTX+AAA+++" + ddd11 + "'");
                        i++;
                    }
                    if (ddd13 != "")
                    {
                        sw.WriteLine("FTX+AAA+++" + ddd13 + "'");
                        i++;
                    }
                    if (isbill != 1)
                    {
                        // Weight and volume of the goods item, rounded to three decimals like the
                        // CNT totals.
                        sw.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(msOpSeae.KGS, 3) + "'");

                        sw.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(msOpSeae.CBM,3) + "'");
                    }
                    else
                    {
                        sw.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(billhead.KGS, 3) + "'");

                        sw.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(billhead.CBM, 3) + "'");
                    }
                    // Counts the two MEA segments written by whichever branch ran.
                    i = i + 2;

                    // GOODSNCM from the AMS record adds an RFF+ABT to the goods item only when it
                    // is set.
                    if (amshead.GOODSNCM != "")
                    {
                        sw.WriteLine("RFF+ABT:" + amshead.GOODSNCM + "'");
                        i++;
                    }
                    if (isbill != 1)
                    {
                        edi = formatEdiStr(msOpSeae.MARKS);
                    }
                    else
                        edi = formatEdiStr(billhead.MARKS);

                    edi = edi.Replace("\n", "\\");
                    edi = edi.Replace("\r", " ");
                    string[] ccc = edi.Split('\\');
                    if (ccc.Length > 0)
                    {
                        for (int j = 0; j < ccc.Length; j++)
                        {
                            // Every piece of the marks becomes its own PCI, including blank ones,
                            // because no blank check is made here.
                            sw.WriteLine("PCI++" + ccc[j] + "'");
                            i++;
                        }
                    }

                    if (isbill != 1)
                    {
                        // The detail rows are keyed by BSNO, or by the bill's AS_ID in bill mode.
                        edi = msOpSeae.BSNO;
                    }
                    else
                        edi = billhead.AS_ID;

                    // Links each container to the goods item with an SGP carrying its number and
                    // package count, followed by its weight and volume MEA.
                    List<MsOpSeaeDetail> k1list = GetBodyList("BSNO='" + edi.Replace("'", "''") + "'");
                    foreach (var k in k1list)
                    {
                        MsOpSeaeDetail k1 = (MsOpSeaeDetail)k;

                        // Three segments are written for each container, matching the i + 3 below.
                        sw.WriteLine("SGP+" + k1.CNTRNO + "+" + k1.PKGS + "'");
                        sw.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(k1.KGS, 3) + "'");
                        sw.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(k1.CBM, 3) + "'");
                        i = i + 3;
                    }
                }
                else //拼箱处理
                {
                    // Groups the detail rows by HS code, package kind and description, and sums
                    // their packages, weight and volume. isnull turns a null sum into 0. For
                    // example, rows with 10 and 5 packages in one group give a single group with
                    // 15.
                    string sql1222 = "SELECT HSCODE,KINDPKGS,DESCRIPTION,isnull(sum(PKGS),0) as PKGS,isnull(sum(KGS),0) as KGS,isnull(sum(CBM),0) as CBM from op_ctn_detail where CTN_ID in (select CTN_ID from op_ctn where bsno='" + msOpSeae.BSNO.ToString().Replace("'", "''") + "') GROUP BY HSCODE,KINDPKGS,DESCRIPTION";
                    // Each resulting row becomes one numbered goods item.
                    DataSet dsall10 = T_ALL_DA.GetAllSQL(sql1222);
                    if (dsall10 != null)
                    {
                        if (dsall10.Tables[0].Rows.Count > 0)
                        {
                            for (int ss = 0; ss < dsall10.Tables[0].Rows.Count; ss++)
                            {
                                // Goods items are numbered from 1 in the order the rows are
                                // returned.
                                sw.WriteLine("GID+" + (ss + 1) + "+" + dsall10.Tables[0].Rows[ss]["PKGS"].ToString() + ":" + GetPackageEDICode(dsall10.Tables[0].Rows[ss]["KINDPKGS"].ToString(), "MAERSK") + "::6:" + dsall10.Tables[0].Rows[ss]["KINDPKGS"].ToString() + "'");
                                i++;

                                // In this branch the PIA is written even when the group's HS code
                                // is empty.
                                sw.WriteLine("PIA+5+" + dsall10.Tables[0].Rows[ss]["HSCODE"].ToString() + ":HS'");
                                i++;

                                // The description is split as in the other branch, but here blank
                                // pieces are also written as FTX+AAA.
                                edi = formatEdiStr(dsall10.Tables[0].Rows[ss]["DESCRIPTION"].ToString());

                                edi = edi.Replace("\n", "\\");
                                edi = edi.Replace("\r", " ");
                                string[] aaa = edi.Split('\\');
                                if (aaa.Length > 0)
                                {
                                    for (int j = 0; j < aaa.Length; j++)
                                    {
                                        sw.WriteLine("FTX+AAA+++" + aaa[j] + "'");
                                        i++;
                                    }
                                }

                                // The summed values are read back through ToString and
                                // decimal.Parse before being rounded to three decimals.
                                sw.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(decimal.Parse(dsall10.Tables[0].Rows[ss]["KGS"].ToString()), 3) + "'");
                                i++;

                                sw.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(decimal.Parse(dsall10.Tables[0].Rows[ss]["CBM"].ToString()), 3) + "'");
                                i++;

                                // The same booking or bill marks are repeated under every goods
                                // group.
                                if (isbill != 1)
                                {
                                    edi = formatEdiStr(msOpSeae.MARKS);
                                }
                                else
                                {
                                    edi = formatEdiStr(billhead.MARKS);
                                }

                                edi = edi.Replace("\n", "\\");
                                edi = edi.Replace("\r", " ");
                                string[] ccc = edi.Split('\\');
                                if (ccc.Length > 0)
                                {
                                    for (int j = 0; j < ccc.Length; j++)
                                    {
                                        // Every piece of the marks becomes its own PCI, including
                                        // blank ones.
                                        sw.WriteLine("PCI++" + ccc[j] + "'");
                                        i++;
                                    }
                                }
                                if (amshead.GOODSNCM != "")
                                {
                                    sw.WriteLine("RFF+ABT:" + amshead.GOODSNCM + "'");
                                    i++;
                                }

                                //集装箱，铅封信息
                                sql1222 = "SELECT c.CTNALL,c.CNTRNO,c.SEALNO,d.PKGS,d.KINDPKGS,d.KGS,d.CBM,d.HSCODE,d.[DESCRIPTION] from op_ctn as c INNER JOIN op_ctn_detail as d on c.CTN_ID=d.CTN_ID where d.HSCODE='" + dsall10.Tables[0].Rows[ss]["HSCODE"].ToString().Replace("'", "''") + "' and d.KINDPKGS='" + dsall10.Tables[0].Rows[ss]["KINDPKGS"].ToString().Replace("'", "''") + "' and d.DESCRIPTION='" + dsall10.Tables[0].Rows[ss]["DESCRIPTION"].ToString().Replace("'", "''") + "' and c.bsno='" + msOpSeae.BSNO.ToString().Replace("'", "''") + "'";
                                // Fetches the detail rows that match this group's HS code, package
                                // kind and description. Each row gives one SGP and two MEA lines,
                                // so the example group above would give two SGP lines.
                                DataSet dsall = T_ALL_DA.GetAllSQL(sql1222);
                                if (dsall != null)
                                {
                                    if (dsall.Tables[0].Rows.Count > 0)
                                    {
                                        for (int d = 0; d < dsall.Tables[0].Rows.Count; d++)
                                        {
                                            // The container number and the row's package count
                                            // link the container to the current goods item.
                                            sw.WriteLine("SGP+" + dsall.Tables[0].Rows[d]["CNTRNO"].ToString() + "+" + dsall.Tables[0].Rows[d]["PKGS"].ToString() + "'");
                                            sw.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(decimal.Parse(dsall.Tables[0].Rows[d]["KGS"].ToString()), 3) + "'");
                                            sw.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(decimal.Parse(dsall.Tables[0].Rows[d]["CBM"].ToString()), 3) + "'");
                                            i = i + 3;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //*********集装箱或车辆明细部分***********
                if (isbill != 1)
                {
                    // The equipment section uses the same key as the goods branch: BSNO, or AS_ID
                    // in bill mode.
                    edi = msOpSeae.BSNO;
                }
                else
                    edi = billhead.AS_ID;

                // Writes one equipment block per container, whichever goods branch was taken
                // above.
                List<MsOpSeaeDetail> k2list = GetBodyList("BSNO='" + edi.Replace("'", "''") + "'");
                foreach (var k in k2list)
                {
                    MsOpSeaeDetail k1 = (MsOpSeaeDetail)k;

                    if (msOpSeae.ISCONTAINERSOC)
                    {
                        // The size-type code is looked up from CTNALL. The final element is 1 when
                        // the container is shipper-owned (ISCONTAINERSOC) and 2 otherwise.
                        sw.WriteLine("EQD+CN+" + k1.CNTRNO + "+" + GetCtnEDICode(k1.CTNALL, "MAERSK") + "+1'");
                    }
                    else
                    {
                        sw.WriteLine("EQD+CN+" + k1.CNTRNO + "+" + GetCtnEDICode(k1.CTNALL, "MAERSK") + "+2'");
                    }
                    sw.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(k1.KGS, 3) + "'");
                    sw.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(k1.CBM,3) + "'");
                    i = i + 3;
                    // CARGOID "R" marks reefer cargo. Its REEFERF value is written as an extra MEA
                    // only when it is set.
                    if (msOpSeae.CARGOID == "R")
                    {
                        if (msOpSeae.REEFERF != "")
                        {
                            sw.WriteLine("MEA+AAE+AAS+CBM:" + msOpSeae.REEFERF + "'");
                            i++;
                        }
                    }
                    // The seal number is written with the CA qualifier for every container, even
                    // when SEALNO is empty.
                    sw.WriteLine("SEL+" + k1.SEALNO + "+CA'");
                    i++;
                    if (msOpSeae.CARGOID == "R")
                    {
                        // The reefer temperature setting is written with the CEL unit.
                        sw.WriteLine("TMP+2+" + msOpSeae.TEMPSET + ":CEL'");
                        i = i + 1;
                    }

                    if (msOpSeae.CARGOID == "D")
                    {
                        // CARGOID "D" adds the IMDG class and UN number. The hazardous-goods
                        // contact name and phone come from the AMS record.
                        sw.WriteLine("DGS+IMD+" + msOpSeae.DCLASS + "+" + msOpSeae.DUNNO + "'");
                        sw.WriteLine("CTA+HG+:" + amshead.ATTN + "'");
                        sw.WriteLine("COM+" + amshead.ATTNTEL + ":TE'");
                        i = i + 3;
                    }
                }
            }
            // Closes the last message, using the same i + 1 rule as the UNT inside the loop. With
            // an empty headData, no UNB or UNH is written, but this line and the UNZ are still
            // written.
            sw.WriteLine("UNT+" + (i + 1).ToString() + "+" + mbllist + "'");
            // The message count is headData.Count, which matches the one UNH written per booking.
            // The reference is the first CUSTNO, or the empty mbllist when there were no bookings.
            sw.WriteLine("UNZ+" + headData.Count.ToString() + "+" + (unbref ?? mbllist) + "'");

            // The writer is closed before the stream, so buffered text is flushed to disk before
            // the returned path is used.
            sw.Close();
            fs.Close();
            return filepath;
        }

        #endregion
    }
}
