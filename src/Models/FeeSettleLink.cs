/*
 * Holds one row that links a settlement record to a related item, using plain get/set properties
 * over private fields with no validation, so any value, including null, is stored as given.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 资金账户账单与关联表的实体
    /// </summary>
    public class FeeSettleLink
    {
        private string _gid;
        /// <summary>
        /// 主键 GID
        /// </summary>
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        /// <summary>
        /// Defaults to 0 until it is set, and nothing here limits which integers are allowed.
        /// </summary>
        private int _type;
        /// <summary>
        /// 类型
        /// </summary>
        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Stores the settlement record's GID as a plain string, with no format check.
        /// </summary>
        private string _settle_id;
        /// <summary>
        /// 结算记录GID
        /// </summary>
        public string SettleID
        {
            get { return _settle_id; }
            set { _settle_id = value; }
        }

        private string _relation_sub_id;
        /// <summary>
        /// sub_id, 视 type 的不同而对应不同类型的 GUID
        /// </summary>
        public string RelationSubID
        {
            get { return _relation_sub_id; }
            set { _relation_sub_id = value; }
        }

        private string _create_user;
        /// <summary>
        /// 操作用户
        /// </summary>
        public string CreateUser
        {
            get { return _create_user; }
            set { _create_user = value; }
        }

        /// <summary>
        /// DateTime is a value type, so an unset CreateTime reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        private DateTime _create_time;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }
    } 
}
