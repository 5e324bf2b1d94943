<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="INTTRAEDIExport.aspx.cs" Inherits="CalbeRo.EDI.INTTRAEDIExport" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>INTTRAEDIExport</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="button" id="imgExport" runat="server" value="Export" onclick="exportEdi()" />
        <input type="button" id="Button1" runat="server" value="Button1" />
        <asp:Label ID="Label2" runat="server" />
        <label for="Edit1">Edit1</label> <asp:TextBox ID="Edit1" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="Edit2">Edit2</label> <asp:TextBox ID="Edit2" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="Edit3">Edit3</label> <asp:TextBox ID="Edit3" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <label for="Edit4">Edit4</label> <asp:TextBox ID="Edit4" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <label for="Edit7">Edit7</label> <asp:TextBox ID="Edit7" runat="server" />
        <asp:Label ID="Label6" runat="server" />
        <label for="Edit5">Edit5</label> <asp:TextBox ID="Edit5" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="Edit6">Edit6</label> <asp:TextBox ID="Edit6" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <label for="Edit12">Edit12</label> <asp:TextBox ID="Edit12" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="RadioGroup3">RadioGroup3</label> <asp:RadioButtonList ID="RadioGroup3" runat="server"><asp:ListItem Value="9" Selected="True">原始</asp:ListItem><asp:ListItem Value="5">替换</asp:ListItem><asp:ListItem Value="1">取消</asp:ListItem></asp:RadioButtonList>
        <asp:Label ID="Label10" runat="server" />
        <label for="RadioGroup1">RadioGroup1</label> <asp:RadioButtonList ID="RadioGroup1" runat="server"><asp:ListItem Value="0" Selected="True">订舱</asp:ListItem><asp:ListItem Value="1">提单补料</asp:ListItem></asp:RadioButtonList>
        <asp:Label ID="Label11" runat="server" />
        <img id="imgShow" runat="server" alt="FTP settings" onclick="var d = document.getElementById('ftp'); d.style.display = d.style.display == 'none' ? '' : 'none';" />
        <div id="ftp">
        <asp:Label ID="Label31" runat="server" />
        <label for="tbAddr">Addr</label> <asp:TextBox ID="tbAddr" runat="server" />
        <asp:Label ID="Label32" runat="server" />
        <label for="tbName">Name</label> <asp:TextBox ID="tbName" runat="server" />
        <asp:Label ID="Label33" runat="server" />
        <label for="tbPassword">Password</label> <asp:TextBox ID="tbPassword" runat="server" />
        <asp:Label ID="Label37" runat="server" />
        <label for="tbFile">File</label> <asp:TextBox ID="tbFile" runat="server" />
        </div>
        <input type="hidden" id="hdGIDS" runat="server" />
        <input type="hidden" id="hdExport" runat="server" />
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
            req.open("GET", "../FeeCodes/INTTRAEDIExportAdapter.ashx?handle=isexport&ids=" + encodeURIComponent(document.getElementById("hdGIDS").value)
                + "&sRadioGroup1=" + checked("RadioGroup1") + "&sRadioGroup3=" + checked("RadioGroup3") + "&bsno=" + encodeURIComponent(document.getElementById("hdBSNO").value), false);
            req.send(null);
            var text = req.responseText.replace(/^\s+|\s+$/g, "");
            if (req.status != 200 || text != "") { alert(req.status == 200 ? text : "出错"); return; }
            document.getElementById("hdExport").value = "1";
            document.getElementById("form1").submit();
            document.getElementById("hdExport").value = "";
        }
    </script>
</body>
</html>
