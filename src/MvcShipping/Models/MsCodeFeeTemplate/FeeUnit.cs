/*
 * Carries a single UNIT string, null until set, with no base class or attributes.
 */
namespace CalbeRo.MvcShipping.Models.MsCodeFeeTemplate
{
   public class FeeUnit
    {
       private string _UNIT;
       public string UNIT
       {
           get { return _UNIT; }
           set { _UNIT = value; }
       }
    }
}
