/*
 * Reads rows of the op_ctn table through the WebSqlHelper helper, either one row by CTN_ID mapped
 * onto a SeaContainerEntity or every row returned as a DataSet. The single-row read maps columns
 * by ordinal, so the SELECT list and the ordinals 0 to 7 must stay aligned.
 */
#region Using
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;
using WebSqlHelper;
#endregion

namespace CalbeRo.EntityDA
{
    public class SeaContainerDA
    {
        #region Parameters
        private const string PARM_SEACTN_GID = "@gid";
        private const string PARM_SEACTN_BSNO = "@bsno";
        private const string PARM_SEACTN_CTN_CODE = "@ctn_code";
        private const string PARM_SEACTN_SIZE = "@size";
        private const string PARM_SEACTN_CTN = "@ctn";
        private const string PARM_SEACTN_CTN_NUM = "@ctn_num";
        private const string PARM_SEACTN_TEU = "@teu";
        private const string PARM_SEACTN_CTN_ALL = "@ctn_all";
        #endregion
        #region SQLStatement
        private const string SQL_SELECT_SEACTN_BY_ID = " SELECT CTN_ID, BSNO, CTNCODE, SIZE, CTN, CTNNUM, TEU, CTNALL " +
                                                       " from op_ctn WHERE CTN_ID = @gid";
        private const string SQL_SELECT_SEACTN_ALL = " SELECT CTN_ID, BSNO, CTNCODE, SIZE, CTN, CTNNUM, TEU, CTNALL " +
                                                       " from op_ctn ";
        #endregion

        public SeaContainerEntity GetCTNByID(string strGID)
        {
            SeaContainerEntity seactnEntity = null;
            SqlParameter parmGID = new SqlParameter(PARM_SEACTN_GID, SqlDbType.VarChar, 36);
            parmGID.Value = strGID;

            // Writing WebSqlHelper.SqlHelper in full picks that helper class explicitly, since
            // this file also imports CalbeRo.DataAccess.
            using (SqlDataReader objReader = WebSqlHelper.SqlHelper.ExecuteReader(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_SEACTN_BY_ID, parmGID))
            {
                try
                {
                    // The entity is created before reading, so an unknown id returns an empty
                    // entity rather than null, and several matching rows would leave the last
                    // row's values.
                    seactnEntity = new SeaContainerEntity();
                    while (objReader.Read())
                    {
                        // Each IsDBNull check keeps a NULL column from throwing in the typed
                        // getter; the property keeps its default instead.
                        if (!objReader.IsDBNull(0))
                        {
                            seactnEntity.CTNID = objReader.GetString(0);
                        }

                        if (!objReader.IsDBNull(1))
                        {
                            seactnEntity.BSNO = objReader.GetString(1);
                        }
                        if (!objReader.IsDBNull(2))
                        {
                            seactnEntity.CTNCode = objReader.GetString(2);
                        }
                        if (!objReader.IsDBNull(3))
                        {
                            seactnEntity.Size = objReader.GetString(3);
                        }
                        if (!objReader.IsDBNull(4))
                        {
                            seactnEntity.CTN = objReader.GetString(4);
                        }
                        // CTNNUM and TEU are read with GetInt32, so both must be int columns;
                        // SIZE, CTN and CTNALL are read as strings.
                        if (!objReader.IsDBNull(5))
                        {
                            seactnEntity.CTNNum = objReader.GetInt32(5);
                        }
                        if (!objReader.IsDBNull(6))
                        {
                            seactnEntity.TEU = objReader.GetInt32(6);
                        }
                        if (!objReader.IsDBNull(7))
                        {
                            seactnEntity.CTNAll = objReader.GetString(7);
                        }
                    }
                }
                catch (Exception objEx)
                {
                    throw objEx;
                }
            }
            return seactnEntity;
        }

        public DataSet GetFeeList()
        {
            DataSet ds = new DataSet();
            // Returns every op_ctn row with no filter or parameters, in whatever order the
            // database hands them back.
            ds = WebSqlHelper.SqlHelper.ExecuteDataset(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_SEACTN_ALL);
            return ds;
        }
    }
}
