<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AttributeCompanyEdit.aspx.cs" Inherits="CalbeRo.Attributes.AttributeCompanyEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>AttributeCompanyEdit</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvCompany" runat="server"></div>
        <label for="txt_company">company</label> <input type="text" id="txt_company" runat="server" />
        <div id="dvName" runat="server"></div>
        <label for="sel_attribute">attribute</label> <select id="sel_attribute" runat="server"></select>
        <div id="dvDescription" runat="server"></div>
        <label for="txt_description">description</label> <input type="text" id="txt_description" runat="server" />
        <div id="dvType" runat="server"></div>
        <label for="sel_type">type</label> <select id="sel_type" runat="server"></select>
        <div id="dvAttrVal" runat="server"></div>
        <div id="txt_attrval" runat="server"></div>
        <label for="txt_val">value</label> <input type="text" id="txt_val" name="txt_val" />
        <label for="ck_true">true</label> <input type="checkbox" id="ck_true" name="ck_true" />
        <div id="dvCreateUser" runat="server"></div>
        <div id="txt_createuser" runat="server"></div>
        <div id="dvCreateTime" runat="server"></div>
        <div id="txt_createtime" runat="server"></div>
        <asp:Button ID="btn_enter" runat="server" OnClick="btn_enter_Click" Text="enter" />
        <input type="hidden" id="h_handle" runat="server" />
        <input type="hidden" id="h_attrid" runat="server" />
        <input type="hidden" id="h_attrname" runat="server" />
        <input type="hidden" id="h_typeid" runat="server" />
        <input type="hidden" id="h_compattrid" runat="server" />
        <input type="hidden" id="h_compid" runat="server" />
        <input type="hidden" id="h_type" runat="server" />
        <input type="hidden" id="h_attrval" runat="server" />
    </form>
    <script type="text/javascript">
        // the attributes to choose from; the chosen one's id and type (bool/string) go into the hidden fields that the save reads
        var attrs = [], sel = document.getElementById("sel_attribute");
        function choose() {
            for (var i = 0; i < attrs.length; i++) if (attrs[i].id === sel.value) {
                document.getElementById("h_attrid").value = attrs[i].id;
                document.getElementById("h_type").value = attrs[i].data[3];
            }
        }
        sel.onchange = choose;
        var req = new XMLHttpRequest();
        req.open("GET", "AttributeGridSource.aspx?handle=attrlist", true);
        req.onreadystatechange = function () {
            if (req.readyState !== 4) return;
            attrs = Grid.parse(req.responseText);
            var current = document.getElementById("h_attrid").value;
            for (var i = 0; i < attrs.length; i++) sel.options.add(new Option(attrs[i].data[2], attrs[i].id, false, attrs[i].id === current));
            if (!current) choose();
            var value = document.getElementById("h_attrval").value;
            document.getElementById("txt_val").value = value;
            document.getElementById("ck_true").checked = value === "true";
        };
        req.send(null);
    </script>
</body>
</html>
