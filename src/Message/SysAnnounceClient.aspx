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
        <div><span id="lbgg"></span> <span id="totals"></span></div>
        <label for="sel_read">read</label> <select id="sel_read" runat="server"><option value="0" selected="selected">全部</option><option value="1">未阅</option><option value="2">已阅</option><option value="3">已收藏</option><option value="4">已删除</option></select>
        <input type="button" value="Search" onclick="search()" />
        <div id="mygrid_container_message" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>DESCRIPTION</th><th>BEGINTIME</th></tr></thead><tbody></tbody></table>
        <div id="count"></div>
        <input type="button" value="Read" onclick="read()" />
        <input type="button" value="Delete" onclick="call('deletemessage', '&rowId=' + document.getElementById('h_messageid').value); search();" />
        <input type="button" value="Newer" onclick="window.step(-1)" />
        <input type="button" value="Older" onclick="window.step(1)" />
        <label for="ck_scroll">Scroll</label> <input type="checkbox" id="ck_scroll" onclick="window.scroll(this.checked)" />
        <div id="shown"></div>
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
            var search = "&search=" + encodeURIComponent(JSON.stringify({ read: document.getElementById("sel_read").value }));
            Grid.load("grid", "SysAnnounceClientGridSource.aspx?handle=messagelist&cur_page=1&show_page=30" + search, "h_messageid");
            document.getElementById("count").textContent = call("messagelistpage", search);
            document.getElementById("lbgg").textContent = call("getlbgg");
            var total = Grid.parse(call("getannouncetotal"))[0].totals[0];
            document.getElementById("totals").textContent = total.unread + " / " + total.total;
        }
        function call(handle, args) {
            var req = new XMLHttpRequest();
            req.open("GET", "SysAnnounceClientGridSource.aspx?handle=" + handle + (args || ""), false);
            req.send(null);
            var text = req.responseText, cut = text.search(/<!DOCTYPE/i);
            return cut >= 0 ? text.substring(0, cut) : text;
        }
        // the chosen announcement's text, and it counts as read
        function read() {
            var id = document.getElementById("h_messageid").value, rows = document.getElementById("grid").tBodies[0].rows;
            for (var i = 0; i < rows.length; i++) if (rows[i].getAttribute("data-id") === id) document.getElementById("tbDESCRIPTION").value = rows[i].cells[1].textContent;
            document.getElementById("tbANNOUNCECONTENT").value = call("getmessageinfo", "&id=" + id);
            call("setread", "&id=" + id);
        }
        // one announcement at a time, from the chosen one: the newer or the older next to it
        var shown = "", timer = null;
        function step(dir) {
            var cur = shown || document.getElementById("h_messageid").value, args = "&id=" + encodeURIComponent(cur) + "&checktype=" + document.getElementById("sel_read").value;
            var newer = parseInt(call("getmessagecount", args), 10), older = parseInt(call("getmessagecount2", args), 10);
            if (dir > 0 ? !(older > 0) : !(newer > 0)) return;
            var m = Grid.parse(call("messagepagelist", args + "&include=1&uninclude=" + Math.max(dir > 0 ? newer : newer - 1, 1)))[0].message[0];
            if (!m.id) return;
            shown = m.id;
            document.getElementById("shown").textContent = m.desc + ": " + m.content;
        }
        // Scroll: the next older one every announceinterval (the grid source's getconfig)
        function scroll(on) {
            if (timer) clearInterval(timer);
            timer = on ? setInterval(function () { step(1); }, parseInt(call("getconfig"), 10)) : null;
        }
        search();
    </script>
</body>
</html>
