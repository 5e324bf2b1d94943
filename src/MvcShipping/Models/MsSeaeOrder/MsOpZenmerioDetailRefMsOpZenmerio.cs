/*
 * Holds a single BSNO string auto-property, which starts null and has no attributes.
 */
using CalbeRo.MvcShipping.Models.MsOpZenmerio;
using HcUtility.Core;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace CalbeRo.MvcShipping.Models.MsSeaeOrder
{
    public class MsOpZenmerioDetailRefMsOpZenmerio
    {
        public string BSNO { get; set; }
    }
}
