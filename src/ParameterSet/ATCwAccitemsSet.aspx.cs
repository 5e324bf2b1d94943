/*
 * Saves an edited grid of cw_accitems rows that the browser posts as JSON in the recvContainer
 * hidden field. Page_Load requires a USERID in session, reads the field and hands the parsed group
 * to SaveRecvATCwAccitemsSet. That method loads every existing row, compares each posted entity
 * with the row of the same GID, and batches one UPDATE per changed row. Posted entities that
 * matched a row are removed from the group's list as they are handled, so whatever remains
 * afterwards is treated as new and passed to InsertATCwAccitemsSet. The hidden field is cleared
 * once saving ends, so a later postback does not resubmit the same JSON.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.Models;
using CalbeRo.EntityDA;


namespace CalbeRo.ParameterSet
{
    public partial class ATCwAccitemsSet : System.Web.UI.Page
    {
        RangeDA RangeDA = new RangeDA();
        T_ALL_DA T_ALL_DA = new T_ALL_DA();

        private string recvJSON;
        public string strUserID;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session USERID the request is handed to the error page and nothing is read
            // or saved; the return keeps the remaining steps from running.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            recvJSON = "";
            // The hidden field carries the grid's JSON only on a postback that saves; an empty or
            // blank value means there is nothing to apply.
            recvJSON = recvContainer.Value.Trim();

            if (!recvJSON.Trim().Equals(""))
            {
                JsonATCwAccitemsSetGroupEntity strGroupEntity = GetPostEntity(recvJSON);
                //调用操作方法，实现后台数据更新
                List<JsonATCwAccitemsSetEntity> IDs = new List<JsonATCwAccitemsSetEntity>();
                IDs = strGroupEntity.JsonATCwAccitemsSetEntities;
                // The parsed group object is changed during the save: matched entities are removed
                // from its list, leaving only the rows to insert.
                SaveRecvATCwAccitemsSet(strGroupEntity);

                recvJSON = "";
            }
        }


        /// <summary>
        /// 保存科目
        /// </summary>
        /// <param name="tempGroupEntity">组信息</param>
        private void SaveRecvATCwAccitemsSet(JsonATCwAccitemsSetGroupEntity tempGroupEntity)
        {
            // A null group skips all work but still clears the hidden field in the else branch.
            if (tempGroupEntity != null)
            {
                //取得ID列表
                List<JsonATCwAccitemsSetEntity> IDs = new List<JsonATCwAccitemsSetEntity>();
                IDs = tempGroupEntity.JsonATCwAccitemsSetEntities;

                CwAccitemsSetDA CwAccitemsSetDA = new CwAccitemsSetDA();
                DataTable dt = new DataTable();

                string strSql = "";

                // An empty list returns here, before the query runs and before the hidden field is
                // cleared below.
                if (tempGroupEntity.JsonATCwAccitemsSetEntities.Count > 0)
                {
                    strSql = " SELECT GID,ACCID,ACCNAME,DC,ISFCY,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,REMARKS," +
                            "DETAILED FROM cw_accitems order by ACCID";
                }
                else
                {
                    return;
                }

                // All rows are fetched, not only the posted GIDs, and each row is matched against
                // the posted list in memory, so the work grows with table rows times posted
                // entities.
                dt = CwAccitemsSetDA.GetExcuteSql(strSql).Tables[0];


                // array_Gid collects whole UPDATE statements, one per changed row, which are
                // executed together after the loop; arrayLog gathers the matching change
                // descriptions.
                ArrayList array_Gid = new ArrayList();
                ArrayList arrayLog = new ArrayList();
                Log.Logger logMessage = Log.Logger.Instance;

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    //遍历ID，与当前的GridView对象中的值对比，如遇不同项，作为UPDATE保存
                    foreach (JsonATCwAccitemsSetEntity tempJsonEntity in tempGroupEntity.JsonATCwAccitemsSetEntities)
                    {
                        // GID is the match key, compared after trimming both sides and
                        // case-sensitively.
                        if (dt.Rows[i]["GID"].ToString().Trim().Equals(tempJsonEntity.ATCwAccitemsSet1.Trim()))
                        {
                            string strUpadte = "";
                            string strLog = "";
                            LogEntity logEntity = new LogEntity();
                            // Text fields treat a posted literal null, in any case, as empty.
                            // Single quotes are doubled before the value goes into the SET clause,
                            // so a quote inside an account name does not end the SQL literal. Each
                            // difference adds a leading-comma fragment and a log entry built from
                            // the update template with the Chinese field label, the old value and
                            // the new value.
                            string strTemp = (tempJsonEntity.ATCwAccitemsSet2.Trim().ToLower().Equals("null")) ? "" : tempJsonEntity.ATCwAccitemsSet2.Trim();
                            if (!dt.Rows[i]["ACCID"].ToString().Trim().Equals(strTemp))
                            {
                                strUpadte += string.Format(",ACCID = '{0}'", strTemp.Replace("'", "''"));
                                strLog += string.Format(logMessage.GetLogContentTemplate(Log.Logger.LogTypes.UPDATE), "科目代码", dt.Rows[i]["ACCID"].ToString().Trim(), strTemp);
                            }
                            strTemp = (tempJsonEntity.ATCwAccitemsSet3.Trim().ToLower().Equals("null")) ? "" : tempJsonEntity.ATCwAccitemsSet3.Trim();
                            if (!dt.Rows[i]["ACCNAME"].ToString().Trim().Equals(strTemp))
                            {
                                strUpadte += string.Format(",ACCNAME = '{0}'", strTemp.Replace("'", "''"));
                                strLog += string.Format(logMessage.GetLogContentTemplate(Log.Logger.LogTypes.UPDATE), "科目名称", dt.Rows[i]["ACCNAME"].ToString().Trim(), strTemp);
                            }
                            strTemp = (tempJsonEntity.ATCwAccitemsSet4.Trim().ToLower().Equals("null")) ? "" : tempJsonEntity.ATCwAccitemsSet4.Trim();
                            if (!dt.Rows[i]["DC"].ToString().Trim().Equals(strTemp))
                            {
                                strUpadte += string.Format(",DC = '{0}'", strTemp.Replace("'", "''"));
                                strLog += string.Format(logMessage.GetLogContentTemplate(Log.Logger.LogTypes.UPDATE), "借贷方向", dt.Rows[i]["DC"].ToString().Trim(),strTemp);
                            }
                            // Flag columns are compared as text: a bit value read from the
                            // DataTable prints as True or False, and a posted null is mapped to
                            // False, so a posted flag must print with the same spelling or it
                            // counts as changed on every save.
                            strTemp = (tempJsonEntity.ATCwAccitemsSet5.ToString().Trim().ToLower().Equals("null")) ? "False" : tempJsonEntity.ATCwAccitemsSet5.ToString().Trim();
                            if (!dt.Rows[i]["ISFCY"].ToString().Trim().Equals(strTemp))
                            {
                                strUpadte += string.Format(",ISFCY = '{0}'", strTemp);
                                strLog += string.Format(logMessage.GetLogContentTemplate(Log.Logger.LogTypes.UPDATE), "是否核算外币", dt.Rows[i]["ISFCY"].ToString().Trim(), strTemp);
                            }
                            strTemp = (tempJsonEntity.ATCwAccitemsSet6.ToString().Trim().Equals("null")) ? "False" : tempJsonEntity.ATCwAccitemsSet6.ToString().Trim();
                            if (!dt.Rows[i]["ISDEPTACC"].ToString().Trim().Equals(strTemp))
                            {
                                strUpadte += string.Format(",ISDEPTACC = '{0}'", strTemp);
                                strLog += string.Format(logMessage.GetLogContentTemplate(Log.Logger.LogTypes.UPDATE), "是否核算部门", dt.Rows[i]["ISDEPTACC"].ToString().Trim(), strTemp);
                            }
                            strTemp = (tempJsonEntity.ATCwAccitemsSet7.ToString().Trim().ToLower().Equals("null")) ? "False" : tempJsonEntity.ATCwAccitemsSet7.ToString().Trim();
                            if (!dt.Rows[i]["ISEMPLACC"].ToString().Trim().Equals(strTemp))
                            {
                                strUpadte += string.Format(",ISEMPLACC = '{0}'", strTemp);
                                strLog += string.Format(logMessage.GetLogContentTemplate(Log.Logger.LogTypes.UPDATE), "是否核算人员", dt.Rows[i]["ISEMPLACC"].ToString().Trim(), strTemp);
                            }
                            strTemp = (tempJsonEntity.ATCwAccitemsSet8.ToString().Trim().ToLower().Equals("null")) ? "False" : tempJsonEntity.ATCwAccitemsSet8.ToString().Trim();
                            if (!dt.Rows[i]["ISCORPACC"].ToString().Trim().Equals(strTemp))
                            {
                                strUpadte += string.Format(",ISCORPACC = '{0}'", strTemp);
                                strLog += string.Format(logMessage.GetLogContentTemplate(Log.Logger.LogTypes.UPDATE), "是否算客户门", dt.Rows[i]["ISCORPACC"].ToString().Trim(), strTemp);
                            }
                            strTemp = (tempJsonEntity.ATCwAccitemsSet9.ToString().Trim().ToLower().Equals("null")) ? "False" : tempJsonEntity.ATCwAccitemsSet9.ToString().Trim();
                            if (!dt.Rows[i]["ISITEMACC"].ToString().Trim().Equals(strTemp))
                            {
                                strUpadte += string.Format(",ISITEMACC = '{0}'", strTemp);
                                strLog += string.Format(logMessage.GetLogContentTemplate(Log.Logger.LogTypes.UPDATE), "是否核算项目", dt.Rows[i]["ISITEMACC"].ToString().Trim(), strTemp);
                            }
                            strTemp = (tempJsonEntity.ATCwAccitemsSet10.Trim().ToLower().Equals("null")) ? "" : tempJsonEntity.ATCwAccitemsSet10.Trim();
                            if (!dt.Rows[i]["REMARKS"].ToString().Trim().Equals(strTemp))
                            {
                                strUpadte += string.Format(",REMARKS = '{0}'", strTemp.Replace("'", "''"));
                                strLog += string.Format(logMessage.GetLogContentTemplate(Log.Logger.LogTypes.UPDATE), "备注", dt.Rows[i]["REMARKS"].ToString().Trim(), strTemp);
                            }
                            // strLog grows together with strUpadte, so any log text means at least
                            // one field differed; rows with no change queue no UPDATE.
                            if (strLog.Trim().Length > 1)
                            {
                                // Every fragment starts with a comma, so only the first one is
                                // stripped; for example, changes to ACCID and REMARKS give ",ACCID
                                // = ...,REMARKS = ...", which becomes a SET list starting at
                                // ACCID.
                                if (strUpadte.Trim().StartsWith(","))
                                {
                                    strUpadte = strUpadte.Trim().Substring(1);
                                }
                                string tempUpdate = string.Format("UPDATE {0} SET {1} WHERE GID = '{2}'", "cw_accitems", strUpadte, tempJsonEntity.ATCwAccitemsSet1.Trim().Replace("'", "''"));
                                array_Gid.Add(tempUpdate);
                                arrayLog.Add("更新账户标识 " + tempJsonEntity.ATCwAccitemsSet1.Trim() + " " + strLog);
                            }
                            // Removing the matched entity shortens later searches and leaves only
                            // unmatched entities for insertion. The break is required because
                            // continuing the foreach after changing the list would throw
                            // InvalidOperationException. If two posted entities share a GID, only
                            // the first is removed, and the second reaches the insert step, where
                            // GetModel finds the existing row and skips it.
                            tempGroupEntity.JsonATCwAccitemsSetEntities.Remove(tempJsonEntity);
                            break;
                        }
                    }
                }


                if (array_Gid.Count > 0)
                {
                    // All queued statements go to the data layer in one call, made only when at
                    // least one row changed.
                    int iResultUpdate = CwAccitemsSetDA.UpdateATCwAccitemsSetFromGrid(array_Gid);
                }

                // Entities still in the list had no matching GID in cw_accitems and are treated as
                // new rows.
                if (tempGroupEntity.JsonATCwAccitemsSetEntities.Count > 0)
                {
                    InsertATCwAccitemsSet(tempGroupEntity.JsonATCwAccitemsSetEntities, 1);
                }


                // Clearing both the field and the hidden input means the next postback carries no
                // JSON, so Page_Load skips saving.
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
        /// 将gridview中新增的记录插入表
        /// </summary>
        /// <param name="ATCwAccitemsSetEntities"></param>
        public void InsertATCwAccitemsSet(List<JsonATCwAccitemsSetEntity> ATCwAccitemsSetEntities, int iType)
        {
            ArrayList array_ExistsGid = new ArrayList();
            CwAccitemsSetDA CwAccitemsSetDA = new CwAccitemsSetDA();

            // One model instance is reused for every entity: each iteration overwrites all of its
            // fields before GetModel and Add, so no value from an earlier entity carries over.
            ATCwAccitemsSetEntity modelInsert = new ATCwAccitemsSetEntity();
            ATCwAccitemsSetEntity model = new ATCwAccitemsSetEntity();

            string sExists = "";
            foreach (JsonATCwAccitemsSetEntity tempJsonRecvEntity in ATCwAccitemsSetEntities)
            {
                // Here only an exact lowercase null is mapped to empty or false, and every new row
                // is stored with DETAILED set to true.
                modelInsert.GID = tempJsonRecvEntity.ATCwAccitemsSet1.Trim().Equals("null") ? "" : tempJsonRecvEntity.ATCwAccitemsSet1.Trim();
                modelInsert.ACCID = tempJsonRecvEntity.ATCwAccitemsSet2.Trim().Equals("null") ? "" : tempJsonRecvEntity.ATCwAccitemsSet2.Trim();
                modelInsert.ACCNAME = tempJsonRecvEntity.ATCwAccitemsSet3.Trim().Equals("null") ? "" : tempJsonRecvEntity.ATCwAccitemsSet3.Trim();
                modelInsert.DC = tempJsonRecvEntity.ATCwAccitemsSet4.Trim().Equals("null") ? "" : tempJsonRecvEntity.ATCwAccitemsSet4.Trim();
                modelInsert.ISFCY = (tempJsonRecvEntity.ATCwAccitemsSet5.ToString().Trim().Equals("null") ? false : tempJsonRecvEntity.ATCwAccitemsSet5);
                modelInsert.ISDEPTACC = (tempJsonRecvEntity.ATCwAccitemsSet6.ToString().Trim().Equals("null") ? false : tempJsonRecvEntity.ATCwAccitemsSet6);
                modelInsert.ISEMPLACC = (tempJsonRecvEntity.ATCwAccitemsSet7.ToString().Trim().Equals("null") ? false : tempJsonRecvEntity.ATCwAccitemsSet7);
                modelInsert.ISCORPACC = (tempJsonRecvEntity.ATCwAccitemsSet8.ToString().Trim().Equals("null") ? false : tempJsonRecvEntity.ATCwAccitemsSet8);
                modelInsert.ISITEMACC = (tempJsonRecvEntity.ATCwAccitemsSet9.ToString().Trim().Equals("null") ? false : tempJsonRecvEntity.ATCwAccitemsSet9);
                modelInsert.REMARKS = tempJsonRecvEntity.ATCwAccitemsSet10.Trim().Equals("null") ? "" : tempJsonRecvEntity.ATCwAccitemsSet10.Trim();
                modelInsert.DETAILED = true;
                //判断是否存在
                model = CwAccitemsSetDA.GetModel(modelInsert.GID);
                // A GID that already exists is not inserted again; it is appended to sExists as a
                // comma-terminated list, so two existing GIDs g1 and g2 give "g1,g2,".
                if (model == null || model.GID == null)
                {
                    int iResult = CwAccitemsSetDA.Add(modelInsert);
                }
                else
                {
                    sExists = sExists + modelInsert.GID + ",";
                }
            }


        }
        /// <summary>
        /// 取得JSON实体
        /// </summary>
        /// <param name="tempValue">值</param>
        /// <returns></returns>
        public JsonATCwAccitemsSetGroupEntity GetPostEntity(string tempValue)
        {
            // The deserializer's result is cast to the group type, and a different runtime type
            // throws InvalidCastException.
            JsonATCwAccitemsSetGroupEntity tempJsonGroupEntity = (JsonATCwAccitemsSetGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            return tempJsonGroupEntity;
        }
    }
}
