/*
 * A plain data holder for one goods record: code, name, description, four decimal rates, a stop
 * flag, and three more display and type fields. Each property only reads or writes its backing
 * field, with no checks or conversion. Because the fields start as empty strings, zero or false, a
 * new instance returns no null strings unless a caller assigns null.
 */
using Newtonsoft.Json;

namespace CalbeRo.Areas.CommMng.Models
{
    /// <summary>
    /// Under Newtonsoft's default opt-out member serialization, the public properties are written
    /// under their own uppercase or mixed-case names, and the private fields are not written.
    /// </summary>
    [JsonObject]
    public class CodeGoodsModel
    {
        private string _gid = "";
        private string _goodcode = "";
        private string _goodname = "";
        private string _descrip = "";
        /// <summary>
        /// The four rates are decimals that default to 0, so an unset rate serializes as 0, not as
        /// a missing value.
        /// </summary>
        private decimal _arrate = 0;
        private decimal _aprate = 0;
        private decimal _aroutrate = 0;
        private decimal _apoutrate = 0;
        private bool _isstop = false;

        /// <summary>
        /// These three values are stored independently: nothing here derives CodeAndName from
        /// GOODCODE and GOODNAME, so callers must set it themselves.
        /// </summary>
        private string _CodeAndName = "";
        private string _GoodsTypeGID = "";
        private string _GoodsTypeName = "";
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        public string GOODCODE
        {
            set { _goodcode = value; }
            get { return _goodcode; }
        }
        public string GOODNAME
        {
            set { _goodname = value; }
            get { return _goodname; }
        }
        public string DESCRIP
        {
            set { _descrip = value; }
            get { return _descrip; }
        }
        public decimal   ARRATE
        {
            set { _arrate = value; }
            get { return _arrate; }
        }
        public decimal  APRATE
        {
            set { _aprate = value; }
            get { return _aprate; }
        }
        public decimal AROUTRATE
        {
            set { _aroutrate = value; }
            get { return _aroutrate; }
        }
        public decimal APOUTRATE
        {
            set { _apoutrate = value; }
            get { return _apoutrate; }
        }
        public bool ISSTOP
        {
            set { _isstop = value; }
            get { return _isstop; }
        }

        public string CodeAndName
        {
            set { _CodeAndName = value; }
            get { return _CodeAndName; }
        }
        public string GoodsTypeGID
        {
            set { _GoodsTypeGID = value; }
            get { return _GoodsTypeGID; }
        }
        public string GoodsTypeName
        {
            set { _GoodsTypeName = value; }
            get { return _GoodsTypeName; }
        }
    }
}
