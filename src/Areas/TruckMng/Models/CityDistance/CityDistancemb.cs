/*
 * Maps one row of City_Distance onto string properties keyed by id, with distance and price values
 * kept as text. Unlike the two card classes, id is marked Save rather than SaveAndQuery.
 * IN_PROVINCE_REF also has no [ModelDB] attribute, and only GetBillNoFieldName is overridden.
 */
namespace CalbeRo.Areas.TruckMng.Models.CityDistance {
    using HcUtility.Core;
    using Newtonsoft.Json;
    using System.Runtime.CompilerServices;

    [JsonObject]
    public class CityDistancemb : ModelObjectBillBody {

        private string _id = string.Empty;   //主键ID

        /// <summary>
        /// id is a string that defaults to string.Empty; nothing in this class generates a value
        /// for it.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Save, IsPrimary = true)]
        public string id
        {
            get { return this._id; }
            set { this._id = value; }
        } // id

        private string _NAME = string.Empty;   //目的地名称

        [ModelDB]
        public string NAME
        {
            get { return this._NAME; }
            set { this._NAME = value; }
        } // NAME

        /// <summary>
        /// DISTANCE, PAY_DISTANCE and the two price properties are strings. This class does no
        /// number parsing and no check that PAY_DISTANCE is at most DISTANCE.
        /// </summary>
        private string _DISTANCE = string.Empty;   //计费公里数

        [ModelDB]
        public string DISTANCE
        {
            get { return this._DISTANCE; }
            set { this._DISTANCE = value; }
        } // DISTANCE

        private string _PAY_DISTANCE = string.Empty;   //支付公里数（折扣）

        [ModelDB]
        public string PAY_DISTANCE
        {
            get { return this._PAY_DISTANCE; }
            set { this._PAY_DISTANCE = value; }
        } // PAY_DISTANCE

        private string _IN_PROVINCE = string.Empty;   //仓库所在的省份

        [ModelDB]
        public string IN_PROVINCE
        {
            get { return this._IN_PROVINCE; }
            set { this._IN_PROVINCE = value; }
        } // IN_PROVINCE

        private string _IN_PROVINCE_REF = string.Empty;   //仓库所在的省份

        /// <summary>
        /// This property sits beside IN_PROVINCE and carries the same comment but no [ModelDB]
        /// attribute, so it is outside the column marking that IN_PROVINCE has.
        /// </summary>
        public string IN_PROVINCE_REF
        {
            get { return this._IN_PROVINCE_REF; }
            set { this._IN_PROVINCE_REF = value; }
        } // IN_PROVINCE_REF

        private string _WEIGHTPRICE = string.Empty;   //货重价格（运费价格）

        [ModelDB]
        public string WEIGHTPRICE
        {
            get { return this._WEIGHTPRICE; }
            set { this._WEIGHTPRICE = value; }
        } // WEIGHTPRICE

        private string _DISTANCEPRICE = string.Empty;   //地牌价

        [ModelDB]
        public string DISTANCEPRICE
        {
            get { return this._DISTANCEPRICE; }
            set { this._DISTANCEPRICE = value; }
        } // DISTANCEPRICE

        private string _AREANAME = string.Empty;   //区名（客户抬头）

        [ModelDB]
        public string AREANAME
        {
            get { return this._AREANAME; }
            set { this._AREANAME = value; }
        } // AREANAME

        public CityDistancemb() {
            this.TableName = "City_Distance";  //指定【目的地名称】对象数据库保存表名
        }//CityDistancemb

        /// <summary>
        /// Returns the primary key name itself, so the bill number and the key are one column here;
        /// the string must match the lowercase id property.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "id";
        } //GetBillNoFieldName

    } // class CityDistancemb

} // CalbeRo.Areas.TruckMng.Models.CityDistance
