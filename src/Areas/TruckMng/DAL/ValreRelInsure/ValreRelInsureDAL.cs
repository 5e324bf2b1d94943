/*
 * Reads insurance bill headers and their line items into model lists, and also supplies reference
 * lists of trucks and insurance companies. GetDataList adds a row-range clause to the caller's
 * condition and then builds the header SELECT. The range clause comes from GetRangDAStr, which
 * reads the user's visibility setting. SetData and SetBodyData run the SQL and map columns by name
 * onto model objects. Every reader method opens its own database from the Enterprise Library
 * factory, so the class keeps no state between calls. Condition arguments are raw SQL fragments
 * that go into the statement as given; only values passed through SqlQuote are escaped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.Areas.TruckMng.DAL.ValreRelInsure
{
   /// <summary>
   /// Only static query helpers with no fields, so calls are independent and any order works.
   /// </summary>
   public class ValreRelInsureDAL
    {
        #region 取数据
        /// <summary>
        /// strCondition is a SQL fragment without the WHERE keyword. sort is turned into an ORDER
        /// BY list by DatasetSort.Getsortstring. Rows are limited to what GetRangDAStr allows this
        /// user to see.
        /// </summary>
        public static List<CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHead> GetDataList(string strCondition, string userid, string usercode, string orgcode,string sort=null)
        {

            // Passing "index" makes range levels 3 and 2 filter on UserCode rather than OrgCode.
            string rangStr = GetRangDAStr("index", userid, usercode, orgcode);
            if (!String.IsNullOrEmpty(rangStr))
            {
                if (!String.IsNullOrEmpty(strCondition))
                {
                    // The two fragments are joined by a plain AND without parentheses, and AND
                    // binds tighter than OR. So a condition with a top-level OR gets the range
                    // applied only to its last term.
                    strCondition = strCondition + " and " + rangStr;
                }
                else
                {
                    // Example: no condition and visibility "4" gives just "1=2", so the query
                    // returns no rows.
                    strCondition = rangStr;

                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,LrDate,UserCode,UserName,JzDate,JzrCode,JzrName");
            // TimeMark is cast to bigint so the reader returns a number that SetData can convert
            // to decimal.
            strSql.Append(",RptDate,convert(bigint ,TimeMark) as TimeMark,YwType,OrgCode,OrgName,TruckNo,");
            // TruckNo_Ref echoes TruckNo only when tValreRelTruck has that truck; otherwise it is
            // NULL and SetData maps it to an empty string.
            strSql.Append("(select TruckNo from tValreRelTruck where TruckNo=tValreRelInsureHead.TruckNo) as TruckNo_Ref");
            strSql.Append(",OpUserCode,");
            // Same NULL-to-empty-string behaviour as TruckNo_Ref: OpUserCode_Ref is empty when
            // vMsTruckUser has no matching UserCode.
            strSql.Append("(select UserName from vMsTruckUser where UserCode=tValreRelInsureHead.OpUserCode) as OpUserCode_Ref");
            strSql.Append(",OpUserName,InsureComp,InsureBillNo,InsureDate,NextDate,NoticeDays,Remark");
            strSql.Append(",Beneficiary,InsureBgnDate,InsureEndDate,InsureCompCode");
            // Sums the bill's body rows; isnull turns a bill with no lines into 0. Example: lines
            // of 100 and 250 give 350.
            strSql.Append(",isnull((select sum(InsureTotal) from tValreRelInsureBody b where b.Billno=tValreRelInsureHead.Billno),0) InsureTotal");
            strSql.Append(" from tValreRelInsureHead  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }

            string sortstr = DatasetSort.Getsortstring(sort);
            // ORDER BY is added only when Getsortstring returns something, otherwise row order is
            // left to the database.
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }

            return SetData(strSql);
         
        }
        //取所有数据
        public static List<CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHead> GetAllDataList(string strCondition)
        {

                // Same columns as GetDataList, but with no range filter and no sorting, so every
                // header matching strCondition is returned.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append("BillNo,LrDate,UserCode,UserName,JzDate,JzrCode,JzrName");
                strSql.Append(",RptDate,convert(bigint ,TimeMark) as TimeMark,YwType,OrgCode,OrgName,TruckNo,");
                strSql.Append("(select TruckNo from tValreRelTruck where TruckNo=tValreRelInsureHead.TruckNo) as TruckNo_Ref");
                strSql.Append(",OpUserCode,");
                strSql.Append("(select UserName from vMsTruckUser where UserCode=tValreRelInsureHead.OpUserCode) as OpUserCode_Ref");
                strSql.Append(",OpUserName,InsureComp,InsureBillNo,InsureDate,NextDate,NoticeDays,Remark");
                strSql.Append(",Beneficiary,InsureBgnDate,InsureEndDate,InsureCompCode");
                strSql.Append(",isnull((select sum(InsureTotal) from tValreRelInsureBody b where b.Billno=tValreRelInsureHead.Billno),0) InsureTotal");
                strSql.Append(" from tValreRelInsureHead  ");
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strSql.Append(" where " + strCondition);
                }

                return SetData(strSql);


            
        }
        /// <summary>
        /// Runs the header SQL and builds one model per row. The using block disposes the reader
        /// even if a conversion throws.
        /// </summary>
        private static List<CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHead> SetData(StringBuilder strSql)
        {
            List<CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHead> li = new List<CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHead>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database e_db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader rdr = e_db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHead md = new CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHead();

                    md.BillNo = Convert.ToString(rdr["BillNo"]);
                    // Only LrDate and JzDate are checked for DBNull. TimeMark and NoticeDays go
                    // through Convert.ToDecimal, which throws on a NULL value.
                    if (rdr["LrDate"] != DBNull.Value)
                        md.LrDate = Convert.ToDateTime(rdr["LrDate"]);
                    md.UserCode = Convert.ToString(rdr["UserCode"]);
                    md.UserName = Convert.ToString(rdr["UserName"]);
                    if (rdr["JzDate"] != DBNull.Value)
                        md.JzDate = Convert.ToDateTime(rdr["JzDate"]);
                    md.JzrCode = Convert.ToString(rdr["JzrCode"]);
                    md.JzrName = Convert.ToString(rdr["JzrName"]);
                    // Columns such as RptDate and InsureDate are kept as strings; a date value is
                    // formatted with the current culture.
                    md.RptDate = Convert.ToString(rdr["RptDate"]);
                    md.TimeMark = Convert.ToDecimal(rdr["TimeMark"]);
                    md.YwType = Convert.ToString(rdr["YwType"]);
                    md.OrgCode = Convert.ToString(rdr["OrgCode"]);
                    md.OrgName = Convert.ToString(rdr["OrgName"]);
                    md.TruckNo = Convert.ToString(rdr["TruckNo"]);
                    md.TruckNo_Ref = Convert.ToString(rdr["TruckNo_Ref"]);
                    md.OpUserCode = Convert.ToString(rdr["OpUserCode"]);
                    md.OpUserCode_Ref = Convert.ToString(rdr["OpUserCode_Ref"]);
                    md.OpUserName = Convert.ToString(rdr["OpUserName"]);
                    md.InsureCompCode = Convert.ToString(rdr["InsureCompCode"]);
                    md.InsureComp = Convert.ToString(rdr["InsureComp"]);
                    md.InsureBillNo = Convert.ToString(rdr["InsureBillNo"]);
                    md.InsureDate = Convert.ToString(rdr["InsureDate"]);
                    md.NextDate = Convert.ToString(rdr["NextDate"]);
                    md.NoticeDays = Convert.ToDecimal(rdr["NoticeDays"]);
                    md.Remark = Convert.ToString(rdr["Remark"]);
                    md.Beneficiary = Convert.ToString(rdr["Beneficiary"]);
                    md.InsureBgnDate = Convert.ToString(rdr["InsureBgnDate"]);
                    md.InsureEndDate = Convert.ToString(rdr["InsureEndDate"]);
                    // InsureTotal is the summed decimal from the subquery, stored as text.
                    md.InsureTotal = Convert.ToString(rdr["InsureTotal"]);

                    li.Add(md);

                }
                rdr.Close();
            }
            return li;

        }
        #region GetModel
        /// <summary>
        /// Never returns null: when no row matches, or the row is outside the user's range, an
        /// empty model is returned instead.
        /// </summary>
        public static CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHead GetHeadDataByBillNo(string billno, string userid, string usercode, string orgcode)
        {
            CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHead md = null;
            // SqlQuote doubles embedded quotes, so a bill number AB'1 becomes the literal 'AB''1'.
            List<CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHead> li = GetDataList(" BillNo='" + SqlQuote(billno) + "'", userid, usercode, orgcode);
            if (li.Count > 0)
                md = li[0];
            if (md == null)
            {
                md = new CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHead();
            }
            return md;
        }

        /// <summary>
        /// Unlike the header queries, no range filter is applied here. strCondition.Trim() throws
        /// NullReferenceException if strCondition is null, so callers pass at least an empty
        /// string.
        /// </summary>
        public static List<CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureBody> GetBodyList(string strCondition)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("BillNo,SerialNo,InsureType,");
            // InsureType_Ref is the enum value name for language 0 in that enum type; it is NULL,
            // and so an empty string, when no name exists.
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99021 and EnumValueID=tValreRelInsureBody.InsureType) as InsureType_Ref");
            strSql.Append(",InsureTotal,InsureAmount ");                
            strSql.Append(" from tValreRelInsureBody  ");
            if (strCondition.Trim() != String.Empty)
            {
                strSql.Append(" where " + strCondition);
            }

            return SetBodyData(strSql);

        }

        /// <summary>
        /// Maps body rows the same way as SetData. SerialNo, InsureTotal and InsureAmount use
        /// Convert.ToDecimal and throw on NULL.
        /// </summary>
        private static List<CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureBody> SetBodyData(StringBuilder strSql)
        {
            List<CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureBody> li = new List<CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureBody>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database e_db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader rdr = e_db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureBody md = new CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureBody();

                    md.BillNo = Convert.ToString(rdr["BillNo"]);
                    md.SerialNo = Convert.ToDecimal(rdr["SerialNo"]);
                    md.InsureType = Convert.ToString(rdr["InsureType"]);
                    md.InsureType_Ref = Convert.ToString(rdr["InsureType_Ref"]);
                    md.InsureTotal = Convert.ToDecimal(rdr["InsureTotal"]);
                    md.InsureAmount = Convert.ToDecimal(rdr["InsureAmount"]);

                    li.Add(md);

                }
                rdr.Close();
            }
            return li;
        }

        #endregion
        #region 取表头ref数据
        /// <summary>
        /// 车船-车辆信息基本资料 
        /// </summary>
        internal static List<CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHeadRefValreRelTruck> GetTruckNoList(string userid, string usercode, string orgcode)
        {

            // An empty tb sends levels 3 and 2 to the OrgCode clause, so trucks are limited by
            // organisation. Level 4 yields "1=2" and an empty list.
            string rangStr = GetRangDAStr("", userid, usercode, orgcode);
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("       TruckNo");
            strSql.Append("  from tValreRelTruck");
            if (!String.IsNullOrEmpty(rangStr))
            {
                strSql.Append(" where " + rangStr);
            }

            List<CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHeadRefValreRelTruck> li = new List<CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHeadRefValreRelTruck>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database e_db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader rdr = e_db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {

                    CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHeadRefValreRelTruck md = new CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHeadRefValreRelTruck();
                    md.TruckNo = Convert.ToString(rdr["TruckNo"]);
                    li.Add(md);
                }
                rdr.Close();
            }
            return li;
        }

        /// <summary>
        /// 保险公司资料
        /// </summary>
        internal static List<CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHeadRefValreRelInsureLtd> GetValreRelInsureLtdList()
        {

            // No range clause: every company in tValreRelInsureLtd is listed.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("       Code,Name");
            strSql.Append("  from tValreRelInsureLtd");

            List<CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHeadRefValreRelInsureLtd> li = new List<CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHeadRefValreRelInsureLtd>();
            Microsoft.Practices.EnterpriseLibrary.Data.Database e_db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader rdr = e_db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {

                    CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHeadRefValreRelInsureLtd md = new CalbeRo.Areas.TruckMng.Models.ValreRelInsure.ValreRelInsureHeadRefValreRelInsureLtd();
                    md.Code = Convert.ToString(rdr["Code"]);
                    md.Name = Convert.ToString(rdr["Name"]);
                    // Display text joins code and name with a dash, e.g. Code 01 and Name X give
                    // "01-X".
                    md.CodeAndName = md.Code + "-" + md.Name;
                    li.Add(md);
                }
                rdr.Close();
            }
            return li;
        }
        #endregion
        #endregion

        #region 左边权限控制
        /// <summary>
        /// Builds a WHERE fragment, without the keyword, from the user's VISIBLERANGE. The levels
        /// are: "4" or no authority row matches nothing; "3" allows own rows for index, else the
        /// organisation; "2" allows users in the same company and department for index, else the
        /// organisation; "1" allows the organisation. Any other value returns an empty string,
        /// which adds no restriction.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            string rangStr = "";
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append(" VISIBLERANGE,OPERATERANGE ");
            sb.Append("  from VW_User_Authority ");
            sb.Append("  where [NAME]='modTruckCar' and USERID='" + SqlQuote(userid) + "' and ISDELETE=0");

            // The default "4" applies when the user has no undeleted authority row, so such users
            // see nothing.
            string VISIBLERANGE = "4", OPERATERANGE="4";
            Microsoft.Practices.EnterpriseLibrary.Data.Database e_db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader rdr = e_db.ExecuteReader(CommandType.Text, sb.ToString()))
            {
                while (rdr.Read())
                {
                    VISIBLERANGE = Convert.ToString(rdr["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(rdr["OPERATERANGE"]);
                    // Only the first row is read; with no ORDER BY, which row that is depends on
                    // the database when several rows match.
                    break;
                }
                rdr.Close();
            }
            if (VISIBLERANGE == "4")
            {
                rangStr = "1=2";
            }
            else if (VISIBLERANGE == "3")
            {              
                if (tb == "index")
                {
                    rangStr = " UserCode='" + SqlQuote(usercode) + "'";
                }
                else
                {
                    // Only the column is upper-cased; orgcode is compared as given.
                    rangStr = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
                }
            }
            else if (VISIBLERANGE == "2")
            {              
                if (tb == "index")
                {
                    // RangeDA supplies the company id and department name for userid. The subquery
                    // then keeps UserCodes of users who belong to both.
                    EntityDA.RangeDA rngda = new EntityDA.RangeDA();
                    string CORPID = rngda.GetCORPID(userid);
                    string DEPTNAME = rngda.GetDEPTNAME(userid);
                    rangStr = " UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlQuote(CORPID) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlQuote(DEPTNAME) + "'))";
                }
                else
                {
                    // For lookups other than "index", level 2 falls back to the same organisation
                    // filter as levels 1 and 3.
                    rangStr = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
                }
            }
            else if (VISIBLERANGE == "1")
            {
                rangStr = " UPPER(OrgCode)='" + SqlQuote(orgcode) + "'";
            }


            return rangStr;
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside one SQL string literal. A null value stays
        /// null, and concatenating null adds nothing, so the literal becomes ''.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}
