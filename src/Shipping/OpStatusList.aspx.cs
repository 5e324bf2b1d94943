/*
 * Receives a batch of operation-status rows that the client posts as JSON in the recvContainer
 * hidden field and writes them to the op_status table. Page_Load requires a USERID in session,
 * parses the JSON through GetPostEntity and hands the group to SaveRecvOpStatusList. That method
 * loads the stored rows for the batch's BSNO and builds one UPDATE, with a log line, for each row
 * whose values differ. It runs those updates, then passes every posted row that matched no stored
 * ST_ID to InsertOpStatusList. All SQL is built as text with string values passed through
 * SqlEscape, and strUserID, set in Page_Load, is written as INPUTBY on inserts.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using CalbeRo.Log;

namespace CalbeRo.Shipping
{
    public partial class OpStatusList : System.Web.UI.Page
    {
        private RangeDA RangeDA = new RangeDA();
        
        /// <summary>
        /// Working copy of the posted JSON; it is cleared after each save so a batch is handled
        /// once per request.
        /// </summary>
        private string recvJSON;
        /// <summary>
        /// Session user id; InsertOpStatusList writes it as INPUTBY, so it must be set before any
        /// insert runs.
        /// </summary>
        public string strUserID;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request is handed to the error page and nothing after
            // this runs.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Request.QueryString["id"] != null)
            {
                // Copies the trimmed id query-string value into hid_associatedno for the page.
                hid_associatedno.Value = Request.QueryString["id"].ToString().Trim();

            }

                recvJSON = "";
                // Runs on every request, postback or not: a non-empty recvContainer means the
                // client has posted a batch to save.
                recvJSON = recvContainer.Value.Trim();
                if (!recvJSON.Trim().Equals(""))
                {
                    CalbeRo.Models.JsonOpStatusListGroupEntity addEntity = GetPostEntity(recvJSON);
                    List<CalbeRo.Models.JsonOpStatusListEntity> entity = new List<CalbeRo.Models.JsonOpStatusListEntity>();
                    entity = addEntity.JsonOpStatusListEntities;
                    // SaveRecvOpStatusList also clears recvContainer, so the same JSON is not
                    // saved again on the next postback.
                    SaveRecvOpStatusList(addEntity);

                    recvJSON = "";
                }      
        }

        /// <summary>
        /// 更新接收页面
        /// </summary>
        /// <param name="tempGroupEntity"></param>
        private void SaveRecvOpStatusList(CalbeRo.Models.JsonOpStatusListGroupEntity tempGroupEntity)
        {
            // A null group skips all database work and only clears the stored JSON.
            if (tempGroupEntity != null)
            {
                List<CalbeRo.Models.JsonOpStatusListEntity> entitys = new List<CalbeRo.Models.JsonOpStatusListEntity>();
                // entitys refers to the group's own list, not a copy, so the Remove calls below
                // also shrink tempGroupEntity.JsonOpStatusListEntities.
                entitys = tempGroupEntity.JsonOpStatusListEntities;

                OpStatusListDA da = new OpStatusListDA();
                DataTable dt = new DataTable();
                string strSql = "";

                if (tempGroupEntity.JsonOpStatusListEntities.Count > 0)
                {
                    // Only the first row's BSNO selects the stored rows; posted rows carrying
                    // another BSNO find no match below and are therefore inserted.
                    string tempBSNO = tempGroupEntity.JsonOpStatusListEntities[0].OpStatusList6.Trim();
                    strSql = " SELECT ST_ID,BSNO,STATUS,COMPTIME,COMPOP,REMARK FROM op_status WHERE 1=1 AND BSNO = '"+SqlEscape(tempBSNO)+"'";
                }
                else
                {
                    // An empty batch returns here, before recvContainer is cleared.
                    return;
                }

                dt = da.GetExcuteSql(strSql).Tables[0];

                ArrayList updatesqllist = new ArrayList();
                ArrayList updatesqllist2 = new ArrayList();

                Logger logger = Logger.Instance;

                // Each stored row is paired with at most one posted row by trimmed ST_ID text;
                // matched posted rows are removed, so whatever remains afterwards is exactly the
                // set to insert.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    foreach (CalbeRo.Models.JsonOpStatusListEntity entity in entitys)
                    {
                        if (dt.Rows[i]["ST_ID"].ToString().Trim().Equals(entity.OpStatusList1.Trim()))
                        {
                            string updatesql = "";
                            string logMs = "";

                            LogEntity log = new LogEntity();

                            // The text "null" in any letter case means empty for STATUS, COMPOP
                            // and REMARK; each field is compared with the stored value as trimmed
                            // text, and only changed fields enter the SET clause and the log text.
                            string OpStatusList2 = (entity.OpStatusList2.Trim().ToLower().Equals("null")) ? "" : entity.OpStatusList2.Trim();
                            if (!dt.Rows[i]["STATUS"].ToString().Trim().Equals(OpStatusList2))
                            {
                                updatesql += string.Format(" STATUS = '{0}'", SqlEscape(OpStatusList2));
                                logMs += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "业务状态", dt.Rows[i]["STATUS"].ToString().Trim(), OpStatusList2);
                            }

                            // COMPTIME keeps "null" as a marker instead of turning it into empty
                            // text, so that it can be written as SQL NULL; an empty posted value
                            // is also written as NULL.
                            string OpStatusList3 = (entity.OpStatusList3.ToString().Trim().ToLower().Equals("null")) ? "null" : entity.OpStatusList3.ToString().Trim();
                            if (!dt.Rows[i]["COMPTIME"].ToString().Trim().Equals(OpStatusList3))
                            {
                                if (OpStatusList3.Trim().Equals("null") || OpStatusList3.Trim().Equals(""))
                                {
                                    updatesql += ",COMPTIME =null";
                                }
                                else
                                {
                                    updatesql += string.Format(",COMPTIME = '{0}'", SqlEscape(OpStatusList3));
                                }

                                logMs += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "完成时间", dt.Rows[i]["COMPTIME"].ToString().Trim(), OpStatusList3);
                            }

                            string OpStatusList4 = (entity.OpStatusList4.Trim().ToLower().Equals("null")) ? "" : entity.OpStatusList4.Trim();
                            if (!dt.Rows[i]["COMPOP"].ToString().Trim().Equals(OpStatusList4))
                            {
                                updatesql += string.Format(",COMPOP = '{0}'", SqlEscape(OpStatusList4));
                                logMs += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "完成人", dt.Rows[i]["COMPOP"].ToString().Trim(), OpStatusList4);
                            }

                            string OpStatusList5 = (entity.OpStatusList5.Trim().ToLower().Equals("null")) ? "" : entity.OpStatusList5.Trim();
                            if (!dt.Rows[i]["REMARK"].ToString().Trim().Equals(OpStatusList5))
                            {
                                updatesql += string.Format(",REMARK = '{0}'", SqlEscape(OpStatusList5));
                                logMs += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "备注", dt.Rows[i]["REMARK"].ToString().Trim(), OpStatusList5);
                            }

                            // logMs is non-empty only when at least one field differed, so an
                            // unchanged row produces no UPDATE.
                            if (logMs.Trim().Length > 1)
                            {
                                // Every SET fragment except STATUS starts with a comma, so the
                                // leading comma is dropped when STATUS is unchanged: with only
                                // REMARK changed, ",REMARK = 'x'" becomes "REMARK = 'x'".
                                if (updatesql.Trim().StartsWith(","))
                                {
                                    updatesql = updatesql.Trim().Substring(1);
                                }
                                string strUpdateSql = string.Format("UPDATE {0} SET {1} WHERE ST_ID = '{2}'", "op_status", updatesql, SqlEscape(entity.OpStatusList1.Trim()));
                                updatesqllist.Add(strUpdateSql);
                                updatesqllist2.Add(string.Format("更新账户标识 {0} {1}", entity.OpStatusList1.Trim(), logMs));
                            }

                            // Removing from the list being enumerated works only because break
                            // leaves the foreach at once; continuing the loop after Remove would
                            // make the enumerator throw.
                            entitys.Remove(entity);
                            break;
                        }
                    }
                }


                if (updatesqllist.Count > 0)
                {
                    // All UPDATE statements go to OpStatusListDA together in one call.
                    int tempvalue = da.UpdateOpStatusListFromGrid(updatesqllist);
                }

                // Posted rows that matched no stored ST_ID are new and go to InsertOpStatusList.
                if (entitys.Count > 0)
                {
                    //insert all reset data
                    InsertOpStatusList(entitys, 1);// 1表示从receive页面插入，与从其他页面更新不同
                }
                recvJSON = "";
                // Clearing the hidden field stops the same batch from being saved again when the
                // page posts back.
                recvContainer.Value = "";
            }
            else
            {
                recvJSON = "";
                recvContainer.Value = "";
            }


        }

        /// <summary>
        /// 批量插入业务状态记录
        /// </summary>
        /// <param name="OpStatusListEntities"></param>
        /// <param name="iType"></param>
        public void InsertOpStatusList(System.Collections.Generic.List<CalbeRo.Models.JsonOpStatusListEntity> OpStatusListEntities,int iType)
        {
            ArrayList insertsqllist = new ArrayList();
            OpStatusListDA da = new OpStatusListDA();
            string field = "", fieldvalue = "", strSql = "";
            // Builds one INSERT per entity, appending each column name to field and its quoted
            // value to fieldvalue in the same order.
            foreach (CalbeRo.Models.JsonOpStatusListEntity entity in OpStatusListEntities)
            {
                field = "";
                fieldvalue = "";
                strSql = "";

                field += "ST_ID";
                // Here the "null" marker is matched case-sensitively after trimming, so only
                // lowercase "null" becomes empty.
                fieldvalue += string.Format("'{0}'", SqlEscape((entity.OpStatusList1.Trim().Equals("null")) ? "" : entity.OpStatusList1.Trim()));

                field += ",STATUS";
                fieldvalue += string.Format(",'{0}'", SqlEscape((entity.OpStatusList2.Trim().Equals("null")) ? "" : entity.OpStatusList2.Trim()));

                string tempData=entity.OpStatusList3.ToString().Trim().Equals("null") ? "null" : entity.OpStatusList3.ToString().Trim();
                // COMPTIME is left out of the column list entirely when it is "null" or empty,
                // instead of inserting empty text.
                if (!tempData.Trim().Equals("null") && !tempData.Trim().Equals(""))
                {
                    field += ",COMPTIME";
                    fieldvalue += string.Format(",'{0}'", SqlEscape(entity.OpStatusList3.ToString().Trim()));
                }

                field += ",COMPOP";
                fieldvalue += string.Format(",'{0}'", SqlEscape((entity.OpStatusList4.Trim().Equals("null")) ? "" : entity.OpStatusList4.Trim()));

                field += ",REMARK";
                fieldvalue += string.Format(",'{0}'", SqlEscape((entity.OpStatusList5.Trim().Equals("null")) ? "" : entity.OpStatusList5.Trim()));

                field += ",BSNO";
                // BSNO is escaped here but not trimmed, whereas the SELECT in SaveRecvOpStatusList
                // uses the trimmed value.
                fieldvalue += string.Format(",'{0}'", SqlEscape(entity.OpStatusList6));

                field += ",INPUTBY";
                fieldvalue += string.Format(",'{0}'", SqlEscape(strUserID.Trim()));

                if (!field.Trim().Equals("") && !fieldvalue.Trim().Equals(""))
                {
                    if (field.Trim().StartsWith(","))
                    {
                        field = field.Trim().Substring(1);
                    }
                    if (fieldvalue.Trim().StartsWith(","))
                    {
                        fieldvalue = fieldvalue.Trim().Substring(1);
                    }
                    strSql = string.Format("INSERT INTO {0} ({1}) VALUES({2})", "op_status", field, fieldvalue);
                    insertsqllist.Add(strSql);
                }
            }

            if (insertsqllist.Count > 0)
            {
                // Statements are sent only when at least one was built; an empty input list makes
                // no database call.
                int i = da.InsertOpStatusListFromGrid(insertsqllist);
            }
        }

        /// <summary>
        /// 将字符串值转换为实体
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        public CalbeRo.Models.JsonOpStatusListGroupEntity GetPostEntity(string tempValue)
        {
            // Parses the JSON with JsonHelper and casts the result; a payload that parses to
            // another type makes the cast throw InvalidCastException, and Page_Load does not catch
            // it.
            CalbeRo.Models.JsonOpStatusListGroupEntity entity = (CalbeRo.Models.JsonOpStatusListGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            return entity;
        }

        /// <summary>
        /// SQL字符串值转义单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlEscape(string value)
        {
            // Doubles each single quote so a value stays inside its quoted literal, so it's
            // becomes it''s; null stays null, and string.Format renders a null argument as empty
            // text.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
