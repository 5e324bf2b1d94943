/*
 * Holds one detail row of a bill stored under tValreRelBulkDetail. It is a property bag derived
 * from ModelObjectBillBody, keyed by BillNo plus SerialNo, with transport price, loading and
 * unloading places, piece count, weight, totals, fee state and audit data. Each property only
 * reads or writes its private field, and nothing is computed or checked. Newtonsoft's JsonObject
 * attribute, in its default opt-out mode, serializes every public property, including the untagged
 * _Ref, submit and audit members. ModelDBAttribute tags only a subset, and some of those use ULAdd
 * instead of the default operation type.
 */
using System;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Data.Common;
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelBulk
{
    #region 业务数据实体
    /// <summary>
    /// 业务数据实体 - 散户运输单-表身 
    /// </summary>

    [JsonObject]
    public class ValreRelBulkDetail : ModelObjectBillBody
    {
        public ValreRelBulkDetail()
        {
            // Runs before any property is assigned, so every instance carries this table name,
            // whether it is new or being populated.
            this.TableName = "tValreRelBulkDetail";
        }
        #region Model


        //主键字段，必须为返回值为 返回的行集中只有一列的 方法
        [ModelDBAttribute(MDBType = ModelDBOprationType.QueryAndUpdate, IsPrimary = true)]
        public string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; }
        }
        //主键字段，必须为返回值为 返回的行集中只有一列的 方法
        [ModelDBAttribute(MDBType = ModelDBOprationType.QueryAndUpdate, IsPrimary = true)]
        public decimal SerialNo
        {
            get { return _serialNo; }
            set { _serialNo = value; }
        }
        /// <summary>
        /// 运价
        /// </summary>
        [ModelDBAttribute]
        public decimal TransPrice
        {
            get { return _transPrice; }
            set { _transPrice = value; }
        }

        /// <summary>
        /// 装货地
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ULAdd)]
        public string LoadPlace
        {
            get { return _loadPlace; }
            set { _loadPlace = value; }
        }
        /// <summary>
        /// 卸货地
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ULAdd)]
        public string UnLoadPlace
        {
            get { return _unLoadPlace; }
            set { _unLoadPlace = value; }
        }
        /// <summary>
        /// 件数
        /// </summary>
        [ModelDBAttribute]
        public decimal LoadCount
        {
            get { return _loadCount; }
            set { _loadCount = value; }
        }

        /// <summary>
        /// 重量
        /// </summary>
        [ModelDBAttribute]
        public decimal Weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        /// <summary>
        /// 运价合计
        /// </summary>
        [ModelDBAttribute]
        public decimal TransTotal
        {
            // An independent stored value: setting TransPrice, Weight or LoadCount does not change
            // it. If it is meant as TransPrice × Weight, for example 120 × 3.5 = 420, the caller
            // computes and assigns it.
            get { return _transTotal; }
            set { _transTotal = value; }
        }

        /// <summary>
        /// 吨公里
        /// </summary>
        [ModelDBAttribute]
        public decimal TonMil
        {
            get { return _tonmil; }
            set { _tonmil = value; }
        }
        /// <summary>
        /// 吨公里
        /// </summary>
        [ModelDBAttribute]
        public decimal OneMil
        {
            get { return _onemil; }
            set { _onemil = value; }
        }


        /// <summary>
        /// 备注
        /// </summary>
        [ModelDBAttribute]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
        /// gid,数据业务逻辑确定后，程序产生的唯一编码
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ULAdd)]
        public string GId
        {
            // Starts empty and is not generated here, unlike ValreRelPcHead, whose constructor
            // fills GId. A detail row has a value only when a caller assigns one.
            get { return _gId; }
            set { _gId = value; }
        }
        /// <summary>
        /// 费用状态 0未计费 1已计费
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.ULAdd)]
        public decimal FeeStatus
        {
            // Defaults to 0, the not-yet-charged state named in the summary. The decimal setter
            // accepts any value without restricting it to 0 or 1.
            get { return _feeStatus; }
            set { _feeStatus = value; }
        }
        /// <summary>
        /// 费用状态 0未计费 1已计费
        /// </summary>
        public string FeeStatus_Ref
        {
            // A separate string with no ModelDBAttribute. Changing FeeStatus does not update it.
            get { return _feeStatus_Ref; }
            set { _feeStatus_Ref = value; }
        }

        /// <summary>
        /// 提交时间
        /// </summary>
        public Nullable<DateTime> SubmitDate
        {
            get
            {
                // Null until assigned. SubmitDate and the audit members after it carry no
                // ModelDBAttribute, so they fall outside the tagged set, though JSON output still
                // includes them.
                return _submitDate;
            }
            set { _submitDate = value; }
        }
        /// <summary>
        /// 审核人
        /// </summary>
        public string Auditoperator
        {
            get { return _auditoperator; }
            set { _auditoperator = value; }
        }
        /// <summary>
        /// 审核时间
        /// </summary>
        public Nullable<DateTime> AuditDate
        {
            get
            {
                return _auditDate;
            }
            set { _auditDate = value; }
        }

        /// <summary>
        /// 审核状态：0--未审核；1--已审核；
        /// </summary>
        public decimal AuditStatus
        {
            get { return _auditStatus; }
            // Starts at 0, which the summary gives as not audited. Nothing in this class sets it
            // to 1, and AuditDate and Auditoperator are not filled along with it.
            set { _auditStatus = value; }
        }
        #endregion

        #region Private Member
        /// <summary>
        /// BillNo starts as "*" rather than empty, as in ValreRelPcHead; KfCgBody starts its BillNo
        /// empty.
        /// </summary>
        private string _billNo = "*";
        private decimal _serialNo = 0;
        private string _loadPlace = string.Empty;
        private string _unLoadPlace = string.Empty;
        private decimal _loadCount = 0;
        private decimal _onemil = 0;
        private decimal _tonmil = 0;
        private decimal _weight = 0;
        private decimal _transPrice = 0;
        private decimal _transTotal = 0;
        private string _remark = string.Empty;
        private string _gId = string.Empty;
        private decimal _feeStatus = 0;
        private string _feeStatus_Ref = string.Empty;
        private Nullable<DateTime> _submitDate = null;
        private string _auditoperator = string.Empty;
        private Nullable<DateTime> _auditDate = null;
        private decimal _auditStatus = 0;
        #endregion
    }
    #endregion
}
