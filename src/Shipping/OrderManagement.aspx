<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OrderManagement.aspx.cs" Inherits="CalbeRo.Shipping.OrderManagement" %>
<%@ Register Src="~/wucGridView.ascx" TagName="wucGridView" TagPrefix="uc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OrderManagement</title>
</head>
<body>
    <form id="form1" runat="server">
        <uc1:wucGridView ID="wucGridView1" runat="server" />
    </form>
</body>
</html>
