/*
 * Pairs a bill number F_NO and a BANK value with two decimal amounts, AMOUNT and DOAMOUNT, plus a
 * GID. It is serialized through JSON. No property has a ModelDB attribute and no table name is
 * set, unlike FinanceBodymb and Financemb.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.Import.Models.Finance
{
    [JsonObject]
    public class FinanceBank:ModelObjectBillHead
    {
       private string _GID = string.Empty;
       private string _F_NO = string.Empty;
        private string _BANK = string.Empty;
        private decimal _AMOUNT = 0;
        private decimal _DOAMOUNT = 0;

       public string GID { get { return _GID; } set { _GID = value; } }
       public string F_NO { get { return _F_NO; } set { _F_NO = value; } }
       public string BANK { get { return _BANK; } set { _BANK = value; } }
       public decimal AMOUNT { get { return _AMOUNT; } set { _AMOUNT = value; } }
       public decimal DOAMOUNT { get { return _DOAMOUNT; } set { _DOAMOUNT = value; } }

    
    }
}
