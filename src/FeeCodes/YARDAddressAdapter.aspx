<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="YARDAddressAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.YARDAddressAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>YARDAddressAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
