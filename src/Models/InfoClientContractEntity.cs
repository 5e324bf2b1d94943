/*
 * Holds one client contract record: the linked client, contract number, signing, start and cancel
 * dates, the signing department's chief, a remark, company and department, and who created and
 * last changed it and when. Each property reads and writes its own private field, with no checks
 * and no side effects. A new instance already has a GID, and its strings are empty rather than
 * null.
 */
using System;

namespace CalbeRo.Models
{
    public class InfoClientContractEntity
    {
        /// <summary>
        /// Each instance gets its own GUID string, so a record built from scratch already has a
        /// distinct key. Set GID explicitly when loading an existing row, or this random value
        /// stays.
        /// </summary>
        private string _gid = System.Guid.NewGuid().ToString();
        /// <summary>
        /// String fields start as empty strings, so callers can Trim or compare them before any
        /// setter runs; only an explicit null assignment makes them null.
        /// </summary>
        private string _linkid = "";
        private string _contractno = "";
        /// <summary>
        /// The DateTime fields are not initialised, so they stay at DateTime.MinValue until
        /// assigned; a reader cannot tell an unset date from that value.
        /// </summary>
        private System.DateTime _signingdate;
        private System.DateTime _startdate;
        private System.DateTime _canceldate;
        private string _chief = "";
        private string _remark = "";
        private string _corpid = "";
        private string _deptgid = "";
        private string _createuser = "";
        private System.DateTime _createtime;
        private string _modifieduser = "";
        private System.DateTime _modifiedtime; 
        /// <summary>
        /// gid
        /// </summary>		
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        /// <summary>
        /// 客户ID
        /// </summary>		
        public string LINKID
        {
            get { return _linkid; }
            set { _linkid = value; }
        }
        /// <summary>
        /// 合同编号
        /// </summary>		
        public string CONTRACTNO
        {
            get { return _contractno; }
            set { _contractno = value; }
        }
        /// <summary>
        /// 签订日期
        /// </summary>		
        public System.DateTime SIGNINGDATE
        {
            get { return _signingdate; }
            set { _signingdate = value; }
        }
        /// <summary>
        /// 生效日期
        /// </summary>		
        public System.DateTime STARTDATE
        {
            get { return _startdate; }
            set { _startdate = value; }
        }
        /// <summary>
        /// 有效期
        /// </summary>		
        public System.DateTime CANCELDATE
        {
            get { return _canceldate; }
            set { _canceldate = value; }
        }
        /// <summary>
        /// 签订部门负责人
        /// </summary>		
        public string CHIEF
        {
            get { return _chief; }
            set { _chief = value; }
        }
        /// <summary>
        /// 特殊说明
        /// </summary>		
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
        /// 公司
        /// </summary>		
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }
        /// <summary>
        /// 部门
        /// </summary>		
        public string DEPTGID
        {
            get { return _deptgid; }
            set { _deptgid = value; }
        }
        /// <summary>
        /// 创建人
        /// </summary>		
        public string CREATEUSER
        {
            get { return _createuser; }
            set { _createuser = value; }
        }
        /// <summary>
        /// 创建时间
        /// </summary>		
        public System.DateTime CREATETIME
        {
            get { return _createtime; }
            set { _createtime = value; }
        }
        /// <summary>
        /// 修改人
        /// </summary>		
        public string MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }
        /// <summary>
        /// 修改时间
        /// </summary>		
        public System.DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }
    }
}
