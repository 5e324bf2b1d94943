/*
 * Carries one row of contract, party, cargo and cancellation details, all held as strings, for
 * JSON transport. It derives from ModelObjectBase and, unlike the sibling models, marks no
 * property with ModelDB and gives TableName no table name. Every string starts as string.Empty, so
 * a fresh instance serializes empty strings rather than nulls.
 */
using HcUtility.Core;
using Newtonsoft.Json;
namespace CalbeRo.Areas.Import.Models.approval
{
    [JsonObject]
    public class Usingmb : ModelObjectBase
    {
        /// <summary>
        /// weight is text rather than a number: nothing parses it, and a string comparison would
        /// place 10 before 9.
        /// </summary>
        private string _weight = string.Empty;
        public string weight
        {
            get { return _weight; }
            set { _weight = value; }
        }
        private string _ContractNo = string.Empty;
        public string ContractNo
        {
            get { return _ContractNo; }
            set { _ContractNo = value; }
        }
        private string _HTH = string.Empty;
        public string HTH
        {
            get { return _HTH; }
            set { _HTH = value; }
        }
        private string _seller = string.Empty;
        public string seller
        {
            get { return _seller; }
            set { _seller = value; }
        }
        private string _buyer = string.Empty;
        public string buyer
        {
            get { return _buyer; }
            set { _buyer = value; }
        }
        private string _code = string.Empty;
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }
        private string _name = string.Empty;
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _ciqcode = string.Empty;
        public string ciqcode
        {
            get { return _ciqcode; }
            set { _ciqcode = value; }
        }
        private string _ciqname = string.Empty;
        public string ciqname
        {
            get { return _ciqname; }
            set { _ciqname = value; }
        }
        private string _cargoname = string.Empty;
        public string cargoname
        {
            get { return _cargoname; }
            set { _cargoname = value; }
        }

        private string _cancellationRef = string.Empty;
        public string cancellationRef
        {
            get { return _cancellationRef; }
            set { _cancellationRef = value; }
        }
        /// <summary>
        /// cancellation_date and ArrivalDate are also text in whatever format the caller supplies,
        /// and no parsing or range check happens here.
        /// </summary>
        private string _cancellation_date = string.Empty;
        public string cancellation_date
        {
            get { return _cancellation_date; }
            set { _cancellation_date = value; }
        }
        private string _ArrivalDate = string.Empty;
        public string ArrivalDate
        {
            get { return _ArrivalDate; }
            set { _ArrivalDate = value; }
        }
        private string _MainstateRef = string.Empty;
        public string MainstateRef
        {
            get { return _MainstateRef; }
            set { _MainstateRef = value; }
        }
        /// <summary>
        /// REMARK matches auditmb's remark only when JSON is read, because Newtonsoft.Json ignores
        /// letter case there; written output keeps each class's own casing.
        /// </summary>
        private string _REMARK = string.Empty;
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }
        /// <summary>
        /// The constructor only sets TableName; every field default is already in place from its
        /// initializer.
        /// </summary>
        public Usingmb()
        {
            TableName = "";
        }
    }
}
