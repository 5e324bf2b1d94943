/*
 * Runs a container-code settings page: each request needs a USERID in session, then either saves
 * ten display selections or applies a batch of grid rows posted as JSON in a hidden field. On
 * first load the ten hidden combo values are filled from the first row of code_ctn_disp, and when
 * hdCTN is "1" they are all written back with one UPDATE. Otherwise a non-empty recvContainer JSON
 * is parsed by GetPostEntity and handed to SaveRecvCodeCtnSet. That method compares each posted
 * row with code_ctn by CTNID, batches UPDATEs for the changed columns and passes unmatched rows to
 * InsertCodeCtnSet. Every path after the session check registers the client freshCTN1 script.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Collections;
using CalbeRo.Log;

namespace CalbeRo.ParameterSet
{
    public partial class CodeCtnSet : Page
    {
        private RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Runs raw SQL text for this page: GetAllSQL returns a DataSet, and GetExecuteSqlCommand
        /// returns whether a statement succeeded.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();
        
        /// <summary>
        /// Holds the JSON grid batch read from recvContainer on this request; an empty string means
        /// there are no grid changes to apply.
        /// </summary>
        private string recvJSON;

        public string strUserID;

        protected void Page_Load(object sender, EventArgs e)
        {

            // Every later step depends on a logged-in user, so a missing USERID sends the request
            // to the error page before any database work.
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
            // Read on every request, including the first, so a batch posted by the client grid is
            // seen whatever other flags are set.
            recvJSON = recvContainer.Value.Trim();

            // Clearing first means each combo stays an empty string when code_ctn_disp has no rows
            // or the query returns null.
            if (!IsPostBack)
            {
                hd_comboCTN1.Value = "";
                hd_comboCTN2.Value = "";
                hd_comboCTN3.Value = "";
                hd_comboCTN4.Value = "";
                hd_comboCTN5.Value = "";
                hd_comboCTN6.Value = "";
                hd_comboCTN7.Value = "";
                hd_comboCTN8.Value = "";
                hd_comboCTN9.Value = "";
                hd_comboCTN10.Value = "";


                // Only row 0 is used, so the table is treated as a single settings row holding
                // columns CNT1 to CNT10.
                DataSet ds = T_ALL_DA.GetAllSQL("SELECT * FROM code_ctn_disp");
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        hd_comboCTN1.Value = ds.Tables[0].Rows[0]["CNT1"].ToString().Trim();
                        hd_comboCTN2.Value = ds.Tables[0].Rows[0]["CNT2"].ToString().Trim();
                        hd_comboCTN3.Value = ds.Tables[0].Rows[0]["CNT3"].ToString().Trim();
                        hd_comboCTN4.Value = ds.Tables[0].Rows[0]["CNT4"].ToString().Trim();
                        hd_comboCTN5.Value = ds.Tables[0].Rows[0]["CNT5"].ToString().Trim();
                        hd_comboCTN6.Value = ds.Tables[0].Rows[0]["CNT6"].ToString().Trim();
                        hd_comboCTN7.Value = ds.Tables[0].Rows[0]["CNT7"].ToString().Trim();
                        hd_comboCTN8.Value = ds.Tables[0].Rows[0]["CNT8"].ToString().Trim();
                        hd_comboCTN9.Value = ds.Tables[0].Rows[0]["CNT9"].ToString().Trim();
                        hd_comboCTN10.Value = ds.Tables[0].Rows[0]["CNT10"].ToString().Trim();

                    }
                }
            }
            //CTN -------------------------------
            if (hdCTN.Value == "1")
            {
                // The UPDATE has no WHERE clause, so every row of code_ctn_disp gets the ten
                // values. Each value passes through SqlEscape, so a posted O'B is written as O''B
                // inside its quoted literal.
                bool flg = T_ALL_DA.GetExecuteSqlCommand("update code_ctn_disp set CNT1='" + SqlEscape(hd_comboCTN1.Value) + "',CNT2='" + SqlEscape(hd_comboCTN2.Value) +
                    "',CNT3='" + SqlEscape(hd_comboCTN3.Value) + "',CNT4='" + SqlEscape(hd_comboCTN4.Value) + "',CNT5='" + SqlEscape(hd_comboCTN5.Value) +
                    "',CNT6='" + SqlEscape(hd_comboCTN6.Value) + "',CNT7='" + SqlEscape(hd_comboCTN7.Value) + "',CNT8='" + SqlEscape(hd_comboCTN8.Value) +
                    "',CNT9='" + SqlEscape(hd_comboCTN9.Value) + "',CNT10='" + SqlEscape(hd_comboCTN10.Value) + "'");
                if (flg)
                {
                    hdCTN.Value = "0";
                    Page.ClientScript.RegisterStartupScript(GetType(), "key0", "<script>freshCTN1();</script>");
                }
                else
                {
                    hdCTN.Value = "0";
                    // On failure the alert is written straight into the response before the page
                    // markup and then steps the browser back; the startup script is still
                    // registered for the case where the page renders.
                    Response.Write("<script>alert('删除失败！');history.back();</script>");
                    Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>freshCTN1();</script>");
                }
            }
            else
            {
                // The combo save and the grid batch are exclusive on one request: while hdCTN is
                // "1", any JSON in recvContainer is left unprocessed.
                if (!recvJSON.Trim().Equals(""))
                {
                    JsonCodeCtnSetGroupEntity tempGroupEntity = GetPostEntity(recvJSON);
                    List<JsonCodeCtnSetEntity> tempCodeCtnSetEntities = new List<JsonCodeCtnSetEntity>();
                    tempCodeCtnSetEntities = tempGroupEntity.JsonCodeCtnSetEntities;
                    SaveRecvCodeCtnSet(tempGroupEntity);
                    recvJSON = "";
                }

                // Registered whether or not a batch was applied, so the client view is reloaded
                // after every postback that passes the session check.
                Page.ClientScript.RegisterStartupScript(GetType(), "key2", "<script>freshCTN1();</script>");
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' SQL literal; null is passed
        /// through as null.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 编码-集装箱设置 增加修改
        /// </summary>
        /// <param name="tempGroupEntity"></param>
        private void SaveRecvCodeCtnSet(JsonCodeCtnSetGroupEntity tempGroupEntity)
        {
            // A null entity from the JSON parse only clears the received data, so the same text is
            // not posted back and re-applied.
            if (tempGroupEntity != null)
            {
                List<JsonCodeCtnSetEntity> tempCodeCtnSetEntities = new List<JsonCodeCtnSetEntity>();
                // This is the same list object as the group's list, not a copy; rows removed from
                // it below also disappear from the group.
                tempCodeCtnSetEntities = tempGroupEntity.JsonCodeCtnSetEntities;
                
                CodeCtnSetDA tempCodeCtn = new CodeCtnSetDA();
                DataTable sourceDt = new DataTable();

                string selectSql = "";
                // An empty batch returns before the code_ctn query, so nothing is read, updated or
                // inserted, and recvContainer keeps its value.
                if (tempGroupEntity.JsonCodeCtnSetEntities.Count > 0)
                {
                    selectSql = " SELECT CTNID,CTNSIZE,CTNTYPE,CTN,EDICODE,CTNWEIGHT,EEXPLAIN,CEXPLAIN FROM code_ctn order by CTNTYPE";
                }
                else
                {
                    return;
                }
                sourceDt = tempCodeCtn.GetExcuteSql(selectSql).Tables[0];

                ArrayList sqlList = new ArrayList();
                ArrayList logList = new ArrayList();

                Logger logger = Logger.Instance;

                // The outer loop walks database rows and the inner loop finds the posted row with
                // the same CTNID. Each match produces at most one UPDATE, and CTNID itself is
                // never changed.
                for (int i = 0; i < sourceDt.Rows.Count; i++)
                {
                    foreach (JsonCodeCtnSetEntity tempJson in tempCodeCtnSetEntities)
                    {
                        if (sourceDt.Rows[i]["CTNID"].ToString().Trim().Equals(tempJson.CodeCtnSet1.Trim()))
                        {
                            string tempUpdateSqlSet = "";
                            string tempUpdateWriteLog = "";

                            LogEntity tempLog = new LogEntity();

                            // CTNid不做修改 别改

                            string ctnSize = tempJson.CodeCtnSet2.Trim().ToLower().Equals("null") ? "" : tempJson.CodeCtnSet2.Trim();
                            if (!sourceDt.Rows[i]["CTNSIZE"].ToString().Trim().Equals(ctnSize))
                            {
                                // Only CTNSIZE is written without a leading comma; every later
                                // column adds ",COL = '...'", and the comma is stripped below when
                                // CTNSIZE did not change.
                                tempUpdateSqlSet += string.Format(" CTNSIZE = '{0}'", SqlEscape(ctnSize));
                                tempUpdateWriteLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                    "集装箱尺寸", sourceDt.Rows[i]["CTNSIZE"].ToString().Trim(), ctnSize);
                            }

                            string ctnType = tempJson.CodeCtnSet3.Trim().ToLower().Equals("null") ? "" : tempJson.CodeCtnSet3.Trim();
                            if (!sourceDt.Rows[i]["CTNTYPE"].ToString().Trim().Equals(ctnType))
                            {
                                tempUpdateSqlSet += string.Format(",CTNTYPE = '{0}'", SqlEscape(ctnType));
                                tempUpdateWriteLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                    "集装箱类型", sourceDt.Rows[i]["CTNTYPE"].ToString().Trim(), ctnType);
                            }
                            string ctn = tempJson.CodeCtnSet4.Trim().ToLower().Equals("null") ? "" : tempJson.CodeCtnSet4.Trim();
                            if (!sourceDt.Rows[i]["CTN"].ToString().Trim().Equals(ctn))
                            {
                                tempUpdateSqlSet += string.Format(",CTN = '{0}'", SqlEscape(ctn));
                                tempUpdateWriteLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                    "表现形式", sourceDt.Rows[i]["CTN"].ToString().Trim(), ctn);
                            }

                            string edicode = tempJson.CodeCtnSet5.Trim().ToLower().Equals("null") ? "" : tempJson.CodeCtnSet5.Trim();
                            if (!sourceDt.Rows[i]["EDICODE"].ToString().Trim().Equals(edicode))
                            {
                                tempUpdateSqlSet += string.Format(",EDICODE = '{0}'", SqlEscape(edicode));
                                tempUpdateWriteLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                    "EDI代码", sourceDt.Rows[i]["EDICODE"].ToString().Trim(), edicode);
                            }
                            // The "null" test is case-sensitive here. An empty weight is written
                            // as 0, and any other text must parse as a decimal or decimal.Parse
                            // throws FormatException.
                            string ctnweight = tempJson.CodeCtnSet6.ToString().Trim().Equals("null") ? "" : tempJson.CodeCtnSet6.ToString().Trim();
                            if (!sourceDt.Rows[i]["CTNWEIGHT"].ToString().Trim().Equals(ctnweight))
                            {
                                tempUpdateSqlSet += string.Format(",CTNWEIGHT = '{0}'", decimal.Parse(ctnweight.Equals("") ? "0" : ctnweight));
                                tempUpdateWriteLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                    "箱皮重", sourceDt.Rows[i]["CTNWEIGHT"].ToString().Trim(), ctnweight);
                            }
                            string eexplain = tempJson.CodeCtnSet7.Trim().ToLower().Equals("null") ? "" : tempJson.CodeCtnSet7.Trim();
                            if (!sourceDt.Rows[i]["EEXPLAIN"].ToString().Trim().Equals(eexplain))
                            {
                                tempUpdateSqlSet += string.Format(",EEXPLAIN = '{0}'", SqlEscape(eexplain));
                                tempUpdateWriteLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                    "英文说明", sourceDt.Rows[i]["EEXPLAIN"].ToString().Trim(), eexplain);
                            }
                            string cexplain = tempJson.CodeCtnSet8.Trim().ToLower().Equals("null") ? "" : tempJson.CodeCtnSet8.Trim();
                            if (!sourceDt.Rows[i]["CEXPLAIN"].ToString().Trim().Equals(cexplain))
                            {
                                tempUpdateSqlSet += string.Format(",CEXPLAIN = '{0}'", SqlEscape(cexplain));
                                tempUpdateWriteLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE),
                                    "中文说明", sourceDt.Rows[i]["CEXPLAIN"].ToString().Trim(), cexplain);
                            }


                            // A non-empty log string is taken to mean at least one column
                            // differed, so rows with no changes produce no SQL.
                            if (tempUpdateWriteLog.Trim().Length > 1)
                            {
                                //拼接sql语句 添加至语句列表
                                if (tempUpdateSqlSet.Trim().StartsWith(","))
                                {
                                    // Example: if only CTNTYPE changed, the set clause is
                                    // ",CTNTYPE = 'X'" and becomes "CTNTYPE = 'X'" before it is
                                    // placed after SET.
                                    tempUpdateSqlSet = tempUpdateSqlSet.Trim().Substring(1);
                                }

                                string sql = string.Format("UPDATE {0} SET {1} WHERE CTNID = '{2}'", "code_ctn", tempUpdateSqlSet, SqlEscape(tempJson.CodeCtnSet1.Trim()));
                                sqlList.Add(sql);

                                //记录变化日志
                                logList.Add(string.Format("更新账户标识 {0} {1}", tempJson.CodeCtnSet1.Trim(), tempUpdateWriteLog));
                            }

                            //移出已经比对过的	
                            tempCodeCtnSetEntities.Remove(tempJson);
                            // Removing from the list being enumerated makes the enumerator
                            // invalid, so the loop must stop here. Stopping also lets the next
                            // database row restart the search over the rows not yet matched.
                            break;
                        }
                    }
                }

                if (sqlList.Count > 0)
                {
                    // All collected UPDATE statements go to the data layer in one call; nothing is
                    // done with its count.
                    int resultUpdateCount = tempCodeCtn.UpdateCodeCtnSetFromGrid(sqlList);
                    if (resultUpdateCount == 1)
                    {
                    }
                }

                // Rows left in the list had no matching CTNID in code_ctn, so they are treated as
                // new records.
                if (tempCodeCtnSetEntities.Count > 0)
                {
                    //将剩下的 
                    InsertCodeCtnSet(tempCodeCtnSetEntities, 1);
                }

                //清空原始数据
                recvJSON = "";
                // Clearing the hidden field means the page re-renders without the JSON, so the
                // next postback does not apply the same batch again.
                recvContainer.Value = "";
            }
            else
            {
                recvJSON = "";
                recvContainer.Value = "";
            }
        }

        /// <summary>
        /// 新增集装箱编码
        /// </summary>
        /// <param name="CodeCtnSetEntities"></param>
        /// <param name="iType"></param>
        public void InsertCodeCtnSet(List<JsonCodeCtnSetEntity> CodeCtnSetEntities, int iType)
        {
            ArrayList sqlList = new ArrayList();

            CodeCtnSetDA InsertDA = new CodeCtnSetDA();
            // One entity instance is reused for every row, with all fields overwritten each pass
            // before its insert.
            CodeCtnSetEntity InsertEntity = new CodeCtnSetEntity();
            CodeCtnSetEntity findCYSlot = new CodeCtnSetEntity();

            string strError = "";

            foreach (JsonCodeCtnSetEntity temp in CodeCtnSetEntities)
            {
                InsertEntity.CTNID = temp.CodeCtnSet1.Trim().Equals("null") ? "" : temp.CodeCtnSet1.Trim();
                InsertEntity.CTNSIZE = temp.CodeCtnSet2.Trim().Equals("null") ? "" : temp.CodeCtnSet2.Trim();
                InsertEntity.CTNTYPE = temp.CodeCtnSet3.Trim().Equals("null") ? "" : temp.CodeCtnSet3.Trim();
                InsertEntity.CTN = temp.CodeCtnSet4.Trim().Equals("null") ? "" : temp.CodeCtnSet4.Trim();
                InsertEntity.EDICODE = temp.CodeCtnSet5.Trim().Equals("null") ? "" : temp.CodeCtnSet5.Trim();
                // Unlike the other fields, "null" is not mapped here: only an empty weight becomes
                // 0, and other text must parse as a decimal.
                InsertEntity.CTNWEIGHT = decimal.Parse(temp.CodeCtnSet6.ToString().Trim().Equals("") ? "0" : temp.CodeCtnSet6.ToString().Trim());
                InsertEntity.EEXPLAIN = temp.CodeCtnSet7.Trim().Equals("null") ? "" : temp.CodeCtnSet7.Trim();
                InsertEntity.CEXPLAIN = temp.CodeCtnSet8.Trim().Equals("null") ? "" : temp.CodeCtnSet8.Trim();

                //查询是否存在
                findCYSlot = InsertDA.GetCodeCtnSetCTN(InsertEntity.CTN);

                // A row is inserted only if no existing record has the same CTN value; the
                // existence check uses CTN, not CTNID.
                if (findCYSlot == null)
                {
                    //不存在 执行插入动作
                    int resultInsert = InsertDA.InserInfo(InsertEntity);
                    if (resultInsert == 1)
                    {

                    }
                }
                else
                {
                    // Rows skipped as duplicates have their CTN values collected as a
                    // comma-separated list, for example "20GP,40HC,".
                    strError = strError+ InsertEntity.CTN + ",";
                }
            }
        }

        public JsonCodeCtnSetGroupEntity GetPostEntity(string tempValue)
        {
            // The deserializer returns object, so the cast throws InvalidCastException if the JSON
            // does not map to JsonCodeCtnSetGroupEntity.
            JsonCodeCtnSetGroupEntity rootEntity = (JsonCodeCtnSetGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);

            return rootEntity;
        }
    }
}
