/*
 * Loads invoicing-goods rows from the code_goods_inv table into CodeGoodInv models. GetDataList
 * builds a plain SQL text query, adds the caller's condition and a sort order, and hands it to
 * SetData. SetData runs the query on the default Enterprise Library database and maps each row
 * into a model. GetData reuses GetDataList and keeps only its first row. Nothing is cached, so
 * every call opens a fresh reader.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.CodeGoodInv;
using CalbeRo.Areas.CommMng.Models;
namespace CalbeRo.MvcShipping.DAL.MsCodeGoodInv
{
    /// <summary>
    /// MsCodeGoodInv 的摘要说明
    /// </summary>
    public class MsCodeGoodInvDAL
    {
        /// <summary>
        /// 开票商品列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<CodeGoodInv> GetDataList(string strCondition, string sort = null)
        {
            // The column list is fixed, and SetData reads columns by these names, so a column
            // removed here makes the matching read in SetData throw.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[GOODCODE],[GOODNAME],[DESCRIP],[TAXRATE],[TAXNO],[TAXCLASS]");
            strSql.Append(",[TAXCLASSNAME],[ISTAXPRICE],[ISUSEPREF],[ISSTOP],[GoodsTypeGID],ISDEF,SPEC,UNIT,ZTAXTYPE,DEFREMARK");
            // The constant "1=1" lets an optional condition be appended with a leading " and ",
            // whether or not one is given.
            strSql.Append(" from code_goods_inv where 1=1 ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition is spliced in as raw SQL text, so callers pass a complete
                // predicate such as "GOODCODE='A01'". A null or empty condition adds nothing and
                // every row is returned.
                strSql.Append(" and " + strCondition);
            }

            // A non-empty sort string from DatasetSort wins; otherwise the rows fall back to
            // GOODCODE order.
            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                strSql.Append(" order by " + sortstring);
            }
            else
            {
                strSql.Append(" order by GOODCODE");
            }

            return SetData(strSql);

        }


        /// <summary>
        /// 根据查询条件获取一条明细信息
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static CodeGoodInv GetData(string condition)
        {
            // Never returns null. When no row matches, the caller gets a new, unfilled
            // CodeGoodInv, so "not found" has to be detected from its fields.
            CodeGoodInv m = null;
            var list = GetDataList(condition);
            // Only the first row of GetDataList's ordering is kept; any further matches are
            // dropped.
            if (list.Count > 0) m = list[0];
            if (m == null)
            {
                m = new CodeGoodInv();
            }
            return m;
        }


        /// <summary>
        /// Runs the query text and maps every row, in reader order, into a new list. An empty
        /// result gives an empty list, not null.
        /// </summary>
        private static System.Collections.Generic.List<CodeGoodInv> SetData(StringBuilder strSql)
        {
            System.Collections.Generic.List<CodeGoodInv> cl = new System.Collections.Generic.List<CodeGoodInv>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CodeGoodInv m = new CodeGoodInv();
                    m.GID = Convert.ToString(dr["GID"]);
                    m.GOODCODE = Convert.ToString(dr["GOODCODE"]);
                    m.GOODNAME = Convert.ToString(dr["GOODNAME"]);
                    // GOOCODEDNAME is derived rather than read from a column: name "Freight" and
                    // code "F01" give "Freight-F01".
                    m.GOOCODEDNAME = m.GOODNAME + "-" + m.GOODCODE;
                    m.DESCRIP = Convert.ToString(dr["DESCRIP"]);
                    // TAXRATE is set only for non-null values, because Convert.ToDecimal rejects
                    // DBNull. The string columns need no such check, since Convert.ToString turns
                    // DBNull into an empty string.
                    if (dr["TAXRATE"] != System.DBNull.Value) m.TAXRATE = Convert.ToDecimal(dr["TAXRATE"]);
                    m.TAXNO = Convert.ToString(dr["TAXNO"]);
                    m.TAXCLASS = Convert.ToString(dr["TAXCLASS"]);
                    m.TAXCLASSNAME = Convert.ToString(dr["TAXCLASSNAME"]);
                    m.ISTAXPRICE = Convert.ToString(dr["ISTAXPRICE"]);
                    m.ISUSEPREF = Convert.ToString(dr["ISUSEPREF"]);
                    m.ISDEF = Convert.ToString(dr["ISDEF"]);
                    m.SPEC = Convert.ToString(dr["SPEC"]);
                    m.UNIT = Convert.ToString(dr["UNIT"]);
                    m.ZTAXTYPE = Convert.ToString(dr["ZTAXTYPE"]);
                    m.DEFREMARK = Convert.ToString(dr["DEFREMARK"]);
                    cl.Add(m);
                }
                dr.Close();
            }
            return cl;
        }

    }
}
