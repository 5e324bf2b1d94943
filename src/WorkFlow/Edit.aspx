<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Edit.aspx.cs" Inherits="CalbeRo.WorkFlow.Edit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Edit</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_wfname">wfname</label> <input type="text" id="txt_wfname" runat="server" />
        <label for="txt_wfdescription">wfdescription</label> <input type="text" id="txt_wfdescription" runat="server" />
        <label for="sel_workflowtype">workflowtype</label> <select id="sel_workflowtype" runat="server"></select>
        <label for="txt_company">company</label> <input type="text" id="txt_company" runat="server" />
        <input type="button" value="Company" onclick="window.open('CompanyTree.aspx?compid=' + encodeURIComponent(document.getElementById('h_compid').value))" />
        <label for="txt_wfcreateuser">wfcreateuser</label> <input type="text" id="txt_wfcreateuser" runat="server" />
        <label for="txt_wfcreatetime">wfcreatetime</label> <input type="text" id="txt_wfcreatetime" runat="server" />
        <asp:Button ID="btn_enter" runat="server" OnClick="btn_enter_Click" Text="enter" />
        <input type="hidden" id="h_module" runat="server" />
        <input type="hidden" id="h_handle" runat="server" />
        <input type="hidden" id="h_compid" runat="server" />
        <input type="hidden" id="h_workflowid" runat="server" />
    </form>
</body>
</html>
