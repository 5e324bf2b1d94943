<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsList.aspx.cs" Inherits="CalbeRo.PRITEVIK.WmsList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_wmsno">wmsno</label> <asp:TextBox ID="txt_wmsno" runat="server" />
        <label for="txt_CLIENTBSNO">CLIENTBSNO</label> <asp:TextBox ID="txt_CLIENTBSNO" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"><option value=""></option></select>
        <asp:Label ID="Label1" runat="server" />
        <label for="tbWMSDATE">WMSDATE</label> <asp:TextBox ID="tbWMSDATE" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <label for="tbWMSDATE2">WMSDATE2</label> <asp:TextBox ID="tbWMSDATE2" runat="server" />
        <input type="button" id="Button1" runat="server" value="Search" onclick="search()" />
        <input type="button" id="Button2" runat="server" value="Delete" onclick="act('isdel')" />
        <div id="divcopyadd" runat="server"></div>
        <input type="button" value="Add" onclick="window.open('PriteVikInfo.aspx?handle=add')" />
        <input type="button" value="Edit" onclick="var id = document.getElementById('hid_id').value; if (id) window.open('PriteVikInfo.aspx?handle=edit&id=' + id.split(',')[0])" />
        <label for="tbislockdate">islockdate</label> <asp:TextBox ID="tbislockdate" runat="server" />
        <input type="button" id="btislock" runat="server" value="islock" onclick="act('islock')" />
        <input type="button" id="btnotislock" runat="server" value="notislock" onclick="act('notlock')" />
        <div id="mygrid_container_log" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>ISLOCK</th><th>WMSNO</th><th>CLIENTBSNO</th><th>WMSDATE</th><th>CUSTOMERNAME</th><th>WMSOP</th><th>STOREMAN</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <div id="dvSaveState" runat="server"></div>
    </form>
    <script type="text/javascript">
        function v(id) { return encodeURIComponent(document.getElementById(id).value); }
        function search() {
            Grid.load("grid", "WmsListGridSource.aspx?handle=list&cur_page=1&show_page=100&wmsno=" + v("txt_wmsno") + "&CLIENTBSNO=" + v("txt_CLIENTBSNO")
                + "&customername=" + v("ddlCUSTOMERNAME") + "&wmsdate=" + v("tbWMSDATE") + "&wmsdate2=" + v("tbWMSDATE2"), "hid_id", function (rows) {
                var list = document.getElementById("ddlCUSTOMERNAME");
                for (var i = 0; i < rows.length; i++) {
                    var seen = false;
                    for (var j = 0; j < list.options.length; j++) if (list.options[j].value === rows[i].data[5]) seen = true;
                    if (!seen) list.options.add(new Option(rows[i].data[5], rows[i].data[5]));
                }
            });
        }
        function act(handle) {
            var req = new XMLHttpRequest();
            req.open("GET", "WmsListGridSource.aspx?handle=" + handle + "&gids=" + v("hid_id") + "&islockdate=" + v("tbislockdate"), false);
            req.send(null);
            var msg = req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
            if (msg) alert(msg);
            search();
        }
        search();
    </script>
</body>
</html>
