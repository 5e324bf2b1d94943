/*
 * Saves the header and line items of one accounting voucher, identified by the ordno query value,
 * taking the lines as JSON that the client grid puts into the recvContainer hidden field.
 * Page_Load checks the session, fills the header fields on first load, and on any request that
 * carries JSON hands the parsed group to SaveRecvCwVouchersAddDo. That method updates stored items
 * whose GID matches a posted line, but only when a field differs. It then renumbers the voucher
 * when its date moves to another year and month, refreshes the debit and credit totals, and passes
 * the unmatched lines to InsertCwVouchersAddDo, which adds them one by one. Both save paths take
 * the accounting flags and the D/C side from the cw_design and cw_accitems rows for the AR and AP
 * accounts, and hdOrdno and hdVOUALLNO carry the voucher keys across postbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Data;

using JsonHelper;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.CW
{
    /// <summary>
    /// 开题-付款单，收款单，日记账增加及修改的页面响应
    /// </summary>
    public partial class CwVouchersAddDo : System.Web.UI.Page
    {
        /// <summary>
        /// Page-level data helpers; getVOUNO uses this T_ALL_DA instance, while Page_Load and both
        /// save methods create local instances under the same name.
        /// </summary>
        RangeDA RangeDA = new RangeDA();
        T_ALL_DA T_ALL_DA = new T_ALL_DA();

        /// <summary>
        /// Raw JSON read from recvContainer on each request; it is emptied again once the batch has
        /// been handled.
        /// </summary>
        string recvJSON;
        /// <summary>
        /// Server date as yyyy-mm-dd text, read from the database on every request rather than from
        /// the web server clock.
        /// </summary>
        public string strdate;
        /// <summary>
        /// strUserID is written as MODIFIEDUSER on every item the save paths build, so the save
        /// depends on the session check below.
        /// </summary>
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;
        /// <summary>
        /// 响应函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {

            // A session without USERID is transferred to the friendly error page and the method
            // returns, so nothing below, including the save, runs without a user.
            if (Session["USERID"] != null)
            { strUserID = Session["USERID"].ToString().Trim(); hdUserID.Value = strUserID; }
            else { Server.Transfer("~/Error/FriendError.aspx"); return; }

            // A missing SHOWNAME, COMPANYID or DEPTNAME is tolerated and leaves the matching field
            // null.
            if (Session["SHOWNAME"] != null)
            { strShowName = Session["SHOWNAME"].ToString(); }

            if (Session["COMPANYID"] != null)
            { strCompanyID = Session["COMPANYID"].ToString(); }


            if (Session["DEPTNAME"] != null)
            { strDeptName = Session["DEPTNAME"].ToString(); }

            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            // CONVERT style 20 gives yyyy-mm-dd hh:mi:ss, and char(10) keeps the first ten
            // characters, so only the date part remains.
            strdate = T_ALL_DA.GetStrSQL("rq", "select convert(char(10),getdate(),20) as rq");

            // The query value overwrites hdOrdno on every request, postbacks included; without it
            // hdOrdno keeps its posted value, and an empty hdOrdno means there is no stored
            // voucher to load.
            if (Request.QueryString["ordno"] != null) { hdOrdno.Value = Request.QueryString["ordno"].ToString();}
            
            //绑定页面控件数据 是单据并且不是新增
            if (!IsPostBack)
            {
                CalbeRo.EntityDA.CwVouchersDA CalbeRo_EntityDA_CwVouchersDA = new CalbeRo.EntityDA.CwVouchersDA();
                CalbeRo.Models.CwVouchersEntity CalbeRo_Models_CwVouchersEntity = new CalbeRo.Models.CwVouchersEntity();
                //修改
                if (hdOrdno.Value.Trim() != "")
                {
                   
                    // Edit mode on first load only: GetModel reads the voucher by ORDNO, and the
                    // hidden fields filled here round-trip on postbacks, so the save path still
                    // sees the original values.
                    CalbeRo_Models_CwVouchersEntity = CalbeRo_EntityDA_CwVouchersDA.GetModel(hdOrdno.Value.Trim());
                    
                    // The preparer is put in a hidden field because the combo is built on the
                    // client by initcomboPREPARED, which is registered at the end of Page_Load.
                    hd_comboPREPARED.Value = CalbeRo_Models_CwVouchersEntity.PREPARED.ToString().Trim();
                    // Shown as yyyy-MM-dd; the save later replaces slashes with dashes and slices
                    // the year and month out of this text by position.
                    tbVOUDATE.Text = CalbeRo_Models_CwVouchersEntity.VOUDATE.ToString("yyyy-MM-dd").Trim();
                    // The rate box starts empty, so the page-rate conversion in the update path
                    // applies only after the user types a rate.
                    tbRATE.Text = "";
                    // Keeps the stored year+month+serial code. The save compares against it to
                    // decide whether to renumber, and getVOUNO leaves it out when it looks for the
                    // highest serial.
                    hdVOUALLNO.Value = CalbeRo_Models_CwVouchersEntity.VOUALLNO.ToString().Trim();
                    
                }

            }

            //接受明细信息并添加或修改数据
            recvJSON = "";
            // The client grid writes its posted lines here as JSON; any non-empty value triggers a
            // save, on first load or on a postback.
            recvJSON = recvContainer.Value.Trim();

            if (!recvJSON.Trim().Equals(""))
            {
                // The parsed group carries the list of posted lines that both the update and the
                // insert steps work from.
                CalbeRo.Models.JsonCwVouchersAddDoGroupEntity tempGroupEntity = GetPostEntity(recvJSON);

                List<CalbeRo.Models.JsonCwVouchersAddDoEntity> JsonCwVouchersAddDoEntity = new List<CalbeRo.Models.JsonCwVouchersAddDoEntity>();
                JsonCwVouchersAddDoEntity = tempGroupEntity.JsonCwVouchersAddDoEntities;
                // The save clears recvContainer at its end, so the same JSON is not applied again
                // when the field round-trips on the next postback.
                SaveRecvCwVouchersAddDo(tempGroupEntity);
                recvJSON = "";
                
            }

            // Registered on every request, so the client rebuilds the preparer combo after each
            // postback as well as on first load.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initcomboPREPARED();</script>");
        }

        private void SaveRecvCwVouchersAddDo(CalbeRo.Models.JsonCwVouchersAddDoGroupEntity tempGroupEntity)
        {
            // A null group skips all work but still clears the JSON buffers in the else branch.
            if (tempGroupEntity != null)
            {
                T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
                // cw_design supplies the account codes used below. Rows[0] requires that table to
                // hold at least one row, and each cw_accitems row whose first row is read later
                // needs a matching ACCID.
                string sql = "SELECT top 1 * from cw_design";
                DataSet DataSetCw_design = T_ALL_DA.GetAllSQL(sql);
                // The AR and ARFC rows give the flags and the D/C side for receivable lines in
                // local and foreign currency; AP and APFC do the same for payable lines.
                sql = "SELECT top 1 * from cw_accitems where ACCID='" + DataSetCw_design.Tables[0].Rows[0]["AR"].ToString().Trim() + "'";
                DataSet DataSetAR = T_ALL_DA.GetAllSQL(sql);

                sql = "SELECT top 1 * from cw_accitems where ACCID='" + DataSetCw_design.Tables[0].Rows[0]["AP"].ToString().Trim() + "'";
                DataSet DataSetAP = T_ALL_DA.GetAllSQL(sql);

                sql = "SELECT top 1 * from cw_accitems where ACCID='" + DataSetCw_design.Tables[0].Rows[0]["ARFC"].ToString().Trim() + "'";
                DataSet DataSetARFC = T_ALL_DA.GetAllSQL(sql);
                sql = "SELECT top 1 * from cw_accitems where ACCID='" + DataSetCw_design.Tables[0].Rows[0]["APFC"].ToString().Trim() + "'";
                DataSet DataSetAPFC = T_ALL_DA.GetAllSQL(sql);

                sql = "SELECT top 1 * from cw_accitems where ACCID='" + DataSetCw_design.Tables[0].Rows[0]["APMBSPENDING"].ToString().Trim() + "'";
                DataSet DataSetAPMBSPENDING = T_ALL_DA.GetAllSQL(sql);
                sql = "SELECT top 1 * from cw_accitems where ACCID='" + DataSetCw_design.Tables[0].Rows[0]["APTMSFC"].ToString().Trim() + "'";
                DataSet DataSetAPTMSFC = T_ALL_DA.GetAllSQL(sql);

                // Collects only the items that actually changed, for one UpdateFromGrid call after
                // the loop.
                List<CalbeRo.Models.CwVouitemsEntity> JsonCwVouitemsEntity = new List<CalbeRo.Models.CwVouitemsEntity>();
                List<CalbeRo.Models.JsonCwVouchersAddDoEntity> JsonCwVouchersAddDoEntities = new List<Models.JsonCwVouchersAddDoEntity>();
                // Same list object as in the group, so the removals in the loop below leave
                // exactly the unmatched lines for the insert step.
                JsonCwVouchersAddDoEntities = tempGroupEntity.JsonCwVouchersAddDoEntities;

                DataTable DataTable_list = new DataTable();
                ArrayList SqlList2 = new ArrayList();
                CalbeRo.EntityDA.CwVouitemsDA CalbeRo_EntityDA_CwVouitemsDA = new CalbeRo.EntityDA.CwVouitemsDA();
                CalbeRo.Models.CwVouitemsEntity CalbeRo_Models_CwVouitemsEntity = new CalbeRo.Models.CwVouitemsEntity();
                string strGetSql = "";

                if (tempGroupEntity.JsonCwVouchersAddDoEntities.Count > 0)
                {
                    // Stored items of this voucher in row-number order; the selected columns are
                    // the ones compared for the change log.
                    strGetSql = " SELECT GID,ITEMNO,EXPLAN,ACCID,ACCNAME,AMTDR,AMTCR,FCYDR,FCYCR,FCYEXRATE,CUSTOMERNAME,CORPID,SALE,BLNO,MODIFIEDUSER,MODIFIEDTIME FROM cw_vouitems WHERE 1=1 and ORDNO='" + hdOrdno.Value.Trim().Replace("'", "''") + "' ORDER BY ITEMNO";
                }
                else
                {
                    // With no posted lines, nothing is read, updated or inserted.
                    return;
                }

                DataTable_list = CalbeRo_EntityDA_CwVouitemsDA.GetExcuteSql(strGetSql).Tables[0];

                ArrayList SqlList = new ArrayList();
                ArrayList SqlList3 = new ArrayList();
                CalbeRo.Log.Logger logger = CalbeRo.Log.Logger.Instance;

                // Each stored row is matched to at most one posted line by GID. Stored rows with
                // no posted match are left as they are, and nothing is deleted here.
                for (int i_x = 0; i_x < DataTable_list.Rows.Count; i_x++)
                {
                    foreach (CalbeRo.Models.JsonCwVouchersAddDoEntity item in JsonCwVouchersAddDoEntities)
                    {
                        // The GID comparison is exact after trimming, so a difference in letter
                        // case counts as a different item.
                        if (DataTable_list.Rows[i_x]["GID"].ToString().Trim().Equals(item.CwVouchersAddDo1.Trim()))
                        {
                            #region 字段赋值

                            // A fresh entity for each matched row; it is filled from the posted
                            // line and added to the update list only if something changed.
                            CalbeRo.Models.CwVouitemsEntity CalbeRo_Models_CwVouitemsEntity_list = new CalbeRo.Models.CwVouitemsEntity();

                            string sqlitem = "";
                            string strValues = "";
                            CalbeRo.Models.LogEntity LogEntity = new CalbeRo.Models.LogEntity();

                            // The client sends the text null for empty cells, and it becomes an
                            // empty string in the fields read below.
                            string stritemsGID = item.CwVouchersAddDo1.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo1.ToString().Trim(); //主键GID
                            CalbeRo_Models_CwVouitemsEntity_list.GID = stritemsGID;
                            string stritemsITEMNO = item.CwVouchersAddDo2.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo2.ToString().Trim(); //行号ITEMNO
                            // int.Parse throws on an empty or non-numeric row number, which aborts
                            // the whole save before any update is written.
                            CalbeRo_Models_CwVouitemsEntity_list.ITEMNO = int.Parse(stritemsITEMNO);
                            // Each comparison appends one entry to strValues, built from the
                            // logger's UPDATE template with the field label, the stored value and
                            // the new value; a non-empty strValues is what marks the row as
                            // changed.
                            if (!DataTable_list.Rows[i_x]["itemno"].ToString().Trim().Equals(stritemsITEMNO))
                            {
                                strValues += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "行号", DataTable_list.Rows[i_x]["itemno"].ToString().Trim(), stritemsITEMNO);
                            }
                            string stritemsEXPLAN = item.CwVouchersAddDo3.Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo3.Trim(); //摘要EXPLAN
                            CalbeRo_Models_CwVouitemsEntity_list.EXPLAN = stritemsEXPLAN;
                            if (!DataTable_list.Rows[i_x]["explan"].ToString().Trim().Equals(stritemsEXPLAN))
                            {
                                strValues += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "摘要", DataTable_list.Rows[i_x]["explan"].ToString().Trim(), stritemsEXPLAN);
                            }
                            // The ACCID chosen here also decides which account row supplies the
                            // flags and the side further down.
                            string stritemsACCID = item.CwVouchersAddDo4.Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo4.Trim(); //科目代码ACCID
                            CalbeRo_Models_CwVouitemsEntity_list.ACCID = stritemsACCID;
                            if (!DataTable_list.Rows[i_x]["accid"].ToString().Trim().Equals(stritemsACCID))
                            {
                                strValues += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "科目代码", DataTable_list.Rows[i_x]["accid"].ToString().Trim(), stritemsACCID);
                            }
                            // Unlike the other fields, the null marker for the account name is
                            // matched case-sensitively.
                            string stritemsACCNAME = item.CwVouchersAddDo5.ToString().Trim().Equals("null") == true ? "" : item.CwVouchersAddDo5.ToString().Trim(); //科目名称ACCNAME
                            CalbeRo_Models_CwVouitemsEntity_list.ACCNAME = stritemsACCNAME;
                            if (!DataTable_list.Rows[i_x]["accname"].ToString().Trim().Equals(stritemsACCNAME))
                            {
                                strValues += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "科目名称", DataTable_list.Rows[i_x]["accname"].ToString().Trim(), stritemsACCNAME);
                            }
                            // Amounts become two-decimal text, for example 100 becomes 100.00, so
                            // they can be compared as text with the stored column values.
                            string stritemsAMTDR = item.CwVouchersAddDo6.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo6.ToString("F2").Trim(); //本位币借方金额AMTDR
                            // CwVouchersAddDo8 is the foreign debit amount: it is stored in FCYDR
                            // below and is the base for converting AMTDR.
                            string stritemsAMTCR = item.CwVouchersAddDo8.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo8.ToString("F2").Trim(); //外币借方金额FCYDR
                            // Posted rate. It is replaced by the page rate when a conversion
                            // happens and raised to 1.00 further down if it is below 1.
                            string stritemsFCYEXRATE = item.CwVouchersAddDo10.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo10.ToString("F2").Trim(); //汇率FCYEXRATE
                            if (stritemsAMTCR.Trim() != "")
                            {
                                decimal t = decimal.Parse(stritemsAMTCR);
                                // The page rate replaces the posted local debit only when tbRATE
                                // has text, the foreign debit is positive and cbISRATE is
                                // unchecked. For example, a rate of 7.1 and a foreign debit of
                                // 100.00 give 710.000, stored as 710.00; decimal.Parse throws if
                                // the rate text is not a number.
                                if (this.tbRATE.Text.Trim() != "" && t > 0 && !this.cbISRATE.Checked)
                                {
                                    decimal dec;
                                    dec = decimal.Parse(this.tbRATE.Text.Trim());
                                    t = dec * t;
                                    stritemsAMTDR = t.ToString("F2").Trim();
                                    stritemsFCYEXRATE = dec.ToString().Trim();
                                }
                            }


                            // The possibly converted local debit is both saved and compared, so a
                            // conversion alone is enough to mark the row as changed.
                            CalbeRo_Models_CwVouitemsEntity_list.AMTDR = decimal.Parse(stritemsAMTDR);
                            if (!DataTable_list.Rows[i_x]["amtdr"].ToString().Trim().Equals(stritemsAMTDR))
                            {
                                strValues += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "本位币借方金额", DataTable_list.Rows[i_x]["amtdr"].ToString().Trim(), stritemsAMTDR);
                            }

                            // CwVouchersAddDo7 is the local credit and CwVouchersAddDo9 the
                            // foreign credit; the same page-rate rule applies to them.
                            string stritemsAMTDRFCY = item.CwVouchersAddDo7.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo7.ToString("F2").Trim(); //本位币贷方金额AMTCR
                            string stritemsAMTCRFCY = item.CwVouchersAddDo9.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo9.ToString("F2").Trim(); //外币贷方金额FCYCR
                            if (stritemsAMTCRFCY.Trim() != "")
                            {
                                decimal t = decimal.Parse(stritemsAMTCRFCY);
                                if (this.tbRATE.Text.Trim() != "" && t > 0 && !this.cbISRATE.Checked)
                                {
                                    decimal dec;
                                    dec = decimal.Parse(this.tbRATE.Text.Trim());
                                    t = dec * t;
                                    // Unlike the debit path, the product is not reformatted to two
                                    // decimals; for example, 7.1 times 50.00 gives 355.000.
                                    stritemsAMTDRFCY = t.ToString().Trim();
                                    stritemsFCYEXRATE = dec.ToString().Trim();
                                }
                            }
                            CalbeRo_Models_CwVouitemsEntity_list.AMTCR = decimal.Parse(stritemsAMTDRFCY);
                            if (!DataTable_list.Rows[i_x]["amtcr"].ToString().Trim().Equals(stritemsAMTDRFCY))
                            {
                                strValues += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "本位币贷方金额", DataTable_list.Rows[i_x]["amtcr"].ToString().Trim(), stritemsAMTDRFCY);
                            }

                            // FCYDR and FCYCR take the posted foreign amounts unchanged; only the
                            // local amounts are converted.
                            CalbeRo_Models_CwVouitemsEntity_list.FCYDR = decimal.Parse(stritemsAMTCR);
                            if (!DataTable_list.Rows[i_x]["fcydr"].ToString().Trim().Equals(stritemsAMTCR))
                            {
                                strValues += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "外币借方金额", DataTable_list.Rows[i_x]["fcydr"].ToString().Trim(), stritemsAMTCR);
                            }
                            CalbeRo_Models_CwVouitemsEntity_list.FCYCR = decimal.Parse(stritemsAMTCRFCY);
                            if (!DataTable_list.Rows[i_x]["fcycr"].ToString().Trim().Equals(stritemsAMTCRFCY))
                            {
                                strValues += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "外币贷方金额", DataTable_list.Rows[i_x]["fcycr"].ToString().Trim(), stritemsAMTCRFCY);
                            }

                            // Any rate below 1, including 0.00, is stored as 1.00; for example, a
                            // posted 0.50 becomes 1.00.
                            decimal dec2 = decimal.Parse(stritemsFCYEXRATE.Trim());
                            if (dec2 < 1)
                            {
                                stritemsFCYEXRATE = "1.00";
                            }
                            CalbeRo_Models_CwVouitemsEntity_list.FCYEXRATE = decimal.Parse(stritemsFCYEXRATE);
                            if (!DataTable_list.Rows[i_x]["fcyexrate"].ToString().Trim().Equals(stritemsFCYEXRATE))
                            {
                                strValues += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "汇率", DataTable_list.Rows[i_x]["fcyexrate"].ToString().Trim(), stritemsFCYEXRATE);
                            }

                            string stritemsCUSTOMERNAME = item.CwVouchersAddDo11.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo11.ToString().Trim(); //客户名称CUSTOMERNAME
                            CalbeRo_Models_CwVouitemsEntity_list.CUSTOMERNAME = stritemsCUSTOMERNAME;
                            if (!DataTable_list.Rows[i_x]["customername"].ToString().Trim().Equals(stritemsCUSTOMERNAME))
                            {
                                strValues += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "客户名称", DataTable_list.Rows[i_x]["customername"].ToString().Trim(), stritemsCUSTOMERNAME);
                            }
                            string stritemsCORPID = item.CwVouchersAddDo12.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo12.ToString().Trim(); //客户(系统)CORPID
                            CalbeRo_Models_CwVouitemsEntity_list.CORPID = stritemsCORPID;
                            if (!DataTable_list.Rows[i_x]["corpid"].ToString().Trim().Equals(stritemsCORPID))
                            {
                                strValues += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "客户(系统)", DataTable_list.Rows[i_x]["corpid"].ToString().Trim(), stritemsCORPID);
                            }
                            string stritemsSALE = item.CwVouchersAddDo13.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo13.ToString().Trim(); //揽货人SALE
                            // Looks up the finance code of a non-deleted user whose SHOWNAME
                            // equals the posted SALE name; top 1 picks one row if several users
                            // match.
                            string sqlStemplyeeGET = "select top 1 FINANCESOFTCODE from user_baseinfo where USERID in (select gid from [user] where ISDELETED=0 and SHOWNAME='" + stritemsSALE.Replace("'", "''") + "')";
                            string stritemsEMPLID = T_ALL_DA.GetStrSQL("FINANCESOFTCODE", sqlStemplyeeGET);  // 员工代码为员工财务系统代码
                            CalbeRo_Models_CwVouitemsEntity_list.SALE = stritemsSALE;
                            CalbeRo_Models_CwVouitemsEntity_list.EMPLID = stritemsEMPLID;
                            if (!DataTable_list.Rows[i_x]["sale"].ToString().Trim().Equals(stritemsSALE))
                            {
                                strValues += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "揽货人名称", DataTable_list.Rows[i_x]["sale"].ToString().Trim(), stritemsSALE);
                            }
                            string stritemsBLNO = item.CwVouchersAddDo14.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo14.ToString().Trim(); //业务编号BLNO
                            CalbeRo_Models_CwVouitemsEntity_list.BLNO = stritemsBLNO;
                            if (!DataTable_list.Rows[i_x]["blno"].ToString().Trim().Equals(stritemsBLNO))
                            {
                                strValues += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "业务编号", DataTable_list.Rows[i_x]["blno"].ToString().Trim(), stritemsBLNO);
                            }

                            // Every matched row gets the current user as modifier, but only rows
                            // with logged changes are saved.
                            CalbeRo_Models_CwVouitemsEntity_list.MODIFIEDUSER = strUserID;
                            if (sqlitem.Trim() != "")
                            {
                                strValues += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "最后一次更改操作人", DataTable_list.Rows[i_x]["MODIFIEDUSER"].ToString().Trim(), strUserID);
                                strValues += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "最后一次更改操作时间", DataTable_list.Rows[i_x]["MODIFIEDTIME"].ToString().Trim(), DateTime.Now.ToString().Trim());
                            }
                            #endregion
                            //当行数据有变更时才加入更新集合
                            if (strValues.Trim().Length > 1)
                            {
                                // The currency comes from the foreign amounts: a non-zero foreign
                                // credit or debit makes the line USD, so FCYDR 50.00 with FCYCR
                                // 0.00 gives USD; otherwise the line is RMB. The && parts bind
                                // before the ||.
                                if (stritemsAMTCRFCY.Trim() != "0" && stritemsAMTCRFCY.Trim() != "" && stritemsAMTCRFCY.Trim() != "0.00" || stritemsAMTCR.Trim() != "0" && stritemsAMTCR.Trim() != "" && stritemsAMTCR.Trim() != "0.00")
                                {
                                    CalbeRo_Models_CwVouitemsEntity_list.ISFCY = true;
                                    CalbeRo_Models_CwVouitemsEntity_list.FCYNO = "USD";

                                }
                                else
                                {
                                    CalbeRo_Models_CwVouitemsEntity_list.ISFCY = false;
                                    CalbeRo_Models_CwVouitemsEntity_list.FCYNO = "RMB";
                                }

                                // Lines on the AR account take their flags and side from the AR
                                // row for RMB or the ARFC row for USD, and they keep the posted
                                // customer. Lines on AP use the AP or APFC row, and any other
                                // account gets cleared customer fields, all flags false and side
                                // C.
                                if (DataSetCw_design.Tables[0].Rows[0]["AR"].ToString().Trim() == CalbeRo_Models_CwVouitemsEntity_list.ACCID.ToString().Trim())
                                {
                                    if (CalbeRo_Models_CwVouitemsEntity_list.FCYNO.ToString().Trim() == "RMB")
                                    {
                                        // Without a lookup result, the local AR line falls back to
                                        // side D, while the other fallbacks use C.
                                        if (DataSetAR == null)
                                        {
                                            CalbeRo_Models_CwVouitemsEntity_list.ISDEPTACC = false;
                                            CalbeRo_Models_CwVouitemsEntity_list.ISEMPLACC = false;
                                            CalbeRo_Models_CwVouitemsEntity_list.ISCORPACC = false;
                                            CalbeRo_Models_CwVouitemsEntity_list.ISITEMACC = false;
                                            CalbeRo_Models_CwVouitemsEntity_list.DC = "D";
                                        }
                                        else
                                        {
                                            // bool.Parse needs the stored flag text to read True
                                            // or False in any letter case; other text, such as 1
                                            // or 0, throws.
                                            CalbeRo_Models_CwVouitemsEntity_list.ISDEPTACC = bool.Parse(DataSetAR.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                            CalbeRo_Models_CwVouitemsEntity_list.ISEMPLACC = bool.Parse(DataSetAR.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                            CalbeRo_Models_CwVouitemsEntity_list.ISCORPACC = bool.Parse(DataSetAR.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                            CalbeRo_Models_CwVouitemsEntity_list.ISITEMACC = bool.Parse(DataSetAR.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                            // The account row marks its normal side with 借 for
                                            // debit, and any other value counts as credit.
                                            if (DataSetAR.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                            {
                                                CalbeRo_Models_CwVouitemsEntity_list.DC = "D";
                                            }
                                            else
                                            {
                                                CalbeRo_Models_CwVouitemsEntity_list.DC = "C";
                                            }
                                        }
                                    }
                                    else if (CalbeRo_Models_CwVouitemsEntity_list.FCYNO.ToString().Trim() == "USD")
                                    {
                                        if (DataSetARFC == null)
                                        {
                                            CalbeRo_Models_CwVouitemsEntity_list.ISDEPTACC = false;
                                            CalbeRo_Models_CwVouitemsEntity_list.ISEMPLACC = false;
                                            CalbeRo_Models_CwVouitemsEntity_list.ISCORPACC = false;
                                            CalbeRo_Models_CwVouitemsEntity_list.ISITEMACC = false;
                                            CalbeRo_Models_CwVouitemsEntity_list.DC = "C";
                                        }
                                        else
                                        {
                                            CalbeRo_Models_CwVouitemsEntity_list.ISDEPTACC = bool.Parse(DataSetARFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                            CalbeRo_Models_CwVouitemsEntity_list.ISEMPLACC = bool.Parse(DataSetARFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                            CalbeRo_Models_CwVouitemsEntity_list.ISCORPACC = bool.Parse(DataSetARFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                            CalbeRo_Models_CwVouitemsEntity_list.ISITEMACC = bool.Parse(DataSetARFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                            if (DataSetARFC.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                            {
                                                CalbeRo_Models_CwVouitemsEntity_list.DC = "D";
                                            }
                                            else
                                            {
                                                CalbeRo_Models_CwVouitemsEntity_list.DC = "C";
                                            }
                                        }
                                    }
                                    // After either AR branch, the customer fields are set again
                                    // from the posted line, so receivable lines always keep them.
                                    CalbeRo_Models_CwVouitemsEntity_list.CUSTOMERNAME = item.CwVouchersAddDo11.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo11.ToString().Trim(); //客户名称CUSTOMERNAME
                                    CalbeRo_Models_CwVouitemsEntity_list.CORPID = item.CwVouchersAddDo12.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo12.ToString().Trim(); //客户(系统)CORPID
                                }
                                else if (DataSetCw_design.Tables[0].Rows[0]["AP"].ToString().Trim() == CalbeRo_Models_CwVouitemsEntity_list.ACCID.ToString().Trim())
                                {
                                    if (CalbeRo_Models_CwVouitemsEntity_list.FCYNO.ToString().Trim() == "RMB")
                                    {
                                        if (DataSetAP == null)
                                        {
                                            // With no AP lookup result the customer fields are
                                            // cleared, unlike the AR fallback.
                                            CalbeRo_Models_CwVouitemsEntity_list.CORPID = "";
                                            CalbeRo_Models_CwVouitemsEntity_list.CUSTOMERNAME = "";
                                            CalbeRo_Models_CwVouitemsEntity_list.ISDEPTACC = false;
                                            CalbeRo_Models_CwVouitemsEntity_list.ISEMPLACC = false;
                                            CalbeRo_Models_CwVouitemsEntity_list.ISCORPACC = false;
                                            CalbeRo_Models_CwVouitemsEntity_list.ISITEMACC = false;
                                            CalbeRo_Models_CwVouitemsEntity_list.DC = "C";
                                        }
                                        else
                                        {
                                            CalbeRo_Models_CwVouitemsEntity_list.CORPID = item.CwVouchersAddDo12.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo12.ToString().Trim(); //客户(系统)CORPID
                                            CalbeRo_Models_CwVouitemsEntity_list.CUSTOMERNAME = item.CwVouchersAddDo11.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo11.ToString().Trim(); //客户名称CUSTOMERNAME
                                            CalbeRo_Models_CwVouitemsEntity_list.ISCORPACC = bool.Parse(DataSetAP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                            CalbeRo_Models_CwVouitemsEntity_list.ISDEPTACC = bool.Parse(DataSetAP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                            CalbeRo_Models_CwVouitemsEntity_list.ISEMPLACC = bool.Parse(DataSetAP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                            CalbeRo_Models_CwVouitemsEntity_list.ISITEMACC = bool.Parse(DataSetAP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                            if (DataSetAP.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                            {
                                                CalbeRo_Models_CwVouitemsEntity_list.DC = "D";
                                            }
                                            else
                                            {
                                                CalbeRo_Models_CwVouitemsEntity_list.DC = "C";
                                            }
                                        }
                                    }
                                    else if (CalbeRo_Models_CwVouitemsEntity_list.FCYNO.ToString().Trim() == "USD")
                                    {
                                        if (DataSetAPFC == null)
                                        {
                                            CalbeRo_Models_CwVouitemsEntity_list.CORPID = "";
                                            CalbeRo_Models_CwVouitemsEntity_list.CUSTOMERNAME = "";
                                            CalbeRo_Models_CwVouitemsEntity_list.ISDEPTACC = false;
                                            CalbeRo_Models_CwVouitemsEntity_list.ISEMPLACC = false;
                                            CalbeRo_Models_CwVouitemsEntity_list.ISCORPACC = false;
                                            CalbeRo_Models_CwVouitemsEntity_list.ISITEMACC = false;
                                            CalbeRo_Models_CwVouitemsEntity_list.DC = "C";
                                            CalbeRo_Models_CwVouitemsEntity_list.CORPID = "";
                                            CalbeRo_Models_CwVouitemsEntity_list.CUSTOMERNAME = "";
                                        }
                                        else
                                        {
                                            CalbeRo_Models_CwVouitemsEntity_list.CORPID = item.CwVouchersAddDo12.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo12.ToString().Trim(); //客户(系统)CORPID
                                            CalbeRo_Models_CwVouitemsEntity_list.CUSTOMERNAME = item.CwVouchersAddDo11.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo11.ToString().Trim(); //客户名称CUSTOMERNAME
                                            CalbeRo_Models_CwVouitemsEntity_list.ISCORPACC = bool.Parse(DataSetAPFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                                            CalbeRo_Models_CwVouitemsEntity_list.ISDEPTACC = bool.Parse(DataSetAPFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                                            CalbeRo_Models_CwVouitemsEntity_list.ISEMPLACC = bool.Parse(DataSetAPFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                                            CalbeRo_Models_CwVouitemsEntity_list.ISITEMACC = bool.Parse(DataSetAPFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                                            if (DataSetAPFC.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                                            {
                                                CalbeRo_Models_CwVouitemsEntity_list.DC = "D";
                                            }
                                            else
                                            {
                                                CalbeRo_Models_CwVouitemsEntity_list.DC = "C";
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Lines on any other account never keep customer data.
                                    CalbeRo_Models_CwVouitemsEntity_list.CORPID = "";
                                    CalbeRo_Models_CwVouitemsEntity_list.CUSTOMERNAME = "";
                                    CalbeRo_Models_CwVouitemsEntity_list.ISDEPTACC = false;
                                    CalbeRo_Models_CwVouitemsEntity_list.ISEMPLACC = false;
                                    CalbeRo_Models_CwVouitemsEntity_list.ISCORPACC = false;
                                    CalbeRo_Models_CwVouitemsEntity_list.ISITEMACC = false;
                                    CalbeRo_Models_CwVouitemsEntity_list.DC = "C";
                                    CalbeRo_Models_CwVouitemsEntity_list.CORPID = "";
                                    CalbeRo_Models_CwVouitemsEntity_list.CUSTOMERNAME = "";
                                }

                                // Fixed values for the columns the grid does not carry. They
                                // overwrite whatever the entity held, so every update resets them.
                                CalbeRo_Models_CwVouitemsEntity_list.ORDNO = hdOrdno.Value.Trim();
                                CalbeRo_Models_CwVouitemsEntity_list.ISSYS = true;
                                CalbeRo_Models_CwVouitemsEntity_list.QTYUNIT = "";
                                CalbeRo_Models_CwVouitemsEntity_list.QTYDR = 0;
                                CalbeRo_Models_CwVouitemsEntity_list.QTYCR = 0;
                                CalbeRo_Models_CwVouitemsEntity_list.DEPTID = "";
                                CalbeRo_Models_CwVouitemsEntity_list.EMPLID = "";
                                CalbeRo_Models_CwVouitemsEntity_list.PITEMID = 0;
                                CalbeRo_Models_CwVouitemsEntity_list.ITEMID = "0";
                                CalbeRo_Models_CwVouitemsEntity_list.FIELD10 = "";
                                CalbeRo_Models_CwVouitemsEntity_list.FIELD9 = "";
                                CalbeRo_Models_CwVouitemsEntity_list.FIELD8 = "";
                                CalbeRo_Models_CwVouitemsEntity_list.FIELD7 = "";
                                CalbeRo_Models_CwVouitemsEntity_list.FIELD6 = "";
                                CalbeRo_Models_CwVouitemsEntity_list.FIELD5 = "";
                                CalbeRo_Models_CwVouitemsEntity_list.FIELD4 = "";
                                CalbeRo_Models_CwVouitemsEntity_list.FIELD3 = "";
                                CalbeRo_Models_CwVouitemsEntity_list.FIELD2 = "";
                                CalbeRo_Models_CwVouitemsEntity_list.FIELD1 = "";
                                CalbeRo_Models_CwVouitemsEntity_list.FSETTLCODE = "";
                                CalbeRo_Models_CwVouitemsEntity_list.FSETTLENO = "";
                                CalbeRo_Models_CwVouitemsEntity_list.PACCID = "";
                                CalbeRo_Models_CwVouitemsEntity_list.PROPERTY = 0;
                                CalbeRo_Models_CwVouitemsEntity_list.GRADE = 0;

                                // The change text is kept in SqlList3, prefixed with the item's
                                // GID.
                                JsonCwVouitemsEntity.Add(CalbeRo_Models_CwVouitemsEntity_list);
                                SqlList3.Add(string.Format("更新账户标识 {0} {1}", item.CwVouchersAddDo1.Trim(), strValues));
                            }
                            // Removing the matched line leaves only unmatched lines for insertion.
                            // The break ends the foreach at once, because continuing over a List
                            // that was just modified would throw.
                            JsonCwVouchersAddDoEntities.Remove(item);
                            break;
                        }
                    }
                }

                if (JsonCwVouitemsEntity.Count > 0)
                {

                    // All changed items are written together after the loop, before the header is
                    // touched.
                    int ii_1 = CalbeRo_EntityDA_CwVouitemsDA.UpdateFromGrid(JsonCwVouitemsEntity);
                }

                int iii = 0;
                CalbeRo.EntityDA.CwVouchersDA CalbeRo_EntityDA_CwVouchersDA1 = new CalbeRo.EntityDA.CwVouchersDA();
                CalbeRo.Models.CwVouchersEntity CalbeRo_Models_CwVouchersEntity1 = new CalbeRo.Models.CwVouchersEntity();

                // The header entity carries only the fields that the two header updates below
                // need, keyed by ORDNO.
                CalbeRo_Models_CwVouchersEntity1.ORDNO = hdOrdno.Value.Trim();
                //凭证日期
                string strVOUDATE = tbVOUDATE.Text.Trim().Replace("/", "-");
                // DateTime.Parse uses the server culture; the same text is also sliced by
                // position, so it must start with a four-digit year followed by a dash.
                CalbeRo_Models_CwVouchersEntity1.VOUDATE = DateTime.Parse(strVOUDATE);
                //制单人

                CalbeRo_Models_CwVouchersEntity1.PREPARED = this.hd_comboPREPARED.Value.Trim();
                //年
                CalbeRo_Models_CwVouchersEntity1.ACCYEAR = strVOUDATE.Trim().Substring(0, 4);
                //月一位或者两位
                int intM_N = strVOUDATE.Trim().IndexOf("-") + 1;
                // The month is the text between the first and the last dash. In a yyyy-M-dd string
                // the first dash is at index 4 and the last at index 6, so one digit is taken and
                // padded to two; a two-digit month is taken as it is.
                int intM_LN = strVOUDATE.Trim().LastIndexOf("-");
                string strM = "";
                if ((intM_LN - intM_N) == 1)
                {
                    strM = "0" + strVOUDATE.Trim().Substring(intM_N, intM_LN - intM_N);
                }
                else
                {
                    strM = strVOUDATE.Trim().Substring(intM_N, intM_LN - intM_N);
                }
                string strVOUNO = "";
                //流水号为四位数
                if (hdVOUALLNO.Value.Trim().Length > 6 && hdVOUALLNO.Value.Trim().Substring(0, 6) == strVOUDATE.Trim().Substring(0, 4) + strM)
                {
                    // When the stored full code already starts with the same year and month, the
                    // serial after its first six characters is reused. Otherwise getVOUNO issues
                    // the next serial for the new period, so a voucher moved to another month gets
                    // a new number.
                    strVOUNO = hdVOUALLNO.Value.Trim().Substring(6);
                }
                else
                {
                    strVOUNO = getVOUNO(strVOUDATE.Trim().Substring(0, 4), strM);
                }

                CalbeRo_Models_CwVouchersEntity1.VOUNO = strVOUNO;
                //月
                CalbeRo_Models_CwVouchersEntity1.ACCMONTH = strM;
                //全码:年+月+流水号
                string strVOUALLNO = strVOUDATE.Trim().Substring(0, 4) + strM + strVOUNO;
                // The full code is the year, the two-digit month and the four-digit serial, which
                // makes ten characters for serials below 10000.
                CalbeRo_Models_CwVouchersEntity1.VOUALLNO = strVOUALLNO;

                //凭证的全码改变才执行update
                if (strVOUALLNO.Trim() != hdVOUALLNO.Value.Trim())
                {
                    // UpdateOPDate receives the old full code as its second argument and runs only
                    // when the code has changed.
                    iii = CalbeRo_EntityDA_CwVouchersDA1.UpdateOPDate(CalbeRo_Models_CwVouchersEntity1, hdVOUALLNO.Value.Trim());
                }


                // The header totals are summed from all stored items of the voucher after the
                // batch update. An empty result or a zero becomes 0, and other sums are rounded to
                // two decimals through an F2 round trip, so 12.3456 becomes 12.35.
                string strAMTDR = T_ALL_DA.GetStrSQL("AMTDR", "select sum(AMTDR) as AMTDR from cw_vouitems where ORDNO='" + hdOrdno.Value.Trim().Replace("'", "''") + "'");
                string strAMTCR = T_ALL_DA.GetStrSQL("AMTCR", "select sum(AMTCR) as AMTCR from cw_vouitems where ORDNO='" + hdOrdno.Value.Trim().Replace("'", "''") + "'");
                if (strAMTDR.Trim() != "0" && strAMTDR.Trim() != "" && strAMTDR.Trim() != "0.00")
                {
                    CalbeRo_Models_CwVouchersEntity1.AMTDR = decimal.Parse(decimal.Parse(strAMTDR.Trim()).ToString("F2"));
                }
                else
                {
                    CalbeRo_Models_CwVouchersEntity1.AMTDR = 0;
                }
                if (strAMTCR.Trim() != "0" && strAMTCR.Trim() != "" && strAMTCR.Trim() != "0.00")
                {
                    CalbeRo_Models_CwVouchersEntity1.AMTCR = decimal.Parse(decimal.Parse(strAMTCR.Trim()).ToString("F2"));
                }
                else
                {
                    CalbeRo_Models_CwVouchersEntity1.AMTCR = 0;
                }

                // UpdateAMT runs on every save that reaches this point, even when no item changed.
                iii = CalbeRo_EntityDA_CwVouchersDA1.UpdateAMT(CalbeRo_Models_CwVouchersEntity1);

                // The lines left in the list matched no stored GID and are inserted; this runs
                // after the header totals, and the insert path recalculates them again.
                if (JsonCwVouchersAddDoEntities.Count > 0)
                {
                    //新增
                    InsertCwVouchersAddDo(JsonCwVouchersAddDoEntities);
                }
                
                recvJSON = "";
                // Clearing the hidden field stops the browser from posting the same JSON again on
                // the next postback.
                recvContainer.Value = "";

            }
            else
            {
                recvJSON = "";
                recvContainer.Value = "";

            }
        }

        /// <summary>
        /// 新增凭证详单表 操作
        /// </summary>
        public void InsertCwVouchersAddDo(List<CalbeRo.Models.JsonCwVouchersAddDoEntity> CwVouchersAddDoEntities)
        {

            // Builds and inserts one item for each posted line whose GID is not stored yet. It
            // reloads the same cw_design and cw_accitems rows as the update path, so both paths
            // assign flags and sides alike.
            T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
            string sql = "SELECT top 1 * from cw_design";
            DataSet DataSetCw_design = T_ALL_DA.GetAllSQL(sql);
            sql = "SELECT top 1 * from cw_accitems where ACCID='" + DataSetCw_design.Tables[0].Rows[0]["AR"].ToString().Trim() + "'";
            DataSet DataSetAR = T_ALL_DA.GetAllSQL(sql);

            sql = "SELECT top 1 * from cw_accitems where ACCID='" + DataSetCw_design.Tables[0].Rows[0]["AP"].ToString().Trim() + "'";
            DataSet DataSetAP = T_ALL_DA.GetAllSQL(sql);

            sql = "SELECT top 1 * from cw_accitems where ACCID='" + DataSetCw_design.Tables[0].Rows[0]["ARFC"].ToString().Trim() + "'";
            DataSet DataSetARFC = T_ALL_DA.GetAllSQL(sql);
            sql = "SELECT top 1 * from cw_accitems where ACCID='" + DataSetCw_design.Tables[0].Rows[0]["APFC"].ToString().Trim() + "'";
            DataSet DataSetAPFC = T_ALL_DA.GetAllSQL(sql);

            sql = "SELECT top 1 * from cw_accitems where ACCID='" + DataSetCw_design.Tables[0].Rows[0]["APMBSPENDING"].ToString().Trim() + "'";
            DataSet DataSetAPMBSPENDING = T_ALL_DA.GetAllSQL(sql);
            sql = "SELECT top 1 * from cw_accitems where ACCID='" + DataSetCw_design.Tables[0].Rows[0]["APTMSFC"].ToString().Trim() + "'";
            DataSet DataSetAPTMSFC = T_ALL_DA.GetAllSQL(sql);

            ArrayList SqlList2 = new ArrayList();

            CalbeRo.EntityDA.CwVouitemsDA CalbeRo_EntityDA_CwVouitemsDA = new CalbeRo.EntityDA.CwVouitemsDA();
            CalbeRo.Models.CwVouitemsEntity CalbeRo_Models_CwVouitemsEntity = new CalbeRo.Models.CwVouitemsEntity();

            // Collects the GIDs of lines that already exist, each followed by a comma.
            string vitems = "";
            foreach (CalbeRo.Models.JsonCwVouchersAddDoEntity item in CwVouchersAddDoEntities)
            {
                // A new entity for each line, so values from the previous line do not carry over.
                CalbeRo_Models_CwVouitemsEntity = new CalbeRo.Models.CwVouitemsEntity();

                // Here the null marker is compared without lower-casing; the GID decides further
                // down whether the line is new.
                CalbeRo_Models_CwVouitemsEntity.GID = item.CwVouchersAddDo1.Trim().Equals("null") == true ? "" : item.CwVouchersAddDo1.Trim();
                string triteamAMTDR = item.CwVouchersAddDo6.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo6.ToString().Trim(); //本位币借方金额
                // Local debit and credit exclude each other: a non-zero value on one side zeroes
                // the other. Credit is handled last, so a line with debit 10 and credit 5 ends
                // with debit 0 and credit 5.
                if (triteamAMTDR.Trim() == "" || triteamAMTDR.Trim() == "0" || triteamAMTDR.Trim() == "0.00")
                {
                    CalbeRo_Models_CwVouitemsEntity.AMTDR = 0;
                }
                else
                {
                    CalbeRo_Models_CwVouitemsEntity.AMTDR = decimal.Parse(decimal.Parse(triteamAMTDR.Trim()).ToString("F2"));
                    CalbeRo_Models_CwVouitemsEntity.AMTCR = 0;
                }

                string triteamAMTCR = item.CwVouchersAddDo7.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo7.ToString().Trim(); //本位币贷方金额
                if (triteamAMTCR.Trim() == "" || triteamAMTCR.Trim() == "0" || triteamAMTCR.Trim() == "0.00")
                {
                    CalbeRo_Models_CwVouitemsEntity.AMTCR = 0;
                }
                else
                {
                   
                    CalbeRo_Models_CwVouitemsEntity.AMTCR = decimal.Parse(decimal.Parse(triteamAMTCR.Trim()).ToString("F2"));
                    CalbeRo_Models_CwVouitemsEntity.AMTDR = 0;
                }

                // A blank or zero rate counts as 1 for the conversions below.
                string triteamFCYEXRATE = item.CwVouchersAddDo10.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo10.ToString().Trim(); //汇率
                if (triteamFCYEXRATE.Trim() == "" || triteamFCYEXRATE.Trim() == "0" || triteamFCYEXRATE.Trim() == "0.00")
                {
                    triteamFCYEXRATE = "1";
                }
                string triteamFCYDR = item.CwVouchersAddDo8.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo8.ToString().Trim(); //外币借方
                // A non-zero foreign debit replaces the local debit with the foreign debit times
                // the rate, rounded to two decimals, and zeroes the credit; for example, 100 at
                // 6.4567 gives 645.67.
                if (triteamFCYDR.Trim() != "0" && triteamFCYDR.Trim() != "" && triteamFCYDR.Trim() != "0.00" && (triteamFCYEXRATE.Trim() != "" || triteamFCYEXRATE.Trim() != "0" || triteamFCYEXRATE.Trim() != "0.00"))
                {
                    triteamAMTDR = (decimal.Parse(triteamFCYDR.Trim()) * decimal.Parse(triteamFCYEXRATE.Trim())).ToString("F2");
                    CalbeRo_Models_CwVouitemsEntity.AMTDR = decimal.Parse((decimal.Parse(triteamFCYDR.Trim()) * decimal.Parse(triteamFCYEXRATE.Trim())).ToString("F2"));
                
                    triteamAMTCR = "0";
                    CalbeRo_Models_CwVouitemsEntity.AMTCR = 0;
                }

                string triteamFCYCR = item.CwVouchersAddDo9.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo9.ToString().Trim(); //外币贷方
                // The foreign credit is converted the same way afterwards, so when both foreign
                // sides are filled the credit conversion wins and the local debit ends at 0.
                if (triteamFCYCR.Trim() != "0" && triteamFCYCR.Trim() != "" && triteamFCYCR.Trim() != "0.00" && (triteamFCYEXRATE.Trim() != "" || triteamFCYEXRATE.Trim() != "0" || triteamFCYEXRATE.Trim() != "0.00"))
                {
                    triteamAMTCR = (decimal.Parse(triteamFCYCR.Trim()) * decimal.Parse(triteamFCYEXRATE.Trim())).ToString("F2");
                    CalbeRo_Models_CwVouitemsEntity.AMTCR = decimal.Parse((decimal.Parse(triteamFCYCR.Trim()) * decimal.Parse(triteamFCYEXRATE.Trim())).ToString("F2"));
                    triteamAMTDR = "0";
                    CalbeRo_Models_CwVouitemsEntity.AMTDR = 0;
                }

                // The rate is stored rounded to two decimals, while the conversion above used it
                // unrounded; for example, 6.4567 is stored as 6.46 next to 645.67.
                if (triteamFCYEXRATE.Trim() == "" || triteamFCYEXRATE.Trim() == "0" || triteamFCYEXRATE.Trim() == "0.00")
                {
                    CalbeRo_Models_CwVouitemsEntity.FCYEXRATE = 1;
                }
                else
                {
                    CalbeRo_Models_CwVouitemsEntity.FCYEXRATE = decimal.Parse(decimal.Parse(triteamFCYEXRATE.Trim()).ToString("F2"));
                }

                
                // The foreign sides follow the same exclusive rule as the local ones, with credit
                // last. Blanks become 0, so the currency test below sees a plain zero.
                if (triteamFCYDR.Trim() == "" || triteamFCYDR.Trim() == "0" || triteamFCYDR.Trim() == "0.00")
                {
                    triteamFCYDR = "0";
                    CalbeRo_Models_CwVouitemsEntity.FCYDR = 0;
                }
                else
                {
                    CalbeRo_Models_CwVouitemsEntity.FCYDR = decimal.Parse(decimal.Parse(triteamFCYDR.Trim()).ToString("F2"));
                    CalbeRo_Models_CwVouitemsEntity.FCYCR = 0;
                }
                if (triteamFCYCR.Trim() == "" || triteamFCYCR.Trim() == "0" || triteamFCYCR.Trim() == "0.00")
                {
                    triteamFCYCR = "0";
                    CalbeRo_Models_CwVouitemsEntity.FCYCR = 0;
                }
                else
                {
                    CalbeRo_Models_CwVouitemsEntity.FCYCR = decimal.Parse(decimal.Parse(triteamFCYCR.Trim()).ToString("F2"));
                    CalbeRo_Models_CwVouitemsEntity.FCYDR = 0;
                }


                // Same currency rule as the update path: any non-zero foreign amount makes the
                // line USD, otherwise it is RMB.
                if (triteamFCYCR.Trim() != "0" && triteamFCYCR.Trim() != "" && triteamFCYCR.Trim() != "0.00" || triteamFCYDR.Trim() != "0" && triteamFCYDR.Trim() != "" && triteamFCYDR.Trim() != "0.00")
                {
                    CalbeRo_Models_CwVouitemsEntity.ISFCY = true;
                    CalbeRo_Models_CwVouitemsEntity.FCYNO = "USD";
                }
                else
                {
                    CalbeRo_Models_CwVouitemsEntity.ISFCY = false;
                    CalbeRo_Models_CwVouitemsEntity.FCYNO = "RMB";
                }
                CalbeRo_Models_CwVouitemsEntity.ORDNO = hdOrdno.Value.Trim();
                string stritemsITEMNO = item.CwVouchersAddDo2.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo2.ToString().Trim(); //行号ITEMNO
                // int.Parse throws on a blank row number; lines inserted earlier in the list stay
                // inserted.
                CalbeRo_Models_CwVouitemsEntity.ITEMNO = int.Parse(stritemsITEMNO.Trim());
                CalbeRo_Models_CwVouitemsEntity.EXPLAN = item.CwVouchersAddDo3.Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo3.Trim(); //摘要EXPLAN
                CalbeRo_Models_CwVouitemsEntity.ACCID = item.CwVouchersAddDo4.Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo4.Trim(); //科目代码ACCID
                CalbeRo_Models_CwVouitemsEntity.ACCNAME = item.CwVouchersAddDo5.ToString().Trim().Equals("null") == true ? "" : item.CwVouchersAddDo5.ToString().Trim(); //科目名称ACCNAME
                CalbeRo_Models_CwVouitemsEntity.SALE = item.CwVouchersAddDo13.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo13.ToString().Trim(); //揽货人SALE
                CalbeRo_Models_CwVouitemsEntity.BLNO = item.CwVouchersAddDo14.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo14.ToString().Trim(); //业务编号BLNO


                CalbeRo_Models_CwVouitemsEntity.ISSYS = true;
                CalbeRo_Models_CwVouitemsEntity.MODIFIEDUSER = strUserID;
                // The flag and side assignment mirrors the update path: the AR or ARFC row for
                // receivable lines, the AP or APFC row for payable lines, and cleared fields with
                // side C for any other account.
                if (DataSetCw_design.Tables[0].Rows[0]["AR"].ToString().Trim() == CalbeRo_Models_CwVouitemsEntity.ACCID.ToString().Trim())
                {
                    if (CalbeRo_Models_CwVouitemsEntity.FCYNO.ToString().Trim() == "RMB")
                    {
                        if (DataSetAR == null)
                        {
                            CalbeRo_Models_CwVouitemsEntity.ISDEPTACC = false;
                            CalbeRo_Models_CwVouitemsEntity.ISEMPLACC = false;
                            CalbeRo_Models_CwVouitemsEntity.ISCORPACC = false;
                            CalbeRo_Models_CwVouitemsEntity.ISITEMACC = false;
                            CalbeRo_Models_CwVouitemsEntity.DC = "D";
                        }
                        else
                        {
                            CalbeRo_Models_CwVouitemsEntity.ISDEPTACC = bool.Parse(DataSetAR.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                            CalbeRo_Models_CwVouitemsEntity.ISEMPLACC = bool.Parse(DataSetAR.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                            CalbeRo_Models_CwVouitemsEntity.ISCORPACC = bool.Parse(DataSetAR.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                            CalbeRo_Models_CwVouitemsEntity.ISITEMACC = bool.Parse(DataSetAR.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                            if (DataSetAR.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                            {
                                CalbeRo_Models_CwVouitemsEntity.DC = "D";
                            }
                            else
                            {
                                CalbeRo_Models_CwVouitemsEntity.DC = "C";
                            }
                        }
                    }
                    else if (CalbeRo_Models_CwVouitemsEntity.FCYNO.ToString().Trim() == "USD")
                    {
                        if (DataSetARFC == null)
                        {
                            CalbeRo_Models_CwVouitemsEntity.ISDEPTACC = false;
                            CalbeRo_Models_CwVouitemsEntity.ISEMPLACC = false;
                            CalbeRo_Models_CwVouitemsEntity.ISCORPACC = false;
                            CalbeRo_Models_CwVouitemsEntity.ISITEMACC = false;
                            CalbeRo_Models_CwVouitemsEntity.DC = "C";
                        }
                        else
                        {
                            CalbeRo_Models_CwVouitemsEntity.ISDEPTACC = bool.Parse(DataSetARFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                            CalbeRo_Models_CwVouitemsEntity.ISEMPLACC = bool.Parse(DataSetARFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                            CalbeRo_Models_CwVouitemsEntity.ISCORPACC = bool.Parse(DataSetARFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                            CalbeRo_Models_CwVouitemsEntity.ISITEMACC = bool.Parse(DataSetARFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                            if (DataSetARFC.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                            {
                                CalbeRo_Models_CwVouitemsEntity.DC = "D";
                            }
                            else
                            {
                                CalbeRo_Models_CwVouitemsEntity.DC = "C";
                            }
                        }
                    }
                    // Receivable lines keep the posted customer whatever the lookup result.
                    CalbeRo_Models_CwVouitemsEntity.CORPID = item.CwVouchersAddDo12.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo12.ToString().Trim();
                    CalbeRo_Models_CwVouitemsEntity.CUSTOMERNAME = item.CwVouchersAddDo11.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo11.ToString().Trim();

                }
                else if (DataSetCw_design.Tables[0].Rows[0]["AP"].ToString().Trim() == CalbeRo_Models_CwVouitemsEntity.ACCID.ToString().Trim())
                {
                    if (CalbeRo_Models_CwVouitemsEntity.FCYNO.ToString().Trim() == "RMB")
                    {
                        if (DataSetAP == null)
                        {
                            CalbeRo_Models_CwVouitemsEntity.CORPID = "";
                            CalbeRo_Models_CwVouitemsEntity.CUSTOMERNAME = "";
                            CalbeRo_Models_CwVouitemsEntity.ISDEPTACC = false;
                            CalbeRo_Models_CwVouitemsEntity.ISEMPLACC = false;
                            CalbeRo_Models_CwVouitemsEntity.ISCORPACC = false;
                            CalbeRo_Models_CwVouitemsEntity.ISITEMACC = false;
                            CalbeRo_Models_CwVouitemsEntity.DC = "C";

                        }
                        else
                        {
                            CalbeRo_Models_CwVouitemsEntity.CORPID = item.CwVouchersAddDo12.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo12.ToString().Trim(); //客户(系统)CORPID
                            CalbeRo_Models_CwVouitemsEntity.CUSTOMERNAME = item.CwVouchersAddDo11.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo11.ToString().Trim(); //客户名称CUSTOMERNAME
                            CalbeRo_Models_CwVouitemsEntity.ISCORPACC = bool.Parse(DataSetAP.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                            CalbeRo_Models_CwVouitemsEntity.ISDEPTACC = bool.Parse(DataSetAP.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                            CalbeRo_Models_CwVouitemsEntity.ISEMPLACC = bool.Parse(DataSetAP.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                            CalbeRo_Models_CwVouitemsEntity.ISITEMACC = bool.Parse(DataSetAP.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                            if (DataSetAP.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                            {
                                CalbeRo_Models_CwVouitemsEntity.DC = "D";
                            }
                            else
                            {
                                CalbeRo_Models_CwVouitemsEntity.DC = "C";
                            }
                        }
                    }
                    else if (CalbeRo_Models_CwVouitemsEntity.FCYNO.ToString().Trim() == "USD")
                    {
                        if (DataSetAPFC == null)
                        {
                            CalbeRo_Models_CwVouitemsEntity.CORPID = "";
                            CalbeRo_Models_CwVouitemsEntity.CUSTOMERNAME = "";
                            CalbeRo_Models_CwVouitemsEntity.ISDEPTACC = false;
                            CalbeRo_Models_CwVouitemsEntity.ISEMPLACC = false;
                            CalbeRo_Models_CwVouitemsEntity.ISCORPACC = false;
                            CalbeRo_Models_CwVouitemsEntity.ISITEMACC = false;
                            CalbeRo_Models_CwVouitemsEntity.DC = "C";
                            CalbeRo_Models_CwVouitemsEntity.CORPID = "";
                            CalbeRo_Models_CwVouitemsEntity.CUSTOMERNAME = "";
                        }
                        else
                        {
                            CalbeRo_Models_CwVouitemsEntity.CORPID = item.CwVouchersAddDo12.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo12.ToString().Trim(); //客户(系统)CORPID
                            CalbeRo_Models_CwVouitemsEntity.CUSTOMERNAME = item.CwVouchersAddDo11.ToString().Trim().ToLower().Equals("null") == true ? "" : item.CwVouchersAddDo11.ToString().Trim(); //客户名称CUSTOMERNAME
                            CalbeRo_Models_CwVouitemsEntity.ISCORPACC = bool.Parse(DataSetAPFC.Tables[0].Rows[0]["ISCORPACC"].ToString().Trim());
                            CalbeRo_Models_CwVouitemsEntity.ISDEPTACC = bool.Parse(DataSetAPFC.Tables[0].Rows[0]["ISDEPTACC"].ToString().Trim());
                            CalbeRo_Models_CwVouitemsEntity.ISEMPLACC = bool.Parse(DataSetAPFC.Tables[0].Rows[0]["ISEMPLACC"].ToString().Trim());
                            CalbeRo_Models_CwVouitemsEntity.ISITEMACC = bool.Parse(DataSetAPFC.Tables[0].Rows[0]["ISITEMACC"].ToString().Trim());
                            if (DataSetAPFC.Tables[0].Rows[0]["DC"].ToString().Trim() == "借")
                            {
                                CalbeRo_Models_CwVouitemsEntity.DC = "D";
                            }
                            else
                            {
                                CalbeRo_Models_CwVouitemsEntity.DC = "C";
                            }
                        }
                    }
                }
                else
                {
                    CalbeRo_Models_CwVouitemsEntity.CORPID = "";
                    CalbeRo_Models_CwVouitemsEntity.CUSTOMERNAME = "";
                    CalbeRo_Models_CwVouitemsEntity.ISDEPTACC = false;
                    CalbeRo_Models_CwVouitemsEntity.ISEMPLACC = false;
                    CalbeRo_Models_CwVouitemsEntity.ISCORPACC = false;
                    CalbeRo_Models_CwVouitemsEntity.ISITEMACC = false;
                    CalbeRo_Models_CwVouitemsEntity.DC = "C";
                    CalbeRo_Models_CwVouitemsEntity.CORPID = "";
                    CalbeRo_Models_CwVouitemsEntity.CUSTOMERNAME = "";

                }

                CalbeRo_Models_CwVouitemsEntity.QTYUNIT = "";
                CalbeRo_Models_CwVouitemsEntity.QTYDR = 0;
                CalbeRo_Models_CwVouitemsEntity.QTYCR = 0;
                CalbeRo_Models_CwVouitemsEntity.DEPTID = "";
                CalbeRo_Models_CwVouitemsEntity.EMPLID = "";
                CalbeRo_Models_CwVouitemsEntity.PITEMID = 0;
                CalbeRo_Models_CwVouitemsEntity.ITEMID = "0";
                CalbeRo_Models_CwVouitemsEntity.FIELD10 = "";
                CalbeRo_Models_CwVouitemsEntity.FIELD9 = "";
                CalbeRo_Models_CwVouitemsEntity.FIELD8 = "";
                CalbeRo_Models_CwVouitemsEntity.FIELD7 = "";
                CalbeRo_Models_CwVouitemsEntity.FIELD6 = "";
                CalbeRo_Models_CwVouitemsEntity.FIELD5 = "";
                CalbeRo_Models_CwVouitemsEntity.FIELD4 = "";
                CalbeRo_Models_CwVouitemsEntity.FIELD3 = "";
                CalbeRo_Models_CwVouitemsEntity.FIELD2 = "";
                CalbeRo_Models_CwVouitemsEntity.FIELD1 = "";
                CalbeRo_Models_CwVouitemsEntity.FSETTLCODE = "";
                CalbeRo_Models_CwVouitemsEntity.FSETTLENO = "";
                CalbeRo_Models_CwVouitemsEntity.PACCID = "";
                CalbeRo_Models_CwVouitemsEntity.PROPERTY = 0;
                CalbeRo_Models_CwVouitemsEntity.GRADE = 0;

                // A GetModel result with a null GID means no stored item has this GID. Only then
                // is the line added; otherwise its GID is appended to vitems and the line is
                // skipped.
                CalbeRo.Models.CwVouitemsEntity AddCwVouitemsEntity = CalbeRo_EntityDA_CwVouitemsDA.GetModel(CalbeRo_Models_CwVouitemsEntity.GID);
                //子项不存在时才新增，已存在的记入列表
                if (AddCwVouitemsEntity.GID == null)
                {
                    // The header totals are recomputed after each successful single-row insert, so
                    // the header matches the stored items even if a later line fails.
                    int ii_1 = CalbeRo_EntityDA_CwVouitemsDA.AddAll(CalbeRo_Models_CwVouitemsEntity);
                    if (ii_1 == 1)
                    {
                   
                       
                        CalbeRo.EntityDA.CwVouchersDA CalbeRo_EntityDA_CwVouchersDA = new CalbeRo.EntityDA.CwVouchersDA();
                        CalbeRo.Models.CwVouchersEntity CalbeRo_Models_CwVouchersEntity = new CalbeRo.Models.CwVouchersEntity();

                        CalbeRo_Models_CwVouchersEntity.ORDNO = hdOrdno.Value.Trim();
                        // Same summing and two-decimal rounding as the update path, over every
                        // item of the voucher, including the one just added.
                        string strAMTDR = T_ALL_DA.GetStrSQL("AMTDR", "select sum(AMTDR) as AMTDR from cw_vouitems where ORDNO='" + hdOrdno.Value.Trim().Replace("'", "''") + "'");
                        string strAMTCR = T_ALL_DA.GetStrSQL("AMTCR", "select sum(AMTCR) as AMTCR from cw_vouitems where ORDNO='" + hdOrdno.Value.Trim().Replace("'", "''") + "'");
                        if (strAMTDR.Trim() != "0" && strAMTDR.Trim() != "" && strAMTDR.Trim() != "0.00")
                        {
                            CalbeRo_Models_CwVouchersEntity.AMTDR = decimal.Parse(decimal.Parse(strAMTDR.Trim()).ToString("F2"));
                        }
                        else
                        {
                            CalbeRo_Models_CwVouchersEntity.AMTDR = 0;
                        }
                        if (strAMTCR.Trim() != "0" && strAMTCR.Trim() != "" && strAMTCR.Trim() != "0.00")
                        {
                            CalbeRo_Models_CwVouchersEntity.AMTCR = decimal.Parse(decimal.Parse(strAMTCR.Trim()).ToString("F2"));
                        }
                        else
                        {
                            CalbeRo_Models_CwVouchersEntity.AMTCR = 0;
                        }

                        ii_1 = CalbeRo_EntityDA_CwVouchersDA.UpdateAMT(CalbeRo_Models_CwVouchersEntity);

                    }
                }
                else
                {
                    vitems = vitems + CalbeRo_Models_CwVouitemsEntity.GID + ",";
                }
            }
        }

        #region model

        /// <summary>
        /// 获取提交的凭证明细实体
        /// </summary>
        /// <param name="tempValue">JSON</param>
        /// <returns></returns>
        public CalbeRo.Models.JsonCwVouchersAddDoGroupEntity GetPostEntity(string tempValue)
        {
            // Deserialises the posted JSON with the JsonHelper parser; the cast throws
            // InvalidCastException if the parser returns anything other than a
            // JsonCwVouchersAddDoGroupEntity.
            CalbeRo.Models.JsonCwVouchersAddDoGroupEntity tempGroupEntity = (CalbeRo.Models.JsonCwVouchersAddDoGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            return tempGroupEntity;
        }



        #endregion


        /// <summary>
        /// 获取流水号
        /// </summary>
        /// <param name="strY">年</param>
        /// <param name="strM">月</param>
        /// <returns></returns>
        protected string getVOUNO(string strY, string strM)
        {
            // Next serial for a year and month: takes the largest VOUNO among the other vouchers
            // of that period, adds one and pads it to four digits.
            string strVOUNO = "";
            // Sorting on VOUNO converted to a number ranks 0010 above 0009. The current voucher's
            // own full code is left out, so renumbering ignores its old serial.
            string sql = "select top 1 VOUNO from cw_vouchers where ACCYEAR='" + strY.Replace("'", "''") + "' and ACCMONTH='" + strM.Replace("'", "''") + "' and VOUALLNO<>'" + hdVOUALLNO.Value.Trim().Replace("'", "''") + "' order by convert(decimal(10),VOUNO) desc";
            sql = T_ALL_DA.GetStrSQL("VOUNO", sql);
            // When the period has no other voucher, the series starts at 0001.
            if (sql.Trim() == "")
            {
                sql = "0001";
            }
            else
            {
                // int.Parse throws if the top stored serial is not a plain integer; for example,
                // 0041 gives 42.
                strVOUNO = (int.Parse(sql) + 1).ToString().Trim();
                sql = strVOUNO;
                //统一四位
                for (int i = 0; i < 4 - (strVOUNO).Length; i++)
                {
                    sql = "0" + sql;
                }
            }
            return sql;
        }
    }
}
