/*
 * Carries one container type record under numbered property names. Each property is a plain get
 * and set over a private field, with no checks, and the constructor assigns nothing.
 */
namespace CalbeRo.Models
{
    /// <summary>
    /// 箱型类参数
    /// </summary>
    public class JsonCodeCtnSetEntity
    {

        #region Model
        private string _ctnid;
        private string _ctnsize;
        private string _ctntype;
        private string _ctn;
        private string _edicode;
        private decimal? _ctnweight;
        private string _eexplain;
        private string _cexplain;
        #endregion Model

        #region 构造函数

        public JsonCodeCtnSetEntity()
        { }

        #endregion

        #region 公共属性

        /// <summary>
        /// CodeCtnSet1 through CodeCtnSet5 wrap _ctnid, _ctnsize, _ctntype, _ctn and _edicode, in
        /// that order.
        /// </summary>
        public string CodeCtnSet1
        {
            get { return _ctnid; }
            set { _ctnid = value; }
        }

        public string CodeCtnSet2
        {
            get { return _ctnsize; }
            set { _ctnsize = value; }
        }

        public string CodeCtnSet3
        {
            get { return _ctntype; }
            set { _ctntype = value; }
        }

        public string CodeCtnSet4
        {
            get { return _ctn; }
            set { _ctn = value; }
        }

        public string CodeCtnSet5
        {
            get { return _edicode; }
            set { _edicode = value; }
        }

        /// <summary>
        /// CodeCtnSet6 is the only numeric property and wraps the nullable _ctnweight, so a missing
        /// weight stays null rather than becoming zero; CodeCtnSet7 and CodeCtnSet8 wrap _eexplain
        /// and _cexplain.
        /// </summary>
        public decimal? CodeCtnSet6
        {
            get { return _ctnweight; }
            set { _ctnweight = value; }
        }

        public string CodeCtnSet7
        {
            get { return _eexplain; }
            set { _eexplain = value; }
        }

        public string CodeCtnSet8
        {
            get { return _cexplain; }
            set { _cexplain = value; }
        }

        #endregion

    }
}
