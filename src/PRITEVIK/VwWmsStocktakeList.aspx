<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VwWmsStocktakeList.aspx.cs" Inherits="CalbeRo.PRITEVIK.VwWmsStocktakeList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>VwWmsStocktakeList</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="ddlCLIENTNAME">CLIENTNAME</label> <select id="ddlCLIENTNAME" runat="server"></select>
        <label for="ddlGOODSNAME">GOODSNAME</label> <select id="ddlGOODSNAME" runat="server"></select>
        <input type="button" id="Button1" runat="server" value="Button1" />
        <input type="button" id="imgAdd" runat="server" value="Add" />
        <div id="divexcel" runat="server"></div>
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hd_comboCLIENTNAME" runat="server" />
        <input type="hidden" id="hd_comboGOODSNAME" runat="server" />
        <input type="hidden" id="hd_sel" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <asp:ImageButton ID="ibExcel" runat="server" OnClick="ibExcel_Click" AlternateText="Excel" />
    </form>
</body>
</html>
