<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpSailingDateInfo.aspx.cs" Inherits="CalbeRo.PriceCarrier.OpSailingDateInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpSailingDateInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // saves the sailing, with the file chosen in FileUpload1 as its attachment
        function enter() {
            document.getElementById("hdEnter").value = "1";
            document.getElementById("form1").submit();
        }
        // the list that opened this form shows the saved, published or deleted sailing
        function reloadParent(id, handle) {
            if (window.opener && window.opener.search) window.opener.search();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <div id="divibAdd" runat="server"></div>
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" AlternateText="Add" />
        <div id="divibFullAdd" runat="server"></div>
        <asp:ImageButton ID="ibFullAdd" runat="server" OnClick="ibFullAdd_Click" AlternateText="FullAdd" />
        <div id="divibEnter" runat="server"><input type="button" value="Enter" onclick="if (!this.parentNode.hasAttribute('disabled')) enter()" /></div>
        <div id="divibDel" runat="server"></div>
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" AlternateText="Del" />
        <asp:Button ID="btISISSUE" runat="server" OnClick="btISISSUE_Click" Text="ISISSUE" />
        <asp:Label ID="Label10" runat="server" />
        <label for="tbTITLE">TITLE</label> <asp:TextBox ID="tbTITLE" runat="server" />
        <asp:Label ID="Label34" runat="server" />
        <label for="tbCONTENTS">CONTENTS</label> <asp:TextBox ID="tbCONTENTS" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <label for="FileUpload1">FileUpload1</label> <asp:FileUpload ID="FileUpload1" runat="server" />
        <input type="button" id="btFU" runat="server" value="FU" onclick="enter()" />
        <img id="imgDel" runat="server" alt="Del" onclick="delFiles()" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="files()" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdISISSUE" runat="server" />
        <table id="grid" border="1"><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // the sailing's attachments
        function files() {
            Grid.load("grid", "OpSailingDateInfoGridSource.aspx?handle=list&cur_page=1&show_page=30&linkgid=" + encodeURIComponent(document.getElementById("hdGid").value), "hid_id");
        }
        function delFiles() {
            var ids = Grid.selected("grid");
            if (ids.length === 0 || !confirm("删除选中的附件？")) return;
            var text = Grid.text("OpSailingDateInfoGridSource.aspx?handle=delete&gids=" + ids.join(","));
            if (text) alert(text);
            files();
        }
        files();
    </script>
</body>
</html>
