/*
 * Holds the fields of one profit report row, either set by code or read back out, with every value
 * kept as a string. It adds no logic of its own: each property simply stores and returns the
 * string it is given, without checks or conversion.
 */
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.RptProfit
{
    /// <summary>
    /// JsonObject with the default opt-out member serialization makes Newtonsoft write every public
    /// property, so each property here becomes a JSON field under its own name.
    /// </summary>
    [JsonObject]
    public class RptProfitmb : ModelObjectBillHead
    {
        private string _gid;
        public string gid
        {
            set { _gid = value; }
            get { return _gid; }
        }
        private string _contractNo;
        /// <summary>
        /// 合同号
        /// </summary>
        public string ContractNo
        {
            // Setters accept null and empty strings as they come, so callers must make sure the
            // values are in the form they need.
            set { _contractNo = value; }
            get { return _contractNo; }
        }
        private string _hth;
        /// <summary>
        /// 客户合同号
        /// </summary>
        public string HTH
        {
            set { _hth = value; }
            get { return _hth; }
        }
        private string _customerName;
        /// <summary>
        /// 客户
        /// </summary>
        public string CustomerName
        {
            set { _customerName = value; }
            get { return _customerName; }
        }
        private string _feeType;
        /// <summary>
        /// 科目
        /// </summary>
        public string FeeType
        {
            set { _feeType = value; }
            get { return _feeType; }
        }
        private string _feeName;
        /// <summary>
        /// 科目
        /// </summary>
        public string FeeName
        {
            set { _feeName = value; }
            get { return _feeName; }
        }
        /// <summary>
        /// The three previous-period amounts are strings, so any summing or subtracting happens
        /// wherever the values are produced or used, not in this class.
        /// </summary>
        private string _ysRef;
        /// <summary>
        /// 上期运输
        /// </summary>
        public string ys_ref
        {
            set { _ysRef = value; }
            get { return _ysRef; }
        }
        private string _yfRef;
        /// <summary>
        /// 上期费用
        /// </summary>
        public string yf_ref
        {
            set { _yfRef = value; }
            get { return _yfRef; }
        }
        private string _yRef;
        /// <summary>
        /// 上期利润
        /// </summary>
        public string y_ref
        {
            set { _yRef = value; }
            get { return _yRef; }
        }
        /// <summary>
        /// The current-period transport, cost and profit values mirror the previous-period triple
        /// above and are likewise never computed here.
        /// </summary>
        private string _ssRef;

        /// <summary>
        /// 本期运输
        /// </summary>
        public string ss_ref
        {
            set { _ssRef = value; }
            get { return _ssRef; }
        }
        private string _sfRef;

        /// <summary>
        /// 本期费用
        /// </summary>
        public string sf_ref
        {
            set { _sfRef = value; }
            get { return _sfRef; }
        }
        private string _sRef;

        /// <summary>
        /// 本期利润
        /// </summary>
        public string s_ref
        {
            set { _sRef = value; }
            get { return _sRef; }
        }
        /// <summary>
        /// FeeDate is free text with no date parsing, so its format is whatever the producer
        /// supplies.
        /// </summary>
        private string _feeDate;
        /// <summary>
        /// 账期
        /// </summary>
        public string FeeDate
        {
            set { _feeDate = value; }
            get { return _feeDate; }
        }
        private string _remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            set { _remark = value; }
            get { return _remark; }
        }
    
        private string _zjy; 
        /// <summary>
        /// ZJY follows the same pass-through pattern as the other properties: it stores and returns
        /// its value unchanged.
        /// </summary>
        public string ZJY
        {
            set { _zjy = value; }
            get { return _zjy; }
        }

    }
   
}
