/*
 * Reads and writes savings cards in tSavings_card and their movement rows in tCard_Use through the
 * default Enterprise Library database. A card's balance is never stored: it is computed as the sum
 * of INNUM minus the sum of OUTNUM over its use rows, both in the list query and in GetCardRemain.
 * DealCard and GetCardRemain find a card by its CARDTYPE and owner id pair. DealCard keeps at most
 * one use row per bill for that card by deleting before inserting. The list queries append a
 * caller-supplied SQL fragment and map every column to a string.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using CalbeRo.Areas.TruckMng.Models.Card;

namespace CalbeRo.Areas.TruckMng.DAL.Card
{
    public class CardDAL
    {
        public static List<CardHeadmb> GetDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            // The correlated subquery adds a REMAIN column per card. For example, use rows with
            // innum 10 and 0 and outnum 0 and 3 give 10 - 3 = 7. A card with no use rows gets a
            // null sum, which SetData reads as an empty string.
            strSql.Append(" select *,(select sum(isnull(innum,0))-sum(isnull(outnum,0)) from tcard_use u where U.cardgid=tSavings_card.gid ) remain from tSavings_card where 1=1 ");
            // "where 1=1" lets the condition always be joined with "and", so strCondition is raw
            // SQL without a leading "and".
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            return SetData(strSql);
        }
        public static CardHeadmb GetData(string condition)
        {
            List<CardHeadmb> list = GetDataList(condition);
            // Takes the first row in whatever order the database returns. When nothing matches, it
            // returns an empty model rather than null, so callers tell "not found" by an empty
            // GID.
            if (list.Count > 0) return list[0];
            else return new CardHeadmb();
        }
        private static List<CardHeadmb> SetData(StringBuilder strSql)
        {
            List<CardHeadmb> list = new List<CardHeadmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CardHeadmb model = new CardHeadmb();
                    model.GID = Convert.ToString(dr["GID"]);
                    model.CARDNO = Convert.ToString(dr["CARDNO"]);
                    model.CARDTYPE = Convert.ToString(dr["CARDTYPE"]);
                    model.OP = Convert.ToString(dr["OP"]);
                    model.OWNGID = Convert.ToString(dr["OWNGID"]);
                    model.ISDELETE = Convert.ToString(dr["ISDELETE"]);
                    // Every column, including the computed balance, is kept as a string, so
                    // callers must parse any numbers themselves.
                    model.REMAIN = Convert.ToString(dr["REMAIN"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }

        internal static string DealCard(string BILLNO, string OWNID, string CARDTYPE, string Operate, string Innum, string Outnum)
        {
            StringBuilder strSql = new StringBuilder();
            // The delete runs first in the same batch, so saving a bill again replaces its earlier
            // row instead of adding a second one. When both amounts are zero, only the delete
            // runs, which clears that bill's movement.
            strSql.Append(" delete from tCard_Use where billno=@BILLNO and cardgid= (select gid from tsavings_card where CARDTYPE=@CARDTYPE and owngid=@OWNID)  ");
            // Innum and Outnum must parse as doubles, or this throws before any SQL runs. For
            // example, "0" and "2.5" take the insert branch, while "0" and "0" do not.
            if (double.Parse(Innum) != 0 || double.Parse(Outnum) != 0)
            {
                strSql.Append(" insert into tCard_Use (GID,CARDNO,BILLNO,OPERATE,INNUM,OUTNUM,OPTIME,REMARK,CARDGID) values ");
                // CARDNO and CARDGID are looked up by the same type and owner pair as the delete.
                // If no card matches, both are inserted as null.
                strSql.Append(" (newid(),(select cardno from tsavings_card t where t.CARDTYPE=@CARDTYPE and t.owngid=@OWNID) ");
                strSql.Append(" ,@BILLNO,@OPERATE,@INNUM,@OUTNUM,getdate(),'',(select gid from tsavings_card where CARDTYPE=@CARDTYPE and owngid=@OWNID) ) ");
            }
            string sql = strSql.ToString();
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sql);
            db.AddInParameter(cmd, "@BILLNO", DbType.String, BILLNO ?? "");
            db.AddInParameter(cmd, "@CARDTYPE", DbType.String, CARDTYPE ?? "");
            db.AddInParameter(cmd, "@OWNID", DbType.String, OWNID ?? "");
            db.AddInParameter(cmd, "@OPERATE", DbType.String, Operate ?? "");
            db.AddInParameter(cmd, "@INNUM", DbType.Double, double.Parse(Innum));
            db.AddInParameter(cmd, "@OUTNUM", DbType.Double, double.Parse(Outnum));
            // The string holds the affected-row count that ExecuteNonQuery reports for the whole
            // batch.
            int res = db.ExecuteNonQuery(cmd);
            return res.ToString();
        }

        public static List<CardUsemb> GetUseList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select * from tCard_Use where 1=1 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // Ordering by optime returns a card's movements oldest first.
            strSql.Append(" order by optime ");
            return SetUseData(strSql);
        }
        private static List<CardUsemb> SetUseData(StringBuilder strSql)
        {
            List<CardUsemb> list = new List<CardUsemb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CardUsemb model = new CardUsemb();
                    model.GID = Convert.ToString(dr["GID"]);
                    model.CARDNO = Convert.ToString(dr["CARDNO"]);
                    model.CARDGID = Convert.ToString(dr["CARDGID"]);
                    model.BILLNO = Convert.ToString(dr["BILLNO"]);
                    model.OPERATE = Convert.ToString(dr["OPERATE"]);
                    model.INNUM = Convert.ToString(dr["INNUM"]);
                    model.OUTNUM = Convert.ToString(dr["OUTNUM"]);
                    model.OPTIME = Convert.ToString(dr["OPTIME"]);
                    model.REMARK = Convert.ToString(dr["REMARK"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }
        //获取循环卡剩余数量
        public static string GetCardRemain(string OWNID, string CARDTYPE)
        {
            StringBuilder strSql = new StringBuilder();
            // Uses the same balance formula as REMAIN in GetDataList, but for one card chosen by
            // type and owner. With no matching rows the sum is null, and the method returns an
            // empty string.
            strSql.Append("  select sum(isnull(innum,0))-sum(isnull(outnum,0)) Remain from tCard_Use ");
            strSql.Append("  where cardgid= (select gid from tsavings_card where CARDTYPE=@CARDTYPE and owngid=@OWNID) ");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@CARDTYPE", DbType.String, CARDTYPE ?? "");
            db.AddInParameter(cmd, "@OWNID", DbType.String, OWNID ?? "");
            string remain = "";
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                // The aggregate query yields one row, so the loop keeps that single value.
                while (dr.Read())
                {
                    remain = Convert.ToString(dr["Remain"]);
                }
                dr.Close();
            }
            return remain;
        }
        //获取子表的数量，判断是否还未使用过   0：未使用过    >0 使用过
        public static string SearchCardUse(string condition)
        {
            StringBuilder strSql = new StringBuilder();
            // The condition follows the table name directly, so it must carry its own "where". An
            // empty condition counts every row in the table.
            strSql.Append("  select count(*) _count from tcard_use " + condition);
            Database db = DatabaseFactory.CreateDatabase();
            string count = "0";
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    count = Convert.ToString(dr["_count"]);
                }
                dr.Close();
            }
            return count;
        }
        public static int DeleteCard(string GID)
        {
            StringBuilder strSql = new StringBuilder();
            // Removes only the card row and leaves its tcard_Use rows in place. It returns 0 when
            // no card has that GID.
            strSql.Append(" delete from tSavings_card where gid= @GID");
            int res = 0;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@GID", DbType.String, GID ?? "");
            res = db.ExecuteNonQuery(cmd);
            return res;
        }
        public static int DeleteCardUse(string GID)
        {
            StringBuilder strSql = new StringBuilder();
            // Deletes one movement row by its own GID, not by card, and returns the number of rows
            // removed.
            strSql.Append(" delete from tcard_Use where gid= @GID");
            int res = 0;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@GID", DbType.String, GID ?? "");
            res = db.ExecuteNonQuery(cmd);
            return res;
        }
    }
}
