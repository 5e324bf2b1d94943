/*
 * Makes a new voucher identifier: a new GUID without its hyphens, prefixed with "VOU", giving a
 * 35-character string.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;

namespace CalbeRo.MvcShipping.DAL.MsCwVouchersGlChFeeDAL
{
    public partial class MsCwVouchersGlChFeeDAL
    {
        public static string getGid() {
            string gid = System.Guid.NewGuid().ToString();
            gid = gid.Replace("-", "");
            gid = "VOU" + gid;
            return gid;
        }

    }
}
