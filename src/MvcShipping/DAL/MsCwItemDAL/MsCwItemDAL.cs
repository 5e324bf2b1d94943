/*
 * Reads and soft-deletes rows of the cw_item table for one company. GetDataList and GetData build
 * a SELECT that always filters on the @CORPID parameter and ISDELETE=0, and append the caller's
 * condition. SetData runs that SELECT, binding the company id, and maps each row to an MsCwItem.
 * Delete marks a row deleted inside a transaction and reports the outcome through a DBResult.
 */
using System;
using System.Data;
using CalbeRo.MvcShipping.Models.MsCwItem;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.CommMng.Models;
using System.Data.Common;
using System.Text;
using System.Collections.Generic;

namespace CalbeRo.MvcShipping.DAL.MsCwItemDAL
{
   public class MsCwItemDAL
    {
       /// <summary>
       /// Returns every non-deleted item for the company. strCondition is pasted after " and " as
       /// raw SQL, so it must be a valid predicate on cw_item. Ordering comes from
       /// DatasetSort.Getsortstring(sort), falling back to CREATETIME when that returns an empty
       /// string.
       /// </summary>
       public static List<MsCwItem> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort = null)
       {
           StringBuilder strSql = new StringBuilder();
           // The subquery adds MODIFIEDUSERNAME, the SHOWNAME of the user whose gid equals
           // MODIFIEDUSER; top 1 keeps it a single value. SetData reads this column, so any query
           // passed to it must select it.
           strSql.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=cw_item.MODIFIEDUSER) from cw_item where CORPID=@CORPID and ISDELETE=0");
           if (!string.IsNullOrEmpty(strCondition))
           {
               strSql.Append(" and " + strCondition);
           }
           string sortstring = DatasetSort.Getsortstring(sort);
           if (!string.IsNullOrEmpty(sortstring))
           {
               strSql.Append(" order by " + sortstring);
           }
           else
           {
               strSql.Append(" order by CREATETIME");
           }
           return SetData(strSql, companyid);
       }


       /// <summary>
       /// Returns the first matching row, or a new empty MsCwItem when nothing matches. There is no
       /// order by, so when several rows match, the database decides which one comes first.
       /// </summary>
       public static MsCwItem GetData(string condition, string companyid)
       {
           StringBuilder strSql = new StringBuilder();
           strSql.Append("SELECT *,MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=cw_item.MODIFIEDUSER) from cw_item where CORPID=@CORPID and ISDELETE=0");
           if (!string.IsNullOrEmpty(condition))
           {
               strSql.Append(" and " + condition);
           }
           List<MsCwItem> b = SetData(strSql, companyid);
           if (b.Count > 0) return b[0];
           return new MsCwItem() { };
       }

       private static List<MsCwItem> SetData(StringBuilder strSql, string companyid)
       {
           List<MsCwItem> b = new List<MsCwItem>();
           Database db = DatabaseFactory.CreateDatabase();
           DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
           db.AddInParameter(cmd, "@CORPID", DbType.String, companyid ?? "");
           using (IDataReader dr = db.ExecuteReader(cmd))
           {
               while (dr.Read())
               {
                   MsCwItem m = new MsCwItem();
                   m.GID = dr["GID"] == null ? "" : Convert.ToString(dr["GID"]);
                   m.ITEMCODE = dr["ITEMCODE"] == null ? "" : Convert.ToString(dr["ITEMCODE"]);
                   m.ITEMNAME = dr["ITEMNAME"] == null ? "" : Convert.ToString(dr["ITEMNAME"]);
                   m.FINANCESOFTCODE = dr["FINANCESOFTCODE"] == null ? "" : Convert.ToString(dr["FINANCESOFTCODE"]);
                   m.CORPID = dr["CORPID"] == null ? "" : Convert.ToString(dr["CORPID"]);
                   m.ISDELETE = dr["ISDELETE"] == null ? false : Convert.ToBoolean(dr["ISDELETE"]);
                   m.DELETEUSER = dr["DELETEUSER"] == null ? "" : Convert.ToString(dr["DELETEUSER"]);
                   if (dr["DELETETIME"] != null)
                   {
                       // DELETETIME is set only when its text is non-blank and contains neither
                       // "0001" nor "1900". Such values are treated as no delete time, and the
                       // model's default is kept.
                       if (dr["DELETETIME"].ToString().Trim().IndexOf("0001") < 0 && dr["DELETETIME"].ToString().Trim().IndexOf("1900") < 0 && dr["DELETETIME"].ToString().Trim() != "")
                       {
                           m.DELETETIME = Convert.ToDateTime(dr["DELETETIME"]);
                       }
                   }
                   m.CREATEUSER = dr["CREATEUSER"] == null ? "" : Convert.ToString(dr["CREATEUSER"]);
                   m.CREATETIME = m.CREATETIME == null ? Convert.ToDateTime("1900/01/01") : Convert.ToDateTime(dr["CREATETIME"]);
                   m.MODIFIEDUSER = dr["MODIFIEDUSER"] == null ? "" : Convert.ToString(dr["MODIFIEDUSER"]);
                   m.MODIFIEDTIME = m.MODIFIEDTIME == null ? Convert.ToDateTime("1900/01/01") : Convert.ToDateTime(dr["MODIFIEDTIME"]);
                   m.MODIFIEDUSERNAME = dr["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(dr["MODIFIEDUSERNAME"]);
                   b.Add(m);
               }
               dr.Close();
           }
           return b;
       }


       /// <summary>
       /// Soft delete: the row stays in the table but gets ISDELETE=1, so both read methods skip it
       /// afterwards. Only head.GID is used. Success is reported even when no row has that GID,
       /// because the affected row count is not checked.
       /// </summary>
       public static DBResult Delete(MsCwItem head, string strUSERID)
       {
           DBResult h = new DBResult();
           Database db = DatabaseFactory.CreateDatabase();
           using (DbConnection conn = db.CreateConnection())
           {
               conn.Open();
               DbTransaction tran = conn.BeginTransaction();
               try
               {
                   DbCommand headCmd = db.GetSqlStringCommand("update cw_item set ISDELETE=1,DELETEUSER=@DELETEUSER,DELETETIME=getdate() where GID=@GID");
                   // This line sits inside the try, so a null strUSERID or GID throws here and
                   // ends up as the failure result rather than escaping the method.
                   db.AddInParameter(headCmd, "@DELETEUSER", DbType.String, strUSERID.Trim());
                   db.AddInParameter(headCmd, "@GID", DbType.String, head.GID.ToString().Trim());
                   db.ExecuteNonQuery(headCmd, tran);
                   tran.Commit();
               }
               catch (Exception)
               {
                   // Any exception rolls back the transaction and returns Success=false with the
                   // retry message. Control reaches the success result below only after a commit.
                   tran.Rollback();
                   h.Success = false;
                   h.Message = "删除出现错误，请重试!";
                   return h;
               }
           }
           h.Success = true;
           h.Message = "操作成功";
           return h;
       }
    }
}
