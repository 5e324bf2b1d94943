/*
 * Describes one container line linked to an operation through BSNO: container type and size,
 * counts, container and seal numbers, package count and kind, weights, volume, a remark and the
 * goods name. Every property is a plain get and set over a private field. The class neither
 * computes derived values such as TEU nor checks that the counts agree with each other.
 */
namespace CalbeRo.Models
{
    public class OpctnEntity
    {
        #region - 私有变量 -

        /// <summary>
        /// CTN_ID holds the line's own id as text. BSNO is a separate field that holds the
        /// operation number the line belongs to.
        /// </summary>
        private string _ctn_id;
        private string _bsno;
        private string _ctncode;
        private string _size;
        /// <summary>
        /// CTN is a string while CTNNUM and TEU are integers. CTNNUM and TEU start at 0, but CTN
        /// starts as null.
        /// </summary>
        private string _ctn;
        private int _ctnnum;
        private int _teu;
        private string _ctnall;
        private string _cntrno;
        private string _sealno;
        /// <summary>
        /// PKGS is an int, so package counts are whole numbers; nothing here rejects a negative
        /// value.
        /// </summary>
        private int _pkgs;
        /// <summary>
        /// KGS, CBM and TAREWEIGHT are decimals, which hold fractional weights and volumes in base
        /// ten and start at 0.
        /// </summary>
        private decimal _kgs;
        private decimal _cbm;
        private string _remark;
        private string _kindpkgs;

        private decimal _tareweight;
        #endregion
        /// <summary>
        /// Goodsname returns null until set. Its name is mixed case, unlike the upper-case names
        /// around it, so any code that binds by property name must use this exact spelling.
        /// </summary>
        private string _goodsname;

        public string Goodsname
        {
            get { return _goodsname; }
            set { _goodsname = value; }
        }

        #region - 公共属性 -

        #region - ctn_id -
        /// <summary>
        /// ctn_id
        /// </summary>
        public string CTN_ID
        {
            get { return _ctn_id; }
            set { _ctn_id = value; }
        }
        #endregion


        #region - 操作单号 -
        /// <summary>
        /// 操作单号
        /// </summary>
        public string BSNO
        {
            get { return _bsno; }
            set { _bsno = value; }
        }
        #endregion


        #region - 柜类型编码 -
        /// <summary>
        /// 柜类型编码
        /// </summary>
        public string CTNCODE
        {
            get { return _ctncode; }
            set { _ctncode = value; }
        }
        #endregion


        #region - 尺寸 -
        /// <summary>
        /// 尺寸
        /// </summary>
        public string SIZE
        {
            get { return _size; }
            set { _size = value; }
        }
        #endregion


        #region - 柜量 -
        /// <summary>
        /// 柜量
        /// </summary>
        public string CTN
        {
            get { return _ctn; }
            set { _ctn = value; }
        }
        #endregion


        #region - 标准柜量 -
        /// <summary>
        /// 标准柜量
        /// </summary>
        public int CTNNUM
        {
            get { return _ctnnum; }
            set { _ctnnum = value; }
        }
        #endregion


        #region - TEU -
        /// <summary>
        /// TEU
        /// </summary>
        public int TEU
        {
            get { return _teu; }
            set { _teu = value; }
        }
        #endregion


        #region - 集装箱尺寸和类型编码 -
        /// <summary>
        /// 集装箱尺寸和类型编码
        /// </summary>
        public string CTNALL
        {
            get { return _ctnall; }
            set { _ctnall = value; }
        }
        #endregion


        #region - 柜号 -
        /// <summary>
        /// 柜号
        /// </summary>
        public string CNTRNO
        {
            get { return _cntrno; }
            set { _cntrno = value; }
        }
        #endregion


        #region - 封条号 -
        /// <summary>
        /// 封条号
        /// </summary>
        public string SEALNO
        {
            get { return _sealno; }
            set { _sealno = value; }
        }
        #endregion


        #region - 件数 -
        /// <summary>
        /// 件数
        /// </summary>
        public int PKGS
        {
            get { return _pkgs; }
            set { _pkgs = value; }
        }
        #endregion


        #region - 货物重量 -
        /// <summary>
        /// 货物重量
        /// </summary>
        public decimal KGS
        {
            get { return _kgs; }
            set { _kgs = value; }
        }
        #endregion


        #region - 体积 -
        /// <summary>
        /// 体积
        /// </summary>
        public decimal CBM
        {
            get { return _cbm; }
            set { _cbm = value; }
        }
        #endregion


        #region - 备注 -
        /// <summary>
        /// 备注
        /// </summary>
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }
        #endregion


        #region - 包装类型 -
        /// <summary>
        /// 包装类型
        /// </summary>
        public string KINDPKGS
        {
            get { return _kindpkgs; }
            set { _kindpkgs = value; }
        }
        #endregion


        #region - 皮重 -
        /// <summary>
        /// TAREWEIGHT is stored separately from KGS. The class keeps the two weights side by side
        /// and never adds or subtracts them.
        /// </summary>
        public decimal TAREWEIGHT
        {
            get { return _tareweight; }
            set { _tareweight = value; }
        }
        #endregion










        #endregion
    }
}
