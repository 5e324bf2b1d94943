<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpLetterTruckList.aspx.cs" Inherits="CalbeRo.BrinolorInfo.OpLetterTruckList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="cc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpLetterTruckList</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_startime">startime</label> <input type="text" id="txt_startime" runat="server" />
        <label for="txt_endtime">endtime</label> <input type="text" id="txt_endtime" runat="server" />
        <asp:CheckBox ID="check_load" runat="server" Text="check_load" />
        <asp:CheckBox ID="check_send" runat="server" Text="check_send" />
        <label for="txtmoresearch">moresearch</label> <asp:TextBox ID="txtmoresearch" runat="server" />
        <asp:ImageButton ID="img_btnsearch" runat="server" OnClick="img_btnsearch_Click" AlternateText="btnsearch" />
        <asp:ImageButton ID="img_DeleteInfo" runat="server" OnClick="img_DeleteInfo_Click" AlternateText="DeleteInfo" />
        <asp:Repeater ID="rep_letterTruck" runat="server" OnItemCommand="rep_letterTruck_ItemCommand"></asp:Repeater>
        <input type="hidden" id="hid_savedeleteinfo" runat="server" />
        <cc1:AspNetPager ID="AspNetPager1" runat="server" OnPageChanged="AspNetPager1_PageChanged" />
    </form>
</body>
</html>
