<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeLanesSetInfo.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeLanesSetInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeLanesSetInfo</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" />
        <div id="divibEnter" runat="server"></div>
        <asp:Label ID="Label6" runat="server" />
        <asp:TextBox ID="tbLANEID" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <asp:TextBox ID="tbLANE" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <asp:TextBox ID="tbLANEEN" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:TextBox ID="tbEDICODE" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdHandleType" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdLANE" runat="server" />
        <asp:ImageButton ID="ibEnter" runat="server" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" />
    </form>
</body>
</html>
