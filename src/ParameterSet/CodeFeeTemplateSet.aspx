<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeFeeTemplateSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeFeeTemplateSet" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeFeeTemplateSet</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlBSTYPE">BSTYPE</label> <asp:DropDownList ID="ddlBSTYPE" runat="server" />
        <label for="ddlFEETYPE">FEETYPE</label> <asp:DropDownList ID="ddlFEETYPE" runat="server" />
        <label for="tbNAME">NAME</label> <asp:TextBox ID="tbNAME" runat="server" />
        <input type="button" id="Button1" runat="server" value="Button1" />
        <input type="button" id="imgAdd" runat="server" value="Add" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hid_sel" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
    </form>
</body>
</html>
