/*
 * Loads rows of tMsKfBzWx into model objects. GetDataList builds a fixed four-column SELECT and
 * adds the caller's text after WHERE when it is not blank. SetData then runs the query on the
 * default database and maps each row. GetData wraps the list and returns only its first element.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.TruckMng.Models.MsKfBzWx;

namespace CalbeRo.Areas.TruckMng.DAL.MsKfBzWx
{
public class MsKfBzWxDAL
{
    public static List<CalbeRo.Areas.TruckMng.Models.MsKfBzWx.MsKfBzWx> GetDataList(string strCondition)
    {
        StringBuilder strSql=new StringBuilder();
        strSql.Append("SELECT ");
        strSql.Append("WxLxCode,WxLxName,FyTotal,Remark");
        strSql.Append(" from tMsKfBzWx  ");
        // strCondition is trimmed before the test, so a null condition throws here, while an empty
        // or whitespace-only one selects every row.
        if (strCondition.Trim() != string.Empty)
        {
            strSql.Append(" where " + strCondition);
        }
        return SetData(strSql);
    }
     public static CalbeRo.Areas.TruckMng.Models.MsKfBzWx.MsKfBzWx GetData(string condition)
     {
            List<CalbeRo.Areas.TruckMng.Models.MsKfBzWx.MsKfBzWx> list= GetDataList(condition);
            // Callers always get an object: with no match it is a new default model, and with
            // several matches only the first row in reader order is kept.
            if (list.Count > 0) return list[0]; else return new CalbeRo.Areas.TruckMng.Models.MsKfBzWx.MsKfBzWx();
     } 
    /// <summary>
    /// 把数据库数据给VW
    /// </summary>
    /// <param name="strSql"></param>
    /// <returns></returns>
    private static List<CalbeRo.Areas.TruckMng.Models.MsKfBzWx.MsKfBzWx> SetData(StringBuilder strSql)
    {
        List<CalbeRo.Areas.TruckMng.Models.MsKfBzWx.MsKfBzWx> list = new List<CalbeRo.Areas.TruckMng.Models.MsKfBzWx.MsKfBzWx>();
        // With no name given, DatabaseFactory.CreateDatabase uses the default database set in
        // configuration.
        Database database = DatabaseFactory.CreateDatabase();
        using (System.Data.IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
        {
            while (dataReader.Read())
            {
                CalbeRo.Areas.TruckMng.Models.MsKfBzWx.MsKfBzWx model = new CalbeRo.Areas.TruckMng.Models.MsKfBzWx.MsKfBzWx();
                model.WxLxCode=Convert.ToString(dataReader["WxLxCode"]);
                model.WxLxName=Convert.ToString(dataReader["WxLxName"]);
                // FyTotal has no DBNull check, so a NULL there makes Convert.ToDecimal throw and
                // no list is returned, whereas NULL string columns simply become empty strings.
                model.FyTotal=Convert.ToDecimal(dataReader["FyTotal"]);
                model.Remark=Convert.ToString(dataReader["Remark"]);

                list.Add(model);
            }
            dataReader.Close();
        }
        return list;
    }
}
}
