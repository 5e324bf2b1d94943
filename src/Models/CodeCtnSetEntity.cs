/*
 * Holds one container code setting as eight properties, each reading or writing its own private
 * field with no checks.
 */
namespace CalbeRo.Models
{
    public class CodeCtnSetEntity
    {
        /// <summary>
        /// Null until set; no key is generated here.
        /// </summary>
        private string _CTNID;
        private string _CTNSIZE;
        private string _CTNTYPE;
        /// <summary>
        /// CTN is independent of CTNSIZE and CTNTYPE; nothing combines them.
        /// </summary>
        private string _CTN;
        private string _EDICODE;
        /// <summary>
        /// Decimal, so it is 0 until set rather than null.
        /// </summary>
        private decimal _CTNWEIGHT;
        /// <summary>
        /// EEXPLAIN and CEXPLAIN are separate strings; setting one leaves the other unchanged.
        /// </summary>
        private string _EEXPLAIN;
        private string _CEXPLAIN;

            public string CTNID
        {
            get { return _CTNID; }
            set { _CTNID = value; }
        }
        public string CTNSIZE
        {
            get { return _CTNSIZE; }
            set { _CTNSIZE = value; }
        }
        public string CTNTYPE
        {
            get { return _CTNTYPE; }
            set { _CTNTYPE = value; }
        }
        public string CTN
        {
            get { return _CTN; }
            set { _CTN = value; }
        }
        public string EDICODE
        {
            get { return _EDICODE; }
            set { _EDICODE = value; }
        }
        public decimal CTNWEIGHT
        {
            get { return _CTNWEIGHT; }
            set { _CTNWEIGHT = value; }
        }
        public string EEXPLAIN
        {
            get { return _EEXPLAIN; }
            set { _EEXPLAIN = value; }
        }
        public string CEXPLAIN
        {
            get { return _CEXPLAIN; }
            set { _CEXPLAIN = value; }
        }
    }
}
