/*
 * This page lets a reviewer approve or delete sea-export booking orders and keep a personal grid
 * column layout. Page_Load runs first on every request. It checks the session, writes the
 * permission ranges and the user's company into hidden fields, and saves any column layout posted
 * in hid_setting or hid_header. btAudit1_Click loads the order named in hd_ORDNO and copies it
 * into the shared TopSeaeEntity field. It fills ETD and ACCDATE before calling getCodeRule, which
 * reads them to build the HBLNO and CUSTNO codes. It then submits the record with its fees and
 * notifies the order's input user. SaveColumnSetting stores the layout as XML that GetSettingXml
 * reads back by element position.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using System.Xml;
using JsonHelper;
using System.Data.Common;

namespace CalbeRo.Shipping
{
    public partial class SeaeOrderAudit : System.Web.UI.Page
    {
        /// <summary>
        /// The data-access objects are created once per page instance. CrmSeaeorderEntity starts
        /// empty and is replaced in btAudit1_Click by the order loaded from hd_ORDNO.
        /// </summary>
        CrmSeaeorderDA CrmSeaeorderDA = new CrmSeaeorderDA();
        CrmSeaeorderEntity CrmSeaeorderEntity = new CrmSeaeorderEntity();

        CrmSeaeorderctnDA CrmSeaeorderctnDA = new CrmSeaeorderctnDA();

        /// <summary>
        /// This is the record that btAudit1_Click builds and submits. getCodeRule reads its ETD and
        /// ACCDATE, so both must be set before any code is generated.
        /// </summary>
        TopSeaeEntity TopSeaeEntity = new TopSeaeEntity();
        SeaExportInfoDA SeaExportInfoDA = new SeaExportInfoDA();

        /// <summary>
        /// GetStrSQL returns the named column of a query as text. The code treats an empty string
        /// from it as "no row found", for example when it looks for the highest existing code
        /// number.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        RangeDA RangeDA = new RangeDA();

        /// <summary>
        /// Set from Session["USERID"] in Page_Load before anything else runs. Every query and
        /// setting lookup on the page uses it.
        /// </summary>
        public string strUserID; //用户ID
        private string strShowName; //加载到页眉显示的
        private string strCompanyID;
        private string strDeptName;
        /// <summary>
        /// The type key used to find this user's saved grid setting in SaveColumnSetting.
        /// </summary>
        private string strType = "14"; //列设置的自动填充

        /// <summary>
        /// Holds the JSON column layout taken from hid_setting or hid_header just before it is
        /// passed to SaveColumnSetting.
        /// </summary>
        private string strColumnVal; //Grid列配置Val值
        public enum SqlName
        {
            NAME,
            LOGTYPE,
            LOGTIME,
            LOGCONTENT,
            USERNAME
        }

        /// <summary>
        /// The session check comes first because every later step, including the range lookups and
        /// the column-setting save, uses strUserID.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //登录超时判断
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                //用户超时
                Server.Transfer("~/Error/FriendError.aspx");
                // After the transfer to the error page, the return stops the rest of Page_Load
                // from running with an unset strUserID.
                return;
            }

            //登录公司ID
            if (Session["COMPANYID"] != null)
            {
                // strCompanyID comes from the session and is used later by getCodeRule for the
                // BANKSHEAD prefix. hdCOMPANYID, filled at the end of Page_Load, comes from the
                // user_company table instead.
                strCompanyID = Session["COMPANYID"].ToString();
            }

            //登陆人部门名称
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            //登录显示姓名
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }

            ////加载权限范围
            hdRangeV.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modSeaeOrderAudit");
            hdRangeO.Value = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modSeaeOrderAudit");
            hdRange.Value = "";

            hdRange.Value = "";
            // An operate range of "4" disables both the audit and reject buttons. btAudit1_Click
            // repeats the same test, so a server-side approval is also refused.
            if (hdRangeO.Value.Trim().Equals("4"))
            {
                //审核权限
                btAudit.Disabled = true;
                btRejected.Disabled = true;
            }

            //不回传的列表
            if (!IsPostBack)
            {
            }

            //设置Grid列配置
            if (hid_setting.Value.Trim() != "")
            {
                strColumnVal = hid_setting.Value.Trim();
                SaveColumnSetting(strColumnVal);

                //释放掉
                hid_setting.Value = "";
            }

            // The header hidden field follows the same save-then-clear path as hid_setting and
            // also passes its value through strColumnVal.
            if (hid_header.Value.Trim() != "")
            {
                strColumnVal = hid_header.Value.Trim();
                SaveColumnSetting(strColumnVal);

                //释放掉
                hid_header.Value = "";
            }

            //单证状态标记给个默认值
            if (hd_ddlORSTATUS.Value.Trim() == "")
            {
                hd_ddlORSTATUS.Value = "1";
            }

            // Single quotes in the user ID are doubled before it is concatenated into the query.
            // The first COMPANYID row is used. If there is no row or no dataset, hdCOMPANYID
            // becomes empty, and the BLFRT and SERVICE lookups in btAudit1_Click then match no
            // company.
            string strSql = "select COMPANYID from user_company where USERID='" + strUserID.Trim().Replace("'", "''") + "'";
            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSql);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    hdCOMPANYID.Value = ds.Tables[0].Rows[0]["COMPANYID"].ToString().Trim();
                }
                else
                {
                    hdCOMPANYID.Value = "";
                }
            }
            else
            {
                hdCOMPANYID.Value = "";
            }
        }



        /// <summary>
        /// Deletes the order whose id is in hid_id. Nothing happens when hid_id is empty. An order
        /// with ORSTATUS "0" is refused, and a missing row or a null dataset shows an error and
        /// goes back in the browser history.
        /// </summary>
        protected void btDel_Click(object sender, EventArgs e)
        {
            if (hid_id.Value.Trim() != "")
            {
                ////只有新增的才可以删除
                DataSet ds = CrmSeaeorderDA.GetFieldAll(hid_id.Value.Trim());
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // Status "0" is the state the alert describes as already approved. Any
                        // other status is allowed through to the stored procedure.
                        if (ds.Tables[0].Rows[0]["ORSTATUS"].ToString().Trim().Equals("0"))
                        {
                            Response.Write("<script>alert('审核已通过，不允许删除！');history.back();</script>");
                            return;
                        }
                    }
                    else
                    {
                        Response.Write("<script>alert('删除出错！');history.back();</script>");
                        return;
                    }
                }
                else
                {
                    Response.Write("<script>alert('删除出错！');history.back();</script>");
                    return;
                }

                //存储过程删除：
                string strResult = CrmSeaeorderDA.GetCrmSeaeorderDel(hid_id.Value.Trim(), strUserID.Trim());
                if (strResult == "")
                {
                }
                else
                {
                    // The returned message is placed inside a JavaScript alert, then the browser
                    // goes back.
                    Response.Write("<script>alert('" + strResult + "');history.back();</script>");
                }
            }
        }

        /// <summary>
        /// Approves the order in hd_ORDNO. Only a found order with ORSTATUS "1" or "2" is copied
        /// into a new TopSeaeEntity. Any other status returns without output.
        /// </summary>
        protected void btAudit1_Click(object sender, EventArgs e)
        {
            if (hdRangeO.Value.Trim().Equals("4"))
            {
                return;
            }

            // GetID returns an entity whose ORDNO is null when no order matches. The null test in
            // the next condition relies on this.
            CrmSeaeorderEntity = CrmSeaeorderDA.GetID(hd_ORDNO.Value.Trim());

            if (CrmSeaeorderEntity.ORDNO != null && (Convert.ToString(CrmSeaeorderEntity.ORSTATUS).Trim().Equals("1") || Convert.ToString(CrmSeaeorderEntity.ORSTATUS).Trim().Equals("2")))
            {
                // The order number becomes BSNO, which is later used to fetch the fees, and also
                // MASTERNO.
                TopSeaeEntity.BSNO = CrmSeaeorderEntity.ORDNO.ToString().Trim();

                TopSeaeEntity.ISFUMIGATION = CrmSeaeorderEntity.ISFUMIGATION;
                TopSeaeEntity.ISSTORAGE = CrmSeaeorderEntity.ISSTORAGE;
                TopSeaeEntity.ISLAND = CrmSeaeorderEntity.ISLAND;
                TopSeaeEntity.ISCUSTOMS = CrmSeaeorderEntity.ISCUSTOMS;
                TopSeaeEntity.ISINSPECTION = CrmSeaeorderEntity.ISINSPECTION;
                TopSeaeEntity.ISBOOKING = CrmSeaeorderEntity.ISBOOKING;
                TopSeaeEntity.ISAGENT = CrmSeaeorderEntity.ISAGENT;
                TopSeaeEntity.ISHBLNO = CrmSeaeorderEntity.ISHBLNO;
                TopSeaeEntity.SERVICE9 = CrmSeaeorderEntity.SERVICE9;
                TopSeaeEntity.SERVICE10 = CrmSeaeorderEntity.SERVICE10;

                // Text fields are copied with ToString().Trim(), so the new record gets no leading
                // or trailing spaces.
                TopSeaeEntity.CUSTOMERNAME = CrmSeaeorderEntity.CUSTOMERNAME.ToString().Trim();
                TopSeaeEntity.SALE = CrmSeaeorderEntity.SALE.ToString().Trim();
                TopSeaeEntity.BLTYPE = CrmSeaeorderEntity.BLTYPE.ToString().Trim();
                TopSeaeEntity.CARRIER = CrmSeaeorderEntity.CARRIER.ToString().Trim();
                TopSeaeEntity.FORWARDER = CrmSeaeorderEntity.FORWARDER.ToString().Trim();

                TopSeaeEntity.REMARK = CrmSeaeorderEntity.REMARK.ToString().Trim();
                TopSeaeEntity.SHIPPERID = CrmSeaeorderEntity.SHIPPERID.ToString().Trim();
                TopSeaeEntity.CONSIGNEEID = CrmSeaeorderEntity.CONSIGNEEID.ToString().Trim();
                TopSeaeEntity.NOTIFYPARTYID = CrmSeaeorderEntity.NOTIFYPARTYID.ToString().Trim();
                TopSeaeEntity.SHIPPER = CrmSeaeorderEntity.SHIPPER.ToString().Trim();
                TopSeaeEntity.CONSIGNEE = CrmSeaeorderEntity.CONSIGNEE.ToString().Trim();
                TopSeaeEntity.NOTIFYPARTY = CrmSeaeorderEntity.NOTIFYPARTY.ToString().Trim();

                TopSeaeEntity.ETD = CrmSeaeorderEntity.ETD;
                TopSeaeEntity.ISSUETYPE = CrmSeaeorderEntity.ISSUETYPE.ToString().Trim();
                TopSeaeEntity.PORTLOADID = CrmSeaeorderEntity.PORTLOADID.ToString().Trim();
                TopSeaeEntity.PORTLOAD = CrmSeaeorderEntity.PORTLOAD.ToString().Trim();
                TopSeaeEntity.PORTDISCHARGEID = CrmSeaeorderEntity.PORTDISCHARGEID.ToString().Trim();
                TopSeaeEntity.PORTDISCHARGE = CrmSeaeorderEntity.PORTDISCHARGE.ToString().Trim();
                TopSeaeEntity.PKGS = CrmSeaeorderEntity.PKGS;
                TopSeaeEntity.KINDPKGS = CrmSeaeorderEntity.KINDPKGS.ToString().Trim();
                // NOPKGS joins the count and the package kind with a space. For example, PKGS 20
                // and KINDPKGS "CTNS" give "20 CTNS".
                TopSeaeEntity.NOPKGS = CrmSeaeorderEntity.PKGS + " " + CrmSeaeorderEntity.KINDPKGS.ToString().Trim();
                TopSeaeEntity.TOTALNO = CrmSeaeorderEntity.TOTALNO.ToString().Trim();
                TopSeaeEntity.KGS = CrmSeaeorderEntity.KGS;
                TopSeaeEntity.CBM = CrmSeaeorderEntity.CBM;

                // GROSSWEIGHT and MEASUREMENT are text copies of the numeric KGS and CBM values.
                TopSeaeEntity.GROSSWEIGHT = CrmSeaeorderEntity.KGS.ToString().Trim();
                TopSeaeEntity.MEASUREMENT = CrmSeaeorderEntity.CBM.ToString().Trim();

                TopSeaeEntity.MARKS = CrmSeaeorderEntity.MARKS.ToString().Trim();
                TopSeaeEntity.DESCRIPTION = CrmSeaeorderEntity.DESCRIPTION.ToString().Trim();
                TopSeaeEntity.OP = CrmSeaeorderEntity.OP.ToString().Trim();
                TopSeaeEntity.DOC = CrmSeaeorderEntity.DOC.ToString().Trim();
                TopSeaeEntity.STLNAME = CrmSeaeorderEntity.STLNAME.ToString().Trim();
                TopSeaeEntity.STLDATE = CrmSeaeorderEntity.STLDATE;

                // The issue date and issue place are taken from ETD and the port of discharge, not
                // entered separately.
                TopSeaeEntity.ISSUEDATE = CrmSeaeorderEntity.ETD;
                TopSeaeEntity.ISSUEPLACE = CrmSeaeorderEntity.PORTDISCHARGE.ToString().Trim();
                TopSeaeEntity.REMARK = CrmSeaeorderEntity.REMARK.ToString().Trim();
                TopSeaeEntity.MASTERNO = CrmSeaeorderEntity.ORDNO.ToString().Trim();


                //发放自动分配的信息
                TopSeaeEntity.BSSTATUS = false;
                TopSeaeEntity.FEESTATUS = false;
                TopSeaeEntity.ORDERTYPE = "销售订舱";

                // ACCDATE is built from the database server's current date, not the web server's,
                // as year-hyphen-month with no zero padding. Month 3 gives a value ending in "-3".
                // getCodeRule later appends "-01" to parse it back to a date.
                string strdate = T_ALL_DA.GetStrSQL("strdate", "select getdate() as strdate");
                TopSeaeEntity.ACCDATE = DateTime.Parse(strdate).Year.ToString().Trim() + "-" + DateTime.Parse(strdate).Month.ToString().Trim();

                TopSeaeEntity.MBLNO = "";
                // Both codes are generated here, after ETD and ACCDATE are set, because the rule's
                // date part may come from either one. getCodeRule returns "" when the rule is
                // missing, disabled, or needs an empty date.
                TopSeaeEntity.HBLNO = getCodeRule("分提单号", "HBLNO");
                TopSeaeEntity.CUSTNO = getCodeRule("委托编号", "CUSTNO");
                TopSeaeEntity.TRANSNO = "";
                TopSeaeEntity.AGENTID = "";
                TopSeaeEntity.AGENT = "";
                TopSeaeEntity.YARD = "";
                TopSeaeEntity.VESSEL = "";
                TopSeaeEntity.VOYNO = "";
                TopSeaeEntity.PlACERECEIPTID = "";
                TopSeaeEntity.PlACERECEIPT = "";
                TopSeaeEntity.PLACEDELIVERYID = "";
                TopSeaeEntity.PLACEDELIVERY = "";
                TopSeaeEntity.DESTINATIONID = "";
                TopSeaeEntity.DESTINATION = "";
                TopSeaeEntity.NOBILL = "";
                // BLFRT and SERVICE default from subcomp_seae_def for the company in hdCOMPANYID.
                // The company must exist with ISDELETED=0.
                TopSeaeEntity.BLFRT = T_ALL_DA.GetStrSQL("BLFRT", "select BLFRT from subcomp_seae_def where CORPID=(select GID from company where GID='" + hdCOMPANYID.Value.Trim().Replace("'", "''") + "' and ISDELETED=0)");
                TopSeaeEntity.PREPARDAT = "";
                TopSeaeEntity.PAYABLEAT = "";
                TopSeaeEntity.SERVICE = T_ALL_DA.GetStrSQL("SERVICE", "select SERVICE from subcomp_seae_def where CORPID=(select GID from company where GID='" + hdCOMPANYID.Value.Trim().Replace("'", "''") + "' and ISDELETED=0)");
                TopSeaeEntity.CNTRSEALNO = "";
                TopSeaeEntity.GOODSNAME = "";
                TopSeaeEntity.CNTRNO = "";
                // All container counts and TEU start at zero. The copy call's error codes -6, -7
                // and -9 cover container steps it performs.
                TopSeaeEntity.CNTR1 = 0;
                TopSeaeEntity.CNTR2 = 0;
                TopSeaeEntity.CNTR3 = 0;
                TopSeaeEntity.CNTR4 = 0;
                TopSeaeEntity.CNTR5 = 0;
                TopSeaeEntity.CNTR6 = 0;
                TopSeaeEntity.CNTR7 = 0;
                TopSeaeEntity.CNTR8 = 0;
                TopSeaeEntity.CNTR9 = 0;
                TopSeaeEntity.CNTR10 = 0;
                TopSeaeEntity.OTCNTR = 0;
                TopSeaeEntity.TEU = 0;
                TopSeaeEntity.CNTRTOTAL = "";
                // INPUTBY is kept from the order. After a successful copy it is also used to find
                // the user who receives the approval message.
                TopSeaeEntity.INPUTBY = CrmSeaeorderEntity.INPUTBY.Trim();
                // The trade lane is looked up by joining code_lanes to code_disport on the port of
                // discharge name. Quotes in the name are doubled first.
                TopSeaeEntity.LANE = T_ALL_DA.GetStrSQL("LANE", "SELECT code_lanes.LANE FROM code_lanes INNER JOIN code_disport ON code_lanes.GID = code_disport.LANEGID WHERE (code_disport.PORT = '" + TopSeaeEntity.PORTDISCHARGE.ToString().Trim().Replace("'", "''") + "')");
                TopSeaeEntity.CUSTOMSER = "";
                TopSeaeEntity.TRUCKER = "";
                TopSeaeEntity.INVNO = "";
                TopSeaeEntity.CARGOID = "";
                TopSeaeEntity.DCLASS = "";
                TopSeaeEntity.DUNNO = "";
                TopSeaeEntity.REEFERF = "";
                TopSeaeEntity.TEMPID = "";
                TopSeaeEntity.TEMPSET = "";
                TopSeaeEntity.TEMPMAX = "";
                TopSeaeEntity.TEMPMIN = "";
                TopSeaeEntity.BSSOURCE = "";
                TopSeaeEntity.BSSOURCEDETAIL = "";
                TopSeaeEntity.CUSTOMSNUM = 0;
                TopSeaeEntity.CONTRACTNO = "";
                TopSeaeEntity.ORDTYPE = "";
                TopSeaeEntity.ORDERNO = "";
                TopSeaeEntity.INSURANCEER = "";
                TopSeaeEntity.INSURANCENO = "";
                TopSeaeEntity.INAMOUT = 0;
                TopSeaeEntity.ISVOU = false;
                TopSeaeEntity.VOUNO = "";
                TopSeaeEntity.STATUS1 = false;
                TopSeaeEntity.STATUS2 = false;
                TopSeaeEntity.STATUS3 = false;
                TopSeaeEntity.STATUS4 = false;
                TopSeaeEntity.STATUS5 = false;
                TopSeaeEntity.CUSTSERVICE = "";
                TopSeaeEntity.PACKINGTYPE = "";
                TopSeaeEntity.WAREHOUSE = "";
                TopSeaeEntity.CORPID = "";
                TopSeaeEntity.SALEDEPT = "";
                TopSeaeEntity.MBLFRT = "";
                TopSeaeEntity.OPERATOR = "";
                TopSeaeEntity.OPERATORTEL = "";
                TopSeaeEntity.OPERATORFAX = "";
                TopSeaeEntity.OPERATOREMAIL = "";
                TopSeaeEntity.FINANCIALSTAFF = "";
                TopSeaeEntity.FINANCIALSTAFFTEL = "";
                TopSeaeEntity.FINANCIALSTAFFFAX = "";
                TopSeaeEntity.FINANCIALSTAFFEMAIL = "";
                TopSeaeEntity.OPERATORCODE = "";
                TopSeaeEntity.FINANCIALSTAFFCODE = "";


                //费用明细：
                IList<CrmOrderFeeEntity> crmorderfeeEntities = new List<CrmOrderFeeEntity>();
                CrmOrderFeeDA CrmOrderFeeDA = new CrmOrderFeeDA();
                crmorderfeeEntities = CrmOrderFeeDA.GetFeeByBSNO(TopSeaeEntity.BSNO);

                //将信息插入主表+统计信息提交费用表并返回订舱编号
                int intCopy = CrmSeaeorderDA.AuditPassCopyToOpSeae(TopSeaeEntity, crmorderfeeEntities, strUserID);
                if (intCopy > 0)
                {
                    //发送业务消息
                    UserDA UserDA = new UserDA();
                    UserEntity userEntity = new UserEntity();
                    // The receiver is found by matching the order's INPUTBY against users' show
                    // names, so the message goes to the user who entered the order.
                    userEntity = UserDA.GetUserAllBySHOWNAME(CrmSeaeorderEntity.INPUTBY);
                    IList<MessageEntity> msgList = new List<MessageEntity>();
                    MessageDA messageDA = new MessageDA();
                    MessageEntity messageEntity = null;
                    //中文提示
                    messageEntity = new MessageEntity();
                    messageEntity.GID = System.Guid.NewGuid().ToString();
                    messageEntity.Name = "SeaOrderAudit";
                    messageEntity.Description = "销售订舱审核通知";
                    messageEntity.IsRead = false;
                    messageEntity.ReadCount = 0;
                    // The message text includes the approver's show name taken from the session in
                    // Page_Load.
                    messageEntity.MessageContent = strShowName + " 已批准通过您的 [销售订舱审核] 申请 ";
                    messageEntity.TaskID = "";
                    messageEntity.Receiver = userEntity.Gid;
                    messageEntity.TaskUrl = "shipping/SeaeOrderList.aspx";
                    messageEntity.Type = messageDA.GetMessageType(MessageType.SEAORDERAUDIT);
                    messageEntity.RecvType = 3;
                    msgList.Add(messageEntity);
                    if (msgList.Count > 0)
                    {
                        messageDA.CreateMessage(MessageType.SEAORDERAUDIT, msgList);
                    }
                    // On success, a startup script calls ShowDetailFresh in the page's client code
                    // instead of writing an alert.
                    ClientScript.RegisterStartupScript(GetType(), "key0", "<script>ShowDetailFresh();</script>");
                }
                else if (intCopy == -3)
                {
                    Response.Write("<script>alert('订舱信息写入委托表出错！');history.back();</script>");
                }
                else if (intCopy == -4)
                {
                    Response.Write("<script>alert('插入订舱的费用！');history.back();</script>");
                }
                else if (intCopy == -5)
                {
                    Response.Write("<script>alert('更新订舱费用ISSUBMIT2FEE字段出错！');history.back();</script>");
                }
                else if (intCopy == -6)
                {
                    Response.Write("<script>alert('更新委托的集装箱大写和TEU出错！');history.back();</script>");
                }
                else if (intCopy == -7)
                {
                    Response.Write("<script>alert('插入集装箱明细出错！');history.back();</script>");
                }
                else if (intCopy == -8)
                {
                    Response.Write("<script>alert('更改销售订舱状态、审核人、审核时间！');history.back();</script>");
                }
                else if (intCopy == -9)
                {
                    Response.Write("<script>alert('更新委托的集装箱大写和箱封号！');history.back();</script>");
                }
                else
                {
                    // Reached for 0, -1, -2 or any other non-positive code not handled above.
                    Response.Write("<script>alert('提交销售订舱委托出错！');history.back();</script>");
                }
            }
        }

        //编码规则2
        protected string getCodeRule(string strRULENAME, string strfield)
        {
            string strHead = "";
            string strRULECONTENT = "";
            string strCOMPANY = "";
            string strDEPT = "";
            string strDate = "";
            int intRULENOLENGTH = 0;
            int intLast = 0;
            string strCode = "";
            // Only the first code_rule row with this name and RULETYPE=1 is used.
            DataSet ds = T_ALL_DA.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim().Replace("'", "''") + "' and RULETYPE=1");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Flag columns are compared with "True", the text a boolean gives from
                    // ToString, so a rule that is not enabled yields "".
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // RULEDATE selects the date source: "业务日期" uses ETD, "会计期间" uses ACCDATE,
                        // and "自然月份" uses the database server's date. Any other value leaves the
                        // date part empty.
                        if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            if (TopSeaeEntity.ETD.ToString().Trim() == "")
                            {
                                return "";
                            }
                            else
                            {
                                DateTime dtYWRQ = Convert.ToDateTime(TopSeaeEntity.ETD.ToString().Trim());
                                // With ISCLEAREDINEARLY true, the month is appended to the year:
                                // RULEYEAR "4" gives yyyyMM and "2" gives yyMM. Otherwise only the
                                // year is used. Any other RULEYEAR leaves the date part empty.
                                if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                                {
                                    if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                    {
                                        strDate = dtYWRQ.ToString("yyyy") + dtYWRQ.ToString("MM");
                                    }
                                    else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    {
                                        strDate = dtYWRQ.ToString("yy") + dtYWRQ.ToString("MM");
                                    }
                                }
                                else
                                {
                                    if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                    {
                                        strDate = dtYWRQ.ToString("yyyy");
                                    }
                                    else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    {
                                        strDate = dtYWRQ.ToString("yy");
                                    }
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("会计期间"))
                        {
                            if (TopSeaeEntity.ACCDATE.ToString().Trim() == "")
                            {
                                return "";
                            }
                            else
                            {
                                // ACCDATE is in year-month form, so "-01" is added to parse it as
                                // the first day of that month.
                                DateTime dtKJQJ = Convert.ToDateTime(TopSeaeEntity.ACCDATE.ToString().Trim() + "-01");
                                if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                                {
                                    if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                    {
                                        strDate = dtKJQJ.ToString("yyyy") + dtKJQJ.ToString("MM");
                                    }
                                    else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    {
                                        strDate = dtKJQJ.ToString("yy") + dtKJQJ.ToString("MM");
                                    }
                                }
                                else
                                {
                                    if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                    {
                                        strDate = dtKJQJ.ToString("yyyy");
                                    }
                                    else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    {
                                        strDate = dtKJQJ.ToString("yy");
                                    }
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // The current date is read from the database server, the same source
                            // btAudit1_Click uses for ACCDATE.
                            DateTime dtFWQDATE = Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDate = dtFWQDATE.ToString("yyyy") + dtFWQDATE.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDate = dtFWQDATE.ToString("yy") + dtFWQDATE.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    strDate = dtFWQDATE.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    strDate = dtFWQDATE.ToString("yy");
                                }
                            }
                        }

                        // The company code name comes from the user's first user_company row. When
                        // ISCOMPANY is not "True", strCOMPANY stays empty and the placeholder is
                        // removed from the content.
                        if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            strCOMPANY = T_ALL_DA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + strUserID.Trim().Replace("'", "''") + "')");
                        }

                        if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            // DEPTNO comes from the sys_dept row linked to the user's first
                            // company. It replaces the DEPT placeholder, or removes it when ISDEPT
                            // is not "True".
                            strDEPT = T_ALL_DA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + strUserID.Trim().Replace("'", "''") + "')");
                        }

                        strRULECONTENT = ds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        strRULECONTENT = strRULECONTENT.Replace("《COMPANY》", strCOMPANY);
                        strRULECONTENT = strRULECONTENT.Replace("《DEPT》", strDEPT);


                        // RULENOLENGTH is the minimum width of the sequence number after zero
                        // padding. int.Parse throws if the column is not a number.
                        intRULENOLENGTH = int.Parse(ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());

                        strHead = strRULECONTENT + strDate;

                        //加上拆分行号
                        string bankShead = T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");
                        strHead = bankShead + strHead;


                        // This finds the highest existing value with the same head by text order,
                        // descending. Zero padding keeps text order equal to number order only
                        // while all values have the same width.
                        strCode = T_ALL_DA.GetStrSQL(strfield, "select top 1 " + strfield + " from [op_seae] where " + strfield + " like '" + strHead.Trim().Replace("'", "''") + "%' order by " + strfield + " DESC");


                        // When no code has this head yet, numbering starts at 1.
                        if (strCode == "")
                        {
                            strCode = "1";
                        }
                        else
                        {
                            // Every occurrence of the head is removed and the remainder is parsed.
                            // int.Parse throws if the remaining text is not a whole number.
                            strCode = strCode.Replace(strHead.Trim(), "");
                            intLast = int.Parse(strCode.Trim());
                            intLast++;
                            strCode = intLast.ToString();
                        }

                        // Zeros are added on the left up to the rule width. For example, width 4
                        // turns "13" into "0013". A longer number is kept whole, not cut.
                        int fillZero = intRULENOLENGTH - strCode.Length;
                        for (int i = 1; i <= fillZero; i++)
                        {

                            strCode = "0" + strCode;
                        }
                        strHead = strHead + strCode;

                        return strHead;

                    }
                }
            }
            // Reached when the dataset is null, no rule row exists, or the rule is not enabled.
            return "";
        }


        #region 设置Grid列配置



        /// <summary>
        /// 保存列配置信息
        /// </summary>
        /// <param name="tempColumnVal">Json对象序列化</param>
        private void SaveColumnSetting(string tempColumnVal)
        {
            // The posted JSON becomes a column group. If a saved setting exists for this user and
            // strType, matching columns are updated in place. Otherwise a new setting is built
            // from the JSON.
            JsonColumnGroupEntity jsonColumnGroupEntities = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> jsonColumnEntities = new List<JsonColumnEntity>();

            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            // A GID of null is how the code detects that no setting is saved yet.
            if (userSettingEntity.GID != null)
            {
                userSettingEntity.ModifiedUser = strUserID;

                GridEntity gridEntity = null; //从XML中获取GridEntity，存储显示状态
                IList<GridColumnEntity> gridColumns = new List<GridColumnEntity>();
                gridEntity = GetSettingXml(userSettingEntity.Xml);
                // The page size always comes from the posted ShowCount.
                gridEntity.PagePreCount = jsonColumnGroupEntities.ShowCount;

                // Columns are matched by caption: the saved Description must equal col3. The
                // matched column takes col5 as width and col4 as index, and col6 as visibility
                // unless it is -1, in which case the saved state stays. Posted columns with no
                // matching caption are ignored.
                foreach (JsonColumnEntity gc in jsonColumnGroupEntities.JsonColumnEntities)
                {
                    foreach (GridColumnEntity gce in gridEntity.Columns)
                    {
                        if (gce.Description.Equals(gc.col3))
                        {
                            gce.Description = gc.col3;
                            gce.Width = gc.col5; 
                            gce.Index = gc.col4;
                            if (gc.col6 != (-1))
                            {
                                gce.VisibleState = gc.col6;
                            }
                            break;
                        }
                    }
                }
                // The merged grid is written back as XML from SaveUserSetting, so the element
                // order GetSettingXml needs is kept.
                userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                int result = userSettingDA.UpdateUserSetting(userSettingEntity);
                
            }
            else
            {
                // A new setting is only built when deserialization produced an object.
                if (jsonColumnGroupEntities != null)
                {
                    userSettingEntity = new UserSettingEntity();
                    userSettingEntity.GID = System.Guid.NewGuid().ToString();
                    userSettingEntity.Name = "SeaeOrderAuditGridSetting";
                    userSettingEntity.Description = "销售订舱Grid设置";
                    userSettingEntity.UserID = strUserID;
                    userSettingEntity.Type = 1; //Grid设置
                    // The request URL is split at its last slash. For a URL ending in
                    // "/SeaeOrderAudit.aspx", Page gets "SeaeOrderAudit.aspx" and Url gets
                    // everything before that slash. Any query string stays in Page.
                    string strURL = Request.Url.ToString();
                    string url = strURL.Substring(0, strURL.LastIndexOf("/"));
                    string pageName = strURL.Substring(strURL.LastIndexOf("/") + 1, strURL.Length - strURL.LastIndexOf("/") - 1);
                    userSettingEntity.Url = url;
                    userSettingEntity.Page = pageName;
                    userSettingEntity.CreateUser = strUserID;
                    GridEntity gridEntity = new GridEntity();
                    gridEntity.GID = userSettingEntity.GID;
                    gridEntity.UserID = strUserID;
                    gridEntity.GroupBy = "";
                    // A new grid starts with a default of 15 rows per page, while the current page
                    // size comes from the JSON.
                    gridEntity.DefaultPrePageCount = 15;
                    gridEntity.PagePreCount = jsonColumnGroupEntities.ShowCount;
                    IList<GridColumnEntity> gridColumnEntities = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity jce in jsonColumnGroupEntities.JsonColumnEntities)
                    {
                        GridColumnEntity gce = new GridColumnEntity();
                        // A col6 other than -1 gives an explicit visibility and takes the column
                        // name from col2. With -1, the name is mapped from the Chinese caption and
                        // visibility is set to 0. A caption not listed leaves Name as the new
                        // GridColumnEntity holds it.
                        if (jce.col6 != (-1))
                        {
                            gce.Name = jce.col2;
                            gce.VisibleState = jce.col6;
                        }
                        else
                        {
                            switch (jce.col3.Trim())
                            {
                                case "订舱状态":
                                    gce.Name = "ORSTATUS";
                                    break;
                                case "委托单位":
                                    gce.Name = "CUSTOMERNAME";
                                    break;
                                case "揽货人":
                                    gce.Name = "SALE";
                                    break;
                                case "操作":
                                    gce.Name = "OP";
                                    break;
                                case "单证":
                                    gce.Name = "DOC";
                                    break;
                                case "开船日期":
                                    gce.Name = "ETD";
                                    break;
                                case "集装箱":
                                    gce.Name = "CNTRTOTAL";
                                    break;
                                case "船公司":
                                    gce.Name = "CARRIER";
                                    break;
                                case "订舱代理":
                                    gce.Name = "FORWARDER";
                                    break;
                                case "录入人":
                                    gce.Name = "INPUTBY";
                                    break;
                                case "录入日期":
                                    gce.Name = "BSDATE";
                                    break;
                                case "审核人":
                                    gce.Name = "AUDITOPERATOR";
                                    break;
                                case "审核日期":
                                    gce.Name = "AUDITDATE";
                                    break;
                        
                            }
                            gce.VisibleState = 0;                                                     
                        }
                        gce.Description = jce.col3;
                        gce.Index = jce.col4;
                        gce.Width = jce.col5;
                        gridColumnEntities.Add(gce);
                    }
                    gridEntity.Columns = gridColumnEntities;
                    userSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
                    int result = userSettingDA.InsertUserSetting(userSettingEntity);
                    // The insert result is shown in the dvSaveState element, so the client can see
                    // whether the save succeeded.
                    dvSaveState.InnerHtml = result.ToString();
                       
                }
            }

        }

        /// <summary>
        /// 反序列化Json对象
        /// </summary>
        /// <param name="tempValue">序列化Json对象</param>
        /// <returns></returns>
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            // The parsed object is cast to JsonColumnGroupEntity. A parse failure, or an object of
            // another type, throws out to the Page_Load call.
            JsonColumnGroupEntity jsonColumnGroupEntities = new JsonColumnGroupEntity();
            try
            {
                jsonColumnGroupEntities = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return jsonColumnGroupEntities;
        }

        /// <summary>
        /// 保存个性化配置信息
        /// </summary>
        /// <param name="gridEntity">Grid实体</param>
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Child elements are written in a fixed order: gid, userid, create-time, columns,
            // group-by, then page. GetSettingXml reads them back by position, so reordering or
            // inserting elements here breaks loading.
            XmlDocument document = new XmlDocument();
            XmlElement userSettingsElement = document.CreateElement("user-settings"); //XmL根节点
            XmlElement gridGidElement = document.CreateElement("gid");
            gridGidElement.InnerText = gridEntity.GID;
            userSettingsElement.AppendChild(gridGidElement);
            XmlElement gridUserIDElement = document.CreateElement("userid");
            gridUserIDElement.InnerText = gridEntity.UserID;
            userSettingsElement.AppendChild(gridUserIDElement);
            XmlElement gridCreateTimeElement = document.CreateElement("create-time");
            // Stored in DateTime's default text form, which GetSettingXml parses back with
            // DateTime.Parse.
            gridCreateTimeElement.InnerText = gridEntity.CreateTime.ToString();
            userSettingsElement.AppendChild(gridCreateTimeElement);
            XmlElement gridColumnsElement = document.CreateElement("columns"); //栏列集合
            foreach (GridColumnEntity gce in gridEntity.Columns)
            {
                // Each column stores name, description, index, width and visible in this order.
                // GetSettingXml reads these five children by index 0 to 4.
                XmlElement gridColumnElement = document.CreateElement("column"); //栏列Element
                XmlElement gridColumnNameElement = document.CreateElement("name"); //栏列设置
                gridColumnNameElement.InnerText = gce.Name;
                gridColumnElement.AppendChild(gridColumnNameElement);
                XmlElement gridColumnDescriptionElement = document.CreateElement("description");
                gridColumnDescriptionElement.InnerText = gce.Description;
                gridColumnElement.AppendChild(gridColumnDescriptionElement);
                XmlElement gridColumnIndexElement = document.CreateElement("index");
                gridColumnIndexElement.InnerText = gce.Index.ToString();
                gridColumnElement.AppendChild(gridColumnIndexElement);
                XmlElement gridColumnWidthElement = document.CreateElement("width");
                gridColumnWidthElement.InnerText = gce.Width.ToString();
                gridColumnElement.AppendChild(gridColumnWidthElement);
                XmlElement gridColumnVisibleElement = document.CreateElement("visible");
                gridColumnVisibleElement.InnerText = gce.VisibleState.ToString();
                gridColumnElement.AppendChild(gridColumnVisibleElement);
                gridColumnsElement.AppendChild(gridColumnElement);
            }
            userSettingsElement.AppendChild(gridColumnsElement);
            XmlElement gridGroupByElement = document.CreateElement("group-by"); //设置分组属性
            gridGroupByElement.InnerText = gridEntity.GroupBy;
            userSettingsElement.AppendChild(gridGroupByElement);
            // The page element holds page-default then page-pre. GetSettingXml reads them as
            // children 0 and 1 of the sixth root child.
            XmlElement gridPageElement = document.CreateElement("page"); //分页设置
            XmlElement gridDefaultCountElement = document.CreateElement("page-default");
            gridDefaultCountElement.InnerText = gridEntity.DefaultPrePageCount.ToString();
            gridPageElement.AppendChild(gridDefaultCountElement);
            XmlElement gridPreCountElement = document.CreateElement("page-pre");
            gridPreCountElement.InnerText = gridEntity.PagePreCount.ToString();
            gridPageElement.AppendChild(gridPreCountElement);
            userSettingsElement.AppendChild(gridPageElement);
            
            // The root is attached last, after all children are built, and becomes the document's
            // only child node, ChildNodes[0].
            document.AppendChild(userSettingsElement);

            return document;
        }

        /// <summary>
        /// 根据XML加载GridEntity
        /// </summary>
        /// <param name="strXml">XML字符</param>
        /// <returns>绑定的Grid实体</returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Reads the layout written by SaveUserSetting purely by child position, not by element
            // name. Any missing node or non-numeric index, width, visibility or page value throws,
            // and the exception reaches SaveColumnSetting's caller.
            XmlDocument xmlDocument = new XmlDocument();
            GridEntity gridEntity = new GridEntity();
            try
            {
                xmlDocument.LoadXml(strXml);
                gridEntity.GID = xmlDocument.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = xmlDocument.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                gridEntity.CreateTime = DateTime.Parse(xmlDocument.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> GridColumnEntities = new List<GridColumnEntity>();
                // The column count is taken from the fourth root child, the columns element. An
                // empty columns element gives a grid with no columns.
                int intCols = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
                for (int i = 0; i < intCols; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    gridColumnEntity.Width = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    gridColumnEntity.VisibleState = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    GridColumnEntities.Add(gridColumnEntity);
                }
                gridEntity.Columns = GridColumnEntities;
                // The group-by and paging values are read from the fifth and sixth root children,
                // matching the order SaveUserSetting writes.
                gridEntity.GroupBy = xmlDocument.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                gridEntity.DefaultPrePageCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(xmlDocument.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return gridEntity;
        }

        #endregion
    }
}
