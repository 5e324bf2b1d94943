/*
 * Reads and updates import-trade contract data in SQL Server: wide per-cargo contract rows with
 * fee, tax, sales and warehouse figures, cargo detail lists, contract number lists, cargo lock
 * flags, storage-fee rate rows and document file records. Each reader builds its SQL in a
 * StringBuilder and appends a caller-supplied raw WHERE predicate where it takes one. It then
 * hands the text to a private Set* method, which opens a Database from DatabaseFactory, walks the
 * IDataReader and copies each named column into a model object, mostly as strings. The write and
 * count methods bind their inputs as parameters, using an empty string for null, and return
 * affected-row counts or a count read from the result. The file-record methods run inside
 * SqlHelper transactions that commit on success, roll back on exception and close the helper's
 * connection in finally. No state is kept between calls, and every method creates its own database
 * object.
 */
using System;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Text;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using WebSqlHelper;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.Import.Models.ImportTrade;
using System.Web;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.WMS;
using System.IO;
using System.Data.Common;

namespace CalbeRo.Areas.Import.DAL.ImportTrade
{
    /// <summary>
    /// 单据数据访问接口
    /// </summary>
    public class ImportTradeDAL
    {
        /// <summary>
        /// 获取合同全部信息 2016-03-12改为返回ImportTrade列表
        /// </summary>
        /// <returns></returns>
        public static List<ImportTrademb> GetDataList_ALL(string strCondition, string sort)
        {
            // One row comes out for each import_cargo line of each import_main contract. Because
            // the join is a left join, a contract with no cargo still yields one row whose cargo
            // columns are NULL, and SetData_ALL turns those into empty strings.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("  select c.GID,c.SEQUENCE,M.id,M.Contractno,M.HTH   ");
            // Enum labels come from correlated subqueries on tSysEnumValue, always with LangId 0.
            // A value with no matching entry gives NULL, which reaches the model as an empty
            // string.
            strSql.Append(" ,M.Mainstate,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=28 and EnumValueID=M.MainState) as MainStateRef   ");
            strSql.Append(" ,isnull(c.weight_act,0) weight_act   ");
            // Sold weight sums import_saledetail weight for this cargo GID. It counts only details
            // whose parent import_sales row has mainstate 0 or 1, and isnull turns "no qualifying
            // sales" into 0.
            strSql.Append(" ,isnull((select sum(weight) from import_saledetail where cargo_gid=c.gid and (select mainstate from import_sales where salesno=import_saledetail.salesno) in (0,1)),0) Selled_Ref  ");
            // The sold-weight subquery is repeated here because a select-list alias such as
            // Selled_Ref can't be referenced in the same select. Example: weight_act 20000 with
            // 5000 sold in qualifying sales gives weight_remain 15000.
            strSql.Append(" ,isnull(c.weight_act,0)-isnull((select sum(weight) from import_saledetail where cargo_gid=c.gid and (select mainstate from import_sales where salesno=import_saledetail.salesno) in (0,1)),0) weight_remain  ");
            strSql.Append(" ,isnull(c.boxcount_act,0) boxcount_act   ");
            // Boxes follow the same rule: actual box count minus boxes on details of sales in
            // mainstate 0 or 1. For example, 800 actual and 200 sold leave 600, and a NULL actual
            // count is treated as 0.
            strSql.Append(" ,isnull(c.boxcount_act,0)-isnull((select sum(boxcount) from import_saledetail where cargo_gid=c.gid and (select mainstate from import_sales where salesno=import_saledetail.salesno) in (0,1)),0) boxcount_remain  ");
            //添加 单号 和 OP 进销存界面要用
            strSql.Append("  ,m.Supplier_Billno,Other_Billno  ");
            // Owner_Ref is a fixed literal that is identical on every row; it is not read from a
            // table.
            strSql.Append(" ,OP,Agent,Agent2,Agent3,seller,'当前货权' Owner_Ref,Buy_Type,Buy_Op,m.buyer,dbo.trimdate(creattime) creattime   ");
            // substring from position 0 with length charindex('(') returns the text before the
            // first '(', so "ABC(DE)" gives "ABC". A name with no '(' gives charindex 0 and
            // therefore an empty string.
            strSql.Append(" ,m.countryid ,(select substring(country,0,(charindex('(',country)) ) from code_country where countryid=m.countryid) Country_Ref   ");
            strSql.Append(" ,port,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=10 and EnumValueID=M.port) port_Ref   ");
            // ShipCompany_Ref is the raw ShipCompany_id repeated under a second alias, not a
            // looked-up name.
            strSql.Append(" ,ShipCompany_id,ShipCompany_id as ShipCompany_Ref  ,Vessel,Voyage,dbo.trimdate(Sailingdate) Sailingdate,dbo.trimdate(m.Arrivaldate) Arrivaldate ");
            strSql.Append(" ,BILLNO,m.ContainerNo,m.SealNo,dbo.trimdate(Billtime) Billtime,dbo.trimdate(Audittime) Audittime,Receiptremark,Bill_ExpressNo   ");
            // This is the first settlement time of 预付款 fees charged to any of the contract's three
            // agents. The chain runs from matching ch_fee rows to their ch_fee_do bill numbers
            // with CATEGORY 1, 2, 3, 8 or 9, then to the earliest ch_Fee_settlement settletime.
            // isnull yields '' when nothing has settled.
            strSql.Append(" ,isnull(dbo.trimtime((select min(settletime) from ch_Fee_settlement where billno in(select billno from ch_fee_do where feeid in(select gid from ch_fee where bsno=m.contractno and (CUSTOMERNAME=m.Agent or CUSTOMERNAME=m.Agent2 or CUSTOMERNAME=m.Agent3) and feename='预付款') and CATEGORY in(1,2,3,8,9)))),'') paydate_ref ");
            // This uses the same chain as paydate_ref, but for fee names 尾款 and 购货款, giving the
            // earliest settlement of the balance.
            strSql.Append(" ,isnull(dbo.trimtime((select min(settletime) from ch_Fee_settlement where billno in(select billno from ch_fee_do where feeid in(select gid from ch_fee where bsno=m.contractno and (CUSTOMERNAME=m.Agent or CUSTOMERNAME=m.Agent2 or CUSTOMERNAME=m.Agent3) and feename in('尾款','购货款')) and CATEGORY in(1,2,3,8,9)))),'') paydate_b_ref ");
            // pay_amount_RMBes multiplies the cargo's pay_amount by the cargo's own Exchangerate,
            // so 10000 at 6.5 gives 65000. If either value is NULL, the result is NULL.
            strSql.Append(", dbo.trimdate(Agents_paydate) Agents_paydate,dbo.trimdate(Agents_b_paydate) Agents_b_paydate,c.price_limit,c.amount,c.pay_amount,c.Exchangerate*c.pay_amount pay_amount_RMBes   ");
            strSql.Append(" ,c.currid Currency,c.price,dbo.trimdate(c.productiondate_max) productiondate_max,dbo.trimdate(c.productiondate_min) productiondate_min   ");
            // The case guards the division: a weight of 0 or NULL yields 0, and otherwise the
            // result is the converted pay amount per unit of weight. For example, rate 6.5,
            // pay_amount 10000 and weight 2000 give 32.5.
            strSql.Append(" ,case isnull(c.weight,0) when 0 then 0 else (c.Exchangerate*c.pay_amount)/c.weight end price_RMBes  ");
            strSql.Append(" ,TransactionMethod,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=1 and EnumValueID=M.TransactionMethod) as TransactionMethodRef ");
            // cargoDays counts whole days from the earliest production date to the server's
            // current date. A NULL productiondate_min makes it NULL.
            strSql.Append(" ,overfilled,datediff(day,c.productiondate_min,getdate()) cargoDays  ");
            strSql.Append(" ,c.PreProportion,c.prepayments,(c.prepayments*c.Exchangerate) prepayments_RMBes ");
            // prepayments_RMB is 0 when F_sumTaxAmount for the contract is 0. Otherwise the three
            // agents' f_fee 预付款 RMB amounts are summed, subtracted from 0 and multiplied by
            // f_cargoamount(c.gid)/f_mainamount(c.contractno), so that ratio splits the
            // contract-level figure across its cargo lines.
            strSql.Append(" ,case dbo.F_sumTaxAmount(M.contractno) when 0 then 0 else 0-(dbo.f_fee(M.ContractNo,M.Agent,'RMB','预付款')+dbo.f_fee(M.ContractNo,M.Agent2,'RMB','预付款')+dbo.f_fee(M.ContractNo,M.Agent3,'RMB','预付款'))*dbo.f_cargoamount(c.gid)/dbo.f_mainamount(c.contractno) end prepayments_RMB  ");
            // Exchange_Pre divides the negated, unscaled prepayment fee sum by the cargo's
            // prepayments. A NULL or zero prepayments value, or a zero F_sumTaxAmount,
            // short-circuits to 0, so the division only runs on a non-zero divisor. Example: if
            // the three f_fee calls sum to -65000 and prepayments is 10000, 0-(-65000)/10000 gives
            // 6.5.
            strSql.Append(" ,case isnull(c.prepayments,0) when 0 then 0 else case dbo.F_sumTaxAmount(M.contractno) when 0 then 0 else 0-(((dbo.f_fee(M.ContractNo,M.Agent,'RMB','预付款')+dbo.f_fee(M.ContractNo,M.Agent2,'RMB','预付款')+dbo.f_fee(M.ContractNo,M.Agent3,'RMB','预付款')))/c.prepayments )end end Exchange_Pre   ");
            // Prepaydate takes the earliest PAYABLETIME from payment applications with CATEGORY 4
            // or 5 rather than from settlements. With no isnull here, it stays NULL, and so
            // becomes an empty string, when no application exists.
            strSql.Append(" ,dbo.trimtime((select min(PAYABLETIME) from ch_fee_payapplication where billno in(select billno from ch_fee_do where feeid in(select gid from ch_fee where bsno=m.contractno and (CUSTOMERNAME=m.Agent or CUSTOMERNAME=m.Agent2 or CUSTOMERNAME=m.Agent3) and feename='预付款') and CATEGORY in(4,5)))) Prepaydate ");
            // Prepaydate_sett is the paydate_ref query without the isnull wrapper.
            strSql.Append(" ,dbo.trimtime((select min(settletime) from ch_Fee_settlement where billno in(select billno from ch_fee_do where feeid in(select gid from ch_fee where bsno=m.contractno and (CUSTOMERNAME=m.Agent or CUSTOMERNAME=m.Agent2 or CUSTOMERNAME=m.Agent3) and feename='预付款') and CATEGORY in(1,2,3,8,9)))) Prepaydate_sett ");
            // Prepaydate_Agent looks at public contracts whose Local_ContractNo points at this
            // contract and takes the earliest settledate among their 预付款 rows in CH_FEE_Public.
            strSql.Append(" ,dbo.trimtime((select min(settledate) from CH_FEE_Public where BSNO in (select contractno from import_main_public where Local_ContractNo=m.ContractNo) and FEENAME='预付款'))  Prepaydate_Agent ");
            strSql.Append(" ,c.Balance  ,(c.Balance *c.Exchangerate) Balance_RMBes   ");
            // Balance_RMB works like prepayments_RMB, but it first sums six f_fee calls (尾款 and
            // 购货差额 for each of the three agents), then negates the sum and scales it by the
            // f_cargoamount/f_mainamount ratio.
            strSql.Append(" ,case dbo.F_sumTaxAmount(M.contractno) when 0 then 0 else 0-(dbo.f_fee(M.ContractNo,M.Agent,'RMB','尾款')+dbo.f_fee(M.ContractNo,M.Agent2,'RMB','尾款')+dbo.f_fee(M.ContractNo,M.Agent3,'RMB','尾款')+dbo.f_fee(M.ContractNo,M.Agent,'RMB','购货差额')+dbo.f_fee(M.ContractNo,M.Agent2,'RMB','购货差额')+dbo.f_fee(M.ContractNo,M.Agent3,'RMB','购货差额'))*dbo.f_cargoamount(c.gid)/dbo.f_mainamount(c.contractno) end Balance_RMB   ");
            // Exchange_Balance scales the same six-fee sum with f_cargoamount2/f_mainamount2,
            // which is not the ratio Balance_RMB uses, and then divides by c.Balance. A zero or
            // NULL Balance, or a zero F_sumTaxAmount, gives 0.
            strSql.Append(" ,case isnull(c.Balance,0) when 0 then 0 else case dbo.F_sumTaxAmount(M.contractno) when 0 then 0 else 0-((dbo.f_fee(M.ContractNo,M.Agent,'RMB','尾款')+dbo.f_fee(M.ContractNo,M.Agent2,'RMB','尾款')+dbo.f_fee(M.ContractNo,M.Agent3,'RMB','尾款')+dbo.f_fee(M.ContractNo,M.Agent,'RMB','购货差额')+dbo.f_fee(M.ContractNo,M.Agent2,'RMB','购货差额')+dbo.f_fee(M.ContractNo,M.Agent3,'RMB','购货差额'))*dbo.f_cargoamount2(c.gid)/dbo.f_mainamount2(c.contractno))/c.Balance end end Exchange_Balance ");
            // The application, settlement and public-contract dates for the balance mirror the
            // three prepayment date columns above, with fee names 尾款 and 购货款 in place of 预付款.
            strSql.Append(" ,dbo.trimtime((select min(PAYABLETIME) from ch_fee_payapplication where billno in(select billno from ch_fee_do where feeid in(select gid from ch_fee where bsno=m.contractno and (CUSTOMERNAME=m.Agent or CUSTOMERNAME=m.Agent2 or CUSTOMERNAME=m.Agent3) and feename in ('尾款','购货款')) and CATEGORY in(4,5)))) Balancepaydate ");
            strSql.Append(" ,dbo.trimtime((select min(settletime) from ch_Fee_settlement where billno in(select billno from ch_fee_do where feeid in(select gid from ch_fee where bsno=m.contractno and (CUSTOMERNAME=m.Agent or CUSTOMERNAME=m.Agent2 or CUSTOMERNAME=m.Agent3) and feename in ('尾款','购货款')) and CATEGORY in(1,2,3,8,9)))) Balancepaydate_sett ");
            strSql.Append(" ,dbo.trimtime((select min(settledate) from CH_FEE_Public where BSNO in (select contractno from import_main_public where Local_ContractNo=m.ContractNo) and FEENAME in ('尾款','购货款')))  Balancepaydate_Agent ");
            // The stored per-cargo tax columns are exposed under _es names because tax_1 and
            // tax_zz_1 are recomputed from fees on the next line under the plain names.
            strSql.Append(" ,c.tax_1 tax_1_es,c.tax_zz_1 tax_zz_1_es ");
            // tax_1 and tax_zz_1 subtract the three agents' f_fee 关税 and 增值税 amounts from 0. They
            // are not multiplied by the cargo ratio, so every cargo line of a contract shows the
            // same values.
            strSql.Append(" ,0-dbo.f_fee(M.ContractNo,M.Agent,'RMB','关税')-dbo.f_fee(M.ContractNo,M.Agent2,'RMB','关税')-dbo.f_fee(M.ContractNo,M.Agent3,'RMB','关税') tax_1 ,0-dbo.f_fee(M.ContractNo,M.Agent,'RMB','增值税')-dbo.f_fee(M.ContractNo,M.Agent2,'RMB','增值税')-dbo.f_fee(M.ContractNo,M.Agent3,'RMB','增值税') tax_zz_1 ");
            /////补税 退税////
            strSql.Append(" ,0-(dbo.f_fee(M.ContractNo,M.Agent,'RMB','补税')+dbo.f_fee(M.ContractNo,M.Agent,'RMB','退税'))*dbo.f_cargoamount(c.gid)/dbo.f_mainamount(c.contractno) tax_bt ");
            // tax adds F_GetFee results with second argument 2 for 关税, 增值税 and 补税, then subtracts
            // the result with second argument 1 for 退税. It is not scaled per cargo.
            strSql.Append(" ,(select dbo.[F_GetFee](c.contractno,2,'关税')+dbo.[F_GetFee](c.contractno,2,'增值税')+dbo.[F_GetFee](c.contractno,2,'补税')-dbo.[F_GetFee](c.contractno,1,'退税')) tax ");
            // Allcostes adds the stored per-cargo tax columns to the converted pay amount. A NULL
            // in any term makes the whole sum NULL, which is read as an empty string.
            strSql.Append(" ,(c.Exchangerate*c.pay_amount+c.tax_1+c.tax_zz_1) Allcostes   ");
            // AllCost sums the argument-2 amounts for 预付款, 尾款, 购货款, 购货差额, 关税, 增值税, 补税 and 代理费,
            // subtracts the argument-1 退税 amount, and scales the total by the cargo ratio.
            strSql.Append(" ,(dbo.[F_GetFee](M.contractno,2,'预付款')+dbo.[F_GetFee](M.contractno,2,'尾款')+dbo.[F_GetFee](M.contractno,2,'购货款')+dbo.[F_GetFee](M.contractno,2,'购货差额') ");
            strSql.Append("   +dbo.[F_GetFee](c.contractno,2,'关税')+dbo.[F_GetFee](c.contractno,2,'增值税')+dbo.[F_GetFee](c.contractno,2,'补税')-dbo.[F_GetFee](c.contractno,1,'退税')+dbo.[F_GetFee](c.contractno,2,'代理费'))*dbo.f_cargoamount(c.gid)/dbo.f_mainamount(c.contractno) AllCost ");
            // AllPayment starts from F_GetFee2 with '*' and argument 2, then removes every term
            // that AllCost adds, restores 退税 and scales by the same ratio. The result is what that
            // wildcard total holds beyond the named fees.
            strSql.Append(" ,(dbo.F_GetFee2(M.ContractNo,2,'*')-dbo.[F_GetFee](M.contractno,2,'预付款')-dbo.[F_GetFee](M.contractno,2,'尾款')-dbo.[F_GetFee](M.contractno,2,'购货款')-dbo.[F_GetFee](M.contractno,2,'购货差额') ");
            strSql.Append("   -dbo.[F_GetFee](c.contractno,2,'关税')-dbo.[F_GetFee](c.contractno,2,'增值税')-dbo.[F_GetFee](c.contractno,2,'补税')+dbo.[F_GetFee](c.contractno,1,'退税')-dbo.[F_GetFee](c.contractno,2,'代理费'))*dbo.f_cargoamount(c.gid)/dbo.f_mainamount(c.contractno) AllPayment ");
            // FundsUsed is the F_GetFee_sett total for argument 2 minus the total for argument 1,
            // both with '*', scaled by the same cargo ratio.
            strSql.Append(" ,(dbo.F_GetFee_sett(m.ContractNo,2,'*')-dbo.F_GetFee_sett(m.ContractNo,1,'*'))*dbo.f_cargoamount(c.gid)/dbo.f_mainamount(c.contractno) FundsUsed ");
            strSql.Append(" ,BillType,C.CargoType,c.name CargoName  ");
            strSql.Append(" ,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=6 and EnumValueID=M.Billtype) as BilltypeREF ");
            // TimeMark is converted to bigint in SQL so SetData_ALL can read it with
            // Convert.ToDecimal.
            strSql.Append(" ,c.Ename,c.BoxCount,c.KINDPKGS,c.weight,c.Exporter,c.factoryno, convert(bigint ,M.TimeMark) as TimeMark   ");
            strSql.Append(" ,M.creator,M.remark,M.remark_2,M.remark_3,M.remark_4,M.remark_5,M.remark_6 ");
            // Both base prices come from ImportTrade_Cargo by the same cargo GID. top 1 keeps each
            // subquery to one value, as a scalar subquery in a select list must.
            strSql.Append(" ,(select top 1 costprice_ex from ImportTrade_Cargo where gid=c.gid) BasePricees ");
            strSql.Append(" ,(select top 1 costprice from ImportTrade_Cargo where gid=c.gid) BasePrice    ");
            strSql.Append(" ,dbo.trimdate(tax_date) tax_date,dbo.trimdate(tax_paydate) tax_paydate,Sampling_need,M.DeclareNumber ");
            strSql.Append(" ,dbo.trimdate(SamplingDate_Plan) SamplingDate_Plan,dbo.trimdate(SamplingDate_Act) SamplingDate_Act ");
            strSql.Append(" ,dbo.trimdate(CustomsReleaseDate) CustomsReleaseDate,dbo.trimdate(RecDate) RecDate ");
            strSql.Append(" ,PortDays,dbo.trimdate(inspection_date) inspection_date,dbo.trimdate(DeliveryDate) DeliveryDate,DeliveryAddress,Contacter,Tel ");
            strSql.Append(" ,dbo.trimdate(Unsealdate) Unsealdate ");
            /*应收公用费用*/
            strSql.Append(" ,case c.SEQUENCE when 1 then (select isnull(sum(amount),0) from CH_FEE_Public where BSNO in (select contractno from import_main_public where Local_ContractNo=m.ContractNo) and feetype=1 ) ");
            strSql.Append(" -(select isnull(sum(amount),0) from CH_FEE_Public where BSNO in (select contractno from import_main_public where Local_ContractNo=m.ContractNo) and feetype=2 ) else 0 end public_Amount ");
            // public_settlement applies the same feetype 1 minus feetype 2 difference to the
            // settlement column.
            strSql.Append(" ,case c.SEQUENCE when 1 then(select isnull(sum(settlement),0) from CH_FEE_Public where BSNO in (select contractno from import_main_public where Local_ContractNo=m.ContractNo) and feetype=1 )  ");
            strSql.Append(" -(select isnull(sum(settlement),0) from CH_FEE_Public where BSNO in (select contractno from import_main_public where Local_ContractNo=m.ContractNo) and feetype=2 ) else 0 end public_settlement ");
            // public_remain applies it to the unsettled part, amount minus settlement. For
            // example, a feetype 1 remainder of 500 and a feetype 2 remainder of 200 give 300.
            strSql.Append(" ,case c.SEQUENCE when 1 then(select isnull(sum(amount-settlement),0) from CH_FEE_Public where BSNO in (select contractno from import_main_public where Local_ContractNo=m.ContractNo) and feetype=1 ) ");
            strSql.Append(" -(select isnull(sum(amount-settlement),0) from CH_FEE_Public where BSNO in (select contractno from import_main_public where Local_ContractNo=m.ContractNo) and feetype=2 ) else 0 end public_remain ");
            /*应收国内代理商费用*/
            strSql.Append(" ,case c.SEQUENCE when 1 then(select isnull(sum(amount),0) from ch_fee where bsno=m.contractno and (CUSTOMERNAME=m.Agent or CUSTOMERNAME=m.Agent2 or CUSTOMERNAME=m.Agent3) and FEETYPE=2) ");
            strSql.Append(" -(select isnull(sum(amount),0) from ch_fee where bsno=m.contractno and (CUSTOMERNAME=m.Agent or CUSTOMERNAME=m.Agent2 or CUSTOMERNAME=m.Agent3) and FEETYPE=1) else 0 end LOCAL_AMOUNT ");
            // LOCAL_SETTLEMENT applies that feetype 2 minus feetype 1 difference to settled
            // amounts.
            strSql.Append(" ,case c.SEQUENCE when 1 then(select isnull(sum(settlement),0) from ch_fee where bsno=m.contractno and (CUSTOMERNAME=m.Agent or CUSTOMERNAME=m.Agent2 or CUSTOMERNAME=m.Agent3) and FEETYPE=2) ");
            strSql.Append(" -(select isnull(sum(settlement),0) from ch_fee where bsno=m.contractno and (CUSTOMERNAME=m.Agent or CUSTOMERNAME=m.Agent2 or CUSTOMERNAME=m.Agent3) and FEETYPE=1) else 0 end LOCAL_SETTLEMENT ");
            // LOCAL_REMAIN applies it to amount minus settlement, the still-open part.
            strSql.Append(" ,case c.SEQUENCE when 1 then(select isnull(sum(amount-settlement),0) from ch_fee where bsno=m.contractno and (CUSTOMERNAME=m.Agent or CUSTOMERNAME=m.Agent2 or CUSTOMERNAME=m.Agent3) and FEETYPE=2) ");
            strSql.Append(" -(select isnull(sum(amount-settlement),0) from ch_fee where bsno=m.contractno and (CUSTOMERNAME=m.Agent or CUSTOMERNAME=m.Agent2 or CUSTOMERNAME=m.Agent3) and FEETYPE=1) else 0 end LOCAL_REMAIN ");
            // DZCE works out to public_remain minus LOCAL_REMAIN, written out in full because
            // aliases can't be reused. For example, a public remainder of 300 and a local
            // remainder of 100 give 200; lines with other sequences get 0.
            strSql.Append(" ,case c.SEQUENCE when 1 then (select isnull(sum(amount-settlement),0) from CH_FEE_Public where BSNO in (select contractno from import_main_public where Local_ContractNo=m.ContractNo) and feetype=1 ) ");
            strSql.Append(" -(select isnull(sum(amount-settlement),0) from CH_FEE_Public where BSNO in (select contractno from import_main_public where Local_ContractNo=m.ContractNo) and feetype=2 )  ");
            strSql.Append(" -(select isnull(sum(amount-settlement),0) from ch_fee where bsno=m.contractno and (CUSTOMERNAME=m.Agent or CUSTOMERNAME=m.Agent2 or CUSTOMERNAME=m.Agent3) and FEETYPE=2) ");
            strSql.Append(" +(select isnull(sum(amount-settlement),0) from ch_fee where bsno=m.contractno and (CUSTOMERNAME=m.Agent or CUSTOMERNAME=m.Agent2 or CUSTOMERNAME=m.Agent3) and FEETYPE=1) else 0 end DZCE ");
            // A NULL contract EXCHANGERATE is reported as 1, not as an empty string.
            strSql.Append(" ,M.LOCK_EXCHANGERATE,isnull(M.EXCHANGERATE,1) EXCHANGERATE,dbo.trimdate(c.ExpirationDate) ExpirationDate,dbo.trimdate(Ex_sailingdate) Ex_sailingdate ");
            // SALEINFO comes from dbo.F_ImportTrade_SealInfo for each cargo GID; WEIGHT_HT and
            // BOXCOUNT_HT are read as stored.
            strSql.Append(" ,dbo.F_ImportTrade_SealInfo(c.GID) SALEINFO,c.SPECIFICATIONS ,c.WEIGHT_HT,c.BOXCOUNT_HT ");
            //仓储
            strSql.Append(",isnull((select sum(GOODSRKSL) from wms where Cargo_gid=c.gid and isnull(ISDELETE,0)=0),0) weight_Ref ");
            // Because of isnull(...,0), a cargo with no warehouse record shows 0 as its storage
            // name instead of an empty string.
            strSql.Append(",isnull((select top 1 STORAGENAME from wms where Cargo_gid=c.gid and isnull(ISDELETE,0)=0),0) STORAGENAME ");
            strSql.Append(",isnull((select sum(GOODSPACK) from wms where Cargo_gid=c.gid and isnull(ISDELETE,0)=0),0) GOODSPACK ");
            strSql.Append(",isnull((select sum(GOODSPACKSTOCK) from wms where Cargo_gid=c.gid and isnull(ISDELETE,0)=0),0) GOODSPACKSTOCK_Ref ");
            strSql.Append(",isnull((select sum(GOODSSTOCK) from wms where Cargo_gid=c.gid and isnull(ISDELETE,0)=0),0) GOODSSTOCK_Ref ");
            // StoreDays counts the entry day itself. A wmsdate equal to today gives 0+1 = 1, and
            // one three days back gives 4. With no warehouse row, datediff is NULL, NULL+1 stays
            // NULL, and isnull turns it into 0.
            strSql.Append(",isnull(datediff(day,(select top 1 wmsdate from wms where Cargo_gid=c.gid and isnull(ISDELETE,0)=0),getdate())+1,0) StoreDays  ");
            strSql.Append(",dbo.trimdate((select top 1 wmsdate from wms where Cargo_gid=c.gid and isnull(ISDELETE,0)=0)) wmsdate  ");
            strSql.Append(",M.Inspection_Storage ");
            // DeliveryInfo and PAYCOMPANY come from scalar database functions called per cargo GID
            // and per contract number.
            strSql.Append(" ,dbo.[F_DeliveryInfo_2](c.gid) DeliveryInfo,dbo.F_PayCompany(m.contractno) PAYCOMPANY,c.MOREORLESS ");
            strSql.Append(" from import_main M   ");
            strSql.Append(" left join import_cargo c on c.ContractNo=m.ContractNo ");
            // strCondition is appended verbatim after where, so callers must pass a complete SQL
            // predicate written against the aliases M and c. A null or empty condition returns
            // every contract.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            //查询的动态排序条件
            string sortStr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortStr))
                strSql.Append(" order by " + sortStr);
            else
                strSql.Append(" order by M.HTH ");
            return SetData_ALL(strSql);
        }

        /// <summary>
        /// 根据条件返回一个ImportTrade实体对象
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static ImportTrademb GetData_ALL(string condition)
        {
            // A contract with several cargo lines returns only the first row in HTH order. When
            // nothing matches, a new empty ImportTrademb is returned, so callers never receive
            // null.
            List<ImportTrademb> importList = GetDataList_ALL(condition, "");
            if (importList.Count > 0) return importList[0];
            else return new ImportTrademb();
        }

        /// <summary>
        /// Copies each reader row into a new ImportTrademb in reader order. Every alias read here
        /// has to be present in GetDataList_ALL's select, or the indexer throws before the list is
        /// returned.
        /// </summary>
        private static List<ImportTrademb> SetData_ALL(StringBuilder strSql)
        {
            List<ImportTrademb> List = new List<ImportTrademb>();
            // The query text runs through a SqlCommand handed to the database object, so this
            // command's timeout setting applies.
            Database db = DatabaseFactory.CreateDatabase();
            SqlCommand sqlComm = new SqlCommand();
            sqlComm.CommandText = strSql.ToString();
            // CommandTimeout is in seconds, so 120000 lets this subquery-heavy select run for
            // about 33 hours before the client gives up.
            sqlComm.CommandTimeout = 120000;
            // The using disposes the reader even if a conversion throws part-way through; the
            // partly filled list is then lost with the exception.
            using (IDataReader read = db.ExecuteReader(sqlComm))
            {
                while (read.Read())
                {
                    ImportTrademb mb = new ImportTrademb();
                    // id and TimeMark go through Convert.ToDecimal, which throws on DBNull. Every
                    // other field goes through Convert.ToString, which turns DBNull into an empty
                    // string.
                    mb.id = Convert.ToDecimal(read["id"]);
                    mb.ContractNo = Convert.ToString(read["Contractno"]);
                    mb.HTH = Convert.ToString(read["HTH"]);
                    mb.Mainstate = Convert.ToString(read["Mainstate"]);
                    mb.MainstateRef = Convert.ToString(read["MainStateRef"]);
                    mb.Selled_Ref = Convert.ToString(read["Selled_Ref"]);
                    mb.Supplier_Billno = Convert.ToString(read["Supplier_Billno"]);
                    mb.Other_Billno = Convert.ToString(read["Other_Billno"]);
                    mb.OP = Convert.ToString(read["OP"]);
                    mb.Agent = Convert.ToString(read["Agent"]);
                    mb.Agent2 = Convert.ToString(read["Agent2"]);
                    mb.Agent3 = Convert.ToString(read["Agent3"]);
                    // Column lookup by name falls back to a case-insensitive match, which is how
                    // Seller here finds the query's seller column.
                    mb.seller = Convert.ToString(read["Seller"]);
                    mb.Owner_Ref = Convert.ToString(read["Owner_Ref"]);
                    mb.Buy_Type = Convert.ToString(read["Buy_Type"]);
                    mb.Buy_Op = Convert.ToString(read["Buy_Op"]);
                    mb.buyer = Convert.ToString(read["buyer"]);
                    mb.creattime = Convert.ToString(read["Creattime"]);
                    mb.countryid = Convert.ToString(read["countryid"]);
                    mb.Country_Ref = Convert.ToString(read["Country_Ref"]);
                    mb.port = Convert.ToString(read["Port"]);
                    mb.portRef = Convert.ToString(read["port_Ref"]);
                    mb.ShipCompany_id = Convert.ToString(read["shipcompany_id"]);
                    mb.shipcompany_Ref = Convert.ToString(read["shipcompany_Ref"]);
                    mb.Vessel = Convert.ToString(read["Vessel"]);
                    mb.Voyage = Convert.ToString(read["Voyage"]);
                    mb.Sailingdate = Convert.ToString(read["Sailingdate"]);
                    mb.ArrivalDate = Convert.ToString(read["Arrivaldate"]);
                    mb.BillNo = Convert.ToString(read["BILLNO"]);
                    mb.ContainerNo = Convert.ToString(read["ContainerNo"]);
                    mb.SealNo = Convert.ToString(read["SealNo"]);
                    mb.BillTime = Convert.ToString(read["Billtime"]);
                    mb.Audittime = Convert.ToString(read["Audittime"]);
                    mb.Receiptremark = Convert.ToString(read["Receiptremark"]);
                    mb.Bill_ExpressNo = Convert.ToString(read["Bill_ExpressNo"]);
                    mb.paydate_ref = Convert.ToString(read["paydate_ref"]);
                    mb.paydate_b_ref = Convert.ToString(read["paydate_b_ref"]);
                    mb.Agents_paydate = Convert.ToString(read["Agents_paydate"]);
                    mb.Agents_b_paydate = Convert.ToString(read["Agents_b_paydate"]);
                    mb.BillType = Convert.ToString(read["BillType"]);
                    mb.BillTypeREF = Convert.ToString(read["BilltypeREF"]);
                    mb.CargoType = Convert.ToString(read["CargoType"]);
                    mb.CargoName = Convert.ToString(read["CargoName"]);
                    mb.Ename = Convert.ToString(read["Ename"]);
                    mb.BoxCount = Convert.ToString(read["BoxCount"]);
                    mb.KINDPKGS = Convert.ToString(read["KINDPKGS"]);
                    mb.Weight = Convert.ToString(read["Weight"]);
                    mb.weight_Ref = Convert.ToString(read["weight_Ref"]);
                    mb.Exporter = Convert.ToString(read["Exporter"]);
                    // factoryno is read from the cargo side, so a contract with no cargo line
                    // gives an empty string.
                    mb.factoryno = Convert.ToString(read["factoryno"]);//工厂编号
                    mb.productiondate_min = Convert.ToString(read["productiondate_min"]);
                    mb.productiondate_max = Convert.ToString(read["productiondate_max"]);
                    mb.TransactionMethod = Convert.ToString(read["TransactionMethod"]);
                    mb.TransactionMethodRef = Convert.ToString(read["TransactionMethodRef"]);
                    mb.price_limit = Convert.ToString(read["price_limit"]);
                    mb.amount = Convert.ToString(read["amount"]);
                    mb.pay_amount = Convert.ToString(read["pay_amount"]);
                    mb.pay_amount_RMBes = Convert.ToString(read["pay_amount_RMBes"]);
                    mb.Currency = Convert.ToString(read["Currency"]);
                    mb.Price = Convert.ToString(read["Price"]);
                    mb.price_RMBes = Convert.ToString(read["price_RMBes"]);
                    mb.STORAGENAME = Convert.ToString(read["STORAGENAME"]);
                    mb.GOODSPACK = Convert.ToString(read["GOODSPACK"]);
                    mb.Overfilled = Convert.ToString(read["Overfilled"]);
                    mb.GOODSPACKSTOCK_Ref = Convert.ToString(read["GOODSPACKSTOCK_Ref"]);
                    mb.GOODSSTOCK_Ref = Convert.ToString(read["GOODSSTOCK_Ref"]);
                    mb.StoreDays = Convert.ToString(read["StoreDays"]);
                    mb.CargoDays = Convert.ToString(read["CargoDays"]);
                    mb.PreProportion = Convert.ToString(read["PreProportion"]);
                    mb.Prepayments = Convert.ToString(read["Prepayments"]);
                    mb.prepayments_RMBes = Convert.ToString(read["prepayments_RMBes"]);
                    mb.prepayments_RMB = Convert.ToString(read["prepayments_RMB"]);
                    mb.Exchange_Pre = Convert.ToString(read["Exchange_Pre"]);
                    mb.Prepaydate = Convert.ToString(read["Prepaydate"]);
                    mb.Prepaydate_Agent = Convert.ToString(read["Prepaydate_Agent"]);

                    mb.Balance = Convert.ToString(read["Balance"]);
                    mb.Balance_RMBes = Convert.ToString(read["Balance_RMBes"]);
                    mb.Balance_RMB = Convert.ToString(read["Balance_RMB"]);
                    mb.Exchange_Balance = Convert.ToString(read["Exchange_Balance"]);
                    mb.Balancepaydate = Convert.ToString(read["Balancepaydate"]);
                    mb.Balancepaydate_Agent = Convert.ToString(read["Balancepaydate_Agent"]);
                    mb.Prepaydate_sett = Convert.ToString(read["Prepaydate_sett"]);
                    mb.Balancepaydate_sett = Convert.ToString(read["Balancepaydate_sett"]);
                    mb.AllCost = Convert.ToString(read["AllCost"]);
                    mb.AllPayment = Convert.ToString(read["AllPayment"]);
                    mb.FundsUsed = Convert.ToString(read["FundsUsed"]);
                    mb.BasePrice = Convert.ToString(read["BasePrice"]);
                    // TimeMark arrives as the bigint produced in the select and is widened to
                    // decimal here.
                    mb.TimeMark = Convert.ToDecimal(read["TimeMark"]);
                    mb.creator = Convert.ToString(read["creator"]);
                    mb.remark = Convert.ToString(read["remark"]);
                    mb.remark_2 = Convert.ToString(read["remark_2"]);
                    mb.remark_3 = Convert.ToString(read["remark_3"]);
                    mb.remark_4 = Convert.ToString(read["remark_4"]);
                    mb.remark_5 = Convert.ToString(read["remark_5"]);
                    mb.remark_6 = Convert.ToString(read["remark_6"]);
                    mb.AllCostes = Convert.ToString(read["AllCostes"]);
                    mb.BasePricees = Convert.ToString(read["BasePricees"]);

                    mb.tax_1 = Convert.ToString(read["tax_1"]);
                    mb.tax_zz_1 = Convert.ToString(read["tax_zz_1"]);
                    mb.tax_1_es = Convert.ToString(read["tax_1_es"]);
                    mb.tax_zz_1_es = Convert.ToString(read["tax_zz_1_es"]);
                    mb.tax_date = Convert.ToString(read["tax_date"]);
                    mb.tax_paydate = Convert.ToString(read["tax_paydate"]);
                    mb.Sampling_need = Convert.ToString(read["Sampling_need"]);
                    mb.DeclareNumber = Convert.ToString(read["DeclareNumber"]);
                    mb.SamplingDate_Plan = Convert.ToString(read["SamplingDate_Plan"]);
                    mb.SamplingDate_Act = Convert.ToString(read["SamplingDate_Act"]);
                    mb.CustomsReleaseDate = Convert.ToString(read["CustomsReleaseDate"]);
                    mb.RecDate = Convert.ToString(read["RecDate"]);
                    mb.PortDays = Convert.ToString(read["PortDays"]);
                    mb.inspection_date = Convert.ToString(read["inspection_date"]);
                    mb.Unsealdate = Convert.ToString(read["Unsealdate"]);
                    mb.DeliveryDate = Convert.ToString(read["DeliveryDate"]);
                    mb.DeliveryAddress = Convert.ToString(read["DeliveryAddress"]);
                    mb.Contacter = Convert.ToString(read["Contacter"]);
                    mb.Tel = Convert.ToString(read["Tel"]);
                    //cargo
                    mb.GID = Convert.ToString(read["GID"]);
                    mb.SEQUENCE = Convert.ToString(read["SEQUENCE"]);
                    mb.PUBLIC_AMOUNT = Convert.ToString(read["PUBLIC_AMOUNT"]);
                    mb.PUBLIC_SETTLEMENT = Convert.ToString(read["PUBLIC_SETTLEMENT"]);
                    mb.PUBLIC_REMAIN = Convert.ToString(read["PUBLIC_REMAIN"]);
                    mb.LOCAL_AMOUNT = Convert.ToString(read["LOCAL_AMOUNT"]);
                    mb.LOCAL_SETTLEMENT = Convert.ToString(read["LOCAL_SETTLEMENT"]);
                    mb.LOCAL_REMAIN = Convert.ToString(read["LOCAL_REMAIN"]);
                    mb.WEIGHT_ACT = Convert.ToString(read["WEIGHT_ACT"]);
                    mb.WEIGHT_REMAIN = Convert.ToString(read["WEIGHT_REMAIN"]);
                    mb.BOXCOUNT_ACT = Convert.ToString(read["BOXCOUNT_ACT"]);
                    mb.BOXCOUNT_REMAIN = Convert.ToString(read["BOXCOUNT_REMAIN"]);
                    mb.WEIGHT_HT = Convert.ToString(read["WEIGHT_HT"]);
                    mb.BOXCOUNT_HT = Convert.ToString(read["BOXCOUNT_HT"]);
                    mb.DZCE = Convert.ToString(read["DZCE"]);
                    mb.LOCK_EXCHANGERATE = Convert.ToString(read["LOCK_EXCHANGERATE"]);
                    mb.ExpirationDate = Convert.ToString(read["ExpirationDate"]);
                    mb.Ex_sailingdate = Convert.ToString(read["Ex_sailingdate"]);
                    mb.EXCHANGERATE = Convert.ToString(read["EXCHANGERATE"]);
                    mb.SALEINFO = Convert.ToString(read["SALEINFO"]);
                    mb.SPECIFICATIONS = Convert.ToString(read["SPECIFICATIONS"]);
                    mb.Inspection_Storage = Convert.ToString(read["Inspection_Storage"]);
                    mb.WMSDATE = Convert.ToString(read["WMSDATE"]);
                    mb.DeliveryInfo = Convert.ToString(read["DeliveryInfo"]);
                    mb.PAYCOMPANY = Convert.ToString(read["PAYCOMPANY"]);
                    mb.MOREORLESS = Convert.ToString(read["MOREORLESS"]);
                    // MOREORLESSCOUNT is the contract box count minus the actual box count, so 100
                    // and 98 give "2". BOXCOUNT_ACT is already isnull'd in SQL, so an empty
                    // BoxCount (no cargo row, or a NULL count) is what sends it to "0".
                    if (Convert.ToString(read["BoxCount"]) != "" && Convert.ToString(read["BOXCOUNT_ACT"]) != "")
                        mb.MOREORLESSCOUNT = Convert.ToString(Convert.ToDecimal(read["BoxCount"]) - Convert.ToDecimal(read["BOXCOUNT_ACT"]));
                    else
                        mb.MOREORLESSCOUNT = "0";
                    List.Add(mb);
                }
                // The explicit Close is redundant with the using block, which closes the reader
                // anyway.
                read.Close();
            }
            return List;
        }

        /// <summary>
        /// 获取报关单价格和商品明细列表
        /// </summary>
        /// <returns></returns>
        public static List<Cargomb2> GetCargoList(string Condition)
        {
            // Returns one Cargomb2 per import_cargo row, joined to goods info, CIQ code, currency,
            // contract and country. The left joins keep cargo rows without a match, and their
            // missing fields read as empty strings.
            StringBuilder strSql = new StringBuilder();
            // tax_amount_RMB is rounded to two decimals by numeric(18,2). For example, 1000.123 ×
            // 6.5 = 6500.7995 becomes 6500.80.
            strSql.Append(" SELECT c.*,convert(numeric(18,2),c.tax_amount*c.Exchangerate_Customs) tax_amount_RMB, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=11 and EnumValueID=c.unit) as UnitRef, ");
             // UnitRate is the verno column of the same unit enum entry (type 11) that supplies
             // UnitRef.
             strSql.Append(" (select verno from tSysEnumValue where LangId=0 and EnumTypeID=11 and EnumValueID=c.unit) as UnitRate, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=12 and EnumValueID=c.paypart) as paypartRef ");
            strSql.Append(" ,ci.code as cicode,ci.name as ciname,curr.codename,curr.defaultrate ");
            //添加货名
            strSql.Append(" ,ci.code+'_'+ci.name as cicodeandname ");
            //添加货名编码
            strSql.Append(" ,ciq.ciqcode as ciqcode,ciq.ciqname as ciqname ");
            strSql.Append(" ,ciq.ciqcode+'_'+ciq.ciqname as ciqcodeandname ");
            //添加货物 重量
            strSql.Append(" ,c.name+'_'+convert(varchar,c.sequence)+' 重量:'+convert(varchar(12),convert(float,c.[weight]/1000)) name_ref ");
            // WEIGHT_REMAIN and BOXCOUNT_REMAIN follow the same rule as in GetDataList_ALL: actual
            // quantity minus quantities on sale details whose sale has mainstate 0 or 1.
            strSql.Append(" ,isnull(weight_act,0)-isnull((select sum(isnull(weight,0)) from import_saledetail where CARGO_GID=c.gid and (select mainstate from import_sales where salesno=import_saledetail.salesno) in (0,1)),0) WEIGHT_REMAIN ");
            strSql.Append(" ,isnull(boxcount_act,0)-isnull((select sum(isnull(BOXCOUNT,0)) from import_saledetail where CARGO_GID=c.gid and (select mainstate from import_sales where salesno=import_saledetail.salesno) in (0,1)),0) BOXCOUNT_REMAIN ");
            strSql.Append(" ,dbo.trimdate(ExpirationDate) ExpirationDate ");

            strSql.Append(" ,AGENCRATE,MOREORLESS,SPECIFICATIONS,Exchangerate_Cust,AGENCRATE_Cust ");
            strSql.Append(" ,dbo.trimdate(STOCKDATE_1) STOCKDATE_1,dbo.trimdate(STOCKDATE_2) STOCKDATE_2 ");
            strSql.Append(" FROM [Import_cargo] c  ");
            strSql.Append(" left join [Import_cargoinfo] ci on c.[cargoinfo_id] = ci.id   ");
            strSql.Append(" left join [Import_cargociq] ciq on c.[cargociq_id] = ciq.id   ");
            strSql.Append(" left join [code_currency] curr on curr.gid=c.currid  ");
            strSql.Append(" left join [import_main] m on M.contractno=c.contractno  ");
            strSql.Append(" left join [code_country] cc on cc.countryid=m.countryid ");
            
            // Condition is raw SQL appended after where, as with strCondition in GetDataList_ALL.
            // Results are always ordered by cargo sequence.
            if (!string.IsNullOrEmpty(Condition))
            {
                strSql.Append(" where " + Condition);
            }
            strSql.Append(" order by c.sequence ");
            return SetCargo(strSql);
        }

        /// <summary>
        /// Every name read below must exist in GetCargoList's select, either in c.* or as an alias,
        /// or the indexer throws. In this query, baolv, tariff, tax and tax_zz can therefore only
        /// come from c.*.
        /// </summary>
        private static List<Cargomb2> SetCargo(StringBuilder strSql)
        {
            List<Cargomb2> Cargomblist = new List<Cargomb2>();
            Database db = DatabaseFactory.CreateDatabase();
            // The query text is executed as CommandType.Text with no parameters, so any values are
            // already embedded in the condition string.
            using (System.Data.IDataReader read = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (read.Read())
                {
                    Cargomb2 itemmb = new Cargomb2();
                    itemmb.id = Convert.ToString(read["id"]);
                    itemmb.ContractNo = Convert.ToString(read["ContractNo"]);
                    itemmb.cargoinfo_id = Convert.ToString(read["cargoinfo_id"]);
                    itemmb.cargociq_id = Convert.ToString(read["cargociq_id"]);
                    itemmb.name = Convert.ToString(read["name"]);
                    itemmb.Unit = Convert.ToString(read["Unit"]);
                    itemmb.UnitRate = Convert.ToString(read["UnitRate"]);
                    itemmb.U_PRICE = Convert.ToString(read["U_PRICE"]);
                    itemmb.U_weight = Convert.ToString(read["U_weight"]);
                    itemmb.weight = Convert.ToString(read["weight"]);
                    itemmb.m_weight = Convert.ToString(read["m_weight"]);
                    itemmb.price = Convert.ToString(read["price"]);
                    itemmb.price_agio = Convert.ToString(read["price_agio"]);
                    itemmb.price_limit = Convert.ToString(read["price_limit"]);
                    itemmb.Amount = Convert.ToString(read["Amount"]);
                    itemmb.tax_Amount = Convert.ToString(read["tax_Amount"]);
                    itemmb.tax_Amount_RMB = Convert.ToString(read["tax_Amount_RMB"]);
                    itemmb.pay_Amount = Convert.ToString(read["pay_Amount"]);
                    itemmb.BoxCount = Convert.ToString(read["BoxCount"]);
                    itemmb.BoxWeight = Convert.ToString(read["BoxWeight"]);
                    itemmb.Exporter = Convert.ToString(read["Exporter"]);
                    itemmb.FactoryNo = Convert.ToString(read["FactoryNo"]);
                    itemmb.Productiondate_min = Convert.ToString(read["Productiondate_min"]);
                    itemmb.Productiondate_max = Convert.ToString(read["Productiondate_max"]);
                    itemmb.currid = Convert.ToString(read["currid"]);
                    itemmb.prepayments = Convert.ToString(read["prepayments"]);
                    itemmb.balance = Convert.ToString(read["balance"]);
                    itemmb.Paypart = Convert.ToString(read["Paypart"]);
                    itemmb.cicode = Convert.ToString(read["cicode"]);
                    itemmb.ciname = Convert.ToString(read["ciname"]);
                    itemmb.cicodeandname = Convert.ToString(read["cicodeandname"]);
                    itemmb.ciqcode = Convert.ToString(read["ciqcode"]);
                    itemmb.ciqname = Convert.ToString(read["ciqname"]);
                    itemmb.ciqcodeandname = Convert.ToString(read["ciqcodeandname"]);
                    itemmb.UnitRef = Convert.ToString(read["UnitRef"]);
                    itemmb.paypartRef = Convert.ToString(read["paypartRef"]);
                    itemmb.codename = Convert.ToString(read["codename"]);
                    itemmb.defaultrate = Convert.ToString(read["defaultrate"]);
                    itemmb.baolv = Convert.ToString(read["baolv"]);
                    itemmb.tariff = Convert.ToString(read["tariff"]);
                    itemmb.tax = Convert.ToString(read["tax"]);
                    itemmb.tax_zz = Convert.ToString(read["tax_zz"]);
                    itemmb.Declarenumber = Convert.ToString(read["Declarenumber"]);
                    itemmb.Exchangerate = Convert.ToString(read["Exchangerate"]);
                    itemmb.Exchangerate_Customs = Convert.ToString(read["Exchangerate_Customs"]);
                    itemmb.tax_1 = Convert.ToString(read["tax_1"]);
                    itemmb.tax_zz_1 = Convert.ToString(read["tax_zz_1"]);
                    itemmb.tax_2 = Convert.ToString(read["tax_2"]);
                    itemmb.tax_zz_2 = Convert.ToString(read["tax_zz_2"]);
                    itemmb.PreProportion = Convert.ToString(read["PreProportion"]);
                    itemmb.AMOUNT_WRITEOFFS = Convert.ToString(read["AMOUNT_WRITEOFFS"]);
                    itemmb.NAME_REF = Convert.ToString(read["NAME_REF"]);
                    itemmb.SEQUENCE = Convert.ToString(read["SEQUENCE"]);
                    itemmb.Ename = Convert.ToString(read["Ename"]);
                    itemmb.SBYS = Convert.ToString(read["SBYS"]);
                    itemmb.BZTCHNO = Convert.ToString(read["BZTCHNO"]);
                    itemmb.GID = Convert.ToString(read["GID"]);
                    itemmb.CargoType = Convert.ToString(read["CargoType"]);
                    itemmb.KINDPKGS = Convert.ToString(read["KINDPKGS"]);
                    itemmb.WEIGHT_ACT = Convert.ToString(read["WEIGHT_ACT"]);
                    itemmb.BOXCOUNT_ACT = Convert.ToString(read["BOXCOUNT_ACT"]);
                    itemmb.WEIGHT_REMAIN = Convert.ToString(read["WEIGHT_REMAIN"]);
                    itemmb.BOXCOUNT_REMAIN = Convert.ToString(read["BOXCOUNT_REMAIN"]);
                    itemmb.ExpirationDate = Convert.ToString(read["ExpirationDate"]);
                    itemmb.AGENCRATE = Convert.ToString(read["AGENCRATE"]);
                    itemmb.MOREORLESS = Convert.ToString(read["MOREORLESS"]);
                    itemmb.SPECIFICATIONS = Convert.ToString(read["SPECIFICATIONS"]);
                    itemmb.Exchangerate_Cust = Convert.ToString(read["Exchangerate_Cust"]);
                    itemmb.AGENCRATE_Cust = Convert.ToString(read["AGENCRATE_Cust"]);
                    Cargomblist.Add(itemmb);
                }
                read.Close();
            }
            return Cargomblist;
        }
        /// <summary>
        /// 获取报关单价格和商品明细列表  按顺序排列的报关商品
        /// </summary>
        public static List<Cargomb2> GetCargoList2(string Condition)
        {
            // GetCargoList2 differs from GetCargoList in three ways: it derives tariff and tax
            // from the contract's country and the goods info, it takes tax_zz from the goods info,
            // and it adds ISLOCKED and the two stock dates.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT c.*,convert(numeric(18,2),c.tax_amount*c.Exchangerate_Customs) tax_amount_RMB,  ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=11 and EnumValueID=c.unit) as UnitRef, ");
            strSql.Append(" (select verno from tSysEnumValue where LangId=0 and EnumTypeID=11 and EnumValueID=c.unit) as UnitRate, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=12 and EnumValueID=c.paypart) as paypartRef,  ");
            strSql.Append(" ci.code as cicode,ci.name as ciname,curr.codename,curr.defaultrate,  ");
            //添加货名
            strSql.Append(" ci.code+'_'+ci.name as cicodeandname,  ");
            //添加货名编码
            strSql.Append(" ciq.ciqcode as ciqcode,ciq.ciqname as ciqname, ");
            strSql.Append(" ciq.ciqcode+'_'+ciq.ciqname as ciqcodeandname, ");
            // tariff shows the enum type 9000 label for the contract country's tariff value, not
            // the value itself.
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0  ");
            strSql.Append(" and EnumTypeID=9000 and EnumValueID=cc.tariff) as tariff, ");
            // tax takes ci.tax_zhg when the country's tariff is 0 and ci.tax_pt when it is 1. Any
            // other value, or a missing country, gives NULL and so an empty string on the model.
            strSql.Append(" case cc.tariff when 0 then ci.tax_zhg when 1 then ci.tax_pt end tax, ");
            strSql.Append(" ci.tax_zz,c.tax_1,c.tax_2,c.tax_zz_1,c.tax_zz_2 ");
            //添加货物 重量
            strSql.Append(" ,c.name+'_'+convert(varchar,c.sequence)+' 重量:'+convert(varchar(12),convert(float,c.[weight]/1000)) name_ref ");
            strSql.Append(" ,Ename,SBYS,BZTCHNO,c.GID,c.CargoType,c.KINDPKGS ");
            strSql.Append(" ,isnull(weight_act,0)-isnull((select sum(isnull(weight,0)) from import_saledetail where CARGO_GID=c.gid and (select mainstate from import_sales where salesno=import_saledetail.salesno) in (0,1)),0) WEIGHT_REMAIN  ");
            strSql.Append(" ,isnull(boxcount_act,0)-isnull((select sum(isnull(BOXCOUNT,0)) from import_saledetail where CARGO_GID=c.gid and (select mainstate from import_sales where salesno=import_saledetail.salesno) in (0,1)),0) BOXCOUNT_REMAIN  ");
            // ISLOCKED is the flag written by SetCargoLock and SetCargoUnLock.
            strSql.Append(" ,ISLOCKED,dbo.trimdate(c.ExpirationDate) ExpirationDate,C.SPECIFICATIONS,c.Exchangerate_Cust,c.AGENCRATE_Cust ");
            // STOCKDATE_1 is the date that SetCargoLock stores when it locks the cargo.
            strSql.Append(" ,dbo.trimdate(c.STOCKDATE_1) STOCKDATE_1,dbo.trimdate(c.STOCKDATE_2) STOCKDATE_2 ");
            strSql.Append(" FROM [Import_cargo] c ");
            strSql.Append(" left join [Import_cargoinfo] ci on c.[cargoinfo_id] = ci.id  ");
            strSql.Append(" left join [Import_cargociq] ciq on c.[cargociq_id] = ciq.id  ");
            strSql.Append(" left join [code_currency] curr on curr.gid=c.currid ");
            strSql.Append(" left join [import_main] m on M.contractno=c.contractno ");
            strSql.Append(" left join [code_country] cc on cc.countryid=m.countryid ");
            if (!string.IsNullOrEmpty(Condition))
            {
                strSql.Append(" where " + Condition);
            }
            strSql.Append(" order by c.sequence ");
            return SetCargo2(strSql);
        }

        /// <summary>
        /// Maps the same fields as SetCargo, plus Productiondate, pay_prepayments, pay_balance,
        /// WEIGHT_HT, BOXCOUNT_HT, ISLOCKED and the two stock dates, all as strings. Those names
        /// must be present in GetCargoList2's select.
        /// </summary>
        private static List<Cargomb2> SetCargo2(StringBuilder strSql)
        {
            List<Cargomb2> Cargomblist = new List<Cargomb2>();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.IDataReader read = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (read.Read())
                {
                    Cargomb2 itemmb = new Cargomb2();
                    itemmb.id = Convert.ToString(read["id"]);
                    itemmb.ContractNo = Convert.ToString(read["ContractNo"]);
                    itemmb.cargoinfo_id = Convert.ToString(read["cargoinfo_id"]);
                    itemmb.cargociq_id = Convert.ToString(read["cargociq_id"]);
                    itemmb.name = Convert.ToString(read["name"]);
                    itemmb.Unit = Convert.ToString(read["Unit"]);
                    itemmb.UnitRate = Convert.ToString(read["UnitRate"]);
                    itemmb.U_PRICE = Convert.ToString(read["U_PRICE"]);
                    itemmb.U_weight = Convert.ToString(read["U_weight"]);
                    itemmb.weight = Convert.ToString(read["weight"]);
                    itemmb.m_weight = Convert.ToString(read["m_weight"]);
                    itemmb.price = Convert.ToString(read["price"]);
                    itemmb.price_agio = Convert.ToString(read["price_agio"]);
                    itemmb.price_limit = Convert.ToString(read["price_limit"]);
                    itemmb.Amount = Convert.ToString(read["Amount"]);
                    itemmb.tax_Amount = Convert.ToString(read["tax_Amount"]);
                    itemmb.tax_Amount_RMB = Convert.ToString(read["tax_Amount_RMB"]);
                    itemmb.pay_Amount = Convert.ToString(read["pay_Amount"]);
                    itemmb.BoxCount = Convert.ToString(read["BoxCount"]);
                    itemmb.BoxWeight = Convert.ToString(read["BoxWeight"]);
                    itemmb.Exporter = Convert.ToString(read["Exporter"]);
                    itemmb.FactoryNo = Convert.ToString(read["FactoryNo"]);
                    itemmb.Productiondate = Convert.ToString(read["Productiondate"]);
                    itemmb.Productiondate_min = Convert.ToString(read["Productiondate_min"]);
                    itemmb.Productiondate_max = Convert.ToString(read["Productiondate_max"]);
                    itemmb.currid = Convert.ToString(read["currid"]);
                    itemmb.prepayments = Convert.ToString(read["prepayments"]);
                    itemmb.balance = Convert.ToString(read["balance"]);
                    itemmb.pay_prepayments = Convert.ToString(read["pay_prepayments"]);
                    itemmb.pay_balance = Convert.ToString(read["pay_balance"]);
                    itemmb.Paypart = Convert.ToString(read["Paypart"]);
                    itemmb.cicode = Convert.ToString(read["cicode"]);
                    itemmb.ciname = Convert.ToString(read["ciname"]);
                    itemmb.cicodeandname = Convert.ToString(read["cicodeandname"]);
                    itemmb.ciqcode = Convert.ToString(read["ciqcode"]);
                    itemmb.ciqname = Convert.ToString(read["ciqname"]);
                    itemmb.ciqcodeandname = Convert.ToString(read["ciqcodeandname"]);
                    itemmb.UnitRef = Convert.ToString(read["UnitRef"]);
                    itemmb.paypartRef = Convert.ToString(read["paypartRef"]);
                    itemmb.codename = Convert.ToString(read["codename"]);
                    itemmb.defaultrate = Convert.ToString(read["defaultrate"]);
                    itemmb.baolv = Convert.ToString(read["baolv"]);
                    itemmb.tariff = Convert.ToString(read["tariff"]);
                    itemmb.tax = Convert.ToString(read["tax"]);
                    itemmb.tax_zz = Convert.ToString(read["tax_zz"]);
                    itemmb.Declarenumber = Convert.ToString(read["Declarenumber"]);
                    itemmb.Exchangerate = Convert.ToString(read["Exchangerate"]);
                    itemmb.Exchangerate_Customs = Convert.ToString(read["Exchangerate_Customs"]);
                    itemmb.tax_1 = Convert.ToString(read["tax_1"]);
                    itemmb.tax_zz_1 = Convert.ToString(read["tax_zz_1"]);
                    itemmb.tax_2 = Convert.ToString(read["tax_2"]);
                    itemmb.tax_zz_2 = Convert.ToString(read["tax_zz_2"]);
                    itemmb.PreProportion = Convert.ToString(read["PreProportion"]);
                    itemmb.AMOUNT_WRITEOFFS = Convert.ToString(read["AMOUNT_WRITEOFFS"]);
                    itemmb.NAME_REF = Convert.ToString(read["NAME_REF"]);
                    itemmb.SEQUENCE = Convert.ToString(read["SEQUENCE"]);
                    itemmb.Ename = Convert.ToString(read["Ename"]);
                    itemmb.SBYS = Convert.ToString(read["SBYS"]);
                    itemmb.BZTCHNO = Convert.ToString(read["BZTCHNO"]);
                    itemmb.GID = Convert.ToString(read["GID"]);
                    itemmb.CargoType = Convert.ToString(read["CargoType"]);
                    itemmb.KINDPKGS = Convert.ToString(read["KINDPKGS"]);
                    itemmb.WEIGHT_ACT = Convert.ToString(read["WEIGHT_ACT"]);
                    itemmb.WEIGHT_REMAIN = Convert.ToString(read["WEIGHT_REMAIN"]);
                    itemmb.BOXCOUNT_ACT = Convert.ToString(read["BOXCOUNT_ACT"]);
                    itemmb.BOXCOUNT_REMAIN = Convert.ToString(read["BOXCOUNT_REMAIN"]);
                    itemmb.WEIGHT_HT = Convert.ToString(read["WEIGHT_HT"]);
                    itemmb.BOXCOUNT_HT = Convert.ToString(read["BOXCOUNT_HT"]);
                    itemmb.ISLOCKED = Convert.ToString(read["ISLOCKED"]);
                    itemmb.ExpirationDate = Convert.ToString(read["ExpirationDate"]);
                    itemmb.AGENCRATE = Convert.ToString(read["AGENCRATE"]);
                    itemmb.MOREORLESS = Convert.ToString(read["MOREORLESS"]);
                    itemmb.pay_prepayments = Convert.ToString(read["pay_prepayments"]);
                    itemmb.pay_balance = Convert.ToString(read["pay_balance"]);
                    itemmb.SPECIFICATIONS = Convert.ToString(read["SPECIFICATIONS"]);
                    itemmb.Exchangerate_Cust = Convert.ToString(read["Exchangerate_Cust"]);
                    itemmb.AGENCRATE_Cust = Convert.ToString(read["AGENCRATE_Cust"]);
                    itemmb.STOCKDATE_1 = Convert.ToString(read["STOCKDATE_1"]);
                    itemmb.STOCKDATE_2 = Convert.ToString(read["STOCKDATE_2"]);
                    Cargomblist.Add(itemmb);
                }
                read.Close();
            }
            return Cargomblist;
        }

        /// <summary>
        /// 获取进出口合同列表
        /// </summary>
        /// <returns></returns>
        public static List<HTHmb> GetHTH()
        {
            // Returns each contract's ContractNo and HTH pair, with no filter and no ordering, so
            // the order is whatever the server returns.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("  select ContractNo,HTH ");
            strSql.Append(" from import_main ");
            return SetHTH(strSql);
        }

        private static List<HTHmb> SetHTH(StringBuilder strSql)
        {
            List<HTHmb> Cargomblist = new List<HTHmb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.IDataReader read = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (read.Read())
                {
                    HTHmb itemmb = new HTHmb();
                    itemmb.HTH = Convert.ToString(read["HTH"]);
                    itemmb.ContractNo = Convert.ToString(read["ContractNo"]);
                    Cargomblist.Add(itemmb);
                }
                read.Close();
            }
            return Cargomblist;
        }

        /// <summary>
        /// 锁定商品 从待出库到锁定状态，已出库的不受影响
        /// </summary>
        /// <returns></returns>
        public static int SetCargoLock(string CARGO_GID, string WMSDATE)
        {
            // Sets ISLOCKED to 1 and records WMSDATE as STOCKDATE_1 on the cargo with this GID.
            // The return value is the affected-row count, which is 0 when no cargo has that GID.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" update  [Import_cargo] ");
            strSql.Append(" set ISLOCKED=1,STOCKDATE_1=@WMSDATE where GID =@CARGO_GID");
            int result = 0;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // A null argument is bound as an empty string rather than as DB NULL, so a null GID is
            // compared as an empty string.
            db.AddInParameter(cmd, "@WMSDATE", DbType.String, WMSDATE ?? "");
            db.AddInParameter(cmd, "@CARGO_GID", DbType.String, CARGO_GID ?? "");
            result = db.ExecuteNonQuery(cmd);
            return result;
        }

        /// <summary>
        /// Clears ISLOCKED only. STOCKDATE_1 keeps the value written when the cargo was locked, and
        /// the affected-row count is returned.
        /// </summary>
        public static int SetCargoUnLock(string CARGO_GID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" update  [Import_cargo] ");
            strSql.Append(" set ISLOCKED=0 where GID =@CARGO_GID");
            int result = 0;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@CARGO_GID", DbType.String, CARGO_GID ?? "");
            result = db.ExecuteNonQuery(cmd);
            return result;
        }

        //仓租第一行 汇率类型 RATETYPE 	
        //0:月末汇率（实时取汇率）
        //1:固定汇率（需要指定具体汇率）
        //2:指定日期即期汇率（月末最后一个工作日）
        //3:指定日期汇率（需要选定日期）
        //4:指定日期即期汇率（月末最后一个工作日的前一日）
        public static int SetWMSRATE(string STORAGENAME, string USERID, string BSNO, string CUSTOMERNAME, string DODATE)
        {
            // Inserts one storage-fee rate row per call. Nothing checks for an existing row, so
            // two calls with the same arguments add two rows.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" INSERT INTO [wms_rate] ([GID],[FEEGRADE],[FEESCALE],[FEEPRICE],[FEEUNIT],[CREATEUSER],[CREATETIME] ");
            strSql.Append("            ,[MODIFIEDUSER],[MODIFIEDTIME],[REMARK],[BSNO],[CUSTOMERNAME],[FEETYPE] ");
            strSql.Append("            ,[ENDBILLINGDATE],[ADDPRICE],[RATETYPE],[FEENAME],[ISCHANGE],[CAPPRICE]) ");
            // FEEPRICE is the highest price_pay among WMSPrice rows for this storage on the latest
            // pricedate strictly before DODATE. With price dates D1 < D2 and DODATE between them,
            // D1's rows are used; if no earlier date exists, the subquery yields NULL. STORAGENAME
            // is matched against WMSPrice.CUSTOMERNAME, while the inserted CUSTOMERNAME comes from
            // its own parameter.
            strSql.Append("      VALUES (newid(),1,0,(select max(price_pay) from [WMSPrice] where CUSTOMERNAME=@STORAGENAME and PRICEdate=(select max(pricedate) from [WMSPrice] where CUSTOMERNAME=@STORAGENAME and pricedate<@DODATE))");
            // CREATEUSER and MODIFIEDUSER both take the showname of the user whose gid is USERID,
            // and both timestamps are the server's current time.
            strSql.Append("            ,'',(select showname from [user] where gid=@USERID),getdate()  ");
            strSql.Append("            ,(select showname from [user] where gid=@USERID),getdate(),'' ");
            // The trailing constants set FEETYPE 1, ENDBILLINGDATE to now, ADDPRICE 0, RATETYPE 1
            // (fixed rate in the list above), FEENAME 仓储费, ISCHANGE 0 and CAPPRICE 0.
            strSql.Append("            ,@BSNO,@CUSTOMERNAME,1,getdate(),0,1,'仓储费',0,0 )");
            int result = 0;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@STORAGENAME", DbType.String, STORAGENAME ?? "");
            // DODATE is bound as a string and compared with pricedate inside the statement, so it
            // must be in a form the server can convert for that comparison.
            db.AddInParameter(cmd, "@DODATE", DbType.String, DODATE ?? "");
            db.AddInParameter(cmd, "@USERID", DbType.String, USERID ?? "");
            db.AddInParameter(cmd, "@BSNO", DbType.String, BSNO ?? "");
            db.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, CUSTOMERNAME ?? "");
            result = db.ExecuteNonQuery(cmd);
            return result;
        }


        /// <summary>
        /// 商品查看是否已经进行出库操作
        /// </summary>
        /// <returns></returns>
        public static int GetCargoOut(string CARGO_GID)
        {
            // Counts wms_out_detail rows whose inbsno is the GID of any non-deleted warehouse
            // record of the cargo. count(*) always returns exactly one row, so the loop runs once,
            // and 0 means no outbound operation exists.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select count(*) [Count] from wms_out_detail where inbsno in(select gid from wms where cargo_gid=@CARGO_GID and isnull(isdelete,0)=0) ");
            int result = 0;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@CARGO_GID", DbType.String, CARGO_GID ?? "");
            using (IDataReader red = db.ExecuteReader(cmd))
            {
                while (red.Read())
                {
                    // The count is converted with Convert.ToInt16 before being returned as an int.
                    result = Convert.ToInt16(red["Count"]);
                }
                red.Close();
            }
            return result;
        }

        /// <summary>
        /// 商品是否已经施加压单操作
        /// </summary>
        /// <returns></returns>
        public static int GetLocked(string CARGO_GID)
        {
            StringBuilder strSql = new StringBuilder();
            // Counts the cargo's warehouse records with islock 1. Unlike GetCargoOut, it does not
            // exclude rows flagged as deleted.
            strSql.Append(" select count(*) Count from wms where islock=1 and cargo_gid=@CARGO_GID");
            int result = 0;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@CARGO_GID", DbType.String, CARGO_GID ?? "");
            using (IDataReader red = db.ExecuteReader(cmd))
            {
                while (red.Read())
                {
                    result = Convert.ToInt16(red["Count"]);
                }
                red.Close();
            }
            return result;
        }

        /// <summary>
        /// 根据商品ID获取仓储信息GID
        /// </summary>
        /// <returns></returns>
        public static List<WMSmb> GetWMSGID(string CARGO_GID)
        {
            StringBuilder strSql = new StringBuilder();
            // Returns every wms GID for the cargo, deleted rows included, and fills only GID on
            // each WMSmb. An unknown cargo GID gives an empty list.
            strSql.Append("  select GID  from wms where CARGO_GID=@CARGO_GID ");
            List<WMSmb> List = new List<WMSmb>();
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@CARGO_GID", DbType.String, CARGO_GID ?? "");
            using (System.Data.IDataReader read = db.ExecuteReader(cmd))
            {
                while (read.Read())
                {
                    WMSmb mb = new WMSmb();
                    mb.GID = Convert.ToString(read["GID"]);
                    List.Add(mb);
                }
                read.Close();
            }
            return List;
        }
        #region 2016-05-05新增文件修改上传
        /// <summary>
        /// Points one Receipt_Doc record at a file: URL receives name and DRIECT_URL receives
        /// FTPPATH for the row with this GID. It returns true after commit; on an exception it
        /// rolls back, returns false and puts the message in msg.
        /// </summary>
        public static bool UpdateFileData(HttpRequestBase request, string filename, string name,string FTPPATH,string GID, out string msg)
        {
             bool reVal = false;
             msg = "";
             // Opening the file happens before the try block, so a missing filename throws
             // straight to the caller instead of being reported through msg.
             Stream stream = new FileStream(filename, FileMode.Open);
             byte[] bufferBytes = new byte[stream.Length];
             //读取指定长度并将获取的字节写入字节数组中 
             stream.Read(bufferBytes, 0, bufferBytes.Length);
             stream.Close();

             using (SqlTransaction conTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
             {
                try
                {
                    SqlParameter[] param = { 
                                   new SqlParameter("@GID", SqlDbType.VarChar), 
                                   new SqlParameter("@FTPPATH", SqlDbType.VarChar), 
                                   new SqlParameter("@name", SqlDbType.VarChar)
                                   };
                    param[0].Value =GID;
                    param[1].Value = FTPPATH;
                    param[2].Value = name;
                    // An update that matches no row still commits and returns true.
                    SqlHelper.ExecuteNonQuery(conTransaction, System.Data.CommandType.Text, "update Receipt_Doc set URL=@name,DRIECT_URL=@FTPPATH where GID=@GID", param);
                    conTransaction.Commit();
                    reVal = true;
                }
                catch (Exception ex)
                {
                    reVal = false;
                    conTransaction.Rollback();
                    msg = ex.Message;
                }
                finally
                {
                    // CloseConnection runs after commit and after rollback alike.
                    SqlHelper.CloseConnection();
                }
            }
            return reVal;
        }

        public static int SaveFileList(IList<ReceiptDocmb> tempFileEntities, string tempBSNO)
        {
           int result = 0;
            
            return result;
        }
        #endregion

        /// <summary>
        /// 删除单据文件记录
        /// </summary>
        /// <param name="tempGId">id</param>
        /// <returns>-1:失败、1：成功 ,0:初始值</returns>
        public static int DeleteUploadFile(string tempGId)
        {
            // Returns 1 after commit. On a database error, it rolls back and rethrows rather than
            // returning a negative code.
            int result = 0;
            using (SqlTransaction conTransaction = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    StringBuilder strSql = new StringBuilder();
                    strSql.Append("Delete from Receipt_Doc where  ");
                    List<SqlParameter> paramList = new List<SqlParameter>();
                    List<string> paramNames = new List<string>();
                    // tempGId is a comma-separated list. A null value is treated as empty, and
                    // blank parts are skipped, so "'a', b ,," yields two values, a and b.
                    foreach (string part in (tempGId ?? "").Split(','))
                    {
                        // Trimming runs outside in: spaces first, then single quotes, then spaces
                        // that were inside the quotes, so " ' x ' " becomes "x".
                        string gid = part.Trim().Trim('\'').Trim();
                        if (gid.Length == 0) continue;
                        // Parameter names come from the list's current size, so each kept value
                        // gets the next index (@GId0, @GId1 and so on). The values are bound as
                        // parameters and never spliced into the text.
                        string paramName = "@GId" + paramList.Count;
                        SqlParameter p = new SqlParameter(paramName, SqlDbType.VarChar);
                        p.Value = gid;
                        paramList.Add(p);
                        paramNames.Add(paramName);
                    }
                    // If no non-blank value remains, the IN list is empty and SQL Server rejects
                    // the statement. Control then goes to the catch, which rolls back and
                    // rethrows.
                    strSql.Append(" GId in (" + string.Join(",", paramNames.ToArray()) + ")");
                    SqlHelper.ExecuteNonQuery(conTransaction, CommandType.Text, strSql.ToString(), paramList.ToArray());
                    conTransaction.Commit();
                    // The result is 1 on commit however many rows were deleted, including none.
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = -1;
                    conTransaction.Rollback();
                    result = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }

        /// <summary>
        /// ////////////2016-08-04 做应收的暂估（虚拟）工作数据
        /// </summary>
        /// <param name="ContractNo"></param>
        /// <returns></returns>
        public static int KCStart(string ContractNo, string tax, string tax_zz)
        {
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection cn = db.CreateConnection())
            {
                cn.Open();
                decimal xyzusum = new decimal(0);
                decimal lose = new decimal(0);
                //应收小于income 小于0是负数
                try
                {
                    //检查是否需要做应收
                    DbCommand zuCmd = db.GetSqlStringCommand("select sum(amount) from ch_fee where BSNO=@ContractNo and feetype=2 and (feename='关税' or (feename='补税' and remark like '%关税%') )");
                    db.AddInParameter(zuCmd, "@ContractNo", DbType.String, ContractNo ?? "");
                    Object objnzusum =db.ExecuteScalar(zuCmd);
                    // When no rows match, sum returns NULL, and Convert.ToDecimal cannot convert
                    // it. That exception, like a non-numeric tax string, is caught below, and the
                    // method returns 0.
                    decimal zusum = Convert.ToDecimal(objnzusum);
                    // The gap is kept only when tax exceeds the recorded sum. For example, tax
                    // 1200 against 1000 recorded gives 200, while a tax at or below the sum leaves
                    // it at 0.
                    if (Convert.ToDecimal(tax) > zusum)
                    {
                        xyzusum = Convert.ToDecimal(tax) - zusum;
                    }
                    // The same check is applied to 增值税: feetype 2 fees named 增值税, plus 补税 rows
                    // whose remark mentions 增值税, are compared with tax_zz.
                    DbCommand zvatCmd = db.GetSqlStringCommand("select sum(amount) from ch_fee where BSNO=@ContractNo and feetype=2 and (feename='增值税' or (feename='补税' and remark like '%增值税%') )");
                    db.AddInParameter(zvatCmd, "@ContractNo", DbType.String, ContractNo ?? "");
                    Object objnzvatsum = db.ExecuteScalar(zvatCmd);
                    decimal zvatsum = Convert.ToDecimal(objnzvatsum);
                    if (Convert.ToDecimal(tax_zz) > zvatsum)
                    {
                        // The 增值税 gap follows the same rule: for example, tax_zz 500 against 350
                        // recorded gives 150.
                        lose = Convert.ToDecimal(tax_zz) - zvatsum;
                    }

                    DbTransaction dbt = (DbTransaction)cn.BeginTransaction();
                }
                catch (Exception)
                {
                }

            }
            return 0;
        }
    }
}
