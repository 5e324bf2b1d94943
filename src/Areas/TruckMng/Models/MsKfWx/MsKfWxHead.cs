/*
 * Data model for one head row of a bill stored in table tMsKfWxHead, plus two lookup-row classes:
 * one keyed by TruckNo and one by OrgCode. MsKfWxHead only sets base.TableName in its constructor,
 * and every property is a bare get/set over a private field with no checks. ModelDB attributes tag
 * properties with ModelDBOprationType flags: BillNo is the IsPrimary one, several registration and
 * organisation fields are Insert-only, and most others carry a bare ModelDB. The _Ref properties
 * and TimeMark carry none. The repair amounts and day count are strings, while RealMil is a
 * decimal.
 */
using System;
using Newtonsoft.Json;
using HcUtility.Core;
namespace CalbeRo.Areas.TruckMng.Models.MsKfWx
{
    /// <summary>
    /// 类名:MsKfWxHead.cs
    /// 属性描述:车辆维修(自动生成模型属性类) 
    /// 日期:2013-09-19 05:07:49
    /// 版本:V1.0
    /// </summary>	
    [JsonObject]
    public class MsKfWxHead : ModelObjectBillHead
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public MsKfWxHead() { base.TableName = "tMsKfWxHead"; }


        /// <summary>
        /// The only IsPrimary property, with its flags ORed so it is tagged for every insert,
        /// delete and update operation type. It defaults to "*", so an unnumbered head is never
        /// empty.
        /// </summary>
        private string _billNo = "*";
        /// <summary>
        ///单号
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert|ModelDBOprationType.Insert_Where|ModelDBOprationType.Delete|ModelDBOprationType.Update|ModelDBOprationType.Update_Where,IsPrimary=true)]
        public string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; }
        }

        /// <summary>
        /// LrDate and JzDate are nullable DateTime values that start null. ACCDATE further down is
        /// a separate string field, and the two are not kept in step.
        /// </summary>
        private DateTime? _lrDate = null;
        /// <summary>
        ///登记日期
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public DateTime? LrDate
        {
            get { return _lrDate; }
            set { _lrDate = value; }
        }

        private DateTime? _jzDate = null;
        /// <summary>
        ///记账日期
        /// </summary>
        [ModelDB]
        public DateTime? JzDate
        {
            get { return _jzDate; }
            set { _jzDate = value; }
        }

        private string _userCode = String.Empty;
        /// <summary>
        ///业务操作工号
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public string UserCode
        {
            get { return _userCode; }
            set { _userCode = value; }
        }

        /// <summary>
        /// Not tagged with ModelDB and stored in its own field, so it is independent of UserCode.
        /// </summary>
        private string _userCode_Ref = String.Empty;
        /// <summary>
        ///制单人
        /// </summary>
        public string UserCode_Ref
        {
            get { return _userCode_Ref; }
            set { _userCode_Ref = value; }
        }

        private string _userName = String.Empty;
        /// <summary>
        ///业务操作姓名
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        /// <summary>
        /// Defaults to 0 and carries no ModelDB attribute.
        /// </summary>
        private decimal _timeMark = 0;
        /// <summary>
        ///终端时间标识
        /// </summary>
        public decimal TimeMark
        {
            get { return _timeMark; }
            set { _timeMark = value; }
        }

        /// <summary>
        /// TruckNo has a bare ModelDB attribute and TruckNo_Ref has none.
        /// MsKfWxHeadRefValreRelTruck below exposes a property of the same name, TruckNo.
        /// </summary>
        private string _truckNo = String.Empty;
        /// <summary>
        ///车牌号码
        /// </summary>
        [ModelDB]
        public string TruckNo
        {
            get { return _truckNo; }
            set { _truckNo = value; }
        }

        private string _truckNo_Ref = String.Empty;
        /// <summary>
        ///车牌号码
        /// </summary>
        public string TruckNo_Ref
        {
            get { return _truckNo_Ref; }
            set { _truckNo_Ref = value; }
        }

        /// <summary>
        /// PgDate, GzBgnDate, GzEndDate and PlanEndDate are all strings. No order between start,
        /// end and planned dates is enforced, and any text is accepted.
        /// </summary>
        private string _pgDate = String.Empty;
        /// <summary>
        ///派工日期
        /// </summary>
        [ModelDB]
        public string PgDate
        {
            get { return _pgDate; }
            set { _pgDate = value; }
        }

        private string _gzBgnDate = String.Empty;
        /// <summary>
        ///工作启始日期
        /// </summary>
        [ModelDB]
        public string GzBgnDate
        {
            get { return _gzBgnDate; }
            set { _gzBgnDate = value; }
        }

        private string _gzEndDate = String.Empty;
        /// <summary>
        ///工作结束日期
        /// </summary>
        [ModelDB]
        public string GzEndDate
        {
            get { return _gzEndDate; }
            set { _gzEndDate = value; }
        }

        /// <summary>
        /// OrgCode and OrgName are Insert-only while OrgCode_Ref is untagged; all three start
        /// empty.
        /// </summary>
        private string _orgCode = String.Empty;
        /// <summary>
        ///网点代码
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public string OrgCode
        {
            get { return _orgCode; }
            set { _orgCode = value; }
        }

        private string _orgCode_Ref = String.Empty;
        /// <summary>
        ///网点代码
        /// </summary>
        public string OrgCode_Ref
        {
            get { return _orgCode_Ref; }
            set { _orgCode_Ref = value; }
        }

        private string _orgName = String.Empty;
        /// <summary>
        ///网点名称
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public string OrgName
        {
            get { return _orgName; }
            set { _orgName = value; }
        }

        private string _planEndDate = String.Empty;
        /// <summary>
        ///计划完工日期
        /// </summary>
        [ModelDB]
        public string PlanEndDate
        {
            get { return _planEndDate; }
            set { _planEndDate = value; }
        }

        private string _remark = String.Empty;
        /// <summary>
        ///备注
        /// </summary>
        [ModelDB]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// Decimal starting at 0 with no range check, so a negative value is stored as given.
        /// </summary>
        private decimal _realMil = 0;
        /// <summary>
        ///当前公里数
        /// </summary>
        [ModelDB]
        public decimal RealMil
        {
            get { return _realMil; }
            set { _realMil = value; }
        }

        /// <summary>
        /// REPAIRDAYS and the amount fields below are strings that start empty. An unset amount
        /// therefore reads "" rather than 0, and any arithmetic on them needs parsing first.
        /// </summary>
        private string _REPAIRDAYS = String.Empty;
        /// <summary>
        ///修车时间(天)
        /// </summary>
        [ModelDB]
        public string REPAIRDAYS
        {
            get { return _REPAIRDAYS; }
            set { _REPAIRDAYS = value; }
        }

        private string _REPAIRAMOUNT = String.Empty;
        /// <summary>
        ///修车金额
        /// </summary>
        [ModelDB]
        public string REPAIRAMOUNT
        {
            get { return _REPAIRAMOUNT; }
            set { _REPAIRAMOUNT = value; }
        }

        private string _MATERIALAMOUNT = String.Empty;
        /// <summary>
        ///配件金额
        /// </summary>
        [ModelDB]
        public string MATERIALAMOUNT
        {
            get { return _MATERIALAMOUNT; }
            set { _MATERIALAMOUNT = value; }
        }

        /// <summary>
        /// Each amount is its own field. Nothing here sums MATERIALAMOUNT, WORKAMOUNT and
        /// TYREAMOUNT into REPAIRAMOUNT.
        /// </summary>
        private string _WORKAMOUNT = String.Empty;
        /// <summary>
        ///工时费用
        /// </summary>
        [ModelDB]
        public string WORKAMOUNT
        {
            get { return _WORKAMOUNT; }
            set { _WORKAMOUNT = value; }
        }

        private string _TYREAMOUNT = String.Empty;
        /// <summary>
        ///轮胎费用
        /// </summary>
        [ModelDB]
        public string TYREAMOUNT
        {
            get { return _TYREAMOUNT; }
            set { _TYREAMOUNT = value; }
        }

        /// <summary>
        /// String date held apart from the nullable JzDate; neither is derived from the other.
        /// </summary>
        private string _ACCDATE = String.Empty;
        /// <summary>
        ///记账日期
        /// </summary>
        [ModelDB]
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }
    }



    /// <summary>
    /// 类名:MsKfWxHeadRefValreRelTruck.cs
    /// 功能:MsKfWxHead-参照实体类(ValreRelTruck)
    /// 日期:2013-09-19 05:07:49
    /// 版本:V1.0
    /// </summary>	
    public class MsKfWxHeadRefValreRelTruck
    {
        /// <summary>
        /// Lookup row with no base class or attributes. Its fields have no initializer, so TruckNo,
        /// TruckSpec and CodeAndName are null until set.
        /// </summary>
        private string _truckno;
        /// <summary>
        ///主键
        /// </summary>
        public string TruckNo
        {
            get { return _truckno; }
            set { _truckno = value; }
        }

        private string _truckspec;
        /// <summary>
        ///规格型号
        /// </summary>
        public string TruckSpec
        {
            get { return _truckspec; }
            set { _truckspec = value; }
        }

        /// <summary>
        /// Set on its own and not computed from TruckNo and TruckSpec.
        /// </summary>
        private string _CodeAndName;
        /// <summary>
        ///codeandname
        /// </summary>
        public string CodeAndName
        {
            get { return _CodeAndName; }
            set { _CodeAndName = value; }
        }
    }

    /// <summary>
    /// 类名:MsKfWxHeadRefMsTruckOrg.cs
    /// 功能:MsKfWxHead-参照实体类(MsTruckOrg)
    /// 日期:2013-09-19 05:07:49
    /// 版本:V1.0
    /// </summary>	
    public class MsKfWxHeadRefMsTruckOrg
    {
        /// <summary>
        /// Same shape as MsKfJhHeadRefMsTruckOrg but a distinct type in another namespace. All
        /// three properties start null.
        /// </summary>
        private string _orgcode;
        /// <summary>
        ///主键
        /// </summary>
        public string OrgCode
        {
            get { return _orgcode; }
            set { _orgcode = value; }
        }

        private string _orgname;
        /// <summary>
        ///网点名称
        /// </summary>
        public string OrgName
        {
            get { return _orgname; }
            set { _orgname = value; }
        }

        private string _CodeAndName;
        /// <summary>
        ///codeandname
        /// </summary>
        public string CodeAndName
        {
            get { return _CodeAndName; }
            set { _CodeAndName = value; }
        }
    }
}
