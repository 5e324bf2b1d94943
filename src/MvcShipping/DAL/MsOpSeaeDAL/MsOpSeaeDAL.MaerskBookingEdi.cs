/*
 * Writes a carrier booking file in UN/EDIFACT IFTMBF form for the records in headData and returns
 * the new file's full path. One UNB header opens the interchange. Each record then gets its own
 * UNH…UNT message built from the booking itself, or from its bill data when isbill is 1, plus the
 * operator's user row, AMS party data and container sums fetched per record. segmentcount, custno
 * and unbref are carried across loop iterations. Each message is closed at the start of the next
 * iteration, and the last message and the interchange are closed after the loop, so the order of
 * these writes decides every UNT and UNZ value.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Collections.Generic;
using System.Text;
using System.Net.Mail;
using System.Security.Cryptography;
using System.IO;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using CalbeRo.MvcShipping.Models.FtpSet;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        /// <summary>
        /// 创建EDI：en:Maersk;tc:MAERSK;
        /// </summary>
        /// <param name="headData"></param>
        /// <param name="usercode"></param>
        /// <param name="path"></param>
        /// <param name="mblno"></param>
        /// <param name="filerole"></param>
        /// <param name="ftpset"></param>
        /// <param name="isbill"></param>
        /// <param name="carrier"></param>
        /// <param name="filetype"></param>
        /// <returns>返回文件名全路径。</returns>
        public static string CreateEdiMAERSK(List<MsOpSeae> headData, string usercode, string path, string mblno, string filerole, CodeFtpSet ftpset, int isbill, string carrier, string filetype)
        {
            // The name is mblno followed by a 17-digit millisecond timestamp, so "ABC123" gives a
            // file such as ABC123 plus 17 digits plus ".txt" under path.
            string ediPath = path + "\\" + mblno + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (System.IO.File.Exists(ediPath)) { System.IO.File.Delete(ediPath); }
            FileStream fs = new FileStream(ediPath, FileMode.Create);
            // Encoding.Default writes text in the machine's default code page, so non-ASCII
            // characters in names and remarks are encoded with that code page rather than UTF-8.
            StreamWriter wr = new System.IO.StreamWriter(fs, Encoding.Default);

            // Counts the segments of the current message, from UNH through UNT, and is reset after
            // each UNT. custno keeps the previous record's CUSTNO until the closing UNT below has
            // used it.
            int segmentcount = 0;
            string custno = "";
            // The first record's CUSTNO, the interchange reference in UNB and UNZ.
            string unbref = null;
            // Stays an empty instance unless isbill is 1. All reads of billData sit in isbill
            // branches.
            MsOpSeaeBill billData = new MsOpSeaeBill();
            foreach (MsOpSeae mbl in headData)
            {
                // After any record, segmentcount is at least 1, so from the second record onward
                // this closes the previous message. It must run before custno is overwritten, so
                // that the UNT carries the same reference as that message's UNH.
                if (segmentcount > 0)
                {
                    wr.WriteLine("UNT+" + segmentcount.ToString() + "+" + custno + "'");
                    segmentcount = 0;
                }
                #region init 声明
                CalbeRo.EntityDA.T_ALL_DA tall = new T_ALL_DA();
                // Quotes in OP are doubled so the name stays inside the SQL literal. The row
                // supplies the contact segments written further down.
                DataSet user = tall.GetAllSQL("select top 1 * from [user] as u INNER JOIN user_baseinfo as b on u.GID=b.USERID where [SHOWNAME]='" + mbl.OP.ToString().Replace("'", "''") + "'");

                custno = mbl.CUSTNO;
                if (isbill == 1)
                {
                    billData = GetBillData("BSNO='" + (mbl.BSNO ?? "").Replace("'", "''") + "'");
                }
                #endregion

                #region Maersk:HEAD
                // One UNB opens the file, with the first record. Each record writes its own UNH and
                // UNT.
                if (unbref == null)
                {
                    unbref = mbl.CUSTNO;
                    // The yyMMdd:HHmm stamp supplies the date and time as two components. CUSTNO
                    // becomes the interchange reference.
                    wr.WriteLine("UNB+UNOA:1+" + ftpset.SENDCODE + ":ZZZ+" + ftpset.RECEIVECODE + ":ZZZ+" + System.DateTime.Now.ToString("yyMMdd:HHmm") + "+" + mbl.CUSTNO + "'");
                }
                // Counts the UNT that closes this record's message.
                segmentcount++;

                // The message reference is CUSTNO and the message type is IFTMBF, directory D.99B.
                wr.WriteLine("UNH+" + mbl.CUSTNO + "+IFTMBF:D:99B:UN'");
                segmentcount++;

                // The document number comes from the bill's MBLNO when isbill is 1, and from the
                // booking's MBLNO otherwise.
                if (isbill != 1) { wr.WriteLine("BGM+335+" + mbl.MBLNO + "+" + filerole + "'"); }
                else { wr.WriteLine("BGM+335+" + billData.MBLNO + "+" + filerole + "'"); }
                segmentcount++;
                // The CTA segment is written and counted only when RECEIVEOP is non-empty.
                if (ftpset.RECEIVEOP != "")
                {
                    wr.WriteLine("CTA+IC+:" + ftpset.RECEIVEOP + "'");
                    segmentcount++;
                }
                // Qualifier 203 matches the twelve-digit yyyyMMddHHmm stamp.
                wr.WriteLine("DTM+137:" + System.DateTime.Now.ToString("yyyyMMddHHmm") + ":203'");
                segmentcount++;
                //Condition code
                if (mbl.SERVICE.ToUpper() == "DOOR-DOOR")
                {
                    wr.WriteLine("TSR+27+2'");
                }
                else if (mbl.SERVICE.ToUpper() == "DOOR-CY")
                {
                    wr.WriteLine("TSR+28+2'");
                }
                else if (mbl.SERVICE.ToUpper() == "CY-DOOR")
                {
                    wr.WriteLine("TSR+29+2'");
                }
                else if (mbl.SERVICE.ToUpper() == "CY-CY")
                {
                    wr.WriteLine("TSR+30+2'");
                }
                else
                {
                    wr.WriteLine("TSR+30+2'");
                }
                segmentcount++;
                //freight & prepaid or collect
                string aaa = "";
                // COLLECT is checked second, so it wins when BLFRT contains both words. When BLFRT
                // contains neither, the payment place stays empty.
                if (mbl.BLFRT.IndexOf("PREPAID") >= 0) aaa = mbl.PREPARDAT;
                if (mbl.BLFRT.IndexOf("COLLECT") >= 0) aaa = mbl.PAYABLEAT;

                if (isbill != 1)
                {
                    // Packages and kind are joined without a space, so 10 and "CARTONS" become
                    // "10CARTONS". Every CR/LF form in EDIREMARK is flattened to a space so the
                    // segment stays on one line.
                    wr.WriteLine("FTX+AAI+++" + mbl.BLFRT + " Payable at " + aaa + " " + mbl.SERVICE + " " + mbl.PKGS + mbl.KINDPKGS + " " + formatEdiStr(mbl.EDIREMARK.Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ")) + "'");
                }
                else
                {
                    wr.WriteLine("FTX+AAI+++" + mbl.BLFRT + " Payable at " + aaa + " " + billData.SERVICE + " " + billData.PKGS + billData.KINDPKGS + " " + formatEdiStr(mbl.EDIREMARK.Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ")) + "'");
                }
                segmentcount++;
                // The booking number always comes from mbl.MBLNO, even when BGM took the bill's
                // MBLNO.
                wr.WriteLine("RFF+BN:" + mbl.MBLNO + "'");//BOOKING NUMBER
                segmentcount++;
                wr.WriteLine("RFF+CT:" + mbl.CONTRACTNO + "'");//CONTRACT NUMBER
                segmentcount++;
                string voyageNo = "";
                // Keeps only the text after the first dot, so "VSL.123E" gives "123E". The length
                // argument is Length − index − 1, which runs to the end of the string.
                if (mbl.VOYNO.IndexOf(".") >= 0)
                    voyageNo = mbl.VOYNO.Substring(mbl.VOYNO.IndexOf(".") + 1, mbl.VOYNO.Length - (mbl.VOYNO.IndexOf(".")) - 1);
                else
                    voyageNo = mbl.VOYNO;
                wr.WriteLine("TDT+20+" + voyageNo + "+1++" + carrier + "+++:::" + mbl.VESSEL + "'");
                // The load port goes out twice, as LOC+9 and LOC+88, both with the MAERSK code
                // looked up by GetPortEDICode.
                wr.WriteLine("LOC+9+" + GetPortEDICode(mbl.PORTLOADID, "MAERSK") + ":139:6:" + mbl.PORTLOAD + "'");//启运港
                wr.WriteLine("LOC+88+" + GetPortEDICode(mbl.PORTLOADID, "MAERSK") + ":139:6:" + mbl.PORTLOAD + "'");//启运港
                wr.WriteLine("DTM+133:" + GetDateStr(mbl.ETD, "yyyyMMdd") + ":102'");//ETD
                wr.WriteLine("LOC+11+" + GetPortEDICode(mbl.PORTDISCHARGEID, "MAERSK") + ":139:6:" + mbl.PORTDISCHARGE + "'");//卸货港
                // Counts the five lines written just above: TDT, LOC+9, LOC+88, DTM+133 and
                // LOC+11.
                segmentcount += 5;
                if (mbl.DESTINATION != "") { wr.WriteLine("LOC+7+" + GetPortEDICode(mbl.DESTINATIONID, "MAERSK") + ":139:6:" + mbl.DESTINATION + "'"); segmentcount++; }
                // A SENDNAME over 35 characters is split after character 35 into two name
                // components. A 50-character name gives 35 + 15, and the second part is not
                // limited.
                if (ftpset.SENDNAME.Length > 35) { wr.WriteLine("NAD+BA+" + ftpset.SENDCOMPANYCODE + ":160:86++" + ftpset.SENDNAME.Substring(0, 35) + "+" + ftpset.SENDNAME.Substring(35) + "'"); }
                else { wr.WriteLine("NAD+BA+" + ftpset.SENDCOMPANYCODE + ":160:86++" + ftpset.SENDNAME + "'"); }
                segmentcount++;
                // This takes the first user row whose SHOWNAME matches mbl.OP. If no user matches,
                // the contact segments are left out.
                if (user.Tables[0].Rows.Count > 0)
                {
                    wr.WriteLine("CTA+IC+:" + user.Tables[0].Rows[0]["USERNAME"].ToString().Trim() + "'");
                    wr.WriteLine("COM+" + user.Tables[0].Rows[0]["OFFICEPHONE"].ToString().Trim() + ":TE'");//1ST PARTY 公司电话
                    wr.WriteLine("COM+" + user.Tables[0].Rows[0]["EMAIL1"].ToString().Trim() + ":EM'");//1ST PARTY公司邮箱
                    segmentcount += 3;
                }
                #endregion

                // When BYCOUNTRY is non-empty, the AMS party texts replace the booking's own texts
                // in the party blocks below. Its value also adds country-specific elements to the
                // consignee and notify segments.
                MsOpSeaeAms amsData = GetAmsData("BSNO='" + (mbl.BSNO ?? "").Replace("'", "''") + "'");

                #region Maersk:HEADADD
                //shipper====================================================================================================
                string ss = "";
                string sstemp = "";
                if (isbill != 1)
                {
                    if (amsData.BYCOUNTRY != "") ss = formatEdiStr(amsData.AMSSHIPPER);//查询AMS数据带出
                    else ss = formatEdiStr(mbl.SHIPPER);
                }
                else ss = formatEdiStr(billData.SHIPPER);

                // Piece 0 becomes the name element and piece 1 starts the address element. Pieces
                // 2–4 are appended with ':'. If there are more than five pieces, piece 4 is cut to
                // 34 characters and '*' is added, which makes 35. The cut-off text and pieces 5
                // and beyond go into sstemp, which starts with '*' and is written later as
                // FTX+AAA. If the list is empty, ss is written as it is.
                List<string> shipperList = formatlengthStr(ss, 35);
                if (shipperList.Count != 0)
                {
                    for (int i = 0; i < shipperList.Count; i++)
                    {
                        if (i == 0) ss = "NAD+CZ+++" + shipperList[0] + "+";
                        if (i == 1) ss += shipperList[i];
                        if (i == 2 || i == 3) ss += ":" + shipperList[i];
                        if (i >= 4 && shipperList.Count > 5)
                        {
                            if (i == 4)
                            {
                                if (shipperList[i].Length > 34)
                                {
                                    ss += ":" + shipperList[i].Substring(0, 34);
                                    sstemp = shipperList[i].Substring(34);
                                }
                                else ss += ":" + shipperList[i];
                                ss += "*";
                                sstemp = "*" + sstemp;
                            }
                            else if (i > 4)
                            {
                                sstemp = sstemp + " " + shipperList[i];
                            }
                        }
                        else if (i == 4) ss += ":" + shipperList[i];
                    }
                }
                wr.WriteLine(ss + "'");
                segmentcount++;

                //consignee====================================================================================================
                if (isbill != 1)
                {
                    if (amsData.BYCOUNTRY != "") ss = formatEdiStr(amsData.AMSCONSIGNEE);//查询AMS数据带出
                    else ss = formatEdiStr(mbl.CONSIGNEE);
                }
                else ss = formatEdiStr(billData.CONSIGNEE);

                // The same layout as the shipper block. Here piece 4 is cut to 33 characters plus
                // the two-character marker "**", which keeps that component at 35.
                List<string> consigneeList = formatlengthStr(ss, 35);
                string consigneetemp = "";
                if (consigneeList.Count != 0)
                {
                    for (int i = 0; i < consigneeList.Count; i++)
                    {
                        if (i == 0) ss = "NAD+CN+++" + consigneeList[0] + "+";
                        if (i == 1) ss += consigneeList[i];
                        if (i == 2 || i == 3) ss += ":" + consigneeList[i];
                        if (i >= 4 && consigneeList.Count > 5)
                        {
                            if (i == 4)
                            {
                                if (consigneeList[i].Length > 33)
                                {
                                    ss += ":" + consigneeList[i].Substring(0, 33);
                                    consigneetemp = consigneeList[i].Substring(33);
                                }
                                else ss += ":" + consigneeList[i];
                                ss += "**";
                                consigneetemp = "**" + consigneetemp;
                            }
                            else if (i > 4)
                            {
                                consigneetemp = consigneetemp + " " + consigneeList[i];
                            }
                        }
                        else if (i == 4) ss += ":" + consigneeList[i];
                    }
                }
                // USA appends the postcode. CANADA appends the postcode and "+CA". BRAZIL appends
                // the country and adds an RFF+GN tax segment, which is counted on its own line.
                // The NAD itself is counted once below for every branch.
                if (amsData.BYCOUNTRY == "USA")
                {
                    ss += "+++" + amsData.CONSIGNEEPOSTCODE;
                    wr.WriteLine(ss + "'");
                }
                else if (amsData.BYCOUNTRY == "CANADA")
                {
                    ss += "+++" + amsData.CONSIGNEEPOSTCODE + "+CA";
                    wr.WriteLine(ss + "'");
                }
                else if (amsData.BYCOUNTRY == "BRAZIL")
                {
                    ss += "++++" + amsData.CONSIGNEECOUNTRY;
                    wr.WriteLine(ss + "'");
                    wr.WriteLine("RFF+GN:" + amsData.CONSIGNEETAXNO + "'");
                    segmentcount++;
                }
                else
                {
                    wr.WriteLine(ss + "'");
                }
                segmentcount++;

                //notparty====================================================================================================
                if (isbill != 1)
                {
                    if (amsData.BYCOUNTRY != "") ss = formatEdiStr(amsData.AMSNOTIFYPARTY);//查询AMS数据带出
                    else ss = formatEdiStr(mbl.NOTIFYPARTY);
                }
                else ss = formatEdiStr(billData.NOTIFYPARTY);

                // Same layout again, with a 32-character cut and the three-character marker "***".
                List<string> notifyList = formatlengthStr(ss, 35);
                string notifytemp = "";
                if (notifyList.Count != 0)
                {
                    for (int i = 0; i < notifyList.Count; i++)
                    {
                        if (i == 0) ss = "NAD+NI+++" + notifyList[0] + "+";
                        if (i == 1) ss += notifyList[i];
                        if (i == 2 || i == 3) ss += ":" + notifyList[i];
                        if (i >= 4 && notifyList.Count > 5)
                        {
                            if (i == 4)
                            {
                                if (notifyList[i].Length > 32)
                                {
                                    ss += ":" + notifyList[i].Substring(0, 32);
                                    notifytemp = notifyList[i].Substring(32);
                                }
                                else { ss += ":" + notifyList[i]; }
                                ss += "***";
                                notifytemp = "***" + notifytemp;
                            }
                            else if (i > 4)
                            {
                                notifytemp = notifytemp + " " + notifyList[i];
                            }
                        }
                        else if (i == 4) ss += ":" + notifyList[i];
                    }
                }
                if (amsData.BYCOUNTRY == "USA")
                {
                    ss += "+++" + amsData.NOTIFYPARTYPOSTCODE;
                    wr.WriteLine(ss + "'");
                }
                else if (amsData.BYCOUNTRY == "BRAZIL")
                {
                    // For Brazil, the country element and the RFF+GN tax segment are each written
                    // only when their values are non-empty.
                    if (amsData.NOTIFYPARTYCOUNTRY != "") ss += "++++" + amsData.NOTIFYPARTYCOUNTRY;
                    wr.WriteLine(ss + "'");
                    if (amsData.NOTIFYPARTYTAXNO != "")
                    {
                        wr.WriteLine("RFF+GN:" + amsData.NOTIFYPARTYTAXNO + "'");
                        segmentcount++;
                    }
                }
                else
                {
                    wr.WriteLine(ss + "'");
                }
                segmentcount++;
                // Unlike the TSR choice, this match is case-sensitive. A lower-case service value
                // gets the door TSR code but no door contact segments.
                if (mbl.SERVICE == "DOOR-DOOR" || mbl.SERVICE == "DOOR-CY" || mbl.SERVICE == "CY-DOOR")
                {
                    wr.WriteLine("CTA+IC+:" + amsData.ATTN + "'");
                    wr.WriteLine("COM+" + amsData.ATTNTEL + ":TE'");
                    wr.WriteLine("COM+" + amsData.ATTNEMAIL + ":EM'");
                    segmentcount += 3;
                }

                // NAD+FW carries SENDCODE, while NAD+BA above carries SENDCOMPANYCODE. The name is
                // split the same way.
                if (ftpset.SENDNAME.Length > 35) { wr.WriteLine("NAD+FW+" + ftpset.SENDCODE + ":160:86++" + ftpset.SENDNAME.Substring(0, 35) + "+" + ftpset.SENDNAME.Substring(35) + "'"); }
                else { wr.WriteLine("NAD+FW+" + ftpset.SENDCODE + ":160:86++" + ftpset.SENDNAME + "'"); }
                segmentcount++;

                // P only when BLFRT contains PREPAID. Every other value, including one that names
                // neither term, gives C.
                if (mbl.BLFRT.IndexOf("PREPAID") >= 0) wr.WriteLine("CPI+4++P'");
                else wr.WriteLine("CPI+4++C'");
                segmentcount++;
                if (isbill != 1)
                {
                    // A single goods item is written. The package code from GetPackageEDICode is
                    // trimmed, and the original kind text follows it.
                    wr.WriteLine("GID+1+" + mbl.PKGS + ":" + GetPackageEDICode(mbl.KINDPKGS, "MAERSK").Trim() + "::6:" + mbl.KINDPKGS + "'");
                }
                else
                {
                    wr.WriteLine("GID+1+" + billData.PKGS + ":" + GetPackageEDICode(billData.KINDPKGS, "MAERSK").Trim() + "::6:" + billData.KINDPKGS + "'");
                }
                segmentcount++;

                if (isbill != 1) { ss = formatEdiStr(mbl.DESCRIPTION); }
                else ss = formatEdiStr(billData.DESCRIPTION);
                // LF becomes the split marker and CR becomes a space, so "ABC\r\nDEF" splits into
                // "ABC " and "DEF". A literal backslash in the text also starts a new line. Empty
                // pieces write no FTX and add nothing to the count.
                ss = ss.Replace("\n", "\\");
                ss = ss.Replace("\r", " ");
                string[] YHFcarties = ss.Split('\\');
                if (YHFcarties.Length != 0)
                {
                    for (int i = 0; i < YHFcarties.Length; i++)
                    {
                        if (YHFcarties[i] != "") { wr.WriteLine("FTX+AAA+++" + YHFcarties[i] + "'"); segmentcount++; }
                    }
                }
                // The overflow text from the three party blocks follows the description. Its
                // leading '*', '**' or '***' marker matches the one at the end of the cut NAD
                // component.
                if (sstemp != "") { wr.WriteLine("FTX+AAA+++" + sstemp + "'"); segmentcount++; }
                if (consigneetemp != "") { wr.WriteLine("FTX+AAA+++" + consigneetemp + "'"); segmentcount++; }
                if (notifytemp != "") { wr.WriteLine("FTX+AAA+++" + notifytemp + "'"); segmentcount++; }

                if (isbill != 1)
                {
                    // The values are rounded to three decimals, so 1234.56789 kg is written as
                    // 1234.568.
                    wr.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(mbl.KGS, 3) + "'");
                    wr.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(mbl.CBM, 3) + "'");
                }
                else
                {
                    wr.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(billData.KGS, 3) + "'");
                    wr.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(billData.CBM, 3) + "'");
                }
                segmentcount += 2;

                if (isbill != 1) { ss = formatEdiStr(mbl.MARKS); }
                else ss = formatEdiStr(billData.MARKS);
                ss = ss.Replace("\n", "\\");
                ss = ss.Replace("\r", " ");
                // Split the same way as the description, but empty pieces are kept, so each blank
                // line in MARKS still writes a counted PCI segment.
                string[] PCICarties = ss.Split('\\');  //多行唛头的处理方法!!!
                if (PCICarties.Length != 0)
                {
                    for (int i = 0; i < PCICarties.Length; i++)
                    {
                        wr.WriteLine("PCI++" + PCICarties[i] + "'");
                        segmentcount++;
                    }
                }

                //危险品
                if (mbl.CARGOID == "D")
                {
                    // Dangerous cargo adds DGS with class and UN number, then a hazard contact and
                    // its phone taken from the AMS attention fields.
                    wr.WriteLine("DGS+IMD+" + mbl.DCLASS + "+" + mbl.DUNNO + "'");
                    wr.WriteLine("CTA+HG+:" + amsData.ATTN + "'");
                    wr.WriteLine("COM+" + amsData.ATTNTEL + ":TE'");
                    segmentcount += 3;
                }
                #endregion

                #region Maersk:CONTAINER
                string aas;
                // Containers are looked up by the booking's BSNO, or by the bill's AS_ID when
                // isbill is 1.
                if (isbill != 1) aas = mbl.BSNO; else aas = billData.AS_ID;

                List<MsOpSeaeDetail> ctnlist = GetCtnSum("BSNO='" + (aas ?? "").Replace("'", "''") + "'");
                // Each returned row writes EQD with the MAERSK type code and EQN with CTNNUM. The
                // EQD's last element is 1 when ISCONTAINERSOC is true and 2 otherwise.
                foreach (MsOpSeaeDetail ctn in ctnlist)
                {
                    if (mbl.ISCONTAINERSOC)
                        wr.WriteLine("EQD+CN++" + GetCtnEDICode(ctn.CTNALL, "MAERSK") + "+1'");
                    else
                        wr.WriteLine("EQD+CN++" + GetCtnEDICode(ctn.CTNALL, "MAERSK") + "+2'");
                    wr.WriteLine("EQN+" + ctn.CTNNUM.ToString() + "'");
                    segmentcount += 2;
                    // Reefer rows add an MEA segment only when REEFERF is set, and always add TMP
                    // with TEMPSET in Celsius. Both are repeated for every container row.
                    if (mbl.CARGOID == "R")
                    {
                        if (mbl.REEFERF != "")
                        {
                            wr.WriteLine("MEA+AAE+AAS+CBM:" + mbl.REEFERF + "'");
                            segmentcount++;
                        }
                        wr.WriteLine("TMP+2+" + mbl.TEMPSET + ":CEL'");
                        segmentcount++;
                    }
                }
                #endregion
            }

            #region Maersk:TAILER
            // The UNT count is the running total of segments written for the last record in headData,
            // and it uses the last record's CUSTNO. UNH and UNT are included in it. Any new
            // WriteLine inside the loop must bump segmentcount, or the count will no longer match
            // the file.
            wr.WriteLine("UNT+" + segmentcount.ToString() + "+" + custno + "'");
            // The interchange count is headData.Count, one UNH/UNT pair per record, and UNZ repeats
            // the UNB reference.
            wr.WriteLine("UNZ+" + headData.Count.ToString() + "+" + unbref + "'");
            #endregion

            // Closing the writer flushes its buffered text. This must happen before the path is
            // returned, or a caller could read a file that is not complete.
            wr.Close();
            fs.Close();

            // The full path built at the top of the method is returned.
            return ediPath;
        }
    }
}
