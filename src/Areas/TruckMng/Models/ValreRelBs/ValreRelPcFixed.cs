namespace CalbeRo.Areas.TruckMng.Models.ValreRelBs {
    using HcUtility.Core;
    using Newtonsoft.Json;
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Fee line for customs clearance, stored in tValreRelPcFixed. The key is BillNo plus SerialNo.
    /// </summary>
    [JsonObject]
    public class ValreRelPcFixed : ModelObjectBillBody {

        /// <summary>
        /// Defaults to "*" rather than empty, so an unsaved line carries a placeholder bill number
        /// until the header number is assigned.
        /// </summary>
        private string _billNo = "*";   //报关清关费用单据编号表

        [ModelDB(MDBType = ModelDBOprationType.SaveAndQuery, IsPrimary = true)]
        public string BillNo
        {   //【清关费用】【单据编号】
            //addon begin [20190110 22:20:45] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:单据编号
            get { return _billNo;}
            set {_billNo = value;}
            //addon end [20190110 22:20:45] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:单据编号
        } // BillNo

        /// <summary>
        /// Second part of the composite key. Lines under one BillNo must have distinct SerialNo
        /// values, or a save overwrites an existing line.
        /// </summary>
        private decimal _serialNo = 0;   //每票每个费用项的流水号

        [ModelDB(MDBType = ModelDBOprationType.SaveAndQuery, IsPrimary = true)]
        public decimal SerialNo
        {   //【清关费用】【单据序号】
            //addon begin [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:单据序号
            get { return _serialNo;}
            set {_serialNo = value;}
            //addon end [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:单据序号
        } // SerialNo

        /// <summary>
        /// The code defaults to "1" and its display text defaults to "应收", so new lines start as
        /// receivables. Changing one default without the other leaves the pair inconsistent.
        /// </summary>
        private string _creditDebit = "1";   //贷方/借方

        [ModelDB]
        public string CreditDebit
        {   //【清关费用】【贷/借方】
            //addon begin [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:贷借方代码
            get { return _creditDebit;}
            set {_creditDebit = value;}
            //addon end [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:贷借方代码
        } // CreditDebit

        private string _creditDebit_Ref = "应收";   //贷方/借方

        public string CreditDebit_Ref
        {   //【清关费用】【贷/借方】【设置放大器地址时显示值】
            //addon begin [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:贷借方类别名称
            get { return _creditDebit_Ref;}
            set {_creditDebit_Ref = value;}
            //addon end [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:贷借方类别名称
        } // CreditDebit_Ref

        private string _feeTypeCode = string.Empty;   //费用项编码

        [ModelDB]
        public string FeeTypeCode
        {   //【清关费用】【费用项目】
            //addon begin [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:清关费用项编码
            get { return _feeTypeCode;}
            set {_feeTypeCode = value;}
            //addon end [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:清关费用项编码
        } // FeeTypeCode

        private string _feeTypeCode_Ref = string.Empty;   //费用项编码

        public string FeeTypeCode_Ref
        {   //【清关费用】【费用项目】【设置放大器地址时显示值】
            //addon begin [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:清关费用类别参照
            get { return _feeTypeCode_Ref;}
            set {_feeTypeCode_Ref = value;}
            //addon end [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:清关费用类别参照
        } // FeeTypeCode_Ref

        private string _feeTypeName = string.Empty;   //费用项名称

        [ModelDB]
        public string FeeTypeName
        {   //【清关费用】【费用项名称】
            //addon begin [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:费用项名称
            get { return _feeTypeName;}
            set {_feeTypeName = value;}
            //addon end [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:费用项名称
        } // FeeTypeName

        private decimal _distCount = 0;   //计费总数量

        [ModelDB]
        public decimal DistCount
        {   //【清关费用】【计费总数量】
            //addon begin [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:计费总数量
            get { return _distCount;}
            set {_distCount = value;}
            //addon end [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:计费总数量
        } // DistCount

        private decimal _price = 0;   //单价

        [ModelDB]
        public decimal Price
        {   //【清关费用】【单价】
            //addon begin [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:单价
            get { return _price;}
            set {_price = value;}
            //addon end [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:单价
        } // Price

        /// <summary>
        /// Nothing in this class derives FsTotal from DistCount × Price. For example, 3 × 150.00
        /// gives 450.00 only if a caller computes and sets it.
        /// </summary>
        private decimal _fsTotal = 0;   //发生额小计

        [ModelDB]
        public decimal FsTotal
        {   //【清关费用】【总价】
            //addon begin [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:发生额小计
            get { return _fsTotal;}
            set {_fsTotal = value;}
            //addon end [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:发生额小计
        } // FsTotal

        /// <summary>
        /// The label says back-calculated unit price while the field comment says settlement
        /// amount. The class itself sets no relation to the other amounts.
        /// </summary>
        private decimal _jsTotal = 0;   //结算金额

        [ModelDB]
        public decimal JsTotal
        {   //【清关费用】【反算单价】
            //addon begin [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:结算金额
            get { return _jsTotal;}
            set {_jsTotal = value;}
            //addon end [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:结算金额
        } // JsTotal

        private string _remark = string.Empty;   //备注

        [ModelDB]
        public string Remark
        {   //【清关费用】【备注】
            //addon begin [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:备注
            get { return _remark;}
            set {_remark = value;}
            //addon end [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:备注
        } // Remark

        private string _gId = string.Empty;   //流水号

        /// <summary>
        /// GId and FeeStatus are mapped for query only, so they are read back but never written by
        /// a save through this model.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Query)]
        public string GId
        {   //【清关费用】【流水号】
            //addon begin [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:流水号
            get { return _gId;}
            set {_gId = value;}
            //addon end [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:流水号
        } // GId

        private decimal _feeStatus = 0;   //费用状态

        [ModelDB(MDBType = ModelDBOprationType.Query)]
        public decimal FeeStatus
        {   //【清关费用】【费用状态】
            //addon begin [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:费用状态
            get { return _feeStatus;}
            set {_feeStatus = value;}
            //addon end [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:费用状态
        } // FeeStatus

        private string _feeStatus_Ref = string.Empty;   //费用状态

        public string FeeStatus_Ref
        {   //【清关费用】【费用状态】【设置放大器地址时显示值】
            //addon begin [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:费用状态名称
            get { return _feeStatus_Ref;}
            set {_feeStatus_Ref = value;}
            //addon end [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:费用状态名称
        } // FeeStatus_Ref

        /// <summary>
        /// The submit and audit fields are unmapped. Null dates mean submit or audit has not been
        /// recorded on this object.
        /// </summary>
        private Nullable<DateTime> _submitDate = null;   //提交日期

        public Nullable<DateTime> SubmitDate
        {   //【清关费用】【提交日期】
            //addon begin [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:提交日期
            get { return _submitDate;}
            set {_submitDate = value;}
            //addon end [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:提交日期
        } // SubmitDate

        private string _auditoperator = string.Empty;   //审核人员

        public string Auditoperator
        {   //【清关费用】【审核人员】
            //addon begin [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:审核人员
            get { return _auditoperator;}
            set {_auditoperator = value;}
            //addon end [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:审核人员
        } // Auditoperator

        private Nullable<DateTime> _auditDate = null;   //审核日期

        public Nullable<DateTime> AuditDate
        {   //【清关费用】【审核日期】
            //addon begin [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:审核日期
            get { return _auditDate;}
            set {_auditDate = value;}
            //addon end [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:审核日期
        } // AuditDate

        private decimal _auditStatus = 0;   //审核状态

        public decimal AuditStatus
        {   //【清关费用】【审核状态】
            //addon begin [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:审核状态
            get { return _auditStatus;}
            set {_auditStatus = value;}
            //addon end [20190110 22:23:07] AutoCodeMaker HC.DataTableToFieldsValue 3.0.0:审核状态
        } // AuditStatus

        public ValreRelPcFixed()
        {
            this.TableName = "tValreRelPcFixed";  //指定清关费用单业务对象数据库保存表名
        } // ValreRelPcFixed

    }//class ValreRelPcFixed

} // CalbeRo.Areas.TruckMng.Models.ValreRelBs
