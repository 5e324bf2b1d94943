<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeCtnSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeCtnSet" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeCtnSet</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <div id="divadd" runat="server"></div>
        <div id="divsave" runat="server"></div>
        <div id="divdel" runat="server"></div>
        <div id="divrollback" runat="server"></div>
        <div id="divrefresh" runat="server"></div>
        <div id="mygrid_container_recv" runat="server"></div>
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <div id="div2" runat="server"></div>
        <div id="div5" runat="server"></div>
        <asp:Label ID="Label4" runat="server" />
        <label for="ddlCTN1">CTN1</label> <select id="ddlCTN1" runat="server"></select>
        <asp:Label ID="Label5" runat="server" />
        <label for="ddlCTN2">CTN2</label> <select id="ddlCTN2" runat="server"></select>
        <asp:Label ID="Label6" runat="server" />
        <label for="ddlCTN3">CTN3</label> <select id="ddlCTN3" runat="server"></select>
        <asp:Label ID="Label7" runat="server" />
        <label for="ddlCTN4">CTN4</label> <select id="ddlCTN4" runat="server"></select>
        <asp:Label ID="Label8" runat="server" />
        <label for="ddlCTN5">CTN5</label> <select id="ddlCTN5" runat="server"></select>
        <asp:Label ID="Label9" runat="server" />
        <label for="ddlCTN6">CTN6</label> <select id="ddlCTN6" runat="server"></select>
        <asp:Label ID="Label10" runat="server" />
        <label for="ddlCTN7">CTN7</label> <select id="ddlCTN7" runat="server"></select>
        <asp:Label ID="Label11" runat="server" />
        <label for="ddlCTN8">CTN8</label> <select id="ddlCTN8" runat="server"></select>
        <asp:Label ID="Label12" runat="server" />
        <label for="ddlCTN9">CTN9</label> <select id="ddlCTN9" runat="server"></select>
        <asp:Label ID="Label13" runat="server" />
        <label for="ddlCTN10">CTN10</label> <select id="ddlCTN10" runat="server"></select>
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdCTN" runat="server" />
        <input type="hidden" id="hd_comboCTN1" runat="server" />
        <input type="hidden" id="hd_comboCTN2" runat="server" />
        <input type="hidden" id="hd_comboCTN3" runat="server" />
        <input type="hidden" id="hd_comboCTN4" runat="server" />
        <input type="hidden" id="hd_comboCTN5" runat="server" />
        <input type="hidden" id="hd_comboCTN6" runat="server" />
        <input type="hidden" id="hd_comboCTN7" runat="server" />
        <input type="hidden" id="hd_comboCTN8" runat="server" />
        <input type="hidden" id="hd_comboCTN9" runat="server" />
        <input type="hidden" id="hd_comboCTN10" runat="server" />
    </form>
</body>
</html>
