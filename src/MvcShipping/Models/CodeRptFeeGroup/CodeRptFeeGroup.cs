/*
 * Holds one report fee group record (report name, report type, entry person, entry date, remarks),
 * mapped to the table "code_dui_format" through ModelDBAttribute tags. Each new instance gets a
 * fresh GUID id and the current time as its entry date. DM_ID is tagged with
 * ModelDBOprationType.Insert, while the other columns use the default attribute.
 */
using System;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.CodeRptFeeGroup
{
    /// <summary>
    /// 注意：需要在编辑页面js增加对应的取值代码
    /// </summary>
    [JsonObject]
    public class CodeRptFeeGroup : ModelObjectBillHead
    {
        /// <summary>
        /// A new GUID string per instance, so an object built in code has a distinct id before any
        /// value is assigned.
        /// </summary>
        private string _DM_ID = System.Guid.NewGuid().ToString();
        /// <summary>
        /// 报表名称
        /// </summary>
        private string _RPTNAME;
        private string _RPTTYPE;
        /// <summary>
        /// Defaults to the local clock at construction, not at save time.
        /// </summary>
        private DateTime _INPUTDATE = DateTime.Now;
        private string _REMARKS;
        private string _INPUTBY;
        public CodeRptFeeGroup()
        {
            this.TableName = "code_dui_format";
        }
        /// <summary>
        /// 代码ID(套账格式ID)
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Insert)]
        public string DM_ID { get { return _DM_ID; } set { _DM_ID = value; } }
        /// <summary>
        /// 报表名称
        /// </summary>
        [ModelDBAttribute()]
        public string RPTNAME { get { return _RPTNAME; } set { _RPTNAME = value; } }
        /// <summary>
        /// 报表类型
        /// </summary>
        [ModelDBAttribute()]
        public string RPTTYPE { get { return _RPTTYPE; } set { _RPTTYPE = value; } }
        /// <summary>
        /// 录入人
        /// </summary>
        [ModelDBAttribute()]
        public string INPUTBY { get { return _INPUTBY; } set { _INPUTBY = value; } }
        /// <summary>
        /// 录入日期
        /// </summary>
        [ModelDBAttribute()]
        public DateTime INPUTDATE { get { return _INPUTDATE; } set { _INPUTDATE = value; } }
        /// <summary>
        /// 备注
        /// </summary>
        [ModelDBAttribute()]
        public string REMARKS { get { return _REMARKS; } set { _REMARKS = value; } }


    }
}
