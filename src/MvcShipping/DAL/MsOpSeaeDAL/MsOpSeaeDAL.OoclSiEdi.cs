/*
 * Writes a text file of EDIFACT IFTMIN messages, one message per booking in headData, framed by a
 * single UNB and UNZ pair, and returns the file's full path. For each booking it reads the
 * operator's user record and the AMS record. When isbill is 1 it also reads the bill record, which
 * then supplies the bill number, parties, goods figures and the key for container rows. Port,
 * package, party and container codes go through the EDI-type lookups with the type OOCL. iLine
 * counts the segments of the current message for its UNT, so every segment written between UNH and
 * UNT must bump it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.DataAccess;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        //创建051报文_OOCL
        public static string CreateEdiOOCLSI(List<MsOpSeae> headData, string usercode, string path, string mblno, string filerole, CalbeRo.MvcShipping.Models.FtpSet.CodeFtpSet ftpset, int isbill, string filetype)
        {
            // The file name is built from the bill number inside path. An existing file with that
            // name is deleted and replaced.
            string MyFilename = path + "\\" + mblno + "SI.txt";
            string MyBaseDir = Path.GetFullPath(path + "\\");
            // Both paths are resolved, and the file must stay under the base directory, compared
            // without regard to case. An mblno such as "..\x" resolves outside path and throws
            // before anything is written.
            if (!Path.GetFullPath(MyFilename).StartsWith(MyBaseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The bill number does not form a valid file name.", "mblno");
            }
            if (System.IO.File.Exists(MyFilename))
            {

                System.IO.File.Delete(MyFilename);
            }
            System.IO.FileStream MyStream1 = new System.IO.FileStream(MyFilename, System.IO.FileMode.Create);
            // Encoding.Default writes with the machine's ANSI code page, so the bytes in the file
            // depend on the server's settings.
            System.IO.StreamWriter MySw1 = new System.IO.StreamWriter(MyStream1, System.Text.Encoding.Default);
            // Counts the segments of the message being written. UNB and UNZ are outside any
            // message and are never counted.
            int iLine = 0;
            MsOpSeaeBill headAnotherData = new MsOpSeaeBill();
            string refno = "";
            // One UNB opens the file, with the first booking's CUSTNO as its reference; each
            // booking writes its own UNH and UNT, and one UNZ closes the file after the loop.
            string unbref = null;
            foreach (MsOpSeae headdate in headData)
            {
                EntityDA.T_ALL_DA AllDa = new EntityDA.T_ALL_DA();
                // Finds the operator by display name, with single quotes doubled for the SQL
                // literal. The first row feeds the CTA and COM contact segments further down; when
                // no user matches, those segments are left out.
                DataSet MyDataSet = AllDa.GetAllSQL("select top 1 * from [user] as u INNER JOIN user_baseinfo as b on u.GID=b.USERID where [SHOWNAME]='" + headdate.OP.ToString().Replace("'", "''") + "'");
                refno = headdate.CUSTNO;
                // The AMS record's BYCOUNTRY drives the country-specific output below. Without a
                // bill, a non-empty value switches the parties to the AMS texts, and USA, CANADA
                // and BRAZIL add their own elements or segments.
                MsOpSeaeAms AmsData = GetAmsData("BSNO='" + headdate.BSNO + "'");
                // Only with isbill 1 is the bill record loaded. Every read of headAnotherData
                // below sits behind the same isbill check, so otherwise it stays an empty bill.
                if (isbill==1) headAnotherData = GetBillData("BSNO='"+headdate.BSNO+"'");
                //提单头
                if (unbref == null)
                {
                    unbref = headdate.CUSTNO;
                    MySw1.WriteLine("UNB+UNOA:1+" + ftpset.SENDCODE + "+" + ftpset.RECEIVECODE + ":01+" + System.DateTime.Now.ToString("yyMMdd:HHmm") + "+" + headdate.CUSTNO + "'");
                }
                MySw1.WriteLine("UNH+" + headdate.CUSTNO + "+IFTMIN:D:96B:UN'");
                // UNH is the first counted segment, so iLine is 1 at this point.
                iLine++;
                if (isbill != 1)
                {
                    MySw1.WriteLine("BGM+340+" + headdate.MBLNO + "+" + filerole + "'");
                }
                else
                {
                    MySw1.WriteLine("BGM+340+" + headAnotherData.MBLNO + "+" + filerole + "'");
                }
                iLine++;
                MySw1.WriteLine("DTM+182:" + System.DateTime.Now.ToString("yyyyMMddHHmm") + ":204'");
                iLine++;
                // SERVICE is compared in upper case. DOOR-DOOR, DOOR-CY, CY-DOOR and CY-CY give 27
                // to 30 in that order, and any other value falls back to 30, the same as CY-CY.
                // SERVICE must not be null, since ToUpper is called on it.
                if (headdate.SERVICE.ToUpper() == "DOOR-DOOR")
                {
                    MySw1.WriteLine("TSR+27+2'");
                }
                else if (headdate.SERVICE.ToUpper() == "DOOR-CY")
                {
                    MySw1.WriteLine("TSR+28+2'");
                }
                else if (headdate.SERVICE.ToUpper() == "CY-DOOR")
                {
                    MySw1.WriteLine("TSR+29+2'");
                }
                else if (headdate.SERVICE.ToUpper() == "CY-CY")
                {
                    MySw1.WriteLine("TSR+30+2'");
                }
                else
                {
                    MySw1.WriteLine("TSR+30+2'");
                }
                iLine++;

                string remark = "";
                remark = formatEdiStr(formatEdiStr(headdate.EDIREMARK));
                // Line feeds become backslashes so that one Split gives one piece per line, and
                // carriage returns become spaces. For example, "A\r\nB" becomes "A \B" and splits
                // into "A " and "B". A backslash already in the text splits as well.
                remark = remark.Replace("\n", "\\");
                remark = remark.Replace("\r", " ");

                string[] sremark = remark.Split('\\');
                if (sremark.Length > 0)
                {
                    int imax = sremark.Length;
                    // Only the first five pieces are examined, and empty ones are skipped, so at
                    // most five FTX+AAS lines appear.
                    if (sremark.Length > 5)
                    {
                        imax = 5;
                    }
                    for (int i = 0; i < imax; i++)
                    {
                        if (sremark[i] != "")
                        {
                            MySw1.WriteLine("FTX+AAS+++" + sremark[i] + "'");
                            iLine++;
                        }
                    }
                }

                //正副本
                // Counts the UNT that closes this booking's message.
                iLine++;
                string iNumber = "";
                // 正本 and any unknown ISSUETYPE both give 705, 副本 gives 707, and 海运单 or WAYBILL
                // gives 710.
                if (headdate.ISSUETYPE == "正本")
                {
                    iNumber = "705";
                }
                else if (headdate.ISSUETYPE == "副本")
                {
                    iNumber = "707";
                }
                else if (headdate.ISSUETYPE == "海运单" || headdate.ISSUETYPE == "WAYBILL")
                {
                    iNumber = "710";
                }
                else
                {
                    iNumber = "705";
                }
                MySw1.WriteLine("DOC+" + iNumber + "++EI+" + GetBillNum( headdate.NOBILL) + "'");
                iLine++;
                // Only the exact text FREIGHT COLLECT selects the payable-at place. Every other
                // BLFRT, including values that merely contain COLLECT, uses the prepaid-at place.
                // The code is looked up by English port name and may come back empty, leaving only
                // the name.
                if (headdate.BLFRT == "FREIGHT COLLECT")
                {
                    MySw1.WriteLine("LOC+106+" + GetPortEDICodeByEname(headdate.PAYABLEAT,"OOCL") + "::6:" + headdate.PAYABLEAT + "'");
                }
                else
                {
                    MySw1.WriteLine("LOC+106+" + GetPortEDICodeByEname(headdate.PREPARDAT, "OOCL") + "::6:" + headdate.PREPARDAT + "'");
                }
                iLine++;
                // ISSUEPLACEID is already a port code, so only the OOCL mapping is tried; without
                // one, the id itself is written.
                MySw1.WriteLine("LOC+73+" + GetPortEDICode(headdate.ISSUEPLACEID,"OOCL") + "::6:" + headdate.ISSUEPLACE + "'");
                iLine++;
                string mbl = "";
                // With isbill 1 the bill record's MBLNO goes into BGM, BN and BM, while RFF+SI
                // below always uses the booking's MBLNO.
                if (isbill == 1) mbl = headAnotherData.MBLNO;
                else mbl = headdate.MBLNO;
                MySw1.WriteLine("RFF+BN:" + mbl + "'");
                iLine++;
                //提单号
                MySw1.WriteLine("RFF+BM:" + mbl + "'");
                iLine++;
                MySw1.WriteLine("RFF+SI:" + headdate.MBLNO + "'");
                iLine++;
                if (AmsData.BYCOUNTRY == "USA")
                {
                    MySw1.WriteLine("RFF+TS:" + AmsData.ITNCODE + "'");
                    iLine++;
                }

                //运费类型
                if (headdate.BLFRT.IndexOf("PREPAID") >= 0)
                {
                    // PREPAID is tested before COLLECT, so a BLFRT containing both gives P, and
                    // one containing neither gives B.
                    MySw1.WriteLine("CPI+4++P'");
                }
                else if (headdate.BLFRT.IndexOf("COLLECT") >= 0)
                {
                    MySw1.WriteLine("CPI+4++C'");
                }
                else
                {
                    MySw1.WriteLine("CPI+4++B'");
                }
                iLine++;
                //船名航次
                string voyno = "";
                if (headdate.VOYNO.IndexOf(".") >= 0)
                {
                    // Only the text after the first dot is sent: "ABC.123W" gives "123W". A VOYNO
                    // without a dot is sent whole.
                    voyno = headdate.VOYNO.Substring(headdate.VOYNO.IndexOf(".") + 1, headdate.VOYNO.Length - headdate.VOYNO.IndexOf(".") - 1);
                }
                else
                {
                    voyno = headdate.VOYNO;
                }
                // TDT and the four LOC segments after it are not counted one by one; all five are
                // added to iLine together after the last LOC.
                MySw1.WriteLine("TDT+20+" + voyno + "+1++OOLU:172:182:OOCL+++:::" + headdate.VESSEL + "'");
                //目的港
                MySw1.WriteLine("LOC+7+" + GetPortEDICode(headdate.DESTINATIONID, "OOCL") + ":139:6:" + headdate.DESTINATION + "'");
                //起运港
                MySw1.WriteLine("LOC+9+" + GetPortEDICode(headdate.PORTLOADID, "OOCL") + ":139:6:" + headdate.PORTLOAD + "'");
                //卸货港
                MySw1.WriteLine("LOC+11+" + GetPortEDICode(headdate.PORTDISCHARGEID, "OOCL") + ":139:6:" + headdate.PORTDISCHARGE + "'");
                // LOC+88 repeats the port-of-loading code and name from LOC+9.
                MySw1.WriteLine("LOC+88+" + GetPortEDICode(headdate.PORTLOADID, "OOCL") + ":139:6:" + headdate.PORTLOAD + "'");
                iLine = iLine + 5;
                MySw1.WriteLine("NAD+CA+OOLU'");
                iLine++;
                // A sender name longer than 35 characters is split into its first 35 characters
                // and the rest as the next element. A 50-character name gives 35 and 15, and the
                // remainder is not split again.
                if (ftpset.SENDNAME.Length > 35)
                {
                    MySw1.WriteLine("NAD+FW+" + ftpset.SENDCOMPANYCODE + ":160:86++" + ftpset.SENDNAME.Substring(0, 35) + "+" + ftpset.SENDNAME.Substring(35) + "'");
                }
                else
                {
                    MySw1.WriteLine("NAD+FW+" + ftpset.SENDCOMPANYCODE + ":160:86++" + ftpset.SENDNAME + "'");
                }
                iLine++;
                //发货人&&收货人&&通知人
                string Extend = "";
                string sender = "";
                if (!(isbill == 1))
                {
                    if (AmsData.BYCOUNTRY != "") sender = formatEdiStr(AmsData.AMSSHIPPER);
                    else sender = formatEdiStr(headdate.SHIPPER);
                }
                else sender = formatEdiStr(headAnotherData.SHIPPER);
                // The pieces from formatlengthStr at width 35 are packed into one NAD. Piece 0 is
                // followed by a colon, piece 1 is appended right after it, and pieces 2 and 3 each
                // get a leading colon. If the list is empty, the line written is the formatted
                // text itself, with no NAD prefix.
                List<string> iSend = formatlengthStr(sender,35);
                if (iSend.Count > 0)
                {
                    for (int i = 0; i < iSend.Count; i++)
                    {
                        if (i == 0) sender = "NAD+CZ++" + iSend[0] + ":";
                        if (i == 1) sender = sender + iSend[i];
                        if (i==2 || i==3) sender = sender + ":" + iSend[i];
                        // A fifth piece goes straight onto the NAD only when there are exactly
                        // five. With more, it is cut at 34 characters, the NAD ends with "*", and
                        // Extend collects "*" plus the cut-off rest plus every later piece joined
                        // by spaces. With seven pieces, pieces 5 and 6 land in Extend.
                        if (i>=4 && iSend.Count >5 )
                        {
                            if (i == 4)
                            {
                                if (iSend[i].Length > 34)
                                {
                                    sender = sender + ":" + iSend[i].Substring(0,34);
                                    Extend = iSend[i].Substring(34);
                                }
                                else sender = sender + ":" + iSend[i];
                                sender = sender + "*";
                                Extend = "*" + Extend;
                            }
                            else if (i > 4)
                            {
                                Extend = Extend + " " + iSend[i];
                            }
                        }
                        else if (i == 4) sender = sender + ":" + iSend[i];
                    }
                }
                MySw1.WriteLine(sender + "'");
                iLine++;
                string receiver = "";
                if (!(isbill == 1))
                {
                    if (AmsData.BYCOUNTRY != "") receiver = formatEdiStr(AmsData.AMSCONSIGNEE);
                    else receiver = formatEdiStr(headdate.CONSIGNEE);
                }
                else receiver = formatEdiStr(headAnotherData.CONSIGNEE);
                // The same packing is used for the consignee, but the cut is at 33 with the marker
                // "**". The notify party cuts at 32 with "***". In each case the cut length plus
                // the marker length is 35.
                List<string> iRecvier = formatlengthStr(receiver, 35);
                string Extend2 = "";
                if (iRecvier.Count > 0)
                {
                    for (int i = 0; i < iRecvier.Count; i++)
                    {
                        if (i == 0) receiver = "NAD+CN++" + iRecvier[0] + ":";
                        if (i == 1) receiver = receiver + iRecvier[i];
                        if (i == 2 || i == 3) receiver = receiver + ":" + iRecvier[i];
                        if (i >= 4 && iRecvier.Count > 5)
                        {
                            if (i == 4)
                            {
                                if (iRecvier[i].Length > 33)
                                {
                                    receiver = receiver + ":" + iRecvier[i].Substring(0, 33);
                                    Extend2 = iRecvier[i].Substring(33);
                                }
                                else receiver = receiver + ":" + iRecvier[i];
                                receiver = receiver + "**";
                                Extend2 = "**" + Extend2;
                            }
                            else if (i > 4)
                            {
                                Extend2 = Extend2 + " " + iRecvier[i];
                            }
                        }
                        else if (i == 4) receiver = receiver + ":" + iRecvier[i];
                    }
                }
                //控制州和邮政编码
                if (AmsData.BYCOUNTRY == "USA")
                {
                    // USA appends the postal code after three plus signs, and CANADA adds CA after
                    // it. BRAZIL places the country after four plus signs and writes the tax
                    // number as its own RFF+GN, counted separately. The NAD itself is counted
                    // once, after this branch.
                    receiver = receiver + "+++" + AmsData.CONSIGNEEPOSTCODE;
                    MySw1.WriteLine(receiver + "'");
                }
                else if (AmsData.BYCOUNTRY == "CANADA")
                {
                    receiver = receiver + "+++" + AmsData.CONSIGNEEPOSTCODE + "+CA";
                    MySw1.WriteLine(receiver + "'");
                }
                else if (AmsData.BYCOUNTRY == "BRAZIL")
                {
                    receiver = receiver + "++++" + AmsData.CONSIGNEECOUNTRY;
                    MySw1.WriteLine(receiver + "'");

                    MySw1.WriteLine("RFF+GN:" + AmsData.CONSIGNEETAXNO + "'");
                    iLine++;
                }
                else MySw1.WriteLine(receiver+"'");
                iLine++;
                string nopty = "";
                if (!(isbill == 1))
                {
                    if (AmsData.BYCOUNTRY != "") nopty = formatEdiStr(AmsData.AMSNOTIFYPARTY);
                    else nopty = formatEdiStr(headdate.NOTIFYPARTY);
                }
                else nopty = formatEdiStr(headAnotherData.NOTIFYPARTY);
                List<string> iNotif = formatlengthStr(nopty, 35);
                string Extend3 = "";
                if (iNotif.Count > 0)
                {
                    for (int i = 0; i < iNotif.Count; i++)
                    {
                        if (i == 0) nopty = "NAD+N1++" + iNotif[0] + ":";
                        if (i == 1) nopty = nopty + iNotif[i];
                        if (i == 2 || i == 3) nopty = nopty + ":" + iNotif[i];
                        if (i >= 4 && iNotif.Count > 5)
                        {
                            if (i == 4)
                            {
                                if (iNotif[i].Length > 32)
                                {
                                    nopty = nopty + ":" + iNotif[i].Substring(0, 32);
                                    Extend3 = iNotif[i].Substring(32);
                                }
                                else nopty = nopty + ":" + iNotif[i];
                                nopty = nopty + "***";
                                Extend3 = "***" + Extend3;
                            }
                            else if (i > 4)
                            {
                                Extend3 = Extend3 + " " + iNotif[i];
                            }
                        }
                        else if (i == 4) nopty = nopty + ":" + iNotif[i];
                    }
                }
                if (AmsData.BYCOUNTRY == "USA")
                {
                    nopty = nopty + "+++" + AmsData.NOTIFYPARTYPOSTCODE;
                    MySw1.WriteLine(nopty + "'");
                }
                else if (AmsData.BYCOUNTRY == "BRAZIL")
                {
                    // For BRAZIL the notify party's country is appended and its RFF+GN is written
                    // only when they are non-empty. There is no CANADA branch for the notify
                    // party.
                    if (AmsData.NOTIFYPARTYCOUNTRY != "") nopty = nopty + "++++" + AmsData.NOTIFYPARTYCOUNTRY;
                    MySw1.WriteLine(nopty + "'");
                    if (AmsData.NOTIFYPARTYTAXNO != "")
                    {
                        MySw1.WriteLine("RFF+GN:" + AmsData.NOTIFYPARTYTAXNO + "'");
                        iLine++;
                    }
                }
                else MySw1.WriteLine(nopty + "'");
                // 通知人
                iLine++;
                // The name, phone and email segments are counted together as 3, and only when an
                // operator record was found.
                if (MyDataSet.Tables[0].Rows.Count > 0)
                {
                    MySw1.WriteLine("CTA+IC+:" + MyDataSet.Tables[0].Rows[0]["USERNAME"].ToString().Trim() + "'");
                    MySw1.WriteLine("COM+" + MyDataSet.Tables[0].Rows[0]["OFFICEPHONE"].ToString().Trim() + ":TE'");
                    //联系人信息
                    MySw1.WriteLine("COM+" + MyDataSet.Tables[0].Rows[0]["EMAIL1"].ToString().Trim() + ":EM'");
                    iLine = iLine + 3;
                }
                //判断是否是拼箱
                string IsPxSql = "select count(*) as inum from op_ctn_detail where CTN_ID in (select CTN_ID from op_ctn where bsno='" + headdate.BSNO.ToString().Replace("'", "''") + "')";
                // inum counts detail rows under the booking's containers. Zero writes one goods
                // item from the booking totals; anything else writes one goods item per group of
                // detail rows.
                int inum = int.Parse(AllDa.GetStrSQL("inum", IsPxSql));
                if (inum < 1)
                {
                    //件数
                    if (!(isbill == 1))
                    {
                        MySw1.WriteLine("GID+1+" + headdate.PKGS.ToString() + ":" + GetPackageEDICode(headdate.KINDPKGS,"OOCL").Trim() + "'");
                    }
                    else
                    {
                        MySw1.WriteLine("GID+1+" + headAnotherData.PKGS.ToString() + ":" + GetPackageEDICode(headAnotherData.KINDPKGS,"OOCL").Trim() + "'");
                    }
                    iLine++;
                    //货物描述
                    string Description = "";
                    if (!(isbill == 1))
                    {
                        Description = formatEdiStr(headdate.DESCRIPTION);
                    }
                    else Description = formatEdiStr(headAnotherData.DESCRIPTION);
                    // Description lines are split the same way as the remarks, but every non-empty
                    // piece is written, with no five-line limit.
                    Description = Description.Replace("\n", "\\");
                    Description = Description.Replace("\r", " ");
                    string[] sDes = Description.Split('\\');
                    if (sDes.Length > 0)
                    {
                        for (int i = 0; i < sDes.Length; i++)
                        {
                            if (sDes[i] != "")
                            {
                                MySw1.WriteLine("FTX+AAA+++" + sDes[i] + "'");
                                iLine++;
                            }
                        }
                    }
                    // These are the only places the overflow text from the shipper, consignee and
                    // notify NADs is written.
                    if (Extend != "")
                    {
                        MySw1.WriteLine("FTX+AAA+++" + Extend + "'");
                        iLine++;
                    }
                    if (Extend2 != "")
                    {
                        MySw1.WriteLine("FTX+AAA+++" + Extend2 + "'");
                        iLine++;
                    }
                    if (Extend3 != "")
                    {
                        MySw1.WriteLine("FTX+AAA+++" + Extend3 + "'");
                        iLine++;
                    }
                    // CARGOID R takes precedence over TEMPID. Otherwise TEMPID is trimmed, D and O
                    // get their own codes, and anything else gets 12. TEMPID must not be null for
                    // non-reefer cargo.
                    if (headdate.CARGOID == "R")
                    {
                        //冷冻柜
                        MySw1.WriteLine("GDS+14'");
                        iLine++;
                    }
                    else if (headdate.TEMPID.Trim() == "D")
                    {
                        //FRUIT
                        MySw1.WriteLine("GDS+11'");
                        iLine++;
                    }
                    else if (headdate.TEMPID.Trim() == "O")
                    {
                        //PRODUCT
                        MySw1.WriteLine("GDS+10'");
                        iLine++;
                    }
                    else
                    {
                        //NORMAL
                        MySw1.WriteLine("GDS+12'");
                        iLine++;
                    }
                    //重量
                    if (!(isbill == 1))
                    {
                        // Weight and volume are rounded to three decimals, so 12.34567 goes out as
                        // 12.346.
                        MySw1.WriteLine("MEA+WT+G+KGM:" + Math.Round(headdate.KGS, 3) + "'");
                        MySw1.WriteLine("MEA+VOL+AAW+MTQ:" + Math.Round(headdate.CBM, 3) + "'");
                    }
                    else
                    {
                        MySw1.WriteLine("MEA+WT+G+KGM:" + Math.Round(headAnotherData.KGS, 3) + "'");
                        MySw1.WriteLine("MEA+VOL+AAW+MTQ:" + Math.Round(headAnotherData.CBM, 3) + "'");
                    }
                    iLine = iLine + 2;
                    //NCM代码
                    if (AmsData.GOODSNCM != "")
                    {
                        MySw1.WriteLine("RFF+EQ:" + AmsData.GOODSNCM + "'");
                        iLine++;
                    }
                    //唛头
                    if (!(isbill == 1))
                    {
                        Description = formatEdiStr(headdate.MARKS);
                    }
                    else Description = formatEdiStr(headAnotherData.MARKS);
                    Description = Description.Replace("\n", "\\");
                    Description = Description.Replace("\r", " ");
                    // Every marks piece is written here, empty ones included, so a blank line in
                    // MARKS gives a bare PCI++ segment. The grouped branch below skips empty
                    // pieces.
                    string[] sMarks = Description.Split('\\');
                    if (sMarks.Length > 0)
                    {
                        for (int i = 0; i < sMarks.Length; i++)
                        {
                            MySw1.WriteLine("PCI++" + sMarks[i] + "'");
                            iLine++;
                        }
                    }
                    //箱体
                    string bsno = "";
                    if (!(isbill == 1))
                    {
                        bsno = headdate.BSNO;
                    }
                    else bsno = headAnotherData.AS_ID;
                    // With isbill 1 the container rows are keyed by the bill's AS_ID instead of
                    // the booking's BSNO.
                    List<MsOpSeaeDetail> Bodydata = GetBodyList("BSNO='" + bsno + "'");
                    foreach (MsOpSeaeDetail TempBody in Bodydata)
                    {
                        MsOpSeaeDetail MyTempBody = TempBody;
                        // Each container row adds three counted segments: SGP with its package
                        // count, then its weight and its volume.
                        MySw1.WriteLine("SGP+" + MyTempBody.CNTRNO + "+" + MyTempBody.PKGS.ToString() + "'");
                        MySw1.WriteLine("MEA+WT+G+KGM:" + Math.Round(MyTempBody.KGS, 3) + "'");
                        MySw1.WriteLine("MEA+VOL+AAW+MTQ:" + Math.Round(MyTempBody.CBM, 3) + "'");
                        iLine = iLine + 3;
                    }
                    //危险品
                    if (headdate.CARGOID == "D")
                    {
                        //危险品
                        MySw1.WriteLine("DGS+IMD+" + headdate.DUNNO + "+++" + headdate.DCLASS + "'");
                        iLine++;
                    }
                }
                else
                {
                    // Detail rows are grouped by HSCODE, KINDPKGS and DESCRIPTION, with packages,
                    // weight and volume summed and NULL sums turned into 0. Each distinct goods
                    // line becomes one GID, numbered from 1 by TempInt + 1.
                    string MytotalSql = "SELECT HSCODE,KINDPKGS,DESCRIPTION,isnull(sum(PKGS),0) as PKGS,isnull(sum(KGS),0) as KGS,isnull(sum(CBM),0) as CBM from op_ctn_detail where CTN_ID in (select CTN_ID from op_ctn where bsno='" + headdate.BSNO.ToString().Replace("'", "''") + "') GROUP BY HSCODE,KINDPKGS,DESCRIPTION";
                    DataSet Mydataset = AllDa.GetAllSQL(MytotalSql);
                    if (Mydataset != null)
                    {
                        if (Mydataset.Tables[0].Rows.Count > 0)
                        {
                            for (int TempInt = 0; TempInt < Mydataset.Tables[0].Rows.Count; TempInt++)
                            {
                                //件数
                                MySw1.WriteLine("GID+" + (TempInt + 1) + "+" + Mydataset.Tables[0].Rows[TempInt]["PKGS"].ToString() + ":" + GetPackageEDICode(Mydataset.Tables[0].Rows[TempInt]["KINDPKGS"].ToString(),"OOCL") + "'");
                                iLine++;
                                MySw1.WriteLine("PIA+5+" + Mydataset.Tables[0].Rows[TempInt]["HSCODE"].ToString() + ":HS'");
                                iLine++;
                                //货物描述
                                string Description = formatEdiStr(Mydataset.Tables[0].Rows[TempInt]["DESCRIPTION"].ToString());
                                Description = Description.Replace("\n", "\\");
                                Description = Description.Replace("\r", " ");
                                string[] sDes = Description.Split('\\');
                                if (sDes.Length > 0)
                                {
                                    for (int i = 0; i < sDes.Length; i++)
                                    {
                                        if (sDes[i] != "")
                                        {
                                            MySw1.WriteLine("FTX+AAA+++" + sDes[i] + "'");
                                            iLine++;
                                        }
                                    }
                                }
                                // The summed values are read back as text, parsed as decimal and
                                // rounded to three places.
                                MySw1.WriteLine("MEA+WT+G+KGM:" + Math.Round(decimal.Parse(Mydataset.Tables[0].Rows[TempInt]["KGS"].ToString()), 3) + "'");
                                iLine++;
                                MySw1.WriteLine("MEA+VOL+AAW+MTQ:" + Math.Round(decimal.Parse(Mydataset.Tables[0].Rows[TempInt]["CBM"].ToString()), 3) + "'");
                                iLine++;
                                //唛头
                                if (!(isbill == 1))
                                {
                                    // The booking's marks and NCM code are repeated under every
                                    // group, since they are not stored per detail line.
                                    Description = formatEdiStr(headdate.MARKS);
                                }
                                else Description = formatEdiStr(headAnotherData.MARKS);
                                Description = Description.Replace("\n", "\\");
                                Description = Description.Replace("\r", " ");
                                string[] sMarks = Description.Split('\\');
                                if (sMarks.Length > 0)
                                {
                                    for (int i = 0; i < sMarks.Length; i++)
                                    {
                                        if (sMarks[i] != "")
                                        {
                                            MySw1.WriteLine("PCI++" + sMarks[i] + "'");
                                            iLine++;
                                        }
                                    }
                                }
                                //NCM代码
                                if (AmsData.GOODSNCM != "")
                                {
                                    MySw1.WriteLine("RFF+EQ:" + AmsData.GOODSNCM + "'");
                                    iLine++;
                                }
                                // Selects the detail rows whose three keys match this group
                                // exactly. A container holding goods of several groups therefore
                                // gets an SGP under each of them, and two matching rows in one
                                // container give two SGP lines.
                                string MyDetailSql = "SELECT c.CTNALL,c.CNTRNO,c.SEALNO,d.PKGS,d.KINDPKGS,d.KGS,d.CBM,d.HSCODE,d.[DESCRIPTION] from op_ctn as c INNER JOIN op_ctn_detail as d on c.CTN_ID=d.CTN_ID where c.bsno='" + headdate.BSNO.ToString().Replace("'", "''") + "' and d.HSCODE='" + Mydataset.Tables[0].Rows[TempInt]["HSCODE"].ToString().Replace("'", "''") + "' and d.KINDPKGS='" + Mydataset.Tables[0].Rows[TempInt]["KINDPKGS"].ToString().Replace("'", "''") + "' and d.DESCRIPTION='" + Mydataset.Tables[0].Rows[TempInt]["DESCRIPTION"].ToString().Replace("'", "''") + "'";
                                DataSet MyDetailDataset = AllDa.GetAllSQL(MyDetailSql);
                                if (MyDetailDataset != null)
                                {
                                    if (MyDetailDataset.Tables[0].Rows.Count > 0)
                                    {
                                        for (int TempDetail = 0; TempDetail < MyDetailDataset.Tables[0].Rows.Count; TempDetail++)
                                        {
                                            MySw1.WriteLine("SGP+" + MyDetailDataset.Tables[0].Rows[TempDetail]["CNTRNO"].ToString() + "+" + MyDetailDataset.Tables[0].Rows[TempDetail]["PKGS"].ToString() + "'");
                                            MySw1.WriteLine("MEA+WT+G+KGM:" + Math.Round(decimal.Parse(MyDetailDataset.Tables[0].Rows[TempDetail]["KGS"].ToString()), 3) + "'");
                                            MySw1.WriteLine("MEA+VOL+AAW+MTQ:" + Math.Round(decimal.Parse(MyDetailDataset.Tables[0].Rows[TempDetail]["CBM"].ToString()), 3) + "'");
                                            iLine = iLine + 3;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //箱体信息
                string bsno1 = "";
                if (!(isbill == 1))
                {
                    bsno1 = headdate.BSNO;
                }
                else bsno1 = headAnotherData.AS_ID;
                // Equipment segments are written for every container row in both branches, using
                // the same key choice as the single-goods branch.
                List<MsOpSeaeDetail> Bodydata1 = GetBodyList("BSNO='" + bsno1 + "'");
                foreach (MsOpSeaeDetail TempBody in Bodydata1)
                {
                    MsOpSeaeDetail MyTempBody = TempBody;
                    if (headdate.ISCONTAINERSOC)
                    {
                        // 自有箱
                        MySw1.WriteLine("EQD+CN+" + MyTempBody.CNTRNO + "+" + GetCtnEDICode(MyTempBody.CTNALL,"OOCL") + "'");
                    }
                    else
                    {
                        MySw1.WriteLine("EQD+CN+" + MyTempBody.CNTRNO + "+" + GetCtnEDICode(MyTempBody.CTNALL,"OOCL") + "'");
                    }
                    MySw1.WriteLine("MEA+WT+G+KGM:" + Math.Round(MyTempBody.KGS, 3) + "'");
                    MySw1.WriteLine("MEA+VOL+AAW+MTQ:" + Math.Round(MyTempBody.CBM, 3) + "'");
                    iLine = iLine + 3;
                    //冷冻
                    if (headdate.CARGOID == "R")
                    {
                        // The booking's reefer setting and temperature apply to every container.
                        // REEFERF is written only when non-empty.
                        if (headdate.REEFERF != "")
                        {
                            MySw1.WriteLine("MEA+AAU+AAW+CBM:" + headdate.REEFERF + "'");
                            iLine++;
                        }
                    }
                    // SEL is written for every container, even when SEALNO is empty.
                    MySw1.WriteLine("SEL+" + MyTempBody.SEALNO + "+CA'");
                    iLine++;
                    if (headdate.CARGOID == "R")
                    {
                        // A temperature is written only for TEMPID C (Celsius) or F (Fahrenheit).
                        // Other reefer TEMPID values produce no TMP segment.
                        if (headdate.TEMPID.Trim() == "C")
                        {
                            MySw1.WriteLine("TMP+2+" + headdate.TEMPSET + ":CEL'");
                            iLine++;
                        }
                        else if (headdate.TEMPID.Trim() == "F")
                        {
                            MySw1.WriteLine("TMP+2+" + headdate.TEMPSET + ":FAH'");
                            iLine++;
                        }
                    }
                }
                // Each message ends with its own UNT; the count covers UNH through UNT and the
                // reference repeats the one in UNH.
                MySw1.WriteLine("UNT+" + iLine.ToString() + "+" + refno + "'");
                // Starts the count again for the next booking's UNH.
                iLine = 0;
            }
            // The count equals the number of bookings, which is the number of UNH and UNT pairs
            // written. With an empty headData no UNB is written, and this line carries 0 and an
            // empty reference, because the null unbref concatenates as nothing.
            MySw1.WriteLine("UNZ+" + headData.Count.ToString() + "+" + unbref + "'");
            MySw1.Close();
            MyStream1.Close();
            // The caller receives the full file name, built as path plus mblno plus SI.txt.
            return MyFilename;
        }
    }
}
