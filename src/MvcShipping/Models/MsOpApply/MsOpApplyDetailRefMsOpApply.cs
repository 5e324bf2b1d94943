/*
 * Holds a single business number string, exposed as BsNo, with no base class or table mapping.
 */
using HcUtility.Core;
namespace CalbeRo.MvcShipping.Models.MsOpApply
{
    //业务订单明细
    public class MsOpApplyDetailRefMsOpApply
    {
        private string po;//业务单号

        public string BsNo
        {
            get { return po; }
            set { po = value; }
        }



    }
}
