<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SysAnnounceClient.aspx.cs" Inherits="CalbeRo.Message.SysAnnounceClient" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SysAnnounceClient</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_read">read</label> <select id="sel_read" runat="server"><option value="0" selected="selected">全部</option><option value="1">未阅</option><option value="2">已阅</option><option value="3">已收藏</option><option value="4">已删除</option></select>
        <input type="button" value="Search" onclick="search()" />
        <div id="mygrid_container_message" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>DESCRIPTION</th><th>BEGINTIME</th></tr></thead><tbody></tbody></table>
        <input type="button" value="Read" onclick="read()" />
        <input type="button" value="Delete" onclick="call('deletemessage&rowId=' + document.getElementById('h_messageid').value); search();" />
        <label for="tbDESCRIPTION">DESCRIPTION</label> <asp:TextBox ID="tbDESCRIPTION" runat="server" />
        <label for="tbANNOUNCECONTENT">ANNOUNCECONTENT</label> <asp:TextBox ID="tbANNOUNCECONTENT" runat="server" />
        <input type="hidden" id="h_message" runat="server" />
        <input type="hidden" id="h_userid" runat="server" />
        <input type="hidden" id="h_posttype" runat="server" />
        <input type="hidden" id="h_messageid" runat="server" />
        <input type="hidden" id="hdiIncludeTop" runat="server" />
        <input type="hidden" id="hdiNotIncludeTop" runat="server" />
        <input type="hidden" id="hdISEDIT" runat="server" />
        <asp:Button ID="btChanged" runat="server" Text="Changed" />
    </form>
    <script type="text/javascript">
        function search() {
            Grid.load("grid", "SysAnnounceClientGridSource.aspx?handle=messagelist&cur_page=1&show_page=30&search=" + encodeURIComponent(JSON.stringify({ read: document.getElementById("sel_read").value })), "h_messageid");
        }
        function call(query) {
            var req = new XMLHttpRequest();
            req.open("GET", "SysAnnounceClientGridSource.aspx?handle=" + query, false);
            req.send(null);
            var text = req.responseText, cut = text.search(/<!DOCTYPE/i);
            return cut >= 0 ? text.substring(0, cut) : text;
        }
        // the chosen announcement's text, and it counts as read
        function read() {
            var id = document.getElementById("h_messageid").value, rows = document.getElementById("grid").tBodies[0].rows;
            for (var i = 0; i < rows.length; i++) if (rows[i].getAttribute("data-id") === id) document.getElementById("tbDESCRIPTION").value = rows[i].cells[1].textContent;
            document.getElementById("tbANNOUNCECONTENT").value = call("getmessageinfo&id=" + id);
            call("setread&id=" + id);
        }
        search();
    </script>
</body>
</html>
