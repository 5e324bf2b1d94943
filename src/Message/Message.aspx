<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Message.aspx.cs" Inherits="CalbeRo.Message.Message" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Message</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_message" runat="server"></div>
        <input type="hidden" id="h_message" runat="server" />
        <input type="hidden" id="h_userid" runat="server" />
        <input type="hidden" id="h_posttype" runat="server" />
        <input type="hidden" id="h_messageid" runat="server" />
        <label for="sel_read">read</label> <select id="sel_read" onchange="load()"><option value="0">全部</option><option value="1">未阅</option><option value="2">已阅</option></select>
        <table id="grid" border="1"><thead><tr><th></th><th>DESCRIPTION</th><th>TYPE</th><th>ISREAD</th><th>READCOUNT</th><th>SHOWNAME</th><th>MESSAGECONTENT</th><th>CREATETIME</th></tr></thead><tbody></tbody></table>
        <input type="button" value="Read" onclick="read()" />
        <div id="dvContent"></div>
        <a id="lnkTask" href="#" style="display:none">Task</a>
    </form>
    <script type="text/javascript">
        function load() {
            Grid.load("grid", "MessageService.aspx?handle=messagelist&search=" + encodeURIComponent(JSON.stringify({ read: document.getElementById("sel_read").value })), "h_messageid");
        }
        // the chosen message's content; it counts as read
        function read() {
            var req = new XMLHttpRequest(), id = document.getElementById("h_messageid").value;
            req.open("GET", "MessageService.aspx?handle=setread&id=" + id, false); req.send(null);
            req.open("GET", "MessageService.aspx?handle=getmessageinfo&id=" + id, false); req.send(null);
            var text = req.responseText, cut = text.search(/<!DOCTYPE/i);
            text = cut >= 0 ? text.substring(0, cut) : text;
            var url = "", link = document.getElementById("lnkTask");
            try { var m = JSON.parse(text).message[0]; text = m.id ? m.name + "\n" + m.content : ""; url = m.url || ""; } catch (e) { }   // its name and content, not the answer's JSON
            document.getElementById("dvContent").textContent = text;
            // its task's page (url from the site's root), opened in this frame
            link.href = "../" + url.replace(/^[~\/]+/, "");
            link.style.display = url ? "" : "none";
        }
        load();
    </script>
</body>
</html>
