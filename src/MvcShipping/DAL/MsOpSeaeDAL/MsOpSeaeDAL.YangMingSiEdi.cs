/*
 * Writes one YML IFTMIN D:99B EDIFACT text file for a list of bookings and returns its full path.
 * Each booking becomes one UNH…UNT message inside a single UNB…UNZ interchange. For each booking
 * the code first reads the operator's contact row, the GetAmsData record and, when isbill is 1,
 * the GetBillData record, all keyed by operator name or BSNO. It then writes segments in a fixed
 * order: header and freight text, counts and references, voyage and ports, parties, document type,
 * goods, dangerous or reefer data, and equipment. The goods block takes one of two shapes,
 * depending on whether the booking's containers have op_ctn_detail rows, and the running counter
 * lines gives each closing UNT its message's segment count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using CalbeRo.EntityDA;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using System.Text;
using CalbeRo.MvcShipping.Models.FtpSet;
using System.IO;
using Newtonsoft.Json;
using System.IO.Compression;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using System.Security.Cryptography.X509Certificates;
namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        // 创建yml EDI
        public static string CreateEdiYMSI(List<MsOpSeae> headData, string usercode, string path, string mblno, string filerole, CodeFtpSet ftpset, int isbill, string filetype)
        {
            // The name joins the folder, MBLNO and a timestamp down to milliseconds, so repeated
            // exports of the same MBLNO get distinct names unless two fall in the same
            // millisecond, in which case the earlier file is deleted and replaced.
            string filename = path + "\\" + mblno + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (System.IO.File.Exists(filename))
            {
                System.IO.File.Delete(filename);
            }

            // The writer encodes text with the platform's default encoding, so any non-ASCII
            // characters in names or descriptions are written in that encoding.
            FileStream fs = new FileStream(filename, FileMode.Create);
            StreamWriter m_streamWriter = new StreamWriter(fs, Encoding.Default);
            // Counts the segments of the current message, including its UNH and UNT, and is set
            // back to zero when that message's UNT is written.
            int lines = 0;//编辑的行数
            // Keeps this empty default unless isbill is 1; in that case each booking replaces it
            // with the bill found by that booking's BSNO before any bill field is read.
            MsOpSeaeBill bill = new MsOpSeaeBill();
            // This holds the CUSTNO of the booking being written. It becomes the control
            // reference in that booking's UNT.
            string SENDER = "";
            // The first booking's CUSTNO, the interchange reference in UNB and UNZ.
            string unbref = null;
            foreach (MsOpSeae model in headData)
            {
                // From the second booking on, lines is above zero because every booking adds at
                // least five. The previous message is therefore closed here, before SENDER is
                // reassigned below, so this UNT still carries the previous booking's CUSTNO and
                // matches its UNH.
                if (lines > 0)
                {
                    m_streamWriter.WriteLine("UNT+" + lines.ToString() + "+" + SENDER + "'");//报尾区
                    lines = 0;
                }
                // The operator lookup returns the first user whose display name matches; if no row
                // is found, the contact segments further down are left out.
                EntityDA.T_ALL_DA da = new EntityDA.T_ALL_DA();
                //根据操作员显示名称取到对应的电话和传真
                DataSet ds = da.GetAllSQL("select top 1 * from [user] as u INNER JOIN user_baseinfo as b on u.GID=b.USERID where [SHOWNAME]='" + model.OP.ToString().Replace("'", "''") + "'");
                // Set before UNH is written, so the UNT that closes this message, in the next
                // iteration or after the loop, repeats the same reference.
                SENDER = model.CUSTNO;
                //根据业务编号查询美加单单表的对应数据
                MsOpSeaeAms amsmodel = GetAmsData("BSNO='" + model.BSNO.Replace("'", "''") + "'");
                // Bill mode: the MBLNO, service text, package, weight and volume figures, the
                // parties, the description, the marks and the detail lookup key are taken from
                // this record instead of the booking.
                if (isbill == 1)
                    bill = GetBillData("BSNO='" + model.BSNO.Replace("'", "''") + "'");

                // One UNB opens the file and a UNH is written for every booking. The previous
                // booking's UNT is written at the start of the next booking, and the last one's
                // after the loop, followed by the one UNZ.
                if (unbref == null)
                {
                    unbref = model.CUSTNO;
                    // Uses syntax UNOC version 2, the sender and receiver codes from ftpset with
                    // qualifier ZZZ, and the current time formatted as yyMMdd:HHmm.
                    m_streamWriter.WriteLine("UNB+UNOC:2+" + ftpset.SENDCODE + ":ZZZ+" + ftpset.RECEIVECODE + ":ZZZ+" + DateTime.Now.ToString("yyMMdd:HHmm") + "+" + model.CUSTNO + "'");//报头区
                }
                m_streamWriter.WriteLine("UNH+" + model.CUSTNO + "+IFTMIN:D:99B:UN'");
                // The BGM number comes from model.MBLNO in booking mode and from bill.MBLNO in
                // bill mode. Status 9 is written only when filerole is exactly "9"; any other
                // value, including null, gives 5.
                if (isbill != 1)
                {
                    if (filerole == "9")
                        m_streamWriter.WriteLine("BGM+340+" + model.MBLNO + "+9'");//单证信息(文件状态取值5未确认  9确认)
                    else
                        m_streamWriter.WriteLine("BGM+340+" + model.MBLNO + "+5'");//单证信息(文件状态取值5未确认  9确认)
                }
                else
                {
                    if (filerole == "9")
                        m_streamWriter.WriteLine("BGM+340+" + bill.MBLNO + "+9'");//单证信息(文件状态取值5未确认  9确认)
                    else
                        m_streamWriter.WriteLine("BGM+340+" + bill.MBLNO + "+5'");//单证信息(文件状态取值5未确认  9确认)
                }

                // SERVICE is compared upper-cased, so "door-cy" matches DOOR-CY. Any value other
                // than the three listed, for example CY-CY, writes 30.
                if (model.SERVICE.ToUpper() == "DOOR-DOOR")
                {
                    m_streamWriter.WriteLine("TSR+27+2'");//服务合同+散货运输
                }
                else if (model.SERVICE.ToUpper() == "DOOR-CY")
                {
                    m_streamWriter.WriteLine("TSR+28+2'");//服务合同+散货运输
                }
                else if (model.SERVICE.ToUpper() == "CY-DOOR")
                {
                    m_streamWriter.WriteLine("TSR+29+2'");//服务合同+散货运输
                }
                else
                {
                    m_streamWriter.WriteLine("TSR+30+2'");//服务合同+散货运输
                }

                // Stays empty when BLFRT contains neither word. COLLECT is tested second, so it
                // wins when both words appear.
                var playable = "";

                if (model.BLFRT.IndexOf("PREPAID") >= 0)
                    playable = model.PREPARDAT;

                if (model.BLFRT.IndexOf("COLLECT") >= 0)
                    playable = model.PAYABLEAT;

                // Example: BLFRT "FREIGHT PREPAID", PREPARDAT "SHANGHAI", SERVICE "CY-CY", PKGS 10
                // and KINDPKGS "CARTONS" give FTX+AAI+++FREIGHT PREPAID Payable at SHANGHAI CY-CY
                // 10CARTONS'. The count and the kind are joined with no space. TSR above always
                // uses model.SERVICE, even in bill mode.
                if (isbill != 1)
                    m_streamWriter.WriteLine("FTX+AAI+++" + model.BLFRT + " Payable at " + playable + " " + model.SERVICE + " " + model.PKGS + model.KINDPKGS + "'");//文本型（付费等其他）
                else
                    m_streamWriter.WriteLine("FTX+AAI+++" + model.BLFRT + " Payable at " + playable + " " + bill.SERVICE + " " + bill.PKGS + bill.KINDPKGS + "'");//文本型（付费等其他）

                // The count of five covers UNH, BGM, TSR and this FTX, and the UNT that closes the
                // message.
                lines = lines + 5;

                //EDIREMARK自动折行
                string mrk = "";
                // Line breaks and literal backslashes both become FTX line breaks. For example,
                // "A\r\nB" turns into "A\r\B" and then "A \B", which splits into "A " and "B" and
                // writes two segments.
                mrk = formatINTTREdiStr(model.EDIREMARK);
                mrk = mrk.Replace("\n", "\\");
                mrk = mrk.Replace("\r", " ");
                string[] remarks = mrk.Split('\\');
                // Split always returns at least one element, so an empty remark still writes one
                // FTX+AAI with empty text, and that line is counted.
                if (remarks.Length > 0)
                {
                    for (int i = 0; i < remarks.Length; i++)
                    {
                        m_streamWriter.WriteLine("FTX+AAI+++" + remarks[i] + "'");
                        lines = lines + 1;
                    }
                }
                // Only USA and CANADA add FTX+CCI. Qualifier 1 is followed by the SCAC code when
                // SCACCODE is non-empty; otherwise qualifier 5 is written alone.
                if (amsmodel.BYCOUNTRY == "USA")
                {
                    if (amsmodel.SCACCODE != "")
                        m_streamWriter.WriteLine("FTX+CCI++MFS+1:US:" + amsmodel.SCACCODE + "'");//美加文本型
                    else
                        m_streamWriter.WriteLine("FTX+CCI++MFS+5:US'");//美加文本型
                    lines = lines + 1;
                }
                //加拿大
                else if (amsmodel.BYCOUNTRY == "CANADA")
                {
                    if (amsmodel.SCACCODE != "")
                        m_streamWriter.WriteLine("FTX+CCI++MFS+1:CA:" + amsmodel.SCACCODE + "'");//美加文本型
                    else
                        m_streamWriter.WriteLine("FTX+CCI++MFS+5:CA'");//美加文本型
                    lines = lines + 1;
                }

                // Weight (CNT 7) and volume (CNT 15) are rounded to three decimals, so 1234.56789
                // is written as 1234.568. CNT 11 carries the package count with no unit.
                if (isbill != 1)
                    m_streamWriter.WriteLine("CNT+7:" + Math.Round(model.KGS, 3) + ":KGM'");//数量计量单位 piecies
                else
                    m_streamWriter.WriteLine("CNT+7:" + Math.Round(bill.KGS, 3) + ":KGM'");//数量计量单位 piecies
                if (isbill != 1)
                    m_streamWriter.WriteLine("CNT+11:" + model.PKGS + "'");//计数项目编码拆装箱EA
                else
                    m_streamWriter.WriteLine("CNT+11:" + bill.PKGS + "'");//计数项目编码拆装箱EA
                if (isbill != 1)
                    m_streamWriter.WriteLine("CNT+15:" + Math.Round(model.CBM, 3) + ":MTQ'");//数量计量单位 M3
                else
                    m_streamWriter.WriteLine("CNT+15:" + Math.Round(bill.CBM, 3) + ":MTQ'");//数量计量单位 M3
                lines = lines + 3;
                // This is an exact comparison, unlike the IndexOf tests used for the FTX text and
                // for CPI. Only "FREIGHT COLLECT" picks PAYABLEAT here, and any other BLFRT falls
                // back to PREPARDAT.
                if (model.BLFRT == "FREIGHT COLLECT")
                    m_streamWriter.WriteLine("LOC+57+" + GetPortEDICodeByEname(model.PAYABLEAT, "YML") + "::6:" + model.PAYABLEAT + "'");//地点标识码 and 地点、城市名称
                else
                    m_streamWriter.WriteLine("LOC+57+" + GetPortEDICodeByEname(model.PREPARDAT, "YML") + "::6:" + model.PREPARDAT + "'");//地点标识码 and 地点、城市名称
                // LOC 57 is looked up by English port name through GetPortEDICodeByEname. This LOC
                // 73 and the routing LOCs are looked up by port id through GetPortEDICode, all
                // with carrier code "YML".
                m_streamWriter.WriteLine("LOC+73+" + GetPortEDICode(model.ISSUEPLACEID, "YML") + "::6:" + model.ISSUEPLACE + "'");//地点标识码 and 地点、城市名称
                lines = lines + 2;

                // In booking mode, BSNOLIST gets the same newline handling as the remark, and one
                // RFF+BN is written per resulting line. In bill mode a single RFF+BN carries
                // model.MBLNO, while RFF+BM below uses bill.MBLNO.
                if (isbill != 1)
                {
                    //YML要求发送小提单号的数组
                    string mrn = "";
                    mrn = formatINTTREdiStr(amsmodel.BSNOLIST);
                    mrn = mrn.Replace("\n", "\\");
                    mrn = mrn.Replace("\r", " ");
                    string[] mrns = mrn.Split('\\');
                    if (mrns.Length > 0)
                    {
                        for (int i = 0; i < mrns.Length; i++)
                        {
                            m_streamWriter.WriteLine("RFF+BN:" + mrns[i] + "'");
                            lines = lines + 1;
                        }
                    }
                    else
                    {
                        if (amsmodel.ORDERNO != "")
                            m_streamWriter.WriteLine("RFF+BN:" + amsmodel.ORDERNO + "'");
                        else
                            m_streamWriter.WriteLine("RFF+BN:" + model.MBLNO + "'");
                        lines = lines + 1;
                    }
                }
                else
                {
                    m_streamWriter.WriteLine("RFF+BN:" + model.MBLNO + "'");
                    lines = lines + 1;
                }

                if (isbill != 1)
                    m_streamWriter.WriteLine("RFF+BM:" + model.MBLNO + "'");//提单号
                else
                    m_streamWriter.WriteLine("RFF+BM:" + bill.MBLNO + "'");//提单号
                // The contract number is written even when CONTRACTNO is empty.
                m_streamWriter.WriteLine("RFF+CT:" + model.CONTRACTNO + "'");//合同号
                lines = lines + 2;

                //美加-特受对应号
                if (amsmodel.BYCOUNTRY == "USA")
                {
                    // The ITN reference is written only for USA, even when ITNCODE is empty.
                    m_streamWriter.WriteLine("RFF+TN:" + amsmodel.ITNCODE + "'");
                    lines = lines + 1;
                }


                // Writes P when BLFRT contains PREPAID, else C when it contains COLLECT, else B.
                // The test order is the reverse of the one for playable, so a BLFRT with both
                // words gives P here but uses PAYABLEAT in the FTX text.
                if (model.BLFRT.IndexOf("PREPAID") >= 0)
                    m_streamWriter.WriteLine("CPI+4++P'");//服务合同及运输方式
                else if (model.BLFRT.IndexOf("COLLECT") >= 0)
                    m_streamWriter.WriteLine("CPI+4++C'");//服务合同及运输方式
                else
                    m_streamWriter.WriteLine("CPI+4++B'");//服务合同及运输方式
                lines = lines + 1;

                // Keeps the text after the first dot of VOYNO. For example, "V1.045W" gives
                // "045W", and a VOYNO with no dot is used whole.
                string voy = "";
                if (model.VOYNO.IndexOf(".") >= 0)
                {
                    voy = model.VOYNO.Substring(model.VOYNO.IndexOf(".") + 1, model.VOYNO.Length - model.VOYNO.IndexOf(".") - 1);
                }
                else
                {
                    voy = model.VOYNO;
                }
                // The voyage goes in the second element and the vessel name in the fourth
                // component of the transport element, after three empty ones.
                m_streamWriter.WriteLine("TDT+20+" + voy + "+1+++++:::" + model.VESSEL + "'");//船次航次及船名
                // LOC 9 and LOC 88 both carry the port of loading, and LOC 11 carries the port of
                // discharge. These four segments are always written and are counted together
                // below.
                m_streamWriter.WriteLine("LOC+9+" + GetPortEDICode(model.PORTLOADID, "YML") + ":139:6:" + model.PORTLOAD + "'");//装货港
                m_streamWriter.WriteLine("LOC+88+" + GetPortEDICode(model.PORTLOADID, "YML") + ":139:6:" + model.PORTLOAD + "'");//?HouseStorageYard
                m_streamWriter.WriteLine("LOC+11+" + GetPortEDICode(model.PORTDISCHARGEID, "YML") + ":139:6:" + model.PORTDISCHARGE + "'");//卸货港
                lines = lines + 4;
                // LOC 7 is written and counted only when DESTINATION is non-empty.
                if (model.DESTINATION != "")
                {
                    m_streamWriter.WriteLine("LOC+7+" + GetPortEDICode(model.DESTINATIONID, "YML") + ":139:6:" + model.DESTINATION + "'");//目的地代号
                    lines = lines + 1;
                }
                // Collects the part of the shipper text that does not fit in its NAD. It is
                // written later as FTX+AAA in the goods block.
                string name2 = "";
                // Width passed to formatlengthStr for every party. The cut-offs below keep the
                // fifth element plus its overflow marker at 35 characters.
                int length_core = 35;
                //Shipper
                if (isbill != 1)
                {
                    // In booking mode, the party texts from the GetAmsData record are used
                    // whenever BYCOUNTRY is non-empty, whatever the country. Otherwise the
                    // booking's own texts are used, and bill mode always uses the bill's.
                    if (amsmodel.BYCOUNTRY != "")
                        mrk = formatINTTREdiStr(amsmodel.AMSSHIPPER);
                    else
                        mrk = formatINTTREdiStr(model.SHIPPER);
                }
                else
                    mrk = formatINTTREdiStr(bill.SHIPPER);
                List<string> SHIPPER = formatlengthStr(mrk, length_core);
                if (SHIPPER.Count > 0)
                {
                    // Entry 0 becomes the name element followed by '+', and entries 1 to 4 become
                    // address components joined by ':'. For example, entries A, B and C give
                    // NAD+CZ+++A+B:C.
                    for (int i = 0; i < SHIPPER.Count; i++)
                    {
                        if (i == 0)
                            mrk = "NAD+CZ+++" + SHIPPER[0] + "+";
                        if (i == 1)
                            mrk += SHIPPER[i];
                        if (i == 2 || i == 3)
                            mrk = mrk + ":" + SHIPPER[i];
                        // With more than five entries, the fifth is cut to 34 characters and
                        // followed by "*". Its remainder and every later entry go into name2
                        // behind a leading "*". For example, a 40-character fifth entry and a
                        // sixth entry "X" give name2 = "*" + last 6 characters + " X". With
                        // exactly five entries, the fifth is written whole with no marker.
                        if (i >= 4 && SHIPPER.Count > 5)
                        {
                            if (i == 4)
                            {
                                if (SHIPPER[i].Length > 34)
                                {
                                    mrk = mrk + ":" + SHIPPER[i].Substring(0, 34);
                                    name2 = SHIPPER[i].Substring(34);
                                }
                                else
                                    mrk = mrk + ":" + SHIPPER[i];
                                mrk += "*";
                                name2 = "*" + name2;
                            }
                            else if (i > 4)
                            {
                                name2 = name2 + " " + SHIPPER[i];
                            }
                        }
                        else if (i == 4)
                            mrk = mrk + ":" + SHIPPER[i];
                    }
                }
                m_streamWriter.WriteLine(mrk + "'");//托运人名称及地址+字符数:35
                lines = lines + 1;
                //Consignee
                if (isbill != 1)
                {
                    if (amsmodel.BYCOUNTRY != "")
                        mrk = formatINTTREdiStr(amsmodel.AMSCONSIGNEE);
                    else
                        mrk = formatINTTREdiStr(model.CONSIGNEE);
                }
                else
                    mrk = formatINTTREdiStr(bill.CONSIGNEE);
                List<string> CONSIGNEE = formatlengthStr(mrk, length_core);
                // Works like name2 but for the consignee. The cut is at 33 characters and the
                // marker is "**", so 33 + 2 keeps the element at 35.
                string name3_core = "";
                if (CONSIGNEE.Count > 0)
                {
                    for (int i = 0; i < CONSIGNEE.Count; i++)
                    {
                        if (i == 0)
                            mrk = "NAD+CN+++" + CONSIGNEE[0] + "+";
                        if (i == 1)
                            mrk += CONSIGNEE[i];
                        if (i == 2 || i == 3)
                            mrk = mrk + ":" + CONSIGNEE[i];
                        if (i >= 4 && CONSIGNEE.Count > 5)
                        {
                            if (i == 4)
                            {
                                if (CONSIGNEE[i].Length > 33)
                                {
                                    mrk = mrk + ":" + CONSIGNEE[i].Substring(0, 33);
                                    name3_core = CONSIGNEE[i].Substring(33);
                                }
                                else
                                    mrk = mrk + ":" + CONSIGNEE[i];
                                mrk += "**";
                                name3_core = "**" + name3_core;
                            }
                            else if (i > 4)
                            {
                                name3_core = name3_core + " " + CONSIGNEE[i];
                            }
                        }
                        else if (i == 4)
                            mrk = mrk + ":" + CONSIGNEE[i];
                    }
                }
                //美国特殊-EIN号
                if (amsmodel.BYCOUNTRY == "USA")
                {
                    // USA appends the postcode three elements after the address, and CANADA
                    // appends the postcode plus "CA". BRAZIL puts the country four elements on and
                    // adds an RFF+GN with the consignee tax number, counted on its own. Any other
                    // country writes the NAD unchanged.
                    mrk = mrk + "+++" + amsmodel.CONSIGNEEPOSTCODE;
                    m_streamWriter.WriteLine(mrk + "'");//收货人名称及地址+字符数:35
                }
                else if (amsmodel.BYCOUNTRY == "CANADA")//加拿大美加单
                {
                    mrk = mrk + "+++" + amsmodel.CONSIGNEEPOSTCODE + "+CA";
                    m_streamWriter.WriteLine(mrk + "'");//收货人名称及地址+字符数:35
                }
                else if (amsmodel.BYCOUNTRY == "BRAZIL")
                {
                    mrk = mrk + "++++" + amsmodel.CONSIGNEECOUNTRY;
                    m_streamWriter.WriteLine(mrk + "'");//收货人名称及地址+字符数:35
                    m_streamWriter.WriteLine("RFF+GN:" + amsmodel.CONSIGNEETAXNO + "'");//税务登记编号
                    lines = lines + 1;
                }
                else
                    m_streamWriter.WriteLine(mrk + "'");//收货人名称及地址+字符数:35
                // Counts the consignee NAD, which is written in every branch above.
                lines = lines + 1;
                //AGENT
                mrk = "";
                // The agent text always comes from the booking, even in bill mode or when a
                // country is set. It has no overflow handling: entries after the fifth are not
                // written.
                mrk = formatINTTREdiStr(model.AGENT);
                List<string> AGENT = formatlengthStr(mrk, length_core);
                if (AGENT.Count > 0)
                {
                    for (int i = 0; i < AGENT.Count; i++)
                    {
                        if (i == 0)
                            mrk = "NAD+FW+++" + AGENT[0] + "+";
                        if (i == 1)
                            mrk += AGENT[i];
                        if (i >= 2 && i <= 4)
                            mrk = mrk + ":" + AGENT[i];
                    }
                }
                m_streamWriter.WriteLine(mrk + "'");//代理人名称及地址+字符数:35
                lines = lines + 1;
                //Notify Party
                if (isbill != 1)
                {
                    if (amsmodel.BYCOUNTRY != "")
                        mrk = formatINTTREdiStr(amsmodel.AMSNOTIFYPARTY);
                    else
                        mrk = formatINTTREdiStr(model.NOTIFYPARTY);
                }
                else
                    mrk = formatINTTREdiStr(bill.NOTIFYPARTY);
                List<string> NOTIFYPARTY = formatlengthStr(mrk, length_core);
                // Works like name2 but for the notify party. The cut is at 32 characters and the
                // marker is "***", so 32 + 3 keeps the element at 35.
                string name4_core = "";
                if (NOTIFYPARTY.Count > 0)
                {
                    for (int i = 0; i < NOTIFYPARTY.Count; i++)
                    {
                        if (i == 0)
                            mrk = "NAD+NI+++" + NOTIFYPARTY[0] + "+";
                        if (i == 1)
                            mrk += NOTIFYPARTY[i];
                        if (i == 2 || i == 3)
                            mrk = mrk + ":" + NOTIFYPARTY[i];
                        if (i >= 4 && NOTIFYPARTY.Count > 5)
                        {
                            if (i == 4)
                            {
                                if (NOTIFYPARTY[i].Length > 32)
                                {
                                    mrk = mrk + ":" + NOTIFYPARTY[i].Substring(0, 32);
                                    name4_core = NOTIFYPARTY[i].Substring(32);
                                }
                                else
                                    mrk = mrk + ":" + NOTIFYPARTY[i];
                                mrk += "***";
                                name4_core = "***" + name4_core;
                            }
                            else if (i > 4)
                            {
                                name4_core = name4_core + " " + NOTIFYPARTY[i];
                            }
                        }
                        else if (i == 4)
                            mrk = mrk + ":" + NOTIFYPARTY[i];
                    }
                }
                if (amsmodel.BYCOUNTRY == "USA")
                {
                    mrk = mrk + "+++" + amsmodel.NOTIFYPARTYPOSTCODE;
                    m_streamWriter.WriteLine(mrk + "'");//通知人名称及地址+字符数:35
                }
                else if (amsmodel.BYCOUNTRY == "BRAZIL")
                {
                    // For BRAZIL, the notify party's country and its RFF+GN are each written only
                    // when non-empty. The consignee writes both unconditionally.
                    if (amsmodel.NOTIFYPARTYCOUNTRY != "")
                        mrk = mrk + "++++" + amsmodel.NOTIFYPARTYCOUNTRY;
                    m_streamWriter.WriteLine(mrk + "'");//通知人名称及地址+字符数:35
                    if (amsmodel.NOTIFYPARTYTAXNO != "")
                    {
                        m_streamWriter.WriteLine("RFF+GN:" + amsmodel.NOTIFYPARTYTAXNO + "'");//税务登记编号
                        lines = lines + 1;
                    }
                }
                else
                    m_streamWriter.WriteLine(mrk + "'");//通知人名称及地址+字符数:35
                lines = lines + 1;
                m_streamWriter.WriteLine("NAD+CA+YMLU:160:86++YML'");//承运人
                // A SENDNAME longer than 35 characters is split at 35, and the remainder goes
                // whole into the next element. For example, 50 characters become 35 and then 15.
                if (ftpset.SENDNAME.Length > 35)
                {
                    m_streamWriter.WriteLine("NAD+HI+" + ftpset.SENDCODE + ":160:86++" + ftpset.SENDNAME.Substring(0, 35) + "+" + ftpset.SENDNAME.Substring(35) + "'");//发送方名称+字符数:35
                }
                else
                {
                    m_streamWriter.WriteLine("NAD+HI+" + ftpset.SENDCODE + ":160:86++" + ftpset.SENDNAME + "'");//发送方名称+字符数:35
                }


                if (ds.Tables[0].Rows.Count > 0)
                {
                    m_streamWriter.WriteLine("CTA+IC+:" + ds.Tables[0].Rows[0]["USERNAME"].ToString().Trim() + "'");//联系人
                    m_streamWriter.WriteLine("COM+" + ds.Tables[0].Rows[0]["OFFICEPHONE"].ToString().Trim() + ":TE'");//联系电话
                    m_streamWriter.WriteLine("COM+" + ds.Tables[0].Rows[0]["EMAIL1"].ToString().Trim() + ":EM'");//联系邮箱
                    lines = lines + 3;
                }
                // The count of two covers NAD CA and NAD HI; CTA and the two COM lines are counted
                // where they are written.
                lines = lines + 2;


                // Code 706 is written for 正本 and for the copy group, 710 for the seaway group and
                // 714 for HOUSE BILL. Any other ISSUETYPE writes no DOC and adds nothing to lines.
                // The number of bills passes through GetBillNum.
                if (model.ISSUETYPE == "正本")
                {
                    m_streamWriter.WriteLine("DOC+706+++" + GetBillNum(model.NOBILL) + "'");//正本提单
                    lines = lines + 1;
                }
                else if (model.ISSUETYPE == "海运单" || model.ISSUETYPE == "Seaway" || model.ISSUETYPE == "SWB正本" || model.ISSUETYPE == "SWB无正本")
                {
                    m_streamWriter.WriteLine("DOC+710+++" + GetBillNum(model.NOBILL) + "'");//海运单
                    lines = lines + 1;
                }
                else if (model.ISSUETYPE == "BILL COPY" || model.ISSUETYPE == "电放" || model.ISSUETYPE == "正副本")
                { //coply
                    m_streamWriter.WriteLine("DOC+706+++" + GetBillNum(model.NOBILL) + "'");//正副本提单
                    lines = lines + 1;
                }
                else if (model.ISSUETYPE == "HOUSE BILL")
                { //coply
                    m_streamWriter.WriteLine("DOC+714+++" + GetBillNum(model.NOBILL) + "'");//House bill
                    lines = lines + 1;
                }

                string mbl = "";
                // Counts the op_ctn_detail rows that belong to this booking's op_ctn containers.
                // The returned text is parsed with int.Parse.
                string strsql = "select count(*) as inum from op_ctn_detail where CTN_ID in (select CTN_ID from op_ctn where bsno='" + model.BSNO.ToString().Replace("'", "''") + "')";
                int inum = int.Parse(da.GetStrSQL("inum", strsql));
                // With no detail rows, the goods are written as a single GID 1 from the booking or
                // bill totals, followed by one SGP per container. Otherwise, the else branch
                // writes one GID per group of detail rows.
                if (inum < 1)
                {
                    if (isbill != 1)
                        m_streamWriter.WriteLine("GID+1+" + model.PKGS.ToString() + ":" + GetPackageEDICode(model.KINDPKGS, "YML").Trim() + "::6:" + model.KINDPKGS + "'");//总件数+数量单位规格+规格代号
                    else
                        m_streamWriter.WriteLine("GID+1+" + bill.PKGS.ToString() + ":" + GetPackageEDICode(bill.KINDPKGS, "YML").Trim() + "::6:" + bill.KINDPKGS + "'");//总件数+数量单位规格+规格代号

                    lines = lines + 1;
                    // In this branch PIA is written only when HSCODE is non-empty. The grouped
                    // branch writes it for every group.
                    if (model.HSCODE != "")
                    {
                        m_streamWriter.WriteLine("PIA+5+" + model.HSCODE + ":HS'");//关税编码
                        lines = lines + 1;
                    }

                    //按\\折行
                    string desc = "";
                    if (isbill != 1)
                    {
                        desc = formatINTTREdiStr(model.DESCRIPTION);
                    }
                    else
                        desc = formatINTTREdiStr(bill.DESCRIPTION);
                    //修改YML-描述有换行符
                    desc = desc.Replace("\n", "\\");
                    desc = desc.Replace("\r", " ");
                    string[] descs = desc.Split('\\');
                    if (descs.Length > 0)
                    {
                        for (int i = 0; i < descs.Length; i++)
                        {
                            m_streamWriter.WriteLine("FTX+AAA+++" + descs[i] + "'");
                            lines = lines + 1;
                        }
                    }
                    // The party overflow texts are written after the description, and only in this
                    // branch.
                    if (name2 != "")
                    {
                        m_streamWriter.WriteLine("FTX+AAA+++" + name2 + "'");
                        lines = lines + 1;
                    }
                    if (name3_core != "")
                    {
                        m_streamWriter.WriteLine("FTX+AAA+++" + name3_core + "'");
                        lines = lines + 1;
                    }
                    if (name4_core != "")
                    {
                        m_streamWriter.WriteLine("FTX+AAA+++" + name4_core + "'");
                        lines = lines + 1;
                    }

                    if (isbill != 1)
                    {
                        m_streamWriter.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(model.KGS, 3) + "'");//货物重量+重量单位KGM
                        m_streamWriter.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(model.CBM, 3) + "'");//货物体积+体积单位MTQ
                    }
                    else
                    {
                        m_streamWriter.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(bill.KGS, 3) + "'");//货物重量+重量单位KGM
                        m_streamWriter.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(bill.CBM, 3) + "'");//货物体积+体积单位MTQ
                    }
                    lines = lines + 2;

                    // In this branch the RFF+ABT tax number appears once. The grouped branch
                    // repeats it for each group.
                    if (amsmodel.GOODSNCM != "")
                    {
                        m_streamWriter.WriteLine("RFF+ABT:" + amsmodel.GOODSNCM + "'");//税号
                        lines = lines + 1;
                    }

                    //按\\折行
                    string mark = "";
                    if (isbill != 1)
                    {
                        mark = formatINTTREdiStr(model.MARKS);
                    }
                    else
                        mark = formatINTTREdiStr(bill.MARKS);
                    //修改YML-标记有换行符
                    mark = mark.Replace("\n", "\\");
                    mark = mark.Replace("\r", " ");
                    string[] marks = mark.Split('\\');
                    if (marks.Length > 0)
                    {
                        for (int i = 0; i < marks.Length; i++)
                        {
                            m_streamWriter.WriteLine("PCI++" + marks[i] + "'");//标记 and 件唛编码(前两项为空轩如：''PCI++A''或''PCI+++A''或''PCI+++101''必输)
                            lines = lines + 1;
                        }
                    }

                    // The detail lookup key is BSNO in booking mode and bill.AS_ID in bill mode.
                    // The same key is used again for the EQD segments.
                    if (isbill != 1)
                        mbl = model.BSNO;
                    else
                        mbl = bill.AS_ID;
                    List<MsOpSeaeDetail> detailData = GetBodyList("BSNO='" + mbl.Replace("'", "''") + "'");
                    foreach (MsOpSeaeDetail md in detailData)
                    {
                        MsOpSeaeDetail model2 = md;
                        // Writes one SGP per container row with that row's package count, followed
                        // by that row's own rounded weight and volume.
                        m_streamWriter.WriteLine("SGP+" + model2.CNTRNO + "+" + model2.PKGS.ToString() + "'");//顺序号一引用遗失号,件数
                        m_streamWriter.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(model2.KGS, 3) + "'");//货物重量+重量单位KGM
                        m_streamWriter.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(model2.CBM, 3) + "'");//货物体积+体积单位MTQ
                        lines = lines + 3;
                    }
                }
                else
                {
                    //报文拆柜，取合计数据根据op_ctn_detail
                    string sql = "SELECT HSCODE,KINDPKGS,DESCRIPTION,isnull(sum(PKGS),0) as PKGS,isnull(sum(KGS),0) as KGS,isnull(sum(CBM),0) as CBM from op_ctn_detail where CTN_ID in (select CTN_ID from op_ctn where bsno='" + model.BSNO.ToString().Replace("'", "''") + "') GROUP BY HSCODE,KINDPKGS,DESCRIPTION";
                    // Rows with equal HSCODE, KINDPKGS and DESCRIPTION are merged. For example,
                    // rows in two containers with PKGS 10 and 5 become one group with PKGS 15, and
                    // isnull turns an all-null sum into 0.
                    DataSet ds_op_ctn_detail = da.GetAllSQL(sql);
                    if (ds_op_ctn_detail != null)
                    {
                        if (ds_op_ctn_detail.Tables[0].Rows.Count > 0)
                        {
                            // Groups are numbered from 1 in GID, in the order the query returns
                            // them.
                            for (int i = 0; i < ds_op_ctn_detail.Tables[0].Rows.Count; i++)
                            {
                                m_streamWriter.WriteLine("GID+" + (i + 1) + "+" + ds_op_ctn_detail.Tables[0].Rows[i]["PKGS"].ToString() + ":" + GetPackageEDICode(ds_op_ctn_detail.Tables[0].Rows[i]["KINDPKGS"].ToString(), "YML") + "::6:" + ds_op_ctn_detail.Tables[0].Rows[i]["KINDPKGS"].ToString() + "'");//总件数+数量单位规格+规格代号
                                lines = lines + 1;
                                m_streamWriter.WriteLine("PIA+5+" + ds_op_ctn_detail.Tables[0].Rows[i]["HSCODE"].ToString() + ":HS'");//关税编码
                                lines = lines + 1;
                                //按\\折行
                                string mdesc = "";
                                mdesc = formatINTTREdiStr(ds_op_ctn_detail.Tables[0].Rows[i]["DESCRIPTION"].ToString());
                                mdesc = mdesc.Replace("\n", "\\");
                                mdesc = mdesc.Replace("\r", " ");
                                string[] mdescs = mdesc.Split('\\');
                                if (mdescs.Length > 0)
                                {
                                    for (int j = 0; j < mdescs.Length; j++)
                                    {
                                        m_streamWriter.WriteLine("FTX+AAA+++" + mdescs[j] + "'");
                                        lines = lines + 1;
                                    }
                                }
                                // The summed values are parsed from their string form with
                                // decimal.Parse and then rounded to three decimals.
                                m_streamWriter.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(decimal.Parse(ds_op_ctn_detail.Tables[0].Rows[i]["KGS"].ToString()), 3) + "'");//货物重量+重量单位KGM
                                lines = lines + 1;
                                m_streamWriter.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(decimal.Parse(ds_op_ctn_detail.Tables[0].Rows[i]["CBM"].ToString()), 3) + "'");//货物体积+体积单位MTQ
                                lines = lines + 1;
                                if (amsmodel.GOODSNCM != "")
                                {
                                    m_streamWriter.WriteLine("RFF+ABT:" + amsmodel.GOODSNCM + "'");//税号
                                    lines = lines + 1;
                                }
                                // Marks are written only under the first group, so PCI appears
                                // once per message.
                                if (i == 0)
                                {
                                    //按\\折行
                                    string mark = "";
                                    if (isbill != 1)
                                    {
                                        mark = formatINTTREdiStr(model.MARKS);
                                    }
                                    else
                                        mark = formatINTTREdiStr(bill.MARKS);
                                    //修改YML-标记有换行符
                                    mark = mark.Replace("\n", "\\");
                                    mark = mark.Replace("\r", " ");
                                    string[] marks = mark.Split('\\');
                                    if (marks.Length > 0)
                                    {
                                        for (int j = 0; j < marks.Length; j++)
                                        {
                                            m_streamWriter.WriteLine("PCI++" + marks[j] + "'");//标记 and 件唛编码(前两项为空轩如：''PCI++A''或''PCI+++A''或''PCI+++101''必输)
                                            lines = lines + 1;
                                        }
                                    }
                                }
                                // This query filters by HS code, package kind and description
                                // within this booking's containers.
                                sql = "SELECT c.CTNALL,c.CNTRNO,c.SEALNO,d.PKGS,d.KINDPKGS,d.KGS,d.CBM,d.HSCODE,d.[DESCRIPTION] from op_ctn as c INNER JOIN op_ctn_detail as d on c.CTN_ID=d.CTN_ID where d.HSCODE='" + ds_op_ctn_detail.Tables[0].Rows[i]["HSCODE"].ToString().Replace("'", "''") + "' and d.KINDPKGS='" + ds_op_ctn_detail.Tables[0].Rows[i]["KINDPKGS"].ToString().Replace("'", "''") + "' and d.DESCRIPTION='" + ds_op_ctn_detail.Tables[0].Rows[i]["DESCRIPTION"].ToString().Replace("'", "''") + "' and c.bsno='" + model.BSNO.ToString().Replace("'", "''") + "'";
                                DataSet ds_op_ctn_detail2 = da.GetAllSQL(sql);
                                if (ds_op_ctn_detail2 != null)
                                {
                                    if (ds_op_ctn_detail2.Tables[0].Rows.Count > 0)
                                    {
                                        // Writes one SGP per matching detail row, so a container
                                        // holding two matching rows gets two SGP lines.
                                        for (int j = 0; j < ds_op_ctn_detail2.Tables[0].Rows.Count; j++)
                                        {
                                            m_streamWriter.WriteLine("SGP+" + ds_op_ctn_detail2.Tables[0].Rows[j]["CNTRNO"].ToString() + "+" + ds_op_ctn_detail2.Tables[0].Rows[j]["PKGS"].ToString() + "'");//顺序号一引用遗失号,件数
                                            m_streamWriter.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(decimal.Parse(ds_op_ctn_detail2.Tables[0].Rows[j]["KGS"].ToString()), 3) + "'");//货物重量+重量单位KGM
                                            m_streamWriter.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(decimal.Parse(ds_op_ctn_detail2.Tables[0].Rows[j]["CBM"].ToString()), 3) + "'");//货物体积+体积单位MTQ
                                            lines = lines + 3;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Dangerous cargo adds DGS with DCLASS and DUNNO, plus a CTA HG and a COM taken
                // from ATTN and ATTNTEL of the GetAmsData record.
                if (model.CARGOID == "D")
                {
                    m_streamWriter.WriteLine("DGS+IMD+" + model.DCLASS + "+" + model.DUNNO + "'");//危品种类+品名编号
                    m_streamWriter.WriteLine("CTA+HG+:" + amsmodel.ATTN + "'");//联系人
                    m_streamWriter.WriteLine("COM+" + amsmodel.ATTNTEL + ":TE'");//联系人电话
                    lines = lines + 3;
                }
                if (isbill != 1)
                    mbl = model.BSNO;
                else
                    mbl = bill.AS_ID;
                // The detail list is read again with the same key. This loop runs after either
                // goods branch, so the EQD segments always follow the goods block.
                List<MsOpSeaeDetail> detailData2 = GetBodyList("BSNO='" + mbl.Replace("'", "''") + "'");
                foreach (MsOpSeaeDetail md in detailData2)
                {
                    MsOpSeaeDetail model2 = md;
                    // ISCONTAINERSOC selects a last element of 1, otherwise 2. GetCtnEDICode maps
                    // CTNALL to the type code.
                    if (model.ISCONTAINERSOC)
                        m_streamWriter.WriteLine("EQD+CN+" + model2.CNTRNO + "+" + GetCtnEDICode(model2.CTNALL, "YML") + "+1'");//箱号+箱型
                    else
                        m_streamWriter.WriteLine("EQD+CN+" + model2.CNTRNO + "+" + GetCtnEDICode(model2.CTNALL, "YML") + "+2'");//箱号+箱型
                    m_streamWriter.WriteLine("MEA+AAE+WT+KGM:" + Math.Round(model2.KGS, 3) + "'");//货物重量+重量单位KGM
                    m_streamWriter.WriteLine("MEA+AAE+AAW+MTQ:" + Math.Round(model2.CBM, 3) + "'");//货物体积+体积单位MTQ
                    lines = lines + 3;
                    // For reefer cargo, MEA AAS is written only when REEFERF is non-empty, and TMP
                    // always carries TEMPSET in CEL. Both use booking-level values, repeated for
                    // each container.
                    if (model.CARGOID == "R")
                    {
                        if (model.REEFERF != "")
                        {
                            m_streamWriter.WriteLine("MEA+AAE+AAS+CBM:" + model.REEFERF + "'");
                            lines = lines + 1;
                        }
                    }
                    // SEL is written and counted for every container, even when SEALNO is empty.
                    m_streamWriter.WriteLine("SEL+" + model2.SEALNO + "+CA'");
                    lines = lines + 1;
                    if (model.CARGOID == "R")
                    {
                        m_streamWriter.WriteLine("TMP+2+" + model.TEMPSET + ":CEL'");//温度
                        lines = lines + 1;
                    }
                }

            }

            // UNT carries the segment count of the last booking, and UNZ carries the number of
            // bookings and repeats the UNB reference.
            m_streamWriter.WriteLine("UNT+" + lines.ToString() + "+" + SENDER + "'");//报尾区
            // headData.Count equals the number of UNH segments written, since each booking gets
            // exactly one. With an empty list, no UNB or UNH is written, and these two lines carry
            // a count of 0 and empty references.
            m_streamWriter.WriteLine("UNZ+" + headData.Count + "+" + unbref + "'");//报尾区
            // The writer is closed first so that its buffered text is flushed into the file before
            // the underlying stream is closed.
            m_streamWriter.Close();
            fs.Close();

            // Returns the full path built at the start, including the folder and the timestamped
            // name.
            return filename;
        }
    }
}
