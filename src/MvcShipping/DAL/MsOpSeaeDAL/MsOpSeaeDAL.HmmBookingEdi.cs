/*
 * Writes a booking message for one or more shipment records as a text file and returns the file's
 * path. Each line is a colon-separated record that ends with an apostrophe. A 00 header comes
 * first. Each shipment then adds a fixed run of records: 02, 03, 11, 12, 14 and 15, optional 17
 * and 20 to 23, then 41, optional 43, 44, 47, 48, 51 and 90. A 99 trailer ends the file with the
 * count of all lines written. Bill, AMS and container data are looked up per shipment through a
 * BSNO condition; when isbill is 1, ports, parties, marks and description come from the bill
 * record rather than the head record.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Common;
using System.Linq;
using System.Text;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.FtpSet;
using WebSqlHelper;
using System.IO;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        #region 生成EDI HMM
        /// <summary>
        /// The type argument is only used as the mapping key for GetPortEDICode. The ftpset fields
        /// fill the sender and receiver parts of the 00, 11 and 90 records.
        /// </summary>
        public static string CreateEdiHMM(List<MsOpSeae> headData, string usercode, string path, string mblno, string filetype, string filerole, CodeFtpSet ftpset, string type, int isbill)
        {
            // The file name is mblno followed by a 17-digit timestamp down to milliseconds, so two
            // calls for the same bill number within one millisecond would get the same name.
            string c = path + "\\" + mblno + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (File.Exists(c))
                File.Delete(c);
            FileStream cc = new FileStream(c, System.IO.FileMode.Create);
            // Encoding.Default writes non-ASCII text in the machine's default code page on .NET
            // Framework, so the bytes of Chinese names depend on the server's settings.
            StreamWriter sw = new StreamWriter(cc, System.Text.Encoding.Default);
            // Every WriteLine below is paired with an increment of lineNo, starting with the
            // header. The increment just before the trailer counts the trailer itself, so the 99
            // record equals the total number of lines in the file.
            int lineNo = 0;
            MsOpSeaeBill mbd;
            MsOpSeaeAms mad;
            sw.WriteLine("00:IFTMBF:BOOKING:" + filerole + ":" + ftpset.SENDCODE + ":" + ftpset.RECEIVECODE + ":" + System.DateTime.Now.ToString("yyyyMMddHHmm") + "'");
            lineNo++;
            foreach (MsOpSeae mhdata in headData)
            {
                // Single quotes in BSNO are doubled so the value can sit inside a SQL string
                // literal. A null BSNO gives BSNO=''. The same condition string feeds the bill,
                // AMS, container-sum and container-list lookups.
                string bsnoCondition = "BSNO='" + (mhdata.BSNO == null ? null : mhdata.BSNO.Replace("'", "''")) + "'";
                if (isbill == 1)
                {
                    mbd = GetBillData(bsnoCondition);
                }
                else
                    mbd = new MsOpSeaeBill();
                mad = GetAmsData(bsnoCondition);
                // The order remark's line breaks are turned into spaces here so the remark stays
                // inside this one record line. Record 23 later writes the same remark again, split
                // into 35-character pieces.
                sw.WriteLine("02:" + mhdata.CUSTNO.Trim() + ":" + mhdata.MBLNO.Trim() + ":" + mhdata.SERVICE + ":" + formatEdiStr(mad.ORDERREMARK.Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ")) + ":" + "HMM" + "::::::::::" + mhdata.CONTRACTNO + "::'");
                lineNo++;

                string a = "";
                // Only the exact value 正本 maps to ORI; any other ISSUETYPE, including null, is
                // sent as EXP.
                if (mhdata.ISSUETYPE == "正本")
                    a = "ORI";
                else
                    a = "EXP";
                sw.WriteLine("03:" + a + ":" + mhdata.ISSUEPLACEID.Trim() + ":" + mhdata.ISSUEPLACE.Trim() + ":" + GetDateStr(mhdata.ISSUEDATE, "yyyyMMdd") + ":" + GetBillNum2(mhdata.NOBILL) + ":" + mhdata.PORTLOADID + ":" + mhdata.PREPARDAT + ":" + mhdata.PAYABLEAT + "::'");
                lineNo++;
                // The vessel code is looked up with the HMMEDI key, and the receiver code from
                // ftpset is repeated inside record 11.
                sw.WriteLine("11:" + GetVesselEDICode(mhdata.VESSEL, "HMMEDI") + ":" + mhdata.VESSEL + ":" + mhdata.VOYNO + ":::" + ftpset.RECEIVECODE + ":::::::'");
                lineNo++;
                // Place of receipt, loading, discharge, delivery and destination each go out as a
                // mapped code followed by the stored name.
                if (isbill == 1)
                {
                    sw.WriteLine("12:" + GetPortEDICode(mbd.PLACERECEIPTID, type) + ":" + mbd.PLACERECEIPT + ":" + GetPortEDICode(mbd.PORTLOADID, type) + ":" + mbd.PORTLOAD + ":" + GetPortEDICode(mbd.PORTDISCHARGEID, type) + ":" + mbd.PORTDISCHARGE + ":::" + GetPortEDICode(mbd.PLACEDELIVERYID, type) + ":" + mbd.PLACEDELIVERY + ":" + GetPortEDICode(mbd.DESTINATIONID, type) + ":" + mbd.DESTINATION + "'");
                }
                else
                {
                    sw.WriteLine("12:" + GetPortEDICode(mhdata.PLACERECEIPTID, type) + ":" + mhdata.PLACERECEIPT + ":" + GetPortEDICode(mhdata.PORTLOADID, type) + ":" + mhdata.PORTLOAD + ":" + GetPortEDICode(mhdata.PORTDISCHARGEID, type) + ":" + mhdata.PORTDISCHARGE + ":::" + GetPortEDICode(mhdata.PLACEDELIVERYID, type) + ":" + mhdata.PLACEDELIVERY + ":" + GetPortEDICode(mhdata.DESTINATIONID, type) + ":" + mhdata.DESTINATION + "'");
                }
                lineNo++;
                string frteddicode = GetFrtEDICode(mhdata.BLFRT);
                // When the freight term has no mapped code, both records 14 and 15 fall back to P
                // while record 14 still carries the raw BLFRT text.
                if (frteddicode != "")
                {
                    sw.WriteLine("14:" + frteddicode + ":" + mhdata.BLFRT + "'");
                    sw.WriteLine("15:::" + frteddicode + ":::::::'");
                }
                else
                {
                    sw.WriteLine("14:P:" + mhdata.BLFRT + "'");
                    sw.WriteLine("15:::P:::::::'");
                }
                lineNo += 2;
                string str_msg = "";
                List<string> splitresult = null;
                // Record 17 is written only when EDIREMARK is non-blank and still non-empty after
                // formatEdiStr.
                if (mhdata.EDIREMARK.Trim() != "")
                {
                    str_msg = formatEdiStr(mhdata.EDIREMARK);
                    splitresult = formatlengthStr(str_msg, 70);
                    if (str_msg != "")
                    {
                        sw.WriteLine("17:" + formatListStr(splitresult, 5) + "'");
                        lineNo += 1;
                    }
                }
                if (isbill == 1)
                    str_msg = formatEdiStr(mbd.SHIPPER);
                else
                    str_msg = formatEdiStr(mhdata.SHIPPER);
                splitresult = formatlengthStr(str_msg, 35);
                // Records 20, 21 and 22 are left out whenever their party text yields no
                // 35-character pieces. When written, the pieces start after an empty second field.
                if (splitresult.Count != 0)
                {
                    sw.WriteLine("20::" + formatListStr(splitresult, 6) + "'");
                    lineNo += 1;
                }
                if (isbill == 1)
                    str_msg = formatEdiStr(mbd.CONSIGNEE);
                else
                    str_msg = formatEdiStr(mhdata.CONSIGNEE);
                splitresult = formatlengthStr(str_msg, 35);
                if (splitresult.Count != 0)
                {
                    sw.WriteLine("21::" + formatListStr(splitresult, 6) + "'");
                    lineNo += 1;
                }
                if (isbill == 1)
                    str_msg = formatEdiStr(mbd.NOTIFYPARTY);
                else
                    str_msg = formatEdiStr(mhdata.NOTIFYPARTY);
                splitresult = formatlengthStr(str_msg, 35);
                if (splitresult.Count != 0)
                {
                    sw.WriteLine("22::" + formatListStr(splitresult, 6) + "'");
                    lineNo += 1;
                }
                // Record 23 depends only on the AMS remark, so it is the same whether or not
                // isbill is 1.
                if (mad.ORDERREMARK.Trim() != "")
                {
                    str_msg = formatEdiStr(mad.ORDERREMARK);
                    splitresult = formatlengthStr(str_msg, 35);
                    if (splitresult.Count != 0)
                    {
                        sw.WriteLine("23::" + formatListStr(splitresult, 5) + "'");
                        lineNo += 1;
                    }
                }
                string cargoTypeEDICode = mhdata.CARGOID;
                // An empty cargo id or one made of a single space becomes S. Only R (reefer
                // temperatures) and D (dangerous goods class, page, UN number, label) add a 43
                // record.
                if (cargoTypeEDICode == "" || cargoTypeEDICode == " ") cargoTypeEDICode = "S";
                decimal tareweight = mad.KINGTAREWEIGHT;
                // A zero tare weight from the AMS data is sent as 100.
                if (tareweight == 0) tareweight = 100;
                sw.WriteLine("41:1::" + cargoTypeEDICode + ":" + mhdata.PKGS + ":" + GetPackageEDICode(mhdata.KINDPKGS, "HMMESI") + ":" + mhdata.KINDPKGS + ":" + tareweight + ":" + mhdata.CBM + "::::::" + mhdata.KGS + ":::'");
                lineNo++;
                //temperature
                if (cargoTypeEDICode == "R")
                {
                    sw.WriteLine("43::::::::::" + mhdata.REEFERF + ":C:" + mhdata.TEMPSET + ":" + mhdata.TEMPMIN + ":" + mhdata.TEMPMAX + ":::::'");
                    lineNo += 1;
                }
                //DG
                else if (cargoTypeEDICode == "D")
                {
                    sw.WriteLine("43:" + mhdata.DCLASS + ":" + mhdata.DPAGE + ":" + mhdata.DUNNO + ":" + mhdata.DLABEL + ":::::::::::::::'");
                    lineNo += 1;
                }
                if (isbill == 1)
                    str_msg = formatEdiStr(mbd.MARKS);
                else
                    str_msg = formatEdiStr(mhdata.MARKS);
                splitresult = formatlengthStr(str_msg, 35);
                // The loop runs Count/9 + 1 times, so it can make one pass too many. With 18
                // pieces it makes 3 passes and the third builds only "44:" plus colons, which is
                // not written. With no pieces, the single pass builds colons only and is not
                // written either.
                for (int i = 0; i <= splitresult.Count / 9; i++)
                {
                    // Each 44 line carries up to nine mark pieces in nine colon-separated fields.
                    // For example, with 11 pieces, pass 0 writes pieces 0 to 8 and pass 1 writes
                    // pieces 9 and 10 followed by seven empty fields.
                    string markln = "44:";
                    for (int j = 0; j < 9; j++)
                    {
                        if (i * 9 + j < splitresult.Count) markln += splitresult[i * 9 + j];
                        if (j < 8) markln += ":";
                    }
                    // The separators are always appended, so a line with no pieces is "44:" and
                    // eight colons.
                    if (markln != "44:::::::::")
                    {
                        sw.WriteLine(markln + "'");
                        lineNo += 1;
                    }
                }
                if (isbill == 1)
                    str_msg = formatEdiStr(mbd.DESCRIPTION);
                else
                    str_msg = formatEdiStr(mhdata.DESCRIPTION);
                splitresult = formatlengthStr(str_msg, 70);
                // j1 is the position of the next piece in the current 47 line. Pieces 1 to 4 are
                // each followed by a colon and piece 5 gets none, so a full line holds five
                // pieces.
                int j1 = 1; string descstr = "";
                if (splitresult.Count != 0)
                {
                    for (int i = 0; i < splitresult.Count; i++)
                    {
                        if (j1 <= 5)
                        {
                            if (j1 == 1)
                                descstr = "47:" + splitresult[i] + ":";
                            else
                                if (j1 == 5) descstr += splitresult[i];
                                else
                                    descstr = descstr + splitresult[i] + ":";
                        }
                        else
                        {
                            // A sixth piece flushes the full line and starts a new one with
                            // itself. Because j1 is then incremented to 2, the groups stay at
                            // five. For example, 7 pieces give one line with pieces 1 to 5 and one
                            // line with "47:p6:p7:".
                            j1 = 1;
                            sw.WriteLine(descstr + "'");
                            descstr = "47:" + splitresult[i] + ":";
                            lineNo += 1;
                        }
                        j1++;
                    }
                }
                // This writes the last, possibly partial, group. descstr stays empty when the
                // description yields no pieces, so no 47 line is written then.
                if (descstr != "")
                {
                    sw.WriteLine(descstr + "'");
                    lineNo += 1;
                }
                // For the two listed BLTYPE values, one 48 line is written per container-type
                // summary with the F flag, then one 51 line per container. Any other type gets a
                // single 48 line with L and no container lines.
                if (mhdata.BLTYPE == "整箱" || mhdata.BLTYPE == "拼箱主票")
                {
                    List<MsOpSeaeDetail> ctnslist = GetCtnSum(bsnoCondition);
                    foreach (MsOpSeaeDetail ctnsdata in ctnslist)
                    {
                        MsOpSeaeDetail msods = (MsOpSeaeDetail)ctnsdata;
                        sw.WriteLine("48:" + GetCtnEDICode(msods.CTNALL, "HMMEDI") + ":" + msods.CTNNUM + ":F:::::N'");
                        lineNo += 1;
                    }
                    List<MsOpSeaeDetail> djlist = GetBodyList(bsnoCondition);
                    foreach (MsOpSeaeDetail djdata in djlist)
                    {
                        MsOpSeaeDetail msod = (MsOpSeaeDetail)djdata;
                        // Containers with an empty number are skipped, so 51 lines can be fewer
                        // than the detail rows.
                        if (msod.CNTRNO != "")
                        {
                            sw.WriteLine("51:" + msod.CNTRNO + ":" + GetCtnEDICode(msod.CTNALL, "HMMEDI") + ":" + msod.SEALNO + ":" + msod.PKGS + ":" + msod.KGS + ":'");
                            lineNo += 1;
                        }
                    }
                }
                else
                {
                    sw.WriteLine("48:::L:::::N'");
                    lineNo += 1;
                }
                // The sender contact record is repeated at the end of every shipment, not once per
                // file.
                sw.WriteLine("90:" + ftpset.SENDCODE + ":" + ftpset.SENDNAME + ":" + ftpset.SENDCOMPANYCODE + ":" + ftpset.SENDATTN + ":" + ftpset.SENDTEL + ":" + ftpset.SENDTEL + ":" + ftpset.SENDEMAIL + "'");
                lineNo += 1;
            }
            // This increment counts the 99 trailer line that follows.
            lineNo++;
            sw.WriteLine("99:" + lineNo.ToString() + "'");
            sw.Close();
            cc.Close();
            // The returned value is the full path of the written file.
            return c;
        }
        #endregion
    }
}
