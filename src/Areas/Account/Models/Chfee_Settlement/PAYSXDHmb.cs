/*
 * Holds one settlement bill-body row as a ModelObjectBillBody subclass, with two text keys and
 * three decimal values as plain get/set properties.
 */
using Newtonsoft.Json;


namespace CalbeRo.Areas.Account.Models.Chfee_Settlement
{
    public class PAYSXDHmb : HcUtility.Core.ModelObjectBillBody
    {

        public PAYSXDHmb()
        {
            // Each new instance names ch_fee_Settlement_PAYRMB as its inherited TableName.
            this.TableName = "ch_fee_Settlement_PAYRMB";
        }
        #region 立体模板逻辑需要的字段
        /// <summary>
        /// Text fields start as empty strings, so BSNO and BILLNO read null only after null is
        /// assigned.
        /// </summary>
        private string _BSNO = "";
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }


        private string _BILLNO = "";
        public string BILLNO
        {
            get { return _BILLNO; }
            set { _BILLNO = value;  }
        }

        /// <summary>
        /// Decimals start at 0, so unset values read as zero.
        /// </summary>
        private decimal _Amount = 0;
        public decimal Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }

        private decimal _SXF = 0;
        public decimal SXF
        {
            get { return _SXF; }
            set { _SXF = value; }
        }

        private decimal _DHF = 0;
        public decimal DHF
        {
            get { return _DHF; }
            set { _DHF = value; }
        }

        #endregion

    }
}
