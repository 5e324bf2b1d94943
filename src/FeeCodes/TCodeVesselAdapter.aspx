<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TCodeVesselAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.TCodeVesselAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>TCodeVesselAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
