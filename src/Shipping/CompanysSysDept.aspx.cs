/*
 * Saves department rows that the page posts as JSON in its hidden recvContainer field into
 * sys_dept. Page_Load requires a USERID in session and an id query parameter, then parses the
 * posted text and hands the group to SaveRecvSysDept. That method reads the stored rows for the
 * first entry's link id and matches them to posted entries by GID. For each matched row it builds
 * an UPDATE that sets only the changed columns, and it takes that entry out of the list. Entries
 * still left after matching are passed to InsertSysDept as new rows.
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

using CalbeRo.Models;
using CalbeRo.Log;

namespace CalbeRo.Shipping
{
    public partial class CompanysSysDept : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the JSON text posted back in recvContainer; an empty value means there is nothing
        /// to save on this request.
        /// </summary>
        private string recvJSON;
        private string strSeaBSNO;
        /// <summary>
        /// Trimmed session user id, written into MODIFIEDUSER on updates and into CREATEUSER and
        /// MODIFIEDUSER on inserts.
        /// </summary>
        public string strUserID;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request goes to the error page, and the return keeps the
            // rest of the load from running.
            if (Session["USERID"] != null)
            {
                this.strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            recvJSON = "";
            // The hidden field's value round-trips with the page, so whatever the client put there
            // before submitting arrives here.
            recvJSON = recvContainer.Value.Trim();
            if (Request.QueryString["id"] != null)
            {
                strSeaBSNO = Request.QueryString["id"].ToString().Trim();
                // Writes the id back into a hidden field so the client side still has it after the
                // postback.
                dvOrderNumVal.Value = Request.QueryString["id"].ToString().Trim();


                // Only a postback that carries JSON triggers a save; a plain load with an id just
                // renders the page.
                if (recvJSON.Trim()!="")
                {
                    JsonSysDeptGroupEntity tempGroupEntity = GetPostEntity(recvJSON);
                    List<JsonSysDeptEntity> sysdeptInfoEntries = new List<JsonSysDeptEntity>();
                    sysdeptInfoEntries = tempGroupEntity.JsonSysDeptEntities;
                    SaveRecvSysDept(tempGroupEntity);
                    recvJSON = "";


                }

            }
            else
            {
                // Response.End stops the page here, so the client receives only this marker text.
                Response.Write("-1");//未获取到BSNO
                Response.End();
            }

        }

        /// <summary>
        /// Doubles every single quote so the value fits inside a quoted SQL literal, for example
        /// O'Brien becomes O''Brien, and turns null into an empty string.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        private void SaveRecvSysDept(JsonSysDeptGroupEntity tempGroupEntity)
        {
            if (tempGroupEntity != null)
            {
                List<JsonSysDeptEntity> sysdeptInfoEntries = new List<JsonSysDeptEntity>();
                sysdeptInfoEntries = tempGroupEntity.JsonSysDeptEntities;
                SysDeptDA grSysDeptDA = new SysDeptDA();
                DataTable sysdept = new DataTable();
                string strSelSysDeptSql = "";
                // The LINKID of the first entry selects which stored rows are compared, and an
                // empty list returns without touching the database.
                if (tempGroupEntity.JsonSysDeptEntities.Count > 0)
                {
                    string strLinkID = tempGroupEntity.JsonSysDeptEntities[0].SysDept8.Trim();
                    strSelSysDeptSql = " SELECT GID,LINKID,DEPTNO,DEPTNAME,MANAGE1,MANAGE2,FINANCESOFTCODE,REMARK,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME "
                    + " FROM sys_dept WHERE 1=1 AND LINKID = '"+SqlEscape(strLinkID)+"'" ;
                }
                else
                {
                    return;
                }
                sysdept = grSysDeptDA.GetExcuteSql(strSelSysDeptSql).Tables[0];
                ArrayList upSqlList = new ArrayList();
                ArrayList strLogList = new ArrayList();
                Logger logConsole = Logger.Instance;
                // For each stored row the inner loop looks for the posted entry with the same GID.
                // A matched entry is removed and the search breaks at once, so the enumeration
                // never continues over the changed list. Stored rows with no posted entry are left
                // as they are.
                for (int i = 0; i < sysdept.Rows.Count; i++)
                {
                    foreach (JsonSysDeptEntity pro in sysdeptInfoEntries)
                    {
                        if (sysdept.Rows[i]["GID"].ToString().Trim().Equals(pro.SysDept1.Trim()))
                        {
                           
                            string strUpSql = "";
                            string strUpLog = "";
                            LogEntity syslogEntity = new LogEntity();

                            // A posted value reading null in any letter case is treated as empty
                            // before it is compared with the stored value.
                            string temp2 = pro.SysDept2.Trim().ToLower().Equals("null") ? "" : pro.SysDept2.Trim();
                            if (!sysdept.Rows[i]["DEPTNO"].ToString().Trim().Equals(temp2))
                            {
                                // DEPTNO is the only clause written without a leading comma. If it
                                // is unchanged but DEPTNAME differs, the text becomes ",DEPTNAME =
                                // 'x'", and the leading comma is stripped further down.
                                strUpSql += string.Format(" DEPTNO = '{0}'", SqlEscape(temp2));
                                strUpLog += string.Format(logConsole.GetLogContentTemplate(Logger.LogTypes.UPDATE), "部门代码", sysdept.Rows[i]["DEPTNO"].ToString().Trim(), temp2);
                            }


                            string temp3 = pro.SysDept3.Trim().ToLower().Equals("null") ? "" : pro.SysDept3.Trim();
                            if (!sysdept.Rows[i]["DEPTNAME"].ToString().Trim().Equals(temp3))
                            {
                                strUpSql += string.Format(",DEPTNAME = '{0}'", SqlEscape(temp3));
                                strUpLog += string.Format(logConsole.GetLogContentTemplate(Logger.LogTypes.UPDATE), "部门名称", sysdept.Rows[i]["DEPTNAME"].ToString().Trim(), temp3);
                            }

                            string temp4 = pro.SysDept4.Trim().ToLower().Equals("null") ? "" : pro.SysDept4.Trim();
                            if (!sysdept.Rows[i]["MANAGE1"].ToString().Trim().Equals(temp4))
                            {
                                strUpSql += string.Format(",MANAGE1 = '{0}'", SqlEscape(temp4));
                                strUpLog += string.Format(logConsole.GetLogContentTemplate(Logger.LogTypes.UPDATE), "部门经理", sysdept.Rows[i]["MANAGE1"].ToString().Trim(), temp4);
                            }

                            string temp5 = pro.SysDept5.Trim().ToLower().Equals("null") ? "" : pro.SysDept5.Trim();
                            if (!sysdept.Rows[i]["MANAGE2"].ToString().Trim().Equals(temp5))
                            {
                                strUpSql += string.Format(",MANAGE2 = '{0}'", SqlEscape(temp5));
                                strUpLog += string.Format(logConsole.GetLogContentTemplate(Logger.LogTypes.UPDATE), "部门副经理", sysdept.Rows[i]["MANAGE2"].ToString().Trim(), temp5);
                            }

                            string temp6 = pro.SysDept6.Trim().ToLower().Equals("null") ? "" : pro.SysDept6.Trim();
                            if (!sysdept.Rows[i]["FINANCESOFTCODE"].ToString().Trim().Equals(temp6))
                            {
                                strUpSql += string.Format(",FINANCESOFTCODE = '{0}'", SqlEscape(temp6));
                                strUpLog += string.Format(logConsole.GetLogContentTemplate(Logger.LogTypes.UPDATE), "财务软件代码", sysdept.Rows[i]["FINANCESOFTCODE"].ToString().Trim(), temp6);
                            }

                            string temp7 = pro.SysDept7.Trim().ToLower().Equals("null") ? "" : pro.SysDept7.Trim();
                            if (!sysdept.Rows[i]["REMARK"].ToString().Trim().Equals(temp7))
                            {
                                strUpSql += string.Format(",REMARK = '{0}'", SqlEscape(temp7));
                                strUpLog += string.Format(logConsole.GetLogContentTemplate(Logger.LogTypes.UPDATE), "备注", sysdept.Rows[i]["REMARK"].ToString().Trim(), temp7);
                            }


                            

                            // Both branches give the trimmed user id, so MODIFIEDUSER changes
                            // whenever a different user saves the row.
                            string temp12 = strUserID.Trim().Equals("") ? "" : strUserID.Trim();
                            if (!sysdept.Rows[i]["MODIFIEDUSER"].ToString().Trim().Equals(temp12))
                            {
                                strUpSql += string.Format(",MODIFIEDUSER = '{0}'", SqlEscape(temp12));
                                strUpLog += string.Format(logConsole.GetLogContentTemplate(Logger.LogTypes.UPDATE), "最后一次更新操作人GID", sysdept.Rows[i]["MODIFIEDUSER"].ToString().Trim(), temp12);
                            }
                            string strTempTime = "GETDATE()";
                            // The stored time is compared with the literal text GETDATE(), and the
                            // clause passes that text unquoted so the database fills in its own
                            // current time.
                            if (!sysdept.Rows[i]["MODIFIEDTIME"].ToString().Trim().Equals(strTempTime))
                            {
                                strUpSql += string.Format(",MODIFIEDTIME = {0}", strTempTime);
                                strUpLog += string.Format(logConsole.GetLogContentTemplate(Logger.LogTypes.UPDATE), "最后一次更新操作时间", sysdept.Rows[i]["MODIFIEDTIME"].ToString().Trim(), strTempTime);
                            }
                            
                            // An UPDATE is queued only when at least one comparison above added
                            // log text.
                            if (strUpLog.Trim().Length > 1)
                            {
                                // Handles the case where DEPTNO was unchanged: ",DEPTNAME =
                                // 'x',REMARK = 'y'" becomes "DEPTNAME = 'x',REMARK = 'y'".
                                if (strUpSql.Trim().StartsWith(","))
                                {
                                    strUpSql = strUpSql.Trim().Substring(1);
                                }

                                // Gives statements such as UPDATE sys_dept SET DEPTNAME = 'x'
                                // WHERE GID = 'g1', keyed on the posted GID, which matched the
                                // stored GID after trimming.
                                string strCmdText = string.Format("UPDATE {0} SET {1} WHERE GID = '{2}'", "sys_dept", strUpSql, SqlEscape(pro.SysDept1.Trim()));
                                upSqlList.Add(strCmdText);
                                strLogList.Add(string.Format("更新部门标识 {0} {1}", pro.SysDept1.Trim(), strUpLog));
                            }
                            

                            sysdeptInfoEntries.Remove(pro);
                            break;
                        }
                    }

               }
                int i_CntUp = 0;
                if (upSqlList.Count > 0)
                {
                    // All queued updates are handed over in one call after every stored row has
                    // been compared.
                    i_CntUp = grSysDeptDA.UpdateSysDeptFromGrid(upSqlList);
                    if (i_CntUp == 1)
                    {
                    }
                }


                // Entries left here had no stored row with the same GID under that link id, so
                // they are inserted. If two entries share a GID, only the first is matched and the
                // second is inserted.
                if (sysdeptInfoEntries.Count > 0)
                {
                    InsertSysDept(sysdeptInfoEntries, 1);
                }
                    // Clearing the hidden field keeps the same JSON from being sent back and saved
                    // again on the next postback.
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
        /// Builds one INSERT per entry with matching column and value lists and sends them in a
        /// single call. CREATETIME and MODIFIEDTIME are not given values here.
        /// </summary>
        public void InsertSysDept(List<JsonSysDeptEntity> SysDeptEntities, int iType)
        {
            ArrayList cmdTextArrayList = new ArrayList();
            SysDeptDA grSysDeptDA = new SysDeptDA();
            foreach (JsonSysDeptEntity dataInfo in SysDeptEntities)
            {
                string strTempKey = "";
                string strTempValue = "";
                string strRealSql = "";

                strTempKey += "GID";
                // Unlike the update path, only the exact lowercase text null is blanked here, and
                // nothing is lowercased first.
                strTempValue += string.Format("'{0}'", SqlEscape(dataInfo.SysDept1.Trim().Equals("null") ? "" : dataInfo.SysDept1.Trim()));

                strTempKey += ",DEPTNO";
                strTempValue += string.Format(",'{0}'", SqlEscape(dataInfo.SysDept2.Trim().Equals("null") ? "" : dataInfo.SysDept2.Trim()));

                strTempKey += ",DEPTNAME";
                strTempValue += string.Format(",'{0}'", SqlEscape(dataInfo.SysDept3.Trim().Equals("null") ? "" : dataInfo.SysDept3.Trim()));

                strTempKey += ",MANAGE1";
                strTempValue += string.Format(",'{0}'", SqlEscape(dataInfo.SysDept4.Trim().Equals("null") ? "" : dataInfo.SysDept4.Trim()));

                strTempKey += ",MANAGE2";
                strTempValue += string.Format(",'{0}'", SqlEscape(dataInfo.SysDept5.Trim().Equals("null") ? "" : dataInfo.SysDept5.Trim()));

                strTempKey += ",FINANCESOFTCODE";
                strTempValue += string.Format(",'{0}'", SqlEscape(dataInfo.SysDept6.Trim().Equals("null") ? "" : dataInfo.SysDept6.Trim()));

                strTempKey += ",REMARK";
                strTempValue += string.Format(",'{0}'", SqlEscape(dataInfo.SysDept7.Trim().Equals("null") ? "" : dataInfo.SysDept7.Trim()));
               
                strTempKey += ",LINKID";
                // LINKID is escaped but neither trimmed nor checked for the null text, unlike the
                // other columns.
                strTempValue += string.Format(",'{0}'", SqlEscape(dataInfo.SysDept8));

                strTempKey += ",CREATEUSER";
                strTempValue += string.Format(",'{0}'", SqlEscape(strUserID.Trim()));

                strTempKey += ",MODIFIEDUSER";
                strTempValue += string.Format(",'{0}'", SqlEscape(strUserID.Trim()));

                if (!strTempKey.Trim().Equals("") && !strTempValue.Trim().Equals(""))
                {
                    if (strTempKey.Trim().StartsWith(","))
                    {
                        strTempKey = strTempKey.Trim().Substring(1);
                    }
                    if (strTempValue.Trim().StartsWith(","))
                    {
                        strTempValue = strTempValue.Trim().Substring(1);
                    }

                    // For example: INSERT INTO sys_dept (GID,DEPTNO,...,MODIFIEDUSER)
                    // VALUES('g1','D01',...,'u1').
                    strRealSql = string.Format("INSERT INTO {0} ({1}) VALUES({2})", "sys_dept", strTempKey, strTempValue);
                    cmdTextArrayList.Add(strRealSql);
                }

            }
            int i_InsCnt = 0;            
            if (cmdTextArrayList.Count > 0)
            {
                i_InsCnt = grSysDeptDA.InsertSysDeptFromGrid(cmdTextArrayList);
            }
        }

        /// <summary>
        /// The cast throws if the JSON library returns an object of any other type, for example
        /// when the posted text describes a different shape.
        /// </summary>
        public JsonSysDeptGroupEntity GetPostEntity(string tempValue)
        {
            JsonSysDeptGroupEntity data = (JsonSysDeptGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            return data;
        }
    }
}
