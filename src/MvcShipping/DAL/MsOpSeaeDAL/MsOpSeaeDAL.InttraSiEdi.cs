/*
 * Writes one text file of EDIFACT IFTMIN shipping-instruction messages for a list of sea export
 * bookings and returns the file's path. CreateEdiINTTRSI opens a file named from the MBLNO and
 * writes one UNB. For each booking it reads the AMS record, a user row for contact lines and, when
 * isbill is 1, a bill record, plus container and cargo rows, and writes one message from UNH to
 * UNT. The running counter segcount is shared across the loop: each segment written adds to it,
 * and its total goes into the booking's UNT before it is reset for the next one. isbill decides
 * whether bill or booking fields fill the cargo and party segments, and the carrier code changes
 * several segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.FtpSet;
using System.Data;
using System.Data.SqlClient;
using System.IO;


using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        #region INTTR
        /// <summary>
        /// 创建INTTR格式的EDI文件
        /// </summary>
        public static string CreateEdiINTTRSI(List<MsOpSeae> headData, string usercode,
            string path, string mblno, string filerole, CodeFtpSet ftpset,int isbill,string carrier,string filetype)
        {
            // The name is the MBLNO followed by a 17-digit timestamp down to milliseconds. Two
            // calls with the same mblno in the same millisecond would therefore pick the same
            // name.
            string filepath = path + "\\" + mblno + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            // Deleting first and then opening with FileMode.Create both replace an existing file,
            // so an older file of that name is never appended to.
            if (File.Exists(filepath))
                File.Delete(filepath);
            FileStream fs = new FileStream(filepath, FileMode.Create);
            // Encoding.Default writes characters in the machine's default code page under .NET
            // Framework, so non-ASCII party or cargo text is encoded in that page.
            StreamWriter strWrite = new StreamWriter(fs, System.Text.Encoding.Default);
            // segcount counts the segments of the message being written. It is reset to zero only
            // after that message's UNT has been written.
            int segcount = 0;
            // m is replaced for each booking only when isbill is 1. Every read of its fields below
            // sits inside an isbill == 1 branch, so the empty instance is never read.
            MsOpSeaeBill m = new MsOpSeaeBill();
            // custno keeps the CUSTNO of the booking being written. It becomes the control
            // reference in that booking's UNT.
            string custno = "";
            // The first booking's CUSTNO, the interchange reference in UNB and UNZ.
            string unbref = null;
            foreach (MsOpSeae m1 in headData)
            {
                // Each booking adds at least five to segcount. From the second booking on, this
                // closes the previous message before the new booking's lines start.
                if (segcount > 0)
                {
                    strWrite.WriteLine("UNT+" + segcount.ToString() + "+" + custno + "'");
                    segcount = 0;
                }
                T_ALL_DA da = new T_ALL_DA();
                // The ds row read here supplies the CTA and COM contact lines further down. If no
                // user's SHOWNAME equals DOC, those lines are left out.
                DataSet ds = da.GetAllSQL("select top 1 * from [user] as u INNER JOIN user_baseinfo as b on u.GID=b.USERID where [SHOWNAME]='" + m1.DOC.ToString().Replace("'", "''") + "'");
                custno = m1.CUSTNO;
                // The AMS record is found by BSNO. Its BYCOUNTRY value chooses between AMS and
                // booking party text and switches on the USA, CANADA and BRAZIL segments below.
                MsOpSeaeAms ams = GetAmsData("BSNO='" + m1.BSNO.Replace("'", "''") + "'");
                if (isbill == 1)
                { 
                    // The bill record is looked up by the same BSNO. When isbill is 1 it supplies
                    // MBLNO, weights, packages, parties, description, marks and the key for
                    // container rows.
                    m = GetBillData("BSNO='" + m1.BSNO.Replace("'", "''") + "'"); 
                }
                // One UNB opens the file and a UNH is written for every booking. The previous
                // booking's UNT is written at the start of the next booking, and the last one's
                // after the loop, followed by the one UNZ.
                if (unbref == null)
                {
                    unbref = m1.CUSTNO;
                    // UNB uses syntax UNOC level 2, the sender and receiver codes from ftpset with
                    // qualifier ZZZ, the current time as yyMMdd:HHmm, and the first booking's
                    // CUSTNO as reference.
                    strWrite.WriteLine("UNB+UNOC:2+" + ftpset.SENDCODE + ":ZZZ+" + ftpset.RECEIVECODE + ":ZZZ+" + DateTime.Now.ToString("yyMMdd:HHmm") + "+" + m1.CUSTNO + "'");
                }
                // The message reference is the booking's CUSTNO. The same value is kept in custno
                // so that this message's UNT repeats it.
                strWrite.WriteLine("UNH+" + m1.CUSTNO + "+IFTMIN:D:99B:UN'");
                // Document code 340 is used, with the bill's MBLNO when isbill is 1 and the
                // booking's otherwise. The function code is 9 only when filerole is exactly "9";
                // any other value, null included, gives 5.
                if (isbill == 1)
                {
                    if (filerole == "9")
                        strWrite.WriteLine("BGM+340+" + m.MBLNO + "+9'");
                    else
                        strWrite.WriteLine("BGM+340+" + m.MBLNO + "+5'");
                }
                else
                {
                    if (filerole == "9")
                        strWrite.WriteLine("BGM+340+" + m1.MBLNO + "+9'");
                    else
                        strWrite.WriteLine("BGM+340+" + m1.MBLNO + "+5'");
                }
                // SERVICE is upper-cased before the compare, so "door-cy" gives 28. Any value not
                // listed, such as "CY-CY", falls through to 30.
                if (m1.SERVICE.ToUpper() == "DOOR-DOOR")
                {
                    strWrite.WriteLine("TSR+27+2'");
                }
                else if (m1.SERVICE.ToUpper() == "DOOR-CY")
                {
                    strWrite.WriteLine("TSR+28+2'");
                }
                else if (m1.SERVICE.ToUpper() == "CY-DOOR")
                {
                    strWrite.WriteLine("TSR+29+2'");
                }
                else
                {
                    strWrite.WriteLine("TSR+30+2'");
                }
                // bljh is the place where freight is paid. Both tests run in turn, so a BLFRT
                // containing both PREPAID and COLLECT ends with PAYABLEAT. A BLFRT containing
                // neither word leaves bljh empty.
                string bljh = "";
                if (m1.BLFRT.IndexOf("PREPAID") >= 0)
                    bljh = m1.PREPARDAT;
                if (m1.BLFRT.IndexOf("COLLECT") >= 0)
                    bljh = m1.PAYABLEAT;
                // BLFRT and bljh always come from the booking; only the service and the package
                // count and kind switch to the bill. Example: "FREIGHT PREPAID", PREPARDAT
                // "SHANGHAI", service "CY-CY", 10 CARTONS gives "FTX+AAI+++FREIGHT PREPAID Payable
                // at SHANGHAI CY-CY 10CARTONS'", with no space between count and kind.
                if (isbill == 1)
                {
                    strWrite.WriteLine("FTX+AAI+++" + m1.BLFRT + " Payable at " + bljh + " " + m.SERVICE + " " + m.PKGS + m.KINDPKGS + "'");
                }
                else { 
                strWrite.WriteLine("FTX+AAI+++" + m1.BLFRT + " Payable at " + bljh + " " + m1.SERVICE + " " + m1.PKGS + m1.KINDPKGS + "'");
                }
                // This adds the four lines written so far for this booking, UNH, BGM, TSR and the
                // first FTX, and the UNT that closes the message.
                segcount = segcount + 5;
                string[] arrTemp;
                string mark;
                mark = "";
                // Line feeds become backslashes and carriage returns become spaces, and the text
                // is then split on backslash. "A\r\nB" turns into "A \B" and gives two FTX lines,
                // "A " and "B". A backslash already in the text also starts a new line.
                mark = formatINTTREdiStr(ams.SIREMARK);
                mark = mark.Replace("\n", "\\");
                mark = mark.Replace("\r", " ");
                arrTemp = mark.Split('\\');
                // String.Split always returns at least one element. An empty remark therefore
                // still writes and counts one FTX+AAI line with no text.
                if (arrTemp.Length > 0)
                {
                    for (int j = 0; j < arrTemp.Length; j++)
                    {
                        strWrite.WriteLine("FTX+AAI+++" + arrTemp[j] + "'");
                        segcount = segcount + 1;
                    }
                }
                // For USA and CANADA one MFS line is written. It carries qualifier 1 with the SCAC
                // code when SCACCODE is not empty, and qualifier 5 with no code otherwise. Other
                // countries get no MFS line.
                if (ams.BYCOUNTRY == "USA")
                {
                    if (ams.SCACCODE != "")
                        strWrite.WriteLine("FTX+CCI++MFS+1:US:" + ams.SCACCODE + "'");
                    else
                        strWrite.WriteLine("FTX+CCI++MFS+5:US'");
                    segcount = segcount + 1;
                }
                else if (ams.BYCOUNTRY == "CANADA")
                {
                    if (ams.SCACCODE != "")
                        strWrite.WriteLine("FTX+CCI++MFS+1:CA:" + ams.SCACCODE + "'");
                    else
                        strWrite.WriteLine("FTX+CCI++MFS+5:CA'");
                    segcount = segcount + 1;
                }
                // CNT 7 is the gross weight in KGM, CNT 11 the package count and CNT 15 the volume
                // in MTQ. Math.Round keeps three places and rounds a midpoint to even, so
                // 1234.56789 prints as 1234.568.
                if (isbill == 1)
                {
                    strWrite.WriteLine("CNT+7:" + Math.Round(m.KGS, 3) + ":KGM'");
                    strWrite.WriteLine("CNT+11:" + m.PKGS + "'");
                    strWrite.WriteLine("CNT+15:" + Math.Round(m.CBM, 3) + ":MTQ'");
                }
                else { 
                strWrite.WriteLine("CNT+7:" + Math.Round(m1.KGS, 3) + ":KGM'");
                strWrite.WriteLine("CNT+11:" + m1.PKGS + "'");
                strWrite.WriteLine("CNT+15:" + Math.Round(m1.CBM, 3) + ":MTQ'");
                }
                segcount = segcount + 3;
                // Only for UASC, CNT 16 carries CTNNUM from the first row GetCtnTTLSum returns.
                // With no row, the segment is left out and not counted.
                if (carrier == "UASC") {
                    List<MsOpSeaeDetail> djl = GetCtnTTLSum("BSNO='" + m1.BSNO.Replace("'", "''") + "'");
                    if (djl.Count > 0) {
                        MsOpSeaeDetail m4 = djl[0];
                        strWrite.WriteLine("CNT+16:" + m4.CTNNUM + "'");
                        segcount = segcount + 1;
                    }
                }
                // This test is an exact match, unlike the IndexOf tests above. A BLFRT of
                // "COLLECT" alone therefore takes the else branch and writes PREPARDAT. Only
                // "FREIGHT COLLECT" with an empty PAYABLEAT writes no LOC+57.
                if (m1.BLFRT == "FREIGHT COLLECT")
                {
                    if (m1.PAYABLEAT != "")
                    {
                        strWrite.WriteLine("LOC+57+" + GetPortEDICodeByEname(m1.PAYABLEAT, "INTTR") + "::6:" + m1.PAYABLEAT + "'");
                        segcount = segcount + 1;
                    }
                }
                else
                {
                    strWrite.WriteLine("LOC+57+" + GetPortEDICodeByEname(m1.PREPARDAT, "INTTR") + "::6:" + m1.PREPARDAT + "'");
                    segcount = segcount + 1;
                }
                // The place of issue is always written. Its code is looked up from ISSUEPLACEID
                // and its name comes from ISSUEPLACE.
                strWrite.WriteLine("LOC+73+" + GetPortEDICode(m1.ISSUEPLACEID, "INTTR") + "::6:" + m1.ISSUEPLACE + "'");
                segcount = segcount + 1;
                // Without a bill, MASK bookings get one booking-number RFF per line of the AMS
                // BSNOLIST, split the same way as the remarks. Every other carrier gets the
                // booking's MBLNO.
                if (isbill != 1)
                {
                    if (carrier == "MASK")
                    {
                        mark = formatINTTREdiStr(ams.BSNOLIST);
                        mark = mark.Replace("\n", "\\");
                        mark = mark.Replace("\r", " ");
                        arrTemp = mark.Split('\\');
                        if (arrTemp.Length > 0)
                        {
                            for (int j = 0; j < arrTemp.Length; j++)
                            {
                                strWrite.WriteLine("RFF+BN:" + arrTemp[j] + "'");
                                segcount = segcount + 1;
                            }
                        }
                        else {
                            strWrite.WriteLine("RFF+BN:" + m1.MBLNO + "'");
                            segcount = segcount + 1;
                        }
                    }
                    else {
                        strWrite.WriteLine("RFF+BN:" + m1.MBLNO + "'");
                        segcount = segcount + 1;
                    }
                }
                else
                {
                    // With a bill the choice is reversed: MASK takes the booking's MBLNO and every
                    // other carrier takes the bill's.
                    if (carrier == "MASK")
                        strWrite.WriteLine("RFF+BN:" + m1.MBLNO + "'");
                    else
                        strWrite.WriteLine("RFF+BN:" + m.MBLNO + "'");
                    segcount = segcount + 1;
                    
                }
                // The RFF+BM bill reference and the RFF+CT contract reference are always written.
                // Both are counted by the +2 below.
                if (isbill == 1)
                    strWrite.WriteLine("RFF+BM:" + m.MBLNO + "'");
                else
                    strWrite.WriteLine("RFF+BM:" + m1.MBLNO + "'");
                strWrite.WriteLine("RFF+CT:" + m1.CONTRACTNO + "'");
                segcount = segcount + 2;
                // RFF+SI with the CUSTNO is written only for UASC. RFF+TN with the ITN code is
                // written only for USA AMS records.
                if (carrier == "UASC")
                {
                    strWrite.WriteLine("RFF+SI:" + m1.CUSTNO + "'");
                    segcount = segcount + 1;
                }
                if (ams.BYCOUNTRY == "USA")
                {
                    strWrite.WriteLine("RFF+TN:" + ams.ITNCODE + "'");
                    segcount = segcount + 1;
                }
                // PREPAID is tested first here. A BLFRT containing both words gives P, while bljh
                // above took PAYABLEAT. A BLFRT containing neither word gives B.
                if (m1.BLFRT.IndexOf("PREPAID") >= 0)
                {
                    strWrite.WriteLine("CPI+4++P'");
                }
                else if (m1.BLFRT.IndexOf("COLLECT") >= 0)
                {
                    strWrite.WriteLine("CPI+4++C'");
                }
                else {
                    strWrite.WriteLine("CPI+4++B'");
                }
                segcount = segcount + 1;
                string voy = "";
                // Only the text after the first dot is sent as the voyage. "V.123E" becomes "123E"
                // and "A.B.C" becomes "B.C"; a value without a dot is used whole.
                if (m1.VOYNO.IndexOf(".") >= 0)
                {                   
                    voy = m1.VOYNO.Substring(m1.VOYNO.IndexOf(".") + 1, m1.VOYNO.Length - m1.VOYNO.IndexOf(".") - 1);
                }
                else {
                    voy = m1.VOYNO;
                }
                // TDT carries the carrier parameter as the carrier code and the booking's VESSEL
                // as the vessel name.
                strWrite.WriteLine("TDT+20+" + voy + "+1++" + carrier + "+++:::" + m1.VESSEL + "'");
                // LOC 9 and LOC 88 both take the port of loading. Together with LOC 11 for the
                // port of discharge and the TDT line, these are the four lines counted below.
                strWrite.WriteLine("LOC+9+" + GetPortEDICode(m1.PORTLOADID, "INTTR") + ":139:6:" + m1.PORTLOAD + "'");
                strWrite.WriteLine("LOC+88+" + GetPortEDICode(m1.PORTLOADID, "INTTR") + ":139:6:" + m1.PORTLOAD + "'");
                strWrite.WriteLine("LOC+11+" + GetPortEDICode(m1.PORTDISCHARGEID, "INTTR") + ":139:6:" + m1.PORTDISCHARGE + "'");
                segcount = segcount + 4;
                // The final destination LOC+7 is written only when DESTINATION is not empty.
                if (m1.DESTINATION != "")
                {
                    strWrite.WriteLine("LOC+7+" + GetPortEDICode(m1.DESTINATIONID, "INTTR") + ":139:6:" + m1.DESTINATION + "'");
                    segcount = segcount + 1;
                }
                string shipper = "";
                // The bill's shipper text is used when isbill is 1. Otherwise the AMS shipper is
                // used when BYCOUNTRY is set at all, and the booking's shipper when it is empty.
                if (isbill == 1)
                {
                    mark = formatINTTREdiStr(m.SHIPPER);
                }
                else
                {
                    if (ams.BYCOUNTRY != "")
                        mark = formatINTTREdiStr(ams.AMSSHIPPER);
                    else
                        mark = formatINTTREdiStr(m1.SHIPPER);
                }
                // formatlengthStr is called with 35, and the loop builds the NAD from the pieces
                // it returns. Piece 0 becomes the name element. Pieces 1 to 4 become the address
                // components, joined by colons.
                List<string> strSplit = formatlengthStr(mark, 35);
                if (strSplit.Count > 0)
                {
                    for (int i = 0; i < strSplit.Count; i++)
                    {
                        if (i == 0)
                            mark = "NAD+CZ+++" + strSplit[0] + "+";
                        if (i == 1)
                            mark = mark + strSplit[i];
                        if (i == 2 || i == 3)
                            mark = mark + ":" + strSplit[i];
                        // With more than five pieces the text does not fit. Piece 4 is cut to 34
                        // characters and a one-character marker is added, giving 35 at most. The
                        // cut-off remainder and every later piece go into shipper, behind the same
                        // marker.
                        if (i >= 4 && strSplit.Count > 5)
                        {
                            if (i == 4)
                            {
                                if (strSplit[i].Length > 34)
                                {
                                    mark = mark + ":" + strSplit[i].Substring(0, 34);
                                    // Example: piece 4 is 35 characters and there are seven
                                    // pieces. The NAD gets its first 34 characters plus "*", and
                                    // shipper becomes "*", the 35th character, a space, piece 5, a
                                    // space and piece 6.
                                    shipper = strSplit[i].Substring(34);
                                }
                                else
                                    mark = mark + ":" + strSplit[i];
                                if (carrier == "HLCU")
                                {
                                    mark = mark + "-";
                                    shipper = "-" + shipper;
                                }
                                else
                                {
                                    mark = mark + "*";
                                    shipper = "*" + shipper;
                                }
                            }
                            else if (i > 4)
                            {
                                shipper = shipper + " " + strSplit[i];
                            }
                        }
                        else if (i == 4)
                            mark = mark + ":" + strSplit[i];
                    }
                }
                // The shipper NAD is always written. The overflow in shipper is written later as
                // FTX+AAA, but only in the branch for bookings with no cargo detail rows.
                strWrite.WriteLine(mark + "'");
                segcount = segcount + 1;
                if (isbill == 1)
                {
                    // The consignee text is chosen by the same rule as the shipper: the bill when
                    // isbill is 1, then AMS when BYCOUNTRY is set, then the booking.
                    mark = formatINTTREdiStr(m.CONSIGNEE);
                }
                else
                {
                    if (ams.BYCOUNTRY != "")
                        mark = formatINTTREdiStr(ams.AMSCONSIGNEE);
                    else
                        mark = formatINTTREdiStr(m1.CONSIGNEE);
                }
                strSplit = formatlengthStr(mark, 35);
                string consignee = "";
                if (strSplit.Count > 0)
                {
                    for (int i = 0; i < strSplit.Count; i++)
                    {
                        if (i == 0)
                            mark = "NAD+CN+++" + strSplit[0] + "+";
                        if (i == 1)
                            mark = mark + strSplit[i];
                        if (i == 2 || i == 3)
                            mark = mark + ":" + strSplit[i];
                        if (i >= 4 && strSplit.Count > 5)
                        {
                            if (i == 4)
                            {
                                // The cut is at 33 because the consignee marker is two characters,
                                // "--" for HLCU and "**" otherwise, keeping the component at 35.
                                if (strSplit[i].Length > 33)
                                {
                                    mark = mark + ":" + strSplit[i].Substring(0, 33);
                                    consignee = strSplit[i].Substring(33);
                                }
                                else
                                    mark = mark + ":" + strSplit[i];
                                if (carrier == "HLCU")
                                {
                                    mark = mark + "--";
                                    consignee = "--" + consignee;
                                }
                                else
                                {
                                    mark = mark + "**";
                                    consignee = "**" + consignee;
                                }
                            }
                            else if (i > 4)
                            {
                                consignee = consignee + " " + strSplit[i];
                            }
                        }
                        else if (i == 4)
                            mark = mark + ":" + strSplit[i];
                    }
                }
                // The consignee NAD gets a country-specific tail. USA adds the postcode, CANADA
                // adds the postcode and CA, and BRAZIL adds the country. Every other value writes
                // the NAD unchanged.
                if (ams.BYCOUNTRY == "USA")
                {
                    mark = mark + "+++" + ams.CONSIGNEEPOSTCODE;
                    strWrite.WriteLine(mark + "'");
                }
                else if (ams.BYCOUNTRY == "CANADA")
                {
                    mark = mark + "+++" + ams.CONSIGNEEPOSTCODE + "+CA";
                    strWrite.WriteLine(mark + "'");
                }
                else if (ams.BYCOUNTRY == "BRAZIL")
                {
                    mark = mark + "++++" + ams.CONSIGNEECOUNTRY;
                    strWrite.WriteLine(mark + "'");
                    // For BRAZIL the consignee tax number follows as RFF+GN. It is written even
                    // when empty and is counted on its own; the NAD itself is counted below.
                    strWrite.WriteLine("RFF+GN:" + ams.CONSIGNEETAXNO + "'");
                    segcount = segcount + 1;
                }
                else
                    strWrite.WriteLine(mark + "'");
                segcount = segcount + 1;
                // The forwarder is named with SENDCOMPANYCODE. A SENDNAME longer than 35
                // characters is split at 35 into two name elements, so 50 characters become 35
                // plus 15. The second part has no length limit.
                if (ftpset.SENDNAME.Length > 35)
                    strWrite.WriteLine("NAD+FW+" + ftpset.SENDCOMPANYCODE + ":160:86++" + ftpset.SENDNAME.Substring(0, 35) + "+" + ftpset.SENDNAME.Substring(35) + "'");
                else
                    strWrite.WriteLine("NAD+FW+" + ftpset.SENDCOMPANYCODE + ":160:86++" + ftpset.SENDNAME + "'");
                segcount = segcount + 1;

                // The notify party text is chosen by the same rule as the shipper and consignee.
                if (isbill == 1)
                {
                    mark = formatINTTREdiStr(m.NOTIFYPARTY);
                }
                else
                {
                    if (ams.BYCOUNTRY != "")
                        mark = formatINTTREdiStr(ams.AMSNOTIFYPARTY);
                    else
                        mark = formatINTTREdiStr(m1.NOTIFYPARTY);
                }
                strSplit = formatlengthStr(mark, 35);
                string NOTIFYPARTY = "";   
                if (strSplit.Count > 0)
                {
                    for (int i = 0; i < strSplit.Count; i++)
                    {
                        if (i == 0)
                            mark = "NAD+NI+++" + strSplit[0] + "+";
                        if (i == 1)
                            mark = mark + strSplit[i];
                        if (i == 2 || i == 3)
                            mark = mark + ":" + strSplit[i];
                        if (i >= 4 && strSplit.Count > 5)
                        {
                            if (i == 4)
                            {
                                // The cut is at 32 because the notify marker is three characters,
                                // "---" for HLCU and "***" otherwise.
                                if (strSplit[i].Length > 32)
                                {
                                    mark = mark + ":" + strSplit[i].Substring(0, 32);
                                    NOTIFYPARTY = strSplit[i].Substring(32);
                                }
                                else
                                    mark = mark + ":" + strSplit[i];
                                if (carrier == "HLCU")
                                {
                                    mark = mark + "---";
                                    NOTIFYPARTY = "---" + NOTIFYPARTY;
                                }
                                else
                                {
                                    mark = mark + "***";
                                    NOTIFYPARTY = "***" + NOTIFYPARTY;
                                }
                            }
                            else if (i > 4)
                            {
                                NOTIFYPARTY = NOTIFYPARTY + " " + strSplit[i];
                            }
                        }
                        else if (i == 4)
                            mark = mark + ":" + strSplit[i];
                    }
                }
                // For USA the postcode is appended. For BRAZIL the country and the tax RFF are
                // each added only when not empty. CANADA and every other value get no tail.
                if (ams.BYCOUNTRY == "USA")
                {
                    mark = mark + "+++" + ams.NOTIFYPARTYPOSTCODE;
                    strWrite.WriteLine(mark + "'");
                }
                else if (ams.BYCOUNTRY == "BRAZIL")
                {
                    if (ams.NOTIFYPARTYCOUNTRY != "")
                        mark = mark + "++++" + ams.NOTIFYPARTYCOUNTRY;
                    strWrite.WriteLine(mark + "'");
                    if (ams.NOTIFYPARTYTAXNO != "")
                    {
                        strWrite.WriteLine("RFF+GN:" + ams.NOTIFYPARTYTAXNO + "'");
                        segcount = segcount + 1;
                    }
                }
                else
                    strWrite.WriteLine(mark + "'");
                segcount = segcount + 1;
                // NAD+CA and NAD+HI are counted below, and CTA and the two COM lines where they
                // are written.
                strWrite.WriteLine("NAD+CA+" + carrier + ":160:86++" + m1.CARRIER + "'");
                // NAD+HI uses SENDCODE where NAD+FW used SENDCOMPANYCODE. The name is split the
                // same way.
                if (ftpset.SENDNAME.Length > 35)
                    strWrite.WriteLine("NAD+HI+" + ftpset.SENDCODE + ":160:86++" + ftpset.SENDNAME.Substring(0, 35) + "+" + ftpset.SENDNAME.Substring(35) + "'");
                else
                    strWrite.WriteLine("NAD+HI+" + ftpset.SENDCODE + ":160:86++" + ftpset.SENDNAME + "'");
                // The contact name, office phone and first e-mail come from the user row read at
                // the start of the booking, trimmed. With no row, all three lines are left out.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    strWrite.WriteLine("CTA+IC+:" + ds.Tables[0].Rows[0]["USERNAME"].ToString().Trim() + "'");
                    strWrite.WriteLine("COM+" + ds.Tables[0].Rows[0]["OFFICEPHONE"].ToString().Trim() + ":TE'");
                    strWrite.WriteLine("COM+" + ds.Tables[0].Rows[0]["EMAIL1"].ToString().Trim() + ":EM'");
                    segcount = segcount + 3;
                }
                segcount = segcount + 2;
                // ISSUETYPE is matched exactly against the listed values. 706 covers originals and
                // the copy or release types, 710 the waybill types and 714 the house bill. Any
                // other value writes no DOC segment. GetBillNum turns NOBILL into the count that
                // is sent.
                if (m1.ISSUETYPE == "正本")
                {
                    strWrite.WriteLine("DOC+706+++" + GetBillNum(m1.NOBILL) + "'");
                    segcount = segcount + 1;
                }
                else if (m1.ISSUETYPE == "海运单" || m1.ISSUETYPE == "Seaway" || m1.ISSUETYPE == "WAYBILL" || m1.ISSUETYPE=="SWB正本" || m1.ISSUETYPE=="SWB无正本")
                {
                    strWrite.WriteLine("DOC+710+++" + GetBillNum(m1.NOBILL) + "'");
                    segcount = segcount + 1;
                }
                else if (m1.ISSUETYPE == "BILL COPY" || m1.ISSUETYPE == "电放" || m1.ISSUETYPE == "正副本")
                {
                    strWrite.WriteLine("DOC+706+++" + GetBillNum(m1.NOBILL) + "'");
                    segcount = segcount + 1;
                }
                else if (m1.ISSUETYPE == "HOUSE BILL")
                {
                    strWrite.WriteLine("DOC+714+++" + GetBillNum(m1.NOBILL) + "'");
                    segcount = segcount + 1;
                }
                // This counts the cargo detail rows under the booking's containers, and the count
                // picks the goods layout. Zero gives one GID from the booking or bill totals.
                // Otherwise UASC gets one GID per detail row, and every other carrier gets one GID
                // per group of detail rows.
                string querysql = "select count(*) as inum from op_ctn_detail where CTN_ID in (select CTN_ID from op_ctn where bsno='" + m1.BSNO.ToString().Replace("'", "''") + "')";
                int ictn = int.Parse(da.GetStrSQL("inum", querysql));
                if (ictn < 1)
                {
                    // The single goods item is numbered 1. It carries the total packages and the
                    // package code from GetPackageEDICode, trimmed.
                    if (isbill == 1)
                    {
                        strWrite.WriteLine("GID+1+" + m.PKGS.ToString() + ":" + GetPackageEDICode(m.KINDPKGS, "INTTR").Trim() + "::6:" + m.KINDPKGS + "'");
                    }
                    else
                    {
                        strWrite.WriteLine("GID+1+" + m1.PKGS.ToString() + ":" + GetPackageEDICode(m1.KINDPKGS, "INTTR").Trim() + "::6:" + m1.KINDPKGS + "'");
                    }
                    segcount = segcount + 1;
                    // In this branch PIA is written only for a non-empty HS code. The detail-row
                    // branches below write PIA even when the code is empty.
                    if (m1.HSCODE != "")
                    {
                        strWrite.WriteLine("PIA+5+" + m1.HSCODE + ":HS'");
                        segcount = segcount + 1;
                    }
                    if (isbill == 1)
                    {
                        mark = formatINTTREdiStr(m.DESCRIPTION);
                    }
                    else
                    {
                        mark = formatINTTREdiStr(m1.DESCRIPTION);
                    }
                    mark = mark.Replace("\n", "\\");
                    mark = mark.Replace("\r", " ");
                    arrTemp = mark.Split('\\');
                    if (arrTemp.Length > 0)
                    {
                        for (int j = 0; j < arrTemp.Length; j++)
                        {
                            strWrite.WriteLine("FTX+AAA+++" + arrTemp[j] + "'");
                            segcount = segcount + 1;
                        }
                    }
                    // The party overflow text left over from the three NAD segments is written
                    // here as extra FTX+AAA lines, each beginning with its marker.
                    if (shipper != "")
                    {
                        strWrite.WriteLine("FTX+AAA+++" + shipper + "'");
                        segcount = segcount + 1;
                    }
                    if (consignee != "")
                    {
                        strWrite.WriteLine("FTX+AAA+++" + consignee + "'");
                        segcount = segcount + 1;
                    }
                    if (NOTIFYPARTY != "")
                    {
                        strWrite.WriteLine("FTX+AAA+++" + NOTIFYPARTY + "'");
                        segcount = segcount + 1;
                    }
                    // Goods-level weight and volume repeat the totals already sent in CNT 7 and
                    // CNT 15, rounded the same way.
                    if (isbill == 1)
                    {
                        strWrite.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(m.KGS, 3) + "'");
                        strWrite.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(m.CBM, 3) + "'");
                    }
                    else
                    {
                        strWrite.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(m1.KGS, 3) + "'");
                        strWrite.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(m1.CBM, 3) + "'");
                    }
                    segcount = segcount + 2;
                    // The NCM goods code from AMS is sent as RFF+ABT only when it is not empty.
                    if (ams.GOODSNCM != "")
                    {
                        strWrite.WriteLine("RFF+ABT:" + ams.GOODSNCM + "'");
                        segcount = segcount + 1;
                    }
                    if (isbill == 1)
                    {
                        mark = formatINTTREdiStr(m.MARKS);
                    }
                    else
                    {
                        mark = formatINTTREdiStr(m1.MARKS);
                    }
                    mark = mark.Replace("\n", "\\");
                    mark = mark.Replace("\r", " ");
                    string[] arrTemp1 = mark.Split('\\');
                    if (arrTemp1.Length > 0)
                    {
                        for (int j = 0; j < arrTemp1.Length; j++)
                        {
                            // Empty lines of the marks are skipped here. The per-row branches
                            // below write every line, empty ones included.
                            if (arrTemp1[j] != "")
                            {
                                strWrite.WriteLine("PCI++" + arrTemp1[j] + "'");
                                segcount = segcount + 1;
                            }
                        }
                    }
                    // Container rows are keyed by the bill's AS_ID when isbill is 1 and by the
                    // booking's BSNO otherwise. A null key becomes an empty string before it is
                    // quoted.
                    string bsnoContent;
                    if (isbill == 1)
                    {
                        bsnoContent = m.AS_ID;
                    }
                    else
                    {
                        bsnoContent = m1.BSNO;
                    }
                    List<MsOpSeaeDetail> dbl = GetBodyList("BSNO='" + (bsnoContent ?? "").Replace("'", "''") + "'");
                    // Each container gets an SGP line with its package count, followed by its own
                    // weight and volume lines.
                    foreach (MsOpSeaeDetail m3 in dbl)
                    {
                        MsOpSeaeDetail m2 = m3;
                        strWrite.WriteLine("SGP+" + m2.CNTRNO + "+" + m2.PKGS.ToString() + "'");
                        strWrite.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(m2.KGS, 3) + "'");
                        strWrite.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(m2.CBM, 3) + "'");
                        segcount = segcount + 3;
                    }
                }
                else
                {
                    // For UASC each detail row becomes its own GID, numbered from 1 in query
                    // order. The marks and NCM lines are repeated under every GID, and the single
                    // SGP names the row's own container.
                    if (carrier == "UASC")
                    {
                        string gidsql = "SELECT d.HSCODE,d.KINDPKGS,d.DESCRIPTION,c.CTNALL,c.CNTRNO,c.SEALNO,d.PKGS,isnull(d.KGS,0) as KGS,isnull(d.CBM,0) as CBM from op_ctn_detail d left join op_ctn as c on (c.CTN_ID=d.CTN_ID) where d.CTN_ID in (select CTN_ID from op_ctn where bsno='" + m1.BSNO.ToString().Replace("'", "''") + "') ";
                        DataSet gDataset = da.GetAllSQL(gidsql);
                        if (gDataset != null)
                        {
                            if (gDataset.Tables[0].Rows.Count > 0)
                            {
                                for (int i = 0; i < gDataset.Tables[0].Rows.Count; i++)
                                {
                                    strWrite.WriteLine("GID+" + (i + 1).ToString() + "+" + gDataset.Tables[0].Rows[i]["PKGS"].ToString() + ":" + GetPackageEDICode(gDataset.Tables[0].Rows[i]["KINDPKGS"].ToString(), "INTTR") + "::6:" + gDataset.Tables[0].Rows[i]["KINDPKGS"].ToString() + "'");
                                    segcount = segcount + 1; ;
                                    strWrite.WriteLine("PIA+5+" + gDataset.Tables[0].Rows[i]["HSCODE"].ToString() + ":HS'");
                                    segcount = segcount + 1;
                                    mark = formatINTTREdiStr(gDataset.Tables[0].Rows[i]["DESCRIPTION"].ToString());
                                    mark = mark.Replace("\n", "\\");
                                    mark = mark.Replace("\r", " ");
                                    arrTemp = mark.Split('\\');
                                    if (arrTemp.Length > 0)
                                    {
                                        for (int j = 0; j < arrTemp.Length; j++)
                                        {
                                            strWrite.WriteLine("FTX+AAA+++" + arrTemp[j] + "'");
                                            segcount = segcount + 1;
                                        }
                                    }
                                    // KGS and CBM are parsed from text with decimal.Parse under
                                    // the current culture. Null columns are read as 0 by the
                                    // query.
                                    strWrite.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(decimal.Parse(gDataset.Tables[0].Rows[i]["KGS"].ToString()), 3) + "'");
                                    segcount = segcount + 1;
                                    strWrite.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(decimal.Parse(gDataset.Tables[0].Rows[i]["CBM"].ToString()), 3) + "'");
                                    segcount = segcount + 1;
                                    if (isbill == 1)
                                    {
                                        mark = formatINTTREdiStr(m.MARKS);
                                    }
                                    else
                                    {
                                        mark = formatINTTREdiStr(m1.MARKS);
                                    }
                                    mark = mark.Replace("\n", "\\");
                                    mark = mark.Replace("\r", " ");
                                    string[] arrTemp1 = mark.Split('\\');
                                    if (arrTemp1.Length > 0)
                                    {
                                        for (int j = 0; j < arrTemp1.Length; j++)
                                        {
                                            strWrite.WriteLine("PCI++" + arrTemp1[j] + "'");
                                            segcount = segcount + 1;
                                        }
                                    }
                                    if (ams.GOODSNCM != "")
                                    {
                                        strWrite.WriteLine("RFF+ABT:" + ams.GOODSNCM + "'");
                                        segcount = segcount + 1;
                                    }
                                    strWrite.WriteLine("SGP+" + gDataset.Tables[0].Rows[i]["CNTRNO"].ToString() + "+" + gDataset.Tables[0].Rows[i]["PKGS"].ToString() + "'");
                                    strWrite.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(decimal.Parse(gDataset.Tables[0].Rows[i]["KGS"].ToString()), 3) + "'");
                                    strWrite.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(decimal.Parse(gDataset.Tables[0].Rows[i]["CBM"].ToString()), 3) + "'");
                                    segcount = segcount + 3;
                                }
                            }
                        }
                    }
                    else
                    {
                        // For other carriers, detail rows with the same HS code, package kind and
                        // description are merged. Their packages, weight and volume are summed,
                        // with a null sum read as 0.
                        string gidsql = "SELECT HSCODE,KINDPKGS,DESCRIPTION,isnull(sum(PKGS),0) as PKGS,isnull(sum(KGS),0) as KGS,isnull(sum(CBM),0) as CBM from op_ctn_detail where CTN_ID in (select CTN_ID from op_ctn where bsno='" + m1.BSNO.ToString().Replace("'", "''") + "') GROUP BY HSCODE,KINDPKGS,DESCRIPTION";
                        DataSet gDataset = da.GetAllSQL(gidsql);
                        if (gDataset != null)
                        {
                            if (gDataset.Tables[0].Rows.Count > 0)
                            {
                                for (int i = 0; i < gDataset.Tables[0].Rows.Count; i++)
                                {
                                    strWrite.WriteLine("GID+" + (i + 1).ToString() + "+" + gDataset.Tables[0].Rows[i]["PKGS"].ToString() + ":" + GetPackageEDICode(gDataset.Tables[0].Rows[i]["KINDPKGS"].ToString(), "INTTR") + "::6:" + gDataset.Tables[0].Rows[i]["KINDPKGS"].ToString() + "'");
                                    segcount = segcount + 1; ;
                                    strWrite.WriteLine("PIA+5+" + gDataset.Tables[0].Rows[i]["HSCODE"].ToString() + ":HS'");
                                    segcount = segcount + 1;
                                    mark = formatINTTREdiStr(gDataset.Tables[0].Rows[i]["DESCRIPTION"].ToString());
                                    mark = mark.Replace("\n", "\\");
                                    mark = mark.Replace("\r", " ");
                                    arrTemp = mark.Split('\\');
                                    if (arrTemp.Length > 0)
                                    {
                                        for (int j = 0; j < arrTemp.Length; j++)
                                        {
                                            strWrite.WriteLine("FTX+AAA+++" + arrTemp[j] + "'");
                                            segcount = segcount + 1;
                                        }
                                    }
                                    strWrite.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(decimal.Parse(gDataset.Tables[0].Rows[i]["KGS"].ToString()), 3) + "'");
                                    segcount = segcount + 1;
                                    strWrite.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(decimal.Parse(gDataset.Tables[0].Rows[i]["CBM"].ToString()), 3) + "'");
                                    segcount = segcount + 1;
                                    if (isbill == 1)
                                    {
                                        mark = formatINTTREdiStr(m.MARKS);
                                    }
                                    else
                                    {
                                        mark = formatINTTREdiStr(m1.MARKS);
                                    }
                                    mark = mark.Replace("\n", "\\");
                                    mark = mark.Replace("\r", " ");
                                    string[] arrTemp1 = mark.Split('\\');
                                    if (arrTemp1.Length > 0)
                                    {
                                        for (int j = 0; j < arrTemp1.Length; j++)
                                        {
                                            strWrite.WriteLine("PCI++" + arrTemp1[j] + "'");
                                            segcount = segcount + 1;
                                        }
                                    }
                                    if (ams.GOODSNCM != "")
                                    {
                                        strWrite.WriteLine("RFF+ABT:" + ams.GOODSNCM + "'");
                                        segcount = segcount + 1;
                                    }
                                    // This second query fetches the detail rows behind one group,
                                    // and each row gets an SGP line. Example: rows in container A
                                    // with 10 packages and container B with 5, sharing HS code,
                                    // kind and description, give one GID of 15 followed by SGP
                                    // lines for A and B.
                                    string gidsql1 = "SELECT c.CTNALL,c.CNTRNO,c.SEALNO,d.PKGS,d.KINDPKGS,isnull(d.KGS,0) as KGS,isnull(d.CBM,0) as CBM,d.HSCODE,d.[DESCRIPTION] from op_ctn as c INNER JOIN op_ctn_detail as d on c.CTN_ID=d.CTN_ID where c.bsno='" + m1.BSNO.ToString().Replace("'", "''") + "' and d.HSCODE='" + gDataset.Tables[0].Rows[i]["HSCODE"].ToString().Replace("'", "''") + "' and d.KINDPKGS='" + gDataset.Tables[0].Rows[i]["KINDPKGS"].ToString().Replace("'", "''") + "' and d.DESCRIPTION='" + gDataset.Tables[0].Rows[i]["DESCRIPTION"].ToString().Replace("'", "''") + "'";
                                    DataSet gDataset1 = da.GetAllSQL(gidsql1);
                                    if (gDataset1 != null)
                                    {
                                        if (gDataset1.Tables[0].Rows.Count > 0)
                                        {
                                            for (int i1 = 0; i1 < gDataset1.Tables[0].Rows.Count; i1++)
                                            {
                                                strWrite.WriteLine("SGP+" + gDataset1.Tables[0].Rows[i1]["CNTRNO"].ToString() + "+" + gDataset1.Tables[0].Rows[i1]["PKGS"].ToString() + "'");
                                                strWrite.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(decimal.Parse(gDataset1.Tables[0].Rows[i1]["KGS"].ToString()), 3) + "'");
                                                strWrite.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(decimal.Parse(gDataset1.Tables[0].Rows[i1]["CBM"].ToString()), 3) + "'");
                                                segcount = segcount + 3;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                string bsnoContent1;
                if (isbill == 1)
                {
                    bsnoContent1 = m.AS_ID;
                }
                else {
                    bsnoContent1 = m1.BSNO;
                }
                // The equipment list uses the same key as the containers above: the bill's AS_ID
                // with a bill, otherwise BSNO.
                List<MsOpSeaeDetail> dnl = GetBodyList("BSNO='" + (bsnoContent1 ?? "").Replace("'", "''") + "'");
                foreach (MsOpSeaeDetail m2 in dnl)
                {
                    MsOpSeaeDetail m3 = m2;
                    // The last EQD element is 1 when the booking is shipper-owned (ISCONTAINERSOC)
                    // and 2 otherwise. The size and type code comes from GetCtnEDICode on CTNALL.
                    if (m1.ISCONTAINERSOC)
                        strWrite.WriteLine("EQD+CN+" + m3.CNTRNO + "+" + GetCtnEDICode(m3.CTNALL, "INTTR") + "+1'");
                    else
                        strWrite.WriteLine("EQD+CN+" + m3.CNTRNO + "+" + GetCtnEDICode(m3.CTNALL, "INTTR") + "+2'");
                    strWrite.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(m3.KGS, 3) + "'");
                    strWrite.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(m3.CBM, 3) + "'");
                    segcount = segcount + 3;
                    // Reefer cargo (CARGOID "R") adds the REEFERF value as MEA+AAS when it is not
                    // empty. It also adds TMP with TEMPSET in degrees Celsius after the seal.
                    if (m1.CARGOID == "R")
                    {
                        if (m1.REEFERF != "")
                        {
                            strWrite.WriteLine("MEA+AAE+AAS+CBM:" + m1.REEFERF + "'");
                            segcount = segcount + 1;
                        }
                    }
                    // The seal number is always sent with party code CA, even when SEALNO is
                    // empty.
                    strWrite.WriteLine("SEL+" + m3.SEALNO + "+CA'");
                    segcount = segcount + 1;
                    if (m1.CARGOID == "R")
                    {
                        strWrite.WriteLine("TMP+2+" + m1.TEMPSET + ":CEL'");
                        segcount = segcount + 1;
                    }
                    // Dangerous cargo (CARGOID "D") adds the IMDG class and UN number. The AMS
                    // ATTN contact and ATTNTEL phone are repeated under every container.
                    if (m1.CARGOID == "D")
                    {
                        strWrite.WriteLine("DGS+IMD+" + m1.DCLASS + "+" + m1.DUNNO + "'");
                        strWrite.WriteLine("CTA+HG+:" + ams.ATTN + "'");
                        strWrite.WriteLine("COM+" + ams.ATTNTEL + ":TE'");
                        segcount = segcount + 3;
                    }
                }
            }
            // UNT carries the total of every line counted for the last booking, including UNH and UNT,
            // so the counts must stay in step if segments are added or removed.
            strWrite.WriteLine("UNT+" + segcount.ToString() + "+" + custno + "'");
            // UNZ reports the number of bookings, which matches the number of UNH and UNT pairs
            // written, and repeats the UNB reference.
            strWrite.WriteLine("UNZ+" + headData.Count.ToString() + "+" + unbref + "'");
            // Closing the writer flushes the buffered lines to the file. With an empty headData no
            // UNB or UNH is written, and the two lines above come out as "UNT+0+'" and "UNZ+0+'".
            strWrite.Close();
            fs.Close();
            return filepath;
        }
        #endregion
    }
}
