/*
 * Reads AMS data, bills and container totals for sea-export jobs, checks text widths before EDI
 * generation, routes EDI checks and generation by type, imports EDI manifest files and uploads
 * files over FTP. On import, ReadEdiManifest tokenises the file with SplitEdiSegments and walks
 * the segments with a current-bill cursor plus the header values gathered so far. ImportEdiList
 * then saves each new bill as a job and hands its containers to SaveDetail marked for insert. The
 * check and create methods only switch on type strings, and FtpFile stands alone, taking its
 * server settings from a CodeFtpSet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using CalbeRo.MvcShipping.Models.FtpSet;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    /// <summary>
    /// 美加AMS、提单、箱量汇总的读取，EDI文本检查，按EDI类型生成文件与FTP发送
    /// </summary>
    public partial class MsOpSeaeDAL
    {
        #region AMS、提单、箱量
        /// <summary>
        /// 取一条美加AMS数据(op_seae_ams)；没有时为新的空记录
        /// </summary>
        public static MsOpSeaeAms GetAmsData(string condition)
        {
            // There is no ORDER BY and only the first returned row is used, so a condition
            // matching several rows yields whichever one the server returns first. A null or empty
            // condition reads the whole table.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT AMSNO,BSNO,AMSSHIPPER,AMSCONSIGNEE,AMSNOTIFYPARTY,AMSCODE,ORDERREMARK,SIREMARK,USAAMS,CANADAAMS,");
            strSql.Append("CONTRACTORCODE,ORDERNO,BYCOUNTRY,DECLARER,SCACCODE,GOODSNCM,ITNCODE,CONSIGNEEPOSTCODE,NOTIFYPARTYPOSTCODE,");
            strSql.Append("CONSIGNEETAXNO,NOTIFYPARTYTAXNO,CONSIGNEECOUNTRY,NOTIFYPARTYCOUNTRY,BSNOLIST,DOORADDR,ATTN,ATTNTEL,ATTNEMAIL,ATTNADDR,KINGTAREWEIGHT");
            strSql.Append(" from op_seae_ams");
            if (!String.IsNullOrEmpty(condition))
            {
                strSql.Append(" where " + condition);
            }
            List<MsOpSeaeAms> list = SetAmsData(strSql);
            // An empty result gives a new MsOpSeaeAms rather than null, so callers can use the
            // return value without a null check.
            if (list.Count > 0)
                return list[0];
            else
                return new MsOpSeaeAms();
        }

        /// <summary>
        /// 对提单(op_seae_billmanage)数据赋值
        /// </summary>
        private static List<MsOpSeaeBill> SetBillData(StringBuilder strSql)
        {
            List<MsOpSeaeBill> list = new List<MsOpSeaeBill>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    MsOpSeaeBill data = new MsOpSeaeBill();
                    // Every listed column must be present in the query. String columns map DBNull
                    // to an empty string through Convert.ToString.
                    data.AS_ID = Convert.ToString(dr["AS_ID"]);
                    data.BSNO = Convert.ToString(dr["BSNO"]);
                    data.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    data.MBLNO = Convert.ToString(dr["MBLNO"]);
                    data.HBLNO = Convert.ToString(dr["HBLNO"]);
                    data.TEMPLATE = Convert.ToString(dr["TEMPLATE"]);
                    data.BILLTYPE = Convert.ToString(dr["BILLTYPE"]);
                    data.SHIPPERID = Convert.ToString(dr["SHIPPERID"]);
                    data.CONSIGNEEID = Convert.ToString(dr["CONSIGNEEID"]);
                    data.NOTIFYPARTYID = Convert.ToString(dr["NOTIFYPARTYID"]);
                    // Shipper, consignee, notify party, agent, marks and description are stored
                    // with a run of four backslashes in place of line breaks and ^ in place of
                    // apostrophes, and both are turned back here.
                    data.SHIPPER = Convert.ToString(dr["SHIPPER"]).Replace("\\\\\\\\", "\n").Replace("^", "'");
                    data.CONSIGNEE = Convert.ToString(dr["CONSIGNEE"]).Replace("\\\\\\\\", "\n").Replace("^", "'");
                    data.NOTIFYPARTY = Convert.ToString(dr["NOTIFYPARTY"]).Replace("\\\\\\\\", "\n").Replace("^", "'");
                    data.AGENTID = Convert.ToString(dr["AGENTID"]);
                    data.AGENT = Convert.ToString(dr["AGENT"]).Replace("\\\\\\\\", "\n").Replace("^", "'");
                    data.YARD = Convert.ToString(dr["YARD"]);
                    data.VESSEL = Convert.ToString(dr["VESSEL"]);
                    data.VOYNO = Convert.ToString(dr["VOYNO"]);
                    // Dates become strings: ETD, ETA and issue date as yyyy-MM-dd and the closing
                    // date with its time. A NULL date leaves the field at its default.
                    if (dr["ETD"] != DBNull.Value) data.ETD = Convert.ToDateTime(dr["ETD"]).ToString("yyyy-MM-dd");
                    if (dr["CLOSINGDATE"] != DBNull.Value) data.CLOSINGDATE = Convert.ToDateTime(dr["CLOSINGDATE"]).ToString("yyyy-MM-dd HH:mm:ss");
                    if (dr["ETA"] != DBNull.Value) data.ETA = Convert.ToDateTime(dr["ETA"]).ToString("yyyy-MM-dd");
                    data.PLACERECEIPT = Convert.ToString(dr["PLACERECEIPT"]);
                    data.PORTLOADID = Convert.ToString(dr["PORTLOADID"]);
                    data.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    data.PORTDISCHARGEID = Convert.ToString(dr["PORTDISCHARGEID"]);
                    data.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    data.PLACEDELIVERYID = Convert.ToString(dr["PLACEDELIVERYID"]);
                    data.PLACEDELIVERY = Convert.ToString(dr["PLACEDELIVERY"]);
                    data.DESTINATIONID = Convert.ToString(dr["DESTINATIONID"]);
                    data.DESTINATION = Convert.ToString(dr["DESTINATION"]);
                    data.NOBILL = Convert.ToString(dr["NOBILL"]);
                    data.ISSUETYPE = Convert.ToString(dr["ISSUETYPE"]);
                    if (dr["ISSUEDATE"] != DBNull.Value) data.ISSUEDATE = Convert.ToDateTime(dr["ISSUEDATE"]).ToString("yyyy-MM-dd");
                    data.ISSUEPLACE = Convert.ToString(dr["ISSUEPLACE"]);
                    data.BLFRT = Convert.ToString(dr["BLFRT"]);
                    data.PREPARDAT = Convert.ToString(dr["PREPARDAT"]);
                    data.PAYABLEAT = Convert.ToString(dr["PAYABLEAT"]);
                    data.SERVICE = Convert.ToString(dr["SERVICE"]);
                    data.MARKS = Convert.ToString(dr["MARKS"]).Replace("\\\\\\\\", "\n").Replace("^", "'");
                    data.CNTRSEALNO = Convert.ToString(dr["CNTRSEALNO"]);
                    data.NOPKGS = Convert.ToString(dr["NOPKGS"]);
                    data.DESCRIPTION = Convert.ToString(dr["DESCRIPTION"]).Replace("\\\\\\\\", "\n").Replace("^", "'");
                    data.GOODSNAME = Convert.ToString(dr["GOODSNAME"]);
                    data.GROSSWEIGHT = Convert.ToString(dr["GROSSWEIGHT"]);
                    data.MEASUREMENT = Convert.ToString(dr["MEASUREMENT"]);
                    if (dr["PKGS"] != DBNull.Value) data.PKGS = Convert.ToInt32(dr["PKGS"]);
                    data.KINDPKGS = Convert.ToString(dr["KINDPKGS"]);
                    if (dr["KGS"] != DBNull.Value) data.KGS = Convert.ToDecimal(dr["KGS"]);
                    if (dr["CBM"] != DBNull.Value) data.CBM = Convert.ToDecimal(dr["CBM"]);
                    data.TOTALNO = Convert.ToString(dr["TOTALNO"]);
                    data.CNTRNO = Convert.ToString(dr["CNTRNO"]);
                    data.CNTRTOTAL = Convert.ToString(dr["CNTRTOTAL"]);
                    data.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    data.PLACERECEIPTID = Convert.ToString(dr["PLACERECEIPTID"]);
                    data.ORDERCORP = Convert.ToString(dr["ORDERCORP"]);
                    data.ORDERCONTENT = Convert.ToString(dr["ORDERCONTENT"]);
                    list.Add(data);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// 按箱型汇总的箱量(每种箱型一行：箱型、箱数、TEU、件数、重量、尺码)
        /// </summary>
        public static List<MsOpSeaeDetail> GetCtnSum(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // isnull inside each SUM makes NULL cells count as 0, so the sums never come back NULL
            // and SetBodyDataSum's unguarded CTNNUM and TEU reads cannot meet DBNull. For example,
            // two 40HQ rows with TEU 2 and 4 give one 40HQ row with TEU 6.
            strSql.Append("SELECT SUM(isnull(CTNNUM,0)) AS CTNNUM,[CTNALL],SUM(isnull(TEU,0)) TEU,SUM(isnull(PKGS,0)) PKGS,SUM(isnull(KGS,0)) KGS,SUM(isnull(CBM,0)) CBM from op_ctn");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            // Rows are ordered by type here, and a job with no containers gives an empty list.
            strSql.Append(" Group by CTNALL order by CTNALL");
            return SetBodyDataSum(strSql);
        }

        /// <summary>
        /// 全部箱型合计的箱量(一行；没有集装箱时没有行)
        /// </summary>
        public static List<MsOpSeaeDetail> GetCtnTTLSum(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // An aggregate without GROUP BY always returns exactly one row, even when no container
            // matches. COUNT(*) is read only so that the no-match case can be recognised.
            strSql.Append("SELECT COUNT(*) AS CT,isnull(SUM(CTNNUM),0) AS CTNNUM,isnull(SUM(TEU),0) TEU,isnull(SUM(PKGS),0) PKGS,isnull(SUM(KGS),0) KGS,isnull(SUM(CBM),0) CBM from op_ctn");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            List<MsOpSeaeDetail> list = new List<MsOpSeaeDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader rdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    // CT of 0 means nothing matched, so the single all-zero row is dropped and the
                    // caller gets an empty list instead of a zero total.
                    if (Convert.ToInt32(rdr["CT"]) == 0)
                        continue;
                    MsOpSeaeDetail lo = new MsOpSeaeDetail();
                    lo.CTNNUM = Convert.ToInt32(rdr["CTNNUM"]);
                    lo.TEU = Convert.ToInt32(rdr["TEU"]);
                    // The isnull around each SUM guarantees non-NULL values, so these reads need
                    // no DBNull guard.
                    lo.PKGS = Convert.ToInt32(rdr["PKGS"]);
                    lo.KGS = Convert.ToDecimal(rdr["KGS"]);
                    lo.CBM = Convert.ToDecimal(rdr["CBM"]);
                    list.Add(lo);
                }
                rdr.Close();
            }
            return list;
        }
        #endregion

        #region EDI文本检查
        /// <summary>
        /// 是否全是数字(0-9)；空串不是
        /// </summary>
        public static bool StringIsNum(string str)
        {
            // Null and empty both return false. Only ASCII 0 to 9 pass, so "0123" is true while
            // "12.5", "-1", " 1" and full-width digits are false.
            if (string.IsNullOrEmpty(str))
                return false;
            foreach (char c in str)
            {
                if (c < '0' || c > '9')
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 多行文本从第start行起按EDI宽度折行：其余各行连成一段(以空格隔开)再按length折行
        /// </summary>
        public static List<string> formatlengthStr(string[] strList, int length, int start)
        {
            // Lines before start are skipped, and blank lines are dropped. The rest are trimmed
            // and joined with single spaces, so ["A", " 1 ROAD ", "", "CITY"] with start 1 gives
            // "1 ROAD CITY", which the string overload then wraps at length.
            StringBuilder sb = new StringBuilder();
            for (int i = start; i < strList.Length; i++)
            {
                string line = strList[i].Trim();
                if (line == "")
                    continue;
                if (sb.Length > 0)
                    sb.Append(" ");
                sb.Append(line);
            }
            // If every line from start on is blank, or start is past the end, the result is an
            // empty list rather than one empty line.
            if (sb.Length == 0)
                return new List<string>();
            return formatlengthStr(sb.ToString(), length);
        }

        /// <summary>
        /// EDI文本长度检查：文本按EDI格式转义后按length折行，折行后仍超过length的(没有断词处的长串)报错；
        /// linecount大于0时折行后的行数不能超过linecount。没有错误时为空串。
        /// mark跟在提示后，区分同一单的不同栏目(发货人*、收货人**、通知人***等)。
        /// </summary>
        public static string formatlengthError(string str, int length, string mblno, string fieldname, int linecount, string mark)
        {
            if (string.IsNullOrEmpty(str))
                return "";
            string result = "";
            // CRLF is first reduced to LF so a Windows line break counts once. The width is
            // measured on formatEdiStr's output rather than on the raw text, so anything that step
            // adds counts toward length.
            List<string> lines = formatlengthStr(formatEdiStr(str.Replace("\r\n", "\n")), length);
            foreach (string line in lines)
            {
                // Only the first overlong line is reported; break ends the scan so the width
                // message appears at most once per field.
                if (line.Length > length)
                {
                    // Each message starts with <br /> so the results for several fields and bills
                    // can be concatenated into one error text.
                    result += "<br />提单号：" + mblno + " " + fieldname + "中每行字符不能超过" + length + "个字符!" + mark;
                    break;
                }
            }
            // A linecount of 0 or less turns the line-count check off. With length 35 and
            // linecount 5, text that wraps into 6 lines gets this message, and it can be returned
            // together with the width message.
            if (linecount > 0 && lines.Count > linecount)
            {
                result += "<br />提单号：" + mblno + " " + fieldname + "不能超过" + linecount + "行(每行" + length + "个字符)!" + mark;
            }
            return result;
        }
        #endregion

        #region 按EDI类型检查、生成
        /// <summary>
        /// 生成EDI前的检查，按EDI类型：YML订舱走INTTRA的检查，其他订舱EDI走通用检查(IsCreateEdiHMM)。
        /// 返回&lt;br /&gt;开头的错误提示，空串表示可以生成。
        /// </summary>
        public static string IsCreateEdi(List<MsOpSeae> headData, string type, string filetype, string filerole, string carrier = "")
        {
            // carrier is not used. YML goes to IsCreateINTTR with 0 and "YML" as its extra
            // arguments; every other type goes to IsCreateEdiHMM.
            if (type == "YML")
                return IsCreateINTTR(headData, filetype, filerole, 0, "YML");
            return IsCreateEdiHMM(headData, type, filetype, filerole);
        }

        /// <summary>
        /// 按EDI类型生成EDI文件，返回文件的完整路径：
        /// IFTMBF/YTEDI/YTEDISF为船公司IFTMBF订舱(portload处传船公司)，HMMEDI为HMM订舱(filetype为E时为提单确认)，
        /// ZT、JJ、WD为各自的舱单格式，YML为YML订舱，其他(COSCOEDIJP、COSCOEDIKR、YDEDISF等)为COSCO格式。
        /// </summary>
        public static string CreateEdi(List<MsOpSeae> headData, string usercode, string path, string mblno, string filerole, CodeFtpSet ftpset, string type, int isbill, int isnotctn, string portload, string portdischarge, string recerverop, string filetype)
        {
            // Every branch returns the callee's path directly. isnotctn reaches only ZT, JJ, WD
            // and the default; portdischarge and recerverop reach only ZT, JJ and the default. Any
            // type not listed, including a misspelled one, falls to the COSCO default instead of
            // failing.
            switch (type)
            {
                case "IFTMBF":
                case "YTEDI":
                case "YTEDISF":
                    return CreateEdiIFTMBF2(headData, usercode, path, mblno, filetype, filerole, ftpset, type, isbill, portload);
                case "HMMEDI":
                    // For HMMEDI, filetype "E" selects CreateEdiHMMSI; any other filetype goes to
                    // CreateEdiHMM.
                    if (filetype == "E")
                        return CreateEdiHMMSI(headData, usercode, path, mblno, filetype, filerole, ftpset, type, isbill);
                    return CreateEdiHMM(headData, usercode, path, mblno, filetype, filerole, ftpset, type, isbill);
                case "ZT":
                    return CreateEdiZT(headData, usercode, path, mblno, filerole, ftpset, type, isbill, isnotctn, portload, portdischarge, recerverop);
                case "JJ":
                    return CreateEdiJJ(headData, usercode, path, mblno, filerole, ftpset, type, isbill, isnotctn, portload, portdischarge, recerverop, filetype);
                case "WD":
                    return CreateEdiWD(headData, usercode, path, mblno, filerole, ftpset, type, isbill, isnotctn);
                case "YML":
                    return CreateEdiYM(headData, usercode, path, mblno, filetype, filerole, ftpset, type, isbill);
                default:
                    return CreateEdiCOSCO(headData, usercode, path, mblno, filerole, ftpset, type, isbill, isnotctn, portload, portdischarge, recerverop);
            }
        }

        /// <summary>
        /// YML订舱EDI：YML经INTTRA订舱，与INTTRA订舱报文相同，船公司为YML
        /// </summary>
        public static string CreateEdiYM(List<MsOpSeae> headData, string usercode, string path, string mblno, string filetype, string filerole, CodeFtpSet ftpset, string type, int isbill)
        {
            // The type argument is ignored here. The carrier is fixed to "YML", and the trailing 0
            // and empty strings are passed to CreateEdiINTTR as they are.
            return CreateEdiINTTR(headData, usercode, path, mblno, filerole, ftpset, isbill, "YML", filetype, 0, "", "");
        }
        #endregion

        #region 导入EDI舱单
        /// <summary>
        /// 从EDI舱单读出的一票提单：业务字段与它的集装箱
        /// </summary>
        public class EdiManifestBill
        {
            /// <summary>
            /// Head starts as an empty MsOpSeae that the reader fills field by field as the bill's
            /// segments arrive.
            /// </summary>
            public MsOpSeae Head = new MsOpSeae();
            /// <summary>
            /// Containers collects one detail for each 51 segment that has a container number.
            /// </summary>
            public List<MsOpSeaeDetail> Containers = new List<MsOpSeaeDetail>();
        }

        /// <summary>
        /// 读EDI舱单文件(本系统生成的IFCSUM冒号格式：10船名航次，11船公司、到港日，12提单，13卸货港、交货地，
        /// 16/17/18发货人、收货人、通知人，41件数重量尺码，43危险品，44唛头，47货描，51集装箱)。
        /// 段以'结束，栏位以:隔开，?为转义符。
        /// </summary>
        public static List<EdiManifestBill> ReadEdiManifest(string filepath)
        {
            List<EdiManifestBill> bills = new List<EdiManifestBill>();
            // Encoding.Default is the system ANSI code page on .NET Framework, so non-ASCII text
            // only reads back correctly if the file was written in that code page.
            string text = File.ReadAllText(filepath, Encoding.Default);
            // Vessel, voyage, carrier and ETA come from header segments and are copied into every
            // later bill until another 10 or 11 segment changes them.
            string vessel = "", voyno = "", carrier = "", eta = "";
            EdiManifestBill bill = null;
            foreach (List<string> f in SplitEdiSegments(text))
            {
                string tag = f[0];
                if (tag == "10")
                {
                    vessel = Field(f, 2);
                    // The voyage falls back to the fourth field when the third is blank.
                    voyno = Field(f, 3) != "" ? Field(f, 3) : Field(f, 4);
                }
                else if (tag == "11")
                {
                    carrier = Field(f, 1);
                    eta = EdiDate(Field(f, 2));
                }
                else if (tag == "12")
                {
                    // Each 12 segment starts a new bill, which becomes the target of every
                    // following detail segment until the next 12.
                    bill = new EdiManifestBill();
                    bills.Add(bill);
                    MsOpSeae h = bill.Head;
                    h.MBLNO = Field(f, 1);
                    h.VESSEL = vessel;
                    h.VOYNO = voyno;
                    h.CARRIER = carrier;
                    // ETA and ETD are set only when a valid date was parsed, so an unparseable
                    // value leaves the model default.
                    if (eta != "") h.ETA = eta;
                    // The 12 segment has two layouts: when field 5 is filled, fields 5 and 6 hold
                    // the load port code and name; otherwise fields 7 and 8 do.
                    bool carrierLayout = Field(f, 5) != "";
                    h.PORTLOADID = carrierLayout ? Field(f, 5) : Field(f, 7);
                    h.PORTLOAD = carrierLayout ? Field(f, 6) : Field(f, 8);
                    h.SERVICE = Field(f, 9);
                    string etd = EdiDate(Field(f, 11));
                    if (etd != "") h.ETD = etd;
                }
                else if (bill == null)
                {
                    // Detail segments before the first 12 have no bill to attach to, so they are
                    // skipped.
                    continue;
                }
                else if (tag == "13")
                {
                    bill.Head.PORTDISCHARGEID = Field(f, 1);
                    bill.Head.PORTDISCHARGE = Field(f, 2);
                    bill.Head.PLACEDELIVERYID = Field(f, 3);
                    bill.Head.PLACEDELIVERY = Field(f, 4);
                }
                else if (tag == "16" || tag == "17" || tag == "18")
                {
                    // Party text is every non-blank field from index 2 on, joined by newlines, so
                    // each colon-separated field becomes one line of the address.
                    string party = JoinFields(f, 2, "\n");
                    if (tag == "16") bill.Head.SHIPPER = party;
                    else if (tag == "17") bill.Head.CONSIGNEE = party;
                    else bill.Head.NOTIFYPARTY = party;
                }
                else if (tag == "41")
                {
                    bill.Head.CARGOID = Field(f, 2);
                    // Numbers parse with the invariant culture and fall back to 0 on bad or blank
                    // input.
                    bill.Head.PKGS = EdiDecimal(Field(f, 3));
                    bill.Head.KINDPKGS = Field(f, 5);
                    bill.Head.KGS = EdiDecimal(Field(f, 6));
                    bill.Head.CBM = EdiDecimal(Field(f, 8));
                }
                else if (tag == "43")
                {
                    bill.Head.DCLASS = Field(f, 1);
                    bill.Head.DUNNO = Field(f, 2);
                }
                else if (tag == "44" || tag == "47")
                {
                    // When field 1 is "001" the text starts at field 2, otherwise at field 1.
                    // Repeated 44 or 47 segments are appended with newlines, so marks and
                    // descriptions build up in file order.
                    string lines = JoinFields(f, Field(f, 1) == "001" ? 2 : 1, "\n");
                    if (tag == "44")
                        bill.Head.MARKS = string.IsNullOrEmpty(bill.Head.MARKS) ? lines : bill.Head.MARKS + "\n" + lines;
                    else
                        bill.Head.DESCRIPTION = string.IsNullOrEmpty(bill.Head.DESCRIPTION) ? lines : bill.Head.DESCRIPTION + "\n" + lines;
                }
                else if (tag == "51")
                {
                    // A 51 segment with a blank container number adds no container.
                    if (Field(f, 2) == "")
                        continue;
                    MsOpSeaeDetail c = new MsOpSeaeDetail();
                    c.CNTRNO = Field(f, 2);
                    c.SEALNO = Field(f, 3);
                    c.CTNALL = Field(f, 4);
                    // Each container row counts as one box. PKGS is truncated to int by the cast,
                    // so 12.7 becomes 12.
                    c.CTNNUM = 1;
                    c.PKGS = (int)EdiDecimal(Field(f, 6));
                    c.KGS = EdiDecimal(Field(f, 7));
                    bill.Containers.Add(c);
                }
            }
            return bills;
        }

        /// <summary>
        /// 导入EDI舱单文件：每票提单为一票海运出口业务(同公司已有同一主提单号的跳过)，带上它的集装箱
        /// </summary>
        public static DBResult ImportEdiList(string filepath, string userid, string username, string companyid)
        {
            DBResult result = new DBResult();
            int count = 0;
            foreach (EdiManifestBill bill in ReadEdiManifest(filepath))
            {
                // Each bill is checked separately: if op_seae already holds the same master bill
                // number for this company, the bill is skipped without an error.
                Database db = DatabaseFactory.CreateDatabase();
                System.Data.Common.DbCommand cmd = db.GetSqlStringCommand("select count(*) from op_seae where MBLNO=@MBLNO and CORPID=@CORPID");
                db.AddInParameter(cmd, "@MBLNO", DbType.String, bill.Head.MBLNO ?? "");
                db.AddInParameter(cmd, "@CORPID", DbType.String, companyid ?? "");
                if (Convert.ToInt32(db.ExecuteScalar(cmd)) > 0)
                    continue;
                MsOpSeae head = bill.Head;
                // A fresh GUID serves both as the job number and as its master number.
                head.BSNO = Guid.NewGuid().ToString();
                head.MASTERNO = head.BSNO;
                head.ORDERTYPE = "EDI导入";
                head.CORPID = companyid;
                head.OP = username;
                head.INPUTBY = username;
                head.BSDATE = DateTime.Today;
                head.CREATETIME = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                head.DbOperationType = DbOperationType.INSERT;
                // The job is saved on its own through ModelObjectDB and the containers in a
                // separate call, so no transaction spans both. The first failed job save stops the
                // method and returns its message, and the jobs already imported stay saved.
                DBResult saved = new HcUtility.Core.ModelObjectDB().Save(head);
                if (!saved.Success)
                {
                    result.Success = false;
                    result.Message = "提单号：" + head.MBLNO + " " + saved.Message;
                    return result;
                }
                foreach (MsOpSeaeDetail c in bill.Containers)
                {
                    // BSNO "*" sends each container down SaveDetail's insert path with a new
                    // CTN_ID. SaveDetail stores them under the job number it is given, with
                    // updatetotal true.
                    c.BSNO = "*";
                    c.CTN_ID = Guid.NewGuid().ToString();
                }
                if (bill.Containers.Count > 0)
                    SaveDetail(head.BSNO, bill.Containers, userid, true);
                count++;
            }
            // Success only when at least one bill was imported. A file whose bills all exist
            // already reports failure with the "not imported" message.
            result.Success = count > 0;
            result.Message = count > 0 ? "导入成功" + count + "票" : "未导入数据,请确认是否已经有此业务！";
            return result;
        }

        /// <summary>
        /// Tokenises EDI text in one pass: ? copies the next character literally, : ends a field,
        /// an apostrophe or newline ends a segment, and a bare CR is dropped. For example
        /// "12:AB?:C:X'" yields ["12","AB:C","X"]. Text after the last terminator is never added as
        /// a segment.
        /// </summary>
        private static List<List<string>> SplitEdiSegments(string text)
        {
            List<List<string>> segments = new List<List<string>>();
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                // A ? that is the last character has nothing to escape, so it is appended as an
                // ordinary character.
                if (c == '?' && i + 1 < text.Length)
                {
                    field.Append(text[++i]);
                }
                else if (c == ':')
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\'' || c == '\n')
                {
                    fields.Add(field.ToString());
                    field.Clear();
                    // A segment is kept when it has more than one field or a non-blank single
                    // field, so blank lines between segments disappear. The tag in field 0 is
                    // trimmed, while the other fields keep their spaces.
                    if (fields.Count > 1 || fields[0].Trim() != "")
                    {
                        fields[0] = fields[0].Trim();
                        segments.Add(fields);
                    }
                    fields = new List<string>();
                    // After an apostrophe, a following CR is skipped; the LF after it then closes
                    // an empty segment that the blank check drops.
                    if (c == '\'' && i + 1 < text.Length && text[i + 1] == '\r') i++;
                }
                else if (c != '\r')
                {
                    field.Append(c);
                }
            }
            return segments;
        }

        /// <summary>
        /// A missing position reads as an empty string instead of throwing, and values are trimmed,
        /// so callers can compare with "" directly.
        /// </summary>
        private static string Field(List<string> f, int i)
        {
            return i < f.Count ? f[i].Trim() : "";
        }

        /// <summary>
        /// Blank fields are dropped and the others are only right-trimmed, so leading spaces used
        /// for indentation survive.
        /// </summary>
        private static string JoinFields(List<string> f, int start, string separator)
        {
            List<string> parts = new List<string>();
            for (int i = start; i < f.Count; i++)
            {
                if (f[i].Trim() != "")
                    parts.Add(f[i].TrimEnd());
            }
            return string.Join(separator, parts.ToArray());
        }

        /// <summary>EDI日期yyyyMMdd(后面可带时间)转成yyyy-MM-dd；不是日期时为空</summary>
        private static string EdiDate(string value)
        {
            DateTime d;
            // The first 8 characters must form an exact yyyyMMdd date in the invariant culture.
            // Anything after them is ignored, and a value that is not a real calendar day gives an
            // empty string.
            if (value.Length >= 8 && DateTime.TryParseExact(value.Substring(0, 8), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out d))
                return d.ToString("yyyy-MM-dd");
            return "";
        }

        /// <summary>
        /// NumberStyles.Any with the invariant culture accepts signs, spaces, thousands commas and
        /// a dot as the decimal point, so "1,234.5" gives 1234.5. Anything unparseable, including
        /// an empty string, gives 0.
        /// </summary>
        private static decimal EdiDecimal(string value)
        {
            decimal d;
            return decimal.TryParse(value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : 0;
        }
        #endregion

        #region FTP发送
        /// <summary>
        /// 把文件用FTP传到EDI设置的服务器(SERVERIP，可带端口)的FOLDERNAME目录下，用USERNAME/PASSWORD登录
        /// </summary>
        public static DBResult FtpFile(string filename, CodeFtpSet ftpset)
        {
            DBResult result = new DBResult();
            try
            {
                string server = (ftpset.SERVERIP ?? "").Trim();
                if (server.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase))
                    server = server.Substring(6);
                server = server.TrimEnd('/');
                string folder = (ftpset.FOLDERNAME ?? "").Trim().Trim('/');
                string uri = "ftp://" + server + "/" + (folder == "" ? "" : folder + "/") + filename.Substring(filename.LastIndexOfAny(new char[] { '\\', '/' }) + 1);

                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);
                request.Method = WebRequestMethods.Ftp.UploadFile;
                request.Credentials = new NetworkCredential(ftpset.USERNAME ?? "", ftpset.PASSWORD ?? "");
                // Binary mode sends the bytes unchanged, passive mode has the server listen for
                // the data connection, and KeepAlive false closes the control connection after
                // this single upload.
                request.UseBinary = true;
                request.UsePassive = true;
                request.KeepAlive = false;
                // The whole file is read into memory first so that ContentLength can be set before
                // the upload starts.
                byte[] content = File.ReadAllBytes(filename);
                request.ContentLength = content.Length;
                using (Stream rs = request.GetRequestStream())
                {
                    rs.Write(content, 0, content.Length);
                }
                // GetResponse finishes the transfer and throws a WebException on an FTP error
                // status, so reaching this block means the server accepted the upload.
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                {
                    result.Success = true;
                    result.Message = "发送成功!";
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing file or a null ftpset, comes back as a failed
                // result carrying the exception message instead of propagating.
                result.Success = false;
                result.Message = "FTP发送失败:" + ex.Message;
            }
            return result;
        }
        #endregion
    }
}
