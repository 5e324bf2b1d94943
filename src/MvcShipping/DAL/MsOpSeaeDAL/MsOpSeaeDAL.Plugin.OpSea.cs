/*
 * Writes verified gross mass (VGM) message files for bookings in three layouts and checks booking
 * data for two of them. Each Create method builds a text file name from the path, the given bill
 * number and a millisecond timestamp. It then walks the booking heads, loads each head's container
 * rows by BSNO through GetBodyList, writes one line or segment per fact, and keeps a running count
 * for the closing trailer. CreateYTVGM writes colon-separated records with numeric tags, while
 * CreateCMAVGM and CreateHANJINVGM write EDIFACT-style VERMAS interchanges with one UNH…UNT
 * message per head inside UNB…UNZ. IsCreateCMAVGM and IsCreateHANJINVGM return <br />-prefixed
 * error texts, and an empty result means every check passed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Data;
using WebSqlHelper;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.FtpSet;
using System.Text.RegularExpressions;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {               
        /// <summary>
        /// 创建YT VGM报文
        /// </summary>
        /// <param name="headData"></param>
        /// <param name="usercode"></param>
        /// <param name="path"></param>
        /// <param name="mblno"></param>
        /// <param name="filetype"></param>
        /// <param name="filerole"></param>
        /// <param name="ftpset"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string CreateYTVGM(List<MsOpSeae> headData, string usercode, string path, string mblno, string filetype, string filerole, CodeFtpSet ftpset, string type, int isbill, string carrier)
        {
            
            // The name joins path, mblno and the time down to milliseconds, e.g. path "D:\edi" and
            // mblno "ABC123" give "D:\edi\ABC123" followed by seventeen digits and ".txt"; a file
            // already holding that name is deleted first.
            string filepath = path + "\\" + mblno + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (File.Exists(filepath))
            {
                File.Delete(filepath);
            }
            FileStream fs = new FileStream(filepath, FileMode.Create);
            // Text goes out in Encoding.Default, so the bytes of any non-ASCII text follow that
            // platform setting.
            StreamWriter sw = new StreamWriter(fs, Encoding.Default);
            // count tallies every line written, the 00 header and 99 trailer included, and is not
            // reset between heads, so the trailer reports the line total of the whole file.
            int count = 0;

            // Header record 00 carries IFTVGM/BOOKING, filerole, the sender and receiver codes
            // from ftpset, and the creation time to the minute; every record ends with an
            // apostrophe.
            sw.WriteLine("00:IFTVGM:BOOKING:" + filerole + ":" + ftpset.SENDCODE + ":" + ftpset.RECEIVECODE + ":" + DateTime.Now.ToString("yyyyMMddHHmm") + "'");
            count++;
                foreach (MsOpSeae head in headData)
                {
                    //单头
                    sw.WriteLine("02:" + head.CUSTNO.Trim() + ":" + head.MBLNO.Trim() + "'");
                    count++;
                    //船舶信息
                    sw.WriteLine("11:" + head.VESSELID + ":" + head.VESSEL + ":" + head.VOYNO + ":" + carrier + "'");
                    count++;
                    //航线信息
                    sw.WriteLine("12:" + GetPortEDICode(head.PLACERECEIPTID, type) + ":" + head.PLACERECEIPT + ":" + GetPortEDICode(head.PORTLOADID, type) + ":" + head.PORTLOAD + ":" + GetPortEDICode(head.PORTDISCHARGEID, type) + ":" + head.PORTDISCHARGE + ":::" + GetPortEDICode(head.PLACEDELIVERYID, type) + ":" + head.PLACEDELIVERY + ":" + GetPortEDICode(head.DESTINATIONID, type) + ":" + head.DESTINATION + "'");
                    count++;

                    //配箱信息
                    List<MsOpSeaeDetail> listDetail = new List<MsOpSeaeDetail>();
                    // The BSNO filter is passed as SQL text; doubling single quotes keeps a quote
                    // inside BSNO from closing the literal, and a null BSNO becomes ''.
                    listDetail = GetBodyList("BSNO='" + (head.BSNO ?? "").Replace("'", "''") + "'");
                    foreach (MsOpSeaeDetail item in listDetail)
                    {
                        // Only rows whose container number and weighing method are not empty
                        // strings produce records; other rows are passed over without any message.
                        if (item.CNTRNO != "" && item.WEIGHTYPE != "")
                        {
                            string weightype = "";
                            // The weighing method maps to an SM code: "累加" gives SM2, "总重" gives
                            // SM1, and any other value leaves the last field of record 51 empty.
                            if (item.WEIGHTYPE == "累加")
                            {
                                weightype = "SM2";
                            }
                            else if (item.WEIGHTYPE == "总重")
                            {
                                weightype = "SM1";
                            }
                            
                            // Record 51 holds container number, the YTVGM container type code,
                            // seal, packages, gross kg, tare, volume and the sender email, then
                            // five empty fields, the VGM weight, the current time and the SM code.
                            sw.WriteLine("51:" + item.CNTRNO + ":" + GetCtnEDICode(item.CTNALL, "YTVGM") + ":" + item.SEALNO + ":" + item.PKGS.ToString() + ":" + item.KGS.ToString() + ":" + item.TAREWEIGHT.ToString() + ":" + item.CBM.ToString() + ":" + ftpset.SENDEMAIL + "::::::" + item.WEIGHKGS + ":" + DateTime.Now.ToString("yyyyMMddHHmm") + ":" + weightype + "'");
                            count++;

                            // The shipper text goes through formatEdiStr and then formatlengthStr
                            // at width 35; only the first two entries of that list are written
                            // into record 58.
                            string shipper = formatEdiStr(head.SHIPPER);
                            List<string> shipperList = formatlengthStr(shipper, 35);
                            // Record 58 is written once per qualifying container rather than once
                            // per head, and is skipped when the shipper list is empty.
                            if (shipperList.Count > 0)
                            {
                                sw.WriteLine("58:" + shipperList[0].ToString() + ":"
                                                + (shipperList.Count > 1 ? shipperList[1].ToString() : "") + ":"
                                                + item.WEIGHATTN + "::"
                                                + item.WEIGHTEL + "::"
                                                + item.WEIGHSIGN + ":'");
                                count++;
                            }
                        }
                    }
                }
                // Counting before the write includes the 99 trailer itself; one head with one
                // container and a shipper gives 00, 02, 11, 12, 51, 58 and 99, so "99:7'".
                count++;
                sw.WriteLine("99:" + count.ToString() + "'");

            // Closing the writer flushes buffered text before the path is handed back.
            sw.Close();
            fs.Close();
            return filepath;
        }

        /// <summary>
        /// 校验CMA
        /// </summary>
        /// <returns></returns>
        public static string IsCreateCMAVGM(List<MsOpSeae> headData, string type, string filetype, string filerole, string tbWEIGHCompany, string tbWEIGHATTN, string tbWEIGHAddr, string tbWEIGHTE, string tbWEIGHEM)
        {
            // Messages are concatenated, each starting with "<br />" for display in a page; an
            // empty string means every check passed.
            string msg = "";

            // The five weighing fields are compared only with "", and Trim is then called on them,
            // so callers pass non-null strings.
            if (tbWEIGHCompany == "")
            {
                msg += "<br />称重公司不能为空";
            }
            else
            {
                if (StringIsChinese(tbWEIGHCompany.Trim()))
                {
                    msg += "<br />称重公司名称中含有中文或双字节字符";
                }
                else
                {
                    // The company name must fit in one 35-wide entry from formatlengthStr; the
                    // message asks for the rest to be moved into the address.
                    List<string> tbWEIGHCompanyList = formatlengthStr(tbWEIGHCompany, 35);
                    if (tbWEIGHCompanyList.Count > 1)
                    {
                        msg += "<br />称重公司名称超出35个字符，请把多余的内容放到地址中！";
                    }
                }
            }

            if (tbWEIGHATTN == "")
            {
                msg += "<br />称重负责人不能为空";
            }
            else
            {
                if (StringIsChinese(tbWEIGHATTN.Trim()))
                {
                    msg += "<br />称重负责人名称中含有中文或双字节字符";
                }
            }
            // The address is optional, but when given it may fill at most three entries, stated as
            // 105 characters; CreateCMAVGM writes these entries as separate parts of the NAD
            // segments.
            if (tbWEIGHAddr != "")
            {
                if (StringIsChinese(tbWEIGHAddr.Trim()))
                {
                    msg += "<br />称重地址中含有中文或双字节字符";
                }
                else
                {
                    List<string> tbWEIGHAddrList = formatlengthStr(tbWEIGHAddr, 35);
                    if (tbWEIGHAddrList.Count > 3)
                    {
                        msg += "<br />称重地址超长，请保持在105个字符以下！";
                    }
                }
            }

            if (tbWEIGHTE == "")
            {
                msg += "<br />称重电话不能为空";
            }
            else
            {
                if (StringIsChinese(tbWEIGHTE.Trim()))
                {
                    msg += "<br />称重电话中含有中文或双字节字符";
                }
            }

            if (tbWEIGHEM == "")
            {
                msg += "<br />称重Email不能为空";
            }
            else
            {
                if (StringIsChinese(tbWEIGHEM.Trim()))
                {
                    msg += "<br />称重Email中含有中文或双字节字符";
                }
            }

            // Head checks add one message per missing item, labelled with the bill number, so a
            // missing MBLNO shows as an empty number in later messages.
            foreach (MsOpSeae head in headData)
            {
                //主提单号
                if (head.MBLNO == null || head.MBLNO == "")
                {
                    msg += "<br />主提单号不能为空";
                }
                if (head.VESSEL == null || head.VESSEL == "")
                {
                    msg += "<br />提单号：" + head.MBLNO + "船名不能为空";
                }
                if (head.VOYNO == null || head.VOYNO == "")
                {
                    msg += "<br />提单号：" + head.MBLNO + "航次不能为空";
                }
                // Port codes come from GetPortEDICode for the caller's type, so a port with a name
                // but no code for that type still fails.
                if (GetPortEDICode(head.PORTLOADID, type) == "")
                {
                    msg += "<br />提单号：" + head.MBLNO + "装货港代码不能为空";
                }
                if (head.PORTLOAD == null || head.PORTLOAD == "")
                {
                    msg += "<br />提单号：" + head.MBLNO + "装货港不能为空";
                }
                if (head.ETD == null || head.ETD == "")
                {
                    msg += "<br />提单号：" + head.MBLNO + "开船日期不能为空";
                    // A missing ETD ends validation at once with what has been gathered; the
                    // remaining checks for this head and every later head are not run.
                    return msg;
                }
                if (GetPortEDICode(head.PORTDISCHARGEID, type) == "")
                {
                    msg += "<br />提单号：" + head.MBLNO + "卸货港代码不能为空";
                }
                // The destination is required for every type except "YTEDI".
                if (type != "YTEDI")
                {
                    if (head.DESTINATION == null || head.DESTINATION == "")
                    {
                        msg += "<br />提单号：" + head.MBLNO + "目的港代码不能为空";
                    }
                }

                //配箱信息
                if (head.BLTYPE == "拼箱分票")
                {
                    // For the bill type "拼箱分票", rows come from GetFenCtnList with a filter on
                    // alias f, messages name the house bill HBLNO, and only the container number
                    // is checked.
                    List<MsOpSeaeDetail> Ctnlist = GetFenCtnList(" f.BSNO='" + (head.BSNO ?? "").Replace("'", "''") + "'");
                    if (Ctnlist.Count == 0)
                    {
                        msg += "<br />提单号：" + head.HBLNO + "拼箱没有配箱信息";
                    }

                    foreach (MsOpSeaeDetail item in Ctnlist)
                    {
                        if (item.CNTRNO == null || item.CNTRNO == "")
                        {
                            msg += "<br />提单号：" + head.HBLNO + "箱号不能为空";
                        }
                    }

                }
                else
                {
                    List<MsOpSeaeDetail> listDetail = new List<MsOpSeaeDetail>();
                    // Other bill types load rows with GetBodyList; a row with an empty container
                    // number gets one message and its other fields are not checked.
                    listDetail = GetBodyList("BSNO='" + (head.BSNO ?? "").Replace("'", "''") + "'");
                    if (listDetail.Count == 0)
                    {
                        msg += "<br />提单号：" + head.MBLNO + "集装箱信息不能为空";
                    }
                    foreach (MsOpSeaeDetail item in listDetail)
                    {
                        if (item.CNTRNO == null || item.CNTRNO == "")
                        {
                            msg += "<br />提单号：" + head.MBLNO + "箱号不能为空";
                        }
                        else
                        {
                            // The container type must have a code under "CMAVGM", and the weighing
                            // method and the three VGM contact fields of the row must be present.
                            if (GetCtnEDICode(item.CTNALL, "CMAVGM") == "")
                            {
                                msg += "<br />提单号：" + head.MBLNO + "箱号：" + item.CNTRNO + "箱型EDI代码不能为空";
                            }
                            if (item.WEIGHTYPE == null || item.WEIGHTYPE == "")
                            {
                                msg += "<br />提单号：" + head.MBLNO + "箱号：" + item.CNTRNO + "称重方式不能为空";
                            }
                            if (item.WEIGHATTN == null || item.WEIGHATTN == "")
                            {
                                msg += "<br />提单号：" + head.MBLNO + "箱号：" + item.CNTRNO + "Shipper VGM 联系人不能为空";
                            }
                            if (item.WEIGHTEL == null || item.WEIGHTEL == "")
                            {
                                msg += "<br />提单号：" + head.MBLNO + "箱号：" + item.CNTRNO + "VGM联系人的联系方式不能为空";
                            }
                            if (item.WEIGHSIGN == null || item.WEIGHSIGN == "")
                            {
                                msg += "<br />提单号：" + head.MBLNO + "箱号：" + item.CNTRNO + "VGM负责人签名不能为空";
                            }
                        }

                    }
                }

            }
            return msg;
        }

        /// <summary>
        /// 创建CMA VGM报文
        /// </summary>
        /// <param name="headData"></param>
        /// <param name="usercode"></param>
        /// <param name="path"></param>
        /// <param name="mblno"></param>
        /// <param name="filetype"></param>
        /// <param name="filerole"></param>
        /// <param name="ftpset"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string CreateCMAVGM(List<MsOpSeae> headData, string usercode, string path, string mblno, string filetype, string filerole, CodeFtpSet ftpset, string type,
                                            string tbWEIGHCompany, string tbWEIGHATTN, string tbWEIGHAddr, string tbWEIGHTE, string tbWEIGHEM)
        {
            
            string filepath = path + "\\" + mblno + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (File.Exists(filepath))
            {
                File.Delete(filepath);
            }
            FileStream fs = new FileStream(filepath, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs, Encoding.Default);
            // count is set back to zero for each head below, so every UNH…UNT message carries only
            // its own segment count.
            int count = 0;

             // UNB opens the interchange with syntax UNOC version 3, sender and receiver with
             // qualifier ZZZ, the time as yyMMdd:HHmm and the first head's CUSTNO as control
             // reference, so headData must hold at least one head.
             sw.WriteLine("UNB+UNOC:3+" + ftpset.SENDCODE + ":ZZZ+" + ftpset.RECEIVECODE + ":ZZZ+" + DateTime.Now.ToString("yyMMdd:HHmm") + "+" + headData[0].CUSTNO + "'");
               foreach (MsOpSeae head in headData)
               {
                   count = 0;
                    // Each head becomes one VERMAS message of directory D:16A whose reference is
                    // the head's CUSTNO, repeated in its UNT.
                    sw.WriteLine("UNH+" + head.CUSTNO + "+VERMAS:D:16A:UN:0.4'");
                    count++;
                    // BGM carries the bill number as document number and filerole as message
                    // function.
                    sw.WriteLine("BGM+XXX+" + head.MBLNO + "++" + filerole + "'");
                    count++;
                    // Format 203 means CCYYMMDDHHMM, matching the yyyyMMddHHmm pattern.
                    sw.WriteLine("DTM+137:" + DateTime.Now.ToString("yyyyMMddHHmm") + ":203'");
                    count++;

                    //配箱信息
                    List<MsOpSeaeDetail> listDetail = new List<MsOpSeaeDetail>();
                    listDetail = GetBodyList("BSNO='" + (head.BSNO ?? "").Replace("'", "''") + "'");
                    // Each container with a non-empty number and weighing method adds 18 segments:
                    // EQD, RFF, four LOC, SEL, MEA, DTM, DOC, and two NAD blocks of NAD, CTA and
                    // two COM.
                    foreach (MsOpSeaeDetail item in listDetail)
                    {
                        if (item.CNTRNO != "" && item.WEIGHTYPE != "")
                        {
                            // The container type code in EQD comes from the "INTTR" mapping.
                            sw.WriteLine("EQD+CN+" + item.CNTRNO + ":6346:5+" + GetCtnEDICode(item.CTNALL, "INTTR") + ":6346:5'");
                            count++;
                            sw.WriteLine("RFF+BN:" + head.MBLNO + "'");
                            count++;
                            // The loading port is written under qualifiers 88 and 9 and the
                            // discharge port under 11 and 65, each with code list 139, agency 6
                            // and the port name.
                            sw.WriteLine("LOC+88+" + GetPortEDICode(head.PORTLOADID, type) + ":139:6:" + head.PORTLOAD + "'");
                            count++;
                            sw.WriteLine("LOC+11+" + GetPortEDICode(head.PORTDISCHARGEID, type) + ":139:6:" + head.PORTDISCHARGE + "'");
                            count++;
                            sw.WriteLine("LOC+65+" + GetPortEDICode(head.PORTDISCHARGEID, type) + ":139:6:" + head.PORTDISCHARGE + "'");
                            count++;
                            sw.WriteLine("LOC+9+" + GetPortEDICode(head.PORTLOADID, type) + ":139:6:" + head.PORTLOAD + "'");
                            count++;
                            sw.WriteLine("SEL+" + item.SEALNO + "+AB'");
                            count++;
                            // The VGM weight is given in kilograms (KGM) from WEIGHKGS.
                            sw.WriteLine("MEA+AAE+VGM+KGM:" + item.WEIGHKGS.ToString() + "'");
                            count++;
                            sw.WriteLine("DTM+WAT:" + DateTime.Now.ToString("yyyyMMddHHmm") + ":203'");
                            count++;
                            // This uses the same SM1/SM2 mapping as CreateYTVGM; an unknown method
                            // yields "DOC+:VGM:306'".
                            string weightype = "";
                            if (item.WEIGHTYPE == "累加")
                            {
                                weightype = "SM2";
                            }
                            else if (item.WEIGHTYPE == "总重")
                            {
                                weightype = "SM1";
                            }
                            
                            sw.WriteLine("DOC+" + weightype + ":VGM:306'");
                            count++;

                            // WEIGHCompany is rebuilt from the form value for each container, so
                            // the address is appended once per container; with company "X" and
                            // address entries P1 and P2 it becomes "X+P1:P2".
                            string WEIGHCompany = tbWEIGHCompany;
                            string WEIGHADDR = "";
                            if (tbWEIGHAddr != "")
                            { 
                                List<string> ADDR = formatlengthStr(tbWEIGHAddr, 35);
                                if(ADDR.Count>0)
                                { 
                                    for(int i=0;i<ADDR.Count;i++)
                                    { 
                                        if(i==0)
                                        {  
                                            // The leading "+" starts the next NAD data element for
                                            // the first address entry, and later entries are
                                            // joined with ":" as its components.
                                            WEIGHADDR="+"+ADDR[0];
                                        }
                                        else 
                                        {
                                            WEIGHADDR = WEIGHADDR + ":" + ADDR[i];           
                                        }
                                    }   
                                }
                                WEIGHCompany = WEIGHCompany + WEIGHADDR;
                            }
 
                            // The same company, contact, telephone (TE) and email (EM) are written
                            // twice, first for party WPA and then for SPC.
                            sw.WriteLine("NAD+WPA+++" + WEIGHCompany + "'");
                            count++;
                            sw.WriteLine("CTA+RP+:" + tbWEIGHATTN + "'");
                            count++;
                            sw.WriteLine("COM+" + tbWEIGHTE + ":TE'");
                            count++;
                            sw.WriteLine("COM+" + tbWEIGHEM + ":EM'");
                            count++;

                            sw.WriteLine("NAD+SPC+++" + WEIGHCompany + "'");
                            count++;
                            sw.WriteLine("CTA+RP+:" + tbWEIGHATTN + "'");
                            count++;
                            sw.WriteLine("COM+" + tbWEIGHTE + ":TE'");
                            count++;
                            sw.WriteLine("COM+" + tbWEIGHEM + ":EM'");
                            count++;
                        }
                    }
                    // UNT carries the number of segments written for this message since its UNH.
                    // UNT itself is included in that number.
                    count++;
                    // With one qualifying container the count is 3 + 18 + 1 = 22, giving "UNT+22+"
                    // and the CUSTNO.
                    sw.WriteLine("UNT+" + count.ToString() + "+" + head.CUSTNO + "'");
                }
                // UNZ gives the number of messages, one per head, and repeats the UNB control
                // reference.
                sw.WriteLine("UNZ+" + headData.Count.ToString() + "+" + headData[0].CUSTNO + "'");

            sw.Close();
            fs.Close();
           
            return filepath;
        }

        /// <summary>
        /// 校验Hanjin
        /// </summary>
        /// <returns></returns>
        public static string IsCreateHANJINVGM(List<MsOpSeae> headData, string type, string filetype, string filerole)
        {
            // The head checks match IsCreateCMAVGM without the weighing-company fields; container
            // codes use "HANJIN", and each head ends with a shipper check.
            string msg = "";

            foreach (MsOpSeae head in headData)
            {
                //主提单号
                if (head.MBLNO == null || head.MBLNO == "")
                {
                    msg += "<br />主提单号不能为空";
                }
                if (head.VESSEL == null || head.VESSEL == "")
                {
                    msg += "<br />提单号：" + head.MBLNO + "船名不能为空";
                }
                if (head.VOYNO == null || head.VOYNO == "")
                {
                    msg += "<br />提单号：" + head.MBLNO + "航次不能为空";
                }
                if (GetPortEDICode(head.PORTLOADID, type) == "")
                {
                    msg += "<br />提单号：" + head.MBLNO + "装货港代码不能为空";
                }
                if (head.PORTLOAD == null || head.PORTLOAD == "")
                {
                    msg += "<br />提单号：" + head.MBLNO + "装货港不能为空";
                }
                if (head.ETD == null || head.ETD == "")
                {
                    msg += "<br />提单号：" + head.MBLNO + "开船日期不能为空";
                    // This stops at the first head lacking ETD; that head's container and shipper
                    // checks and all later heads are skipped.
                    return msg;
                }
                if (GetPortEDICode(head.PORTDISCHARGEID, type) == "")
                {
                    msg += "<br />提单号：" + head.MBLNO + "卸货港代码不能为空";
                }
                if (type != "YTEDI")
                {
                    if (head.DESTINATION == null || head.DESTINATION == "")
                    {
                        msg += "<br />提单号：" + head.MBLNO + "目的港代码不能为空";
                    }
                }

                //配箱信息
                if (head.BLTYPE == "拼箱分票")
                {
                    // In this branch each row's type code is checked even when its number is
                    // empty, and that message names MBLNO while the others name HBLNO.
                    List<MsOpSeaeDetail> Ctnlist = GetFenCtnList(" f.BSNO='" + (head.BSNO ?? "").Replace("'", "''") + "'");
                    if (Ctnlist.Count == 0)
                    {
                        msg += "<br />提单号：" + head.HBLNO + "拼箱没有配箱信息";
                    }

                    foreach (MsOpSeaeDetail item in Ctnlist)
                    {
                        if (item.CNTRNO == null || item.CNTRNO == "")
                        {
                            msg += "<br />提单号：" + head.HBLNO + "箱号不能为空";
                        }
                        if (GetCtnEDICode(item.CTNALL, "HANJIN") == "")
                        {
                            msg += "<br />提单号：" + head.MBLNO + "箱号：" + item.CNTRNO + "箱型EDI代码不能为空";
                        }
                    }

                }
                else
                {
                    List<MsOpSeaeDetail> listDetail = new List<MsOpSeaeDetail>();
                    listDetail = GetBodyList("BSNO='" + (head.BSNO ?? "").Replace("'", "''") + "'");
                    if (listDetail.Count == 0)
                    {
                        msg += "<br />提单号：" + head.MBLNO + "集装箱信息不能为空";
                    }
                    foreach (MsOpSeaeDetail item in listDetail)
                    {
                        if (item.CNTRNO == null || item.CNTRNO == "")
                        {
                            msg += "<br />提单号：" + head.MBLNO + "箱号不能为空";
                        }
                        else
                        {
                            if (GetCtnEDICode(item.CTNALL, "HANJIN") == "")
                            {
                                msg += "<br />提单号：" + head.MBLNO + "箱号：" + item.CNTRNO + "箱型EDI代码不能为空";
                            }
                            if (item.WEIGHTYPE == null || item.WEIGHTYPE == "")
                            {
                                msg += "<br />提单号：" + head.MBLNO + "箱号：" + item.CNTRNO + "称重方式不能为空";
                            }

                            if (item.WEIGHATTN == null || item.WEIGHATTN == "")
                            {
                                msg += "<br />提单号：" + head.MBLNO + "箱号：" + item.CNTRNO + "Shipper VGM 联系人不能为空";
                            }
                            if (item.WEIGHTEL == null || item.WEIGHTEL == "")
                            {
                                msg += "<br />提单号：" + head.MBLNO + "箱号：" + item.CNTRNO + "VGM联系人的联系方式不能为空";
                            }
                            if (item.WEIGHSIGN == null || item.WEIGHSIGN == "")
                            {
                                msg += "<br />提单号：" + head.MBLNO + "箱号：" + item.CNTRNO + "VGM负责人签名不能为空";
                            }
                        }
                    }
                }

                //发货人校验
                if (StringIsChinese(head.SHIPPER))
                {
                    msg += "<br />提单号：" + head.MBLNO + "发货人含有中文或双字节字符";
                }
                msg += formatlengthError(head.SHIPPER, 35, head.MBLNO, "发货人", 5, "*");

            }
            return msg;
        }

        /// <summary>
        /// 创建HANJIN VGM报文
        /// </summary>
        /// <param name="headData"></param>
        /// <param name="usercode"></param>
        /// <param name="path"></param>
        /// <param name="mblno"></param>
        /// <param name="filetype"></param>
        /// <param name="filerole"></param>
        /// <param name="ftpset"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string CreateHANJINVGM(List<MsOpSeae> headData, string usercode, string path, string mblno, string filetype, string filerole, CodeFtpSet ftpset, string type)
        {
            
            string filepath = path + "\\" + mblno + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (File.Exists(filepath))
            {
                File.Delete(filepath);
            }
            FileStream fs = new FileStream(filepath, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs, Encoding.Default);
            int count = 0;

            // This is the same UNB as in CreateCMAVGM, so headData needs at least one entry.
            sw.WriteLine("UNB+UNOC:3+" + ftpset.SENDCODE + ":ZZZ+" + ftpset.RECEIVECODE + ":ZZZ+" + DateTime.Now.ToString("yyMMdd:HHmm") + "+" + headData[0].CUSTNO + "'");
            foreach (MsOpSeae head in headData)
            {
                count = 0;
                // The message reference is the first run of digits in CUSTNO, e.g. "AB123C45"
                // gives "123"; with no digits Regex.Match yields an empty string, and a null
                // CUSTNO makes Regex.Match throw.
                sw.WriteLine("UNH+" + Regex.Match(head.CUSTNO, @"\d+").ToString() + "+VERMAS:D:15A:UN:0.7'");
                count++;
                sw.WriteLine("BGM+XXX+" + head.MBLNO + "++" + filerole + "'");
                count++;
                sw.WriteLine("DTM+137:" + DateTime.Now.ToString("yyyyMMddHHmm") + ":203'");
                count++;
                // NAD+TB names the sending party from ftpset's company code, with code list 192,
                // and its name.
                sw.WriteLine("NAD+TB+" + ftpset.SENDCOMPANYCODE  + "::192+" + ftpset.SENDNAME + ":'");
                count++;
                //配箱信息
                List<MsOpSeaeDetail> listDetail = new List<MsOpSeaeDetail>();
                listDetail = GetBodyList("BSNO='" + (head.BSNO ?? "").Replace("'", "''") + "'");
                // Each qualifying container adds EQD, two RFF both holding MBLNO, SEL with SH,
                // MEA, DTM 798, DOC, two shipper NAD and the carrier NAD, which is ten segments
                // when shipper text is present.
                foreach (MsOpSeaeDetail item in listDetail)
                {
                    if (item.CNTRNO != "" && item.WEIGHTYPE != "")
                    {
                        sw.WriteLine("EQD+CN+" + item.CNTRNO + ":6346:5'");
                        count++;
                        sw.WriteLine("RFF+BN:" + head.MBLNO + "'");
                        count++;
                        sw.WriteLine("RFF+AOW:" + head.MBLNO + "'");
                        count++;
                        sw.WriteLine("SEL+" + item.SEALNO + "+SH'");
                        count++;
                        sw.WriteLine("MEA+AAE+VGM+KGM:" + item.WEIGHKGS.ToString() + "'");
                        count++;
                        sw.WriteLine("DTM+798:" + DateTime.Now.ToString("yyyyMMddHHmm") + ":203'");
                        count++;
                        string weightype = "";
                        if (item.WEIGHTYPE == "累加")
                        {
                            weightype = "SM2";
                        }
                        else if (item.WEIGHTYPE == "总重")
                        {
                            weightype = "SM1";
                        }

                        sw.WriteLine("DOC+" + weightype + ":VGM:306'");
                        count++;
                        // Only the first entry of the shipper list is used, as both the SPC and
                        // the CZ party; both lines are left out when the list is empty.
                        string shipper = formatEdiStr(head.SHIPPER);
                        List<string> shipperList = formatlengthStr(shipper, 35);
                        if (shipperList.Count > 0)
                        {
                            sw.WriteLine("NAD+SPC+::192+" + shipperList[0].ToString() + ":'");
                            count++;
                            sw.WriteLine("NAD+CZ+::192+" + shipperList[0].ToString() + ":'");
                            count++;
                        }
                        // NAD+CA carries the carrier code from GetCustEdi with code list 87,
                        // followed by the carrier name.
                        sw.WriteLine("NAD+CA+" + GetCustEdi(head.CARRIER) + "::87+" + head.CARRIER + "'");
                        count++;
                    }
                }
                // With one container and a shipper the count is 4 + 10 + 1 = 15, giving UNT+15 and
                // the same digit reference as UNH.
                count++;
                sw.WriteLine("UNT+" + count.ToString() + "+" + Regex.Match(head.CUSTNO, @"\d+").ToString() + "'");
            }
            // UNZ counts one message per head and repeats the full CUSTNO of the first head used
            // in UNB.
            sw.WriteLine("UNZ+" + headData.Count.ToString() + "+" + headData[0].CUSTNO + "'");

            sw.Close();
            fs.Close();
            return filepath;
        }
    }
}
