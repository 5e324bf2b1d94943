/*
 * Writes line-based EDI text files for sea export shipments and mails a generated file per bill.
 * Every record is a numbered tag, colon-separated fields and a closing apostrophe, framed by a 00
 * header and a 99 trailer that carries a running record count. CreateCustomEdiZT writes a manifest
 * and CreateCustomEdiJJ a booking file. Both take rows from headData, fetch more shipment, bill
 * and container rows through DAL lookups whose filters are built with SqlQuote, and cut long free
 * text into fixed-width pieces with formatlengthStr. CreateCustomList creates a customs record per
 * bill, writes a file from it with CreateCustomEdiDS, and builds an email carrying that file,
 * stopping at the first failure.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.MvcShipping.Models.MsOpSeaeEdi;
using HcUtility.Comm;
using static CalbeRo.MvcShipping.DAL.MsOpSeaeDAL.MsOpSeaeDAL;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using System.IO;
using CalbeRo.MvcShipping.Models.FtpSet;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using CalbeRo.MvcShipping.Models.UserBaseInfo;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeEdiDAL
{
    public partial class MsOpSeaeEdiDAL
    {
        #region 舱单报文文件生成
        /// <summary>
        /// 创建舱单报文文件
        /// </summary>
        /// <param name="headData">生成数据</param>
        /// <param name="usercode">用户代码</param>
        /// <param name="path">保存路径</param>
        /// <param name="mblno">主提单号</param>
        /// <param name="filerole">文件状态</param>
        /// <param name="ftpset">FTP信息类</param>
        /// <param name="type">报文类型</param>
        public static string CreateCustomEdiZT(List<MsOpSeaeEdi> headData, string usercode, string path, string mblno, string filerole, CodeFtpSet ftpset, string type,int isbill,int isnotctn)
        {
            // The name is path, a backslash, mblno and a 17-digit timestamp down to milliseconds,
            // with no separator between them. So the same mblno only gives the same name within
            // one millisecond.
            string filepath = path + "\\" + mblno  + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            // An existing file of that name is removed first. FileMode.Create would truncate it in
            // any case.
            if (File.Exists(filepath))
            {
                File.Delete(filepath);
            }
            FileStream fs = new FileStream(filepath, FileMode.Create);
            // Text is written in the platform default encoding, so the bytes of any non-ASCII
            // party or cargo text depend on the host.
            StreamWriter sw = new StreamWriter(fs, Encoding.Default);
            // bodycount becomes the number in the 99 trailer. In this method the 00 header and the
            // 99 trailer themselves are not added to it.
            int bodycount = 0;
            MsOpSeaeBill bill = new MsOpSeaeBill();
            MsOpSeae data= new MsOpSeae();
            // Whatever filerole the caller passes is replaced here, so the header always carries
            // 9.
            filerole = "9";
            // The 00 header takes the sender and receiver codes from ftpset and a yyMMddHHmm
            // stamp.
            sw.WriteLine("00:KMST:MANIFEST:" + filerole + ":" + ftpset.SENDCODE + ":" + ftpset.RECEIVECODE + ":" + DateTime.Now.ToString("yyMMddHHmm") + "'");
            foreach (MsOpSeaeEdi md in headData)
            {
                // With isbill equal to 1, the bill row found by BSNO supplies ports, freight terms
                // and the party, marks and description text. Otherwise the headData row md does.
                if (isbill == 1)
                    bill = MsOpSeaeDAL.MsOpSeaeDAL.GetBillData("BSNO='" + SqlQuote(md.BSNO) + "'");
                // The shipment row is always loaded. It alone supplies delivery place, lane, yard,
                // remark, agent id and EDI remark in both modes.
                data = MsOpSeaeDAL.MsOpSeaeDAL.GetData("BSNO='" + SqlQuote(md.BSNO) + "'");
                // The "P" default never reaches the file, because both branches below replace it
                // with the mapped freight code.
                string BlFrt = "P";

                if (isbill == 1)
                { BlFrt = GetFrtEDICode(bill.BLFRT); }
                else BlFrt = GetFrtEDICode(md.BLFRT);
                if (isbill == 1)
                {
                    // Record 12 carries the trimmed MBLNO, vessel, voyage, service (written twice)
                    // and the ETD as yyyyMMdd. A null MBLNO makes Trim throw.
                    sw.WriteLine("12:" + bill.MBLNO.Trim() + ":::" + bill.VESSEL + ":"
                    + bill.VOYNO + ":" + bill.SERVICE + "::" + GetDateStr(bill.ETD, "yyyyMMdd")
                    + ":" + bill.SERVICE + ":" + BlFrt + "::CCL:CCL:3'");
                    // Record 13 repeats the load port code and name, then gives discharge port,
                    // delivery place (from data), destination and issue place.
                    sw.WriteLine("13:" + bill.PORTLOADID + ":" + bill.PORTLOAD + ":"
                    + bill.PORTLOADID + ":" + bill.PORTLOAD + ":"
                    + bill.PORTDISCHARGEID + ":" + bill.PORTDISCHARGE + ":"
                    + data.PLACEDELIVERYID + ":" + data.PLACEDELIVERY + ":::"
                    + bill.DESTINATIONID + ":" + bill.DESTINATION + "::" + bill.ISSUEPLACE + "'");
                }
                else
                {
                    sw.WriteLine("12:" + md.MBLNO.Trim() + ":::" + md.VESSEL + ":"
                    + md.VOYNO + ":" + md.SERVICE + "::" + GetDateStr(md.ETD, "yyyyMMdd")
                    + ":" + md.SERVICE + ":" + BlFrt + "::CCL:CCL:3'");
                    sw.WriteLine("13:" + md.PORTLOADID + ":" + md.PORTLOAD + ":"
                    + md.PORTLOADID + ":" + md.PORTLOAD + ":"
                    + md.PORTDISCHARGEID + ":" + md.PORTDISCHARGE + ":"
                    + data.PLACEDELIVERYID + ":" + data.PLACEDELIVERY + ":::"
                    + md.DESTINATIONID + ":" + md.DESTINATION+ "::" + md.ISSUEPLACE + "'");
                }
                // Record 14 mixes mapped lane and yard codes from data with the receiving
                // operator, sales and department values from ftpset.
                sw.WriteLine("14:" + GetLaneEDICode(data.LANE) + ":" + ftpset.RECEIVEOP + ":" + ftpset.RECEIVESALE + ":"
                + ftpset.RECEIVEDEPT + ":" + GetCustEdi(data.YARD) + ":ZLF:F:" + data.REMARK + ":3:" 
                + ftpset.SENDCODE + ":" + ftpset.SENDNAME + ":" + data.HBLNO + "'");
                string strData = "";
                if (isbill == 1)
                    strData = formatEdiStr(bill.SHIPPER);
                else strData = formatEdiStr(md.SHIPPER);
                // Shipper text is cut into 70-character pieces. When no pieces come back, record
                // 16 is left out. Records 17, 18 and 20 follow the same rule.
                List<string> listStr = formatlengthStr(strData, 70);
                if (listStr.Count != 0)
                {
                    sw.WriteLine("16:" + ftpset.SENDCODE + ":" + ftpset.SENDNAME + ":" + formatListStr(listStr, 9) + "'");
                }
                if (isbill == 1)
                    strData = formatEdiStr(bill.CONSIGNEE);
                else strData = formatEdiStr(md.CONSIGNEE);
                listStr = formatlengthStr(strData, 70);
                if (listStr.Count != 0)
                {
                    sw.WriteLine("17:::" + formatListStr(listStr, 9) + "'");
                }
                if (isbill == 1)
                    strData = formatEdiStr(bill.NOTIFYPARTY);
                else
                    strData = formatEdiStr(md.NOTIFYPARTY);
                listStr = formatlengthStr(strData, 70);
                if (listStr.Count != 0)
                {
                    sw.WriteLine("18:::" + formatListStr(listStr, 9) + "'");
                }
                if (isbill == 1)
                    strData = formatEdiStr(bill.AGENT);
                else
                    strData = formatEdiStr(data.AGENT);
                listStr = formatlengthStr(strData, 70);
                if (listStr.Count != 0)
                {
                    // The agent text may come from the bill, but the id and its mapped code always
                    // come from the shipment row.
                    sw.WriteLine("20:" + GetCustEdi(data.AGENTID) + ":" + data.AGENTID + ":" + formatListStr(listStr, 9) + "'");
                }
                // Records 23 to 25 always use the md contact fields, whatever isbill says.
                sw.WriteLine("23::" + md.SHIPPERNAME + ":" + md.SHIPPERADDR1 + ":" + md.SHIPPERTEL + "'");
                sw.WriteLine("24::" + md.CONSIGNEENAME + ":" + md.CONSIGNEEADDR1 + ":" + md.CONSIGNEETEL + "'");
                // When ISSAMECONSIGNEE is set, record 25 repeats the consignee contact in place of
                // the notify party.
                if (!md.ISSAMECONSIGNEE)
                    sw.WriteLine("25::" + md.NOTIFYPARTYNAME + ":" + md.NOTIFYPARTYADDR1 + ":" + md.NOTIFYPARTYTEL + "'");
                else sw.WriteLine("25::" + md.CONSIGNEENAME + ":" + md.CONSIGNEEADDR1 + ":" + md.CONSIGNEETEL + "'");
                // One 31 record is written per summed container row for this BSNO. These lines are
                // not added to bodycount.
                List<MsOpSeaeDetail> listctn = MsOpSeaeDAL.MsOpSeaeDAL.GetBodyListSum("BSNO='" + SqlQuote(md.BSNO) + "'");
                foreach (MsOpSeaeDetail cdetail in listctn)
                {
                    sw.WriteLine("31:" + GetCtnEDICode(cdetail.CTNALL) + ":" + cdetail.CTNNUM + ":F'");
                }
                // An empty CARGOID is treated as "S". Only "R" adds the 43 record with maximum and
                // minimum temperatures.
                string cargotype = md.CARGOID;
                if (cargotype == "")
                    cargotype = "S";
                sw.WriteLine("41:1::" + md.PKGS.ToString() + ":" + GetPackageEDICode(md.KINDPKGS) + ":" + md.KINDPKGS + ":" + md.KGS.ToString() + ":" + md.CBM.ToString() + "'");
                // A flat 10 is added per shipment to account for the records written so far,
                // rather than a line-by-line count.
                bodycount = bodycount + 10;
                if (cargotype == "R")
                {
                    sw.WriteLine("43:::::::::C:" + md.TEMPMAX + ":" + md.TEMPMIN + ":::'");
                    bodycount = bodycount + 1;
                }
                // Marks pieces are packed ten to a 44 record. The eleventh piece flushes the
                // record and starts a new one, and num is reset to 1 and then increased to 2.
                // Example: with 12 pieces, the first record holds pieces 1 to 10 and the second is
                // "44:1:p11:p12:", which keeps a trailing colon because it has fewer than ten.
                int num = 1;
                string str = "";
                if (isbill == 1)
                    strData = formatEdiStr(bill.MARKS);
                else
                    strData = formatEdiStr(md.MARKS);
                listStr = formatlengthStr(strData, 70);
              
                if (listStr.Count != 0)
                {
                    for (int i = 0; i < listStr.Count; i++)
                    {
                        if (num <= 10)
                        {
                            #region
                            if (num == 1)
                                str = "44:1:" + listStr[i] + ":";
                            else
                            {
                                if (num == 10)
                                    str = str + listStr[i];
                                else str = str + listStr[i] + ":";
                            }
                            #endregion
                        }
                        else
                        {
                            num = 1;
                            sw.WriteLine(str+ "'");
                            str = "44:1:" + listStr[i] + ":";
                            bodycount = bodycount + 1;
                        }
                        num++;
                    }
                    // This flushes the last, partly filled record. str is never empty here once
                    // the list has pieces.
                    if (str != "")
                    {
                        sw.WriteLine(str + "'");
                        bodycount = bodycount + 1;
                    }
                }
                // The description is packed the same way, five pieces to a 47 record.
                if (isbill == 1)
                    strData = formatEdiStr(bill.DESCRIPTION);
                else
                    strData = formatEdiStr(md.DESCRIPTION);
                listStr = formatlengthStr(strData, 70);
                // num and str are reset so that leftover marks text cannot leak into the
                // description records.
                num = 1;
                str = "";
                if (listStr.Count != 0)
                {
                    for (int i = 0; i < listStr.Count; i++)
                    {
                        if (num <= 5)
                        {
                            #region
                            if (num == 1)
                                str = "47:1:" + listStr[i] + ":";
                            else
                            {
                                if (num == 5)
                                    str = str + listStr[i];
                                else str = str + listStr[i] + ":";
                            }
                            #endregion
                        }
                        else
                        {
                            num = 1;
                            sw.WriteLine(str+"'");
                            str = "47:1:" + listStr[i] + ":";
                            bodycount = bodycount + 1;
                        }
                        num++;
                    }
                }
                if (str != "")
                {
                    sw.WriteLine(str+"'");
                    bodycount = bodycount + 1;
                }
                // When isnotctn is 1, a single 51 record with empty container fields stands in for
                // the real container rows.
                if (isnotctn == 1)
                {
                    sw.WriteLine("51:1:::::::::::::::'");
                    bodycount = bodycount + 1;
                }
                else
                {
                    // The container rows for this BSNO each give a 51 record.
                    List<MsOpSeaeEdiCtn> blist = GetBodyList("BSNO='" + SqlQuote(md.BSNO) + "'");
                    foreach (MsOpSeaeEdiCtn c in blist)
                    {
                        // Weight is written twice: KGS times 1000 and KGS times 10000. For
                        // example, KGS 2.5 writes 2500 and 25000. Between them sits a weight
                        // looked up from the container type.
                        sw.WriteLine("51:1:" + c.CNTRNO + ":" + c.SEALNO + ":" + GetCtnEDICode(c.CTNALL) + ":F:"
                            + c.PKGS.ToString() + ":" + GetPackageEDICode(c.KINDPKGS) + ":" + c.KINDPKGS + ":" + (c.KGS * 1000).ToString()
                            + ":" + GetCtnWeight(c.CTNALL).ToString() + ":" + (c.KGS * 10000).ToString() + "'");
                        bodycount = bodycount + 1;
                    }
                }
                // One more is counted per shipment, whether or not the 71 remark record follows.
                bodycount = bodycount + 1;
                strData = formatEdiStr(data.EDIREMARK);
                listStr = formatlengthStr(strData, 70);
                if (listStr.Count != 0)
                {
                    // The EDI remark always comes from the shipment row, cut into 70-character
                    // pieces and passed to formatListStr with 10.
                    sw.WriteLine("71:" + formatListStr(listStr, 10) + "'");
                    bodycount = bodycount + 1;
                }
            }
            // The trailer is written with Write, so the file ends without a line break after it.
            sw.Write("99:" + bodycount.ToString() + "'");
            // Closing the writer flushes buffered text before the stream is closed.
            sw.Close();
            fs.Close();
            return filepath;
        }
        #endregion


        #region 订舱报文文件生成
        /// <summary>
        /// 创建订舱报文文件
        /// </summary>
        /// <param name="headData">生成数据</param>
        /// <param name="usercode">用户代码</param>
        /// <param name="path">保存路径</param>
        /// <param name="mblno">主提单号</param>
        /// <param name="filerole">文件状态</param>
        /// <param name="ftpset">FTP信息类</param>
        /// <param name="type">报文类型</param>
        public static string CreateCustomEdiJJ(List<MsOpSeaeEdi> headData, string usercode, string path, string mblno, string filerole, CodeFtpSet ftpset, string type)
        {
            // The file name is built the same way as in the manifest: path, mblno and a
            // millisecond timestamp.
            string filepath = path + "\\" + mblno + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (File.Exists(filepath))
            {
                File.Delete(filepath);
            }
            FileStream fs = new FileStream(filepath, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs, Encoding.Default);
            // Unlike the manifest, this count includes the 00 header (added next) and the 99
            // trailer (added before it is written).
            int bodycount = 0;
            MsOpSeaeBill bill = new MsOpSeaeBill();
            // The caller's filerole is overwritten, so the header always says 9.
            filerole = "9";
            // The booking header uses SENDNAME, not SENDCODE, and a four-digit-year stamp.
            sw.WriteLine("00:BOOKQD:BOOKING ORDER FORM:" + filerole + ":" + ftpset.SENDNAME + ":" + ftpset.RECEIVECODE + ":" + DateTime.Now.ToString("yyyyMMddHHmm") + "'");
            bodycount++;
            // Records 10 and 11 are written only once. The vessel, voyage, ETD and load port of
            // the first headData row stand for the whole file.
            bool first = true;
            foreach (MsOpSeaeEdi md in headData)
            {
                if (first)
                {
                    sw.WriteLine("10::" + md.VESSEL + "::" + md.VOYNO + "::::" + GetDateStr(md.ETD, "yyyyMMdd") + "::" + md.PORTLOAD + ":::'");
                    sw.WriteLine("11:SJJ:'");
                    bodycount = bodycount + 2;
                    first = false;
                }
                string BlFrt = "P";
                BlFrt = GetFrtEDICode(md.BLFRT);
                // When PACKINGTYPE equals the literal 拼箱, record 12 leads with the HBLNO, sets the
                // final flag to Y and adds MBLNO at the end. Otherwise it leads with MBLNO and the
                // flag is N.
                if (md.PACKINGTYPE == "拼箱")
                {
                    sw.WriteLine("12:" + md.HBLNO.Trim() + "::::::" + md.PORTLOADID + ":" + md.PORTLOAD + ":" + md.SERVICE + ":" + BlFrt + ":" + GetDateStr(md.ETD, "yyyyMMdd") + "::::Y:::Y:" + md.MBLNO + "'");
                }
                else
                {
                    sw.WriteLine("12:" + md.MBLNO.Trim() + "::::::" + md.PORTLOADID + ":" + md.PORTLOAD + ":" + md.SERVICE + ":" + BlFrt + ":" + GetDateStr(md.ETD, "yyyyMMdd") + "::::Y:::N:'");
                }
                sw.WriteLine("13:" + md.PORTDISCHARGEID + ":" + md.PORTDISCHARGE + ":" + md.PLACEDELIVERYID + ":" + md.PLACEDELIVERY + ":::::'");
                string strData = "";
            
                // Names and addresses are cut into 35-character pieces. Name and address are
                // passed to formatListStr with 4 and 5. Records 16 to 18 are written even when the
                // text is empty.
                List<string> listStr = formatlengthStr(md.SHIPPERNAME, 35);
                List<string> listStr1 = formatlengthStr(md.SHIPPERADDR1, 35);
                sw.WriteLine("16::" + formatListStr(listStr, 4) + ":" + formatListStr(listStr1, 5) + "'");
                listStr = formatlengthStr(md.CONSIGNEENAME, 35);
                listStr1 = formatlengthStr(md.CONSIGNEEADDR1, 35);
                sw.WriteLine("17::" + formatListStr(listStr, 4) + ":" + formatListStr(listStr1, 5) + "'");
                listStr = formatlengthStr(md.NOTIFYPARTYNAME, 35);
                listStr1 = formatlengthStr(md.NOTIFYPARTYADDR1, 35);
                sw.WriteLine("18::" + formatListStr(listStr, 4) + ":" + formatListStr(listStr1, 5) + "'");

                // CARGOID is defaulted here as in the manifest, but cargotype is not read again in
                // this method.
                string cargotype = md.CARGOID;
                if (cargotype == "")
                    cargotype = "S";
                // Weight is written with one decimal and volume with three. string.Format uses the
                // current culture, so the decimal separator follows the server settings.
                sw.WriteLine("41:1::" + md.PKGS.ToString() + ":" + GetPackageEDICode(md.KINDPKGS) + ":" + md.KINDPKGS + ":" + string.Format("{0:0.0}", md.KGS) + "::" + string.Format("{0:0.000}", md.CBM) + "'");
                // This 6 covers records 12, 13, 16, 17, 18 and 41 for this row.
                bodycount = bodycount + 6;
                int num = 1;
                string str = "";
                strData = formatEdiStr(md.MARKS);
                // Marks pieces are 35 characters wide here. The 44 records omit the "1:" item
                // field used in the manifest, and otherwise pack ten pieces per record the same
                // way.
                listStr = formatlengthStr(strData, 35);
                if (listStr.Count != 0)
                {
                    for (int i = 0; i < listStr.Count; i++)
                    {
                        if (num <= 10)
                        {
                            #region
                            if (num == 1)
                                str = "44:" + listStr[i] + ":";
                            else
                            {
                                if (num == 10)
                                    str = str + listStr[i];
                                else str = str + listStr[i] + ":";
                            }
                            #endregion
                        }
                        else
                        {
                            num = 1;
                            sw.WriteLine(str + "'");
                            str = "44:" + listStr[i] + ":";
                            bodycount = bodycount + 1;
                        }
                        num++;
                    }
                    if (str != "")
                    {
                        sw.WriteLine(str + "'");
                        bodycount = bodycount + 1;
                    }
                }
                // Description pieces stay 70 wide and pack five per 47 record, as in the manifest.
                strData = formatEdiStr(md.DESCRIPTION);
                listStr = formatlengthStr(strData, 70);
                num = 1;
                str = "";
                if (listStr.Count != 0)
                {
                    for (int i = 0; i < listStr.Count; i++)
                    {
                        if (num <= 5)
                        {
                            #region
                            if (num == 1)
                                str = "47:" + listStr[i] + ":";
                            else
                            {
                                if (num == 5)
                                    str = str + listStr[i];
                                else str = str + listStr[i] + ":";
                            }
                            #endregion
                        }
                        else
                        {
                            num = 1;
                            sw.WriteLine(str + "'");
                            str = "47:" + listStr[i] + ":";
                            bodycount = bodycount + 1;
                        }
                        num++;
                    }
                }
                if (str != "")
                {
                    sw.WriteLine(str + "'");
                    bodycount = bodycount + 1;
                }
                // Containers are looked up by MFNO, not BSNO. CTNALL is written as it is stored,
                // not mapped, and the fill flag is L.
                List<MsOpSeaeEdiCtn> blist = GetBodyList("MFNO='" + SqlQuote(md.MFNO) + "'");
                foreach (MsOpSeaeEdiCtn c in blist)
                {
                    sw.WriteLine("51:1:" + c.CNTRNO + ":" + c.SEALNO + ":" + c.CTNALL + ":L:"
                        + c.PKGS.ToString() + ":" + string.Format("{0:0.00}", c.KGS)
                        + "::" + string.Format("{0:0.000}", c.CBM) + "::::::'");
                    bodycount = bodycount + 1;
                }
                // Record 52 splits CTNALL into its first two and next two characters, so "40HQ"
                // gives "40" and "HQ". A CTNALL shorter than four characters makes Substring throw
                // ArgumentOutOfRangeException.
                List<MsOpSeaeEdiCtn> cblist = GetCtnSum("MFNO='" + SqlQuote(md.MFNO) + "'");
                foreach (MsOpSeaeEdiCtn c in cblist)
                {
                    sw.WriteLine("52:" + c.CTNALL.Substring(0,2) + ":" + c.CTNALL.Substring(2, 2) + ":" +
                            c.CTNNUM + "'");
                    bodycount = bodycount + 1;
                }
            }
            // This adds the 99 trailer itself to the count.
            bodycount = bodycount + 1;
            sw.WriteLine("99:" + bodycount.ToString() + "'");
            sw.Close();
            fs.Close();
            return filepath;
        }
        #endregion

        /// <summary>
        /// 创建列表文件
        /// </summary>
        public static DBResult CreateCustomList(List<MsOpSeae> billList,
            string userid,string usercode,string companyid,string path,string companyname,string dcarrier,
            int iscvessel,CodeFtpSet ftpset,string remarks)
        {
            DBResult bdres = new DBResult();
            // Company defaults are fetched once and shared by every CreateCustomdb call in the
            // loop.
            var cdef = CalbeRo.MvcShipping.DAL.MsOpSeaeDAL.MsOpSeaeDAL.GetCompanyDef(companyid);
            try
            {
                foreach (var item in billList)
                {
                    // On success, bres.Data holds the MFNO of the new customs record, which the
                    // next line uses to read it back.
                    var bres = CalbeRo.MvcShipping.DAL.MsOpSeaeDAL.MsOpSeaeDAL.CreateCustomdb(item, "", cdef, usercode, companyid);
                    if (bres.Success)
                    {
                        MsOpSeaeEdi data = GetData("MFNO='" + SqlQuote(Convert.ToString(bres.Data)) + "'");
                        // The path returned for the generated file becomes the mail attachment.
                        string filepath = CreateCustomEdiDS(data, usercode, path, ftpset, dcarrier, companyname, item.MBLNO);
                        // remarks is reassigned inside the loop, so the prefix piles up. With
                        // three bills and iscvessel 1, the third mail carries it three times.
                        if (iscvessel == 1)
                            remarks = "更换船名航次或提单号" + "  " + remarks;
                        string subject = "申请发送" + " 主提单号:" + item.MBLNO + " " + dcarrier;
                        // Phone and email come from the first user row matching userid and stay
                        // blank when there is none.
                        List<UserBaseInfoModel> list = CalbeRo.MvcShipping.DAL.MsBaseInfoDAL.MsBaseInfoDAL.GetUserBaseList("USERID='" + SqlQuote(userid) + "'");
                        string tel = "";
                        string email = "";
                        if (list.Count > 0)
                        {
                            UserBaseInfoModel uum = list[0];
                            tel = uum.OFFICEPHONE;
                            email = uum.EMAIL1;
                        }
                        string body = ("公司名称：" + companyname + "\r\n" +
                            "申请人：" + usercode + "\r\n" +
                            "邮箱：" + email + "\r\n" +
                            "电话：" + tel + "\r\n" +
                            "备注：" + remarks + "\r\n" +
                            "主提单号：" + item.MBLNO).ToString();
                        // The mail is built with the per-bill subject and body. The flag is false,
                        // passed as the constructor's last argument.
                        CalbeRo.MvcShipping.DAL.DsSendmail.SendEmail emailService = new CalbeRo.MvcShipping.DAL.DsSendmail.SendEmail("service@mailhost.example", "admin@mailhost.example", "", "", subject, body, false);
                        string attach = filepath;
                        emailService.Attachments(attach);
                        // SMTP user and password are read from the custommailuser and
                        // custommailpassword app settings.
                        emailService.SetSmtp(System.Configuration.ConfigurationManager.AppSettings["custommailuser"], System.Configuration.ConfigurationManager.AppSettings["custommailpassword"], "smtpcom.263xmail.com", 25, false, System.Net.Mail.MailPriority.Normal);
                    }
                    else
                    {
                        // A failed CreateCustomdb ends the whole call. Records and files already
                        // made for earlier bills are kept.
                        bdres.Success = false;
                        bdres.Message = "发送错误，请重试或联系系统管理员";
                        return bdres;
                    }
                }
                // A fresh result is made so that success is reported only after every bill has
                // been handled.
                bdres = new DBResult();
                bdres.Success = true;
                bdres.Message = "发送成功";
            }
            catch (Exception)
            {
                // Any exception is swallowed and reported with the same generic message as a
                // failed create.
                bdres.Success = false;
                bdres.Message = "发送错误，请重试或联系系统管理员";
                return bdres;
            }
            return bdres;
        }

        /// <summary>
        /// Null becomes an empty string and each single quote is doubled, so AB'C becomes AB''C
        /// inside the quoted filter text.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

    }
}
