/*
 * Writes a UN/EDIFACT IFTMBF (D.96B) booking file for a carrier from a list of sea orders, then
 * returns the file's path. The file starts with a single UNB header. Each order then gets its own
 * message from UNH to UNT. For each order the method pulls in extra data: the operator's user
 * record, the AMS data for the same BSNO, the container groups from GetCtnSum, and, when isbill is
 * 1, the bill record, which replaces the order for several fields. The counter UNt tallies the
 * segments of the current message so that UNT can state the count, and it is reset to zero after
 * every order.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using CalbeRo.MvcShipping.Models.FtpSet;
using CalbeRo.EntityDA;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    /// <summary>
    /// 功 能： 海运-订舱单-数据库类
    /// 之前功能类说明：---EdiMsOpSeae---
    /// </summary>
    public partial class MsOpSeaeDAL
    {
        //此文件生成被装箱数据,给OOCL
        public static string CreateEdiOOCL(List<MsOpSeae> headData, string usercode, string path, string mblno, string filerole, CodeFtpSet ftpset, int isbill, string filetype)
        {
            // The file name is mblno followed by "SO.txt", placed inside path. For example, path
            // "D:\edi" and mblno "ABC123" give "D:\edi\ABC123SO.txt". Any existing file with that
            // name is deleted first, so each call replaces it.
            string Filepath = path + "\\" + mblno + "SO.txt";
            if (System.IO.File.Exists(Filepath) == true)
            {
                System.IO.File.Delete(Filepath);
            }
            System.IO.FileStream fsSource = new System.IO.FileStream(Filepath, System.IO.FileMode.Create);
            System.IO.StreamWriter swSource = new System.IO.StreamWriter(fsSource, Encoding.Default);
            // UNt goes up by one for every segment written inside a message, from UNH through UNT
            // itself. UNB and UNZ are not counted.
            int UNt = 0;
            // amsno holds the current order's CUSTNO and becomes the UNT reference. This makes it
            // match the UNH reference of the same order.
            string amsno = "";
            // BillHead is only refilled when isbill is 1. Otherwise it stays a fresh object and
            // the order's own fields are used.
            MsOpSeaeBill BillHead = new MsOpSeaeBill();
            // One UNB opens the file, with the first order's CUSTNO as its reference. Each order
            // writes its own UNH and UNT, and one UNZ closes the file after the loop.
            string unbref = null;
            foreach (var item in headData)
            {
                T_ALL_DA Ws = new T_ALL_DA();
                // Single quotes in OP are doubled before the name is placed into the SQL text. The
                // first matching row supplies the booking contact.
                DataSet DsWsyLxr = Ws.GetAllSQL("select top 1 * from [user] as u INNER JOIN user_baseinfo as b on u.GID=b.USERID where [SHOWNAME]='" + item.OP.ToString().Replace("'", "''") + "'");
                amsno = item.CUSTNO;
                if (isbill == 1)
                {
                    // In bill mode, the bill for the same BSNO supplies MBLNO, CUSTNO, SHIPPER,
                    // CONSIGNEE, DESCRIPTION, KGS and CBM, plus the AS_ID used for the container
                    // lookup.
                    BillHead = GetBillData("BSNO='" + (item.BSNO ?? "").Replace("'", "''") + "'");
                }
                if (unbref == null)
                {
                    unbref = item.CUSTNO;
                    // The interchange header uses syntax UNOA version 2, the sender and receiver
                    // codes from ftpset, and the current time as yyMMdd:HHmm.
                    swSource.WriteLine("UNB+UNOA:2+" + ftpset.SENDCODE + ":ZZ+" + ftpset.RECEIVECODE + ":01+" + DateTime.Now.ToString("yyMMdd:HHmm") + "+" + item.CUSTNO + "'");
                }
                swSource.WriteLine("UNH+" + item.CUSTNO + "+IFTMBF:D:96B:UN'");
                UNt++;

                if (isbill != 1)
                {
                    // The document number is the order's MBLNO, or the bill's in bill mode.
                    // filerole is passed through unchanged as the message function.
                    swSource.WriteLine("BGM+335+" + item.MBLNO + "+" + filerole + "'");
                }
                else
                {
                    swSource.WriteLine("BGM+335+" + BillHead.MBLNO + "+" + filerole + "'");
                }
                UNt++;

                swSource.WriteLine("DTM+318:" + DateTime.Now.ToString("yyyyMMddHHmm") + ":204'");
                UNt++;
                // SERVICE is compared in upper case and mapped to a TSR code: DOOR-DOOR gives 27,
                // DOOR-CY 28, CY-DOOR 29 and CY-CY 30. Any other value also gets 30.
                if (item.SERVICE.ToUpper() == "DOOR-DOOR")
                {
                    swSource.WriteLine("TSR+27+3'");
                }
                else if (item.SERVICE.ToUpper() == "DOOR-CY")
                {
                    swSource.WriteLine("TSR+28+3'");
                }
                else if (item.SERVICE.ToUpper() == "CY-DOOR")
                {
                    swSource.WriteLine("TSR+29+3'");
                }
                else if (item.SERVICE.ToUpper() == "CY-CY")
                {
                    swSource.WriteLine("TSR+30+3'");
                }
                else
                {
                    swSource.WriteLine("TSR+30+3'");
                }
                UNt++;
                string[] remarkArr;
                string remark;
                // Line feeds become backslash separators and carriage returns become spaces before
                // the split. For example, "A\r\nB" becomes "A \B" and yields the two lines "A "
                // and "B".
                remark = formatEdiStr(formatEdiStr(item.EDIREMARK));
                remark = remark.Replace("\n", "\\");
                remark = remark.Replace("\r", " ");
                remarkArr = remark.Split('\\');
                // Split returns at least one element, so an empty remark still writes one
                // FTX+AAA+++' line.
                if (remarkArr.Length > 0)
                {
                    var num = remarkArr.Length;
                    // At most five remark lines are written. A seven-line remark writes only its
                    // first five.
                    if (remarkArr.Length > 5) { num = 5; }
                    for (int i = 0; i < num; i++)
                    {
                        swSource.WriteLine("FTX+AAA+++" + remarkArr[i] + "'");
                        UNt++;
                    }

                }

                // The three references carry the booking number (CUSTNO), the bill number (MBLNO)
                // and CONTRACTNO. The first two come from the bill in bill mode, but the contract
                // always comes from the order.
                if (isbill != 1)
                    swSource.WriteLine("RFF+BN:" + item.CUSTNO + "'");
                else
                    swSource.WriteLine("RFF+BN:" + BillHead.CUSTNO + "'");
                UNt++;
                if (isbill != 1)
                    swSource.WriteLine("RFF+BM:" + item.MBLNO + "'");
                else
                    swSource.WriteLine("RFF+BM:" + BillHead.MBLNO + "'");
                UNt++;
                swSource.WriteLine("RFF+CT:" + item.CONTRACTNO + "'");
                UNt++;

                string str_VoyDEp;
                // Only the text after the first dot of VOYNO is sent as the voyage. For example,
                // "V1.023E" gives "023E", and a VOYNO without a dot is sent whole.
                if (item.VOYNO.IndexOf(".") >= 0)
                    str_VoyDEp = item.VOYNO.Substring(item.VOYNO.IndexOf(".") + 1, item.VOYNO.Length - item.VOYNO.IndexOf(".") - 1);
                else
                    str_VoyDEp = item.VOYNO;
                // The transport segment carries the carrier code OOLU with code list 182, and the
                // vessel name in its last component.
                swSource.WriteLine("TDT+20+" + str_VoyDEp + "+1++OOLU::182+++:::" + item.VESSEL + "'");
                UNt++;
                // The load port's EDI code comes from GetPortEDICode for PORTLOADID, followed by
                // the port name.
                swSource.WriteLine("LOC+9+" + GetPortEDICode(item.PORTLOADID,"OOCL") + ":139:6:" + item.PORTLOAD + "'");
                UNt++;
                swSource.WriteLine("DTM+133:" + GetDateStr(item.ETD, "yyyyMMdd") + ":102'");
                UNt++;
                swSource.WriteLine("NAD+CA+OOLU'");
                UNt++;
                // The AMS data for the same BSNO is used later for the AMS shipper and consignee
                // (when BYCOUNTRY is not empty), for the ATTN contact and for the door addresses.
                MsOpSeaeAms Amsdata = GetAmsData("BSNO='" + (item.BSNO ?? "").Replace("'", "''") + "'");
                string shperStr = "";
                List<string> strAdd;
                if (isbill != 1)
                {
                    if (Amsdata.BYCOUNTRY != "")
                        remark = formatEdiStr(Amsdata.AMSSHIPPER);
                    else
                        remark = formatEdiStr(item.SHIPPER);
                }
                else { remark = formatEdiStr(BillHead.SHIPPER); }
                // The shipper text is split by formatlengthStr with a width of 35, and the pieces
                // are placed into the NAD+BK name and address components.
                strAdd = formatlengthStr(remark, 35);
                string nadBk = remark;
                // Piece 0 follows "NAD+BK+++" and ends with "+". Piece 1 is appended directly
                // after it, and pieces 2 to 4 are each prefixed with ":". For example, three
                // pieces p0, p1 and p2 give "NAD+BK+++p0+p1:p2". Pieces beyond the fifth are not
                // put in the segment.
                if (strAdd.Count > 0)
                {
                    for (int i = 0; i < strAdd.Count; i++)
                    {
                        if (i == 0) nadBk = "NAD+BK+++" + strAdd[0] + "+";
                        if (i == 1) nadBk += strAdd[i];
                        if (i == 2 || i == 3) nadBk += ":" + strAdd[i];
                        // When there are more than five pieces, piece 4 is cut to 34 characters
                        // and a "*" is appended. Its cut-off tail and every later piece go into
                        // shperStr, which starts with "*". For example, a 35-character piece 4
                        // plus a piece 5 give shperStr "*" + last char + " " + piece5.
                        if (i >= 4 && strAdd.Count > 5)
                        {
                            if (i == 4)
                            {
                                if (strAdd[i].Length > 34)
                                {
                                    nadBk += ":" + strAdd[i].Substring(0, 34);
                                    shperStr = strAdd[i].Substring(34);
                                }
                                else
                                    nadBk += ":" + strAdd[i];
                                nadBk += "*";
                                shperStr = "*" + shperStr;
                            }
                            else if (i > 4)
                            {
                                shperStr = shperStr + " " + strAdd[i];
                            }

                        }
                        else if (i == 4)
                        {
                            nadBk += ":" + strAdd[i];
                        }
                    }
                }
                swSource.WriteLine(nadBk + "'");
                UNt++;
                // The booking contact is the first user whose SHOWNAME equals the order's OP.
                // If no user matches, the contact segments are left out.
                if (DsWsyLxr.Tables[0].Rows.Count > 0)
                {
                    swSource.WriteLine("CTA+BK+:" + DsWsyLxr.Tables[0].Rows[0]["USERNAME"].ToString().Trim() + "'");
                    swSource.WriteLine("COM+" + DsWsyLxr.Tables[0].Rows[0]["OFFICEPHONE"].ToString().Trim() + ":TE'");
                    swSource.WriteLine("COM+" + DsWsyLxr.Tables[0].Rows[0]["EMAIL1"].ToString().Trim() + ":EM'");
                    UNt += 3;
                }
                swSource.WriteLine("GID+1'");
                UNt++;
                swSource.WriteLine("HAN+OSB'");
                UNt++;
                // Reefer cargo (CARGOID "R") gets a TMP segment with TEMPSET in CEL for TEMPID "C"
                // or FAH for "F". Any other TEMPID writes no TMP.
                if (item.CARGOID == "R")
                {
                    if (item.TEMPID.Trim() == "C")
                    {
                        swSource.WriteLine("TMP+2+" + item.TEMPSET + ":CEL'");
                        UNt++;
                    }
                    else if (item.TEMPID.Trim() == "F")
                    {
                        swSource.WriteLine("TMP+2+" + item.TEMPSET + ":FAH'");
                        UNt++;
                    }
                }
                // Unlike EDIREMARK, every description line is written, with no five-line limit.
                if (isbill != 1)
                {
                    remark = formatEdiStr(item.DESCRIPTION);
                }
                else remark = formatEdiStr(BillHead.DESCRIPTION);
                remark = remark.Replace("\n", "\\");
                remark = remark.Replace("\r", " ");
                remarkArr = remark.Split('\\');
                if (remarkArr.Length > 0)
                {
                    for (int i = 0; i < remarkArr.Length; i++)
                    {
                        swSource.WriteLine("FTX+AAA+++" + remarkArr[i] + "'");
                        UNt++;
                    }

                }
                // The shipper text that did not fit in NAD+BK is sent as one more free-text line
                // after the description.
                if (shperStr != "")
                {
                    swSource.WriteLine("FTX+AAA+++" + shperStr + "'");
                    UNt++;
                }

                // CARGOID "R" gives GDS 14. Otherwise TEMPID decides: "D" gives 11, "O" gives 10,
                // and anything else gives 12.
                if (item.CARGOID == "R")
                {
                    swSource.WriteLine("GDS+14'");
                    UNt++;
                }
                else if (item.TEMPID.Trim() == "D")
                {
                    swSource.WriteLine("GDS+11'");
                    UNt++;
                }
                else if (item.TEMPID.Trim() == "O")
                {
                    swSource.WriteLine("GDS+10'");
                    UNt++;
                }
                else{
                    swSource.WriteLine("GDS+12'");
                    UNt++;
                }
                if (isbill != 1)
                {
                    // Weight and volume are rounded to three decimals. For example, 12.34567
                    // becomes 12.346.
                    swSource.WriteLine("MEA+WT+G+KGM:" + Math.Round(item.KGS, 3) + "'");
                    swSource.WriteLine("MEA+VOL+AAS+CBM:" + Math.Round(item.CBM, 3) + "'");
                }
                else
                {
                    swSource.WriteLine("MEA+WT+G+KGM:" + Math.Round(BillHead.KGS, 3) + "'");
                    swSource.WriteLine("MEA+VOL+AAS+CBM:" + Math.Round(BillHead.CBM, 3) + "'");
                }
                UNt += 2;

                // Dangerous cargo (CARGOID "D") adds the UN number and class, plus a hazard
                // contact taken from the AMS ATTN and ATTNTEL.
                if (item.CARGOID == "D")
                {
                    swSource.WriteLine("DGS+IMD+" + item.DUNNO + "+++" + item.DCLASS + "'");
                    swSource.WriteLine("CTA+HG+:" + Amsdata.ATTN + "'");
                    swSource.WriteLine("COM+" + Amsdata.ATTNTEL + ":TE'");
                    UNt += 3;
                }

                string BsSql;
                List<MsOpSeaeDetail> list = new List<MsOpSeaeDetail>();
                if (isbill != 1)
                    BsSql = item.BSNO;
                else
                    BsSql = BillHead.AS_ID;
                // Containers are grouped by GetCtnSum. The key is the order's BSNO, or the bill's
                // AS_ID in bill mode, with quotes doubled.
                list = GetCtnSum("BSNO='" + (BsSql ?? "").Replace("'", "''") + "'");
                foreach (MsOpSeaeDetail detailitem in list)
                {
                    // Each group writes its EDI type from CTNALL and its count from CTNNUM. The
                    // weight written is the order's total KGS, repeated for every group, and it is
                    // taken from the order even in bill mode.
                    swSource.WriteLine("EQD+CN++" + GetCtnEDICode(detailitem.CTNALL,"OOCL") + "'");
                    swSource.WriteLine("EQN+" + detailitem.CTNNUM.ToString() + "'");
                    swSource.WriteLine("MEA+WT+G+KGM:" + Math.Round(item.KGS, 3) + "'");
                    UNt += 3;
                    // The door-party segments sit inside the container loop, so they are repeated
                    // once per container group. In these NAD segments, every piece from index 2 on
                    // is joined with ":", with no five-piece limit.
                    if (item.SERVICE.ToUpper() == "DOOR-DOOR")
                    {
                        if (isbill != 1)
                        {
                            remark = formatINTTREdiStr(item.SHIPPER);
                        }
                        else remark = formatINTTREdiStr(BillHead.SHIPPER);
                        strAdd = formatlengthStr(remark, 35);
                        string nadSf = remark;
                        if (strAdd.Count > 0)
                        {
                            for (int i = 0; i < strAdd.Count; i++)
                            {
                                if (i == 0) nadSf = "NAD+SF+++" + strAdd[0] + "+";
                                if (i == 1) nadSf += strAdd[i];
                                if (i >= 2) nadSf += ":" + strAdd[i];
                            }
                        }

                        swSource.WriteLine(nadSf + "'");
                        swSource.WriteLine("DTM+201:" + GetDateStr(item.ETD, "yyyyMMdd") + ":102'");
                        swSource.WriteLine("CTA+BK+:" + Amsdata.ATTN + "'");
                        swSource.WriteLine("COM+" + Amsdata.ATTNTEL + ":TE'");
                        UNt += 4;
                        //consignee
                        if (isbill != 1)
                        {
                            if (Amsdata.BYCOUNTRY != "")
                                remark = formatINTTREdiStr(Amsdata.AMSCONSIGNEE);
                            else
                                remark = formatINTTREdiStr(item.CONSIGNEE);
                            // If the consignee text contains "TO ORDER" or "SAME AS" (in any
                            // case), the notify party is used instead. This takes the AMS one when
                            // BYCOUNTRY is set. Otherwise the consignee text is kept.
                            if (remark.ToUpper().IndexOf("TO ORDER") >= 0 || remark.ToUpper().IndexOf("SAME AS") >= 0)
                                if (Amsdata.BYCOUNTRY != "")
                                    remark = formatINTTREdiStr(Amsdata.AMSNOTIFYPARTY);
                                else
                                    remark = formatINTTREdiStr(item.NOTIFYPARTY);
                        }
                        else remark = formatINTTREdiStr(BillHead.CONSIGNEE);
                        strAdd = formatlengthStr(remark, 35);
                        string nadSt = remark;
                        if (strAdd.Count > 0)
                        {
                            for (int i = 0; i < strAdd.Count; i++)
                            {
                                if (i == 0) nadSt = "NAD+ST+++" + strAdd[0] + "+";
                                if (i == 1) nadSt += strAdd[i];
                                if (i >= 2) nadSt += ":" + strAdd[i];
                            }
                        }

                        swSource.WriteLine(nadSt + "'");
                        swSource.WriteLine("DTM+201:" + GetDateStr(item.ETD, "yyyyMMdd") + ":102'");
                        swSource.WriteLine("CTA+BK+:" + Amsdata.ATTN + "'");
                        swSource.WriteLine("COM+" + Amsdata.ATTNTEL + ":TE'");
                        UNt += 4;
                    }
                    if (item.SERVICE.ToUpper() == "DOOR-CY")
                    {
                        // For DOOR-CY, the ship-from party is built from the AMS ATTNADDR instead
                        // of the shipper.
                        remark = formatINTTREdiStr(Amsdata.ATTNADDR);
                        strAdd = formatlengthStr(remark, 35);
                        string nadSf = remark;
                        if (strAdd.Count > 0)
                        {
                            for (int i = 0; i < strAdd.Count; i++)
                            {
                                if (i == 0) nadSf = "NAD+SF+++" + strAdd[0] + "+";
                                if (i == 1) nadSf += strAdd[i];
                                if (i >= 2) nadSf += ":" + strAdd[i];
                            }
                        }

                        swSource.WriteLine(nadSf + "'");
                        swSource.WriteLine("DTM+201:" + GetDateStr(item.ETD, "yyyyMMdd") + ":102'");
                        swSource.WriteLine("CTA+BK+:" + Amsdata.ATTN + "'");
                        swSource.WriteLine("COM+" + Amsdata.ATTNTEL + ":TE'");
                        UNt += 4;
                    }
                    if (item.SERVICE.ToUpper() == "CY-DOOR")
                    {
                        //consignee
                        remark = formatINTTREdiStr(Amsdata.DOORADDR);
                        strAdd = formatlengthStr(remark, 35);
                        string nadSt = remark;
                        if (strAdd.Count > 0)
                        {
                            for (int i = 0; i < strAdd.Count; i++)
                            {
                                if (i == 0) nadSt = "NAD+ST+++" + strAdd[0] + "+";
                                if (i == 1) nadSt += strAdd[i];
                                if (i >= 2) nadSt += ":" + strAdd[i];
                            }
                        }

                        swSource.WriteLine(nadSt + "'");
                        swSource.WriteLine("DTM+201:" + GetDateStr(item.ETD, "yyyyMMdd") + ":102'");
                        swSource.WriteLine("CTA+BK+:" + Amsdata.ATTN + "'");
                        swSource.WriteLine("COM+" + Amsdata.ATTNTEL + ":TE'");
                        UNt += 4;
                    }
                }

                // This increment counts the UNT segment itself; each order's message ends with its
                // own UNT, whose reference repeats the one in UNH.
                UNt++;
                swSource.WriteLine("UNT+" + UNt.ToString() + "+" + amsno + "'");
                // The counter is reset so that the next order's message counts from its own UNH.
                UNt = 0;
            }
            // The UNZ count is the number of orders, and the reference repeats the UNB's.
            swSource.WriteLine("UNZ+" + headData.Count.ToString() + "+" + unbref + "'");
            // Closing the writer flushes its buffered text before the underlying stream is closed.
            swSource.Close();
            fsSource.Close();
            return Filepath;
        }
    }
}
