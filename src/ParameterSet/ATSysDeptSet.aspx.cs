/*
 * Applies finance software code edits for departments that the client grid posts back as JSON.
 * Page_Load requires a session user and copies the ISFINANCESOFTCODE query value into a hidden
 * field. It then reads the JSON the grid placed in recvContainer. When JSON is present,
 * GetPostEntity deserializes it and SaveRecvSysDept compares each posted entry with the current
 * sys_dept rows, builds one UPDATE and one change note per changed code, and sends all statements
 * to SysDeptDA in a single call. Clearing recvContainer afterwards stops the same JSON from being
 * applied again on a later postback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Collections;
using CalbeRo.EntityDA;
using System.Data.SqlClient;
using CalbeRo.Models;

namespace CalbeRo.ParameterSet
{
    public class ATSysDeptSet : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head2;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox tbCODENAME;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divsave;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divrollback;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divrefresh;
        protected System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_recv;
        protected System.Web.UI.HtmlControls.HtmlInputHidden payContainer;
        protected System.Web.UI.HtmlControls.HtmlInputHidden recvContainer;
        protected System.Web.UI.HtmlControls.HtmlInputHidden gainContainer;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;
        protected System.Web.UI.HtmlControls.HtmlInputHidden ISFINANCESOFTCODE;

        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        private RangeDA RangeDA = new RangeDA();

        private string recvJSON;
        public string strUserID;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Without a session user the request goes to the error page, and the return stops
                // the rest of Page_Load from running.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // The query value is copied into a hidden field so client script can read it; when the
            // parameter is absent the field is set to an empty string.
            if (Request.QueryString["ISFINANCESOFTCODE"] != null)
            {
                ISFINANCESOFTCODE.Value = Request.QueryString["ISFINANCESOFTCODE"].ToString().Trim();
            }
            else
            {
                ISFINANCESOFTCODE.Value = "";
            }

            recvJSON = "";
            recvJSON = recvContainer.Value.Trim();
            if (!IsPostBack)
            {
            }
            // Saving happens only when the hidden field carries JSON, so an ordinary postback with
            // an empty container changes nothing.
            if (!recvJSON.Trim().Equals(""))
            {
                JsonSysDeptGroupEntity commi = GetPostEntity(recvJSON);
                List<JsonSysDeptEntity> list = new List<JsonSysDeptEntity>();
                list = commi.JsonSysDeptEntities;
                SaveRecvSysDept(commi);
                recvJSON = "";
            }
        }

        private void SaveRecvSysDept(JsonSysDeptGroupEntity tempGroupEntity)
        {
            if (tempGroupEntity != null)
            {
                List<JsonSysDeptEntity> jsonSysDeptEntities = new List<JsonSysDeptEntity>();
                jsonSysDeptEntities = tempGroupEntity.JsonSysDeptEntities;
                SysDeptDA sysDeptDA = new SysDeptDA();
                DataTable tempTable = new DataTable();

                string tempStr = "";

                #region Update
                // With no posted entries the method returns here, so no query runs and
                // recvContainer keeps its value.
                if (tempGroupEntity.JsonSysDeptEntities.Count > 0)
                {
                    // Reads every department with its company name; the comparison below uses only
                    // GID and FINANCESOFTCODE.
                    tempStr = "SELECT GID,[NAME]=(select [NAME] from [company] where GID=sys_dept.LINKID and ISDELETED=0),DEPTNAME,FINANCESOFTCODE FROM sys_dept order by [NAME],DEPTNAME";
                }
                else
                {
                    return;
                }

                tempTable = sysDeptDA.GetExcuteSql(tempStr).Tables[0];
                ArrayList sqlList = new ArrayList();
                ArrayList editList = new ArrayList();

                #region 记录处理
                Log.Logger log = Log.Logger.Instance;
                #endregion

                // Each row is matched against the remaining posted entries by GID, and an entry
                // whose GID matches no row is never applied.
                for (int i = 0; i < tempTable.Rows.Count; i++)
                {
                    foreach (var obj in jsonSysDeptEntities)
                    {
                        if (tempTable.Rows[i]["GID"].ToString().Trim().Equals(obj.SysDept1.Trim()))
                        {
                            string tempSetingFilter = "";

                            #region 记录处理
                            string logFilter = "";
                            LogEntity tempLog = new LogEntity();
                            #endregion

                            // A posted value of "null" in any letter case is saved as empty, so
                            // "NULL" becomes ""; any other value is trimmed.
                            string strFinanceSoftCode = obj.SysDept4.Trim().ToLower().Equals("null") ? "" : obj.SysDept4.Trim();
                            // Only a code that differs from the stored one produces SET text and a
                            // note, so an unchanged row adds no statement.
                            if (!tempTable.Rows[i]["FINANCESOFTCODE"].ToString().Trim().Equals(strFinanceSoftCode))
                            {
                                // Single quotes are doubled for the SQL literal, so A'1 becomes
                                // A''1.
                                tempSetingFilter += string.Format(",FINANCESOFTCODE = '{0}'", strFinanceSoftCode.Replace("'", "''"));
                                logFilter += string.Format(log.GetLogContentTemplate(Log.Logger.LogTypes.UPDATE), "财务软件代码", tempTable.Rows[i]["FINANCESOFTCODE"].ToString().Trim(), strFinanceSoftCode);
                            }

                            // The statement is built only when the change note has text, and here
                            // that happens only when the code changed.
                            if (logFilter.Trim().Length > 1)
                            {
                                if (tempSetingFilter.Trim().StartsWith(","))
                                {
                                    // The leading comma of the SET fragment is dropped, so
                                    // ",FINANCESOFTCODE = 'F01'" becomes "FINANCESOFTCODE =
                                    // 'F01'".
                                    tempSetingFilter = tempSetingFilter.Trim().Substring(1);
                                }

                                tempStr = string.Format("UPDATE {0} SET {1} WHERE GID = '{2}'", "sys_dept", tempSetingFilter, obj.SysDept1.Trim());
                                sqlList.Add(tempStr);
                                editList.Add(string.Format("更新账户标识 {0} {1}", obj.SysDept1.Trim(), logFilter));
                            }

                            // The matched entry is removed so later rows are not compared against
                            // it. The break is required because the list was just changed, and
                            // continuing the foreach would throw InvalidOperationException.
                            jsonSysDeptEntities.Remove(obj);
                            break;
                        }
                    }

                }
                // All collected statements go to UpdateSysDeptFromGrid in one call, and nothing is
                // sent when no code changed.
                if (sqlList.Count > 0)
                {
                    int ii = sysDeptDA.UpdateSysDeptFromGrid(sqlList);
                    if (ii == 1)
                    {
                    }
                }
                // Both the field and the hidden input are emptied so the next postback does not
                // replay this JSON.
                recvJSON = "";
                recvContainer.Value = "";
                #endregion
            }
            else
            {
                recvJSON = "";
                recvContainer.Value = "";
            }
        }

        public JsonSysDeptGroupEntity GetPostEntity(string tempValue)
        {
            // The result of ToObject is cast directly, so an object of another type throws
            // InvalidCastException. A null result passes to SaveRecvSysDept, which then only
            // clears the container.
            JsonSysDeptGroupEntity tempJsonEntity = (JsonSysDeptGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            return tempJsonEntity;
        }
    }
}
