<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="sea_base_info.aspx.cs" Inherits="CalbeRo.BrinolorInfo.BrinolorInTradeList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="cc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>sea_base_info</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_allsearch">allsearch</label> <asp:TextBox ID="txt_allsearch" runat="server" />
        <label for="txt_endTime">endTime</label> <input type="text" id="txt_endTime" runat="server" />
        <label for="txt_enaTime">enaTime</label> <input type="text" id="txt_enaTime" runat="server" />
        <label for="txt_accdate">accdate</label> <asp:TextBox ID="txt_accdate" runat="server" />
        <asp:ImageButton ID="img_search" runat="server" OnClick="img_search_Click" AlternateText="search" />
        <asp:ImageButton ID="img_DeleteInfo" runat="server" OnClick="img_DeleteInfo_Click" AlternateText="DeleteInfo" />
        <asp:ImageButton ID="img_btnexcel" runat="server" OnClick="img_btnexcel_Click" AlternateText="btnexcel" />
        <asp:Repeater ID="repeaterMess" runat="server"></asp:Repeater>
        <input type="hidden" id="hid_saveallinfo" runat="server" />
        <input type="hidden" id="hid_singlevalue" runat="server" />
        <cc1:AspNetPager ID="AspNetPager1" runat="server" OnPageChanged="AspNetPager1_PageChanged" />
    </form>
</body>
</html>
