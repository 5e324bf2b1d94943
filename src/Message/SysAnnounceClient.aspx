<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SysAnnounceClient.aspx.cs" Inherits="CalbeRo.Message.SysAnnounceClient" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SysAnnounceClient</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_read">read</label> <select id="sel_read" runat="server"><option value="0" selected="selected">全部</option><option value="1">未阅</option><option value="2">已阅</option><option value="3">已收藏</option><option value="4">已删除</option></select>
        <div id="mygrid_container_message" runat="server"></div>
        <label for="tbDESCRIPTION">DESCRIPTION</label> <asp:TextBox ID="tbDESCRIPTION" runat="server" />
        <label for="tbANNOUNCECONTENT">ANNOUNCECONTENT</label> <asp:TextBox ID="tbANNOUNCECONTENT" runat="server" />
        <input type="hidden" id="h_message" runat="server" />
        <input type="hidden" id="h_userid" runat="server" />
        <input type="hidden" id="h_posttype" runat="server" />
        <input type="hidden" id="h_messageid" runat="server" />
        <input type="hidden" id="hdiIncludeTop" runat="server" />
        <input type="hidden" id="hdiNotIncludeTop" runat="server" />
        <input type="hidden" id="hdISEDIT" runat="server" />
        <asp:Button ID="btChanged" runat="server" Text="Changed" />
    </form>
</body>
</html>
