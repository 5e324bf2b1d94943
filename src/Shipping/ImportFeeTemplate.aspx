<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ImportFeeTemplate.aspx.cs" Inherits="CalbeRo.Shipping.ImportFeeTemplate" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ImportFeeTemplate</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlBSTYPE">BSTYPE</label> <asp:DropDownList ID="ddlBSTYPE" runat="server" />
        <label for="tbNAME">NAME</label> <asp:TextBox ID="tbNAME" runat="server" />
        <input type="button" id="Button1" runat="server" value="Button1" />
        <input type="button" id="imgAdd" runat="server" value="Add" />
        <div id="mygrid_container_feetemplate" runat="server"></div>
        <div id="mygrid_container_fee" runat="server"></div>
        <input type="button" id="btn_import" runat="server" value="import" />
        <input type="button" id="btn_cancel" runat="server" value="cancel" />
        <input type="hidden" id="h_type" runat="server" />
        <input type="hidden" id="h_templateid" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="h_cachename" runat="server" />
        <input type="hidden" id="h_postcachename" runat="server" />
        <input type="hidden" id="hid_sel" runat="server" />
    </form>
</body>
</html>
