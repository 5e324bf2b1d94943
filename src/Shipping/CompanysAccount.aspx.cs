/*
 * Saves bank account rows for one link record from JSON that client script posts in a hidden
 * field. Page_Load requires a session user and an id in the query string, then passes any posted
 * JSON to SaveRecvAccount. That method loads the sys_bank rows sharing the first entry's LINKID
 * and matches posted entries to rows by GID. For changed fields it queues UPDATE statements and
 * log text. Entries left unmatched are passed to InsertAccount, which writes them as new rows, and
 * both batches run as SQL strings built with quote escaping.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using CalbeRo.EntityDA;
using System.Data;
using JsonHelper;
using CalbeRo.Models;
using CalbeRo.Log;

namespace CalbeRo.Shipping
{
    public partial class CompanysAccount : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the JSON read from recvContainer on this request; cleared once it has been
        /// handled.
        /// </summary>
        private string recvJSON; 
        private string strSeaBSNO; 
        public string strUserID;
       
        protected void Page_Load(object sender, EventArgs e)
        {
             if (Session["USERID"] != null)
            {
                 strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // Read on every request; an empty value means there is nothing to save.
            recvJSON = "";
            recvJSON = recvContainer.Value.Trim();

            // Without an id the response is just -1 and Response.End stops the request.
            if (Request.QueryString["id"] != null)
            {
                strSeaBSNO = Request.QueryString["id"].ToString().Trim();
                // The id is written back into a hidden field so client script keeps it across
                // postbacks.
                dvOrderNumVal.Value = Request.QueryString["id"].ToString().Trim();
                if (!recvJSON.Trim().Equals(""))
                {
                    JsonAccountGroupEntity tempGroupEntity = GetPostEntity(recvJSON);
                    List<JsonAccountEntity> tempRecvEntities = new List<JsonAccountEntity>();
                    tempRecvEntities = tempGroupEntity.JsonAccountEntities;
                    SaveRecvAccount(tempGroupEntity);

                    recvJSON = "";
                }
            }
            else
            {
                Response.Write("-1");
                Response.End();
            }
        }

        /// <summary>
        /// A null group, or one with no entries, saves nothing. An empty list returns before the
        /// hidden field is cleared at the end.
        /// </summary>
        private void SaveRecvAccount(JsonAccountGroupEntity tempGroupEntity)
        {
            if (tempGroupEntity != null)
            {
                List<JsonAccountEntity> tempRecvEntities = new List<JsonAccountEntity>();
                tempRecvEntities = tempGroupEntity.JsonAccountEntities;


                AccountDA tempBSAFeeDA = new AccountDA();
                DataTable tempBSAFeeDT = new DataTable();

                string tempSql = "";
                string tempLinkID;
                if (tempGroupEntity.JsonAccountEntities.Count > 0)
                {
                    // Account9 carries the link id, and only the first entry's value is used.
                    // Entries are therefore matched only against rows of that one link.
                    tempLinkID = tempGroupEntity.JsonAccountEntities[0].Account9.Trim();
                    tempSql = " SELECT GID,LINKID,CODENAME,CURRENCY,BANKNAME,ACCOUNT,SubjectCode,FINANCESOFTCODE,REMARK,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME  FROM sys_bank WHERE 1=1 AND LINKID = '" + EscapeSqlValue(tempLinkID) + "'";
                }
                else
                {
                    return;
                }

                tempBSAFeeDT = tempBSAFeeDA.GetExcuteSql(tempSql).Tables[0];

                ArrayList tempUpdateSQL2 = new ArrayList();
                ArrayList arrLog_Update = new ArrayList();//记录更新日志

                Logger i_Log = Logger.Instance;
                // For each stored row, the posted entry whose Account1 equals the row's GID is the
                // one compared field by field.
                for (int i = 0; i < tempBSAFeeDT.Rows.Count; i++)
                {
                    foreach (JsonAccountEntity item in tempRecvEntities)
                    {
                        if (tempBSAFeeDT.Rows[i]["GID"].ToString().Trim().Equals(item.Account1.Trim()))
                        {//存在数据更新                             
                            string tempSubSql2 = "";
                            string tempLogContent = "";
                            LogEntity tempLogEntity = new LogEntity();
                            #region 设置SQL
                            // Posted text null, in any letter case, counts as empty, so NULL
                            // compares equal to an empty stored value.
                            string tempCodeName = item.Account2.Trim().ToLower().Equals("null") ? "" : item.Account2.Trim();
                            if (!tempBSAFeeDT.Rows[i]["CODENAME"].ToString().Trim().Equals(tempCodeName))//代码
                            {
                                // Only this first clause has no leading comma. If CODENAME is
                                // unchanged, the first clause added starts with a comma, which is
                                // stripped before the UPDATE is built.
                                tempSubSql2 += string.Format(" CODENAME = '{0}'", EscapeSqlValue(tempCodeName));
                                tempLogContent += string.Format(i_Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "账户代码", tempBSAFeeDT.Rows[i]["CODENAME"].ToString().Trim(), tempCodeName);
                            }

                            string tempCurrency = item.Account3.Trim().ToLower().Equals("null") ? "" : item.Account3.Trim();
                            if (!tempBSAFeeDT.Rows[i]["CURRENCY"].ToString().Trim().Equals(tempCurrency))//名称
                            {
                                tempSubSql2 += string.Format(",CURRENCY = '{0}'", EscapeSqlValue(tempCurrency));
                                tempLogContent += string.Format(i_Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "账户名称", tempBSAFeeDT.Rows[i]["CURRENCY"].ToString().Trim(), tempCurrency);
                            }

                            string tempBankName = item.Account4.Trim().ToLower().Equals("null") ? "" : item.Account4.Trim();
                            if (!tempBSAFeeDT.Rows[i]["BANKNAME"].ToString().Trim().Equals(tempBankName))//账户经理
                            {
                                tempSubSql2 += string.Format(",BANKNAME = '{0}'", EscapeSqlValue(tempBankName));
                                tempLogContent += string.Format(i_Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "账户经理", tempBSAFeeDT.Rows[i]["BANKNAME"].ToString().Trim(), tempBankName);
                            }

                            string tempAccount = item.Account5.Trim().ToLower().Equals("null") ? "" : item.Account5.Trim();
                            if (!tempBSAFeeDT.Rows[i]["ACCOUNT"].ToString().Trim().Equals(tempAccount))//账户副经理
                            {
                                tempSubSql2 += string.Format(",ACCOUNT = '{0}'", EscapeSqlValue(tempAccount));
                                tempLogContent += string.Format(i_Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "账户副经理", tempBSAFeeDT.Rows[i]["ACCOUNT"].ToString().Trim(), tempAccount);
                            }

                            string tempSubjectCode = item.Account6.Trim().ToLower().Equals("null") ? "" : item.Account6.Trim();
                            if (!tempBSAFeeDT.Rows[i]["SubjectCode"].ToString().Trim().Equals(tempSubjectCode))//科目代码
                            {
                                tempSubSql2 += string.Format(",SubjectCode = '{0}'", EscapeSqlValue(tempSubjectCode));
                                tempLogContent += string.Format(i_Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "科目代码", tempBSAFeeDT.Rows[i]["SubjectCode"].ToString().Trim(), tempSubjectCode);
                            }

                            string tempFinanceCode = item.Account7.Trim().ToLower().Equals("null") ? "" : item.Account7.Trim();
                            if (!tempBSAFeeDT.Rows[i]["FINANCESOFTCODE"].ToString().Trim().Equals(tempFinanceCode))//财务软件代码
                            {
                                tempSubSql2 += string.Format(",FINANCESOFTCODE = '{0}'", EscapeSqlValue(tempFinanceCode));
                                tempLogContent += string.Format(i_Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "财务软件代码", tempBSAFeeDT.Rows[i]["FINANCESOFTCODE"].ToString().Trim(), tempFinanceCode);
                            }

                            string tempRemark = item.Account8.Trim().ToLower().Equals("null") ? "" : item.Account8.Trim();
                            if (!tempBSAFeeDT.Rows[i]["REMARK"].ToString().Trim().Equals(tempRemark))//备注
                            {
                                tempSubSql2 += string.Format(",REMARK = '{0}'", EscapeSqlValue(tempRemark));
                                tempLogContent += string.Format(i_Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "备注", tempBSAFeeDT.Rows[i]["REMARK"].ToString().Trim(), tempRemark);
                            }

                            string tempModifiedUser = strUserID.Trim().Equals("") ? "" : strUserID.Trim();
                            if (!tempBSAFeeDT.Rows[i]["MODIFIEDUSER"].ToString().Trim().Equals(tempModifiedUser))//最后一次更新人 
                            {
                                tempSubSql2 += string.Format(",MODIFIEDUSER = '{0}'", EscapeSqlValue(tempModifiedUser));
                                tempLogContent += string.Format(i_Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "最后一次更新操作人GID", tempBSAFeeDT.Rows[i]["MODIFIEDUSER"].ToString().Trim(), tempModifiedUser);
                            }

                            // The stored time's text is compared with the literal GETDATE(). When
                            // they differ, the function is written unquoted so the database server
                            // sets the modification time.
                            string tempModifiedTime = "GETDATE()";
                            if (!tempBSAFeeDT.Rows[i]["MODIFIEDTIME"].ToString().Trim().Equals(tempModifiedTime))//最后一次更新时间
                            {
                                tempSubSql2 += string.Format(",MODIFIEDTIME = {0}", tempModifiedTime);
                                tempLogContent += string.Format(i_Log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "最后一次更新操作时间", tempBSAFeeDT.Rows[i]["MODIFIEDTIME"].ToString().Trim(), tempModifiedTime);
                            }
                            #endregion

                            // An UPDATE is queued only when some field produced log text.
                            if (tempLogContent.Trim().Length > 1)
                            {
                                // E.g. ",CURRENCY = 'USD',REMARK = 'x'" becomes "CURRENCY =
                                // 'USD',REMARK = 'x'".
                                if (tempSubSql2.Trim().StartsWith(","))
                                {
                                    tempSubSql2 = tempSubSql2.Trim().Substring(1);
                                }
                                string tempSql2 = string.Format("UPDATE {0} SET {1} WHERE GID = '{2}'", "sys_bank", tempSubSql2, EscapeSqlValue(item.Account1.Trim()));
                                tempUpdateSQL2.Add(tempSql2);

                                arrLog_Update.Add(string.Format("更新账户标识 {0} {1}", item.Account1.Trim(), tempLogContent));
                            }
                            // Matched entries leave the list, so only unmatched entries reach
                            // InsertAccount. The break is required because the list was just
                            // changed while the foreach over it was running.
                            tempRecvEntities.Remove(item);
                            break;
                        }
                    }
                }

          

                if (tempUpdateSQL2.Count > 0)
                {
                    // All queued updates are sent together in one call.
                    int temp = tempBSAFeeDA.UpdateAccountFromGrid(tempUpdateSQL2);
                    if (temp == 1)
                    {
                    }
                }

                if (tempRecvEntities.Count > 0)
                {
                    InsertAccount(tempRecvEntities, 1);
                }

                // Clearing both the field and the variable stops a later postback from submitting
                // the same JSON again.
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
        /// Builds one INSERT per entry, pairing each column name with its value in the same order.
        /// Account1 supplies the new row's GID and Account9 its LINKID, and the session user is
        /// stored as both creator and modifier.
        /// </summary>
        public void InsertAccount(List<JsonAccountEntity> AccountEntities, int iType)
        {
           ArrayList tempInsertSQLs = new ArrayList();
            AccountDA tempBSAFeeDA = new AccountDA();
            foreach (var item in AccountEntities)
            {
                string tempInsertName, tempInsertVal, tempSQL;

                tempInsertName = "";
                tempInsertVal = "";
                tempSQL = "";

                tempInsertName += "GID";
                // Only the exact lowercase text null is mapped to empty here, unlike the
                // case-insensitive check in SaveRecvAccount.
                tempInsertVal += string.Format("'{0}'", EscapeSqlValue(item.Account1.Trim().Equals("null") ? "" : item.Account1.Trim()));

                tempInsertName += ",CODENAME";
                tempInsertVal += string.Format(",'{0}'", EscapeSqlValue(item.Account2.Trim().Equals("null") ? "" : item.Account2.Trim()));

                tempInsertName += ",CURRENCY";
                tempInsertVal += string.Format(",'{0}'", EscapeSqlValue(item.Account3.Trim().Equals("null") ? "" : item.Account3.Trim()));

      
                tempInsertName += ",BANKNAME";
                tempInsertVal += string.Format(",'{0}'", EscapeSqlValue(item.Account4.Trim().Equals("null") ? "" : item.Account4.Trim()));

      
                tempInsertName += ",ACCOUNT";
                tempInsertVal += string.Format(",'{0}'", EscapeSqlValue(item.Account5.Trim().Equals("null") ? "" : item.Account5.Trim()));

               
                tempInsertName += ",SubjectCode";
                tempInsertVal += string.Format(",'{0}'", EscapeSqlValue(item.Account6.Trim().Equals("null") ? "" : item.Account6.Trim()));

           
                tempInsertName += ",FINANCESOFTCODE";
                tempInsertVal += string.Format(",'{0}'", EscapeSqlValue(item.Account7.Trim().Equals("null") ? "" : item.Account7.Trim()));

                
                tempInsertName += ",REMARK";
                tempInsertVal += string.Format(",'{0}'", EscapeSqlValue(item.Account8.Trim().Equals("null") ? "" : item.Account8.Trim()));


                tempInsertName += ",LINKID";
                tempInsertVal += string.Format(",'{0}'", EscapeSqlValue(item.Account9));

                tempInsertName += ",CREATEUSER";
                tempInsertVal += string.Format(",'{0}'", EscapeSqlValue(strUserID.Trim()));
                tempInsertName += ",MODIFIEDUSER";
                tempInsertVal += string.Format(",'{0}'", EscapeSqlValue(strUserID.Trim()));


                // Both lists always begin with GID, so they are never empty and never start with a
                // comma, and these checks leave them as they are.
                if (!tempInsertName.Trim().Equals("") && !tempInsertVal.Trim().Equals(""))
                {
                    if (tempInsertName.Trim().StartsWith(","))
                    {
                        tempInsertName = tempInsertName.Trim().Substring(1);
                    }
                    if (tempInsertVal.Trim().StartsWith(","))
                    {
                        tempInsertVal = tempInsertVal.Trim().Substring(1);
                    }

                    tempSQL = string.Format("INSERT INTO {0} ({1}) VALUES({2})", "sys_bank", tempInsertName, tempInsertVal);
                    tempInsertSQLs.Add(tempSQL);
                }
            }

            if (tempInsertSQLs.Count > 0)
            {
                // Statements are sent as one batch only when at least one was built.
                int temp = tempBSAFeeDA.InsertAccountFromGrid(tempInsertSQLs);
            }
        }

        //转义SQL字符串中的单引号
        private static string EscapeSqlValue(string tempValue)
        {
            // Doubles each single quote so a value stays inside its quoted SQL literal, e.g.
            // O'Neil becomes O''Neil. A null value is returned unchanged, and string.Format then
            // writes it as an empty string.
            return tempValue == null ? null : tempValue.Replace("'", "''");
        }

        //解析JSON
        public JsonAccountGroupEntity GetPostEntity(string tempValue)
        {
            // Parse or cast failures are not caught here and pass up to Page_Load.
            JsonAccountGroupEntity tempEntity = (JsonAccountGroupEntity)JSON.Instance.ToObject(tempValue);
            return tempEntity;
        }
    }
}
