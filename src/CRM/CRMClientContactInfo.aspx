<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientContactInfo.aspx.cs" Inherits="CalbeRo.CRM.CRMClientContactInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientContactInfo</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="btnAdd_Click" />
        <img id="ibEnter" runat="server" alt="" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="btnDel_Click" />
        <asp:CheckBox ID="cbISSTOP" runat="server" />
        <asp:TextBox ID="tbSHOWNAME" runat="server" />
        <asp:TextBox ID="tbJOB" runat="server" />
        <asp:RadioButtonList ID="rblSEX" runat="server" />
        <asp:TextBox ID="tbAGE" runat="server" />
        <asp:DropDownList ID="ddlMARRY" runat="server" />
        <asp:TextBox ID="tbCHILDREN" runat="server" />
        <asp:TextBox ID="tbADDR" runat="server" />
        <asp:TextBox ID="tbEMAIL" runat="server" />
        <asp:TextBox ID="tbTEL1" runat="server" />
        <asp:TextBox ID="tbTEL2" runat="server" />
        <asp:TextBox ID="tbTEL" runat="server" />
        <asp:TextBox ID="tbFAX1" runat="server" />
        <asp:TextBox ID="tbFAX2" runat="server" />
        <asp:TextBox ID="tbFAX" runat="server" />
        <asp:TextBox ID="tbMOBILE1" runat="server" />
        <asp:TextBox ID="tbMOBILE" runat="server" />
        <asp:TextBox ID="tbHOBBIES" runat="server" />
        <asp:CheckBox ID="cbBIRTHDAY" runat="server" />
        <asp:TextBox ID="tbBIRTHDAY" runat="server" />
        <asp:TextBox ID="tbBIRTHDAYDAY" runat="server" />
        <asp:CheckBox ID="cbANNIVERSARY1" runat="server" />
        <asp:TextBox ID="tbANNIVERSARY1" runat="server" />
        <asp:CheckBox ID="cbANNIVERSARY2" runat="server" />
        <asp:TextBox ID="tbANNIVERSARY2" runat="server" />
        <asp:TextBox ID="tbANNIVERSARYDAY1" runat="server" />
        <asp:TextBox ID="tbANNIVERSARYDAY2" runat="server" />
        <asp:TextBox ID="tbAREMARK1" runat="server" />
        <asp:TextBox ID="tbAREMARK2" runat="server" />
        <asp:TextBox ID="tbREMARK" runat="server" />
        <asp:ImageButton ID="btnEnter" runat="server" OnClick="btnEnter_Click" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
    </form>
</body>
</html>
