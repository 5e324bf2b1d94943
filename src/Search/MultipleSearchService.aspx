<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MultipleSearchService.aspx.cs" Inherits="CalbeRo.Search.MultipleSearchService" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>MultipleSearchService</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
