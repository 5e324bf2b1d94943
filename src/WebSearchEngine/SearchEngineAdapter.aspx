<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SearchEngineAdapter.aspx.cs" Inherits="CalbeRo.WebSearchEngine.SearchEngineAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SearchEngineAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="button" id="btn_request" runat="server" value="request" onclick="document.getElementById('form1').submit()" />
        <label for="txt_val">val</label> <textarea id="txt_val" runat="server"></textarea>
    </form>
</body>
</html>
