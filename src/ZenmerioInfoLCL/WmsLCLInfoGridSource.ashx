<%@ WebHandler Language="C#" Class="CalbeRo.ZenmerioInfoLCL.WmsLCLInfoGridSourceHandler" %>
namespace CalbeRo.ZenmerioInfoLCL
{
    public class WmsLCLInfoGridSourceHandler : WmsLCLInfoGridSource, System.Web.SessionState.IRequiresSessionState
    {
    }
}
