<%@ WebHandler Language="C#" Class="CalbeRo.CW.CwVouchersAddDoGridSourceHandler" %>
namespace CalbeRo.CW
{
    public class CwVouchersAddDoGridSourceHandler : CwVouchersAddDoGridSource, System.Web.SessionState.IRequiresSessionState
    {
    }
}
