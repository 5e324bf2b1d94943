<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClientContactInfo.aspx.cs" Inherits="CalbeRo.CRM.CRMClientContactInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClientContactInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="btnAdd_Click" AlternateText="Add" />
        <img id="ibEnter" runat="server" alt="Enter" onclick="document.getElementById('btnEnter').click()" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="btnDel_Click" AlternateText="Del" />
        <asp:CheckBox ID="cbISSTOP" runat="server" Text="ISSTOP" />
        <label for="tbSHOWNAME">SHOWNAME</label> <asp:TextBox ID="tbSHOWNAME" runat="server" />
        <label for="tbJOB">JOB</label> <asp:TextBox ID="tbJOB" runat="server" />
        <label for="rblSEX">SEX</label> <asp:RadioButtonList ID="rblSEX" runat="server" />
        <label for="tbAGE">AGE</label> <asp:TextBox ID="tbAGE" runat="server" />
        <label for="ddlMARRY">MARRY</label> <asp:DropDownList ID="ddlMARRY" runat="server" />
        <label for="tbCHILDREN">CHILDREN</label> <asp:TextBox ID="tbCHILDREN" runat="server" />
        <label for="tbADDR">ADDR</label> <asp:TextBox ID="tbADDR" runat="server" />
        <label for="tbEMAIL">EMAIL</label> <asp:TextBox ID="tbEMAIL" runat="server" />
        <label for="tbTEL1">TEL1</label> <asp:TextBox ID="tbTEL1" runat="server" />
        <label for="tbTEL2">TEL2</label> <asp:TextBox ID="tbTEL2" runat="server" />
        <label for="tbTEL">TEL</label> <asp:TextBox ID="tbTEL" runat="server" />
        <label for="tbFAX1">FAX1</label> <asp:TextBox ID="tbFAX1" runat="server" />
        <label for="tbFAX2">FAX2</label> <asp:TextBox ID="tbFAX2" runat="server" />
        <label for="tbFAX">FAX</label> <asp:TextBox ID="tbFAX" runat="server" />
        <label for="tbMOBILE1">MOBILE1</label> <asp:TextBox ID="tbMOBILE1" runat="server" />
        <label for="tbMOBILE">MOBILE</label> <asp:TextBox ID="tbMOBILE" runat="server" />
        <label for="tbHOBBIES">HOBBIES</label> <asp:TextBox ID="tbHOBBIES" runat="server" />
        <asp:CheckBox ID="cbBIRTHDAY" runat="server" Text="BIRTHDAY" />
        <label for="tbBIRTHDAY">BIRTHDAY</label> <asp:TextBox ID="tbBIRTHDAY" runat="server" />
        <label for="tbBIRTHDAYDAY">BIRTHDAYDAY</label> <asp:TextBox ID="tbBIRTHDAYDAY" runat="server" />
        <asp:CheckBox ID="cbANNIVERSARY1" runat="server" Text="ANNIVERSARY1" />
        <label for="tbANNIVERSARY1">ANNIVERSARY1</label> <asp:TextBox ID="tbANNIVERSARY1" runat="server" />
        <asp:CheckBox ID="cbANNIVERSARY2" runat="server" Text="ANNIVERSARY2" />
        <label for="tbANNIVERSARY2">ANNIVERSARY2</label> <asp:TextBox ID="tbANNIVERSARY2" runat="server" />
        <label for="tbANNIVERSARYDAY1">ANNIVERSARYDAY1</label> <asp:TextBox ID="tbANNIVERSARYDAY1" runat="server" />
        <label for="tbANNIVERSARYDAY2">ANNIVERSARYDAY2</label> <asp:TextBox ID="tbANNIVERSARYDAY2" runat="server" />
        <label for="tbAREMARK1">AREMARK1</label> <asp:TextBox ID="tbAREMARK1" runat="server" />
        <label for="tbAREMARK2">AREMARK2</label> <asp:TextBox ID="tbAREMARK2" runat="server" />
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <asp:ImageButton ID="btnEnter" runat="server" OnClick="btnEnter_Click" AlternateText="Enter" style="display:none" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
    </form>
</body>
</html>
