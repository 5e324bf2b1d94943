/*
 * Extends the warehouse detail row with cost, lock, inspection, agent and quantity-tolerance
 * fields, all plain strings that default to string.Empty. Because it derives from WMSDetailmb,
 * several things carry over unchanged: the inherited constructor still sets the table name to
 * VW_WMS_DETAIL, NID stays the primary key and bill-number field, and the empty time-mark name
 * applies too. None of the added properties carries a ModelDBAttribute.
 */
using System.Web;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.WMS
{
    using Newtonsoft.Json;

    /// <summary>
    ///WMS_Detailmb 仓库进出的摘要说明
    /// </summary>
    [JsonObject()]
    public class WMSImportDetailmb : WMSDetailmb
    {

        /// <summary>
        /// _GID is a separate value from the inherited NID. Assigning one never changes the other,
        /// and only NID carries the primary-key attribute.
        /// </summary>
        private string _GID = string.Empty;
        /// <summary>
        /// _ISLOCK, _LOCKTIME and _LOCKUSER are independent strings. Nothing here stamps a time or
        /// user when the lock flag changes, so callers must keep the three consistent.
        /// </summary>
        private string _ISLOCK = string.Empty;

        private string _COSTPRICE_EX = string.Empty;
        private string _COSTPRICE = string.Empty;
        private string _COSTCARGO = string.Empty;
        private string _LOCKTIME = string.Empty;
        private string _LOCKUSER = string.Empty;
        private string _Inspection_Storage = string.Empty;
        private string _inspection_date = string.Empty;
        private string _Unsealdate = string.Empty;
        private string _Agent = string.Empty;
        private string _SALEINFO = string.Empty;
        private string _MainStateRef = string.Empty;
        private string _Country_Ref = string.Empty;
        private string _PAYCOMPANY = string.Empty;
        /// <summary>
        /// _MOREORLESS and _MOREORLESSCOUNT sit side by side, but nothing relates them; a count can
        /// be set while the flag is empty, and the reverse.
        /// </summary>
        private string _MOREORLESS = string.Empty;
        private string _MOREORLESSCOUNT = string.Empty;
        private string _CargoType = string.Empty;
        /// <summary>
        /// Empty body; C# first runs the parameterless WMSDetailmb constructor, and that is where
        /// the table name gets set.
        /// </summary>
        public WMSImportDetailmb()
        {
        }
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }
        public string ISLOCK
        {
            get { return _ISLOCK; }
            set { _ISLOCK = value; }
        }

        public string COSTPRICE_EX
        {
            get { return _COSTPRICE_EX; }
            set { _COSTPRICE_EX = value; }
        }
        public string COSTPRICE
        {
            get { return _COSTPRICE; }
            set { _COSTPRICE = value; }
        }
        public string COSTCARGO
        {
            get { return _COSTCARGO; }
            set { _COSTCARGO = value; }
        }
        public string LOCKTIME
        {
            get { return _LOCKTIME; }
            set { _LOCKTIME = value; }
        }
        public string LOCKUSER
        {
            get { return _LOCKUSER; }
            set { _LOCKUSER = value; }
        }
        public string Inspection_Storage
        {
            get { return _Inspection_Storage; }
            set { _Inspection_Storage = value; }
        }
        /// <summary>
        /// Newtonsoft.Json uses the property name as the JSON key by default, so the mixed casing
        /// of inspection_date, Unsealdate and the rest is what appears in serialized output, and
        /// renaming a property changes its key.
        /// </summary>
        public string inspection_date
        {
            get { return _inspection_date; }
            set { _inspection_date = value; }
        }
        public string Unsealdate
        {
            get { return _Unsealdate; }
            set { _Unsealdate = value; }
        }
        public string Agent
        {
            get { return _Agent; }
            set { _Agent = value; }
        }
        public string SALEINFO
        {
            get { return _SALEINFO; }
            set { _SALEINFO = value; }
        }
        public string MainStateRef
        {
            get { return _MainStateRef; }
            set { _MainStateRef = value; }
        }
        public string Country_Ref
        {
            get { return _Country_Ref; }
            set { _Country_Ref = value; }
        }
       
        public string CargoType
        {
            get { return _CargoType; }
            set { _CargoType = value; }
        }
      


        public string PAYCOMPANY
        {
            get { return _PAYCOMPANY; }
            set { _PAYCOMPANY = value; }
        }
        public string MOREORLESS
        {
            get { return _MOREORLESS; }
            set { _MOREORLESS = value; }
        }
        public string MOREORLESSCOUNT
        {
            get { return _MOREORLESSCOUNT; }
            set { _MOREORLESSCOUNT = value; }
        }


    }
}
