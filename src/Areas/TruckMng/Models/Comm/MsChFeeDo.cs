/*
 * Maps one fee-detail row to the ch_fee_do table, with every column held as a string. The
 * [ModelDB] attributes mark which properties are columns, with Gid as the key, and
 * GetBillNoFieldName names the bill-number field.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.Comm
{
    /// <summary>
    /// 用于封装业务实体（数据体）（页面要录入的数据主体）的数据
    /// </summary>
    [JsonObject]
    public class MsChFeeDo : ModelObjectBillBody
    {
        #region === 构造函数 ==========
        /// <summary>
        /// 无参构造
        /// </summary>
        public MsChFeeDo()
        {
            base.TableName = "ch_fee_do";
        }
        #endregion

        #region === 私有变量 ==========
        private string _Gid = String.Empty;
        private string _bsno = String.Empty;
        private string _customername = String.Empty;
        private string _feeid = String.Empty;
        private string _feename = String.Empty;
        private string _Doamount = String.Empty;
        private string _feetype = String.Empty;
        private string _createtime = String.Empty;
        #endregion

        #region === 公共属性 ==========   

        /// <summary>
        /// Gid is the only property marked IsPrimary and the only one with the ReturnKey operation
        /// type.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.ReturnKey, IsPrimary = true)]
        public string Gid
        {
            get;
            set;
        }
        /// <summary>
        /// Auto-properties start as null, unlike the String.Empty fields declared above, so a
        /// column that is never set reads as null.
        /// </summary>
        [ModelDB]
        public string bsno
        {
            get;
            set;
        }
        [ModelDB]
        public string customername
        {
            get;
            set;
        }
        [ModelDB]
        public string feeid
        {
            get;
            set;
        }
        [ModelDB]
        public string feename
        {
            get;
            set;
        }
        /// <summary>
        /// Doamount is a string, so amounts are not parsed or range-checked here.
        /// </summary>
        [ModelDB]
        public string Doamount
        {
            get;
            set;
        }
        [ModelDB]
        public string feetype
        {
            get;
            set;
        }
        [ModelDB]
        public string createtime
        {
            get;
            set;
        }
        #endregion
        #region ===实体类对应的单号区别字段 ====

        /// <summary>
        /// 单号区别字段
        /// </summary>
        public override string GetBillNoFieldName()
        {
            // The OA subclass of this entity overrides this value with "BXGID".
            return "BsNo";
        }

        #endregion
    }
}
