<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SysAnnounceInfo.aspx.cs" Inherits="CalbeRo.Message.SysAnnounceInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SysAnnounceInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // Save: Page_Load saves the form when hdEnter is set
        function enter() { document.getElementById("hdEnter").value = "1"; }
        // after a save: the list that opened the form shows the new rows
        function reloadParent(gid, handle) { if (window.opener) window.opener.location.reload(); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divibAdd" runat="server"></div>
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" AlternateText="Add" />
        <div id="divibFullAdd" runat="server"></div>
        <asp:ImageButton ID="ibFullAdd" runat="server" OnClick="ibFullAdd_Click" AlternateText="FullAdd" />
        <div id="divibEnter" runat="server"><input type="submit" value="Save" onclick="enter()" /></div>
        <div id="divibDel" runat="server"></div>
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" AlternateText="Del" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="location.href = location.href;" />
        <asp:Button ID="btISISSUE" runat="server" OnClick="btISISSUE_Click" Text="ISISSUE" />
        <asp:Label ID="Label6" runat="server" />
        <label for="rblTYPE">TYPE</label> <asp:RadioButtonList ID="rblTYPE" runat="server"><asp:ListItem Value="1">内部公告</asp:ListItem><asp:ListItem Value="2">外部公告</asp:ListItem></asp:RadioButtonList>
        <asp:Label ID="Label7" runat="server" />
        <label for="tbBEGINTIME">BEGINTIME</label> <asp:TextBox ID="tbBEGINTIME" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <label for="tbENDTIME">ENDTIME</label> <asp:TextBox ID="tbENDTIME" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <label for="tbDESCRIPTION">DESCRIPTION</label> <asp:TextBox ID="tbDESCRIPTION" runat="server" />
        <asp:Label ID="Label34" runat="server" />
        <label for="tbANNOUNCECONTENT">ANNOUNCECONTENT</label> <asp:TextBox ID="tbANNOUNCECONTENT" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdISISSUE" runat="server" />
        <input type="hidden" id="hd_comboCARRIE" runat="server" />
        <input type="hidden" id="hd_comboFORWARDER" runat="server" />
        <input type="hidden" id="hd_comboPODLOAD" runat="server" />
        <input type="hidden" id="hd_comboPORTDISCHARGE" runat="server" />
        <input type="hidden" id="hd_comboSVC" runat="server" />
        <input type="hidden" id="hd_comboLANE" runat="server" />
        <input type="hidden" id="hd_comboETD" runat="server" />
        <input type="hidden" id="hd_comboSICUT" runat="server" />
        <input type="hidden" id="hd_comboCUSCLSG" runat="server" />
        <input type="hidden" id="hd_comboCYCLSG" runat="server" />
        <input type="hidden" id="hd_comboVIA" runat="server" />
        <input type="hidden" id="hdCOMPANYID" runat="server" />
        <input type="hidden" id="hdLANE" runat="server" />
    </form>
</body>
</html>
