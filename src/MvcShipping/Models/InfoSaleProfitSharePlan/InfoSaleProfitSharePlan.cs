/*
 * Models a plan header stored in info_sale_profitShare, alongside the detail and deduction models
 * that carry a PLANID. GID is the equality-matched primary key, and PLANNAME, ISSTOPMONTH, POORDAY
 * and REMARKS are plain mapped columns. COMPANYID, CREATEUSER and CREATETIME use the Add operation
 * type instead of the plain attribute.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.InfoSaleProfitSharePlan
{
    /// <summary>
    /// 提成方案设置
    /// </summary>
    [JsonObject]
    public class InfoSaleProfitSharePlan : ModelObjectBillHead
    {
        /// <summary>
        /// 提成方案设置
        /// </summary>
        public InfoSaleProfitSharePlan()
        {
            TableName = "info_sale_profitShare";
        }
        /// <summary>
        /// GID
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.EqualsAnd, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        /// <summary>
        /// PLANNAME
        /// </summary>
        [ModelDB]
        public string PLANNAME
        {
            get { return _PLANNAME; }
            set { _PLANNAME = value; }
        }
        /// <summary>
        /// ISSTOPMONTH
        /// </summary>
        [ModelDB]
        public int ISSTOPMONTH
        {
            // ISSTOPMONTH is an int rather than a bool and defaults to 0, so it is read and
            // written as a number.
            get { return _ISSTOPMONTH; }
            set { _ISSTOPMONTH = value; }
        }
        /// <summary>
        /// POORDAY
        /// </summary>
        [ModelDB]
        public int POORDAY
        {
            get { return _POORDAY; }
            set { _POORDAY = value; }
        }
        /// <summary>
        /// REMARKS
        /// </summary>
        [ModelDB]
        public string REMARKS
        {
            get { return _REMARKS; }
            set { _REMARKS = value; }
        }
        /// <summary>
        /// COMPANYID
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Add)]
        public string COMPANYID
        {
            // This property and the two after it are the only ones typed ModelDBOprationType.Add.
            // They are therefore treated by that operation type, not by the plain one on the
            // columns above.
            get { return _COMPANYID; }
            set { _COMPANYID = value; }
        }
        
        /// <summary>
        /// CREATEUSER
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Add)]
        public string CREATEUSER
        {
            get { return _CREATEUSER; }
            set { _CREATEUSER = value; }
        }
        /// <summary>
        /// CREATETIME
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Add)]
        public DateTime CREATETIME
        {
            get { return _CREATETIME; }
            set { _CREATETIME = value; }
        }
        private string _GID = Guid.NewGuid().ToString();
        private string _PLANNAME="";
        private int _ISSTOPMONTH=0;
        private int _POORDAY=0;
        private string _REMARKS="";
        private string _COMPANYID = string.Empty;
        /// <summary>
        /// _CREATEUSER has no initializer and starts null, while COMPANYID starts empty. A new plan
        /// therefore serializes CREATEUSER as null until a caller sets it.
        /// </summary>
        private string _CREATEUSER;
        /// <summary>
        /// CREATETIME takes the local clock when the object is built. A plan deserialized from JSON
        /// keeps that value unless the JSON supplies its own.
        /// </summary>
        private DateTime _CREATETIME = DateTime.Now;

    }
}
