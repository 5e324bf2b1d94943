/*
 * Applies grid edits to code_stlmode rows, posted as JSON in the recvContainer hidden field.
 * Page_Load needs a session user, deserializes any non-empty payload and passes it to
 * SaveRecvCodeStlmodeSet. That method loads every stored row and matches posted entries to rows by
 * GID. For each match it builds an UPDATE that sets only the changed columns, plus a log line.
 * Posted entries that match no row are left in the list and passed to InsertCodeStlmodeSet, which
 * adds those whose GID is not already stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;


using CalbeRo.Models;
using CalbeRo.EntityDA;

using System.Data.SqlClient;
using JsonHelper;
namespace CalbeRo.ParameterSet
{
    public partial class CodeStlmodeSet : System.Web.UI.Page
    {
        #region --全局变量

        public string strUserID;
        private RangeDA RangeDA = new RangeDA();
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        private string recvJSON;
        #endregion      

        /// <summary>
        /// Doubles single quotes so a value can be embedded in a quoted SQL literal. A null value
        /// is returned unchanged.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            #region --初始的权限区域
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();

            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            #endregion
            recvJSON = "";
            recvJSON = recvContainer.Value.Trim();
            if (!IsPostBack)
            { 
  
            }
            // An empty hidden field means no grid edits were posted, so nothing is saved.
            if (!String.Equals(recvJSON.Trim(), ""))
            {
                JsonCodeStlmodeSetGroupEntity tempGroupEntity = GetPostEntity(recvJSON);
                List<JsonCodeStlmodeSetEntity> tempJsonCodeStlmodeSetEntity = new List<JsonCodeStlmodeSetEntity>();
                tempJsonCodeStlmodeSetEntity = tempGroupEntity.JsonCodeStlmodeSetEntities;
                //更新或新增CodeStlmodeSet
                SaveRecvCodeStlmodeSet(tempGroupEntity);
                recvJSON = "";
            }
            
        }
        private void SaveRecvCodeStlmodeSet(JsonCodeStlmodeSetGroupEntity tempGroupEntity)
        {
            if (tempGroupEntity != null)
            {
                List<JsonCodeStlmodeSetEntity> list = new List<JsonCodeStlmodeSetEntity>();
                list = tempGroupEntity.JsonCodeStlmodeSetEntities;//修改后

                CodeStlmodeSetDA codeStlmodeSetDA = new CodeStlmodeSetDA();
                DataTable tableCodeStlmodeSet = new DataTable();//修改前

                string selectSql = "";
                // An empty entry list returns here, before recvContainer is cleared at the end of
                // the method.
                if (tempGroupEntity.JsonCodeStlmodeSetEntities.Count > 0)
                {
                    selectSql = @" SELECT GID,STLCODE,STLNAME,FINANCESOFTCODE FROM code_stlmode order by STLCODE";
                }
                else
                {
                    return;
                }

                tableCodeStlmodeSet = codeStlmodeSetDA.GetSQL(selectSql).Tables[0];
                ArrayList updateCodeStlmodeSetSqlList = new ArrayList();
                ArrayList updateCodeStlmodeSetLogList = new ArrayList();

                CalbeRo.Log.Logger logInstance = CalbeRo.Log.Logger.Instance;
                // Each stored row is compared against the posted entries that are still unmatched.
                // Removing a matched entry lets the entries left after the loop be treated as new
                // rows.
                for (int i = 0; i < tableCodeStlmodeSet.Rows.Count; i++)
                {
                    foreach (JsonCodeStlmodeSetEntity jsonEntity in list)
                    {
                        if (tableCodeStlmodeSet.Rows[i]["GID"].ToString().Trim().Equals(jsonEntity.CodeStlmodeSet1.Trim()))
                        {
                            string updateCodeStlmodeSetSql = "";
                            string logContent = "";
                            LogEntity logEntity = new LogEntity();  
                            //对比后获取修改后和修改前的差异
                            string CodeStlmodeSet2 = jsonEntity.CodeStlmodeSet2.Trim().ToLower().Equals("null") ? "" : jsonEntity.CodeStlmodeSet2.Trim();
                            if (!tableCodeStlmodeSet.Rows[i]["STLCODE"].ToString().Trim().Equals(CodeStlmodeSet2))//结算方式代码
                            {
                                // Only the first column is appended without a comma. If STLCODE is
                                // unchanged, the SET list starts with a comma, which is stripped
                                // below.
                                updateCodeStlmodeSetSql += string.Format(" STLCODE = '{0}'", SqlText(CodeStlmodeSet2));
                                logContent += string.Format(logInstance.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "结算方式代码", tableCodeStlmodeSet.Rows[i]["STLCODE"].ToString().Trim(), CodeStlmodeSet2);
                            }

                            string CodeStlmodeSet3 = jsonEntity.CodeStlmodeSet3.Trim().ToLower().Equals("null") ? "" : jsonEntity.CodeStlmodeSet3.Trim();
                            if (!tableCodeStlmodeSet.Rows[i]["STLNAME"].ToString().Trim().Equals(CodeStlmodeSet3))//结算方式
                            {
                                updateCodeStlmodeSetSql += string.Format(",STLNAME = '{0}'", SqlText(CodeStlmodeSet3));
                                logContent += string.Format(logInstance.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "结算方式", tableCodeStlmodeSet.Rows[i]["STLNAME"].ToString().Trim(), CodeStlmodeSet3);
                            }

                            string CodeStlmodeSet4 = jsonEntity.CodeStlmodeSet4.Trim().ToLower().Equals("null") ? "" : jsonEntity.CodeStlmodeSet4.Trim();
                            if (!tableCodeStlmodeSet.Rows[i]["FINANCESOFTCODE"].ToString().Trim().Equals(CodeStlmodeSet4))//财务软件代码
                            {
                                updateCodeStlmodeSetSql += string.Format(",FINANCESOFTCODE = '{0}'", SqlText(CodeStlmodeSet4));
                                logContent += string.Format(logInstance.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "财务软件代码", tableCodeStlmodeSet.Rows[i]["FINANCESOFTCODE"].ToString().Trim(), CodeStlmodeSet4);
                            }

                            // logContent gains text only when a column differs, so an unchanged
                            // row produces no UPDATE.
                            if (logContent.Trim().Length > 1)
                            {
                                // For example, ",STLNAME = 'a',FINANCESOFTCODE = 'b'" becomes
                                // "STLNAME = 'a',FINANCESOFTCODE = 'b'".
                                if (updateCodeStlmodeSetSql.Trim().StartsWith(","))
                                { 
                                    updateCodeStlmodeSetSql = updateCodeStlmodeSetSql.Trim().Substring(1); 
                                }

                                string Sql_Update_contract = string.Format(@"UPDATE {0} SET {1} WHERE GID = '{2}'"
                                    , "code_stlmode", updateCodeStlmodeSetSql, SqlText(jsonEntity.CodeStlmodeSet1.Trim()));

                                updateCodeStlmodeSetSqlList.Add(Sql_Update_contract);
                                updateCodeStlmodeSetLogList.Add(string.Format("更新账户标识 {0} {1}", jsonEntity.CodeStlmodeSet1.Trim(), logContent));
                            }
                            // The break right after Remove ends the foreach at once. Without it,
                            // continuing to enumerate the modified list would throw
                            // InvalidOperationException.
                            list.Remove(jsonEntity);
                            break;
                        }
                    }

                }
                //更新
                int intUpdate;
                if (updateCodeStlmodeSetSqlList.Count > 0)
                {
                    // All collected UPDATE statements are passed to the data-access call as one
                    // list.
                    intUpdate = codeStlmodeSetDA.UpdateCodeStlmodeSetFromGrid(updateCodeStlmodeSetSqlList);
                    if (intUpdate == 1)
                    {
                    }
                }
                // Entries still in the list had no stored row with their GID.
                if (list.Count > 0)
                {
                    InsertCodeStlmodeSet(list, 1);
                }

                // Clearing the hidden field stops the same edits from being applied again on the
                // next postback.
                recvJSON = "";
                recvContainer.Value = "";
            }
            else
            {
                recvJSON = "";
                recvContainer.Value = "";
            }
        }
        public void InsertCodeStlmodeSet(List<JsonCodeStlmodeSetEntity> CodeStlmodeSetEntities, int iType)
        {
            ArrayList CodeStlmodeSetGIDList = new ArrayList();

            CodeStlmodeSetDA CodeStlmodeSetDA = new CodeStlmodeSetDA();
            // One instance is refilled for every entry rather than created anew.
            CodeStlmodeSetEntity tempEntity = new CodeStlmodeSetEntity();
            CodeStlmodeSetEntity queryEntity = new CodeStlmodeSetEntity();
            string insertGIDs = "";

            foreach (JsonCodeStlmodeSetEntity value in CodeStlmodeSetEntities)
            {
                // Unlike the update path, only lowercase "null" is treated as empty here.
                tempEntity.GID = value.CodeStlmodeSet1.Trim().Equals("null") ? "" : value.CodeStlmodeSet1.Trim();
                tempEntity.STLCODE = value.CodeStlmodeSet2.Trim().Equals("null") ? "" : value.CodeStlmodeSet2.Trim();
                tempEntity.STLNAME = value.CodeStlmodeSet3.Trim().Equals("null") ? "" : value.CodeStlmodeSet3.Trim();
                tempEntity.FINANCESOFTCODE = value.CodeStlmodeSet4.ToString().Trim().Equals("null") ? "" : value.CodeStlmodeSet4.Trim();
                queryEntity = CodeStlmodeSetDA.GetModel(tempEntity.GID);
                // GetModel returning null, or an entity with a null GID, counts as "not stored",
                // and the entry is inserted. Otherwise its GID is appended, comma-terminated, to
                // insertGIDs.
                if (queryEntity == null || queryEntity.GID == null)
                {
                    //新增
                    int intInsert = CodeStlmodeSetDA.Add(tempEntity);
                    if (intInsert == 1)
                    {
                    }
                }
                else
                {
                    insertGIDs += tempEntity.GID + ",";
                }
            }
        }

        public JsonCodeStlmodeSetGroupEntity GetPostEntity(string tempValue)
        {
            // The result of ToObject is cast directly. JSON that maps to another type throws
            // InvalidCastException to the caller.
            JsonCodeStlmodeSetGroupEntity CodeStlmodeSetJGEntity = (JsonCodeStlmodeSetGroupEntity)JSON.Instance.ToObject(tempValue);
            return CodeStlmodeSetJGEntity;
        }

    }
}
