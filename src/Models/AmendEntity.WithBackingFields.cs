/*
 * Holds one amendment record for a fee as a plain mutable object. Each property reads and writes
 * its own private field with no checks, so any value is stored as given, including null strings
 * and default dates.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 修改更改记录
    /// </summary>
    public class AmendEntity
    {
        private string _gid;
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        private string _bsno;
        /// <summary>
        /// 业务编号
        /// </summary>
        public string BSNO
        {
            get { return _bsno; }
            set { _bsno = value; }
        }

        /// <summary>
        /// Stored as a plain string; the setter does not check that any other record has this ID.
        /// </summary>
        private string _parent_id;
        //父费用编号
        public string ParentID
        {
            get { return _parent_id; }
            set { _parent_id = value; }
        }

        /// <summary>
        /// Nothing restricts the value to the codes listed below; any int is stored, and a record
        /// that was never set reads 0.
        /// </summary>
        private int _fee_status;
        /// <summary>
        /// 费用更改状态，0正常1修改2删除3添加
        /// </summary>
        public int FeeStatus
        {
            get { return _fee_status; }
            set { _fee_status = value; }
        }

        /// <summary>
        /// DateTime is a value type, so an unset date reads as DateTime.MinValue rather than null,
        /// and the same holds for CreateTime.
        /// </summary>
        private DateTime _acc_date;
        /// <summary>
        /// 记帐日期
        /// </summary>
        public DateTime ACCDate
        {
            get { return _acc_date; }
            set { _acc_date = value; }
        }
        private string _create_user;

        public string CreateUser
        {
            get { return _create_user; }
            set { _create_user = value; }
        }
        private DateTime _create_time;

        public DateTime CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }
        private string _reason;

        public string Reason
        {
            get { return _reason; }
            set { _reason = value; }
        }
        private string _remarks;

        public string Remarks
        {
            get { return _remarks; }
            set { _remarks = value; }
        }
    }
}
