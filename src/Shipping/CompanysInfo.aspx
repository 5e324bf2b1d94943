<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CompanysInfo.aspx.cs" Inherits="CalbeRo.Shipping.CompanysInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CompanysInfo</title>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="btnAdd_Click" />
        <asp:UpdatePanel ID="UpdatePanel3" runat="server" />
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="btnDel_Click" />
        <asp:Label ID="Label1" runat="server" />
        <asp:TextBox ID="tbCODENAME" runat="server" />
        <asp:TextBox ID="tbNAME" runat="server" />
        <asp:TextBox ID="tbFULLNAME" runat="server" />
        <asp:TextBox ID="tbENNAME" runat="server" />
        <asp:TextBox ID="tbADDRESS" runat="server" />
        <asp:TextBox ID="tbENADDRESS" runat="server" />
        <asp:TextBox ID="tbOFFICEPHONE" runat="server" />
        <asp:TextBox ID="tbFAX" runat="server" />
        <asp:TextBox ID="tbWEBSITEURL" runat="server" />
        <asp:TextBox ID="tbEMAIL" runat="server" />
        <asp:TextBox ID="tbLICENSECODE" runat="server" />
        <asp:TextBox ID="tbTAXCODE" runat="server" />
        <asp:TextBox ID="tbBillRises" runat="server" />
        <asp:TextBox ID="tbChequePayable" runat="server" />
        <asp:TextBox ID="tbBANKSHEAD" runat="server" />
        <asp:TextBox ID="tbPRTHEADXML1" runat="server" />
        <asp:TextBox ID="tbPRTHEADXML2" runat="server" />
        <asp:TextBox ID="tbPRTHEADXML3" runat="server" />
        <asp:TextBox ID="tbPRTHEADXML4" runat="server" />
        <asp:TextBox ID="tbPRTHEADXML5" runat="server" />
        <img id="myimg" runat="server" alt="" />
        <asp:FileUpload ID="myFile" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
    </form>
</body>
</html>
