/*
 * Data model for one head row of a bill stored in table tValreRelInsureHead, with a one-property
 * lookup class for trucks. The constructor only sets base.TableName, and the properties are plain
 * accessors over private fields with no validation. ModelDB attributes tag BillNo as IsPrimary,
 * several registration and organisation fields as Insert-only, and the policy details with a bare
 * ModelDB. JzDate, JzrCode, JzrName, RptDate, TimeMark, the _Ref properties and InsureTotal carry
 * no attribute. All dates except LrDate and JzDate are strings.
 */
using System;
using Newtonsoft.Json;
using HcUtility.Core;
namespace CalbeRo.Areas.TruckMng.Models.ValreRelInsure
{
    /// <summary>
    /// 类名:ValreRelInsureHead.cs
    /// 属性描述:保费费用单头(自动生成模型属性类) 
    /// 日期:2013-09-11 15:37:19
    /// 版本:V1.0
    /// </summary>	
    [JsonObject]
    public class ValreRelInsureHead : ModelObjectBillHead
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ValreRelInsureHead() { base.TableName = "tValreRelInsureHead"; }


        /// <summary>
        /// The only IsPrimary property, with ORed flags covering every insert, delete and update
        /// type. It starts as "*", so it is non-empty even before a number is assigned.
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

        /// <summary>
        /// UserCode and UserName, like LrDate above, are Insert-only; this head has no
        /// UserCode_Ref.
        /// </summary>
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
        /// JzDate, JzrCode and JzrName have no ModelDB attribute here, whereas JzDate on the MsKfJh
        /// and MsKfWx heads carries a bare one.
        /// </summary>
        private DateTime? _jzDate = null;
        /// <summary>
        ///建账日期
        /// </summary>
        public DateTime? JzDate
        {
            get { return _jzDate; }
            set { _jzDate = value; }
        }

        private string _jzrCode = String.Empty;
        /// <summary>
        ///建账人工号
        /// </summary>
        public string JzrCode
        {
            get { return _jzrCode; }
            set { _jzrCode = value; }
        }

        private string _jzrName = String.Empty;
        /// <summary>
        ///建账人姓名
        /// </summary>
        public string JzrName
        {
            get { return _jzrName; }
            set { _jzrName = value; }
        }
        /// <summary>
        /// String with no ModelDB attribute, starting empty.
        /// </summary>
        private string _rptDate = String.Empty;
        /// <summary>
        ///冲账日期
        /// </summary>
        public string RptDate
        {
            get { return _rptDate; }
            set { _rptDate = value; }
        }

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
        /// Defaults to the text "0116" and is Insert-only, so a head built without setting it keeps
        /// that code.
        /// </summary>
        private string _ywType = "0116";
        /// <summary>
        ///业务类型
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public string YwType
        {
            get { return _ywType; }
            set { _ywType = value; }
        }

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

        /// <summary>
        /// TruckNo has a bare ModelDB attribute. TruckNo_Ref is an untagged separate field and can
        /// differ from it.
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
        ///参照-车牌号码
        /// </summary>
        public string TruckNo_Ref
        {
            get { return _truckNo_Ref; }
            set { _truckNo_Ref = value; }
        }

        /// <summary>
        /// OpUserCode and OpUserName are tagged and OpUserCode_Ref is not; all three start empty.
        /// </summary>
        private string _opUserCode = String.Empty;
        /// <summary>
        ///驾驶码
        /// </summary>
        [ModelDB]
        public string OpUserCode
        {
            get { return _opUserCode; }
            set { _opUserCode = value; }
        }

        private string _opUserCode_Ref = String.Empty;
        /// <summary>
        ///参照-驾驶码
        /// </summary>
        public string OpUserCode_Ref
        {
            get { return _opUserCode_Ref; }
            set { _opUserCode_Ref = value; }
        }

        private string _opUserName = String.Empty;
        /// <summary>
        ///驾驶姓名
        /// </summary>
        [ModelDB]
        public string OpUserName
        {
            get { return _opUserName; }
            set { _opUserName = value; }
        }

        /// <summary>
        /// InsureCompCode and InsureComp are independent fields; setting one does not fill the
        /// other.
        /// </summary>
        private string _insureCompCode = String.Empty;
        /// <summary>
        ///该险种类型
        /// </summary>
        [ModelDB]
        public string InsureCompCode
        {
            get { return _insureCompCode; }
            set { _insureCompCode = value; }
        }

        private string _insureComp = String.Empty;
        /// <summary>
        ///投保公司
        /// </summary>
        [ModelDB]
        public string InsureComp
        {
            get { return _insureComp; }
            set { _insureComp = value; }
        }

        private string _insureBillNo = String.Empty;
        /// <summary>
        ///保险单号(保险证号)
        /// </summary>
        [ModelDB]
        public string InsureBillNo
        {
            get { return _insureBillNo; }
            set { _insureBillNo = value; }
        }

        /// <summary>
        /// InsureDate, NextDate, InsureBgnDate and InsureEndDate are all strings. No order among
        /// them is checked, and NextDate is not worked out from InsureDate.
        /// </summary>
        private string _insureDate = String.Empty;
        /// <summary>
        ///投保日期
        /// </summary>
        [ModelDB]
        public string InsureDate
        {
            get { return _insureDate; }
            set { _insureDate = value; }
        }

        private string _nextDate = String.Empty;
        /// <summary>
        ///下次投保日期
        /// </summary>
        [ModelDB]
        public string NextDate
        {
            get { return _nextDate; }
            set { _nextDate = value; }
        }

        /// <summary>
        /// Decimal starting at 0, with no check against negative or fractional values such as 2.5.
        /// </summary>
        private decimal _noticeDays = 0;
        /// <summary>
        ///提前通知天数
        /// </summary>
        [ModelDB]
        public decimal NoticeDays
        {
            get { return _noticeDays; }
            set { _noticeDays = value; }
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

        private string _beneficiary = String.Empty;
        /// <summary>
        ///受益人
        /// </summary>
        [ModelDB]
        public string Beneficiary
        {
            get { return _beneficiary; }
            set { _beneficiary = value; }
        }

        private string _insureBgnDate = String.Empty;
        /// <summary>
        ///险种生效日
        /// </summary>
        [ModelDB]
        public string InsureBgnDate
        {
            get { return _insureBgnDate; }
            set { _insureBgnDate = value; }
        }

        private string _insureEndDate = String.Empty;
        /// <summary>
        ///险种有效期
        /// </summary>
        [ModelDB]
        public string InsureEndDate
        {
            get { return _insureEndDate; }
            set { _insureEndDate = value; }
        }

        /// <summary>
        /// String with no ModelDB attribute, unlike the decimal InsureTotal on ValreRelTruckInsure.
        /// An unset total reads "" rather than 0.
        /// </summary>
        private string _InsureTotal = String.Empty;
        /// <summary>
        ///投保总金额
        /// </summary>
        public string InsureTotal
        {
            get { return _InsureTotal; }
            set { _InsureTotal = value; }
        }
    }



    /// <summary>
    /// 类名:ValreRelInsureHeadRefValreRelTruck.cs
    /// 功能:车牌号码参照对象
    /// 日期:2013-09-11 15:37:20
    /// 版本:V1.0
    /// </summary>	
    public class ValreRelInsureHeadRefValreRelTruck
    {
        /// <summary>
        /// Only property of the lookup row; it has no initializer, so it is null until set.
        /// </summary>
        private string _truckno;
        /// <summary>
        ///车牌号码
        /// </summary>
        public string TruckNo
        {
            get { return _truckno; }
            set { _truckno = value; }
        }
    }
}
