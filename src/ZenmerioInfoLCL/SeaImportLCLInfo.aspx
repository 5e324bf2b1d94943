<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaImportLCLInfo.aspx.cs" Inherits="CalbeRo.ZenmerioInfoLCL.SeaImportLCLInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaImportLCLInfo</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" />
        <asp:ImageButton ID="ibFullAdd" runat="server" OnClick="ibFullAdd_Click" />
        <img id="ibEnter" runat="server" alt="" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" />
        <img id="imgFresh" runat="server" alt="" />
        <img id="ibPrint" runat="server" alt="" />
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="lbBSSTATUS" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:Label ID="lbFEESTATUS" runat="server" />
        <asp:Label ID="lbCUSTOMERNAME" runat="server" />
        <select id="ddlCUSTOMERNAME" runat="server"></select>
        <asp:Label ID="Label42" runat="server" />
        <select id="ddlVESSEL" runat="server"></select>
        <asp:Label ID="Label15" runat="server" />
        <asp:TextBox ID="tbMBLNO" runat="server" />
        <asp:Label ID="Label62" runat="server" />
        <select id="ddlGOODSNAME" runat="server"></select>
        <asp:Label ID="Label69" runat="server" />
        <asp:TextBox ID="tbGRADE" runat="server" />
        <asp:Label ID="Label49" runat="server" />
        <asp:TextBox ID="tbCOUNTRYOFORIGIN" runat="server" />
        <asp:Label ID="Label50" runat="server" />
        <asp:TextBox ID="tbBSKGS" runat="server" />
        <asp:DropDownList ID="ddlUNITOFWEIGHT0" runat="server"><asp:ListItem Value="吨" Selected="True">吨</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label5" runat="server" />
        <select id="ddlCUSTOMSER" runat="server"></select>
        <asp:Label ID="Label18" runat="server" />
        <asp:TextBox ID="tbCUSTOMDATE" runat="server" />
        <asp:Label ID="Label13" runat="server" />
        <asp:TextBox ID="tbCUSTOMNO" runat="server" />
        <asp:Label ID="Label20" runat="server" />
        <asp:TextBox ID="tbINSPECTIONNO" runat="server" />
        <asp:Label ID="Label19" runat="server" />
        <select id="ddlINSPECTION" runat="server"></select>
        <asp:Label ID="Label21" runat="server" />
        <asp:TextBox ID="tbINSPECTIONDATE" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <asp:TextBox ID="tbNOR" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <select id="ddlYARD" runat="server"></select>
        <asp:Label ID="Label7" runat="server" />
        <select id="ddlSTORAGENAME" runat="server"></select>
        <asp:CheckBox ID="cbISFORCEDTODESPATCH" runat="server" />
        <asp:Label ID="Label24" runat="server" />
        <asp:TextBox ID="tbACTUALKGS" runat="server" />
        <asp:DropDownList ID="ddlUNITOFWEIGHT1" runat="server"><asp:ListItem Value="吨" Selected="True">吨</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label58" runat="server" />
        <asp:TextBox ID="tbDRAFTKGS" runat="server" />
        <asp:DropDownList ID="ddlUNITOFWEIGHT2" runat="server"><asp:ListItem Value="吨" Selected="True">吨</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label59" runat="server" />
        <asp:TextBox ID="tbWHARFSKGS" runat="server" />
        <asp:DropDownList ID="ddlUNITOFWEIGHT3" runat="server"><asp:ListItem Value="吨" Selected="True">吨</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label11" runat="server" />
        <asp:TextBox ID="tbWMSINKGS" runat="server" />
        <asp:DropDownList ID="ddlUNITOFWEIGHT4" runat="server"><asp:ListItem Value="吨" Selected="True">吨</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label6" runat="server" />
        <asp:TextBox ID="tbWMSOUTKGS" runat="server" />
        <asp:DropDownList ID="ddlUNITOFWEIGHT5" runat="server"><asp:ListItem Value="吨" Selected="True">吨</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label8" runat="server" />
        <asp:TextBox ID="tbDIFFERENCEKGS" runat="server" />
        <asp:DropDownList ID="ddlUNITOFWEIGHT6" runat="server"><asp:ListItem Value="吨" Selected="True">吨</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label9" runat="server" />
        <asp:TextBox ID="tbWATERCONTENT" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <asp:TextBox ID="tbWATERDENSITY" runat="server" />
        <asp:TextBox ID="tbREMARK" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdCOMPANYID" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hdISISSUE" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboSTORAGENAME" runat="server" />
        <input type="hidden" id="hd_comboYARD" runat="server" />
        <input type="hidden" id="hd_comboGOODSNAME" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMSER" runat="server" />
        <input type="hidden" id="hd_comboINSPECTION" runat="server" />
        <input type="hidden" id="hd_comboVESSEL" runat="server" />
    </form>
</body>
</html>
