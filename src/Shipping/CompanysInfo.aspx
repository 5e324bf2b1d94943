<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CompanysInfo.aspx.cs" Inherits="CalbeRo.Shipping.CompanysInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CompanysInfo</title>
    <script type="text/javascript">
        // after a save: the tab frame (CompanysEdit.aspx) opens the saved record in all its tabs; alone, the form reopens it
        function reloadParent(id) {
            if (window.opener && window.opener.search) window.opener.search();
            if (parent !== window) parent.location = "CompanysEdit.aspx?handle=edit&id=" + encodeURIComponent(id);
            else location = "CompanysInfo.aspx?handle=edit&id=" + encodeURIComponent(id);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="btnAdd_Click" AlternateText="Add" />
        <asp:UpdatePanel ID="UpdatePanel3" runat="server" />
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" AlternateText="Enter" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="btnDel_Click" AlternateText="Del" />
        <asp:Label ID="Label1" runat="server" />
        <label for="tbCODENAME">CODENAME</label> <asp:TextBox ID="tbCODENAME" runat="server" />
        <label for="tbNAME">NAME</label> <asp:TextBox ID="tbNAME" runat="server" />
        <label for="tbFULLNAME">FULLNAME</label> <asp:TextBox ID="tbFULLNAME" runat="server" />
        <label for="tbENNAME">ENNAME</label> <asp:TextBox ID="tbENNAME" runat="server" />
        <label for="tbADDRESS">ADDRESS</label> <asp:TextBox ID="tbADDRESS" runat="server" />
        <label for="tbENADDRESS">ENADDRESS</label> <asp:TextBox ID="tbENADDRESS" runat="server" />
        <label for="tbOFFICEPHONE">OFFICEPHONE</label> <asp:TextBox ID="tbOFFICEPHONE" runat="server" />
        <label for="tbFAX">FAX</label> <asp:TextBox ID="tbFAX" runat="server" />
        <label for="tbWEBSITEURL">WEBSITEURL</label> <asp:TextBox ID="tbWEBSITEURL" runat="server" />
        <label for="tbEMAIL">EMAIL</label> <asp:TextBox ID="tbEMAIL" runat="server" />
        <label for="tbLICENSECODE">LICENSECODE</label> <asp:TextBox ID="tbLICENSECODE" runat="server" />
        <label for="tbTAXCODE">TAXCODE</label> <asp:TextBox ID="tbTAXCODE" runat="server" />
        <label for="tbBillRises">BillRises</label> <asp:TextBox ID="tbBillRises" runat="server" />
        <label for="tbChequePayable">ChequePayable</label> <asp:TextBox ID="tbChequePayable" runat="server" />
        <label for="tbBANKSHEAD">BANKSHEAD</label> <asp:TextBox ID="tbBANKSHEAD" runat="server" />
        <label for="tbPRTHEADXML1">PRTHEADXML1</label> <asp:TextBox ID="tbPRTHEADXML1" runat="server" />
        <label for="tbPRTHEADXML2">PRTHEADXML2</label> <asp:TextBox ID="tbPRTHEADXML2" runat="server" />
        <label for="tbPRTHEADXML3">PRTHEADXML3</label> <asp:TextBox ID="tbPRTHEADXML3" runat="server" />
        <label for="tbPRTHEADXML4">PRTHEADXML4</label> <asp:TextBox ID="tbPRTHEADXML4" runat="server" />
        <label for="tbPRTHEADXML5">PRTHEADXML5</label> <asp:TextBox ID="tbPRTHEADXML5" runat="server" />
        <img id="myimg" runat="server" src="../images/logo/default.gif" alt="LOGO" />
        <label for="myFile">myFile</label> <asp:FileUpload ID="myFile" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
    </form>
</body>
</html>
