<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaImportList.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.SeaImportList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaImportList</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_no">no</label> <asp:TextBox ID="txt_no" runat="server" />
        <label for="txt_beginetd">beginetd</label> <asp:TextBox ID="txt_beginetd" runat="server" />
        <label for="txt_endetd">endetd</label> <asp:TextBox ID="txt_endetd" runat="server" />
        <label for="sel_op">op</label> <select id="sel_op" runat="server"></select>
        <label for="tbNUMBERPLATE">NUMBERPLATE</label> <asp:TextBox ID="tbNUMBERPLATE" runat="server" />
        <input type="button" id="input1" runat="server" value="input1" />
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_accdate">accdate</label> <asp:TextBox ID="txt_accdate" runat="server" />
        <label for="sel_vessel">vessel</label> <select id="sel_vessel" runat="server"></select>
        <label for="sel_voyno">voyno</label> <select id="sel_voyno" runat="server"></select>
        <asp:CheckBox ID="cbISMASTERNO" runat="server" Text="ISMASTERNO" />
        <input type="button" id="Button3" runat="server" value="Button3" />
        <input type="button" id="Button2" runat="server" value="Button2" />
        <div id="divadd" runat="server"></div>
        <div id="divcopyadd" runat="server"></div>
        <div id="divaddhblno" runat="server"></div>
        <div id="divdel" runat="server"></div>
        <div id="divfresh" runat="server"></div>
        <div id="mygrid_container_zenmerio" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_vessel" runat="server" />
        <input type="hidden" id="h_voyno" runat="server" />
        <input type="hidden" id="h_operator" runat="server" />
        <input type="hidden" id="h_uid" runat="server" />
        <input type="hidden" id="h_searchcache" runat="server" />
        <input type="hidden" id="h_op" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
        <input type="hidden" id="h_openlock" runat="server" />
        <input type="hidden" id="h_openunlock" runat="server" />
    </form>
</body>
</html>
