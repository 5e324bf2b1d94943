/*
 * Maps one row of tCard_Use onto string properties, and each of the nine carries a [ModelDB]
 * attribute, with GID as the sole primary key. Unlike CardHeadmb, no property is left unmarked.
 * GetBillNoFieldName names CARDGID, not the row's own GID, as the bill-number column. The
 * constructor must run for TableName to be set.
 */
namespace CalbeRo.Areas.TruckMng.Models.Card {
    using HcUtility.Core;
    using Newtonsoft.Json;
    using System.Runtime.CompilerServices;

    [JsonObject]
    public class CardUsemb : ModelObjectBillBody {

        private string _GID = string.Empty;   //GID

        [ModelDB(MDBType = ModelDBOprationType.SaveAndQuery, IsPrimary = true)]
        public string GID
        {
            get { return this._GID; }
            set { this._GID = value; }
        } // GID

        /// <summary>
        /// CARDGID stores a card's GID as a plain string; this class does no lookup or check
        /// against a card row.
        /// </summary>
        private string _CARDGID = string.Empty;   //CARDGID

        [ModelDB]
        public string CARDGID
        {
            get { return this._CARDGID; }
            set { this._CARDGID = value; }
        } // CARDGID

        private string _CARDNO = string.Empty;   //CARDNO

        [ModelDB]
        public string CARDNO
        {
            get { return this._CARDNO; }
            set { this._CARDNO = value; }
        } // CARDNO

        private string _BILLNO = string.Empty;   //BILLNO

        [ModelDB]
        public string BILLNO
        {
            get { return this._BILLNO; }
            set { this._BILLNO = value; }
        } // BILLNO

        private string _OPERATE = string.Empty;   //OPERATE

        [ModelDB]
        public string OPERATE
        {
            get { return this._OPERATE; }
            set { this._OPERATE = value; }
        } // OPERATE

        /// <summary>
        /// INNUM and OUTNUM are strings, so any arithmetic on them needs parsing by the caller;
        /// this class stores the text as given.
        /// </summary>
        private string _INNUM = string.Empty;   //INNUM

        [ModelDB]
        public string INNUM
        {
            get { return this._INNUM; }
            set { this._INNUM = value; }
        } // INNUM

        private string _OUTNUM = string.Empty;   //OUTNUM

        [ModelDB]
        public string OUTNUM
        {
            get { return this._OUTNUM; }
            set { this._OUTNUM = value; }
        } // OUTNUM

        /// <summary>
        /// OPTIME is also a string rather than a DateTime, so its format is whatever the caller
        /// writes.
        /// </summary>
        private string _OPTIME = string.Empty;   //OPTIME

        [ModelDB]
        public string OPTIME
        {
            get { return this._OPTIME; }
            set { this._OPTIME = value; }
        } // OPTIME

        private string _REMARK = string.Empty;   //REMARK

        [ModelDB]
        public string REMARK
        {
            get { return this._REMARK; }
            set { this._REMARK = value; }
        } // REMARK

        public CardUsemb() {
            this.TableName = "tCard_Use";  //指定【充值消费日志表】对象数据库保存表名
        }//CardUsemb

        //addon begin [20160122 00:49:03] AutoCodeMaker HC.MeCommonFun Ver 3.0.0:GetBillNoFieldName
        public override string GetBillNoFieldName()
        {
            // The string must equal the CARDGID property name exactly; renaming that property
            // without changing this literal leaves the name pointing at no property.
            return "CARDGID";
        } //GetBillNoFieldName
        //addon end [20160122 00:49:03] AutoCodeMaker HC.MeCommonFun Ver 3.0.0:GetBillNoFieldName

        //addon begin [20160122 00:49:03] AutoCodeMaker HC.MeCommonFun Ver 3.0.0:GetTimeMarkFieldName
        public override string GetTimeMarkFieldName()
        {
            // Returns an empty name, the same as CardHeadmb.
            return "";
        } //GetTimeMarkFieldName
        //addon end [20160122 00:49:03] AutoCodeMaker HC.MeCommonFun Ver 3.0.0:GetTimeMarkFieldName

    } // class CardUsemb

} // CalbeRo.Areas.TruckMng.Models.Card
