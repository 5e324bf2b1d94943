
/*
 * Holds a truck's plate number, driver code and driver mobile number as plain string properties
 * for one truck record.
 */
namespace CalbeRo.Areas.TruckMng.Models.ValreRelBulkPc
{
    public class ValreRelPcHeadRefValreRelTruck
    {
        /// <summary>
        /// Sets nothing, so each property stays null until assigned.
        /// </summary>
        public ValreRelPcHeadRefValreRelTruck()
        {

        }

        /// <summary>
        /// 运输车车牌号
        /// </summary>
        private string _TruckNo;
        public string TruckNo
        {
            get { return _TruckNo; }
            // The setters store values as given, with no trimming or format check, so null or
            // empty strings pass through unchanged.
            set { _TruckNo = value; }
        }

        /// <summary>
        /// 司机代码
        /// </summary>
        private string _DrvCode;
        public string DrvCode
        {
            get { return _DrvCode; }
            set { _DrvCode = value; }
        }

        /// <summary>
        /// 司机手机号码
        /// </summary>
        private string _Mobile;
        public string Mobile
        {
            get { return _Mobile; }
            set { _Mobile = value; }
        }   
    }
}
