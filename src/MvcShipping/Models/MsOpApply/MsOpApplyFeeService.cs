/*
 * Holds yes/no switches for a business order on the op_apply table, one for each fee, saying
 * whether that fee belongs to the booking service. There are two parallel groups of sixteen string
 * flags. IsSERVICEFEE1 to 16 cover numbered fee slots. IsSERVICE1 to 16 cover sea freight: flags 1
 * to 8 are full container charges, and 9 to 16 repeat the same charges in the same order for
 * consolidated cargo. Each property only reads and writes its own field, and no logic links one
 * flag to another. Unlike the properties of CustomerRefModel, none here carries a ModelDB tag.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpApply
{
    /// <summary>
    /// 业务订单费用与订舱服务的模型
    /// </summary>
    public class MsOpApplyFeeService : ModelObjectBillBody
    {        

        /// <summary>
        /// 费用1是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICEFEE1
        {
            // The flags are strings, not booleans: per the summary "1" means yes and "0" means no,
            // and the setter stores any string, null included, without checking it.
            get { return _IsSERVICEFEE1; }
            set { _IsSERVICEFEE1 = value; }
        }
        /// <summary>
        /// Each backing field defaults to "0", so a new instance treats every fee as outside the
        /// booking service until it is set.
        /// </summary>
        private string _IsSERVICEFEE1 = "0";


        /// <summary>
        /// 费用2是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICEFEE2
        {
            // Slots are independent, so setting IsSERVICEFEE1 to "1" leaves IsSERVICEFEE2 at
            // whatever it already held.
            get { return _IsSERVICEFEE2; }
            set { _IsSERVICEFEE2 = value; }
        }
        private string _IsSERVICEFEE2 = "0";


        /// <summary>
        /// 费用3是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICEFEE3
        {
            get { return _IsSERVICEFEE3; }
            set { _IsSERVICEFEE3 = value; }
        }
        private string _IsSERVICEFEE3 = "0";


        /// <summary>
        /// 费用4是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICEFEE4
        {
            get { return _IsSERVICEFEE4; }
            set { _IsSERVICEFEE4 = value; }
        }
        private string _IsSERVICEFEE4 = "0";


        /// <summary>
        /// 费用5是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICEFEE5
        {
            // Each fee flag carries its slot number in its name, so slot 5 maps to IsSERVICEFEE5
            // and its field _IsSERVICEFEE5; slots run from 1 to 16, with no slot 0 or 17.
            get { return _IsSERVICEFEE5; }
            set { _IsSERVICEFEE5 = value; }
        }
        private string _IsSERVICEFEE5 = "0";


        /// <summary>
        /// 费用6是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICEFEE6
        {
            get { return _IsSERVICEFEE6; }
            set { _IsSERVICEFEE6 = value; }
        }
        private string _IsSERVICEFEE6 = "0";


        /// <summary>
        /// 费用7是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICEFEE7
        {
            get { return _IsSERVICEFEE7; }
            set { _IsSERVICEFEE7 = value; }
        }
        private string _IsSERVICEFEE7 = "0";


        /// <summary>
        /// 费用8是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICEFEE8
        {
            get { return _IsSERVICEFEE8; }
            set { _IsSERVICEFEE8 = value; }
        }
        private string _IsSERVICEFEE8 = "0";


        /// <summary>
        /// 费用9是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICEFEE9
        {
            get { return _IsSERVICEFEE9; }
            set { _IsSERVICEFEE9 = value; }
        }
        private string _IsSERVICEFEE9 = "0";


        /// <summary>
        /// 费用10是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICEFEE10
        {
            get { return _IsSERVICEFEE10; }
            set { _IsSERVICEFEE10 = value; }
        }
        private string _IsSERVICEFEE10 = "0";


        /// <summary>
        /// 费用11是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICEFEE11
        {
            get { return _IsSERVICEFEE11; }
            set { _IsSERVICEFEE11 = value; }
        }
        private string _IsSERVICEFEE11 = "0";


        /// <summary>
        /// 费用12是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICEFEE12
        {
            get { return _IsSERVICEFEE12; }
            set { _IsSERVICEFEE12 = value; }
        }
        private string _IsSERVICEFEE12 = "0";


        /// <summary>
        /// 费用13是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICEFEE13
        {
            get { return _IsSERVICEFEE13; }
            set { _IsSERVICEFEE13 = value; }
        }
        private string _IsSERVICEFEE13 = "0";




        /// <summary>
        /// 费用14是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICEFEE14
        {
            get { return _IsSERVICEFEE14; }
            set { _IsSERVICEFEE14 = value; }
        }
        private string _IsSERVICEFEE14 = "0";



        /// <summary>
        /// 费用15是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICEFEE15
        {
            get { return _IsSERVICEFEE15; }
            set { _IsSERVICEFEE15 = value; }
        }
        /// <summary>
        /// IsSERVICEFEE16 is the last fee slot; the sea freight group below starts again at 1 under
        /// a different name prefix.
        /// </summary>
        private string _IsSERVICEFEE15 = "0";


        /// <summary>
        /// 费用16是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICEFEE16
        {
            get { return _IsSERVICEFEE16; }
            set { _IsSERVICEFEE16 = value; }
        }
        private string _IsSERVICEFEE16 = "0";

    
        
        #region 海运订舱服务


        
        /// <summary>
        /// 海运整柜海运费是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICE1
        {
            // Flags 1 to 8 cover full container charges in this order: freight, LSS, THC,
            // container pick-up, inland, customs declaration, documents, CFS.
            get { return _IsSERVICE1; }
            set { _IsSERVICE1 = value; }
        }
        private string _IsSERVICE1 = "0";


        /// <summary>
        /// 海运整柜LSS是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICE2
        {
            get { return _IsSERVICE2; }
            set { _IsSERVICE2 = value; }
        }
        private string _IsSERVICE2 = "0";


        /// <summary>
        /// 海运整柜THC是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICE3
        {
            // THC for full container is slot 3; its consolidated counterpart is 3 + 8 = 11.
            get { return _IsSERVICE3; }
            set { _IsSERVICE3 = value; }
        }
        private string _IsSERVICE3 = "0";


        /// <summary>
        /// 海运整柜提柜费是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICE4
        {
            get { return _IsSERVICE4; }
            set { _IsSERVICE4 = value; }
        }
        private string _IsSERVICE4 = "0";


        /// <summary>
        /// 海运整柜内陆费是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICE5
        {
            // This is the inland charge for full container; the matching consolidated flag is
            // IsSERVICE13 (5 + 8).
            get { return _IsSERVICE5; }
            set { _IsSERVICE5 = value; }
        }
        private string _IsSERVICE5 = "0";


        /// <summary>
        /// 海运整柜报关费是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICE6
        {
            get { return _IsSERVICE6; }
            set { _IsSERVICE6 = value; }
        }
        private string _IsSERVICE6 = "0";


        /// <summary>
        /// 海运整柜单证费是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICE7
        {
            get { return _IsSERVICE7; }
            set { _IsSERVICE7 = value; }
        }
        private string _IsSERVICE7 = "0";


        /// <summary>
        /// 海运整柜CFS是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICE8
        {
            get { return _IsSERVICE8; }
            set { _IsSERVICE8 = value; }
        }
        private string _IsSERVICE8 = "0";


        /// <summary>
        /// 海运拼箱海运费是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICE9
        {
            // Consolidated cargo starts here: flag n + 8 names the same charge as full container
            // flag n, so IsSERVICE9 pairs with IsSERVICE1 for sea freight.
            get { return _IsSERVICE9; }
            set { _IsSERVICE9 = value; }
        }
        private string _IsSERVICE9 = "0";


        /// <summary>
        /// 海运拼箱LSS是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICE10
        {
            get { return _IsSERVICE10; }
            set { _IsSERVICE10 = value; }
        }
        private string _IsSERVICE10 = "0";


        /// <summary>
        /// 海运拼箱THC是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICE11
        {
            // THC for consolidated cargo is 3 + 8 = 11, which matches IsSERVICE3 above.
            get { return _IsSERVICE11; }
            set { _IsSERVICE11 = value; }
        }
        private string _IsSERVICE11 = "0";


        /// <summary>
        /// 海运拼箱提柜费是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICE12
        {
            get { return _IsSERVICE12; }
            set { _IsSERVICE12 = value; }
        }
        private string _IsSERVICE12 = "0";


        /// <summary>
        /// 海运拼箱内陆费是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICE13
        {
            get { return _IsSERVICE13; }
            set { _IsSERVICE13 = value; }
        }
        private string _IsSERVICE13 = "0";



        /// <summary>
        /// 海运拼箱报关费是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICE14
        {
            // This is the customs declaration charge for consolidated cargo, paired with
            // IsSERVICE6 (6 + 8 = 14).
            get { return _IsSERVICE14; }
            set { _IsSERVICE14 = value; }
        }
        private string _IsSERVICE14 = "0";


        /// <summary>
        /// 海运拼箱单证费是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICE15
        {
            get { return _IsSERVICE15; }
            set { _IsSERVICE15 = value; }
        }
        private string _IsSERVICE15 = "0";


        /// <summary>
        /// 海运拼箱CFS是否订舱服务 0否1是
        /// </summary>
        public string IsSERVICE16
        {
            get { return _IsSERVICE16; }
            set { _IsSERVICE16 = value; }
        }
        /// <summary>
        /// This is the last flag of the sea freight group, and like every field in this class it
        /// starts at "0".
        /// </summary>
        private string _IsSERVICE16 = "0";


        #endregion

        /// <summary>
        /// The constructor only sets the inherited table name; every flag already holds "0" because
        /// field initialisers run before this body.
        /// </summary>
        public MsOpApplyFeeService()
        {
            TableName = "op_apply";
        }
    }
}
