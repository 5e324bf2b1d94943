/*
 * Carries seven string values for a truck, its driver, company and team, each a plain read-write
 * property over a private field. No property checks or derives anything, so null and empty strings
 * pass through unchanged.
 */
namespace CalbeRo.Areas.TruckMng.Models.ValreRelBs
{
    public class ValreRelPcHeadRefValreRelTruck
    {
        private string _TruckNo;
        private string _DrvCode;
        private string _DrvName;
        private string _Mobile;
        private string _WORKNOTruckNo;
        private string _COMPANYNAME;
        private string _TEAMNAME;

        public string TruckNo
        {
            get
            {
                return this._TruckNo;
            }
            set
            {
                this._TruckNo = value;
            }
        }

        /// <summary>
        /// DrvCode, DrvName and Mobile share names with properties of the driver class, but the two
        /// types hold no reference to each other here.
        /// </summary>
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
        /// <summary>
        /// WORKNOTruckNo is stored apart from TruckNo, and nothing keeps the two in step, so
        /// changing TruckNo leaves it as it was.
        /// </summary>
        public string WORKNOTruckNo
        {
            get
            {
                return this._WORKNOTruckNo;
            }
            set
            {
                this._WORKNOTruckNo = value;
            }
        }
        public string COMPANYNAME
        {
            get
            {
                return this._COMPANYNAME;
            }
            set
            {
                this._COMPANYNAME = value;
            }
        }
        public string TEAMNAME
        {
            get { return this._TEAMNAME; }
            set
            {
                this._TEAMNAME = value;
            }
        }
    }
}
