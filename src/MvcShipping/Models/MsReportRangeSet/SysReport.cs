/*
 * Describes one report scheme row for the sys_report table. Each property wraps a private field,
 * and ModelDB marks GID (as primary key), RPTNAME, RPTPROP and COMPANYID, while ISUSE and
 * ISDEFAULT lack it.
 */
using System;
using System.Linq;
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsReportRangeSet
{
    /// <summary>
    /// 报表方案信息实体
    /// </summary>
    [JsonObject]
    public class SysReport : ModelObjectBillBody
    {
        /// <summary>
        /// 报表方案信息实体构造
        /// </summary>
        public SysReport()
        {
            this.TableName = "sys_report";
        }
        /// <summary>
        /// Each new instance gets a fresh GUID string, so it has a key before anything is assigned;
        /// the setter can replace it.
        /// </summary>
        private string _GID = System.Guid.NewGuid().ToString();
        /// <summary>
        /// GID  
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.All, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        private string _RPTNAME;
        [ModelDB]
        public string RPTNAME
        {
            get { return _RPTNAME; }
            set { _RPTNAME = value; }
        }
        private string _RPTPROP;
        [ModelDB]
        public string RPTPROP
        {
            get { return _RPTPROP; }
            set { _RPTPROP = value; }
        }
        private string _ISUSE;
        public string ISUSE
        {
            get { return _ISUSE; }
            set { _ISUSE = value; }
        }

        /// <summary>
        /// Starts as "0" unless set, whereas ISUSE has no initializer and stays null.
        /// </summary>
        private string _ISDEFAULT = "0";
        public string ISDEFAULT
        {
            get { return _ISDEFAULT; }
            set { _ISDEFAULT = value; }
        }
        private string _COMPANYID;
        [ModelDB]
        public string COMPANYID
        {
            get { return _COMPANYID; }
            set { _COMPANYID = value; }
        }

        /// <summary>
        /// 获取单号字段名
        /// </summary>
        /// <returns></returns>
        public override string GetBillNoFieldName()
        {
            // The bill number field is the same GID column used as primary key.
            return "GID";
        }
    }
}
