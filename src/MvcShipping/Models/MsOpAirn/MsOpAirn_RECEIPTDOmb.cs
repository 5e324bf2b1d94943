/*
 * Extends the receipt row model with an R_GID field and binds it to the op_airn_RECEIPTDO table.
 * It keeps all of MsOpAirn_RECEIPTmb's fields, including the GID primary key and BSNO.
 */
using System.Web;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpAirn
{
    /// <summary>
    /// 用于MVC的mb类。用于View的Model的一部分展示主表详细资料内容.mb为Model_data_part的缩写。
    /// </summary>

    /// <summary>
    /// MS DAL Class for 'OP_AIRN_RECEIPTDO'
    /// 工单代码产生:89311
    /// </summary>
    [JsonObjectAttribute]
    public class MsOpAirn_RECEIPTDOmb : MsOpAirn_RECEIPTmb
    {
        #region MsOpAirn_RECEIPTDOmb | 属性
        
        private string _R_GID = string.Empty;
        /// <summary>
        /// 
        /// </summary> 
        [ModelDBAttribute]
        public string R_GID
        {
            get { return this._R_GID; }
            set { this._R_GID = value; }
        }

        #endregion
        #region MsOpAirn_RECEIPTDOmb | 函数
        
        /// <summary>
        /// 设置此Class对应的TableName
        /// 工单代码产生:89311
        /// </summary>
        public MsOpAirn_RECEIPTDOmb()
        {
            // The base constructor runs first and sets TableName to op_airn_RECEIPT. This line
            // then replaces it, so the instance ends up naming op_airn_RECEIPTDO.
            TableName = "op_airn_RECEIPTDO";
        }

        /// <summary>
        /// 得到BillNoFieldName的值
        /// 工单代码产生:89311
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // The same value the base class returns, so this override changes nothing for this
            // method.
            return "BSNO";
        }

        #endregion
    }
}
