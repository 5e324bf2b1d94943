/*
 * Reads rows of tMsLsKcPc into model objects, each carrying display text looked up for its
 * organization, CkCode, item and type codes. GetDataList builds the SELECT text with correlated
 * subqueries and an optional caller-supplied filter, then hands it to SetData, which runs it and
 * maps each row. GetData returns only the first mapped row. The two lookup methods load every row
 * of vMsTruckOrg as option lists. Each call opens its own database through DatabaseFactory, and no
 * state is shared between calls.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.TruckMng.Models.MsLsKcPc;

namespace CalbeRo.Areas.TruckMng.DAL.MsLsKcPc
{
	/// <summary>
	/// 物料批次
	/// </summary>
	public class MsLsKcPcDAL
	{ 
        public static System.Collections.Generic.List<CalbeRo.Areas.TruckMng.Models.MsLsKcPc.MsLsKcPc> GetDataList(string strCondition)
        {
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("SerialNo,OrgCode,");
// Each _Ref column is a correlated subquery. When no matching row exists it yields NULL, which
// Convert.ToString in SetData turns into an empty string.
strSql.Append("(select CodeAndName from vMsTruckOrg where OrgCode=tMsLsKcPc.OrgCode) as OrgCode_Ref");
strSql.Append(",CkCode,");
// CkCode is resolved against the same organization view as OrgCode, so both columns hold
// organization codes.
strSql.Append("(select CodeAndName from vMsTruckOrg where OrgCode=tMsLsKcPc.CkCode) as CkCode_Ref");
strSql.Append(",PluCode,");
strSql.Append("(select PluName from tMsTruckPlu where PluCode=tMsLsKcPc.PluCode) as PluCode_Ref");
strSql.Append(",Spec,Unit,PcNo,PluType,");
// The type label comes from the enum value table filtered by the fixed LangId and EnumTypeID
// shown, with PluType matched against EnumValueID.
strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99003 and EnumValueID=tMsLsKcPc.PluType) as PluType_Ref");
strSql.Append(",JhCount");
            strSql.Append(" from tMsLsKcPc  ");
            // A null or empty condition returns all rows. Otherwise the text is appended verbatim
            // after " where ", so callers pass a bare predicate. For example, "PcNo='A1'" yields
            // "... from tMsLsKcPc   where PcNo='A1'".
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetData(strSql);
        }

        /// <summary>
        /// This never returns null: with no match it returns a freshly constructed model. With
        /// several matches only the first is kept, and since the query has no ORDER BY, which row
        /// comes first is not fixed.
        /// </summary>
        public static CalbeRo.Areas.TruckMng.Models.MsLsKcPc.MsLsKcPc GetData(string condition)
        {
            System.Collections.Generic.List<CalbeRo.Areas.TruckMng.Models.MsLsKcPc.MsLsKcPc> Model = GetDataList(condition);
            if (Model.Count > 0)
                return Model[0];
            else return new CalbeRo.Areas.TruckMng.Models.MsLsKcPc.MsLsKcPc();
        }

        /// <summary>
        /// The column names read here must match the aliases built in GetDataList; a missing alias
        /// fails when the reader is indexed.
        /// </summary>
        private static System.Collections.Generic.List<CalbeRo.Areas.TruckMng.Models.MsLsKcPc.MsLsKcPc> SetData(StringBuilder strSql)
        {
            System.Collections.Generic.List<CalbeRo.Areas.TruckMng.Models.MsLsKcPc.MsLsKcPc> myList = new System.Collections.Generic.List<CalbeRo.Areas.TruckMng.Models.MsLsKcPc.MsLsKcPc>();
            // CreateDatabase with no name uses the default database configured for the
            // application.
            Database dbWebData = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even if mapping a row throws.
            using (IDataReader dr = dbWebData.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                      CalbeRo.Areas.TruckMng.Models.MsLsKcPc.MsLsKcPc Model = new CalbeRo.Areas.TruckMng.Models.MsLsKcPc.MsLsKcPc();
                    // Convert.ToDecimal throws on DBNull, so SerialNo and JhCount must be non-null
                    // in every returned row.
                    Model.SerialNo=Convert.ToDecimal(dr["SerialNo"]);
                    Model.OrgCode = Convert.ToString(dr["OrgCode"]);
                    Model.OrgCode_Ref = Convert.ToString(dr["OrgCode_Ref"]);

                    Model.CkCode = Convert.ToString(dr["CkCode"]);
                    Model.CkCode_Ref = Convert.ToString(dr["CkCode_Ref"]);

                    Model.PluCode = Convert.ToString(dr["PluCode"]);
                    Model.PluCode_Ref = Convert.ToString(dr["PluCode_Ref"]);
                    Model.Spec = Convert.ToString(dr["Spec"]);
                    Model.Unit = Convert.ToString(dr["Unit"]);
                    Model.PcNo = Convert.ToString(dr["PcNo"]);
                    Model.PluType = Convert.ToString(dr["PluType"]);
                    Model.PluType_Ref = Convert.ToString(dr["PluType_Ref"]);
                    Model.JhCount=Convert.ToDecimal(dr["JhCount"]);


                    myList.Add(Model);
                }
                dr.Close();
            }
            return myList;
        }
        #region 外链OrgCode取值参照MsLsKcPcRefMsTruckOrg
        /// <summary>
        /// 获取OrgCode信息
        /// </summary>
        /// <returns>OrgCode信息</returns>
        internal static System.Collections.Generic.List<CalbeRo.Areas.TruckMng.Models.MsLsKcPc.MsLsKcPcRefMsTruckOrg> GetOrgCodeList()
        {

            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT ");
            // The CodeAndName column returned here prefixes OrgCode and a hyphen to the view's own
            // CodeAndName. For example, OrgCode "01" with CodeAndName "X" gives "01-X". The _Ref
            // columns in GetDataList use the view value unchanged.
            strSql.Append("       OrgCode,OrgName,OrgCode + '-' + CodeAndName as CodeAndName");
            strSql.Append("  from vMsTruckOrg");


            System.Collections.Generic.List<CalbeRo.Areas.TruckMng.Models.MsLsKcPc.MsLsKcPcRefMsTruckOrg> myList = new System.Collections.Generic.List<CalbeRo.Areas.TruckMng.Models.MsLsKcPc.MsLsKcPcRefMsTruckOrg>();


            Database dbWebData = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = dbWebData.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.Areas.TruckMng.Models.MsLsKcPc.MsLsKcPcRefMsTruckOrg Model=new CalbeRo.Areas.TruckMng.Models.MsLsKcPc.MsLsKcPcRefMsTruckOrg();
						Model.OrgCode=Convert.ToString( dr["OrgCode"]);
						Model.OrgName=Convert.ToString( dr["OrgName"]);
						Model.CodeAndName=Convert.ToString( dr["CodeAndName"]);


                    myList.Add(Model);
                }
                dr.Close();
            }
            return myList;
      
        }
        #endregion 外链OrgCode取值参照MsLsKcPcRefMsTruckOrg
        #region 外链CkCode取值参照MsLsKcPcRefMsTruckOrg
        /// <summary>
        /// 获取CkCode信息
        /// </summary>
        /// <returns>CkCode信息</returns>
        internal static System.Collections.Generic.List<CalbeRo.Areas.TruckMng.Models.MsLsKcPc.MsLsKcPcRefMsTruckOrg> GetCkCodeList()
        {

            // This runs the same query as GetOrgCodeList, so the CkCode choices are the same
            // organization list.
            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT ");
            strSql.Append("       OrgCode,OrgName,OrgCode + '-' + CodeAndName as CodeAndName");
            strSql.Append("  from vMsTruckOrg");


            System.Collections.Generic.List<CalbeRo.Areas.TruckMng.Models.MsLsKcPc.MsLsKcPcRefMsTruckOrg> myList = new System.Collections.Generic.List<CalbeRo.Areas.TruckMng.Models.MsLsKcPc.MsLsKcPcRefMsTruckOrg>();


            Database dbWebData = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = dbWebData.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.Areas.TruckMng.Models.MsLsKcPc.MsLsKcPcRefMsTruckOrg Model=new CalbeRo.Areas.TruckMng.Models.MsLsKcPc.MsLsKcPcRefMsTruckOrg();
						Model.OrgCode=Convert.ToString( dr["OrgCode"]);
						Model.OrgName=Convert.ToString( dr["OrgName"]);
						Model.CodeAndName=Convert.ToString( dr["CodeAndName"]);


                    myList.Add(Model);
                }
                dr.Close();
            }
            return myList;
      
        }
        #endregion 外链CkCode取值参照MsLsKcPcRefMsTruckOrg


    }
}
