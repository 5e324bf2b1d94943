<%@ WebHandler Language="C#" Class="CalbeRo.FeeCodes.CrmPriceCarrierLCLListAdapterHandler" %>
namespace CalbeRo.FeeCodes
{
    public class CrmPriceCarrierLCLListAdapterHandler : CrmPriceCarrierLCLListAdapter, System.Web.SessionState.IRequiresSessionState
    {
    }
}
