/*
 * Holds four strings as plain get/set properties over private fields, with no validation or
 * derived logic; each is null until assigned.
 */
namespace CalbeRo.Areas.TruckMng.Models.ValreRelDjPc
{
    public class ValreRelPcHeadRefValreRelDriver
    {
        private string _DrvCode;
        public string DrvCode
        {
            get { return _DrvCode; }
            set { _DrvCode = value; }
        }

        private string _DrvName;
        public string DrvName
        {
            get { return _DrvName; }
            set { _DrvName = value; }
        }

        /// <summary>
        /// Stored on its own rather than built from DrvCode and DrvName, so callers must set it
        /// themselves to keep the three consistent.
        /// </summary>
        private string _CodeAndName;
        public string CodeAndName
        {
            get { return _CodeAndName; }
            set { _CodeAndName = value; }
        }

        private string _Mobile;
        public string Mobile
        {
            get { return _Mobile; }
            set { _Mobile = value; }
        }
    }
}
