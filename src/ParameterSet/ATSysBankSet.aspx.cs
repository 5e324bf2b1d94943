/*
 * Saves finance software codes for bank accounts edited in a grid. The browser posts JSON into the
 * hidden recvContainer field; Page_Load parses it, and SaveRecvSysBank compares each posted
 * account with the sys_bank table. Only accounts whose code differs produce an UPDATE statement,
 * and all statements go to the account data layer in a single call. Requests without USERID in
 * session are transferred to an error page before any parsing.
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
using CalbeRo.Log;

namespace CalbeRo.ParameterSet
{
    public partial class ATSysBankSet : System.Web.UI.Page
    {
        #region
        private RangeDA RangeDA = new RangeDA();
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// Holds the posted JSON for the current request only. It is reset after each step, so an
        /// empty value means there is nothing to save.
        /// </summary>
        private string recvJSON = "";
        #endregion
        public string strUserID;
        //页面加载
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx"); return;
            }
            recvJSON = "";
            // Only a non-empty hidden field triggers a save; a GET or an empty postback goes
            // straight past.
            recvJSON = recvContainer.Value.Trim();
            if (!recvJSON.Trim().Equals(""))
            {
                JsonSysBankGroupEntity aJsonSysBankGroupEntity = GetPostEntity(recvJSON);
                List<JsonSysBankEntity> sysBankList = new List<JsonSysBankEntity>();
                sysBankList = aJsonSysBankGroupEntity.JsonSysBankEntities;
                SaveRecvSysBank(aJsonSysBankGroupEntity);
                recvJSON = "";
            }
        }
        #region
        /// <summary>
        /// 收款处理
        /// </summary>
        /// <param name="tempGroupEntity"></param>
        private void SaveRecvSysBank(JsonSysBankGroupEntity tempGroupEntity)
        {
            if (tempGroupEntity != null)
            {
                List<JsonSysBankEntity> sysBankList = new List<JsonSysBankEntity>();
                sysBankList = tempGroupEntity.JsonSysBankEntities;
                AccountDA aAccountDA = new AccountDA();
                DataTable bankTable = new DataTable();
                string sqlw = "";
                // With no posted entries the method returns here before touching the database, and
                // on this path recvContainer is left as it was.
                if (tempGroupEntity.JsonSysBankEntities.Count > 0)
                {
                    sqlw = "SELECT GID,[NAME]=(select [NAME] from [company] where GID=sys_bank.LINKID and ISDELETED=0),BANKNAME,ACCOUNT,CURRENCY,FINANCESOFTCODE FROM sys_bank order by [NAME],BANKNAME";
                }
                else
                {
                    return;
                }
                bankTable = aAccountDA.GetExcuteSql(sqlw).Tables[0];
                ArrayList finishArraySql = new ArrayList();
                ArrayList logEntitys = new ArrayList();
                Logger aLogger = Logger.Instance;
                // The outer loop walks every stored account, and the inner loop finds the posted
                // entry whose SysBank1 equals that account's GID. Posted entries with a GID not in
                // the table never match and are dropped silently.
                for (int i = 0; i < bankTable.Rows.Count; i++)
                {
                    foreach (JsonSysBankEntity arItem in sysBankList)
                    {
                        if (bankTable.Rows[i]["GID"].ToString().Trim().Equals(arItem.SysBank1.Trim()))
                        {
                            string columnModify = "";
                            string logInfo = "";
                            LogEntity aLogEntity = new LogEntity();
                            // The client text "null", in any letter case, counts as empty. A
                            // posted "NULL" against a DBNull column, which prints as "", therefore
                            // produces no change.
                            string strSysbank6 = arItem.SysBank6.Trim().ToLower().Equals("null") ? "" : arItem.SysBank6.Trim();
                            if (!bankTable.Rows[i]["FINANCESOFTCODE"].ToString().Trim().Equals(strSysbank6))
                            {
                                // Example: stored "1002" and posted "1003" give ",FINANCESOFTCODE
                                // = '1003'". After the leading comma is stripped, this becomes
                                // "UPDATE sys_bank SET FINANCESOFTCODE = '1003' WHERE GID = '…'".
                                // Single quotes are doubled so the value stays inside its SQL
                                // literal.
                                columnModify += string.Format(",FINANCESOFTCODE = '{0}'", strSysbank6.Replace("'", "''"));
                                logInfo += string.Format(aLogger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "财务软件代码", bankTable.Rows[i]["FINANCESOFTCODE"].ToString().Trim(), strSysbank6);
                            }
                            if (logInfo.Trim().Length > 1)
                            {
                                if (columnModify.Trim().StartsWith(","))
                                {
                                    columnModify = columnModify.Trim().Substring(1);
                                }
                                string tempSql = string.Format("UPDATE {0} SET {1} WHERE GID = '{2}'", "sys_bank",  columnModify, arItem.SysBank1.Trim().Replace("'", "''"));
                                finishArraySql.Add(tempSql);
                                logEntitys.Add(string.Format("更新账户标识 {0} {1}",  arItem.SysBank1.Trim(), logInfo));
                            }
                            // Removing the matched item inside the foreach works only because
                            // break follows at once. It also shrinks the list, so later rows
                            // search fewer entries.
                            sysBankList.Remove(arItem);
                            break;
                        }
                    }
                }
                if (finishArraySql.Count > 0)
                {
                    int executeResult1 = aAccountDA.UpdateAccountFromGrid(finishArraySql);
                }
                recvJSON = "";
                // Emptying the hidden field stops the same JSON from being saved again on the next
                // postback.
                recvContainer.Value = "";
            }
            else
            {
                recvJSON = "";
                recvContainer.Value = "";
            }
        }
        #endregion
        #region
        /// <summary>
        /// 映射返回的JSON
        /// </summary>
        /// <param name="tempValue">JSON</param>
        /// <returns>实体类</returns>
        public JsonSysBankGroupEntity GetPostEntity(string tempValue)
        {
            // The cast expects the parser to return a JsonSysBankGroupEntity; a non-null object of
            // any other type throws InvalidCastException here.
            JsonSysBankGroupEntity aJsonSysBankGroupEntity = (JsonSysBankGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            return aJsonSysBankGroupEntity;
        }
        #endregion
    }
}
