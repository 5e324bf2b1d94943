/*
 * Produces an import fee detail report limited by the current user's visibility range, with a
 * grand-total row appended. The public GetDataList action reads the company, user and department
 * from session and looks up the user's FeeRPT authority range. It then adds a matching filter on
 * f.enteroperator to the checked condition, loads every row through the private GetDataList and
 * SetData, and pages the list in memory. The SQL stages rows in the temp table #T1, unions them
 * with a summed totals row, then drops the table, all in one batch.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

using Microsoft.Practices.EnterpriseLibrary.Data;


using CalbeRo.TruckMng.Comm;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;

using CalbeRo.Areas.Import.Models.RptImportFeedetail;
using CalbeRo.Areas.CommMng.DAL;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.Areas.Import.Controllers
{
    public class RptImportFeedetailController : Controller
    {
        #region 报表
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // Single quotes in companyid and DEPTGID are doubled because both values are placed
            // inside quoted SQL literals below. userid is quoted the same way where it is used.
            string companyid = Convert.ToString(Session["COMPANYID"]).Replace("'", "''");
            string userid = Convert.ToString(Session["USERID"]);
            string DEPTGID = Convert.ToString(Session["DEPTGID"]).Replace("'", "''");
            string VISIBLERANGE = "";
            string Type = "FeeRPT";
            // Only the first authority entry returned for the user is used.
            var AR = BasicDataRefDAL.GetAR(Type, userid);
            CommMng.Models.AuthorityRangemb AuthorityRangemb = null;
            if (AR.Count > 0)
            {
                AuthorityRangemb = AR[0];
            }

            // If the user has no authority entry, the range falls back to "3", so only fees the
            // user entered are shown.
            if (AuthorityRangemb == null)
            {
                AuthorityRangemb = new CommMng.Models.AuthorityRangemb();
                VISIBLERANGE = "3";
            }
            else { VISIBLERANGE = AuthorityRangemb.VISIBLERANGE; }
            // The filters below refer to the alias f because the condition is inserted inside the
            // inner select over ch_fee, before the derived table is closed. Range "1" allows fees
            // entered by any user linked to the company. Range "2" allows fees entered by users in
            // the same company and department. Range "3" allows only the user's own fees. Any
            // other value adds no filter.
            condition = SqlCondition.Checked(condition);
            if (VISIBLERANGE == "1")
            {
                condition += " and f.enteroperator in(select userid from user_company where companyid='" + companyid + "')";
            }
            if (VISIBLERANGE == "2")
            {
                condition += " and f.enteroperator in(select userid from user_baseinfo where companyname=(select name from company where gid='" + companyid + "') ";
                condition += " and deptname=(select deptname from sys_dept where gid='" + DEPTGID + "')) ";
            }
            if (VISIBLERANGE == "3")
            {
                condition += " and f.enteroperator ='" + userid.Replace("'", "''") + "'";
            }
            var list = GetDataList(condition);
            // As in the other report, paging is done after the full list is read, and totalCount
            // counts every row, including the totals row.
            var plist = list.Skip(start).Take(limit);

            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = plist.ToList(),
            });

            return new ContentResult()
            {
                Content = json,
            };
        }

        /// <summary>
        /// 得到数据列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        private static List<RptImportFeedetail> GetDataList(string strCondition)
        {
            var strSql = new StringBuilder();

            // The condition is applied while #T1 is filled, so the totals row sums only the rows
            // the user may see.
            strSql.Append(" select * into #T1 from( SELECT f.GId,f.BsNo,f.FeeStatus,  ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=f.FeeStatus) as FeeStatus_Ref,  ");
            strSql.Append(" (select NAME from vMsTruckFeeType where NAME=f.FeeName) as FeeName_Ref,  ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref  ");
            strSql.Append(" ,f.FeeDescription,f.enterdate,f.CustomerName as CustomerName_Ref,f.Unit,f.UnitPrice,f.Quantity,  ");
            // Each amount is placed in either the receivable (ys) or the payable (yf) column,
            // depending on whether feetype is 1, and converted to RMB with exchangerate. For
            // example, feetype 1 with amount 100 and rate 7 gives amount_ys 100, amount_rmbys 700,
            // and 0 in both yf columns.
            strSql.Append(" case f.feetype when 1 then f.Amount else 0 end amount_ys,  ");
            strSql.Append(" case f.feetype when 1 then 0 else f.Amount end amount_yf,  ");
            strSql.Append(" case f.feetype when 1 then f.Amount*f.exchangerate else 0 end amount_rmbys,  ");
            strSql.Append(" case f.feetype when 1 then 0 else f.Amount*f.exchangerate end amount_rmbyf,  ");
            strSql.Append(" f.Currency,f.ExChangerate   ");
            strSql.Append(" ,f.Remark,m.ContractNo,m.CUSTNO,(select seller from import_main where CONTRACTNO=m.BSNO) seller  ");
            strSql.Append(" ,m.CUSTOMERNAME buyer,m.MBLNO Billno,m.Vessel,m.VOYNO Voyage,(select dbo.trimdate(Sailingdate) from import_main where CONTRACTNO=m.BSNO) Sailingdate  ");
            strSql.Append(" ,dbo.trimdate(m.ETD) ArrivalDate,(select ContainerNo from import_main where CONTRACTNO=m.BSNO) ContainerNo ");
            strSql.Append(" ,(select SealNo from import_main where CONTRACTNO=m.BSNO) SealNo,dbo.trimdate(m.CREATETIME) creattime ");
            strSql.Append(" ,(select showname from [user] where gid=f.enteroperator) createuser, ");
            strSql.Append(" case f.feetype when 1 then f.SETTLEMENT else 0 end SETTLEMENT_ys,  ");
            strSql.Append(" case f.feetype when 1 then 0 else f.SETTLEMENT end SETTLEMENT_yf,  ");
            // remain is the unsettled part in RMB and is negated for non-receivable fees. For
            // example, feetype 2 with amount 100, settlement 40 and rate 7 gives 0-(60*7) = -420.
            strSql.Append(" case f.feetype when 1 then (f.Amount-f.SETTLEMENT)*f.exchangerate else 0-(f.Amount-f.SETTLEMENT)*f.exchangerate end remain,  ");
            strSql.Append(" case f.feetype when 1 then dbo.f_danhao(f.gid,5) else  dbo.f_danhao(f.gid,4) end [AC_AD],  ");
            strSql.Append(" dbo.f_danhao(f.gid,1) [CR_DR],  debitno,dbo.f_danhao(f.gid,6) [Inv],   ");
            strSql.Append(" f.ACCDATE,f.ISVOU,f.VOUCHERNO,f.AUDITDATE,(select showname from [user] where gid=f.auditoperator) auditoperator  ");
            strSql.Append(" ,dbo.f_VOUNO(f.gid) VOUNO,dbo.f_str(f.bsno)  cargoname  ");
            strSql.Append(" ,(select name from company c where c.gid=m.CORPID) company ,m.op ");
            strSql.Append(" from ch_fee f  ");
            strSql.Append(" left join v_op_bs m on (f.bsno=m.ContractNo) where 1=1 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            strSql.Append(" )tt ");
            // The totals row matches #T1 by column position, not by name. Adding, removing or
            // reordering a column in the select above requires the same change here, or the union
            // fails or puts sums under the wrong columns.
            strSql.Append(" select * from #T1 ");
            strSql.Append(" union all ");
            // The totals row is marked by the bsno value 'zzzzzzzz' and blanks in the text
            // columns. Because it is ordered by bsno like every other row, its position depends on
            // how that value compares with real bsno values.
            strSql.Append(" select '','zzzzzzzz',0,'','','','','','','',0,0,sum(amount_ys),sum(amount_yf),sum(amount_rmbys),sum(amount_rmbyf), ");
            strSql.Append(" '',0,'','','','','','','','','','','','','','',sum(SETTLEMENT_ys),sum(SETTLEMENT_yf),sum(remain),'','','','','','','','','','','','','' from #T1 order by bsno,FeeType_Ref,FeeName_Ref, ");
            strSql.Append(" customername_Ref,enterdate ");
            // #T1 is dropped in the same batch, so a second query on the same connection can
            // create it again.
            strSql.Append(" drop table #T1 ");
            return SetData(strSql);
        }
        private static List<RptImportFeedetail> SetData(StringBuilder strSql)
        {
            var list = new List<RptImportFeedetail>();
            var DB = DatabaseFactory.CreateDatabase();
            var dbComm = new SqlCommand();
            dbComm.CommandText = strSql.ToString();
            // CommandTimeout is in seconds, so this permits a very long run for the nested per-row
            // subqueries and functions.
            dbComm.CommandTimeout = 120000;
            using (IDataReader dr = DB.ExecuteReader(dbComm))
            {
                while (dr.Read())
                {
                    var model = new RptImportFeedetail();
                    model.GId = Convert.ToString(dr["GId"]);
                    model.Billno = Convert.ToString(dr["BillNo"]);
                    model.ContractNo = Convert.ToString(dr["ContractNo"]);
                    // The model's HTH is filled from the CUSTNO column.
                    model.HTH = Convert.ToString(dr["CUSTNO"]);
                    model.creattime = Convert.ToString(dr["creattime"]);
                    model.seller = Convert.ToString(dr["seller"]);
                    model.buyer = Convert.ToString(dr["buyer"]);
                    model.Vessel = Convert.ToString(dr["Vessel"]);
                    model.Voyage = Convert.ToString(dr["Voyage"]);
                    model.Sailingdate = Convert.ToString(dr["Sailingdate"]);
                    model.ArrivalDate = Convert.ToString(dr["ArrivalDate"]);
                    model.ContainerNo = Convert.ToString(dr["ContainerNo"]);
                    model.SealNo = Convert.ToString(dr["SealNo"]);
                    model.FeeType_Ref = Convert.ToString(dr["FeeType_Ref"]);
                    model.FeeStatus = Convert.ToString(dr["FeeStatus"]);
                    model.FeeStatus_Ref = Convert.ToString(dr["FeeStatus_Ref"]);
                    model.FeeName_Ref = Convert.ToString(dr["FeeName_Ref"]);
                    model.FeeDescription = Convert.ToString(dr["FeeDescription"]);
                    model.CustomerName_Ref = Convert.ToString(dr["CustomerName_Ref"]);
                    model.Unit = Convert.ToString(dr["Unit"]);
                    model.Currency = Convert.ToString(dr["Currency"]);
                    model.Remark = Convert.ToString(dr["Remark"]);
                    // Convert.ToDecimal throws on a database null, so UnitPrice and Quantity must
                    // be non-null in every row. The totals row supplies 0 for both.
                    model.UnitPrice = Convert.ToDecimal(dr["UnitPrice"]);
                    model.Quantity = Convert.ToDecimal(dr["Quantity"]);
                    model.Amount_YS = Convert.ToString(dr["Amount_YS"]);
                    model.Amount_YF = Convert.ToString(dr["Amount_YF"]);
                    model.Amount_RMBYS = Convert.ToString(dr["Amount_RMBYS"]);
                    model.Amount_RMBYF = Convert.ToString(dr["Amount_RMBYF"]);
                    model.ExChangerate = Convert.ToString(dr["ExChangerate"]);
                    model.EnterDate = Convert.ToString(dr["EnterDate"]);
                    model.CreateUser = Convert.ToString(dr["CreateUser"]);
                    model.AC_AD = Convert.ToString(dr["AC_AD"]);
                    model.CR_DR = Convert.ToString(dr["CR_DR"]);
                    model.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    model.ISVOU = Convert.ToString(dr["ISVOU"]);
                    model.VOUCHERNO = Convert.ToString(dr["VOUCHERNO"]);
                    model.AUDITOPERATOR = Convert.ToString(dr["AUDITOPERATOR"]);
                    model.AUDITDATE = Convert.ToString(dr["AUDITDATE"]);
                    model.VOUNO = Convert.ToString(dr["VOUNO"]);
                    model.SETTLEMENT_ys = Convert.ToString(dr["SETTLEMENT_ys"]);
                    model.SETTLEMENT_yf = Convert.ToString(dr["SETTLEMENT_yf"]);
                    model.REMAIN = Convert.ToString(dr["REMAIN"]);
                    model.CARGONAME = Convert.ToString(dr["CARGONAME"]);
                    model.COMPANY = Convert.ToString(dr["COMPANY"]);
                    model.OP = Convert.ToString(dr["OP"]);
                    model.DEBITNO = Convert.ToString(dr["DEBITNO"]);
                    model.INV = Convert.ToString(dr["INV"]);
                    list.Add(model);
                }
                dr.Close();
            }

            return list;
        } 
        #endregion


    }
}
