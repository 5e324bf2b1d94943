/*
 * Holds four string values for a driver as read-write properties over private fields. Nothing is
 * checked, trimmed or converted, so any value, including null, is returned exactly as set.
 */
namespace CalbeRo.Areas.TruckMng.Models.ValreRelBs
{
    public class ValreRelPcHeadRefValreRelDriver
    {
        private string _DrvCode;
        private string _DrvName;
        private string _CodeAndName;
        private string _Mobile;
       

        public string DrvCode
        {
            get
            {
                return this._DrvCode;
            }
            set
            {
                this._DrvCode = value;
            }
        }

        public string DrvName
        {
            get
            {
                return this._DrvName;
            }
            set
            {
                this._DrvName = value;
            }
        }

        /// <summary>
        /// CodeAndName has its own field and is not built from DrvCode and DrvName, so setting
        /// either of those leaves it unchanged and callers must fill it themselves.
        /// </summary>
        public string CodeAndName
        {
            get
            {
                return this._CodeAndName;
            }
            set
            {
                this._CodeAndName = value;
            }
        }
        public string Mobile
        {
            get
            {
                return this._Mobile;
            }
            set
            {
                this._Mobile = value;
            }
        }

    }
}
