/*
 * Describes one flat report row as a bill head: seven header strings, then a wide grid of text
 * cells, then 车次. Apart from 车次 and the header, every cell comes as an _入/_出 pair, and the six
 * prefixes from 崂矿大 to VIP山泉 each appear once with _市内 and once with _周边. The class sets no table
 * name and tags nothing with ModelDBAttribute, so it carries no key or column mapping of its own.
 * With no JsonProperty attributes, Json.NET writes each property under its own name, Chinese
 * characters included.
 */
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelPc
{
    /// <summary>
    /// 交货单 ModelObject
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class ValreRel_LK_CargoDoRPT2mb : ModelObjectBillHead
    {
        /// <summary>
        /// Leaves TableName unset, unlike the table-backed models that assign it in their
        /// constructors; every field keeps its empty-string default until filled.
        /// </summary>
        public ValreRel_LK_CargoDoRPT2mb()
        {
        }

        /// <summary>
        /// No property here is marked as a primary key, so this type gives a row no identity of its
        /// own; BillNo is just a string field.
        /// </summary>
        private string _PcBillType_Ref = string.Empty;
        public string PcBillType_Ref
        {
            get { return _PcBillType_Ref; }
            set { _PcBillType_Ref = value; }
        }

        private string _BillNo = string.Empty;
        /// <summary>
        /// 主单号
        /// </summary>
        public string BillNo
        {
            get { return _BillNo; }
            set { _BillNo = value; }
        }


        private string _DdName = string.Empty;
        public string DdName
        {
            get { return _DdName; }
            set { _DdName = value; }
        }
        /// <summary>
        /// Held as text rather than DateTime, so no format is enforced and comparisons are lexical:
        /// "9" sorts after "10" unless the values share one padded layout.
        /// </summary>
        private string _ExpDate = string.Empty;
        public string ExpDate
        {
            get { return _ExpDate; }
            set { _ExpDate = value; }
        }
        /// <summary>
        /// TruckNo and DrvName are plain text here; this class checks no link between them and any
        /// other model.
        /// </summary>
        private string _TruckNo = string.Empty;
        public string TruckNo
        {
            get { return _TruckNo; }
            set { _TruckNo = value; }
        }
        private string _DrvName = string.Empty;
        public string DrvName
        {
            get { return _DrvName; }
            set { _DrvName = value; }
        }
        /// <summary>
        /// Upper-case NAME is a separate field from DdName and DrvName; when serialized it appears
        /// under the key NAME exactly.
        /// </summary>
        private string _NAME = string.Empty;
        public string NAME
        {
            get { return _NAME; }
            set { _NAME = value; }
        }
        /// <summary>
        /// Each grid cell is a string that defaults to empty, so an absent value and "0" stay
        /// distinguishable. Renaming a property renames its JSON key, and any consumer reading that
        /// key must change with it.
        /// </summary>
        private string _崂矿大_市内_入 = string.Empty;
        public string 崂矿大_市内_入
        {
            get { return _崂矿大_市内_入; }
            set { _崂矿大_市内_入 = value; }
        }
        private string _崂矿大_市内_出 = string.Empty;
        public string 崂矿大_市内_出
        {
            get { return _崂矿大_市内_出; }
            set { _崂矿大_市内_出 = value; }
        }
        private string _山泉大_市内_入 = string.Empty;
        public string 山泉大_市内_入
        {
            get { return _山泉大_市内_入; }
            set { _山泉大_市内_入 = value; }
        }
        private string _山泉大_市内_出 = string.Empty;
        public string 山泉大_市内_出
        {
            get { return _山泉大_市内_出; }
            set { _山泉大_市内_出 = value; }
        }
        private string _旧版矿泉_市内_入 = string.Empty;
        public string 旧版矿泉_市内_入
        {
            get { return _旧版矿泉_市内_入; }
            set { _旧版矿泉_市内_入 = value; }
        }
        private string _旧版矿泉_市内_出 = string.Empty;
        public string 旧版矿泉_市内_出
        {
            get { return _旧版矿泉_市内_出; }
            set { _旧版矿泉_市内_出 = value; }
        }
        private string _旧版山泉_市内_入 = string.Empty;
        public string 旧版山泉_市内_入
        {
            get { return _旧版山泉_市内_入; }
            set { _旧版山泉_市内_入 = value; }
        }
        private string _旧版山泉_市内_出 = string.Empty;
        public string 旧版山泉_市内_出
        {
            get { return _旧版山泉_市内_出; }
            set { _旧版山泉_市内_出 = value; }
        }
        private string _VIP矿泉_市内_入 = string.Empty;
        public string VIP矿泉_市内_入
        {
            get { return _VIP矿泉_市内_入; }
            set { _VIP矿泉_市内_入 = value; }
        }
        private string _VIP矿泉_市内_出 = string.Empty;
        public string VIP矿泉_市内_出
        {
            get { return _VIP矿泉_市内_出; }
            set { _VIP矿泉_市内_出 = value; }
        }
        private string _VIP山泉_市内_入 = string.Empty;
        public string VIP山泉_市内_入
        {
            get { return _VIP山泉_市内_入; }
            set { _VIP山泉_市内_入 = value; }
        }
        private string _VIP山泉_市内_出 = string.Empty;
        public string VIP山泉_市内_出
        {
            get { return _VIP山泉_市内_出; }
            set { _VIP山泉_市内_出 = value; }
        }
        /// <summary>
        /// The _周边 block repeats the six _市内 prefixes in the same order, 崂矿大, 山泉大, 旧版矿泉, 旧版山泉,
        /// VIP矿泉, VIP山泉, each again as an _入/_出 pair.
        /// </summary>
        private string _崂矿大_周边_入 = string.Empty;
        public string 崂矿大_周边_入
        {
            get { return _崂矿大_周边_入; }
            set { _崂矿大_周边_入 = value; }
        }
        private string _崂矿大_周边_出 = string.Empty;
        public string 崂矿大_周边_出
        {
            get { return _崂矿大_周边_出; }
            set { _崂矿大_周边_出 = value; }
        }
        private string _山泉大_周边_入 = string.Empty;
        public string 山泉大_周边_入
        {
            get { return _山泉大_周边_入; }
            set { _山泉大_周边_入 = value; }
        }
        private string _山泉大_周边_出 = string.Empty;
        public string 山泉大_周边_出
        {
            get { return _山泉大_周边_出; }
            set { _山泉大_周边_出 = value; }
        }
        private string _旧版矿泉_周边_入 = string.Empty;
        public string 旧版矿泉_周边_入
        {
            get { return _旧版矿泉_周边_入; }
            set { _旧版矿泉_周边_入 = value; }
        }
        private string _旧版矿泉_周边_出 = string.Empty;
        public string 旧版矿泉_周边_出
        {
            get { return _旧版矿泉_周边_出; }
            set { _旧版矿泉_周边_出 = value; }
        }
        private string _旧版山泉_周边_入 = string.Empty;
        public string 旧版山泉_周边_入
        {
            get { return _旧版山泉_周边_入; }
            set { _旧版山泉_周边_入 = value; }
        }
        private string _旧版山泉_周边_出 = string.Empty;
        public string 旧版山泉_周边_出
        {
            get { return _旧版山泉_周边_出; }
            set { _旧版山泉_周边_出 = value; }
        }
        private string _VIP矿泉_周边_入 = string.Empty;
        public string VIP矿泉_周边_入
        {
            get { return _VIP矿泉_周边_入; }
            set { _VIP矿泉_周边_入 = value; }
        }
        private string _VIP矿泉_周边_出 = string.Empty;
        public string VIP矿泉_周边_出
        {
            get { return _VIP矿泉_周边_出; }
            set { _VIP矿泉_周边_出 = value; }
        }
        private string _VIP山泉_周边_入 = string.Empty;
        public string VIP山泉_周边_入
        {
            get { return _VIP山泉_周边_入; }
            set { _VIP山泉_周边_入 = value; }
        }
        private string _VIP山泉_周边_出 = string.Empty;
        public string VIP山泉_周边_出
        {
            get { return _VIP山泉_周边_出; }
            set { _VIP山泉_周边_出 = value; }
        }
        /// <summary>
        /// Two 桶 prefixes follow, each with both area suffixes and an _入/_出 pair, four pairs in
        /// all. The _市内 pairs list 山泉桶 first and the _周边 pairs list 矿泉桶 first.
        /// </summary>
        private string _山泉桶_市内_入 = string.Empty;
        public string 山泉桶_市内_入
        {
            get { return _山泉桶_市内_入; }
            set { _山泉桶_市内_入 = value; }
        }
        private string _山泉桶_市内_出 = string.Empty;
        public string 山泉桶_市内_出
        {
            get { return _山泉桶_市内_出; }
            set { _山泉桶_市内_出 = value; }
        }
        private string _矿泉桶_市内_入 = string.Empty;
        public string 矿泉桶_市内_入
        {
            get { return _矿泉桶_市内_入; }
            set { _矿泉桶_市内_入 = value; }
        }
        private string _矿泉桶_市内_出 = string.Empty;
        public string 矿泉桶_市内_出
        {
            get { return _矿泉桶_市内_出; }
            set { _矿泉桶_市内_出 = value; }
        }
        private string _矿泉桶_周边_入 = string.Empty;
        public string 矿泉桶_周边_入
        {
            get { return _矿泉桶_周边_入; }
            set { _矿泉桶_周边_入 = value; }
        }
        private string _矿泉桶_周边_出 = string.Empty;
        public string 矿泉桶_周边_出
        {
            get { return _矿泉桶_周边_出; }
            set { _矿泉桶_周边_出 = value; }
        }
        private string _山泉桶_周边_入 = string.Empty;
        public string 山泉桶_周边_入
        {
            get { return _山泉桶_周边_入; }
            set { _山泉桶_周边_入 = value; }
        }
        private string _山泉桶_周边_出 = string.Empty;
        public string 山泉桶_周边_出
        {
            get { return _山泉桶_周边_出; }
            set { _山泉桶_周边_出 = value; }
        }
        /// <summary>
        /// The 交运 prefixes drop the area segment and carry only the _入/_出 pair.
        /// </summary>
        private string _交运托盘_入 = string.Empty;
        public string 交运托盘_入
        {
            get { return _交运托盘_入; }
            set { _交运托盘_入 = value; }
        }
        private string _交运托盘_出 = string.Empty;
        public string 交运托盘_出
        {
            get { return _交运托盘_出; }
            set { _交运托盘_出 = value; }
        }
        private string _交运围架_入 = string.Empty;
        public string 交运围架_入
        {
            get { return _交运围架_入; }
            set { _交运围架_入 = value; }
        }
        private string _交运围架_出 = string.Empty;
        public string 交运围架_出
        {
            get { return _交运围架_出; }
            set { _交运围架_出 = value; }
        }
        /// <summary>
        /// The only grid property outside the _入/_出 pattern; like the rest it stays text, so any
        /// count held here must be parsed by whoever reads it.
        /// </summary>
        private string _车次 = string.Empty;
        public string 车次
        {
            get { return _车次; }
            set { _车次 = value; }
        }
    }
}
