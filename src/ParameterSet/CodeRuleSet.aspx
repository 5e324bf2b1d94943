<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeRuleSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeRuleSet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeRuleSet</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" AlternateText="Enter" />
        <asp:CheckBox ID="cbISSTARTUSING" runat="server" Text="ISSTARTUSING" />
        <label for="ddlRULETYPE">RULETYPE</label> <asp:DropDownList ID="ddlRULETYPE" runat="server" OnSelectedIndexChanged="ddlRULETYPE_SelectedIndexChanged" AutoPostBack="true" />
        <label for="ddlRULENAME">RULENAME</label> <asp:DropDownList ID="ddlRULENAME" runat="server" OnSelectedIndexChanged="ddlRULENAME_SelectedIndexChanged" AutoPostBack="true" />
        <asp:CheckBox ID="cbISALLOWEDITS" runat="server" Text="ISALLOWEDITS" />
        <asp:CheckBox ID="cbISCLEAREDINEARLY" runat="server" Text="ISCLEAREDINEARLY" />
        <label for="tbRULECONTENT">RULECONTENT</label> <asp:TextBox ID="tbRULECONTENT" runat="server" />
        <asp:CheckBox ID="cbISCOMPANY" runat="server" Text="ISCOMPANY" />
        <asp:CheckBox ID="cbISDEPT" runat="server" Text="ISDEPT" />
        <label for="ddlRULEDATE">RULEDATE</label> <asp:DropDownList ID="ddlRULEDATE" runat="server" />
        <label for="ddlRULEYEAR">RULEYEAR</label> <asp:DropDownList ID="ddlRULEYEAR" runat="server"><asp:ListItem Value="2">2</asp:ListItem><asp:ListItem Value="4" Selected="True">4</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label1" runat="server" />
        <label for="tbRULENOLENGTH">RULENOLENGTH</label> <asp:TextBox ID="tbRULENOLENGTH" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="tbRULENOSTART">RULENOSTART</label> <asp:TextBox ID="tbRULENOSTART" runat="server" />
        <input type="hidden" id="hdGID" runat="server" />
    </form>
</body>
</html>
