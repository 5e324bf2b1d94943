/*
 * Reads, saves and deletes quotations together with their fee lines, and runs every write in one
 * transaction so a header and its lines cannot disagree after a failure. AddAll and UpdateAll both
 * go through Save, which writes the header row and then replaces all lines of that GID with the
 * two given lists, so the stored lines always equal the lists of the last save. Deletes removes
 * lines and headers for a whole list of GIDs at once and reports how many quotations went.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Data access for the CRM quotations (table crm_quotation, key GID) and their fee lines
    /// (crm_quotation_detail, linked by LINKGID).
    /// </summary>
    public class CRMClientQuotationDA
    {
        private const string TABLE = "crm_quotation";
        private const string DETAIL_TABLE = "crm_quotation_detail";
        private const string SQL_SELECT_BY_GID = "SELECT * FROM crm_quotation WHERE GID = @gid";
        /// <summary>
        /// Save runs this before inserting the new lists, which is what makes a save replace the
        /// lines instead of appending to them.
        /// </summary>
        private const string SQL_DELETE_DETAIL = "DELETE FROM crm_quotation_detail WHERE LINKGID = @gid";

        /// <summary>
        /// 取报价; 不存在时返回null
        /// </summary>
        public CRMClientQuotationEntity GetModel(string strGID)
        {
            return EntityRowMapper.ReadOneOrNull<CRMClientQuotationEntity>(SQL_SELECT_BY_GID, new SqlParameter("@gid", (object)strGID ?? DBNull.Value));
        }

        /// <summary>
        /// 新增报价及其两组费用 (一个事务); 成功返回1, 失败返回-1
        /// </summary>
        public int AddAll(CRMClientQuotationEntity entity, IList<CRMClientQuotationDetailEntity> feeList, IList<CRMClientQuotationDetailEntity> feeList2)
        {
            return Save(entity, feeList, feeList2, false);
        }

        /// <summary>
        /// 修改报价, 其费用换成这两组 (一个事务); 成功返回1, 失败返回-1
        /// </summary>
        public int UpdateAll(CRMClientQuotationEntity entity, IList<CRMClientQuotationDetailEntity> feeList, IList<CRMClientQuotationDetailEntity> feeList2)
        {
            return Save(entity, feeList, feeList2, true);
        }

        /// <summary>
        /// Shared by AddAll and UpdateAll; update only decides whether the header is inserted or
        /// updated, and the line handling is the same for both.
        /// </summary>
        private int Save(CRMClientQuotationEntity entity, IList<CRMClientQuotationDetailEntity> feeList, IList<CRMClientQuotationDetailEntity> feeList2, bool update)
        {
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // An update is keyed on GID; fewer than one affected row, for example an
                    // update of a GID that no longer exists, rolls back and gives -1 before any
                    // line is touched.
                    int rows = update ? EntityRowMapper.Update(TABLE, "GID", entity, trans) : EntityRowMapper.Insert(TABLE, entity, trans);
                    if (rows < 1)
                    {
                        trans.Rollback();
                        return -1;
                    }
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DELETE_DETAIL, new SqlParameter("@gid", entity.GID));
                    // feeList is written before feeList2; a null list is skipped, so null for both
                    // leaves the quotation with no lines at all.
                    foreach (IList<CRMClientQuotationDetailEntity> list in new IList<CRMClientQuotationDetailEntity>[] { feeList, feeList2 })
                    {
                        if (list == null)
                        {
                            continue;
                        }
                        foreach (CRMClientQuotationDetailEntity fee in list)
                        {
                            // A line without a GID gets a new Guid string; a line that has one
                            // keeps it, and since all lines of this quotation were deleted just
                            // above, saving the same lines again reuses their GIDs.
                            if (String.IsNullOrEmpty(fee.GID))
                            {
                                fee.GID = Guid.NewGuid().ToString();
                            }
                            // Every line is tied to the header through LINKGID, whatever the
                            // caller put there.
                            fee.LINKGID = entity.GID;
                            EntityRowMapper.Insert(DETAIL_TABLE, fee, trans);
                        }
                    }
                    trans.Commit();
                    return 1;
                }
                catch (SqlException)
                {
                    trans.Rollback();
                    return -1;
                }
            }
        }

        /// <summary>
        /// 删除报价及其费用. strGIDs is the callers' quoted list: 'gid1','gid2'. 返回删除的报价数
        /// </summary>
        public int Deletes(string strGIDs)
        {
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // strGIDs goes into the IN list exactly as given, so it has to be the quoted,
                    // comma-separated form the summary shows; lines are deleted before their
                    // quotations.
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, "DELETE FROM crm_quotation_detail WHERE LINKGID IN (" + strGIDs + ")", null);
                    // Only quotation rows are counted: for 'a','b' where just a exists the result
                    // is 1, however many lines were removed.
                    int rows = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, "DELETE FROM crm_quotation WHERE GID IN (" + strGIDs + ")", null);
                    trans.Commit();
                    return rows;
                }
                catch (SqlException)
                {
                    trans.Rollback();
                    return -1;
                }
            }
        }
    }
}
