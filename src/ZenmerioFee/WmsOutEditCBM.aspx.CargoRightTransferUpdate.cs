/*
 * Edits an outbound bill and, in the same database transaction, moves the outbound goods to a new
 * owner as fresh inbound stock. CargoRightTransferEdit reads the header and detail entities from
 * the page's JSON fields and rewrites the wms_out header. For each detail it checks the date,
 * prices the fee through getWmsRate, adjusts stock on wms_in and wms, and rewrites wms_out_detail.
 * It then recomputes the header totals, rebuilds the target wms row from the re-read header,
 * deletes that row's linked wms_in rows, and inserts one new wms_in row per detail with a
 * generated bill number. GetFirstValue and BuildParams back the SQL calls with positional @p
 * parameters, and every statement shares one SqlTransaction that is committed only at the very
 * end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using System.Data.SqlClient;
using CalbeRo.Models;
using CalbeRo.DataAccess;
using System.Data;
using System.Text;

namespace CalbeRo.ZenmerioFee
{
    public partial class WmsOutEditCBM : System.Web.UI.Page
    {
        #region 2、无需变更的公共方法=====================================================================
        /// <summary>
        /// Returns a status code: 1 after commit, -1 when the header update misses, -12 when a
        /// detail is dated after the header, -6 when a stock adjustment misses, -5 when a detail
        /// update misses, -7 when a total or fee update misses, and -9 when the transfer update,
        /// delete or insert misses. Exceptions are rethrown after rollback rather than turned into
        /// a code. It relies on page state already being set: WoJSON, WoDetailJSON, strUserID,
        /// strShowName, strCompanyID and hidden fields such as h_outbsno, h_outcustomer and
        /// txt_oldcustFeeDate.
        /// </summary>
        private int CargoRightTransferEdit()
        {
            // Holds the affected-row count of the latest statement; almost every statement below
            // must touch exactly one row.
            int intResult = 0;
            // Status code handed back to the caller; it stays 0 until a path sets it.
            int transVale = 0;
            string strSql = "";
            // Quantity of the current detail, passed to getWmsRate as the outbound amount.
            decimal dcOutPfsl = new decimal(0);
            decimal fee = 0;

            // Running sum of the unrounded per-detail fees; it is rounded only once, when written
            // to the header.
            decimal feefull = 0;//出库费
            // Fee day count of the detail being processed, copied into that detail's FEEDAYS.
            int iFeeDay = 0;//出库

            WmsOutDA wodao = new WmsOutDA();
            WmsOutEntity wo = new WmsOutEntity();
            // Parsing fills wo from the posted JSON; when WoJSON is blank, wo stays a freshly
            // constructed entity and nothing posted reaches the header update.
            if (!WoJSON.Trim().Equals("")) //如果存在[WmsOutEntity]
            {
                wo = ResolveWoJSON(WoJSON.Trim(), wo);
                WoContainer.Value = "";
            }

            // dtdao supplies getWmsRate for the fee of each detail and GetDaysCount for the free
            // storage period.
            WmsOutDetailDA dtdao = new WmsOutDetailDA();
            IList<WmsOutDetailEntity> lstDetails = new List<WmsOutDetailEntity>();
            // An empty WoDetailJSON leaves lstDetails empty, so both detail loops do nothing. Only
            // the header, totals and wms transfer steps then run, and the delete of linked wms_in
            // rows must still find at least one row.
            if (!WoDetailJSON.Trim().Equals("")) //如果存在[WmsOutDetailEntity]
            {
                lstDetails = ResolveWoDetailJSON(WoDetailJSON.Trim(), lstDetails);
                WoDetailContainer.Value = "";
            }

            // SqlHelper.BeginTransaction returns the transaction itself, named conn. Every query
            // below passes it, so reads see this transaction's own uncommitted writes and a single
            // Rollback undoes everything. The using block disposes it after the finally block has
            // run.
            using (SqlTransaction conn = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
            try
            {
                //首相更新out
                strSql = "update wms_out set BSNO=@p1,CUSTOMERNAME=@p2,DODATE=@p3,STORAGENAME=@p4,GOODSNAME=@p5,GOODSMODEL=@p6,GOODSPFSL=@p7,REMARK=@p8,CREATEUSER=@p9,CREATETIME=getdate(),TRUCKNO=@p10,ASSOCIATEDNO=@p11,GOODSPACKPFSL=@p12,INSPECTIONNO=@p13,CUSTOMNO=@p14,CLIENTNAMEOLD=@p15,OLDCUSTFEEDATE=@p16,TRUCKNAME=@p17,ARCLIENT=@p18,TOTALNO=@p19,CORPID=@p20 where GID=@p0";
                // Parameters are positional: @p0 is the header GID used in the WHERE, @p9 puts the
                // current user into CREATEUSER, and @p10 is the truck number with '？？' turned into
                // spaces and '！！' into line breaks. Detail truck numbers get the same conversion
                // later.
                SqlParameter[] outParams = BuildParams(wo.GID, wo.BSNO, wo.CUSTOMERNAME, wo.DODATE, wo.STORAGENAME, wo.GOODSNAME, wo.GOODSMODEL, wo.GOODSPFSL, wo.REMARK, strUserID, wo.TRUCKNO.Trim().Replace("？？", " ").Replace("！！", "\r\n"), wo.ASSOCIATEDNO, wo.GOODSPACKPFSL, wo.INSPECTIONNO, wo.CUSTOMNO, wo.CLIENTNAMEOLD, wo.OLDCUSTFEEDATE, wo.TRUCKNAME, wo.ARCLIENT, wo.TOTALNO, strCompanyID);
                intResult = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql, outParams);
                // Exactly one header row must match the GID; zero rows roll back and return -1.
                if (intResult != 1)
                {
                    conn.Rollback();
                    transVale = -1;
                    Clearh();
                    return transVale;
                }
                #region 货权转移更新detail
                // First pass over the details: validate the date, price the fee, build a bill
                // number, adjust stock and rewrite the detail row. Any failed step ends the whole
                // method, so no later detail runs after an earlier one fails.
                foreach (WmsOutDetailEntity dbdetail in lstDetails)
                {
                    WmsOutDetailEntity db = dbdetail;
                    // Dates are compared by day only, after formatting to yyyy-MM-dd. A detail
                    // dated after the header, for example the 10th against the 9th, rolls back,
                    // shows an alert and returns -12. The same day passes.
                    if (DateTime.Parse(db.DODATE.ToString("yyyy-MM-dd")) > DateTime.Parse(wo.DODATE.ToString("yyyy-MM-dd")))
                    {
                        conn.Rollback();
                        transVale = -12;
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key10", "<script>alert('出库日期不能小于入库日期！');</script>");
                        Clearh();
                        return transVale;
                    }
                    // OUTBSNO is set from the header bill number here and replaced by the
                    // h_outbsno value further down, before the row is written.
                    db.OUTBSNO = wo.BSNO;
                    dcOutPfsl = decimal.Parse(db.GOODSPFSL.ToString());
                    // getWmsRate runs on the transaction. It receives the start billing date, the
                    // old customer fee date, the inbound GID, customer, quantity and detail GID,
                    // plus the current user, display name, outbound number and the ck_jsfee
                    // checkbox. Its text result holds the fee and the day count separated by a
                    // full-width comma.
                    string strfee = dtdao.getWmsRate(conn, db.STARTBILLINGDATE.ToString().Trim(), wo.OLDCUSTFEEDATE.ToString().Trim(), db.INBSNO.ToString().Trim(), wo.CUSTOMERNAME.ToString().Trim(), dcOutPfsl, db.GID.ToString(), 1, strUserID, strShowName, txt_outbsno.Value.Trim(), ck_jsfee.Checked, false);
                    strfee = strfee.Trim();
                    // Example: a result of '12.5，30' splits into '12.5' and '30', giving fee 12.5
                    // and iFeeDay 30. Empty pieces are dropped, so a result with fewer than two
                    // pieces makes the index access throw, and the catch then rolls back.
                    string[] strret = strfee.Split(new String[] { "，" }, StringSplitOptions.RemoveEmptyEntries);
                    fee = decimal.Parse(strret[0].ToString());
                    feefull += fee;
                    iFeeDay = int.Parse(strret[1].ToString());

                    #region 明细
                    // The detail takes the header's outbound date, and this overwritten DODATE is
                    // what later fills the ENDBILLINGDATE parameter. The date check above has
                    // already used the detail's own date, so this overwrite must stay after it.
                    db.DODATE = wo.DODATE;
                    // A zero fee stays exactly 0; any other fee goes through Round with 2 places
                    // and is parsed back to decimal.
                    db.GOODSOUTFEE = fee == 0 ? 0 : decimal.Parse(Round(fee, 2, "").ToString());
                    db.GOODSOUTFEEAP = 0;
                    // A start billing date whose text contains '0001', the year of
                    // DateTime.MinValue, marks an unbilled detail. Its end date then becomes that
                    // same minimum value instead of the old customer fee date.
                    db.ENDBILLINGDATE = db.STARTBILLINGDATE.ToString().Trim().IndexOf("0001") > -1 ? DateTime.Parse("0001-01-01 00:00:00") : wo.OLDCUSTFEEDATE;
                    db.FEEDAYS = iFeeDay;
                    db.FEEDAYSAP = 0;

                    #region 自动获取出库明细单号
                    string strDate = "";
                    string strCompany = "";
                    string strDept = "";
                    string strJoin = "";
                    string strError = "";
                    string strAuto = "";
                    string strMaxNo_old = "";
                    int nLength_old = 0;
                    DateTime dtuder;
                    int nLength = 0;           //长度
                    int nNo = 0;               //初始化
                    //首先查询记录 
                    string strRuleContent = "";
                    // Number generation: the rule row for '出库明细单号' with RULETYPE 3 is loaded, with
                    // the server's current time added as a DODATE column. Nothing is generated
                    // when the rule is missing or ISSTARTUSING is not 'True', and strAuto then
                    // stays empty.
                    string strCodeRule = "select *,getdate() DODATE  from code_rule where RULENAME='出库明细单号' and RULETYPE=3";
                    DataSet ds1 = T_ALL_DA.GetAllSQL(strCodeRule);
                    if (ds1 != null)
                    {
                        if (ds1.Tables[0].Rows.Count > 0)
                        {
                            if (ds1.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                            {
                                this.getCodeRuleEnabled("出库明细单号", "BSNO");
                                // RULEDATE '业务日期' takes the date part from the DODATE column of
                                // the rule query, which is the server's getdate(). '自然月份' fetches
                                // getdate() again with a separate query. Any other RULEDATE leaves
                                // strDate empty.
                                if (ds1.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                                {
                                    if (ds1.Tables[0].Rows[0]["DODATE"].ToString().Trim() == "")
                                    {
                                        strError = "";
                                    }
                                    dtuder = Convert.ToDateTime(ds1.Tables[0].Rows[0]["DODATE"].ToString().Trim());
                                    // ISCLEAREDINEARLY 'True' adds the month to the year, so the
                                    // prefix changes and the sequence restarts every month.
                                    // RULEYEAR 4 gives yyyyMM and RULEYEAR 2 gives yyMM. Without
                                    // that flag only the year appears, and a RULEYEAR other than 4
                                    // or 2 leaves strDate empty.
                                    if (ds1.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                                    {
                                        if (ds1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                        {
                                            strDate = dtuder.ToString("yyyy") + dtuder.ToString("MM");
                                        }
                                        else if (ds1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                        {
                                            strDate = dtuder.ToString("yy") + dtuder.ToString("MM");
                                        }
                                    }
                                    else
                                    {
                                        if (ds1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                        {
                                            strDate = dtuder.ToString("yyyy");
                                        }
                                        else if (ds1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                        {
                                            strDate = dtuder.ToString("yy");
                                        }
                                    }
                                }
                                else if (ds1.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                                {
                                    dtuder = Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                                    if (ds1.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                                    {
                                        if (ds1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                        {
                                            strDate = dtuder.ToString("yyyy") + dtuder.ToString("MM");
                                        }
                                        else if (ds1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                        {
                                            strDate = dtuder.ToString("yy") + dtuder.ToString("MM");
                                        }
                                    }
                                    else
                                    {
                                        if (ds1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                        {
                                            strDate = dtuder.ToString("yyyy");
                                        }
                                        else if (ds1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                        {
                                            strDate = dtuder.ToString("yy");
                                        }
                                    }
                                }
                                // ISCOMPANY and ISDEPT fill the 《COMPANY》 and 《DEPT》 tokens in
                                // RULECONTENT. They use the company code name and the department
                                // number of the user's first linked company. When a flag is off,
                                // its token is replaced by an empty string.
                                if (ds1.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                                {
                                    strCompany = GetFirstValue(conn, "CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID=@p0)", strUserID);
                                }
                                if (ds1.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                                {
                                    strDept = GetFirstValue(conn, "DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID=@p0)", strUserID);
                                }
                                strRuleContent = ds1.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                                strRuleContent = strRuleContent.Replace("《COMPANY》", strCompany);
                                strRuleContent = strRuleContent.Replace("《DEPT》", strDept);
                                // RULENOLENGTH is the width of the sequence part; blank means no
                                // padding.
                                if (ds1.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                                {
                                    nLength_old = 0;
                                }
                                else
                                {
                                    nLength_old = int.Parse(ds1.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                                }
                                // The prefix is the BANKSHEAD of the current company, then the
                                // rule content, then the date part. Example: BANKSHEAD 'X',
                                // content 'OUT' and date part 'D' build the prefix 'XOUTD'.
                                strJoin = strRuleContent + strDate;
                                string strorgtemp = GetFirstValue(conn, "BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID=@p0", strCompanyID.Trim());
                                strJoin = strorgtemp + strJoin;
                                // The highest existing number with this prefix is found by string
                                // order. That matches numeric order only because sequences are
                                // zero-padded to a fixed width: '0010' sorts after '0009', while
                                // an unpadded '9' would sort after '10'.
                                string strNOMAx = "select top 1 BSNO from [wms_out_detail] where BSNO like @p0 + '%' order by BSNO DESC";
                                DataSet dsmax = SqlHelper.ExecuteQueryDataset(conn, CommandType.Text, strNOMAx, BuildParams(strJoin.Trim()));
                                if (dsmax != null)
                                {
                                    if (dsmax.Tables[0].Rows.Count > 0)
                                    {
                                        strMaxNo_old = dsmax.Tables[0].Rows[0]["BSNO"].ToString().Trim();
                                    }
                                }
                                // Example with RULENOLENGTH 4: no match yields '1', padded to
                                // '0001'. If the highest number is the prefix plus '0041', the
                                // prefix is removed, 41 becomes 42 and padding gives '0042'. A
                                // remainder that is not a whole number makes int.Parse throw, and
                                // the catch rolls back.
                                if (strMaxNo_old == "")
                                {
                                    strMaxNo_old = "1";
                                }
                                else
                                {
                                    strMaxNo_old = strMaxNo_old.Replace(strJoin.Trim(), "");
                                    nNo = int.Parse(strMaxNo_old.Trim());
                                    nNo += 1;
                                    strMaxNo_old = nNo.ToString();
                                }
                                //补充0
                                nLength = nLength_old - strMaxNo_old.Length;
                                for (int k = 1; k <= nLength; k++)
                                {
                                    strMaxNo_old = "0" + strMaxNo_old;
                                }
                                strJoin = strJoin + strMaxNo_old;
                                strAuto = strJoin;
                            }
                        }
                    }
                    #endregion
                    db.OUTBSNO = h_outbsno.Value;

                    // For an unbilled detail (start date text containing '0001'), both billing
                    // date assignments are left out of the SQL, so those columns keep their stored
                    // values.
                    string stj = db.STARTBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "STARTBILLINGDATE=@p21,";
                    string enj = db.STARTBILLINGDATE.ToString().IndexOf("0001") > -1 ? "" : "ENDBILLINGDATE=@p22,";
                    //重算
                    strSql = "update wms_in set GOODSPACKSTOCK=GOODSPACKSTOCK+(select top 1 GOODSPACKPFSL from wms_out_detail where gid=@p3)-@p0,GOODSSTOCK=GOODSSTOCK+(select top 1 GOODSPFSL from wms_out_detail where gid=@p3)-@p2 where isnull(ISDELETE,0)=0 and gid=@p1 ";
                    SqlParameter[] inStockParams = BuildParams(db.GOODSPACKPFSL, db.INBSNO, db.GOODSPFSL, db.GID.ToString().Trim());
                    intResult = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql, inStockParams);
                    // A missing or deleted wms_in row gives zero rows, which rolls back and
                    // returns -6.
                    if (intResult != 1)
                    {
                        conn.Rollback();
                        transVale = -6;
                        return transVale;
                    }

                    ////更新与之关联的货物
                    strSql = "update wms set GOODSPACKSTOCK=GOODSPACKSTOCK+(select top 1 GOODSPACKPFSL from wms_out_detail where gid=@p3)-@p0,GOODSSTOCK=GOODSSTOCK+(select top 1 GOODSPFSL from wms_out_detail where gid=@p3)-@p2 where isnull(ISDELETE,0)=0 and gid=(select top 1 ASSOCIATEDNO from wms_in where gid=@p1) ";
                    SqlParameter[] wmsStockParams = BuildParams(db.GOODSPACKPFSL, db.INBSNO, db.GOODSPFSL, db.GID.ToString().Trim());
                    intResult = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql, wmsStockParams);
                    if (intResult != 1)
                    {
                        conn.Rollback();
                        transVale = -6;
                        return transVale;
                    }


                    // Truck numbers carry '？？' for a space and '！！' for a line break; both are
                    // restored before storing.
                    string by = db.TRUCKNO.ToString().Trim();
                    by = by.Replace("？？", " ");
                    by = by.Replace("！！", "\r\n");

                    // The optional billing date clauses are spliced into the column list. @p21
                    // receives the start billing date text and @p22 the detail's DODATE text,
                    // which now equals the header date. OLDCUSTFEEDATE comes from the
                    // txt_oldcustFeeDate input rather than from wo. A miss rolls back and returns
                    // -5.
                    strSql = "update wms_out_detail set INBSNO=@p1,OUTBSNO=@p2,BSNO=@p3,CUSTOMERNAME=@p4,DODATE=@p5,STORAGENAME=@p6,GOODSNAME=@p7,GOODSMODEL=@p8,GOODSPFSL=@p9,GOODSOUTFEE=@p10,CREATEUSER=@p11,CREATETIME=getdate(),REMARK=@p12,TRUCKNO=@p13,ASSOCIATEDNO=@p14,GOODSPACKPFSL=@p15,GOODSOUTFEEAP=@p16,ARFEE=@p17,APFEE=@p18,CLIENTNAMEOLD=@p19,OLDCUSTFEEDATE=@p20," + stj + enj + "FEEDAYS=@p23,GOODSSTANDARD=@p24,GOODSGRADE=@p25,GOODSSLICE=@p26,CORPID=@p27 where GID=@p0";
                    SqlParameter[] detailParams = BuildParams(db.GID, db.INBSNO, db.OUTBSNO, db.BSNO, db.CUSTOMERNAME, wo.DODATE, db.STORAGENAME, db.GOODSNAME, db.GOODSMODEL, db.GOODSPFSL, db.GOODSOUTFEE, strUserID, db.REMARK, by, db.ASSOCIATEDNO, db.GOODSPACKPFSL, db.GOODSOUTFEEAP, db.ARFEE, db.APFEE, db.CLIENTNAMEOLD, txt_oldcustFeeDate.Value.Trim(), db.STARTBILLINGDATE.ToString(), db.DODATE.ToString(), db.FEEDAYS,db.GOODSSTANDARD,db.GOODSGRADE,db.GOODSSLICE, strCompanyID);
                    intResult = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql, detailParams);
                    if (intResult != 1)
                    {
                        conn.Rollback();
                        transVale = -5;
                        Clearh();
                        return transVale;
                    }
                    #endregion
                }
                #endregion
                //强制更新总计
                strSql = "update wms_out set GOODSPFSL=(select isnull(sum(GOODSPFSL),0) from wms_out_detail where OUTBSNO=wms_out.BSNO),GOODSPACKPFSL=(select isnull(sum(GOODSPACKPFSL),0) from wms_out_detail where OUTBSNO=wms_out.BSNO),ARFEE=(select isnull(sum(ARFEE),0) from wms_out_detail where OUTBSNO=wms_out.BSNO),APFEE=(select isnull(sum(APFEE),0) from wms_out_detail where OUTBSNO=wms_out.BSNO) where ISLOCK=0 and GID=@p0";
                intResult = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql, BuildParams(wo.GID.ToString().Trim()));
                if (intResult != 1)
                {
                    conn.Rollback();
                    transVale = -7;
                    Clearh();
                    return transVale;
                }
                // h_outfee receives the unrounded sum, while the header stores the rounded one.
                // Rounding the total instead of adding the rounded detail fees can make the header
                // differ from the sum of its details in the last cent.
                h_outfee.Value = feefull.ToString();
                
                wo.GOODSOUTFEE = decimal.Parse(Round(feefull, 2, "").ToString());
                wo.GOODSOUTFEEAP = 0;
                // The parameter order is @p0 fee, @p1 GID, @p2 payable fee, which matches the
                // BuildParams order even though the SQL names them out of order. A miss rolls back
                // with -7.
                strSql = "update wms_out set GOODSOUTFEE=@p0,GOODSOUTFEEAP=@p2 where GID=@p1";
                intResult = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql, BuildParams(wo.GOODSOUTFEE, wo.GID, wo.GOODSOUTFEEAP));
                if (intResult != 1)
                {
                    conn.Rollback();
                    transVale = -7;
                    Clearh();
                    return transVale;
                }
                // Hidden fields receive the posted header values; wo.GOODSPFSL here is the posted
                // quantity, not the total just recomputed by SQL.
                h_wmsoutbsno.Value = wo.BSNO.ToString();
                h_goodsmodel.Value = wo.GOODSMODEL.ToString();
                h_goodspfsl.Value = wo.GOODSPFSL.ToString();
                h_totalno.Value = wo.TOTALNO.ToString();
                h_remark.Value = wo.REMARK.ToString();
                #region 货权转移
                txt_outbsno.Value = h_outbsno.Value;
                txt_outdate.Value = h_outdate.Value;
                string newCustomer = h_customer.Value;//新客户
                string strGoodsBSNO = h_goods.Value;

                txt_goodsmodel.Value = h_goodsmodel.Value;

                //货权转移

                WmsInEntity wmsInTemp = new WmsInEntity();
                WmsInDA wmsInDao = new WmsInDA();

                WmsEntity wms = new WmsEntity();
                WmsDA wmsdao = new WmsDA();
                WmsOutEntity wmsOut = new WmsOutEntity();
                StringBuilder sb = new StringBuilder();
     

                // The header is read back inside the transaction, so wmsOut carries the totals
                // just recomputed by SQL rather than the posted ones. These quantities become the
                // new stock below. TOP 1 by GID gives at most one row; with none, wmsOut keeps its
                // defaults.
                strSql = "select top 1 GID, AREACODE, AREANAME, GOODSCODE, GOODSNAME, GOODSTYPE, GOODSMODEL, GOODSSTANDARD, GOODSPACK, GOODSPFSL, GOODSOUTFEE, ASSOCIATEDNO, TRUCKNO, REMARK, ISDELETE, DELETETIME, DELETEUSER, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, GOODSPACKPFSL, BSNO, TRUCKNAME, WMSOP, STOREMAN, ISLOCK, LOCKUSER, LOCKTIME, GOODSOUTFEEAP, ARFEE, APFEE, INSPECTIONNO, CLIENTGID, CUSTOMNO, CORPID, CLIENTNAMEOLD, OLDCUSTFEEDATE, CLIENTBSNO, ARCLIENT, INGIDNEW, TOTALNO, REMARK2, VALIDDATE, CLIENTCODE, CHARGEUNIT, CUSTOMERNAME, DODATE, STORAGECODE, STORAGENAME,TOTALNO,CORPID from wms_out where GID=@p0 ";
                SqlDataReader sdred = SqlHelper.ExecuteQueryReader(conn, CommandType.Text, strSql, BuildParams(wo.GID.ToString().Trim()));
                while (sdred.Read())
                {
                    if ((!sdred["GID"].Equals("") || !sdred["GID"].Equals(null)))//主键
                    {
                        wmsOut.GID = sdred["GID"].ToString();
                    }
                    wmsOut.GID = sdred["GID"].ToString();
                    wmsOut.AREACODE = sdred["AREACODE"].ToString();
                    wmsOut.AREANAME = sdred["AREANAME"].ToString();
                    wmsOut.GOODSCODE = sdred["GOODSCODE"].ToString();
                    wmsOut.GOODSNAME = sdred["GOODSNAME"].ToString();
                    wmsOut.GOODSTYPE = sdred["GOODSTYPE"].ToString();
                    wmsOut.GOODSMODEL = sdred["GOODSMODEL"].ToString();
                    wmsOut.GOODSSTANDARD = sdred["GOODSSTANDARD"].ToString();
                    wmsOut.GOODSPACK = sdred["GOODSPACK"].ToString();
                    // DBNull renders as an empty string, so each empty check keeps the entity's
                    // default instead of failing in Parse.
                    if (!sdred["GOODSPFSL"].ToString().Equals(""))
                    {
                        wmsOut.GOODSPFSL = decimal.Parse(sdred["GOODSPFSL"].ToString());
                    }
                    if (!sdred["GOODSOUTFEE"].ToString().Equals(""))
                    {
                        wmsOut.GOODSOUTFEE = decimal.Parse(sdred["GOODSOUTFEE"].ToString());
                    }
                    wmsOut.ASSOCIATEDNO = sdred["ASSOCIATEDNO"].ToString();
                    wmsOut.TRUCKNO = sdred["TRUCKNO"].ToString();
                    wmsOut.TOTALNO = sdred["TOTALNO"].ToString();
                    wmsOut.REMARK = sdred["REMARK"].ToString();
                    if (!sdred["ISDELETE"].ToString().Equals(""))
                    {
                        if ((sdred["ISDELETE"].ToString().Equals("1") || sdred["ISDELETE"].ToString().ToLower().Equals("true")))
                        {
                            wmsOut.ISDELETE = true;
                        }
                        else
                        {
                            wmsOut.ISDELETE = false;
                        }
                    }
                    if (!sdred["DELETETIME"].ToString().Equals(""))
                    {
                        wmsOut.DELETETIME = DateTime.Parse(sdred["DELETETIME"].ToString());
                    }
                    wmsOut.DELETEUSER = sdred["DELETEUSER"].ToString();
                    wmsOut.CREATEUSER = sdred["CREATEUSER"].ToString();
                    if (!sdred["CREATETIME"].ToString().Equals(""))
                    {
                        wmsOut.CREATETIME = DateTime.Parse(sdred["CREATETIME"].ToString());
                    }
                    wmsOut.MODIFIEDUSER = sdred["MODIFIEDUSER"].ToString();
                    if (!sdred["MODIFIEDTIME"].ToString().Equals(""))
                    {
                        wmsOut.MODIFIEDTIME = DateTime.Parse(sdred["MODIFIEDTIME"].ToString());
                    }
                    if (!sdred["GOODSPACKPFSL"].ToString().Equals(""))
                    {
                        wmsOut.GOODSPACKPFSL = decimal.Parse(sdred["GOODSPACKPFSL"].ToString());
                    }
                    wmsOut.BSNO = sdred["BSNO"].ToString();
                    wmsOut.TRUCKNAME = sdred["TRUCKNAME"].ToString();
                    wmsOut.WMSOP = sdred["WMSOP"].ToString();
                    wmsOut.STOREMAN = sdred["STOREMAN"].ToString();
                    if (!sdred["ISLOCK"].ToString().Equals(""))
                    {
                        if ((sdred["ISLOCK"].ToString().Equals("1") || sdred["ISLOCK"].ToString().ToLower().Equals("true")))
                        {
                            wmsOut.ISLOCK = true;
                        }
                        else
                        {
                            wmsOut.ISLOCK = false;
                        }
                    }
                    wmsOut.LOCKUSER = sdred["LOCKUSER"].ToString();
                    if (!sdred["LOCKTIME"].ToString().Equals(""))
                    {
                        wmsOut.LOCKTIME = DateTime.Parse(sdred["LOCKTIME"].ToString());
                    }
                    if (!sdred["GOODSOUTFEEAP"].ToString().Equals(""))
                    {
                        wmsOut.GOODSOUTFEEAP = decimal.Parse(sdred["GOODSOUTFEEAP"].ToString());
                    }
                    if (!sdred["ARFEE"].ToString().Equals(""))
                    {
                        wmsOut.ARFEE = decimal.Parse(sdred["ARFEE"].ToString());
                    }
                    if (!sdred["APFEE"].ToString().Equals(""))
                    {
                        wmsOut.APFEE = decimal.Parse(sdred["APFEE"].ToString());
                    }
                    wmsOut.INSPECTIONNO = sdred["INSPECTIONNO"].ToString();
                    wmsOut.CLIENTGID = sdred["CLIENTGID"].ToString();
                    wmsOut.CUSTOMNO = sdred["CUSTOMNO"].ToString();
                    wmsOut.CORPID = sdred["CORPID"].ToString();
                    wmsOut.CLIENTNAMEOLD = sdred["CLIENTNAMEOLD"].ToString();
                    if (!sdred["OLDCUSTFEEDATE"].ToString().Equals(""))
                    {
                        wmsOut.OLDCUSTFEEDATE = DateTime.Parse(sdred["OLDCUSTFEEDATE"].ToString());
                    }
                    wmsOut.CLIENTBSNO = sdred["CLIENTBSNO"].ToString();
                    wmsOut.ARCLIENT = sdred["ARCLIENT"].ToString();
                    wmsOut.INGIDNEW = sdred["INGIDNEW"].ToString();
                    wmsOut.TOTALNO = sdred["TOTALNO"].ToString();
                    wmsOut.REMARK2 = sdred["REMARK2"].ToString();
                    if (!sdred["VALIDDATE"].ToString().Equals(""))
                    {
                        wmsOut.VALIDDATE = DateTime.Parse(sdred["VALIDDATE"].ToString());
                    }
                    wmsOut.CLIENTCODE = sdred["CLIENTCODE"].ToString();
                    wmsOut.CHARGEUNIT = sdred["CHARGEUNIT"].ToString();
                    wmsOut.CUSTOMERNAME = sdred["CUSTOMERNAME"].ToString();
                    if (!sdred["DODATE"].ToString().Equals(""))
                    {
                        wmsOut.DODATE = DateTime.Parse(sdred["DODATE"].ToString());
                    }
                    wmsOut.STORAGECODE = sdred["STORAGECODE"].ToString();
                    wmsOut.STORAGENAME = sdred["STORAGENAME"].ToString();
                    wmsOut.CORPID = sdred["CORPID"].ToString();
                }
                // Each reader is closed before the next command on the same transaction, because a
                // connection without multiple active result sets accepts only one open reader at a
                // time.
                sdred.Close();
                sdred.Dispose();


                // INGIDNEW on the header is the GID of the wms row that receives the transferred
                // goods; only a non-deleted row is loaded.
                string newgidwms = wmsOut.INGIDNEW.ToString().Trim();
                strSql = "select GID, WMSNO, WMSDATE, CUSTOMERNAME, WMSOP, STOREMAN, MODIFIEDUSER, MODIFIEDTIME, ISDELETE, DELETEUSER, DELETETIME,TRUCKNAME, GOODSPACK, GOODSPACKSTOCK, GOODSRKSL, GOODSSTOCK, ARFEE, APFEE, ASSOCIATEDNO, BLNO, FREESTORAGEPERIOD, CONTRACTNO, GOODSNAME, GOODSMODEL, CLIENTCODEOLD, CLIENTNAMEOLD, STORAGENAME, CHARGEUNIT, STARTBILLINGDATE,CUSTOMNO,CUSTNO,GOODSSTANDARD,ARCLIENT,FREESTORAGEPERIODAP,STARTBILLINGDATEAP,CORPID,BZTCHNO,CREATEUSER,CREATETIME from wms where GID=@p0 and ISDELETE=0";
                SqlDataReader sdre = SqlHelper.ExecuteQueryReader(conn, CommandType.Text, strSql, BuildParams(newgidwms.Trim()));
                while (sdre.Read())
                {
                    // The ordinal getters must match the column order of the SELECT above, so
                    // adding or reordering a column means shifting every later index. IsDBNull
                    // keeps the default for null columns, and a column whose SQL type differs from
                    // its getter throws.
                    if (!sdre.IsDBNull(0))//主键
                    {
                        wms.GID = sdre.GetString(0);
                    }
                    if (!sdre.IsDBNull(1))
                    {
                        wms.WMSNO = sdre.GetString(1);
                    }
                    if (!sdre.IsDBNull(2))
                    {
                        wms.WMSDATE = sdre.GetDateTime(2);
                    }
                    if (!sdre.IsDBNull(3))
                    {
                        wms.CUSTOMERNAME = sdre.GetString(3);
                    }
                    if (!sdre.IsDBNull(4))
                    {
                        wms.WMSOP = sdre.GetString(4);
                    }
                    if (!sdre.IsDBNull(5))
                    {
                        wms.STOREMAN = sdre.GetString(5);
                    }
                    if (!sdre.IsDBNull(6))
                    {
                        wms.MODIFIEDUSER = sdre.GetString(6);
                    }
                    if (!sdre.IsDBNull(7))
                    {
                        wms.MODIFIEDTIME = sdre.GetDateTime(7);
                    }
                    if (!sdre.IsDBNull(8))
                    {
                        wms.ISDELETE = sdre.GetBoolean(8);
                    }
                    if (!sdre.IsDBNull(9))
                    {
                        wms.DELETEUSER = sdre.GetString(9);
                    }
                    if (!sdre.IsDBNull(10))
                    {
                        wms.DELETETIME = sdre.GetDateTime(10);
                    }
                    if (!sdre.IsDBNull(11))
                    {
                        wms.TRUCKNAME = sdre.GetString(11);
                    }
                    if (!sdre.IsDBNull(12))
                    {
                        wms.GOODSPACK = sdre.GetDecimal(12);
                    }
                    if (!sdre.IsDBNull(13))
                    {
                        wms.GOODSPACKSTOCK = sdre.GetDecimal(13);
                    }
                    if (!sdre.IsDBNull(14))
                    {
                        wms.GOODSRKSL = sdre.GetDecimal(14);
                    }
                    if (!sdre.IsDBNull(15))
                    {
                        wms.GOODSSTOCK = sdre.GetDecimal(15);
                    }
                    if (!sdre.IsDBNull(16))
                    {
                        wms.ARFEE = sdre.GetDecimal(16);
                    }
                    if (!sdre.IsDBNull(17))
                    {
                        wms.APFEE = sdre.GetDecimal(17);
                    }
                    if (!sdre.IsDBNull(18))
                    {
                        wms.ASSOCIATEDNO = sdre.GetString(18);
                    }
                    if (!sdre.IsDBNull(19))
                    {
                        wms.BLNO = sdre.GetString(19);
                    }
                    if (!sdre.IsDBNull(20))
                    {
                        wms.FREESTORAGEPERIOD = sdre.GetInt32(20);
                    }
                    if (!sdre.IsDBNull(21))
                    {
                        wms.CONTRACTNO = sdre.GetString(21);
                    }
                    if (!sdre.IsDBNull(22))
                    {
                        wms.GOODSNAME = sdre.GetString(22);
                    }
                    if (!sdre.IsDBNull(23))
                    {
                        wms.GOODSMODEL = sdre.GetString(23);
                    }
                    if (!sdre.IsDBNull(24))
                    {
                        wms.CLIENTCODEOLD = sdre.GetString(24);
                    }
                    if (!sdre.IsDBNull(25))
                    {
                        wms.CLIENTNAMEOLD = sdre.GetString(25);
                    }
                    if (!sdre.IsDBNull(26))
                    {
                        wms.STORAGENAME = sdre.GetString(26);
                    }
                    if (!sdre.IsDBNull(27))
                    {
                        wms.CHARGEUNIT = sdre.GetString(27);
                    }
                    if (!sdre.IsDBNull(28))
                    {
                        wms.STARTBILLINGDATE = sdre.GetDateTime(28);
                    }
                    if (!sdre.IsDBNull(29))
                    {
                        wms.CUSTOMNO = sdre.GetString(29);
                    }
                    if (!sdre.IsDBNull(30))
                    {
                        wms.CUSTNO = sdre.GetString(30);
                    }
                    if (!sdre.IsDBNull(31))
                    {
                        wms.GOODSSTANDARD = sdre.GetString(31);
                    }
                    if (!sdre.IsDBNull(32))
                    {
                        wms.ARCLIENT = sdre.GetString(32);
                    }
                    if (!sdre.IsDBNull(33))
                    {
                        wms.FREESTORAGEPERIODAP = sdre.GetInt32(33);
                    }
                    if (!sdre.IsDBNull(34))
                    {
                        wms.STARTBILLINGDATEAP = sdre.GetDateTime(34);
                    }
                    if (!sdre.IsDBNull(35))
                    {
                        wms.CORPID = sdre.GetString(35);
                    }
                    if (!sdre.IsDBNull(36))
                    {
                        wms.BZTCHNO = sdre.GetString(36);
                    }
                    if (!sdre.IsDBNull(37))
                    {
                        wms.CREATEUSER = sdre.GetString(37);
                    }
                    if (!sdre.IsDBNull(38))
                    {
                        wms.CREATETIME = sdre.GetDateTime(38);
                    }
                }
                sdre.Close();
                sdre.Dispose();
                // The target wms row takes the new customer from h_outcustomer, the current user's
                // display name as operator and storeman, the user ID as modifier, and the outbound
                // date as its stock date.
                wms.CUSTOMERNAME = h_outcustomer.Value.ToString().Trim();
                wms.WMSOP = strShowName.Trim();
                wms.STOREMAN = strShowName.Trim();
                wms.MODIFIEDUSER = strUserID;
               wms.WMSDATE = wmsOut.DODATE;
               // Billing for the new owner starts the day after the old customer's fee date typed
               // in txt_oldcustFeeDate: a fee date of the 15th starts billing on the 16th. Input
               // that cannot be parsed makes DateTime.Parse throw, and the catch rolls back.
               wms.STARTBILLINGDATE = DateTime.Parse(txt_oldcustFeeDate.Value.Trim()).AddDays(1);
               // The free storage period is the day count that GetDaysCount gives between the
               // outbound date and the header's old customer fee date, when that count is
               // positive. Zero or negative counts leave it at 0; a count of 10 gives 10.
               int intFreeTime = dtdao.GetDaysCount("day", wmsOut.DODATE.ToString(), wo.OLDCUSTFEEDATE.ToString().Trim());
               wms.FREESTORAGEPERIOD = 0;
               if (intFreeTime > 0)
               {
                   wms.FREESTORAGEPERIOD = intFreeTime - 0;
               }
              
               // Intake and remaining stock both equal the recomputed header totals, in packs and
               // in quantity, and both fees start at 0. CLIENTNAMEOLD keeps the previous owner's
               // name from the outbound header.
               wms.GOODSPACK = wmsOut.GOODSPACKPFSL;
               wms.GOODSPACKSTOCK = wmsOut.GOODSPACKPFSL;
               wms.GOODSRKSL = wmsOut.GOODSPFSL;
               wms.GOODSSTOCK = wmsOut.GOODSPFSL;
               wms.ARFEE = 0;
               wms.APFEE = 0;
               wms.CLIENTNAMEOLD = wmsOut.CUSTOMERNAME;
               // The row starts unlocked, with the current user as LOCKUSER and the current
               // company as CORPID.
               wms.ISLOCK = false;
               wms.LOCKUSER = strUserID;
               wms.CORPID = strCompanyID;
               // Parameters are declared by name and filled by index, so the prams indices below
               // must follow this declaration order. The names only have to match the UPDATE text.
               SqlParameter[] prams = {
                            new SqlParameter("@GID",SqlDbType.VarChar,36),
                            new SqlParameter("@WMSNO",SqlDbType.VarChar,100),
                            new SqlParameter("@WMSDATE",SqlDbType.DateTime),
                            new SqlParameter("@CUSTOMERNAME",SqlDbType.VarChar,20),
                            new SqlParameter("@WMSOP",SqlDbType.VarChar,10),
                            new SqlParameter("@STOREMAN",SqlDbType.VarChar,10),
                            new SqlParameter("@MODIFIEDUSER",SqlDbType.VarChar,36),
                            new SqlParameter("@GOODSPACK",SqlDbType.Decimal,9),
                            new SqlParameter("@GOODSPACKSTOCK",SqlDbType.Decimal,9),
                            new SqlParameter("@GOODSRKSL",SqlDbType.Decimal,9),
                            new SqlParameter("@GOODSSTOCK",SqlDbType.Decimal,9),                            
                            new SqlParameter("@ARFEE",SqlDbType.Decimal,9),
                            new SqlParameter("@APFEE",SqlDbType.Decimal,9),
                            new SqlParameter("@ASSOCIATEDNO",SqlDbType.VarChar,100),
                            new SqlParameter("@BLNO",SqlDbType.VarChar,100),
                            new SqlParameter("@FREESTORAGEPERIOD",SqlDbType.Int,4),
                            new SqlParameter("@CONTRACTNO",SqlDbType.VarChar,100),
                            new SqlParameter("@GOODSNAME",SqlDbType.VarChar,100),
                            new SqlParameter("@GOODSMODEL",SqlDbType.VarChar,100),
                            new SqlParameter("@CLIENTCODEOLD",SqlDbType.VarChar,20),
                            new SqlParameter("@CLIENTNAMEOLD",SqlDbType.VarChar,20),
                            new SqlParameter("@STORAGENAME",SqlDbType.VarChar,100),
                            new SqlParameter("@CHARGEUNIT",SqlDbType.VarChar,10),
                            new SqlParameter("@STARTBILLINGDATE",SqlDbType.DateTime),
                            new SqlParameter("@CUSTOMNO",SqlDbType.VarChar,20),
                            new SqlParameter("@CUSTNO",SqlDbType.VarChar,30),
                            new SqlParameter("@GOODSSTANDARD",SqlDbType.VarChar,100),
                            new SqlParameter("@CORPID",SqlDbType.VarChar,36),
                            new SqlParameter("@BZTCHNO",SqlDbType.VarChar,100),
                 };
               prams[0].Value = wms.GID;
               prams[1].Value = wms.WMSNO;
               prams[2].Value = wms.WMSDATE;
               prams[3].Value = wms.CUSTOMERNAME;
               prams[4].Value = wms.WMSOP;
               prams[5].Value = wms.STOREMAN;
               prams[6].Value = wms.MODIFIEDUSER;
               prams[7].Value = wms.GOODSPACK;
               prams[8].Value = wms.GOODSPACKSTOCK;
               prams[9].Value = wms.GOODSRKSL;
               prams[10].Value = wms.GOODSSTOCK;
               prams[11].Value = wms.ARFEE;
               prams[12].Value = wms.APFEE;
               prams[13].Value = wms.ASSOCIATEDNO;
               prams[14].Value = wms.BLNO;
               prams[15].Value = wms.FREESTORAGEPERIOD;
               prams[16].Value = wms.CONTRACTNO;
               prams[17].Value = wms.GOODSNAME;
               prams[18].Value = wms.GOODSMODEL;
               prams[19].Value = wms.CLIENTCODEOLD;
               prams[20].Value = wms.CLIENTNAMEOLD;
               prams[21].Value = wms.STORAGENAME;
               prams[22].Value = wms.CHARGEUNIT;
               prams[23].Value = wms.STARTBILLINGDATE;
               prams[24].Value = wms.CUSTOMNO;
               prams[25].Value = wms.CUSTNO;
               prams[26].Value = wms.GOODSSTANDARD;
               prams[27].Value = wms.CORPID;
               prams[28].Value = wms.BZTCHNO;
               



               // The StringBuilder is cleared before each statement because it is reused for the
               // wms_in insert inside the loop.
               sb.Remove(0, sb.Length);
               sb.Append("update wms set WMSNO = @WMSNO,");
               sb.Append("WMSDATE = @WMSDATE,");
               sb.Append("CUSTOMERNAME = @CUSTOMERNAME,");
               sb.Append("WMSOP = @WMSOP,");
               sb.Append("STOREMAN = @STOREMAN,");
               sb.Append("MODIFIEDUSER = @MODIFIEDUSER,");
               sb.Append("MODIFIEDTIME = getdate(),");
               sb.Append("GOODSPACK = @GOODSPACK,");
               sb.Append("GOODSPACKSTOCK = @GOODSPACKSTOCK,");
               sb.Append("GOODSRKSL = @GOODSRKSL,");
               sb.Append("GOODSSTOCK = @GOODSSTOCK,");
               sb.Append("ARFEE = @ARFEE,");
               sb.Append("APFEE = @APFEE,");
               sb.Append("ASSOCIATEDNO = @ASSOCIATEDNO,");
               sb.Append("BLNO = @BLNO,");
               sb.Append("FREESTORAGEPERIOD = @FREESTORAGEPERIOD,");
               sb.Append("CONTRACTNO = @CONTRACTNO,");
               sb.Append("GOODSNAME = @GOODSNAME,");
               sb.Append("GOODSMODEL = @GOODSMODEL,");
               sb.Append("CLIENTCODEOLD = @CLIENTCODEOLD,");
               sb.Append("CLIENTNAMEOLD = @CLIENTNAMEOLD,");
               sb.Append("STORAGENAME = @STORAGENAME,");
               sb.Append("CHARGEUNIT = @CHARGEUNIT ,");
               sb.Append("STARTBILLINGDATE = @STARTBILLINGDATE,CUSTOMNO=@CUSTOMNO,CUSTNO=@CUSTNO,GOODSSTANDARD=@GOODSSTANDARD,CORPID=@CORPID,BZTCHNO=@BZTCHNO where GID=@GID ");

               // Exactly one wms row must be updated by GID; MODIFIEDTIME comes from the server
               // clock. A miss rolls back and returns -9.
               intResult = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, sb.ToString(), prams);
               if (intResult != 1)
               {
                   conn.Rollback();
                   transVale = -9;
                   Clearh();
                   return transVale;
               }

               // All wms_in rows already linked to this wms row are deleted and then recreated
               // from the details below, so repeating the edit replaces them rather than adding
               // duplicates. At least one row must be deleted; if none exist, the method rolls
               // back with -9.
               strSql = "delete from wms_in where ASSOCIATEDNO = @p0 ";
               intResult = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql, BuildParams(wms.GID.ToString().Trim()));
               if (intResult < 1)
               {
                   conn.Rollback();
                   transVale = -9;
                   Clearh();
                   return transVale;
               }
               // j numbers the new wms_in rows from 1 in detail order and is written as LINENUM.
               int j = 0;
                // Second pass over the same details: copy each source wms_in row, give it a new
                // identity and owner, and insert it. This pass runs only after the header totals
                // and the wms row are final.
                foreach (WmsOutDetailEntity dbdetail in lstDetails)
                {
                    WmsOutDetailEntity db = dbdetail;
            
                j++;
                wmsInTemp = new WmsInEntity();
                // The source wms_in row is the one whose GID is the detail's INBSNO, and deleted
                // rows are ignored. If no row is found, wmsInTemp holds only the values assigned
                // after this read.
                strSql = "select top 1 GID,ASSOCIATEDNO,BLNO,CONTRACTNO,CNTRNO,SEALNO,BSNO,CLIENTCODE,CLIENTNAME,DODATE,STORAGECODE,STORAGENAME,AREACODE,AREANAME,GOODSCODE,GOODSNAME,GOODSTYPE,GOODSMODEL,GOODSSTANDARD,GOODSPACK,CHARGEUNIT,GOODSRKSL,GOODSSTOCK,ISLOCK,LOCKTIME,LOCKUSER,ISDELETE,DELETETIME,DELETEUSER,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,REMARK,FREESTORAGEPERIOD,GOODSPACKSTOCK,GOODSKGS,CLIENTCODEOLD,CLIENTNAMEOLD,KINDPKGS,ARFEE,APFEE,CTNALL,GOODSTHICKNESS,GOODSWIDTH,GOODSLENGTH,GOODSSLICE,GOODSGRADE,STACKLOCATION,CORPID,LINENUM from wms_in where gid=@p0 and ISDELETE=0";
                sdre = SqlHelper.ExecuteQueryReader(conn, CommandType.Text, strSql, BuildParams(db.INBSNO.ToString().Trim()));
                while (sdre.Read())
                {
                    if (!sdre.IsDBNull(0))//主键
                    {
                        wmsInTemp.GID = sdre.GetString(0);
                    }
                    if (!sdre.IsDBNull(1))
                    {
                        wmsInTemp.ASSOCIATEDNO = sdre.GetString(1);
                    }
                    if (!sdre.IsDBNull(2))
                    {
                        wmsInTemp.BLNO = sdre.GetString(2);
                    }
                    if (!sdre.IsDBNull(3))
                    {
                        wmsInTemp.CONTRACTNO = sdre.GetString(3);
                    }
                    if (!sdre.IsDBNull(4))
                    {
                        wmsInTemp.CNTRNO = sdre.GetString(4);
                    }
                    if (!sdre.IsDBNull(5))
                    {
                        wmsInTemp.SEALNO = sdre.GetString(5);
                    }
                    if (!sdre.IsDBNull(6))
                    {
                        wmsInTemp.BSNO = sdre.GetString(6);
                    }
                    if (!sdre.IsDBNull(7))
                    {
                        wmsInTemp.CLIENTCODE = sdre.GetString(7);
                    }
                    if (!sdre.IsDBNull(8))
                    {
                        wmsInTemp.CLIENTNAME = sdre.GetString(8);
                    }
                    if (!sdre.IsDBNull(9))
                    {
                        wmsInTemp.DODATE = sdre.GetDateTime(9);
                    }
                    if (!sdre.IsDBNull(10))
                    {
                        wmsInTemp.STORAGECODE = sdre.GetString(10);
                    }
                    if (!sdre.IsDBNull(11))
                    {
                        wmsInTemp.STORAGENAME = sdre.GetString(11);
                    }
                    if (!sdre.IsDBNull(12))
                    {
                        wmsInTemp.AREACODE = sdre.GetString(12);
                    }
                    if (!sdre.IsDBNull(13))
                    {
                        wmsInTemp.AREANAME = sdre.GetString(13);
                    }
                    if (!sdre.IsDBNull(14))
                    {
                        wmsInTemp.GOODSCODE = sdre.GetString(14);
                    }
                    if (!sdre.IsDBNull(15))
                    {
                        wmsInTemp.GOODSNAME = sdre.GetString(15);
                    }
                    if (!sdre.IsDBNull(16))
                    {
                        wmsInTemp.GOODSTYPE = sdre.GetString(16);
                    }
                    if (!sdre.IsDBNull(17))
                    {
                        wmsInTemp.GOODSMODEL = sdre.GetString(17);
                    }
                    if (!sdre.IsDBNull(18))
                    {
                        wmsInTemp.GOODSSTANDARD = sdre.GetString(18);
                    }
                    if (!sdre.IsDBNull(19))
                    {
                        wmsInTemp.GOODSPACK = sdre.GetDecimal(19);
                    }
                    if (!sdre.IsDBNull(20))
                    {
                        wmsInTemp.CHARGEUNIT = sdre.GetString(20);
                    }
                    if (!sdre.IsDBNull(21))
                    {
                        wmsInTemp.GOODSRKSL = sdre.GetDecimal(21);
                    }
                    if (!sdre.IsDBNull(22))
                    {
                        wmsInTemp.GOODSSTOCK = sdre.GetDecimal(22);
                    }
                    if (!sdre.IsDBNull(23))
                    {
                        wmsInTemp.ISLOCK = sdre.GetBoolean(23);
                    }
                    if (!sdre.IsDBNull(24))
                    {
                        wmsInTemp.LOCKTIME = sdre.GetDateTime(24);
                    }
                    if (!sdre.IsDBNull(25))
                    {
                        wmsInTemp.LOCKUSER = sdre.GetString(25);
                    }
                    if (!sdre.IsDBNull(26))
                    {
                        wmsInTemp.ISDELETE = sdre.GetBoolean(26);
                    }
                    if (!sdre.IsDBNull(27))
                    {
                        wmsInTemp.DELETETIME = sdre.GetDateTime(27);
                    }
                    if (!sdre.IsDBNull(28))
                    {
                        wmsInTemp.DELETEUSER = sdre.GetString(28);
                    }
                    if (!sdre.IsDBNull(29))
                    {
                        wmsInTemp.CREATEUSER = sdre.GetString(29);
                    }
                    if (!sdre.IsDBNull(30))
                    {
                        wmsInTemp.CREATETIME = sdre.GetDateTime(30);
                    }
                    if (!sdre.IsDBNull(31))
                    {
                        wmsInTemp.MODIFIEDUSER = sdre.GetString(31);
                    }
                    if (!sdre.IsDBNull(32))
                    {
                        wmsInTemp.MODIFIEDTIME = sdre.GetDateTime(32);
                    }
                    if (!sdre.IsDBNull(33))
                    {
                        wmsInTemp.REMARK = sdre.GetString(33);
                    }
                    if (!sdre.IsDBNull(34))
                    {
                        wmsInTemp.FREESTORAGEPERIOD = sdre.GetInt32(34);
                    }
                    if (!sdre.IsDBNull(35))
                    {
                        wmsInTemp.GOODSPACKSTOCK = sdre.GetDecimal(35);
                    }
                    if (!sdre.IsDBNull(36))
                    {
                        wmsInTemp.GOODSKGS = sdre.GetDecimal(36);
                    }
                    if (!sdre.IsDBNull(37))
                    {
                        wmsInTemp.CLIENTCODEOLD = sdre.GetString(37);
                    }
                    if (!sdre.IsDBNull(38))
                    {
                        wmsInTemp.CLIENTNAMEOLD = sdre.GetString(38);
                    }
                    if (!sdre.IsDBNull(39))
                    {
                        wmsInTemp.KINDPKGS = sdre.GetString(39);
                    }
                    if (!sdre.IsDBNull(40))
                    {
                        wmsInTemp.ARFEE = sdre.GetDecimal(40);
                    }
                    if (!sdre.IsDBNull(41))
                    {
                        wmsInTemp.APFEE = sdre.GetDecimal(41);
                    }
                    if (!sdre.IsDBNull(42))
                    {
                        wmsInTemp.CTNALL = sdre.GetString(42);
                    }
                    if (!sdre.IsDBNull(43))
                    {
                        wmsInTemp.GOODSTHICKNESS = sdre.GetDecimal(43);
                    }
                    if (!sdre.IsDBNull(44))
                    {
                        wmsInTemp.GOODSWIDTH = sdre.GetDecimal(44);
                    }
                    if (!sdre.IsDBNull(45))
                    {
                        wmsInTemp.GOODSLENGTH = sdre.GetDecimal(45);
                    }
                    if (!sdre.IsDBNull(46))
                    {
                        wmsInTemp.GOODSSLICE = sdre.GetDecimal(46);
                    }
                    if (!sdre.IsDBNull(47))
                    {
                        wmsInTemp.GOODSGRADE = sdre.GetString(47);
                    }
                    if (!sdre.IsDBNull(48))
                    {
                        wmsInTemp.STACKLOCATION = sdre.GetString(48);
                    }
                    if (!sdre.IsDBNull(49))
                    {
                        wmsInTemp.CORPID = sdre.GetString(49);
                    }
                    if (!sdre.IsDBNull(50))
                    {
                        wmsInTemp.LINENUM = sdre.GetInt32(50);
                    }
               }
                sdre.Close();
                sdre.Dispose();
                //进行赋值
                wmsInTemp.GID = System.Guid.NewGuid().ToString();
                wmsInTemp.ASSOCIATEDNO = wms.GID;
                //wmsInTemp.BSNO 自动获取
               string strDate = "";
                string strCompany = "";
                string strDept = "";
                string strJoin = "";
                string strError = "";
                string strAuto = "";
                string strMaxNo_old = "";
                int nLength_old = 0;
                DateTime dtuder;
                int nLength = 0;           //长度
                int nNo = 0;               //初始化
                //首先查询记录
                string strRuleContent = "";
                // Inbound number generation repeats the outbound scheme, using the '入库明细单号' rule
                // and the existing BSNO values of wms_in. A disabled or missing rule leaves the
                // new row's BSNO empty.
                string strCodeRule = "select *,getdate() DODATE  from code_rule where RULENAME='入库明细单号' and RULETYPE=3";
                DataSet ds1 = T_ALL_DA.GetAllSQL(strCodeRule);
                if (ds1 != null)
                {
                    if (ds1.Tables[0].Rows.Count > 0)
                    {
                        if (ds1.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                        {
                            this.getCodeRuleEnabled("入库明细单号", "BSNO");
                            if (ds1.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                            {
                                if (ds1.Tables[0].Rows[0]["DODATE"].ToString().Trim() == "")
                                {
                                    strError = "";
                                }
                                dtuder = Convert.ToDateTime(ds1.Tables[0].Rows[0]["DODATE"].ToString().Trim());
                                if (ds1.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                                {
                                    if (ds1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                    {
                                        strDate = dtuder.ToString("yyyy") + dtuder.ToString("MM");
                                    }
                                    else if (ds1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    {
                                        strDate = dtuder.ToString("yy") + dtuder.ToString("MM");
                                    }
                                }
                                else
                                {
                                    if (ds1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                    {
                                        strDate = dtuder.ToString("yyyy");
                                    }
                                    else if (ds1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    {
                                        strDate = dtuder.ToString("yy");
                                    }
                                }

                            }
                            else if (ds1.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                            {
                                dtuder = Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                                if (ds1.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                                {
                                    if (ds1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                    {
                                        strDate = dtuder.ToString("yyyy") + dtuder.ToString("MM");
                                    }
                                    else if (ds1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    {
                                        strDate = dtuder.ToString("yy") + dtuder.ToString("MM");
                                    }
                                }
                                else
                                {
                                    if (ds1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                    {
                                        strDate = dtuder.ToString("yyyy");
                                    }
                                    else if (ds1.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                    {
                                        strDate = dtuder.ToString("yy");
                                    }
                                }
                            }
                            if (ds1.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                            {
                                strCompany = GetFirstValue(conn, "CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID=@p0)", strUserID);
                            }
                            if (ds1.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                            {
                                strDept = GetFirstValue(conn, "DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID=@p0)", strUserID);
                            }
                            strRuleContent = ds1.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                            strRuleContent = strRuleContent.Replace("《COMPANY》", strCompany);
                            strRuleContent = strRuleContent.Replace("《DEPT》", strDept);
                            if (ds1.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                            {
                                nLength_old = 0;
                            }
                            else
                            {
                                nLength_old = int.Parse(ds1.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                            }
                            strJoin = strRuleContent + strDate;
                            string strorgtemp = "";
                            string strSelAU = "SELECT TOP 1 BANKSHEAD FROM company WHERE GID=@p0";
                            // The same BANKSHEAD lookup that GetFirstValue performs, written out
                            // inline; no row leaves the prefix empty.
                            DataSet ds = SqlHelper.ExecuteQueryDataset(conn, CommandType.Text, strSelAU, BuildParams(strCompanyID.Trim()));
                            if (ds != null)
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    strorgtemp = ds.Tables[0].Rows[0]["BANKSHEAD"].ToString().Trim();
                                }
                            }
                            strJoin = strorgtemp + strJoin;
                            // The insert for the previous detail is visible inside the
                            // transaction, so the next detail finds that number and continues the
                            // sequence. With RULENOLENGTH 4 and no earlier rows, two details get
                            // the prefix plus '0001' and '0002'.
                            string strNOMAx = "select top 1 BSNO from [wms_in] where BSNO like @p0 + '%' order by BSNO DESC";
                            DataSet dsmax = SqlHelper.ExecuteQueryDataset(conn, CommandType.Text, strNOMAx, BuildParams(strJoin.Trim()));
                            if (dsmax != null)
                            {
                                if (dsmax.Tables[0].Rows.Count > 0)
                                {
                                    strMaxNo_old = dsmax.Tables[0].Rows[0]["BSNO"].ToString().Trim();
                                }
                            }
                            if (strMaxNo_old == "")
                            {
                                strMaxNo_old = "1";
                            }
                            else
                            {
                                // Same parsing and padding as the outbound number: the prefix is
                                // stripped, the rest is incremented and then padded to
                                // RULENOLENGTH.
                                strMaxNo_old = strMaxNo_old.Replace(strJoin.Trim(), "");
                                nNo = int.Parse(strMaxNo_old.Trim());
                                nNo += 1;
                                strMaxNo_old = nNo.ToString();
                            }
                            //补充0
                            nLength = nLength_old - strMaxNo_old.Length;
                            for (int i = 1; i <= nLength; i++)
                            {
                                strMaxNo_old = "0" + strMaxNo_old;
                            }
                            strJoin = strJoin + strMaxNo_old;
                            strAuto = strJoin;
                        }
                    }
                }
                
               // Quantities come from the detail, not the source row: intake and stock both equal
               // the detail's quantity, and the pack counts equal its pack quantity. The owner
               // becomes h_outcustomer, CLIENTNAMEOLD becomes the detail's previous customer, and
               // REMARK gets the fixed text '货权转移'.
               wmsInTemp.BSNO = strAuto;
               wmsInTemp.DODATE = wmsOut.DODATE;
               wmsInTemp.CLIENTNAME = h_outcustomer.Value.ToString().Trim();
               wmsInTemp.GOODSRKSL = db.GOODSPFSL;
               wmsInTemp.GOODSSTOCK = db.GOODSPFSL;
               wmsInTemp.GOODSPACK = db.GOODSPACKPFSL;
               wmsInTemp.GOODSPACKSTOCK = db.GOODSPACKPFSL;
               wmsInTemp.REMARK = "货权转移";
               wmsInTemp.CREATEUSER = strUserID;
               wmsInTemp.MODIFIEDUSER = strUserID;
               wmsInTemp.CLIENTNAMEOLD = db.CUSTOMERNAME;
               wmsInTemp.ARFEE = 0;
               wmsInTemp.APFEE = 0;
               // Like the wms row, the new inbound row starts unlocked, with the current user as
               // LOCKUSER and the current company as CORPID.
               wmsInTemp.ISLOCK = false;
               wmsInTemp.LOCKUSER = strUserID;
               wmsInTemp.CORPID = strCompanyID;

               // As with prams, values are assigned by index in declaration order. DODATE and
               // LINENUM have no parameter and are placed as literals in the SQL text.
               SqlParameter[] prams1 = {
                            new SqlParameter("@GID",SqlDbType.VarChar,100),
                            new SqlParameter("@ASSOCIATEDNO",SqlDbType.VarChar,100),
                            new SqlParameter("@BLNO",SqlDbType.VarChar,30),
                            new SqlParameter("@CONTRACTNO",SqlDbType.VarChar,100),
                            new SqlParameter("@CNTRNO",SqlDbType.VarChar,30),
                            new SqlParameter("@SEALNO",SqlDbType.VarChar,12),
                            new SqlParameter("@BSNO",SqlDbType.VarChar,100),
                            new SqlParameter("@CLIENTCODE",SqlDbType.VarChar,20),
                            new SqlParameter("@CLIENTNAME",SqlDbType.VarChar,20),
                            new SqlParameter("@STORAGECODE",SqlDbType.VarChar,50),
                            new SqlParameter("@STORAGENAME",SqlDbType.VarChar,100),
                            new SqlParameter("@AREACODE",SqlDbType.VarChar,50),
                            new SqlParameter("@AREANAME",SqlDbType.VarChar,100),
                            new SqlParameter("@GOODSCODE",SqlDbType.VarChar,50),
                            new SqlParameter("@GOODSNAME",SqlDbType.VarChar,100),
                            new SqlParameter("@GOODSTYPE",SqlDbType.VarChar,50),
                            new SqlParameter("@GOODSMODEL",SqlDbType.VarChar,100),
                            new SqlParameter("@GOODSSTANDARD",SqlDbType.VarChar,100),
                            new SqlParameter("@GOODSPACK",SqlDbType.Decimal),
                            new SqlParameter("@CHARGEUNIT",SqlDbType.VarChar,10),
                            new SqlParameter("@GOODSRKSL",SqlDbType.Decimal), 
                            new SqlParameter("@GOODSSTOCK",SqlDbType.Decimal),                           
                            new SqlParameter("@ISLOCK",SqlDbType.Bit),
                            new SqlParameter("@LOCKUSER",SqlDbType.VarChar,36),
                            new SqlParameter("@ISDELETE",SqlDbType.Bit),
                            new SqlParameter("@DELETEUSER",SqlDbType.VarChar,36),
                            new SqlParameter("@CREATEUSER",SqlDbType.VarChar,36),
                            new SqlParameter("@MODIFIEDUSER",SqlDbType.VarChar,36),
                            new SqlParameter("@REMARK",SqlDbType.VarChar,1024),
                            new SqlParameter("@FREESTORAGEPERIOD",SqlDbType.Int),
                            new SqlParameter("@GOODSPACKSTOCK",SqlDbType.Decimal),
                            new SqlParameter("@GOODSKGS",SqlDbType.Decimal),
                            new SqlParameter("@CLIENTCODEOLD",SqlDbType.VarChar,20),
                            new SqlParameter("@CLIENTNAMEOLD",SqlDbType.VarChar,20),
                            new SqlParameter("@KINDPKGS",SqlDbType.VarChar,20),
                            new SqlParameter("@ARFEE",SqlDbType.Decimal),
                            new SqlParameter("@APFEE",SqlDbType.Decimal),
                            new SqlParameter("@CTNALL",SqlDbType.VarChar,10),
                            new SqlParameter("@GOODSTHICKNESS",SqlDbType.Decimal,9),
                            new SqlParameter("@GOODSWIDTH",SqlDbType.Decimal,9),
                            new SqlParameter("@GOODSLENGTH",SqlDbType.Decimal,9),
                            new SqlParameter("@GOODSSLICE",SqlDbType.Decimal,9),
                            new SqlParameter("@GOODSGRADE",SqlDbType.VarChar,50),
                            new SqlParameter("@STACKLOCATION",SqlDbType.VarChar,50),
                            new SqlParameter("@CORPID",SqlDbType.VarChar,36),
                 };
               prams1[0].Value = wmsInTemp.GID;
               prams1[1].Value = wmsInTemp.ASSOCIATEDNO;
               prams1[2].Value = wmsInTemp.BLNO;
               prams1[3].Value = wmsInTemp.CONTRACTNO;
               prams1[4].Value = wmsInTemp.CNTRNO;
               prams1[5].Value = wmsInTemp.SEALNO;
               prams1[6].Value = wmsInTemp.BSNO;
               prams1[7].Value = wmsInTemp.CLIENTCODE;
               prams1[8].Value = wmsInTemp.CLIENTNAME;
               prams1[9].Value = wmsInTemp.STORAGECODE;
               prams1[10].Value = wmsInTemp.STORAGENAME;
               prams1[11].Value = wmsInTemp.AREACODE;
               prams1[12].Value = wmsInTemp.AREANAME;
               prams1[13].Value = wmsInTemp.GOODSCODE;
               prams1[14].Value = wmsInTemp.GOODSNAME;
               prams1[15].Value = wmsInTemp.GOODSTYPE;
               prams1[16].Value = wmsInTemp.GOODSMODEL;
               prams1[17].Value = wmsInTemp.GOODSSTANDARD;
               prams1[18].Value = wmsInTemp.GOODSPACK;
               prams1[19].Value = wmsInTemp.CHARGEUNIT;
               prams1[20].Value = wmsInTemp.GOODSRKSL;
               prams1[21].Value = wmsInTemp.GOODSSTOCK;
               prams1[22].Value = wmsInTemp.ISLOCK;
               prams1[23].Value = wmsInTemp.LOCKUSER;
               prams1[24].Value = wmsInTemp.ISDELETE;
               prams1[25].Value = wmsInTemp.DELETEUSER;
               prams1[26].Value = wmsInTemp.CREATEUSER;
               prams1[27].Value = wmsInTemp.MODIFIEDUSER;
               prams1[28].Value = wmsInTemp.REMARK;
               prams1[29].Value = wmsInTemp.FREESTORAGEPERIOD;
               prams1[30].Value = wmsInTemp.GOODSPACKSTOCK;
               prams1[31].Value = wmsInTemp.GOODSKGS;
               prams1[32].Value = wmsInTemp.CLIENTCODEOLD;
               prams1[33].Value = wmsInTemp.CLIENTNAMEOLD;
               prams1[34].Value = wmsInTemp.KINDPKGS;
               prams1[35].Value = wmsInTemp.ARFEE;
               prams1[36].Value = wmsInTemp.APFEE;
               prams1[37].Value = wmsInTemp.CTNALL;
               prams1[38].Value = wmsInTemp.GOODSTHICKNESS;
               prams1[39].Value = wmsInTemp.GOODSWIDTH;
               prams1[40].Value = wmsInTemp.GOODSLENGTH;
               prams1[41].Value = wmsInTemp.GOODSSLICE;
               prams1[42].Value = wmsInTemp.GOODSGRADE;
               prams1[43].Value = wmsInTemp.STACKLOCATION;
               prams1[44].Value = wmsInTemp.CORPID;

               sb.Remove(0, sb.Length);
               // {0} and {1} are later filled by string.Format with the DODATE column name and its
               // quoted value, and j is appended as the last value for LINENUM. CREATETIME and
               // MODIFIEDTIME come from getdate().
               sb.Append("insert into wms_in(GID,ASSOCIATEDNO,BLNO,CONTRACTNO,CNTRNO,SEALNO,BSNO,CLIENTCODE,CLIENTNAME,{0}STORAGECODE,STORAGENAME,AREACODE,AREANAME,GOODSCODE,GOODSNAME,GOODSTYPE,GOODSMODEL,GOODSSTANDARD,GOODSPACK,CHARGEUNIT,GOODSRKSL,GOODSSTOCK,ISLOCK,LOCKUSER,ISDELETE," +
                                            "DELETEUSER,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,REMARK,FREESTORAGEPERIOD,GOODSPACKSTOCK,GOODSKGS,CLIENTCODEOLD,CLIENTNAMEOLD,KINDPKGS,ARFEE,APFEE,CTNALL,GOODSTHICKNESS,GOODSWIDTH,GOODSLENGTH,GOODSSLICE,GOODSGRADE,STACKLOCATION,CORPID,LINENUM)  values(@GID,@ASSOCIATEDNO,@BLNO,@CONTRACTNO,@CNTRNO,@SEALNO,@BSNO,@CLIENTCODE,@CLIENTNAME,"
                                             + "{1}@STORAGECODE,@STORAGENAME,@AREACODE,@AREANAME,@GOODSCODE,@GOODSNAME,@GOODSTYPE,@GOODSMODEL,@GOODSSTANDARD,@GOODSPACK,@CHARGEUNIT,@GOODSRKSL,@GOODSSTOCK,@ISLOCK,@LOCKUSER,@ISDELETE,@DELETEUSER,@CREATEUSER," +
                                             "getdate(),@MODIFIEDUSER,getdate(),@REMARK,@FREESTORAGEPERIOD,@GOODSPACKSTOCK,@GOODSKGS,@CLIENTCODEOLD,@CLIENTNAMEOLD,@KINDPKGS,@ARFEE,@APFEE,@CTNALL,@GOODSTHICKNESS,@GOODSWIDTH,@GOODSLENGTH,@GOODSSLICE,@GOODSGRADE,@STACKLOCATION,@CORPID," + j);
               sb.Append(")");

               // The outbound date goes into the SQL as a quoted literal in the current culture's
               // default DateTime text. When that text contains '0001', the minimum date, both the
               // column and the value are left out, so the column gets whatever the table gives an
               // omitted column.
               string ttj = wmsOut.DODATE.ToString().IndexOf("0001") > -1 ? "" : "'" + wmsOut.DODATE.ToString() + "',";
               string ttjField = ttj.Equals("") ? "" : "DODATE,";
               string strInsert = string.Format(sb.ToString(), ttjField, ttj);

               intResult = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strInsert, prams1);
               // Each insert must add exactly one row; otherwise the method rolls back and returns
               // -9.
               if (intResult != 1)
               {
                   conn.Rollback();
                   transVale = -9;
                   Clearh();
                   return transVale;
               }
                }
                // After the loop, h_newcust holds the client name of the last inserted row, which
                // is the h_outcustomer value; h_IsSetRate is flagged with '1'.
                h_newcust.Value = wmsInTemp.CLIENTNAME;
                h_IsSetRate.Value = "1";
                transVale = 1;
                // The commit happens only here, after every statement has succeeded. The client
                // script registered next reloads the parent with the header GID, 'edit', the wms
                // GID and its ASSOCIATEDNO, so it is emitted only for a committed transfer.
                conn.Commit();

                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>reloadParent('" + wo.GID.ToString().Trim() + "','edit','" + wms.GID.ToString().Trim() + "','" + wms.ASSOCIATEDNO.ToString().Trim() + "');</script>");
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception rolls back, runs Clearh and is rethrown, including parse failures
                // in fee splitting, date input or number generation. The caller therefore gets the
                // exception, not a code.
                transVale = -1;
                conn.Rollback();
                transVale = -2;
                Clearh();
                throw ex;
            }
            finally
            {
                // Runs on every exit, including the early returns after rollback, before the using
                // block disposes the transaction.
                SqlHelper.CloseConnection();
            }
            }
            // Reached only after a commit, because failures either return early or rethrow, so the
            // value here is 1.
            return transVale;
        }
        #endregion

        private static string GetFirstValue(SqlTransaction conn, string field, string sql, params object[] values)
        {
            DataSet ds = SqlHelper.ExecuteQueryDataset(conn, CommandType.Text, sql, BuildParams(values));
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0].Rows[0][field].ToString();
            }
            return "";
        }

        private static SqlParameter[] BuildParams(params object[] values)
        {
            SqlParameter[] result = new SqlParameter[values.Length];
            for (int n = 0; n < values.Length; n++)
            {
                object value = values[n];
                if (!(value is decimal || value is int))
                {
                    value = string.Format("{0}", value);
                }
                result[n] = new SqlParameter("@p" + n, value);
            }
            return result;
        }
    }
}
