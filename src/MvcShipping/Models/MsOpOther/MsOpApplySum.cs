/*
 * Carries whole-number counts for a summary: NOBILL, sixteen numbered service counters and
 * CUSTOMSNUM, all int and all starting at zero. None has a ModelDB tag, and no constructor sets a
 * table name, so the class adds no tagged columns on top of ModelObjectBillHead. Values arrive
 * only through its setters or through JSON. Its SERVICE1 to SERVICE16 share names with the string
 * SERVICE properties on MsOpOtherEntity, so copying between the two by name needs a conversion
 * between text and number.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpOther
{
    [Newtonsoft.Json.JsonObject]
    public class MsOpApplySum : ModelObjectBillHead
    {
        /// <summary>
        /// Every count starts at 0, so a property never assigned reads as zero rather than missing,
        /// and the JSON output cannot tell the two apart.
        /// </summary>
        private int _nobill = 0;
        public int NOBILL
        {
            get { return _nobill; }
            set { _nobill = value; }
        }

        /// <summary>
        /// SERVICE1 to SERVICE16 run in order with no gaps; adding a seventeenth here keeps the
        /// names aligned only if MsOpOtherEntity gains a matching IsSERVICE and SERVICE pair.
        /// </summary>
        private int _SERVICE1 = 0;
        public int SERVICE1
        {
            get { return _SERVICE1; }
            set { _SERVICE1 = value; }
        }

        private int _SERVICE2 = 0;
        public int SERVICE2
        {
            get { return _SERVICE2; }
            set { _SERVICE2 = value; }
        }

        private int _SERVICE3 = 0;
        public int SERVICE3
        {
            get { return _SERVICE3; }
            set { _SERVICE3 = value; }
        }

        private int _SERVICE4 = 0;
        public int SERVICE4
        {
            get { return _SERVICE4; }
            set { _SERVICE4 = value; }
        }

        private int _SERVICE5 = 0;
        public int SERVICE5
        {
            get { return _SERVICE5; }
            set { _SERVICE5 = value; }
        }

        private int _SERVICE6 = 0;
        public int SERVICE6
        {
            get { return _SERVICE6; }
            set { _SERVICE6 = value; }
        }

        private int _SERVICE7 = 0;
        public int SERVICE7
        {
            get { return _SERVICE7; }
            set { _SERVICE7 = value; }
        }

        private int _SERVICE8 = 0;
        public int SERVICE8
        {
            get { return _SERVICE8; }
            set { _SERVICE8 = value; }
        }

        private int _SERVICE9 = 0;
        public int SERVICE9
        {
            get { return _SERVICE9; }
            set { _SERVICE9 = value; }
        }

        private int _SERVICE10 = 0;
        public int SERVICE10
        {
            get { return _SERVICE10; }
            set { _SERVICE10 = value; }
        }

        private int _SERVICE11 = 0;
        public int SERVICE11
        {
            get { return _SERVICE11; }
            set { _SERVICE11 = value; }
        }

        private int _SERVICE12 = 0;
        public int SERVICE12
        {
            get { return _SERVICE12; }
            set { _SERVICE12 = value; }
        }

        private int _SERVICE13 = 0;
        public int SERVICE13
        {
            get { return _SERVICE13; }
            set { _SERVICE13 = value; }
        }

        private int _SERVICE14 = 0;
        public int SERVICE14
        {
            get { return _SERVICE14; }
            set { _SERVICE14 = value; }
        }

        private int _SERVICE15 = 0;
        public int SERVICE15
        {
            get { return _SERVICE15; }
            set { _SERVICE15 = value; }
        }

        private int _SERVICE16 = 0;
        public int SERVICE16
        {
            get { return _SERVICE16; }
            set { _SERVICE16 = value; }
        }

        /// <summary>
        /// As an int like the other counters, CUSTOMSNUM holds whole numbers only, unlike the
        /// decimal KGS and CBM on MsOpOtherEntity.
        /// </summary>
        private int _customsnum = 0;
        public int CUSTOMSNUM
        {
            get { return _customsnum; }
            set { _customsnum = value; }
        }
    }
}
