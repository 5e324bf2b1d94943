<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBusinessAdding.aspx.cs" Inherits="CalbeRo.FeeCodes.SeaExportInfoBusinessAddingAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBusinessAdding</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
