/*
 * Holds one head record bound to table "ch_dui" and opted into Newtonsoft JSON serialization.
 * Members marked ModelDB are tied to storage, with DUINO as the primary key. The status text, the
 * invoice flag and every decimal amount carry no such mark. Every accessor is a plain get and set,
 * so no member checks, trims or derives a value. A caller fills each one, and anything left unset
 * keeps the default given on its field.
 */
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsChDui
{
    [JsonObject]
    public class ChDui : ModelObjectBillHead
    {
        public ChDui()
        {
            // The table name is set in the constructor, so every new instance starts bound to
            // "ch_dui", including one built by a JSON deserializer through this constructor.
            TableName = "ch_dui";
        }

        /// <summary>
        /// The key defaults to "*" rather than null, so a fresh head carries a non-empty key until
        /// a caller assigns one. It is the only member here marked as primary key.
        /// </summary>
        private string _duino = "*";
        [ModelDB(MDBType=ModelDBOprationType.Primary, IsPrimary =true)]
        public string DUINO
        {
            get { return _duino; }
            set { _duino = value; }
        }

        private string _custname;
        [ModelDB]
        public string CUSTNAME
        {
            get { return _custname; }
            set { _custname = value; }
        }
        /// <summary>
        /// The date is kept as a string, so no format is parsed or enforced here; whatever text is
        /// set is stored as given.
        /// </summary>
        private string _duidate;
        [ModelDB]
        public string DUIDATE
        {
            get { return _duidate; }
            set { _duidate = value; }
        }
        private string _dm_id;
        [ModelDB]
        public string DM_ID
        {
            get { return _dm_id; }
            set { _dm_id = value; }
        }

       
        private string _op;
        [ModelDB]
        public string OP
        {
            get { return _op; }
            set { _op = value; }
        }
        private string _duiname;
        [ModelDB]
        public string DUINAME
        {
            get { return _duiname; }
            set { _duiname =value; }
        }

        private string _dc;
        [ModelDB]
        public string DC
        {
            get { return _dc; }
            set { _dc = value; }
        }

        private string _isnostl;
        [ModelDB]
        public string ISNOSTL
        {
            get { return _isnostl; }
            set { _isnostl = value; }
        }

        private string _isnotax;
        [ModelDB]
        public string ISNOTAX
        {
            get { return _isnotax; }
            set { _isnotax = value; }
        }

        private string _remarks;
        [ModelDB]
        public string REMARKS
        {
            get { return _remarks; }
            set { _remarks = value; }
        }

        /// <summary>
        /// Starts at 2 and is mapped to storage. BILLSTATUSREF has its own separate default, and
        /// neither setter updates the other, so code that changes one must set both.
        /// </summary>
        private int _billstatus = 2;
        [ModelDB]
        public int BILLSTATUS
        {
            get { return _billstatus; }
            set { _billstatus = value; }
        }

        /// <summary>
        /// This member has no ModelDB mark, so unlike BILLSTATUS it is not tied to a stored column
        /// by this class.
        /// </summary>
        private string _billstatusref = "新建";
        public string BILLSTATUSREF
        {
            get { return _billstatusref; }
            set { _billstatusref = value; }
        }

        /// <summary>
        /// Also unmarked, with a fixed text default. It is a string rather than a bool, so callers
        /// compare text.
        /// </summary>
        private string _isinvoice = "否";

        public string ISINVOICE
        {
            get { return _isinvoice; }
            set { _isinvoice = value; }
        }

        /// <summary>
        /// From here down every decimal starts at 0 and is unmarked. Each plain amount has a
        /// BAL-prefixed partner, but no member computes a partner or a TTL value from the others,
        /// so a caller must fill all of them consistently.
        /// </summary>
        private decimal _RMBDR = 0;
        public decimal RMBDR
        {
            get { return _RMBDR; }
            set { _RMBDR = value; }
        }

        private decimal _RMBCR = 0;
        public decimal RMBCR
        {
            get { return _RMBCR; }
            set { _RMBCR = value; }
        }

        private decimal _BALRMBDR = 0;
        public decimal BALRMBDR
        {
            get { return _BALRMBDR; }
            set { _BALRMBDR = value; }
        }

        private decimal _BALRMBCR = 0;
        public decimal BALRMBCR
        {
            get { return _BALRMBCR; }
            set { _BALRMBCR = value; }
        }

        private decimal _USDDR = 0;
        public decimal USDDR
        {
            get { return _USDDR; }
            set { _USDDR = value; }
        }

        private decimal _USDCR = 0;
        public decimal USDCR
        {
            get { return _USDCR; }
            set { _USDCR = value; }
        }

        private decimal _BALUSDDR = 0;
        public decimal BALUSDDR
        {
            get { return _BALUSDDR; }
            set { _BALUSDDR = value; }
        }

        private decimal _BALUSDCR = 0;
        public decimal BALUSDCR
        {
            get { return _BALUSDCR; }
            set { _BALUSDCR = value; }
        }
        private decimal _OTDR = 0;
        public decimal OTDR
        {
            get { return _OTDR; }
            set { _OTDR = value; }
        }
        private decimal _BALOTDR = 0;
        public decimal BALOTDR
        {
            get { return _BALOTDR; }
            set { _BALOTDR = value; }
        }

        private decimal _OTCR = 0;
        public decimal OTCR
        {
            get { return _OTCR; }
            set { _OTCR = value; }
        }

        private decimal _BALOTCR = 0;
        public decimal BALOTCR
        {
            get { return _BALOTCR; }
            set { _BALOTCR = value; }
        }

        private decimal _TTLDR = 0;
        public decimal TTLDR
        {
            get { return _TTLDR; }
            set { _TTLDR = value; }
        }

        private decimal _BALTTLDR = 0;
        public decimal BALTTLDR
        {
            get { return _BALTTLDR; }
            set { _BALTTLDR = value; }
        }

        private decimal _TTLCR = 0;
        public decimal TTLCR
        {
            get { return _TTLCR; }
            set { _TTLCR = value; }
        }

        private decimal _BALTTLCR = 0;
        public decimal BALTTLCR
        {
            get { return _BALTTLCR; }
            set { _BALTTLCR = value; }
        }
    }
}
