/*
 * Maps one detail row of table tValreRel_LK_MCCargo: the constructor names the table, ID is the
 * sole primary key, and the properties tagged ModelDBAttribute are its columns. Each row carries
 * its own SheetCode and its parent's SheetCode_Parent, and GetBillNoFieldName reports the parent
 * field as the bill-number field. POINT_NAME, CARGO_NAME, CargoCount_Make and CargoCount_Do carry
 * no tag and sit beside the columns as extra values.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelPc
{
    /// <summary>
    /// 排车线路
    /// </summary>
    [JsonObject]
    public class ValreRel_LK_MCCargo : ModelObjectBillBody
    {
        /// <summary>
        /// Assigns TableName per instance, so every new row names tValreRel_LK_MCCargo before any
        /// property is set.
        /// </summary>
        public ValreRel_LK_MCCargo()
        {
            base.TableName = "tValreRel_LK_MCCargo";
        }

        /// <summary>
        /// 续排明细ID
        /// </summary>
        private string _ID = string.Empty;
        /// <summary>
        /// The only property flagged IsPrimary; SheetCode and SEQUENCE are plain columns, so
        /// neither takes part in the key.
        /// </summary>
        [ModelDBAttribute(IsPrimary = true, MDBType = ModelDBOprationType.CSR)]
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// 单号
        /// </summary>
        private string _SheetCode = string.Empty;
        [ModelDBAttribute]
        public string SheetCode
        {
            get { return _SheetCode; }
            set { _SheetCode = value; }
        }

        /// <summary>
        /// 母单号
        /// </summary>
        private string _SheetCode_Parent = string.Empty;
        [ModelDBAttribute]
        public string SheetCode_Parent
        {
            get { return _SheetCode_Parent; }
            set { _SheetCode_Parent = value; }
        }
        /// <summary>
        /// Returns the field name as a literal, so renaming SheetCode_Parent without editing this
        /// string leaves the returned name pointing at a property that no longer exists.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "SheetCode_Parent";
        }

        /// <summary>
        /// 明细序号
        /// </summary>
        private string _SEQUENCE = string.Empty;
        /// <summary>
        /// The sequence is held as text, so ordering by it is lexical: "10" sorts before "9" unless
        /// the values are padded to one width.
        /// </summary>
        [ModelDBAttribute]
        public string SEQUENCE
        {
            get { return _SEQUENCE; }
            set { _SEQUENCE = value; }
        }

        /// <summary>
        /// 收货方编码  客户
        /// </summary>
        private string _PC_BILLNO = string.Empty;
        [ModelDBAttribute]
        public string PC_BILLNO
        {
            get { return _PC_BILLNO; }
            set { _PC_BILLNO = value; }
        }

        /// <summary>
        /// 点位组-门店
        /// </summary>
        private string _POINT_GID = string.Empty;
        [ModelDBAttribute]
        public string POINT_GID
        {
            get { return _POINT_GID; }
            set { _POINT_GID = value; }
        }
        /// <summary>
        /// 点位组名称
        /// </summary>
        private string _POINT_NAME = string.Empty;
        /// <summary>
        /// Carries no ModelDBAttribute, unlike POINT_GID beside it; the same holds for CARGO_NAME
        /// beside CARGOINFO_GID.
        /// </summary>
        public string POINT_NAME
        {
            get { return _POINT_NAME; }
            set { _POINT_NAME = value; }
        }

        /// <summary>
        /// 货品资料内码
        /// </summary>
        private string _CARGOINFO_GID = string.Empty;
        [ModelDBAttribute]
        public string CARGOINFO_GID
        {
            get { return _CARGOINFO_GID; }
            set { _CARGOINFO_GID = value; }
        }
        /// <summary>
        /// 货品名称
        /// </summary>
        private string _CARGO_NAME = string.Empty;
        public string CARGO_NAME
        {
            get { return _CARGO_NAME; }
            set { _CARGO_NAME = value; }
        }

        /// <summary>
        /// 托数
        /// </summary>
        private string _PalletCount = string.Empty;
        /// <summary>
        /// Counts and weight are strings defaulting to empty, so an unset value is "" rather than
        /// 0, and arithmetic needs a parse first.
        /// </summary>
        [ModelDBAttribute]
        public string PalletCount
        {
            get { return _PalletCount; }
            set { _PalletCount = value; }
        }

        /// <summary>
        /// 件数
        /// </summary>
        private string _CargoCount = string.Empty;
        [ModelDBAttribute]
        public string CargoCount
        {
            get { return _CargoCount; }
            set { _CargoCount = value; }
        }

        /// <summary>
        /// 件数(排)
        /// </summary>
        private string _CargoCount_Make = string.Empty;
        /// <summary>
        /// Neither split count is tagged, so only CargoCount is a column; nothing in this class
        /// keeps CargoCount_Make or CargoCount_Do consistent with it.
        /// </summary>
        public string CargoCount_Make
        {
            get { return _CargoCount_Make; }
            set { _CargoCount_Make = value; }
        }

        /// <summary>
        /// 件数(交)
        /// </summary>
        private string _CargoCount_Do = string.Empty;
        public string CargoCount_Do
        {
            get { return _CargoCount_Do; }
            set { _CargoCount_Do = value; }
        }

        /// <summary>
        /// 重量
        /// </summary>
        private string _WEIGHT = string.Empty;
        [ModelDBAttribute]
        public string WEIGHT
        {
            get { return _WEIGHT; }
            set { _WEIGHT = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private string _Remark = string.Empty;
        [ModelDBAttribute]
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        /// <summary>
        /// StateName and SignInQuantity are tagged columns as well, both text defaulting to empty.
        /// </summary>
        private string _StateName = string.Empty;
        [ModelDBAttribute]
        public string StateName
        {
            get { return _StateName; }
            set { _StateName = value; }
        }

        private string _SignInQuantity = string.Empty;
        [ModelDBAttribute]
        public string SignInQuantity
        {
            get { return _SignInQuantity; }
            set { _SignInQuantity = value; }
        }

    }
}
