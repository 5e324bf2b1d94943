/*
 * Stores bill-number settings for one row of tSysBillType, following its field comments: an
 * overall length, prefix switches and length, a date switch and format, a serial length and the
 * current maximum serial. GID gets a new GUID per instance and is the property marked primary with
 * Insert as its operation type. The class only holds these settings; it builds no numbers and
 * checks none of the lengths against one another.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.SysBillType
{
    [JsonObject]
    public class BillType : ModelObjectBillHead
    {
        /// <summary>
        /// A new GUID string is made for each instance, so a fresh object always has a key that
        /// differs from other new objects.
        /// </summary>
        private string _GID = Guid.NewGuid().ToString();
        private string _BillCode = "";
        private string _BillName = string.Empty;
        private string _BillGrp = string.Empty;
        /// <summary>
        /// 是否使用规则
        /// </summary>
        private string _IsRule = string.Empty;
        /// <summary>
        /// NoLength defaults to 18, PrefixLen to 4 and SerialLen to 6. The class does not check
        /// that a prefix plus a serial, 4 + 6 = 10 by default, fits within 18, nor does it check
        /// any other combination.
        /// </summary>
        private int _NoLength = 18;
        //前缀码是否启用
        private string _IsPrefix = string.Empty;
        //前缀码编码长度
        private int _PrefixLen = 4;
        //前缀码
        private string _PrefixNo = string.Empty;
        //日期
        private string _IsDate = string.Empty;
        /// <summary>
        /// DateFmt is kept as text, with no check that it is a valid date format string.
        /// </summary>
        private string _DateFmt = string.Empty;

        //序列编号的长度
        private int _SerialLen = 6;

        /// <summary>
        /// YearNo, MonthNo and DayNo are strings that start empty, and nothing here fills them from
        /// the current date.
        /// </summary>
        private string _YearNo = string.Empty;
        private string _MonthNo = string.Empty;
        private string _DayNo = string.Empty;
        //当前号码序号最大值
        private int _MaxSerial = 1;
        //单据主表
        private string _BillHeadTbl = string.Empty;
        //是否组织前缀
        private string _IsOrgPrefix = string.Empty;
        //是否人员前缀
        private string _IsEmpPrefix = string.Empty;

        public BillType()
        {
            // The table name is set once in the constructor and not changed elsewhere in the
            // class.
            this.TableName = "tSysBillType";
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.Insert, IsPrimary = true)]
        public string GID {
            get { return _GID; }
            set { _GID = value;} }
        [ModelDBAttribute]
        public string BillCode
        {
            get { return _BillCode; }
            set { _BillCode = value; }
        }
        [ModelDBAttribute]
        public string BillName {
            get { return _BillName; }
            set { _BillName = value; } }
        [ModelDBAttribute]
        public string BillGrp
        {
            get { return _BillGrp; }
            set { _BillGrp = value; }
        }
        [ModelDBAttribute]
        public string IsRule {
            get { return _IsRule; } 
            set { _IsRule = value; } }
        [ModelDBAttribute]
        public int NoLength {
            get { return _NoLength; }
            set { _NoLength = value; }
        }
         [ModelDBAttribute]
        public int SerialLen
        {
            get { return _SerialLen; }
            set { _SerialLen = value; }
        }
        [ModelDBAttribute]
        public string IsPrefix {
            get { return _IsPrefix; }
            set { _IsPrefix = value; } }
        [ModelDBAttribute]
        public int PrefixLen
        {
            get { return _PrefixLen; }
            set { _PrefixLen = value; }  
        }
        [ModelDBAttribute]
        public string PrefixNo
        {
            get { return _PrefixNo; }
            set { _PrefixNo = value; }
        }
        [ModelDBAttribute]
        public string IsDate
        {
            get { return _IsDate; }
            set { _IsDate = value; }
        }
        [ModelDBAttribute]
        public string DateFmt
        {
            get { return _DateFmt; }
            set { _DateFmt = value; }
        }
        [ModelDBAttribute]
        public string YearNo
        {
            get { return _YearNo; }
            set { _YearNo = value; }
        }
        [ModelDBAttribute]
        public string MonthNo
        {
            get { return _MonthNo; }
            set { _MonthNo = value; }
        }
        [ModelDBAttribute]
        public string DayNo
        {
            get { return _DayNo; }
            set { _DayNo = value; }
        }
        /// <summary>
        /// MaxSerial starts at 1, not 0, and this class never increments it.
        /// </summary>
        [ModelDBAttribute]
        public int MaxSerial
        {
            get { return _MaxSerial; }
            set { _MaxSerial = value; }
        }
        [ModelDBAttribute]
        public string BillHeadTbl
        {
            get { return _BillHeadTbl; }
            set { _BillHeadTbl = value; }
        }
        [ModelDBAttribute]
        public string IsOrgPrefix
        {
            get { return _IsOrgPrefix; }
            set { _IsOrgPrefix = value; }
        }
        [ModelDBAttribute]
        public string IsEmpPrefix
        {
            get { return _IsEmpPrefix; }
            set { _IsEmpPrefix = value; }
        }
    }
}
