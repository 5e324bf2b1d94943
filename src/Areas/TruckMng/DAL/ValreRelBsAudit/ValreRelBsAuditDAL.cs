/*
 * Reads billing rows from vValreRelBizBill, filtered by the user's visibility range, and sets the
 * status of business or piece bills in one transaction. GetDataList first asks GetRangDAStr for a
 * WHERE fragment built from the user's 'modTruckAudit' entry in VW_User_Authority. It ANDs that
 * fragment with the caller's condition, adds enum-name lookups and an ordering, and hands the SQL
 * to SetData to map the rows. GetData wraps GetDataList for a single row. Lock checks every bill
 * (header exists, all ch_fee rows at FeeStatus 0) before updating it, and any failed check rolls
 * back the whole batch.
 */
using CalbeRo.Areas.TruckMng.Models.ValreRelBsAudit;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelBsAudit
{
    /// <summary>
    /// 业务费用审核
    /// </summary>
    public class ValreRelBsAuditDAL
    {
        /// <summary>
        ///  检索
        /// </summary>
        /// <param name="strCondition">检索条件</param>
        /// <returns>符合条件实体集</returns>
        public static List<ValreRelBizBill> GetDataList(string strCondition, string userid, string usercode, string orgcode, string sort = null)
        {
            //考虑该用户的权限
            string rightstr = ValreRelBsAuditDAL.GetRangDAStr("index", userid, usercode, orgcode);
            // The range fragment is appended with a plain " and ". For example, condition
            // BillNo='B1' with range UPPER(OrgCode)='X' becomes "BillNo='B1' and
            // UPPER(OrgCode)='X'". A range of "1=2" therefore empties the result whatever the
            // caller asked for, and an empty range leaves the condition as given.
            if (!string.IsNullOrEmpty(rightstr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + rightstr;
                }
                else
                {
                    strCondition = rightstr;
                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillType,");
            // Each _Ref column is a scalar subquery that resolves a code to its language-0 display
            // name in tSysEnumValue. A code with no entry yields NULL, which SetData turns into an
            // empty string.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99028 and EnumValueID=vValreRelBizBill.BillType) as BillType_Ref");
            strSql.Append(",BsType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99025 and EnumValueID=vValreRelBizBill.BsType) as BsType_Ref");
            strSql.Append(",BillNo,BillStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99026 and EnumValueID=vValreRelBizBill.BillStatus) as BillStatus_Ref");
            strSql.Append(",FeeStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99027 and EnumValueID=vValreRelBizBill.FeeStatus) as FeeStatus_Ref");
            strSql.Append(",GId,CustName,DispatchName,MblNo,EtDate,CustDate,TruckNo");
            strSql.Append(",DrvName,ContainerNos,Remark,FuelQty,BsBillNo,DstArea,YardName");
            strSql.Append(",FeeOpStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99035 and EnumValueID=vValreRelBizBill.FeeOpStatus) as FeeOpStatus_Ref");
            strSql.Append(" from vValreRelBizBill  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            //未指定排序时按 CustDate,TruckNo 排序

            string sortstr = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);

            // A non-empty string from Getsortstring replaces the default order entirely and is
            // appended verbatim after ORDER BY.
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            else
            {
                strSql.Append(" order by CustDate,TruckNo");
            }


            return SetData(strSql);
        }
        /// <summary>
        ///  根据获得统一参数
        ///  strCondition:查询条件
        ///  与下拉框框一起
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static ValreRelBizBill GetData(string condition, string userid, string usercode, string orgcode)
        {
            // No sort is passed, so the row returned is the first under whatever ORDER BY
            // GetDataList builds for a null sort. With no match a new ValreRelBizBill is returned,
            // never null.
            List<ValreRelBizBill> retlist = GetDataList(condition, userid, usercode, orgcode);
            if (retlist.Count > 0)
                return retlist[0];
            else
                return new ValreRelBizBill();
        }

        private static List<ValreRelBizBill> SetData(StringBuilder strSql)
        {
            List<ValreRelBizBill> retlist = new List<ValreRelBizBill>();

            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    ValreRelBizBill ret = new ValreRelBizBill();

                    ret.BillType = Convert.ToString(reader["BillType"]);
                    ret.BillType_Ref = Convert.ToString(reader["BillType_Ref"]);
                    ret.BillNo = Convert.ToString(reader["BillNo"]);
                    ret.BillStatus = Convert.ToString(reader["BillStatus"]);
                    ret.BillStatus_Ref = Convert.ToString(reader["BillStatus_Ref"]);
                    ret.FeeStatus = Convert.ToString(reader["FeeStatus"]);
                    ret.FeeStatus_Ref = Convert.ToString(reader["FeeStatus_Ref"]);
                    ret.GId = Convert.ToString(reader["GId"]);
                    ret.CustName = Convert.ToString(reader["CustName"]);
                    ret.DispatchName = Convert.ToString(reader["DispatchName"]);
                    ret.MblNo = Convert.ToString(reader["MblNo"]);
                    ret.EtDate = Convert.ToString(reader["EtDate"]);
                    ret.CustDate = Convert.ToString(reader["CustDate"]);
                    ret.TruckNo = Convert.ToString(reader["TruckNo"]);
                    ret.DrvName = Convert.ToString(reader["DrvName"]);
                    ret.ContainerNos = Convert.ToString(reader["ContainerNos"]);
                    ret.Remark = Convert.ToString(reader["Remark"]);
                    // FuelQty is converted without a DBNull check, so a NULL value throws
                    // InvalidCastException and aborts the whole read.
                    ret.FuelQty = Convert.ToDecimal(reader["FuelQty"]);
                    ret.BsBillNo = Convert.ToString(reader["BsBillNo"]);
                    ret.DstArea = Convert.ToString(reader["DstArea"]);
                    ret.YardName = Convert.ToString(reader["YardName"]);
                    ret.BsType = Convert.ToString(reader["BsType"]);
                    ret.BsType_Ref = Convert.ToString(reader["BsType_Ref"]);

                    ret.FeeOpStatus = Convert.ToString(reader["FeeOpStatus"]);
                    ret.FeeOpStatus_Ref = Convert.ToString(reader["FeeOpStatus_Ref"]);
                    retlist.Add(ret);
                }
                reader.Close();
            }
            return retlist;

        }

        /// <summary>
        /// Sets one status column on the header of every bill in the list, all or nothing. lockType
        /// "0" targets FeeStatus and "1" targets BillStatus. newStatus is written as a string, and
        /// null becomes empty.
        /// </summary>
        public static DBResult Lock(List<ValreRelBizBill> billlist, string lockType, string newStatus)
        {
            string updateColumn = string.Empty;
            if (lockType == "0")
            {
                updateColumn = "FeeStatus";
            }
            else if (lockType == "1")
            {
                updateColumn = "BillStatus";
            }

            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // Every command below is passed dbTran, so the lookups see the batch's own earlier
                // updates and a single Rollback undoes them all.
                DbTransaction dbTran = conn.BeginTransaction();
                try
                {
                    string errormsg = string.Empty;
                    bool success = true;
                    // An empty list runs no command, leaves success true and commits, so the
                    // result reports success with nothing changed.
                    foreach (ValreRelBizBill mwbb in billlist)
                    {
                        string doctable, billno;
                        // BillType picks the header table and its key: "0" looks up
                        // tValreRelBsHead by BsBillNo, and "1" looks up tValreRelPcHead by BillNo.
                        // Any other value throws, which the catch below turns into a rollback with
                        // the generic retry message.
                        if (mwbb.BillType == "0")
                        {
                            doctable = "tValreRelBsHead";
                            billno = mwbb.BsBillNo;
                        }
                        else if (mwbb.BillType == "1")
                        {
                            doctable = "tValreRelPcHead";
                            billno = mwbb.BillNo;
                        }
                        else
                            throw new NotSupportedException("单据类型不合法");

                        #region 级联检测
                        // The table name comes only from the two literals above, while the bill
                        // number is bound as a parameter. The header's gid is the key that links
                        // it to ch_fee.
                        DbCommand getGid = db.GetSqlStringCommand("select gid from " + doctable + " where BillNo=@BillNo");
                        db.AddInParameter(getGid, "@BillNo", DbType.String, billno);
                        string docguid = Convert.ToString(db.ExecuteScalar(getGid, dbTran));

                        // A missing header stops the loop: ExecuteScalar yields null and
                        // Convert.ToString turns that into an empty string. Updates already made
                        // for earlier bills are undone by the rollback after the loop.
                        if (string.IsNullOrEmpty(docguid))
                        {
                            success = false;
                            errormsg = "单据" + mwbb.BillNo + "已经不存在无法锁定";
                            break;
                        }

                        //检测是否全部审核通过
                        DbCommand nopassFee = db.GetSqlStringCommand("select count(*) from ch_fee where BsNo=@BsNo and FeeStatus<>@FeeStatus");
                        db.AddInParameter(nopassFee, "@BsNo", DbType.String, docguid);
                        db.AddInParameter(nopassFee, "@FeeStatus", DbType.Int32, 0);
                        // Any ch_fee row of this header with a FeeStatus other than 0 blocks the
                        // lock. For example, three fees with statuses 0, 0 and 1 give count 1, so
                        // the batch stops and rolls back.
                        int count = Convert.ToInt32(db.ExecuteScalar(nopassFee, dbTran));
                        if (count > 0)
                        {
                            success = false;
                            errormsg = "单据" + billno + "的费用没有全部审核通过，不允许锁定此单据的费用";
                            break;
                        }
                        #endregion

                        // Every header row with this BillNo gets the new value. updateColumn is
                        // concatenated into the SQL, while the value and the bill number are
                        // parameters.
                        string strUpdata = "update " + doctable + " set " + updateColumn + "=@NewStatus where BillNo=@BillNo";
                        DbCommand update = db.GetSqlStringCommand(strUpdata);
                        db.AddInParameter(update, "@NewStatus", DbType.String, newStatus ?? string.Empty);
                        db.AddInParameter(update, "@BillNo", DbType.String, billno);
                        db.ExecuteNonQuery(update, dbTran);
                    }

                    // On success Data carries the name of the column that was changed, so the
                    // caller can tell which status was set.
                    if (success)
                    {
                        dbTran.Commit();
                        result.Success = true;
                        result.Message = "执行成功";
                        result.Data = updateColumn;
                    }
                    else
                    {
                        dbTran.Rollback();
                        result.Success = false;
                        result.Message = errormsg;
                    }
                }
                catch (Exception)
                {
                    dbTran.Rollback();
                    result.Success = false;
                    result.Message = "执行出现异常，请重试";
                }
                conn.Close();
            }
            return result;
        }


        #region  权限方法
        /// <summary>
        /// 用户权限
        /// 机构范围
        /// OrgCode
        ///UserCode
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            // Turns the user's 'modTruckAudit' VISIBLERANGE into a SQL predicate. Only the first
            // matching non-deleted row of VW_User_Authority is read, and a null userid is sent as
            // an empty string.
            string returnvalue = "";

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modTruckAudit' and USERID=@USERID and ISDELETE=0");


            // Without an authority row both ranges stay "4", which behaves the same as an explicit
            // "4".
            string VISIBLERANGE = "4", OPERATERANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? string.Empty);
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                if (reader.Read())
                {
                    VISIBLERANGE = Convert.ToString(reader["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(reader["OPERATERANGE"]);
                }
                reader.Close();
            }

            // 1=2 is always false, so the caller's query returns no rows.
            if (VISIBLERANGE == "4")
            {
                returnvalue = "1=2";
            }
            else if (VISIBLERANGE == "3")
            {//本人

                // tb "index", which GetDataList passes, filters by the user's own UserCode. Any
                // other tb filters by organisation instead.
                if (tb == "index")
                {
                    returnvalue = " UserCode='" + SqlQuote(usercode) + "'";
                }
                else
                {
                    // Only the column side is upper-cased; orgcode is inserted as given after
                    // quote doubling.
                    returnvalue = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
                }
            }
            else if (VISIBLERANGE == "2")
            {
                if (tb == "index")
                {
                    var rangeDA = new CalbeRo.EntityDA.RangeDA();
                    //根据 IID 获取公司id(rangeDA.GetCORPID)
                    //根据 IID 获取部门名称(rangeDA.GetDEPTNAME)
                    string CORPID = rangeDA.GetCORPID(userid);
                    string DEPTNAME = rangeDA.GetDEPTNAME(userid);

                    // Matches rows whose UserCode belongs to a user who is both in company CORPID
                    // and in department DEPTNAME. Both values are embedded as literals after
                    // SqlQuote.
                    returnvalue = " UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlQuote(CORPID) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlQuote(DEPTNAME) + "'))";
                }
                else
                {
                    returnvalue = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
                }
            }
            else if (VISIBLERANGE == "1")
            {
                //所有人
                returnvalue = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
            }

            // A VISIBLERANGE outside "1" to "4" leaves the empty string, and callers then apply no
            // range filter at all.
            return returnvalue;


        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlQuote(string value)
        {
            // Doubles each single quote so the value can sit inside a '...' literal, e.g. a'b
            // becomes a''b. Null becomes an empty string, so the filter then compares with ''.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        #endregion
    }
}
