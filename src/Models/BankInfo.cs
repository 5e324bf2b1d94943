/*
 * Holds one bank-account record as plain get/set properties over private fields, with no
 * validation or derived values. It carries a code name, currency, bank name, account and remark,
 * plus who created and last modified the record and when.
 */
using System;

namespace CalbeRo.Models
{
    public class BankInfo
    {
        /// <summary>
        /// All string fields start as null, not as empty strings.
        /// </summary>
        private string _gid;
        private string _code_name;
        private string _currency;
        private string _bank_name;
        private string _account;
        private string _remark;
        private string _create_user;
        /// <summary>
        /// Both DateTime fields stay at DateTime.MinValue until a caller sets them.
        /// </summary>
        private DateTime _create_time;
        private string _modified_user;
        private DateTime _modified_time;

        /// <summary>
        /// Assigns nothing, so callers fill the record entirely through the setters.
        /// </summary>
        public BankInfo()
        {
        }

        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        public string CodeName
        {
            set { _code_name = value; }
            get { return _code_name; }
        }
        public string Currency
        {
            set { _currency = value; }
            get { return _currency; }
        }
        public string BankName
        {
            set { _bank_name = value; }
            get { return _bank_name; }
        }
        public string Account
        {
            set { _account = value; }
            get { return _account; }
        }
        public string Remark
        {
            set { _remark = value; }
            get { return _remark; }
        }
        public string CreateUser
        {
            set { _create_user = value; }
            get { return _create_user; }
        }
        public DateTime CreateTime
        {
            set { _create_time = value; }
            get { return _create_time; }
        }
        public string ModifiedUser
        {
            set { _modified_user = value; }
            get { return _modified_user; }
        }
        public DateTime ModifiedTime
        {
            set { _modified_time = value; }
            get { return _modified_time; }
        }
    }
}
