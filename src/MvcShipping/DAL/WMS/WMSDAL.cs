/*
 * Reads and writes warehouse records in wms, wms_in, wms_rate, wms_out, wms_out_detail,
 * wms_rate_detail and wmsPrice, plus two detail views, and turns every row into a model whose
 * fields are all strings. Most readers follow one path: a public list method builds the SELECT
 * with a default filter and a fallback ORDER BY, a private mapper runs it on the default
 * Enterprise Library Database and copies each column through Convert.ToString, and a single-record
 * wrapper returns the first row or an empty model. Writers change ISLOCK directly or after
 * WorkFlowDAL calls, delete outbound lines, and derive a new wms/wms_in pair from a wms_out row.
 * getWmsRate prices storage tier by tier inside the caller's SqlTransaction and returns the
 * "total，days" text that SetFee splits.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.WMS;
using CalbeRo.Models;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.EntityDA;
using HcUtility.Comm;
using WebSqlHelper;
namespace CalbeRo.MvcShipping.DAL.WMS
{
    /// <summary>
    /// The class has no fields, so every method stands alone. Each call builds its own Database
    /// from DatabaseFactory.CreateDatabase(), which with no name resolves to the configured default
    /// database. Statements are grouped into one unit only where a method opens a DbTransaction or
    /// receives a SqlTransaction.
    /// </summary>
    public class WMSDAL
    {
        /// <summary>
        /// 获得WMS列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<WMSmb> GetDataList(string strCondition, string sort)
        {
            // Builds the wms list query. Rows marked deleted are always excluded, the caller's
            // condition narrows the result further, and the caller's sort or WMSDATE orders it,
            // before SetData maps every row.
            StringBuilder strSql = new StringBuilder();

            // dbo.trimdate is applied to WMSDATE and to both billing start dates, so those three
            // come back in whatever form that function returns rather than as raw datetimes. The
            // six isnull(...,0) wrappers make the quantity and fee fields read "0" when NULL,
            // whereas every other NULL column reaches the model as an empty string through
            // Convert.ToString.
            strSql.Append(" SELECT [GID],[WMSNO],dbo.trimdate(WMSDATE) WMSDATE,[CUSTOMERNAME],[WMSOP],[STOREMAN] ");
            strSql.Append(" ,[MODIFIEDUSER],[MODIFIEDTIME],[ISDELETE],[DELETEUSER],[DELETETIME],[TRUCKNAME] ");
            strSql.Append(" ,[ISLOCK],[LOCKUSER],[LOCKTIME],isnull(GOODSPACK,0) GOODSPACK,isnull(GOODSPACKSTOCK,0) GOODSPACKSTOCK ");
            strSql.Append(" ,isnull(GOODSRKSL,0) GOODSRKSL,isnull(GOODSSTOCK,0) GOODSSTOCK,isnull(ARFEE,0) ARFEE ");
            strSql.Append(" ,isnull(APFEE,0) APFEE,[ASSOCIATEDNO],[BLNO],[FREESTORAGEPERIOD],[CONTRACTNO] ");
            strSql.Append(" ,[GOODSNAME],[GOODSMODEL],[CLIENTCODEOLD],[CLIENTNAMEOLD],[STORAGENAME],[CHARGEUNIT] ");
            strSql.Append(" ,[CORPID],dbo.trimdate(STARTBILLINGDATE) [STARTBILLINGDATE],[CUSTOMNO],[CUSTNO] ");
            strSql.Append(" ,[GOODSSTANDARD],[GOODSPACKACTUAL],[GOODSRKSLACTUAL],[ARCLIENT],[FREESTORAGEPERIODAP] ");
            strSql.Append(" ,dbo.trimdate([STARTBILLINGDATEAP]) STARTBILLINGDATEAP,ISCHANGE  ");
            // Every column that SetData reads by name must appear in this list, because the
            // reader's string indexer throws when a name is missing. Adding a model field
            // therefore means adding it both here and in SetData.
            strSql.Append(" ,[AREANAME],[MARKETVALUE],[BANKVALUE],[BZTCHNO],[CREATEUSER],[CREATETIME],[CLIENTBSNO],[CARGO_GID] ");
            strSql.Append(" FROM [wms] ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // The soft-delete test ISDELETE=0 is always present, and the caller's condition is
                // raw SQL ANDed after it with every '~' removed. For example, "WMSNO like 'A~%'"
                // becomes "where ISDELETE=0 and WMSNO like 'A%'". A NULL ISDELETE does not satisfy
                // ISDELETE=0, so such rows never come back here, unlike GetWMSOUTList, which
                // accepts NULL.
                strSql.Append(" where ISDELETE=0 and " + strCondition.Replace("~", ""));
            }
            else
            {
                // With no condition, the query still carries the soft-delete test, so an empty
                // call lists every wms record not marked deleted.
                strSql.Append(" where ISDELETE=0 ");
            }

            // DatasetSort.Getsortstring converts the caller's sort argument into ORDER BY text.
            // When it yields an empty string, which includes the empty sort passed by GetData,
            // rows fall back to WMSDATE order.
            string strSort = DatasetSort.Getsortstring(sort);

            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            else
            {
                strSql.Append(" order by WMSDATE ");
            }


            // SetData executes the text unchanged with no parameters, so the SQL assembled here is
            // the whole query.
            return SetData(strSql);
        }
        /// <summary>
        /// 获得一条记录
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static WMSmb GetData(string condition)
        {
            // Passes an empty sort, so among matching records the one returned is the first by
            // WMSDATE. A condition that matches several records still yields just that one.
            string sort = "";

            List<WMSmb> list = GetDataList(condition, sort);

            if (list.Count > 0)
                return list[0];

            // No match yields a new, unpopulated WMSmb rather than null, so callers detect a miss
            // by checking a field such as GID, not by a null test.
            return new WMSmb();
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<WMSmb> SetData(StringBuilder strSql)
        {
            List<WMSmb> list = new List<WMSmb>();
            // Runs on the default database from configuration. The text goes out as
            // CommandType.Text with no parameters, so everything in it was fixed when GetDataList
            // assembled it.
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    WMSmb model = new WMSmb();
                    // Only this mapper sets ModelUIStatus, and it sets "E" on every row it loads.
                    // The other mappers in this class leave that property at its default.
                    model.ModelUIStatus = "E";

                    // Convert.ToString turns DBNull into an empty string and formats numbers and
                    // datetimes with the current culture. As a result, a column that is NULL and
                    // one that holds an empty string look the same in the model.
                    model.GID = Convert.ToString(reader["GID"]);
                    model.WMSNO = Convert.ToString(reader["WMSNO"]);
                    model.WMSDATE = Convert.ToString(reader["WMSDATE"]);
                    model.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    model.WMSOP = Convert.ToString(reader["WMSOP"]);
                    model.STOREMAN = Convert.ToString(reader["STOREMAN"]);
                    model.CREATEUSER = Convert.ToString(reader["CREATEUSER"]);
                    model.CREATETIME = Convert.ToString(reader["CREATETIME"]);
                    model.MODIFIEDUSER = Convert.ToString(reader["MODIFIEDUSER"]);
                    model.MODIFIEDTIME = Convert.ToString(reader["MODIFIEDTIME"]);
                    model.ISDELETE = Convert.ToString(reader["ISDELETE"]);
                    model.DELETEUSER = Convert.ToString(reader["DELETEUSER"]);
                    model.DELETETIME = Convert.ToString(reader["DELETETIME"]);
                    model.ARCLIENT = Convert.ToString(reader["ARCLIENT"]);
                    model.TRUCKNAME = Convert.ToString(reader["TRUCKNAME"]);
                    model.ISLOCK = Convert.ToString(reader["ISLOCK"]);
                    model.LOCKTIME = Convert.ToString(reader["LOCKTIME"]);
                    model.LOCKUSER = Convert.ToString(reader["LOCKUSER"]);
                    model.GOODSNAME = Convert.ToString(reader["GOODSNAME"]);
                    model.GOODSMODEL = Convert.ToString(reader["GOODSMODEL"]);
                    model.CHARGEUNIT = Convert.ToString(reader["CHARGEUNIT"]);
                    model.GOODSPACK = Convert.ToString(reader["GOODSPACK"]);
                    model.GOODSPACKSTOCK = Convert.ToString(reader["GOODSPACKSTOCK"]);
                    model.GOODSRKSL = Convert.ToString(reader["GOODSRKSL"]);
                    model.GOODSSTOCK = Convert.ToString(reader["GOODSSTOCK"]);
                    model.ARFEE = Convert.ToString(reader["ARFEE"]);
                    model.APFEE = Convert.ToString(reader["APFEE"]);
                    model.FREESTORAGEPERIOD = Convert.ToString(reader["FREESTORAGEPERIOD"]);
                    model.ASSOCIATEDNO = Convert.ToString(reader["ASSOCIATEDNO"]);
                    model.BLNO = Convert.ToString(reader["BLNO"]);
                    model.CONTRACTNO = Convert.ToString(reader["CONTRACTNO"]);
                    model.CLIENTCODEOLD = Convert.ToString(reader["CLIENTCODEOLD"]);
                    model.CLIENTNAMEOLD = Convert.ToString(reader["CLIENTNAMEOLD"]);
                    model.STORAGENAME = Convert.ToString(reader["STORAGENAME"]);
                    model.CORPID = Convert.ToString(reader["CORPID"]);
                    model.STARTBILLINGDATE = Convert.ToString(reader["STARTBILLINGDATE"]);
                    model.CUSTOMNO = Convert.ToString(reader["CUSTOMNO"]);
                    model.CUSTNO = Convert.ToString(reader["CUSTNO"]);
                    model.GOODSSTANDARD = Convert.ToString(reader["GOODSSTANDARD"]);
                    model.GOODSPACKACTUAL = Convert.ToString(reader["GOODSPACKACTUAL"]);
                    model.GOODSRKSLACTUAL = Convert.ToString(reader["GOODSRKSLACTUAL"]);
                    model.FREESTORAGEPERIODAP = Convert.ToString(reader["FREESTORAGEPERIODAP"]);
                    model.STARTBILLINGDATEAP = Convert.ToString(reader["STARTBILLINGDATEAP"]);
                    model.ISCHANGE = Convert.ToString(reader["ISCHANGE"]);
                    model.AREANAME = Convert.ToString(reader["AREANAME"]);
                    model.MARKETVALUE = Convert.ToString(reader["MARKETVALUE"]);
                    model.BANKVALUE = Convert.ToString(reader["BANKVALUE"]);
                    model.BZTCHNO = Convert.ToString(reader["BZTCHNO"]);
                    model.CLIENTBSNO = Convert.ToString(reader["CLIENTBSNO"]);
                    model.CARGO_GID = Convert.ToString(reader["CARGO_GID"]);
                    list.Add(model);
                }

                // This closes the reader on the normal path before the list is returned. The using
                // block still disposes it if a conversion throws partway through the loop.
                reader.Close();

            }
            return list;

        }




        /// <summary>
        /// 获得WMSIN列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<WMSINmb> GetWMSINList(string strCondition, string sort)
        {
            // Unlike GetDataList, there is no ISDELETE filter, so deleted wms_in lines come back
            // unless the condition excludes them. The table is aliased wi so that conditions and
            // sorts can qualify columns as wi.COLUMN.
            StringBuilder strSql = new StringBuilder();

            // SELECT * makes SetWMSINData depend on the table itself: every column it reads by
            // name must exist in wms_in, and extra columns are ignored.
            strSql.Append(" SELECT * ");
            strSql.Append(" FROM [wms_in] wi ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // Without a condition no WHERE clause is added at all, so every wms_in row is
                // returned.
                strSql.Append(" where " + strCondition.Replace("~", ""));
            }

            string strSort = DatasetSort.Getsortstring(sort);

            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            else
            {
                // The default order is the line number, so lines of one record come back in
                // LINENUM sequence when the condition selects one record's lines.
                strSql.Append(" order by wi.LINENUM ");
            }

            return SetWMSINData(strSql);
        }
        /// <summary>
        /// 获得一条记录
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static WMSINmb GetWMSINData(string condition)
        {
            // Returns the lowest-LINENUM line among the matches, or a new empty WMSINmb when
            // nothing matches.
            string sort = "";

            List<WMSINmb> list = GetWMSINList(condition, sort);

            if (list.Count > 0)
                return list[0];

            return new WMSINmb();
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<WMSINmb> SetWMSINData(StringBuilder strSql)
        {
            List<WMSINmb> list = new List<WMSINmb>();
            // Dates arrive as raw datetime values from SELECT *, so their text follows
            // Convert.ToString and the current culture rather than the dbo.trimdate form that
            // GetDataList produces.
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    WMSINmb model = new WMSINmb();
                    model.GID = Convert.ToString(reader["GID"]);
                    model.ASSOCIATEDNO = Convert.ToString(reader["ASSOCIATEDNO"]);
                    model.BLNO = Convert.ToString(reader["BLNO"]);
                    model.CONTRACTNO = Convert.ToString(reader["CONTRACTNO"]);
                    model.CNTRNO = Convert.ToString(reader["CNTRNO"]);
                    model.SEALNO = Convert.ToString(reader["SEALNO"]);
                    model.BSNO = Convert.ToString(reader["BSNO"]);
                    model.CLIENTCODE = Convert.ToString(reader["CLIENTCODE"]);
                    model.CLIENTNAME = Convert.ToString(reader["CLIENTNAME"]);
                    model.DODATE = Convert.ToString(reader["DODATE"]);
                    model.STORAGECODE = Convert.ToString(reader["STORAGECODE"]);
                    model.STORAGENAME = Convert.ToString(reader["STORAGENAME"]);
                    model.AREACODE = Convert.ToString(reader["AREACODE"]);
                    model.AREANAME = Convert.ToString(reader["AREANAME"]);
                    model.GOODSCODE = Convert.ToString(reader["GOODSCODE"]);
                    model.GOODSNAME = Convert.ToString(reader["GOODSNAME"]);
                    model.GOODSTYPE = Convert.ToString(reader["GOODSTYPE"]);
                    model.GOODSMODEL = Convert.ToString(reader["GOODSMODEL"]);
                    model.GOODSSTANDARD = Convert.ToString(reader["GOODSSTANDARD"]);
                    model.GOODSPACK = Convert.ToString(reader["GOODSPACK"]);
                    model.CHARGEUNIT = Convert.ToString(reader["CHARGEUNIT"]);
                    model.GOODSRKSL = Convert.ToString(reader["GOODSRKSL"]);
                    model.GOODSSTOCK = Convert.ToString(reader["GOODSSTOCK"]);
                    model.FREESTORAGEPERIOD = Convert.ToString(reader["FREESTORAGEPERIOD"]);
                    model.ISLOCK = Convert.ToString(reader["ISLOCK"]);
                    model.LOCKTIME = Convert.ToString(reader["LOCKTIME"]);
                    model.LOCKUSER = Convert.ToString(reader["LOCKUSER"]);
                    model.ISDELETE = Convert.ToString(reader["ISDELETE"]);
                    model.DELETETIME = Convert.ToString(reader["DELETETIME"]);
                    model.DELETEUSER = Convert.ToString(reader["DELETEUSER"]);
                    model.CREATEUSER = Convert.ToString(reader["CREATEUSER"]);
                    model.CREATETIME = Convert.ToString(reader["CREATETIME"]);
                    model.MODIFIEDUSER = Convert.ToString(reader["MODIFIEDUSER"]);
                    model.MODIFIEDTIME = Convert.ToString(reader["MODIFIEDTIME"]);
                    model.REMARK = Convert.ToString(reader["REMARK"]);
                    model.GOODSPACKSTOCK = Convert.ToString(reader["GOODSPACKSTOCK"]);
                    model.KINDPKGS = Convert.ToString(reader["KINDPKGS"]);
                    model.GOODSKGS = Convert.ToString(reader["GOODSKGS"]);
                    model.CLIENTCODEOLD = Convert.ToString(reader["CLIENTCODEOLD"]);
                    model.CLIENTNAMEOLD = Convert.ToString(reader["CLIENTNAMEOLD"]);
                    model.ARFEE = Convert.ToString(reader["ARFEE"]);
                    model.APFEE = Convert.ToString(reader["APFEE"]);
                    model.CORPID = Convert.ToString(reader["CORPID"]);
                    model.CTNALL = Convert.ToString(reader["CTNALL"]);
                    model.GOODSTHICKNESS = Convert.ToString(reader["GOODSTHICKNESS"]);
                    model.GOODSWIDTH = Convert.ToString(reader["GOODSWIDTH"]);
                    model.GOODSLENGTH = Convert.ToString(reader["GOODSLENGTH"]);
                    model.GOODSSLICE = Convert.ToString(reader["GOODSSLICE"]);
                    model.GOODSGRADE = Convert.ToString(reader["GOODSGRADE"]);
                    model.STACKLOCATION = Convert.ToString(reader["STACKLOCATION"]);
                    model.GOODSPACKACTUAL = Convert.ToString(reader["GOODSPACKACTUAL"]);
                    model.GOODSRKSLACTUAL = Convert.ToString(reader["GOODSRKSLACTUAL"]);
                    model.ISCHANGE = Convert.ToString(reader["ISCHANGE"]);
                    model.MARKETVALUE = Convert.ToString(reader["MARKETVALUE"]);
                    model.BANKVALUE = Convert.ToString(reader["BANKVALUE"]);
                    model.LINENUM = Convert.ToString(reader["LINENUM"]);
                    list.Add(model);
                }

                reader.Close();

            }
            return list;

        }




        /// <summary>
        /// 获得WMSRATE列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<WMSRATEmb> GetWMSRATE(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();

            // The CASE adds FEETYPEREF: '收' for FEETYPE 1, '付' for 2, and NULL for anything else,
            // which the mapper turns into an empty string. The default order FEETYPE,FEEGRADE
            // lists all type-1 tiers before type-2 ones, each ascending by grade. This is the same
            // grade order getWmsRate walks when it prices tiers.
            strSql.Append(" SELECT *,case feetype when 1 then '收' when 2 then '付' end as FEETYPEREF ");
            strSql.Append(" FROM [wms_Rate] ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // wms_rate has no soft-delete filter here, so an empty condition returns every
                // rate row.
                strSql.Append(" where " + strCondition.Replace("~", ""));
            }

            string strSort = DatasetSort.Getsortstring(sort);

            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            else
            {
                strSql.Append(" order by FEETYPE,FEEGRADE ");
            }

            return SetWMSRATEData(strSql);
        }
        /// <summary>
        /// 获得一条记录
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static WMSRATEmb GetWMSRATEData(string condition)
        {
            // Picks the first tier by FEETYPE and then FEEGRADE, or a new empty WMSRATEmb when
            // none match.
            string sort = "";

            List<WMSRATEmb> list = GetWMSRATE(condition, sort);

            if (list.Count > 0)
                return list[0];

            return new WMSRATEmb();
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<WMSRATEmb> SetWMSRATEData(StringBuilder strSql)
        {
            // Maps wms_rate rows. FEESCALE, FEEPRICE, ADDPRICE, CAPPRICE and ENDBILLINGDATE, read
            // here, are the same columns getWmsRate uses to build tiered charges, so this model
            // shows what that calculation will consume.
            List<WMSRATEmb> list = new List<WMSRATEmb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    WMSRATEmb model = new WMSRATEmb();
                    model.GID = Convert.ToString(reader["GID"]);

                    model.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    model.FEETYPE = Convert.ToString(reader["FEETYPE"]);
                    // FEETYPEREF comes from the computed CASE column, not from the table, so it
                    // exists only because GetWMSRATE adds it to the select list.
                    model.FEETYPEREF = Convert.ToString(reader["FEETYPEREF"]);
                    model.FEEGRADE = Convert.ToString(reader["FEEGRADE"]);
                    model.FEESCALE = Convert.ToString(reader["FEESCALE"]);
                    model.FEEPRICE = Convert.ToString(reader["FEEPRICE"]);
                    model.FEEUNIT = Convert.ToString(reader["FEEUNIT"]);
                    model.CREATEUSER = Convert.ToString(reader["CREATEUSER"]);
                    model.CREATETIME = Convert.ToString(reader["CREATETIME"]);
                    model.MODIFIEDUSER = Convert.ToString(reader["MODIFIEDUSER"]);
                    model.MODIFIEDTIME = Convert.ToString(reader["MODIFIEDTIME"]);
                    model.REMARK = Convert.ToString(reader["REMARK"]);
                    model.BSNO = Convert.ToString(reader["BSNO"]);
                    model.ADDPRICE = Convert.ToString(reader["ADDPRICE"]);
                    model.ENDBILLINGDATE = Convert.ToString(reader["ENDBILLINGDATE"]);
                    model.RATETYPE = Convert.ToString(reader["RATETYPE"]);
                    model.FEENAME = Convert.ToString(reader["FEENAME"]);
                    model.ISCHANGE = Convert.ToString(reader["ISCHANGE"]);
                    model.CAPPRICE = Convert.ToString(reader["CAPPRICE"]);

                    list.Add(model);
                }

                reader.Close();

            }
            return list;

        }



        /// <summary>
        /// Returns the ASSOCIATEDNO of the wms row with this GID. A missing row makes ExecuteScalar
        /// return null, which Convert.ToString turns into an empty string. Any exception is caught
        /// and also reported as an empty string, so callers cannot tell a failure from a row
        /// without ASSOCIATEDNO.
        /// </summary>
        public static string GetBSNOByWMSGID(string WMSGID)
        {
            string strResult = "";
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = database.CreateConnection())
            {
                conn.Open();
                try
                {
                    DbCommand dbComm = database.GetSqlStringCommand("select ASSOCIATEDNO from wms where GID=@GID");
                    // A null GID is bound as an empty string, which matches no row unless a wms
                    // GID is itself empty.
                    database.AddInParameter(dbComm, "@GID", DbType.String, WMSGID ?? "");
                    Object objBSNO = database.ExecuteScalar(dbComm);
                    strResult = Convert.ToString(objBSNO);
                }
                catch (Exception ex)
                {

                    return "";
                }
                finally { }
            }

            return strResult;
        }
        //for 出入库中选中记录记账
        public static Resultmb Lock(string WMSGID, string LOCK, string USERID)
        {
            string bsno = GetBSNOByWMSGID(WMSGID);
            // Sets wms.islock for one GID or for a comma-separated list of GIDs. LOCK "0" clears
            // the flag and is refused as a whole when any wms_out_detail line references one of
            // the GIDs through INBSNO. Any other LOCK value is written as given, with no check.
            if (LOCK == "0")
            {
                Database database = DatabaseFactory.CreateDatabase();
                // GetGidListCommand expands the list into one parameter per GID. For "a,b" the
                // check becomes count(*) ... inbsno in(@GID0,@GID1), with @GID0="a" and @GID1="b".
                DbCommand checkComm = GetGidListCommand(database, "select count(*) from WMS_OUT_Detail where inbsno in(", ")", WMSGID);
                Object objOUT = database.ExecuteScalar(checkComm);
                string sOUTCount = System.Convert.ToString(objOUT);
                // The scalar is compared as text. COUNT(*) always returns a row, so any non-zero
                // count, for any GID in the list, blocks the whole unlock and nothing is updated.
                if (sOUTCount != "0")
                {
                    return new Resultmb() { Success = false, Message = "存在已经出库的入库记录，无法取消入账" };
                }
                else
                {
                    DbCommand updateComm = GetGidListCommand(database, " update wms set islock=@LOCK where gid in(", ")", WMSGID);
                    // @LOCK is added after the list parameters. SQL Server parameters bind by
                    // name, so their order in the collection does not matter.
                    database.AddInParameter(updateComm, "@LOCK", DbType.String, LOCK);
                    // setUnlock reports success after running the update, whether or not any row
                    // matched.
                    return setUnlock(database, updateComm);

                }

            }
            else
            {
                Database database = DatabaseFactory.CreateDatabase();
                // Locking goes straight to the update; this direction has no outbound check.
                DbCommand updateComm = GetGidListCommand(database, " update wms set islock=@LOCK where gid in(", ")", WMSGID);
                database.AddInParameter(updateComm, "@LOCK", DbType.String, LOCK);
                return setLock(database, updateComm);
            }
        }
        private static DbCommand GetGidListCommand(Database database, string sqlBeforeList, string sqlAfterList, string WMSGID)
        {
            string[] parts = (WMSGID ?? "").Split(',');
            string[] names = new string[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                // The names are built first because the same array supplies both the SQL text and
                // the parameter bindings, which keeps placeholder i paired with piece i.
                names[i] = "@GID" + i.ToString();
            }
            DbCommand dbComm = database.GetSqlStringCommand(sqlBeforeList + string.Join(",", names) + sqlAfterList);
            for (int i = 0; i < parts.Length; i++)
            {
                // Each piece is trimmed of spaces, then of single quotes, then of spaces again, so
                // quoted lists work: " ' abc' " becomes "abc". Quotes inside a value are kept.
                database.AddInParameter(dbComm, names[i], DbType.String, parts[i].Trim().Trim('\'').Trim());
            }
            return dbComm;
        }
        /// <summary>
        /// Runs the prepared update and returns a fixed success message. The affected-row count is
        /// not consulted, so a list that matched no GID still reports success.
        /// </summary>
        private static Resultmb setLock(Database database, DbCommand dbComm)
        {
            database.ExecuteNonQuery(dbComm);
            return new Resultmb() { Success = true, Message = "已经费用入账" };
        }
        /// <summary>
        /// Same as setLock but with the cancel message. Within this class it is called only by the
        /// LOCK "0" path of Lock, once the outbound check has passed.
        /// </summary>
        private static Resultmb setUnlock(Database database, DbCommand dbComm)
        {
            database.ExecuteNonQuery(dbComm);
            return new Resultmb() { Success = true, Message = "已经取消费用入账" };
        }
        /// <summary>
        /// Overload that sends raw SQL text, with no parameters, to a fresh default Database. The
        /// row count lands in iResult, yet the returned Resultmb is always the same success
        /// message.
        /// </summary>
        private static Resultmb setLock(StringBuilder strSql)
        {
            int iResult = 0;
            Database database = DatabaseFactory.CreateDatabase();
            iResult = database.ExecuteNonQuery(CommandType.Text, strSql.ToString());
            return new Resultmb() { Success = true, Message = "已经费用入账" };
        }
        /// <summary>
        /// Text-only counterpart of setUnlock: it executes the SQL as given and returns the cancel
        /// message regardless of the row count.
        /// </summary>
        private static Resultmb setUnlock(StringBuilder strSql)
        {
            int iResult = 0;
            Database database = DatabaseFactory.CreateDatabase();
            iResult = database.ExecuteNonQuery(CommandType.Text, strSql.ToString());
            return new Resultmb() { Success = true, Message = "已经取消费用入账" };
        }


        /// <summary>
        /// 获得WMSOUT列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<WMSOUTmb> GetWMSOUTList(string strCondition, string sort)
        {
            // Selects wms_out with the date columns passed through dbo.trimdate, and adds MBLNO
            // looked up in vw_settlement by bsno=ASSOCIATEDNO.
            StringBuilder strSql = new StringBuilder();

            strSql.Append(" SELECT [GID],[ASSOCIATEDNO],[BSNO],[CLIENTGID],[CLIENTCODE],[CUSTOMERNAME],dbo.trimdate([DODATE]) DODATE,[STORAGECODE] ");
            strSql.Append(" ,[STORAGENAME],[AREACODE],[AREANAME],[GOODSCODE],[GOODSNAME],[GOODSTYPE],[GOODSMODEL],[GOODSSTANDARD] ");
            strSql.Append(" ,[GOODSPACK],[GOODSPFSL],[GOODSOUTFEE],[TRUCKNO],[REMARK],[ISDELETE],dbo.trimdate([DELETETIME]) DELETETIME,[DELETEUSER] ");
            strSql.Append(" ,[CREATEUSER],dbo.trimdate([CREATETIME]) createtime,[MODIFIEDUSER],dbo.trimdate([MODIFIEDTIME]) MODIFIEDTIME,[GOODSPACKPFSL],[TRUCKNAME] ");
            strSql.Append(" ,[WMSOP],[STOREMAN],[ISLOCK],[LOCKUSER],dbo.trimdate([LOCKTIME]) LOCKTIME,[GOODSOUTFEEAP],[ARFEE],[APFEE],[INSPECTIONNO] ");
            strSql.Append(" ,[CUSTOMNO],[CORPID],[CLIENTNAMEOLD],dbo.trimdate([OLDCUSTFEEDATE]) OLDCUSTFEEDATE,[CLIENTBSNO],[ARCLIENT],[INGIDNEW],[TOTALNO] ");
            strSql.Append(" ,[REMARK2],dbo.trimdate([VALIDDATE]) VALIDDATE,[CHARGEUNIT],[MBLNONEW],[ISCHANGE],[MARKETVALUE],[ARCLIENTWMSOUT] ");
            strSql.Append(" ,[BZTCHNO],[ISCOLLECTING], ");
            // This is a scalar subquery, so vw_settlement must hold at most one row per bsno; SQL
            // Server raises an error when such a subquery returns several rows. No match gives
            // NULL, which the mapper turns into an empty MBLNO.
            strSql.Append(" (select MBLNO from vw_settlement where bsno=ASSOCIATEDNO) MBLNO ");
            strSql.Append(" FROM [wms_out] ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // Here a NULL ISDELETE counts as not deleted, unlike the ISDELETE=0 test used for
                // wms. The caller's condition is ANDed after it with every '~' removed.
                strSql.Append(" where (ISDELETE=0 or ISDELETE is null) and " + strCondition.Replace("~", ""));
            }
            else
            {
                strSql.Append(" where (ISDELETE=0 or ISDELETE is null) ");
            }

            string strSort = DatasetSort.Getsortstring(sort);

            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            else
            {
                // Without a sort, outbound records come back by DODATE.
                strSql.Append(" order by DODATE ");
            }

            return SetWMSOUT(strSql);
        }
        /// <summary>
        /// 获得一条记录
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static WMSOUTmb GetWMSOUTData(string condition)
        {
            // Returns the first outbound record by DODATE, or a new empty WMSOUTmb when nothing
            // matches.
            string sort = "";

            List<WMSOUTmb> list = GetWMSOUTList(condition, sort);

            if (list.Count > 0)
                return list[0];

            return new WMSOUTmb();
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<WMSOUTmb> SetWMSOUT(StringBuilder strSql)
        {
            List<WMSOUTmb> list = new List<WMSOUTmb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    WMSOUTmb model = new WMSOUTmb();

                    // The mapping mirrors GetWMSOUTList's column list, including the computed
                    // MBLNO, so every name read here must stay in that SELECT.
                    model.GID = Convert.ToString(reader["GID"]);
                    model.ASSOCIATEDNO = Convert.ToString(reader["ASSOCIATEDNO"]);
                    model.BSNO = Convert.ToString(reader["BSNO"]);
                    model.CLIENTGID = Convert.ToString(reader["CLIENTGID"]);
                    model.CLIENTCODE = Convert.ToString(reader["CLIENTCODE"]);
                    model.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    model.DODATE = Convert.ToString(reader["DODATE"]);
                    model.STORAGECODE = Convert.ToString(reader["STORAGECODE"]);
                    model.STORAGENAME = Convert.ToString(reader["STORAGENAME"]);
                    model.AREACODE = Convert.ToString(reader["AREACODE"]);
                    model.AREANAME = Convert.ToString(reader["AREANAME"]);
                    model.GOODSCODE = Convert.ToString(reader["GOODSCODE"]);
                    model.GOODSNAME = Convert.ToString(reader["GOODSNAME"]);
                    model.GOODSTYPE = Convert.ToString(reader["GOODSTYPE"]);
                    model.GOODSMODEL = Convert.ToString(reader["GOODSMODEL"]);
                    model.GOODSSTANDARD = Convert.ToString(reader["GOODSSTANDARD"]);
                    model.GOODSPACK = Convert.ToString(reader["GOODSPACK"]);
                    model.CHARGEUNIT = Convert.ToString(reader["CHARGEUNIT"]);
                    model.GOODSPFSL = Convert.ToString(reader["GOODSPFSL"]);
                    model.GOODSOUTFEE = Convert.ToString(reader["GOODSOUTFEE"]);
                    model.GOODSOUTFEEAP = Convert.ToString(reader["GOODSOUTFEEAP"]);
                    model.TRUCKNO = Convert.ToString(reader["TRUCKNO"]);
                    model.REMARK = Convert.ToString(reader["REMARK"]);
                    model.ISDELETE = Convert.ToString(reader["ISDELETE"]);
                    model.DELETETIME = Convert.ToString(reader["DELETETIME"]);
                    model.DELETEUSER = Convert.ToString(reader["DELETEUSER"]);
                    model.CREATEUSER = Convert.ToString(reader["CREATEUSER"]);
                    model.CREATETIME = Convert.ToString(reader["CREATETIME"]);
                    model.MODIFIEDUSER = Convert.ToString(reader["MODIFIEDUSER"]);
                    model.MODIFIEDTIME = Convert.ToString(reader["MODIFIEDTIME"]);
                    model.GOODSPACKPFSL = Convert.ToString(reader["GOODSPACKPFSL"]);
                    model.TRUCKNAME = Convert.ToString(reader["TRUCKNAME"]);
                    model.WMSOP = Convert.ToString(reader["WMSOP"]);
                    model.STOREMAN = Convert.ToString(reader["STOREMAN"]);
                    model.ISLOCK = Convert.ToString(reader["ISLOCK"]);
                    model.LOCKTIME = Convert.ToString(reader["LOCKTIME"]);
                    model.LOCKUSER = Convert.ToString(reader["LOCKUSER"]);
                    model.ARFEE = Convert.ToString(reader["ARFEE"]);
                    model.APFEE = Convert.ToString(reader["APFEE"]);
                    model.INSPECTIONNO = Convert.ToString(reader["INSPECTIONNO"]);
                    model.CUSTOMNO = Convert.ToString(reader["CUSTOMNO"]);
                    model.CORPID = Convert.ToString(reader["CORPID"]);
                    model.CLIENTNAMEOLD = Convert.ToString(reader["CLIENTNAMEOLD"]);
                    model.OLDCUSTFEEDATE = Convert.ToString(reader["OLDCUSTFEEDATE"]);
                    model.CLIENTBSNO = Convert.ToString(reader["CLIENTBSNO"]);
                    model.ARCLIENT = Convert.ToString(reader["ARCLIENT"]);
                    model.INGIDNEW = Convert.ToString(reader["INGIDNEW"]);
                    model.VALIDDATE = Convert.ToString(reader["VALIDDATE"]);
                    model.TOTALNO = Convert.ToString(reader["TOTALNO"]);
                    model.REMARK2 = Convert.ToString(reader["REMARK2"]);
                    model.MBLNONEW = Convert.ToString(reader["MBLNONEW"]);
                    model.ISCHANGE = Convert.ToString(reader["ISCHANGE"]);
                    model.ARCLIENTWMSOUT = Convert.ToString(reader["ARCLIENTWMSOUT"]);
                    model.BZTCHNO = Convert.ToString(reader["BZTCHNO"]);
                    model.ISCOLLECTING = Convert.ToString(reader["ISCOLLECTING"]);

                    // MBLNO is the vw_settlement lookup, not a wms_out column. MBLNONEW, mapped
                    // earlier, is the stored wms_out column, and the two are separate fields.
                    model.MBLNO = Convert.ToString(reader["MBLNO"]);


                    list.Add(model);
                }

                reader.Close();

            }
            return list;

        }





        /// <summary>
        /// 获得WMSOUT列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<WMSOUTDetailmb> GetWMSOUTDetailList(string USERID,string WMSOUTBSNO, string ASSOCIATEDNO, string condition, string sort,string ONLYINWMSOUT)
        {
            // Lists the lines of one outbound bill joined to their inbound wms record, whose
            // fields carry an i_ prefix. With ONLYINWMSOUT non-empty it returns only those
            // existing lines. Otherwise it appends, by UNION ALL, one candidate row per wms record
            // that could still be added to the bill, prefilled from that record. Everything is
            // wrapped as derived table tt1 so that one ORDER BY covers both halves.
            StringBuilder strSql = new StringBuilder();

            strSql.Append(" select * from ( ");
            if (!string.IsNullOrEmpty(ONLYINWMSOUT))
            {
                // Inner query: wms left-joined to wms_out_detail on od.INBSNO=i.gid, filtered by
                // OUTBSNO. The filter tests a column from the detail side, so wms records with no
                // detail line have NULL OUTBSNO and drop out, leaving only lines of this bill.
                strSql.Append(" select * from (SELECT dbo.trimdate(i.wmsdate) i_wmsdate,i.customername i_customername ");
                strSql.Append(" ,i.goodsname i_goodsname,i.goodsmodel i_goodsmodel,i.goodspackstock i_goodspackstock ");
                strSql.Append(" ,i.goodsstock i_goodsstock,i.blno i_blno,dbo.trimdate(i.startbillingdate) i_startbillingdate ");
                strSql.Append(" ,dbo.trimdate(i.STARTBILLINGDATEAP) i_STARTBILLINGDATEAP,i.gid i_INBSNO ");
                strSql.Append(" ,i.MARKETVALUE i_MARKETVALUE,i.BANKVALUE i_bankvalue,i.ISDELETE i_isdelete ");
                strSql.Append(" ,od.[GID],od.[INBSNO],od.[OUTBSNO],od.[BSNO],od.[CLIENTGID],od.[CLIENTCODE],od.[CUSTOMERNAME],od.[DODATE],od.[STORAGECODE] ");
                strSql.Append(" ,od.[STORAGENAME],od.[AREACODE],od.[AREANAME],od.[GOODSCODE],od.[GOODSNAME],od.[GOODSTYPE],od.[GOODSMODEL],od.[GOODSSTANDARD] ");
                strSql.Append(" ,od.[GOODSPACK],od.[CHARGEUNIT],od.[GOODSPFSL],od.[GOODSOUTFEE],od.[TRUCKNO],od.[CREATEUSER],od.[CREATETIME],od.[REMARK] ");
                strSql.Append(" ,od.[ASSOCIATEDNO],od.[GOODSPACKPFSL],od.[ARFEE],od.[APFEE],od.[ISLOCK],od.[LOCKUSER],od.[LOCKTIME],od.[GOODSOUTFEEAP],od.[CORPID] ");
                strSql.Append(" ,od.[CLIENTNAMEOLD],od.[OLDCUSTFEEDATE],od.[STARTBILLINGDATE],od.[ENDBILLINGDATE],od.[FEEDAYS],od.[GOODSSLICE],od.[GOODSGRADE] ");
                strSql.Append(" ,od.[STARTBILLINGDATEAP],od.[ENDBILLINGDATEAP],od.[FEEDAYSAP],od.[ISCHANGE],od.[MARKETVALUE],od.[BZTCHNO] ");
                strSql.Append(" FROM [wms] i left join wms_out_detail od on od.INBSNO=i.gid )tt");
                strSql.Append(" where OUTBSNO=@WMSOUTBSNO");
            }
            else
            {
                // Same text as the ONLYINWMSOUT branch. The only difference is the UNION ALL part
                // that follows.
                strSql.Append(" select * from (SELECT dbo.trimdate(i.wmsdate) i_wmsdate,i.customername i_customername ");
                strSql.Append(" ,i.goodsname i_goodsname,i.goodsmodel i_goodsmodel,i.goodspackstock i_goodspackstock ");
                strSql.Append(" ,i.goodsstock i_goodsstock,i.blno i_blno,dbo.trimdate(i.startbillingdate) i_startbillingdate ");
                strSql.Append(" ,dbo.trimdate(i.STARTBILLINGDATEAP) i_STARTBILLINGDATEAP,i.gid i_INBSNO ");
                strSql.Append(" ,i.MARKETVALUE i_MARKETVALUE,i.BANKVALUE i_bankvalue,i.ISDELETE i_isdelete ");
                strSql.Append(" ,od.[GID],od.[INBSNO],od.[OUTBSNO],od.[BSNO],od.[CLIENTGID],od.[CLIENTCODE],od.[CUSTOMERNAME],od.[DODATE],od.[STORAGECODE] ");
                strSql.Append(" ,od.[STORAGENAME],od.[AREACODE],od.[AREANAME],od.[GOODSCODE],od.[GOODSNAME],od.[GOODSTYPE],od.[GOODSMODEL],od.[GOODSSTANDARD] ");
                strSql.Append(" ,od.[GOODSPACK],od.[CHARGEUNIT],od.[GOODSPFSL],od.[GOODSOUTFEE],od.[TRUCKNO],od.[CREATEUSER],od.[CREATETIME],od.[REMARK] ");
                strSql.Append(" ,od.[ASSOCIATEDNO],od.[GOODSPACKPFSL],od.[ARFEE],od.[APFEE],od.[ISLOCK],od.[LOCKUSER],od.[LOCKTIME],od.[GOODSOUTFEEAP],od.[CORPID] ");
                strSql.Append(" ,od.[CLIENTNAMEOLD],od.[OLDCUSTFEEDATE],od.[STARTBILLINGDATE],od.[ENDBILLINGDATE],od.[FEEDAYS],od.[GOODSSLICE],od.[GOODSGRADE] ");
                strSql.Append(" ,od.[STARTBILLINGDATEAP],od.[ENDBILLINGDATEAP],od.[FEEDAYSAP],od.[ISCHANGE],od.[MARKETVALUE],od.[BZTCHNO] ");
                strSql.Append(" FROM [wms] i left join wms_out_detail od on od.INBSNO=i.gid )tt");
                strSql.Append(" where OUTBSNO=@WMSOUTBSNO ");

                // UNION ALL keeps every row and needs the same number of columns, in the same
                // order and with compatible types, as the first SELECT. Any column added to one
                // half must be added to the other half and to SetWMSOUTDetail.
                strSql.Append(" UNION ALL  SELECT dbo.trimdate(i.wmsdate) i_wmsdate,i.customername i_customername ");
                strSql.Append(" ,i.goodsname i_goodsname,i.goodsmodel i_goodsmodel,i.goodspackstock i_goodspackstock ");
                strSql.Append(" ,i.goodsstock i_goodsstock,i.blno i_blno,dbo.trimdate(i.startbillingdate) i_startbillingdate ");
                strSql.Append(" ,dbo.trimdate(i.STARTBILLINGDATEAP) i_STARTBILLINGDATEAP,i.gid i_INBSNO ");
                strSql.Append(" ,i.MARKETVALUE i_MARKETVALUE,i.BANKVALUE i_bankvalue,i.ISDELETE i_isdelete ");
                // Candidate rows have an empty GID and OUTBSNO and take names and billing dates
                // from the wms record. DODATE and CREATETIME are stamped with getdate() and
                // CREATEUSER with @USERID, and every quantity and fee is zero, so these rows stand
                // for lines not yet saved.
                strSql.Append(" ,'' [GID],i.gid [INBSNO],'' [OUTBSNO],'' [BSNO],'' [CLIENTGID],'' [CLIENTCODE],i.customername [CUSTOMERNAME],getdate() [DODATE],'' [STORAGECODE] ");
                strSql.Append(" ,i.STORAGENAME [STORAGENAME],'' [AREACODE],i.AREANAME [AREANAME],'' [GOODSCODE],i.goodsname [GOODSNAME],''[GOODSTYPE],i.goodsmodel [GOODSMODEL],'' [GOODSSTANDARD] ");
                strSql.Append(" ,'' [GOODSPACK],i.CHARGEUNIT [CHARGEUNIT],0 [GOODSPFSL],0 [GOODSOUTFEE],'' [TRUCKNO],@USERID [CREATEUSER],getdate() [CREATETIME],'' [REMARK] ");
                strSql.Append(" ,i.ASSOCIATEDNO [ASSOCIATEDNO],0 [GOODSPACKPFSL],0 [ARFEE],0 [APFEE],0 [ISLOCK],'' [LOCKUSER],'' [LOCKTIME],0 [GOODSOUTFEEAP],i.CORPID [CORPID] ");
                strSql.Append(" ,'' [CLIENTNAMEOLD],'' [OLDCUSTFEEDATE],i.STARTBILLINGDATE [STARTBILLINGDATE],'' [ENDBILLINGDATE],0 [FEEDAYS],0 [GOODSSLICE],'' [GOODSGRADE] ");
                strSql.Append(" ,i.STARTBILLINGDATEAP [STARTBILLINGDATEAP],'' [ENDBILLINGDATEAP],0 [FEEDAYSAP],0 [ISCHANGE],0 [MARKETVALUE],'' [BZTCHNO] ");
                // Only wms records with isdelete=0, islock=1, and both goodspackstock and
                // goodsstock above zero become candidates.
                strSql.Append(" FROM [wms] i where  isdelete=0 and goodspackstock>0 and goodsstock>0 and islock=1 ");
                if (!string.IsNullOrEmpty(ASSOCIATEDNO))
                {
                    // When ASSOCIATEDNO is given, candidates are limited to wms records carrying
                    // that ASSOCIATEDNO.
                    strSql.Append(" and ASSOCIATEDNO=@ASSOCIATEDNO ");
                }
                if (!string.IsNullOrEmpty(WMSOUTBSNO))
                {
                    // Records already on this bill are excluded, so a wms record never appears
                    // both as an existing line and as a candidate.
                    strSql.Append(" and i.GID not in (select inbsno from wms_out_detail where outbsno=@OUTBSNO) ");
                }
                if (!string.IsNullOrEmpty(condition))
                {
                    // condition is appended as given, without removing '~'. It lands in the WHERE
                    // of the candidate half only, so it filters candidates but never the existing
                    // lines, and it must refer to wms columns through the alias i or by
                    // unqualified names.
                    strSql.Append(" and "+condition+" ");
                }
            }
            // Closing tt1 lets the ORDER BY act on the combined set, so sort columns must be
            // output names of the union, such as DODATE or i_wmsdate.
            strSql.Append(" )tt1 ");
            string strSort = DatasetSort.Getsortstring(sort);

            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            else
            {
                // By default lines sort by DODATE. Candidate rows carry getdate() there, so they
                // sort as of the current moment among the stored lines.
                strSql.Append(" order by DODATE ");
            }

            // The values used in the SQL, plus USERID, are passed on so they can be bound as
            // parameters rather than written into the text.
            return SetWMSOUTDetail(strSql, USERID, WMSOUTBSNO, ASSOCIATEDNO);
        }

        /// <summary>
        /// 获得WMSOUT列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<WMSOUTDetailmb> GetWMSOUTDetailList_0(string strCondition, string sort)
        {
            // Plain query on wms_out_detail with no join and no ISDELETE filter. SetWMSOUTDetail_0
            // leaves the i_ fields of each model unset.
            StringBuilder strSql = new StringBuilder();

            strSql.Append(" SELECT [GID],[INBSNO],[OUTBSNO],[BSNO],[CLIENTGID],[CLIENTCODE],[CUSTOMERNAME],[DODATE],[STORAGECODE] ");
            strSql.Append(" ,[STORAGENAME],[AREACODE],[AREANAME],[GOODSCODE],[GOODSNAME],[GOODSTYPE],[GOODSMODEL],[GOODSSTANDARD] ");
            strSql.Append(" ,[GOODSPACK],[CHARGEUNIT],[GOODSPFSL],[GOODSOUTFEE],[TRUCKNO],[CREATEUSER],[CREATETIME],[REMARK] ");
            strSql.Append(" ,[ASSOCIATEDNO],[GOODSPACKPFSL],[ARFEE],[APFEE],[ISLOCK],[LOCKUSER],[LOCKTIME],[GOODSOUTFEEAP],[CORPID] ");
            strSql.Append(" ,[CLIENTNAMEOLD],[OLDCUSTFEEDATE],[STARTBILLINGDATE],[ENDBILLINGDATE],[FEEDAYS],[GOODSSLICE],[GOODSGRADE] ");
            strSql.Append(" ,[STARTBILLINGDATEAP],[ENDBILLINGDATEAP],[FEEDAYSAP],[ISCHANGE],[MARKETVALUE],[BZTCHNO] ");
            strSql.Append(" FROM [wms_out_detail] ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // The caller's condition is appended with every '~' removed. An empty condition
                // returns every detail line of every bill.
                strSql.Append(" where  " + strCondition.Replace("~", ""));
            }

            string strSort = DatasetSort.Getsortstring(sort);

            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            else
            {
                strSql.Append(" order by DODATE ");
            }

            return SetWMSOUTDetail_0(strSql);
        }
        /// <summary>
        /// 获得一条记录
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static WMSOUTDetailmb GetWMSOUTDetailData(string condition)
        {
            // Uses the plain list query, so the single line returned has no inbound i_ fields. The
            // empty sort gives the earliest DODATE, and no match gives a new empty WMSOUTDetailmb.
            string sort = "";

            List<WMSOUTDetailmb> list = GetWMSOUTDetailList_0(condition, sort);

            if (list.Count > 0)
                return list[0];

            return new WMSOUTDetailmb();
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<WMSOUTDetailmb> SetWMSOUTDetail(StringBuilder strSql, string USERID, string WMSOUTBSNO, string ASSOCIATEDNO)
        {
            // All four parameters are bound on every call, because which placeholders appear
            // depends on the branch and flags in GetWMSOUTDetailList. @USERID, @WMSOUTBSNO and
            // @ASSOCIATEDNO are trimmed, @OUTBSNO is bound as received, and null inputs become
            // empty strings.
            List<WMSOUTDetailmb> list = new List<WMSOUTDetailmb>();
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbComm = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(dbComm, "@USERID", DbType.String, (USERID ?? "").Trim());
            database.AddInParameter(dbComm, "@WMSOUTBSNO", DbType.String, (WMSOUTBSNO ?? "").Trim());
            database.AddInParameter(dbComm, "@OUTBSNO", DbType.String, WMSOUTBSNO ?? "");
            database.AddInParameter(dbComm, "@ASSOCIATEDNO", DbType.String, (ASSOCIATEDNO ?? "").Trim());
            // The command runs through the Database so that it picks up the parameters just bound.
            // Disposing the reader at the end of the using block ends the read whether the loop
            // finishes or throws.
            using (IDataReader reader = database.ExecuteReader(dbComm))
            {
                while (reader.Read())
                {
                    WMSOUTDetailmb model = new WMSOUTDetailmb();

                    model.GID = Convert.ToString(reader["GID"]);
                    model.INBSNO = Convert.ToString(reader["INBSNO"]);
                    model.OUTBSNO = Convert.ToString(reader["OUTBSNO"]);
                    model.BSNO = Convert.ToString(reader["BSNO"]);
                    model.CLIENTGID = Convert.ToString(reader["CLIENTGID"]);
                    model.CLIENTCODE = Convert.ToString(reader["CLIENTCODE"]);
                    model.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    model.DODATE = Convert.ToString(reader["DODATE"]);
                    model.STORAGECODE = Convert.ToString(reader["STORAGECODE"]);
                    model.STORAGENAME = Convert.ToString(reader["STORAGENAME"]);
                    model.AREACODE = Convert.ToString(reader["AREACODE"]);
                    model.AREANAME = Convert.ToString(reader["AREANAME"]);
                    model.GOODSCODE = Convert.ToString(reader["GOODSCODE"]);
                    model.GOODSNAME = Convert.ToString(reader["GOODSNAME"]);
                    model.GOODSTYPE = Convert.ToString(reader["GOODSTYPE"]);
                    model.GOODSMODEL = Convert.ToString(reader["GOODSMODEL"]);
                    model.GOODSSTANDARD = Convert.ToString(reader["GOODSSTANDARD"]);
                    model.GOODSPACK = Convert.ToString(reader["GOODSPACK"]);
                    model.CHARGEUNIT = Convert.ToString(reader["CHARGEUNIT"]);
                    model.GOODSPFSL = Convert.ToString(reader["GOODSPFSL"]);
                    model.GOODSPACKPFSL = Convert.ToString(reader["GOODSPACKPFSL"]);
                    model.GOODSOUTFEE = Convert.ToString(reader["GOODSOUTFEE"]);
                    model.GOODSOUTFEEAP = Convert.ToString(reader["GOODSOUTFEEAP"]);
                    model.TRUCKNO = Convert.ToString(reader["TRUCKNO"]);
                    model.REMARK = Convert.ToString(reader["REMARK"]);
                    model.CREATEUSER = Convert.ToString(reader["CREATEUSER"]);
                    model.CREATETIME = Convert.ToString(reader["CREATETIME"]);
                    model.ASSOCIATEDNO = Convert.ToString(reader["ASSOCIATEDNO"]);
                    model.ARFEE = Convert.ToString(reader["ARFEE"]);
                    model.APFEE = Convert.ToString(reader["APFEE"]);
                    model.ISLOCK = Convert.ToString(reader["ISLOCK"]);
                    model.LOCKTIME = Convert.ToString(reader["LOCKTIME"]);
                    model.LOCKUSER = Convert.ToString(reader["LOCKUSER"]);
                    model.CORPID = Convert.ToString(reader["CORPID"]);
                    model.CLIENTNAMEOLD = Convert.ToString(reader["CLIENTNAMEOLD"]);
                    model.OLDCUSTFEEDATE = Convert.ToString(reader["OLDCUSTFEEDATE"]);
                    model.STARTBILLINGDATE = Convert.ToString(reader["STARTBILLINGDATE"]);
                    model.ENDBILLINGDATE = Convert.ToString(reader["ENDBILLINGDATE"]);
                    model.FEEDAYS = Convert.ToString(reader["FEEDAYS"]);
                    model.GOODSSLICE = Convert.ToString(reader["GOODSSLICE"]);
                    model.GOODSGRADE = Convert.ToString(reader["GOODSGRADE"]);
                    model.STARTBILLINGDATEAP = Convert.ToString(reader["STARTBILLINGDATEAP"]);
                    model.ENDBILLINGDATEAP = Convert.ToString(reader["ENDBILLINGDATEAP"]);
                    model.FEEDAYSAP = Convert.ToString(reader["FEEDAYSAP"]);
                    model.ISCHANGE = Convert.ToString(reader["ISCHANGE"]);
                    model.MARKETVALUE = Convert.ToString(reader["MARKETVALUE"]);
                    model.BZTCHNO = Convert.ToString(reader["BZTCHNO"]);

                    // The SQL aliases are lower-case, such as i_wmsdate. The SQL Server data
                    // reader's name lookup falls back to a case-insensitive match when no exact
                    // one exists, so these mixed-case names still find their columns.
                    model.i_WMSDATE = Convert.ToString(reader["i_WMSDATE"]);
                    model.i_CUSTOMERNAME = Convert.ToString(reader["i_CUSTOMERNAME"]);
                    model.i_GOODSNAME = Convert.ToString(reader["i_GOODSNAME"]);
                    model.i_GOODSMODEL = Convert.ToString(reader["i_GOODSMODEL"]);
                    model.i_GOODSPACKSTOCK = Convert.ToString(reader["i_GOODSPACKSTOCK"]);
                    model.i_GOODSSTOCK = Convert.ToString(reader["i_GOODSSTOCK"]);
                    model.i_BLNO = Convert.ToString(reader["i_BLNO"]);
                    model.i_STARTBILLINGDATE = Convert.ToString(reader["i_STARTBILLINGDATE"]);
                    model.i_STARTBILLINGDATEAP = Convert.ToString(reader["i_STARTBILLINGDATEAP"]);
                    model.i_MARKETVALUE = Convert.ToString(reader["i_MARKETVALUE"]);
                    model.i_BANKVALUE = Convert.ToString(reader["i_BANKVALUE"]);
                    // i_ISDELETE is the inbound record's current flag. Candidate rows come only
                    // from records with isdelete=0, but existing lines show whatever the wms
                    // record now holds.
                    model.i_ISDELETE = Convert.ToString(reader["i_ISDELETE"]);

                    list.Add(model);
                }

                reader.Close();

            }
            return list;

        }
        /// <summary>
        /// Same mapping as SetWMSOUTDetail minus the i_ fields. It runs as parameterless text
        /// because GetWMSOUTDetailList_0 writes its condition directly into the query.
        /// </summary>
        private static List<WMSOUTDetailmb> SetWMSOUTDetail_0(StringBuilder strSql)
        {
            List<WMSOUTDetailmb> list = new List<WMSOUTDetailmb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    WMSOUTDetailmb model = new WMSOUTDetailmb();

                    model.GID = Convert.ToString(reader["GID"]);
                    model.INBSNO = Convert.ToString(reader["INBSNO"]);
                    model.OUTBSNO = Convert.ToString(reader["OUTBSNO"]);
                    model.BSNO = Convert.ToString(reader["BSNO"]);
                    model.CLIENTGID = Convert.ToString(reader["CLIENTGID"]);
                    model.CLIENTCODE = Convert.ToString(reader["CLIENTCODE"]);
                    model.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    model.DODATE = Convert.ToString(reader["DODATE"]);
                    model.STORAGECODE = Convert.ToString(reader["STORAGECODE"]);
                    model.STORAGENAME = Convert.ToString(reader["STORAGENAME"]);
                    model.AREACODE = Convert.ToString(reader["AREACODE"]);
                    model.AREANAME = Convert.ToString(reader["AREANAME"]);
                    model.GOODSCODE = Convert.ToString(reader["GOODSCODE"]);
                    model.GOODSNAME = Convert.ToString(reader["GOODSNAME"]);
                    model.GOODSTYPE = Convert.ToString(reader["GOODSTYPE"]);
                    model.GOODSMODEL = Convert.ToString(reader["GOODSMODEL"]);
                    model.GOODSSTANDARD = Convert.ToString(reader["GOODSSTANDARD"]);
                    model.GOODSPACK = Convert.ToString(reader["GOODSPACK"]);
                    model.CHARGEUNIT = Convert.ToString(reader["CHARGEUNIT"]);
                    model.GOODSPFSL = Convert.ToString(reader["GOODSPFSL"]);
                    model.GOODSPACKPFSL = Convert.ToString(reader["GOODSPACKPFSL"]);
                    model.GOODSOUTFEE = Convert.ToString(reader["GOODSOUTFEE"]);
                    model.GOODSOUTFEEAP = Convert.ToString(reader["GOODSOUTFEEAP"]);
                    model.TRUCKNO = Convert.ToString(reader["TRUCKNO"]);
                    model.REMARK = Convert.ToString(reader["REMARK"]);
                    model.CREATEUSER = Convert.ToString(reader["CREATEUSER"]);
                    model.CREATETIME = Convert.ToString(reader["CREATETIME"]);
                    model.ASSOCIATEDNO = Convert.ToString(reader["ASSOCIATEDNO"]);
                    model.ARFEE = Convert.ToString(reader["ARFEE"]);
                    model.APFEE = Convert.ToString(reader["APFEE"]);
                    model.ISLOCK = Convert.ToString(reader["ISLOCK"]);
                    model.LOCKTIME = Convert.ToString(reader["LOCKTIME"]);
                    model.LOCKUSER = Convert.ToString(reader["LOCKUSER"]);
                    model.CORPID = Convert.ToString(reader["CORPID"]);
                    model.CLIENTNAMEOLD = Convert.ToString(reader["CLIENTNAMEOLD"]);
                    model.OLDCUSTFEEDATE = Convert.ToString(reader["OLDCUSTFEEDATE"]);
                    model.STARTBILLINGDATE = Convert.ToString(reader["STARTBILLINGDATE"]);
                    model.ENDBILLINGDATE = Convert.ToString(reader["ENDBILLINGDATE"]);
                    model.FEEDAYS = Convert.ToString(reader["FEEDAYS"]);
                    model.GOODSSLICE = Convert.ToString(reader["GOODSSLICE"]);
                    model.GOODSGRADE = Convert.ToString(reader["GOODSGRADE"]);
                    model.STARTBILLINGDATEAP = Convert.ToString(reader["STARTBILLINGDATEAP"]);
                    model.ENDBILLINGDATEAP = Convert.ToString(reader["ENDBILLINGDATEAP"]);
                    model.FEEDAYSAP = Convert.ToString(reader["FEEDAYSAP"]);
                    model.ISCHANGE = Convert.ToString(reader["ISCHANGE"]);
                    model.MARKETVALUE = Convert.ToString(reader["MARKETVALUE"]);
                    model.BZTCHNO = Convert.ToString(reader["BZTCHNO"]);


                    list.Add(model);
                }

                reader.Close();

            }
            return list;

        }







        /// <summary>
        /// 获得Fee列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<WMSRATEDetailmb> GetWMSRATEDetailList(string strCondition, string sort)
        {
            // Reads the per-period charge rows that getWmsRate writes. FEETYPEREF is derived with
            // the same CASE as in GetWMSRATE. The default FEETYPE,FEEGRADE order lists rows in the
            // sequence getWmsRate numbered them, with the free-period row, written with FEEGRADE
            // 0, first within its fee type.
            StringBuilder strSql = new StringBuilder();

            strSql.Append(" SELECT *,case feetype when 1 then '收' when 2 then '付' end as FEETYPEREF ");
            strSql.Append(" FROM [wms_Rate_detail] ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition.Replace("~", ""));
            }

            string strSort = DatasetSort.Getsortstring(sort);

            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            else
            {
                strSql.Append(" order by FEETYPE,FEEGRADE ");
            }

            return SetWMSRATEDetailData(strSql);
        }
        /// <summary>
        /// 获得一条记录
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static WMSRATEDetailmb GetWMSRATEDetailData(string condition)
        {
            // Returns the first charge row by type and grade, or a new empty WMSRATEDetailmb when
            // nothing matches.
            string sort = "";

            List<WMSRATEDetailmb> list = GetWMSRATEDetailList(condition, sort);

            if (list.Count > 0)
                return list[0];

            return new WMSRATEDetailmb();
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<WMSRATEDetailmb> SetWMSRATEDetailData(StringBuilder strSql)
        {
            // getWmsRate's insert leaves WMSOUTGID out of its column list, so for rows it creates
            // this field reflects whatever the table holds by default, or an empty string for
            // NULL.
            List<WMSRATEDetailmb> list = new List<WMSRATEDetailmb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    WMSRATEDetailmb model = new WMSRATEDetailmb();
                    model.GID = Convert.ToString(reader["GID"]);
                    model.ASSOCIATEDNO = Convert.ToString(reader["ASSOCIATEDNO"]);
                    model.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    model.FEETYPE = Convert.ToString(reader["FEETYPE"]);
                    model.FEEGRADE = Convert.ToString(reader["FEEGRADE"]);
                    model.STARTBILLINGDATE = Convert.ToString(reader["STARTBILLINGDATE"]);
                    model.ENDBILLINGDATE = Convert.ToString(reader["ENDBILLINGDATE"]);
                    model.FEESCALE = Convert.ToString(reader["FEESCALE"]);
                    model.FEEUNIT = Convert.ToString(reader["FEEUNIT"]);
                    model.FEEPRICE = Convert.ToString(reader["FEEPRICE"]);
                    model.GOODSPFSL = Convert.ToString(reader["GOODSPFSL"]);
                    model.OUTFEE = Convert.ToString(reader["OUTFEE"]);
                    model.REMARK = Convert.ToString(reader["REMARK"]);
                    model.CREATEUSER = Convert.ToString(reader["CREATEUSER"]);
                    model.CREATETIME = Convert.ToString(reader["CREATETIME"]);
                    model.MODIFIEDUSER = Convert.ToString(reader["MODIFIEDUSER"]);
                    model.MODIFIEDTIME = Convert.ToString(reader["MODIFIEDTIME"]);
                    model.WMSOUTGID = Convert.ToString(reader["WMSOUTGID"]);
                    model.FEETYPEREF = Convert.ToString(reader["FEETYPEREF"]);

                    list.Add(model);
                }

                reader.Close();

            }
            return list;

        }


        /// <summary>
        /// 删除出库操作
        /// </summary>
        /// <param name="BSNO"></param>
        /// <returns></returns>
        public static int DeleteOut(string BSNO)
        {
            // Both statements run as one batch on one command. The first removes wms_rate_detail
            // rows whose ASSOCIATEDNO is the GID of a wms_out_detail row with bsno=@BSNO; the
            // second removes wms_out_detail rows with outbsno=@BSNO. The order matters, since the
            // first statement finds its rows through detail lines that the second removes. The
            // return value is the affected-row count reported for the batch.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" delete from wms_rate_detail where ASSOCIATEDNO in( select gid from wms_out_detail where bsno=@BSNO)");
            strSql.Append(" delete from wms_out_detail where outbsno=@BSNO");
            return SetDeleteOut(strSql, "@BSNO", BSNO);
        }
        /// <summary>
        /// One-parameter executor shared by DeleteOut and DelHZWMS. A null value is bound as an
        /// empty string, and no explicit transaction is opened, so each statement in the batch
        /// commits on its own.
        /// </summary>
        private static int SetDeleteOut(StringBuilder strSql, string paramName, string paramValue)
        {
            int iResult = 0;
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbComm = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(dbComm, paramName, DbType.String, paramValue ?? "");
            iResult = database.ExecuteNonQuery(dbComm);
            return iResult;
        }
        /// <summary>
        /// Runs a one-parameter scalar query and converts the first column of the first row with
        /// Convert.ToInt32. The COUNT(*) queries passed in always return one row, so the result is
        /// the count itself.
        /// </summary>
        private static int GetCount(StringBuilder strSql, string paramName, string paramValue)
        {
            int iResult = 0;
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbComm = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(dbComm, paramName, DbType.String, paramValue ?? "");
            iResult = System.Convert.ToInt32(database.ExecuteScalar(dbComm));
            return iResult;
        }
        /// <summary>
        /// Counts wms rows with this GID and islock=1. When GIDs are unique, the result is 0 or 1.
        /// </summary>
        public static int GetHZWMSLockCount(string INNEWGID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select count(*) from wms where GID=@GID and islock=1");
            return GetCount(strSql, "@GID", INNEWGID);
        }
        /// <summary>
        /// Deletes the wms record and the wms_in lines whose associatedno holds its GID, which is
        /// the same link InsertHZWMS creates. The count returned covers both statements.
        /// </summary>
        public static int DelHZWMS(string GID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" delete from wms where gid=@GID");
            strSql.Append(" delete from wms_in where associatedno=@GID");
            return SetDeleteOut(strSql, "@GID", GID);
        }
        public static Resultmb InsertHZWMS(WMSOUTmb head, string WMSGID, string WMSNO, string USERID)
        {
            //1、插入wms
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" insert into WMS  ");
            strSql.Append(" ([GID],[WMSNO],[WMSDATE],[CUSTOMERNAME],[WMSOP],[STOREMAN]  ");
            strSql.Append(" ,[MODIFIEDUSER],[MODIFIEDTIME],[ISDELETE],[DELETEUSER], [DELETETIME],[TRUCKNAME],[ISLOCK],[LOCKUSER],[LOCKTIME] ");
            strSql.Append(" ,[GOODSPACK],[GOODSPACKSTOCK],[GOODSRKSL],[GOODSSTOCK],[ARFEE],[APFEE],[ASSOCIATEDNO] ");
            strSql.Append(" ,[BLNO],[FREESTORAGEPERIOD],[CONTRACTNO],[GOODSNAME],[GOODSMODEL],[CLIENTCODEOLD] ");
            strSql.Append(" ,[CLIENTNAMEOLD],[STORAGENAME],[CHARGEUNIT],[CORPID],[STARTBILLINGDATE],[CUSTOMNO],[CUSTNO] ");
            strSql.Append(" ,[GOODSSTANDARD],[GOODSPACKACTUAL] ");
            strSql.Append(" ,[GOODSRKSLACTUAL],[ARCLIENT],[FREESTORAGEPERIODAP],[STARTBILLINGDATEAP],[ISCHANGE] ");
            strSql.Append(" ,[AREANAME],[MARKETVALUE],[BANKVALUE],[BZTCHNO],[CREATEUSER],[CREATETIME],[CLIENTBSNO])  ");
            // TOP 1 caps the insert at one row. CUSTOMERNAME comes from the outbound
            // CLIENTNAMEOLD, and WMSOP is the showname of the [user] whose gid is the outbound
            // record's createuser; that lookup must match at most one user.
            strSql.Append(" SELECT TOP 1 @WMSGID [GID],@WMSNO [WMSNO],getdate() [WMSDATE],CLIENTNAMEOLD [CUSTOMERNAME],(select showname from [user] where gid=wms_out.createuser) [WMSOP],[STOREMAN] ");
            strSql.Append(" \t\t,@USERID [MODIFIEDUSER],getdate() [MODIFIEDTIME] ");
            // The new record starts with ISLOCK 0, zero fees, and empty delete and lock stamps.
            strSql.Append("       ,0 [ISDELETE],'' [DELETEUSER],'' [DELETETIME],[TRUCKNAME],0 [ISLOCK],'' [LOCKUSER],'' [LOCKTIME] ");
            // The outbound quantities seed the new record: GOODSPACKPFSL becomes both GOODSPACK
            // and GOODSPACKSTOCK, and GOODSPFSL becomes both GOODSRKSL and GOODSSTOCK, so the new
            // record starts with everything in stock.
            strSql.Append("       ,GOODSPACKPFSL [GOODSPACK],GOODSPACKPFSL [GOODSPACKSTOCK]  ");
            strSql.Append(" \t  ,GOODSPFSL [GOODSRKSL],GOODSPFSL [GOODSSTOCK] ");
            strSql.Append(" \t  ,0 [ARFEE],0 [APFEE],[ASSOCIATEDNO] ");
            // BLNO, CONTRACTNO and CUSTNO are scalar lookups in vw_settlement by ASSOCIATEDNO.
            // Each must match at most one row, and a miss leaves the column NULL.
            strSql.Append("       ,(select mblno from vw_settlement where bsno=[ASSOCIATEDNO])[BLNO] ");
            strSql.Append("       ,0 [FREESTORAGEPERIOD] ");
            strSql.Append("       ,(select contractno from VW_Settlement where bsno=ASSOCIATEDNO) [CONTRACTNO] ");
            strSql.Append("       ,[GOODSNAME],[GOODSMODEL] ");
            strSql.Append("       ,'' [CLIENTCODEOLD],'' [CLIENTNAMEOLD],[STORAGENAME],[CHARGEUNIT] ");
            // Both billing start dates are taken from the outbound OLDCUSTFEEDATE, so the new
            // record bills from that date, and ISCHANGE is set to 1.
            strSql.Append("       ,[CORPID],OLDCUSTFEEDATE [STARTBILLINGDATE],[CUSTOMNO] ");
            strSql.Append("       ,(select custno from vw_settlement where bsno=ASSOCIATEDNO) [CUSTNO] ");
            strSql.Append("       ,[GOODSSTANDARD],GOODSPACKPFSL [GOODSPACKACTUAL] ");
            strSql.Append("       ,GOODSPFSL [GOODSRKSLACTUAL],CLIENTNAMEOLD [ARCLIENT],0 [FREESTORAGEPERIODAP],OLDCUSTFEEDATE [STARTBILLINGDATEAP],1 [ISCHANGE] ");
            strSql.Append("       ,'' [AREANAME],0 [MARKETVALUE],0 [BANKVALUE],[BZTCHNO],[CREATEUSER],[CREATETIME],'' [CLIENTBSNO] ");
            strSql.Append("   FROM [wms_out] where GID=@HEADGID");

            // The update is in the same batch, so it runs even when the insert copies nothing. The
            // batch's row count, insert plus update, decides whether step two runs. An unknown
            // head.GID affects no row in either statement, which gives 0.
            strSql.Append("   update wms_out set INGIDNEW=@WMSGID where GID=@HEADGID");
            int iResult = 0;
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbComm = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(dbComm, "@WMSGID", DbType.String, WMSGID ?? "");
            database.AddInParameter(dbComm, "@WMSNO", DbType.String, WMSNO ?? "");
            database.AddInParameter(dbComm, "@USERID", DbType.String, USERID ?? "");
            database.AddInParameter(dbComm, "@HEADGID", DbType.String, head.GID ?? "");
            // iResult holds the combined count of the batch; only its being positive matters for
            // the second step.
            iResult = database.ExecuteNonQuery(dbComm);
            //2、插入wms_in
            if (iResult > 0)
            {
                StringBuilder strSql2 = new StringBuilder();
                strSql2.Append(" insert into WMS_IN ");
                strSql2.Append(" ([GID],[ASSOCIATEDNO],[BLNO],[CONTRACTNO],[CNTRNO]  ");
                strSql2.Append(" ,[SEALNO],[BSNO],[CLIENTCODE],[CLIENTNAME],[DODATE],[STORAGECODE]  ");
                strSql2.Append(" ,[STORAGENAME]");
                strSql2.Append(" ,[AREACODE],[AREANAME],[GOODSCODE],[GOODSNAME],[GOODSTYPE] ");
                strSql2.Append(" ,[GOODSMODEL],[GOODSSTANDARD]  ");
                strSql2.Append(" ,[GOODSPACK],[CHARGEUNIT],[GOODSRKSL] ");
                strSql2.Append(" ,[GOODSSTOCK],[FREESTORAGEPERIOD],[ISLOCK],[LOCKTIME]  ");
                strSql2.Append(" ,[LOCKUSER],[ISDELETE],[DELETETIME],[DELETEUSER],[CREATEUSER],[CREATETIME],[MODIFIEDUSER]  ");
                strSql2.Append(" ,[MODIFIEDTIME],[REMARK],[GOODSPACKSTOCK],[KINDPKGS],[GOODSKGS],[CLIENTCODEOLD]  ");
                strSql2.Append(" ,[CLIENTNAMEOLD],[ARFEE],[APFEE],[CORPID],[CTNALL],[GOODSTHICKNESS],[GOODSWIDTH]  ");
                strSql2.Append(" ,[GOODSLENGTH],[GOODSSLICE],[GOODSGRADE],[STACKLOCATION]  ");
                strSql2.Append(" ,[GOODSPACKACTUAL],[GOODSRKSLACTUAL],[ISCHANGE]  ");
                strSql2.Append(" ,[MARKETVALUE],[BANKVALUE],[LINENUM])");
                // The wms_in line is selected from the wms row just inserted and is linked back to
                // it by ASSOCIATEDNO=@WMSGID, the link DelHZWMS deletes by. It gets a fresh
                // newid() GID and LINENUM 0.
                strSql2.Append(" SELECT TOP 1 newid() [GID],@WMSGID [ASSOCIATEDNO],[BLNO],[CONTRACTNO],''[CNTRNO]  ");
                strSql2.Append(" ,''[SEALNO],'WMSNO'[BSNO],''[CLIENTCODE],CUSTOMERNAME[CLIENTNAME],getdate()[DODATE],''[STORAGECODE]  ");
                strSql2.Append(" ,[STORAGENAME]  ");
                strSql2.Append(" ,'' [AREACODE],[AREANAME],''[GOODSCODE],GOODSname [GOODSNAME],''[GOODSTYPE]      ");
                strSql2.Append(" ,[GOODSMODEL],[GOODSSTANDARD]  ");
                // The quantities are bound from head as strings and converted by SQL Server to the
                // column types, so head.GOODSPACKPFSL and head.GOODSPFSL must hold text those
                // columns accept. A null becomes an empty string.
                strSql2.Append(" ,@GOODSPACKPFSL [GOODSPACK],[CHARGEUNIT],@GOODSPFSL [GOODSRKSL] ");
                strSql2.Append(" ,@GOODSPFSL [GOODSSTOCK],[FREESTORAGEPERIOD],[ISLOCK],[LOCKTIME]  ");
                strSql2.Append(" ,[LOCKUSER],[ISDELETE],[DELETETIME],[DELETEUSER],[CREATEUSER],[CREATETIME],[MODIFIEDUSER]  ");
                strSql2.Append(" ,[MODIFIEDTIME],'货权转移'[REMARK],@GOODSPACKPFSL [GOODSPACKSTOCK],''[KINDPKGS],0 [GOODSKGS],'' [CLIENTCODEOLD]  ");
                // CLIENTNAME takes the new wms row's CUSTOMERNAME, itself copied from the outbound
                // CLIENTNAMEOLD, while CLIENTNAMEOLD takes head.CUSTOMERNAME. The two names
                // therefore trade places between the outbound and inbound records.
                strSql2.Append(" ,@CUSTOMERNAME [CLIENTNAMEOLD],0 [ARFEE],0 [APFEE],[CORPID],'' [CTNALL],0[GOODSTHICKNESS],0[GOODSWIDTH]  ");
                strSql2.Append(" ,0[GOODSLENGTH],0[GOODSSLICE],''[GOODSGRADE],''[STACKLOCATION]  ");
                strSql2.Append(" ,@GOODSPACKPFSL [GOODSPACKACTUAL],@GOODSPFSL [GOODSRKSLACTUAL],[ISCHANGE]  ");
                strSql2.Append(" ,0 [MARKETVALUE],0 [BANKVALUE],0[LINENUM]   FROM [wms] where gid=@WMSGID");
                Database database2 = DatabaseFactory.CreateDatabase();
                DbCommand dbComm2 = database2.GetSqlStringCommand(strSql2.ToString());
                database2.AddInParameter(dbComm2, "@WMSGID", DbType.String, WMSGID ?? "");
                database2.AddInParameter(dbComm2, "@GOODSPACKPFSL", DbType.String, head.GOODSPACKPFSL ?? "");
                database2.AddInParameter(dbComm2, "@GOODSPFSL", DbType.String, head.GOODSPFSL ?? "");
                database2.AddInParameter(dbComm2, "@CUSTOMERNAME", DbType.String, head.CUSTOMERNAME ?? "");
                // Step two's row count is stored, but it does not change the result that follows.
                iResult = database2.ExecuteNonQuery(dbComm2);
            }
            return new Resultmb() { Success = true, Message = "生成WMS成功" };
        }


        /// <summary>
        /// Writes new dates to one wms record and then to the outbound lines drawn from it, each in
        /// its own transaction. The return value counts failed steps: 0 when both commit, 1 or 2
        /// otherwise. A failure in the first step does not stop the second.
        /// </summary>
        public static int SetNewWMSBillingDate(string WMSGID,string WMSDATE,string STARTBILLINGDATE,string STARTBILLINGDATEAP, string USERID, string USERNAME)
        {
            Database database = DatabaseFactory.CreateDatabase();

            int iResult = 0;
            #region 更新入库记录
            using (DbConnection conn = database.CreateConnection())
            {
                conn.Open();
                DbTransaction dbObject = conn.BeginTransaction();
                try
                {
                    // WMSDATE and both billing start dates are bound as strings, with null
                    // becoming empty, and SQL Server converts them to the column types. Text it
                    // cannot convert raises an error, which the catch counts as a failed step.
                    DbCommand dbComm = database.GetSqlStringCommand("UPDATE WMS SET WMSDATE=@WMSDATE,STARTBILLINGDATE=@STARTBILLINGDATE,STARTBILLINGDATEAP=@STARTBILLINGDATEAP WHERE GID=@GID ");
                    dbComm.Parameters.Clear();
                    database.AddInParameter(dbComm, "@WMSDATE", DbType.String, WMSDATE ?? "");
                    database.AddInParameter(dbComm, "@STARTBILLINGDATE", DbType.String, STARTBILLINGDATE ?? "");
                    database.AddInParameter(dbComm, "@STARTBILLINGDATEAP", DbType.String, STARTBILLINGDATEAP ?? "");
                    database.AddInParameter(dbComm, "@GID", DbType.String, WMSGID);
                    // Passing dbObject runs the command on the transaction's connection. The
                    // commit follows immediately, so the transaction spans this single statement.
                    database.ExecuteNonQuery(dbComm, dbObject);
                    dbObject.Commit();
                }
                catch
                {
                    // No rollback is issued here; the uncommitted transaction is discarded when
                    // the connection closes in finally.
                    iResult++;
                    
                }
                finally { conn.Close(); }
            }

            #endregion
            #region 更新出库单
            using (DbConnection conn = database.CreateConnection())
            {
                conn.Open();
                DbTransaction dbObject = conn.BeginTransaction();
                try
                {
                    // Every wms_out_detail line with INBSNO equal to the wms GID gets the new
                    // STARTBILLINGDATE in both OLDCUSTFEEDATE and STARTBILLINGDATE, plus the new
                    // AP date. WMSDATE is not copied to the lines.
                    DbCommand dbComm = database.GetSqlStringCommand("UPDATE WMS_OUT_DETAIL SET OLDCUSTFEEDATE=@STARTBILLINGDATE,STARTBILLINGDATE=@STARTBILLINGDATE,STARTBILLINGDATEAP=@STARTBILLINGDATEAP WHERE INBSNO=@INBSNO ");
                    dbComm.Parameters.Clear();
                    database.AddInParameter(dbComm, "@STARTBILLINGDATE", DbType.String, STARTBILLINGDATE ?? "");
                    database.AddInParameter(dbComm, "@STARTBILLINGDATEAP", DbType.String, STARTBILLINGDATEAP ?? "");
                    database.AddInParameter(dbComm, "@INBSNO", DbType.String, WMSGID);
                    database.ExecuteNonQuery(dbComm, dbObject);
                    dbObject.Commit();
                }
                catch
                {
                    iResult++;
                    
                }
                finally { conn.Close(); }
            }
            #endregion

            return iResult;
        }





        #region 生成费用
        /// <summary>
        /// Delegates to getWmsRate with the same arguments inside the caller's transaction, then
        /// splits its result on the full-width comma '，', not the ASCII comma, dropping empty
        /// pieces. For "1250.00，30", sumfee becomes "1250.00" and feedays "30", both kept as text
        /// in SetFeeresult.
        /// </summary>
        public static SetFeeresult SetFee(SqlTransaction sqlTran, string strSTARTBILLINGDATE, string strOLDCUSTFEEDATE, string strINBSNO, string strCUSTOMERNAME, decimal outnums, string strASSOCIATEDNO, int strFEETYPE, string strUserID, string strShowName, string sBillno, bool ck_jsfee,bool isKuCun)
        {
            string strResult=getWmsRate(sqlTran,strSTARTBILLINGDATE,strOLDCUSTFEEDATE,strINBSNO,strCUSTOMERNAME
                ,outnums,strASSOCIATEDNO,strFEETYPE,strUserID,strShowName,sBillno,ck_jsfee,isKuCun);
            
            string[] sArrayWMSRATE = strResult.Trim().Split(new string[] { "，" }, StringSplitOptions.RemoveEmptyEntries);

            SetFeeresult model=new SetFeeresult();
            model.sumfee = sArrayWMSRATE[0].ToString();
            model.feedays = sArrayWMSRATE[1].ToString();

            return model;
        }
        /// <summary>
        /// 批量出库时使用,
        /// </summary>
        /// <returns></returns>
        public static string getWmsRate(SqlTransaction sqlTran, string strSTARTBILLINGDATE, string strOLDCUSTFEEDATE, string strINBSNO, string strCUSTOMERNAME, decimal outnums, string strASSOCIATEDNO, int strFEETYPE, string strUserID, string strShowName, string sBillno, bool ck_jsfee,bool isKuCun)
        {
            // Prices one outbound quantity inside the caller's SqlTransaction. It first deletes
            // this ASSOCIATEDNO's charge rows for the fee type. When ck_jsfee is set, it collects
            // an optional zero-price free-period row and then rows for each wms_rate tier, walking
            // from strSTARTBILLINGDATE to strOLDCUSTFEEDATE, and inserts them, each with a sys_log
            // entry. It returns "total，days", or "-9" or "-1" after rolling back on a failed
            // write.
            string sch = "";//sql查询条件
            int iResult1 = 0;//sql方法返回值
            string strResult = "";//条件规则、生成费用
            // bll serves here only for GetDaysCount, whose counts in "day" and "month" units
            // decide every span and price. The examples below take those counts as given.
            WmsOutDetailDA bll = new WmsOutDetailDA();

            // lstModel collects every charge row. Nothing is written until all tiers are priced;
            // the rows are then inserted in list order.
            IList<WmsRateDetailEntity> lstModel = new List<WmsRateDetailEntity>();//费用明细列表（多条）
            // model is replaced by a new instance at the start of each tier, and that tier's last
            // row (its single-price row or its remainder period) is written into it. Full stepped
            // periods get their own mod objects instead.
            WmsRateDetailEntity model = new WmsRateDetailEntity();//费用
            // feedays_0 starts as the day count from the billing start to strOLDCUSTFEEDATE.
            // Later, for each tier, it holds the units remaining from the current progress date to
            // the out date.
            int feedays_0 = 0;//在免费天数之外的天数 
            // feedays keeps that first day count. It is what the method returns as days, however
            // the tiers split them.
            int feedays = 0;//出库后在仓库的实际天数
            // feedays_2 totals the day counts of the rows priced.
            int feedays_2 = 0;
            int feeday_temp = 0;
            // capprice is reloaded for each tier from CAPPRICE; zero means the price steps up
            // without a ceiling.
            decimal capprice = 0;//单价

            decimal sumfee = 0;//收费总额


            // strDateSet is the progress date, meaning the first day not yet billed. It is kept as
            // text, and each step rebuilds it with DateTime.ToString(), so it relies on
            // DateTime.Parse reading back what ToString wrote under the same culture.
            string strDateSet = strSTARTBILLINGDATE;//开始计费日期,当前进度日
            // Existing charge rows for this ASSOCIATEDNO and fee type are removed first, so
            // repricing replaces rather than adds. The delete runs even when ck_jsfee is false,
            // which then leaves no rows for that type.
            sch = "delete from wms_rate_detail where ASSOCIATEDNO = @ASSOCIATEDNO and FEETYPE=" + strFEETYPE + "";
            iResult1 = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sch, new SqlParameter[] { new SqlParameter("@ASSOCIATEDNO", strASSOCIATEDNO.Trim()) });
            // A negative count from the delete rolls back the caller's transaction and returns
            // "-9". The transaction is finished after Rollback, so the caller cannot keep writing
            // on it.
            if (iResult1 < 0)
            {
                sqlTran.Rollback();
                return (-9).ToString();
            }
            else
            {

                if (ck_jsfee)
                {
                    //如果有免费期
                    sch = "SELECT top 1 * FROM wms where GID=@INBSNO or gid in (select ASSOCIATEDNO from wms_in where gid=@INBSNO)";
                    // The wms record is found directly when strINBSNO is a wms GID, or through
                    // wms_in when strINBSNO is a wms_in GID whose ASSOCIATEDNO holds the wms GID.
                    DataSet ds1 = SqlHelper.ExecuteQueryDataset(sqlTran, System.Data.CommandType.Text, sch, new SqlParameter[] { new SqlParameter("@INBSNO", (object)strINBSNO ?? "") });
                    if (ds1 != null)
                    {
                        if (ds1.Tables[0].Rows.Count > 0)
                        {
                            // Fee type 2 reads its free period from FREESTORAGEPERIODAP instead of
                            // FREESTORAGEPERIOD. Any value other than the text "0", including the
                            // empty text read from NULL, produces the free-period row.
                            string FREESTORAGEPERIOD = ds1.Tables[0].Rows[0]["FREESTORAGEPERIOD"].ToString().Trim();
                            if (strFEETYPE == 2)
                            {
                                FREESTORAGEPERIOD = ds1.Tables[0].Rows[0]["FREESTORAGEPERIODAP"].ToString().Trim();
                            }
                            if (FREESTORAGEPERIOD != "0")
                            {

                                //生成计算式
                                WmsRateDetailEntity modelc = new WmsRateDetailEntity();
                                // The free-period row only records the span: its price and OUTFEE
                                // are 0, and its FEEGRADE of 0 sorts it before priced rows. It
                                // changes neither sumfee nor the progress date.
                                modelc.FEEPRICE = 0;
                                modelc.GOODSPFSL = outnums;
                                modelc.OUTFEE = 0;
                                modelc.FEEUNIT = ds1.Tables[0].Rows[0]["CHARGEUNIT"].ToString().Trim() + "天";
                                // The free span runs from the wms WMSDATE to the day before the
                                // wms STARTBILLINGDATE, or to strOLDCUSTFEEDATE when that is
                                // earlier. With WMSDATE on day 1, STARTBILLINGDATE on day 11 and
                                // the out date on day 30, it spans day 1 to day 10; with the out
                                // date on day 6, it spans day 1 to day 6. For both fee types, the
                                // end comes from STARTBILLINGDATE.
                                modelc.STARTBILLINGDATE = DateTime.Parse(ds1.Tables[0].Rows[0]["WMSDATE"].ToString().Trim());//入库当天开始计费
                                DateTime dtend = DateTime.Parse(ds1.Tables[0].Rows[0]["STARTBILLINGDATE"].ToString().Trim());//免费期最后一天
                                DateTime dtwf = dtend.AddDays(-1);//免费期前一天
                                if (DateTime.Parse(strOLDCUSTFEEDATE) < dtwf)
                                {
                                    dtwf = DateTime.Parse(strOLDCUSTFEEDATE);
                                }
                                modelc.ENDBILLINGDATE = dtwf;//结束计费日期
                                // FEESCALE holds GetDaysCount's day count over that span, passed
                                // through ToString and int.Parse.
                                modelc.FEESCALE = int.Parse(bll.GetDaysCount("day", modelc.STARTBILLINGDATE.ToString().Trim(), dtwf.ToString().Trim()).ToString());//免费期内天数
                                modelc.FEEGRADE = 0;
                                modelc.REMARK = "";
                                modelc.CREATEUSER = strUserID;
                                modelc.MODIFIEDUSER = strUserID;
                                modelc.ASSOCIATEDNO = strASSOCIATEDNO;
                                modelc.CUSTOMERNAME = strCUSTOMERNAME;
                                modelc.FEETYPE = strFEETYPE;
                                lstModel.Add(modelc);

                            }
                        }
                    }
                    // Counts days from the billing start to the out date. At zero or less nothing
                    // is billable and all totals stay 0, but a free-period row already in lstModel
                    // is still written.
                    feedays_0 = bll.GetDaysCount("day", strSTARTBILLINGDATE, strOLDCUSTFEEDATE.Trim());
                    if (feedays_0 > 0)
                    {
                        feedays = feedays_0;
                        #region 查出该票的收费标准

                        #region 费用计算
                        // Tiers come from wms_rate rows whose BSNO is the wms GID, found directly
                        // or through wms_in, for this fee type, ascending by FEEGRADE.
                        // ENDBILLINGDATE is converted with style 20 into ten-character yyyy-mm-dd
                        // text, which DateTime.Parse can read.
                        sch = "SELECT GID,FEEGRADE,FEETYPE,FEESCALE,FEEPRICE,ADDPRICE,FEEUNIT,convert(char(10),ENDBILLINGDATE,20) AS ENDBILLINGDATE,REMARK,CREATEUSER,CREATETIME,BSNO,CAPPRICE FROM wms_rate where (BSNO=@INBSNO or BSNO in (select ASSOCIATEDNO from wms_in where gid=@INBSNO)) and FEETYPE=" + strFEETYPE + " order by FEEGRADE ";
                        DataSet ds = SqlHelper.ExecuteQueryDataset(sqlTran, System.Data.CommandType.Text, sch, new SqlParameter[] { new SqlParameter("@INBSNO", (object)strINBSNO ?? "") });
                        if (ds != null)
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                int feeday_fea = 0;//为标准
                                decimal feeprice_fea = 0;//为标准
                                decimal feeaddprice_fea = 0;//为标准
                                // tempNM numbers the rows written, starting at 1, and becomes each
                                // row's FEEGRADE. A tier that splits into several periods
                                // therefore uses several consecutive numbers.
                                int tempNM = 1;
                                for (int r = 0; r < ds.Tables[0].Rows.Count; r++)
                                {
                                    #region 计算式
                                    // With isKuCun set, tiers whose ENDBILLINGDATE is earlier than
                                    // the original billing start are skipped. The test uses
                                    // strSTARTBILLINGDATE, not the moving progress date.
                                    if (isKuCun)
                                    {
                                        if (DateTime.Parse(strSTARTBILLINGDATE) > DateTime.Parse(ds.Tables[0].Rows[r]["ENDBILLINGDATE"].ToString()))
                                        {
                                            continue;
                                        }
                                    }


                                    model = new WmsRateDetailEntity();
                                    // FEESCALE is the tier length in counting units, FEEPRICE the
                                    // charge per unit of quantity per day, ADDPRICE the step added
                                    // after each full tier length, and CAPPRICE the ceiling for
                                    // that stepping. Each must parse, so a NULL column, read as
                                    // empty text, throws.
                                    feeday_fea = int.Parse(ds.Tables[0].Rows[r]["FEESCALE"].ToString());
                                    feeprice_fea = decimal.Parse(ds.Tables[0].Rows[r]["FEEPRICE"].ToString());
                                    feeaddprice_fea = decimal.Parse(ds.Tables[0].Rows[r]["ADDPRICE"].ToString());
                                    capprice = decimal.Parse(ds.Tables[0].Rows[r]["CAPPRICE"].ToString());
                                    string feeUnit = ds.Tables[0].Rows[r]["FEEUNIT"].ToString();//以什么为单位
                                    string theendDay = ds.Tables[0].Rows[r]["ENDBILLINGDATE"].ToString();//计费截止日
                                    string countUnit = "day";//计费单位默认为day
                                    #region 计费单位
                                    // A FEEUNIT containing "月" switches the counting unit to
                                    // month, so tier lengths and remaining counts become
                                    // GetDaysCount months. The charge itself is still multiplied
                                    // by actual days.
                                    if (feeUnit.IndexOf("月") > -1)
                                    {
                                        countUnit = "month";
                                    }
                                    #endregion
                                    // Units remaining from the progress date to the out date. This
                                    // count decides which of the three cases below applies to the
                                    // tier.
                                    feedays_0 = bll.GetDaysCount(countUnit, strDateSet, strOLDCUSTFEEDATE.Trim());

                                    // Case one: more units remain than one tier length.
                                    // feeday_temp then measures from the progress date to this
                                    // tier's ENDBILLINGDATE.
                                    if (feedays_0 > feeday_fea)
                                    {
                                        feeday_temp = bll.GetDaysCount(countUnit, strDateSet, theendDay.Trim());
                                        // Sub-case where the tier's end date lies beyond one tier
                                        // length. day1 is the day count billed per period, and
                                        // day2 is the span that is cut into periods.
                                        if (feeday_temp > feeday_fea)
                                        {
                                            #region 分段计算
                                            int day1 = 0;
                                            int day2 = 0;

                                            #region 计算天数不满一个区间时单间天数和剩余天数
                                            // Out date past the tier end: day1 is FEESCALE and
                                            // day2 the units up to the tier end. On the last tier,
                                            // day2 grows to all remaining units, and without
                                            // ADDPRICE day1 does too, with the tier ending on the
                                            // out date. Example, not the last tier: FEESCALE 10,
                                            // FEEPRICE 1, ADDPRICE 0.5, 30 units to the tier end
                                            // and 45 remaining give three 10-day periods at 1, 1.5
                                            // and 2. The next tier then starts 30 days on.
                                            if (feedays_0 > feeday_temp)//如果出库日期超过本级的最大日期
                                            {
                                                day1 = feeday_fea;
                                                day2 = feeday_temp;
                                                if (r + 1 == ds.Tables[0].Rows.Count)
                                                {
                                                    if (feeaddprice_fea <= 0)
                                                    {
                                                        day1 = feedays_0;
                                                        theendDay = strOLDCUSTFEEDATE;
                                                    }
                                                    day2 = feedays_0;
                                                }
                                            }
                                            else
                                            {
                                                // Out date within the tier end: day1 and day2 are
                                                // the remaining units, except that with ADDPRICE
                                                // day1 stays one tier length per period. The tier's
                                                // end date is replaced by the out date.
                                                day1 = feedays_0;
                                                day2 = feedays_0;
                                                if (feeaddprice_fea > 0)
                                                {
                                                    day1 = feeday_fea;
                                                }
                                                theendDay = strOLDCUSTFEEDATE;
                                            }
                                            #endregion
                                            #region 按天计算
                                            // Stepped pricing cuts day2 into countN full periods
                                            // of FEESCALE and a remainder of countM. Example:
                                            // FEESCALE 10, FEEPRICE 2, ADDPRICE 1, no cap, outnums
                                            // 3 and 25 units left within the tier give day1 10,
                                            // day2 25, countN 2 and countM 5. The periods bill 10
                                            // days at 2 (60), 10 at 3 (90) and 5 at 4 (60), 210 in
                                            // all.
                                            if (feeaddprice_fea > 0)
                                            {
                                                #region 按区间计算
                                                int countN = day2 / feeday_fea;
                                                int countM = day2 % feeday_fea;
                                                decimal curPrice = feeprice_fea;


                                                DateTime start;//开始日期
                                                DateTime end;//结束日期
                                                int allcountday;//区间天数
                                                string Unit = feeUnit;//计量单位为月的处理


                                                for (int i = 0; i < countN; i++)
                                                {
                                                    start = DateTime.Parse(strDateSet);//当前进度日
                                                    // A daily period ends FEESCALE-1 days after its
                                                    // start, so consecutive periods are contiguous and
                                                    // each includes both its first and last day.
                                                    end = start.AddDays(feeday_fea - 1);
                                                    allcountday = day1;
                                                    Unit = feeUnit;
                                                    if (feeUnit.IndexOf("月") > -1)
                                                    {
                                                        // A monthly period ends the day before
                                                        // start.AddMonths(FEESCALE). If that passes the tier
                                                        // end, it is clipped to the out date on the last
                                                        // tier when the out date is earlier still, and
                                                        // otherwise to the tier end. Its day count is
                                                        // recomputed with GetDaysCount, and its unit label
                                                        // becomes the first character of FEEUNIT followed by
                                                        // "天".
                                                        DateTime dt3 = start.AddMonths(feeday_fea);
                                                        end = dt3.AddDays(-1);//区间为一个月
                                                        if (end > DateTime.Parse(theendDay))
                                                        {
                                                            if (r + 1 == ds.Tables[0].Rows.Count && end > DateTime.Parse(strOLDCUSTFEEDATE))
                                                            {
                                                                end = DateTime.Parse(strOLDCUSTFEEDATE);
                                                            }
                                                            else
                                                            {
                                                                end = DateTime.Parse(theendDay);
                                                            }
                                                        }
                                                        Unit = feeUnit.Trim().Substring(0, 1) + "天";
                                                        allcountday = bll.GetDaysCount("day", start.ToString().Trim(), end.ToString().Trim());
                                                    }
                                                    // Each period adds quantity × price × days to sumfee
                                                    // and gets its own row carrying the price used for
                                                    // it.
                                                    sumfee += outnums * curPrice * allcountday;//总金额
                                                    feedays_2 += allcountday;
                                                    WmsRateDetailEntity mod = new WmsRateDetailEntity();
                                                    mod.FEEPRICE = curPrice;
                                                    mod.GOODSPFSL = outnums;
                                                    mod.FEESCALE = allcountday;
                                                    mod.OUTFEE = outnums * curPrice * allcountday;
                                                    mod.FEEUNIT = Unit;
                                                    mod.STARTBILLINGDATE = DateTime.Parse(strDateSet);
                                                    mod.ENDBILLINGDATE = end;
                                                    mod.FEEGRADE = tempNM;
                                                    mod.REMARK = "";
                                                    mod.CREATEUSER = strUserID;
                                                    mod.MODIFIEDUSER = strUserID;
                                                    mod.ASSOCIATEDNO = strASSOCIATEDNO;
                                                    mod.CUSTOMERNAME = strCUSTOMERNAME;
                                                    mod.FEETYPE = strFEETYPE;
                                                    lstModel.Add(mod);//添加到列表
                                                    tempNM += 1;//存储过程的计数
                                                    // After each full period the price rises by ADDPRICE
                                                    // while it is below a non-zero CAPPRICE, and is set
                                                    // to CAPPRICE once it reaches it. With FEEPRICE 1,
                                                    // ADDPRICE 0.5 and CAPPRICE 2, successive periods
                                                    // bill at 1, 1.5, 2, 2. With CAPPRICE 0 the price
                                                    // keeps rising.
                                                    if (capprice != 0)
                                                    {
                                                        if (curPrice < capprice)
                                                        {
                                                            curPrice = curPrice + feeaddprice_fea;
                                                        }
                                                        else
                                                        {
                                                            curPrice = capprice;
                                                        }

                                                    }
                                                    else
                                                    {
                                                        curPrice = curPrice + feeaddprice_fea;
                                                    }

                                                    // The progress date moves to the day after this
                                                    // period's end, so the next period, or the next
                                                    // tier, starts there.
                                                    strDateSet = mod.ENDBILLINGDATE.AddDays(1).ToString();//上一费级日期后加一天，循环赋值给下一级


                                                }
                                                // The remainder period, if any, bills countM days at
                                                // the price reached after the full periods and is
                                                // written into the tier's own model object.
                                                if (countM > 0)
                                                {
                                                    start = DateTime.Parse(strDateSet);
                                                    end = start.AddDays(countM - 1);
                                                    allcountday = countM;
                                                    Unit = feeUnit;
                                                    if (feeUnit.IndexOf("月") > -1)
                                                    {
                                                        // For monthly units the remainder also runs by
                                                        // calendar months, countM of them, and is clipped to
                                                        // the tier end or the out date in the same way as a
                                                        // full period.
                                                        DateTime dt3 = start.AddMonths(countM);
                                                        end = dt3.AddDays(-1);//区间为一个月
                                                        if (end > DateTime.Parse(theendDay))
                                                        {
                                                            if (r + 1 == ds.Tables[0].Rows.Count && end > DateTime.Parse(strOLDCUSTFEEDATE))
                                                            {
                                                                end = DateTime.Parse(strOLDCUSTFEEDATE);
                                                            }
                                                            else
                                                            {
                                                                end = DateTime.Parse(theendDay);
                                                            }
                                                        }
                                                        Unit = feeUnit.Trim().Substring(0, 1) + "天";
                                                        allcountday = bll.GetDaysCount("day", start.ToString().Trim(), end.ToString().Trim());
                                                    }

                                                    sumfee += outnums * curPrice * allcountday;//总金额
                                                    feedays_2 += allcountday;

                                                    model.FEEPRICE = curPrice;
                                                    model.GOODSPFSL = outnums;
                                                    model.FEESCALE = allcountday;
                                                    model.OUTFEE = outnums * curPrice * allcountday;
                                                    model.FEEUNIT = Unit;
                                                    model.STARTBILLINGDATE = DateTime.Parse(strDateSet);
                                                    model.ENDBILLINGDATE = end;
                                                    model.FEEGRADE = tempNM;
                                                    model.REMARK = "";
                                                    model.CREATEUSER = strUserID;
                                                    model.MODIFIEDUSER = strUserID;
                                                    model.ASSOCIATEDNO = strASSOCIATEDNO;
                                                    model.CUSTOMERNAME = strCUSTOMERNAME;
                                                    model.FEETYPE = strFEETYPE;
                                                    lstModel.Add(model);
                                                    tempNM += 1;//存储过程的计数
                                                    strDateSet = model.ENDBILLINGDATE.AddDays(1).ToString();//上一费级日期后加一天，循环赋值给下一级
                                                }

                                                #endregion


                                            }
                                            else
                                            {
                                                // Without ADDPRICE the tier becomes one row from the
                                                // progress date to the tier end, priced at FEEPRICE
                                                // for day1 days, or for GetDaysCount's actual days
                                                // when monthly. Example: 25 units left within a tier
                                                // of FEESCALE 10 with FEEPRICE 2 and outnums 3 give
                                                // one 25-day row of 150.
                                                DateTime start = DateTime.Parse(strDateSet);
                                                DateTime end = DateTime.Parse(theendDay);
                                                int allcountday = day1;
                                                string Unit = feeUnit;
                                                if (feeUnit.IndexOf("月") > -1)
                                                {
                                                    Unit = feeUnit.Trim().Substring(0, 1) + "天";
                                                    allcountday = bll.GetDaysCount("day", start.ToString().Trim(), end.ToString().Trim());
                                                }
                                                sumfee += outnums * feeprice_fea * allcountday;//总金额
                                                feedays_2 += allcountday;
                                                model.FEEPRICE = feeprice_fea;
                                                model.GOODSPFSL = outnums;
                                                model.FEESCALE = allcountday;
                                                model.OUTFEE = outnums * feeprice_fea * allcountday;
                                                model.FEEUNIT = Unit;
                                                model.STARTBILLINGDATE = DateTime.Parse(strDateSet);
                                                model.ENDBILLINGDATE = DateTime.Parse(theendDay);
                                                model.FEEGRADE = tempNM;
                                                model.REMARK = "";
                                                model.CREATEUSER = strUserID;
                                                model.MODIFIEDUSER = strUserID;
                                                model.ASSOCIATEDNO = strASSOCIATEDNO;
                                                model.CUSTOMERNAME = strCUSTOMERNAME;
                                                model.FEETYPE = strFEETYPE;
                                                lstModel.Add(model);
                                                tempNM += 1;//存储过程的计数
                                                // The next tier starts the day after this tier's end
                                                // date, or after the out date when that replaced it.
                                                strDateSet = DateTime.Parse(theendDay).AddDays(1).ToString();//上一费级日期后加一天，循环赋值给下一级
                                            }

                                            #endregion
                                            // When the out date was within this tier's end date,
                                            // billing is complete and later tiers are not visited.
                                            if (feedays_0 <= feeday_temp)
                                            {
                                                break;
                                            }
                                            #endregion
                                        }
                                        else
                                        {
                                            #region 分段计算
                                            // Sub-case where the tier's end date is at most one
                                            // tier length away. The span is limited to the units
                                            // up to that end date, and on the last tier it extends
                                            // to the out date, as in the other sub-case.
                                            int day1 = 0;
                                            int day2 = 0;

                                            #region 计算天数不满一个区间时单间天数和剩余天数
                                            if (feedays_0 > feeday_temp)//如果出库日期超过本级的最大日期
                                            {
                                                day1 = feeday_temp;
                                                day2 = feeday_temp;
                                                if (r + 1 == ds.Tables[0].Rows.Count)
                                                {
                                                    if (feeaddprice_fea <= 0)
                                                    {
                                                        day1 = feedays_0;
                                                        theendDay = strOLDCUSTFEEDATE;
                                                    }
                                                    day2 = feedays_0;
                                                }
                                            }
                                            else
                                            {
                                                day1 = feedays_0;
                                                theendDay = strOLDCUSTFEEDATE;
                                            }

                                            #endregion
                                            #region 按天计算
                                            if (feeaddprice_fea > 0)
                                            {
                                                #region 按区间计算
                                                // Stepping works as in the sub-case before: full
                                                // periods of FEESCALE at a rising price, then a
                                                // remainder period of countM units.
                                                int countN = day2 / feeday_fea;
                                                int countM = day2 % feeday_fea;
                                                decimal curPrice = feeprice_fea;


                                                DateTime start;//开始日期
                                                DateTime end;//结束日期
                                                int allcountday;//区间天数
                                                string Unit = feeUnit;//计量单位为月的处理


                                                for (int i = 0; i < countN; i++)
                                                {
                                                    start = DateTime.Parse(strDateSet);//当前进度日
                                                    end = start.AddDays(feeday_fea - 1);
                                                    allcountday = day1;
                                                    Unit = feeUnit;
                                                    if (feeUnit.IndexOf("月") > -1)
                                                    {
                                                        DateTime dt3 = start.AddMonths(feeday_fea);
                                                        end = dt3.AddDays(-1);//区间为一个月
                                                        // In this sub-case a monthly period is clipped only
                                                        // to the out date, not to the tier end date.
                                                        if (end > DateTime.Parse(strOLDCUSTFEEDATE))
                                                        {
                                                            end = DateTime.Parse(strOLDCUSTFEEDATE);
                                                        }
                                                        Unit = feeUnit.Trim().Substring(0, 1) + "天";
                                                        allcountday = bll.GetDaysCount("day", start.ToString().Trim(), end.ToString().Trim());
                                                    }
                                                    sumfee += outnums * curPrice * allcountday;//总金额
                                                    feedays_2 += allcountday;
                                                    WmsRateDetailEntity mod = new WmsRateDetailEntity();
                                                    mod.FEEPRICE = curPrice;
                                                    mod.GOODSPFSL = outnums;
                                                    mod.FEESCALE = allcountday;
                                                    mod.OUTFEE = outnums * curPrice * allcountday;
                                                    mod.FEEUNIT = Unit;
                                                    mod.STARTBILLINGDATE = DateTime.Parse(strDateSet);
                                                    mod.ENDBILLINGDATE = end;
                                                    mod.FEEGRADE = tempNM;
                                                    mod.REMARK = "";
                                                    mod.CREATEUSER = strUserID;
                                                    mod.MODIFIEDUSER = strUserID;
                                                    mod.ASSOCIATEDNO = strASSOCIATEDNO;
                                                    mod.CUSTOMERNAME = strCUSTOMERNAME;
                                                    mod.FEETYPE = strFEETYPE;
                                                    lstModel.Add(mod);//添加到列表
                                                    tempNM += 1;//存储过程的计数


                                                    if (capprice != 0)
                                                    {
                                                        if (curPrice < capprice)
                                                        {
                                                            curPrice = curPrice + feeaddprice_fea;
                                                        }
                                                        else
                                                        {
                                                            curPrice = capprice;
                                                        }

                                                    }
                                                    else
                                                    {
                                                        curPrice = curPrice + feeaddprice_fea;
                                                    }

                                                    strDateSet = mod.ENDBILLINGDATE.AddDays(1).ToString();//上一费级日期后加一天，循环赋值给下一级
                                                }
                                                // Remainder period for this sub-case: countM days,
                                                // or countM calendar months clipped to the out date,
                                                // at the price reached after the full periods.
                                                if (countM > 0)
                                                {
                                                    start = DateTime.Parse(strDateSet);
                                                    end = start.AddDays(countM - 1);
                                                    allcountday = countM;
                                                    Unit = feeUnit;
                                                    if (feeUnit.IndexOf("月") > -1)
                                                    {
                                                        DateTime dt3 = start.AddMonths(countM);
                                                        end = dt3.AddDays(-1);//区间为一个月
                                                        if (end > DateTime.Parse(strOLDCUSTFEEDATE))
                                                        {
                                                            end = DateTime.Parse(strOLDCUSTFEEDATE);
                                                        }
                                                        Unit = feeUnit.Trim().Substring(0, 1) + "天";
                                                        allcountday = bll.GetDaysCount("day", start.ToString().Trim(), end.ToString().Trim());
                                                    }

                                                    sumfee += outnums * curPrice * allcountday;//总金额
                                                    feedays_2 += allcountday;

                                                    model.FEEPRICE = curPrice;
                                                    model.GOODSPFSL = outnums;
                                                    model.FEESCALE = allcountday;
                                                    model.OUTFEE = outnums * curPrice * allcountday;
                                                    model.FEEUNIT = Unit;
                                                    model.STARTBILLINGDATE = DateTime.Parse(strDateSet);
                                                    model.ENDBILLINGDATE = end;
                                                    model.FEEGRADE = tempNM;
                                                    model.REMARK = "";
                                                    model.CREATEUSER = strUserID;
                                                    model.MODIFIEDUSER = strUserID;
                                                    model.ASSOCIATEDNO = strASSOCIATEDNO;
                                                    model.CUSTOMERNAME = strCUSTOMERNAME;
                                                    model.FEETYPE = strFEETYPE;
                                                    lstModel.Add(model);
                                                    tempNM += 1;//存储过程的计数
                                                    strDateSet = model.ENDBILLINGDATE.AddDays(1).ToString();//上一费级日期后加一天，循环赋值给下一级
                                                }

                                                #endregion


                                            }
                                            else
                                            {
                                                // Without ADDPRICE this sub-case also writes one
                                                // row, from the progress date to the tier end, or to
                                                // the out date when that replaced it.
                                                DateTime start = DateTime.Parse(strDateSet);
                                                DateTime end = DateTime.Parse(theendDay);
                                                int allcountday = day1;
                                                string Unit = feeUnit;
                                                if (feeUnit.IndexOf("月") > -1)
                                                {
                                                    Unit = feeUnit.Trim().Substring(0, 1) + "天";
                                                    allcountday = bll.GetDaysCount("day", start.ToString().Trim(), end.ToString().Trim());
                                                }
                                                sumfee += outnums * feeprice_fea * allcountday;//总金额
                                                feedays_2 += allcountday;
                                                model.FEEPRICE = feeprice_fea;
                                                model.GOODSPFSL = outnums;
                                                model.FEESCALE = allcountday;
                                                model.OUTFEE = outnums * feeprice_fea * allcountday;
                                                model.FEEUNIT = Unit;
                                                model.STARTBILLINGDATE = DateTime.Parse(strDateSet);
                                                model.ENDBILLINGDATE = DateTime.Parse(theendDay);
                                                model.FEEGRADE = tempNM;
                                                model.REMARK = "";
                                                model.CREATEUSER = strUserID;
                                                model.MODIFIEDUSER = strUserID;
                                                model.ASSOCIATEDNO = strASSOCIATEDNO;
                                                model.CUSTOMERNAME = strCUSTOMERNAME;
                                                model.FEETYPE = strFEETYPE;
                                                lstModel.Add(model);
                                                tempNM += 1;//存储过程的计数
                                                strDateSet = DateTime.Parse(theendDay).AddDays(1).ToString();//上一费级日期后加一天，循环赋值给下一级
                                            }

                                            #endregion
                                            if (feedays_0 <= feeday_temp)
                                            {
                                                break;
                                            }
                                            #endregion
                                        }
                                    }
                                    else
                                    {
                                        //出库日期在本费级之内
                                        DateTime start = DateTime.Parse(strDateSet);
                                        // Case three: the remaining units fit within one tier
                                        // length, so one row runs from the progress date to the
                                        // out date at FEEPRICE, and the loop ends. Example: 7 days
                                        // left, FEESCALE 10, FEEPRICE 1.5 and outnums 2 give one
                                        // 7-day row of 21.
                                        DateTime end = DateTime.Parse(strOLDCUSTFEEDATE);
                                        int allcountday = feedays_0;
                                        string Unit = feeUnit;
                                        if (feeUnit.IndexOf("月") > -1)
                                        {
                                            Unit = feeUnit.Trim().Substring(0, 1) + "天";
                                            allcountday = bll.GetDaysCount("day", start.ToString().Trim(), end.ToString().Trim());
                                        }
                                        sumfee += outnums * feeprice_fea * allcountday;//总金额
                                        feedays_2 += allcountday;
                                        model.FEEPRICE = feeprice_fea;
                                        model.GOODSPFSL = outnums;
                                        model.FEESCALE = allcountday;
                                        model.OUTFEE = outnums * feeprice_fea * allcountday;
                                        model.FEEUNIT = Unit;
                                        model.STARTBILLINGDATE = DateTime.Parse(strDateSet);
                                        model.ENDBILLINGDATE = DateTime.Parse(strOLDCUSTFEEDATE);
                                        model.FEEGRADE = tempNM;
                                        model.REMARK = "";
                                        model.CREATEUSER = strUserID;
                                        model.MODIFIEDUSER = strUserID;
                                        model.ASSOCIATEDNO = strASSOCIATEDNO;
                                        model.CUSTOMERNAME = strCUSTOMERNAME;
                                        model.FEETYPE = strFEETYPE;
                                        lstModel.Add(model);
                                        tempNM += 1;//存储过程的计数
                                        strDateSet = DateTime.Parse(strOLDCUSTFEEDATE).AddDays(1).ToString();//上一费级日期后加一天，循环赋值给下一级
                                        // Once the out date is covered, the break keeps later
                                        // tiers from being priced.
                                        break;
                                    }
                                    #endregion

                                }
                            }
                            else
                            {
                                // No tier exists for this BSNO and fee type, so the totals are
                                // zero; a free-period row already collected is still inserted
                                // below.
                                feedays = 0;
                                feedays_0 = 0;
                                sumfee = 0;
                            }
                        }
                        else
                        {
                            feedays = 0;
                            feedays_0 = 0;
                            sumfee = 0;
                        }
                        #endregion
                        #endregion
                    }
                    else
                    {
                        feedays = 0;
                        feedays_0 = 0;
                        sumfee = 0;
                    }




                    #region 将费用循环写入费用表
                    // Each collected row is inserted within sqlTran, followed by a sys_log entry
                    // naming strShowName and sBillno. An insert that does not report exactly one
                    // affected row rolls the whole transaction back, and the method returns "-1".
                    if (lstModel != null)
                    {
                        if (lstModel.Count > 0)
                        {
                            foreach (WmsRateDetailEntity dr in lstModel)
                            {
                                // The insert sets no WMSOUTGID. The rows are tied to the outbound
                                // line only through ASSOCIATEDNO, which is also the key the
                                // opening delete uses.
                                sch = "insert into wms_rate_detail(GID,FEEPRICE,GOODSPFSL,OUTFEE,REMARK,CREATEUSER,CREATETIME,ASSOCIATEDNO,CUSTOMERNAME,FEETYPE,FEEGRADE,STARTBILLINGDATE,ENDBILLINGDATE,FEESCALE,FEEUNIT,MODIFIEDUSER) values(newid(),@FEEPRICE,@GOODSPFSL,@OUTFEE,@REMARK,@CREATEUSER,getdate(),@ASSOCIATEDNO,@CUSTOMERNAME,@FEETYPE,@FEEGRADE,@STARTBILLINGDATE,@ENDBILLINGDATE,@FEESCALE,@FEEUNIT,@MODIFIEDUSER)";
                                SqlParameter[] insertParms = new SqlParameter[] {
                                    new SqlParameter("@FEEPRICE", (object)dr.FEEPRICE),
                                    new SqlParameter("@GOODSPFSL", (object)dr.GOODSPFSL),
                                    new SqlParameter("@OUTFEE", (object)dr.OUTFEE),
                                    new SqlParameter("@REMARK", (object)dr.REMARK ?? ""),
                                    new SqlParameter("@CREATEUSER", (object)dr.CREATEUSER ?? ""),
                                    new SqlParameter("@ASSOCIATEDNO", (object)dr.ASSOCIATEDNO ?? ""),
                                    new SqlParameter("@CUSTOMERNAME", (object)dr.CUSTOMERNAME ?? ""),
                                    new SqlParameter("@FEETYPE", (object)dr.FEETYPE),
                                    new SqlParameter("@FEEGRADE", (object)dr.FEEGRADE),
                                    new SqlParameter("@STARTBILLINGDATE", (object)dr.STARTBILLINGDATE),
                                    new SqlParameter("@ENDBILLINGDATE", (object)dr.ENDBILLINGDATE),
                                    new SqlParameter("@FEESCALE", (object)dr.FEESCALE),
                                    new SqlParameter("@FEEUNIT", (object)dr.FEEUNIT ?? ""),
                                    new SqlParameter("@MODIFIEDUSER", (object)dr.MODIFIEDUSER ?? "")
                                };
                                iResult1 = SqlHelper.ExecuteNonQuery(sqlTran, System.Data.CommandType.Text, sch, insertParms);
                                if (iResult1 != 1)
                                {
                                    sqlTran.Rollback();
                                    return (-1).ToString();
                                }
                                sch = "insert into sys_log(NAME,LOGTYPE,LOGCONTENT,CREATEUSER) values('添加出库明细的费率明细信息','INSERT 插入操作',@LOGCONTENT,@CREATEUSER)";
                                SqlParameter[] logParms = new SqlParameter[] {
                                    new SqlParameter("@LOGCONTENT", strShowName + " 添加 费率明细信息 出库单号：" + sBillno.Trim()),
                                    new SqlParameter("@CREATEUSER", dr.MODIFIEDUSER.ToString())
                                };
                                // The log insert must also report exactly one row; otherwise the
                                // rows already inserted in this call are rolled back together with
                                // everything else in sqlTran.
                                iResult1 = SqlHelper.ExecuteNonQuery(sqlTran, CommandType.Text, sch, logParms);
                                if (iResult1 != 1)
                                {
                                    sqlTran.Rollback();
                                    return (-1).ToString();
                                }
                            }
                        }
                    }
                    #endregion
                }
                else
                {
                    // ck_jsfee is false: nothing is priced or inserted. Since the delete has
                    // already run, this fee type's charge rows for ASSOCIATEDNO are now gone.
                    lstModel = null;
                    feedays = 0;
                    feedays_0 = 0;
                    sumfee = 0;
                }

                // Joins the total and the first day count with the full-width comma that SetFee
                // splits on. decimal.ToString uses the current culture, so the total's decimal
                // separator follows it.
                strResult = sumfee.ToString() + "，" + feedays.ToString();
                return strResult;
            }
        }
        #endregion
        /// <summary>
        /// 获得明细列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<WMSDetailmb> GetDetailList(string strCondition, string sort)
        {
            // Reads the VW_WMS_DETAIL view with a CNTRNO column added by dbo.F_WMS_CNTRNO for each
            // row's gid. Conditions may qualify view columns with the alias v, and without a sort
            // rows come back by v.MODIFIEDTIME.
            StringBuilder strSql = new StringBuilder();

            strSql.Append(" select dbo.F_WMS_CNTRNO(v.gid) CNTRNO, v.* from VW_WMS_DETAIL V ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition.Replace("~", ""));
            }

            string strSort = DatasetSort.Getsortstring(sort);

            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            else
            {
                strSql.Append(" order by v.MODIFIEDTIME ");
            }

            return SetDetailData(strSql);
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<WMSDetailmb> SetDetailData(StringBuilder strSql)
        {
            // The _OUT fields come from view columns carrying that suffix, kept apart from inbound
            // columns with the same base name, such as ARFEE and ARFEE_OUT.
            List<WMSDetailmb> list = new List<WMSDetailmb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {

                    WMSDetailmb model = new WMSDetailmb();

                    model.NID = Convert.ToString(reader["NID"]);
                    model.BLNO = Convert.ToString(reader["BLNO"]);
                    model.CUSTOMNO = Convert.ToString(reader["CUSTOMNO"]);
                    model.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    model.STORAGENAME = Convert.ToString(reader["STORAGENAME"]);
                    model.GOODSNAME = Convert.ToString(reader["GOODSNAME"]);
                    model.GOODSSTANDARD = Convert.ToString(reader["GOODSSTANDARD"]);
                    model.GOODSMODEL = Convert.ToString(reader["GOODSMODEL"]);
                    model.WMSNO = Convert.ToString(reader["WMSNO"]);
                    model.OUTBSNO_OUT = Convert.ToString(reader["OUTBSNO_OUT"]);
                    model.BSNO_OUT = Convert.ToString(reader["BSNO_OUT"]);
                    model.WMSDATE = Convert.ToString(reader["WMSDATE"]);
                    model.DODATE_OUT = Convert.ToString(reader["DODATE_OUT"]);
                    model.GOODSRKSL = Convert.ToString(reader["GOODSRKSL"]);
                    model.GOODSRKSLACTUAL = Convert.ToString(reader["GOODSRKSLACTUAL"]);
                    model.GOODSPFSL_OUT = Convert.ToString(reader["GOODSPFSL_OUT"]);
                    model.GOODSSTOCK = Convert.ToString(reader["GOODSSTOCK"]);
                    model.CHARGEUNIT = Convert.ToString(reader["CHARGEUNIT"]);
                    model.GOODSOUTFEE_OUT = Convert.ToString(reader["GOODSOUTFEE_OUT"]);
                    model.GOODSOUTFEEAP_OUT = Convert.ToString(reader["GOODSOUTFEEAP_OUT"]);
                    model.ARFEE = Convert.ToString(reader["ARFEE"]);
                    model.APFEE = Convert.ToString(reader["APFEE"]);
                    model.ARFEE_OUT = Convert.ToString(reader["ARFEE_OUT"]);
                    model.APFEE_OUT = Convert.ToString(reader["APFEE_OUT"]);
                    model.FREESTORAGEPERIOD = Convert.ToString(reader["FREESTORAGEPERIOD"]);
                    model.CONTRACTNO = Convert.ToString(reader["CONTRACTNO"]);
                    model.GOODSPACK = Convert.ToString(reader["GOODSPACK"]);
                    model.TRUCKNO_OUT = Convert.ToString(reader["TRUCKNO_OUT"]);
                    model.REMARK_OUT = Convert.ToString(reader["REMARK_OUT"]);
                    model.MODIFIEDUSER = Convert.ToString(reader["MODIFIEDUSER"]);
                    model.MODIFIEDTIME = Convert.ToString(reader["MODIFIEDTIME"]);
                    model.CREATEUSER_OUT = Convert.ToString(reader["CREATEUSER_OUT"]);
                    model.CREATETIME_OUT = Convert.ToString(reader["CREATETIME_OUT"]);
                    model.CNTRNO = Convert.ToString(reader["CNTRNO"]);

                    list.Add(model);
                }

                reader.Close();

            }
            return list;

        }





		/// <summary>
		/// 获得明细列表
		/// </summary>
		/// <param name="strCondition"></param>
		/// <returns></returns>
		public static List<WMSImportDetailmb> GetDetailList_Import(string strCondition, string sort)
		{
			// Extends the import detail view with import_main, joined where its contractno equals
			// the view's ASSOCIATEDNO, and with import_cargo, joined on cargo_gid. Both are left
			// joins, so a detail row without a match still appears, with NULL in those columns,
			// which the mapper turns into empty strings.
			StringBuilder strSql = new StringBuilder();

			strSql.Append(" select dbo.F_WMS_CNTRNO(v.gid) CNTRNO, v.* ");
            strSql.Append(" ,M.Inspection_Storage,dbo.trimdate(M.inspection_date) inspection_date,dbo.trimdate(M.Unsealdate) Unsealdate ,M.Agent,dbo.F_ImportTrade_SealInfo(v.Cargo_gid) SALEINFO");
            // MainStateRef looks up the text of M.MainState in tSysEnumValue for LangId 0 and
            // EnumTypeID 28. Like the other subqueries here, it must return at most one row.
            strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=28 and EnumValueID=M.MainState) as MainStateRef   ");
            // Country_Ref keeps the text before the first '('. SUBSTRING from position 0 with
            // length CHARINDEX returns CHARINDEX-1 characters, so 'ABC(X)' gives 'ABC', and a name
            // without '(' gives an empty string.
            strSql.Append(" ,(select substring(country,0,(charindex('(',country)) ) from code_country where countryid=m.countryid) Country_Ref   ");
            strSql.Append(" ,(select CargoType from import_cargo where gid=v.cargo_gid) CargoType  ");
            // MOREORLESSCOUNT is boxcount minus boxcount_act from import_cargo. If either is NULL
            // the difference is NULL, and the field reads empty.
            strSql.Append(" ,dbo.F_PAYCOMPANY(M.contractno) PAYCOMPANY ,c.MOREORLESS,c.boxcount-c.boxcount_act MOREORLESSCOUNT ");
            strSql.Append(" from VW_WMS_DETAIL_Import V ");
            strSql.Append(" left join import_main M on M.contractno=V.ASSOCIATEDNO ");
            strSql.Append(" left join import_cargo c on c.gid=V.cargo_gid ");
            if (!string.IsNullOrEmpty(strCondition))
			{
				// Because of the joins, a condition naming a column that exists in both the view
				// and import_main or import_cargo must qualify it with V, M or c.
				strSql.Append(" where " + strCondition.Replace("~", ""));
			}

			string strSort = DatasetSort.Getsortstring(sort);

			if (!string.IsNullOrEmpty(strSort))
			{
				strSql.Append(" order by " + strSort);
			}
			else
			{
				strSql.Append(" order by v.MODIFIEDTIME ");
			}

			return SetImportDetailData(strSql);
		}
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<WMSImportDetailmb> SetImportDetailData(StringBuilder strSql)
        {
            // COSTPRICE, COSTPRICE_EX, COSTCARGO, ISLOCK and the lock fields come from the view
            // through v.*, so the view must expose them. The remaining names are the computed
            // columns of GetDetailList_Import.
            List<WMSImportDetailmb> list = new List<WMSImportDetailmb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {

                    WMSImportDetailmb model = new WMSImportDetailmb();

                    model.NID = Convert.ToString(reader["NID"]);
                    model.GID = Convert.ToString(reader["GID"]);
                    model.BLNO = Convert.ToString(reader["BLNO"]);
                    model.CUSTOMNO = Convert.ToString(reader["CUSTOMNO"]);
                    model.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    model.STORAGENAME = Convert.ToString(reader["STORAGENAME"]);
                    model.GOODSNAME = Convert.ToString(reader["GOODSNAME"]);
                    model.GOODSSTANDARD = Convert.ToString(reader["GOODSSTANDARD"]);
                    model.GOODSMODEL = Convert.ToString(reader["GOODSMODEL"]);
                    model.WMSNO = Convert.ToString(reader["WMSNO"]);
                    model.OUTBSNO_OUT = Convert.ToString(reader["OUTBSNO_OUT"]);
                    model.BSNO_OUT = Convert.ToString(reader["BSNO_OUT"]);
                    model.WMSDATE = Convert.ToString(reader["WMSDATE"]);
                    model.DODATE_OUT = Convert.ToString(reader["DODATE_OUT"]);
                    model.GOODSRKSL = Convert.ToString(reader["GOODSRKSL"]);
                    model.GOODSRKSLACTUAL = Convert.ToString(reader["GOODSRKSLACTUAL"]);
                    model.GOODSPFSL_OUT = Convert.ToString(reader["GOODSPFSL_OUT"]);
                    model.GOODSSTOCK = Convert.ToString(reader["GOODSSTOCK"]);
                    model.CHARGEUNIT = Convert.ToString(reader["CHARGEUNIT"]);
                    model.GOODSOUTFEE_OUT = Convert.ToString(reader["GOODSOUTFEE_OUT"]);
                    model.GOODSOUTFEEAP_OUT = Convert.ToString(reader["GOODSOUTFEEAP_OUT"]);
                    model.ARFEE = Convert.ToString(reader["ARFEE"]);
                    model.APFEE = Convert.ToString(reader["APFEE"]);
                    model.ARFEE_OUT = Convert.ToString(reader["ARFEE_OUT"]);
                    model.APFEE_OUT = Convert.ToString(reader["APFEE_OUT"]);
                    model.FREESTORAGEPERIOD = Convert.ToString(reader["FREESTORAGEPERIOD"]);
                    model.CONTRACTNO = Convert.ToString(reader["CONTRACTNO"]);
                    model.GOODSPACK = Convert.ToString(reader["GOODSPACK"]);
                    model.TRUCKNO_OUT = Convert.ToString(reader["TRUCKNO_OUT"]);
                    model.REMARK_OUT = Convert.ToString(reader["REMARK_OUT"]);
                    model.MODIFIEDUSER = Convert.ToString(reader["MODIFIEDUSER"]);
                    model.MODIFIEDTIME = Convert.ToString(reader["MODIFIEDTIME"]);
                    model.CREATEUSER_OUT = Convert.ToString(reader["CREATEUSER_OUT"]);
                    model.CREATETIME_OUT = Convert.ToString(reader["CREATETIME_OUT"]);
                    model.CNTRNO = Convert.ToString(reader["CNTRNO"]);
                    model.ISLOCK = Convert.ToString(reader["ISLOCK"]);
                    model.COSTPRICE = Convert.ToString(reader["COSTPRICE"]);
                    model.COSTPRICE_EX = Convert.ToString(reader["COSTPRICE_EX"]);
                    model.LOCKTIME = Convert.ToString(reader["LOCKTIME"]);
                    model.LOCKUSER = Convert.ToString(reader["LOCKUSER"]);

                    model.Inspection_Storage = Convert.ToString(reader["Inspection_Storage"]);
                    model.inspection_date = Convert.ToString(reader["inspection_date"]);
                    model.Unsealdate = Convert.ToString(reader["Unsealdate"]);
                    model.Agent = Convert.ToString(reader["Agent"]);
                    model.SALEINFO = Convert.ToString(reader["SALEINFO"]);
                    model.COSTCARGO = Convert.ToString(reader["COSTCARGO"]);
                    model.MainStateRef = Convert.ToString(reader["MainStateRef"]);
                    model.Country_Ref = Convert.ToString(reader["Country_Ref"]);
                    model.CargoType = Convert.ToString(reader["CargoType"]);
                    model.PAYCOMPANY = Convert.ToString(reader["PAYCOMPANY"]);

                    model.MOREORLESS = Convert.ToString(reader["MOREORLESS"]);
                    model.MOREORLESSCOUNT = Convert.ToString(reader["MOREORLESSCOUNT"]);

                    list.Add(model);
                }

                reader.Close();

            }
            return list;

        }

        /// <summary>
        /// Counts the outbound detail lines drawn from one wms record. COUNT(*) returns exactly one
        /// row, so the loop assigns once, and a null GID is bound as empty.
        /// </summary>
        public static int GetCargoOut(string WMSGID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select count(*) [Count] from wms_out_detail where inbsno =@INBSNO  ");
            int strResult = 0;
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbComm = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(dbComm, "@INBSNO", DbType.String, WMSGID ?? "");
            using (IDataReader reader = database.ExecuteReader(dbComm))
            {
                while (reader.Read())
                {
                    strResult = Convert.ToInt16(reader["Count"]);
                }
                reader.Close();
            }
            return strResult;
        }

        /// <summary>
        /// Counts wms records for a cargo_gid whose islock is 1, the value that Audit writes and
        /// that SubmitAudit writes on the last workflow step.
        /// </summary>
        public static int GetLocked(string CARGO_GID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select count(*) [Count] from wms where islock=1 and cargo_gid=@CARGO_GID");
            int strResult = 0;
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand dbComm = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(dbComm, "@CARGO_GID", DbType.String, CARGO_GID ?? "");
            using (IDataReader reader = database.ExecuteReader(dbComm))
            {
                while (reader.Read())
                {
                    strResult = Convert.ToInt16(reader["Count"]);
                }
                reader.Close();
            }
            return strResult;
        }

       

        #region  审核
        /// <summary>
        /// 批量提交审核  
        /// </summary>
        /// <param name="USERID">用户GID</param>
        /// <param name="billList">审核通过的单据列表</param>
        /// <returns>审核后返回的内容</returns>
        public static DBResult SubmitAudit(string optype, string USERID, List<WMSmb> billList)
        {
            // Starts the WMSLOCKAudit workflow for each bill and sets its ISLOCK, all inside one
            // transaction. A bill whose start fails is skipped and marks the result failed, but
            // the loop continues and the other bills' updates are still committed; only an
            // exception rolls every update back. The workflow calls are not given dbObject.
            DBResult auditResult = new DBResult();
            string strFlowName = "WMSLOCKAudit";
            Database baseData = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = baseData.CreateConnection())
            {
                conn.Open();

                DbTransaction dbObject = conn.BeginTransaction();
                try
                {
                    auditResult.Success = true;
                    foreach (WMSmb model in billList)
                    {
                        Resultmb workfloreault = WorkFlowDAL.WorkFlowStart(strFlowName, model.GID, USERID);
                        if (workfloreault.Success)
                        {
                            string sFEEPayment = "";
                            // ISLOCK becomes 1 when WorkFlowStart reports the last step and 2
                            // otherwise. Candidates in GetWMSOUTDetailList require the value 1.
                            if (workfloreault.islast)
                            {
                                sFEEPayment = "update WMS set islock=1 where GID=@GID";
                            }
                            else
                            {
                                sFEEPayment = "update WMS set islock=2 where GID=@GID";
                            }
                            DbCommand dbComm1 = baseData.GetSqlStringCommand(sFEEPayment);
                            dbComm1.Parameters.Clear();
                            baseData.AddInParameter(dbComm1, "@GID", DbType.String, model.GID);
                            baseData.ExecuteNonQuery(dbComm1, dbObject);
                        }
                        else
                        {
                            auditResult.Success = false;
                            // When several bills fail, only the latest failure's message survives.
                            auditResult.Message = "提交审核错误! " + workfloreault.Message;
                        }
                    }
                    if (auditResult.Success)
                    {
                        // On full success a fresh DBResult replaces the accumulated one, so the
                        // message is the plain success text.
                        auditResult = new DBResult();
                        auditResult.Success = true;

                        auditResult.Message = "提交审核成功";
                    }
                    dbObject.Commit();
                }
                catch (Exception ex)
                {
                    // Rollback undoes the ISLOCK updates already made in this call, and the
                    // message includes the exception text.
                    dbObject.Rollback();
                    auditResult.Success = false;
                    auditResult.Message = "提交审核错误，请联系系统管理员 " + ex.Message;
                    return auditResult;
                }
                finally { }
            }
            return auditResult;
        }
        /// <summary>
        /// 批量撤销提交审核  
        /// </summary>
        /// <param name="USERID">用户GID</param>
        /// <param name="billList">审核通过的单据列表</param>
        /// <returns>撤销提交后返回的内容</returns>
        public static DBResult CancelAudit(string optype, string USERID, List<WMSmb> billList)
        {
            // Resets the workflow for each bill with WorkFlowReset and sets ISLOCK back to 0 for
            // those that succeed, in one transaction that commits even when some resets fail. In
            // that case the result carries a generic failure message that names no bill.
            DBResult auditResult = new DBResult();
            string strFlowName = "WMSLOCKAudit";
            Database baseData = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = baseData.CreateConnection())
            {
                conn.Open();


                DbTransaction dbObject = conn.BeginTransaction();
                try
                {
                    auditResult.Success = true;
                    foreach (WMSmb model in billList)
                    {
                        string strBillGid = model.GID;
                        Resultmb workfloreault = WorkFlowDAL.WorkFlowReset(strFlowName, strBillGid, USERID);
                        if (workfloreault.Success)
                        {
                            DbCommand dbComm1 = baseData.GetSqlStringCommand("update WMS set ISLOCK=0 where GID=@GID");
                            dbComm1.Parameters.Clear();
                            baseData.AddInParameter(dbComm1, "@GID", DbType.String, strBillGid);
                            baseData.ExecuteNonQuery(dbComm1, dbObject);
                        }
                        else
                        {
                            auditResult.Success = false;
                            auditResult.Message = "撤销提交错误!";
                        }

                    }
                    if (auditResult.Success)
                    {
                        auditResult = new DBResult();
                        auditResult.Success = true;
                        auditResult.Message = "撤销提交成功";
                    }
                    dbObject.Commit();
                }
                catch (Exception ex)
                {
                    dbObject.Rollback();
                    auditResult.Success = false;
                    auditResult.Message = "撤销提交错误，请重试或联系系统管理员";
                    return auditResult;
                }
                finally { }
            }
            return auditResult;
        }

        /// <summary>
        /// 批量审核
        /// </summary>
        /// <param name="USERID"></param>
        /// <param name="billList"></param>
        /// <returns></returns>
        public static DBResult Audit(string USERID, List<WMSmb> billList)
        {
            // Records an approval step with InsertWorkFlowDo for each bill. Where it succeeds, the
            // bill gets ISLOCK 1, USERID as LOCKUSER and the server's getdate() as LOCKTIME.
            // Successful updates commit even if other bills fail, while an exception rolls all of
            // them back.
            DBResult auditResult = new DBResult();
            string strFlowName = "WMSLOCKAudit";
            Database baseData = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = baseData.CreateConnection())
            {
                conn.Open();
                DbTransaction dbObject = conn.BeginTransaction();
                try
                {
                    auditResult.Success = true;
                    foreach (WMSmb model in billList)
                    {
                        string strBillGid = model.GID;
                        Resultmb workfloreault = WorkFlowDAL.InsertWorkFlowDo(strFlowName, strBillGid, USERID);
                        if (workfloreault.Success)
                        {
                            DbCommand dbComm1 = baseData.GetSqlStringCommand("update WMS set ISLOCK=1,LOCKUSER=@LOCKUSER,LOCKTIME=getdate() where GID=@GID");
                            dbComm1.Parameters.Clear();
                            // A null USERID is stored as an empty LOCKUSER.
                            baseData.AddInParameter(dbComm1, "@LOCKUSER", DbType.String, USERID ?? "");
                            baseData.AddInParameter(dbComm1, "@GID", DbType.String, strBillGid);
                            baseData.ExecuteNonQuery(dbComm1, dbObject);
                        }
                        else
                        {
                            auditResult.Success = false;
                            auditResult.Message = "审核错误!";
                        }
                    }
                    if (auditResult.Success)
                    {
                        auditResult = new DBResult();
                        auditResult.Success = true;
                        auditResult.Message = "审核成功";
                    }

                    dbObject.Commit();
                }
                catch (Exception ex)
                {
                    dbObject.Rollback();
                    auditResult.Success = false;
                    auditResult.Message = "审核错误，请重试或联系系统管理员";
                    return auditResult;
                }
                finally { }
            }
            return auditResult;
        }
        /// <summary>
        /// 批量驳回，注意可以驳回到制单人或上一审核级
        /// </summary>
        /// <param name="USERID"></param>
        /// <param name="billList">驳回的单据列表</param>
        /// <param name="reasean">驳回的原因</param>
        /// <returns></returns>
        public static DBResult AuditBack(string USERID, List<WMSmb> billList, string reasean)
        {
            // Rejects each bill through DeleteWorkFlowDo with the given reason. For those that
            // succeed it sets ISLOCK 6 and clears LOCKUSER and LOCKTIME. Unlike the other audit
            // methods, the result is Success=true even when some bills fail: with 3 bills and 1
            // failure, the message reports 1 failed bill followed by the last failure's text.
            DBResult auditResult = new DBResult();
            string strFlowName = "WMSLOCKAudit";
            int errorcount = 0;
            auditResult.Success = true;
            Database baseData = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = baseData.CreateConnection())
            {
                conn.Open();
                DbTransaction dbObject = conn.BeginTransaction();
                try
                {
                    foreach (WMSmb model in billList)
                    {
                        Resultmb workfloreault = WorkFlowDAL.DeleteWorkFlowDo(strFlowName, model.GID, USERID, reasean);
                        if (workfloreault.Success)
                        {

                            DbCommand dbComm1 = baseData.GetSqlStringCommand("update WMS set ISLOCK=6,LOCKUSER='',LOCKTIME='' where GID=@GID");
                            dbComm1.Parameters.Clear();
                            baseData.AddInParameter(dbComm1, "@GID", DbType.String, model.GID);
                            baseData.ExecuteNonQuery(dbComm1, dbObject);
                        }
                        else
                        {
                            // errorcount counts failed bills for the message, while auditResult
                            // keeps only the last workflow message.
                            errorcount += 1;
                            auditResult.Success = workfloreault.Success;
                            auditResult.Message = workfloreault.Message;
                        }
                    }
                    if (auditResult.Success)
                    {
                        auditResult = new DBResult();
                        auditResult.Success = true;
                        auditResult.Message = "驳回提交成功";
                        dbObject.Commit();
                    }
                    else
                    {
                        // A partial failure still commits the successful updates and reports
                        // success, with the number of failures in the message.
                        auditResult.Success = true;
                        auditResult.Message = "驳回完成,其中" + errorcount.ToString() + "票驳回错误,错误信息" + auditResult.Message;
                        dbObject.Commit();
                    }


                }
                catch (Exception ex)
                {
                    // Only an exception rolls back the ISLOCK 6 updates; failures that the
                    // workflow reports never reach this path.
                    dbObject.Rollback();
                    auditResult.Success = false;
                    auditResult.Message = "驳回提交错误，请重试或联系系统管理员";
                    return auditResult;
                }
                finally { }
            }
            return auditResult;
        }
        #endregion





        /// <summary>
        /// Reads wmsPrice with the usual condition, which has every '~' removed. Without a sort,
        /// rows come back grouped by CUSTOMERNAME and ordered by PRICE_PAY within each customer.
        /// </summary>
        public static List<WMSPricemb> GetPriceList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();

            strSql.Append(" SELECT GID,CUSTOMERNAME,PRICEDATE,PRICE_PAY,PRICE_RECV,remark ");
            strSql.Append(" FROM [wmsPrice] ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition.Replace("~", ""));
            }

            string strSort = DatasetSort.Getsortstring(sort);

            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            else
            {
                strSql.Append(" order by CUSTOMERNAME,PRICE_PAY ");
            }

            return SetPriceData(strSql);
        }
        /// <summary>
        /// 获得一条记录
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static WMSPricemb GetPriceData(string condition)
        {
            // Returns the first price row in that order, or a new empty WMSPricemb when nothing
            // matches.
            string sort = "";

            List<WMSPricemb> list = GetPriceList(condition, sort);

            if (list.Count > 0)
                return list[0];

            return new WMSPricemb();
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<WMSPricemb> SetPriceData(StringBuilder strSql)
        {
            // The column list in GetPriceList is exactly what this mapper reads, including the
            // lower-case remark, so the two must change together.
            List<WMSPricemb> list = new List<WMSPricemb>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    WMSPricemb model = new WMSPricemb();

                    model.GID = Convert.ToString(reader["GID"]);
                    model.CUSTOMERNAME = Convert.ToString(reader["CUSTOMERNAME"]);
                    model.PRICEDATE = Convert.ToString(reader["PRICEDATE"]);
                    model.PRICE_PAY = Convert.ToString(reader["PRICE_PAY"]);
                    model.PRICE_RECV = Convert.ToString(reader["PRICE_RECV"]);
                    model.remark = Convert.ToString(reader["remark"]);
                    list.Add(model);
                }

                reader.Close();

            }
            return list;

        }
    }
}
