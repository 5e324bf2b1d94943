/*
 * Serves the HS detail grid of one sea-export order, named by the id query value, and saves grid
 * edits that come back as JSON in the recvContainer hidden field. Page_Load first requires a
 * session user. It then reads the visible and operate ranges for the order module, and it disables
 * the toolbar and the grid when the operate range denies this user the order. Only when saving is
 * still allowed and JSON has arrived is the payload deserialized through GetPostEntity and handed
 * to SaveRecvOpSeaeHS. That method compares each posted row with the stored rows of the same BSNO,
 * batches UPDATE statements for changed columns and passes unmatched rows to InsertOpSeaeHS.
 * SqlText and SqlNumber format every value placed into the SQL text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CalbeRo.Log;
using CalbeRo.EntityDA;
using System.Data;
using CalbeRo.Models;

namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoHS : System.Web.UI.Page
    {

        /// <summary>
        /// The field has the same name as its type; calls such as RangeDA.GetVISIBLERANGE below
        /// resolve to this instance.
        /// </summary>
        private RangeDA RangeDA = new RangeDA();
        public string strUserID;
        /// <summary>
        /// Raw grid JSON, read fresh on every request; an empty value means there is nothing to
        /// save.
        /// </summary>
        private string recvJSON;
        /// <summary>
        /// Order number from the id query value; the SELECT filter and every UPDATE and INSERT use
        /// it, so it must be set before SaveRecvOpSeaeHS or InsertOpSeaeHS runs.
        /// </summary>
        private string strSeaBSNO;

        protected HtmlHead Head2;
        protected HtmlForm form1;
        protected HtmlGenericControl divadd;
        protected HtmlGenericControl divsave;
        protected HtmlGenericControl divdel;
        protected HtmlGenericControl divrollback;
        protected HtmlGenericControl divrefresh;
        protected HtmlGenericControl mygrid_container_recv;
        protected HtmlInputHidden dvOrderNumVal;
        protected HtmlInputHidden payContainer;
        protected HtmlInputHidden recvContainer;
        protected HtmlInputHidden gainContainer;
        /// <summary>
        /// Visible and operate range codes for the order module, written to hidden fields so the
        /// client sees the same values the server checks.
        /// </summary>
        protected HtmlInputHidden hdRangeV;
        protected HtmlInputHidden hdRangeO;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session user the request is transferred to the error page and nothing
            // below runs.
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
            // On a postback this holds the pending grid changes that the client wrote into the
            // hidden field.
            recvJSON = recvContainer.Value.Trim();
            if (Request.QueryString["id"] != null)
            {
                // Requests without an id skip all of this: the else branch writes -1 and ends the
                // response.
                strSeaBSNO = Request.QueryString["id"].ToString().Trim();
                dvOrderNumVal.Value = Request.QueryString["id"].ToString().Trim();
                //根据参数give value
                hdRangeV.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modOrderManagement");
                hdRangeO.Value = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modOrderManagement");
                if (Request.QueryString["hdenabled"] != null)//主单新增时hdenable不是禁止的，但是前台数据作废之后禁止删除新增和粘贴行的权限，单据作废之后，权限为只能查看
                {
                    //表明单据已经作废了
                    if (Request.QueryString["hdenabled"].ToString() == "false")
                    {
                        // Forcing 4 here, before the range comparison, sends the request into the
                        // branch that disables all editing, but only when the visible range is not
                        // also 4.
                        hdRangeO.Value = "4";
                    }

                }
                string vCompanyid = "";
                // blnCanSave starts true and only the branches below clear it. The chain runs only
                // when the visible and operate ranges differ, so with V=1 and O=1 no lookup
                // happens and saving stays allowed.
                bool blnCanSave = true;

                //全部权限则可以操作
                if (hdRangeV.Value.Trim() != hdRangeO.Value.Trim())
                {
                    // Range 0 imposes nothing: no control is disabled and saving stays allowed.
                    if (hdRangeO.Value.Trim().Equals("0"))
                    {
                    }
                    else if (hdRangeO.Value.Trim().Equals("1"))
                    {
                        // Ranges 1, 2 and 3 each match the order against a scope of the user
                        // through a different lookup. An empty result disables add, save, delete,
                        // rollback and the grid, and blocks the save below.
                        vCompanyid = RangeDA.GetOrderManagementCompany(strUserID.Trim(), strSeaBSNO);
                        //公司
                        if (vCompanyid == "")
                        {
                            blnCanSave = false;
                            //disable
                            divadd.Disabled = true;
                            divsave.Disabled = true;
                            divdel.Disabled = true;
                            divrollback.Disabled = true;
                            mygrid_container_recv.Disabled = true;
                        }
                    }
                    else if (hdRangeO.Value.Trim().Equals("2"))
                    {
                        vCompanyid = RangeDA.GetOrderManagementDEPT(strUserID.Trim(), strSeaBSNO);
                        //部门
                        if (vCompanyid == "")
                        {
                            blnCanSave = false;
                            //disable
                            divadd.Disabled = true;
                            divsave.Disabled = true;
                            divdel.Disabled = true;
                            divrollback.Disabled = true;
                            mygrid_container_recv.Disabled = true;
                        }
                    }
                    else if (hdRangeO.Value.Trim().Equals("3"))
                    {
                        vCompanyid = RangeDA.GetOrderManagementPerson(strUserID.Trim(), strSeaBSNO);
                        //个人
                        if (vCompanyid == "")
                        {
                            blnCanSave = false;
                            divadd.Disabled = true;
                            divsave.Disabled = true;
                            divdel.Disabled = true;
                            divrollback.Disabled = true;
                            mygrid_container_recv.Disabled = true;
                        }
                    }
                    else if (hdRangeO.Value.Trim().Equals("4"))
                    {
                        // Range 4 disables the same controls without any lookup.
                        blnCanSave = false;
                        divadd.Disabled = true;
                        divsave.Disabled = true;
                        divdel.Disabled = true;
                        divrollback.Disabled = true;
                        mygrid_container_recv.Disabled = true;
                    }
                }


                // Both conditions must hold: a non-empty payload and a range that left saving
                // allowed. JSON posted by a blocked user is ignored without any message.
                if (!recvJSON.Trim().Equals("") && blnCanSave)
                {

                    JsonOpSeaeHSGroupEntity tempGroupEntity = GetPostEntity(recvJSON);
                    List<JsonOpSeaeHSEntity> myJsonOpSeaeHSEntity = new List<JsonOpSeaeHSEntity>();


                    myJsonOpSeaeHSEntity = tempGroupEntity.JsonOpSeaeHSEntities;
                    SaveRecvOpSeaeHS(tempGroupEntity);
                    recvJSON = "";
                }

            }
            else
            {
                Response.Write("-1");
                Response.End();
            }
        }
        #region  private method
        /// <summary>
        /// 保存HS明细
        /// </summary>
        /// <param name="tempGroupEntity"></param>
        private void SaveRecvOpSeaeHS(JsonOpSeaeHSGroupEntity tempGroupEntity)
        {
            // A null group only clears the pending JSON. An empty row list returns before any
            // query, so nothing is read or written.
            if (tempGroupEntity != null)
            {
                List<JsonOpSeaeHSEntity> myJsonOpSeaeHSEntity = new List<JsonOpSeaeHSEntity>();
                // This is the group's own list, not a copy. The matching loop removes rows from
                // it, and whatever remains afterwards is treated as new.
                myJsonOpSeaeHSEntity = tempGroupEntity.JsonOpSeaeHSEntities;

                OpSeaeHSDA OpSeaeHSda = new OpSeaeHSDA();
                DataTable dt = new DataTable();
                string strSql = "";
                if (tempGroupEntity.JsonOpSeaeHSEntities.Count > 0)
                {
                    // Loads every stored row of this order so that each posted row can be matched
                    // by GID; SqlText doubles any quote in the order number.
                    string strBsno = strSeaBSNO.Trim();
                    //条件
                    strSql = " SELECT GID,BSNO,CNTRNO,CARGOCODE,CARGOID,PKGS1,KINDPKGS1,NOPKGS1,CARGOGROSSWT1,CARGOMEASUREMENT1,PKGS2,"
                     + "KINDPKGS2,NOPKGS2,CARGOGROSSWT2,CARGOMEASUREMENT2,KGS,CBM,CONSIGNMENTNO,COUNTRYCODE,REMARK"
                     + " FROM op_seae_hs "
                    + "WHERE 1=1 AND BSNO = '" + SqlText(strBsno) + "'";
                }
                else
                {
                    return;
                }
                dt = OpSeaeHSda.GetExcuteSql(strSql).Tables[0];
                // Collects one UPDATE per changed row, sent in a single call after the loop. The
                // second list gathers one log line per changed row.
                ArrayList myArrayListToModify = new ArrayList();
                ArrayList myArrayListLogToModify = new ArrayList();

                Logger logger = Logger.Instance;
                // For each stored row, the posted rows are scanned for the one whose OpSeaeHS1
                // equals the stored GID. Posted rows with no stored match stay in the list for
                // insertion.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    foreach (JsonOpSeaeHSEntity jse in myJsonOpSeaeHSEntity)
                    {
                        //修改
                        if (dt.Rows[i]["GID"].ToString().Trim().Equals(jse.OpSeaeHS1.Trim()))
                        {
                            string strSqlToModify = "";
                            string tempLog = ""; string tempValue = "";
                            LogEntity tempLogEntity = new LogEntity();
                            // Every column follows the same steps. A posted null, in any letter
                            // case, becomes empty text (or 0 for numeric columns). The result is
                            // compared as trimmed text with the stored value, and only a
                            // difference adds a SET clause and an old-to-new log entry. Because
                            // the comparison is on text, a stored 12.00 and a posted 12 count as
                            // different.
                            tempValue = jse.OpSeaeHS2.Trim().ToLower().Equals("null") ? "" : jse.OpSeaeHS2.Trim();
                            if (!dt.Rows[i]["CNTRNO"].ToString().Trim().Equals(tempValue))
                            {
                                // CNTRNO is the only clause written without a leading comma. When
                                // it is unchanged, the first clause starts with a comma, which is
                                // stripped before the UPDATE is built.
                                strSqlToModify += string.Format(" CNTRNO = '{0}'", SqlText(tempValue));
                                tempLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "箱号", dt.Rows[i]["CNTRNO"].ToString().Trim(), tempValue);
                            }
                            tempValue = jse.OpSeaeHS3.Trim().ToLower().Equals("null") ? "" : jse.OpSeaeHS3.Trim();
                            if (!dt.Rows[i]["CARGOCODE"].ToString().Trim().Equals(tempValue))
                            {
                                strSqlToModify += string.Format(",CARGOCODE = '{0}'", SqlText(tempValue));
                                tempLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "海关HS码", dt.Rows[i]["CARGOCODE"].ToString().Trim(), tempValue);
                            }
                            tempValue = jse.OpSeaeHS4.Trim().ToLower().Equals("null") ? "" : jse.OpSeaeHS4.Trim();
                            if (!dt.Rows[i]["CARGOID"].ToString().Trim().Equals(tempValue))
                            {
                                strSqlToModify += string.Format(",CARGOID = '{0}'", SqlText(tempValue));
                                tempLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "货物标识", dt.Rows[i]["CARGOID"].ToString().Trim(), tempValue);
                            }
                            // Numeric columns go through ToString and SqlNumber, so a value that
                            // parses as a decimal is written unquoted and anything else is written
                            // as a quoted string.
                            tempValue = jse.OpSeaeHS5.ToString().Trim().ToLower().Equals("null") ? "0" : jse.OpSeaeHS5.ToString().Trim();
                            if (!dt.Rows[i]["PKGS1"].ToString().Trim().Equals(tempValue))
                            {
                                strSqlToModify += string.Format(",PKGS1 = {0}", SqlNumber(tempValue));
                                tempLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "第一层包装件数", dt.Rows[i]["PKGS1"].ToString().Trim(), tempValue);
                            }
                            tempValue = jse.OpSeaeHS6.Trim().ToLower().Equals("null") ? "" : jse.OpSeaeHS6.Trim();
                            if (!dt.Rows[i]["KINDPKGS1"].ToString().Trim().Equals(tempValue))
                            {
                                strSqlToModify += string.Format(",KINDPKGS1 = '{0}'", SqlText(tempValue));
                                tempLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "第一层包装类型", dt.Rows[i]["KINDPKGS1"].ToString().Trim(), tempValue);
                            }
                            tempValue = jse.OpSeaeHS7.Trim().ToLower().Equals("null") ? "" : jse.OpSeaeHS7.Trim();
                            if (!dt.Rows[i]["NOPKGS1"].ToString().Trim().Equals(tempValue))
                            {
                                strSqlToModify += string.Format(",NOPKGS1 = '{0}'", SqlText(tempValue));
                                tempLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "第一层包装说明", dt.Rows[i]["NOPKGS1"].ToString().Trim(), tempValue);
                            }
                            tempValue = jse.OpSeaeHS8.ToString().Trim().ToLower().Equals("null") ? "0" : jse.OpSeaeHS8.ToString().Trim();
                            if (!dt.Rows[i]["CARGOGROSSWT1"].ToString().Trim().Equals(tempValue))
                            {
                                strSqlToModify += string.Format(",CARGOGROSSWT1 = {0}", SqlNumber(tempValue));
                                tempLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "第一层包装皮重", dt.Rows[i]["CARGOGROSSWT1"].ToString().Trim(), tempValue);
                            }
                            tempValue = jse.OpSeaeHS9.ToString().Trim().ToLower().Equals("null") ? "0" : jse.OpSeaeHS9.ToString().Trim();
                            if (!dt.Rows[i]["CARGOMEASUREMENT1"].ToString().Trim().Equals(tempValue))
                            {
                                strSqlToModify += string.Format(",CARGOMEASUREMENT1 = {0}", SqlNumber(tempValue));
                                tempLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "第一层包装尺码", dt.Rows[i]["CARGOMEASUREMENT1"].ToString().Trim(), tempValue);
                            }
                            tempValue = jse.OpSeaeHS10.ToString().Trim().ToLower().Equals("null") ? "0" : jse.OpSeaeHS10.ToString().Trim();
                            if (!dt.Rows[i]["PKGS2"].ToString().Trim().Equals(tempValue))
                            {
                                strSqlToModify += string.Format(",PKGS2 = {0}", SqlNumber(tempValue));
                                tempLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "第二层包装件数", dt.Rows[i]["PKGS2"].ToString().Trim(), tempValue);
                            }
                            tempValue = jse.OpSeaeHS11.Trim().ToLower().Equals("null") ? "" : jse.OpSeaeHS11.Trim();
                            if (!dt.Rows[i]["KINDPKGS2"].ToString().Trim().Equals(tempValue))
                            {
                                strSqlToModify += string.Format(",KINDPKGS2 = '{0}'", SqlText(tempValue));
                                tempLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "第二层包装类型", dt.Rows[i]["KINDPKGS2"].ToString().Trim(), tempValue);
                            }
                            tempValue = jse.OpSeaeHS12.Trim().ToLower().Equals("null") ? "" : jse.OpSeaeHS12.Trim();
                            if (!dt.Rows[i]["NOPKGS2"].ToString().Trim().Equals(tempValue))
                            {
                                strSqlToModify += string.Format(",NOPKGS2 = '{0}'", SqlText(tempValue));
                                tempLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "第二层包装说明", dt.Rows[i]["NOPKGS2"].ToString().Trim(), tempValue);
                            }
                            tempValue = jse.OpSeaeHS13.ToString().Trim().ToLower().Equals("null") ? "0" : jse.OpSeaeHS13.ToString().Trim();
                            if (!dt.Rows[i]["CARGOGROSSWT2"].ToString().Trim().Equals(tempValue))
                            {
                                strSqlToModify += string.Format(",CARGOGROSSWT2 = {0}", SqlNumber(tempValue));
                                tempLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "第二层包装皮重", dt.Rows[i]["CARGOGROSSWT2"].ToString().Trim(), tempValue);
                            }
                            tempValue = jse.OpSeaeHS14.ToString().Trim().ToLower().Equals("null") ? "0" : jse.OpSeaeHS14.ToString().Trim();
                            if (!dt.Rows[i]["CARGOMEASUREMENT2"].ToString().Trim().Equals(tempValue))
                            {
                                strSqlToModify += string.Format(",CARGOMEASUREMENT2 = {0}", SqlNumber(tempValue));
                                tempLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "第二层包装尺码", dt.Rows[i]["CARGOMEASUREMENT2"].ToString().Trim(), tempValue);
                            }
                            tempValue = jse.OpSeaeHS15.ToString().Trim().ToLower().Equals("null") ? "0" : jse.OpSeaeHS15.ToString().Trim();
                            if (!dt.Rows[i]["KGS"].ToString().Trim().Equals(tempValue))
                            {
                                strSqlToModify += string.Format(",KGS = {0}", SqlNumber(tempValue));
                                tempLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "货净重", dt.Rows[i]["KGS"].ToString().Trim(), tempValue);
                            }
                            tempValue = jse.OpSeaeHS16.ToString().Trim().ToLower().Equals("null") ? "0" : jse.OpSeaeHS16.ToString().Trim();
                            if (!dt.Rows[i]["CBM"].ToString().Trim().Equals(tempValue))
                            {
                                strSqlToModify += string.Format(",CBM = {0}", SqlNumber(tempValue));
                                tempLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "货物体积", dt.Rows[i]["CBM"].ToString().Trim(), tempValue);
                            }
                            tempValue = jse.OpSeaeHS17.Trim().ToLower().Equals("null") ? "" : jse.OpSeaeHS17.Trim();
                            if (!dt.Rows[i]["CONSIGNMENTNO"].ToString().Trim().Equals(tempValue))
                            {
                                strSqlToModify += string.Format(",CONSIGNMENTNO = '{0}'", SqlText(tempValue));
                                tempLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "托运编号", dt.Rows[i]["CONSIGNMENTNO"].ToString().Trim(), tempValue);
                            }
                            tempValue = jse.OpSeaeHS18.Trim().ToLower().Equals("null") ? "" : jse.OpSeaeHS18.Trim();
                            if (!dt.Rows[i]["COUNTRYCODE"].ToString().Trim().Equals(tempValue))
                            {
                                strSqlToModify += string.Format(",COUNTRYCODE = '{0}'", SqlText(tempValue));
                                tempLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "货物原产国代码", dt.Rows[i]["COUNTRYCODE"].ToString().Trim(), tempValue);
                            }
                            tempValue = jse.OpSeaeHS19.Trim().ToLower().Equals("null") ? "" : jse.OpSeaeHS19.Trim();
                            if (!dt.Rows[i]["REMARK"].ToString().Trim().Equals(tempValue))
                            {
                                strSqlToModify += string.Format(",REMARK = '{0}'", SqlText(tempValue));
                                tempLog += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "备注", dt.Rows[i]["REMARK"].ToString().Trim(), tempValue);
                            }

                            // tempLog is only appended to when a column differs, so an empty log
                            // means the row is unchanged. Such a row produces no statement but is
                            // still removed from the insert list.
                            if (tempLog.Trim().Length > 1)
                            {
                                // Example: only CARGOCODE changed, so the clause ",CARGOCODE =
                                // 'x'" becomes "CARGOCODE = 'x'".
                                if (strSqlToModify.Trim().StartsWith(","))
                                {
                                    strSqlToModify = strSqlToModify.Trim().Substring(1);
                                }
                                // The WHERE clause matches both GID and BSNO, so a posted GID can
                                // only update a row of the current order.
                                strSql = string.Format("UPDATE {0} SET {1} WHERE GID = '{2}' AND BSNO = '{3}'", "op_seae_hs", strSqlToModify, SqlText(jse.OpSeaeHS1.Trim()), SqlText(strSeaBSNO.Trim()));
                                myArrayListToModify.Add(strSql);
                                myArrayListLogToModify.Add(string.Format("更新账户标识 {0} {1}", jse.OpSeaeHS1.Trim(), tempLog));

                            }
                            // Removing inside the foreach works only because the break leaves the
                            // loop at once; continuing the enumeration after Remove would throw.
                            // Each stored row therefore consumes at most one posted row, and any
                            // duplicate copies of the same GID are left to be inserted.
                            myJsonOpSeaeHSEntity.Remove(jse);
                            break;
                        }
                    }
                }
                int iResult;
                //修改
                if (myArrayListToModify.Count > 0)
                {
                    // Updates are sent before inserts.
                    iResult = OpSeaeHSda.UpdateOpSeaeHSFromGrid(myArrayListToModify);
                }
                //新增
                if (myJsonOpSeaeHSEntity.Count > 0)
                {
                    // Every posted row that matched no stored GID is inserted, including rows with
                    // an empty or unknown GID.
                    InsertOpSeaeHS(myJsonOpSeaeHSEntity, 1);
                }

                recvJSON = "";
                // Clearing the hidden field means the page renders with no pending JSON, so the
                // next postback does not resubmit the same changes.
                recvContainer.Value = "";
            }
            else
            {
                recvJSON = "";
                recvContainer.Value = "";
            }


        }

        /// <summary>
        /// 插入HS列表
        /// </summary>
        /// <param name="OpSeaeHSEntities"></param>
        /// <param name="iType"></param>
        public void InsertOpSeaeHS(List<JsonOpSeaeHSEntity> OpSeaeHSEntities, int iType)
        {

            // Builds one INSERT per posted row, with columns and values appended side by side in
            // the same order, and sends them all in one call at the end.
            ArrayList myArrayList = new ArrayList();
            OpSeaeHSDA OpSeaeHSda = new OpSeaeHSDA();
            foreach (JsonOpSeaeHSEntity jse in OpSeaeHSEntities)
            {
                string strColumn = "";
                string strValue = "";
                string strSql = "";


                strColumn += "GID";
                // Here a field is blanked only when it is exactly lowercase null; the update path
                // ignores letter case. GID is taken from the posted row as it is.
                strValue += string.Format("'{0}'", SqlText(jse.OpSeaeHS1.Trim().Equals("null") ? "" : jse.OpSeaeHS1.Trim()));
                strColumn += ",CNTRNO";
                strValue += string.Format(",'{0}'", SqlText(jse.OpSeaeHS2.Trim().Equals("null") ? "" : jse.OpSeaeHS2.Trim()));
                strColumn += ",CARGOCODE";
                strValue += string.Format(",'{0}'", SqlText(jse.OpSeaeHS3.Trim().Equals("null") ? "" : jse.OpSeaeHS3.Trim()));
                strColumn += ",CARGOID";
                strValue += string.Format(",'{0}'", SqlText(jse.OpSeaeHS4.Trim().Equals("null") ? "" : jse.OpSeaeHS4.Trim()));
                strColumn += ",PKGS1";
                // Numeric fields use 0 for null and SqlNumber for formatting. For example, 3.5 is
                // written as 3.5, while 1,200 fails the decimal parse and is written as '1,200'.
                strValue += string.Format(",{0}", SqlNumber(jse.OpSeaeHS5.ToString().Trim().Equals("null") ? "0" : jse.OpSeaeHS5.ToString().Trim()));
                strColumn += ",KINDPKGS1";
                strValue += string.Format(",'{0}'", SqlText(jse.OpSeaeHS6.Trim().Equals("null") ? "" : jse.OpSeaeHS6.Trim()));
                strColumn += ",NOPKGS1";
                strValue += string.Format(",'{0}'", SqlText(jse.OpSeaeHS7.Trim().Equals("null") ? "" : jse.OpSeaeHS7.Trim()));
                strColumn += ",CARGOGROSSWT1";
                strValue += string.Format(",{0}", SqlNumber(jse.OpSeaeHS8.ToString().Trim().Equals("null") ? "0" : jse.OpSeaeHS8.ToString().Trim()));
                strColumn += ",CARGOMEASUREMENT1";
                strValue += string.Format(",{0}", SqlNumber(jse.OpSeaeHS9.ToString().Trim().Equals("null") ? "0" : jse.OpSeaeHS9.ToString().Trim()));
                strColumn += ",PKGS2";
                strValue += string.Format(",{0}", SqlNumber(jse.OpSeaeHS10.ToString().Trim().Equals("null") ? "0" : jse.OpSeaeHS10.ToString().Trim()));
                strColumn += ",KINDPKGS2";
                strValue += string.Format(",'{0}'", SqlText(jse.OpSeaeHS11.Trim().Equals("null") ? "" : jse.OpSeaeHS11.Trim()));
                strColumn += ",NOPKGS2";
                strValue += string.Format(",'{0}'", SqlText(jse.OpSeaeHS12.Trim().Equals("null") ? "" : jse.OpSeaeHS12.Trim()));
                strColumn += ",CARGOGROSSWT2";
                strValue += string.Format(",{0}", SqlNumber(jse.OpSeaeHS13.ToString().Trim().Equals("null") ? "0" : jse.OpSeaeHS13.ToString().Trim()));
                strColumn += ",CARGOMEASUREMENT2";
                strValue += string.Format(",{0}", SqlNumber(jse.OpSeaeHS14.ToString().Trim().Equals("null") ? "0" : jse.OpSeaeHS14.ToString().Trim()));
                strColumn += ",KGS";
                strValue += string.Format(",{0}", SqlNumber(jse.OpSeaeHS15.ToString().Trim().Equals("null") ? "0" : jse.OpSeaeHS15.ToString().Trim()));
                strColumn += ",CBM";
                strValue += string.Format(",{0}", SqlNumber(jse.OpSeaeHS16.ToString().Trim().Equals("null") ? "0" : jse.OpSeaeHS16.ToString().Trim()));
                strColumn += ",CONSIGNMENTNO";
                strValue += string.Format(",'{0}'", SqlText(jse.OpSeaeHS17.Trim().Equals("null") ? "" : jse.OpSeaeHS17.Trim()));
                strColumn += ",COUNTRYCODE";
                strValue += string.Format(",'{0}'", SqlText(jse.OpSeaeHS18.Trim().Equals("null") ? "" : jse.OpSeaeHS18.Trim()));
                strColumn += ",REMARK";
                strValue += string.Format(",'{0}'", SqlText(jse.OpSeaeHS19.Trim().Equals("null") ? "" : jse.OpSeaeHS19.Trim()));
                strColumn += ",BSNO";
                // BSNO and CREATEUSER come from page state, not from the posted row, so this
                // method depends on Page_Load having read the id and the session user.
                strValue += string.Format(",'{0}'", SqlText(strSeaBSNO.Trim()));
                strColumn += ",CREATEUSER";
                strValue += string.Format(",'{0}'", SqlText(strUserID.Trim()));

                if (!strColumn.Trim().Equals("") && !strValue.Trim().Equals(""))
                {
                    if (strColumn.Trim().StartsWith(","))
                    {
                        strColumn = strColumn.Trim().Substring(1);
                    }
                    if (strValue.Trim().StartsWith(","))
                    {
                        strValue = strValue.Trim().Substring(1);
                    }
                    // Example result: INSERT INTO op_seae_hs (GID,CNTRNO,...,BSNO,CREATEUSER)
                    // VALUES('g1','C1',...,'order','user').
                    strSql = string.Format("INSERT INTO {0} ({1}) VALUES({2})", "op_seae_hs", strColumn, strValue);
                    myArrayList.Add(strSql);
                }
            }
            int iResult;
            if (myArrayList.Count > 0)
            {
                iResult = OpSeaeHSda.InsertOpSeaeHSFromGrid(myArrayList);
            }
        }

        /// <summary>
        /// 根据传入的 json 值 转换 对象
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        public JsonOpSeaeHSGroupEntity GetPostEntity(string tempValue)
        {
            // Deserializes with the shared JsonHelper instance and casts the result. A null result
            // passes through, and SaveRecvOpSeaeHS then only clears the field. An object of
            // another type makes the cast throw InvalidCastException.
            JsonOpSeaeHSGroupEntity tempGroupEntity = (JsonOpSeaeHSGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            return tempGroupEntity;

        }

        /// <summary>
        /// Doubles every single quote so the value stays inside its quoted SQL literal; for
        /// example, it's becomes it''s. A null value becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the text unquoted only when it parses as a decimal under the invariant culture
        /// with NumberStyles.Float, which accepts a sign, a decimal point, an exponent and
        /// surrounding white space but no thousands separator. For example, -2.5e1 passes, while
        /// 1,200 comes back as '1,200'.
        /// </summary>
        private static string SqlNumber(string value)
        {
            decimal number;
            if (decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return value;
            }
            return "'" + SqlText(value) + "'";
        }
        #endregion
    }
}
