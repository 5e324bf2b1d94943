/*
 * Holds one invoice configuration entry as a pair of strings, a name and a value, both null until
 * assigned. The properties only wrap their fields, so the caller does any lookup by name or
 * parsing of the value.
 */
namespace CalbeRo.Models
{
    /// <summary>
    /// 发票配置类参数
    /// </summary>
    public class InvoiceConfigEntity
    {
        
        #region Model
        private string _item_name;
        private string _item_value;
        #endregion Model

        #region 构造函数

        public InvoiceConfigEntity()
        { }

        #endregion

        #region 公共属性

        public string ItemName
        {
            get
            {
                return _item_name;
            }
            set
            {
                _item_name = value;
            }
        }

        public string ItemValue
        {
            get
            {
                return _item_value;
            }
            set
            {
                _item_value = value;
            }
        }

        #endregion

    }
}
