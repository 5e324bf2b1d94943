/*
 * Takes a JSON batch of currency edits from the recvContainer hidden field on any request by a
 * logged-in user and deserializes it with JavaScriptSerializer. Each posted entry is compared with
 * the current code_currency rows, matched by GID. For every match it builds one UPDATE statement
 * together with a readable change line; the statement sets FINANCESOFTCODE when that value
 * changed, plus the modifier and modification time. All statements are then passed to CurrencyDA
 * in a single call. The hidden field and recvJSON are cleared afterwards so the same payload is
 * not applied again on the next postback.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CalbeRo;
using System.Data;
using CalbeRo.Models;
using System.Collections.Generic;
using CalbeRo.EntityDA;
using CalbeRo.Log;
using System.Collections;
using System.Web.Script.Serialization;



namespace CalbeRo.ParameterSet
{
    public partial class ATCodeCurrencySet : System.Web.UI.Page
    {


        private RangeDA RangeDA = new RangeDA();
        
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();

        private string recvJSON; // receive json 

        /// <summary>
        /// 用户ID
        /// </summary>
        public string strUserID;
        /// <summary>
        /// Without USERID in the session, the request is transferred to the error page and nothing
        /// is read or saved. strUserID must be set here because SaveRecvCodeCurrencySet writes it
        /// into both the SQL and the change text.
        /// </summary>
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

            recvJSON = "";
            recvJSON = this.recvContainer.Value.Trim();

            if (!IsPostBack)
            {
               
            }

            // An empty or whitespace-only hidden field means nothing was posted. Any other content
            // is deserialized and saved on this request, whether or not it is a postback.
            if(!recvJSON.Trim().Equals(""))
            {
                CalbeRo.Models.JsonCodeCurrencySetGroupEntity jsonCodeCurrencySetGroupEntity = GetPostEntity(recvJSON);
                List<CalbeRo.Models.JsonCodeCurrencySetEntity> jsonCodeCurrencySetEntities = new List<CalbeRo.Models.JsonCodeCurrencySetEntity>();
                jsonCodeCurrencySetEntities = jsonCodeCurrencySetGroupEntity.JsonCodeCurrencySetEntities;
                this.SaveRecvCodeCurrencySet(jsonCodeCurrencySetGroupEntity);
                this.recvJSON = "";
            }
        }

        /// <summary>
        /// 保存通用辅助信息
        /// </summary>
        /// <param name="tempGroupEntity"></param>
        private void SaveRecvCodeCurrencySet(JsonCodeCurrencySetGroupEntity tempGroupEntity)
        {
            // A null group only clears the received text and the hidden field.
            if (tempGroupEntity != null)
            {
                List<CalbeRo.Models.JsonCodeCurrencySetEntity> jsonCodeCurrencySetEntities = new List<CalbeRo.Models.JsonCodeCurrencySetEntity>();
                jsonCodeCurrencySetEntities = tempGroupEntity.JsonCodeCurrencySetEntities;

                CurrencyDA currencyDA = new CurrencyDA();
                DataTable dt = new DataTable();
                string strSQL = "";
                // With no posted entries, the method returns before reading the table and also
                // skips clearing recvContainer below.
                if (tempGroupEntity.JsonCodeCurrencySetEntities.Count > 0)
                {
                    strSQL = " SELECT GID,CODENAME,NAME,DESCRIPTION,DEFAULTRATE,FINANCESOFTCODE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME FROM code_currency order by CODENAME";
                }
                else
                {
                    return;
                }
                dt = currencyDA.GetExcuteSql(strSQL).Tables[0];

                ArrayList arrSQList = new ArrayList();
                ArrayList arrLogList = new ArrayList();


                Logger log = Logger.Instance;
                // For each table row, the first posted entry whose trimmed CodeCurrencySet1 equals
                // the row's trimmed GID is applied and then removed. Because break follows the
                // removal immediately, the foreach does not continue over the changed list. Each
                // entry is used at most once, and entries whose GID matches no row are ignored.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    foreach (CalbeRo.Models.JsonCodeCurrencySetEntity jsonCodeCurrencySetEntity in jsonCodeCurrencySetEntities)
                    {
                        if (dt.Rows[i]["GID"].ToString().Trim().Equals(jsonCodeCurrencySetEntity.CodeCurrencySet1.Trim()))
                        {
                            string insloguser = "";
                            string updloguserValue = "";
                            LogEntity leffectiveuserEntity = new LogEntity();
                            // CodeCurrencySet6 carries the finance software code. The literal text
                            // "null", in any letter case, counts as empty: " NULL " becomes "" and
                            // "A01 " becomes "A01".
                            string jsonCodeCurrencySet4 = jsonCodeCurrencySetEntity.CodeCurrencySet6.Trim().ToLower().Equals("null") ? "" : jsonCodeCurrencySetEntity.CodeCurrencySet6.Trim();
                            // Only a changed code adds a SET clause and a change fragment. Single
                            // quotes are doubled for the SQL literal, so O'K is written as 'O''K'.
                            if (!dt.Rows[i]["FINANCESOFTCODE"].ToString().Trim().Equals(jsonCodeCurrencySet4))
                            {
                                insloguser += string.Format(",FINANCESOFTCODE = '{0}'", jsonCodeCurrencySet4.Replace("'", "''"));
                                updloguserValue += string.Format(log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "财务软件代码", dt.Rows[i]["FINANCESOFTCODE"].ToString().Trim(), jsonCodeCurrencySet4);
                            }

                            // The modifier and time clauses are appended for every matched row, so
                            // a row gets an UPDATE even when its code is unchanged.
                            insloguser += string.Format(",MODIFIEDUSER = '{0}'", strUserID.Replace("'", "''"));
                            updloguserValue += string.Format(log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "最后一次更改操作人", dt.Rows[i]["MODIFIEDUSER"].ToString().Trim(), strUserID);
                            insloguser += ",MODIFIEDTIME = getdate()";
                            updloguserValue += string.Format(log.GetLogContentTemplate(Logger.LogTypes.UPDATE), "最后一次更改操作时间", dt.Rows[i]["MODIFIEDTIME"].ToString().Trim(), DateTime.Now.ToString().Trim());
                           

                            if (updloguserValue.Trim().Length > 1)
                            {
                                // Every clause begins with a comma, so stripping the first one
                                // yields, for example, "FINANCESOFTCODE = 'A01',MODIFIEDUSER =
                                // 'u1',MODIFIEDTIME = getdate()".
                                if (insloguser.Trim().StartsWith(","))
                                {
                                    insloguser = insloguser.Trim().Substring(1);
                                }
                                string strSqlComIns = string.Format("UPDATE {0} SET {1} WHERE GID = '{2}'",
                                    "code_currency",
                                    insloguser,
                                    jsonCodeCurrencySetEntity.CodeCurrencySet1.Trim().Replace("'", "''"));
                                arrSQList.Add(strSqlComIns);

                                arrLogList.Add(string.Format("更新账户标识 {0} {1}", jsonCodeCurrencySetEntity.CodeCurrencySet1.Trim(), updloguserValue));
                            }
                            
                            jsonCodeCurrencySetEntities.Remove(jsonCodeCurrencySetEntity);
                            break;
                        }
                    }
                }
                int result;
                // All collected statements go to UpdateCodeCurrencySetFromGrid together. The call
                // is skipped entirely when no posted entry matched a row.
                if (arrSQList.Count > 0)
                {
                    result = currencyDA.UpdateCodeCurrencySetFromGrid(arrSQList);
                    if (result == 1)
                    {

                    }
                }
                // Emptying the hidden input means the page renders it blank, so a later postback
                // does not resubmit this batch.
                this.recvJSON = "";
                this.recvContainer.Value = "";
            }
            else
            {
                this.recvJSON = "";
                this.recvContainer.Value = "";
            }
        }

        /// <summary>
        /// Deserializes the whole posted text into a JsonCodeCurrencySetGroupEntity. Malformed JSON
        /// makes JavaScriptSerializer throw, and the exception propagates out of Page_Load.
        /// </summary>
        public CalbeRo.Models.JsonCodeCurrencySetGroupEntity GetPostEntity(String tempValue)
        {
            CalbeRo.Models.JsonCodeCurrencySetGroupEntity jsonCodeCurrencySetGroupEntity = new JavaScriptSerializer().Deserialize<JsonCodeCurrencySetGroupEntity>(tempValue);
            return jsonCodeCurrencySetGroupEntity;
        }

    }
}
