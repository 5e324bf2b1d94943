<%@ WebHandler Language="C#" Class="CalbeRo.FeeCodes.INTTRAEDIExportAdapterHandler" %>
namespace CalbeRo.FeeCodes
{
    public class INTTRAEDIExportAdapterHandler : INTTRAEDIExportAdapter, System.Web.SessionState.IRequiresSessionState
    {
    }
}
