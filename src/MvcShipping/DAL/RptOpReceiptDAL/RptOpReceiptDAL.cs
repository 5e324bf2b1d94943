/*
 * Reads receipt rows for a report from the VW_OP_RECEIPT_SEA view and deletes settlement bills.
 * GetDataList appends a caller-given filter and a sort clause, falling back to MBLNO and then
 * newest CREATETIME, and SetData maps every column to a string property. Delete_Main takes
 * comma-separated GIDs and turns them into numbered SQL parameters built by CreateGidParameters.
 * Inside one transaction it refuses the delete when any bill number on those bills already appears
 * in a later settlement period. Otherwise it removes the fee rows and marks the date, detail and
 * list rows as deleted.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using CalbeRo.DataAccess;
using HcUtility.Comm;
using System.Data.OleDb;
using System.Data.SqlClient;
using CalbeRo.MvcShipping.Models.RptOpReceiptEntity;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.MvcShipping.DAL.RptOpReceiptDAL
{
    public class RptOpReceiptDAL
    {
        /// <summary>
        /// 业务单证列表的应用列表数据读取方法
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="strUserID"></param>
        /// <param name="strCompanyID"></param>
        /// <param name="usercode"></param>
        /// <param name="orgcode"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<RptOpReceiptEntity> GetDataList(String strCondition, string strUserID, string strCompanyID, string usercode, string orgcode, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();

            strSql.Append("select * from VW_OP_RECEIPT_SEA");
            // strCondition must not be null, because Trim is called on it; empty or blank text
            // returns the whole view.
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }

            //获取排序条件
            string strSort = DatasetSort.Getsortstring(sort);
            // When the string from Getsortstring is null or empty, the default keeps rows grouped
            // by MBLNO, with the newest CREATETIME first within each group.
            if (!string.IsNullOrEmpty(strSort))//如果排序条件不为空就拼接
            {
                strSql.Append(" order by " + strSort);

            }
            else {
                strSql.Append(" order by MBLNO,CREATETIME desc");
            }
            return SetData(strSql);
        }
       



        /// <summary>
        /// 业务单证列表的应用列表数据读取方法
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<RptOpReceiptEntity> SetData(StringBuilder strSql)
        {
            List<RptOpReceiptEntity> list = new List<RptOpReceiptEntity>();
            Database db = DatabaseFactory.CreateDatabase();

            // select * is read by column name, so each name below must exist in the view or
            // reading fails. Every value comes back as a string, and NULL becomes an empty string.
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    RptOpReceiptEntity entity = new RptOpReceiptEntity();
                    entity.GID = Convert.ToString(reader["GID"]);
                    entity.TRANCNO = Convert.ToString(reader["TRANCNO"]);
                    entity.ISREPEAT = Convert.ToString(reader["ISREPEAT"]);
                    entity.REPEAT_MAN = Convert.ToString(reader["REPEAT_MAN"]);
                    entity.REPEAT_DATE = Convert.ToString(reader["REPEAT_DATE"]);
                    entity.ISRECEIVE = Convert.ToString(reader["ISRECEIVE"]);
                    entity.RETURN_MAN = Convert.ToString(reader["RETURN_MAN"]);
                    entity.RETURN_DATE = Convert.ToString(reader["RETURN_DATE"]);
                    entity.RETURN_TRANCER = Convert.ToString(reader["RETURN_TRANCER"]);
                    entity.RETURN_TRANCNO = Convert.ToString(reader["RETURN_TRANCNO"]);
                    entity.REMARK = Convert.ToString(reader["REMARK"]);
                    entity.BSNO = Convert.ToString(reader["BSNO"]);
                    entity.CORPID_NAME = Convert.ToString(reader["CORPID_NAME"]);
                    entity.CORPID = Convert.ToString(reader["CORPID"]);
                    entity.CREATEUSER_NAME = Convert.ToString(reader["CREATEUSER_NAME"]);
                    entity.CREATEUSER = Convert.ToString(reader["CREATEUSER"]);
                    entity.CREATETIME = Convert.ToString(reader["CREATETIME"]);
                    entity.MODIFIEDUSER_NAME = Convert.ToString(reader["MODIFIEDUSER_NAME"]);
                    entity.MODIFIEDUSER = Convert.ToString(reader["MODIFIEDUSER"]);
                    entity.MODIFIEDTIME = Convert.ToString(reader["MODIFIEDTIME"]);
                    entity.OPLB = Convert.ToString(reader["OPLB"]);
                    entity.OPLBNAME = Convert.ToString(reader["OPLBNAME"]);
                    entity.RECEIPTNO = Convert.ToString(reader["RECEIPTNO"]);
                    entity.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    entity.CUSTNO = Convert.ToString(reader["CUSTNO"]);
                    entity.MBLNO = Convert.ToString(reader["MBLNO"]);
                    entity.HBLNO = Convert.ToString(reader["HBLNO"]);
                    entity.ETD = Convert.ToString(reader["ETD"]);
                    entity.VESSEL = Convert.ToString(reader["VESSEL"]);
                    entity.VOYNO = Convert.ToString(reader["VOYNO"]);
                    entity.INPUTBY = Convert.ToString(reader["INPUTBY"]);
                    entity.BSSTATUS = Convert.ToString(reader["BSSTATUS"]);
                    entity.SALE = Convert.ToString(reader["SALE"]);
                    entity.RECEIPTTYPE = Convert.ToString(reader["RECEIPTTYPE"]);
                    entity.OP = Convert.ToString(reader["OP"]);
                    entity.DOC = Convert.ToString(reader["DOC"]);
                    entity.CUSTSERVICE = Convert.ToString(reader["CUSTSERVICE"]);
                    entity.PORTLOAD = Convert.ToString(reader["PORTLOAD"]);
                    entity.PORTDISCHARGE = Convert.ToString(reader["PORTDISCHARGE"]);
                    entity.CUSTOMNO = Convert.ToString(reader["CUSTOMNO"]);
                    entity.CUSTOMNO2 = Convert.ToString(reader["CUSTOMNO2"]);
                    entity.ACCDATE = Convert.ToString(reader["ACCDATE"]);
                    entity.RECEIVE_MAN = Convert.ToString(reader["RECEIVE_MAN"]);
                    entity.RECEIVE_DATE = Convert.ToString(reader["RECEIVE_DATE"]);
                    entity.SEND_MAN = Convert.ToString(reader["SEND_MAN"]);
                    entity.SEND_DATE = Convert.ToString(reader["SEND_DATE"]);
                    entity.TRANCER = Convert.ToString(reader["TRANCER"]);
                    list.Add(entity);
                }
                reader.Close();
            }
            return list;
        }

        private static SqlParameter[] CreateGidParameters(string[] gidList, string strUserID)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            for (int k = 0; k < gidList.Length; k++)
            {
                parameters.Add(new SqlParameter("@GID" + k, gidList[k]));
            }
            if (strUserID != null)
            {
                parameters.Add(new SqlParameter("@USERID", strUserID));
            }
            return parameters.ToArray();
        }

        public static DBResult Delete_Main(string gids, string strUserID, string strCompanyID)
        {
            DBResult result = new DBResult();
            // gids must not be null; blank input returns a failure before any database work.
            if (gids.Trim() == "")
            {
                result.Success = false;
                result.Message = "没有输入任何需要修改的数据";
                return result;
            }
            // Split keeps empty entries, so "a,,b" gives three GIDs with an empty middle one, and
            // spaces next to the commas stay part of each value.
            string[] gidList = gids.Trim().Split(',');
            StringBuilder gidNames = new StringBuilder();
            // For three GIDs this yields "@GID0,@GID1,@GID2", which is spliced into each IN list
            // while the values themselves travel as parameters.
            for (int k = 0; k < gidList.Length; k++)
            {
                if (k > 0)
                    gidNames.Append(",");
                gidNames.Append("@GID" + k);
            }
            string gidParams = gidNames.ToString();
            // A null user becomes an empty string so that @USERID is always added for the update
            // statements, which reference it.
            string userID = strUserID ?? "";

            Database db = DatabaseFactory.CreateDatabase();

            // The transaction comes from SqlHelper and its connection string, not from the
            // Enterprise Library database. Every statement below passes trans, so all of them
            // commit or roll back together.
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // strTemp collects the blocking bill numbers, each prefixed with "、"; temp
                    // holds the most recent count.
                    string strTemp = "";
                    int temp = 0;

                    //首先看账单是否在账单日期汇总中已经生成了统计数据
                    string strSQL = "select *,STARTBILLINGDATE_MAIN=(select top 1 STARTBILLINGDATE from wms_settlement_list where gid=wms_settlement_detail.DUIGID),ENDBILLINGDATE_MAIN=(select top 1 ENDBILLINGDATE from wms_settlement_list where gid=wms_settlement_detail.DUIGID) from wms_settlement_detail where ISDELETE=0 and DUIGID in (" + gidParams + ")";
                    // The subqueries attach each detail row's parent period start and end dates
                    // from wms_settlement_list; only rows still at ISDELETE=0 are checked.
                    DataSet dsTemp = SqlHelper.ExecuteQueryDataset(trans, CommandType.Text, strSQL, CreateGidParameters(gidList, null));
                    if (dsTemp != null)
                    {
                        foreach (DataRow drTemp in dsTemp.Tables[0].Rows)
                        {
                            // Counts detail rows for the same BLNO whose parent period starts
                            // after this bill's period ends, meaning the bill number already
                            // appears in a later period.
                            strSQL = "select count(*) from wms_settlement_detail where BLNO=@BLNO and DUIGID in (select gid from wms_settlement_list where STARTBILLINGDATE>@ENDBILLINGDATE)";
                            SqlParameter[] rowParameters = new SqlParameter[]
                            {
                                new SqlParameter("@BLNO", drTemp["BLNO"].ToString().Trim()),
                                new SqlParameter("@ENDBILLINGDATE", drTemp["ENDBILLINGDATE_MAIN"].ToString().Trim())
                            };
                            object objTemp = SqlHelper.ExecuteScalar(trans, CommandType.Text, strSQL, rowParameters);
                            if (objTemp != null)
                                temp = int.Parse(objTemp.ToString().Trim());

                            if (temp > 0)
                            {
                                strTemp = strTemp + "、" + drTemp["BLNO"].ToString().Trim();
                            }
                        }
                    }
                    if (strTemp.Trim() != "")
                    {
                        // Trim does not remove the leading "、", so Substring(1) drops it: "、B1、B2"
                        // becomes "B1、B2" for the message.
                        strTemp = strTemp.Trim().Substring(1);

                        // This return comes before any write, so nothing changes; the finally
                        // block still runs.
                        result.Success = false;
                        result.Message = "提单号" + strTemp + "已经有下一个阶段汇总的数据，因此不允许删除此账单！";
                        return result;
                    }

                    // Fee rows whose WMSOUTBSNO is one of the GIDs are removed outright. The date,
                    // detail and list rows are only flagged ISDELETE=1 with user and time, so they
                    // stay in their tables and the ISDELETE=0 filter above skips them later.
                    strSQL = "delete from ch_fee where WMSOUTBSNO in (" + gidParams + ")";
                    int count = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSQL.ToString(), CreateGidParameters(gidList, null));

                    strSQL = "update wms_settlement_date set ISDELETE=1,DELETEUSER=@USERID,DELETETIME=getdate() where DUIGID in (" + gidParams + ")";
                    count = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSQL.ToString(), CreateGidParameters(gidList, userID));


                    strSQL = "update wms_settlement_detail set ISDELETE=1,DELETEUSER=@USERID,DELETETIME=getdate() where DUIGID in (" + gidParams + ")";
                    count = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSQL.ToString(), CreateGidParameters(gidList, userID));

                    // List rows are matched on their own gid, while date and detail rows are
                    // matched through DUIGID, the column the check query joins to the list's gid.
                    strSQL = "update wms_settlement_list set ISDELETE=1,DELETEUSER=@USERID,DELETETIME=getdate() where gid in (" + gidParams + ")";
                    count = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, strSQL.ToString(), CreateGidParameters(gidList, userID));

                    // Commit happens only after the fee delete and all three updates have run
                    // without an exception.
                    trans.Commit();



                }
				catch (Exception e)
				{
					// Any exception, whether from the check or from a write, rolls everything back
					// and returns a generic message without the exception text.
					trans.Rollback();
					result.Success = false;
					result.Message = "删除出现错误，请重试或联系系统管理员";
					return result;
				}
                finally
                {
                    // Runs on every path, including the early returns, closing the connection
                    // through SqlHelper and disposing the transaction.
                    SqlHelper.CloseConnection();
                    trans.Dispose();
                }

            }
            // Reached only when the try block finishes without returning, which means after
            // Commit.
            result.Success = true;
            result.Message = "删除数据成功";
            return result;
        }

    }
}
