/*
 * Handles the receipt-list grid of one import bill, identified by the id query value. On each
 * request it checks the session user, reads the user's visible and operate range for
 * modSeaImportList, and disables the editing controls when the range check fails. When the client
 * has put grid rows as JSON into recvContainer and saving is still enabled,
 * SaveRecvImportReceiptList compares those rows with the Import_receipt rows stored for the bill.
 * It sends UPDATE statements for changed rows and passes unmatched rows to
 * InsertImportReceiptList. strUserID, strBSNO and strCompanyID are filled in Page_Load and read by
 * both save methods, and every text value placed into SQL goes through SqlText.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CalbeRo.Models;
using System.Collections;
using System.Data;
using CalbeRo.EntityDA;
using CalbeRo.Log;

namespace CalbeRo.ZenmerioInfo
{
    public class ImportReceiptList : System.Web.UI.Page
    {
        #region 变量块
        /// <summary>
        /// html页面读取的变更参数
        /// </summary>
        private string recvJSON;
        /// <summary>
        /// 提单ID
        /// </summary>
        public string strBSNO;
        /// <summary>
        /// 用户ID
        /// </summary>
        public string strUserID;
        /// <summary>
        /// 公司ID
        /// </summary>
        public string strCompanyID;
        /// <summary>
        /// 用户name
        /// </summary>
        public string strShowName;
        /// <summary>
        /// 部门
        /// </summary>
        public string strDeptName;
        /// <summary>
        /// 权限表
        /// </summary>
        private RangeDA RangeDA = new RangeDA();
        #endregion

        protected HtmlHead Head2;
        protected HtmlForm form1;
        protected HtmlGenericControl divadd;
        protected HtmlGenericControl divsave;
        protected HtmlGenericControl divdel;
        protected HtmlGenericControl divrollback;
        protected HtmlGenericControl divrefresh;
        protected HtmlGenericControl mygrid_container_recv;
        /// <summary>
        /// Receives the bill id from the query string so client script can read it; strBSNO holds
        /// the same trimmed value for server-side use.
        /// </summary>
        protected HtmlInputHidden dvOrderNumVal;
        protected HtmlInputHidden payContainer;
        /// <summary>
        /// Carries the edited grid rows as JSON from the browser; it is emptied after a save so the
        /// page renders it empty and the same rows are not posted again.
        /// </summary>
        protected HtmlInputHidden recvContainer;
        protected HtmlInputHidden gainContainer;
        /// <summary>
        /// hdRangeV and hdRangeO receive the visible and operate range strings from RangeDA;
        /// Page_Load compares them and writes them back so the page can read them.
        /// </summary>
        protected HtmlInputHidden hdRangeV;
        protected HtmlInputHidden hdRangeO;

        /// <summary>
        /// 页面初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            //* 页面链接状态确认
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a USERID in the session the request goes to the error page and Page_Load
                // stops here, because everything below relies on strUserID being set.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            //* 保存用户区分0:公司名称1:登录名称2:部门名称
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            //* 用户公司使用
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            //* 部门
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            recvJSON = "";
            // An empty value here means this request carries no grid changes, and the save step
            // below is skipped.
            recvJSON = recvContainer.Value.Trim();
            //* 获取提单ID
            if (Request.QueryString["id"] != null)
            {
                strBSNO = Request.QueryString["id"].ToString().Trim();
                dvOrderNumVal.Value = Request.QueryString["id"].ToString().Trim();

                // Both range strings are read for the same module name; the checks below act only
                // when the two differ.
                hdRangeV.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modSeaImportList");
                hdRangeO.Value = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modSeaImportList");
                if (Request.QueryString["hdenabled"] != null)
                {
                    // hdenabled=false forces the operate range to 4, which disables every editing
                    // control below. The comparison is case-sensitive, so only the exact text
                    // false has this effect, and nothing is disabled if the visible range is also
                    // 4, since the branch runs only when the two values differ.
                    if (Request.QueryString["hdenabled"].ToString() == "false")
                    {
                        hdRangeO.Value = "4";
                    }
                }
                string sRet = "";
                // The operate value chooses the check: 0 leaves everything enabled; 1, 2 and 3 run
                // the company, department or person lookup for this user and bill and disable
                // editing when the lookup returns an empty string; 4 disables editing outright;
                // any other value changes nothing.
                if (hdRangeV.Value.Trim() != hdRangeO.Value.Trim())
                {
                    if (hdRangeO.Value.Trim().Equals("0"))
                    {
                    }
                    else if (hdRangeO.Value.Trim().Equals("1"))
                    {
                        sRet = RangeDA.GetSeaImportListCompany(strUserID.Trim(), strBSNO);
                        if (sRet == "")
                        {
                            divadd.Disabled = true;
                            divsave.Disabled = true;
                            divdel.Disabled = true;
                            divrollback.Disabled = true;
                            mygrid_container_recv.Disabled = true;
                        }
                    }
                    else if (hdRangeO.Value.Trim().Equals("2"))
                    {
                        sRet = RangeDA.GetSeaImportListDEPT(strUserID.Trim(), strBSNO);
                        if (sRet == "")
                        {
                            divadd.Disabled = true;
                            divsave.Disabled = true;
                            divdel.Disabled = true;
                            divrollback.Disabled = true;
                            mygrid_container_recv.Disabled = true;
                        }
                    }
                    else if (hdRangeO.Value.Trim().Equals("3"))
                    {
                        sRet = RangeDA.GetSeaImportListPerson(strUserID.Trim(), strBSNO);
                        if (sRet == "")
                        {
                            divadd.Disabled = true;
                            divsave.Disabled = true;
                            divdel.Disabled = true;
                            divrollback.Disabled = true;
                            mygrid_container_recv.Disabled = true;
                        }
                    }
                    else if (hdRangeO.Value.Trim().Equals("4"))
                    {

                        divadd.Disabled = true;
                        divsave.Disabled = true;
                        divdel.Disabled = true;
                        divrollback.Disabled = true;
                        mygrid_container_recv.Disabled = true;

                    }

                }
                // A save needs both posted JSON and an enabled save control. divsave is disabled
                // earlier in this same request when the range check fails, so this test also
                // blocks a save posted from a page whose button was greyed out.
                if (!recvJSON.Trim().Equals("") && !divsave.Disabled)
                {
                    JsonImportReceiptListGroupEntity organizationGroupEntity = GetPostEntity(recvJSON);
                    List<JsonImportReceiptListEntity> organizationEntities = new List<JsonImportReceiptListEntity>();
                    organizationEntities = organizationGroupEntity.JsonImportReceiptListEntities;
                    SaveRecvImportReceiptList(organizationGroupEntity);
                    recvJSON = "";
                }
            }
            else
            {
                // A request without an id gets the bare text -1, the response ends, and no
                // controls are rendered.
                Response.Write("-1");
                Response.End();
            }
        }

        /// <summary>
        /// 单据列表保存处理
        /// </summary>
        /// <param name="tempGroupEntity">提交的数据源</param>
        private void SaveRecvImportReceiptList(JsonImportReceiptListGroupEntity tempGroupEntity)
        {
            // A null group only clears the posted JSON and touches no database rows.
            if (tempGroupEntity != null)
            {
                List<JsonImportReceiptListEntity> updateList = new List<JsonImportReceiptListEntity>();
                updateList = tempGroupEntity.JsonImportReceiptListEntities;
                ImportReceiptListDA receiptListDA = new ImportReceiptListDA();
                DataTable dbList = new DataTable();
                string sqlstr = "";
                // With no posted rows the method returns here, before any query, and recvContainer
                // keeps its posted value.
                if (tempGroupEntity.JsonImportReceiptListEntities.Count > 0)
                {
                    // Loads every stored receipt of this bill in Id order. MODIFIEDUSER is
                    // replaced by the SHOWNAME of the user whose GID it holds, so the later
                    // comparison matches a display name against the posted ImportReceiptList10.
                    sqlstr = string.Format("SELECT " +
                     "[Id]" +
                     ",RECEIPTTYPE" +
                     ",Receiptno" +
                     ",RECEIPTSTATE" +
                     ",Send_date" +
                     ",Receive_date" +
                     ",Trancer" +
                     ",TrancNo" +
                     ",remark" +
                     ",MODIFIEDUSER=(SELECT top 1 SHOWNAME from [user] where GID=Import_receipt.MODIFIEDUSER)" +
                     ",MODIFIEDTIME " +
             "FROM " +
             "{0}" +
             " WHERE " +
             "BSNO = '{1}'" +
             " ORDER BY " +
             "[Id] ASC", "Import_receipt", SqlText(strBSNO));
                }
                else
                {
                    return;
                }
                dbList = receiptListDA.GetExcuteSql(sqlstr).Tables[0];
                // sqlArray collects one UPDATE per changed row, and sqlLogArray collects a
                // matching description line built from the logger's update template.
                ArrayList sqlArray = new ArrayList();
                ArrayList sqlLogArray = new ArrayList();
                // The logger is used here only to supply the text template for each change line.
                Logger Log = Logger.Instance;
                //*修改操作
                for (int i = 0; i < dbList.Rows.Count; i++)
                {
                    // Finds the posted row whose ImportReceiptList1 equals this stored Id.
                    // updateList is the same list object as the posted group's list, so removing
                    // the match also removes it from the group. The break right after Remove ends
                    // the foreach, which would otherwise throw because the collection changed.
                    // Rows still left after every stored row has been scanned have no stored Id
                    // and are inserted. Example: stored Ids 5 and 6 with posted Ids 5, 6 and 0
                    // give two comparisons and one insert.
                    foreach (JsonImportReceiptListEntity item in updateList)
                    {
                        if (dbList.Rows[i]["Id"].ToString().Trim().Equals(item.ImportReceiptList1.ToString().Trim()))
                        {
                            string sqlUpdateValues = "";
                            string logContent = "";
                            LogEntity logEntity = new LogEntity();
                            //* 值发生变更
                            string ImportReceiptList2 = item.ImportReceiptList2.Trim().ToLower().Equals("null") ? "" : item.ImportReceiptList2.Trim();
                            if (!dbList.Rows[i]["RECEIPTTYPE"].ToString().Trim().Equals(ImportReceiptList2))
                            {
                                sqlUpdateValues += string.Format(",RECEIPTTYPE = '{0}'", SqlText(ImportReceiptList2));
                                logContent += string.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                "单据类型",
                                dbList.Rows[i]["RECEIPTTYPE"].ToString().Trim(),
                                ImportReceiptList2);
                            }
                            string ImportReceiptList3 = item.ImportReceiptList3.Trim().ToLower().Equals("null") ? "" : item.ImportReceiptList3.Trim();
                            if (!dbList.Rows[i]["Receiptno"].ToString().Trim().Equals(ImportReceiptList3))
                            {
                                sqlUpdateValues += string.Format(",Receiptno = '{0}'", SqlText(ImportReceiptList3));
                                logContent += string.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                "单据编号",
                                dbList.Rows[i]["Receiptno"].ToString().Trim(),
                                ImportReceiptList3);
                            }
                            string ImportReceiptList4 = item.ImportReceiptList4.Trim().ToLower().Equals("null") ? "" : item.ImportReceiptList4.Trim();
                            if (!dbList.Rows[i]["RECEIPTSTATE"].ToString().Trim().Equals(ImportReceiptList4))
                            {
                                sqlUpdateValues += string.Format(",RECEIPTSTATE = '{0}'", SqlText(ImportReceiptList4));
                                logContent += string.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                "单据状态",
                                dbList.Rows[i]["RECEIPTSTATE"].ToString().Trim(),
                                ImportReceiptList4);
                            }
                            // Date fields keep the word null instead of turning it into empty. A
                            // database null reads as an empty string, so it differs from a posted
                            // null: an already empty Send_date still produces Send_date =null and
                            // a log entry. A non-null date is sent as quoted text, so the database
                            // must accept the posted date format.
                            string ImportReceiptList5 = item.ImportReceiptList5.ToString().Trim().ToLower().Equals("null") ? "null" : item.ImportReceiptList5.ToString().Trim();
                            if (!dbList.Rows[i]["Send_date"].ToString().Trim().Equals(ImportReceiptList5))
                            {
                                if (ImportReceiptList5.Trim().Equals("null") || ImportReceiptList5.Trim().Equals(""))
                                {
                                    sqlUpdateValues += ",Send_date =null";
                                }
                                else
                                {
                                    sqlUpdateValues += string.Format(",Send_date = '{0}'", SqlText(ImportReceiptList5));
                                }
                                logContent += string.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                "发出时间",
                                dbList.Rows[i]["Send_date"].ToString().Trim(),
                                ImportReceiptList5);
                            }
                            // Receive_date uses the same null handling and quoting as Send_date
                            // above.
                            string ImportReceiptList6 = item.ImportReceiptList6.ToString().Trim().ToLower().Equals("null") ? "null" : item.ImportReceiptList6.ToString().Trim();
                            if (!dbList.Rows[i]["Receive_date"].ToString().Trim().Equals(ImportReceiptList6))
                            {
                                if (ImportReceiptList6.Trim().Equals("null") || ImportReceiptList6.Trim().Equals(""))
                                {
                                    sqlUpdateValues += ",Receive_date =null";
                                }
                                else
                                {
                                    sqlUpdateValues += string.Format(",Receive_date = '{0}'", SqlText(ImportReceiptList6));
                                }
                                logContent += string.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                "收到时间",
                                dbList.Rows[i]["Receive_date"].ToString().Trim(),
                                ImportReceiptList6);
                            }
                            string ImportReceiptList7 = item.ImportReceiptList7.Trim().ToLower().Equals("null") ? "" : item.ImportReceiptList7.Trim();
                            if (!dbList.Rows[i]["Trancer"].ToString().Trim().Equals(ImportReceiptList7))
                            {
                                sqlUpdateValues += string.Format(",Trancer = '{0}'", SqlText(ImportReceiptList7));
                                logContent += string.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                "快递公司",
                                dbList.Rows[i]["Trancer"].ToString().Trim(),
                                ImportReceiptList7);
                            }
                            string ImportReceiptList8 = item.ImportReceiptList8.Trim().ToLower().Equals("null") ? "" : item.ImportReceiptList8.Trim();
                            if (!dbList.Rows[i]["TrancNo"].ToString().Trim().Equals(ImportReceiptList8))
                            {
                                sqlUpdateValues += string.Format(",TrancNo = '{0}'", SqlText(ImportReceiptList8));
                                logContent += string.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                "快递单号",
                                dbList.Rows[i]["TrancNo"].ToString().Trim(),
                                ImportReceiptList8);
                            }
                            string ImportReceiptList9 = item.ImportReceiptList9.Trim().ToLower().Equals("null") ? "" : item.ImportReceiptList9.Trim();
                            if (!dbList.Rows[i]["remark"].ToString().Trim().Equals(ImportReceiptList9))
                            {
                                sqlUpdateValues += string.Format(",remark = '{0}'", SqlText(ImportReceiptList9));
                                logContent += string.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                "备注",
                                dbList.Rows[i]["remark"].ToString().Trim(),
                                ImportReceiptList9);
                            }
                            string ImportReceiptList10 = item.ImportReceiptList10.Trim().ToLower().Equals("null") ? "" : item.ImportReceiptList10.Trim();
                            // The change test uses the posted display name, but this branch writes
                            // the current session user's id while the log line records the posted
                            // value.
                            if (!dbList.Rows[i]["MODIFIEDUSER"].ToString().Trim().Equals(ImportReceiptList10))
                            {
                                sqlUpdateValues += string.Format(",MODIFIEDUSER = '{0}'", SqlText(strUserID));
                                logContent += string.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                "录入人",
                                dbList.Rows[i]["MODIFIEDUSER"].ToString().Trim(),
                                ImportReceiptList10);
                            }
                            string ImportReceiptList11 = item.ImportReceiptList11.ToString().Trim().ToLower().Equals("null") ? "" : item.ImportReceiptList11.ToString().Trim();
                            if (!dbList.Rows[i]["MODIFIEDTIME"].ToString().Trim().Equals(ImportReceiptList11))
                            {
                                // MODIFIEDTIME takes the posted value as text, not the server
                                // time.
                                sqlUpdateValues += string.Format(",MODIFIEDTIME = '{0}'", SqlText(ImportReceiptList11));
                                logContent += string.Format(Log.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                "录入时间",
                                dbList.Rows[i]["MODIFIEDTIME"].ToString().Trim(),
                                ImportReceiptList11);
                            }

                            // Non-empty log text marks a row with at least one change. The SET
                            // list starts with a comma, which is removed before it is used:
                            // ",Receiptno = 'A1',remark = ''" becomes "Receiptno = 'A1',remark =
                            // ''".
                            if (logContent.Trim().Length > 1)
                            {
                                if (sqlUpdateValues.Trim().StartsWith(","))
                                {
                                    sqlUpdateValues = sqlUpdateValues.Trim().Substring(1);
                                }
                                // The Id is the posted ImportReceiptList1 text. It has already
                                // matched a stored Id above, so it is placed into the statement
                                // unquoted.
                                string sqlUpdateStr = string.Format("UPDATE {0} SET {1} WHERE Id = {2}",
                                "Import_receipt",
                                sqlUpdateValues,
                                item.ImportReceiptList1.ToString().Trim());
                                sqlArray.Add(sqlUpdateStr);
                                sqlLogArray.Add(string.Format("更新账户标识 {0} {1}",
                                item.ImportReceiptList1.ToString().Trim(),
                                logContent));
                            }
                            updateList.Remove(item);
                            break;
                        }
                    }
                }
                if (sqlArray.Count > 0)
                {
                    // All collected updates are passed to UpdateFromGrid together, after the whole
                    // comparison has finished.
                    int iResults = receiptListDA.UpdateFromGrid(sqlArray);
                    if (iResults == 1) //*sql语句执行成功
                    {
                        //* 数据更新操作成功
                    }
                }

                // Posted rows that matched no stored Id count as new and are inserted with type 1.
                if (updateList.Count > 0)
                {
                    InsertImportReceiptList(updateList, 1);
                }
                // Clearing both copies makes the page render an empty field, so the saved rows are
                // not posted again by the next postback.
                recvJSON = "";
                recvContainer.Value = "";
            }
            else
            {
                recvJSON = "";
                recvContainer.Value = "";
            }
        }

        /// <summary>
        /// 更新插入处理
        /// </summary>
        /// <param name="ImportReceiptListEntities">插入数据</param>
        /// <param name="iType">更新1，新建2</param>
        public void InsertImportReceiptList(List<JsonImportReceiptListEntity> ImportReceiptListEntities, int iType)
        {
            // Builds one INSERT per entity and sends them all to InsertFromGrid in a single call;
            // an empty list produces no call.
            ArrayList insertSqlList = new ArrayList();
            ImportReceiptListDA receiptListDA = new ImportReceiptListDA();
            foreach (JsonImportReceiptListEntity item in ImportReceiptListEntities)
            {
                // Column names and values are built side by side. Each value starts with a comma
                // while the key list starts without one, so only the value list actually loses a
                // leading comma below. For example, keys begin RECEIPTTYPE,Receiptno while values
                // begin ,'T',''.
                string insertKeys = "";
                string insertValues = "";
                string strSql = "";
                insertKeys += "RECEIPTTYPE";
                // Here the posted word null becomes empty only when it is lower case, since no
                // ToLower is applied before the comparison.
                insertValues += string.Format(",'{0}'", SqlText(item.ImportReceiptList2.Trim().Equals("null") ? "" : item.ImportReceiptList2.Trim()));
                insertKeys += ",Receiptno";
                insertValues += string.Format(",'{0}'", SqlText(item.ImportReceiptList3.Trim().Equals("null") ? "" : item.ImportReceiptList3.Trim()));
                insertKeys += ",RECEIPTSTATE";
                insertValues += string.Format(",'{0}'", SqlText(item.ImportReceiptList4.Trim().Equals("null") ? "" : item.ImportReceiptList4.Trim()));
                string ImportReceiptList5 = item.ImportReceiptList5.ToString().Trim().Equals("null") ? "null" : item.ImportReceiptList5.ToString().Trim();
                // A date column is added only when a value was posted, so a null or empty date
                // leaves that column out of the INSERT.
                if (!ImportReceiptList5.Trim().Equals("null") && !ImportReceiptList5.Trim().Equals(""))
                {
                    insertKeys += ",Send_date";
                    insertValues += string.Format(",'{0}'", SqlText(item.ImportReceiptList5.ToString().Trim()));
                }
                string ImportReceiptList6 = item.ImportReceiptList6.ToString().Trim().Equals("null") ? "null" : item.ImportReceiptList6.ToString().Trim();
                if (!ImportReceiptList6.Trim().Equals("null") && !ImportReceiptList6.Trim().Equals(""))
                {
                    insertKeys += ",Receive_date";
                    insertValues += string.Format(",'{0}'", SqlText(item.ImportReceiptList6.ToString().Trim()));
                }
                insertKeys += ",Trancer";
                insertValues += string.Format(",'{0}'", SqlText(item.ImportReceiptList7.Trim().Equals("null") ? "" : item.ImportReceiptList7.Trim()));
                insertKeys += ",TrancNo";
                insertValues += string.Format(",'{0}'", SqlText(item.ImportReceiptList8.Trim().Equals("null") ? "" : item.ImportReceiptList8.Trim()));
                insertKeys += ",remark";
                insertValues += string.Format(",'{0}'", SqlText(item.ImportReceiptList9.Trim().Equals("null") ? "" : item.ImportReceiptList9.Trim()));
                // Creator and modifier are both the session user, and both times come from
                // getdate() on the database server.
                insertKeys += ",CREATEUSER";
                insertValues += string.Format(",'{0}'", SqlText(strUserID.Trim()));
                insertKeys += ",CREATETIME";
                insertValues += ",getdate()";
                insertKeys += ",MODIFIEDUSER";
                insertValues += string.Format(",'{0}'", SqlText(strUserID.Trim()));
                insertKeys += ",MODIFIEDTIME";
                insertValues += ",getdate()";
                // BSNO and ContractNo both receive the bill id from the query string. CORPID
                // receives the session company id, which string.Format turns into '' when the
                // session held no COMPANYID.
                insertKeys += ",BSNO";
                insertValues += string.Format(",'{0}'", SqlText(strBSNO));
                insertKeys += ",CORPID";
                insertValues += string.Format(",'{0}'", SqlText(strCompanyID));
                insertKeys += ",ContractNo";
                insertValues += string.Format(",'{0}'", SqlText(strBSNO));
            
                if (!insertKeys.Trim().Equals("") && !insertValues.Trim().Equals(""))
                {
                    if (insertKeys.Trim().StartsWith(","))
                    {
                        insertKeys = insertKeys.Trim().Substring(1);
                    }
                    if (insertValues.Trim().StartsWith(","))
                    {
                        insertValues = insertValues.Trim().Substring(1);
                    }
                    strSql = string.Format("INSERT INTO {0} ({1}) VALUES({2})", "Import_receipt", insertKeys, insertValues);
                    insertSqlList.Add(strSql);
                }
            }
            if (insertSqlList.Count > 0)
            {
                int rowCount = receiptListDA.InsertFromGrid(insertSqlList);
            }
        }

        /// <summary>
        /// 得到Post过来的值
        /// </summary>
        /// <param name="tempValue">Post的参数值</param>
        /// <returns>Grid请求参数</returns>
        public JsonImportReceiptListGroupEntity GetPostEntity(string tempValue)
        {
            // The deserialized object is cast to the group type, so JSON that yields any other
            // type throws InvalidCastException here.
            JsonImportReceiptListGroupEntity jsonImportReceiptListGroupEntity = (JsonImportReceiptListGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            return jsonImportReceiptListGroupEntity;
        }

        /// <summary>
        /// SQL字符串值转义
        /// </summary>
        /// <param name="value">字符串值</param>
        /// <returns>转义后的值</returns>
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value fits inside a quoted SQL literal, for example
            // it's becomes it''s; null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
