/*
 * Pairs the tyre before repair (PluCode, PluName, Spec, PcNo, TyreType) with its replacement
 * (NewPluCode, NewPluName, NewSpec, NewPcNo, NewTyreType), plus a status, planned and real
 * mileage, and a remark. The class derives from ModelObjectBillBody rather than ModelObjectBase,
 * and its key is the pair BillNo plus SerialNo. ModelDB tags mark table columns. The _Ref
 * properties carry no tag and only travel in JSON, because [JsonObject] keeps Newtonsoft's default
 * of serializing every public property. Setters store values as given, with no checks.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelTyreRep
{
    /// <summary>
    /// Detail line of a tyre repair bill stored in table tValreRelTyreRepBody; one row per tyre, keyed
    /// by the bill number plus a serial number.
    /// </summary>
    [JsonObject]
    public class ValreRelTyreRepBody : ModelObjectBillBody
    {
        public ValreRelTyreRepBody()
        {
            // Set in the constructor so that every detail row, whichever bill it belongs to,
            // targets tValreRelTyreRepBody.
            base.TableName = "tValreRelTyreRepBody";
        }

        #region 属性

        /// <summary>
        /// Starts as "*" until the row is given a bill number; together with SerialNo it forms the
        /// row's key.
        /// </summary>
        private string _billNo = "*";

        /// <summary>
        /// 单据编号
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Key, IsPrimary = true)]
        public string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; }
        }

        /// <summary>
        /// SerialNo is the second half of the composite key. For bill B, rows (B, 1) and (B, 2) are
        /// distinct, while two rows left at the default 0 under the same BillNo have the same key.
        /// The property is decimal, so fractional values are accepted.
        /// </summary>
        private decimal _serialNo = 0;

        /// <summary>
        /// 序列号
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Key, IsPrimary = true)]
        public decimal SerialNo
        {
            get { return _serialNo; }
            set { _serialNo = value; }
        }

        private string _pluCode = string.Empty;

        /// <summary>
        /// 轮胎号
        /// </summary>
        [ModelDB]
        public string PluCode
        {
            get { return _pluCode; }
            set { _pluCode = value; }
        }

        private string _pluCode_Ref = string.Empty;

        /// <summary>
        /// 轮胎号(引用)
        /// </summary>
        public string PluCode_Ref
        {
            get { return _pluCode_Ref; }
            set { _pluCode_Ref = value; }
        }

        /// <summary>
        /// PluName and Spec use the Insert operation type, whereas PluCode and PcNo use a plain
        /// [ModelDB]; the new tyre's fields repeat the same split.
        /// </summary>
        private string _pluName = string.Empty;

        /// <summary>
        /// 轮胎名称
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string PluName
        {
            get { return _pluName; }
            set { _pluName = value; }
        }
        private string _spec = string.Empty;

        /// <summary>
        /// 轮胎规格
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string Spec
        {
            get { return _spec; }
            set { _spec = value; }
        }
        private string _pcNo = string.Empty;

        /// <summary>
        /// 轮胎花纹
        /// </summary>
        [ModelDB]
        public string PcNo
        {
            get { return _pcNo; }
            set { _pcNo = value; }
        }

        /// <summary>
        /// TyreType, NewTyreType, TyreStatus and their _Ref partners all start as the string "0"
        /// rather than empty, so a new row is never blank in these fields.
        /// </summary>
        private string _tyreType = "0";

        /// <summary>
        /// 轮胎型号
        /// </summary>
        [ModelDB]
        public string TyreType
        {
            get { return _tyreType; }
            set { _tyreType = value; }
        }

        private string _tyreType_Ref = "0";

        /// <summary>
        /// TyreType_Ref
        /// </summary>
        public string TyreType_Ref
        {
            get { return _tyreType_Ref; }
            set { _tyreType_Ref = value; }
        }

        private string _tyrePos = string.Empty;

        /// <summary>
        /// 装机位置
        /// </summary>
        [ModelDB]
        public string TyrePos
        {
            get { return _tyrePos; }
            set { _tyrePos = value; }
        }

        private string _tyrePos_Ref = string.Empty;

        /// <summary>
        /// TyrePos_Ref
        /// </summary>
        public string TyrePos_Ref
        {
            get { return _tyrePos_Ref; }
            set { _tyrePos_Ref = value; }
        }

        /// <summary>
        /// The New* fields mirror the old tyre's fields one for one, but nothing in this class
        /// copies or compares the two sets.
        /// </summary>
        private string _newPluCode = string.Empty;

        /// <summary>
        /// 新轮胎号
        /// </summary>
        [ModelDB]
        public string NewPluCode
        {
            get { return _newPluCode; }
            set { _newPluCode = value; }
        }

        private string _newPluCode_Ref = string.Empty;

        /// <summary>
        /// NewPluCode_Ref
        /// </summary>
        public string NewPluCode_Ref
        {
            get { return _newPluCode_Ref; }
            set { _newPluCode_Ref = value; }
        }

        private string _newPluName = string.Empty;

        /// <summary>
        /// 新轮胎名称
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string NewPluName
        {
            get { return _newPluName; }
            set { _newPluName = value; }
        }

        private string _newSpec = string.Empty;

        /// <summary>
        /// 新轮胎规格
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string NewSpec
        {
            get { return _newSpec; }
            set { _newSpec = value; }
        }

        private string _newPcNo = string.Empty;

        /// <summary>
        /// 新轮胎花纹
        /// </summary>
        [ModelDB]
        public string NewPcNo
        {
            get { return _newPcNo; }
            set { _newPcNo = value; }
        }

        /// <summary>
        /// TyreStatus is a free string, and this class does not check it against any set of allowed
        /// values.
        /// </summary>
        private string _tyreStatus = "0";

        /// <summary>
        /// 状态
        /// </summary>
        [ModelDB]
        public string TyreStatus
        {
            get { return _tyreStatus; }
            set { _tyreStatus = value; }
        }

        private string _tyreStatus_Ref = "0";

        /// <summary>
        /// TyreStatus_Ref
        /// </summary>
        public string TyreStatus_Ref
        {
            get { return _tyreStatus_Ref; }
            set { _tyreStatus_Ref = value; }
        }

        private string _remark = string.Empty;

        /// <summary>
        /// 备注
        /// </summary>
        [ModelDB]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
        /// <summary>
        /// NewTyreType is tagged like TyreType, so both the old and the new type are mapped; its
        /// _Ref partner, like the other _Ref properties, is not.
        /// </summary>
        private string _newTyreType = "0";

        /// <summary>
        /// 新轮胎型号
        /// </summary>
        [ModelDB]
        public string NewTyreType
        {
            get { return _newTyreType; }
            set { _newTyreType = value; }
        }

        private string _newTyreType_Ref = "0";

        /// <summary>
        /// NewTyreType_Ref
        /// </summary>
        public string NewTyreType_Ref
        {
            get { return _newTyreType_Ref; }
            set { _newTyreType_Ref = value; }
        }

        /// <summary>
        /// RealMil and PlanMil are decimals that start at 0, and no relation between them is
        /// enforced: a row with PlanMil 50000 and RealMil 62000 keeps both values as given.
        /// </summary>
        private decimal _realMil = 0;

        /// <summary>
        /// 实际里程
        /// </summary>
        [ModelDB]
        public decimal RealMil
        {
            get { return _realMil; }
            set { _realMil = value; }
        }

        private decimal _planMil = 0;

        /// <summary>
        /// 计划里程
        /// </summary>
        [ModelDB]
        public decimal PlanMil
        {
            get { return _planMil; }
            set { _planMil = value; }
        }
        #endregion
    }
}
