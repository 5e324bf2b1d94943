/*
 * Answers requests for inbound storage detail data. Page_Load copies session values and
 * query-string parameters into fields, then picks one handler from the read parameter, and that
 * handler writes its reply straight to the response. Most handlers reply with short text: values
 * joined by full-width commas, a count or a status code such as -3. Any read value not matched
 * falls to GetCells, which returns an XML rows/cells document for a grid. Handlers read the fields
 * set in Page_Load, so all parsing must finish before dispatch. SQL is built as text, with single
 * quotes doubled in the values inserted.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Text.RegularExpressions;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.ZenmerioInfo
{
    public partial class WmsInfoGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Stays empty when the read parameter is absent, and then Page_Load replies "-2" instead
        /// of dispatching.
        /// </summary>
        string strReadXmlType = "";     //读取XML类型
        /// <summary>
        /// Written as the whole reply when a delete or recover request has no gid. The locals named
        /// iResult in setstartbillingdate and DoExcute hide this constant.
        /// </summary>
        private const int iResult = -99;//读取方式
        private int iShowCount = 0;     //显示行数
        /// <summary>
        /// Taken from the gid parameter, which is separate from id, and set only on the delete and
        /// recover path.
        /// </summary>
        private string strPriteVikInfoGid;  //入库明细主键
        private string strHandle;        //操作方式
        public string strUserID;         //登录用户
        /// <summary>
        /// Set from the id parameter. It is read as a wms gid in getfpk, as ASSOCIATEDNO in
        /// getCTNNUM and GetCells, and as INBSNO in setstartbillingdate, so its meaning depends on
        /// the read value.
        /// </summary>
        public string strParentGID;      //
        public string strassociatedno;         //散杂提单号
        /// <summary>
        /// A comma-separated list that Doisout turns into an SQL IN list through ToSqlInList.
        /// </summary>
        public string strGIDS;         //入库单GID串
        public string strgoodspack;         //板数件数
        public string strgoodname;         //散杂品名
        public string strgoodsrksl;         //入库数量
        /// <summary>
        /// May hold several comma-separated container numbers; getsealno matches any of them.
        /// </summary>
        public string strcntrno;         //入库柜子

        //入库--业务时间参数
        public string StartBillingDate;
        /// <summary>
        /// Passed together with StartBillingDate to updateStartBillingDate, both as the raw
        /// query-string text.
        /// </summary>
        public string FreeStorageperiod;

        //除了查询都要的选项
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        /// <summary>
        /// This field has the same name as its type; GetCTNALL and GetCTN declare a local with that
        /// name that hides it.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// Appended verbatim after the ASSOCIATEDNO condition in GetCells. It is empty in this
        /// class, so any value put here must be valid SQL that starts with a connective such as "
        /// and ".
        /// </summary>
        string strRange = string.Empty;//权限串
        RangeDA RangeDA=new RangeDA();
        /// <summary>
        /// 页面加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Each session value is optional; a missing key leaves its field null rather than
            // empty.
            if (this.Session["USERID"] != null)
            {
                this.strUserID = this.Session["USERID"].ToString().Trim();
            }
            if (this.Session["SHOWNAME"] != null)
            {
                this.strShowName = this.Session["SHOWNAME"].ToString();
            }
            if (this.Session["COMPANYID"] != null)
            {
                this.strCompanyID = this.Session["COMPANYID"].ToString();
            }
            if (this.Session["DEPTNAME"] != null)
            {
                this.strDeptName = this.Session["DEPTNAME"].ToString();
            }
            if (Request.QueryString["read"] != null)
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }
            if (Request.QueryString["showcount"] != null)
            {
                // int.Parse throws a FormatException on a non-numeric showcount, and that
                // exception ends the request.
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }
            if (Request.QueryString["id"] != null)
            {
                strParentGID = Request.QueryString["id"].ToString();
            }
            if (Request.QueryString["associatedno"] != null)
            {
                strassociatedno = Request.QueryString["associatedno"].ToString();
            }
            if (Request.QueryString["gids"] != null)
            {
                strGIDS = Request.QueryString["gids"].ToString();
            }
            if (Request.QueryString["goodspack"] != null)
            {
                strgoodspack = Request.QueryString["goodspack"].ToString();
            }
            if (Request.QueryString["goodsrksl"] != null)
            {
                strgoodsrksl = Request.QueryString["goodsrksl"].ToString();
            }
            if (Request.QueryString["goodname"] != null)
            {
                UnicodeEncoding converter = new UnicodeEncoding();
                this.strgoodname = converter.GetString(converter.GetBytes(Regex.Unescape(Request.QueryString["goodname"].ToString().Trim()))); //转换回中文
            }
            if (Request.QueryString["cntrno"] != null)
            {
                UnicodeEncoding converter = new UnicodeEncoding();
                this.strcntrno = converter.GetString(converter.GetBytes(Regex.Unescape(Request.QueryString["cntrno"].ToString().Trim()))); //转换回中文
            }
            if (Request.QueryString["startbillingdate"] != null)
            {
                this.StartBillingDate = Request.QueryString["startbillingdate"].ToString();
            }
            if (Request.QueryString["freestorageperiod"] != null)
            {
                this.FreeStorageperiod = Request.QueryString["freestorageperiod"].ToString();
            }
            // Exactly one handler runs per request. Each handler writes only its own reply, so a
            // request carries one read value and gets one answer.
            if (!strReadXmlType.Equals(""))
            {
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))//删除，恢复
                {
                    strPriteVikInfoGid = Request.QueryString["gid"];
                    strHandle = Request.QueryString["read"];

                    //确保操作的表头信息不为空
                    if (strPriteVikInfoGid == null || strHandle == null)
                    {
                        // The reply is the bare number -99, with no content type set.
                        Response.Write(iResult);
                    }
                    else
                    {
                        //执行操作方法
                        string strs = DoExcute(strPriteVikInfoGid, strHandle);

                        //将应答数据写到客户端
                        Response.Write(strs);
                    }
                }
                else if (strReadXmlType.Equals("goodsrksl"))//散杂的适用法则
                {
                    // Needs both the goodsrksl and goodname parameters: a missing one leaves its
                    // field null, and Trim inside DoGoodspack then throws.
                    Response.Write(DoGoodspack(strgoodsrksl,strgoodname));
                }
                else if (strReadXmlType.Equals("isout"))//散杂是否已建了分拨单或订单。
                {
                    // Needs the gids parameter, since Doisout trims it without a null check.
                    Response.Write(Doisout(strGIDS));
                }
                else if (strReadXmlType.Equals("getadd"))//散杂的取货信息
                {
                    // Needs associatedno, since getadd trims strassociatedno without a null check.
                    Response.Write(getadd());
                    return;
                }
                else if (strReadXmlType.Equals("getsealno"))//散杂的取封号对应的信息
                {
                    // Needs cntrno, because getsealno trims strcntrno directly; a missing
                    // associatedno is treated as an empty string there.
                    Response.Write(getsealno());
                    return;
                }
                else if (strReadXmlType.Equals("getCTNNUM"))//通过柜型取对应柜量
                {
                    // Uses the id parameter as the ASSOCIATEDNO to group; an empty or missing id
                    // gives an empty reply.
                    Response.Write(getCTNNUM());
                }
                else if (strReadXmlType.Equals("getfpk"))//取对应的当前级明细进舱量，重量，应收应付
                {
                    // Uses the id parameter as the wms gid; an empty or missing id gives an empty
                    // reply.
                    Response.Write(getfpk());
                }
                else if (strReadXmlType.Equals("setstartbillingdate"))//设置对应的当前级明细的 应收开始计费日期
                {
                    // Uses id, startbillingdate and freestorageperiod; the last two go to the
                    // update as received.
                    Response.Write(setstartbillingdate());
                }





                //子项记录XML
                else
                {


                    string strReturnXml = "";
                    // The "add" and "exist" values and every other unknown read value all land
                    // here, and GetCells decides between them.
                    strReturnXml = GetCells(iShowCount, strReadXmlType);
                    //设置写入类型 - 使用XML数据
                    Response.ContentType = "text/xml";
                    // Escapes raw ampersands from database values so the client can parse the XML.
                    // The escape runs over the whole document, after it has been built.
                    strReturnXml = strReturnXml.Replace("&", "&amp;");
                    Response.Write(strReturnXml);//返回子项XML数据
                }
            }
            else
            {
                //设置写入类型 - 状态是否正确
                Response.ContentType = "text/xml";
                // "-2" marks a request without a read parameter, even though the content type says
                // XML.
                Response.Write("-2");//返回子项XML数据
            }
        }
        /// <summary>
        /// 设置对应的当前级明细的 应收开始计费日期
        /// </summary>
        /// <returns></returns>
        private string setstartbillingdate()
        {
            // Collects the whole reply. It holds a warning that lists the outbound numbers
            // affected, then one edit link per outbound row, each after a full-width semicolon.
            string tempMsg = "";

            WmsDA tempDA = new WmsDA();
            // A result above zero counts as success. Zero or a negative value is returned to the
            // client as the reply text.
            int iResult = tempDA.updateStartBillingDate(StartBillingDate, FreeStorageperiod, strParentGID, this.strUserID, this.strShowName);
            if (iResult > 0)
            {
                //获取对应的出库单明细---为修改而用
                string sqlOut = "select *,OUTGID=(select top 1 GID from wms_out where BSNO=wms_out_detail.OUTBSNO) from wms_out_detail where INBSNO='" + (strParentGID ?? "").Replace("'", "''") + "'";
                DataSet dsOut = T_ALL_DA.GetAllSQL(sqlOut);
                if (dsOut != null)
                {
                    if (dsOut.Tables[0].Rows.Count > 0)
                    {
                        //需要验证是否可修改
                        for (int j = 0; j < dsOut.Tables[0].Rows.Count; j++)
                        {
                            // Each number is prefixed with "、", and the message line below drops
                            // the first character. For OUTBSNO values O1 and O2 the text "、O1、O2"
                            // becomes "O1、O2".
                            tempMsg = tempMsg + "、" + dsOut.Tables[0].Rows[j]["OUTBSNO"].ToString().Trim();
                        }
                        if (tempMsg.Trim() != "")
                        {
                            tempMsg = "请注意因修改入库的“应收开始计费日期”，而导致的出库号为“" + tempMsg.Trim().Substring(1) + "”的出库单的仓储费不准，可重新计算出库的仓储费！";
                        }

                        //明细带出值
                        for (int i = 0; i < dsOut.Tables[0].Rows.Count; i++)
                        {
                            //设置入 调仓&&锁定 变化情况下出库是否可修改.//LockedNum
                            bool yesDisable = false;
                            bool yesLock = false;

                            //是锁定状态则不能修改
                            if (dsOut.Tables[0].Rows[i]["ISLOCK"].ToString().Trim() == "True")
                            {
                                yesDisable = true;
                                yesLock = true;
                            }
                            else
                            {
                                // Counts changed-customer outbound records (ISCHANGE = 1) whose
                                // linked inbound wms row is locked, matched on this row's OUTGID
                                // or OUTBSNO. Associated numbers starting with topseailcl are left
                                // out.
                                string strLock = "select count(gid) nums from " +
                                                            "(SELECT o.GID,o.REMARK,o.bsno " +
                                                            "FROM wms AS i INNER JOIN " +
                                                            "wms_out AS o ON i.ASSOCIATEDNO = o.ASSOCIATEDNO AND o.ingidnew = i.gid " +
                                                            "AND o.ISCHANGE = 1 and o.ASSOCIATEDNO not like 'topseailcl%' and i.ISLOCK=1) as a where GID in ('" + dsOut.Tables[0].Rows[i]["OUTGID"].ToString().Trim() + "') or bsno in ('" + dsOut.Tables[0].Rows[i]["OUTBSNO"].ToString().Trim() + "') ";
                                string LockedNum = T_ALL_DA.GetStrSQL("nums", strLock);
                                // Any non-zero count disables editing but leaves islock false,
                                // which sets these rows apart from rows locked on the outbound
                                // record itself.
                                if (LockedNum.Trim() != "0")
                                {
                                    yesDisable = true;
                                }
                            }

                            int newChange = 0;
                            // ISCHANGE comes back as a bool, so its string form is compared with
                            // "True" and then turned into 0 or 1 for the ischangecust link
                            // parameter.
                            if (dsOut.Tables[0].Rows[i]["ISCHANGE"].ToString().Trim() == "True")
                            {
                                newChange = 1;
                            }

                            // CBM charging opens WmsOutEditCBM.aspx and every other unit opens
                            // WmsOutEdit.aspx. The bool flags print as True or False in the query
                            // string.
                            if (dsOut.Tables[0].Rows[i]["CHARGEUNIT"].ToString().Trim() == "CBM")//按立方计费
                            {
                                tempMsg = tempMsg + "；" + "../ZenmerioFee/WmsOutEditCBM.aspx?handle=edit&outgid=" + dsOut.Tables[0].Rows[i]["OUTGID"].ToString().Trim() + "&ischangecust=" + newChange + "&isdisabled=" + yesDisable + "&islock=" + yesLock + "";
                            }
                            else
                            {
                                tempMsg = tempMsg + "；" + "../ZenmerioFee/WmsOutEdit.aspx?handle=edit&outgid=" + dsOut.Tables[0].Rows[i]["OUTGID"].ToString().Trim() + "&ischangecust=" + newChange + "&isdisabled=" + yesDisable + "&islock=" + yesLock + "";
                            }
                        }
                    }
                }

            }
            else
            {
                // On failure the reply is only the numeric result, with no message or links.
                tempMsg = iResult.ToString();
            }
            return tempMsg;
        }


        #region
        //--------------- 多箱，明细数据带出
        /// <summary>
        /// 取对应的当前级明细进舱量，重量，应收应付
        /// </summary>
        /// <returns></returns>
        private string getfpk()
        {
            string sXML = "";
            // A null or blank id skips the query, and the reply is an empty string.
            if (strParentGID != null)//ASSOCIATEDNO
            {
                if (strParentGID.ToString().Trim() != "")
                {
                    // Sums GOODSPACK, GOODSRKSL, ARFEE and APFEE over the wms_in rows whose
                    // ASSOCIATEDNO equals the wms gid. When no detail rows exist the sums are
                    // NULL, so the reply becomes three full-width commas with nothing between
                    // them.
                    DataSet tempDs = this.T_ALL_DA.GetAllSQL("select top 1 GOODSPACK=(select sum(GOODSPACK) from wms_in where ASSOCIATEDNO=wms.gid),GOODSRKSL=(select sum(GOODSRKSL) from wms_in where ASSOCIATEDNO=wms.gid),ARFEE=(select sum(ARFEE) from wms_in where ASSOCIATEDNO=wms.gid),APFEE=(select sum(APFEE) from wms_in where ASSOCIATEDNO=wms.gid) from wms where gid='" + strParentGID.Trim().Replace("'", "''") + "'");
                    if (tempDs != null)
                    {
                        if (tempDs.Tables[0].Rows.Count > 0)
                        {
                            // The reply order is pack count, quantity, receivable and payable,
                            // joined by full-width commas.
                            sXML = sXML + tempDs.Tables[0].Rows[0]["GOODSPACK"].ToString().Trim();
                            sXML = sXML + "，" + tempDs.Tables[0].Rows[0]["GOODSRKSL"].ToString().Trim();
                            sXML = sXML + "，" + tempDs.Tables[0].Rows[0]["ARFEE"].ToString().Trim();
                            sXML = sXML + "，" + tempDs.Tables[0].Rows[0]["APFEE"].ToString().Trim();
                        }
                    }
                }
            }
            return sXML;
        }
        /// <summary>
        /// 获取柜型
        /// </summary>
        /// <returns></returns>
        private string getCTNNUM()
        {
            string sXML = "";
            if (strParentGID != null)//ASSOCIATEDNO
            {
                if (strParentGID.ToString().Trim() != "")
                {
                    // Groups the detail rows by container type and labels an empty type with a
                    // fixed placeholder text. CTNNUM is the number of rows of each type, ordered
                    // by type name.
                    string strSQL = "select (case when CTNALL='' then '为空' else CTNALL end) CTNALL,count(CTNALL) as CTNNUM from wms_in where ASSOCIATEDNO='" + strParentGID.Trim().Replace("'", "''") + "' group by CTNALL order by CTNALL";
                    DataSet tempDs = this.T_ALL_DA.GetAllSQL(strSQL);
                    if (tempDs != null)
                    {
                        if (tempDs.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < tempDs.Tables[0].Rows.Count; i++)
                            {
                                // Each entry is added with a leading full-width comma, and
                                // Substring(1) below drops the first one. Two rows of type A and
                                // one of type B give "，A*2，B*1", which becomes "A*2，B*1".
                                sXML = sXML + "，" + tempDs.Tables[0].Rows[i]["CTNALL"].ToString().Trim() + "*" + tempDs.Tables[0].Rows[i]["CTNNUM"].ToString().Trim();
                            }
                            if (sXML.Trim() != "")
                            {
                                sXML = sXML.Trim().Substring(1);
                            }
                        }
                    }
                }
            }
            return sXML;
        }

        /// <summary>
        /// 通过柜号及业务号取封条，件数，重量
        /// </summary>
        /// <returns></returns>
        private string getsealno()
        {
            T_ALL_DA TempDA = new T_ALL_DA();
            string sXML = "";

            // Takes only the first op_ctn row whose container is in the cntrno list and whose bsno
            // equals associatedno. isnull returns '' or 0 for missing seal, package and weight
            // values.
            string tempSQL = "select top 1 isnull(SEALNO,'') SEALNO,isnull(PKGS,0) PKGS,isnull(KGS,0) KGS from op_ctn where cntrno in ('" + ToSqlInList(strcntrno.Trim()) + "') and bsno='" + (strassociatedno ?? "").Replace("'", "''") + "'";
            DataSet tempDs = TempDA.GetAllSQL(tempSQL);
            if (tempDs != null)
            {
                if (tempDs.Tables[0].Rows.Count > 0)
                {
                    // The reply is seal number, packages and weight joined by full-width commas;
                    // no match gives an empty string.
                    sXML = tempDs.Tables[0].Rows[0]["SEALNO"].ToString().Trim() + "，" + tempDs.Tables[0].Rows[0]["PKGS"].ToString().Trim() + "，" + tempDs.Tables[0].Rows[0]["KGS"].ToString().Trim();
                }
            }
            return sXML;
        }

        /// <summary>
        /// 通过业务号取目的地,类型,重量信息
        /// </summary>
        /// <returns></returns>
        private string getadd()
        {
            SeaImportInfoDA TopSeaImportInfoTempDA = new SeaImportInfoDA();
            TopZenmerioEntity TopSeaImportInfoTemp = new TopZenmerioEntity();
            string sXML = "";
            // A blank associatedno skips the lookup and returns an empty string.
            if (strassociatedno.Trim() != "")
            {
                TopSeaImportInfoTemp = TopSeaImportInfoTempDA.GetID(strassociatedno.Trim());//获取对应实体
                // A null BSNO on the returned entity means no record was found, and then the reply
                // stays empty.
                if (TopSeaImportInfoTemp.BSNO != null)
                {
                    // The reply is goods name, goods type name and weight unit, joined by
                    // full-width commas.
                    sXML = TopSeaImportInfoTemp.GOODSNAME.ToString().Trim();
                    sXML = sXML + "，" + TopSeaImportInfoTemp.GOODSTYPENAME.ToString().Trim();
                    sXML = sXML + "，" + TopSeaImportInfoTemp.UNITOFWEIGHT.ToString().Trim();
                }
            }
            return sXML;
        }

        /// <summary>
        /// 判断对应的散货的入库单是否已经做出库单.wms_out and INBSNO
        /// </summary>
        /// <returns></returns>
        private string Doisout(string sGIDS)
        {
            T_ALL_DA TempDA = new T_ALL_DA();
            // Counts outbound detail rows that point at any of the given inbound GIDs. A count
            // above zero means an outbound document already uses one of them.
            string sSQL = "select count(*) num from wms_out_detail where INBSNO in ('" + ToSqlInList(sGIDS.Trim()) + "')";
            // The sSQL variable is reused to hold the count text, and that text is returned as the
            // reply.
            sSQL = TempDA.GetStrSQL("num", sSQL);
            return sSQL;
        }

        /// <summary>
        /// 将逗号分隔的值串转换为IN子句中的引号列表内容
        /// </summary>
        /// <returns></returns>
        private static string ToSqlInList(string sValues)
        {
            // Turns a comma list into the inside of an IN clause; the caller adds the opening "('"
            // and closing "')". The input "a, 'b'" becomes "a','b", which gives IN ('a','b').
            string[] parts = sValues.Split(',');
            for (int i = 0; i < parts.Length; i++)
            {
                // Strips spaces and any surrounding quotes from each item, then doubles the quotes
                // left inside. Empty input yields one empty item, so the clause becomes IN ('').
                parts[i] = parts[i].Trim().Trim('\'').Trim().Replace("'", "''");
            }
            return string.Join("','", parts);
        }
        /// <summary>
        /// 根据散杂品名得到适用规则---在增加修改明细都会有
        /// </summary>
        /// <returns></returns>
        private string DoGoodspack(string sGoodsrksl, string strgoodname)
        {
            string sXML = "";
            decimal dArrate = 0;//应收费率
            decimal dAprate = 0;//应付费率
            decimal iGoodsrksl = 0;//散杂客户界面上通过修改入库数量=应收/应付金额

            // An empty quantity leaves the multiplier at zero, so both amounts come out as 0.00. A
            // non-numeric quantity makes decimal.Parse throw.
            if (sGoodsrksl.Trim().Length > 0)//适用法则
            {
                iGoodsrksl = decimal.Parse(sGoodsrksl);
            }
            T_ALL_DA TempDA = new T_ALL_DA();
            //获取对应散杂的费率
            DataSet tempDs = TempDA.GetAllSQL("select * from code_goods where goodname='" + strgoodname.Trim().Replace("'", "''") + "'");
            if (tempDs != null)
            {
                if (tempDs.Tables[0].Rows.Count > 0)
                {
                    if (tempDs.Tables[0].Rows[0]["ARRATE"].ToString().Trim() != "")
                    {
                        dArrate = decimal.Parse(tempDs.Tables[0].Rows[0]["ARRATE"].ToString().Trim());
                    }
                    if (tempDs.Tables[0].Rows[0]["APRATE"].ToString().Trim() != "")
                    {
                        dAprate = decimal.Parse(tempDs.Tables[0].Rows[0]["APRATE"].ToString().Trim());
                    }
                    // Each amount is rate times quantity, rounded to two decimals through the
                    // "#.##" format. A rate of 1.5 and a quantity of 3.333 give 4.9995, which
                    // becomes 5 and is later formatted as "5.00".
                    dArrate = dArrate * iGoodsrksl;
                    if (dArrate != 0)
                    {
                        dArrate = decimal.Parse(dArrate.ToString("#.##"));
                    }
                    dAprate = dAprate * iGoodsrksl;
                    if (dAprate != 0)
                    {
                        dAprate = decimal.Parse(dAprate.ToString("#.##"));
                    }
                }
            }
            //整合
            string SArrate = "0.00";
            string SAprate = "0.00";
            if (dArrate != 0)
            {
                SArrate = dArrate.ToString("F2").Trim();
            }
            if (dAprate != 0)
            {
                SAprate = dAprate.ToString("F2").Trim();
            }
            // Unlike the other handlers, this reply uses an ASCII comma: receivable then payable,
            // for example "5.00,3.00".
            sXML = SArrate + "," + SAprate;
            return sXML;
        }


        //--------------- 多箱，明细数据带出
        #endregion
        /// <summary>
        /// 按操作方式进行CBM公共调用
        /// </summary>
        /// <param name="tempGid">GUId</param>
        /// <param name="tempHandle">操作方式</param>
        /// <returns>返回执行状态</returns>
        private string DoExcute(string tempGid, string tempHandle)
        {
            
            string tempMessageNum = "";
            WmsInDA tempWmsInDA = new WmsInDA();
            int iResult = 0;
            // Delete returns "1" on success and "-3" when the record is not found or the delete
            // reports a message. A blank gid returns "0".
            if (tempHandle == "delete")
            {
                iResult = 0;
                if (!tempGid.Trim().Equals(""))
                {
                    WmsInEntity tempTopSeaImportInfo = new WmsInEntity();
                    tempTopSeaImportInfo = tempWmsInDA.GetID(tempGid);
                    if (tempTopSeaImportInfo.GID != null)
                    {
                        string sSQL = "";
                        // GetWmsInDel returns an empty string on success; any other text is
                        // treated as a refusal and mapped to -3.
                        sSQL = tempWmsInDA.GetWmsInDel(tempTopSeaImportInfo.GID.ToString().Trim(), this.strUserID);
                        if (sSQL.Trim() == "")
                        {
                            iResult = 1;
                        }
                        else
                        {
                            iResult = -3;    //异常--已出仓
                        }
                    }
                    else
                    {
                        iResult = -3;    //异常--已出仓
                    }
                }
                tempMessageNum = iResult.ToString();
            }
            // Recover replies with the record's stored values joined by commas, in the grid's
            // column order, so the client can restore the row. A blank or unknown gid gives "-3".
            if (tempHandle == "recover")
            {
                if (!tempGid.Trim().Equals(""))
                {
                    WmsInEntity tempTopSeaImportInfo = new WmsInEntity();
                    tempTopSeaImportInfo = tempWmsInDA.GetID(tempGid);
                    if (tempTopSeaImportInfo != null)
                    {
                        if (tempTopSeaImportInfo.GID != null)
                        {
                            StringBuilder sb = new StringBuilder();
                            sb.Append(tempTopSeaImportInfo.GID + ",");                   //单箱，散货标识GID
                            // The fixed 0 fills the second position, where a newly added row has
                            // 1.
                            sb.Append("0,");                                                 //0为多箱，1为单箱
                            sb.Append(tempTopSeaImportInfo.LINENUM + ",");               //单箱，散货标识LINENUM
                            sb.Append(tempTopSeaImportInfo.CTNALL + ",");               //柜型
                            sb.Append(tempTopSeaImportInfo.CNTRNO + ",");               //柜号
                            sb.Append(tempTopSeaImportInfo.SEALNO + ",");               //封条
                            sb.Append(tempTopSeaImportInfo.GOODSPACK + ",");         //报关件数，报关
                            sb.Append(tempTopSeaImportInfo.GOODSRKSL + ",");         //报关数量-即KGS
                            sb.Append(tempTopSeaImportInfo.GOODSPACKACTUAL + ",");  //实际件数
                            sb.Append(tempTopSeaImportInfo.GOODSRKSLACTUAL + ",");  //实际数量
                            sb.Append(tempTopSeaImportInfo.ARFEE + ",");                //应收0
                            sb.Append(tempTopSeaImportInfo.APFEE + ",");                //应付
                            sb.Append(tempTopSeaImportInfo.MARKETVALUE + ",");          //市场价值
                            sb.Append(tempTopSeaImportInfo.BANKVALUE + ",");            //银行价值
                            sb.Append(tempTopSeaImportInfo.AREANAME);                   //货所仓位 
                            sb.Append(tempTopSeaImportInfo.REMARK);                     //备注
                            tempMessageNum = sb.ToString();

                        }
                        else
                        {
                            tempMessageNum = "-3";   //异常--已出仓
                        }
                    }
                    else
                    {
                        tempMessageNum = "-3";       //异常--已出仓
                    }
                }
                else
                {
                    tempMessageNum = "-3";           //异常--已出仓
                }
            }

            // Any handle other than delete or recover returns an empty string.
            return tempMessageNum;
        }

        /// <summary>
        /// 读取对应XML数据信息
        /// </summary>
        /// <returns></returns>
        private string GetCells(int iShowCount, string readXmlType)
        {
            WmsInDA WmsInDA = new WmsInDA();
            WmsInDA TempWmsInDA = new WmsInDA();
            // Branches on the strReadXmlType field, which Page_Load also passes in as readXmlType,
            // so the two always agree. "exist" always answers "1" without any query.
            if (strReadXmlType.Equals("exist"))//判断入库号，出舱计费工作号是否已经存在
            {
                return "1";
            }
            else if (strReadXmlType.Equals("add"))//增加时获取默认值
            {
                #region 增加时获取默认值
                //继续读取关联数据
                SeaImportInfoDA TopSeaImportInfoTempDA = new SeaImportInfoDA();
                TopZenmerioEntity TopSeaImportInfoTemp = new TopZenmerioEntity();

                string strGOODSTYPENAME = "";
                string strGOODSNAME = "";
                string strUNITOFWEIGHT = "";
                // Needs associatedno; a null value makes Trim throw.
                if (strassociatedno.Trim() != "")
                {
                    TopSeaImportInfoTemp = TopSeaImportInfoTempDA.GetID(strassociatedno.Trim());//获取对应实体
                    if (TopSeaImportInfoTemp.BSNO != null)
                    {
                        strGOODSTYPENAME = TopSeaImportInfoTemp.GOODSTYPENAME.ToString().Trim();
                        strGOODSNAME = TopSeaImportInfoTemp.GOODSNAME.ToString().Trim();
                        strUNITOFWEIGHT = TopSeaImportInfoTemp.UNITOFWEIGHT.ToString().Trim();
                    }
                }



                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sb.Append("<rows>");
                // The new row gets a fresh GUID as its id, because it has no database record yet.
                sb.Append("<row id=\"" + Guid.NewGuid().ToString() + "\">");
                sb.Append("<cell>0</cell>");                                 //0为无需删除

                sb.Append("<cell>1</cell>");                                 //0为多箱，1为单箱
                // With an empty current value, this gives a container type dropdown cell with no
                // preset text.
                string strCTNALL = GetCTNALL("");
                if (strCTNALL.Trim() == "")
                {
                    sb.Append("<cell></cell>");                          //柜型
                }
                else
                {
                    sb.Append(strCTNALL);                          //柜型
                }
                sb.Append("<cell></cell>");                          //柜号
                sb.Append("<cell></cell>");                          //封条
                // The zero defaults follow the detail layout: four quantity cells with four
                // decimals, then four money cells with two.
                sb.Append("<cell>0.0000</cell>");                    //报关数量
                sb.Append("<cell>0.0000</cell>");                    //报关件数
                sb.Append("<cell>0.0000</cell>");                    //实际件数
                sb.Append("<cell>0.0000</cell>");                    //实际数量
                sb.Append("<cell>0.00</cell>");                      //应付0
                sb.Append("<cell>0.00</cell>");                      //应付
                sb.Append("<cell>0.00</cell>");                      //市场价值
                sb.Append("<cell>0.00</cell>");                      //银行价值
                sb.Append("<cell></cell>");                          //货所仓位 
                sb.Append("<cell></cell>");                          //备注

                sb.Append("</row>");
                sb.Append("</rows>");

                return sb.ToString();
                #endregion
            }
            else if (!strReadXmlType.Equals("exist"))//显示对应明细
            {
                DataTable tempTable = new DataTable("temp");
                string sSQL = "";
                // A missing id throws here. A blank id runs a query with a false condition, which
                // returns no rows but keeps the column schema, so the reply is an empty <rows>
                // element.
                if (strParentGID.ToString().Trim() == "")
                {
                    sSQL = " SELECT GID,LINENUM,CTNALL,CNTRNO,SEALNO,GOODSPACK,GOODSRKSL,GOODSPACKACTUAL,GOODSRKSLACTUAL,ARFEE,APFEE,MARKETVALUE,BANKVALUE,AREANAME,REMARK,GOODSPACKSTOCK,GOODSSTOCK,ASSOCIATEDNO,MODIFIEDTIME FROM wms_in WHERE 1<0";
                }
                else 
                {
                    // Rows are ordered by creation time and then line number, so lines keep the
                    // order in which they were entered.
                    sSQL = " SELECT GID,LINENUM,CTNALL,CNTRNO,SEALNO,GOODSPACK,GOODSRKSL,GOODSPACKACTUAL,GOODSRKSLACTUAL,ARFEE,APFEE,MARKETVALUE,BANKVALUE,AREANAME,REMARK,GOODSPACKSTOCK,GOODSSTOCK,ASSOCIATEDNO,MODIFIEDTIME FROM wms_in WHERE 1=1 "
                    + " and ASSOCIATEDNO='" + strParentGID.ToString().Trim().Replace("'", "''") + "'" + strRange + " ORDER BY CREATETIME,LINENUM";
                }
                tempTable =   getStatusNameTable(TempWmsInDA.GetExcuteSql(sSQL).Tables[0]);

                //组装XML操作信息
                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                sb.Append("<rows>");

                // Cells are placed by column position, so the SELECT list order must match the
                // case numbers below; reordering it shifts every grid column.
                int rows = tempTable.Rows.Count;
                for (int i = 0; i < rows; i++)
                {
                    int columns = tempTable.Columns.Count;
                    // The row id is the record GID, and the first cell is always 0. Column 0 is
                    // skipped because the loop starts at 1.
                    sb.Append("<row id=\"" + tempTable.Rows[i]["GID"].ToString() + "\">");
                    sb.Append("<cell>0</cell>");                                 //0为无需删除
                    // Columns 17 and 18, ASSOCIATEDNO and MODIFIEDTIME, have no case, so they are
                    // left out of the XML.
                    for (int j = 1; j < columns; j++)
                    {
                        switch (j)
                        {
                            case 1:               //序号
                                sb.Append("<cell>" + tempTable.Rows[i][j].ToString() + "</cell>");
                                break;
                            case 2:               //柜型
                                // Renders the type as an editable dropdown whose text is the
                                // stored value. This runs one code_ctn query per row.
                                string strType = GetCTNALL(tempTable.Rows[i][j].ToString().Trim());
                                if (strType != "")
                                {
                                    sb.Append(strType);                          
                                }
                                else
                                {
                                    sb.Append("<cell>" + tempTable.Rows[i][j].ToString() + "</cell>");    
                                }
                                break;
                            case 3:               //柜号
                                sb.Append("<cell>" + tempTable.Rows[i][j].ToString() + "</cell>");   
                                break;
                            case 4:               //封条
                                sb.Append("<cell>" + tempTable.Rows[i][j].ToString() + "</cell>");   
                                break;
                            case 5:               //报关件数，入库件数
                                sb.Append("<cell>" + tempTable.Rows[i][j].ToString() + "</cell>");   
                                break;
                            case 6:               //报关数量，入库数量
                                sb.Append("<cell>" + tempTable.Rows[i][j].ToString() + "</cell>");    
                                break;
                            case 7:               //实际件数
                                sb.Append("<cell>" + tempTable.Rows[i][j].ToString() + "</cell>");   
                                break;
                            case 8:               //实际数量
                                sb.Append("<cell>" + tempTable.Rows[i][j].ToString() + "</cell>");   
                                break;
                            case 9:               //应收
                                sb.Append("<cell>" + tempTable.Rows[i][j].ToString() + "</cell>");   
                                break;
                            case 10:              //应付
                                sb.Append("<cell>" + tempTable.Rows[i][j].ToString() + "</cell>");   
                                break;
                            case 11:               //市场价值
                                sb.Append("<cell>" + tempTable.Rows[i][j].ToString() + "</cell>");  
                                break;
                            case 12:               //银行价值
                                sb.Append("<cell>" + tempTable.Rows[i][j].ToString() + "</cell>");   
                                break;
                            case 13:               //货所仓位
                                sb.Append("<cell>" + tempTable.Rows[i][j].ToString() + "</cell>");   
                                break;
                            case 14:               //备注
                                sb.Append("<cell>" + tempTable.Rows[i][j].ToString() + "</cell>");   
                                break;
                            case 15:               //入库件数(实际差异记录)
                                sb.Append("<cell>" + tempTable.Rows[i][j].ToString() + "</cell>");    
                                break;
                            case 16:               //入库数量(实际差异记录)
                                sb.Append("<cell>" + tempTable.Rows[i][j].ToString() + "</cell>");   
                                break;
                        }
                    }
                    sb.Append("</row>");
                }

                sb.Append("</rows>");
                return sb.ToString();
            }
            else
            {
                return "-3";
            }
        }

        /// <summary>
        /// Builds one editable grid cell: the given value as text, then one upper-cased option for
        /// each non-empty CTN in code_ctn, sorted by CTN. A blank option always comes last, so the
        /// result is never empty, even when the query returns nothing.
        /// </summary>
        public string GetCTNALL(string strCTNALL)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strCTNALL);
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            string sSQL = "select * from code_ctn order by CTN";
            DataSet tempDs = T_ALL_DA.GetAllSQL(sSQL);
            if (tempDs != null)//不为空
            {
                DataTable tempDt = tempDs.Tables[0];
                if (tempDt != null)//不为空
                {
                        for (int i = 0; i < tempDt.Rows.Count; i++)
                        {
                            if (!tempDt.Rows[i]["CTN"].ToString().Trim().Equals(""))
                            {
                                sb.Append("<option value=\"" + tempDt.Rows[i]["CTN"].ToString().ToUpper() + "\">" + tempDt.Rows[i]["CTN"].ToString().ToUpper() + "</option>");
                            }
                        }
                }
            }
            sb.Append("<option value=\"\"></option>");
            sb.Append("</cell>");

            return sb.ToString();
        }
        /// <summary>
        /// Works like GetCTNALL but lists the container numbers of the op_ctn rows whose bsno
        /// equals associatedno. A null associatedno is matched as an empty string.
        /// </summary>
        public string GetCTN(string strCTN)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strCTN);
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            string sSQL = "select * from op_ctn where bsno in ('" + (strassociatedno ?? "").Replace("'", "''") + "') order by CNTRNO";
            DataSet tempDs = T_ALL_DA.GetAllSQL(sSQL);
            if (tempDs != null)//不为空
            {
                DataTable tempDt = tempDs.Tables[0];
                if (tempDt != null)//不为空
                {
                    for (int i = 0; i < tempDt.Rows.Count; i++)
                    {
                        if (!tempDt.Rows[i]["CNTRNO"].ToString().Trim().Equals(""))
                        {
                            sb.Append("<option value=\"" + tempDt.Rows[i]["CNTRNO"].ToString().ToUpper() + "\">" + tempDt.Rows[i]["CNTRNO"].ToString().ToUpper() + "</option>");
                        }
                    }
                }
            }
            sb.Append("<option value=\"\"></option>");
            sb.Append("</cell>");

            return sb.ToString();
        }

        //业务状态方法--从后台直接取业务状态。
        private DataTable getStatusNameTable(DataTable tempTable)
        {
               
            DataTable CBMDepartureTable = tempTable;
            DataTable changedTable = new DataTable();
            int i = 0;
            for (int rowNo = 0; rowNo < CBMDepartureTable.Rows.Count; rowNo++)
            {
                if (i == 0)
                {
                    for (int k = 0; k < CBMDepartureTable.Columns.Count; k++)
                    {
                        DataColumn changedCol = new DataColumn();
                        changedCol.ColumnName = CBMDepartureTable.Columns[k].ColumnName;
                        changedCol.DataType = CBMDepartureTable.Columns[k].DataType;
                        changedTable.Columns.Add(changedCol);
                    }
                    i = 1;
                }
                DataRow insRow = changedTable.NewRow();
                for (int m = 0; m < CBMDepartureTable.Columns.Count; m++)
                {
                    insRow[CBMDepartureTable.Columns[m].ColumnName] = CBMDepartureTable.Rows[rowNo][m];
                }
                changedTable.Rows.Add(insRow);
            }
            return changedTable;
        }

    }
}
