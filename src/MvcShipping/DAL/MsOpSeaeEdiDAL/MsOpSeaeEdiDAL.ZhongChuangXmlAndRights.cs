/*
 * Builds customs manifest messages for a sea export bill and derives a SQL row-visibility filter
 * for a user. The text method writes colon-separated segments ended by apostrophes and counts them
 * into a closing trailer. The XML method writes an MT2101 manifest by string concatenation: one
 * Consignment per manifest entry, with container rows queried again for each entry. Both write a
 * file named from a bill number plus a millisecond timestamp under the given folder and return its
 * full path. The rights method reads the user's visible range from VW_User_Authority and maps it
 * to a WHERE fragment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Models.FtpSet;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;
using CalbeRo.MvcShipping.DAL;
using System.Data;
using System.Data.Common;
using ICSharpCode.SharpZipLib.Zip;
namespace CalbeRo.MvcShipping.DAL.MsOpSeaeEdiDAL
{
    /// <summary>
    /// 生成海关EDI文件类
    /// </summary>
    public partial class MsOpSeaeEdiDAL
    {
        /// <summary>
        /// 生成海关EDI文件-众创
        /// </summary>
        /// <param name="bill">单证信息</param>
        /// <param name="usercode">操作人</param>
        /// <param name="path">生成文件的路径</param>
        /// <param name="ftpset">ftp设置信息</param>
        /// <param name="dcarrier"></param>
        /// <param name="companyname"></param>
        /// <param name="billmblno"></param>
        /// <param name="FILEROLE">报文发送用途</param>
        /// <returns></returns>
        public static string CreateExportManifestzhongchuang(MsOpSeae bill, string usercode, string path,
            CodeFtpSet ftpset, string dcarrier, string companyname, string billmblno, int FILEROLE)
        {
            // The name is folder, backslash, bill number, a dash, a 17-digit timestamp down to
            // milliseconds, then ".txt", so two calls for the same bill collide only within one
            // millisecond.
            string fileurlstr = path + "\\" + billmblno + "-" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt";
            if (File.Exists(fileurlstr))
            {
                File.Delete(fileurlstr);
            }
            FileStream fs = new FileStream(fileurlstr, FileMode.Create);
            // Encoding.Default is the process's default code page, so non-ASCII party text is
            // encoded according to that machine setting.
            StreamWriter sw = new StreamWriter(fs, Encoding.Default);
            // The 00 header carries the message role, sender and receiver codes and a timestamp to
            // the second, and it is not counted in num.
            sw.WriteLine("00:IFCSUM:MANIFEST:" + FILEROLE + ":" + ftpset.SENDCOMPANYCODE + ":" + ftpset.RECEIVECODE + ":" + DateTime.Now.ToString("yyyyMMddHHmmss") + ":1.0'");
            // num counts every segment from 10 onward and is written into the 99 trailer, so any
            // added WriteLine needs a matching increment.
            int num = 0;
            sw.WriteLine("10::" + bill.VESSEL + "::" + bill.VOYNO + "'");
            num++;
            // The carrier code is looked up under the ZCCDEDI key rather than written as stored on
            // the bill.
            sw.WriteLine("11:" + MsOpSeaeDAL.MsOpSeaeDAL.GetCustEDICode(bill.CARRIER, "ZCCDEDI") + ":'");
            num++;
            string transtype = "";//运费类型
            // The match is a case-sensitive substring test: text containing FREIGHT COLLECT gives
            // CC, and everything else, including FREIGHT PREPAID, gives PO. BLFRT must not be
            // null.
            if (bill.BLFRT.IndexOf("FREIGHT PREPAID") > -1)
            {
                transtype = "PO";
            }
            else if (bill.BLFRT.IndexOf("FREIGHT COLLECT") > -1)
            {
                transtype = "CC";
            }
            else
            {
                transtype = "PO";
            }
            string trademod = "";
            // Exact, case-sensitive match on SERVICE, where any unlisted value falls back to 10
            // like CY-CY. The XML method maps DOOR-CY and CY-DOOR instead of DOOR-PIER and
            // PIER-DOOR, so the two outputs can differ for one bill.
            if (bill.SERVICE == "CY-CY")
            {
                trademod = "10";
            }
            else if (bill.SERVICE == "DOOR-DOOR")
            {
                trademod = "27";
            }
            else if (bill.SERVICE == "DOOR-PIER")
            {
                trademod = "28";
            }
            else if (bill.SERVICE == "PIER-DOOR")
            {
                trademod = "29";
            }
            else
            {
                trademod = "10";
            }
            // Segment 12 holds the trimmed MBLNO, delivery and loading places as id and name
            // pairs, trade mode, freight code and ETD as yyyyMMddHHmm with the literal 086
            // appended directly, and then HBLNO last.
            sw.WriteLine("12:" + bill.MBLNO.Trim() + "::::" + bill.PLACEDELIVERYID + ":" + bill.PLACEDELIVERY + ":" + bill.PORTLOADID + ":" + bill.PORTLOAD + ":" + trademod +
                ":" + transtype + ":" + MsOpSeaeDAL.MsOpSeaeDAL.GetDateStr(bill.ETD, "yyyyMMddHHmm") + "086:::::" + bill.HBLNO + "'");
            num++;

            sw.WriteLine("13:" + bill.PORTDISCHARGEID + ":" + bill.PORTDISCHARGE + ":" + bill.DESTINATIONID + ":" + bill.DESTINATION + ":::CN::'");
            num++;
            string strparty = "";
            // The shipper text is split on CRLF first. If that yields a single piece, it is split
            // again on bare LF, so text that uses only LF breaks still separates into lines.
            string[] arraysplit = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.SHIPPER).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (arraysplit.Length == 1)
            {
                arraysplit = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.SHIPPER).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (arraysplit.Length > 0)
            {
                // Exactly two fields are always emitted. A missing second line is caught and
                // written as an empty field. For example, ACME / 1 ROAD / CITY gives ":ACME:1
                // ROAD" with CITY dropped, and ACME alone gives ":ACME:". Empty text skips the
                // loop and produces "16:'".
                for (int len = 0; len < 2; len++)
                {
                    try
                    {
                        strparty = strparty + ":" + arraysplit[len];
                    }
                    catch (Exception ex)
                    {
                        strparty = strparty + ":";
                    }
                }
            }
            sw.WriteLine("16:" + strparty + "'");
            num++;
            strparty = "";
            // Consignee gets the same split and two-field treatment as the shipper and goes into
            // segment 17.
            arraysplit = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.CONSIGNEE).Split(new string[] {"\r\n"}, StringSplitOptions.RemoveEmptyEntries);
            if (arraysplit.Length == 1)
            {
                arraysplit = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.CONSIGNEE).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (arraysplit.Length > 0)
            {
                for (int len = 0; len < 2; len++)
                {
                    try
                    {
                        strparty = strparty + ":" + arraysplit[len];
                    }
                    catch (Exception ex)
                    {
                        strparty = strparty + ":";
                    }
                }
            }
            sw.WriteLine("17:" + strparty + "'");
            num++;
            strparty = "";
            // Notify party gets the same split and two-field treatment and goes into segment 18.
            arraysplit = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.NOTIFYPARTY).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (arraysplit.Length == 1)
            {
                arraysplit = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.NOTIFYPARTY).Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (arraysplit.Length > 0)
            {
                for (int len = 0; len < 2; len++)
                {
                    try
                    {
                        strparty = strparty + ":" + arraysplit[len];
                    }
                    catch (Exception ex)
                    {
                        strparty = strparty + ":";
                    }
                }
            }
            sw.WriteLine("18:" + strparty + "'");
            num++;
            // Segment 41 writes KGS twice, and it carries the mapped package code next to the raw
            // package kind.
            sw.WriteLine("41:1::" + bill.PKGS + ":" + MsOpSeaeDAL.MsOpSeaeDAL.GetPackageEDICode(bill.KINDPKGS).Trim() + ":" + bill.KINDPKGS + ":" + bill.KGS + ":" + bill.KGS + ":" + bill.CBM + ":" + bill.SERVICE +
                "::'");
            num++;
            // BSNO is escaped before it goes into the filter. The same container list feeds both
            // the 42 loop and the 51/52 loop, so both list containers in the same order.
            List<MsOpSeaeDetail> newlist = MsOpSeaeDAL.MsOpSeaeDAL.GetBodyList("BSNO='" + EscapeSqlValue(bill.BSNO) + "'");
            foreach (MsOpSeaeDetail mod in newlist)
            {
                sw.WriteLine("42:" + mod.CNTRNO + "'");
                num++;
            }
            //普货不提供42：CNTR NO，43：42:ph DG信息
            if (bill.CARGOID == "D")
            {
                //危险品提供42：CNTR NO，43：42:ph DG信息
                sw.WriteLine("43:" + bill.DCLASS + ":none:" + bill.DUNNO + ":none::::::::::::'");
                // Only cargo IDs D and R write a 43 segment, so the count grows here only on those
                // two branches.
                num++;
            }
            else if (bill.CARGOID == "R")
            {
                //冷链-摄氏温度,表示43:11::::::::C:-5/-5::C:
                sw.WriteLine("43:::::::::C:" + bill.TEMPSET + "::::::'");
                num++;
            }
            //货名及唛头信息
            sw.WriteLine("44:" + MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.MARKS).Replace("\n", " ").Replace("\r", " ") + "'");
            // Marks in 44 and description in 47 are flattened to one line by turning each CR and
            // LF into a space, so a CRLF becomes two spaces.
            sw.WriteLine("47:" + MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(bill.DESCRIPTION).Replace("\n", " ").Replace("\r", " ") + "'");
            // This adds the two segments 44 and 47 just written.
            num += 2;
            foreach (MsOpSeaeDetail mod in newlist)
            {
                // Each container adds a 51 detail line and a 52 seal line, so it raises num by
                // two. With three containers and dangerous cargo, num = 8 fixed segments + 3 (42)
                // + 1 (43) + 2 (44, 47) + 6 = 20.
                sw.WriteLine("51:001:" + mod.CNTRNO + ":" + mod.SEALNO + ":" + mod.CTNALL + ":" + mod.CTNSTATUS + ":" + mod.PKGS + ":" + mod.KGS + ":" + mod.TAREWEIGHT + ":" + mod.CBM +
                 ":::::::2'");
                num++;
                sw.WriteLine("52:" + mod.SEALNO + ":M:CA'");
                num++;
            }
            // The trailer uses Write, not WriteLine, so the file ends right after the apostrophe
            // with no line break.
            sw.Write("99:" + num.ToString() + "'");
            // Closing the writer flushes its buffered text before the stream is closed.
            sw.Close();
            fs.Close();
            return fileurlstr;
        }

        /// <summary>
        /// 生成XML格式申报数据，运输工具申报 Arrival Manifest Report
        /// </summary>
        /// <param name="headList">单证信息</param>
        /// <param name="billList">舱单集合</param>
        /// <param name="FILEROLE">功能代码</param>
        /// <param name="ftpset">ftp设置信息</param>
        /// <param name="path">EDI文件生成路径</param>
        /// <returns></returns>
        public static string CreateExportXmlManifestList(List<MsOpSeae> headList, List<MsOpSeaeManifest> billList, int FILEROLE, CodeFtpSet ftpset, string path)
        {
            // Only the first header is used for every consignment, and the file name comes from
            // the first manifest entry's MBLNO, so both lists must be non-empty or indexing
            // throws.
            MsOpSeae head = headList[0];
            string fileurlstr = path + "\\" + billList[0].MBLNO.ToString() + "-" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xml";
            if (File.Exists(fileurlstr))
            {
                File.Delete(fileurlstr);
            }
            FileStream fs = new FileStream(fileurlstr, FileMode.Create);
            // The XML declaration below claims UTF-8, and the writer uses UTF-8 without a byte
            // order mark, so every character is written as the declaration says.
            StreamWriter sw = new StreamWriter(fs, new UTF8Encoding(false));
            sw.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?>");
            sw.WriteLine("<Manifest xmlns=\"urn:Declaration:datamodel:standard:CN:MT2101:1\">");
            sw.WriteLine("<Head>");
            // MessageID joins the sender code, the head MBLNO and the time down to the second.
            sw.WriteLine("<MessageID>" + ftpset.SENDCODE + head.MBLNO + DateTime.Now.ToString("yyyyMMddHHmmss") + "</MessageID>");
            //功能代码：运输申报--Arrival Manifest Report 3；运输工具申报 --Discharge Manifest Report 9
            sw.WriteLine("<FunctionCode>" + FILEROLE + "</FunctionCode>");
            sw.WriteLine("<MessageType>MT2101</MessageType>");
            sw.WriteLine("<SenderID>" + ftpset.SENDCODE + "</SenderID>");
            sw.WriteLine("<ReceiverID>" + ftpset.RECEIVECODE + "</ReceiverID>");
            sw.WriteLine("<SendTime>" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + "</SendTime>");
            sw.WriteLine("<Version>1.0</Version>");
            sw.WriteLine("</Head>");
            sw.WriteLine("<Declaration>");
            sw.WriteLine("<RepresentativePerson>");
            sw.WriteLine("<Name>" + ftpset.SENDCODE + "</Name>");
            sw.WriteLine("</RepresentativePerson>");
            sw.WriteLine("<ExitCustomsOffice>");
            sw.WriteLine("<ID>CNQWG/4258</ID>");
            sw.WriteLine("</ExitCustomsOffice>");
            sw.WriteLine("<Agent>");
            sw.WriteLine("<ID></ID>");
            sw.WriteLine("</Agent>");
            sw.WriteLine("<Carrier>");
            // The carrier ID comes from GetCustEdi, a different lookup from the ZCCDEDI one used
            // by the text format.
            sw.WriteLine("<ID>" + MsOpSeaeDAL.MsOpSeaeDAL.GetCustEdi(head.CARRIER) + "</ID>");
            sw.WriteLine("</Carrier>");
            sw.WriteLine("<BorderTransportMeans>");
            sw.WriteLine("<JourneyID>" + head.VOYNO + "</JourneyID>");
            sw.WriteLine("<TypeCode>" + "1" + "</TypeCode>");
            sw.WriteLine("<ID>" + head.VESSELID + "</ID>");
            sw.WriteLine("<Name>" + head.VESSEL + "</Name>");
            // Port IDs are mapped through GetPortEDICode with the HGYDT key, and the same lookup
            // serves the unloading location and the goods receipt place.
            sw.WriteLine("<FirstArrivalLocationID>" + MsOpSeaeDAL.MsOpSeaeDAL.GetPortEDICode(head.PORTDISCHARGEID, "HGYDT") + "</FirstArrivalLocationID>");
            sw.WriteLine("<ArrivalDateTime></ArrivalDateTime>");
            // Only the ETD date is kept, and the time part is always the literal 000000.
            sw.WriteLine("<DepartureDateTime>" + MsOpSeaeDAL.MsOpSeaeDAL.GetDateStr(head.ETD, "yyyyMMdd") + "000000</DepartureDateTime>");
            sw.WriteLine("</BorderTransportMeans>");
            // Freight and trade mode depend only on the head, so they are recomputed with
            // identical results for each manifest entry.
            foreach (MsOpSeaeManifest newbill in billList)
            {
                sw.WriteLine("<Consignment>");
                // PP is the default here, whereas the text format writes PO for prepaid. CC is
                // chosen only when BLFRT contains FREIGHT COLLECT.
                string transtype = "PP";
                if (head.BLFRT.IndexOf("FREIGHT COLLECT") >= 0)
                    transtype = "CC";
                string trademod = "";
                // SERVICE is upper-cased before comparing, so mixed case still matches, but
                // SERVICE must not be null.
                if (head.SERVICE.ToUpper() == "DOOR-DOOR")
                {
                    trademod = "27";
                }
                else if (head.SERVICE.ToUpper() == "DOOR-CY")
                {
                    trademod = "28";
                }
                else if (head.SERVICE.ToUpper() == "CY-DOOR")
                {
                    trademod = "29";
                }
                else if (head.SERVICE.ToUpper() == "CY-CY")
                {
                    trademod = "10";
                }
                else
                {
                    trademod = "10";
                }
                sw.WriteLine("<TransportContractDocument>");
                // The contract document uses the head MBLNO, while the associated document below
                // uses this manifest entry's MBLNO.
                sw.WriteLine("<ID>" + head.MBLNO + "</ID>");
                sw.WriteLine("<ConditionCode>" + trademod + "</ConditionCode>");
                sw.WriteLine("</TransportContractDocument>");
                sw.WriteLine("<AssociatedTransportDocument>");
                sw.WriteLine("<ID>" + newbill.MBLNO + "</ID>");
                sw.WriteLine("</AssociatedTransportDocument>");
                // Math.Round with zero digits rounds halves to even by default, so 12.5 becomes 12
                // and 13.5 becomes 14.
                sw.WriteLine("<GrossVolumeMeasure>" + Math.Round(newbill.CBM, 0).ToString() + "</GrossVolumeMeasure>");
                sw.WriteLine("<LoadingLocation>");
                sw.WriteLine("<ID>CNQWG/4258</ID>");
                sw.WriteLine("<LoadingDate>" + MsOpSeaeDAL.MsOpSeaeDAL.GetDateStr(head.ETD, "yyyyMMdd") + "000000</LoadingDate>");
                sw.WriteLine("</LoadingLocation>");
                sw.WriteLine("<UnloadingLocation>");
                sw.WriteLine("<ID>" + MsOpSeaeDAL.MsOpSeaeDAL.GetPortEDICode(head.PORTDISCHARGEID, "HGYDT") + "</ID>");
                sw.WriteLine("<ArrivalDate></ArrivalDate>");
                sw.WriteLine("</UnloadingLocation>");
                sw.WriteLine("<GoodsReceiptPlace>");
                sw.WriteLine("<ID>" + MsOpSeaeDAL.MsOpSeaeDAL.GetPortEDICode(head.DESTINATIONID, "HGYDT") + "</ID>");
                sw.WriteLine("<Name>" + head.DESTINATION + "</Name>");
                sw.WriteLine("</GoodsReceiptPlace>");
                sw.WriteLine("<FreightPayment>");
                sw.WriteLine("<MethodCode>" + transtype + "</MethodCode>");
                sw.WriteLine("</FreightPayment>");
                sw.WriteLine("<ConsignmentPackaging>");
                sw.WriteLine("<QuantityQuantity>" + newbill.PKGS + "</QuantityQuantity>");
                sw.WriteLine("<TypeCode>" + MsOpSeaeDAL.MsOpSeaeDAL.GetPackageEDICode(newbill.KINDPKGS).Trim() + "</TypeCode>");
                sw.WriteLine("</ConsignmentPackaging>");
                sw.WriteLine("<TotalGrossMassMeasure>" + newbill.KGS + "</TotalGrossMassMeasure>");
                sw.WriteLine("<Consignee>");
                sw.WriteLine("<ID>10</ID>");
                // The consignee text goes through formatlengthStr with 35. Its first piece becomes
                // Name, the second becomes the address Line, and any further pieces are not
                // written. An empty list gives empty elements.
                string strshipper = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(head.CONSIGNEE);

                List<string> newlist = MsOpSeaeDAL.MsOpSeaeDAL.formatlengthStr(strshipper, 35);
                if (newlist.Count >= 1)
                    sw.WriteLine("<Name>" + System.Security.SecurityElement.Escape(newlist[0].ToString()) + "</Name>");
                else
                    sw.WriteLine("<Name></Name>");
                sw.WriteLine("<Address>");
                if (newlist.Count >= 2)
                    sw.WriteLine("<Line>" + System.Security.SecurityElement.Escape(newlist[1].ToString()) + "</Line>");
                else
                    sw.WriteLine("<Line></Line>");
                sw.WriteLine("</Address>");
                sw.WriteLine("</Consignee>");
                sw.WriteLine("<Consignor>");
                sw.WriteLine("<ID>11</ID>");
                // The same variable is reused for the shipper, which fills Consignor with the same
                // first-piece and second-piece rule.
                strshipper = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(head.SHIPPER);
                List<string> newlist1 = MsOpSeaeDAL.MsOpSeaeDAL.formatlengthStr(strshipper, 35);
                if (newlist1.Count >= 1)
                    sw.WriteLine("<Name>" + System.Security.SecurityElement.Escape(newlist1[0].ToString()) + "</Name>");
                else
                    sw.WriteLine("<Name></Name>");
                sw.WriteLine("<Address>");
                if (newlist1.Count >= 2)
                    sw.WriteLine("<Line>" + System.Security.SecurityElement.Escape(newlist1[1].ToString()) + "</Line>");
                else
                    sw.WriteLine("<Line></Line>");
                sw.WriteLine("</Address>");
                sw.WriteLine("</Consignor>");
                sw.WriteLine("<NotifyParty>");
                sw.WriteLine("<ID>13</ID>");
                // The notify party follows the same rule into the NotifyParty element.
                strshipper = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(head.NOTIFYPARTY);
                List<string> newlist2 = MsOpSeaeDAL.MsOpSeaeDAL.formatlengthStr(strshipper, 35);
                if (newlist2.Count >= 1)
                    sw.WriteLine("<Name>" + System.Security.SecurityElement.Escape(newlist2[0].ToString()) + "</Name>");
                else
                    sw.WriteLine("<Name></Name>");
                sw.WriteLine("<Address>");
                if (newlist2.Count >= 2)
                    sw.WriteLine("<Line>" + System.Security.SecurityElement.Escape(newlist2[1].ToString()) + "</Line>");
                else
                    sw.WriteLine("<Line></Line>");
                sw.WriteLine("</Address>");
                sw.WriteLine("</NotifyParty>");
                // Rows are queried again by this entry's BSNO and MBLNO, both escaped. Each row
                // yields one TransportEquipment and one ConsignmentItem, so an entry with no rows
                // has no equipment.
                List<MsOpSeaeManifest> manifestList = MsOpSeaeDAL.MsOpSeaeDAL.GetManifestList(" BSNO='" + EscapeSqlValue(newbill.BSNO) + "' AND MBLNO='" + EscapeSqlValue(newbill.MBLNO) + "' ");
                foreach (MsOpSeaeManifest mod in manifestList)
                {
                    sw.WriteLine("<TransportEquipment>");
                    sw.WriteLine("<EquipmentIdentification>");
                    sw.WriteLine("<ID>" + mod.CNTRNO + "</ID>");
                    sw.WriteLine("</EquipmentIdentification>");
                    // The container size is read as the top row from op_ctn matching the container
                    // number and the head BSNO, then mapped with the HGYDT key. A blank result
                    // writes an empty element. This runs one query per row.
                    EntityDA.T_ALL_DA td = new T_ALL_DA();
                    string charCode = td.GetStrSQL("CTNALL", "select top 1 CTNALL from op_ctn where CNTRNO='" + EscapeSqlValue(mod.CNTRNO) + "' and bsno='" + EscapeSqlValue(head.BSNO) + "'");
                    charCode = MsOpSeaeDAL.MsOpSeaeDAL.GetCtnEDICode(charCode, "HGYDT");
                    if (charCode.Trim() != "")
                    {
                        sw.WriteLine("<CharacteristicCode>" + charCode + "</CharacteristicCode>");
                    }
                    else
                    {
                        sw.WriteLine("<CharacteristicCode></CharacteristicCode>");
                    }
                    //货柜类型（整柜货柜理货：5，货柜装载分量：整柜：5，
                    sw.WriteLine("<SupplierPartyTypeCode>2</SupplierPartyTypeCode>");
                    sw.WriteLine("<FullnessCode>5</FullnessCode>");
                    //海运：M，陆运：W 柜封类型 CA：商检封识别代码
                    sw.WriteLine("<SealID AgencyCode=\"CA\">M/" + mod.SEALNO + "</SealID>");
                    sw.WriteLine("</TransportEquipment>");
                    sw.WriteLine("<ConsignmentItem>");
                    // Every item gets sequence 1, whatever the number of rows.
                    sw.WriteLine("<SequenceNumeric>1</SequenceNumeric>");
                    sw.WriteLine("<ConsignmentItemPackaging>");
                    sw.WriteLine("<QuantityQuantity>" + mod.PKGS + "</QuantityQuantity>");
                    //包装类型
                    sw.WriteLine("<TypeCode>" + MsOpSeaeDAL.MsOpSeaeDAL.GetPackageEDICode(mod.KINDPKGS, "HGYDT").Trim() + "</TypeCode>");
                    //唛头
                    string strmark = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(head.MARKS);
                    // Truncation happens only above 256 characters and then cuts to 250. So 253
                    // characters stay 253, while 300 become 250. Escaping afterwards can lengthen
                    // the text again.
                    if (strmark.Length > 256)
                    {
                        strmark = strmark.Substring(0, 250);
                    }
                    // LF turns into a backslash and then CR into a space, so "A", CRLF, "B"
                    // becomes "A \B".
                    strmark = strmark.Replace("\n", "\\");
                    strmark = strmark.Replace("\r", " ");
                    sw.WriteLine("<MarksNumbers>" + System.Security.SecurityElement.Escape(strmark) + "</MarksNumbers>");
                    sw.WriteLine("</ConsignmentItemPackaging>");
                    sw.WriteLine("<Commodity>");
                    //货名英文
                    strmark = MsOpSeaeDAL.MsOpSeaeDAL.formatEdiStr(newbill.DESCRIPTION);
                    if (strmark.Length > 256)
                    {
                        strmark = strmark.Substring(0, 250);
                    }
                    strmark = strmark.Replace("\n", "\\");
                    strmark = strmark.Replace("\r", " ");
                    sw.WriteLine("<CargoDescription>" + System.Security.SecurityElement.Escape(strmark) + "</CargoDescription>");
                    //危险品信息
                    if (head.CARGOID == "D")
                    {
                        // The UN number is written only for cargo ID D, and the element is left
                        // out otherwise.
                        sw.WriteLine("<UNDGCode>" + head.DUNNO + "</UNDGCode>");
                    }
                    //税码
                    sw.WriteLine("<TariffClassificationCode></TariffClassificationCode>");
                    sw.WriteLine("</Commodity>");
                    //货重KGS
                    sw.WriteLine("<GoodsMeasure>");
                    sw.WriteLine("<GrossMassMeasure>" + mod.KGS + "</GrossMassMeasure>");
                    sw.WriteLine("</GoodsMeasure>");
                    sw.WriteLine("<EquipmentIdentification>");
                    sw.WriteLine("<ID>" + mod.CNTRNO + "</ID>");
                    sw.WriteLine("</EquipmentIdentification>");
                    sw.WriteLine("</ConsignmentItem>");
                }
                sw.WriteLine("</Consignment>");

            }
            sw.WriteLine("</Declaration>");
            sw.WriteLine("</Manifest>");
            sw.Close();
            fs.Close();
            return fileurlstr;
        }


        /// <summary>
        /// 获取权限查询条件
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="userid"></param>
        /// <param name="username"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            // Returns a WHERE fragment built from the user's visible range. "1=2" matches nothing,
            // and an empty string is returned when the range is not 1 to 4.
            string strrange = "";

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            // Only the modOrderManagement rights row that is not deleted is read, and the break
            // keeps just the first row.
            strSql.Append("  where [NAME]='modOrderManagement' and USERID=@USERID and ISDELETE=0");
            // Both ranges start at 4, so a user without a rights row gets "1=2". A null column
            // becomes an empty string through Convert.ToString and then matches no branch.
            string strvisible = "4";
            string stroperate = "4";
            Database myData = DatabaseFactory.CreateDatabase();
            DbCommand cmd = myData.GetSqlStringCommand(strSql.ToString());
            // userid is passed as a parameter, and null is sent as DBNull, which matches no row
            // and leaves the default of 4.
            myData.AddInParameter(cmd, "@USERID", DbType.String, (object)userid ?? DBNull.Value);
            IDataReader reader = myData.ExecuteReader(cmd);
            try
            {
                while (reader.Read())
                {
                    strvisible = Convert.ToString(reader["VISIBLERANGE"]);
                    stroperate = Convert.ToString(reader["OPERATERANGE"]);
                    break;
                }
                reader.Close();
            }
            finally
            {
                if (reader != null) reader.Dispose();
            }
            if (strvisible == "4")
            {
                strrange = "1=2";
            }
            else if (strvisible == "3")
            {
                // Range 3 limits rows to those whose INPUTBY equals the user name, escaped.
                strrange = " (INPUTBY='" + EscapeSqlValue(username) + "')";
            }
            else if (strvisible == "2")//查找业务部门的数据
            {
                // Range 2 with tb "index" lists every user sharing the company and department. Any
                // other tb falls back to the company filter used by range 1.
                if (tb == "index")
                {
                    RangeDA td = new RangeDA();
                    // The value from GetDEPTNAME is compared with user_baseinfo.DEPTNAME in the
                    // query below.
                    string deptid = td.GetDEPTNAME(userid);
                    StringBuilder strSql1 = new StringBuilder();
                    strSql1.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                    Database myData1 = DatabaseFactory.CreateDatabase();
                    DbCommand cmd1 = myData1.GetSqlStringCommand(strSql1.ToString());
                    myData1.AddInParameter(cmd1, "@COMPANYID", DbType.String, (object)companyid ?? DBNull.Value);
                    myData1.AddInParameter(cmd1, "@DEPTNAME", DbType.String, (object)deptid ?? DBNull.Value);
                    reader = myData1.ExecuteReader(cmd1);
                    try
                    {
                        strrange = "";
                        while (reader.Read())
                        {
                            if (strrange == "")
                            {
                                // Names are joined with OR inside one parenthesis. For example, A
                                // and B give " (INPUTBY='A' or INPUTBY='B')", and the closing
                                // parenthesis is added only when at least one name was found.
                                strrange = " (INPUTBY='" + EscapeSqlValue(Convert.ToString(reader["SHOWNAME"])) + "'";
                            }
                            else
                            {
                                strrange = strrange + " or INPUTBY='" + EscapeSqlValue(Convert.ToString(reader["SHOWNAME"])) + "'";
                            }
                        }
                        // With no matching users, the fragment becomes "1=2" rather than an empty
                        // string.
                        strrange = strrange == "" ? "1=2" : strrange + ")";
                        reader.Close();
                    }
                    finally
                    {
                        if (reader != null)
                            reader.Dispose();
                    }
                }
                else
                {
                    // companyid is escaped but not upper-cased here, so it matches UPPER(Corpid)
                    // only when it is passed in upper case.
                    strrange = " UPPER(Corpid)='" + EscapeSqlValue(companyid) + "'";
                }
            }
            else if (strvisible == "1")//查找公司数据
            {
                // Range 1 limits rows to the company with the same upper-case comparison as above.
                strrange = " UPPER(Corpid)='" + EscapeSqlValue(companyid) + "'";
            }
            return strrange;
        }
    }
}
