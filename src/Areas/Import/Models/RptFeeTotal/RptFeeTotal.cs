/*
 * Holds one report row as eleven string properties, each passing straight through to its own
 * private backing field with no validation or conversion. With the JsonObject attribute,
 * Newtonsoft.Json serializes these properties under their exact member names, alongside anything
 * the base class adds.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.RptFeeTotal
{
    /// <summary>
    /// 入账日报表数据M
    /// </summary>
    [JsonObject]
    public class RptFeeTotal : ModelObjectBillHead
    {
        #region 属性
        /// <summary>
        /// Backing fields start as null, so any property that is never assigned reads back as null.
        /// </summary>
        private string _gid;
        private string _HTH;
        private string _CustomerName;
        private string _AuditDate;
        private string _bsno;
        private string _FeeName;
        private string _dotyperef;
        private string _Y;
        private string _S;
        private string _name;
        private string _jy;
        #endregion

        #region 构造函数
        /// <summary>
        /// This constructor sets nothing, so serializers and object initializers can create an
        /// empty row.
        /// </summary>
        public RptFeeTotal()
        {

        }
        #endregion


        #region 公共属性
        /// <summary>
        /// Every setter stores its value as given, including null or empty strings.
        /// </summary>
        public string gid
        {
            get { return _gid; }

            set { _gid = value; }

        }

        public string HTH
        {
            get { return _HTH; }

            set { _HTH = value; }

        }

        public string CustomerName
        {
            get { return _CustomerName; }

            set { _CustomerName = value; }

        }

        /// <summary>
        /// This value is stored as text, so no date parsing or format check happens here, and any
        /// comparison on it is by string.
        /// </summary>
        public string AuditDate
        {
            get { return _AuditDate; }

            set { _AuditDate = value; }

        }

        public string bsno
        {
            get { return _bsno; }

            set { _bsno = value; }

        }

        public string FeeName
        {
            get { return _FeeName; }

            set { _FeeName = value; }

        }

        public string dotyperef
        {
            get { return _dotyperef; }

            set { _dotyperef = value; }

        }

        public string Y
        {
            get { return _Y; }

            set { _Y = value; }

        }

        public string S
        {
            get { return _S; }

            set { _S = value; }

        }

        public string name
        {
            get { return _name; }

            set { _name = value; }

        }

        public string jy
        {
            get { return _jy; }

            set { _jy = value; }

        }

        #endregion

    }
}
