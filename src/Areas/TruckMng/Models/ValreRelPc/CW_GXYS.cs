/*
 * Two JSON-serializable bill-head models share the same string header fields: SheetCode, supplier
 * warehouse code and name, state code and name, and remark, all starting as empty strings. They
 * differ in one date field and in the element type of their Items array, which starts as null. No
 * property here carries a ModelDB attribute.
 */
namespace CalbeRo.Areas.TruckMng.Models.ValreRelPc
{
    [Newtonsoft.Json.JsonObject]
    public class CW_GXYS : HcUtility.Core.ModelObjectBillHead
    {
        /// <summary>
        /// Returns the name of the property that holds the bill number, SheetCode, rather than the
        /// bill number itself.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "SheetCode";            
        }
         private string _ID = string.Empty;
        public string ID
        {
            set { _ID = value; }
            get { return _ID; }
        }



        private string _SheetCode = string.Empty;
        public string SheetCode
        {
            set { _SheetCode = value; }
            get { return _SheetCode; }
        }

        private string _SupplierWareHouse = string.Empty;
        public string SupplierWareHouse
        {
            get { return _SupplierWareHouse; }
            set { _SupplierWareHouse = value; }
        }

        private string _SupplierWareHouseName = string.Empty;
        public string SupplierWareHouseName
        {
            get { return _SupplierWareHouseName; }
            set { _SupplierWareHouseName = value; }
        }

        private string _State = string.Empty;
        public string State
        {
            get { return _State; }
            set { _State = value; }
        }

        private string _StateName = string.Empty;
        public string StateName
        {
            get { return _StateName; }
            set { _StateName = value; }
        }

        /// <summary>
        /// The arrival date is kept as free text, with no format enforced or parsed here, so an
        /// empty string is its unset state.
        /// </summary>
        private string _PreArrivalDate = string.Empty;
        public string PreArrivalDate
        {
            get { return _PreArrivalDate; }
            set { _PreArrivalDate = value; }
        }
        private string _Remark = string.Empty;
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        /// <summary>
        /// Items starts as null rather than as an empty array, so callers must check for null
        /// before iterating or reading Length.
        /// </summary>
        private CW_CARGO[] _Items = null;

        public CW_CARGO[] Items
        {
            get { return _Items; }
            set { _Items = value; }
        }
    }


    /// <summary>
    /// Matches CW_GXYS field for field, except that it has PreDepartDate instead of PreArrivalDate
    /// and holds CW_POINT items; it does not override GetBillNoFieldName, so the
    /// ModelObjectBillHead version applies.
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class CW_FBYS : HcUtility.Core.ModelObjectBillHead
    {
        private string _ID = string.Empty;
        public string ID
        {
            set { _ID = value; }
            get { return _ID; }
        }

        private string _SheetCode = string.Empty;
        public string SheetCode
        {
            set { _SheetCode = value; }
            get { return _SheetCode; }
        }

        private string _SupplierWareHouse = string.Empty;
        public string SupplierWareHouse
        {
            get { return _SupplierWareHouse; }
            set { _SupplierWareHouse = value; }
        }

        private string _SupplierWareHouseName = string.Empty;
        public string SupplierWareHouseName
        {
            get { return _SupplierWareHouseName; }
            set { _SupplierWareHouseName = value; }
        }

        private string _State = string.Empty;
        public string State
        {
            get { return _State; }
            set { _State = value; }
        }

        private string _StateName = string.Empty;
        public string StateName
        {
            get { return _StateName; }
            set { _StateName = value; }
        }

        /// <summary>
        /// As with PreArrivalDate in CW_GXYS, the departure date is stored as an unvalidated string
        /// that defaults to empty.
        /// </summary>
        private string _PreDepartDate = string.Empty;
        public string PreDepartDate
        {
            get { return _PreDepartDate; }
            set { _PreDepartDate = value; }
        }

        private string _Remark = string.Empty;
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        /// <summary>
        /// Items is null until assigned, so code reading it must handle null as well as an empty
        /// array.
        /// </summary>
        private CW_POINT[] _Items = null;

        public CW_POINT[] Items
        {
            get { return _Items; }
            set { _Items = value; }
        }
    }
}
