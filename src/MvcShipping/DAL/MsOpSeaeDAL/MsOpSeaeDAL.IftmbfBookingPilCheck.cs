/*
 * Builds a carrier booking EDI text file from sea-export booking records, checks records before a
 * PIL customer EDI is made, and provides small string helpers for EDI fields. CreateEdiIFTMBF2
 * writes a 00 header, then for each record a run of colon-separated segments ending in an
 * apostrophe (10 vessel, 12 ports, 14 reference, 20–22 parties, 40 container types, 41/43 cargo,
 * 44 marks, 47 description, 48 containers, 60 freight, 70 remarks, 71 issue). It then writes a 99
 * trailer that carries the running count in messageLen. With isbill equal to 1, ports, marks and
 * description come from bill data; the rest come from the booking record. IsCreateEdiPIL appends
 * one message per failed rule to a single string, so an empty return means every rule passed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using CalbeRo.MvcShipping.DAL;
using System.Data.SqlClient;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Security.Cryptography;
using CalbeRo.MvcShipping.Models;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using CalbeRo.MvcShipping.Models.FtpSet;
using System.Linq;
namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {

        #region 生成DEA EDI (船公司IFTMBF)
        /// <summary>
        /// 生成DEA EDI (船公司IFTMBF)
        /// </summary>
        /// <param name="headData">需要生成EDI数据集合</param>
        /// <param name="usercode">登录人代码</param>
        /// <param name="path">EDI文件保存路径</param>
        /// <param name="mblno">EDI文件名（单号.txt）</param>
        /// <param name="filetype">正本\确认版</param>
        /// <param name="filerole">船代\货代</param>
        /// <param name="ftpset">FTP设置</param>
        /// <param name="type">NNC-CNTAO-NNC4\HPQ-CNSHA-HPQ\PIL-PILSH-CNSHA</param>
        /// <param name="isbill">使用提单数据</param>
        /// <returns></returns>
        public static string CreateEdiIFTMBF2(List<MsOpSeae> headData, string usercode, string path, string mblno, string filetype, string filerole, CodeFtpSet ftpset, string type, int isbill, string carrier)
        {
            // The name is the bill number plus a 17-digit millisecond timestamp, so an existing
            // file with this name is only found if two calls build it in the same millisecond.
            string filePath = path + "\\" + mblno + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            FileStream fs = new FileStream(filePath, FileMode.Create);
            // Encoding.Default is the system's active code page on .NET Framework, so any
            // non-ASCII text is written in that code page.
            StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default);
            int messageLen = 0;   //消息长度
            // billHead stays an empty object unless isbill is 1, and every read of it is guarded
            // by isbill == 1.
            MsOpSeaeBill billHead = new MsOpSeaeBill();
            MsOpSeaeAms amsHead = new MsOpSeaeAms();


            //数据头部分
            sw.WriteLine("00:IFTMBF:BOOKING:" + filerole + ":" + ftpset.SENDCODE + ":" + ftpset.RECEIVECODE + ":" + DateTime.Now.ToString("yyyyMMddHHmmss") + ":::2.0'");

            foreach (MsOpSeae msHead in headData)
            {
                //BOOKING计划
                if (isbill == 1) billHead = GetBillData("BSNO='" + msHead.BSNO + "'");
                amsHead = GetAmsData("BSNO='" + msHead.BSNO + "'");
                // Vessel segment. It has no messageLen increment of its own; the count for this
                // pass is raised by two after the port segment.
                sw.WriteLine("10:" + msHead.VESSELID + ":" + msHead.VESSEL + ":" + msHead.VOYNO + "::::'");

                string frt = "P";
                if (isbill == 1)
                {
                    if (billHead.BLFRT.IndexOf("FREIGHT COLLECT") >= 0) frt = "C";
                }
                else
                {
                    if (msHead.BLFRT.IndexOf("FREIGHT COLLECT") >= 0) frt = "C";
                }

                //港口
                if (isbill == 1)
                {
                    // The load port code and name are written twice, followed by discharge, three
                    // empty fields, place of delivery and destination, each code mapped through
                    // GetPortEDICode with the caller's type.
                    sw.WriteLine("12:" + GetPortEDICode(billHead.PORTLOADID, type) + ":" + billHead.PORTLOAD + ":" + GetPortEDICode(billHead.PORTLOADID, type) + ":" + billHead.PORTLOAD + ":" + GetPortEDICode(billHead.PORTDISCHARGEID, type) + ":" + billHead.PORTDISCHARGE + ":::" + GetPortEDICode(billHead.PLACEDELIVERYID, type) + ":" + billHead.PLACEDELIVERY + ":" + GetPortEDICode(billHead.DESTINATIONID, type) + ":" + billHead.DESTINATION + "'");
                }
                else
                {
                    sw.WriteLine("12:" + GetPortEDICode(msHead.PORTLOADID, type) + ":" + msHead.PORTLOAD + ":" + GetPortEDICode(msHead.PORTLOADID, type) + ":" + msHead.PORTLOAD + ":" + GetPortEDICode(msHead.PORTDISCHARGEID, type) + ":" + msHead.PORTDISCHARGE + ":::" + GetPortEDICode(msHead.PLACEDELIVERYID, type) + ":" + msHead.PLACEDELIVERY + ":" + GetPortEDICode(msHead.DESTINATIONID, type) + ":" + msHead.DESTINATION + "'");
                }
                messageLen = messageLen + 2;


                // The freight code always comes from the booking record's BLFRT, even when bill
                // data is used; an empty mapping falls back to P (prepaid).
                string USFID = GetFrtEDICode(msHead.BLFRT);
                if (USFID == "")
                {
                    USFID = "P";
                }
                // Reference segment: sender code, literal B, trimmed master bill number, service,
                // freight code and the two contract numbers.
                sw.WriteLine("14:" + ftpset.SENDCODE + "::B:" + msHead.MBLNO.Trim() + "::::" + msHead.SERVICE + ":" + USFID + ":" + msHead.CONTRACTNO + ":" + msHead.SERVICECONTRACTNO + ":::::::'");
                messageLen++;
                string USR = "";
                List<string> USRSplitString = null;
                List<string> USRListString;

                string[] USCCustDESPROSptring;

                string NSA = "";
                List<string> NSASplitString = null;
                List<string> NSAListString;

                string[] NSBCustDESPROSptring;

                string NSE = "";
                List<string> NSESplitString = null;
                List<string> NSEListString;

                string[] NSFCustDESPROSptring;

                // Line breaks are turned into backslashes and carriage returns into spaces before
                // splitting. For example, "A\r\nB" becomes "A \B" and then ["A ", "B"]; a
                // backslash typed in the text also starts a new part.
                USR = formatEdiStr(msHead.SHIPPER);
                USR = USR.Replace("\n", "\\");
                USR = USR.Replace("\r", " ");
                USCCustDESPROSptring = USR.Split(new char[1] { '\\' });

                NSA = formatEdiStr(msHead.CONSIGNEE);
                NSA = NSA.Replace("\n", "\\");
                NSA = NSA.Replace("\r", " ");
                NSBCustDESPROSptring = NSA.Split(new char[1] { '\\' });

                NSE = formatEdiStr(msHead.NOTIFYPARTY);
                NSE = NSE.Replace("\n", "\\");
                NSE = NSE.Replace("\r", " ");
                NSFCustDESPROSptring = NSE.Split(new char[1] { '\\' });
                // String.Split always returns at least one element, so this block, and the two
                // below, run even when the party text is empty.
                if (USCCustDESPROSptring.Length != 0)   //3USC 发货人
                {
                    // The first part is formatted at width 70 for one field, and the whole array
                    // is formatted with width 70 and offset 1 for the next field; both lists are
                    // joined by formatListStr.
                    USRListString = formatlengthStr(USCCustDESPROSptring[0], 70);
                    USRSplitString = formatlengthStr(USCCustDESPROSptring, 70, 1);
                    sw.WriteLine("20::" + formatListStr(USRListString, 1) + ":" + formatListStr(USRSplitString, 1) + ":::'");
                    messageLen++;
                }
                if (NSBCustDESPROSptring.Length != 0)//3NSA 收货人
                {
                    NSASplitString = formatlengthStr(NSBCustDESPROSptring[0], 70);
                    NSAListString = formatlengthStr(NSBCustDESPROSptring, 70, 1);
                    sw.WriteLine("21::" + formatListStr(NSASplitString, 1) + ":" + formatListStr(NSAListString, 1) + "::::'");
                    messageLen++;
                }
                if (NSFCustDESPROSptring.Length != 0) //3NSE 通知人
                {
                    NSESplitString = formatlengthStr(NSFCustDESPROSptring[0], 70);
                    NSEListString = formatlengthStr(NSFCustDESPROSptring, 70, 1);
                    // The notify segment carries an extra leading field of 1, unlike the shipper
                    // (20) and consignee (21) segments.
                    sw.WriteLine("22:1::" + formatListStr(NSESplitString, 1) + ":" + formatListStr(NSEListString, 1) + "::::::'");
                    
                    messageLen++;
                }

                //TSI 运输安排
                string issoc = "";
                // The SOC flag is written as T or F in the last field of each 40 segment.
                if (msHead.ISCONTAINERSOC == true) issoc = "T"; else issoc = "F";
                // GetBodyListSum supplies one entry per container type; each becomes a 40 line
                // numbered from 1 with its EDI type code and count, and a fixed F status.
                List<MsOpSeaeDetail> msBodyList = GetBodyListSum("BSNO='" + msHead.BSNO + "'");
                int ID = 1;
                foreach (MsOpSeaeDetail msBody in msBodyList)
                {
                    MsOpSeaeDetail ctnBody = msBody;
                    sw.WriteLine("40:" + ID.ToString() + ":" + GetCtnEDICode(ctnBody.CTNALL) + ":" + ctnBody.CTNNUM + ":F:::" + issoc + "'");
                    messageLen++;
                    ID++;
                }

                //GID+GDS 货物
                string CargoId = msHead.CARGOID;
                // A blank or single-space cargo id is sent as S in the 41 line. The 43 checks
                // below still test the raw CARGOID field.
                if (CargoId == "" || CargoId == " ") CargoId = "S";
                decimal tareWeight = amsHead.KINGTAREWEIGHT;
                if (tareWeight == 0) tareWeight = 100;
                // Cargo segment: HS code, cargo id, package count, package EDI code and name,
                // gross weight and volume.
                sw.WriteLine("41:1:" + msHead.HSCODE + ":" + CargoId + ":" + msHead.PKGS + ":" + GetPackageEDICode(msHead.KINDPKGS) + ":" + msHead.KINDPKGS + ":" + msHead.KGS + ":" + msHead.CBM + ":::::::::'");
                messageLen++;
                // Reefer cargo (R) gets a 43 line with ventilation, the unit C and set, minimum
                // and maximum temperatures; dangerous cargo (D) gets class, page, UN number and
                // label instead.
                if (msHead.CARGOID == "R")
                {
                    sw.WriteLine("43:1::::::::::" + msHead.REEFERF + ":C:" + msHead.TEMPSET + ":" + msHead.TEMPMIN + ":" + msHead.TEMPMAX + ":::::'");
                }
                else if (msHead.CARGOID == "D")
                {
                    sw.WriteLine("43:1:" + msHead.DCLASS + ":" + msHead.DPAGE + ":" + msHead.DUNNO + ":" + msHead.DLABEL + "::::::::::::'");
                }
                // Only one of the two 43 lines can have been written, so one increment covers both
                // cases.
                if (msHead.CARGOID == "R" || msHead.CARGOID == "D") messageLen++;

                //唛头
                if (isbill == 1) USR = formatEdiStr(billHead.MARKS); else USR = formatEdiStr(msHead.MARKS);
                // Marks are cut into 35-character pieces and written five per 44 line. With 7
                // pieces, i=0 takes pieces 0–4 and i=1 takes pieces 5–6 plus three empty fields.
                List<string> strList = formatlengthStr(USR, 35);
                for (int i = 0; i <= strList.Count / 5; i++)
                {
                    string rowStr = "44:";
                    for (int j = 0; j < 5; j++)
                    {
                        if (i * 5 + j < strList.Count) rowStr = rowStr + strList[i * 5 + j];
                        if (j < 4) rowStr = rowStr + ":";
                    }
                    // An all-empty row is skipped. It appears when Count is a multiple of five,
                    // e.g. 10 pieces leave i=2 empty, or when there are no pieces at all.
                    if (rowStr != "44:::::")
                    {
                        sw.WriteLine(rowStr + "'");
                        messageLen++;
                    }
                }


                //描述
                if (isbill == 1) USR = formatEdiStr(billHead.DESCRIPTION); else USR = formatEdiStr(msHead.DESCRIPTION);
                // Description pieces are grouped five per 47 line. idx counts the position in the
                // current row, and a sixth piece flushes the row and starts a new one. For
                // example, 7 pieces give "47:p0:p1:p2:p3:p4'" and then "47:p5:p6:'".
                strList = formatlengthStr(USR, 35);
                int idx = 1;
                string USDRow = "";
                if (strList.Count != 0)
                {
                    for (int i = 0; i < strList.Count; i++)
                    {
                        if (idx <= 5)
                        {
                            if (idx == 1) USDRow = "47:" + strList[i] + ":"; else
                            {
                                if (idx == 5) USDRow = USDRow + strList[i]; else USDRow = USDRow + strList[i] + ":";
                            }
                        }
                        else
                        {
                            // idx is set to 1 and then raised to 2 by idx++ below, because the new
                            // row already holds piece i as its first field.
                            idx = 1;
                            sw.WriteLine(USDRow + "'");
                            USDRow = "47:" + strList[i] + ":";
                            messageLen++;
                        }
                        idx++;
                    }
                }
                // The last, possibly partial, row is flushed here. A partial row keeps its
                // trailing colon.
                if (USDRow != "")
                {
                    sw.WriteLine(USDRow + "'");
                    messageLen++;
                }

                // Full-container and LCL master bills list each container from GetBodyList in a 48
                // line, skipping entries with an empty container number; all other bill types get
                // one fixed 48 line.
                if (msHead.BLTYPE == "整箱" || msHead.BLTYPE == "拼箱主票")
                {
                    List<MsOpSeaeDetail> msCntrList = GetBodyList("BSNO='" + msHead.BSNO + "'");
                    foreach (MsOpSeaeDetail msCntr in msCntrList)
                    {
                        MsOpSeaeDetail CntrHead = msCntr;
                        if (CntrHead.CNTRNO != "")
                        {
                            sw.WriteLine("48:" + CntrHead.CNTRNO + ":" + CntrHead.SEALNO + ":" + GetCtnEDICode(CntrHead.CTNALL) + ":" + CntrHead.CTNSTATUS + ":" + CntrHead.PKGS + ":" + GetPackageEDICode(CntrHead.KINDPKGS) + ":" + CntrHead.KGS + ":" + CntrHead.TAREWEIGHT + ":" + CntrHead.CBM + ":2'");
                            messageLen++;
                        }
                    }
                }
                else
                {
                    sw.WriteLine("48:::L:::::N'");
                    messageLen++;
                }

                //FTX+3 费用
                sw.WriteLine("60:" + USFID + ":" + msHead.BLFRT + "'");
                messageLen++;
               
                // File type E takes the remark from AMS data and other types take the EDI remark.
                // The text is cut to 70-character pieces and the 70 line is written only when the
                // text is non-empty.
                if (filetype == "E") USR = formatEdiStr(amsHead.SIREMARK); else USR = formatEdiStr(msHead.EDIREMARK);
                strList = formatlengthStr(USR, 70);
                if (USR != "")
                {
                    sw.WriteLine("70:" + formatListStr(strList, 4) + "'");
                    messageLen++;
                }
                // Issue type maps original to ORI and telex release to TER; every other value,
                // including empty, becomes EXP.
                string ORDsignIFFB = "";
                if (msHead.ISSUETYPE == "正本")
                {
                    ORDsignIFFB = "ORI";
                }
                else if (msHead.ISSUETYPE == "电放")
                {
                    ORDsignIFFB = "TER";
                }else
                    ORDsignIFFB = "EXP";
               
                

                // Issue segment: issue type, trimmed issue place id, issue date as yyyyMMdd, the
                // bill count from GetBillNum2, and the prepaid-at and payable-at places.
                sw.WriteLine("71:" + ORDsignIFFB + ":" + msHead.ISSUEPLACEID.Trim() + ":" + GetDateStr(msHead.ISSUEDATE, "yyyyMMdd") + ":" + GetBillNum2(msHead.NOBILL) + ":" + msHead.PREPARDAT + ":" + msHead.PAYABLEAT + "'");
                messageLen++;

            }

            //结束符
            //消息总结尾，合计消息体中总段落数
            messageLen++;
            sw.WriteLine("99:" + messageLen.ToString() + "'");
            // Closing the writer flushes its buffer; the file content is only complete after this
            // point.
            sw.Close();
            fs.Close();
            return filePath;
        }
      
       
        #endregion

        #region PIL COPRAR 客户EDI文件生成检查

        /// <summary>
        /// Each rule that fails appends a message to retunStr, so an empty result means the records
        /// may be sent. Most messages are prefixed with "&lt;br /&gt;" and the bill number, while
        /// the first checks use a bare "|" prefix. type is passed to the port and code lookups;
        /// portload only enables the yard rule.
        /// </summary>
        public static string IsCreateEdiPIL(List<MsOpSeae> headData, string type, string portload)
        {
            string retunStr = "";
            foreach (MsOpSeae MSHead in headData)
            {
                if (MSHead.ORDERNO == null || MSHead.ORDERNO == "")
                {
                    retunStr += "|订舱单号不能为空";
                }
                // For a Qingdao load port, the yard must resolve to a customer EDI code through
                // GetCustEdi.
                if (portload == "CNTAO")
                {
                    if (GetCustEdi(MSHead.YARD) == null || GetCustEdi(MSHead.YARD) == "")
                    {
                        retunStr += "|场站和场站EDI代码不能为空";
                    }
                }
                if (MSHead.MBLNO == null || MSHead.MBLNO == "")
                {
                    retunStr += "|主提单号不能为空";
                }

                if (MSHead.BLFRT == null || MSHead.BLFRT == "")
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "付费方式不能为空";
                }
                if (GetPortEDICode(MSHead.PORTLOADID, type) == "")
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "装货港代码不能为空";
                }
                if (MSHead.PORTLOAD == null || MSHead.PORTLOAD == "")
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "装货港不能为空";
                }
                // A missing ETD, ETA or goods EDI code returns at once, so the remaining rules for
                // this record and every later record are skipped.
                if (MSHead.ETD == null || MSHead.ETD == "")
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "开船日期不能为空";
                    return retunStr;
                }
                if (MSHead.ETA == null || MSHead.ETA == "")
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "预抵日期不能为空";
                    return retunStr;
                }
                if (GetGOODEDICode(MSHead.GOODSNAME) == null || GetGOODEDICode(MSHead.GOODSNAME) == "")
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "货类代码不能为空";
                    return retunStr;
                }
                if (GetPortEDICode(MSHead.PORTDISCHARGEID, type) == "")
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "卸货港代码不能为空";
                }
                // The delivery code is looked up with an empty type rather than the caller's type.
                if (GetPortEDICode(MSHead.PLACEDELIVERYID, "") == "")
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "交货代码不能为空";
                }
                if (MSHead.PLACEDELIVERY == null || MSHead.PLACEDELIVERY == "")
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "交货地不能为空";
                }
                if (MSHead.DESTINATION == null || MSHead.DESTINATION == "")
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "目的地不能为空";
                }
                if (MSHead.ISSUEPLACE  == null || MSHead.ISSUEPLACE == "")
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "签单地点不能为空";
                }
                // Package count, weight and volume are numeric, so "empty" here means zero.
                if (MSHead.PKGS == 0)
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "货物件数不能为空";
                }
                if (MSHead.KGS == 0)
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "货物毛重不能为空";
                }
                if (MSHead.CBM == 0)
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "货物尺码不能为空";
                }
                if (MSHead.CARGOID == null || MSHead.CARGOID == "")
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "货物标示不能为空";
                }
                if (MSHead.CARGOID == "D")
                {
                    if (MSHead.DCLASS == null || MSHead.DCLASS == "")
                    {
                        retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "危险品分类不能为空";
                    }
                    if (MSHead.DUNNO == null || MSHead.DUNNO == "")
                    {
                        retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "危险品编号不能为空";
                    }
                    // The UN number is checked only for a length of 4 characters; for example,
                    // "123" and "12AB" both produce or avoid this message by length alone.
                    if (MSHead.DUNNO != null && MSHead.DUNNO.Length != 4)
                    {
                        retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "危险品编号必须是4位数字";
                    }
                }
                if (MSHead.CARGOID == "R")
                {
                    if (MSHead.TEMPSET == null || MSHead.TEMPSET == "")
                    {
                        retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "设置温度不能为空";
                    }
                    else {
                        // A temperature passes if it contains a plus sign, a minus sign or a
                        // decimal point anywhere. For example, "5" is rejected and "5.0" is
                        // accepted.
                        if (MSHead.TEMPSET.IndexOf("+") < 0 && MSHead.TEMPSET.IndexOf("-") < 0 && MSHead.TEMPSET.IndexOf(".") < 0)
                        {
                            retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "温度格式输入不正确,请输入如此格式: -0.10 或  +0.10";
                        }
                    }
                    if (MSHead.TEMPMAX == null || MSHead.TEMPMAX == "")
                    {
                        retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "最高温度不能为空";
                    }
                    else
                    {
                        if (MSHead.TEMPMAX.IndexOf("+") < 0 && MSHead.TEMPMAX.IndexOf("-") < 0 && MSHead.TEMPMAX.IndexOf(".") < 0)
                        {
                            retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "温度格式输入不正确,请输入如此格式: -0.10 或  +0.10";
                        }
                    }
                    if (MSHead.TEMPMIN == null || MSHead.TEMPMIN == "")
                    {
                        retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "最低温度不能为空";
                    }
                    else {
                        if (MSHead.TEMPMIN.IndexOf("+") < 0 && MSHead.TEMPMIN.IndexOf("-") < 0 && MSHead.TEMPMIN.IndexOf(".") < 0)
                        {
                            retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "温度格式输入不正确,请输入如此格式: -0.10 或  +0.10";
                        }
                    }
                    
                }
               
                //1、判断集装箱信息不能为空
                 List<MsOpSeaeDetail> msBodyList = GetBodyList("BSNO='" + MSHead.BSNO + "'");
                if (msBodyList.Count == 0)
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "集装箱信息不能为空";
                }

                foreach (MsOpSeaeDetail msBody in msBodyList)
                {
                    //2、箱型判断不能为空
                    if (GetCtnEDICode(msBody.CTNALL, "PIL") == "")
                    {
                        retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "箱型EDI代码不能为空,请在EDI代码设置中设置";
                    }
                    //3、包装判断不能为空
                    if (GetPackageEDICode(msBody.KINDPKGS, "PIL") == "")
                    {
                        retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "包装EDI代码不能为空,请在EDI代码设置中设置";
                    }
                }
                if (MSHead.VESSEL == null || MSHead.VESSEL == "")
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "船名不能为空";
                }
                if (MSHead.VOYNO == null || MSHead.VOYNO == "")
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "航次不能为空";
                }
                if (MSHead.VESSELID == null || MSHead.VESSELID == "")
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "船舶呼号不能为空";
                }
                if (MSHead.DESCRIPTION == null || MSHead.DESCRIPTION == "")
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "货物描述不能为空";
                }
                if (MSHead.MARKS == null || MSHead.MARKS == "")
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "货物唛头不能为空";
                }
                // Each party, the marks and the description are checked separately by
                // StringIsChinese, so one record can collect up to five such messages.
                if (StringIsChinese(MSHead.SHIPPER))
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "发货人含有中文或双字节字符";
                }
                if (StringIsChinese(MSHead.CONSIGNEE))
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "收货人含有中文或双字节字符";
                }
                if (StringIsChinese(MSHead.NOTIFYPARTY))
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "通知人含有中文或双字节字符";
                }
                if (StringIsChinese(MSHead.MARKS))
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "唛头含有中文或双字节字符";
                }
                if (StringIsChinese(MSHead.DESCRIPTION))
                {
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "货物描述含有中文或双字节字符";
                }

                //验证发货人、收货人、通知人超过6行或每行超过35个字符
                string USR = "";
                USR = formatEdiStr(MSHead.SHIPPER);
                // Here "\r\n" is replaced before "\n", so a Windows line break counts as one
                // separator. For example, "A\r\nB" splits into ["A", "B"].
                USR = USR.Replace("\r\n", "\\");
                USR = USR.Replace("\n", "\\");
                USR = USR.Replace("\r", " ");

                string[] USCCustDESPROSptring = USR.Split(new char[1] { '\\' });
                // More than six lines adds one message. Every line over 35 characters adds its own
                // message, so three long lines add three copies.
                if (USCCustDESPROSptring.Length > 6)
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "发货人不能超过6行,请联系PIL ,或者在货描中输入!";
                for (int i = 0; i <= USCCustDESPROSptring.Length - 1; i++)
                {
                    if (USCCustDESPROSptring[i].Length > 35) //超出35个字符
                    {
                        retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "发货人中每行字符不能超过35个字符!";
                    }
                }

                //收货人 
                USR = formatEdiStr(MSHead.CONSIGNEE);
                USR = USR.Replace("\r\n", "\\");
                USR = USR.Replace("\n", "\\");
                USR = USR.Replace("\r", " ");
                string[] NSBCustDESPROSptring = USR.Split(new char[1] { '\\' });
                if (NSBCustDESPROSptring.Length > 6)
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "收货人不能超过6行,请联系PIL ,或者在货描中输入!";
                for (int i = 0; i <= NSBCustDESPROSptring.Length - 1; i++)
                {
                    if (NSBCustDESPROSptring[i].Length > 35) //超出35个字符
                    {
                        retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "收货人中每行字符不能超过35个字符!";
                    }
                }

                //通知人 
                USR = formatEdiStr(MSHead.NOTIFYPARTY);
                USR = USR.Replace("\r\n", "\\");
                USR = USR.Replace("\n", "\\");
                USR = USR.Replace("\r", " ");
                string[] NSFCustDESPROSptring = USR.Split(new char[1] { '\\' });
                if (NSFCustDESPROSptring.Length > 6)
                    retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "通知人不能超过6行,请联系PIL ,或者在货描中输入!";
                for (int i = 0; i <= NSFCustDESPROSptring.Length - 1; i++)
                {
                    if (NSFCustDESPROSptring[i].Length > 35) //超出35个字符
                    {
                        retunStr = retunStr + "<br />提单号：" + MSHead.MBLNO + "通知人中每行字符不能超过35个字符!";
                    }
                }
            }
            return retunStr;
        }
        #endregion

        #region 转换EDI
        /// <summary>
        /// Left-pads with zeros to len - 1 characters: the loop runs len - str.Length - 1 times.
        /// For example, "12" with len 5 gets two zeros and becomes "0012"; a str of length len - 1
        /// or more is returned unchanged.
        /// </summary>
        public static string GetmpStr(string str, int len)
        {
            string retunStr = "";
            if (str.IndexOf("-") >= 0)
            {
                retunStr = "-";
                str.Replace("-", "");
            }

            string returns = str;
            for (int i = 0; i <= len - str.Length - 2; i++)
            {
                returns = "0" + returns;
            }

            return returns;
        }
        /// <summary>
        /// With a "0" pad, any decimal part is dropped and the value is left-padded with zeros;
        /// with any other pad, it is right-padded. A str of len or more characters is cut to len.
        /// For example, ("12.5", 5, "0") gives "00012" and ("AB", 4) gives "AB  ".
        /// </summary>
        public static string GetSpaceStr(string str, int len, string substr = " ")
        {
            if (substr == "0")
            {
                if (str.IndexOf(".") >= 0) str = str.Substring(0, str.IndexOf("."));
            }
            string retunStr = str;
            if (str.Length >= len)
            {
                retunStr = str.Substring(0, len);
            }
            else
            {
                // The pad string is added len - str.Length times, so a pad longer than one
                // character makes the result longer than len.
                for (int i = 0; i <= len - str.Length - 1; i++)
                {
                    if (substr == "0") retunStr = "0" + retunStr; else retunStr = retunStr + substr;
                }
            }
            return retunStr;
        }
       
        /// <summary>
        /// Maps a service term such as "CY-DOOR" to a two-letter code, one letter per side. ToUpper
        /// throws on null.
        /// </summary>
        public static string GetPILServiceStr(string str)
        {
            string retunStr = "Y";
            str = str.ToUpper();
            char split = '-';
            // The separator is "-" when it appears after the first character, otherwise "/" under
            // the same condition; if neither applies, the text is split on "-", which usually
            // leaves a single part.
            if (str.IndexOf("-") > 0)
            {
                split = '-';
            }
            else if (str.IndexOf("/") > 0)
            {
                split = '/';
            }

            string[] tempStr = str.Split(split);
            int i = 1;
            string retunStr1 = "";
            string retunStr2 = "";

            // Only the first two parts are mapped: CY→Y, CFS→F, FO and DOOR→O, HOOK→K, TACKLE→L.
            // Any later parts are ignored.
            foreach (string _item in tempStr)
            {
                if (i == 1)
                {
                    if (_item == "CY") retunStr1 = "Y";
                    else if (_item == "CFS") retunStr1 = "F";
                    else if (_item == "FO") retunStr1 = "O";
                    else if (_item == "DOOR") retunStr1 = "O";
                    else if (_item == "HOOK") retunStr1 = "K";
                    else if (_item == "TACKLE") retunStr1 = "L";

                }
                if (i == 2)
                {
                    if (_item == "CY") retunStr2 = "Y";
                    else if (_item == "CFS") retunStr2 = "F";
                    else if (_item == "FO") retunStr2 = "O";
                    else if (_item == "DOOR") retunStr2 = "O";
                    else if (_item == "HOOK") retunStr2 = "K";
                    else if (_item == "TACKLE") retunStr2 = "L";
                }
                i++;
            }
            // An unknown or missing side defaults to Y. For example, "cfs" gives "FY" and
            // "door/cy" gives "OY".
            if (retunStr1 == "") retunStr1 = "Y";
            if (retunStr2 == "") retunStr2 = "Y";
            retunStr = retunStr1 + retunStr2;
            return retunStr;
        }
        #endregion

       
    }
}
