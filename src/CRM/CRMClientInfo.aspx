<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientInfo.aspx.cs" Inherits="CalbeRo.CRM.CRMClientInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientInfo</title>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="btnAdd_Click" />
        <img id="ibEnter" runat="server" alt="" />
        <img id="imgDel" runat="server" alt="" />
        <asp:TextBox ID="txtName" runat="server" />
        <asp:TextBox ID="txtCode" runat="server" />
        <asp:TextBox ID="txtShortName" runat="server" />
        <asp:TextBox ID="txtEnShortName" runat="server" />
        <asp:TextBox ID="txtEnName" runat="server" />
        <asp:TextBox ID="txtENFULLNAME2" runat="server" />
        <asp:TextBox ID="txtENFULLNAME3" runat="server" />
        <asp:TextBox ID="txtAddress" runat="server" />
        <asp:TextBox ID="txtPrincipal" runat="server" />
        <asp:TextBox ID="txtPhone1" runat="server" />
        <asp:TextBox ID="txtPhone2" runat="server" />
        <asp:TextBox ID="txtPhone3" runat="server" />
        <asp:TextBox ID="txtEmail" runat="server" />
        <asp:TextBox ID="txtFax1" runat="server" />
        <asp:TextBox ID="txtFax2" runat="server" />
        <asp:TextBox ID="txtFax3" runat="server" />
        <asp:TextBox ID="txtWeb" runat="server" />
        <asp:TextBox ID="txtAREA" runat="server" />
        <asp:TextBox ID="txtPRODUCT" runat="server" />
        <asp:TextBox ID="txtCTNNUM" runat="server" />
        <asp:CheckBox ID="cbISLANE1" runat="server" />
        <asp:CheckBox ID="cbISLANE2" runat="server" />
        <asp:CheckBox ID="cbISLANE3" runat="server" />
        <asp:CheckBox ID="cbISLANE4" runat="server" />
        <asp:CheckBox ID="cbISLANE5" runat="server" />
        <asp:CheckBox ID="cbISLANE6" runat="server" />
        <asp:CheckBox ID="cbISLANE7" runat="server" />
        <asp:CheckBox ID="cbISLANE8" runat="server" />
        <asp:CheckBox ID="cbISLANE9" runat="server" />
        <asp:CheckBox ID="cbISLANE10" runat="server" />
        <asp:CheckBox ID="cbISLANE11" runat="server" />
        <asp:CheckBox ID="cbISLANE12" runat="server" />
        <asp:CheckBox ID="cbISLANE13" runat="server" />
        <asp:TextBox ID="txtREMARK" runat="server" />
        <asp:Image ID="Image1" runat="server" />
        <asp:Image ID="Image2" runat="server" />
        <asp:FileUpload ID="FileUpload1" runat="server" />
        <asp:FileUpload ID="FileUpload2" runat="server" />
        <asp:TextBox ID="txtFPTT1" runat="server" />
        <asp:TextBox ID="txtFPTT2" runat="server" />
        <asp:TextBox ID="txtRMBZPTT" runat="server" />
        <asp:TextBox ID="txtRMBBank" runat="server" />
        <asp:TextBox ID="txtRMBCode" runat="server" />
        <asp:TextBox ID="txtRMBNum" runat="server" />
        <asp:TextBox ID="txtUSDZPTT" runat="server" />
        <asp:TextBox ID="txtUSDBank" runat="server" />
        <asp:TextBox ID="txtUSDCode" runat="server" />
        <asp:TextBox ID="txtUSDNum" runat="server" />
        <asp:DropDownList ID="ddlJSFS" runat="server"><asp:ListItem Value="" Selected="True"></asp:ListItem><asp:ListItem Value="月结">月结</asp:ListItem></asp:DropDownList>
        <asp:TextBox ID="txtUSDHL" runat="server" />
        <input type="hidden" id="hd_Name" runat="server" />
        <input type="hidden" id="hd_ShortName" runat="server" />
        <input type="hidden" id="hd_Code" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdhandle" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hdIMAGEURL" runat="server" />
        <input type="hidden" id="hdIMAGEURL2" runat="server" />
        <asp:Button ID="btnEnter" runat="server" OnClick="btnEnter_Click" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="btnDel_Click" />
    </form>
</body>
</html>
