<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OrderManagement.aspx.cs" Inherits="CalbeRo.Shipping.OrderManagement" %>
<%@ Register Src="~/wucGridView.ascx" TagName="wucGridView" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OrderManagement</title>
    <script type="text/javascript">
        // a bill's row (the grid calls these): a double click opens the bill in the link its row names, with its number
        function openLink(id, url) { window.open(url + encodeURIComponent(id)); return false; }
        function selectRow(id) { window.selectedId = id; }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:wucGridView ID="wucGridView1" runat="server" />
    </form>
</body>
</html>
