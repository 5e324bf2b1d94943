/*
 * Defines a row model for the Import_Appstate table. The constructor fixes the table name, and
 * GetBillNoFieldName names ContractNo as the bill-number column. Every value is a string property
 * over a private field that starts as string.Empty. Only some properties carry ModelDBAttribute,
 * and both id and ContractNo are flagged IsPrimary. The class is marked JsonObject with no
 * member-serialization argument, so Newtonsoft serializes every public property, marked or not. No
 * accessor converts, validates or trims its value, so callers own the format of weights, dates and
 * flags.
 */
using System.Linq;
using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.GARTADOR
{
    /// <summary>
    /// 取消提单类(关联3个表：Import_BodyLocal - Import_State - Import_Body)
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class Appstatemb : ModelObjectBillBody
    {
        /// <summary>
        /// The base constructor runs first and TableName is assigned afterwards, so Import_Appstate
        /// replaces any value the base constructor may have set.
        /// </summary>
        public Appstatemb()
            : base()
        {
            this.TableName = "Import_Appstate";
        }

        /// <summary>
        /// The returned text is the exact name of the ContractNo property below. Renaming that
        /// property without changing this string leaves the two out of step.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "ContractNo";
        }

        /// <summary>
        /// This is one of two properties flagged IsPrimary. Only id uses the Condition operation
        /// type.
        /// </summary>
        private string _id = string.Empty;
        /// <summary>
        /// id
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Condition, IsPrimary = true)]
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// ContractNo shares the primary flag with id but uses ModelDBOprationType.All rather than
        /// Condition. It is also the column named by GetBillNoFieldName.
        /// </summary>
        private string _ContractNo = string.Empty;
        /// <summary>
        /// 相关联的提单号
        /// </summary>
        [ModelDBAttribute(MDBType=ModelDBOprationType.All, IsPrimary = true)]
        public string ContractNo
        {
            get { return _ContractNo; }
            set { _ContractNo = value; }
        }

        /// <summary>
        /// appno, name and company carry no ModelDBAttribute, unlike app_id between them, yet they
        /// still appear in JSON output.
        /// </summary>
        private string _appno = string.Empty;
        /// <summary>
        /// 订舱单号
        /// </summary>
        public string appno
        {
            get { return _appno; }
            set { _appno = value; }
        }

        //Id
        private string _app_id = string.Empty;
        /// <summary>
        /// A bare ModelDBAttribute() takes the attribute's default settings, as on cargo_id, weight
        /// and the other marked members below.
        /// </summary>
        [ModelDBAttribute()]
        public string app_id
        {
            get { return _app_id; }
            set { _app_id = value; }
        }
        //订舱人
        private string _name = string.Empty;
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        //订舱公司
        private string _company = string.Empty;
        public string company
        {
            get { return _company; }
            set { _company = value; }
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
        /// appweight, appremain and canbeused hold numbers and a yes/no flag as plain text. A value
        /// that was never set reads as an empty string, not as zero or false.
        /// </summary>
        private string _appweight = string.Empty;
        /// <summary>
        /// ---------------电放-----------------
        /// 取消重量
        /// </summary>
        public string appweight
        {
            get { return _appweight; }
            set { _appweight = value; }
        }
        //剩余件数
        private string _appremain = string.Empty;
        public string appremain
        {
            get { return _appremain; }
            set { _appremain = value; }
        }
        //可否出库
        private string _canbeused = string.Empty;
        public string canbeused
        {
            get { return _canbeused; }
            set { _canbeused = value; }
        }
        //---------------取消
        private string _validdate = string.Empty;
        /// <summary>
        /// validdate is kept as text with no date format applied.
        /// </summary>
        public string validdate
        {
            get { return _validdate; }
            set { _validdate = value; }
        }
        //目的地
        private string _country = string.Empty;
        public string country
        {
            get { return _country; }
            set { _country = value; }
        }
        /// <summary>
        /// 电放重量
        /// </summary>
        private string _weight = string.Empty;
        [ModelDBAttribute()]
        public string weight
        {
            get { return _weight; }
            set { _weight = value; }
        }
        private string _info = string.Empty;
        public string info
        {
            get { return _info; }
            set { _info = value; }
        }


        /// <summary>
        /// cancellation and cancellation_date are separate strings. Setting one leaves the other
        /// unchanged, so the flag and its date are kept in step only by the caller.
        /// </summary>
        private string _cancellation = string.Empty;
        /// <summary>
        /// 电放标志
        /// </summary>
        [ModelDBAttribute()]
        public string cancellation
        {
            get { return _cancellation; }
            set { _cancellation = value; }
        }

        private string _cancellation_date = string.Empty;
        /// <summary>
        /// 电放日期
        /// </summary>
        [ModelDBAttribute()]
        public string cancellation_date
        {
            get { return _cancellation_date; }
            set { _cancellation_date = value; }
        }

        /// <summary>
        /// REMARK and the lower-case remark further down differ only in case. C# treats them as two
        /// properties with separate fields, and only REMARK carries ModelDBAttribute. Assigning one
        /// never changes the other.
        /// </summary>
        private string _REMARK = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        [ModelDBAttribute()]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }

        /// <summary>
        /// cancellationRef and companyname carry no ModelDBAttribute.
        /// </summary>
        private string _cancellationRef = string.Empty;
        /// <summary>
        /// 电放单位名称
        /// </summary>
        public string cancellationRef
        {
            get { return _cancellationRef; }
            set { _cancellationRef = value; }
        }

        private string _companyname = string.Empty;
        /// <summary>
        /// 电放公司名字
        /// </summary>
        public string companyname
        {
            get { return _companyname; }
            set { _companyname = value; }
        }

        /// <summary>
        /// This property is separate from REMARK above despite the shared spelling, and JSON output
        /// carries both names.
        /// </summary>
        private string _remark = string.Empty;
        /// <summary>
        /// 备注 中转返回报文信息
        /// </summary>
        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// SEQUENCE has no ModelDBAttribute. Like every other member, it reads as empty until it is
        /// assigned.
        /// </summary>
        private string _SEQUENCE = string.Empty;
        public string SEQUENCE
        {
            get { return _SEQUENCE; }
            set { _SEQUENCE = value; }
        }

        
    }
}
