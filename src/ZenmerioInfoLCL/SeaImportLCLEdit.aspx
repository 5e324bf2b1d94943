<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaImportLCLEdit.aspx.cs" Inherits="CalbeRo.ZenmerioInfoLCL.SeaImportLCLEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaImportLCLEdit</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
