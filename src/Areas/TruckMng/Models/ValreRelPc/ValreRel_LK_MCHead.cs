/*
 * Describes one bill head bound to the tValreRel_LK_MCHead table, with ModelDB attributes marking
 * which properties map to it. It holds both the pre-arrival and pre-departure dates, which CW_GXYS
 * and CW_FBYS each carry singly, plus PcBillType and its _Ref companion. Every string starts
 * empty, so an unfilled property reads as an empty string and not as null unless null is assigned.
 */
using HcUtility.Core;
namespace CalbeRo.Areas.TruckMng.Models.ValreRelPc
{
    /// <summary>
    /// TruckMng-ValreRel_LK_MCHead:实体类
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class ValreRel_LK_MCHead : HcUtility.Core.ModelObjectBillHead
    {
        /// <summary>
        /// The table name is set here, so every new instance maps to tValreRel_LK_MCHead before any
        /// field is filled.
        /// </summary>
        public ValreRel_LK_MCHead()
        {
            TableName = "tValreRel_LK_MCHead";
        }

        /// <summary>
        /// Gives the same answer as CW_GXYS, naming SheetCode as the property that carries the bill
        /// number.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "SheetCode";
        }
        #region Model

        private string _ID = string.Empty;
        /// <summary>
        /// Only ID is marked IsPrimary, with AutoCreateByKeyID as its operation type. Every other
        /// mapped property uses a bare [ModelDB].
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.AutoCreateByKeyID, IsPrimary = true)]
        public string ID
        {
            set { _ID = value; }
            get { return _ID; }
        }

        private string _SheetCode = string.Empty;
        [ModelDB]
        public string SheetCode
        {
            set { _SheetCode = value; }
            get { return _SheetCode; }
        }

        private string _SupplierWareHouse = string.Empty;
        [ModelDB]
        public string SupplierWareHouse
        {
            get { return _SupplierWareHouse; }
            set { _SupplierWareHouse = value; }
        }

        private string _SupplierWareHouseName = string.Empty;
         [ModelDB]
        public string SupplierWareHouseName
        {
            get { return _SupplierWareHouseName; }
            set { _SupplierWareHouseName = value; }
        }

        private string _State = string.Empty;
         [ModelDB]
        public string State
        {
            get { return _State; }
            set { _State = value; }
        }

        private string _StateName = string.Empty;
        [ModelDB]
        public string StateName
        {
            get { return _StateName; }
            set { _StateName = value; }
        }

        private string _PreArrivalDate = string.Empty;
        [ModelDB]
        public string PreArrivalDate
        {
            get { return _PreArrivalDate; }
            set { _PreArrivalDate = value; }
        }

        /// <summary>
        /// This header keeps PreDepartDate alongside PreArrivalDate, and both are unparsed strings.
        /// </summary>
        private string _PreDepartDate = string.Empty;
        [ModelDB]
        public string PreDepartDate
        {
            get { return _PreDepartDate; }
            set { _PreDepartDate = value; }
        }
        private string _Remark = string.Empty;
         [ModelDB]
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        /// <summary>
        /// PcBillType is a mapped property, and nothing here constrains its value.
        /// </summary>
        private string _PcBillType = string.Empty;
        [ModelDB]
        public string PcBillType
        {
            get { return _PcBillType; }
            set { _PcBillType = value; }
        }

        /// <summary>
        /// PcBillType_Ref has no ModelDB attribute, unlike every other property in this region, so
        /// it is not among the attributed fields.
        /// </summary>
        private string _PcBillType_Ref = string.Empty;
        public string PcBillType_Ref
        {
            get { return _PcBillType_Ref; }
            set { _PcBillType_Ref = value; }
        }
        #endregion
    }
}
