/*
 * Produces "VOU"-prefixed GUID ids and checks whether the checked vouchers in the accounting month
 * of a voucher date are numbered 1, 2, 3 and so on without gaps within each voucher kind. The
 * check queries the distinct kinds for that month, then loads each kind's voucher numbers in
 * numeric order and compares them with their expected position.
 */
using System;
using System.Linq;
using System.Data;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using CalbeRo.EntityDA;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.MsCwCarryOver;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Data.SqlClient;

namespace CalbeRo.MvcShipping.DAL.MsCwCarryOverDAL
{
    public partial class MsCwCarryOverDAL
    {
        /// <summary>
        /// The GUID's 32 hex digits, with hyphens removed, follow the "VOU" prefix, so every id is
        /// 35 characters long.
        /// </summary>
        public static String getGid()
        {
            String gid = System.Guid.NewGuid().ToString();
            gid = gid.Replace("-", "");
            gid = "VOU" + gid;
            return gid;
        }

        #region 判断凭证号是否连续
        public static DBResult isSave(MsCwVouchersGl2 headData, string strUserID, string companyid)
        {
            T_ALL_DA allDA = new T_ALL_DA();
            DBResult dbResult = new DBResult();
            string strError = "";

            // DateTime.Parse throws if VOUDATE does not hold a parseable date, so that input never
            // reaches the queries.
            DateTime dtDate = DateTime.Parse(headData.VOUDATE.ToString().Trim());
            string strYear = dtDate.Year.ToString();
            string strMonth = dtDate.Month.ToString();
            // Pads the month so it matches a two-digit ACCMONTH, e.g. 3 becomes "03".
            if (strMonth.Length == 1)
            {
                strMonth = "0" + strMonth;
            }

            string strSql = "";
            strSql = "select VKNO from VW_cw_vouchers_vouitems_gl where ACCYEAR='" + strYear + "' and ACCMONTH='" + strMonth + "' and ISCHECKED=1 group by VKNO";
            DataSet dsSql = allDA.GetAllSQL(strSql);
            if (dsSql != null)
            {
                if (dsSql.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < dsSql.Tables[0].Rows.Count; i++)
                    {
                        // Converting to int orders "10" after "9", which a text sort would place
                        // after "1".
                        strSql = "select VOUNO from VW_cw_vouchers_vouitems_gl where ISCHECKED=1 and ACCYEAR='" + strYear + @"'
                                  and ACCMONTH='" + strMonth + "' and VKNO='" + dsSql.Tables[0].Rows[i]["VKNO"].ToString().Replace("'", "''") + "' group by VOUNO order by convert(int,VOUNO)";
                        DataSet dsSql2 = allDA.GetAllSQL(strSql);
                        if (dsSql2 != null)
                        {
                            if (dsSql2.Tables[0].Rows.Count > 0)
                            {
                                for (int j = 0; j < dsSql2.Tables[0].Rows.Count; j++)
                                {
                                    // The j-th number must equal j+1: for 1, 2, 4 the third row
                                    // holds "4" but "3" is expected, so "4" is recorded and the
                                    // loop stops, reporting only the first gap in each kind.
                                    if (dsSql2.Tables[0].Rows[j]["VOUNO"].ToString().Trim() != (j + 1).ToString())
                                    {
                                        strError = strError + "、" + dsSql.Tables[0].Rows[i]["VKNO"].ToString() + "字第" + dsSql2.Tables[0].Rows[j]["VOUNO"].ToString().Trim() + "号";
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (strError != "")
            {
                // Substring(1) drops the leading "、" that each entry carried, leaving the entries
                // joined by that separator.
                strError = strError.Substring(1) + "凭证的凭证号不连续！是否继续？";
                dbResult.Success = false;
                dbResult.Message = strError;
                return dbResult;
            }
            else
            {
                // Success is also true when no checked vouchers exist for the month.
                dbResult.Success = true;
                dbResult.Message = "";
                return dbResult;
            }
        }
        #endregion
    }
}
