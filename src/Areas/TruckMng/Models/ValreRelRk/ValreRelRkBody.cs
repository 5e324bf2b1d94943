/*
 * Data model for one body line of a bill stored in table tValreRelRkBody, derived from
 * ModelObjectBillBody. The constructor only sets base.TableName, and each property is a plain
 * accessor over a private field. BillNo and SerialNo both carry IsPrimary, so a line is identified
 * by the pair rather than by BillNo alone. The item descriptors PluName, Spec, Weight and Volume
 * are Insert-only, and PluCode_Ref is untagged.
 */
using System;
using Newtonsoft.Json;
using HcUtility.Core;
namespace CalbeRo.Areas.TruckMng.Models.ValreRelRk
{
    /// <summary>
    /// 类名:ValreRelRkBody.cs
    /// 属性描述:其他入库台账(自动生成模型属性类) 
    /// 日期:2013-08-31 02:51:07
    /// 版本:V1.0
    /// </summary>	
    [JsonObject]
    public class ValreRelRkBody : ModelObjectBillBody
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ValreRelRkBody() { base.TableName = "tValreRelRkBody"; }

        /// <summary>
        /// Defaults to String.Empty rather than the "*" used by the head classes, so a line not yet
        /// tied to a bill holds an empty number.
        /// </summary>
        private string _billNo = String.Empty;
        /// <summary>
        ///单号
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert|ModelDBOprationType.Insert_Where|ModelDBOprationType.Delete|ModelDBOprationType.Update|ModelDBOprationType.Update_Where,IsPrimary=true)]
        public string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; }
        }

        /// <summary>
        /// Second half of the key, starting at 0. Nothing here assigns it, so two new lines for one
        /// bill both hold the pair (BillNo, 0) until they are numbered.
        /// </summary>
        private decimal _serialNo = 0;
        /// <summary>
        ///序号
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert|ModelDBOprationType.Insert_Where|ModelDBOprationType.Delete|ModelDBOprationType.Update|ModelDBOprationType.Update_Where,IsPrimary=true)]
        public decimal SerialNo
        {
            get { return _serialNo; }
            set { _serialNo = value; }
        }

        private string _wlCode = String.Empty;
        /// <summary>
        ///配件代码
        /// </summary>
        [ModelDB]
        public string WlCode
        {
            get { return _wlCode; }
            set { _wlCode = value; }
        }

        private string _cwCode = String.Empty;
        /// <summary>
        ///库区代码
        /// </summary>
        [ModelDB]
        public string CwCode
        {
            get { return _cwCode; }
            set { _cwCode = value; }
        }

        private string _pluCode = String.Empty;
        /// <summary>
        ///代码
        /// </summary>
        [ModelDB]
        public string PluCode
        {
            get { return _pluCode; }
            set { _pluCode = value; }
        }

        private string _pluCode_Ref = String.Empty;
        /// <summary>
        ///代码参照
        /// </summary>
        public string PluCode_Ref
        {
            get { return _pluCode_Ref; }
            set { _pluCode_Ref = value; }
        }

        private string _pluName = String.Empty;
        /// <summary>
        ///名称
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public string PluName
        {
            get { return _pluName; }
            set { _pluName = value; }
        }

        private string _spec = String.Empty;
        /// <summary>
        ///规格型号
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public string Spec
        {
            get { return _spec; }
            set { _spec = value; }
        }

        /// <summary>
        /// Weight is a decimal, but Volume below is a string starting empty.
        /// </summary>
        private decimal _weight = 0;
        /// <summary>
        ///重量
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public decimal Weight
        {
            get { return _weight; }
            set { _weight = value; }
        }

        private string _volume = String.Empty;
        /// <summary>
        ///体积
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public string Volume
        {
            get { return _volume; }
            set { _volume = value; }
        }

        private string _unit = String.Empty;
        /// <summary>
        ///单位
        /// </summary>
        [ModelDB]
        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        private string _pcNo = String.Empty;
        /// <summary>
        ///批次号
        /// </summary>
        [ModelDB]
        public string PcNo
        {
            get { return _pcNo; }
            set { _pcNo = value; }
        }

        /// <summary>
        /// Decimal starting at 0; no check rejects zero or negative counts.
        /// </summary>
        private decimal _rkCount = 0;
        /// <summary>
        ///入库数量
        /// </summary>
        [ModelDB]
        public decimal RkCount
        {
            get { return _rkCount; }
            set { _rkCount = value; }
        }

        private string _remark = String.Empty;
        /// <summary>
        ///备注
        /// </summary>
        [ModelDB]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }
    }
}
