/*
 * Builds sea-manifest and arrival-report records for shipments, with every write in one database
 * transaction per call. CreateAfrList loads shipments from a comma-separated BSNO string and
 * passes each one to CreateAfrdb. A shipment whose BLTYPE is 拼箱主票 also pulls in its sub-bills, and
 * all of them share one batch GUID. CreateAfrListBill passes one shipment with each of its bill
 * rows to CreateAfrdbBill. Both methods load the company definition before opening the connection,
 * commit after the last item, and on any exception roll everything back and return a fixed failure
 * message.
 */
using System.Collections.Generic;
using System.Linq;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using System;
using CalbeRo.MvcShipping.Models.CompanyDef;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    /// <summary>
    /// 出口运输管理DAL
    /// </summary>
    public partial class MsOpSeaeDAL
    {
        #region 海运舱单、运抵报告生成

        /// <summary>
        /// 海运舱单、运抵报告生成
        /// </summary>
        /// <param name="type"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static DBResult CreateAfrList(string bills, string type, string userid, string usercode, string companyid)
        {
            DBResult result = new DBResult();
            // Doubling quotes first and then turning each comma into a quote-comma-quote produces
            // an IN list; for example "A,B" becomes "A','B", which yields BSNO IN ('A','B').
            bills = bills.Replace("'", "''");
            bills = bills.Replace(",", "','");

            List<MsOpSeae> bslist = GetDataList("BSNO IN ('" + bills + "')", userid, usercode, companyid, null, null);
            // The same company definition is passed to every CreateAfrdb call in the loop.
            CompanyDef cd = GetCompanyDef(companyid);

            Database db = DatabaseFactory.CreateDatabase();

            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // Every CreateAfrdb call shares this transaction, so one failure discards the
                // records of all selected shipments.
                DbTransaction tan = conn.BeginTransaction();

                try
                {
                    string batch;
                    List<MsOpSeae> fenlist;
                    int jishu;
                    foreach (MsOpSeae bs in bslist)
                    {
                        if (bs.BLTYPE == "拼箱主票")
                        {
                            // A new GUID is created for each master, and the master and all of its
                            // sub-bills are written under that batch value.
                            batch = Guid.NewGuid().ToString();
                            CreateAfrdb(bs, db, tan, type, cd, usercode, companyid, true, batch);
                            // This selects rows that name this shipment as their MASTERNO but are
                            // not the master row itself.
                            fenlist = GetFenList(" MASTERNO<>BSNO AND MASTERNO='" + (bs.BSNO ?? "").Replace("'", "''") + "'", userid, usercode, companyid, null);
                            if (fenlist.Count > 0)
                            {
                                jishu = 1;
                                foreach (MsOpSeae fenbs in fenlist)
                                {
                                    // Only the last sub-bill gets true, like the master; with
                                    // three sub-bills the flags are false, false, true.
                                    if (jishu == fenlist.Count)
                                        CreateAfrdb(fenbs, db, tan, type, cd, usercode, companyid, true, batch);
                                    else
                                        CreateAfrdb(fenbs, db, tan, type, cd, usercode, companyid, false, batch);
                                    jishu++;
                                }
                            }
                        }
                        else
                        {
                            // A shipment that is not a master is written with false and an empty
                            // batch, and its sub-bills are not looked up.
                            CreateAfrdb(bs, db, tan, type, cd, usercode, companyid, false, "");
                        }
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "生成成功";
                    // Commit runs only after every shipment has been processed.
                    tan.Commit();
                }
                catch (Exception)
                {
                    // The exception is discarded, so the caller sees only the fixed message.
                    tan.Rollback();
                    result.Success = false;
                    result.Message = "生成错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// 运抵报告单票生成
        /// </summary>
        /// <param name="bs"></param>
        /// <param name="billList"></param>
        /// <param name="type"></param>
        /// <param name="userid"></param>
        /// <param name="usercode"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static DBResult CreateAfrListBill(MsOpSeae bs, List<MsOpSeaeBill> billList, string type, string userid, string usercode, string companyid)
        {
            DBResult result = new DBResult();
            CompanyDef cd = GetCompanyDef(companyid);

            Database db = DatabaseFactory.CreateDatabase();

            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tan = conn.BeginTransaction();

                try
                {
                    // Every bill row is written against the same shipment bs, inside one
                    // transaction.
                    foreach (MsOpSeaeBill bill in billList)
                    {
                        CreateAfrdbBill(bs, bill, db, tan, type, cd, usercode, companyid);
                    }

                    result = new DBResult();
                    result.Success = true;
                    result.Message = "生成成功";
                    tan.Commit();
                }
                catch (Exception)
                {
                    // Any failing bill row undoes the rows already written in this call.
                    tan.Rollback();
                    result.Success = false;
                    result.Message = "生成错误，请重试或联系系统管理员";
                    return result;
                }
            }
            return result;
        }
        #endregion
    }
}
