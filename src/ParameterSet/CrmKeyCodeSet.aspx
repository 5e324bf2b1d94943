<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmKeyCodeSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CrmKeyCodeSet" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmKeyCodeSet</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label3" runat="server" />
        <label for="ddlKEYTYPE">KEYTYPE</label> <asp:DropDownList ID="ddlKEYTYPE" runat="server" />
        <div id="btn_recvadd" runat="server"></div>
        <div id="btn_recvsave" runat="server"></div>
        <div id="btn_recvdel" runat="server"></div>
        <div id="btn_recvrefresh" runat="server"></div>
        <div id="mygrid_container_recv" runat="server"></div>
        <input type="hidden" id="h_cachename" runat="server" />
        <input type="hidden" id="h_cachetemplate" runat="server" />
        <input type="hidden" id="h_importtype" runat="server" />
        <input type="hidden" id="h_authority" runat="server" />
        <input type="hidden" id="h_recvauthority" runat="server" />
        <input type="hidden" id="h_custcache" runat="server" />
        <input type="hidden" id="h_cachehistory" runat="server" />
        <input type="hidden" id="h_historytype" runat="server" />
        <input type="hidden" id="h_historycachename" runat="server" />
        <input type="hidden" id="h_historyoptype" runat="server" />
        <input type="hidden" id="h_IsFeeGain" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="h_feecache" runat="server" />
    </form>
</body>
</html>
