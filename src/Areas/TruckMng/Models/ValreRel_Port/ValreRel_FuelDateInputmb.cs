/*
 * Bill-body row for a fuel-card transaction, bound to table tValreRel_FuelDateInput through its
 * constructor. All fields are strings, including amounts, prices and times, so no value is parsed
 * or checked here. GID is the primary key in every operation. The other columns, apart from
 * inserted, carry the default ModelDB attribute. GetBillNoFieldName points the bill-body base at
 * the inserted property as the bill-number field, even though that property carries no ModelDB
 * attribute.
 */
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRel_Port
{
    /// <summary>
    /// Opt-out member serialization puts every public property into JSON, including inserted.
    /// </summary>
    [JsonObject]
    public class ValreRel_FuelDateInputmb : ModelObjectBillBody
    {
        /// <summary>
        /// 主键[非帐套相关]
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.ALL, IsPrimary = true)]
        public string GID { get { return _GID; } set { _GID = value; } }
        /// <summary>
        /// 加油站
        /// </summary>
        [ModelDB]
        public string STATION { get { return _STATION; } set { _STATION = value; } }
        /// <summary>
        /// 保留号
        /// </summary>
        [ModelDB]
        public string BLSH { get { return _BLSH; } set { _BLSH = value; } }
        /// <summary>
        /// 再号
        /// </summary>
        [ModelDB]
        public string ZH { get { return _ZH; } set { _ZH = value; } }
        /// <summary>
        /// 卡类型
        /// </summary>
        [ModelDB]
        public string KLX { get { return _KLX; } set { _KLX = value; } }
        /// <summary>
        /// 持卡人
        /// </summary>
        [ModelDB]
        public string CKR { get { return _CKR; } set { _CKR = value; } }
        /// <summary>
        /// 车号
        /// </summary>
        [ModelDB]
        public string CH { get { return _CH; } set { _CH = value; } }
        /// <summary>
        /// 记号
        /// </summary>
        [ModelDB]
        public string JH { get { return _JH; } set { _JH = value; } }
        /// <summary>
        /// 油品
        /// </summary>
        [ModelDB]
        public string YP { get { return _YP; } set { _YP = value; } }
        /// <summary>
        /// 油量
        /// </summary>
        [ModelDB]
        public string FUEL { get { return _FUEL; } set { _FUEL = value; } }
        /// <summary>
        /// 单价
        /// </summary>
        [ModelDB]
        public string PRICE { get { return _PRICE; } set { _PRICE = value; } }
        /// <summary>
        /// 金额
        /// </summary>
        [ModelDB]
        public string AMOUNT { get { return _AMOUNT; } set { _AMOUNT = value; } }
        /// <summary>
        /// 优惠额度
        /// </summary>
        [ModelDB]
        public string YHED { get { return _YHED; } set { _YHED = value; } }
        /// <summary>
        /// 实数
        /// </summary>
        [ModelDB]
        public string SS { get { return _SS; } set { _SS = value; } }
        /// <summary>
        /// 余额
        /// </summary>
        [ModelDB]
        public string YE { get { return _YE; } set { _YE = value; } }
        /// <summary>
        /// 用油原因
        /// </summary>
        [ModelDB]
        public string YY { get { return _YY; } set { _YY = value; } }
        /// <summary>
        /// 所属部门
        /// </summary>
        [ModelDB]
        public string DEPT { get { return _DEPT; } set { _DEPT = value; } }
        /// <summary>
        /// 交易时间
        /// </summary>
        [ModelDB]
        public string JYTIME { get { return _JYTIME; } set { _JYTIME = value; } }
        /// <summary>
        /// 信息写入时间
        /// </summary>
        public string inserted { get { return _inserted; } set { _inserted = value; } }
        /// <summary>
        /// Every field starts as an empty string, so numeric columns such as FUEL, PRICE and AMOUNT
        /// start as "" rather than "0", and any arithmetic on them must parse them first and handle
        /// the empty case.
        /// </summary>
        private string _GID = string.Empty;
        private string _STATION = string.Empty;
        private string _BLSH = string.Empty;
        private string _ZH = string.Empty;
        private string _KLX = string.Empty;
        private string _CKR = string.Empty;
        private string _CH = string.Empty;
        private string _JH = string.Empty;
        private string _YP = string.Empty;
        /// <summary>
        /// Quantity, price and amount are kept as independent strings; nothing here checks that
        /// AMOUNT equals FUEL times PRICE.
        /// </summary>
        private string _FUEL = string.Empty;
        private string _PRICE = string.Empty;
        private string _AMOUNT = string.Empty;
        private string _YHED = string.Empty;
        private string _SS = string.Empty;
        /// <summary>
        /// Balance and discount are plain strings, so their format is whatever the source put in
        /// them.
        /// </summary>
        private string _YE = string.Empty;
        private string _YY = string.Empty;
        private string _DEPT = string.Empty;
        /// <summary>
        /// JYTIME is a string, so ordering by it depends on the text format it arrives in.
        /// </summary>
        private string _JYTIME = string.Empty;
        /// <summary>
        /// _inserted backs the property named as the bill-number field, and it starts empty.
        /// </summary>
        private string _inserted = string.Empty;
        /// <summary>
        /// The constructor sets the inherited TableName, so every instance refers to
        /// tValreRel_FuelDateInput.
        /// </summary>
        public ValreRel_FuelDateInputmb()
        {
            TableName = "tValreRel_FuelDateInput";
        }
        /// <summary>
        /// 返回单号用来设置id为这个字段的value
        /// </summary>
        /// <returns>主表单号字段名称</returns>
        public override string GetBillNoFieldName()
        {
            // The returned name has to match the property name exactly, including its lower case;
            // renaming the inserted property without changing this string would break the link.
            return "inserted";
        }
    }
}
