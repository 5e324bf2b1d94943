/*
 * Receives client edits to customer finance codes through a hidden field and writes the changed
 * ones to info_client. Each load requires a logged-in session and copies the ISFINANCESOFTCODE
 * query value into a hidden field. If recvContainer holds JSON, the page deserializes it with
 * GetPostEntity and passes the batch to SaveRecvCRMClient. That method compares each posted row
 * with the stored row by GID, builds one UPDATE per changed client and sends them all in one call.
 * It then empties the hidden field so the batch is not applied twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using CalbeRo.EntityDA;
using System.Data.SqlClient;
using System.Data.OleDb;
using CalbeRo.Models;
using JsonHelper;
using CalbeRo.Log;

namespace CalbeRo.ParameterSet
{
    public partial class CRMClient : System.Web.UI.Page
    {
        public string strUserID;
        private RangeDA RangeDA = new RangeDA();
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        private String recvJSON;
        /// <summary>
        /// The JSON check sits outside the IsPostBack test, so any request that arrives with a
        /// filled recvContainer is saved.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                this.strUserID = this.Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without USERID in the session, the request is handed to the error page and
                // nothing below runs.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // Both branches set the hidden field, so a missing query value becomes an empty string
            // rather than an absent value.
            if (Request.QueryString["ISFINANCESOFTCODE"] != null)
            {
                this.ISFINANCESOFTCODE.Value = Request.QueryString["ISFINANCESOFTCODE"].ToString().Trim();
            }
            else
            {
                this.ISFINANCESOFTCODE.Value = "";
            }


            recvJSON = "";
            recvJSON = this.recvContainer.Value.Trim();
            if (!IsPostBack)
            { }
            if (!recvJSON.Trim().Equals(""))
            {
                JsonCRMClientGroupEntity tempGroupEntity = GetPostEntity(recvJSON);
                List<JsonCRMClientEntity> tempJsonCRMClientEntities = new List<JsonCRMClientEntity>();
                tempJsonCRMClientEntities = tempGroupEntity.JsonCRMClientEntities;
                SaveRecvCRMClient(tempGroupEntity);
                recvJSON = "";
            }

        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal; for example,
        /// O'Neil becomes O''Neil. Null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 批量更新客户信息
        /// </summary>
        /// <param name="tempGroupEntity"></param>
        private void SaveRecvCRMClient(JsonCRMClientGroupEntity tempGroupEntity)
        {
            if (tempGroupEntity != null)
            {
                List<JsonCRMClientEntity> tempJsonPriceLandEntities = new List<JsonCRMClientEntity>();
                tempJsonPriceLandEntities = tempGroupEntity.JsonCRMClientEntities;
                CRMClientDA cRMClientDa = new CRMClientDA();
                DataTable tempDataTable = new DataTable();
                string sqlStr = "";
                // An empty batch returns here, before recvContainer is cleared at the end of the
                // method.
                if (tempGroupEntity.JsonCRMClientEntities.Count > 0)
                {
                    sqlStr = " SELECT GID,CODENAME,SHORTNAME,DESCRIPTION,FARCODE,FAPCODE FROM info_client order by SHORTNAME";
                }
                else
                {
                    return;
                }
                // All clients are read once, and the posted rows are matched against them in
                // memory instead of with one query per row.
                tempDataTable = cRMClientDa.GetExcuteSql(sqlStr).Tables[0];
                ArrayList tempsqlStrArrayList = new ArrayList();
                ArrayList tempLogArrayList = new ArrayList();
                Logger mylogger = Logger.Instance;
                for (int i = 0; i < tempDataTable.Rows.Count; i++)
                {
                    foreach (JsonCRMClientEntity tempJsonCRMClientEntity in tempJsonPriceLandEntities)
                    {
                        // Matching is by exact trimmed GID against CRMClient1; posted rows whose
                        // GID is not in the table produce no SQL.
                        if (tempDataTable.Rows[i]["GID"].ToString().Trim().Equals
                            (tempJsonCRMClientEntity.CRMClient1.Trim()))
                        {
                            string tempsqlStr = "";
                            string tempstrLogContent = "";
                            LogEntity tempLogEntity = new LogEntity();

                            // A posted text of "null" in any letter case is treated as an empty
                            // code, so "NULL" and an empty value compare and store the same.
                            string tempFARCODE = tempJsonCRMClientEntity.CRMClient5.Trim().ToLower().Equals("null") ? "" : tempJsonCRMClientEntity.CRMClient5.Trim();
                            if (!tempDataTable.Rows[i]["FARCODE"].ToString().Trim().Equals
                                (tempFARCODE))
                            {
                                tempsqlStr = tempsqlStr + string.Format(",FARCODE = '{0}'", SqlText(tempFARCODE));
                                tempstrLogContent = tempstrLogContent + string.Format(
                                    mylogger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "财务应收帐款代码", tempDataTable.Rows[i]["FARCODE"].ToString().Trim(), tempFARCODE);
                            }
                            string tempFAPCODE = tempJsonCRMClientEntity.CRMClient6.Trim().ToLower().Equals("null") ? "" : tempJsonCRMClientEntity.CRMClient6.Trim();
                            if (!tempDataTable.Rows[i]["FAPCODE"].ToString().Trim().Equals
                                (tempFAPCODE))
                            {
                                tempsqlStr = tempsqlStr + string.Format(",FAPCODE = '{0}'", SqlText(tempFAPCODE));
                                tempstrLogContent = tempstrLogContent + string.Format(
                                    mylogger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "财务应付帐款代码", tempDataTable.Rows[i]["FAPCODE"].ToString().Trim(), tempFAPCODE);
                            }

                            // A log fragment is added only when a field changed, so non-empty log
                            // text means the SET list has at least one column.
                            if (tempstrLogContent.Trim().Length > 1)
                            {
                                // Each piece is appended with a leading comma. With both codes
                                // changed, the text starts ",FARCODE = ...,FAPCODE = ..." and
                                // dropping the first comma leaves a valid SET list.
                                if (tempsqlStr.Trim().StartsWith(","))
                                {
                                    tempsqlStr = tempsqlStr.Trim().Substring(1);  //把开头的“,”去掉
                                }
                                string sqlStr1 = string.Format(@"UPDATE {0} SET {1} WHERE GID = '{2}'",
                                    "info_client", tempsqlStr, SqlText(tempJsonCRMClientEntity.CRMClient1.Trim()));
                                tempsqlStrArrayList.Add(sqlStr1);
                                tempLogArrayList.Add(string.Format("更新账户标识 {0} {1}", tempJsonCRMClientEntity.CRMClient1.Trim(),
                                    tempstrLogContent));
                            }
                            // The matched entity is removed so later table rows do not search it
                            // again. The break right after leaves the foreach before its
                            // enumerator can detect the change to the list and throw.
                            tempJsonPriceLandEntities.Remove(tempJsonCRMClientEntity);
                            break;
                        }
                    }

                }
                // The UPDATE statements go to UpdateCRMClientFromGrid together, and only when at
                // least one client changed.
                if (tempsqlStrArrayList.Count > 0)
                {
                    int tempInt = cRMClientDa.UpdateCRMClientFromGrid(tempsqlStrArrayList);
                    if (tempInt == 1)
                    {
                    }
                }
                // Clearing both the field and the hidden control keeps a later postback from
                // resending the same batch.
                this.recvJSON = "";
                this.recvContainer.Value = "";
            }
            else
            {
                this.recvJSON = "";
                this.recvContainer.Value = "";
            }
        }


        public JsonCRMClientGroupEntity GetPostEntity(string tempValue)
        {
            // JSON.Instance.ToObject returns an object that is cast here; a payload that does not
            // deserialize to JsonCRMClientGroupEntity makes the cast throw InvalidCastException.
            JsonCRMClientGroupEntity tempGroupEntity = (JsonCRMClientGroupEntity)JSON.Instance.ToObject(tempValue);
            return tempGroupEntity;
        }
    }
}
