/*
 * Saves finance-software codes for code_stlmode rows that were edited in a client grid and posted
 * back as JSON in the hidden recvContainer field. Page_Load checks the session user, reads that
 * field and, when it holds text, passes it through GetPostEntity to SaveRecvCodeStlmodeSet. The
 * save loads every code_stlmode row, matches posted entries to rows by GID, builds one UPDATE per
 * row whose FINANCESOFTCODE differs, and sends the whole batch to CodeStlmodeSetDA in one call.
 * The hidden field is then cleared so the same JSON is not applied again on the next postback.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using JsonHelper;
using CalbeRo.Log;
using System.Collections;
using System.Web.Script.Serialization;

namespace CalbeRo.ParameterSet
{
    /// <summary>
    /// 结算方式参数设置界面
    /// </summary>
    public class ATCodeStlmodeSet : System.Web.UI.Page
    {
        protected HtmlHead Head2;
        protected HtmlForm form1;
        protected HtmlGenericControl divsave;
        protected HtmlGenericControl divrollback;
        protected HtmlGenericControl divrefresh;
        protected HtmlGenericControl mygrid_container_recv;
        protected HtmlInputHidden payContainer;
        protected HtmlInputHidden recvContainer;
        protected HtmlInputHidden gainContainer;
        protected HtmlInputHidden hdRangeV;
        protected HtmlInputHidden hdRangeO;

        RangeDA RangeDA = new RangeDA();
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// recvJSON holds the raw posted JSON for the current request only. It is set back to empty
        /// after a save, so any later read in the same request sees nothing to save.
        /// </summary>
        private string recvJSON;
        /// <summary>
        /// 获取用户操作权进的 USERID
        /// </summary>
        public string strUserID;

        /// <summary>
        /// Page_Load
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without USERID in session, the request is handed to the error page by
            // Server.Transfer and the method returns before any posted JSON is read.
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
            // The hidden field is read on every load, including postbacks. Whether a save happens
            // depends only on whether this value has text.
            recvJSON = this.recvContainer.Value.Trim();
            if (!IsPostBack)
            {
            }

            #region 保存来自列表中国的信息
            if (!recvJSON.Trim().Equals(""))
            {
                // JavaScriptSerializer throws on malformed JSON, and the exception is not caught
                // here, so it escapes Page_Load.
                JsonCodeStlmodeSetGroupEntity tempEntity = this.GetPostEntity(recvJSON);
                List<JsonCodeStlmodeSetEntity> recvList = new List<JsonCodeStlmodeSetEntity>();
                recvList = tempEntity.JsonCodeStlmodeSetEntities;
                SaveRecvCodeStlmodeSet(tempEntity);
                recvJSON = "";
            }
            #endregion
        }

        /// <summary>
        /// 保存来自列表中的信息
        /// </summary>
        /// <param name="tempGroupEntity"></param>
        private void SaveRecvCodeStlmodeSet(JsonCodeStlmodeSetGroupEntity tempGroupEntity)
        {
            if (tempGroupEntity != null)
            {
                List<JsonCodeStlmodeSetEntity> listJsonCodeStlmodeSetEntity = new List<JsonCodeStlmodeSetEntity>();
                listJsonCodeStlmodeSetEntity = tempGroupEntity.JsonCodeStlmodeSetEntities;

                CodeStlmodeSetDA CodeStlmodeSetDA = new CodeStlmodeSetDA();
                DataTable dataTable = new DataTable();
                string strSql = "";

                // An empty entity list returns before the query runs. Because of this, the
                // clearing of recvContainer at the end of the method is skipped in that case.
                if (tempGroupEntity.JsonCodeStlmodeSetEntities.Count > 0)
                {
                    strSql = @" SELECT GID,STLCODE,STLNAME,FINANCESOFTCODE FROM code_stlmode order by STLCODE";
                }
                else
                {
                    return;
                }
                dataTable = CodeStlmodeSetDA.GetSQL(strSql).Tables[0];

                ArrayList lstStrUpdate = new ArrayList();
                ArrayList lstStrLog = new ArrayList();
                Logger logger = Logger.Instance;

                //待查询判断
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    // Each database row is scanned against the posted entries that remain, and the
                    // match is made on CodeStlmodeSet1 against GID after trimming. A row with no
                    // posted entry is left untouched.
                    foreach (JsonCodeStlmodeSetEntity tempE in listJsonCodeStlmodeSetEntity)
                    {
                        if (dataTable.Rows[i]["GID"].ToString().Trim().Equals(tempE.CodeStlmodeSet1.Trim()))
                        {
                            // 统一检查参数是否有变化
                            string strUpdateChange = "";
                            string strUpdateChangeLog = "";

                            LogEntity log = new LogEntity();

                            // 检查FINANCESOFTCODE
                            string STLTYPE = "";
                            // CodeStlmodeSet4 carries the new code. The literal text "null" in any
                            // casing is turned into "" first: a posted "NULL" becomes "" and then
                            // equals a database NULL, which ToString also renders as "", so no
                            // update is made.
                            STLTYPE = tempE.CodeStlmodeSet4.Trim();
                            if (STLTYPE.Trim().ToLower().Equals("null"))
                            {
                                STLTYPE = "";
                            }
                            if (!dataTable.Rows[i]["FINANCESOFTCODE"].ToString().Trim().Equals(STLTYPE))
                            {
                                // Each change is appended with a leading comma so that more SET
                                // parts can be chained. Single quotes in the value are doubled
                                // before it is placed inside the quoted literal.
                                strUpdateChange += string.Format(@",FINANCESOFTCODE = '{0}'", STLTYPE.Replace("'", "''"));
                                strUpdateChangeLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "财务软件代码", dataTable.Rows[i]["FINANCESOFTCODE"].ToString().Trim(), STLTYPE);
                            }

                            // An UPDATE is built only when a change was logged. A row whose code
                            // is unchanged produces no statement.
                            if (strUpdateChangeLog.Trim().Length > 1)
                            {
                                if (strUpdateChange.Trim().StartsWith(","))
                                {
                                    // The leading comma is stripped, so ",FINANCESOFTCODE = 'A1'"
                                    // becomes "FINANCESOFTCODE = 'A1'" ahead of the SET clause.
                                    strUpdateChange = strUpdateChange.Trim().Substring(1);
                                }
                                string strUpdateBusiness = string.Format(@"UPDATE {0} SET {1} WHERE GID = '{2}'", "code_stlmode", strUpdateChange, tempE.CodeStlmodeSet1.Trim().Replace("'", "''"));
                                lstStrUpdate.Add(strUpdateBusiness);
                                lstStrLog.Add(string.Format("更新账户标识 {0} {1}", tempE.CodeStlmodeSet1.Trim(), strUpdateChangeLog));
                            }
                            // A matched entry is removed so later rows scan a shorter list. The
                            // break right after it is required, because changing a List during a
                            // foreach makes the next MoveNext throw.
                            listJsonCodeStlmodeSetEntity.Remove(tempE);
                            break;
                        }
                    }
                }

                #region 执行事务保存数据
                int tempReturnANum;
                if (lstStrUpdate.Count > 0)
                {
                    // All UPDATE statements go to CodeStlmodeSetDA together in a single call, and
                    // nothing is sent when no row changed.
                    tempReturnANum = CodeStlmodeSetDA.UpdateCodeStlmodeSetFromGrid(lstStrUpdate);
                    if (tempReturnANum == 1)
                    {
                    }
                }
                #endregion
                recvJSON = "";
                // Clearing the hidden field means the next render posts back an empty value, so
                // these edits are not applied a second time.
                this.recvContainer.Value = "";
            }
            else
            {
                recvJSON = "";
                this.recvContainer.Value = "";
            }
        }

        /// <summary>
        /// 获取参数实体对象
        /// </summary>
        public JsonCodeStlmodeSetGroupEntity GetPostEntity(string tempValue)
        {
            // Deserializes the posted text into the group entity by property name. Public, so
            // other code can reuse it, but it does no checks beyond what JavaScriptSerializer
            // does.
            JsonCodeStlmodeSetGroupEntity serializeEntity = new JavaScriptSerializer().Deserialize<JsonCodeStlmodeSetGroupEntity>(tempValue);
            return serializeEntity;
        }
    }
}
