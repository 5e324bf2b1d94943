<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsFeeCodeEdit.aspx.cs" Inherits="CalbeRo.ZenmerioFee.WmsFeeCodeEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsFeeCodeEdit</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_fee" runat="server"></div>
        <input type="hidden" id="h_templateid" runat="server" />
        <input type="hidden" id="h_feecache" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="h_feenamecache" runat="server" />
        <input type="hidden" id="h_custcache" runat="server" />
        <input type="hidden" id="h_cusname" runat="server" />
        <input type="hidden" id="h_custid" runat="server" />
        <input type="hidden" id="h_bsno" runat="server" />
    </form>
</body>
</html>
