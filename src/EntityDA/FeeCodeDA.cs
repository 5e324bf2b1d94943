/*
 * Reads fee codes from the code_fee table through WebSqlHelper.SqlHelper. GetFeeCodeByID maps one
 * row onto FeeCodeEntity by column position. The list methods return DataSets: one with every
 * column and one shaped for a drop-down. No method writes data, and no state is kept between
 * calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    public class FeeCodeDA
    {
        #region Parameter

        private const string PARM_FEECODE_GID = "@gid";               //流水帐号
        private const string PARM_FEECODE_FEE_CODENAME = "@fee_codename";       //费用简码
        private const string PARM_FEECODE_NAME = "@name";           //费用全称
        private const string PARM_FEECODE_DESCRIPTION = "@description";    //描述
        private const string PARM_FEECODE_ISSEA = "@is_sea";      //是否海运 是为true 否为false
        private const string PARM_FEECODE_ISAIR = "@is_air";        //是否空运 是为true 否为false
        private const string PARM_FEECODE_DEFAULT_UNIT = "@default_unit";    //单位默认为1
        private const string PARM_FEECODE_DEFAULT_DEBIT = "@default_debit";    //借方科目 对应的主键整数类型
        private const string PARM_FEECODE_DEFAULT_CREDIT = "@default_credit";    //贷方科目 对应的主键整数类型

        #endregion Parameter

        #region StoreProcedure

        #endregion StoreProcedure

        #region SQL
        //根据GID查询费用代码
        private const string SQL_SELECT_FEECODE_BY_ID = " SELECT GID, FEECODE, NAME, DESCRIPTION, DEFAULTCURR, ISSEA, ISAIR, DEFAULTUNIT, DEFAULTDEBIT, DEFAULTCREDIT "
                                                      + " FROM code_fee WHERE GID = @gid "
                                                      ;  
        //获取所有费用代码的信息
        private const string SQL_SELECT_FEECODE_ALL = " SELECT GID, FEECODE, NAME, DESCRIPTION, DEFAULTCURR, ISSEA, ISAIR, DEFAULTUNIT, DEFAULTDEBIT, DEFAULTCREDIT "
                                                    + " FROM code_fee ";

        //获取下拉列表项
        private const string SQL_SELECT_FEECODE_LIST = " SELECT ISNULL(FEECODE,'')+'    '+ISNULL(Name,'') AS FullName,Name FROM code_fee";
        #endregion SQL

        #region 查询
        /// <summary>
        /// Like the currency lookup, this returns an empty FeeCodeEntity rather than null when
        /// nothing matches the GID.
        /// </summary>
        public FeeCodeEntity GetFeeCodeByID(string strGID)
        {
            FeeCodeEntity objFeeCodeEntity = null;

            SqlParameter parmGID = new SqlParameter(PARM_FEECODE_GID, SqlDbType.VarChar, 36);
            parmGID.Value = strGID;

            using (SqlDataReader dr = WebSqlHelper.SqlHelper.ExecuteReader(
                WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_FEECODE_BY_ID, parmGID))
            {
                try
                {
                    objFeeCodeEntity = new FeeCodeEntity();
                    // If several rows share the GID, later rows overwrite earlier values column by
                    // column, skipping NULL columns.
                    while (dr.Read())
                    {
                        if (!dr.IsDBNull(0)) objFeeCodeEntity.GID = dr.GetString(0);
                        if (!dr.IsDBNull(1)) objFeeCodeEntity.FeeCode = dr.GetString(1);
                        if (!dr.IsDBNull(2)) objFeeCodeEntity.Name = dr.GetString(2);
                        if (!dr.IsDBNull(3)) objFeeCodeEntity.Description = dr.GetString(3);
                        if (!dr.IsDBNull(4)) objFeeCodeEntity.DefaultCurrency = dr.GetString(4);
                        // ISSEA and ISAIR are read with GetBoolean, and DEFAULTUNIT, DEFAULTDEBIT
                        // and DEFAULTCREDIT with GetInt32, so a column of another type throws on
                        // read.
                        if (!dr.IsDBNull(5)) objFeeCodeEntity.IsSea = dr.GetBoolean(5);
                        if (!dr.IsDBNull(6)) objFeeCodeEntity.IsAir = dr.GetBoolean(6);
                        if (!dr.IsDBNull(7)) objFeeCodeEntity.DefaultUnit = dr.GetInt32(7);
                        if (!dr.IsDBNull(8)) objFeeCodeEntity.DefaultDebit = dr.GetInt32(8);
                        if (!dr.IsDBNull(9)) objFeeCodeEntity.DefaultCredit = dr.GetInt32(9);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            return objFeeCodeEntity;
        }

        public DataSet GetFeeCodeListALL()
        {
            DataSet ds = new DataSet();
            // Returns every column of every fee code in one table, with no filtering or ordering.
            ds = WebSqlHelper.SqlHelper.ExecuteDataset(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_FEECODE_ALL);
            return ds;
        }

        /// <summary>
        /// Each row's FullName joins FEECODE and Name with four spaces and turns NULL parts into
        /// empty text, so code AB with name Freight gives "AB    Freight" and a NULL code gives "
        /// Freight".
        /// </summary>
        public DataSet GetFeeCodeList()
        {
            DataSet ds = new DataSet();
            ds = WebSqlHelper.SqlHelper.ExecuteDataset(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_FEECODE_LIST);
            return ds;
        }

        /// <summary>
        /// Runs the caller's SQL text unchanged with no parameters and returns whatever tables it
        /// produces.
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            DataSet ds = new DataSet();
            ds = WebSqlHelper.SqlHelper.ExecuteDataset(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }
        #endregion 查询

    }
}
