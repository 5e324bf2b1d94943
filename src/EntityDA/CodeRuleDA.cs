/*
 * Reads one code_rule record by its GID into a CodeRuleEntity, using a parameterized SELECT
 * through SqlHelper and a data reader. Each selected column is copied into the matching entity
 * property only when it is not NULL, addressed by its ordinal position in SQL_SELECT_INFO.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// CODE_RULE 数据库访问层
    /// </summary>
    public class CodeRuleDA
    {
        #region 成员变量
        //查询CODE_RULE指定信息
        private const string SQL_SELECT_INFO = "select GID,RULENAME,RULECONTENT,RULEDATE,RULEYEAR,RULENOLENGTH,ISSTARTUSING,ISALLOWEDITS,ISCLEAREDINEARLY,ISCOMPANY,ISDEPT,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,RULETYPE from code_rule where GID=@GID";
        #endregion

        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public CodeRuleDA()
        {
        }
        #endregion

        #region 方法
        /// <summary>
        /// 根据ID从CODE_RULE中获取 CODE_RULE
        /// </summary>
        /// <returns></returns>
        public CodeRuleEntity GetID(string strGID)
        {
            CodeRuleEntity _CODE_RULE = null;

            //参数
            SqlParameter[] commandParameters ={
			                                 new SqlParameter("@GID", SqlDbType.VarChar,36)
			                             };
            // The GID is bound to @GID as VarChar(36) instead of being placed in the SQL text.
            commandParameters[0].Value = strGID;

            using (SqlDataReader objReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_INFO, commandParameters))
            {
                try
                {
                    // The entity is created before any row is read, so an unknown GID returns an
                    // entity with every property at its default instead of null; a null check
                    // cannot detect a missing record here.
                    _CODE_RULE = new CodeRuleEntity();
                    // If more than one row matches, each row overwrites the fields the previous
                    // one set, so the last row's non-NULL values win.
                    while (objReader.Read())
                    {
                        // Ordinals follow the column order of SQL_SELECT_INFO, so adding or moving
                        // a column in the query means renumbering every check below.
                        if (!objReader.IsDBNull(0))//ID
                        {
                            _CODE_RULE.GID = objReader.GetString(0);
                        }
                        if (!objReader.IsDBNull(1))//规则名称
                        {
                            _CODE_RULE.RULENAME = objReader.GetString(1);
                        }
                        if (!objReader.IsDBNull(2))//规则内容
                        {
                            _CODE_RULE.RULECONTENT = objReader.GetString(2);
                        }
                        if (!objReader.IsDBNull(3))//规则日期
                        {
                            // The typed getters do no conversion. RULEDATE and RULEYEAR are read
                            // with GetString, the flags with GetBoolean and RULETYPE with
                            // GetInt32, so each column's database type must match or an
                            // InvalidCastException is thrown.
                            _CODE_RULE.RULEDATE = objReader.GetString(3);
                        }
                        if (!objReader.IsDBNull(4))//规则年份
                        {
                            _CODE_RULE.RULEYEAR = objReader.GetString(4);
                        }
                        if (!objReader.IsDBNull(5))//规则位数
                        {
                            _CODE_RULE.RULENOLENGTH = objReader.GetString(5);
                        }
                        if (!objReader.IsDBNull(6))//是否启用
                        {
                            _CODE_RULE.ISSTARTUSING = objReader.GetBoolean(6);
                        }
                        if (!objReader.IsDBNull(7))//允许修改
                        {
                            _CODE_RULE.ISALLOWEDITS = objReader.GetBoolean(7);
                        }
                        if (!objReader.IsDBNull(8))//自动枯竭
                        {
                            _CODE_RULE.ISCLEAREDINEARLY = objReader.GetBoolean(8);
                        }
                        if (!objReader.IsDBNull(9))//是否公司
                        {
                            _CODE_RULE.ISCOMPANY = objReader.GetBoolean(9);
                        }
                        if (!objReader.IsDBNull(10))//是否部门
                        {
                            _CODE_RULE.ISDEPT = objReader.GetBoolean(10);
                        }
                        if (!objReader.IsDBNull(11))//创建人
                        {
                            _CODE_RULE.CREATEUSER = objReader.GetString(11);
                        }
                        if (!objReader.IsDBNull(12))//创建日期
                        {
                            _CODE_RULE.CREATETIME = objReader.GetDateTime(12);
                        }
                        if (!objReader.IsDBNull(13))//修改人
                        {
                            _CODE_RULE.MODIFIEDUSER = objReader.GetString(13);
                        }
                        if (!objReader.IsDBNull(14))//修改日期
                        {
                            _CODE_RULE.MODIFIEDTIME = objReader.GetDateTime(14);
                        }
                        if (!objReader.IsDBNull(15))//规则类型
                        {
                            _CODE_RULE.RULETYPE = objReader.GetInt32(15);
                        }
                    }
                }
                catch (Exception ex)
                {
                    //异常向外抛出
                    throw ex;
                }
                finally
                {
                    //关闭记录集
                    if (objReader != null) { ((IDisposable)objReader).Dispose(); }
                }
                // The return sits inside the using block, which disposes the reader once more on
                // exit after the finally block already has.
                return _CODE_RULE;

            }
        }
        #endregion
    }
}
