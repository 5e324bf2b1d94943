/*
 * Checks manifest, AFR and AMS bill records before sending, writes them as files, and then sends
 * them and records the status. The IsCreate* methods build one HTML error string from CheckBill
 * and CheckContainers, and the string is empty when every bill passes. The file is then built, as
 * customs text through CreateCustomEdi or as XML through WriteXml, and the XML can be checked with
 * XmlValidationByXsd. It is sent by FtpFile or EFWEBPOST, and UpSendStatus records the outcome in
 * OP_SEAE_EDI. GetHouse feeds a master's house bills to both the checks and the XML writer, and
 * container and cargo rows are read for each bill by MFNO.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.MsOpSeaeEdi;
using CalbeRo.MvcShipping.Models.FtpSet;
using static CalbeRo.MvcShipping.DAL.MsOpSeaeDAL.MsOpSeaeDAL;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeEdiDAL
{
    /// <summary>
    /// 舱单、AFR、AMS报文：发送前的检查，报文文件(舱单为文本，AFR/AMS为XML)，XSD校验，FTP或网页提交，发送状态
    /// </summary>
    public partial class MsOpSeaeEdiDAL
    {
        #region 发送状态、分单
        /// <summary>
        /// 更新报文的状态(EDISTATUS)；"已发送"时同时记下发送时间
        /// </summary>
        public static bool UpSendStatus(List<MsOpSeaeEdi> headData, string status)
        {
            // A null list is reported as failure, while an empty list runs no update and still
            // returns true.
            if (headData == null)
                return false;
            try
            {
                Database db = DatabaseFactory.CreateDatabase();
                // Each bill is updated by MFNO in its own statement; if one throws, the method
                // returns false, but rows updated before it keep the new status.
                foreach (MsOpSeaeEdi item in headData)
                {
                    // Only the exact status text 已发送 also stamps SENDTIME with the database
                    // server's clock; any other status leaves SENDTIME unchanged.
                    DbCommand cmd = db.GetSqlStringCommand(status == "已发送"
                        ? "update op_seae_edi set EDISTATUS=@EDISTATUS,SENDTIME=getdate() where MFNO=@MFNO"
                        : "update op_seae_edi set EDISTATUS=@EDISTATUS where MFNO=@MFNO");
                    // A null status or MFNO is written or matched as an empty string rather than
                    // DBNull.
                    db.AddInParameter(cmd, "@EDISTATUS", DbType.String, status ?? "");
                    db.AddInParameter(cmd, "@MFNO", DbType.String, item.MFNO ?? "");
                    db.ExecuteNonQuery(cmd);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 主单(PACKINGTYPE为MASTER)下的分单：MASTERNO为主单MFNO的其他报文
        /// </summary>
        public static List<MsOpSeaeEdi> GetHouse(MsOpSeaeEdi master)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // The MFNO<>@MFNO condition keeps a master whose MASTERNO equals its own MFNO out of
            // its own house list; houses come back sorted by HBLNO, which is also their order in
            // the XML.
            DbCommand cmd = db.GetSqlStringCommand("SELECT * from OP_SEAE_EDI where MASTERNO=@MFNO and MFNO<>@MFNO order by HBLNO");
            db.AddInParameter(cmd, "@MFNO", DbType.String, master.MFNO ?? "");
            return ModelReader.GetList<MsOpSeaeEdi>(db, cmd);
        }
        #endregion

        #region 检查
        /// <summary>
        /// 一票AFR报文的检查；EFAFR时还要求各方的国家、城市和集装箱的封号
        /// </summary>
        public static string IsCreateAFR(MsOpSeaeEdi item, string afrtype)
        {
            // Messages name the bill by house number when there is one, else by master number: an
            // empty HBLNO with MBLNO M1 gives M1.
            string no = string.IsNullOrEmpty(item.HBLNO) ? item.MBLNO : item.HBLNO;
            string result = CheckBill(item, no);
            // Only the exact type EFAFR adds the country and city checks and turns on the seal
            // requirement for containers.
            if (afrtype == "EFAFR")
            {
                if (string.IsNullOrEmpty(item.SHIPPERCOUNTRY)) result += "<br />提单号：" + no + " 发货人国家不能为空";
                if (string.IsNullOrEmpty(item.CONSIGNEECOUNTRY)) result += "<br />提单号：" + no + " 收货人国家不能为空";
                if (string.IsNullOrEmpty(item.CONSIGNEECITY)) result += "<br />提单号：" + no + " 收货人城市不能为空";
            }
            result += CheckContainers(item, no, afrtype == "EFAFR");
            return result;
        }

        /// <summary>
        /// AMS报文的检查：主单连同它的分单逐票检查；AMS要求各方的地址、城市、国家
        /// </summary>
        public static string IsCreateAMS(List<MsOpSeaeEdi> headData, string type)
        {
            // Messages from all bills are appended to one string, and an empty result means every
            // bill passed.
            string result = "";
            foreach (MsOpSeaeEdi item in headData)
            {
                List<MsOpSeaeEdi> bills = new List<MsOpSeaeEdi>();
                bills.Add(item);
                // A master pulls its houses from the database so they are checked with it; the
                // houses are not expanded any further.
                if (item.PACKINGTYPE == "MASTER")
                    bills.AddRange(GetHouse(item));
                foreach (MsOpSeaeEdi bill in bills)
                {
                    string no = string.IsNullOrEmpty(bill.HBLNO) ? bill.MBLNO : bill.HBLNO;
                    result += CheckBill(bill, no);
                    if (string.IsNullOrEmpty(bill.SHIPPERADDR1)) result += "<br />提单号：" + no + " 发货人地址不能为空";
                    if (string.IsNullOrEmpty(bill.SHIPPERCITY)) result += "<br />提单号：" + no + " 发货人城市不能为空";
                    if (string.IsNullOrEmpty(bill.SHIPPERCOUNTRY)) result += "<br />提单号：" + no + " 发货人国家不能为空";
                    if (string.IsNullOrEmpty(bill.CONSIGNEEADDR1)) result += "<br />提单号：" + no + " 收货人地址不能为空";
                    if (string.IsNullOrEmpty(bill.CONSIGNEECITY)) result += "<br />提单号：" + no + " 收货人城市不能为空";
                    if (string.IsNullOrEmpty(bill.CONSIGNEECOUNTRY)) result += "<br />提单号：" + no + " 收货人国家不能为空";
                    if (string.IsNullOrEmpty(bill.SHIPIMO)) result += "<br />提单号：" + no + " 船舶IMO号不能为空";
                    // A master's own containers are not required here, while every other bill,
                    // including each house, must have containers with seal numbers.
                    if (bill.PACKINGTYPE != "MASTER")
                        result += CheckContainers(bill, no, true);
                }
            }
            return result;
        }

        /// <summary>
        /// 舱单报文的检查：船名航次、港口EDI代码、各方、唛头货描、件重尺、集装箱
        /// </summary>
        public static string IsCreateCustomEdi(List<MsOpSeaeEdi> headData, string type)
        {
            string result = "";
            foreach (MsOpSeaeEdi item in headData)
            {
                string no = string.IsNullOrEmpty(item.HBLNO) ? item.MBLNO : item.HBLNO;
                result += CheckBill(item, no);
                // Port ids are looked up through GetPortEDICode for this message type, and an
                // empty result is reported as a missing code.
                if (GetPortEDICode(item.PORTLOADID, type) == "") result += "<br />提单号：" + no + " 装货港EDI代码不能为空";
                if (GetPortEDICode(item.PORTDISCHARGEID, type) == "") result += "<br />提单号：" + no + " 卸货港EDI代码不能为空";
                // Party text with Chinese or double-byte characters gets only that message;
                // formatlengthError runs only on text that passed the character check.
                if (StringIsChinese(item.SHIPPER)) result += "<br />提单号：" + no + " 发货人含有中文或双字节字符";
                else result += formatlengthError(item.SHIPPER, 35, no, "发货人", 5, "*");
                if (StringIsChinese(item.CONSIGNEE)) result += "<br />提单号：" + no + " 收货人含有中文或双字节字符";
                else result += formatlengthError(item.CONSIGNEE, 35, no, "收货人", 5, "**");
                if (StringIsChinese(item.NOTIFYPARTY)) result += "<br />提单号：" + no + " 通知人含有中文或双字节字符";
                else result += formatlengthError(item.NOTIFYPARTY, 35, no, "通知人", 5, "***");
                // Customs bills need containers but not seal numbers.
                result += CheckContainers(item, no, false);
            }
            return result;
        }

        /// <summary>
        /// Holds the checks shared by all message types. Each failure adds one message starting
        /// with &lt;br /&gt;, so the joined string shows one problem per line, and an empty string
        /// means the bill passed.
        /// </summary>
        private static string CheckBill(MsOpSeaeEdi item, string no)
        {
            string result = "";
            if (string.IsNullOrEmpty(item.MBLNO)) result += "<br />主提单号不能为空";
            // A house bill is named by its master number here because its own number is the one
            // missing.
            if (item.PACKINGTYPE == "HOUSE" && string.IsNullOrEmpty(item.HBLNO)) result += "<br />提单号：" + item.MBLNO + " 分提单号不能为空";
            if (string.IsNullOrEmpty(item.VESSEL)) result += "<br />提单号：" + no + " 船名不能为空";
            if (string.IsNullOrEmpty(item.VOYNO)) result += "<br />提单号：" + no + " 航次不能为空";
            if (string.IsNullOrEmpty(item.ETD)) result += "<br />提单号：" + no + " 开船日期不能为空";
            if (string.IsNullOrEmpty(item.PORTLOADID)) result += "<br />提单号：" + no + " 装货港代码不能为空";
            if (string.IsNullOrEmpty(item.PORTDISCHARGEID)) result += "<br />提单号：" + no + " 卸货港代码不能为空";
            // A party passes if either its structured name or its free-text block is filled.
            if (string.IsNullOrEmpty(item.SHIPPERNAME) && string.IsNullOrEmpty(item.SHIPPER)) result += "<br />提单号：" + no + " 发货人不能为空";
            if (string.IsNullOrEmpty(item.CONSIGNEENAME) && string.IsNullOrEmpty(item.CONSIGNEE)) result += "<br />提单号：" + no + " 收货人不能为空";
            if (string.IsNullOrEmpty(item.NOTIFYPARTYNAME) && string.IsNullOrEmpty(item.NOTIFYPARTY)) result += "<br />提单号：" + no + " 通知人不能为空";
            // The character check runs only when the text is present, so each field gives at most
            // one message.
            if (string.IsNullOrEmpty(item.MARKS)) result += "<br />提单号：" + no + " 唛头不能为空";
            else if (StringIsChinese(item.MARKS)) result += "<br />提单号：" + no + " 唛头含有中文或双字节字符";
            if (string.IsNullOrEmpty(item.DESCRIPTION)) result += "<br />提单号：" + no + " 货物描述不能为空";
            else if (StringIsChinese(item.DESCRIPTION)) result += "<br />提单号：" + no + " 货物描述含有中文或双字节字符";
            // A count or weight of zero or below is reported as empty, so 0 packages fails the
            // same way as a blank.
            if (item.PKGS <= 0) result += "<br />提单号：" + no + " 件数不能为空";
            if (string.IsNullOrEmpty(item.KINDPKGS)) result += "<br />提单号：" + no + " 包装不能为空";
            if (item.KGS <= 0) result += "<br />提单号：" + no + " 毛重不能为空";
            // Dangerous cargo (CARGOID D) needs both class and UN number, and either one missing
            // gives a single message.
            if (item.CARGOID == "D" && (string.IsNullOrEmpty(item.DCLASS) || string.IsNullOrEmpty(item.DUNNO))) result += "<br />提单号：" + no + " 危险品等级和联合国编号不能为空";
            return result;
        }

        private static string CheckContainers(MsOpSeaeEdi item, string no, bool needSeal)
        {
            string result = "";
            // Single quotes in MFNO are doubled so the value stays inside the SQL literal used as
            // the filter: O'B becomes O''B.
            List<MsOpSeaeEdiCtn> ctns = GetBodyList("MFNO='" + (item.MFNO ?? "").Replace("'", "''") + "'");
            if (ctns.Count == 0)
                result += "<br />提单号：" + no + " 集装箱信息不能为空";
            foreach (MsOpSeaeEdiCtn ctn in ctns)
            {
                // A container without a number reports only that; its seal is checked once the
                // number is filled in.
                if (string.IsNullOrEmpty(ctn.CNTRNO)) result += "<br />提单号：" + no + " 箱号不能为空";
                else if (needSeal && string.IsNullOrEmpty(ctn.SEALNO)) result += "<br />提单号：" + no + " 箱号：" + ctn.CNTRNO + " 封号不能为空";
                // The size-type code check runs for every container, numbered or not, and the
                // message shows the raw CTNALL value.
                if (GetCtnEDICode(ctn.CTNALL) == "") result += "<br />提单号：" + no + " 箱型" + ctn.CTNALL + "的EDI代码不能为空";
            }
            return result;
        }
        #endregion

        #region 舱单文本
        /// <summary>
        /// 舱单报文文件，按类型：JJ为JJ格式，其他为ZT格式
        /// </summary>
        public static string CreateCustomEdi(List<MsOpSeaeEdi> headData, string usercode, string path, string mblno, string filerole, CodeFtpSet ftpset, string type, int isbill, int isnotctn)
        {
            // Only the exact type JJ selects the JJ format, which does not receive isbill or
            // isnotctn; every other type, including null, goes to the ZT format.
            if (type == "JJ")
                return CreateCustomEdiJJ(headData, usercode, path, mblno, filerole, ftpset, type);
            return CreateCustomEdiZT(headData, usercode, path, mblno, filerole, ftpset, type, isbill, isnotctn);
        }
        #endregion

        #region AFR、AMS的XML
        /// <summary>
        /// AFR报文(XML)文件，返回完整路径
        /// </summary>
        public static string CreateXmlStr(List<MsOpSeaeEdi> headData, string usercode, string path, string mblno)
        {
            // With no FTP settings, the head carries no sender or receiver elements, the MessageID
            // starts with mblno, and houses are not nested.
            return WriteXml(headData, path, mblno, "AFR", null, false);
        }

        /// <summary>
        /// EF的AFR报文(XML)文件：主单带上它的分单，返回完整路径
        /// </summary>
        public static string CreateEFXmlStr(List<MsOpSeaeEdi> headData, string usercode, string path, string mblno, CodeFtpSet ftpset)
        {
            // Passing ftpset fills the sender and receiver elements and puts SENDCODE in front of
            // the MessageID.
            return WriteXml(headData, path, mblno, "EFAFR", ftpset, true);
        }

        /// <summary>
        /// EF的AMS报文(XML)文件：主单带上它的分单，返回完整路径
        /// </summary>
        public static string CreateEFAMSXmlStr(List<MsOpSeaeEdi> headData, string usercode, string path, string mblno, CodeFtpSet ftpset)
        {
            return WriteXml(headData, path, mblno, "EFAMS", ftpset, true);
        }

        /// <summary>
        /// Writes one Manifest document and returns its path. It holds a Head, then one Consignment
        /// per listed bill, and each master's houses become HouseConsignment children when
        /// withHouses is set.
        /// </summary>
        private static string WriteXml(List<MsOpSeaeEdi> headData, string path, string mblno, string messageType, CodeFtpSet ftpset, bool withHouses)
        {
            // The name is mblno plus a 17-digit timestamp down to milliseconds: mblno MB1 gives
            // MB1, then yyyyMMddHHmmssfff, then .xml, in the given folder.
            string filename = path + "\\" + mblno + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xml";
            if (File.Exists(filename))
                File.Delete(filename);
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // UTF-8 without a byte order mark; EFWEBPOST later reads the file back as UTF-8.
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter w = XmlWriter.Create(filename, settings))
            {
                w.WriteStartDocument();
                w.WriteStartElement("Manifest");
                w.WriteStartElement("Head");
                // MessageID is SENDCODE (or nothing without ftpset), followed by mblno and a
                // 14-digit timestamp to the second.
                w.WriteElementString("MessageID", (ftpset == null ? "" : ftpset.SENDCODE) + mblno + DateTime.Now.ToString("yyyyMMddHHmmss"));
                w.WriteElementString("MessageType", messageType);
                if (ftpset != null)
                {
                    w.WriteElementString("SenderID", ftpset.SENDCODE);
                    w.WriteElementString("SenderCompanyCode", ftpset.SENDCOMPANYCODE);
                    w.WriteElementString("SenderSubCompanyCode", ftpset.SENDSUBCOMPANYCODE);
                    w.WriteElementString("ReceiverID", ftpset.RECEIVECODE);
                }
                w.WriteElementString("SendTime", DateTime.Now.ToString("yyyyMMddHHmmss"));
                w.WriteElementString("Version", "1.0");
                w.WriteEndElement();
                // An empty list still yields a Manifest holding only the Head.
                foreach (MsOpSeaeEdi item in headData)
                {
                    w.WriteStartElement("Consignment");
                    // The bill's own elements, containers included, are written before its houses,
                    // so HouseConsignment elements always come last in a Consignment.
                    WriteBill(w, item);
                    if (withHouses && item.PACKINGTYPE == "MASTER")
                    {
                        // Houses are read from the database, not from headData, so a house that is
                        // also in the list appears both as its own Consignment and under its
                        // master.
                        foreach (MsOpSeaeEdi house in GetHouse(item))
                        {
                            w.WriteStartElement("HouseConsignment");
                            WriteBill(w, house);
                            w.WriteEndElement();
                        }
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndDocument();
            }
            return filename;
        }

        /// <summary>
        /// Writes one bill into the element that is currently open. Null strings become empty
        /// elements, so every element is present even when the data is missing.
        /// </summary>
        private static void WriteBill(XmlWriter w, MsOpSeaeEdi item)
        {
            w.WriteElementString("FileRole", item.FILEROLE ?? "");
            w.WriteElementString("PackingType", item.PACKINGTYPE ?? "");
            w.WriteElementString("MasterBillNo", item.MBLNO ?? "");
            w.WriteElementString("HouseBillNo", item.HBLNO ?? "");
            w.WriteElementString("Carrier", GetCustEdi(item.CARRIER));
            w.WriteStartElement("Vessel");
            w.WriteElementString("Name", item.VESSEL ?? "");
            w.WriteElementString("VoyageNo", item.VOYNO ?? "");
            w.WriteElementString("IMO", item.SHIPIMO ?? "");
            w.WriteElementString("ServiceNo", item.SHIPSERVICENO ?? "");
            w.WriteElementString("DepartureDate", GetDateStr(item.ETD, "yyyyMMdd"));
            w.WriteElementString("ArrivalDate", GetDateStr(item.ETA, "yyyyMMdd"));
            w.WriteEndElement();
            WriteLocation(w, "PortOfLoading", item.PORTLOADID, item.PORTLOAD);
            WriteLocation(w, "PortOfDischarge", item.PORTDISCHARGEID, item.PORTDISCHARGE);
            WriteLocation(w, "PlaceOfDelivery", item.PLACEDELIVERYID, item.PLACEDELIVERY);
            WriteLocation(w, "Destination", item.DESTINATIONID, item.DESTINATION);
            w.WriteElementString("FreightTerm", item.BLFRT ?? "");
            w.WriteElementString("ServiceTerm", item.SERVICE ?? "");
            WriteParty(w, "Shipper", item.SHIPPERNAME, item.SHIPPERADDR1, item.SHIPPERADDR2, item.SHIPPERADDR3, item.SHIPPERCITY, item.SHIPPERPROVINCE, item.SHIPPERPOSTCODE, item.SHIPPERCOUNTRY, item.SHIPPERATTN, item.SHIPPERTEL);
            WriteParty(w, "Consignee", item.CONSIGNEENAME, item.CONSIGNEEADDR1, item.CONSIGNEEADDR2, item.CONSIGNEEADDR3, item.CONSIGNEECITY, item.CONSIGNEEPROVINCE, item.CONSIGNEEPOSTCODE, item.CONSIGNEECOUNTRY, item.CONSIGNEEATTN, item.CONSIGNEETEL);
            WriteParty(w, "NotifyParty", item.NOTIFYPARTYNAME, item.NOTIFYPARTYADDR1, item.NOTIFYPARTYADDR2, item.NOTIFYPARTYADDR3, item.NOTIFYPARTYCITY, item.NOTIFYPARTYPROVINCE, item.NOTIFYPARTYPOSTCODE, item.NOTIFYPARTYCOUNTRY, item.NOTIFYPARTYATTN, item.NOTIFYPARTYTEL);
            // The second notify party element appears only when its name is filled.
            if (!string.IsNullOrEmpty(item.NOTIFYPARTY2NAME))
                WriteParty(w, "SecondNotifyParty", item.NOTIFYPARTY2NAME, item.NOTIFYPARTY2ADDR1, item.NOTIFYPARTY2ADDR2, item.NOTIFYPARTY2ADDR3, item.NOTIFYPARTY2CITY, item.NOTIFYPARTY2PROVINCE, item.NOTIFYPARTY2POSTCODE, item.NOTIFYPARTY2COUNTRY, item.NOTIFYPARTY2ATTN, item.NOTIFYPARTY2TEL);
            w.WriteStartElement("Goods");
            w.WriteElementString("Marks", item.MARKS ?? "");
            w.WriteElementString("Description", item.DESCRIPTION ?? "");
            w.WriteElementString("Packages", item.PKGS.ToString());
            w.WriteElementString("PackageType", GetPackageEDICode(item.KINDPKGS));
            // Numbers use up to three decimals with the invariant culture, so the separator is
            // always a dot: 12.5 gives 12.5, 3.14159 gives 3.142 and 100 gives 100.
            w.WriteElementString("GrossWeight", item.KGS.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
            w.WriteElementString("Volume", item.CBM.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
            // A blank cargo type is written as S, and only D adds the dangerous-goods class and UN
            // number.
            w.WriteElementString("CargoType", string.IsNullOrEmpty(item.CARGOID) ? "S" : item.CARGOID);
            if (item.CARGOID == "D")
            {
                w.WriteElementString("DangerousClass", item.DCLASS ?? "");
                w.WriteElementString("UNNo", item.DUNNO ?? "");
            }
            w.WriteEndElement();
            string mfno = (item.MFNO ?? "").Replace("'", "''");
            // Cargo details are loaded once per bill and matched to containers by CTN_ID below;
            // detail rows whose CTN_ID matches none of the bill's containers are never written.
            List<MsOpSeaeEdiCtnDetail> cargo = GetCargoList("MFNO='" + mfno + "'");
            foreach (MsOpSeaeEdiCtn ctn in GetBodyList("MFNO='" + mfno + "'"))
            {
                w.WriteStartElement("Container");
                w.WriteElementString("ContainerNo", ctn.CNTRNO ?? "");
                w.WriteElementString("SealNo", ctn.SEALNO ?? "");
                w.WriteElementString("SizeType", GetCtnEDICode(ctn.CTNALL));
                w.WriteElementString("Packages", ctn.PKGS.ToString());
                w.WriteElementString("PackageType", GetPackageEDICode(ctn.KINDPKGS));
                w.WriteElementString("GrossWeight", ctn.KGS.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
                w.WriteElementString("Volume", ctn.CBM.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
                // Container HTS is written only when present, while each Cargo element always
                // carries HTS and UNNo, possibly empty.
                if (!string.IsNullOrEmpty(ctn.HTS)) w.WriteElementString("HTS", ctn.HTS);
                foreach (MsOpSeaeEdiCtnDetail d in cargo)
                {
                    if (d.CTN_ID != ctn.CTN_ID)
                        continue;
                    w.WriteStartElement("Cargo");
                    w.WriteElementString("Packages", d.PKGS.ToString());
                    w.WriteElementString("PackageType", GetPackageEDICode(d.KINDPKGS));
                    w.WriteElementString("GrossWeight", d.KGS.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
                    w.WriteElementString("Volume", d.CBM.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
                    w.WriteElementString("HTS", d.HTS ?? "");
                    w.WriteElementString("UNNo", d.DUNNO ?? "");
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }

        private static void WriteLocation(XmlWriter w, string element, string code, string name)
        {
            w.WriteStartElement(element);
            w.WriteElementString("Code", code ?? "");
            w.WriteElementString("Name", name ?? "");
            w.WriteEndElement();
        }

        /// <summary>
        /// Every party gets the same ten child elements in a fixed order, empty for nulls, whatever
        /// data is missing.
        /// </summary>
        private static void WriteParty(XmlWriter w, string element, string name, string addr1, string addr2, string addr3, string city, string province, string postcode, string country, string attn, string tel)
        {
            w.WriteStartElement(element);
            w.WriteElementString("Name", name ?? "");
            w.WriteElementString("Address1", addr1 ?? "");
            w.WriteElementString("Address2", addr2 ?? "");
            w.WriteElementString("Address3", addr3 ?? "");
            w.WriteElementString("City", city ?? "");
            w.WriteElementString("Province", province ?? "");
            w.WriteElementString("PostCode", postcode ?? "");
            w.WriteElementString("Country", country ?? "");
            w.WriteElementString("Contact", attn ?? "");
            w.WriteElementString("Tel", tel ?? "");
            w.WriteEndElement();
        }

        /// <summary>
        /// 按XSD校验XML文件：返回全部校验错误(以；隔开)，没有错误时为空串
        /// </summary>
        public static string XmlValidationByXsd(string xmlFile, string xsdFile, string targetNamespace)
        {
            StringBuilder errors = new StringBuilder();
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // The schema is registered under the given target namespace, and with
                // ValidationType.Schema every node read is checked against it.
                settings.Schemas.Add(targetNamespace, xsdFile);
                settings.ValidationType = ValidationType.Schema;
                // With a handler attached, schema errors and warnings are collected instead of
                // thrown, each followed by ；, so two errors give first；second；.
                settings.ValidationEventHandler += (sender, e) => errors.Append(e.Message).Append("；");
                using (XmlReader reader = XmlReader.Create(xmlFile, settings))
                {
                    // Reading to the end is what drives validation; the nodes themselves are not
                    // used.
                    while (reader.Read())
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                // A missing file, an unreadable schema or malformed XML stops reading, and the
                // exception message is added after any errors collected so far, with no separator.
                errors.Append(ex.Message);
            }
            return errors.ToString();
        }
        #endregion

        #region 发送
        /// <summary>
        /// Forwards to MsOpSeaeDAL.FtpFile, so these files are uploaded through the same routine as
        /// that class uses.
        /// </summary>
        public static DBResult FtpFile(string filename, CodeFtpSet ftpset)
        {
            return CalbeRo.MvcShipping.DAL.MsOpSeaeDAL.MsOpSeaeDAL.FtpFile(filename, ftpset);
        }

        /// <summary>
        /// 把XML报文提交到EF的网页接口(appSettings的efwebposturl)：表单里带用户名、密钥和报文内容
        /// </summary>
        public static DBResult EFWEBPOST(string filename, string username, string key)
        {
            DBResult result = new DBResult();
            // A missing efwebposturl setting returns failure before the file is read.
            string url = ConfigurationManager.AppSettings["efwebposturl"];
            if (string.IsNullOrEmpty(url))
            {
                result.Success = false;
                result.Message = "EF接口地址没有设置(efwebposturl)";
                return result;
            }
            try
            {
                string content = File.ReadAllText(filename, Encoding.UTF8);
                // Each value is percent-encoded, so &, = or + in the key or the XML cannot split
                // the form fields; the whole XML text goes in the data field.
                string form = "username=" + Uri.EscapeDataString(username ?? "") + "&key=" + Uri.EscapeDataString(key ?? "") + "&data=" + Uri.EscapeDataString(content);
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    // WebClient throws on a connection failure or an error HTTP status, and the
                    // catch turns that into failure. Any reply that comes back counts as success
                    // and is stored unparsed in Data, so a rejection in the body still reports
                    // 发送成功.
                    string reply = client.UploadString(url, "POST", form);
                    result.Success = true;
                    result.Message = "发送成功";
                    result.Data = reply;
                }
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Message = "发送失败:" + ex.Message;
            }
            return result;
        }
        #endregion
    }
}
