/*
 * Represents one warehouse row for the Import_KC table. The constructor sets the table name,
 * GetBillNoFieldName points at ContractNo, and each column is a string property over a private
 * field initialised to string.Empty. Only id is flagged IsPrimary, using the Condition type. Most
 * other properties carry a bare ModelDBAttribute, while cargoname, czref, kfref and PLEDGEREF
 * carry none. Quantities, prices, amounts and day counts are all text, so nothing here multiplies
 * UnitPrice by Quantity or compares innum with outnum.
 */
using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.GARTADOR
{
    /// <summary>
    /// 仓库数据类(Import_KC)
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class KCmb : ModelObjectBillBody
    {
        /// <summary>
        /// TableName is set after the base constructor finishes, so Import_KC replaces any value
        /// the base constructor assigned.
        /// </summary>
        public KCmb()
            : base()
        {
            this.TableName = "Import_KC";
        }

        /// <summary>
        /// Returns the property name ContractNo as text, so this string must match the property
        /// below exactly.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "ContractNo";
        }

        //Id
        private string _id = string.Empty;
        [ModelDBAttribute(MDBType = ModelDBOprationType.Condition, IsPrimary = true)]
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Unlike in Appstatemb, ContractNo is not flagged IsPrimary here, and id is the only key.
        /// </summary>
        private string _ContractNo = string.Empty;
        /// <summary>
        /// 提单号
        /// </summary>
        [ModelDBAttribute()]
        public string ContractNo
        {
            get { return _ContractNo; }
            set { _ContractNo = value; }
        }

        /// <summary>
        /// 货物ID->取消
        /// </summary>
        private string _cargo_id = string.Empty;
        [ModelDBAttribute()]
        public string cargo_id
        {
            get { return _cargo_id; }
            set { _cargo_id = value; }
        }

        /// <summary>
        /// 取消品名
        /// </summary>
        private string _cargoname = string.Empty;
        public string cargoname
        {
            get { return _cargoname; }
            set { _cargoname = value; }
        }
        /// <summary>
        /// czref and kfref sit beside czstate and kfstate but, unlike those two, carry no
        /// ModelDBAttribute.
        /// </summary>
        private string _czref = string.Empty;
        public string czref
        {
            get { return _czref; }
            set { _czref = value; }
        }
        private string _kfref = string.Empty;
        public string kfref
        {
            get { return _kfref; }
            set { _kfref = value; }
        }

        private string _czstate = string.Empty;
        /// <summary>
        /// 拆柜状态
        /// </summary>
        [ModelDBAttribute()]
        public string czstate
        {
            get { return _czstate; }
            set { _czstate = value; }
        }

        /// <summary>
        /// innum and outnum are separate text counts. Remaining stock is not derived from them
        /// here, so a caller that needs it must parse both.
        /// </summary>
        private string _innum = string.Empty;
        /// <summary>
        /// 进仓量
        /// </summary>
        [ModelDBAttribute()]
        public string innum
        {
            get { return _innum; }
            set { _innum = value; }
        }

        private string _outnum = string.Empty;
        /// <summary>
        /// 出仓量
        /// </summary>
        [ModelDBAttribute()]
        public string outnum
        {
            get { return _outnum; }
            set { _outnum = value; }
        }

        private string _kfstate = string.Empty;
        /// <summary>
        /// 库房放行状态
        /// </summary>
        [ModelDBAttribute()]
        public string kfstate
        {
            get { return _kfstate; }
            set { _kfstate = value; }
        }
        private string _czdate = string.Empty;
        /// <summary>
        /// 拆柜日期
        /// </summary>
        [ModelDBAttribute()]
        public string czdate
        {
            get { return _czdate; }
            set { _czdate = value; }
        }

        private string _text = string.Empty;
        /// <summary>
        /// 文本备注
        /// </summary>
        [ModelDBAttribute()]
        public string text
        {
            get { return _text; }
            set { _text = value; }
        }
        /// <summary>
        /// days holds a count as a string, so an unset value is empty rather than zero.
        /// </summary>
        private string _days = string.Empty;
        /// <summary>
        /// 堆存超期天数
        /// </summary>
        [ModelDBAttribute()]
        public string days
        {
            get { return _days; }
            set { _days = value; }
        }
        private string _FeeName = string.Empty;
        /// <summary>
        /// 费用名称
        /// </summary>
        [ModelDBAttribute()]
        public string FeeName
        {
            get { return _FeeName; }
            set { _FeeName = value; }
        }
        /// <summary>
        /// UnitPrice, Quantity and Amount are stored independently. For example, UnitPrice "2" and
        /// Quantity "5" leave Amount empty unless the caller sets "10".
        /// </summary>
        private string _UnitPrice = string.Empty;
        /// <summary>
        /// 单价
        /// </summary>
        [ModelDBAttribute()]
        public string UnitPrice
        {
            get { return _UnitPrice; }
            set { _UnitPrice = value; }
        }
        private string _Quantity = string.Empty;
        /// <summary>
        /// 件数
        /// </summary>
        [ModelDBAttribute()]
        public string Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }
        private string _Amount = string.Empty;
        /// <summary>
        /// 金额
        /// </summary>
        [ModelDBAttribute()]
        public string Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }


        /// <summary>
        /// Sended is a status separate from czstate. No code here keeps the two aligned.
        /// </summary>
        private string _Sended = string.Empty;
        /// <summary>
        /// WMS拆柜状态
        /// </summary>
        [ModelDBAttribute()]
        public string Sended
        {
            get { return _Sended; }
            set { _Sended = value; }
        }

        private string _TRUCKNO = string.Empty;
        /// <summary>
        /// 车牌号信息
        /// </summary>
        [ModelDBAttribute()]
        public string TRUCKNO
        {
            get { return _TRUCKNO; }
            set { _TRUCKNO = value; }
        }

        private string _TRUCKTEL = string.Empty;
        /// <summary>
        /// 车牌联系方式
        /// </summary>
        [ModelDBAttribute()]
        public string TRUCKTEL
        {
            get { return _TRUCKTEL; }
            set { _TRUCKTEL = value; }
        }

        private string _CORPID = string.Empty;
        /// <summary>
        /// 承运企业 
        /// </summary>
        [ModelDBAttribute()]
        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }
        private string _ENTEROPERATOR = string.Empty;
        /// <summary>
        /// 作业企业 
        /// </summary>
        [ModelDBAttribute()]
        public string ENTEROPERATOR
        {
            get { return _ENTEROPERATOR; }
            set { _ENTEROPERATOR = value; }
        }
        /// <summary>
        /// PLEDGE is marked with ModelDBAttribute, but PLEDGEREF below it is not.
        /// </summary>
        private string _PLEDGE = string.Empty;
        /// <summary>
        /// 质押状态
        /// </summary>
        [ModelDBAttribute()]
        public string PLEDGE
        {
            get { return _PLEDGE; }
            set { _PLEDGE = value; }
        }

        private string _PLEDGEREF = string.Empty;
        /// <summary>
        /// 质押方
        /// </summary>
        public string PLEDGEREF
        {
            get { return _PLEDGEREF; }
            set { _PLEDGEREF = value; }
        }

        private string _OWNER = string.Empty;

        private string _OWNERREF = string.Empty;
    }
}
