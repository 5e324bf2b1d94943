<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaImportEdit.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.SeaImportEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaImportEdit</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
