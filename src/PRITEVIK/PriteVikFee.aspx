<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PriteVikFee.aspx.cs" Inherits="CalbeRo.PRITEVIK.PriteVikFee" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>PriteVikFee</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divadd" runat="server"></div>
        <div id="divsave" runat="server"></div>
        <div id="divdel" runat="server"></div>
        <div id="divrefresh" runat="server"></div>
        <input type="button" id="btislock" runat="server" value="islock" />
        <input type="button" id="btnotislock" runat="server" value="otislock" />
        <input type="button" id="btDivCopy" runat="server" value="DivCopy" />
        <asp:Label ID="Label6" runat="server" />
        <label for="ddlFEEYEAR1">FEEYEAR1</label> <asp:DropDownList ID="ddlFEEYEAR1" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="ddlFEEMONTH1">FEEMONTH1</label> <asp:DropDownList ID="ddlFEEMONTH1" runat="server"><asp:ListItem Value="01" Selected="True">01</asp:ListItem><asp:ListItem Value="02">02</asp:ListItem><asp:ListItem Value="03">03</asp:ListItem><asp:ListItem Value="04">04</asp:ListItem><asp:ListItem Value="05">05</asp:ListItem><asp:ListItem Value="06">06</asp:ListItem><asp:ListItem Value="07">07</asp:ListItem><asp:ListItem Value="08">08</asp:ListItem><asp:ListItem Value="09">09</asp:ListItem><asp:ListItem Value="10">10</asp:ListItem><asp:ListItem Value="11">11</asp:ListItem><asp:ListItem Value="12">12</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label9" runat="server" />
        <label for="ddlFEEYEAR2">FEEYEAR2</label> <asp:DropDownList ID="ddlFEEYEAR2" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <label for="ddlFEEMONTH2">FEEMONTH2</label> <asp:DropDownList ID="ddlFEEMONTH2" runat="server"><asp:ListItem Value="01" Selected="True">01</asp:ListItem><asp:ListItem Value="02">02</asp:ListItem><asp:ListItem Value="03">03</asp:ListItem><asp:ListItem Value="04">04</asp:ListItem><asp:ListItem Value="05">05</asp:ListItem><asp:ListItem Value="06">06</asp:ListItem><asp:ListItem Value="07">07</asp:ListItem><asp:ListItem Value="08">08</asp:ListItem><asp:ListItem Value="09">09</asp:ListItem><asp:ListItem Value="10">10</asp:ListItem><asp:ListItem Value="11">11</asp:ListItem><asp:ListItem Value="12">12</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label1" runat="server" />
        <input type="button" id="btCopy" runat="server" value="Copy" />
        <asp:Label ID="Label3" runat="server" />
        <label for="ddlFEEYEAR">FEEYEAR</label> <asp:DropDownList ID="ddlFEEYEAR" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="ddlFEEMONTH">FEEMONTH</label> <asp:DropDownList ID="ddlFEEMONTH" runat="server"><asp:ListItem Value="01" Selected="True">01</asp:ListItem><asp:ListItem Value="02">02</asp:ListItem><asp:ListItem Value="03">03</asp:ListItem><asp:ListItem Value="04">04</asp:ListItem><asp:ListItem Value="05">05</asp:ListItem><asp:ListItem Value="06">06</asp:ListItem><asp:ListItem Value="07">07</asp:ListItem><asp:ListItem Value="08">08</asp:ListItem><asp:ListItem Value="09">09</asp:ListItem><asp:ListItem Value="10">10</asp:ListItem><asp:ListItem Value="11">11</asp:ListItem><asp:ListItem Value="12">12</asp:ListItem></asp:DropDownList>
        <div id="mygrid_recv" runat="server"></div>
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdCompanyID" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboTRUCK" runat="server" />
        <input type="hidden" id="hd_comboWMSOP" runat="server" />
        <input type="hidden" id="hd_comboSTOREMAN" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hdFEEYEAR" runat="server" />
        <input type="hidden" id="hdFEEMONTH" runat="server" />
        <input type="hidden" id="h_isDivYM" runat="server" />
    </form>
</body>
</html>
