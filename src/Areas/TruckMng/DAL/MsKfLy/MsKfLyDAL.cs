/*
 * Reads head and body rows of tMsKfLy bills, plus truck and per-price stock lists used as lookups.
 * Head queries go through GetDataList, which first asks GetRangDAStr for a visibility filter
 * derived from the user's VISIBLERANGE in VW_User_Authority and ANDs it onto the caller's
 * condition. It then adds display-name subqueries and optional sorting, and SetData maps the rows.
 * Body queries use only the caller's condition. Every method opens the default database, runs one
 * command and disposes its reader before returning, so no connection state is shared between
 * calls.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.TruckMng.Models.MsKfLy;

namespace CalbeRo.Areas.TruckMng.DAL.MsKfLy
{
public class MsKfLyDAL
{
     public static List<MsKfLyHead> GetDataList(string strCondition,string userid,string usercode,string orgcode,string sort=null)
    {
        // The "index" tag makes GetRangDAStr filter on UserCode for ranges 4 and 3 and on a
        // company/department subquery for range 2; other ranges filter on OrgCode or add nothing.
        string rangeCondition = GetRangDAStr("index",userid,usercode,orgcode);

        if (!string.IsNullOrEmpty(rangeCondition))
        {
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The parts are joined without parentheses, so AND binds tighter than any OR
                // inside the caller's text; e.g. " BillNo='A1'" and " UserCode='u1'" become "
                // BillNo='A1' and  UserCode='u1'".
                strCondition = strCondition + " and " + rangeCondition;
            }
            else
            {
                strCondition = rangeCondition;
            }
        }
        StringBuilder strSql=new StringBuilder();
        strSql.Append("SELECT ");
        strSql.Append("BillNo,LrDate,JzDate,UserCode,");
        // Each *_Ref column is a scalar subquery that turns a code into display text; when no
        // lookup row matches the column is NULL and SetData turns it into an empty string, and
        // when more than one matches the whole query fails.
        strSql.Append("(select CodeAndName from vMsTruckUser where UserCode=tMsKfLyHead.UserCode) as UserCode_Ref");
        strSql.Append(",UserName,TimeMark,BillType,");
        // BillType and PluType labels come from tSysEnumValue rows with LangId 0, each under its
        // own EnumTypeID, so changing a type id changes which label list is read.
        strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99011 and EnumValueID=tMsKfLyHead.BillType) as BillType_Ref");
        strSql.Append(",OrgCode,");
        strSql.Append("(select CodeAndName from vMsTruckOrg where OrgCode=tMsKfLyHead.OrgCode) as OrgCode_Ref");
        strSql.Append(",OrgName,CkCode,");
        // CkCode is resolved through the same vMsTruckOrg view as OrgCode.
        strSql.Append("(select CodeAndName from vMsTruckOrg where OrgCode=tMsKfLyHead.CkCode) as CkCode_Ref");
        strSql.Append(",CkName,LyDate,LyrCode,");
        strSql.Append("(select CodeAndName from vMsTruckUser where UserCode=tMsKfLyHead.LyrCode) as LyrCode_Ref");
        strSql.Append(",LyrName,LyCount,TruckNo,");
        strSql.Append("(select TruckSpec from tValreRelTruck where TruckNo=tMsKfLyHead.TruckNo) as TruckNo_Ref");
        strSql.Append(",Remark,WxBillNo,PluType,");
        strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99003 and EnumValueID=tMsKfLyHead.PluType) as PluType_Ref");
        strSql.Append(" from tMsKfLyHead  ");
        if (!string.IsNullOrEmpty(strCondition))
        {
            strSql.Append(" where " + strCondition);
        }
        // Whatever DatasetSort.Getsortstring returns for sort is appended verbatim after ORDER BY;
        // a null or empty result leaves row order to the database.
        string str = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
        if (!string.IsNullOrEmpty(str))
        {
            strSql.Append(" order by " + str);
        }
        return SetData(strSql);
    }
    /// <summary>
    /// 把数据库数据给VW
    /// </summary>
    /// <param name="strSql"></param>
    /// <returns></returns>
    private static List<MsKfLyHead> SetData(StringBuilder strSql)
    {
        List<MsKfLyHead> list = new List<MsKfLyHead>();
        Database database = DatabaseFactory.CreateDatabase();
        using (System.Data.IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
        {
            while (dataReader.Read())
            {
                MsKfLyHead modelTruckModel = new MsKfLyHead();
                modelTruckModel.BillNo=Convert.ToString(dataReader["BillNo"]);
                // LrDate and JzDate are set only when not NULL, so a NULL date leaves the property
                // at its default; TimeMark and LyCount have no such check, and a NULL in either
                // throws.
                if(dataReader["LrDate"]!=DBNull.Value) modelTruckModel.LrDate=Convert.ToDateTime(dataReader["LrDate"]);
                if(dataReader["JzDate"]!=DBNull.Value) modelTruckModel.JzDate=Convert.ToDateTime(dataReader["JzDate"]);
                modelTruckModel.UserCode=Convert.ToString(dataReader["UserCode"]);
                modelTruckModel.UserCode_Ref=Convert.ToString(dataReader["UserCode_Ref"]);
                modelTruckModel.UserName=Convert.ToString(dataReader["UserName"]);
                modelTruckModel.TimeMark=Convert.ToDecimal(dataReader["TimeMark"]);
                modelTruckModel.BillType=Convert.ToString(dataReader["BillType"]);
                modelTruckModel.BillType_Ref=Convert.ToString(dataReader["BillType_Ref"]);
                modelTruckModel.OrgCode=Convert.ToString(dataReader["OrgCode"]);
                modelTruckModel.OrgCode_Ref=Convert.ToString(dataReader["OrgCode_Ref"]);
                modelTruckModel.OrgName=Convert.ToString(dataReader["OrgName"]);
                modelTruckModel.CkCode=Convert.ToString(dataReader["CkCode"]);
                modelTruckModel.CkCode_Ref=Convert.ToString(dataReader["CkCode_Ref"]);
                modelTruckModel.CkName=Convert.ToString(dataReader["CkName"]);
                // LyDate is kept as text through Convert.ToString, unlike the other two dates, and
                // a NULL becomes an empty string.
                modelTruckModel.LyDate=Convert.ToString(dataReader["LyDate"]);
                modelTruckModel.LyrCode=Convert.ToString(dataReader["LyrCode"]);
                modelTruckModel.LyrCode_Ref=Convert.ToString(dataReader["LyrCode_Ref"]);
                modelTruckModel.LyrName=Convert.ToString(dataReader["LyrName"]);
                modelTruckModel.LyCount=Convert.ToDecimal(dataReader["LyCount"]);
                modelTruckModel.TruckNo=Convert.ToString(dataReader["TruckNo"]);
                modelTruckModel.TruckNo_Ref=Convert.ToString(dataReader["TruckNo_Ref"]);
                modelTruckModel.Remark=Convert.ToString(dataReader["Remark"]);
                modelTruckModel.PluType=Convert.ToString(dataReader["PluType"]);
                modelTruckModel.PluType_Ref=Convert.ToString(dataReader["PluType_Ref"]);
                modelTruckModel.WxBillNo=Convert.ToString(dataReader["WxBillNo"]);

                list.Add(modelTruckModel);
            }
            dataReader.Close();
        }
        return list;
    }
    public static MsKfLyHead GetHeadDataByBillNo(string billno,string userid,string usercode,string orgcode)
    {
        MsKfLyHead model = null;
        // SqlText doubles single quotes so the bill number stays inside the literal. The
        // visibility filter from GetDataList still applies, so a bill outside the user's range
        // comes back as an empty head.
        List<MsKfLyHead> modelList =GetDataList(" BillNo='" + SqlText(billno) + "'",userid,usercode,orgcode);
        if (modelList.Count > 0) model = modelList[0];
        // The result is never null; a miss yields a new default MsKfLyHead.
        if (model == null)
        {
            model = new MsKfLyHead();
        }
        return model;
        }

    /// <summary>
    /// Body rows are not filtered by GetRangDAStr, and a null strCondition throws at Trim; an empty
    /// one returns every body row.
    /// </summary>
    public static List<MsKfLyBody> GetBodyList(string strCondition)
    {
        StringBuilder strSql=new StringBuilder();
        strSql.Append("SELECT ");
        strSql.Append("BillNo,SerialNo,PluCode,");
        strSql.Append("(select PluName from tMsTruckPlu where PluCode=tMsKfLyBody.PluCode) as PluCode_Ref");
        strSql.Append(",PluName,Spec,Unit,Price,LyCount,LyTotal,Remark,PcNo");
        strSql.Append(",TyreType,");
        strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99013 and EnumValueID=tMsKfLyBody.TyreType) as TyreType_Ref");
        strSql.Append(",TyrePos,PlanMil,");
        strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99015 and EnumValueID=tMsKfLyBody.TyrePos) as TyrePos_Ref");
        strSql.Append(" from tMsKfLyBody  ");
        if (strCondition.Trim() != string.Empty)
        {
            strSql.Append(" where " + strCondition);
        }
        return SetBodyData(strSql);
    }
    /// <summary>
    /// 把数据库数据给VW
    /// </summary>
    /// <param name="strSql"></param>
    /// <returns></returns>
    private static List<MsKfLyBody> SetBodyData(StringBuilder strSql)
    {
        List<MsKfLyBody> list = new List<MsKfLyBody>();
        Database database = DatabaseFactory.CreateDatabase();
        using (System.Data.IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
        {
            while (dataReader.Read())
            {
                MsKfLyBody modelTruckModel = new MsKfLyBody();
                modelTruckModel.BillNo=Convert.ToString(dataReader["BillNo"]);
                // SerialNo, Price, LyCount, LyTotal and PlanMil are converted without DBNull
                // checks, so a NULL in any of them aborts the read.
                modelTruckModel.SerialNo=Convert.ToDecimal(dataReader["SerialNo"]);
                modelTruckModel.PluCode=Convert.ToString(dataReader["PluCode"]);
                modelTruckModel.PluCode_Ref=Convert.ToString(dataReader["PluCode_Ref"]);
                modelTruckModel.PluName=Convert.ToString(dataReader["PluName"]);
                modelTruckModel.Spec=Convert.ToString(dataReader["Spec"]);
                modelTruckModel.Unit=Convert.ToString(dataReader["Unit"]);
                modelTruckModel.Price=Convert.ToDecimal(dataReader["Price"]);
                modelTruckModel.LyCount=Convert.ToDecimal(dataReader["LyCount"]);
                modelTruckModel.LyTotal=Convert.ToDecimal(dataReader["LyTotal"]);
                modelTruckModel.Remark=Convert.ToString(dataReader["Remark"]);
                modelTruckModel.PcNo=Convert.ToString(dataReader["PcNo"]);
                modelTruckModel.PlanMil=Convert.ToDecimal(dataReader["PlanMil"]);
                modelTruckModel.TyreType=Convert.ToString(dataReader["TyreType"]);
                modelTruckModel.TyreType_Ref=Convert.ToString(dataReader["TyreType_Ref"]);
                modelTruckModel.TyrePos=Convert.ToString(dataReader["TyrePos"]);
                modelTruckModel.TyrePos_Ref=Convert.ToString(dataReader["TyrePos_Ref"]);

                list.Add(modelTruckModel);
            }
            dataReader.Close();
        }
        return list;
    }

      internal static List<MsKfLyHeadRefValreRelTruck> GetTruckNoList(string userid,string usercode,string orgcode)
      {
          // An empty tb means ranges 3 and 2 filter on UPPER(OrgCode) instead of UserCode, and the
          // filter is applied directly to tValreRelTruck, so that table must have the column the
          // chosen filter names.
          string rangeCondition = GetRangDAStr("",userid,usercode,orgcode);

          StringBuilder strSql=new StringBuilder();
          strSql.Append("SELECT ");
          strSql.Append("       TruckNo,TruckSpec");
          strSql.Append("  from tValreRelTruck");
          if(!string.IsNullOrEmpty(rangeCondition))
          {
              strSql.Append(" where "+rangeCondition);
          }
          List<MsKfLyHeadRefValreRelTruck> list=new List<MsKfLyHeadRefValreRelTruck>();
          Database database=DatabaseFactory.CreateDatabase();
          using(System.Data.IDataReader dataReader=database.ExecuteReader(CommandType.Text,strSql.ToString()))
          {
              while(dataReader.Read())
              {
                    MsKfLyHeadRefValreRelTruck modelTruckModel=new MsKfLyHeadRefValreRelTruck();
                    modelTruckModel.TruckNo =Convert.ToString(dataReader["TruckNo"]);
                    // TruckSpec is replaced by a display label, e.g. TruckNo "T1" with spec "10t"
                    // gives "T1-10t", and a NULL spec gives "T1-".
                    modelTruckModel.TruckSpec=modelTruckModel.TruckNo+"-"+Convert.ToString(dataReader["TruckSpec"]);

                    list.Add(modelTruckModel);
              }
              dataReader.Close();
          }
          return list;
      }

       internal static List<MsKfLyPriceJxCount> GetPriceJxCountList(string strPluCode,string orgcode)
       {
           StringBuilder strSql = new StringBuilder();

           // The inner union sums posted receipts per price as JhCount with LyCount 0, and posted
           // issues as LyCount with JhCount 0. The outer GROUP BY then sums JhCount-LyCount per
           // code, price and org. For example, 10 received and 3 issued at price 5 give one row
           // with JxCount 7.
           strSql.Append("select plucode,Price,sum(JhCount-LyCount) as JxCount,orgcode from  ");
           strSql.Append("(SELECT b.PluCode,b.Price,sum(b.JhCount) JhCount,0 as LyCount,upper(h.OrgCode) as orgcode from tMsKfJhBody b left join tMsKfJhHead h");
           // The WHERE on h.JzDate drops body lines whose head is missing or has no JzDate, so
           // only bills with a JzDate count toward the stock.
           strSql.Append(" on (h.BillNo=b.BillNo) where h.JzDate is not null");
           // OrgCode is upper-cased on the table side only, so orgcode must already be upper case
           // to match.
           strSql.Append(" and b.PluCode=@PluCode and upper(h.OrgCode)=@OrgCode");
           strSql.Append(" group by b.PluCode,b.Price,upper(h.OrgCode)");
           strSql.Append(" union SELECT b.PluCode,b.Price,0 as JhCount,sum(b.LyCount) LyCount,upper(h.OrgCode) as orgcode from tMsKfLyBody b left join tMsKfLyHead h");
           strSql.Append(" on (h.BillNo=b.BillNo) where h.JzDate is not null");
           strSql.Append(" and b.PluCode=@PluCode and upper(h.OrgCode)=@OrgCode");
           strSql.Append(" group by b.PluCode,b.Price,upper(h.OrgCode) ) t");
           strSql.Append(" group by plucode,Price,orgcode");

           List<MsKfLyPriceJxCount> list = new List<MsKfLyPriceJxCount>();
           Database database = DatabaseFactory.CreateDatabase();
           DbCommand cmd = database.GetSqlStringCommand(strSql.ToString());
           // Null arguments are sent as empty strings, which match only rows whose code is empty.
           database.AddInParameter(cmd, "@PluCode", DbType.String, strPluCode ?? "");
           database.AddInParameter(cmd, "@OrgCode", DbType.String, orgcode ?? "");
           using (System.Data.IDataReader dataReader = database.ExecuteReader(cmd))
           {
               while (dataReader.Read())
               {
                    MsKfLyPriceJxCount modelTruckModel = new MsKfLyPriceJxCount();
                    modelTruckModel.PluCode = Convert.ToString(dataReader["plucode"]);
                    modelTruckModel.Price = Convert.ToDecimal(dataReader["Price"]);
                    modelTruckModel.JxCount = Convert.ToDecimal(dataReader["JxCount"]);
                    // The label joins Price and JxCount, as Convert.ToString renders them, around
                    // the fixed text, e.g. price 5 and count 7 give "5-剩余数量7".
                    modelTruckModel.PriceAndJxCount = Convert.ToString(dataReader["Price"]) + "-剩余数量" + Convert.ToString(dataReader["JxCount"]);
                   list.Add(modelTruckModel);
               }
               dataReader.Close();
           }
           return list;
       }
       /// <summary>
       /// Uses the same movement union as GetPriceJxCountList but fills only Price. The list
       /// therefore holds one entry per distinct price with posted movements for this code and org,
       /// and the other fields stay at their defaults.
       /// </summary>
       internal static List<MsKfLyPriceJxCount> GetPrice(string strPluCode, string orgcode)
       {
           StringBuilder strSql = new StringBuilder();
           // There is no inner grouping here; the outer GROUP BY alone collapses the rows to one
           // per price.
           strSql.Append("select plucode,Price,sum(JhCount-LyCount) as JxCount,orgcode from  ");
           strSql.Append("(SELECT b.PluCode,b.Price,b.JhCount,0 as LyCount,upper(h.OrgCode) as orgcode from tMsKfJhBody b left join tMsKfJhHead h");
           strSql.Append(" on (h.BillNo=b.BillNo) where h.JzDate is not null");
           strSql.Append(" and b.PluCode=@PluCode and upper(h.OrgCode)=@OrgCode");
           strSql.Append(" union SELECT b.PluCode,b.Price,0 as JhCount,b.LyCount,upper(h.OrgCode) as orgcode from tMsKfLyBody b left join tMsKfLyHead h");
           strSql.Append(" on (h.BillNo=b.BillNo) where h.JzDate is not null");
           strSql.Append(" and b.PluCode=@PluCode and upper(h.OrgCode)=@OrgCode) t");
           strSql.Append(" group by plucode,Price,orgcode");

           List<MsKfLyPriceJxCount> list = new List<MsKfLyPriceJxCount>();
           Database database = DatabaseFactory.CreateDatabase();
           DbCommand cmd = database.GetSqlStringCommand(strSql.ToString());
           database.AddInParameter(cmd, "@PluCode", DbType.String, strPluCode ?? "");
           database.AddInParameter(cmd, "@OrgCode", DbType.String, orgcode ?? "");
           using (System.Data.IDataReader dataReader = database.ExecuteReader(cmd))
           {
               while (dataReader.Read())
               {
                    MsKfLyPriceJxCount modelTruckModel = new MsKfLyPriceJxCount();
                    modelTruckModel.Price = Convert.ToDecimal(dataReader["Price"]);    
                   list.Add(modelTruckModel);
               }
               dataReader.Close();
           }
           return list;
       }

       /// <summary>
       /// Builds a bare SQL condition, with a leading space and no WHERE keyword, from the user's
       /// VISIBLERANGE for the modTruckPj entry. tb selects between UserCode and OrgCode filters
       /// for ranges 3 and 2, and the result is an empty string when the range value is not one of
       /// 1 to 4.
       /// </summary>
       public static string GetRangDAStr(string tb,string userid,string usercode,string orgcode)
       {
            string rangeCondition = "";
            StringBuilder sb = new StringBuilder();
            sb.Append("SELECT ");
            sb.Append(" VISIBLERANGE,OPERATERANGE ");
            sb.Append("  from VW_User_Authority ");
            sb.Append("  where [NAME]='modTruckPj' and USERID=@UserId and ISDELETE=0");
            // These defaults remain when the user has no matching authority row, so such a user is
            // limited to rows carrying their own UserCode.
            string visble = "4";
            string ope = "4";
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand cmd = database.GetSqlStringCommand(sb.ToString());
            database.AddInParameter(cmd, "@UserId", DbType.String, userid ?? "");
            using (System.Data.IDataReader dataReader = database.ExecuteReader(cmd))
            {
                while (dataReader.Read())
                {
                    visble=Convert.ToString(dataReader["VISIBLERANGE"]);
                    ope=Convert.ToString(dataReader["OPERATERANGE"]);
                    // Only the first row in reader order counts, and only VISIBLERANGE decides the
                    // condition that is returned.
                    break;
                }
                dataReader.Close();
            }
            if(visble=="4")
            {//个人
                rangeCondition=" UserCode='"+SqlText(usercode)+"'";
            }
            else if(visble=="3")
            {//部门

                // The "index" tag, passed by GetDataList, keeps range 3 on UserCode; any other tag
                // filters by organisation.
                if(tb=="index")
                {
                    rangeCondition=" UserCode='"+SqlText(usercode)+"'";
                }
                else
                {
                    rangeCondition=" UPPER(OrgCode)='"+SqlText(orgcode)+"'";
                }
            }
            else if(visble=="2")
            {//公司
                if(tb=="index")
                {
                    // The company and department values that RangeDA returns for userid are
                    // quote-escaped and embedded as literals in the subquery.
                    CalbeRo.EntityDA.RangeDA ee=new CalbeRo.EntityDA.RangeDA();
                    string corpid=ee.GetCORPID(userid);
                    string deptname=ee.GetDEPTNAME(userid);
                    // Matches heads whose UserCode is the codename of a user who belongs to that
                    // company and has that department name in user_baseinfo.
                    rangeCondition=" UserCode in (select codename from [user] where GID in (select USERID from user_company where COMPANYID='"+SqlText(corpid)+"') and GID in (select userid from user_baseinfo where DEPTNAME='"+SqlText(deptname)+"'))";
                }
                else
                {
                    rangeCondition=" UPPER(OrgCode)='"+SqlText(orgcode)+"'";
                }
            }
            else if(visble=="1")
            {//集团
                // Range 1 filters on the organisation whatever tb is.
                rangeCondition=" UPPER(OrgCode)='"+SqlText(orgcode)+"'";
            }

            // Any other VISIBLERANGE value, including an empty string, returns "", so callers add
            // no visibility filter at all.
            return rangeCondition;
       }

       private static string SqlText(string value)
       {
            // Doubling single quotes keeps a value like O'Neil inside its SQL literal, and a null
            // becomes an empty literal.
            return value == null ? "" : value.Replace("'", "''");
       }
}
}
