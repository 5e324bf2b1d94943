<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NpsesaEDIExport.aspx.cs" Inherits="CalbeRo.EDI.NpsesaEDIExport" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>NpsesaEDIExport</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="button" id="imgExport" runat="server" value="Export" onclick="exportEdi()" />
        <label for="tbSENDERCODE">SENDERCODE</label> <asp:TextBox ID="tbSENDERCODE" runat="server" />
        <label for="tbRECEIVERCODE">RECEIVERCODE</label> <asp:TextBox ID="tbRECEIVERCODE" runat="server" />
        <label for="tbISSUEPARTYCODE">ISSUEPARTYCODE</label> <asp:TextBox ID="tbISSUEPARTYCODE" runat="server" />
        <label for="rblFILEFUNCTION">FILEFUNCTION</label> <asp:RadioButtonList ID="rblFILEFUNCTION" runat="server"><asp:ListItem Value="9" Selected="True">原始</asp:ListItem><asp:ListItem Value="5">更改</asp:ListItem><asp:ListItem Value="3">删除</asp:ListItem></asp:RadioButtonList>
        <label for="rblTYPE">TYPE</label> <asp:RadioButtonList ID="rblTYPE" runat="server"><asp:ListItem Value="0">订舱单</asp:ListItem><asp:ListItem Value="1">主单</asp:ListItem><asp:ListItem Value="2">分单</asp:ListItem></asp:RadioButtonList>
        <input type="hidden" id="hdGIDS" runat="server" />
        <input type="hidden" id="hdExport" runat="server" />
        <input type="hidden" id="hdISHBL" runat="server" />
        <input type="hidden" id="hdBSNO" runat="server" />
    </form>
    <script type="text/javascript">
        function checked(name) {
            var list = document.getElementsByName(name);
            for (var i = 0; i < list.length; i++) if (list[i].checked) return list[i].value;
            return "";
        }
        // the adapter names what the bills still lack (nothing when they can go); then the file is written
        function exportEdi() {
            var req = new XMLHttpRequest();
            req.open("GET", "../FeeCodes/NpsesaEDIExportAdapter.aspx?handle=isexport&ids=" + encodeURIComponent(document.getElementById("hdGIDS").value)
                + "&rblFILEFUNCTION=" + checked("rblFILEFUNCTION") + "&ishbl=" + encodeURIComponent(document.getElementById("hdISHBL").value) + "&bsno=" + encodeURIComponent(document.getElementById("hdBSNO").value), false);
            req.send(null);
            var text = req.responseText, cut = text.search(/<!DOCTYPE/i);
            text = (cut >= 0 ? text.substring(0, cut) : text).replace(/^\s+|\s+$/g, "");
            if (req.status != 200 || text != "") { alert(req.status == 200 ? text : "出错"); return; }
            document.getElementById("hdExport").value = "1";
            document.getElementById("form1").submit();
            document.getElementById("hdExport").value = "";
        }
    </script>
</body>
</html>
