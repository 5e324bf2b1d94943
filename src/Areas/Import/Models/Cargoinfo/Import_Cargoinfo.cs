/*
 * Defines a bill-head record for one cargo entry: a code, a name, three decimal tax fields and a
 * JG string. The constructor names the table "Import_cargoinfo", and the two overrides tell the
 * ModelObjectBillHead base that ID is the bill-number field and that there is no timestamp field.
 * Every property is a plain get/set over a backing field that starts at zero or an empty string,
 * so strings read as empty rather than null until a caller assigns null.
 */
using Newtonsoft.Json;
using HcUtility.Core;
namespace CalbeRo.Areas.Import.Models.Cargoinfo
{
    /// <summary>
    /// 实体
    /// </summary>
    [JsonObject]
    public class Import_Cargoinfo : ModelObjectBillHead
    {
        /// <summary>
        /// 表名
        /// </summary>
        public Import_Cargoinfo()
        {
            // TableName is set in the constructor, so it is already in place before any base-class
            // code that reads it can run on a new instance.
            this.TableName = "Import_cargoinfo";
        }

        #region Model
        /// <summary>
        /// Starts at 0 until assigned. ID is the only property here marked IsPrimary, and
        /// GetBillNoFieldName also names it.
        /// </summary>
        private decimal _ID = 0;
        private string _Code = string.Empty;
        private string _Name = string.Empty;
        /// <summary>
        /// The three tax rates are independent decimals that all default to 0; nothing in this
        /// class relates or validates them.
        /// </summary>
        private decimal _tax_zhg = 0;
        private decimal _tax_pt = 0;
        private decimal _tax_zz = 0;
        private string _JG= string.Empty;
        #endregion

        /// <summary>
        /// ID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.PrimaryIdentity, IsPrimary = true)]
        public decimal ID
        {
            set { _ID = value; }
            get { return _ID; }
        }

        /// <summary>
        /// 编码
        /// </summary>
        [ModelDBAttribute]
        public string Code
        {
            set { _Code = value; }
            get { return _Code; }
        }
        /// <summary>
        /// 名称
        /// </summary>
        [ModelDBAttribute]
        public string Name
        {
            set { _Name = value; }
            get { return _Name; }
        }
        /// <summary>
        /// 征税优惠
        /// </summary>
        [ModelDBAttribute]
        public decimal Tax_Zhg
        {
            set { _tax_zhg = value; }
            get { return _tax_zhg; }
        }
        /// <summary>
        /// 普通商品
        /// </summary>
        [ModelDBAttribute]
        public decimal Tax_Pt
        {
            set { _tax_pt = value; }
            get { return _tax_pt; }
        }
        /// <summary>
        /// 消费税
        /// </summary>
        [ModelDBAttribute]
        public decimal Tax_Zz
        {
            set { _tax_zz = value; }
            get { return _tax_zz; }
        }
        /// <summary>
        /// 机构
        /// </summary>
        [ModelDBAttribute]
        public string JG
        {
            set { _JG = value; }
            get { return _JG; }
        }
        ///<sumary>
        ///单据流水号字段名
        ///</sumary>
        ///<return>单据流水号字段名</return>
        public override string GetBillNoFieldName()
        {
            // The returned string must match the ID property name exactly. Renaming the property
            // without changing this string breaks the link between them.
            return "ID";
        }
        ///<sumary>
        ///单据时间戳字段名 没有 可不覆盖
        ///如果为空，即写入数据库时不加上时间戳
        ///如果不为空，则加上时间戳，其值为系统当前时间
        ///</sumary>
        ///<return>单据时间戳</return>
        public override string GetTimeMarkFieldName()
        {
            // An empty string, not null, is what signals that no timestamp field exists.
            return "";
        }
    }
}
