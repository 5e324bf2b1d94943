<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeRuleSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeRuleSet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeRuleSet</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" />
        <asp:CheckBox ID="cbISSTARTUSING" runat="server" />
        <asp:DropDownList ID="ddlRULETYPE" runat="server" OnSelectedIndexChanged="ddlRULETYPE_SelectedIndexChanged" AutoPostBack="true" />
        <asp:DropDownList ID="ddlRULENAME" runat="server" OnSelectedIndexChanged="ddlRULENAME_SelectedIndexChanged" AutoPostBack="true" />
        <asp:CheckBox ID="cbISALLOWEDITS" runat="server" />
        <asp:CheckBox ID="cbISCLEAREDINEARLY" runat="server" />
        <asp:TextBox ID="tbRULECONTENT" runat="server" />
        <asp:CheckBox ID="cbISCOMPANY" runat="server" />
        <asp:CheckBox ID="cbISDEPT" runat="server" />
        <asp:DropDownList ID="ddlRULEDATE" runat="server" />
        <asp:DropDownList ID="ddlRULEYEAR" runat="server"><asp:ListItem Value="2">2</asp:ListItem><asp:ListItem Value="4" Selected="True">4</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label1" runat="server" />
        <asp:TextBox ID="tbRULENOLENGTH" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:TextBox ID="tbRULENOSTART" runat="server" />
        <input type="hidden" id="hdGID" runat="server" />
    </form>
</body>
</html>
