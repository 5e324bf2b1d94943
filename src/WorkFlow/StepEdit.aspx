<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="StepEdit.aspx.cs" Inherits="CalbeRo.WorkFlow.StepEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>StepEdit</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_steps" runat="server"></div>
        <input type="hidden" id="h_workflowid" runat="server" />
        <input type="hidden" id="h_userid" runat="server" />
        <input type="hidden" id="h_showname" runat="server" />
        <input type="hidden" id="h_cache" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
    </form>
</body>
</html>
