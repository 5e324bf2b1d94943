/*
 * Holds one client record as plain mutable data with no behaviour of its own: each public property
 * reads and writes exactly one private backing field, with no validation, conversion, trimming or
 * change notification. Whatever a caller assigns is what later reads return, and no property reads
 * or updates another. The empty constructor sets nothing, so until callers assign values every
 * string is null, every flag false, every number zero and the timestamp DateTime.MinValue.
 * Consumers of a fresh or partly filled instance must handle those defaults themselves.
 */
using System;

namespace CalbeRo.Models
{
    public class CRMClientEntity
    {
        #region 变量

        /// <summary>
        /// Backing fields map one-to-one onto the properties below. The property names do not
        /// always match the field names, for example _tel_num backs TelNumber and
        /// _custom_attribute1 backs CustomAttributes1, so search by field when tracing a value.
        /// </summary>
        private string _gid;
        private string _code_name;
        private string _short_name;
        private string _name;
        private string _description;
        /// <summary>
        /// An int with no range check, so any value, negative ones included, is kept as assigned; a
        /// new instance reports 0.
        /// </summary>
        private int _status;
        private string _address;
        private string _email;
        private string _web_url;
        private string _tel_num;
        private string _fax;
        private string _chief;
        private string _sale;
        private string _op;
        /// <summary>
        /// The role flags are independent booleans: nothing stops several being true at once, for
        /// example a client that is both IsShipper and IsConsignee, and nothing requires at least
        /// one to be set.
        /// </summary>
        private bool _is_carrier;
        private bool _is_booking;
        private bool _is_yard;
        private bool _is_truck;
        private bool _is_controller;
        private bool _is_custom;
        private bool _is_agent;
        private bool _is_airlines;
        private bool _is_shipper;
        private bool _is_consignee;
        private bool _is_notify_party;
        private bool _is_warehouse;
        private string _country;
        private string _province;
        private string _city;
        private string _corpid;
        private string _blcontent;
        private string _en_full_name;
        private string _doc;
        private bool _is_agent_cn;
        private bool _is_express;
        private bool _is_stop;
        /// <summary>
        /// Billing, bank, account and number fields are strings, so leading zeros, spaces and
        /// separators survive exactly as entered; nothing here checks their format or length.
        /// </summary>
        private string _bill_rises1;
        private string _bill_rises2;
        private string _usd_bill_rises;
        private string _rmb_bill_rises;
        private string _rmb_bank;
        private string _rmb_account;
        private string _rmb_online_no;
        private string _usd_bank;
        private string _usd_account;
        private string _usd_online_no;
        private string _custom_attribute1;
        private string _custom_attribute2;
        private string _FARCODE;
        private string _FAPCODE;
        /// <summary>
        /// Three separate decimal limits with no link between them: setting USDMaxAmountCredit to
        /// 100 and RMBMaxAmountCredit to 200 leaves MaxAmountCredit at 0 until it is set itself.
        /// </summary>
        private decimal _usd_max_amount_credit;
        private decimal _rmb_max_amount_credit;
        private decimal _max_amount_credit;
        private string _stl_name;
        private string _op_name;
        /// <summary>
        /// A value type, so it can never be null; an unset instance reads DateTime.MinValue, which
        /// callers must tell apart from a real time.
        /// </summary>
        private DateTime _op_time;
        private string _remark;
        /// <summary>
        /// Defaults to 0 like the other decimals. No property here multiplies or divides by it, so
        /// a zero rate causes no error inside this class.
        /// </summary>
        private decimal _usd_exchange_rate;
        /// <summary>
        /// These date-like values are strings rather than DateTime, so no parsing or format check
        /// happens on assignment and an empty or malformed text is stored as given.
        /// </summary>
        private string _stl_date;
        private string _stl_first_half_date;
        private string _stl_middle_date;
        private string _stl_date_pj;
        private string _level;
        private string _login_name;
        /// <summary>
        /// Held as the same plain string the caller assigns and returned unchanged by
        /// LoginPassWord.
        /// </summary>
        private string _login_password;

        #endregion

        /// <summary>
        /// Intentionally empty; there is no constructor that takes values, so callers fill the
        /// record through the property setters.
        /// </summary>
        public CRMClientEntity()
        {
        }

        #region 属性

        /// <summary>
        /// A string rather than a Guid, so no format is enforced and an unset record reads null,
        /// not an empty identifier.
        /// </summary>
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
        public string ShortName
        {
            set { _short_name = value; }
            get { return _short_name; }
        }
        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }
        public string Description
        {
            set { _description = value; }
            get { return _description; }
        }
        /// <summary>
        /// Passes the int straight through; meanings of particular status numbers are not defined
        /// in this class.
        /// </summary>
        public int Status
        {
            set { _status = value; }
            get { return _status; }
        }
        public string Address
        {
            set { _address = value; }
            get { return _address; }
        }
        public string Email
        {
            set { _email = value; }
            get { return _email; }
        }
        public string WebUrl
        {
            set { _web_url = value; }
            get { return _web_url; }
        }
        public string TelNumber
        {
            set { _tel_num = value; }
            get { return _tel_num; }
        }
        public string Fax
        {
            set { _fax = value; }
            get { return _fax; }
        }
        public string Chief
        {
            set { _chief = value; }
            get { return _chief; }
        }
        public string Sale
        {
            set { _sale = value; }
            get { return _sale; }
        }
        public string OP
        {
            set { _op = value; }
            get { return _op; }
        }
        /// <summary>
        /// Each flag getter returns only its own field; there is no combined role value or mask
        /// derived from the set of flags.
        /// </summary>
        public bool IsCarrier
        {
            set { _is_carrier = value; }
            get { return _is_carrier; }
        }
        public bool IsBooking
        {
            set { _is_booking = value; }
            get { return _is_booking; }
        }
        public bool IsYard
        {
            set { _is_yard = value; }
            get { return _is_yard; }
        }
        public bool IsTruck
        {
            set { _is_truck = value; }
            get { return _is_truck; }
        }
        public bool IsController
        {
            set { _is_controller = value; }
            get { return _is_controller; }
        }
        public bool IsCustom
        {
            set { _is_custom = value; }
            get { return _is_custom; }
        }
        public bool IsAgent
        {
            set { _is_agent = value; }
            get { return _is_agent; }
        }
        public bool IsAirLines
        {
            set { _is_airlines = value; }
            get { return _is_airlines; }
        }
        public bool IsShipper
        {
            set { _is_shipper = value; }
            get { return _is_shipper; }
        }
        public bool IsConsignee
        {
            set { _is_consignee = value; }
            get { return _is_consignee; }
        }
        public bool IsNotifyParty
        {
            set { _is_notify_party = value; }
            get { return _is_notify_party; }
        }
        public bool IsWarehouse
        {
            set { _is_warehouse = value; }
            get { return _is_warehouse; }
        }
        public string Country
        {
            set { _country = value; }
            get { return _country; }
        }
        public string Province
        {
            set { _province = value; }
            get { return _province; }
        }
        public string City
        {
            set { _city = value; }
            get { return _city; }
        }
        public string CORPID
        {
            set { _corpid = value; }
            get { return _corpid; }
        }
        public string Blcontent
        {
            set { _blcontent = value; }
            get { return _blcontent; }
        }
        public string EnFullName
        {
            set { _en_full_name = value; }
            get { return _en_full_name; }
        }
        public string Doc
        {
            set { _doc = value; }
            get { return _doc; }
        }
        /// <summary>
        /// Stored apart from IsAgent, so setting one never changes the other; both, either or
        /// neither may be true.
        /// </summary>
        public bool IsAgentCN
        {
            set { _is_agent_cn = value; }
            get { return _is_agent_cn; }
        }
        public bool IsExpress
        {
            set { _is_express = value; }
            get { return _is_express; }
        }
        /// <summary>
        /// Like the other flags, defaults to false on a new instance and has no effect on any other
        /// property here.
        /// </summary>
        public bool IsStop
        {
            set { _is_stop = value; }
            get { return _is_stop; }
        }
        /// <summary>
        /// Two numbered values plus the USD and RMB variants below are four independent strings;
        /// none is filled in from another.
        /// </summary>
        public string BillRises1
        {
            set { _bill_rises1 = value; }
            get { return _bill_rises1; }
        }
        public string BillRises2
        {
            set { _bill_rises2 = value; }
            get { return _bill_rises2; }
        }
        public string USDBillRises
        {
            set { _usd_bill_rises = value; }
            get { return _usd_bill_rises; }
        }
        public string RMBBillRises
        {
            set { _rmb_bill_rises = value; }
            get { return _rmb_bill_rises; }
        }
        /// <summary>
        /// The RMB and USD groups of bank, account and number have the same shape but share no
        /// storage, so each group must be set on its own.
        /// </summary>
        public string RMBBank
        {
            set { _rmb_bank = value; }
            get { return _rmb_bank; }
        }
        public string RMBAccount
        {
            set { _rmb_account = value; }
            get { return _rmb_account; }
        }
        public string RMBOnLineNO
        {
            set { _rmb_online_no = value; }
            get { return _rmb_online_no; }
        }
        public string USDBank
        {
            set { _usd_bank = value; }
            get { return _usd_bank; }
        }
        public string USDAccount
        {
            set { _usd_account = value; }
            get { return _usd_account; }
        }
        public string USDOnLineNO
        {
            set { _usd_online_no = value; }
            get { return _usd_online_no; }
        }
        public string CustomAttributes1
        {
            set { _custom_attribute1 = value; }
            get { return _custom_attribute1; }
        }
        public string CustomAttributes2
        {
            set { _custom_attribute2 = value; }
            get { return _custom_attribute2; }
        }
        /// <summary>
        /// FARCODE and FAPCODE keep the upper-case names of their backing fields and are plain
        /// string pass-throughs.
        /// </summary>
        public string FARCODE
        {
            set { _FARCODE = value; }
            get { return _FARCODE; }
        }
        public string FAPCODE
        {
            set { _FAPCODE = value; }
            get { return _FAPCODE; }
        }
        public decimal USDMaxAmountCredit
        {
            set { _usd_max_amount_credit = value; }
            get { return _usd_max_amount_credit; }
        }
        public decimal RMBMaxAmountCredit
        {
            set { _rmb_max_amount_credit = value; }
            get { return _rmb_max_amount_credit; }
        }
        /// <summary>
        /// Not computed from the USD and RMB limits above; it holds only what is assigned to it
        /// directly.
        /// </summary>
        public decimal MaxAmountCredit
        {
            set { _max_amount_credit = value; }
            get { return _max_amount_credit; }
        }
        public string StlName
        {
            set { _stl_name = value; }
            get { return _stl_name; }
        }
        public string OpName
        {
            set { _op_name = value; }
            get { return _op_name; }
        }
        /// <summary>
        /// The assigned DateTime is stored with its Kind and value untouched; no conversion to
        /// local or universal time happens here.
        /// </summary>
        public DateTime OpTime
        {
            set { _op_time = value; }
            get { return _op_time; }
        }
        public string Remark
        {
            set { _remark = value; }
            get { return _remark; }
        }
        /// <summary>
        /// Stored as given and not used to convert USDMaxAmountCredit or any other amount within
        /// this class.
        /// </summary>
        public decimal USDExchangeRate
        {
            set { _usd_exchange_rate = value; }
            get { return _usd_exchange_rate; }
        }
        /// <summary>
        /// Four separate text values; StlFirstHalfDate and StlMiddleDate are not derived from
        /// StlDate or checked against it.
        /// </summary>
        public string StlDate
        {
            set { _stl_date = value; }
            get { return _stl_date; }
        }
        public string StlFirstHalfDate
        {
            set { _stl_first_half_date = value; }
            get { return _stl_first_half_date; }
        }
        public string StlMiddleDate
        {
            set { _stl_middle_date = value; }
            get { return _stl_middle_date; }
        }
        public string StlDatePJ
        {
            set { _stl_date_pj = value; }
            get { return _stl_date_pj; }
        }
        /// <summary>
        /// A string, so no ordering or allowed set of levels is enforced.
        /// </summary>
        public string Level
        {
            set { _level = value; }
            get { return _level; }
        }
        public string LoginName
        {
            set { _login_name = value; }
            get { return _login_name; }
        }
        /// <summary>
        /// The getter returns the exact string last assigned, and a new instance returns null.
        /// </summary>
        public string LoginPassWord
        {
            set { _login_password = value; }
            get { return _login_password; }
        }
        #endregion
    }
}
