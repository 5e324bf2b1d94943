<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsList.aspx.cs" Inherits="CalbeRo.PRITEVIK.WmsList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsList</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_wmsno">wmsno</label> <asp:TextBox ID="txt_wmsno" runat="server" />
        <label for="txt_CLIENTBSNO">CLIENTBSNO</label> <asp:TextBox ID="txt_CLIENTBSNO" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"></select>
        <asp:Label ID="Label1" runat="server" />
        <label for="tbWMSDATE">WMSDATE</label> <asp:TextBox ID="tbWMSDATE" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="tbWMSDATE2">WMSDATE2</label> <asp:TextBox ID="tbWMSDATE2" runat="server" />
        <input type="button" id="Button1" runat="server" value="Button1" />
        <input type="button" id="Button2" runat="server" value="Button2" />
        <div id="divcopyadd" runat="server"></div>
        <label for="tbislockdate">islockdate</label> <asp:TextBox ID="tbislockdate" runat="server" />
        <input type="button" id="btislock" runat="server" value="islock" />
        <input type="button" id="btnotislock" runat="server" value="otislock" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <div id="dvSaveState" runat="server"></div>
    </form>
</body>
</html>
