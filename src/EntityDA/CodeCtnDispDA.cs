/*
 * Loads one display setting row from code_ctn_disp into a CodeCtnDispEntity. The query uses top 1,
 * so the read loop runs at most once. The method returns null when the table has no rows.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.DataAccess;
using CalbeRo.Models;


namespace CalbeRo.EntityDA
{
    public class CodeCtnDispDA
    {

        #region 取得箱型显示设置
        private const string SQL_SELECT_CodeCtnDisp_ALL = " SELECT top 1 ID,CNT1,CNT2,CNT3,CNT4,CNT5,CNT6,CNT7,CNT8,CNT9,CNT10,CORPID FROM code_ctn_disp";
        
        /// <summary>
        /// 取得箱型显示设置
        /// </summary>
        /// <returns>箱型显示设置实体</returns>
        public CodeCtnDispEntity GetAllCodeCtnDisp()
        {
            CodeCtnDispEntity codectndispentity = null;
            using (SqlDataReader dr = CalbeRo.DataAccess.SqlHelper.ExecuteReader(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_CodeCtnDisp_ALL, null))
            {
                try
                {
                    while (dr.Read())
                    {
                        codectndispentity = new CodeCtnDispEntity();
                        // Columns are read by ordinal and must match the select list: ID at 0,
                        // CNT1 to CNT10 into CTN1 to CTN10, and CORPID at 11. A NULL column leaves
                        // its property at the default. GetString expects character data, and any
                        // read error is rethrown after the reader is disposed.
                        if (!dr.IsDBNull(0)) { codectndispentity.ID = dr.GetString(0); }
                        if (!dr.IsDBNull(1)) { codectndispentity.CTN1 = dr.GetString(1); }
                        if (!dr.IsDBNull(2)) { codectndispentity.CTN2 = dr.GetString(2); }
                        if (!dr.IsDBNull(3)) { codectndispentity.CTN3 = dr.GetString(3); }
                        if (!dr.IsDBNull(4)) { codectndispentity.CTN4 = dr.GetString(4); }
                        if (!dr.IsDBNull(5)) { codectndispentity.CTN5 = dr.GetString(5); }
                        if (!dr.IsDBNull(6)) { codectndispentity.CTN6 = dr.GetString(6); }
                        if (!dr.IsDBNull(7)) { codectndispentity.CTN7 = dr.GetString(7); }
                        if (!dr.IsDBNull(8)) { codectndispentity.CTN8 = dr.GetString(8); }
                        if (!dr.IsDBNull(9)) { codectndispentity.CTN9 = dr.GetString(9); }
                        if (!dr.IsDBNull(10)) { codectndispentity.CTN10 = dr.GetString(10);}
                        if (!dr.IsDBNull(11)) { codectndispentity.CORPID = dr.GetString(11); }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return codectndispentity;
        }
        #endregion

    }
}
