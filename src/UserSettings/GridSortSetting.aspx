<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GridSortSetting.aspx.cs" Inherits="CalbeRo.UserSettings.GridSortSetting" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>GridSortSetting</title>
</head>
<body>
    <form id="formTSysTemplateSet" runat="server">
        <label for="ListBox2">ListBox2</label> <asp:ListBox ID="ListBox2" runat="server" />
        <input type="hidden" id="hd_listbox3" runat="server" />
        <input type="hidden" id="hd_listbox3Text" runat="server" />
        <input type="button" value="Asc" onclick="addSort('asc', '顺序')" />
        <input type="button" value="Desc" onclick="addSort('desc', '倒序')" />
        <input type="button" value="Remove" onclick="var l = document.getElementById('ListBox3'); if (l.selectedIndex >= 0) l.remove(l.selectedIndex);" />
        <asp:Button ID="btnSaveSort" runat="server" OnClick="btnSaveSort_Click" Text="SaveSort" OnClientClick="keepSort();" />
        <label for="ListBox3">ListBox3</label> <asp:ListBox ID="ListBox3" runat="server" />
        <script type="text/javascript">
            // the bill list's sort: a field of ListBox2 added to ListBox3 in ascending or descending order ("etd asc", as
            // the code-behind lists what is saved); SaveSort sends ListBox3's order in hd_listbox3 ("mblno desc,etd asc")
            function addSort(order, text) {
                var from = document.getElementById("ListBox2"), to = document.getElementById("ListBox3");
                if (from.selectedIndex < 0) return;
                var field = from.options[from.selectedIndex];
                for (var i = 0; i < to.options.length; i++) if (to.options[i].value.split(" ")[0] === field.value) to.remove(i--);
                to.options.add(new Option(field.text + " " + text, field.value + " " + order));
            }
            function keepSort() {
                var to = document.getElementById("ListBox3"), list = [];
                for (var i = 0; i < to.options.length; i++) list.push(to.options[i].value);
                document.getElementById("hd_listbox3").value = list.join(",");
                to.selectedIndex = -1;
            }
            // after a save: the list that opened this page shows its rows in the new order
            function reloadParent() {
                if (window.opener && !window.opener.closed) window.opener.location.reload();
                else if (window.parent !== window) window.parent.location.reload();
            }
        </script>
    </form>
</body>
</html>
