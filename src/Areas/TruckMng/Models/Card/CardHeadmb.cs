/*
 * Maps one row of the tSavings_card table onto string properties for the HcUtility model layer.
 * The constructor sets the table name, and the [ModelDB] attributes mark which properties map to
 * columns, with GID as the primary key. The two overrides name the bill-number and time-mark
 * columns by string.
 */
namespace CalbeRo.Areas.TruckMng.Models.Card {
    using HcUtility.Core;
    using Newtonsoft.Json;
    using System.Runtime.CompilerServices;

    [JsonObject]
    public class CardHeadmb : ModelObjectBillBody {

        /// <summary>
        /// Every field starts as string.Empty, so a new object never returns null until a caller
        /// assigns null.
        /// </summary>
        private string _GID = string.Empty;   //GID

        /// <summary>
        /// GID is the only property marked IsPrimary and SaveAndQuery; the others use the bare
        /// [ModelDB] attribute.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.SaveAndQuery, IsPrimary = true)]
        public string GID
        {
            get { return this._GID; }
            set { this._GID = value; }
        } // GID

        private string _CARDNO = string.Empty;   //CARDNO

        [ModelDB]
        public string CARDNO
        {
            get { return this._CARDNO; }
            set { this._CARDNO = value; }
        } // CARDNO

        private string _CARDTYPE = string.Empty;   //CARDTYPE

        [ModelDB]
        public string CARDTYPE
        {
            get { return this._CARDTYPE; }
            set { this._CARDTYPE = value; }
        } // CARDTYPE

        private string _OP = string.Empty;   //OP

        [ModelDB]
        public string OP
        {
            get { return this._OP; }
            set { this._OP = value; }
        } // OP

        private string _OWNGID = string.Empty;   //OWNGID

        [ModelDB]
        public string OWNGID
        {
            get { return this._OWNGID; }
            set { this._OWNGID = value; }
        } // OWNGID

        private string _ISDELETE = string.Empty;   //ISDELETE

        [ModelDB]
        public string ISDELETE
        {
            get { return this._ISDELETE; }
            set { this._ISDELETE = value; }
        } // ISDELETE

        private string _REMAIN = string.Empty;   //REMAIN

        /// <summary>
        /// Unlike every other property here, REMAIN has no [ModelDB] attribute, so it is left out
        /// of the column marking the others get.
        /// </summary>
        public string REMAIN
        {
            get { return this._REMAIN; }
            set { this._REMAIN = value; }
        } // REMAIN

        public CardHeadmb() {
            this.TableName = "tSavings_card";  //指定【储蓄卡基本表】对象数据库保存表名
        }//CardHeadmb

        //addon begin [20160122 00:58:41] AutoCodeMaker HC.MeCommonFun Ver 3.0.0:GetBillNoFieldName
        public override string GetBillNoFieldName()
        {
            // The returned name must match the OWNGID property spelling exactly, because it is
            // given as a string and is not checked at compile time.
            return "OWNGID";
        } //GetBillNoFieldName
        //addon end [20160122 00:58:41] AutoCodeMaker HC.MeCommonFun Ver 3.0.0:GetBillNoFieldName

        //addon begin [20160122 00:58:41] AutoCodeMaker HC.MeCommonFun Ver 3.0.0:GetTimeMarkFieldName
        public override string GetTimeMarkFieldName()
        {
            return "";
        } //GetTimeMarkFieldName
        //addon end [20160122 00:58:41] AutoCodeMaker HC.MeCommonFun Ver 3.0.0:GetTimeMarkFieldName

    } // class CardHeadmb

} // CalbeRo.Areas.TruckMng.Models.Card
