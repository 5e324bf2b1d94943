/*
 * Reads, builds and recalculates a cash-flow report that is stored per model (MODELGID) and period
 * (ACCDATE): report lines live in cw_cfs_template, their formula rows in cw_cfs_template_detail,
 * and the item tree in cw_cfs_model_item, all handled through SQL text built by string
 * concatenation. Readers such as GetDataList first call isSaveRow. When the requested period has
 * no rows, isSaveRow copies them from the nearest saved period of the same model, or else from the
 * default model. GetRecount runs isSaveRow and then SaveRow. SaveRow fills the detail amounts from
 * ledger data through SaveRowDetail, rolls them into the system (_S) columns, builds the subtotal
 * and total lines, adds the adjustment (_H) columns and moves negative amounts between paired
 * items. onAutoLevel uses the balance-sheet check in onIsCwSofp to push a difference into one
 * adjustment column and then recounts.
 */
using System.Collections.Generic;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.RptCwCfsEntity;
using System.Data;
using System;
using System.Data.Common;
using System.Data.SqlClient;
using HcUtility.Comm;
using CalbeRo.EntityDA;
using CalbeRo.DataAccess;

namespace CalbeRo.MvcShipping.DAL.RptCwCfsDAL
{
    /// <summary>
    /// 现金流量表
    /// </summary>
    public class RptCwCfsDAL
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal, e.g. O'Brien
        /// becomes O''Brien. Null becomes the empty string, so a null filter value turns into a
        /// comparison with ''. Values placed outside quotes, such as strCondition, do not go
        /// through it.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 取得列表
        /// </summary>
        public static List<RptVWCwCfsTemplateModelItemEntity> GetDataList(string sMODELGID, string sACCDATE, string USERID, string SHOWNAME, string companyid, string sort = null)
        {
            // Runs isSaveRow first so a period with no saved rows gets them copied in before the
            // read; without this call a new period would come back as an empty list. USERID is
            // stamped on any rows it creates.
            isSaveRow(sMODELGID, sACCDATE, USERID, companyid);

            StringBuilder strSql = new StringBuilder();

            // The base query filters the view by model, period and company; the ORDER BY is
            // appended afterwards so it ends the statement.
            string hQLWhere = GetDataListSQL(sMODELGID, sACCDATE, companyid);

            strSql.Append(hQLWhere);
            // Getsortstring turns the caller's sort value into an ORDER BY list; a null or empty
            // result falls back to LINENUM, the report's line order.
            string s = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(s))
            {
                // The sort text is appended exactly as returned, right after the WHERE clause
                // built by GetDataListSQL.
                strSql.Append(" order by " + s);
            }
            else
            {
                strSql.Append(" order by LINENUM");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// Same query and ordering as GetDataList, but without calling isSaveRow. It only reads
        /// rows that already exist and never creates any, so a period with no saved rows yields an
        /// empty list.
        /// </summary>
        public static List<RptVWCwCfsTemplateModelItemEntity> GetDataListTZ(string sMODELGID, string sACCDATE, string USERID, string SHOWNAME, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();
            string hQLWhere = GetDataListSQL(sMODELGID, sACCDATE, companyid);

            strSql.Append(hQLWhere);
            string s = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(s))
            {
                strSql.Append(" order by " + s);
            }
            else
            {
                strSql.Append(" order by LINENUM");
            }
            return SetData(strSql);
        }

        /// <summary>
        /// 取得列表
        /// </summary>
        public static string GetDataListStr(string sMODELGID, string sACCDATE, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            // Wraps the base query as derived table a and renames its columns to the Chinese
            // headings used for output. Three correlated subqueries turn STARTGID, CORPID and
            // MODIFIEDUSER into display names from cw_design_startusing (non-deleted rows only),
            // company and user. Each uses top 1, so it yields at most one value, and NULL when
            // nothing matches.
            strSql.Append("select GID as 唯一编码, LINENUM as 行号, MODELNAME as 项目方案, ITEMNAME as 项目名称, ITEMTYPE as 项目类型, ACCDATE as 会计期间, QTYLASTBLC as 本年累计金额, QTYBLC as 本月金额, QTYLASTBLC_S as [本年累计金额（系统）], QTYBLC_S as [本月金额（系统）], QTYLASTBLC_H as [本年累计金额（调动）], QTYBLC_H as [本月金额（调动）],(select top 1 STARTNAME from [cw_design_startusing] where gid=a.STARTGID and (ISDELETE=0 or ISDELETE is null)) as 账套启用,(select top 1 [NAME] from [company] where gid=a.CORPID) as 分公司,(select top 1 SHOWNAME from [user] where gid=a.MODIFIEDUSER) as 更改操作人,MODIFIEDTIME as 更改操作时间 from (");

            string hQLWhere = GetDataListSQL(sMODELGID, sACCDATE, companyid);
            strSql.Append(hQLWhere);
            // The order is fixed to LINENUM here, and the SQL text is returned rather than run, so
            // the caller executes it.
            strSql.Append(") as a order by LINENUM");

            return strSql.ToString();
        }
        /// <summary>
        /// 取得列表
        /// </summary>
        public static string GetDataListSQL(string sMODELGID, string sACCDATE, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            // WITH(NOLOCK) reads the view without taking shared locks, so uncommitted changes from
            // other sessions can be read. The 1=1 lets every optional filter start with " and ".
            strSql.Append("select * from VW_CwCfsTemplate_ModelItem WITH(NOLOCK) where 1=1");
            // An empty or null model or period adds no filter on that column. For example,
            // GetDataListSQL(null, "2024-03", c) returns every model's rows for 2024-03 of company
            // c.
            if (!string.IsNullOrEmpty(sMODELGID))
            {
                strSql.Append(" and MODELGID='" + SqlQuote(sMODELGID) + "'");
            }
            if (!string.IsNullOrEmpty(sACCDATE))
            {
                strSql.Append(" and ACCDATE='" + SqlQuote(sACCDATE) + "'");
            }
            // The company filter is always added, even when the value is empty: a null companyid
            // becomes CORPID=''.
            strSql.Append(" and CORPID='" + SqlQuote(companyid) + "'");

            return strSql.ToString();
        }
        /// <summary>
        /// 根据SQL语句取出结果集
        /// </summary>
        private static List<RptVWCwCfsTemplateModelItemEntity> SetData(StringBuilder strSql)
        {
            List<RptVWCwCfsTemplateModelItemEntity> ListRet = new List<RptVWCwCfsTemplateModelItemEntity>();


            // Uses the default database configured for Enterprise Library. The reader is closed
            // explicitly and is also disposed by the using block.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    RptVWCwCfsTemplateModelItemEntity Model = new RptVWCwCfsTemplateModelItemEntity();
                    // Columns are read by name, so any query passed to SetData must return every
                    // column listed here; the reader's indexer throws for a name the result set
                    // lacks. Strings fall back to "" and decimals to 0 when the field object is
                    // null.
                    Model.GID = dataReader["GID"] == null ? "" : Convert.ToString(dataReader["GID"]);
                    Model.MODELGID = dataReader["MODELGID"] == null ? "" : Convert.ToString(dataReader["MODELGID"]);
                    Model.ITEMGID = dataReader["ITEMGID"] == null ? "" : Convert.ToString(dataReader["ITEMGID"]);
                    Model.ACCDATE = dataReader["ACCDATE"] == null ? "" : Convert.ToString(dataReader["ACCDATE"]);
                    Model.QTYLASTBLC = dataReader["QTYLASTBLC"] == null ? 0 : Convert.ToDecimal(dataReader["QTYLASTBLC"]);
                    Model.QTYBLC = dataReader["QTYBLC"] == null ? 0 : Convert.ToDecimal(dataReader["QTYBLC"]);
                    Model.QTYLASTBLC_S = dataReader["QTYLASTBLC_S"] == null ? 0 : Convert.ToDecimal(dataReader["QTYLASTBLC_S"]);
                    Model.QTYBLC_S = dataReader["QTYBLC_S"] == null ? 0 : Convert.ToDecimal(dataReader["QTYBLC_S"]);
                    Model.QTYLASTBLC_H = dataReader["QTYLASTBLC_H"] == null ? 0 : Convert.ToDecimal(dataReader["QTYLASTBLC_H"]);
                    Model.QTYBLC_H = dataReader["QTYBLC_H"] == null ? 0 : Convert.ToDecimal(dataReader["QTYBLC_H"]);
                    Model.STARTGID = dataReader["STARTGID"] == null ? "" : Convert.ToString(dataReader["STARTGID"]);
                    Model.CORPID = dataReader["CORPID"] == null ? "" : Convert.ToString(dataReader["CORPID"]);
                    Model.MODIFIEDUSER = dataReader["MODIFIEDUSER"] == null ? "" : Convert.ToString(dataReader["MODIFIEDUSER"]);
                    // MODIFIEDTIME is set only when its text is non-empty and contains neither
                    // "0001" nor "1900"; otherwise the entity keeps its default value.
                    if (dataReader["MODIFIEDTIME"] != null && dataReader["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0 && dataReader["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && dataReader["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        Model.MODIFIEDTIME = Convert.ToDateTime(dataReader["MODIFIEDTIME"]);
                    }
                    Model.MODELNAME = dataReader["MODELNAME"] == null ? "" : Convert.ToString(dataReader["MODELNAME"]);
                    // Boolean flags are true only when the field is non-null and converts to true.
                    Model.ISDEFAULT = dataReader["ISDEFAULT"] != null && Convert.ToBoolean(dataReader["ISDEFAULT"]);
                    Model.ITEMNAME = dataReader["ITEMNAME"] == null ? "" : Convert.ToString(dataReader["ITEMNAME"]);
                    Model.LINENUM = dataReader["LINENUM"] == null ? 0 : Convert.ToInt32(dataReader["LINENUM"]);
                    Model.DETAILED = dataReader["DETAILED"] != null && Convert.ToBoolean(dataReader["DETAILED"]);
                    Model.ISALTER = dataReader["ISALTER"] != null && Convert.ToBoolean(dataReader["ISALTER"]);
                    Model.PACCGID = dataReader["PACCGID"] == null ? "" : Convert.ToString(dataReader["PACCGID"]);
                    Model.ITEMTYPE = dataReader["ITEMTYPE"] == null ? "" : Convert.ToString(dataReader["ITEMTYPE"]);

                    ListRet.Add(Model);
                }
                dataReader.Close();
            }
            return ListRet;
        }
        #region cw_cfs_template_detail
        public static List<RptCwCfsDetailEntity> GetDetailList(string sACCDATE, string strCondition, string companyid)
        {
            // sACCDATE is quoted because it goes inside the '...-01' literal used by the
            // subqueries. strCondition is appended unchanged and must be a complete predicate on
            // cw_cfs_template_detail, e.g. LINKGID='<template GID>'.
            sACCDATE = SqlQuote(sACCDATE);
            StringBuilder strSql = new StringBuilder();
            // For sACCDATE "2024-03" the literal is '2024-03-01', and SUBSTRING(...,1,4) gives
            // '2024'. ACCNAME and ACCIDNAME therefore come from that year's cw_accitems_gl row for
            // the detail's ACCGID. ACCIDNAME is ACCID, a hyphen and ACCNAME, and both become ''
            // when no such row exists. ACCDATE comes from the parent cw_cfs_template row through
            // LINKGID.
            strSql.Append("SELECT *,ACCNAME=ISNULL((select top 1 ACCNAME from cw_accitems_gl WITH(NOLOCK) where GID=cw_cfs_template_detail.ACCGID and [YEAR]=SUBSTRING(convert(varchar,'" + sACCDATE + "-01',23),1,4)),''),ACCDATE=(select top 1 ACCDATE from cw_cfs_template WITH(NOLOCK) where GID=cw_cfs_template_detail.LINKGID),ACCIDNAME=ISNULL((select top 1 (ACCID+'-'+ACCNAME) as ACCIDNAME from cw_accitems_gl WITH(NOLOCK) where GID=cw_cfs_template_detail.ACCGID and [YEAR]=SUBSTRING(convert(varchar,'" + sACCDATE + "-01',23),1,4)),'') from cw_cfs_template_detail WITH(NOLOCK) where 1=1");
            
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // Sorting by ACCIDNAME groups the rows by account code; MODIFIEDTIME breaks ties.
            strSql.Append(" order by ACCIDNAME,MODIFIEDTIME");
            return SetDetail(strSql);
        }

        /// <summary>
        /// Maps each row of a GetDetailList query to RptCwCfsDetailEntity with the same null and
        /// date rules as SetData, so the computed ACCNAME, ACCDATE and ACCIDNAME columns must be
        /// present in the query.
        /// </summary>
        private static List<RptCwCfsDetailEntity> SetDetail(StringBuilder strSql)
        {
            List<RptCwCfsDetailEntity> ListRet = new List<RptCwCfsDetailEntity>();


            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    RptCwCfsDetailEntity Model = new RptCwCfsDetailEntity();
                    Model.GID = dataReader["GID"] == null ? "" : Convert.ToString(dataReader["GID"]);
                    Model.LINKGID = dataReader["LINKGID"] == null ? "" : Convert.ToString(dataReader["LINKGID"]);
                    Model.ACCGID = dataReader["ACCGID"] == null ? "" : Convert.ToString(dataReader["ACCGID"]);
                    Model.OPERATORS = dataReader["OPERATORS"] == null ? "" : Convert.ToString(dataReader["OPERATORS"]);
                    Model.ACCESS = dataReader["ACCESS"] == null ? "" : Convert.ToString(dataReader["ACCESS"]);
                    Model.QTYLASTBLC = dataReader["QTYLASTBLC"] == null ? 0 : Convert.ToDecimal(dataReader["QTYLASTBLC"]);
                    Model.QTYBLC = dataReader["QTYBLC"] == null ? 0 : Convert.ToDecimal(dataReader["QTYBLC"]);
                    Model.MODIFIEDUSER = dataReader["MODIFIEDUSER"] == null ? "" : Convert.ToString(dataReader["MODIFIEDUSER"]);
                    if (dataReader["MODIFIEDTIME"] != null && dataReader["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0 && dataReader["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && dataReader["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        Model.MODIFIEDTIME = Convert.ToDateTime(dataReader["MODIFIEDTIME"]);
                    }
                    Model.ACCNAME = dataReader["ACCNAME"] == null ? "" : Convert.ToString(dataReader["ACCNAME"]);
                    Model.ACCDATE = dataReader["ACCDATE"] == null ? "" : Convert.ToString(dataReader["ACCDATE"]);
                    Model.ACCIDNAME = dataReader["ACCIDNAME"] == null ? "" : Convert.ToString(dataReader["ACCIDNAME"]);
                    ListRet.Add(Model);
                }
                dataReader.Close();
            }
            return ListRet;
        }
        #endregion

        #region cw_sofp_model
        /// <summary>
        /// 取得列表
        /// </summary>
        public static List<RptCwCfsModelEntity> GetCwCfsModelList(string strCondition, string companyid)
        {
            // Models are limited to the STARTGID returned by BasicDataRefDAL.GetCwSTARTGID. If
            // strCondition is given, it is appended as a raw predicate on cw_cfs_model.
            string STARTGID = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCwSTARTGID();
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT * from cw_cfs_model WITH(NOLOCK) where STARTGID='" + STARTGID + "'");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // ISDEFAULT ascending puts rows with 0 before rows with 1; MODELNAME orders within
            // each group.
            strSql.Append(" order by ISDEFAULT,MODELNAME");
            return SetCwCfsModel(strSql);
        }
        /// <summary>
        /// 根据SQL语句取出结果集
        /// </summary>
        private static List<RptCwCfsModelEntity> SetCwCfsModel(StringBuilder strSql)
        {
            List<RptCwCfsModelEntity> ListRet = new List<RptCwCfsModelEntity>();


            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    RptCwCfsModelEntity Model = new RptCwCfsModelEntity();
                    Model.GID = dataReader["GID"] == null ? "" : Convert.ToString(dataReader["GID"]);
                    Model.MODELNAME = dataReader["MODELNAME"] == null ? "" : Convert.ToString(dataReader["MODELNAME"]);
                    Model.ISDEFAULT = dataReader["ISDEFAULT"] != null && Convert.ToBoolean(dataReader["ISDEFAULT"]);
                    Model.STARTGID = dataReader["STARTGID"] == null ? "" : Convert.ToString(dataReader["STARTGID"]);
                    Model.CORPID = dataReader["CORPID"] == null ? "" : Convert.ToString(dataReader["CORPID"]);
                    Model.MODIFIEDUSER = dataReader["MODIFIEDUSER"] == null ? "" : Convert.ToString(dataReader["MODIFIEDUSER"]);
                    if (dataReader["MODIFIEDTIME"] != null && dataReader["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0 && dataReader["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && dataReader["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        Model.MODIFIEDTIME = Convert.ToDateTime(dataReader["MODIFIEDTIME"]);
                    }

                    ListRet.Add(Model);
                }
                dataReader.Close();
            }
            return ListRet;
        }
        #endregion

        #region cw_sofp_model_item
        /// <summary>
        /// 取得列表
        /// </summary>
        public static List<RptCwCfsModelItemEntity> GetCwCfsModelItemList(string sMODELGID, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            // PACCGID='0' selects top-level items only. An empty sMODELGID returns the top-level
            // items of every model.
            strSql.Append("SELECT * from cw_cfs_model_item WITH(NOLOCK) where PACCGID='0'");
            if (!string.IsNullOrEmpty(sMODELGID))
            {
                strSql.Append(" and MODELGID='" + SqlQuote(sMODELGID) + "'");
            }
            strSql.Append(" order by LINENUM");
            return SetCwCfsModelItem(strSql);
        }
        /// <summary>
        /// 取得列表
        /// </summary>
        public static List<RptCwCfsModelItemEntity> GetCwCfsModelItemList2(string sITEMGID, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            // Child items are rows whose PACCGID is not '0' and whose ITEMTYPE is non-empty.
            // Giving sITEMGID limits them to that parent's children; leaving it empty returns the
            // children of all parents.
            strSql.Append("SELECT * from cw_cfs_model_item WITH(NOLOCK) where PACCGID<>'0' and ITEMTYPE<>''");
            if (!string.IsNullOrEmpty(sITEMGID))
            {
                strSql.Append(" and PACCGID='" + SqlQuote(sITEMGID) + "'");
            }
            strSql.Append(" order by LINENUM");
            return SetCwCfsModelItem(strSql);
        }
        /// <summary>
        /// 根据SQL语句取出结果集
        /// </summary>
        private static List<RptCwCfsModelItemEntity> SetCwCfsModelItem(StringBuilder strSql)
        {
            // Shared by both item queries. The list keeps the LINENUM order of the SQL, and only
            // the columns read below need to exist in the query.
            List<RptCwCfsModelItemEntity> ListRet = new List<RptCwCfsModelItemEntity>();


            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    RptCwCfsModelItemEntity Model = new RptCwCfsModelItemEntity();
                    Model.GID = dataReader["GID"] == null ? "" : Convert.ToString(dataReader["GID"]);
                    Model.MODELGID = dataReader["MODELGID"] == null ? "" : Convert.ToString(dataReader["MODELGID"]);
                    Model.ITEMNAME = dataReader["ITEMNAME"] == null ? "" : Convert.ToString(dataReader["ITEMNAME"]);
                    // LINENUM is the value stored in the table; GetSort is what renumbers it.
                    Model.LINENUM = dataReader["LINENUM"] == null ? 0 : Convert.ToInt32(dataReader["LINENUM"]);
                    Model.DETAILED = dataReader["DETAILED"] != null && Convert.ToBoolean(dataReader["DETAILED"]);
                    Model.ISALTER = dataReader["ISALTER"] != null && Convert.ToBoolean(dataReader["ISALTER"]);
                    Model.PACCGID = dataReader["PACCGID"] == null ? "" : Convert.ToString(dataReader["PACCGID"]);
                    Model.ITEMTYPE = dataReader["ITEMTYPE"] == null ? "" : Convert.ToString(dataReader["ITEMTYPE"]);
                    Model.MODIFIEDUSER = dataReader["MODIFIEDUSER"] == null ? "" : Convert.ToString(dataReader["MODIFIEDUSER"]);
                    if (dataReader["MODIFIEDTIME"] != null && dataReader["MODIFIEDTIME"].ToString().Trim().IndexOf("0001") < 0 && dataReader["MODIFIEDTIME"].ToString().Trim().IndexOf("1900") < 0 && dataReader["MODIFIEDTIME"].ToString().Trim() != "")
                    {
                        Model.MODIFIEDTIME = Convert.ToDateTime(dataReader["MODIFIEDTIME"]);
                    }

                    ListRet.Add(Model);
                }
                dataReader.Close();
            }
            return ListRet;
        }
        /// <summary>
        /// 更新序号
        /// </summary>
        public static void GetSort(string sMODELGID)
        {
            // Renumbers LINENUM as 1..n in the current order of LINENUM, PACCGID and ITEMTYPE
            // descending. For example, stored numbers 1, 3, 3, 7 become 1, 2, 3, 4, with the two
            // 3s separated by PACCGID and then by ITEMTYPE.
            T_ALL_DA da = new T_ALL_DA();
            string sqlStr = "SELECT * from cw_cfs_model_item WITH(NOLOCK) where 1=1";
            // With an empty sMODELGID, the items of all models are renumbered together as one
            // sequence.
            if (!string.IsNullOrEmpty(sMODELGID))
            {
                sqlStr = sqlStr + " and MODELGID='" + SqlQuote(sMODELGID) + "'";
            }
            sqlStr = sqlStr + " order by LINENUM,PACCGID,ITEMTYPE desc";
            // A null DataSet means nothing is renumbered.
            DataSet tempDs = da.GetAllSQL(sqlStr);

            if (tempDs != null)
            {
                if (tempDs.Tables[0].Rows.Count > 0)
                {
                    // Each row is updated by its own statement with no transaction, so an
                    // exception part way leaves the earlier rows already renumbered.
                    for (int i = 0; i < tempDs.Tables[0].Rows.Count; i++)
                    {
                        sqlStr = "update cw_cfs_model_item set LINENUM=" + (i + 1) + " where gid='" + tempDs.Tables[0].Rows[i]["GID"].ToString() + "'";

                        bool result = da.GetExecuteSqlCommand(sqlStr);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// 新增方案
        /// </summary>
        public static DBResult onAddModel(string dataDiv, string USERID, string companyid)
        {
            DBResult dbres = new DBResult();
            // dataDiv is the new model's name; null or empty is rejected before any query runs.
            if (string.IsNullOrEmpty(dataDiv))
            {
                dbres.Success = false;
                dbres.Message = "方案名称不允许为空！";
                return dbres;
            }

            // The new model gets this STARTGID and the caller's company, while its items are
            // cloned from whichever model has ISDEFAULT=1.
            string STARTGID = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCwSTARTGID();
            T_ALL_DA da = new T_ALL_DA();
            // The GID is generated up front because the item GIDs built below are derived from it.
            string newGID = Guid.NewGuid().ToString();
            string sqlStr = "select top 1 GID from [cw_cfs_model] where ISDEFAULT=1";
            // An empty GID result counts as no default model and ends the method before anything
            // is inserted.
            string DEFAULTGID = da.GetStrSQL("GID", sqlStr);
            if (DEFAULTGID == "")
            {
                dbres.Success = false;
                dbres.Message = "没有默认方案，请联系管理员！";
                return dbres;
            }
            // tempDs keeps the default model's top-level items in LINENUM order. The parent
            // remapping below pairs them by position with the copied top-level items, so both
            // reads must use the same order.
            sqlStr = "SELECT * from cw_cfs_model_item WITH(NOLOCK) where MODELGID='" + DEFAULTGID + "' and [PACCGID]='0' order by LINENUM";
            DataSet tempDs = da.GetAllSQL(sqlStr);
            if (tempDs == null)
            {
                dbres.Success = false;
                dbres.Message = "没有默认方案项目，请联系管理员！";
                return dbres;
            }
            else
            {
                if (tempDs.Tables[0].Rows.Count == 0)
                {
                    dbres.Success = false;
                    dbres.Message = "没有默认方案项目，请联系管理员！";
                    return dbres;
                }
            }

            // The template-row and detail-row checks only test that such rows exist for the
            // default model. Their contents are not copied by this method, and any failed check
            // returns before anything is inserted.
            sqlStr = "SELECT * from cw_cfs_template WITH(NOLOCK) where MODELGID='" + DEFAULTGID + "' and ITEMGID in (SELECT gid from cw_cfs_model_item WITH(NOLOCK) where MODELGID='" + DEFAULTGID + "')";
            DataSet tempDs2 = da.GetAllSQL(sqlStr);
            if (tempDs2 == null)
            {
                dbres.Success = false;
                dbres.Message = "没有默认项目，请联系管理员！";
                return dbres;
            }
            else
            {
                if (tempDs2.Tables[0].Rows.Count == 0)
                {
                    dbres.Success = false;
                    dbres.Message = "没有默认项目，请联系管理员！";
                    return dbres;
                }
            }

            sqlStr = "SELECT * from cw_cfs_template_detail WITH(NOLOCK) where LINKGID in (select gid from cw_cfs_template where MODELGID='" + DEFAULTGID + "' and ITEMGID in (SELECT gid from cw_cfs_model_item WITH(NOLOCK) where MODELGID='" + DEFAULTGID + "'))";
            DataSet tempDs3 = da.GetAllSQL(sqlStr);
            if (tempDs3 == null)
            {
                dbres.Success = false;
                dbres.Message = "没有默认项目公式，请联系管理员！";
                return dbres;
            }
            else
            {
                if (tempDs3.Tables[0].Rows.Count == 0)
                {
                    dbres.Success = false;
                    dbres.Message = "没有默认项目公式，请联系管理员！";
                    return dbres;
                }
            }


            // The model row is inserted first with ISDEFAULT 0. If this insert fails, the method
            // returns "操作出错！" and writes nothing else.
            sqlStr = "INSERT INTO [cw_cfs_model] ([GID],[MODELNAME],[ISDEFAULT],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) VALUES ('" + newGID + "','" + SqlQuote(dataDiv) + "',0,'" + STARTGID + "','" + SqlQuote(companyid) + "','" + SqlQuote(USERID) + "',getdate())";
            bool result1 = da.GetExecuteSqlCommand(sqlStr);
            if (result1)
            {

                // Copies every item of the default model into the new model. Each item GID is
                // newGID with its last two characters replaced by LINENUM as two digits: if newGID
                // ends in ...a1b2, LINENUM 7 gives ...a107 and LINENUM 12 gives ...a112. PACCGID
                // is copied unchanged, so children still point at the default model's parents
                // until the loop below.
                sqlStr = "INSERT INTO [cw_cfs_model_item] ([GID],[MODELGID],[ITEMNAME],[LINENUM],[DETAILED],[ISALTER],[PACCGID],[ITEMTYPE],[MODIFIEDUSER],[MODIFIEDTIME])select (case when len(LINENUM)>1 then ('" + newGID.Substring(0, newGID.Length - 2) + "'+ CONVERT(nvarchar(2), [LINENUM])) else ('" + newGID.Substring(0, newGID.Length - 2) + "'+'0'+CONVERT(nvarchar(2), [LINENUM])) end) as [GID],'" + newGID + "' as [MODELGID],[ITEMNAME],[LINENUM],[DETAILED],[ISALTER],[PACCGID],[ITEMTYPE],[MODIFIEDUSER],[MODIFIEDTIME] from cw_cfs_model_item WITH(NOLOCK) where MODELGID='" + DEFAULTGID + "'";
                result1 = da.GetExecuteSqlCommand(sqlStr);
                if (result1)
                {
                    // Reads the copied top-level items back in LINENUM order, so position i here
                    // matches position i in tempDs.
                    sqlStr = "SELECT * from cw_cfs_model_item WITH(NOLOCK) where MODELGID='" + newGID + "' and [PACCGID]='0' order by LINENUM";
                    DataSet tempDs4 = da.GetAllSQL(sqlStr);

                    // If the read-back is empty, the copied children keep the default model's
                    // parent GIDs.
                    if (tempDs4 != null)
                    {
                        if (tempDs4.Tables[0].Rows.Count > 0)
                        {


                            for (int i = 0; i < tempDs4.Tables[0].Rows.Count; i++)
                            {
                                // For the i-th top-level item, every copied child of the new model
                                // whose PACCGID still holds the default model's i-th top-level GID
                                // is re-pointed to the new i-th GID. For example, if default
                                // parent P1 and new parent N1 are both first, children with
                                // PACCGID=P1 get N1. Top-level rows keep '0' because of the <>'0'
                                // test.
                                sqlStr = "update [cw_cfs_model_item] set [PACCGID]='" + tempDs4.Tables[0].Rows[i]["GID"].ToString() + "' where [MODELGID]='" + newGID + "' and [PACCGID]<>'0' and [PACCGID]='" + tempDs.Tables[0].Rows[i]["GID"].ToString() + "'";
                                result1 = da.GetExecuteSqlCommand(sqlStr);
                            }
                        }
                    }
                }
            }
            else
            {
                dbres.Success = false;
                dbres.Message = "操作出错！";
                return dbres;
            }
            dbres.Success = true;
            dbres.Message = "操作成功";
            return dbres;
        }

        /// <summary>
        /// Deletes one cw_cfs_template_detail row by head.GID (trimmed) inside a transaction. Any
        /// exception in the try, including a null head or GID, rolls back and returns the failure
        /// message instead of throwing. The parent template's totals are not recalculated here.
        /// </summary>
        public static DBResult DeleteDetail(RptCwCfsDetailEntity head)
        {
            DBResult dbres = new DBResult();

            //创建数据库连接
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection dbConnection = db.CreateConnection())
            {
                dbConnection.Open();
                // The transaction is opened on this connection and passed to ExecuteNonQuery, so
                // the delete runs inside it.
                DbTransaction dbTransaction = dbConnection.BeginTransaction();
                try
                {
                    #region cw_cfs_template_detail
                    DbCommand dbCommand1 = db.GetSqlStringCommand("delete from cw_cfs_template_detail where GID=@GID");
                    db.AddInParameter(dbCommand1, "@GID", DbType.String, head.GID.ToString().Trim());
                    db.ExecuteNonQuery(dbCommand1, dbTransaction);
                    #endregion

                    dbTransaction.Commit();
                }
                catch (Exception)
                {
                    dbTransaction.Rollback();
                    dbres.Success = false;
                    dbres.Message = "删除出现错误，请重试!";
                    return dbres;
                }
            }
            dbres.Success = true;
            dbres.Message = "操作成功";
            return dbres;
        }

        /// <summary>
        /// Recalculates one model's report for one period. isSaveRow makes sure the period's
        /// template and detail rows exist; SaveRow must come after it because SaveRow only updates
        /// rows and never inserts them.
        /// </summary>
        public static void GetRecount(string sMODELGID, string sACCDATE, string USERID, string companyid)
        {
            ///检查单据下行是否创建了行，否则创建
            isSaveRow(sMODELGID, sACCDATE, USERID, companyid);
            SaveRow(sMODELGID, sACCDATE, companyid);
        }
        /// <summary>
        /// Fills QTYLASTBLC and QTYBLC of the detail rows matched by strCondition from
        /// general-ledger data, choosing the formula by the row's ACCESS value; rows with any other
        /// ACCESS value keep their amounts. sACCDATE is a year-month such as "2024-03", and
        /// strCondition is appended as a raw predicate.
        /// </summary>
        public static void SaveRowDetail(string sACCDATE, string strCondition)
        {
            // Appending -01 and parsing, e.g. "2024-03" to 2024-03-01, throws before any
            // transaction starts when sACCDATE is not a year-month, so nothing is written.
            string sDateTime = sACCDATE + "-01";
            string YEAR = System.DateTime.Parse(sDateTime).Year.ToString();
            sACCDATE = SqlQuote(sACCDATE);
            // Every formula below sums only ledger rows with this STARTGID, ISENABLE=1 and not
            // deleted.
            string STARTGID = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetCwSTARTGID();
            // All four updates share one transaction, so any failure rolls back all of them. The
            // exception is not rethrown, and the method returns normally either way.
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    int inum = 0;
                    // For '损益发生额' rows, QTYLASTBLC sums the account's ledger rows over all periods
                    // with ACCDATE up to and including sACCDATE, and QTYBLC sums only sACCDATE. A
                    // ledger row whose ACCATTRIBUTE is not '损益' contributes QTYBLC; a '损益' row
                    // contributes QTYDR when DC is '借' and QTYCR otherwise. Accounts with no
                    // ledger rows get 0.
                    string sqlstr = "update cw_cfs_template_detail set QTYLASTBLC=isnull((select QTYBLC from (select LINKGID,isnull(sum(case when ACCATTRIBUTE<>'损益' then QTYBLC ELSE (case when DC='借' then QTYDR ELSE QTYCR END) END),0) as QTYBLC from VW_cw_genleg_accitems_gl WITH(NOLOCK) where ISENABLE=1 and (ISDELETE=0 or ISDELETE is NULL) and STARTGID='" + STARTGID + "' and ACCDATE<='" + sACCDATE + "' GROUP by LINKGID) as a where a.LINKGID=cw_cfs_template_detail.ACCGID),0),QTYBLC=isnull((select QTYBLC from (select LINKGID,isnull(sum(case when ACCATTRIBUTE<>'损益' then QTYBLC ELSE (case when DC='借' then QTYDR ELSE QTYCR END) END),0) as QTYBLC from VW_cw_genleg_accitems_gl WITH(NOLOCK) where ISENABLE=1 and (ISDELETE=0 or ISDELETE is NULL) and STARTGID='" + STARTGID + "' and ACCDATE='" + sACCDATE + "' GROUP by LINKGID) as a where a.LINKGID=cw_cfs_template_detail.ACCGID),0) where ACCESS='损益发生额' and " + strCondition;
                    inum = -1;
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);
                    // '借方发生额' rows use QTYBLC, or QTYDR for '损益' accounts, negated when DC is '贷'.
                    // For example, a '贷' account with QTYBLC 80 contributes -80. The cumulative
                    // and single-period split is the same as above.
                    sqlstr = "update cw_cfs_template_detail set QTYLASTBLC=isnull((select QTYBLC from (select LINKGID,isnull(sum(case when DC='贷' then (-(case when ACCATTRIBUTE<>'损益' then QTYBLC ELSE QTYDR END)) ELSE (case when ACCATTRIBUTE<>'损益' then QTYBLC ELSE QTYDR END) END),0) as QTYBLC from VW_cw_genleg_accitems_gl WITH(NOLOCK) where ISENABLE=1 and (ISDELETE=0 or ISDELETE is NULL) and STARTGID='" + STARTGID + "' and ACCDATE<='" + sACCDATE + "' GROUP by LINKGID) as a where a.LINKGID=cw_cfs_template_detail.ACCGID),0),QTYBLC=isnull((select QTYBLC from (select LINKGID,isnull(sum(case when DC='贷' then (-(case when ACCATTRIBUTE<>'损益' then QTYBLC ELSE QTYDR END)) ELSE (case when ACCATTRIBUTE<>'损益' then QTYBLC ELSE QTYDR END) END),0) as QTYBLC from VW_cw_genleg_accitems_gl WITH(NOLOCK) where ISENABLE=1 and (ISDELETE=0 or ISDELETE is NULL) and STARTGID='" + STARTGID + "' and ACCDATE='" + sACCDATE + "' GROUP by LINKGID) as a where a.LINKGID=cw_cfs_template_detail.ACCGID),0) where ACCESS='借方发生额' and " + strCondition;
                    inum = -2;
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);
                    // '贷方发生额' rows sum QTYCR, negated when DC is '借': a '借' account with QTYCR 50
                    // contributes -50, and a '贷' account contributes +50.
                    sqlstr = "update cw_cfs_template_detail set QTYLASTBLC=isnull((select QTYCR from (select LINKGID,isnull(sum(case when DC='借' then (-QTYCR) ELSE QTYCR END),0) as QTYCR from VW_cw_genleg_accitems_gl WITH(NOLOCK) where ISENABLE=1 and (ISDELETE=0 or ISDELETE is NULL) and STARTGID='" + STARTGID + "' and ACCDATE<='" + sACCDATE + "' GROUP by LINKGID) as a where a.LINKGID=cw_cfs_template_detail.ACCGID),0),QTYBLC=isnull((select QTYCR from (select LINKGID,isnull(sum(case when DC='借' then (-QTYCR) ELSE QTYCR END),0) as QTYCR from VW_cw_genleg_accitems_gl WITH(NOLOCK) where ISENABLE=1 and (ISDELETE=0 or ISDELETE is NULL) and STARTGID='" + STARTGID + "' and ACCDATE='" + sACCDATE + "' GROUP by LINKGID) as a where a.LINKGID=cw_cfs_template_detail.ACCGID),0) where ACCESS='贷方发生额' and " + strCondition;
                    inum = -3;
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);
                    // For '期初数' rows, QTYLASTBLC is the sum of QTYYEARBLC over initial-entry rows
                    // (IsInitialEntry=1) of the year given by the first four characters of
                    // sACCDATE, e.g. '2024'. QTYBLC is the sum of QTYYEARBLC over all rows at
                    // sACCDATE. This formula reads cw_genleg_accitems instead of the view.
                    sqlstr = "update cw_cfs_template_detail set QTYLASTBLC=isnull((select QTYYEARBLC from (select LINKGID,isnull(sum(QTYYEARBLC),0) as QTYYEARBLC from cw_genleg_accitems WITH(NOLOCK) where IsInitialEntry=1 and ISENABLE=1 and (ISDELETE=0 or ISDELETE is NULL) and STARTGID='" + STARTGID + "' and [YEAR]='" + sACCDATE.Trim().Substring(0, 4) + "' GROUP by LINKGID) as a where a.LINKGID=cw_cfs_template_detail.ACCGID),0),QTYBLC=isnull((select QTYYEARBLC from (select LINKGID,isnull(sum(QTYYEARBLC),0) as QTYYEARBLC from cw_genleg_accitems WITH(NOLOCK) where ISENABLE=1 and (ISDELETE=0 or ISDELETE is NULL) and STARTGID='" + STARTGID + "' and ACCDATE='" + sACCDATE + "' GROUP by LINKGID) as a where a.LINKGID=cw_cfs_template_detail.ACCGID),0) where ACCESS='期初数' and " + strCondition;
                    inum = -4;
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);

                    inum = 1;
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    tran.Dispose();
                }
            }
        }
        /// <summary>
        /// Recalculates every amount of one model and period in a fixed order: detail rows, system
        /// columns from details, subtotals, net-increase line, closing-balance line, final totals,
        /// then negative-amount moves. Each stage reads what the earlier stages committed, so
        /// reordering them changes the result. Each stage has its own transaction; a failed stage
        /// is rolled back and skipped while the later stages still run.
        /// </summary>
        public static void SaveRow(string sMODELGID, string sACCDATE, string companyid)
        {
            T_ALL_DA da = new T_ALL_DA();
            // The template rows whose details get filled come from the view, filtered by model,
            // period and company.
            string sqlStr = GetDataListSQL(sMODELGID, sACCDATE, companyid) + " order by LINENUM";
            DataSet tempDs = da.GetAllSQL(sqlStr);


            if (tempDs != null)
            {
                if (tempDs.Tables[0].Rows.Count > 0)
                {
                    for (int i = 0; i < tempDs.Tables[0].Rows.Count; i++)
                    {
                        // The condition is built from the template row's GID, so only that row's
                        // detail rows are recalculated in each call.
                        string strCondition = "LINKGID='" + tempDs.Tables[0].Rows[i]["GID"].ToString() + "'";
                        SaveRowDetail(sACCDATE, strCondition);
                    }
                }
            }
            // Quoted only now, after SaveRowDetail has received the raw period, because
            // SaveRowDetail quotes it itself; quoting earlier would double the quotes.
            sMODELGID = SqlQuote(sMODELGID);
            sACCDATE = SqlQuote(sACCDATE);
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    int inum = 0;
                    // QTYLASTBLC_S and QTYBLC_S of every template row of the model and period
                    // become the signed sum of its detail rows: OPERATORS '-' subtracts, anything
                    // else adds. Details +100 and -30 give 70. A row without details gets 0, which
                    // the subtotal and total stages then overwrite for their own lines.
                    string sqlstr = "update cw_cfs_template set QTYLASTBLC_S=isnull((select sum((case when OPERATORS='-' then (-QTYLASTBLC) ELSE QTYLASTBLC end)) from cw_cfs_template_detail WITH(NOLOCK) where LINKGID=cw_cfs_template.GID),0),QTYBLC_S=isnull((select sum((case when OPERATORS='-' then (-QTYBLC) ELSE QTYBLC end)) from cw_cfs_template_detail where LINKGID=cw_cfs_template.GID),0) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "'";
                    inum = -2;
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);

                    inum = 1;
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    tran.Dispose();
                }
            }

            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    int inum = 0;
                    // Subtotal lines are template rows whose item has DETAILED=1 and ITEMTYPE=''.
                    // Each gets, in all four _S and _H columns, the sum over detailed items with a
                    // non-empty ITEMTYPE that share its PACCGID, adding '现金流入' items and
                    // subtracting all others. For example, inflows of 500 and 120 with an outflow
                    // of 200 give 420. This also overwrites the subtotal's _H values.
                    string sqlstr = "update cw_cfs_template set QTYLASTBLC_S=isnull((select sum((case when ITEMTYPE='现金流入' then QTYLASTBLC_S else (-QTYLASTBLC_S) end)) from VW_CwCfsTemplate_ModelItem WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and DETAILED=1 and ITEMTYPE<>'' and PACCGID in (select PACCGID from VW_CwCfsTemplate_ModelItem WITH(NOLOCK) where ITEMGID=cw_cfs_template.ITEMGID)),0),QTYBLC_S=isnull((select sum((case when ITEMTYPE='现金流入' then QTYBLC_S else (-QTYBLC_S) end)) from VW_CwCfsTemplate_ModelItem WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and DETAILED=1 and ITEMTYPE<>'' and PACCGID in (select PACCGID from VW_CwCfsTemplate_ModelItem WITH(NOLOCK) where ITEMGID=cw_cfs_template.ITEMGID)),0),QTYLASTBLC_H=isnull((select sum((case when ITEMTYPE='现金流入' then QTYLASTBLC_H else (-QTYLASTBLC_H) end)) from VW_CwCfsTemplate_ModelItem WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and DETAILED=1 and ITEMTYPE<>'' and PACCGID in (select PACCGID from VW_CwCfsTemplate_ModelItem WITH(NOLOCK) where ITEMGID=cw_cfs_template.ITEMGID)),0),QTYBLC_H=isnull((select sum((case when ITEMTYPE='现金流入' then QTYBLC_H else (-QTYBLC_H) end)) from VW_CwCfsTemplate_ModelItem WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and DETAILED=1 and ITEMTYPE<>'' and PACCGID in (select PACCGID from VW_CwCfsTemplate_ModelItem WITH(NOLOCK) where ITEMGID=cw_cfs_template.ITEMGID)),0) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and ITEMGID in (SELECT gid from cw_cfs_model_item WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and DETAILED=1 and ITEMTYPE='')";
                    inum = -16;
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);

                    inum = 1;
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    tran.Dispose();
                }
            }
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    int inum = 0;
                    // The line whose name contains '四、现金净增加额' (DETAILED=0, ITEMTYPE='') receives
                    // the plain sum of all subtotal lines from the previous stage, e.g. subtotals
                    // 420, -150 and 30 give 300. If several items match the name, top 1 takes only
                    // one of them.
                    string sqlstr = "update cw_cfs_template set QTYLASTBLC_S=isnull((select sum(QTYLASTBLC_S) from VW_CwCfsTemplate_ModelItem WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and DETAILED=1 and ITEMTYPE=''),0),QTYBLC_S=isnull((select sum(QTYBLC_S) from VW_CwCfsTemplate_ModelItem WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and DETAILED=1 and ITEMTYPE=''),0),QTYLASTBLC_H=isnull((select sum(QTYLASTBLC_H) from VW_CwCfsTemplate_ModelItem WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and DETAILED=1 and ITEMTYPE=''),0),QTYBLC_H=isnull((select sum(QTYBLC_H) from VW_CwCfsTemplate_ModelItem WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and DETAILED=1 and ITEMTYPE=''),0) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and ITEMGID in (SELECT top 1 gid from cw_cfs_model_item WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ITEMNAME like '%四、现金净增加额%' and DETAILED=0 and ITEMTYPE='')";
                    inum = -17;
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);

                    inum = 1;
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    tran.Dispose();
                }
            }
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    int inum = 0;
                    // The line whose name contains '五、期末现金余额' receives the sum of the net-increase
                    // line and every row whose parent is that net-increase item, e.g. 300 plus a
                    // child row of 1000 gives 1300. It must run after the previous stage so the
                    // net-increase value is current.
                    string sqlstr = "update cw_cfs_template set QTYLASTBLC_S=isnull((select sum(QTYLASTBLC_S) from VW_CwCfsTemplate_ModelItem WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and (ITEMNAME like '%四、现金净增加额%' or PACCGID in (SELECT top 1 gid from cw_cfs_model_item WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ITEMNAME like '%四、现金净增加额%' and DETAILED=0 and ITEMTYPE=''))),0),QTYBLC_S=isnull((select sum(QTYBLC_S) from VW_CwCfsTemplate_ModelItem WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and (ITEMNAME like '%四、现金净增加额%' or PACCGID in (SELECT top 1 gid from cw_cfs_model_item WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ITEMNAME like '%四、现金净增加额%' and DETAILED=0 and ITEMTYPE=''))),0),QTYLASTBLC_H=isnull((select sum(QTYLASTBLC_H) from VW_CwCfsTemplate_ModelItem WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and (ITEMNAME like '%四、现金净增加额%' or PACCGID in (SELECT top 1 gid from cw_cfs_model_item WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ITEMNAME like '%四、现金净增加额%' and DETAILED=0 and ITEMTYPE=''))),0),QTYBLC_H=isnull((select sum(QTYBLC_H) from VW_CwCfsTemplate_ModelItem WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and (ITEMNAME like '%四、现金净增加额%' or PACCGID in (SELECT top 1 gid from cw_cfs_model_item WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ITEMNAME like '%四、现金净增加额%' and DETAILED=0 and ITEMTYPE=''))),0) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and ITEMGID in (SELECT top 1 gid from cw_cfs_model_item WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ITEMNAME like '%五、期末现金余额%' and DETAILED=0 and ITEMTYPE='')";
                    inum = -18;
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);

                    inum = 1;
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    tran.Dispose();
                }
            }
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    int inum = 0;
                    // Report columns become system plus adjustment: QTYBLC_S 300 and QTYBLC_H -20
                    // give QTYBLC 280. If either part is NULL the sum is NULL, and isnull stores
                    // 0.
                    string sqlstr = "update cw_cfs_template set QTYLASTBLC=isnull((QTYLASTBLC_S+QTYLASTBLC_H),0),QTYBLC=isnull((QTYBLC_S+QTYBLC_H),0) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "'";
                    inum = -19;
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);

                    inum = 1;
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    tran.Dispose();
                }
            }


            // Looks for negative cumulative amounts on six paired items matched by name: other
            // operating receipts and payments, investment receipts and payments, and borrowing
            // receipts and repayments. The rows are read after the totals above are written, so
            // those totals already include the negative values.
            string strWhere = "select * from VW_CwCfsTemplate_ModelItem WITH(NOLOCK) where 1=1 and MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and (ITEMNAME LIKE '%收到其他与经营活动有关的现金%' or ITEMNAME LIKE '%支付其他与经营活动有关的现金%' or ITEMNAME LIKE '%收回短期投资、长期债券投资和长期股权投资收到的现金%' or ITEMNAME LIKE '%短期投资、长期债券投资和长期股权投资支付的现金%' or ITEMNAME LIKE '%取得借款收到的现金%' or ITEMNAME LIKE '%偿还借款本金支付的现金%') and QTYLASTBLC<0 order by LINENUM";
            tempDs = da.GetAllSQL(strWhere);

            if (tempDs != null)
            {
                if (tempDs.Tables[0].Rows.Count > 0)
                {
                    for (int j = 0; j < tempDs.Tables[0].Rows.Count; j++)
                    {
                        string LINKNAME = "";
                        string LINKNAME_=  "";
                        // The view query returns only rows matching one of the six names, so one
                        // branch always sets LINKNAME to the row's own name and LINKNAME_ to its
                        // counterpart.
                        if (tempDs.Tables[0].Rows[j]["ITEMNAME"].ToString().IndexOf("收到其他与经营活动有关的现金") > -1)
                        {
                            LINKNAME = "收到其他与经营活动有关的现金";
                            LINKNAME_ = "支付其他与经营活动有关的现金";
                        }
                        else if (tempDs.Tables[0].Rows[j]["ITEMNAME"].ToString().IndexOf("支付其他与经营活动有关的现金") > -1)
                        {
                            LINKNAME = "支付其他与经营活动有关的现金";
                            LINKNAME_ = "收到其他与经营活动有关的现金";
                        }
                        else if (tempDs.Tables[0].Rows[j]["ITEMNAME"].ToString().IndexOf("收回短期投资、长期债券投资和长期股权投资收到的现金") > -1)
                        {
                            LINKNAME = "收回短期投资、长期债券投资和长期股权投资收到的现金";
                            LINKNAME_ = "短期投资、长期债券投资和长期股权投资支付的现金";
                        }
                        else if (tempDs.Tables[0].Rows[j]["ITEMNAME"].ToString().IndexOf("短期投资、长期债券投资和长期股权投资支付的现金") > -1)
                        {
                            LINKNAME = "短期投资、长期债券投资和长期股权投资支付的现金";
                            LINKNAME_ = "收回短期投资、长期债券投资和长期股权投资收到的现金";
                        }
                        else if (tempDs.Tables[0].Rows[j]["ITEMNAME"].ToString().IndexOf("取得借款收到的现金") > -1)
                        {
                            LINKNAME = "取得借款收到的现金";
                            LINKNAME_ = "偿还借款本金支付的现金";
                        }
                        else if (tempDs.Tables[0].Rows[j]["ITEMNAME"].ToString().IndexOf("偿还借款本金支付的现金") > -1)
                        {
                            LINKNAME = "偿还借款本金支付的现金";
                            LINKNAME_ = "取得借款收到的现金";
                        }
                        using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
                        {
                            try
                            {
                                int inum = 0;
                                // Adds the absolute amount to the counterpart. With QTYLASTBLC -50
                                // on '收到其他与经营活动有关的现金', the '支付其他与经营活动有关的现金' row gains 50 in
                                // QTYLASTBLC, and its _S and _H columns gain the negated _S and _H
                                // of the source row.
                                string sqlstr = "update cw_cfs_template set QTYLASTBLC=isnull((QTYLASTBLC+(" + tempDs.Tables[0].Rows[j]["QTYLASTBLC"].ToString() + "*-1)),0),QTYLASTBLC_S=isnull((QTYLASTBLC_S+(" + tempDs.Tables[0].Rows[j]["QTYLASTBLC_S"].ToString() + "*-1)),0),QTYLASTBLC_H=isnull((QTYLASTBLC_H+(" + tempDs.Tables[0].Rows[j]["QTYLASTBLC_H"].ToString() + "*-1)),0) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and ITEMGID=(SELECT top 1 gid from cw_cfs_model_item WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ITEMNAME like '%"+LINKNAME_+"%' and DETAILED=1 and ITEMTYPE<>'')";
                                inum = -4;
                                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);

                                inum = 1;
                                tran.Commit();
                            }
                            catch (Exception)
                            {
                                tran.Rollback();
                            }
                            finally
                            {
                                SqlHelper.CloseConnection();
                                tran.Dispose();
                            }
                        }
                        using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
                        {
                            try
                            {
                                int inum = 0;
                                // Then subtracts the negative amounts from the source row itself,
                                // so -50 - (-50) leaves it at 0, and likewise for _S and _H. When
                                // one item of the pair is '现金流入' and the other is not, the
                                // subtotal's inflow minus outflow is unchanged: inflow -50 with
                                // outflow 200 nets -250, as does inflow 0 with outflow 250.
                                string sqlstr = "update cw_cfs_template set QTYLASTBLC=isnull((QTYLASTBLC-(" + tempDs.Tables[0].Rows[j]["QTYLASTBLC"].ToString() + ")),0),QTYLASTBLC_S=isnull((QTYLASTBLC_S-(" + tempDs.Tables[0].Rows[j]["QTYLASTBLC_S"].ToString() + ")),0),QTYLASTBLC_H=isnull((QTYLASTBLC_H-(" + tempDs.Tables[0].Rows[j]["QTYLASTBLC_H"].ToString() + ")),0) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and ITEMGID=(SELECT top 1 gid from cw_cfs_model_item WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ITEMNAME like '%" + LINKNAME + "%' and DETAILED=1 and ITEMTYPE<>'')";
                                inum = -5;
                                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);

                                inum = 1;
                                tran.Commit();
                            }
                            catch (Exception)
                            {
                                tran.Rollback();
                            }
                            finally
                            {
                                SqlHelper.CloseConnection();
                                tran.Dispose();
                            }
                        }
                    }
                }
            }
            // Repeats the same moves for the current-period QTYBLC, QTYBLC_S and QTYBLC_H columns,
            // selected separately by QTYBLC<0; a row can be negative in one column set and not in
            // the other.
            string strWhere2 = "select * from VW_CwCfsTemplate_ModelItem WITH(NOLOCK) where 1=1 and MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and (ITEMNAME LIKE '%收到其他与经营活动有关的现金%' or ITEMNAME LIKE '%支付其他与经营活动有关的现金%' or ITEMNAME LIKE '%收回短期投资、长期债券投资和长期股权投资收到的现金%' or ITEMNAME LIKE '%短期投资、长期债券投资和长期股权投资支付的现金%' or ITEMNAME LIKE '%取得借款收到的现金%' or ITEMNAME LIKE '%偿还借款本金支付的现金%') and QTYBLC<0 order by LINENUM";
            tempDs = da.GetAllSQL(strWhere2);

            if (tempDs != null)
            {
                if (tempDs.Tables[0].Rows.Count > 0)
                {
                    for (int j = 0; j < tempDs.Tables[0].Rows.Count; j++)
                    {
                        string LINKNAME = "";
                        string LINKNAME_ = "";
                        if (tempDs.Tables[0].Rows[j]["ITEMNAME"].ToString().IndexOf("收到其他与经营活动有关的现金") > -1)
                        {
                            LINKNAME = "收到其他与经营活动有关的现金";
                            LINKNAME_ = "支付其他与经营活动有关的现金";
                        }
                        else if (tempDs.Tables[0].Rows[j]["ITEMNAME"].ToString().IndexOf("支付其他与经营活动有关的现金") > -1)
                        {
                            LINKNAME = "支付其他与经营活动有关的现金";
                            LINKNAME_ = "收到其他与经营活动有关的现金";
                        }
                        else if (tempDs.Tables[0].Rows[j]["ITEMNAME"].ToString().IndexOf("收回短期投资、长期债券投资和长期股权投资收到的现金") > -1)
                        {
                            LINKNAME = "收回短期投资、长期债券投资和长期股权投资收到的现金";
                            LINKNAME_ = "短期投资、长期债券投资和长期股权投资支付的现金";
                        }
                        else if (tempDs.Tables[0].Rows[j]["ITEMNAME"].ToString().IndexOf("短期投资、长期债券投资和长期股权投资支付的现金") > -1)
                        {
                            LINKNAME = "短期投资、长期债券投资和长期股权投资支付的现金";
                            LINKNAME_ = "收回短期投资、长期债券投资和长期股权投资收到的现金";
                        }
                        else if (tempDs.Tables[0].Rows[j]["ITEMNAME"].ToString().IndexOf("取得借款收到的现金") > -1)
                        {
                            LINKNAME = "取得借款收到的现金";
                            LINKNAME_ = "偿还借款本金支付的现金";
                        }
                        else if (tempDs.Tables[0].Rows[j]["ITEMNAME"].ToString().IndexOf("偿还借款本金支付的现金") > -1)
                        {
                            LINKNAME = "偿还借款本金支付的现金";
                            LINKNAME_ = "取得借款收到的现金";
                        }
                        using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
                        {
                            try
                            {
                                int inum = 0;
                                // The counterpart gains the absolute current-period amounts, e.g.
                                // QTYBLC -30 on the source adds 30 here.
                                string sqlstr = "update cw_cfs_template set QTYBLC=isnull((QTYBLC+(" + tempDs.Tables[0].Rows[j]["QTYBLC"].ToString() + "*-1)),0),QTYBLC_S=isnull((QTYBLC_S+(" + tempDs.Tables[0].Rows[j]["QTYBLC_S"].ToString() + "*-1)),0),QTYBLC_H=isnull((QTYBLC_H+(" + tempDs.Tables[0].Rows[j]["QTYBLC_H"].ToString() + "*-1)),0) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and ITEMGID=(SELECT top 1 gid from cw_cfs_model_item WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ITEMNAME like '%" + LINKNAME_ + "%' and DETAILED=1 and ITEMTYPE<>'')";
                                inum = -4;
                                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);

                                inum = 1;
                                tran.Commit();
                            }
                            catch (Exception)
                            {
                                tran.Rollback();
                            }
                            finally
                            {
                                SqlHelper.CloseConnection();
                                tran.Dispose();
                            }
                        }
                        using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
                        {
                            try
                            {
                                int inum = 0;
                                // The source row's current-period amounts are brought to 0 by
                                // subtracting their own negative values.
                                string sqlstr = "update cw_cfs_template set QTYBLC=isnull((QTYBLC-(" + tempDs.Tables[0].Rows[j]["QTYBLC"].ToString() + ")),0),QTYBLC_S=isnull((QTYBLC_S-(" + tempDs.Tables[0].Rows[j]["QTYBLC_S"].ToString() + ")),0),QTYBLC_H=isnull((QTYBLC_H-(" + tempDs.Tables[0].Rows[j]["QTYBLC_H"].ToString() + ")),0) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' and ITEMGID=(SELECT top 1 gid from cw_cfs_model_item WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ITEMNAME like '%" + LINKNAME + "%' and DETAILED=1 and ITEMTYPE<>'')";
                                inum = -5;
                                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);

                                inum = 1;
                                tran.Commit();
                            }
                            catch (Exception)
                            {
                                tran.Rollback();
                            }
                            finally
                            {
                                SqlHelper.CloseConnection();
                                tran.Dispose();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Makes sure template and detail rows exist for sMODELGID at sACCDATE by copying them from
        /// a source period with zero amounts, new NEWID() GIDs, and the caller's company and user.
        /// The source is tried in this order: the same model's latest period in the same year, then
        /// the default model's latest period in that year, then the default model's latest period
        /// of any year.
        /// </summary>
        public static void isSaveRow(string sMODELGID, string sACCDATE, string USERID, string companyid)
        {
            // Inputs are quoted once here and used quoted in every statement below; the later
            // comparison with tempGID is also between quoted values.
            sMODELGID = SqlQuote(sMODELGID);
            sACCDATE = SqlQuote(sACCDATE);
            USERID = SqlQuote(USERID);
            companyid = SqlQuote(companyid);
            T_ALL_DA da = new T_ALL_DA();
            string oldDEFAULTGID = "";
            // When the period already has rows, this lookup returns sACCDATE itself, oldDEFAULTGID
            // stays empty, and nothing is copied.
            string tempGID = da.GetStrSQL("ACCDATE", "select top 1 ACCDATE from cw_cfs_template WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and ACCDATE='" + sACCDATE + "' group by ACCDATE order by ACCDATE desc");
            if (tempGID == "")
            {
                //查找项目年月最近一次已经保存的
                tempGID = da.GetStrSQL("ACCDATE", "select top 1 ACCDATE from cw_cfs_template WITH(NOLOCK) where MODELGID='" + sMODELGID + "' and SUBSTRING(convert(varchar,(ACCDATE + '-01'),23),1,4)=SUBSTRING(convert(varchar,'" + sACCDATE + "-01',23),1,4) group by ACCDATE order by ACCDATE desc");
                if (tempGID == "")
                {
               
                    // oldDEFAULTGID is set only on this path. From here on, a non-empty value
                    // means the rows come from the default model, and their ITEMGIDs must be
                    // remapped by item name.
                    oldDEFAULTGID = da.GetStrSQL("GID", "select top 1 GID from [cw_cfs_model] where ISDEFAULT=1");

                    // The default model's periods are searched with the same year rule as above.
                    tempGID = da.GetStrSQL("ACCDATE", "select top 1 ACCDATE from cw_cfs_template WITH(NOLOCK) where MODELGID='" + oldDEFAULTGID + "' and SUBSTRING(convert(varchar,(ACCDATE + '-01'),23),1,4)=SUBSTRING(convert(varchar,'" + sACCDATE + "-01',23),1,4) group by ACCDATE order by ACCDATE desc");
                    if(tempGID=="")
                    {
                        // Falls back to the default model's latest period of any year when it has
                        // none in the requested year.
                        tempGID = da.GetStrSQL("ACCDATE", "select top 1 ACCDATE from cw_cfs_template WITH(NOLOCK) where MODELGID='" + oldDEFAULTGID + "' group by ACCDATE order by ACCDATE desc");
                    } 
                }
            }
           
            // tempGID is read from the database and is quoted before being placed in the SQL
            // below.
            tempGID = SqlQuote(tempGID);
            // tempGID differs from sACCDATE when the target model has no rows of its own for the
            // period. It equals sACCDATE only when the first lookup found the period, or when the
            // default model has rows for exactly this period.
            if (tempGID != sACCDATE)
            {
                #region 只生成初始化的报表及其下行
                // Copy within the same model: the template rows at tempGID keep their ITEMGID.
                if (oldDEFAULTGID=="")
                {
                    using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
                    {
                        try
                        {
                            //创建现金流量表模板
                            string sqlstr = "INSERT INTO [cw_cfs_template]([GID],[MODELGID],[ITEMGID],[ACCDATE],[QTYLASTBLC],[QTYBLC],[QTYLASTBLC_S],[QTYBLC_S],[QTYLASTBLC_H],[QTYBLC_H],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) SELECT NEWID() as [GID],[MODELGID],[ITEMGID],'" + sACCDATE + "' as [ACCDATE],0 as [QTYLASTBLC],0 as [QTYBLC],0 as [QTYLASTBLC_S],0 as [QTYBLC_S],0 as [QTYLASTBLC_H],0 as [QTYBLC_H],[STARTGID],'" + companyid + "' as [CORPID],'" + USERID + "' as [MODIFIEDUSER],GETDATE() FROM [cw_cfs_template] where ACCDATE='" + tempGID + "' and MODELGID='" + sMODELGID + "'";
                            int inum = -2;
                            // Template rows must be inserted before the details, because each
                            // detail's new LINKGID is looked up among the template rows just
                            // created for sACCDATE. Each copied detail goes from its old LINKGID
                            // to the old template row, from that row's ITEMGID to the item name,
                            // from the name to the model item, and from that item to the new
                            // template row. If any step finds nothing, LINKGID becomes ''.
                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);
                            //创建现金流量表模板附表

                            sqlstr = "INSERT INTO [cw_cfs_template_detail]([GID],[LINKGID],[ACCGID],[OPERATORS],[ACCESS],[QTYLASTBLC],[QTYBLC],[MODIFIEDUSER],[MODIFIEDTIME]) SELECT NEWID() as [GID],[LINKGID]=isnull((SELECT top 1 [GID] FROM [cw_cfs_template] where ACCDATE='" + sACCDATE + "' and MODELGID='" + sMODELGID + "' and ITEMGID=(select top 1 gid from cw_cfs_model_item where MODELGID='" + sMODELGID + "' and ITEMNAME=(select top 1 ITEMNAME from cw_cfs_model_item where MODELGID='" + sMODELGID + "' and gid=(select top 1 ITEMGID from cw_cfs_template where ACCDATE='" + tempGID + "' and MODELGID='" + sMODELGID + "' and gid=[cw_cfs_template_detail].LINKGID)))),''),[ACCGID],[OPERATORS],[ACCESS],0 as [QTYLASTBLC],0 as [QTYBLC],'" + USERID + "' as [MODIFIEDUSER],GETDATE() FROM [cw_cfs_template_detail] WITH(NOLOCK) where LINKGID in (SELECT [GID] FROM [cw_cfs_template] WITH(NOLOCK) where ACCDATE='" + tempGID + "' and MODELGID='" + sMODELGID + "')";
                            inum = -3;
                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);

                            inum = 1;
                            tran.Commit();
                        }
                        catch (Exception)
                        {
                            tran.Rollback();
                        }
                        finally
                        {
                            SqlHelper.CloseConnection();
                            tran.Dispose();
                        }
                    }
                }
                else
                   
                {
                    // Copy from the default model: a template row's ITEMGID is replaced by the GID
                    // of sMODELGID's item with the same ITEMNAME as the default model's item, or
                    // '' when no such name exists; e.g. default item D7 named X becomes item M7
                    // named X. INSERT ... SELECT maps columns by position, so the [sMODELGID]
                    // alias still fills MODELGID.
                    using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
                    {
                        try
                        {
                            //创建现金流量表模板,重设ITEMGID
                            string sqlstr = "INSERT INTO [cw_cfs_template]([GID],[MODELGID],[ITEMGID],[ACCDATE],[QTYLASTBLC],[QTYBLC],[QTYLASTBLC_S],[QTYBLC_S],[QTYLASTBLC_H],[QTYBLC_H],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) SELECT NEWID() as [GID],'" + sMODELGID + "' as [sMODELGID],[ITEMGID]=isnull((select top 1 GID from cw_cfs_model_item where MODELGID='" + sMODELGID + "' and ITEMNAME=(select top 1 ITEMNAME from cw_cfs_model_item where MODELGID='" + oldDEFAULTGID + "' and gid=[cw_cfs_template].ITEMGID)),''),'" + sACCDATE + "' as [ACCDATE],0 as [QTYLASTBLC],0 as [QTYBLC],0 as [QTYLASTBLC_S],0 as [QTYBLC_S],0 as [QTYLASTBLC_H],0 as [QTYBLC_H],[STARTGID],'" + companyid + "' as [CORPID],'" + USERID + "' as [MODIFIEDUSER],GETDATE() FROM [cw_cfs_template] where ACCDATE='" + tempGID + "' and MODELGID='" + oldDEFAULTGID + "'";
                            int inum = -2;
                            // Details are re-linked through the same name chain, starting from the
                            // default model's template rows at tempGID, so this insert must follow
                            // the template insert above.
                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);
                           
                            //创建现金流量表模板附表

                            sqlstr = "INSERT INTO [cw_cfs_template_detail]([GID],[LINKGID],[ACCGID],[OPERATORS],[ACCESS],[QTYLASTBLC],[QTYBLC],[MODIFIEDUSER],[MODIFIEDTIME]) SELECT NEWID() as [GID],[LINKGID]=isnull((SELECT top 1 [GID] FROM [cw_cfs_template] where ACCDATE='" + sACCDATE + "' and MODELGID='" + sMODELGID + "' and ITEMGID=(select top 1 gid from cw_cfs_model_item where MODELGID='" + sMODELGID + "' and ITEMNAME=(select top 1 ITEMNAME from cw_cfs_model_item where MODELGID='" + oldDEFAULTGID + "' and gid=(select top 1 ITEMGID from cw_cfs_template where ACCDATE='" + tempGID + "' and MODELGID='" + oldDEFAULTGID + "' and gid=[cw_cfs_template_detail].LINKGID)))),''),[ACCGID],[OPERATORS],[ACCESS],0 as [QTYLASTBLC],0 as [QTYBLC],'" + USERID + "' as [MODIFIEDUSER],GETDATE() FROM [cw_cfs_template_detail] WITH(NOLOCK) where LINKGID in (SELECT [GID] FROM [cw_cfs_template] WITH(NOLOCK) where ACCDATE='" + tempGID + "' and MODELGID='" + oldDEFAULTGID + "')";
                            inum = -3;
                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);

                            inum = 1;
                            tran.Commit();
                        }
                        catch (Exception)
                        {
                            tran.Rollback();
                        }
                        finally
                        {
                            SqlHelper.CloseConnection();
                            tran.Dispose();
                        }
                    }
                }
                
                #endregion
            }
            else
            {
                    // Reached when the default model already has rows for this exact period, so
                    // the copy comes from the default model at sACCDATE. If the target model had
                    // its own rows at sACCDATE, the first lookup would have returned without
                    // setting oldDEFAULTGID, and this path would not run.
                    if (oldDEFAULTGID != "")
                    {
                        using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
                        {
                            try
                            {
                                //创建现金流量表模板
                                string sqlstr = "INSERT INTO [cw_cfs_template]([GID],[MODELGID],[ITEMGID],[ACCDATE],[QTYLASTBLC],[QTYBLC],[QTYLASTBLC_S],[QTYBLC_S],[QTYLASTBLC_H],[QTYBLC_H],[STARTGID],[CORPID],[MODIFIEDUSER],[MODIFIEDTIME]) SELECT NEWID() as [GID],'" + sMODELGID + "' as [sMODELGID],[ITEMGID]=isnull((select top 1 GID from cw_cfs_model_item where MODELGID='" + sMODELGID + "' and ITEMNAME=(select top 1 ITEMNAME from cw_cfs_model_item where MODELGID='" + oldDEFAULTGID + "' and gid=[cw_cfs_template].ITEMGID)),''),'" + sACCDATE + "' as [ACCDATE],0 as [QTYLASTBLC],0 as [QTYBLC],0 as [QTYLASTBLC_S],0 as [QTYBLC_S],0 as [QTYLASTBLC_H],0 as [QTYBLC_H],[STARTGID],'" + companyid + "' as [CORPID],'" + USERID + "' as [MODIFIEDUSER],GETDATE() FROM [cw_cfs_template] where ACCDATE='" + tempGID + "' and MODELGID='" + oldDEFAULTGID + "'";
                                int inum = -2;
                                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);

                                //创建现金流量表模板附表

                                sqlstr = "INSERT INTO [cw_cfs_template_detail]([GID],[LINKGID],[ACCGID],[OPERATORS],[ACCESS],[QTYLASTBLC],[QTYBLC],[MODIFIEDUSER],[MODIFIEDTIME]) SELECT NEWID() as [GID],[LINKGID]=isnull((SELECT top 1 [GID] FROM [cw_cfs_template] where ACCDATE='" + sACCDATE + "' and MODELGID='" + sMODELGID + "' and ITEMGID=(select top 1 gid from cw_cfs_model_item where MODELGID='" + sMODELGID + "' and ITEMNAME=(select top 1 ITEMNAME from cw_cfs_model_item where MODELGID='" + oldDEFAULTGID + "' and gid=(select top 1 ITEMGID from cw_cfs_template where ACCDATE='" + tempGID + "' and MODELGID='" + oldDEFAULTGID + "' and gid=[cw_cfs_template_detail].LINKGID)))),''),[ACCGID],[OPERATORS],[ACCESS],0 as [QTYLASTBLC],0 as [QTYBLC],'" + USERID + "' as [MODIFIEDUSER],GETDATE() FROM [cw_cfs_template_detail] WITH(NOLOCK) where LINKGID in (SELECT [GID] FROM [cw_cfs_template] WITH(NOLOCK) where ACCDATE='" + tempGID + "' and MODELGID='" + oldDEFAULTGID + "')";
                                inum = -3;
                                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);

                                inum = 1;
                                tran.Commit();
                            }
                            catch (Exception)
                            {
                                tran.Rollback();
                            }
                            finally
                            {
                                SqlHelper.CloseConnection();
                                tran.Dispose();
                            }
                        }
                    }
            }
        }

        /// <summary>
        /// Checks that the balance sheet (cw_sofp_template) balances for the period. When it does,
        /// the method returns the QTYLASTBLC of its LINENUM=2 line as the Message text with Success
        /// true.
        /// </summary>
        public static DBResult onIsCwSofp(string sACCDATE, string companyid)
        {
            DBResult dbres = new DBResult();

            T_ALL_DA da = new T_ALL_DA();
            sACCDATE = SqlQuote(sACCDATE);

            // inum receives QTYLASTBLC minus QTYLASTBLC2 of the balance sheet's last line.
            decimal inum = 0;
            try
            {
                // The line with the highest LINENUM must have QTYLASTBLC equal to QTYLASTBLC2. A
                // difference, e.g. 1000 against 998, fails with the imbalance message, and a value
                // that cannot be parsed fails the same way.
                inum = decimal.Parse(da.GetStrSQL("inum", "SELECT top 1 (QTYLASTBLC-QTYLASTBLC2) as inum from cw_sofp_template where ACCDATE='" + sACCDATE + "' ORDER BY LINENUM DESC"));
                if (inum != 0)
                {
                    dbres.Success = false;
                    dbres.Message = "资产负债表不平衡，请先调整！";
                    return dbres;
                }
            }
            catch (Exception)
            {
                dbres.Success = false;
                dbres.Message = "资产负债表不平衡，请先调整！";
                return dbres;
            }
            // This read is outside the try, so a LINENUM=2 value that cannot be parsed throws to
            // the caller instead of returning a failure.
            decimal cf_ = decimal.Parse(da.GetStrSQL("QTYLASTBLC", "SELECT isnull(QTYLASTBLC,0) as QTYLASTBLC from cw_sofp_template where ACCDATE='" + sACCDATE + "' and LINENUM=2"));

            dbres.Success = true;
            // The amount travels as Message text, e.g. "1300.00", and onAutoLevel parses it back
            // with decimal.Parse.
            dbres.Message = cf_.ToString();
            return dbres;

        }

        /// <summary>
        /// Brings the cash-flow report's last line into line with the balance sheet by putting the
        /// differences into the adjustment columns of the '支付其他与经营活动有关的现金' item, then recounting.
        /// </summary>
        public static void onAutoLevel(string sMODELGID, string sACCDATE, string USERID, string companyid)
        {
            T_ALL_DA da = new T_ALL_DA();

            decimal cf = 0;
            int inum = 0;
            DBResult dbres = onIsCwSofp(sACCDATE, companyid);
            // When the balance sheet does not balance, the message contains '不平衡' and cf stays 0,
            // so the cumulative target becomes 0.
            if (dbres.Message.IndexOf("不平衡") < 0)
            {
                cf = decimal.Parse(dbres.Message.ToString());
            }
            // cf_ is the QTYYEARBLC of the LINENUM=2 line and is the target for the current-period
            // column.
            decimal cf_ = decimal.Parse(da.GetStrSQL("QTYYEARBLC", "SELECT isnull(QTYYEARBLC,0) as QTYYEARBLC from cw_sofp_template where ACCDATE='" + SqlQuote(sACCDATE) + "' and LINENUM=2"));
            // The row with the highest LINENUM is taken as the report's final line. If there are
            // no rows, the method returns without changing anything.
            string strWhere = "SELECT top 1 * from VW_CwCfsTemplate_ModelItem where MODELGID='" + SqlQuote(sMODELGID) + "' and ACCDATE='" + SqlQuote(sACCDATE) + "' ORDER BY LINENUM DESC";
            DataSet tempDs = da.GetAllSQL(strWhere);
            if (tempDs == null || tempDs.Tables[0].Rows.Count == 0)
            {
                return;
            }
            // Differences to the targets: a last-line QTYLASTBLC of 1300 with cf 1200 gives ha
            // 100, and a QTYBLC of 80 with cf_ 90 gives hb -10.
            decimal ha = decimal.Parse(tempDs.Tables[0].Rows[0]["QTYLASTBLC"].ToString()) - cf;
            decimal hb = decimal.Parse(tempDs.Tables[0].Rows[0]["QTYBLC"].ToString()) - cf_;
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // ha and hb are added to QTYLASTBLC_H and QTYBLC_H of the first item whose
                    // name contains '支付其他与经营活动有关的现金'. A negative value produces text such as
                    // QTYBLC_H+-10, which SQL accepts. If that item is subtracted in its subtotal,
                    // the final line drops by the same amount after the recount, e.g. 1300 - 100 =
                    // 1200.
                    string sqlstr = "update cw_cfs_template set QTYLASTBLC_H=isnull((QTYLASTBLC_H+" + ha + "),0),QTYBLC_H=isnull((QTYBLC_H+" + hb + "),0) where MODELGID='" + SqlQuote(sMODELGID) + "' and ACCDATE='" + SqlQuote(sACCDATE) + "' and ITEMGID=(SELECT top 1 GID from cw_cfs_model_item where MODELGID='" + SqlQuote(sMODELGID) + "' and ITEMNAME like '%支付其他与经营活动有关的现金%')";
                    inum = -1;
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlstr);

                    inum = 1;
                    tran.Commit();
                }
                catch (Exception)
                {
                    tran.Rollback();
                }
                finally
                {
                    SqlHelper.CloseConnection();
                    tran.Dispose();
                }
            }
            // The recount keeps this adjustment. SaveRow rewrites _H only on subtotal and total
            // lines and in the negative-amount moves, so the new _H flows into the item's
            // QTYLASTBLC and QTYBLC and up through the totals.
            GetRecount(sMODELGID, sACCDATE, USERID, companyid);
        }
    }




}
