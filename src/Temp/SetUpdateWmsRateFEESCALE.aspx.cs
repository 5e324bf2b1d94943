using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Text.RegularExpressions;
using CalbeRo.EntityDA;
using CalbeRo.Areas.Account.Models.MsCwVouchersGl3;
using CalbeRo.DataAccess;
using System.Data.SqlClient;
using System.Web.UI.WebControls.Expressions;
using HcUtility.Comm;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CalbeRo.Temp
{
    public partial class SetUpdateWmsRateFEESCALE : System.Web.UI.Page
    {
        #region 变量
        /// <summary>
        /// Protected control fields that ASP.NET binds to the page controls with matching IDs. Only
        /// the click handlers of Button1 to Button5 appear in this class.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.Button Button2;
        protected System.Web.UI.WebControls.Button Button3;
        protected System.Web.UI.WebControls.Button Button4;
        protected System.Web.UI.WebControls.Button Button5;
        protected System.Web.UI.WebControls.Button Button6;
        protected System.Web.UI.WebControls.Button Button7;
        #endregion
        #region 页面事件
        /// <summary>
        /// Loading the page does nothing. Each maintenance task runs only when its button posts
        /// back.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Runs the steps in a fixed order. First it sets ENDBILLINGDATE from the cumulative
        /// FEESCALE. Then it turns FEESCALE into the increment per grade. Swapping the steps would
        /// build the end dates from the increments.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            // One transaction covers the bulk update and every FEESCALE update. Any early return
            // rolls it back, and so does any exception. The finally block closes the helper
            // connection on every path.
            using (SqlTransaction trans = CalbeRo.DataAccess.SqlHelper.BeginTransaction(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    T_ALL_DA t_all_da = new T_ALL_DA();

                    // For each rate row, the start date is STARTBILLINGDATE of the parent wms row,
                    // matched by GID = bsno. When that is NULL, the start is WMSDATE +
                    // FREESTORAGEPERIOD - 1, with a missing period counted as 0. FEESCALE is added
                    // to the start. Example: WMSDATE D, period 5, FEESCALE 30 gives start D+4 and
                    // end D+34.
                    string sql = "update wms_rate set ENDBILLINGDATE=(select top 1 STARTBILLINGDATEall=(select top 1 isnull(STARTBILLINGDATE,WMSDATE+isnull(FREESTORAGEPERIOD,0)-1) from wms where gid=a.bsno)+FEESCALE from wms_rate as a where GID=wms_rate.gid)";
                    int result = CalbeRo.DataAccess.SqlHelper.ExecuteNonQuery(trans, System.Data.CommandType.Text, sql, (SqlParameter[])null);

                    // Only a negative count is treated as failure. Zero updated rows still moves
                    // on to the next step.
                    if (result < 0)
                    {
                        trans.Rollback();
                        this.Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('操作出错！');</script>");
                        return;
                    }
                
                    // Reads every wms row. Its GID is the key that rate rows refer to through
                    // bsno.
                    sql = "select * from wms ";
                    DataSet ds = CalbeRo.DataAccess.SqlHelper.ExecuteQueryDataset(trans, System.Data.CommandType.Text, sql.ToString(), null);
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                            {
                                // intFEESCALETemp is the running cumulative total so far. It
                                // starts at 0 for each wms row, so totals never carry over between
                                // rows.
                                int intFEESCALE = 0;
                                int intFEESCALETemp = 0;
                                // The rows are ordered by FEEGRADE. The subtraction below depends
                                // on this order: each grade's stored value must be the running
                                // total up to that grade.
                                sql = "select * from wms_rate where bsno='" + ds.Tables[0].Rows[i]["GID"].ToString().Trim() + "' order by FEEGRADE ";
                                DataSet ds2 = CalbeRo.DataAccess.SqlHelper.ExecuteQueryDataset(trans, System.Data.CommandType.Text, sql.ToString(), null);
                                if (ds2 != null)
                                {
                                    if (ds2.Tables[0].Rows.Count > 0)
                                    {
                                        // Turns cumulative values into steps. For stored 10, 30,
                                        // 60: 10-0=10 (total 10), 30-10=20 (total 30), 60-30=30
                                        // (total 60). The rows become 10, 20, 30. Rows that
                                        // already hold steps would be reduced again, so one run
                                        // expects cumulative input.
                                        for (int j = 0; j < ds2.Tables[0].Rows.Count; j++)
                                        {
                                            // Int32.Parse throws on a NULL or non-integer
                                            // FEESCALE. The catch block then rolls back the whole
                                            // run.
                                            intFEESCALE = Int32.Parse(ds2.Tables[0].Rows[j]["FEESCALE"].ToString().Trim());
                                            intFEESCALE = intFEESCALE - intFEESCALETemp;
                                            intFEESCALETemp = intFEESCALE + intFEESCALETemp;

                                            sql = "update wms_rate set FEESCALE=" + intFEESCALE + " where GID=@GID";
                                            SqlParameter[] parms = { new SqlParameter("@GID", ds2.Tables[0].Rows[j]["GID"].ToString().Trim()) };
                                            result = CalbeRo.DataAccess.SqlHelper.ExecuteNonQuery(trans, System.Data.CommandType.Text, sql, parms);

                                            // Each GID must match exactly one row. Zero matches or
                                            // duplicates abort the run and undo all earlier
                                            // updates.
                                            if (result != 1)
                                            {
                                                trans.Rollback();
                                                this.Page.ClientScript.RegisterStartupScript(GetType(), "key2", "<script>alert('操作出错！');</script>");
                                                return;
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }



                    trans.Commit();
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key3", "<script>alert('操作成功！');window.close();</script>");
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    // Rolls back first, then rethrows. The page reports the error, and no partial
                    // update stays in the database.
                    throw ex;
                }
                finally
                {
                    CalbeRo.DataAccess.SqlHelper.CloseConnection();
                }
            }
        }


        /// <summary>
        /// Runs two passes, over wms_out_detail and then wms_in, in one transaction. A failure in
        /// the second pass also undoes the first.
        /// </summary>
        protected void Button2_Click(object sender, EventArgs e)
        {
            using (SqlTransaction trans = CalbeRo.DataAccess.SqlHelper.BeginTransaction(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {

                    string sql = "select * from wms_out_detail where GOODSMODEL LIKE '%\\u%'";
                    DataSet ds = CalbeRo.DataAccess.SqlHelper.ExecuteQueryDataset(trans, System.Data.CommandType.Text, sql, null);
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                            {

                                string GOODSMODEL = ds.Tables[0].Rows[i]["GOODSMODEL"].ToString().Trim();
                                // The converted text replaces the stored value. If Regex.Unescape
                                // throws on the text, the catch block rolls back both passes.
                                GOODSMODEL = UnicodeToGB(GOODSMODEL.Trim());

                                sql = "update wms_out_detail set GOODSMODEL=@GOODSMODEL where GID=@GID";
                                SqlParameter[] parms = { new SqlParameter("@GOODSMODEL", GOODSMODEL), new SqlParameter("@GID", ds.Tables[0].Rows[i]["GID"].ToString().Trim()) };
                                int result = CalbeRo.DataAccess.SqlHelper.ExecuteNonQuery(trans, System.Data.CommandType.Text, sql, parms);

                                // Each GID must update exactly one row. Otherwise the work is
                                // rolled back and an error alert is shown.
                                if (result != 1)
                                {
                                    trans.Rollback();
                                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key4", "<script>alert('操作出错！');</script>");
                                    return;
                                }

                            }
                        }
                    }


                    // Repeats the same conversion for wms_in, with its own alert keys.
                    sql = "select * from wms_in where GOODSMODEL LIKE '%\\u%'";
                    ds = CalbeRo.DataAccess.SqlHelper.ExecuteQueryDataset(trans, System.Data.CommandType.Text, sql, null);
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                            {

                                string GOODSMODEL = ds.Tables[0].Rows[i]["GOODSMODEL"].ToString().Trim();
                                GOODSMODEL = UnicodeToGB(GOODSMODEL.Trim());

                                sql = "update wms_in set GOODSMODEL=@GOODSMODEL where GID=@GID";
                                SqlParameter[] parms = { new SqlParameter("@GOODSMODEL", GOODSMODEL), new SqlParameter("@GID", ds.Tables[0].Rows[i]["GID"].ToString().Trim()) };
                                int result = CalbeRo.DataAccess.SqlHelper.ExecuteNonQuery(trans, System.Data.CommandType.Text, sql, parms);

                                if (result != 1)
                                {
                                    trans.Rollback();
                                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key5", "<script>alert('操作出错！');</script>");
                                    return;
                                }

                            }
                        }
                    }


                    trans.Commit();
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key6", "<script>alert('操作成功！');window.close();</script>");
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    throw ex;
                }
                finally
                {
                    CalbeRo.DataAccess.SqlHelper.CloseConnection();
                }
            }
        }
        #endregion
        #region 方法
        public string UnicodeToGB(string text)
        {
            UnicodeEncoding unicode = new UnicodeEncoding();
            text = unicode.GetString(unicode.GetBytes(Regex.Unescape(text.Trim())));

            return text;
        }

        /// <summary>
        /// ASCII  的unicode 转汉字
        /// "\u5ba2\u6237\u9001\u4ed8\u6e2f" - 客户送付港
        /// </summary>
        public string UnicodeToGB_Old(string text)
        {

            MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(text, @"([\w]+)|(\\u([\w]{4}))");
            if (mc != null && mc.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (Match m in mc)
                {
                    string v = m.Value;
                    if (v.IndexOf(@"\") >= 0)
                    {
                        string word = v.Substring(2);
                        byte[] codes = new byte[2];
                        int code = Convert.ToInt32(word.Substring(0, 2), 16);
                        int code2 = Convert.ToInt32(word.Substring(2), 16);
                        codes[0] = (byte)code2;
                        codes[1] = (byte)code;
                        sb.Append(Encoding.Unicode.GetString(codes));
                    }
                    else
                    {
                        sb.Append(v);
                    }
                }
                return sb.ToString();
            }
            else
            {
                // When there is no match, the input comes back unchanged.
                return text;
            }
        }


        /// <summary>
        /// Shows the completion alert after GetCwAccitemsGlAll returns. It does not look at how
        /// many rows were updated. An exception skips the alert.
        /// </summary>
        protected void Button3_Click(object sender, EventArgs e)
        {
            GetCwAccitemsGlAll();
            this.Page.ClientScript.RegisterStartupScript(GetType(), "key7", "<script>alert('操作完成！');</script>");
        }
        //抽取科目辅助内容
        public static void GetCwAccitemsGlAll()
        {
            // Selects voucher item rows whose account has a parent id longer than two characters.
            // The parent id comes from a subquery on cw_accitems_gl. Rows without such a parent
            // are left alone.
            string str = "SELECT * FROM (select *,PACCGID=(SELECT PACCGID from cw_accitems_gl where GID=VW_cw_vouchers_vouitems_gl.ACCGID) from VW_cw_vouchers_vouitems_gl) as a where len(PACCGID)>2";
            T_ALL_DA bll = new T_ALL_DA();
            DataSet ds = bll.GetAllSQL(str);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        string PACCGID = ds.Tables[0].Rows[i]["PACCGID"].ToString();
                        string ACCNAME = ds.Tables[0].Rows[i]["ACCNAME"].ToString();
                        string ACCALL = ds.Tables[0].Rows[i]["ACCALL"].ToString();
                        string ACCALLNEW = "";
                        // The prefix is built by setCAGA as parent name + "_" + this account's
                        // name.
                        string ACCALLA = setCAGA(PACCGID, ACCNAME);

                        // Keeps everything from the first '▁' onward, which are the auxiliary name
                        // segments, and puts the new prefix in front. Example: ACCALL
                        // "Cash▁ClientA" with prefix "Bank_Cash" gives "Bank_Cash▁ClientA". With
                        // no '▁', ACCALL becomes just the prefix.
                        int T = ACCALL.IndexOf("▁");
                        if (T > -1)
                        {
                            ACCALLNEW = ACCALL.Substring(T);
                            ACCALLNEW = ACCALLA + ACCALLNEW;
                        }
                        else
                        {
                            ACCALLNEW = ACCALLA;
                        }
                        // Both values are inlined with single quotes doubled. Each row updates
                        // separately with no transaction, so a failure partway leaves the earlier
                        // rows changed.
                        str = "update cw_vouitems_gl set ACCALL='" + ACCALLNEW.Replace("'", "''") + "' where GID='" + ds.Tables[0].Rows[i]["GID"].ToString().Replace("'", "''") + "'";
                        bool issave = bll.GetExecuteSqlCommand(str);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the parent account by GID and joins its ACCNAME with the given name, using "_"
        /// between them. When no row is found, the given name comes back unchanged. The returned
        /// value is the one built at this level. The recursive call runs only when the parent's own
        /// PACCGID is longer than 36 characters.
        /// </summary>
        public static string setCAGA(string sPACCGID, string sACCNAME)
        {
            T_ALL_DA bll = new T_ALL_DA();
            string str = "select *,(ACCNAME+'_" + sACCNAME.Replace("'", "''") + "') AS ACCIDNAME from cw_accitems_gl where gid='" + sPACCGID.Replace("'", "''") + "'";
            DataSet ds = bll.GetAllSQL(str);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    sPACCGID = ds.Tables[0].Rows[0]["PACCGID"].ToString();
                    sACCNAME = ds.Tables[0].Rows[0]["ACCIDNAME"].ToString();
                    if (sPACCGID.Length > 36)
                    {
                        setCAGA(sPACCGID, sACCNAME);
                    }
                }
            }

            return sACCNAME;
        }



        /// <summary>
        /// Shows the completion alert whether or not any ACCALL was rebuilt.
        /// </summary>
        protected void Button4_Click(object sender, EventArgs e)
        {
            GetMsCwVouchersACCALL();
            this.Page.ClientScript.RegisterStartupScript(GetType(), "key7", "<script>alert('操作完成！');</script>");
        }

        //获取账务序列
        public static void GetMsCwVouchersACCALL()
        {
            bool flag = false;
            // The view is used only as a trigger. When any item has an empty or NULL ACCALL, the
            // updates below rebuild ACCALL for every row of cw_vouitems, not only for the empty
            // ones.
            string sql = "SELECT * FROM VW_cw_vouchers_vouitems where ACCALL='' or ACCALL is null";
            T_ALL_DA bll = new T_ALL_DA();
            DataSet ds = bll.GetAllSQL(sql);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Resets ACCALL to ACCNAME first. This makes the appends below start fresh, so
                    // running the routine again does not repeat segments.
                    sql = "update cw_vouitems set ACCALL=ACCNAME";
                    flag = bll.GetExecuteSqlCommand(sql);

                    // Appends auxiliary names with '▁' between them. The order is customer,
                    // department, SALE, then item, and this order decides where each segment sits.
                    // Example: ACCNAME "Fees", with the customer and item flags set, gives
                    // "Fees▁A▁X".
                    sql = "update cw_vouitems set ACCALL=(ACCALL+'▁'+CUSTOMERNAME) where ISCORPACC=1";
                    flag = bll.GetExecuteSqlCommand(sql);

                    sql = "update cw_vouitems set ACCALL=(ACCALL+'▁'+DEPTNAME) where ISDEPTACC=1";
                    flag = bll.GetExecuteSqlCommand(sql);

                    sql = "update cw_vouitems set ACCALL=(ACCALL+'▁'+SALE) where ISEMPLACC=1";
                    flag = bll.GetExecuteSqlCommand(sql);

                    sql = "update cw_vouitems set ACCALL=(ACCALL+'▁'+ITEMNAME) where ISITEMACC=1";
                    flag = bll.GetExecuteSqlCommand(sql);


                }
            }
        }
        #endregion



        /// <summary>
        /// Shows the completion alert after every VOUALLNO has been processed. It ignores the
        /// per-voucher results that onAddCwVouchersGl returns.
        /// </summary>
        protected void Button5_Click(object sender, EventArgs e)
        {
            setAddCwVouchersGl();
            this.Page.ClientScript.RegisterStartupScript(GetType(), "key7", "<script>alert('操作完成！');</script>");
        }

        /// <summary>
        /// For each distinct VOUALLNO in ch_fee, it gathers the fee rows and takes the voucher
        /// header data. It deletes the existing GL voucher and its items for that ORDNO, then calls
        /// onAddCwVouchersGl to build them again. The deletes and the rebuild are separate calls
        /// with no shared transaction.
        /// </summary>
        public static void setAddCwVouchersGl()
        {
            T_ALL_DA bll = new T_ALL_DA();

            //删除符合条件的委托单对应的台账生成的凭证信息

            DataSet dsOrdNo = bll.GetAllSQL("select VOUALLNO from ch_fee where 1=1 and VOUALLNO<>'' and VOUALLNO is not NULL group by VOUALLNO order by VOUALLNO");
            if (dsOrdNo != null)
            {
                if (dsOrdNo.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsOrdNo.Tables[0].Rows.Count; i++)
                    {
                        string sGids="";
                        string sBSNO = "";
                        string sGidC = "";
                        // Fee rows are ordered by SETTLEMENTNAME. This order decides the order of
                        // the GIDs in the lists built below.
                        DataSet ds = bll.GetAllSQL("select * from VW_FEE where 1=1 and VOUALLNO='" + dsOrdNo.Tables[0].Rows[i]["VOUALLNO"].ToString().Replace("'", "''") + "' order by SETTLEMENTNAME");
                        if (ds != null)
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                // Builds three lists. Example: rows (g1,b1), (g2,b1), (g3,b2) give
                                // sGids "g1,g2,g3", sBSNO "b1,b2" and sGidC "g1@b1,g2@b1,g3@b2".
                                // When VW_FEE has no rows, all three stay empty and are still
                                // passed on.
                                for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                                {
                                    if (j == 0)
                                    {
                                        sGids += ds.Tables[0].Rows[j]["GID"].ToString();
                                        sBSNO += ds.Tables[0].Rows[j]["BSNO"].ToString();
                                        sGidC += ds.Tables[0].Rows[j]["GID"].ToString() + "@" + ds.Tables[0].Rows[j]["BSNO"].ToString();
                                    }
                                    else
                                    {
                                        sGids += "," + ds.Tables[0].Rows[j]["GID"].ToString();
                                        // A BSNO is added only if its text does not already appear
                                        // anywhere in the list string. This is a substring test,
                                        // not a comparison of whole entries.
                                        if (sBSNO.IndexOf(ds.Tables[0].Rows[j]["BSNO"].ToString()) < 0)
                                        {
                                            sBSNO += "," + ds.Tables[0].Rows[j]["BSNO"].ToString();
                                        }
                                        sGidC += "," + ds.Tables[0].Rows[j]["GID"].ToString() + "@" + ds.Tables[0].Rows[j]["BSNO"].ToString();
                                    }
                                }
                                

                            }
                        }

                        // Takes header data from the voucher view when a row exists there.
                        // Otherwise the else branches read cw_vouchers_gl and use a fixed user id
                        // and the current time.
                        string strSql = "select top 1 * from VW_cw_vouchers_vouitems_gl where 1=1 and VOUALLNO='" + dsOrdNo.Tables[0].Rows[i]["VOUALLNO"].ToString().Replace("'", "''") + "'";

                        DataSet dsReport = bll.GetAllSQL(strSql);
                        if (dsReport != null)
                        {
                            if (dsReport.Tables[0].Rows.Count > 0)
                            {
                                // bodyList stays null. onAddCwVouchersGl only passes it on to
                                // getSC.
                                List<MsCwVouchersGl4> bodyList = null;
                                MsCwVouchersGl3 headData = new MsCwVouchersGl3();

                                headData.PREPARED = dsReport.Tables[0].Rows[0]["PREPARED"].ToString();
                                headData.VOUDATE = dsReport.Tables[0].Rows[0]["VOUDATE"].ToString();
                                headData.ISRATE = true;

                                string strUserID;
                                string strSHOWNAME;
                                string companyid;
                                DateTime dateMODIFIEDTIME;
                                string strORDNO;
                                string sVKNO;
                                string sVOUNO;
                                string sVOUALLNO;
                                bool blISCHECKED;
                                string sCHECKEDGID;
                                DateTime dateCHECKEDTIME;

                                strUserID = dsReport.Tables[0].Rows[0]["MODIFIEDUSER"].ToString();
                                strSHOWNAME = dsReport.Tables[0].Rows[0]["PREPARED"].ToString();
                                // An empty MODIFIEDTIME falls back to the current time. Any other
                                // text must parse as a date, or DateTime.Parse throws. No catch
                                // block exists in this routine.
                                dateMODIFIEDTIME = DateTime.Parse(dsReport.Tables[0].Rows[0]["MODIFIEDTIME"].ToString() == "" ? DateTime.Now.ToString() : dsReport.Tables[0].Rows[0]["MODIFIEDTIME"].ToString());
                                companyid = "Comcab2d43f60454327af30a131fc1d3abd";
                                strORDNO = dsReport.Tables[0].Rows[0]["ORDNO"].ToString();
                                sVKNO = dsReport.Tables[0].Rows[0]["VKNO"].ToString();
                                sVOUNO = dsReport.Tables[0].Rows[0]["VOUNO"].ToString();
                                sVOUALLNO = dsReport.Tables[0].Rows[0]["VOUALLNO"].ToString();
                                // bool.Parse accepts only "True" or "False", ignoring case and
                                // surrounding spaces. An empty or NULL ISCHECKED throws and stops
                                // the whole loop.
                                blISCHECKED = bool.Parse(dsReport.Tables[0].Rows[0]["ISCHECKED"].ToString());
                                sCHECKEDGID = dsReport.Tables[0].Rows[0]["CHECKEDGID"].ToString();
                                dateCHECKEDTIME = DateTime.Parse(dsReport.Tables[0].Rows[0]["CHECKEDTIME"].ToString() == "" ? DateTime.Now.ToString() : dsReport.Tables[0].Rows[0]["CHECKEDTIME"].ToString());

                                bool blDelOrd = false;
                                // The items are deleted before their vouchers, and both deletes
                                // run before the rebuild, so the new rows do not collide with old
                                // ones for the same ORDNO.
                                blDelOrd = bll.GetExecuteSqlCommand("delete from cw_vouitems_gl where ORDNO='" + strORDNO.Replace("'", "''") + "'");
                                blDelOrd = bll.GetExecuteSqlCommand("delete from cw_vouchers_gl where ORDNO='" + strORDNO.Replace("'", "''") + "'");

                                HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
                                dbResult = onAddCwVouchersGl(sGids, sBSNO, sGidC, headData, bodyList, strUserID, strSHOWNAME, companyid, dateMODIFIEDTIME, strORDNO, sVKNO, sVOUNO, sVOUALLNO, blISCHECKED, sCHECKEDGID, dateCHECKEDTIME);
                            }
                            else
                            {
                                // Fallback used when the view has no row. Unlike the view branch,
                                // it stamps the fixed user id as both modifier and checker, and
                                // uses the current time.
                                strSql = "select top 1 * from cw_vouchers_gl where 1=1 and VOUALLNO='" + dsOrdNo.Tables[0].Rows[i]["VOUALLNO"].ToString().Replace("'", "''") + "'";

                                dsReport = bll.GetAllSQL(strSql);
                                if (dsReport != null)
                                {
                                    if (dsReport.Tables[0].Rows.Count > 0)
                                    {
                                        List<MsCwVouchersGl4> bodyList = null;
                                        MsCwVouchersGl3 headData = new MsCwVouchersGl3();

                                        headData.PREPARED = dsReport.Tables[0].Rows[0]["PREPARED"].ToString();
                                        headData.VOUDATE = dsReport.Tables[0].Rows[0]["VOUDATE"].ToString();
                                        headData.ISRATE = true;

                                        string strUserID;
                                        string strSHOWNAME;
                                        string companyid;
                                        DateTime dateMODIFIEDTIME;
                                        string strORDNO;
                                        string sVKNO;
                                        string sVOUNO;
                                        string sVOUALLNO;
                                        bool blISCHECKED;
                                        string sCHECKEDGID;
                                        DateTime dateCHECKEDTIME;

                                        strUserID = "4741d389-81dd-4569-ac9b-330c61cecb1c";
                                        strSHOWNAME = dsReport.Tables[0].Rows[0]["PREPARED"].ToString();
                                        dateMODIFIEDTIME = DateTime.Now;
                                        companyid = "Comcab2d43f60454327af30a131fc1d3abd";
                                        strORDNO = dsReport.Tables[0].Rows[0]["ORDNO"].ToString();
                                        sVKNO = dsReport.Tables[0].Rows[0]["VKNO"].ToString();
                                        sVOUNO = dsReport.Tables[0].Rows[0]["VOUNO"].ToString();
                                        sVOUALLNO = dsReport.Tables[0].Rows[0]["VOUALLNO"].ToString();
                                        blISCHECKED = bool.Parse(dsReport.Tables[0].Rows[0]["ISCHECKED"].ToString());
                                        sCHECKEDGID = "4741d389-81dd-4569-ac9b-330c61cecb1c";
                                        dateCHECKEDTIME = DateTime.Parse(dsReport.Tables[0].Rows[0]["CHECKEDTIME"].ToString() == "" ? DateTime.Now.ToString() : dsReport.Tables[0].Rows[0]["CHECKEDTIME"].ToString());


                                        bool blDelOrd = false;
                                        blDelOrd = bll.GetExecuteSqlCommand("delete from cw_vouitems_gl where ORDNO='" + strORDNO.Replace("'", "''") + "'");
                                        blDelOrd = bll.GetExecuteSqlCommand("delete from cw_vouchers_gl where ORDNO='" + strORDNO.Replace("'", "''") + "'");

                                        HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
                                        dbResult = onAddCwVouchersGl(sGids, sBSNO, sGidC, headData, bodyList, strUserID, strSHOWNAME, companyid, dateMODIFIEDTIME, strORDNO, sVKNO, sVOUNO, sVOUALLNO, blISCHECKED, sCHECKEDGID, dateCHECKEDTIME);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Runs when the view query returns a null DataSet. It uses the same
                            // fallback as the branch above.
                            strSql = "select top 1 * from cw_vouchers_gl where 1=1 and VOUALLNO='" + dsOrdNo.Tables[0].Rows[i]["VOUALLNO"].ToString().Replace("'", "''") + "'";

                            dsReport = bll.GetAllSQL(strSql);
                            if (dsReport != null)
                            {
                                if (dsReport.Tables[0].Rows.Count > 0)
                                {
                                    List<MsCwVouchersGl4> bodyList = null;
                                    MsCwVouchersGl3 headData = new MsCwVouchersGl3();

                                    headData.PREPARED = dsReport.Tables[0].Rows[0]["PREPARED"].ToString();
                                    headData.VOUDATE = dsReport.Tables[0].Rows[0]["VOUDATE"].ToString();
                                    headData.ISRATE = true;

                                    string strUserID;
                                    string strSHOWNAME;
                                    string companyid;
                                    DateTime dateMODIFIEDTIME;
                                    string strORDNO;
                                    string sVKNO;
                                    string sVOUNO;
                                    string sVOUALLNO;
                                    bool blISCHECKED;
                                    string sCHECKEDGID;
                                    DateTime dateCHECKEDTIME;

                                    strUserID = "4741d389-81dd-4569-ac9b-330c61cecb1c";
                                    strSHOWNAME = dsReport.Tables[0].Rows[0]["PREPARED"].ToString();
                                    dateMODIFIEDTIME = DateTime.Now;
                                    companyid = "Comcab2d43f60454327af30a131fc1d3abd";
                                    strORDNO = dsReport.Tables[0].Rows[0]["ORDNO"].ToString();
                                    sVKNO = dsReport.Tables[0].Rows[0]["VKNO"].ToString();
                                    sVOUNO = dsReport.Tables[0].Rows[0]["VOUNO"].ToString();
                                    sVOUALLNO = dsReport.Tables[0].Rows[0]["VOUALLNO"].ToString();
                                    blISCHECKED = bool.Parse(dsReport.Tables[0].Rows[0]["ISCHECKED"].ToString());
                                    sCHECKEDGID = "4741d389-81dd-4569-ac9b-330c61cecb1c";
                                    dateCHECKEDTIME = DateTime.Parse(dsReport.Tables[0].Rows[0]["CHECKEDTIME"].ToString() == "" ? DateTime.Now.ToString() : dsReport.Tables[0].Rows[0]["CHECKEDTIME"].ToString());


                                    bool blDelOrd = false;
                                    blDelOrd = bll.GetExecuteSqlCommand("delete from cw_vouitems_gl where ORDNO='" + strORDNO.Replace("'", "''") + "'");
                                    blDelOrd = bll.GetExecuteSqlCommand("delete from cw_vouchers_gl where ORDNO='" + strORDNO.Replace("'", "''") + "'");

                                    HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
                                    dbResult = onAddCwVouchersGl(sGids, sBSNO, sGidC, headData, bodyList, strUserID, strSHOWNAME, companyid, dateMODIFIEDTIME, strORDNO, sVKNO, sVOUNO, sVOUALLNO, blISCHECKED, sCHECKEDGID, dateCHECKEDTIME);
                                }
                            }
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Reads the first ledger-settings row and the auxiliary item list, then calls getSC. The
        /// ISCTGCIC setting decides between one call for all fee GIDs and one call per BSNO. It
        /// returns Success=true with a count message whenever the settings DataSet exists.
        /// Success=false is returned only when that DataSet is null.
        /// </summary>
        public static HcUtility.Comm.DBResult onAddCwVouchersGl(string strGids,string sBSNO, string sGidC,MsCwVouchersGl3 headData, List<MsCwVouchersGl4> bodyList, string strUserID, string strSHOWNAME, string companyid, DateTime dateMODIFIEDTIME, string strORDNO, string sVKNO, string sVOUNO, string sVOUALLNO, bool blISCHECKED, string sCHECKEDGID, DateTime dateCHECKEDTIME)
        {
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            T_ALL_DA bll = new T_ALL_DA();
            string strSql = "";
            int iResult = 0;
            string sRREULT = "";

            string strVouMess = "操作完成！";

            strSql = "SELECT top 1 * from cw_design_gl";
            DataSet dsDesignGl = bll.GetAllSQL(strSql);
            // Only a null DataSet stops here. The settings table must also hold a row, or Rows[0]
            // below throws.
            if (dsDesignGl==null)
            {
                dbResult.Success = false;
                dbResult.Message = "请先设置帐套信息!" + dbResult.Message;
                return dbResult;
            }

            //获取辅助核算项目
            strSql = "SELECT [GID],[LINKGID],[ITEMGID],[OPTYPE],[MODIFIEDUSER],[MODIFIEDTIME],[MODIFIEDUSERNAME]=(select top 1 SHOWNAME from [user] where gid=[cw_design_gl_item].MODIFIEDUSER),[ITEMCODE]=(SELECT top 1 ITEMCODE from cw_item where GID=[cw_design_gl_item].[ITEMGID]),[ITEMNAME]=(SELECT top 1 ITEMNAME from cw_item where GID=[cw_design_gl_item].[ITEMGID]) FROM [cw_design_gl_item] ORDER BY [ITEMCODE]";


            DataSet dsdesignGlItem = bll.GetAllSQL(strSql);

            string strData = sBSNO.Trim();
            // Empty entries are dropped. An empty sBSNO gives zero entries, so no per-BSNO call
            // runs.
            string[] aryData = strData.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            string sGidCList;

            // Compares the text form of the setting to "True". Any other value, including NULL,
            // takes the per-BSNO branch.
            if (dsDesignGl.Tables[0].Rows[0]["ISCTGCIC"].ToString().Trim() == "True")
            {
                // Makes a quoted SQL list: "g1,g2" becomes "'g1','g2'". The single call passes an
                // empty field argument.
                sGidCList = "'" + strGids.Trim().Replace(",", "','") + "'";
                iResult = getSC(dsDesignGl, dsdesignGlItem, "", sGidCList.Trim(), headData, bodyList, strUserID, companyid, dateMODIFIEDTIME, strORDNO, sVKNO, sVOUNO, sVOUALLNO, blISCHECKED, sCHECKEDGID, dateCHECKEDTIME);
                sRREULT += "," + iResult;
                // sRREULT starts empty, so it becomes "," followed by the result. A negative
                // result puts '-' at index 1, which makes the test true and reports one failed
                // voucher.
                if (sRREULT.IndexOf("-") > 0)
                {
                    strVouMess = "共" + aryData.Length + "票委托单，生成0条凭证，失败1条凭证！";
                }
                else
                {
                    strVouMess = "共" + aryData.Length + "票委托单，生成1条凭证，失败0条凭证！";
                }
            }
            else
            {
                int iResultBgein = 0;
                if (aryData.Length > 0)
                {
                    for (int i = 0; i < aryData.Length; i++)
                    {
                        sGidCList = "";
                        string sBSNOTemp = aryData[i].ToString().Trim();
                        // sGidC is split again for every BSNO. Entries whose text contains that
                        // BSNO are kept, with "@BSNO" removed. Example: for b1,
                        // "g1@b1,g2@b1,g3@b2" yields "g1,g2".
                        string sWmsOutGids = sGidC.Trim();
                        string[] aryWmsOutGids = sWmsOutGids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        
                        if (aryWmsOutGids.Length > 0)
                        {
                            for (int j = 0; j < aryWmsOutGids.Length; j++)
                            {
                                string sWmsOutGidTemp="";
                                if (aryWmsOutGids[j].ToString().Trim().IndexOf(sBSNOTemp) > -1)
                                {
                                    sWmsOutGidTemp = aryWmsOutGids[j].ToString().Trim().Replace("@" + sBSNOTemp, "");
                                }
                                else
                                {
                                    continue;
                                }
                                if (sGidCList == "")
                                    sGidCList = sWmsOutGidTemp;
                                else
                                {
                                    sGidCList += "," + sWmsOutGidTemp;
                                }
                            }
                        }

                        // When a BSNO has no matching GIDs, getSC is skipped and the BSNO counts
                        // as failed in the final message.
                        if (sGidCList!="")
                        {
                            sGidCList = "'" + sGidCList.Trim().Replace(",", "','") + "'";
                            string sField = ",bsno";
                            iResult = getSC(dsDesignGl, dsdesignGlItem, sField, sGidCList, headData, bodyList, strUserID, companyid, dateMODIFIEDTIME, strORDNO, sVKNO, sVOUNO, sVOUALLNO, blISCHECKED, sCHECKEDGID, dateCHECKEDTIME);
                            sRREULT += "," + iResult;
                            // sRREULT keeps every earlier result. After the first negative result,
                            // no later BSNO is counted as generated.
                            if (sRREULT.IndexOf("-") < 0)
                            {
                                iResultBgein = iResultBgein + 1;
                            }
                        }

                    }
                }


                // Failures are counted as the number of BSNOs minus the successes. Example: 3
                // BSNOs with 2 successes report 2 generated and 1 failed.
                strVouMess = "共" + aryData.Length + "票委托单，生成" + iResultBgein + "条凭证，失败" + (aryData.Length - iResultBgein) + "条凭证！";
            }


            // Success is true even when the message reports failed vouchers. Callers must read
            // Message to see the counts.
            dbResult.Success = true;
            dbResult.Message = strVouMess;
            return dbResult;
        }

    }
}
