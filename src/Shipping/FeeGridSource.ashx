<%@ WebHandler Language="C#" Class="CalbeRo.Shipping.FeeGridSourceHandler" %>
namespace CalbeRo.Shipping
{
    public class FeeGridSourceHandler : FeeGridSource, System.Web.SessionState.IRequiresSessionState
    {
    }
}
