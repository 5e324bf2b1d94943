/*
 * Represents a department record (number, name, two manager fields, remark, finance software code,
 * creator, modifier and their times), with the inherited TableName set to sys_dept by the
 * constructor. It derives from ModelObjectBillHead and returns GID as its bill-number field name,
 * so the key and the bill number are the same value. Every string starts empty, including the key,
 * which is not generated here, and both timestamps are read from the clock when the object is
 * built.
 */
using System;
using System.Security.Cryptography;
using HcUtility.Core;
using Newtonsoft.Json;


namespace CalbeRo.MvcShipping.Models.MsCompanysDept
{
    /// <summary>
    /// 实体类
    /// 
    /// </summary>
    [JsonObject]
    public class MsCompanysDept : ModelObjectBillHead
    {
        /// <summary>
        /// Empty by default rather than a new GUID, unlike CodeAirPort or MsCwAccitemsGl, so two
        /// new departments cannot be told apart by GID until one is assigned.
        /// </summary>
        private string _gid = "";
        [ModelDB(MDBType=ModelDBOprationType.InsertUpdateSelect ,IsPrimary=true)]
        public string GID
        {
            get { return this._gid; }
            set { this._gid = value; }
        }

        private string _linkid = "";
        [ModelDB]
        public string LINKID
        {
            get { return this._linkid; }
            set { this._linkid = value; }
        }

        private string _deptno = "";
        [ModelDB]
        public string DEPTNO
        {
            get { return this._deptno; }
            set { this._deptno = value; }
        }

        private string _deptname = "";
        [ModelDB]
        public string DEPTNAME
        {
            get { return this._deptname; }
            set { this._deptname = value; }
        }

        private string _manage1 = "";
        [ModelDB]
        public string MANAGE1
        {
            get { return this._manage1; }
            set { this._manage1 = value; }
        }

        private string _manage2 = "";
        [ModelDB]
        public string MANAGE2
        {
            get { return this._manage2; }
            set { this._manage2 = value; }
        }

        private string _remark = "";
        [ModelDB] 
        public string REMARK
        {
            get { return this._remark; }
            set { this._remark = value; }
        }

        private string _createuser = "";
        [ModelDB]
        public string CREATEUSER
        {
            get { return this._createuser; }
            set { this._createuser = value; }
        }

        /// <summary>
        /// CREATETIME and MODIFIEDTIME each call DateTime.Now in their own field initializer, so on
        /// a new object they are close but can differ by a few ticks; this class never refreshes
        /// either one afterward.
        /// </summary>
        private DateTime _createtime = System.DateTime.Now;
        [ModelDB]
        public DateTime CREATETIME
        {
            get { return this._createtime; }
            set { this._createtime = value; }
        }

        private string _modifieduser = "";
        [ModelDB]
        public string MODIFIEDUSER
        {
            get { return this._modifieduser; }
            set { this._modifieduser = value; }
        }

        private DateTime _modifiedtime = System.DateTime.Now;
        [ModelDB]
        public DateTime MODIFIEDTIME
        {
            get { return this._modifiedtime; }
            set { this._modifiedtime = value; }
        }

        private string _financesoftcode = "";
        [ModelDB]
        public string FINANCESOFTCODE
        {
            get { return this._financesoftcode; }
            set { this._financesoftcode = value; }
        }


        #region 继承类
        /// <summary>
        /// 实例化时设置表名
        /// </summary>
        public MsCompanysDept()
        {
            // Sets the inherited TableName to sys_dept for every instance.
            this.TableName = "sys_dept";
        }

        /// <summary> 
        /// 获取单据单号字段名称
        /// </summary>
        public override string GetBillNoFieldName()
        {
            // Returning GID means the base class's bill-number field is the same property flagged
            // IsPrimary.
            return "GID";
        }
        #endregion

    }
}
