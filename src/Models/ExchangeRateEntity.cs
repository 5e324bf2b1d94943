/*
 * Holds one exchange rate row as plain properties: currency, rate, type, validity period, company,
 * and create, modify and delete stamps. Each property only reads or writes its own field, and
 * nothing is validated.
 */
using System;

namespace CalbeRo.Models
{
    public class ExchangeRateEntity
    {
        private string _gid;
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }

        private string _currency_id;
        public string CurrencyID
        {
            set { _currency_id = value; }
            get { return _currency_id; }
        }

        /// <summary>
        /// Zero until set; no check keeps the rate positive.
        /// </summary>
        private decimal _value;
        public decimal Value
        {
            set { _value = value; }
            get { return _value; }
        }

        private string _type;
        public string Type
        {
            set { _type = value; }
            get { return _type; }
        }

        /// <summary>
        /// StartTime and EndTime are independent; nothing ensures the start comes first or that
        /// either is set, and an unset one is DateTime.MinValue.
        /// </summary>
        private DateTime _start_time;
        public DateTime StartTime
        {
            set { _start_time = value; }
            get { return _start_time; }
        }

        private DateTime _end_time;
        public DateTime EndTime
        {
            set { _end_time = value; }
            get { return _end_time; }
        }

        /// <summary>
        /// Exposed as CreateUserID though the field is _createuser; ModifiedUserID follows the same
        /// pattern.
        /// </summary>
        private string _createuser;
        public string CreateUserID
        {
            set { _createuser = value; }
            get { return _createuser; }
        }

        private DateTime _create_time;
        public DateTime CreateTime
        {
            set { _create_time = value; }
            get { return _create_time; }
        }

        private string _modifieduser;
        public string ModifiedUserID
        {
            set { _modifieduser = value; }
            get { return _modifieduser; }
        }

        private DateTime _modified_time;
        public DateTime ModifiedTime
        {
            set { _modified_time = value; }
            get { return _modified_time; }
        }

        /// <summary>
        /// CompanyID is a plain string with no link kept to another record.
        /// </summary>
        private string _company_id;
        public string CompanyID
        {
            set { _company_id = value; }
            get { return _company_id; }
        }

        /// <summary>
        /// Setting IsDelete does not fill DeleteUser or DeleteTime; callers set all three.
        /// </summary>
        private bool _is_delete;
        public bool IsDelete
        {
            set { _is_delete = value; }
            get { return _is_delete; }
        }

        private string _delete_user;
        public string DeleteUser
        {
            set { _delete_user = value; }
            get { return _delete_user; }
        }

        private DateTime _delete_time;
        public DateTime DeleteTime
        {
            set { _delete_time = value; }
            get { return _delete_time; }
        }
    }
}
