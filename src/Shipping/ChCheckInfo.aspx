<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ChCheckInfo.aspx.cs" Inherits="CalbeRo.Shipping.ChCheckInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ChCheckInfo</title>
</head>
<body>
    <form id="form1" runat="server">
        <img id="ibEnter" runat="server" alt="" />
        <img id="ibPrint" runat="server" alt="" />
        <img id="imgDel" runat="server" alt="" />
        <asp:Label ID="Label5" runat="server" />
        <select id="ddlCUSTOMERNAME" runat="server"></select>
        <asp:CheckBox ID="cbISPRINT" runat="server" />
        <asp:CheckBox ID="cbISDELETE" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:Label ID="lbDELETECAUSE" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="lbDELETEOPERATOR" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <select id="ddlCURRENCY" runat="server"></select>
        <asp:Label ID="Label4" runat="server" />
        <asp:DropDownList ID="ddlCHEQUETYPE" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <asp:TextBox ID="tbCHEQUEMAKETIME" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <asp:TextBox ID="tbCHEQUEAMOUNT" runat="server" />
        <asp:Label ID="Label11" runat="server" />
        <asp:TextBox ID="tbCHEQUENO" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <input type="text" id="tbMAKETIMEUPPER" runat="server" />
        <asp:Label ID="Label12" runat="server" />
        <select id="ddlPAYBANK" runat="server"></select>
        <asp:Label ID="Label10" runat="server" />
        <asp:TextBox ID="tbCHEQUECUSTNAME" runat="server" />
        <asp:Label ID="Label13" runat="server" />
        <asp:TextBox ID="tbPAYBANKACCOUNT" runat="server" />
        <asp:Label ID="Label14" runat="server" />
        <asp:TextBox ID="tbCHEQUEAMOUNTUPPER" runat="server" />
        <asp:TextBox ID="tbUNIT" runat="server" />
        <asp:TextBox ID="tbqw" runat="server" />
        <asp:TextBox ID="tbbw" runat="server" />
        <asp:TextBox ID="tbsw" runat="server" />
        <asp:TextBox ID="tbw" runat="server" />
        <asp:TextBox ID="tbq" runat="server" />
        <asp:TextBox ID="tbb" runat="server" />
        <asp:TextBox ID="tbs" runat="server" />
        <asp:TextBox ID="tby" runat="server" />
        <asp:TextBox ID="tbj" runat="server" />
        <asp:TextBox ID="tbf" runat="server" />
        <asp:Label ID="Label15" runat="server" />
        <asp:TextBox ID="tbPURPOSE" runat="server" />
        <asp:Label ID="Label16" runat="server" />
        <asp:TextBox ID="tbPASSWORD" runat="server" />
        <asp:Label ID="Label18" runat="server" />
        <asp:TextBox ID="tbPAYEEBANK" runat="server" />
        <asp:Label ID="Label19" runat="server" />
        <asp:TextBox ID="tbPAYEEBANKACCOUNT" runat="server" />
        <asp:Label ID="Label20" runat="server" />
        <asp:TextBox ID="tbPAYEEADR" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERCODE" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboCURRENCY" runat="server" />
        <input type="hidden" id="hd_comboPAYBANK" runat="server" />
        <input type="hidden" id="isEnabled" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hd_tbMAKETIMEUPPER" runat="server" />
        <input type="hidden" id="hd_tbCHEQUEAMOUNTUPPER" runat="server" />
        <input type="hidden" id="hd_tbUNIT" runat="server" />
        <input type="hidden" id="hd_tbqw" runat="server" />
        <input type="hidden" id="hd_tbbw" runat="server" />
        <input type="hidden" id="hd_tbsw" runat="server" />
        <input type="hidden" id="hd_tbw" runat="server" />
        <input type="hidden" id="hd_tbq" runat="server" />
        <input type="hidden" id="hd_tbb" runat="server" />
        <input type="hidden" id="hd_tbs" runat="server" />
        <input type="hidden" id="hd_tby" runat="server" />
        <input type="hidden" id="hd_tbj" runat="server" />
        <input type="hidden" id="hd_tbf" runat="server" />
    </form>
</body>
</html>
