/*
 * Answers one request about the session user's messages and writes a single text result (digits,
 * JSON or a JavaScript object literal) straight into the response. Page_Load copies the user
 * identity from session and all parameters from the query string into fields, then the "handle"
 * value selects one handler, which reads those fields as its shared state. Listing, counting and
 * paging handlers build SQL over sys_message, always restricted to the session user as RECEIVER
 * and to rows whose ISDELETE is not 1, and serialize the rows by hand. Other handlers mark a
 * message read, delete it, save or remove the user's notification settings, or create fee-audit
 * workflow notifications through MessageDA.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using CalbeRo.WorkFlow;
using CalbeRo.Models;
using System.Data;
using System.Text;

namespace CalbeRo.Message
{
    /// <summary>
    /// All work happens inside Page_Load; ASP.NET builds a new page object per request, so the
    /// fields below only ever hold the values of the current request.
    /// </summary>
    public class MessageService : PageBase
    {
        /// <summary>
        /// Handler selector from the "handle" parameter; while it is null, Page_Load writes nothing
        /// at all.
        /// </summary>
        private string strHandle;
        /// <summary>
        /// Session user id. It is the RECEIVER value in every message query, the owner compared in
        /// GetMessageInfo and the key for notification settings; it stays null when the session has
        /// no USERID.
        /// </summary>
        private string strUserID;
        private string strCompanyID;
        /// <summary>
        /// Display name of the session user, put in front of the text of every notification that
        /// PostMessage builds.
        /// </summary>
        private string strShowName;
        private string strDeptName;
        /// <summary>
        /// The "search" parameter after unescaping: a JSON-like list of "key":"value" pairs that
        /// GetMakeOutListPage and GetMessageList turn into SQL conditions.
        /// </summary>
        private string strSearch;
        /// <summary>
        /// One-based page number for GetMessageList; 0, the value when the parameter is missing,
        /// turns paging off.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page for GetMessageList; paging applies only when this and iCurrentPage are
        /// both above 0.
        /// </summary>
        private int iShowPage;

        /// <summary>
        /// Message GID from "id". For getmessagecount it is the anchor message whose CREATETIME
        /// bounds the count.
        /// </summary>
        private string strMessageGID;
        /// <summary>
        /// Numeric message type from "type", resolved by MessageDA.GetMessageTypeNum in
        /// PostMessage; 0, the default, keeps postmessage from running.
        /// </summary>
        private int iType;
        /// <summary>
        /// Bill key of the audited fee bill; passed to the workflow lookups and used as a ch_fee
        /// GID when the MBLNO has to be found.
        /// </summary>
        private string strBillNO;
        /// <summary>
        /// Row count for the TOP clause of GetMessagePageList.
        /// </summary>
        private int iIncludeTop;
        /// <summary>
        /// How many of the newest messages GetMessagePageList skips; only values above 1 add the
        /// skipping subquery.
        /// </summary>
        private int iNotIncludeTop;
        /// <summary>
        /// Read filter used by GetMessagePageList and GetMessageTopCount: 1 keeps unread rows, 2
        /// keeps read rows, 3 or any other value keeps both.
        /// </summary>
        private int iCheckType;
        /// <summary>
        /// Polling interval from "times"; saveuserset runs only when this is above 0.
        /// </summary>
        private int iMsgInterval;
        /// <summary>
        /// Notification category flags written with the settings; each is true only when its
        /// parameter is exactly 1 and stays false when the parameter is missing.
        /// </summary>
        private bool bIsReadSystem;
        private bool bIsReadApply;
        private bool bIsReadAudit;
        /// <summary>
        /// Business line from "oplb". It picks the workflow in PostMessage, the message wording,
        /// and the task URLs sent back to the applicant.
        /// </summary>
        private string stroplb;
        /// <summary>
        /// Bill number shown in the submission message; PostMessage looks it up when it is missing
        /// or blank.
        /// </summary>
        private string strMblno;
        /// <summary>
        /// Business number used to look up the MBLNO in VW_Settlement when the request gives no
        /// MBLNO.
        /// </summary>
        private string strBSNO;



        /// <summary>
        /// Parsing must happen before dispatch because every handler reads the fields instead of
        /// taking the request values as arguments. Session values stay null when missing; numeric
        /// parameters fall back to 0 when missing.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Each session value is checked for null first, since calling ToString on a missing
            // session key would throw.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString();
            }
            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws FormatException on a value such as "abc", so a malformed page
                // number fails the whole request; Trim only removes surrounding spaces.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            else
            {
                iCurrentPage = 0;
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            else
            {
                iShowPage = 0;
            }
            if (Request.QueryString["id"] != null)
            {
                strMessageGID = Request.QueryString["id"].ToString();
            }
            if (Request.QueryString["search"] != null)
            {
                System.Text.UnicodeEncoding tempUnicode = new System.Text.UnicodeEncoding();
                // Regex.Unescape turns escapes such as a backslash-u sequence into the characters
                // they stand for, so search text sent escaped by the client arrives as plain text.
                // Encoding to UTF-16 bytes and decoding again with the same UnicodeEncoding gives
                // back the same string.
                strSearch = tempUnicode.GetString(tempUnicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["search"].ToString())));
            }
            if (Request.QueryString["type"] != null)
            {
                // Unlike the page parameters this one is not trimmed, so " 3" would fail
                // int.Parse.
                iType = int.Parse(Request.QueryString["type"].ToString());
            }
            else
            {
                iType = 0;
            }
            if (Request.QueryString["billno"] != null)
            {
                strBillNO = Request.QueryString["billno"].ToString();
            }
            if (Request.QueryString["include"] != null)
            {
                iIncludeTop = int.Parse(Request.QueryString["include"].ToString());
            }
            else
            {
                iIncludeTop = 0;
            }
            if (Request.QueryString["uninclude"] != null)
            {
                iNotIncludeTop = int.Parse(Request.QueryString["uninclude"].ToString());
            }
            else
            {
                iNotIncludeTop = 0;
            }
            if (Request.QueryString["checktype"] != null)
            {
                iCheckType = int.Parse(Request.QueryString["checktype"].ToString());
            }
            else
            {
                iCheckType = 0;
            }
            if (Request.QueryString["times"] != null)
            {
                iMsgInterval = int.Parse(Request.QueryString["times"].ToString());
            }
            else
            {
                iMsgInterval = 0;
            }
            if (Request.QueryString["issys"] != null)
            {
                // Only the number 1 gives true; "0" or "2" give false, and text that is not a
                // number makes int.Parse throw.
                bIsReadSystem = (int.Parse(Request.QueryString["issys"].ToString()) == 1) ? true : false;
            }
            if (Request.QueryString["isapp"] != null)
            {
                bIsReadApply = (int.Parse(Request.QueryString["isapp"].ToString()) == 1) ? true : false;
            }
            if (Request.QueryString["isaudit"] != null)
            {
                bIsReadAudit = (int.Parse(Request.QueryString["isaudit"].ToString()) == 1) ? true : false;
            }
            if (Request.QueryString["mblno"] != null)
            {
                strMblno = Request.QueryString["mblno"].ToString();
            }
            if (Request.QueryString["bsno"] != null)
            {
                strBSNO = Request.QueryString["bsno"].ToString();
            }
            // The checks are separate ifs instead of else-ifs, but each compares against a
            // different literal, so at most one handler writes output. Integer results go out as
            // their decimal digits.
            if (strHandle != null)
            {
                if (strHandle == "messagelist")
                {
                    // Writes the page of rows for the list grid; the matching row count comes from
                    // "messagelistpage" with the same search text.
                    Response.Write(GetMessageList());

                }
                if (strHandle == "messagelistpage")
                {
                    Response.Write(GetMakeOutListPage());
                }

                if (strHandle == "messagetotal")
                {
                    Response.Write(GetMessageTotal(strUserID));
                }
                // Handlers that work on a single message are skipped without output when "id" is
                // missing.
                if (strHandle == "getmessageinfo" && strMessageGID != null)
                {
                    Response.Write(GetMessageInfo(strMessageGID));
                }
                if (strHandle == "setread" && strMessageGID != null)
                {
                    Response.Write(SetMessageRead(strMessageGID));
                }
                if (strHandle == "deletemessage" && strMessageGID != null)
                {
                    Response.Write(DeleteMessage(strMessageGID,strUserID));
                }
                // A missing or zero "type" writes nothing; PostMessage also reads stroplb,
                // strBillNO, strMblno and strBSNO from the fields.
                if (strHandle == "postmessage" && iType != 0)
                {
                    Response.Write(PostMessage(iType,strShowName,strBillNO));
                }
                if (strHandle == "getmessagecount" && strMessageGID != null)
                {
                    Response.Write(GetMessageTopCount(strMessageGID));
                }
                if (strHandle == "messagepagelist")
                {
                    Response.Write(GetMessagePageList());
                }
                // An interval of 0, the default when "times" is missing, skips saving and leaves
                // the response empty.
                if (strHandle == "saveuserset" && iMsgInterval > 0)
                {
                    Response.Write(SaveUserMessageSetting(iMsgInterval, strUserID));
                }
                if (strHandle == "deleteuserset")
                {
                    Response.Write(DeleteUserMessageSetting(strUserID));
                }
                if (strHandle == "markread" && strMessageGID != null)
                {
                    Response.Write(MarkMessageRead(strMessageGID));
                }
            }
        }

        #region --删除用户消息通知配置--
        /// <summary>
        /// 删除用户消息通知配置
        /// </summary>
        /// <returns></returns>
        private int DeleteUserMessageSetting(string tempUserID)
        {
            // Returns 0 when the user has no stored setting, meaning no entity or one whose GID is
            // null; otherwise returns what DeleteUserMsgSetting returns.
            int iReturn = 0;
            UserMessageSettingDA tempUserMessageSettingDA = new UserMessageSettingDA();
            UserMessageSettingEntity tempEntity = tempUserMessageSettingDA.GetUserMsgSettingByUserID(tempUserID);
            if (tempEntity != null)
            {
                if (tempEntity.GID != null)
                {
                    iReturn = tempUserMessageSettingDA.DeleteUserMsgSetting(tempUserID);
                }
            }
            return iReturn;
        }
        #endregion

        #region --标记消息为已读--
        /// <summary>
        /// 标记消息为已读
        /// </summary>
        /// <returns></returns>
        private int MarkMessageRead(string tempMessageGID)
        {
            // Runs the same MessageDA.DoMessageRead call as SetMessageRead; the "markread" and
            // "setread" handles therefore do the same thing.
            int iReturn = 0;
            MessageDA tempMessageDA = new MessageDA();
            iReturn = tempMessageDA.DoMessageRead(tempMessageGID);
            return iReturn;
        }
        #endregion

        #region --保存用户消息通知配置--
        /// <summary>
        /// 保存用户消息通知配置
        /// </summary>
        /// <returns></returns>
        private int SaveUserMessageSetting(int tempMsgInterval, string tempUserID)
        {
            // Insert-or-update for the user's settings. An entity with a GID is updated in place;
            // a null entity or one without a GID is filled with a new GUID and the user id and
            // then inserted. For example, a first save with times=60 and issys=1 inserts a row
            // with interval 60, IsReadSystem true and the other two flags false.
            int iReturn = 0;
            UserMessageSettingDA tempUserMessageSettingDA = new UserMessageSettingDA();
            UserMessageSettingEntity tempEntity = tempUserMessageSettingDA.GetUserMsgSettingByUserID(tempUserID);
            if (tempEntity != null)
            {
                if (tempEntity.GID != null)
                {
                    // The three category flags come from the fields set in Page_Load, not from
                    // parameters, so a parameter left out of the request stores false.
                    tempEntity.MessageInterVal = tempMsgInterval;
                    tempEntity.IsReadSystem = bIsReadSystem;
                    tempEntity.IsReadApply = bIsReadApply;
                    tempEntity.IsReadAudit = bIsReadAudit;
                    iReturn = tempUserMessageSettingDA.UpdateUserMsgSetting(tempEntity);
                }
                else
                {
                    // The entity returned by the lookup is reused here, so any other values it
                    // carries are inserted along with the new GID and user id.
                    tempEntity.GID = Guid.NewGuid().ToString();
                    tempEntity.UserID = tempUserID;
                    tempEntity.MessageInterVal = tempMsgInterval;
                    tempEntity.IsReadSystem = bIsReadSystem;
                    tempEntity.IsReadApply = bIsReadApply;
                    tempEntity.IsReadAudit = bIsReadAudit;
                    iReturn = tempUserMessageSettingDA.InsertUserMsgSetting(tempEntity);
                }
            }
            else
            {
                tempEntity = new UserMessageSettingEntity();
                tempEntity.GID = Guid.NewGuid().ToString();
                tempEntity.UserID = tempUserID;
                tempEntity.MessageInterVal = tempMsgInterval;
                tempEntity.IsReadSystem = bIsReadSystem;
                tempEntity.IsReadApply = bIsReadApply;
                tempEntity.IsReadAudit = bIsReadAudit;
                iReturn = tempUserMessageSettingDA.InsertUserMsgSetting(tempEntity);
            }
            return iReturn;
        }
        #endregion

        #region --获取消息管理列表--
        /// <summary>
        /// 获取消息管理列表
        /// </summary>
        /// <returns></returns>
        public string GetMessagePageList()
        {
            // Returns JSON with a single "message" array. The query takes the newest iIncludeTop
            // messages of the user after the newest iNotIncludeTop are skipped, but only Rows[0]
            // is written, so the array holds at most one message. A request where either count is
            // below 1, or where no row matches, gets one entry with empty fields, so the client
            // always sees the same shape.
            string strReturn = "";
            MessageDA tempMessageDA = new MessageDA();
            string strWhere = "";
            // Case 3 and any other value leave strWhere empty, meaning read and unread messages
            // both count.
            switch (iCheckType)
            {
                case 1:
                    strWhere = " AND ISNULL(ISREAD,0) <> 1";
                    break;
                case 2:
                    strWhere = " AND ISNULL(ISREAD,0) = 1";
                    break;
                case 3:
                    break;
            }
            StringBuilder sbReturn = new StringBuilder();
            // With include=1 and uninclude=5 the SQL is TOP 1 over messages not among the 5
            // newest, which gives the sixth newest. uninclude=1 adds no NOT IN clause because of
            // the greater-than-1 test, so it returns the newest, just as no skipping would.
            if (iIncludeTop >= 1 && iNotIncludeTop >= 1)
            {
                // string.Format fills {0} with the TOP count and {1} with the optional NOT IN
                // subquery. The subquery uses the same receiver, delete and read filters and the
                // same ordering, so the skipped rows are exactly the ones that come first in the
                // outer ordering.
                strReturn = string.Format(" SELECT TOP {0} GID,NAME,DESCRIPTION,CREATETIME,ISREAD,READCOUNT,MESSAGECONTENT,LASTREADTIME,RECEIVER,TYPE,TASKURL,TASKID  FROM sys_message WHERE 1 > 0 AND RECEIVER = '" + strUserID + "' AND ISNULL(ISDELETE,0) <> 1 {1} " + strWhere + " ORDER BY CREATETIME DESC ", iIncludeTop, (iNotIncludeTop > 1)? " AND GID NOT IN(SELECT TOP " + iNotIncludeTop + " GID FROM sys_message WHERE RECEIVER = '" + strUserID + "' AND ISNULL(ISDELETE,0) <> 1 " + strWhere + " ORDER BY CREATETIME DESC) " : "");
                // Only the first DataTable of the returned DataSet is used.
                DataTable tempDt = tempMessageDA.GetExcuteSql(strReturn).Tables[0];
                if (tempDt != null)
                {
                    if (tempDt.Rows.Count > 0)
                    {
                        sbReturn.Append("{");
                        sbReturn.Append("\"message\":");
                        sbReturn.Append("[");
                        sbReturn.Append("{");
                        sbReturn.Append("\"id\":\"" + tempDt.Rows[0]["GID"].ToString() + "\",");
                        sbReturn.Append("\"name\":\"" + tempDt.Rows[0]["NAME"].ToString() + "\",");
                        sbReturn.Append("\"desc\":\"" + tempDt.Rows[0]["DESCRIPTION"].ToString() + "\",");
                        // A bit column prints as "True" or "False", so the lowercase compare
                        // yields 1 only for true; a NULL ISREAD prints as an empty string and
                        // yields 0.
                        sbReturn.Append("\"isread\":" + ((tempDt.Rows[0]["ISREAD"].ToString().ToLower().Equals("true")) ? "1" : "0") + ",");
                        sbReturn.Append("\"time\":\"" + tempDt.Rows[0]["CREATETIME"].ToString() + "\",");
                        // READCOUNT and TYPE are written without quotes, as JSON numbers, while
                        // the other fields are quoted strings.
                        sbReturn.Append("\"count\":" + tempDt.Rows[0]["READCOUNT"].ToString() + ",");
                        sbReturn.Append("\"content\":\"" + tempDt.Rows[0]["MESSAGECONTENT"].ToString() + "\",");
                        sbReturn.Append("\"type\":" + tempDt.Rows[0]["TYPE"].ToString() + ",");
                        sbReturn.Append("\"url\":\"" + tempDt.Rows[0]["TASKURL"].ToString() + "\"");
                        sbReturn.Append("}");
                        sbReturn.Append("]");
                        sbReturn.Append("}");
                    }
                    else
                    {
                        // Placeholder used when the query returns no row: every text field is
                        // empty and every number is 0.
                        sbReturn.Append("{");
                        sbReturn.Append("\"message\":");
                        sbReturn.Append("[");
                        sbReturn.Append("{");
                        sbReturn.Append("\"id\":\"\",");
                        sbReturn.Append("\"name\":\"\",");
                        sbReturn.Append("\"desc\":\"\",");
                        sbReturn.Append("\"isread\":0,");
                        sbReturn.Append("\"time\":\"\",");
                        sbReturn.Append("\"count\":0,");
                        sbReturn.Append("\"content\":\"\",");
                        sbReturn.Append("\"type\":0,");
                        sbReturn.Append("\"url\":\"\"");
                        sbReturn.Append("}");
                        sbReturn.Append("]");
                        sbReturn.Append("}");
                    }
                }
                else
                {
                    sbReturn.Append("{");
                    sbReturn.Append("\"message\":");
                    sbReturn.Append("[");
                    sbReturn.Append("{");
                    sbReturn.Append("\"id\":\"\",");
                    sbReturn.Append("\"name\":\"\",");
                    sbReturn.Append("\"desc\":\"\",");
                    sbReturn.Append("\"isread\":0,");
                    sbReturn.Append("\"time\":\"\",");
                    sbReturn.Append("\"count\":0,");
                    sbReturn.Append("\"content\":\"\",");
                    sbReturn.Append("\"type\":0,");
                    sbReturn.Append("\"url\":\"\"");
                    sbReturn.Append("}");
                    sbReturn.Append("]");
                    sbReturn.Append("}");
                }
            }
            else
            {
                // The same placeholder is written when the TOP parameters are missing or below 1,
                // without running a query.
                sbReturn.Append("{");
                sbReturn.Append("\"message\":");
                sbReturn.Append("[");
                sbReturn.Append("{");
                sbReturn.Append("\"id\":\"\",");
                sbReturn.Append("\"name\":\"\",");
                sbReturn.Append("\"desc\":\"\",");
                sbReturn.Append("\"isread\":0,");
                sbReturn.Append("\"time\":\"\",");
                sbReturn.Append("\"count\":0,");
                sbReturn.Append("\"content\":\"\",");
                sbReturn.Append("\"type\":0,");
                sbReturn.Append("\"url\":\"\"");
                sbReturn.Append("}");
                sbReturn.Append("]");
                sbReturn.Append("}");
            }

            return sbReturn.ToString();
        }
        #endregion

        #region --提取数据的总数量--
        /// <summary>
        /// Counts the user's undeleted messages created at or after the anchor message, leaving out
        /// the anchor itself and applying the iCheckType read filter. For example, if the anchor
        /// was created at 10:00 and two other messages have 10:00 and 10:05, the result is 2.
        /// </summary>
        private int GetMessageTopCount(string tempMessageGID)
        {
            int iResult = 0;
            MessageDA tempMessageDA = new MessageDA();
            string strWhere = "";
            switch (iCheckType)
            {
                case 1:
                    strWhere = " AND ISNULL(ISREAD,0) <> 1";
                    break;
                case 2:
                    strWhere = " AND ISNULL(ISREAD,0) = 1";
                    break;
                case 3:
                    break;
            }
            // The GID is escaped by doubling single quotes before it goes into both places that
            // use {0}. If no message has that GID, the inner SELECT yields NULL, the CREATETIME
            // comparison is never true, and the count is 0.
            string strSql = string.Format(" SELECT COUNT(*) FROM (SELECT * FROM sys_message WHERE RECEIVER = '" + strUserID + "' AND ISNULL(ISDELETE,0) <> 1 AND CREATETIME >=  (SELECT CREATETIME FROM sys_message WHERE GID = '{0}')  AND GID NOT IN ('{0}') " + strWhere + ") as A ", tempMessageGID.Replace("'", "''"));
            DataTable tempDt = tempMessageDA.GetExcuteSql(strSql).Tables[0];
            if (tempDt != null)
            {
                // COUNT(*) always returns exactly one row, so Rows[0][0] exists whenever the table
                // does.
                iResult = int.Parse(tempDt.Rows[0][0].ToString());
            }

            return iResult;
        }
        #endregion

        #region --发送消息 --
        /// <summary>
        /// 发送消息
        /// </summary>
        /// <returns></returns>
        private int PostMessage(int tempType, string tempShowName, string tempBillNO)
        {
            // Creates workflow notifications for a fee bill and hands them to
            // MessageDA.CreateMessage in one batch per call. The workflow comes from stroplb, the
            // message kind from iType, and the recipients from the workflow records that the
            // WorkFlowDoDA methods return for the bill.
            int iReturn = 0;    //0：error
            MessageDA tempMessageDA = new MessageDA();
            // The type is resolved from the field iType; Page_Load passes that same value as
            // tempType.
            MessageType tempMessageType = tempMessageDA.GetMessageTypeNum(iType);
            IList<MessageEntity> mListMessage = new List<MessageEntity>();

            //工作流
            WorkFlowDoDA tempWorkFlowDoDA = new WorkFlowDoDA();
            IList<WorkFlowDoEntity> tempListWorkFlowDo = new List<WorkFlowDoEntity>();

            WorkFlowHelper tempWorkFlowHelper = new WorkFlowHelper();
            WorkFlowEntity tempWorkFlow = new WorkFlowEntity();

            T_ALL_DA tempAllDA = new T_ALL_DA();

            // If stroplb matches none of these lines, tempWorkFlow stays the new empty
            // WorkFlowEntity created above, not null, so the null checks below still pass and the
            // workflow lookups receive whatever GID that empty entity carries.
            if (stroplb == "op_Seae")
            {
                tempWorkFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.FEEAUDIT, strCompanyID);
            }
            else if (stroplb == "op_Zenmerio")
            {
                tempWorkFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.ZenmerioFEEAUDIT, strCompanyID);
            }
            else if (stroplb == "op_Brinolor")
            {
                tempWorkFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.FeeOpBrinolorRecvPayAudit, strCompanyID);
            }
            else if (stroplb== "op_Apply")
            {
                tempWorkFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.APPLYFEEAUDIT, strCompanyID);
            }
            else if (stroplb == "op_Bulk")
            {
                tempWorkFlow = tempWorkFlowHelper.FindWorkFlow(WorkFlowType.BULKFEEAUDIT, strCompanyID);
            }


            switch (tempMessageType)
            {

                #region --应收应付审核消息--
                // Submission case: each auditor whose workflow record for the bill is not finished
                // gets one "pending audit" message that links to the fee audit page.
                case MessageType.FEEAUDIT:
                    if (tempWorkFlow != null)
                    {
                        tempListWorkFlowDo = tempWorkFlowDoDA.GetWorkFlowDoForMessage(tempWorkFlow.GID, tempBillNO);
                        // MBLNO resolution: a non-blank mblno parameter is used as given.
                        // Otherwise a non-blank bsno is looked up in VW_Settlement directly; else
                        // the bill's BSNO is taken from ch_fee by GID = billno. For example, with
                        // mblno missing and bsno "B1", the query is select top 1 MBLNO from
                        // VW_Settlement where bsno = 'B1'.
                        if (strMblno == null)
                        {
                            strMblno = "";
                            if (strBSNO != null)
                            {
                                if (strBSNO.Trim() != "")
                                {
                                   // Single quotes are doubled before the value goes into the SQL
                                   // text; the first matching row's MBLNO becomes the number shown
                                   // in the message.
                                   strMblno = tempAllDA.GetStrSQL("MBLNO", "select top 1 MBLNO from VW_Settlement where bsno = '" + strBSNO.Trim().Replace("'", "''") + "'");
                                }
                                else
                                {
                                   strMblno = tempAllDA.GetStrSQL("MBLNO", "select top 1 MBLNO from VW_Settlement where bsno in (SELECT BSNO FROM ch_fee WHERE GID = '" + tempBillNO.Trim().Replace("'", "''") + "')");
                                }
                            }
                            else
                            {
                                strMblno = tempAllDA.GetStrSQL("MBLNO", "select top 1 MBLNO from VW_Settlement where bsno in (SELECT BSNO FROM ch_fee WHERE GID = '" + tempBillNO.Trim().Replace("'", "''") + "')");
                            }
                        }
                        else
                        {
                            // An mblno parameter that is empty or all spaces is handled like a
                            // missing one and triggers the same lookups.
                            if (strMblno.Trim() == "")
                            {
                                if (strBSNO != null)
                                {
                                    if (strBSNO.Trim() != "")
                                    {
                                        strMblno = tempAllDA.GetStrSQL("MBLNO", "select top 1 MBLNO from VW_Settlement where bsno = '" + strBSNO.Trim().Replace("'", "''") + "'");
                                    }
                                    else
                                    {
                                        strMblno = tempAllDA.GetStrSQL("MBLNO", "select top 1 MBLNO from VW_Settlement where bsno in (SELECT BSNO FROM ch_fee WHERE GID = '" + tempBillNO.Trim().Replace("'", "''") + "')");
                                    }
                                }
                                else
                                {
                                    strMblno = tempAllDA.GetStrSQL("MBLNO", "select top 1 MBLNO from VW_Settlement where bsno in (SELECT BSNO FROM ch_fee WHERE GID = '" + tempBillNO.Trim().Replace("'", "''") + "')");
                                }
                            }

                        }
                        

                        if (tempListWorkFlowDo.Count > 0)
                        {
                            //如果还在审核单据一次循环做一次操作
                            foreach (WorkFlowDoEntity tempWorkFlowDo in tempListWorkFlowDo)
                            {
                                // Finished records are skipped, so auditors who already acted are
                                // not notified again.
                                if (!tempWorkFlowDo.IsFinish)
                                {
                                    MessageEntity tempMessage = new MessageEntity();
                                    tempMessage.GID = System.Guid.NewGuid().ToString();    //发送消息的GID
                                    tempMessage.Name = "FeeAudit";
                                    tempMessage.IsRead = false;
                                    tempMessage.ReadCount = 0;
                                    tempMessage.TaskID = "";
                                    // The recipient is the auditor of the workflow record, so each
                                    // pending step gets its own message.
                                    tempMessage.Receiver = tempWorkFlowDo.Auditor;
                                    tempMessage.TaskUrl = "auditprocess/feeaudit.aspx";
                                    // Type holds the number that MessageDA maps to the FEEAUDIT
                                    // kind, the value later shown as a label by
                                    // getStatusNameTable.
                                    tempMessage.Type = tempMessageDA.GetMessageType(MessageType.FEEAUDIT);
                                    tempMessage.RecvType = 2;
                                    // Description and content depend on stroplb; with an unmatched
                                    // line both stay unset while the message is still added to the
                                    // batch.
                                    if (stroplb == "op_Seae")
                                    {
                                        tempMessage.Description = "海运出口应收应付待审核通知";
                                        tempMessage.MessageContent = tempShowName + " 提交了主提单号为：" + strMblno + " 的[海运出口应收应付费用审核] 申请 ";
                                    }
                                    else if (stroplb == "op_Zenmerio")
                                    {
                                        tempMessage.Description = "海运进口应收应付待审核通知";
                                        tempMessage.MessageContent = tempShowName + " 提交了主提单号为：" + strMblno + " 的[海运进口应收应付费用审核] 申请 ";
                                    }
                                    else if (stroplb == "op_Brinolor")  //内贸海运
                                    {
                                        tempMessage.Description = "内贸海运应收应付待审核通知";
                                        tempMessage.MessageContent = tempShowName + " 提交运单号为：" + strMblno + "的[内贸海运应收应付费用审核]  申请 ";
                                    }
                                    else if (stroplb == "op_Apply")  //报关
                                    {
                                        tempMessage.Description = "报关业务应收应付待审核通知";
                                        tempMessage.MessageContent = tempShowName + " 提交运单号为：" + strMblno + "的[报关业务应收应付费用审核]  申请 ";
                                    }
                                    else if (stroplb == "op_Bulk")    //散货
                                    {
                                        tempMessage.Description = "大宗散货应收应付待审核通知";
                                        tempMessage.MessageContent = tempShowName + " 提交运单号为：" + strMblno + "的[大宗散货应收应付费用审核]  申请 ";
                                    }
                                    mListMessage.Add(tempMessage);
                                }
                            }

                            // CreateMessage is called only when at least one message was built, so
                            // a bill whose records are all finished writes nothing.
                            if (mListMessage.Count > 0)
                            {
                                tempMessageDA.CreateMessage(MessageType.FEEAUDIT, mListMessage);
                            }
                        }
                    }
                    break;
                case MessageType.FEEPAY:
                    break;
                case MessageType.FEEPAYAPP:
                    break;
                #endregion
                case MessageType.INVOICE:
                    break;


                case MessageType.INVOICEAPP:
                    break;


                // Approval case. For each record returned for the bill, the step with the same
                // StepNO is searched; only a match whose IsLast is true produces messages. If that
                // record is unfinished, its auditor gets a "waiting for your audit" message and
                // the applicant a "waiting for the next step" note. If it is finished, the
                // applicant gets an "all audits completed" note. iFlag makes sure the applicant
                // gets at most one note per call.
                case MessageType.FEEAUDITPASS:
                    int iFlag = 0;
                    if (tempWorkFlow != null)
                    {
                        tempListWorkFlowDo = tempWorkFlowDoDA.GetWorkFlowDoAuditPassForMessage(tempWorkFlow.GID, tempBillNO);
                        IList<WorkFlowDoEntity> tempListWorkFlowPostMessage = new List<WorkFlowDoEntity>();
                        if (tempListWorkFlowDo.Count > 0)
                        {
                            foreach (WorkFlowDoEntity tempWorkFlowDo in tempListWorkFlowDo)
                            {
                                foreach (WorkFlowStepEntity tempWorkFlowStep in tempWorkFlow.WorkFlowSteps)
                                {
                                    // A matching step that is not the last produces nothing, and
                                    // the loop goes on to the following steps of the workflow.
                                    if (tempWorkFlowStep.StepNO == tempWorkFlowDo.StepNO)
                                    {
                                        if (tempWorkFlowStep.IsLast)//最后一步审核
                                        {
                                            if (!tempWorkFlowDo.IsFinish)//审核没有完成
                                            {
                                                MessageEntity tempMessage = new MessageEntity();
                                                tempMessage.GID = System.Guid.NewGuid().ToString();    //发送消息的GID
                                                tempMessage.Name = "FeeAudit";
                                                tempMessage.IsRead = false;
                                                tempMessage.ReadCount = 0;
                                                tempMessage.TaskID = "";
                                                tempMessage.Receiver = tempWorkFlowDo.Auditor;
                                                tempMessage.TaskUrl = "auditprocess/feeaudit.aspx";
                                                // The pending message for the next auditor uses the
                                                // FEEAUDIT type, the same as a fresh submission, so
                                                // it shows in the auditor's list as an ordinary
                                                // audit request.
                                                tempMessage.Type = tempMessageDA.GetMessageType(MessageType.FEEAUDIT);
                                                tempMessage.RecvType = 2;
                                                if (stroplb == "op_Seae")
                                                {
                                                    tempMessage.Description = "海运出口应收应付待审核通知";
                                                    tempMessage.MessageContent = tempShowName + " 已批准 [海运出口应收应付费用审核] 审核,当前等待您的审核 ";
                                                }
                                                else if (stroplb == "op_Zenmerio")
                                                {
                                                    tempMessage.Description = "海运进口应收应付待审核通知";
                                                    tempMessage.MessageContent = tempShowName + " 已批准 [海运进口应收应付费用审核] 审核,当前等待您的审核 ";
                                                }
                                                else if (stroplb == "op_Brinolor")//内贸海运
                                                {
                                                    tempMessage.Description = "内贸海运应收应付待审核通知";
                                                    tempMessage.MessageContent = tempShowName + " 已批准 [内贸海运应收应付费用审核] 审核，当前等待您的审核 ";
                                                }
                                                else if (stroplb == "op_Apply")//报关
                                                {
                                                    tempMessage.Description = "报关业务应收应付待审核通知";
                                                    tempMessage.MessageContent = tempShowName + " 已批准 [报关业务应收应付费用审核] 审核，当前等待您的审核 ";
                                                }
                                                else if (stroplb == "op_Bulk")//散货
                                                {
                                                    tempMessage.Description = "大宗散货应收应付待审核通知";
                                                    tempMessage.MessageContent = tempShowName + " 已批准 [大宗散货应收应付费用审核] 审核，当前等待您的审核 ";
                                                }
                                                mListMessage.Add(tempMessage);

                                                // The applicant note is built only on the first hit;
                                                // later unfinished records in the same call still
                                                // notify their auditors but add no further applicant
                                                // notes.
                                                if (iFlag == 0)
                                                {
                                                    //增加通知发起人的消息
                                                    MessageEntity tempMsgCompleteToCreator = new MessageEntity();
                                                    tempMsgCompleteToCreator.GID = System.Guid.NewGuid().ToString();    //发送消息的GID
                                                    tempMsgCompleteToCreator.Name = "FeeAudit";
                                                    tempMsgCompleteToCreator.IsRead = false;
                                                    tempMsgCompleteToCreator.ReadCount = 0;
                                                    tempMsgCompleteToCreator.TaskID = "";
                                                    // The applicant note goes to the record's Applicant
                                                    // and links to the list page of the business line
                                                    // given by stroplb.
                                                    tempMsgCompleteToCreator.Receiver = tempWorkFlowDo.Applicant;
                                                    tempMsgCompleteToCreator.Type = tempMessageDA.GetMessageType(MessageType.FEEAUDIT);
                                                    tempMsgCompleteToCreator.RecvType = 2;
                                                    if (stroplb == "op_Seae")
                                                    {
                                                        tempMsgCompleteToCreator.TaskUrl = "shipping/orderlist.aspx?oplb=" + stroplb;
                                                        tempMsgCompleteToCreator.Description = "海运出口应收应付待审核通知";
                                                        tempMsgCompleteToCreator.MessageContent = tempShowName + " 已经批准通过 [海运出口应收应付费用审核] 申请,现等待下一步审核 ";
                                                    }
                                                    else if (stroplb == "op_Zenmerio")
                                                    {
                                                        tempMsgCompleteToCreator.TaskUrl = "ZenmerioInfo/SeaImportList.aspx?oplb=" + stroplb;
                                                        tempMsgCompleteToCreator.Description = "海运进口应收应付待审核通知";
                                                        tempMsgCompleteToCreator.MessageContent = tempShowName + " 已经批准通过 [海运进口应收应付费用审核] 申请,现等待下一步审核 ";
                                                    }
                                                    else if (stroplb == "op_Brinolor")    //内贸海运
                                                    {
                                                        tempMsgCompleteToCreator.TaskUrl = "BrinolorInfo/BrinolorInTradeList.aspx?oplb=" + stroplb;
                                                        tempMsgCompleteToCreator.Description = " 内贸海运应收应付待审核通知";
                                                        tempMsgCompleteToCreator.MessageContent = tempShowName + " 已经批准通过 [内贸海运应收应付费用审核] 申请，现等待一下步审核 ";
                                                    }
                                                    else if (stroplb == "op_Apply")     //报关
                                                    {
                                                        tempMsgCompleteToCreator.TaskUrl = "MvcShipping/MsOpApply?oplb=" + stroplb;
                                                        tempMsgCompleteToCreator.Description = " 报关业务应收应付待审核通知";
                                                        tempMsgCompleteToCreator.MessageContent = tempShowName + " 已经批准通过 [报关业务应收应付费用审核] 申请，现等待一下步审核 ";
                                                    }
                                                    else if (stroplb == "op_Bulk")     //散货
                                                    {
                                                        tempMsgCompleteToCreator.TaskUrl = "MvcShipping/MsOpBulk?oplb=" + stroplb;
                                                        tempMsgCompleteToCreator.Description = " 大宗散货应收应付待审核通知";
                                                        tempMsgCompleteToCreator.MessageContent = tempShowName + " 已经批准通过 [大宗散货应收应付费用审核] 申请，现等待一下步审核 ";
                                                    }
                                                    mListMessage.Add(tempMsgCompleteToCreator);
                                                    iFlag ++;
                                                }
                                                // Leaving the step loop here skips the completion
                                                // note below, so an unfinished last step never tells
                                                // the applicant that auditing is complete.
                                                break;
                                            }
                                            // Reached only when the matching last step is
                                            // finished. For example, with a single finished record
                                            // on the last step and no earlier note, the applicant
                                            // gets the "all audits completed" message and iFlag
                                            // becomes 1.
                                            if (iFlag == 0)
                                            {
                                                //增加通知发起人的消息
                                                MessageEntity tempMsgCompleteToCreator = new MessageEntity();
                                                tempMsgCompleteToCreator.GID = System.Guid.NewGuid().ToString();    //发送消息的GID
                                                tempMsgCompleteToCreator.Name = "FeeAudit";
                                                tempMsgCompleteToCreator.IsRead = false;
                                                tempMsgCompleteToCreator.ReadCount = 0;
                                                tempMsgCompleteToCreator.TaskID = "";
                                                tempMsgCompleteToCreator.Receiver = tempWorkFlowDo.Applicant;
                                                tempMsgCompleteToCreator.Type = tempMessageDA.GetMessageType(MessageType.FEEAUDIT);
                                                tempMsgCompleteToCreator.RecvType = 2;
                                                if (stroplb == "op_Seae")
                                                {
                                                    tempMsgCompleteToCreator.TaskUrl = "shipping/orderlist.aspx?oplb=" + stroplb;
                                                    tempMsgCompleteToCreator.Description = "海运出口应收应付待审核通知";
                                                    tempMsgCompleteToCreator.MessageContent = tempShowName + " 已经批准通过 [海运出口应收应付费用审核] 申请,全部审核已完成 ";
                                                }
                                                else if (stroplb == "op_Zenmerio")
                                                {
                                                    tempMsgCompleteToCreator.TaskUrl = "ZenmerioInfo/SeaImportList.aspx?oplb=" + stroplb;
                                                    tempMsgCompleteToCreator.Description = "海运进口应收应付待审核通知";
                                                    tempMsgCompleteToCreator.MessageContent = tempShowName + " 已经批准通过 [海运进口应收应付费用审核] 申请,全部审核已完成 ";
                                                }
                                                else if (stroplb == "op_Brinolor") //内贸海运
                                                {
                                                    tempMsgCompleteToCreator.TaskUrl = "BrinolorInfo/BrinolorInTradeList.aspx?oplb=" + stroplb;
                                                    tempMsgCompleteToCreator.Description = " 内贸海运应收应付待审核通知";
                                                    tempMsgCompleteToCreator.MessageContent = tempShowName + " 已批准通过 [内贸海运应收应付费用审核] 申请，全部审核已完成";
                                                }
                                                else if (stroplb == "op_Apply") //报关
                                                {
                                                    tempMsgCompleteToCreator.TaskUrl = "MvcShipping/MsOpApply?oplb=" + stroplb;
                                                    tempMsgCompleteToCreator.Description = " 报关业务应收应付待审核通知";
                                                    tempMsgCompleteToCreator.MessageContent = tempShowName + " 已批准通过 [报关业务应收应付费用审核] 申请，全部审核已完成";
                                                }
                                                else if (stroplb == "op_Bulk") //散货
                                                {
                                                    tempMsgCompleteToCreator.TaskUrl = "MvcShipping/MsOpBulk?oplb=" + stroplb;
                                                    tempMsgCompleteToCreator.Description = " 大宗散货应收应付待审核通知";
                                                    tempMsgCompleteToCreator.MessageContent = tempShowName + " 已批准通过 [大宗散货应收应付费用审核] 申请，全部审核已完成";
                                                }
                                                mListMessage.Add(tempMsgCompleteToCreator);
                                                iFlag++;
                                            }
                                            // One matching step per record is enough, so the step
                                            // loop ends after the last step has been handled.
                                            break;
                                        }
                                    }
                                }
                            }

                            // Both kinds of message go to CreateMessage under FEEAUDIT in one
                            // batch.
                            if (mListMessage.Count > 0)
                            {
                                tempMessageDA.CreateMessage(MessageType.FEEAUDIT, mListMessage);
                            }
                        }
                    }
                    break;
                // Rejection case: every record the reject lookup returns produces one message to
                // its applicant, with no IsFinish test and no iFlag limit, so an applicant
                // appearing in several records gets several messages.
                case MessageType.FEEAUDITREJECT:
                    if (tempWorkFlow != null)
                    {
                        tempListWorkFlowDo = tempWorkFlowDoDA.GetWorkFlowDoAuditRejectForMessage(tempWorkFlow.GID, tempBillNO);
                        if (tempListWorkFlowDo.Count > 0)
                        {
                            foreach (WorkFlowDoEntity tempWorkFlowDo in tempListWorkFlowDo)
                            {
                                //如果还在审核单据一次循环做一次操作
                                MessageEntity tempMessage = new MessageEntity();
                                tempMessage.GID = Guid.NewGuid().ToString();    //发送消息的GID
                                tempMessage.Name = "FeeAudit";
                                tempMessage.IsRead = false;
                                tempMessage.ReadCount = 0;
                                tempMessage.TaskID = "";
                                tempMessage.Receiver = tempWorkFlowDo.Applicant;
                                // Rejection messages carry the FEEAUDITREJECT type, so lists label
                                // them as rejected instead of pending.
                                tempMessage.Type = tempMessageDA.GetMessageType(MessageType.FEEAUDITREJECT);
                                tempMessage.RecvType = 2;
                                if (stroplb == "op_Seae")
                                {
                                    tempMessage.TaskUrl = "shipping/orderlist.aspx?oplb=" + stroplb;
                                    tempMessage.Description = "海运出口应收应付待审核通知";
                                    tempMessage.MessageContent = tempShowName + " 驳回 [海运出口应收应付费用审核] 申请 ";
                                }
                                else if (stroplb == "op_Zenmerio")
                                {
                                    tempMessage.TaskUrl = "ZenmerioInfo/SeaImportList.aspx?oplb=" + stroplb;
                                    tempMessage.Description = "海运进口应收应付待审核通知";
                                    tempMessage.MessageContent = tempShowName + " 驳回 [海运进口应收应付费用审核] 申请 ";
                                }
                                else if (stroplb == "op_Brinolor") //内贸海运
                                {
                                    tempMessage.TaskUrl = "BrinolorInfo/BrinolorInTradeList.aspx?oplb=" + stroplb;
                                    tempMessage.Description = "内贸海运应收应付待审核通知";
                                    tempMessage.MessageContent = tempShowName + " 驳回[内贸海运应收应付费用审核] 申请";
                                }
                                else if (stroplb == "op_Apply") //报关
                                {
                                    tempMessage.TaskUrl = "MvcShipping/MsOpApply?oplb=" + stroplb;
                                    tempMessage.Description = "报关业务应收应付待审核通知";
                                    tempMessage.MessageContent = tempShowName + " 驳回[报关业务应收应付费用审核] 申请";
                                }
                                else if (stroplb == "op_Bulk") //散货
                                {
                                    tempMessage.TaskUrl = "MvcShipping/MsOpBulk?oplb=" + stroplb;
                                    tempMessage.Description = "大宗散货应收应付待审核通知";
                                    tempMessage.MessageContent = tempShowName + " 驳回[大宗散货应收应付费用审核] 申请";
                                }
                                
                                mListMessage.Add(tempMessage);
                            }

                            if (mListMessage.Count > 0)
                            {
                                tempMessageDA.CreateMessage(MessageType.FEEAUDITREJECT, mListMessage);
                            }
                        }
                    }
                    break;

            }

            return iReturn;    //0：error
        }
        #endregion

        #region --删除消息--
        public int DeleteMessage(string tempMessageGID, string tempUserID)
        {
            // Both the message GID and the session user go to MessageDA.DeleteMessage; the result
            // is that method's return value, written as digits by Page_Load.
            int iReturn = 0;    //0：error
            MessageDA tempMessageDA = new MessageDA();
            iReturn = tempMessageDA.DeleteMessage(tempMessageGID, tempUserID);
            return iReturn;
        }
        #endregion

        #region --把消息设置为已读--
        public int SetMessageRead(string tempMessageGID)
        {
            // Runs the same MessageDA.DoMessageRead call as MarkMessageRead, reached through the
            // "setread" handle.
            int iReturn = 0;
            MessageDA tempMessageDA = new MessageDA();
            iReturn = tempMessageDA.DoMessageRead(tempMessageGID);

            return iReturn;
        }
        #endregion

        #region --获得消息的详细信息--
        /// <summary>
        /// 获得消息的详细信息
        /// </summary>
        /// <param name="strMessageGID"></param>
        /// <returns></returns>
        private string GetMessageInfo(string strMessageGID)
        {
            // bIsJson stays true until the real message has been written, and then tells the code
            // below to write the empty placeholder instead.
            bool bIsJson = true;
            StringBuilder sbJson = new StringBuilder();
            MessageDA tempMessageDA = new MessageDA();
            //数据
            MessageEntity tempMessage = new MessageEntity();
            tempMessage = tempMessageDA.GetMessageByGID(strMessageGID);
            if (tempMessage != null)
            {
                // Details are returned only when the stored receiver equals the session user,
                // ignoring case. A message owned by someone else, a missing message, or a request
                // without a session all give the same empty placeholder, so the response does not
                // reveal that the GID exists.
                if (tempMessage.GID != null && strUserID != null && string.Equals(tempMessage.Receiver, strUserID, StringComparison.OrdinalIgnoreCase))
                {
                    sbJson.Append("{");
                    sbJson.Append("\"message\":");
                    sbJson.Append("[");
                    sbJson.Append("{");
                    sbJson.Append("\"id\":\"" + tempMessage.GID + "\",");
                    sbJson.Append("\"name\":\"" + tempMessage.Name + "\",");
                    sbJson.Append("\"desc\":\"" + tempMessage.Description + "\",");
                    sbJson.Append("\"isread\":" + ((tempMessage.IsRead) ? "1" : "0") + ",");
                    // DateTime.ToString with no format uses the server's current culture, so the
                    // "time" text follows the server's settings.
                    sbJson.Append("\"time\":\"" + tempMessage.CreateTime.ToString() + "\",");
                    sbJson.Append("\"count\":" + tempMessage.ReadCount + ",");
                    sbJson.Append("\"content\":\"" + tempMessage.MessageContent + "\",");
                    sbJson.Append("\"type\":" + tempMessage.Type + ",");
                    sbJson.Append("\"url\":\"" + tempMessage.TaskUrl + "\"");
                    sbJson.Append("}");
                    sbJson.Append("]");
                    sbJson.Append("}");
                    bIsJson = false;
                }
            }
            if (bIsJson)
            {
                sbJson.Append("{");
                sbJson.Append("\"message\":");
                sbJson.Append("[");
                sbJson.Append("{");
                sbJson.Append("\"id\":\"\",");
                sbJson.Append("\"name\":\"\",");
                sbJson.Append("\"desc\":\"\",");
                sbJson.Append("\"isread\":0,");
                sbJson.Append("\"time\":\"\",");
                sbJson.Append("\"count\":0,");
                sbJson.Append("\"content\":\"\",");
                sbJson.Append("\"type\":0,");
                sbJson.Append("\"url\":\"\"");
                sbJson.Append("}");
                sbJson.Append("]");
                sbJson.Append("}");
                bIsJson = false;
            }

            return sbJson.ToString();
        }
        #endregion

        #region --获得消息的统计信息--
        /// <summary>
        /// 获得消息的统计信息
        /// </summary>
        /// <param name="tempUserID"></param>
        /// <returns></returns>
        private string GetMessageTotal(string tempUserID)
        {
            // Combines the read, unread and total counts for the receiver with the user's polling
            // interval into one "totals" object.
            MessageDA tempMessageDA = new MessageDA();
            MessageTotalEntity tempMessageTotal = tempMessageDA.GetMessageTotalByReceiver(tempUserID);
            UserMessageSettingDA tempUserMsgSettingDA = new UserMessageSettingDA();
            UserMessageSettingEntity tempEntity = tempUserMsgSettingDA.GetUserMsgSettingByUserID(tempUserID);
            // The interval stays 0 when the user has no stored setting. For example, a stored
            // interval of 30 gives "interval":30, while a user who never saved settings gets
            // "interval":0.
            int iInterval = 0;
            if (tempEntity != null)
            {
                if (tempEntity.GID != null)
                {
                    iInterval = tempEntity.MessageInterVal;
                }
            }
            StringBuilder sbJson = new StringBuilder();
            // When MessageDA returns no totals, the interval just computed is not used and every
            // value is written as 0 or empty.
            if (tempMessageTotal != null)
            {
                sbJson.Append("{");
                sbJson.Append("\"totals\":");
                sbJson.Append("[");
                sbJson.Append("{");
                sbJson.Append("\"read\":" + tempMessageTotal.ReadTotal + ",");
                sbJson.Append("\"unread\":" + tempMessageTotal.UnreadTotal + ",");
                sbJson.Append("\"receiver\":\"" + tempMessageTotal.Receiver + "\",");
                sbJson.Append("\"total\":" + tempMessageTotal.Total + ",");
                sbJson.Append("\"interval\":" + iInterval);
                sbJson.Append("}");
                sbJson.Append("]");
                sbJson.Append("}");
            }
            else
            {
                sbJson.Append("{");
                sbJson.Append("\"totals\":");
                sbJson.Append("[");
                sbJson.Append("{");
                sbJson.Append("\"read\":0,");
                sbJson.Append("\"unread\":0,");
                sbJson.Append("\"receiver\":\"\",");
                sbJson.Append("\"total\":0,");
                sbJson.Append("\"interval\":0");
                sbJson.Append("}");
                sbJson.Append("]");
                sbJson.Append("}");
            }

            return sbJson.ToString();
        }
        #endregion

        #region --获得消息列表--
        /// <summary>
        /// 获得消息列表
        /// </summary>
        /// <returns></returns>
        private int GetMakeOutListPage()
        {
            // Returns the number of rows GetMessageList would return without paging, built from
            // the same receiver, delete and search conditions, so the client can work out the page
            // count.
            MessageDA tempMessageDA = new MessageDA();
            //提取符合条件的SQL语句
            string strSql = "SELECT COUNT(*) FROM sys_message as A WHERE 1 > 0 AND A.RECEIVER = '" + strUserID + "' AND ISNULL(ISDELETE,0) <> 1 ";
            string strWhere = "";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    // The search text is flattened by removing braces and brackets, split into
                    // pairs at commas, and each pair split at its colon. For example,
                    // {"content":"abc","read":"1"} becomes the conditions MESSAGECONTENT LIKE
                    // '%abc%' and ISREAD = 0. A value holding a comma or colon is cut at that
                    // character, and a pair without a colon makes tempItemList[1] throw
                    // IndexOutOfRangeException.
                    string strSearchEdit = strSearch;
                    strSearchEdit = strSearchEdit.Replace("{", "");
                    strSearchEdit = strSearchEdit.Replace("}", "");
                    strSearchEdit = strSearchEdit.Replace("[", "");
                    strSearchEdit = strSearchEdit.Replace("]", "");
                    string[] strSearchList = strSearchEdit.Split(',');
                    for (int i = 0; i < strSearchList.Length; i++)
                    {
                        string tempStr = strSearchList[i];
                        string[] tempItemList = tempStr.Split(':');
                        // Pairs with an empty value are skipped, so a blank field on the client
                        // form adds no condition; unknown keys are skipped by the switch.
                        if (!tempItemList[1].Replace("\"", "").Trim().Equals(""))
                        {
                            
                            switch (tempItemList[0].Replace("\"", ""))
                            {
                                case "btime":
                                    // Style 120 of CONVERT gives yyyy-mm-dd text, so the bound is
                                    // compared as text against the first ten characters and must
                                    // use that format; btime and etime both include the boundary
                                    // day.
                                    strWhere += string.Format(" AND convert(char(10),A.CREATETIME,120) >= '{0}' ", tempItemList[1].Replace("\"","").Replace("'", "''"));
                                    break;
                                case "etime":
                                    strWhere += string.Format(" AND convert(char(10),A.CREATETIME,120) <= '{0}' ", tempItemList[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "content":
                                    // Single quotes are doubled, but % and _ in the value remain
                                    // LIKE wildcards.
                                    strWhere += string.Format(" AND A.MESSAGECONTENT LIKE  '%{0}%' ", tempItemList[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "type":
                                    // The value is parsed to an int, so only a number reaches the
                                    // SQL; text that is not a number throws FormatException.
                                    strWhere += string.Format(" AND A.TYPE = {0}", int.Parse(tempItemList[1].Replace("\"", "").Trim()));
                                    break;
                                case "read":
                                    // read=1 selects unread rows (ISREAD = 0) and read=2 selects
                                    // read rows (ISREAD = 1); any other number adds no condition.
                                    // Rows whose ISREAD is NULL match neither filter.
                                    int iRead = int.Parse(tempItemList[1].Replace("\"", "").Trim());
                                    if (iRead == 1 || iRead == 2)
                                    {
                                        strWhere += string.Format(" AND A.ISREAD = {0}", iRead == 1 ? 0 : 1);
                                    }
                                    break;
                            }

                        }
                    }
                    strSql = strSql + strWhere;
                }
            }
            // COUNT(*) always yields one row, so Rows[0][0] is present.
            int iCount = int.Parse(tempMessageDA.GetExcuteSql(strSql).Tables[0].Rows[0][0].ToString());
            return iCount;

        }

        /// <summary>
        /// 获得消息列表
        /// </summary>
        /// <returns></returns>
        private string GetMessageList()
        {
            // Returns one page of the user's messages, newest first, as a JavaScript object
            // literal for a grid. Search conditions are built the same way as in
            // GetMakeOutListPage, then one of three SELECTs is chosen by the paging fields, and
            // TYPE is turned into a text label before the rows are serialized.
            MessageDA tempMessageDA = new MessageDA();
            DataTable tempDt;

            string strSql = "";
            string strEdit="";
            string strSearchEdit="";
            if (strSearch != null)
            {
                if (!strSearch.Trim().Equals(""))
                {
                    strSearchEdit = strSearch;
                    // Removing braces also keeps the search text from adding its own {n}
                    // placeholders to the SQL that string.Format fills in below.
                    strSearchEdit = strSearchEdit.Replace("{", "");
                    strSearchEdit = strSearchEdit.Replace("}", "");
                    strSearchEdit = strSearchEdit.Replace("[", "");
                    strSearchEdit = strSearchEdit.Replace("]", "");
                    string[] strSearchList = strSearchEdit.Split(',');
                    for (int i = 0; i < strSearchList.Length; i++)
                    {
                        string tempStr = strSearchList[i];
                        string[] tempItemList = tempStr.Split(':');
                        if (!tempItemList[1].Replace("\"", "").Trim().Equals(""))
                        {

                            switch (tempItemList[0].Replace("\"", ""))
                            {
                                case "btime":
                                    strEdit += string.Format(" AND convert(char(10),A.CREATETIME,120) >= '{0}' ", tempItemList[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "etime":
                                    strEdit += string.Format(" AND convert(char(10),A.CREATETIME,120) <= '{0}' ", tempItemList[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "content":
                                    strEdit += string.Format(" AND A.MESSAGECONTENT LIKE  '%{0}%' ", tempItemList[1].Replace("\"", "").Replace("'", "''"));
                                    break;
                                case "type":
                                    strEdit += string.Format(" AND A.TYPE = {0}", int.Parse(tempItemList[1].Replace("\"", "").Trim()));
                                    break;
                                case "read":
                                    int iRead = int.Parse(tempItemList[1].Replace("\"", "").Trim());
                                    if (iRead == 1 || iRead == 2)
                                    {
                                        strEdit += string.Format(" AND A.ISREAD = {0}", iRead == 1 ? 0 : 1);
                                    }
                                    break;
                            }

                        }
                    }

                }
            }

            string strTop = "";
            // Example of the choice: show_page=10 with cur_page=1 gives TOP 10; cur_page=3 skips
            // the 20 newest and takes the next 10, rows 21 to 30; a 0 in either value returns
            // every matching row.
            if (iCurrentPage > 0 && iShowPage > 0)
            {

                if (iCurrentPage == 1)
                {
                    strTop = "top " + iShowPage.ToString() ;
                    // The inner join with [user] supplies SHOWNAME, so a message whose RECEIVER
                    // matches no user GID is left out. The CASE turns ISREAD into 0 or 1, so NULL
                    // counts as unread.
                    strSql = " SELECT {0} A.GID,A.DESCRIPTION,A.TYPE,CASE WHEN A.ISREAD = 1 THEN 1 ELSE 0 END as ISREAD,A.READCOUNT,B.SHOWNAME,A.MESSAGECONTENT,A.CREATETIME  "
                             + "FROM sys_message as A INNER JOIN [user] as B ON A.RECEIVER = B.GID "
                            + " WHERE 1>0 AND A.RECEIVER = '" + strUserID + "' AND ISNULL(ISDELETE,0) <> 1 " + strEdit + " ORDER BY A.CREATETIME DESC ";
                    strSql = string.Format(strSql, strTop);
                }
                else
                {
                    // The skip count is page size times the pages before this one, e.g. 10 * (3 -
                    // 1) = 20. The NOT IN subquery repeats the receiver, delete and search
                    // conditions so it skips exactly the rows that come first in the outer
                    // ordering.
                    string strTop2 = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    string strTop1 = "top " + iShowPage.ToString();
                    strSql = " SELECT {0} A.GID,A.DESCRIPTION,A.TYPE,CASE WHEN A.ISREAD = 1 THEN 1 ELSE 0 END as ISREAD,A.READCOUNT,B.SHOWNAME,A.MESSAGECONTENT,A.CREATETIME  "
                              + "FROM sys_message as A INNER JOIN [user] as B ON A.RECEIVER = B.GID "
                             + "WHERE A.GID NOT IN  "
                             + "(SELECT {1} GID FROM sys_message as A " 
                             +" WHERE 1>0 AND A.RECEIVER = '" + strUserID + "' AND ISNULL(ISDELETE,0) <> 1 " + strEdit + " ORDER BY CREATETIME DESC ) "
                               + " AND A.RECEIVER = '" + strUserID + "' AND ISNULL(ISDELETE,0) <> 1 " + strEdit + " ORDER BY A.CREATETIME DESC ";
                    // {0} becomes the TOP of the outer query and {1} the TOP of the skipped
                    // subquery.
                    strSql = string.Format(strSql, strTop1, strTop2);
                }
            }
            else
            {
                // strTop is still empty here, so {0} is replaced by nothing and the query has no
                // TOP limit.
                strSql = " SELECT {0} A.GID,A.DESCRIPTION,A.TYPE,CASE WHEN A.ISREAD = 1 THEN 1 ELSE 0 END as ISREAD,A.READCOUNT,B.SHOWNAME,A.MESSAGECONTENT,A.CREATETIME  "
                            + " FROM sys_message as A INNER JOIN [user] as B ON A.RECEIVER = B.GID "
                            + "WHERE 1>0 AND A.RECEIVER = '" + strUserID + "' AND ISNULL(ISDELETE,0) <> 1 " + strEdit + " ORDER BY A.CREATETIME DESC ";
                strSql = string.Format(strSql, strTop);
            }

            tempDt = tempMessageDA.GetExcuteSql(strSql).Tables[0];
            // Column positions are kept, but TYPE now holds a text label instead of its number.
            DataTable tempResultDt = getStatusNameTable(tempDt);
            StringBuilder sbString = new StringBuilder();
            // Output shape is {rows:[{id:"GID",data:["0",...]}]} with unquoted keys, so it is a
            // JavaScript object literal rather than strict JSON; values are written as they come,
            // without escaping.
            sbString.Append("{");
            sbString.Append("rows:[");
            for (int i = 0; i < tempResultDt.Rows.Count; i++)
            {
                // Column 0 (GID) becomes the row id and is left out of data; data starts with a
                // constant "0" and then lists the remaining columns in SELECT order: DESCRIPTION,
                // TYPE label, ISREAD, READCOUNT, SHOWNAME, MESSAGECONTENT, CREATETIME.
                sbString.Append("{id:\"" + tempResultDt.Rows[i][0].ToString() + "\",");
                sbString.Append("data:[");
                sbString.Append("\"0\",");
                for (int ii = 1; ii < tempResultDt.Columns.Count; ii++)
                {

                    // No comma after the last value, so the array ends cleanly.
                    if (ii == tempResultDt.Columns.Count - 1)
                    {
                        sbString.Append("\"" + tempResultDt.Rows[i][ii].ToString() + "\"");
                    }
                    else
                    {

                        sbString.Append("\"" + tempResultDt.Rows[i][ii].ToString() + "\",");
                    }

                }
                // Rows are separated by commas with none after the last one; an empty result gives
                // {rows:[]}.
                if (i == tempResultDt.Rows.Count - 1)
                {
                    sbString.Append("]}");
                }
                else
                {
                    sbString.Append("]},");
                }

            }
            sbString.Append("]");
            sbString.Append("}");

            return sbString.ToString();
        }

        private DataTable getStatusNameTable(DataTable tempTable)
        {
            // Copies the rows into a new table in which TYPE is a string column holding a label.
            // The schema is built only when the first row is processed, so an empty input returns
            // a table with no columns and no rows, which GetMessageList turns into an empty row
            // list.
            DataTable dt = tempTable;
            DataTable dNew = new DataTable();
            int first = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (first == 0)
                {
                    for (int ii = 0; ii < dt.Columns.Count; ii++)
                    {
                        if (dt.Columns[ii].ColumnName.Equals("TYPE"))
                        {
                            // TYPE gets a string column because a numeric column could not hold
                            // the label; every other column keeps its name and type.
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = dt.Columns[ii].ColumnName;
                            dc.DataType = System.Type.GetType("System.String");
                            dNew.Columns.Add(dc);
                        }
                        else
                        {
                            DataColumn dc = new DataColumn();
                            dc.ColumnName = dt.Columns[ii].ColumnName;
                            dc.DataType = dt.Columns[ii].DataType;
                            dNew.Columns.Add(dc);
                        }
                    }
                    // The flag keeps the schema from being added again for each later row.
                    first = 1;
                }
                DataRow newDr = dNew.NewRow();
                for (int ii = 0; ii < dt.Columns.Count; ii++)
                {
                    if (dt.Columns[ii].ColumnName.Equals("TYPE"))
                    {
                        // int.Parse of the printed value throws when TYPE is NULL (printed as an
                        // empty string) or not a number.
                        int iStatus = int.Parse(dt.Rows[i][ii].ToString());
                        string strStatusName = "";
                        // Codes without a case, such as 11, fall through and leave an empty label.
                        // For example, a row with TYPE 7 gets the label for an approved fee audit,
                        // and TYPE 8 the label for a rejected one.
                        switch (iStatus)
                        {
                            //应收应付审核消息
                            case 1:
                                strStatusName = "应收应付费用审核";
                                break;
                            //付费结算
                            case 2:
                                strStatusName = "付费结算";
                                break;
                            //付费申请审核
                            case 3:
                                strStatusName = "付费申请审核";
                                break;
                            //应收应付发票开出
                            case 4:
                                strStatusName = "发票开出";
                                break;
                            //应收应付发票申请
                            case 5:
                                strStatusName = "发票申请";
                                break;
                            //海运进口电放申请
                            case 6:
                                strStatusName = "申请电放审核";
                                break;
                            
                            case 7:
                                strStatusName = "费用审核通过";
                                break;
                            
                            case 8:
                                strStatusName = "费用审核驳回";
                                break;
                            //暂时没用到
                            case 9:
                                strStatusName = "费用更改申请";
                                break;
                            //销售订舱申请审核
                            case 10:
                                strStatusName = "销售订舱审核申请";
                                break;
                            //销售询价与报价
                            case 21:
                                strStatusName = "询价报价";
                                break;
                        }
                        newDr[dt.Columns[ii].ColumnName] = strStatusName;
                    }
                    else
                    {
                        // Other values are copied unchanged, DBNull included, into the column of
                        // the same name.
                        newDr[dt.Columns[ii].ColumnName] = dt.Rows[i][ii];
                    }
                }
                dNew.Rows.Add(newDr);
            }
            return dNew;
        }
        #endregion


       

    }
}
