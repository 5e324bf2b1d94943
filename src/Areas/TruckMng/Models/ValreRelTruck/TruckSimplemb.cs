/*
 * Holds one truck's plate number, driver code and name, contact phone, truck number, company name
 * and team name as seven plain string properties, each backed by a private field with no checks or
 * conversion, so values go in and come out exactly as assigned.
 */
namespace CalbeRo.Areas.TruckMng.Models.ValreRelTruck
{
    /// <summary>
    /// 运输车辆基本信息
    /// </summary>
    public class TruckSimplemb
    {
        /// <summary>
        /// 卡车车牌号
        /// </summary>
        private string truckNo;
        /// <summary>
        /// 司机编号
        /// </summary>
        private string drvCode;
        /// <summary>
        /// 司机姓名
        /// </summary>
        private string drvName;
        /// <summary>
        /// 联系电话
        /// </summary>
        private string mobile;
        /// <summary>
        /// 卡车编号
        /// </summary>
        private string workNoTruckNo;
        /// <summary>
        /// 单位名
        /// </summary>
        private string companyName;
        /// <summary>
        /// 班组名
        /// </summary>
        private string teamName;
        /// <summary>
        /// 卡车车牌号
        /// </summary>
        public string TruckNo
        {
            get
            {
                // Returns null until the setter has run, because the backing field has no
                // initializer, so callers must handle a missing plate number.
                return truckNo;
            }
            set
            {
                // Stores the value as given: null, empty or untrimmed strings are kept unchanged,
                // and a later assignment simply overwrites the earlier one.
                this.truckNo = value;
            }
        }
        /// <summary>
        /// 司机编号
        /// </summary>
        public string DrvCode
        {
            get
            {
                return drvCode;
            }
            set
            {
                this.drvCode = value;
            }
        }
        /// <summary>
        /// 司机姓名
        /// </summary>
        public string DrvName
        {
            get
            {
                return drvName;
            }
            set
            {
                this.drvName = value;
            }
        }
        /// <summary>
        /// 联系电话
        /// </summary>
        public string Mobile
        {
            get
            {
                return mobile;
            }
            set
            {
                // No format check is made on the phone number, so any string, including letters or
                // null, is accepted.
                this.mobile = value;
            }
        }
        /// <summary>
        /// 卡车编号
        /// </summary>
        public string WORKNOTruckNo
        {
            get
            {
                return workNoTruckNo;
            }
            set
            {
                this.workNoTruckNo = value;
            }
        }
        /// <summary>
        /// 单位名
        /// </summary>
        public string COMPANYNAME
        {
            get
            {
                return companyName;
            }
            set
            {
                this.companyName = value;
            }
        }
        /// <summary>
        /// 班组名
        /// </summary>
        public string TEAMNAME
        {
            get
            {
                return teamName;
            }
            set
            {
                // Like every setter here, assigning raises no change notification, so anything
                // bound to this object will not refresh on its own.
                this.teamName = value;
            }
        }
    }
}
