/*
 * Holds one row of the Import_Receipt table as a bill-body model. The constructor sets the table
 * name on the base class, and each property reads and writes its own private field. Every field
 * starts as an empty string, so an unset property reads as empty rather than null. Most properties
 * carry ModelDB, but ReceiptName and statename do not.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.GARTADOR
{
    /// <summary>
    /// 模板表：Import_Receipt
    /// </summary>
    [JsonObject]
    public class Receiptmb : ModelObjectBillBody
    {
        #region 初始化
        /// ID
        private string _id =string.Empty;
        /// 合同编号
        private string _ContractNo = string.Empty;
        /// 流程节点标识
        private string _Receiptid = string.Empty;
        /// <summary>
        /// Backs ReceiptName, which, unlike most fields here, has no ModelDB attribute on its
        /// property.
        /// </summary>
        private string _ReceiptName =string.Empty;
        ///单据编号
        private string _ReceiptNo =string.Empty;
        ///单据状态
        private string _state =string.Empty;
        private string _statename =string.Empty;
        ///发送时间
        private string _Send_date =string.Empty;
        ///接收时间
        private string _receive_date =string.Empty;
        ///催办时间
        private string _repeat_date =string.Empty;
        ///快递公司
        private string _trancer =string.Empty;
        ///快递单号
        private string _trancNo =string.Empty;
        ///备注
        private string _remark =string.Empty;

        public Receiptmb()
        {
            // TableName is set here, so every instance targets Import_Receipt before any property
            // is assigned.
            this.TableName = "Import_Receipt";
        }
        #endregion
        #region 获得和设置实体类的属性
        /// <summary>
        /// ID字段
        /// </summary>
        /// ID
        [ModelDB(MDBType = ModelDBOprationType.Identity, IsPrimary = true)]
        public string id
        {
            // ModelDB marks id as identity and primary key, yet it is a string, so it reads as
            // empty until a value is loaded or assigned.
            get { return _id; }
            set { _id = value; }
        }
        /// <summary>
        /// 合同编号字段
        /// </summary>
        /// 合同编号
        [ModelDB]
        public string ContractNo
        {
            get { return _ContractNo; }
            set { _ContractNo = value; }
        }
        /// <summary>
        /// 流程节点标识字段
        /// </summary>
        /// 流程节点标识
        [ModelDB]
        public string Receiptid
        {
            get { return _Receiptid; }
            set { _Receiptid = value; }
        }
         /// <summary>
        /// 单据标识字段
        /// </summary>
        public string ReceiptName
        {
            // No ModelDB attribute here, but as a public property of a JsonObject class it is
            // still written by Newtonsoft serialization.
            get { return _ReceiptName; }
            set { _ReceiptName = value; }
        }
        /// <summary>
        /// 单据编号字段
        /// </summary>
        /// 单据编号
        [ModelDB]
        public string ReceiptNo
        {
            get { return _ReceiptNo; }
            set { _ReceiptNo = value; }
        }
        /// <summary>
        /// 单据状态字段
        /// </summary>
        /// 单据状态
        [ModelDB]
        public string state
        {
            get { return _state; }
            set { _state = value; }
        }
        /// <summary>
        /// 单据状态字段
        /// </summary>
        public string statename
        {
            // Pairs with state by name but has no ModelDB attribute, and neither setter touches
            // the other, so the two are never kept in step by this class.
            get { return _statename; }
            set { _statename = value; }
        }
        /// <summary>
        /// 发送时间字段
        /// </summary>
        /// 发送时间
        [ModelDB]
        public string Send_date
        {
            // Dates are kept as plain strings; nothing here parses or checks their format, so any
            // text, including empty, is accepted.
            get { return _Send_date; }
            set { _Send_date = value; }
        }
        /// <summary>
        /// 接收时间字段
        /// </summary>
        /// 接收时间
        [ModelDB]
        public string receive_date
        {
            get { return _receive_date; }
            set { _receive_date = value; }
        }
        /// <summary>
        /// 催办时间字段
        /// </summary>
        /// 催办时间
        [ModelDB]
        public string repeat_date
        {
            get { return _repeat_date; }
            set { _repeat_date = value; }
        }
        /// <summary>
        /// 快递公司字段
        /// </summary>
        /// 快递公司
        [ModelDB]
        public string trancer
        {
            get { return _trancer; }
            set { _trancer = value; }
        }
        /// <summary>
        /// 快递单号字段
        /// </summary>
        /// 快递单号
        [ModelDB]
        public string trancNo
        {
            get { return _trancNo; }
            set { _trancNo = value; }
        }
        /// <summary>
        /// 备注字段
        /// </summary>
        /// 备注
        [ModelDB]
        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
        /// Tells the base class which property holds the bill number; the answer is ContractNo, not
        /// ReceiptNo.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            // Must match the ContractNo property name exactly; renaming that property without
            // changing this string breaks the link.
            return "ContractNo";
        }
        #endregion
    }
}
