/*
 * Plain data holder of nine fields: each upper-case property reads and writes its private field
 * directly with no checks, and the empty constructor leaves the strings null, TEAMTYPE at 0 and
 * ISTEAMSTATUS false.
 */
namespace CalbeRo.Models
{
    public class OpCtnTruckEntity
    {
        private string _gid;		//编号
        private string _ctn_id;		//箱号
        private string _le_id;		//装拆箱单号
        private int _teamtype;		//车队类型 0工地→堆场前段 1工地←堆场后段 2堆场前段→码头 3堆场后段←码头 4堆场前段↔堆场后段
        private bool _isteamstatus;		//车队状态 true启用
        private string _truckno;		//车牌号
        private string _driver;		//司机姓名
        private string _identitycard;		//身份证
        private string _mobile;		//手机号
        public OpCtnTruckEntity()
        { }
        #region Model
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        public string CTN_ID
        {
            set { _ctn_id = value; }
            get { return _ctn_id; }
        }
        public string LE_ID
        {
            set { _le_id = value; }
            get { return _le_id; }
        }
        /// <summary>
        /// Any int is accepted; nothing limits it to the codes listed on _teamtype.
        /// </summary>
        public int TEAMTYPE
        {
            set { _teamtype = value; }
            get { return _teamtype; }
        }
        /// <summary>
        /// A new instance starts at false, which the note on _isteamstatus reads as not enabled.
        /// </summary>
        public bool ISTEAMSTATUS
        {
            set { _isteamstatus = value; }
            get { return _isteamstatus; }
        }
        public string TRUCKNO
        {
            set { _truckno = value; }
            get { return _truckno; }
        }
        public string DRIVER
        {
            set { _driver = value; }
            get { return _driver; }
        }
        /// <summary>
        /// IDENTITYCARD and MOBILE are both stored as free text with no format check.
        /// </summary>
        public string IDENTITYCARD
        {
            set { _identitycard = value; }
            get { return _identitycard; }
        }
        public string MOBILE
        {
            set { _mobile = value; }
            get { return _mobile; }
        }
        #endregion Model
    }
}
