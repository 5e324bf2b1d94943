/*
 * Reuses the Jiekuan2Bodymb body for rows of CH_FEE and overrides the bill-number field name to
 * BXGID. Three added text properties are unmarked, while SETTLEMENT and INVOICENUM carry
 * ModelDBAttribute.
 */
using HcUtility.Core;

namespace CalbeRo.Areas.OA.Models.Baoxiao
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class BaoXiao2Bodymb : CalbeRo.Areas.OA.Models.Jiekuan.Jiekuan2Bodymb
    {
        public BaoXiao2Bodymb()
        {
            // The base constructor runs first, so this assignment replaces any table name
            // Jiekuan2Bodymb sets.
            this.TableName = "CH_FEE";
        }
        public override string GetBillNoFieldName()
        {
            return "BXGID";
            
        }


        /// <summary>
        /// Neither this property nor the next two carries a ModelDBAttribute.
        /// </summary>
        private string _JKTYPE_REF = string.Empty;
        public string JKTYPE_REF
        {
            get { return _JKTYPE_REF; }
            set { _JKTYPE_REF = value; }
        }

        private string _JKNAME = string.Empty;
        public string JKNAME
        {
            get { return _JKNAME; }
            set { _JKNAME = value; }
        }

        private string _JKDATE = string.Empty;
        public string JKDATE
        {
            get { return _JKDATE; }
            set { _JKDATE = value; }
        }

        /// <summary>
        /// Decimal defaulting to 0, so an unset settlement reads as zero, not empty.
        /// </summary>
        private decimal _SETTLEMENT = 0;
        [ModelDBAttribute]
        public decimal SETTLEMENT
        {
            get { return _SETTLEMENT; }
            set { _SETTLEMENT = value; }
        }

        private string _INVOICENUM = string.Empty;
        [ModelDBAttribute]
        public string INVOICENUM
        {
            get { return _INVOICENUM; }
            set { _INVOICENUM = value; }
        }
    }
}
