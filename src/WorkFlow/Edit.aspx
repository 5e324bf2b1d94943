<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Edit.aspx.cs" Inherits="CalbeRo.WorkFlow.Edit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Edit</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="text" id="txt_wfname" runat="server" />
        <input type="text" id="txt_wfdescription" runat="server" />
        <select id="sel_workflowtype" runat="server"></select>
        <input type="text" id="txt_company" runat="server" />
        <input type="text" id="txt_wfcreateuser" runat="server" />
        <input type="text" id="txt_wfcreatetime" runat="server" />
        <asp:Button ID="btn_enter" runat="server" OnClick="btn_enter_Click" />
        <input type="hidden" id="h_module" runat="server" />
        <input type="hidden" id="h_handle" runat="server" />
        <input type="hidden" id="h_compid" runat="server" />
        <input type="hidden" id="h_workflowid" runat="server" />
    </form>
</body>
</html>
