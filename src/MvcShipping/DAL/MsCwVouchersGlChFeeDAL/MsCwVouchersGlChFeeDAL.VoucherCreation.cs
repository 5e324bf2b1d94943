/*
 * Turns selected fees that have no voucher yet into accounting vouchers. onAddCwVouchers first
 * checks the ledger template in cw_design_gl. The template must exist, every foreign currency
 * among the selected fees must be set up under both foreign-currency receivable and payable
 * accounts, and item-accounted template accounts need item mapping rows. It then stamps either all
 * selected fees, or each business number's fees, with a newly numbered voucher number and calls
 * getSC for each stamped group. The stamp must be written before getSC, which reads fees by that
 * number and clears it again when it fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using System.Web.SessionState;
using System.Web.Mvc;
using CalbeRo.Areas.Account.Models.MsCwVouchersGl3;

namespace CalbeRo.MvcShipping.DAL.MsCwVouchersGlChFeeDAL
{
    public partial class MsCwVouchersGlChFeeDAL
    {
        /// <summary>
        /// strGids and sBSNO are comma-separated lists; each entry in sGidC is a fee GID followed
        /// by "@" and its business number. sType "BS" selects fees by business number instead of
        /// GID. Success is false only when a setup check fails. Once the checks pass it is always
        /// true, and the outcome of voucher creation is reported only through Message.
        /// </summary>
        public static DBResult onAddCwVouchers(string strGids, string sBSNO, string sGidC, MsCwVouchersGl3 headData, List<MsCwVouchersGl4> bodyList, string sType, string strUserID, string strSHOWNAME, string companyid)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DBResult dbResult = new DBResult();
            CalbeRo.EntityDA.T_ALL_DA da = new CalbeRo.EntityDA.T_ALL_DA();
            string strSql = "";
            int iResult = 0;
            string strCSR = "";
            // Default message; every branch below overwrites it with a count or an error text.
            string strMessage = "操作完成！";

            // Doubles single quotes, then turns the comma list into a quoted IN list: a,b becomes
            // and GID in ('a','b'). The leading " and" lets the filter follow "where 1=1".
            string strWhere = " and GID in ('" + strGids.Trim().Replace("'", "''").Replace(",", "','") + "')";
            if (sType == "BS")
            {
                strWhere = " and bsno in ('" + sBSNO.Trim().Replace("'", "''").Replace(",", "','") + "')";
            }
            // Only a template row with all eight account codes filled in is accepted; the code
            // below always reads the first row of this result.
            strSql = "SELECT top 1 * from cw_design_gl where AR<>'' and ARFC<>'' and AP<>'' and APFC<>'' and MBINCOME<>'' and MBSPENDING<>'' and TMFCI<>'' and TMSFC<>''";
            DataSet ds = da.GetAllSQL(strSql);
            if (ds == null)
            {
                dbResult.Success = false;
                dbResult.Message = "请先设置帐套信息!" + dbResult.Message;
                return dbResult;
            }
            // Item mapping rows link a fee operation type (OPTYPE) to an accounting item; getSC
            // uses them for item-accounted accounts and treats a null result as no mapping.
            strSql = "SELECT [GID],[LINKGID],[ITEMGID],[OPTYPE],[MODIFIEDUSER],[MODIFIEDTIME],[MODIFIEDUSERNAME]=(select top 1 SHOWNAME from [user] where gid=[cw_design_gl_item].MODIFIEDUSER),[ITEMCODE]=(SELECT top 1 ITEMCODE from cw_item where GID=[cw_design_gl_item].[ITEMGID]),[ITEMNAME]=(SELECT top 1 ITEMNAME from cw_item where GID=[cw_design_gl_item].[ITEMGID]) FROM [cw_design_gl_item] ORDER BY [ITEMCODE]";
            DataSet dsTemp = da.GetAllSQL(strSql);
            // Counts, per currency, the selected unvouchered fees in a non-RMB currency that is
            // not listed for the foreign-currency receivable account. Any count other than empty
            // or "0" stops the run before anything is written.
            strSql = "SELECT count(CURRENCY) as inum From VW_FEE WHERE 1=1 and (VOUALLNO='' OR VOUALLNO is NULL)" + strWhere + " and CURRENCY<>'RMB' and CURRENCY not in (SELECT CURRENCY from cw_accitems_currency where LINKGID in (SELECT GID from cw_accitems_gl where ACCID='" + ds.Tables[0].Rows[0]["ARFC"].ToString().Trim() + "')) GROUP BY CURRENCY ORDER BY CURRENCY";
            string sCount = da.GetStrSQL("inum", strSql);
            if (sCount != "" && sCount != "0")
            {
                dbResult.Success = false;
                dbResult.Message = "请先设置应收账款外币科目(" + ds.Tables[0].Rows[0]["ARFC"].ToString().Trim() + ")的币别信息!" + dbResult.Message;
                return dbResult;
            }

            // Same currency check against the foreign-currency payable account.
            strSql = "SELECT count(CURRENCY) as inum From VW_FEE WHERE 1=1 and (VOUALLNO='' OR VOUALLNO is NULL)" + strWhere + " and CURRENCY<>'RMB' and CURRENCY not in (SELECT CURRENCY from cw_accitems_currency where LINKGID in (SELECT GID from cw_accitems_gl where ACCID='" + ds.Tables[0].Rows[0]["APFC"].ToString().Trim() + "')) GROUP BY CURRENCY ORDER BY CURRENCY";
            sCount = da.GetStrSQL("inum", strSql);
            if (sCount != "" && sCount != "0")
            {
                dbResult.Success = false;
                dbResult.Message = "请先设置应付账款外币科目(" + ds.Tables[0].Rows[0]["APFC"].ToString().Trim() + ")的币别信息!" + dbResult.Message;
                return dbResult;
            }

            // Without item mapping rows, an item-accounted template account would have no item to
            // post to. The run therefore stops if any of the eight accounts has ISITEMACC set.
            if (dsTemp == null)
            {
                strSql = "SELECT COUNT(*) as inum from cw_accitems_gl where ISITEMACC=1 and ACCID in ('" + ds.Tables[0].Rows[0]["AR"].ToString().Trim() + "','" + ds.Tables[0].Rows[0]["ARFC"].ToString().Trim() + "','" + ds.Tables[0].Rows[0]["AP"].ToString().Trim() + "','" + ds.Tables[0].Rows[0]["APFC"].ToString().Trim() +
                "','" + ds.Tables[0].Rows[0]["MBINCOME"].ToString().Trim() + "','" + ds.Tables[0].Rows[0]["TMFCI"].ToString().Trim() +
                "','" + ds.Tables[0].Rows[0]["MBSPENDING"].ToString().Trim() + "','" + ds.Tables[0].Rows[0]["TMSFC"].ToString().Trim() + "')";
                sCount = da.GetStrSQL("inum", strSql);
                if (sCount != "" && sCount != "0")
                {
                    dbResult.Success = false;
                    dbResult.Message = "请先设置帐套信息中的核算项目匹配设置!" + dbResult.Message;
                    return dbResult;
                }
            }
            #region 费用生成凭证
            // Business numbers give the count used in the result messages and drive the per-number
            // loop; empty entries are dropped, so an empty sBSNO gives zero iterations.
            string[] aBSNO = sBSNO.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            // ISCTGCIC True puts all selected fees on one voucher; otherwise each business number
            // gets its own voucher.
            if (ds.Tables[0].Rows[0]["ISCTGCIC"].ToString().Trim() == "True")
            {
                string ACCDATE = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();
                // VOUDATE must start with a yyyy-MM prefix. If that month is earlier than the
                // ledger month ACCDATE, the number is taken for the ledger month instead.
                string DATEMONTH = headData.VOUDATE.Substring(0, 7);
                if (DateTime.Parse(DATEMONTH + "-01") < DateTime.Parse(ACCDATE + "-01"))
                {
                    DATEMONTH = ACCDATE;
                }

                string sAllNo = ds.Tables[0].Rows[0]["TVW"].ToString().Trim();
                // GetCwVOUNO returns a '~'-separated string whose fourth part is used as the
                // sequence number; fewer than four parts would make aOpt[3] throw.
                string sOpt = CalbeRo.MvcShipping.DAL.MsBaseInfoDAL.MsBaseInfoDAL.GetCwVOUNO(sAllNo, DATEMONTH, true);
                string[] aOpt = sOpt.Trim().Split(new string[] { "~" }, StringSplitOptions.RemoveEmptyEntries);
                string iAllNo = aOpt[3].ToString().Trim();
                string tmpMonth = DateTime.Parse(headData.VOUDATE.ToString()).Month.ToString();
                if (tmpMonth.ToString().Length == 1)
                {
                    tmpMonth = "0" + tmpMonth.ToString();
                }
                // The full number is 记, then the four-digit year and zero-padded month of VOUDATE,
                // then the sequence; a month of 3 becomes 03. getSC reads the sequence from index
                // 7, so this layout must stay fixed.
                string strVouAllNo = "记" + DateTime.Parse(headData.VOUDATE.ToString()).Year.ToString() + tmpMonth + iAllNo;
                DBResult dbResult1 = onIsCwVouchers(strGids);
                if (dbResult1.Success == false)//存在已审核的凭证不能生成
                {
                    strMessage = dbResult1.Message;
                }
                else
                {
                    // Stamps only fees that have no voucher number yet, and only when this number
                    // is not already on any fee. If the number is already in use, zero rows change
                    // and no voucher is made.
                    strSql = "update ch_fee set VOUALLNO='" + strVouAllNo + "' where 1=1" + strWhere + " and (VOUALLNO='' OR VOUALLNO is NULL) and '" + strVouAllNo + "' NOT in (select VOUALLNO from ch_fee where VOUALLNO<>'' and VOUALLNO is not NULL)";
                    iResult = db.ExecuteNonQuery(CommandType.Text, strSql);
                    bool bb = da.GetExecuteSqlCommand(strSql);
                    // Zero affected rows means nothing was stamped, which is reported as one
                    // failed voucher.
                    if (iResult != 0)
                    {
                        // An empty grouping suffix is passed, so the whole selection becomes one
                        // voucher. getSC returns 1 on success and a negative code on failure.
                        iResult = getSC(ds, dsTemp, "", strWhere.Trim(), headData, bodyList, strUserID, companyid, strVouAllNo);//生成凭证
                        strCSR = strCSR + "," + iResult;
                        // strCSR always starts with a comma, so a minus sign at index 1 or later
                        // means getSC returned a negative code.
                        if (strCSR.IndexOf("-") > 0)
                        {
                            strMessage = "共" + aBSNO.Length + "票委托单，生成0条凭证，失败1条凭证！";
                        }
                        else
                        {
                            strMessage = "共" + aBSNO.Length + "票委托单，生成1条凭证，失败0条凭证！";
                        }
                    }
                    else
                    {
                        strMessage = "共" + aBSNO.Length + "票委托单，生成0条凭证，失败1条凭证！";
                    }
                }
            }
            else
            {
                int SC = 0;
                if (aBSNO.Length > 0)
                {
                    // Each business number is handled on its own: a skipped or failed number does
                    // not stop the loop.
                    for (int i = 0; i < aBSNO.Length; i++)
                    {
                        string sBS = aBSNO[i].ToString().Trim();
                        if (sType == "BS")
                        {
                            // In BS mode the filter is narrowed to this single business number.
                            strWhere = " and BSNO in ('" + sBS.Trim().Replace("'", "''") + "')";
                        }
                        else
                        {
                            string sGidTemp = "";
                            string[] aGid = sGidC.Trim().Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            if (aGid.Length > 0)
                            {
                                for (int j = 0; j < aGid.Length; j++)
                                {
                                    string sG = "";
                                    // Keeps the entries that contain this business number and
                                    // strips their "@" suffix, so X1@B1 with sBS B1 yields X1. The
                                    // match is a substring test, so a number contained in a longer
                                    // number also matches.
                                    if (aGid[j].ToString().Trim().IndexOf(sBS) > -1)
                                    {
                                        sG = aGid[j].ToString().Trim().Replace("@" + sBS, "");
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                    if (sGidTemp == "")
                                        sGidTemp = sG;
                                    else
                                    {
                                        sGidTemp = sGidTemp + "," + sG;
                                    }
                                }
                            }
                            // A business number with no matching GIDs is skipped and gets no
                            // voucher.
                            if (sGidTemp != "")
                            {
                                DBResult dbResult1 = new DBResult();
                                dbResult1 = onIsCwVouchers(sGidTemp);
                                if (dbResult1.Success == false)//存在已审核的凭证不能生成
                                {
                                    strMessage = dbResult.Message;
                                    continue;
                                }
                                strWhere = " and GID in ('" + sGidTemp.Trim().Replace("'", "''").Replace(",", "','") + "')";
                            }
                            else
                            {
                                continue;
                            }
                        }
                        // Numbering is repeated per business number, so each group gets its own
                        // number from GetCwVOUNO.
                        string ACCDATE = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();
                        string DATEMONTH = headData.VOUDATE.Substring(0, 7);
                        if (DateTime.Parse(DATEMONTH + "-01") < DateTime.Parse(ACCDATE + "-01"))
                        {
                            DATEMONTH = ACCDATE;
                        }
                        string sAllNo = ds.Tables[0].Rows[0]["TVW"].ToString().Trim();
                        string sOpt = CalbeRo.MvcShipping.DAL.MsBaseInfoDAL.MsBaseInfoDAL.GetCwVOUNO(sAllNo, DATEMONTH, true);
                        string[] aOpt = sOpt.Trim().Split(new string[] { "~" }, StringSplitOptions.RemoveEmptyEntries);
                        string iAllNo = aOpt[3].ToString().Trim();
                        string tmpMonth = DateTime.Parse(headData.VOUDATE.ToString()).Month.ToString();
                        if (tmpMonth.ToString().Length == 1)
                        {
                            tmpMonth = "0" + tmpMonth.ToString();
                        }
                        string strVouAllNo = "记" + DateTime.Parse(headData.VOUDATE.ToString()).Year.ToString() + tmpMonth + iAllNo;
                        strSql = "update ch_fee set VOUALLNO='" + strVouAllNo + "' where 1=1" + strWhere + " and (VOUALLNO='' OR VOUALLNO is NULL) and '" + strVouAllNo + "' NOT in (select VOUALLNO from ch_fee where VOUALLNO<>'' and VOUALLNO is not NULL)";
                        iResult = db.ExecuteNonQuery(CommandType.Text, strSql);
                        if (iResult != 0)
                        {
                            // The ",bsno" suffix is appended to every grouping column list in
                            // getSC, so voucher lines are also split by business number.
                            string s = ",bsno";
                            iResult = getSC(ds, dsTemp, s, strWhere, headData, bodyList, strUserID, companyid, strVouAllNo);//生成凭证
                            strCSR = strCSR + "," + iResult;
                            if (strCSR.IndexOf("-") < 0)//没有异常
                                SC += 1;
                        }
                        else
                        {
                            strMessage = "有已经生成凭证的数据，不允许重复生成，请重新选择!";
                        }
                    }
                }
                // The final message counts every entry of sBSNO, skipped ones included, as either
                // created or failed.
                strMessage = "共" + aBSNO.Length + "票委托单，生成" + SC + "条凭证，失败" + (aBSNO.Length - SC) + "条凭证！";
            }
            #endregion
            dbResult.Success = true;
            dbResult.Message = strMessage;
            return dbResult;
        }
    }
}
