/*
 * Reads tyre scrap records and truck and organisation lookup lists, narrowing results by the
 * calling user's visibility range. GetRangDAStr reads the user's range from VW_User_Authority and
 * turns it into a SQL fragment, which GetDataList and GetTruckNoList add to their WHERE clause.
 * SetData runs the query text through the default Enterprise Library Database and copies each row
 * into a model. Each code column is paired with a _Ref text looked up by a subquery. No state is
 * shared between calls, so they can run in any order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using CalbeRo.Areas.TruckMng.Models.ValreRelTyreScrap;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelTyreScrap
{
    public class ValreRelTyreScrapDAL
    {
		/// <summary>
		/// strCondition is raw SQL placed after WHERE; a null or empty condition leaves only the
		/// range filter.
		/// </summary>
		public static List<Models.ValreRelTyreScrap.ValreRelTyreScrap> GetDataList(string strCondition, string userid,string usercode,string orgcode)
        {
            string rangemsg = GetRangDAStr("", userid, usercode, orgcode);

            if (!string.IsNullOrEmpty(rangemsg))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // Parentheses stop an OR in the caller's condition from bypassing the range:
                    // "a=1 or b=2" with range " UPPER(OrgCode)='X1'" becomes "(a=1 or b=2) and
                    // UPPER(OrgCode)='X1'".
                    strCondition = "(" + strCondition + ") and " + rangemsg;
                }
                else {
                    strCondition = rangemsg;
                }
            }

			StringBuilder strSql=new StringBuilder();
			strSql.Append("SELECT ");
			strSql.Append("SerialNo,OrgCode,");
			// Each _Ref column is a scalar subquery; with no matching lookup row it returns NULL,
			// which SetData turns into an empty string.
			strSql.Append("(select CodeAndName from vMsTruckOrg where OrgCode=tValreRelTyreScrap.OrgCode) as OrgCode_Ref");
			strSql.Append(",TruckNo,");
			strSql.Append("(select TruckSpec from tValreRelTruck where TruckNo=tValreRelTyreScrap.TruckNo) as TruckNo_Ref");
			strSql.Append(",PcNo,PluCode,");
			strSql.Append("(select BarCode from tMsTruckPlu where PluCode=tValreRelTyreScrap.PluCode) as PluCode_Ref");
			strSql.Append(",PluName,Spec,TyreType,");
			strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99013 and EnumValueID=tValreRelTyreScrap.TyreType) as TyreType_Ref");
			strSql.Append(",TyrePos,");
			strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99015 and EnumValueID=tValreRelTyreScrap.TyrePos) as TyrePos_Ref");
			strSql.Append(",RealMil,ScrapDate,ScrapReason,Remark");
			strSql.Append(" from tValreRelTyreScrap  ");
			if (!string.IsNullOrEmpty(strCondition))
            {
				strSql.Append(" where "+strCondition);
			}
			return  SetData(strSql);
		}

		/// <summary>
		/// Never returns null: with no visible match the caller gets a new default model, and with
		/// several rows only the first in database order is kept.
		/// </summary>
		public static Models.ValreRelTyreScrap.ValreRelTyreScrap GetData(string condition, string userid, string usercode, string orgcode)
        {
            List<Models.ValreRelTyreScrap.ValreRelTyreScrap> list = GetDataList(condition, userid, usercode, orgcode);
            if (list.Count > 0)	return list[0];
			else return new Models.ValreRelTyreScrap.ValreRelTyreScrap();
		}

		/// <summary>
		/// Reads columns by the SELECT's names and aliases, so dropping or renaming one there makes
		/// the reader's indexer throw here.
		/// </summary>
		private static List<Models.ValreRelTyreScrap.ValreRelTyreScrap> SetData(StringBuilder strSql)
        {
			List<Models.ValreRelTyreScrap.ValreRelTyreScrap> retValue = new List<Models.ValreRelTyreScrap.ValreRelTyreScrap>();
			Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
			using (System.Data.IDataReader dr = db.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
				while (dr.Read()) {
                    Models.ValreRelTyreScrap.ValreRelTyreScrap result = new Models.ValreRelTyreScrap.ValreRelTyreScrap();
					// Convert.ToDecimal throws on DBNull, so SerialNo and RealMil must not be
					// NULL; Convert.ToString maps DBNull to an empty string, so the text columns
					// tolerate NULL.
					result.SerialNo=Convert.ToDecimal(dr["SerialNo"]); 
					result.OrgCode=Convert.ToString(dr["OrgCode"]); 
					result.OrgCode_Ref=Convert.ToString(dr["OrgCode_Ref"]); 
					result.TruckNo=Convert.ToString(dr["TruckNo"]); 
					result.TruckNo_Ref=Convert.ToString(dr["TruckNo_Ref"]); 
					result.PcNo=Convert.ToString(dr["PcNo"]); 
					result.PluCode=Convert.ToString(dr["PluCode"]); 
					result.PluCode_Ref=Convert.ToString(dr["PluCode_Ref"]); 
					result.PluName=Convert.ToString(dr["PluName"]); 
					result.Spec=Convert.ToString(dr["Spec"]); 
					result.TyreType=Convert.ToString(dr["TyreType"]); 
					result.TyreType_Ref=Convert.ToString(dr["TyreType_Ref"]); 
					result.TyrePos=Convert.ToString(dr["TyrePos"]); 
					result.TyrePos_Ref=Convert.ToString(dr["TyrePos_Ref"]); 
					result.RealMil=Convert.ToDecimal(dr["RealMil"]); 
					result.ScrapDate=Convert.ToString(dr["ScrapDate"]); 
					result.ScrapReason=Convert.ToString(dr["ScrapReason"]); 
					result.Remark=Convert.ToString(dr["Remark"]); 
					retValue.Add(result);
				}
				dr.Close();
			}
			return retValue;
		}

        /// <summary>
        /// Lists all of vMsTruckOrg with no range filter, unlike GetTruckNoList.
        /// </summary>
        internal static List<ValreRelTyreScrapRefMsTruckOrg> GetOrgCodeList()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("       OrgCode,CodeAndName,OrgCode + '-' + CodeAndName as CodeAndName");
            strSql.Append("  from vMsTruckOrg");

            List<ValreRelTyreScrapRefMsTruckOrg> list = new List<ValreRelTyreScrapRefMsTruckOrg>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelTyreScrapRefMsTruckOrg model = new ValreRelTyreScrapRefMsTruckOrg();
                    model.OrgCode = Convert.ToString(dr["OrgCode"]);
                    model.CodeAndName = Convert.ToString(dr["CodeAndName"]);
                    model.CodeAndName = Convert.ToString(dr["CodeAndName"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// The range fragment is the whole WHERE clause: "1=2" yields an empty list, and an empty
        /// range yields every truck.
        /// </summary>
        internal static List<ValreRelTyreScrapRefValreRelTruck> GetTruckNoList(string userid,string usercode,string orgcode)
        {
            string rangemsg = GetRangDAStr("", userid, usercode, orgcode);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // TruckNo 'T01' and TruckSpec '10t' give CodeAndName 'T01-10t'.
            strSql.Append("       TruckNo,TruckSpec,TruckNo + '-' + TruckSpec as CodeAndName");
            strSql.Append("  from tValreRelTruck");
            if (!string.IsNullOrEmpty(rangemsg))
            {
                strSql.Append(" where " + rangemsg);
            }

            List<ValreRelTyreScrapRefValreRelTruck> list = new List<ValreRelTyreScrapRefValreRelTruck>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ValreRelTyreScrapRefValreRelTruck model = new ValreRelTyreScrapRefValreRelTruck();
                    model.TruckNo = Convert.ToString(dr["TruckNo"]);
                    model.TruckSpec = Convert.ToString(dr["TruckSpec"]);
                    model.CodeAndName = Convert.ToString(dr["CodeAndName"]);
                    list.Add(model);
                }
                dr.Close();
            }
            return list;
        }

        /// <summary>
        /// Builds the filter from the first modTruckPj row for the user; tb "index" filters by
        /// UserCode, anything else by OrgCode. The fragment has no leading WHERE or AND, and an
        /// empty result means no restriction.
        /// </summary>
        public static string GetRangDAStr(string tb,string userid,string usercode,string orgcode)
        {
            string rangemsg = "";
            //权限处理
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modTruckPj' and USERID=@userid and ISDELETE=0");
            // These defaults hold when the user has no undeleted row, so that user falls into the
            // "4" branch and sees nothing.
            string rangeview = "4";
            string rangeoperate = "4";
            Database db = DatabaseFactory.CreateDatabase();
            // userid is bound as a parameter; values later spliced into the fragment go through
            // EscapeSql instead.
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@userid", DbType.String, userid);
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    rangeview = Convert.ToString(dr["VISIBLERANGE"]);
                    rangeoperate = Convert.ToString(dr["OPERATERANGE"]);
                    // Only the first row counts; with several, database order decides.
                    break;
                }
                dr.Close();
            }
            if (rangeview == "4")
            {
                // 1=2 is never true, so any query using this fragment returns no rows.
                rangemsg = "1=2";
            }
            else if (rangeview == "3")
            {
                //本人过滤
                if (tb == "index")
                {
                    rangemsg = " UserCode='" + EscapeSql(usercode) + "'";
                }
                else
                {
                    // The column is upper-cased but orgcode is inserted as given, so on a
                    // case-sensitive collation it must already be upper case: orgcode "A01" gives
                    // " UPPER(OrgCode)='A01'".
                    rangemsg = " UPPER(OrgCode)='" + EscapeSql(orgcode) + "'";
                }
            }
            else if (rangeview == "2")
            {
                //本门店
                if (tb == "index")
                {
                    // Company and department come from RangeDA for this user and are embedded as
                    // quoted literals in the subquery.
                    EntityDA.RangeDA da = new EntityDA.RangeDA();
                    string CORPID = da.GetCORPID(userid);
                    string DEPTNAME = da.GetDEPTNAME(userid);
                    rangemsg = " UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(CORPID) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + EscapeSql(DEPTNAME) + "'))";
                }
                else
                {
                    rangemsg = " UPPER(OrgCode)='" + EscapeSql(orgcode) + "'";
                }
            }
            else if (rangeview == "1")
            {
                rangemsg = " UPPER(OrgCode)='" + EscapeSql(orgcode) + "'";
            }
            // Any other VISIBLERANGE, including an empty or NULL one, leaves rangemsg empty, so
            // callers add no range filter.
            return rangemsg;
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside one SQL literal: O'Neil becomes O''Neil.
        /// Null stays null, which string concatenation treats as empty.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
