<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BrinolorCtnList.aspx.cs" Inherits="CalbeRo.BrinolorInfo.BrinolorCtnList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="cc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>BrinolorCtnList</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="span_Status" runat="server"></div>
        <asp:TextBox ID="txt_allsearch" runat="server" />
        <asp:RadioButton ID="rad_loadGood" runat="server" />
        <asp:RadioButton ID="rad_sendGood" runat="server" />
        <asp:ImageButton ID="imgbtn_search" runat="server" OnClick="imgbtn_search_Click" />
        <asp:DropDownList ID="drop_TRUCK" runat="server" />
        <asp:ImageButton ID="img_MakeLetterTruck" runat="server" OnClick="img_MakeLetterTruck_Click" />
        <asp:ImageButton ID="img_PrintLetterTruck" runat="server" OnClick="img_PrintLetterTruck_Click" />
        <asp:GridView ID="gridview_ctnlist" runat="server" AutoGenerateColumns="true" OnRowCommand="gridview_ctnlist_RowCommand" OnRowDataBound="gridview_ctnlist_RowDataBound" />
        <cc1:AspNetPager ID="AspNetPager1" runat="server" OnPageChanged="AspNetPager1_PageChanged" />
        <input type="hidden" id="hid_comanyid" runat="server" />
    </form>
</body>
</html>
