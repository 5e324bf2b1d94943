/*
 * Answers query-string requests for a fee grid and for sea-order audits with bare text or XML
 * rather than a rendered page. Page_Load first loads user, company, department and display name
 * from session, then either runs an order-level action keyed by "handle" and "bsno" or builds fee
 * rows for the grid. GetCells queries crm_orderfee by BSNO and fee type, passes the table through
 * getStatusNameTable to turn numeric FEESTATUS into text, and emits one cell per column, with
 * helper methods wrapping the editable columns. PostCrmOrderAudit submits the order for audit and
 * queues notices to reviewers, reading the session fields that Page_Load must fill first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;


using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Shipping
{
    public partial class CrmOrderFeeGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Fee type from the "type" query value; in GetCells a value of 1 selects FEETYPE = 1 and
        /// any other value selects FEETYPE = 2.
        /// </summary>
        private int iType;
        /// <summary>
        /// Row count from "showcount"; it only picks between the branches in GetCells that build
        /// the SQL.
        /// </summary>
        private int iShowCount;

        private string strBSNO;
        /// <summary>
        /// Starts as empty rather than null so the Equals checks in Page_Load and GetCells work
        /// when "read" is absent.
        /// </summary>
        private string strReadXmlType = "";

        /// <summary>
        /// Lowercased when read, so "PostAudit" and "postaudit" both match the handlers.
        /// </summary>
        private string strHandle;
        private string strUserID;
        private string strShowName;
        private string strCompanyID;
        private string strDeptName;

        #region 页面显示
        /// <summary>
        /// Session values are optional here: a missing entry leaves the field null, and
        /// PostCrmOrderAudit then compares against null.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }

            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }

            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            if (Session["SHOWNAME"] != null)
            {
                this.strShowName = Session["SHOWNAME"].ToString();
            }

            if (Request.QueryString["type"] != null)
            {
                // Int32.Parse throws FormatException for a non-numeric "type"; a missing value
                // leaves iType at 0, which leads to the "-2" answer below.
                iType = Int32.Parse(Request.QueryString["type"].ToString().Trim());
            }
            if (Request.QueryString["read"] != null)
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }

            if (Request.QueryString["showcount"] != null)
            {
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }

            if (Request.QueryString["bsno"] != null)
            {
                strBSNO = Request.QueryString["bsno"].ToString();
            }

            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }

            // Both "handle" and "bsno" must be present; a handle without bsno falls through to the
            // grid branch instead.
            if (strHandle != null && strBSNO != null)
            {
                if (strHandle.Equals("getauditstatus"))
                {
                    // Writes the order's ORSTATUS as text, or "-1" when the order is not found.
                    Response.Write(GetAuditStatus(strBSNO));
                }

                if (strHandle.Equals("postaudit"))
                {
                    // Writes the integer result of PostCrmOrderAudit, for example 1 on success or
                    // -3 when the order has no fee rows.
                    Response.Write(PostCrmOrderAudit(strBSNO));
                }
            }
            else
            {
                // The grid branch needs a positive type and a non-empty read mode; for example
                // type=1&read=add goes to GetCells, while read missing gives "-2".
                if (iType > 0 && !strReadXmlType.Equals(""))
                {
                    string strCells = "";
                    strCells = GetCells(iShowCount, iType, strReadXmlType);
                    // The content type is XML even when GetCells returns a bare code such as "1"
                    // or "-3".
                    Response.ContentType = "text/xml";
                    strCells.Replace("&", "&amp;");
                    Response.Write(strCells);
                }
                else
                {
                    Response.ContentType = "text/xml";
                    Response.Write("-2");
                }
            }
        }
        #endregion

        #region 获取订舱单审核状态

        /// <summary>
        /// Returns the order's ORSTATUS as a string, or "-1" both when no entity is returned and
        /// when the entity has a null ORDNO.
        /// </summary>
        private string GetAuditStatus(string tempORDNO)
        {
            string strStatus = "";
            CrmSeaeorderDA crmSeaeorderDA = new CrmSeaeorderDA();
            CrmSeaeorderEntity crmSeaeorderEntity = new CrmSeaeorderEntity();
            crmSeaeorderEntity = crmSeaeorderDA.GetID(tempORDNO);
            if (crmSeaeorderEntity != null)
            {
                if (crmSeaeorderEntity.ORDNO != null)
                {
                    strStatus = crmSeaeorderEntity.ORSTATUS.ToString();
                }
                else
                {
                    strStatus = "-1";
                }
            }
            else
            {
                strStatus = "-1";
            }
            return strStatus;
        }
        #endregion

        /// <summary>
        /// Returns one of four answers: full fee XML when fees exist and readXmlType is anything
        /// but "exist"; "1" when fees exist and it is "exist"; a one-row blank template when no
        /// fees exist and it is "add"; otherwise "-3". For example read=exist with no fees gives
        /// "-3", and read=add with fees gives the full list.
        /// </summary>
        private string GetCells(int iShowCount, int Type, string readXmlType)
        {

            CrmOrderFeeEntity crmOrderFeeEntity = new CrmOrderFeeEntity();
            CrmOrderFeeDA crmOrderFeeDA = new CrmOrderFeeDA();

            CrmOrderFeeEntity tCrmOrderFeeEntity = new CrmOrderFeeEntity();
            // This lookup only decides which answer is returned; the rows themselves come from the
            // SQL query built below.
            tCrmOrderFeeEntity = crmOrderFeeDA.GetCrmOrderFeeByBSNOAndType(strBSNO, Type);
            if (tCrmOrderFeeEntity != null && !strReadXmlType.Equals("exist"))
            {
                DataTable feeDT = new DataTable();
                // {0} sits right after SELECT and is always empty here, {1} is the fee-type
                // filter, {2} the BSNO filter and {3} the ORDER BY; "WHERE 1 > 0" lets every
                // filter begin with AND.
                string strGetOrderFeeSQL = " SELECT {0} GID, FEESTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY,COMMISSIONRATE,AMOUNT, CURRENCY,  EXCHANGERATE,FEEFRT,REMARK,ISADVANCEDPAY  FROM crm_orderfee WHERE 1> 0 {1} {2} {3}";
                string strGetOrderFeeListWhere = "";
                // Doubles each apostrophe for the quoted literal, so O'B becomes O''B; a null BSNO
                // becomes '' and matches only rows with an empty BSNO.
                string strSafeBSNO = (strBSNO ?? "").Replace("'", "''");

                // Branches on the iType field, while the lookup above used the Type parameter;
                // Page_Load passes the same value to both.
                if (iType == 1)
                {
                    if (iShowCount > 0)
                    {
                        strGetOrderFeeListWhere = string.Format(strGetOrderFeeSQL,
                                               "",
                                              " AND FEETYPE = 1 ",
                                              "AND BSNO = '" + strSafeBSNO + "'",
                                              " ORDER BY ENTERDATE ASC ");
                    }
                    else
                    {
                        strGetOrderFeeListWhere = string.Format(strGetOrderFeeSQL,
                                          "",
                                         " AND FEETYPE = 1 ",
                                         "AND BSNO = '" + strSafeBSNO + "'",
                                         " ORDER BY ENTERDATE ASC ");
                    }
                }
                else
                {
                    if (iShowCount > 0)
                    {
                        strGetOrderFeeListWhere = string.Format(strGetOrderFeeSQL,
                                         "",
                                        " AND FEETYPE = 2 ",
                                        "AND BSNO = '" + strSafeBSNO + "'",
                                        " ORDER BY ENTERDATE ASC ");
                    }
                    else
                    {
                        strGetOrderFeeListWhere = string.Format(strGetOrderFeeSQL,
                                        "",
                                       " AND FEETYPE = 2 ",
                                       "AND BSNO = '" + strSafeBSNO + "'",
                                       " ORDER BY ENTERDATE ASC ");
                    }
                }
                // Only the first result table is used; getStatusNameTable turns FEESTATUS into its
                // status text before output.
                feeDT = getStatusNameTable(crmOrderFeeDA.GetFeeListByCondition(strGetOrderFeeListWhere).Tables[0]);

                StringBuilder tagCells = new StringBuilder();
                tagCells.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                tagCells.Append("<rows>");
                // Each row becomes <row id=GID> followed by a constant 0 cell in place of GID,
                // which is why the inner loop starts at column 1.
                int feeDTRcount = feeDT.Rows.Count;
                for (int i = 0; i < feeDTRcount; i++)
                {
                    int feeDTCcount = feeDT.Columns.Count;
                    tagCells.Append("<row id=\"" + HttpUtility.HtmlEncode(feeDT.Rows[i]["GID"].ToString()) + "\">");
                    tagCells.Append("<cell>0</cell>");
                    for (int j = 1; j < feeDTCcount; j++)
                    {

                        // Case numbers follow the SELECT column order (2 FEENAME, 3 CUSTOMERNAME,
                        // 4 UNIT, 9 CURRENCY, 10 EXCHANGERATE, 11 FEEFRT, 13 ISADVANCEDPAY), so
                        // reordering the SELECT list shifts which helper wraps which value.
                        switch (j)
                        {
                            // Values are HTML-encoded here because the helper methods append their
                            // argument to the XML without encoding.
                            case 2: tagCells.Append(GetFeeCodeCells(HttpUtility.HtmlEncode(feeDT.Rows[i][j].ToString().Trim())));
                                break;
                            case 3: tagCells.Append(GetCRMClientCells(HttpUtility.HtmlEncode(feeDT.Rows[i][j].ToString().Trim())));
                                break;
                            case 4: tagCells.Append(GetUnitCells(HttpUtility.HtmlEncode(feeDT.Rows[i][j].ToString().Trim())));
                                break;
                            case 9: tagCells.Append(GetCurrencyCells(HttpUtility.HtmlEncode(feeDT.Rows[i][j].ToString().Trim())));
                                break;
                            case 10: tagCells.Append("<cell>" + HttpUtility.HtmlEncode(feeDT.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 11: tagCells.Append(GetFRTCells(HttpUtility.HtmlEncode(feeDT.Rows[i][j].ToString())));
                                break;
                            case 13:
                                // A boolean column prints as "True" or "False", so after
                                // lowercasing only true gives 1; a null value prints as empty and
                                // gives 0.
                                string strIsAdvanced = feeDT.Rows[i][j].ToString().Trim().ToLower();
                                if (strIsAdvanced.Equals("true"))
                                {
                                    tagCells.Append("<cell>1</cell>");
                                }
                                else
                                {
                                    tagCells.Append("<cell>0</cell>");
                                }
                                break;
                            default: tagCells.Append("<cell>" + HttpUtility.HtmlEncode(feeDT.Rows[i][j].ToString()) + "</cell>"); break;
                        }
                    }
                    tagCells.Append("</row>");
                }
                tagCells.Append("</rows>");
                return tagCells.ToString();

            }
            else if (tCrmOrderFeeEntity != null && strReadXmlType.Equals("exist"))
            {
                return "1";
            }
            else if (tCrmOrderFeeEntity == null && strReadXmlType.Equals("add"))
            {
                // The blank row has a fresh GUID id and 14 cells in the same column order as the
                // query rows: status, fee name, customer and unit, four numeric zeros, currency
                // RMB, exchange rate 0, freight PP, empty remark and advanced-pay 0.
                StringBuilder tagCells = new StringBuilder();
                tagCells.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                tagCells.Append("<rows>");
                tagCells.Append("<row id=\"" + Guid.NewGuid().ToString() + "\">");
                tagCells.Append("<cell>0</cell>");
                // Same text that getStatusNameTable gives for status code 1.
                tagCells.Append("<cell>录入状态</cell>");
                tagCells.Append(GetFeeCodeCells(""));
                tagCells.Append(GetCRMClientCells(""));
                tagCells.Append(GetUnitCells(""));
                tagCells.Append("<cell>0</cell>");
                tagCells.Append("<cell>0</cell>");
                tagCells.Append("<cell>0</cell>");
                tagCells.Append("<cell>0</cell>");
                tagCells.Append(GetCurrencyCells("RMB"));
                tagCells.Append("<cell>0</cell>");
                tagCells.Append(GetFRTCells("PP"));
                tagCells.Append("<cell></cell>");
                tagCells.Append("<cell>0</cell>");
                tagCells.Append("</row>");
                tagCells.Append("</rows>");
                return tagCells.ToString();
            }
            else
            {
                return "-3";
            }

        }

        /// <summary>
        /// 返回委托客户
        /// </summary>
        /// <param name="strClientValue"></param>
        /// <returns></returns>
        public string GetCRMClientCells(string strClientValue)
        {
            // Only this helper marks its cell editable="1"; the value is written exactly as given,
            // so callers must encode it.
            CRMClientDA cRMClientDA = new CRMClientDA();
            StringBuilder returnCells = new StringBuilder();
            returnCells.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strClientValue);
            returnCells.Append("</cell>");
            return returnCells.ToString();
        }

        /// <summary>
        /// 返回币种
        /// </summary>
        /// <param name="strCurrencyValue"></param>
        /// <returns></returns>
        public string GetCurrencyCells(string strCurrencyValue)
        {
            // Wraps the currency code in a cell flagged xmlcontent="1" with no option list, unlike
            // the unit and freight cells.
            CurrencyDA currencyDA = new CurrencyDA();
            StringBuilder returnCells = new StringBuilder();
            returnCells.Append("<cell xmlcontent=\"1\">" + strCurrencyValue);
            returnCells.Append("</cell>");
            return returnCells.ToString();
        }

        /// <summary>
        /// 返回费用码 
        /// </summary>
        /// <param name="strFeeCodeValue"></param>
        /// <returns></returns>
        public string GetFeeCodeCells(string strFeeCodeValue)
        {
            // Wraps the fee name in a cell flagged xmlcontent="1"; the value is written exactly as
            // given.
            FeeCodeDA feeCodeDA = new FeeCodeDA();
            StringBuilder returnCells = new StringBuilder();
            returnCells.Append("<cell xmlcontent=\"1\">" + strFeeCodeValue);
            returnCells.Append("</cell>");
            return returnCells.ToString();
        }

        /// <summary>
        /// 返回计算方式
        /// </summary>
        /// <param name="strUnitValue"></param>
        /// <returns></returns>
        public string GetUnitCells(string strUnitValue)
        {
            // Writes the current value as the cell text and then seven fixed option elements
            // inside the same cell, so the client sees both the value and the choices.
            StringBuilder returnCells = new StringBuilder();
            returnCells.Append("<cell xmlcontent=\"1\">" + strUnitValue);
            returnCells.Append("<option value=\"单票\">单票</option>");
            returnCells.Append("<option value=\"重量\">重量</option>");
            returnCells.Append("<option value=\"尺码\">尺码</option>");
            returnCells.Append("<option value=\"TEU\">TEU</option>");
            returnCells.Append("<option value=\"箱型\">箱型</option>");
            returnCells.Append("<option value=\"CBM\">CBM</option>");
            returnCells.Append("<option value=\"BILL\">BILL</option>");
            returnCells.Append("</cell>");
            return returnCells.ToString();
        }


        /// <summary>
        /// 返回运费支付方式
        /// </summary>
        /// <param name="strFRTValue"></param>
        /// <returns></returns>
        public string GetFRTCells(string strFRTValue)
        {
            // Same layout as GetUnitCells, with PP and CC as the only freight options.
            StringBuilder returnCells2 = new StringBuilder();
            returnCells2.Append("<cell xmlcontent=\"1\">" + strFRTValue);
            returnCells2.Append("<option value=\"PP\">PP</option>");
            returnCells2.Append("<option value=\"CC\">CC</option>");
            returnCells2.Append("</cell>");
            return returnCells2.ToString();
        }


        #region 获取每个状态
        /// <summary>
        /// Copies the table with FEESTATUS turned into a string column holding status text; all
        /// other columns keep their type and values. The column layout is built while handling the
        /// first row, so an empty input yields a table with no columns at all.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable retunTable = tempTable;
            DataTable xx = new DataTable();
            int tempRowCom = 0;
            for (int i = 0; i < retunTable.Rows.Count; i++)
            {
                if (tempRowCom == 0)
                {
                    for (int j = 0; j < retunTable.Columns.Count; j++)
                    {
                        if (retunTable.Columns[j].ColumnName.Equals("FEESTATUS"))
                        {
                            DataColumn myDataColumn = new DataColumn();
                            myDataColumn.ColumnName = retunTable.Columns[j].ColumnName;
                            myDataColumn.DataType = System.Type.GetType("System.String");
                            xx.Columns.Add(myDataColumn);
                        }
                        else
                        {
                            DataColumn myDataColumn = new DataColumn();
                            myDataColumn.ColumnName = retunTable.Columns[j].ColumnName;
                            myDataColumn.DataType = retunTable.Columns[j].DataType;
                            xx.Columns.Add(myDataColumn);
                        }
                    }
                    tempRowCom = 1;
                }
                DataRow drrow = xx.NewRow();
                for (int s = 0; s < retunTable.Columns.Count; s++)
                {
                    if (retunTable.Columns[s].ColumnName.Equals("FEESTATUS"))
                    {
                        // int.Parse throws on a null or non-numeric FEESTATUS, since DBNull prints
                        // as an empty string.
                        int istatus = int.Parse(retunTable.Rows[i][s].ToString());
                        string strstatus = "";
                        // Codes outside 0 to 10 match no case and leave the status text empty.
                        switch (istatus)
                        {
                            case 0:
                                strstatus = "审核通过";
                                break;
                            case 1:
                                strstatus = "录入状态";
                                break;
                            case 2:
                                strstatus = "提交审核";
                                break;
                            case 3:
                                strstatus = "申请修改";
                                break;
                            case 4:
                                strstatus = "申请删除";
                                break;
                            case 5:
                                strstatus = "取消申请";
                                break;
                            case 6:
                                strstatus = "驳回提交";
                                break;
                            case 7:
                                strstatus = "驳回申请";
                                break;
                            case 8:
                                strstatus = "部分结算";
                                break;
                            case 9:
                                strstatus = "结算完毕";
                                break;
                            case 10:
                                strstatus = "申请通过";
                                break;
                        }
                        drrow[retunTable.Columns[s].ColumnName] = strstatus;
                    }
                    else
                    {
                        drrow[retunTable.Columns[s].ColumnName] = retunTable.Rows[i][s];
                    }
                }

                xx.Rows.Add(drrow);
            }
            return xx;
        }
        #endregion



        #region 订舱单审核
        /// <summary>
        /// Returns -3 when the order has no fee rows; otherwise it returns PostAudit's result, and
        /// only a result of 1 triggers the reviewer notices.
        /// </summary>
        private int PostCrmOrderAudit(string tempBSNO)
        {
            int returnState = 0;
            CrmSeaeorderDA crmSeaeorderDA = new CrmSeaeorderDA();
            if (crmSeaeorderDA.GetCrmOrderFeeCountByOrderNO(tempBSNO) > 0)
            {
                returnState = crmSeaeorderDA.PostAudit(tempBSNO, "1", "");//申请审核处理
                if (returnState == 1)
                {
                    IList<UserAuthorityRangeEntity> userAuths = new List<UserAuthorityRangeEntity>();
                    UserAuthorityDA userAuthDA = new UserAuthorityDA();
                    // Candidate reviewers are users granted "modSeaeOrderAudit" with range 2.
                    userAuths = userAuthDA.GetAuthorityUsersByNameAndRange("modSeaeOrderAudit", 2);                 

                    IList<MessageEntity> tmesEntity=new List<MessageEntity>();
                    MessageDA messageDA=new MessageDA();

                    if(userAuths.Count>0)
                    {
                        foreach(UserAuthorityRangeEntity uare in userAuths)
                        {
                            UserDA userDA=new UserDA();
                            CompanyDA companyDA=new CompanyDA();
                            CompanyEntity cEntity=new CompanyEntity();

                            // The submitter's company comes from session and the submitter's
                            // department is looked up by session user id; both are the same on
                            // every pass of the loop.
                            String cGid=strCompanyID;
                            String strCallDept= userDA.GetUserDepartmentName(strUserID);

                            //获取用户所在的框架公司
                            cEntity = companyDA.GetCompanyByUserID(uare.UserID);
                            if(cEntity!=null)
                            {
                                if(cEntity.GID!=null)
                                {
                                    String aCcId = cEntity.GID;
                                    String aCaDept=userDA.GetUserDepartmentName(uare.UserID);

                                    // A reviewer gets a notice only when their company GID equals
                                    // the session COMPANYID and their department name equals the
                                    // submitter's; string == compares by value, so two nulls also
                                    // match.
                                    if(cGid==aCcId)
                                        if(strCallDept==aCaDept)
                                        {
                                                MessageEntity aMessageEntity = new MessageEntity();

                                                aMessageEntity.GID = Guid.NewGuid().ToString();
                                                aMessageEntity.Name = "SeaOrderAudit";
                                                aMessageEntity.Description = "销售订舱待审核通知";

                                                aMessageEntity.IsRead = false;
                                                aMessageEntity.ReadCount = 0;
                                                // Built from the session display name, which is null
                                                // here when SHOWNAME was missing from session.
                                                aMessageEntity.MessageContent =  strShowName +" 提交 [销售订舱审核] 申请,请审核 " ;
                                                aMessageEntity.TaskID = "";

                                                aMessageEntity.Receiver = uare.UserID;

                                                aMessageEntity.TaskUrl = "shipping/SeaeOrderAudit.aspx";
                                                aMessageEntity.Type = messageDA.GetMessageType(MessageType.SEAORDERAUDIT);
                                                aMessageEntity.RecvType = 2;

                                                tmesEntity.Add(aMessageEntity);
                                        }
                                }
                            }
                        }
                    }


                    // All notices are created in one call, and only when at least one reviewer
                    // passed the filters.
                    if(tmesEntity.Count>0)
                    {
                        messageDA.CreateMessage(MessageType.SEAORDERAUDIT, tmesEntity);
                    }

                    
                }
            }
            else
            {
                returnState = -3;
            }
            return returnState;
        }
        #endregion
    }

   

}
