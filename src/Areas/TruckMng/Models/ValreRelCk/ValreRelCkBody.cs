using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelCk
{
    /// <summary>
    /// 车柜 -> 装柜单
    /// </summary>
    [JsonObject]
    public class ValreRelCkBody : ModelObjectBillBody
    {
        /// <summary>
        /// Starts empty rather than "*". It must be given the owning header's bill number before
        /// saving, or the line has no parent key.
        /// </summary>
        private string _billNo = string.Empty;
        /// <summary>
        /// Together with BillNo it forms the primary key, so two lines of one bill must not share a
        /// SerialNo.
        /// </summary>
        private decimal _serialNo = 0;
        private string _wlCode = string.Empty;
        private string _cwCode = string.Empty;
        private string _pluCode = string.Empty;
        private string _pluCode_Ref = string.Empty;
        private string _pluName = string.Empty;
        private string _spec = string.Empty;
        private decimal _weight = 0;
        private string _volume = string.Empty;
        private string _unit = string.Empty;
        private string _pcNo = string.Empty;
        private decimal _ckCount = 0;
        private string _remark = string.Empty;

        /// <summary>
        /// Only the table is set here. No identifier is generated for a line.
        /// </summary>
        public ValreRelCkBody()
        {
            this.TableName = "tValreRelCkBody";
        }


        /// <summary>
        /// 单据编号(表头单据编号)	BillNo	nvarchar(20)	20	0	False	False	False	False	False
        /// </summary> 
        [ModelDB(MDBType = ModelDBOprationType.AllAble, IsPrimary = true)]
        public string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; }
        }
        /// <summary>
        /// 序列号	SerialNo	decimal	18	0	False	False	False	False	False
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.AllAble, IsPrimary = true)]
        public decimal SerialNo
        {
            get { return _serialNo; }
            set { _serialNo = value; }
        }
        /// <summary>
        /// 物流编码	WlCode	nvarchar(20)	20		True	False	False	False	False
        /// </summary> 
        [ModelDB]
        public string WlCode
        {
            get { return _wlCode; }
            set { _wlCode = value; }
        }
        /// <summary>
        /// 仓位编号	CwCode	nvarchar(20)	20		True	False	False	False	False
        /// </summary> 
        [ModelDB]
        public string CwCode
        {
            get { return _cwCode; }
            set { _cwCode = value; }
        }
        /// <summary>
        /// 货品代号	PluCode	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string PluCode
        {
            get { return _pluCode; }
            set { _pluCode = value; }
        }
        /// <summary>
        /// 联接字段	PluCode_ref	nvarchar(160)	160		True	False	False	False	False
        /// </summary>
        public string PluCode_Ref
        {
            get { return _pluCode_Ref; }
            set { _pluCode_Ref = value; }
        }
        /// <summary>
        /// 货品名称	PluName	nvarchar(50)	50	0	False	False	False	False	False
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string PluName
        {
            get { return _pluName; }
            set { _pluName = value; }
        }
        /// <summary>
        /// 规格	Spec	nvarchar(50)	50	0	False	False	False	False	False
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string Spec
        {
            get { return _spec; }
            set { _spec = value; }
        }
        /// <summary>
        /// 重量	Weight	decimal	18	4	True	False	False	False	False
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public decimal Weight
        {
            get { return _weight; }
            set { _weight = value; }
        }
        /// <summary>
        /// 体积	Volume	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string Volume
        {
            get { return _volume; }
            set { _volume = value; }
        }
        /// <summary>
        /// 单位	Unit	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }
        /// <summary>
        /// 排产单单号	PcNo	nvarchar(20)	20		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string PcNo
        {
            get { return _pcNo; }
            set { _pcNo = value; }
        }
        /// <summary>
        /// 装柜件数	CkCount	decimal	18	0	True	False	False	False	False
        /// </summary>
        [ModelDB]
        public decimal CkCount
        {
            get { return _ckCount; }
            set { _ckCount = value; }
        }
        /// <summary>
        /// 备注	Remark	nvarchar(255)	255		True	False	False	False	False
        /// </summary>
        [ModelDB]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

    }
}
