/*
 * Holds one month-end closing record for the ct_carry_over table as plain settable properties,
 * with GID given to the inherited bill-head type as the bill number field. Every setter only
 * stores its value, so related fields such as ACCDAY and YEAR, MONTH and DAY are not kept
 * consistent here. Under Newtonsoft.Json's default opt-out rules for [JsonObject], every public
 * property is serialized, including MODIFIEDUSERNAME, which has no ModelDBAttribute.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsCtCarryOver
{
    /// <summary>
    /// 月结
    /// </summary>
    [JsonObject]
    public class MsCtCarryOver : ModelObjectBillHead
    {
        #region 接口

        /// <summary>
        /// Defaults to an empty string, and the setter stores whatever it is given without any
        /// check.
        /// </summary>
        private string _gid = "";
        /// <summary>
        /// 月结主键
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.PrimaryField, IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set
            {
                _gid = value;
            }
        }

        private string _startgid = "";
        /// <summary>
        /// 月初主键
        /// </summary>
        [ModelDBAttribute]
        public string STARTGID
        {
            get { return _startgid; }
            set { _startgid = value; }
        }

        /// <summary>
        /// Set from DateTime.Now when the instance is built, so a record whose ACCDAY is never
        /// assigned keeps its construction moment; one built at 10:05 reports 10:05 of that day.
        /// </summary>
        private DateTime _accday = DateTime.Now;
        /// <summary>
        /// 月结日期
        /// </summary>
        [ModelDBAttribute]
        public DateTime ACCDAY
        {
            get { return _accday; }
            set { _accday = value; }
        }

        /// <summary>
        /// YEAR, MONTH and DAY are text kept apart from ACCDAY and ACCDATE, and no setter derives
        /// one from another, so changing ACCDAY leaves these three as they were.
        /// </summary>
        private string _year = "";
        /// <summary>
        /// 年
        /// </summary>
        [ModelDBAttribute]
        public string YEAR
        {
            get { return _year; }
            set { _year = value; }
        }

        private string _month = "";
        /// <summary>
        /// 月
        /// </summary>
        [ModelDBAttribute]
        public string MONTH
        {
            get { return _month; }
            set { _month = value; }
        }

        private string _day = "";
        /// <summary>
        /// 日
        /// </summary>
        [ModelDBAttribute]
        public string DAY
        {
            get { return _day; }
            set { _day = value; }
        }

        private bool _iscarry = false;
        /// <summary>
        /// 月初标识
        /// </summary>
        [ModelDBAttribute]
        public bool ISCARRY
        {
            get { return _iscarry; }
            set { _iscarry = value; }
        }

        private string _accdate = "";
        /// <summary>
        /// 结账月份
        /// </summary>
        [ModelDBAttribute]
        public string ACCDATE
        {
            get { return _accdate; }
            set { _accdate = value; }
        }

        private string _corpid = "";
        /// <summary>
        /// 公司
        /// </summary>
        [ModelDBAttribute]
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }

        private string _modifieduser = "";
        /// <summary>
        /// 操作人
        /// </summary>
        [ModelDBAttribute]
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }

        private DateTime _modifiedtime = DateTime.Now;
        /// <summary>
        /// 操作时间
        /// </summary>
        [ModelDBAttribute]
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }

        private bool _isreturn = false;
        /// <summary>
        /// 反结账标识
        /// </summary>
        [ModelDBAttribute]
        public bool ISRETURN
        {
            get { return _isreturn; }
            set { _isreturn = value; }
        }

        /// <summary>
        /// Has no ModelDBAttribute, so it is outside the set of properties marked for the table
        /// mapping, though it is still public and serialized.
        /// </summary>
        private string _MODIFIEDUSERNAME = "";
        public string MODIFIEDUSERNAME
        {
            get { return _MODIFIEDUSERNAME; }
            set { _MODIFIEDUSERNAME = value; }
        }
        #endregion;

        /// <summary>
        /// Field initializers have already run when this body executes, and it only points the
        /// inherited TableName at ct_carry_over.
        /// </summary>
        public MsCtCarryOver()
        {
            TableName = "ct_carry_over";
        }

        /// <summary>
        /// Returns the name of the GID property, so the primary key also serves as the bill number
        /// field.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }

    }
}
