<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MultipleFeeSearchSetting.aspx.cs" Inherits="CalbeRo.Reports.MultipleFeeSearchSetting" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>MultipleFeeSearchSetting</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
