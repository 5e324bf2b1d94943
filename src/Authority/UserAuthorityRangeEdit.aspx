<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserAuthorityRangeEdit.aspx.cs" Inherits="CalbeRo.Authority.UserAuthorityRangeEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>UserAuthorityRangeEdit</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_range" runat="server"></div>
        <input type="hidden" id="h_step" runat="server" />
        <input type="hidden" id="h_workflow" runat="server" />
        <input type="hidden" id="h_checkuser" runat="server" />
    </form>
</body>
</html>
