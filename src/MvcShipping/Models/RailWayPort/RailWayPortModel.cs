/*
 * Holds one railway station master record stored in "code_railwayport": station code, English and
 * Chinese station and city names, province, detail, the container kinds the station takes, its
 * railway bureau, seven standard freight rates (one per place named in their comments) and station
 * kind flags. Field initializers give each new instance a fresh GUID key, set every flag to false,
 * every rate to zero and most texts to empty (PORTTYPE and its display name excepted), all before
 * the constructor assigns TableName. CODEANDNAME and PORTTYPEREF carry no ModelDBAttribute, so
 * they ride along in the object and its JSON but are not among the tagged columns.
 */
using HcUtility.Core;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace CalbeRo.MvcShipping.Models.RailWayPort
{
    /// <summary>
    /// Newtonsoft.Json's JsonObject with no arguments uses opt-out serialization, so every public
    /// property, tagged or not, is written to JSON.
    /// </summary>
    [JsonObject]
    public class RailWayPortModel : ModelObjectBillHead
    {
        /// <summary>
        /// Fresh GUID per instance, so a station created in code already has a unique primary key.
        /// </summary>
        private string _GID = System.Guid.NewGuid().ToString();
        /// <summary>
        /// GID
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.All, IsPrimary = true)]
        public string GID { get { return this._GID; } set { this._GID = value; } }
        /// <summary>
        /// 火车站代码
        /// </summary>
        private string _PORTID = string.Empty;
        /// <summary>
        /// 火车站代码
        /// </summary>
        [ModelDBAttribute()]
        public string PORTID { get { return this._PORTID; } set { this._PORTID = value; } }
        /// <summary>
        /// 火车站站名(英文)
        /// </summary>
        private string _PORTENAME = string.Empty;
        /// <summary>
        /// 火车站站名(英文)
        /// </summary>
        [ModelDBAttribute()]
        public string PORTENAME { get { return this._PORTENAME; } set { this._PORTENAME = value; } }
        /// <summary>
        /// 火车站名
        /// </summary>
        private string _PORTCNAME = string.Empty;
        /// <summary>
        /// 火车站名
        /// </summary>
        [ModelDBAttribute()]
        public string PORTCNAME { get { return this._PORTCNAME; } set { this._PORTCNAME = value; } }
        /// <summary>
        /// 火车站代码名称
        /// </summary>
        private string _CODEANDNAME = string.Empty;
        /// <summary>
        /// Combined code-and-name text with no ModelDBAttribute; nothing here fills it from PORTID
        /// or PORTCNAME, so it holds only what a caller assigns.
        /// </summary>
        public string CODEANDNAME { get { return this._CODEANDNAME; } set { this._CODEANDNAME = value; } }
        /// <summary>
        /// 省份
        /// </summary>
        private string _PROVINCE = string.Empty;
        /// <summary>
        /// 省份
        /// </summary>
        [ModelDBAttribute()]
        public string PROVINCE { get { return this._PROVINCE; } set { this._PROVINCE = value; } }
        /// <summary>
        /// 城市（英文）
        /// </summary>
        private string _CITYENAME = string.Empty;
        /// <summary>
        /// 城市（英文）
        /// </summary>
        [ModelDBAttribute()]
        public string CITYENAME { get { return this._CITYENAME; } set { this._CITYENAME = value; } }
        /// <summary>
        /// 列车站详情
        /// </summary>
        private string _PORTDETAIL = string.Empty;
        /// <summary>
        /// 列车站详情
        /// </summary>
        [ModelDBAttribute()]
        public string PORTDETAIL { get { return this._PORTDETAIL; } set { this._PORTDETAIL = value; } }
        /// <summary>
        /// 城市（中文）
        /// </summary>
        private string _CITYCNAME = string.Empty;
        /// <summary>
        /// 城市（中文）
        /// </summary>
        [ModelDBAttribute()]
        public string CITYCNAME { get { return this._CITYCNAME; } set { this._CITYCNAME = value; } }
        #region 集装箱类型
        /// <summary>
        /// 20小柜评判
        /// </summary>
        private bool _IS20 = false;
        /// <summary>
        /// 40小柜评判
        /// </summary>
        private bool _IS40 = false;
        /// <summary>
        /// 48小柜评判
        /// </summary>
        private bool _IS48 = false;
        /// <summary>
        /// 50小柜评判
        /// </summary>
        private bool _IS50 = false;
        /// <summary>
        /// 罐柜评判
        /// </summary>
        private bool _ISTANK = false;
        /// <summary>
        /// 散柜评判
        /// </summary>
        private bool _ISBULK = false;
        /// <summary>
        /// 平板柜评判
        /// </summary>
        private bool _ISFLAT = false;
        /// <summary>
        /// 敞柜评判
        /// </summary>
        private bool _ISDSCAR = false;
        #endregion
        /// <summary>
        /// 20小柜评判
        /// </summary>
        [ModelDBAttribute()]
        public bool IS20 { get { return this._IS20; } set { this._IS20 = value; } }
        /// <summary>
        /// 40小柜评判
        /// </summary>
        [ModelDBAttribute()]
        public bool IS40 { get { return this._IS40; } set { this._IS40 = value; } }
        /// <summary>
        /// 48小柜评判
        /// </summary>
        [ModelDBAttribute()]
        public bool IS48 { get { return this._IS48; } set { this._IS48 = value; } }
        /// <summary>
        /// 50小柜评判
        /// </summary>
        [ModelDBAttribute()]
        public bool IS50 { get { return this._IS50; } set { this._IS50 = value; } }
        /// <summary>
        /// 罐柜评判
        /// </summary>
        [ModelDBAttribute()]
        public bool ISTANK { get { return this._ISTANK; } set { this._ISTANK = value; } }
        /// <summary>
        /// 散柜评判
        /// </summary>
        [ModelDBAttribute()]
        public bool ISBULK { get { return this._ISBULK; } set { this._ISBULK = value; } }
        /// <summary>
        /// 平板柜评判
        /// </summary>
        [ModelDBAttribute()]
        public bool ISFLAT { get { return this._ISFLAT; } set { this._ISFLAT = value; } }
        /// <summary>
        /// 敞柜评判
        /// </summary>
        [ModelDBAttribute()]
        public bool ISDSCAR { get { return this._ISDSCAR; } set { this._ISDSCAR = value; } }


        #region //铁路局
        private string _RAILBUREAU = string.Empty;
        /// <summary>
        /// 铁路局
        /// </summary>
        [ModelDBAttribute()]
        public string RAILBUREAU { get { return this._RAILBUREAU; } set { this._RAILBUREAU = value; } }
        #endregion

        #region //标准运价
        /// <summary>
        /// The standard rates are decimals starting at zero, so a rate that was never set reads as
        /// 0 rather than null.
        /// </summary>
        private decimal _DTALSHANKOU = 0;
        /// <summary>
        /// The attribute sits above the doc comment but still applies to DTALSHANKOU, the next
        /// declaration.
        /// </summary>
        [ModelDBAttribute()]
        /// <summary>
        /// 标准运价:阿拉山口
        /// </summary>
        public decimal DTALSHANKOU { get { return this._DTALSHANKOU; } set { this._DTALSHANKOU = value; } }
        private decimal _DTMANZHOULI = 0;
        /// <summary>
        /// 标准运价:满洲里
        /// </summary>
        [ModelDBAttribute()]
        public decimal DTMANZHOULI { get { return this._DTMANZHOULI; } set { this._DTMANZHOULI = value; } }
        private decimal _DTERLIAN = 0;
        /// <summary>
        /// 标准运价:二连
        /// </summary>
        [ModelDBAttribute()]
        public decimal DTERLIAN { get { return this._DTERLIAN; } set { this._DTERLIAN = value; } }
        /// <summary>
        /// Same zero default and ModelDBAttribute tagging as the other standard rates.
        /// </summary>
        private decimal _DTSUIFENHE = 0;
        /// <summary>
        /// 标准运价:绥芬河
        /// </summary>
        [ModelDBAttribute()]
        public decimal DTSUIFENHE { get { return this._DTSUIFENHE; } set { this._DTSUIFENHE = value; } }
        private decimal _DTDANDONG = 0;
        /// <summary>
        /// 标准运价:丹东
        /// </summary>
        [ModelDBAttribute()]
        public decimal DTDANDONG { get { return this._DTDANDONG; } set { this._DTDANDONG = value; } }
        private decimal _DTPINGXIANG = 0;
        /// <summary>
        /// 标准运价:凭祥
        /// </summary>
        [ModelDBAttribute()]
        public decimal DTPINGXIANG { get { return this._DTPINGXIANG; } set { this._DTPINGXIANG = value; } }
        /// <summary>
        /// Seventh and last standard rate; another rate would follow this same field, property and
        /// ModelDBAttribute pattern.
        /// </summary>
        private decimal _DTHORGOS = 0;
        /// <summary>
        /// 标准运价:AVST-霍尔果斯
        /// </summary>
        [ModelDBAttribute()]
        public decimal DTHORGOS { get { return this._DTHORGOS; } set { this._DTHORGOS = value; } }
        #endregion
        private bool _ISOFTEN = false;
        /// <summary>
        /// As with DTALSHANKOU, the attribute binds to ISOFTEN and not to the doc comment after it;
        /// the same holds for WORKPOWER, REMARKS and ISCN below.
        /// </summary>
        [ModelDBAttribute()]
        /// <summary>
        /// 经承
        /// </summary>
        public bool ISOFTEN { get { return this._ISOFTEN; } set { this._ISOFTEN = value; } }
        /// <summary>
        /// Permission text, empty by default; nothing here ties its value to the ISOFTEN flag.
        /// </summary>
        private string _WORKPOWER = string.Empty;
        [ModelDBAttribute()]
        /// <summary>
        /// 经承权限
        /// </summary>
        public string WORKPOWER { get { return this._WORKPOWER; } set { this._WORKPOWER = value; } }
        private string _REMARKS = string.Empty;
        [ModelDBAttribute()]
        /// <summary>
        /// 备注
        /// </summary>
        public string REMARKS { get { return this._REMARKS; } set { this._REMARKS = value; } }
        /// <summary>
        /// Domestic-station flag, false by default; its setter does not touch PORTTYPE or
        /// PORTTYPEREF.
        /// </summary>
        private bool _ISCN = false;
        [ModelDBAttribute()]
        /// <summary>
        /// 是否CN国内站点
        /// </summary>
        public bool ISCN { get { return this._ISCN; } set { this._ISCN = value; } }

        /// <summary>
        /// Station kind defaults to "F", matching the default display name "国外" held in
        /// PORTTYPEREF.
        /// </summary>
        private string _PORTTYPE = "F";
        /// <summary>
        /// 站点类型
        /// </summary>
        [ModelDBAttribute()]
        public string PORTTYPE { get { return this._PORTTYPE; } set { this._PORTTYPE = value; } }
        /// <summary>
        /// Display name for PORTTYPE, with no ModelDBAttribute; the setters are plain, so changing
        /// PORTTYPE leaves this text as it was, and the two must be set together to stay matched.
        /// </summary>
        private string _PORTTYPEREF = "国外";
        /// <summary>
        /// 站点类型名称
        /// </summary>
        public string PORTTYPEREF { get { return this._PORTTYPEREF; } set { this._PORTTYPEREF = value; } }
        /// <summary>
        /// 关联的口岸站点
        /// </summary>
        [ModelDBAttribute()]
        public string BORDERPORTID { get { return this._BORDERPORTID; } set { this._BORDERPORTID = value; } }

        /// <summary>
        /// Border-station flag, false by default, kept beside BORDERPORTID, which links a station
        /// to its associated border station.
        /// </summary>
        private bool _ISBORDERPORT = false;
        /// <summary>
        /// 是否口岸站点
        /// </summary>
        [ModelDBAttribute()]
        public bool ISBORDERPORT { get { return this._ISBORDERPORT; } set { this._ISBORDERPORT = value; } }
        /// <summary>
        /// Backing field for BORDERPORTID, declared after the property that uses it; member order
        /// does not matter in C#, and this empty initializer runs before the constructor body.
        /// </summary>
        private string _BORDERPORTID = string.Empty;
        public RailWayPortModel()
        {
            // The field initializers, including the new GUID, have already run when this line sets
            // the inherited TableName.
            TableName = "code_railwayport";
        }
    }
}
