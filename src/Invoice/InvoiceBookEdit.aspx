<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InvoiceBookEdit.aspx.cs" Inherits="CalbeRo.Invoice.InvoiceBookEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InvoiceBookEdit</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvName" runat="server"></div>
        <label for="txt_name">name</label> <input type="text" id="txt_name" runat="server" />
        <div id="dvDescription" runat="server"></div>
        <label for="txt_description">description</label> <input type="text" id="txt_description" runat="server" />
        <div id="dvType" runat="server"></div>
        <label for="sel_type">type</label> <select id="sel_type" runat="server"><option value="1">申请发票</option><option value="2">自由发票</option></select>
        <div id="dvImgUrl" runat="server"></div>
        <label for="txt_code">code</label> <input type="text" id="txt_code" runat="server" />
        <div id="dvParent" runat="server"></div>
        <label for="txt_startnum">startnum</label> <input type="text" id="txt_startnum" runat="server" />
        <div id="dvSort" runat="server"></div>
        <label for="txt_endnum">endnum</label> <input type="text" id="txt_endnum" runat="server" />
        <div id="dvState" runat="server"></div>
        <label for="sel_company">company</label> <select id="sel_company" runat="server"></select>
        <div id="dvTotal" runat="server"></div>
        <label for="txt_total">total</label> <input type="text" id="txt_total" runat="server" />
        <div id="dvLock" runat="server"></div>
        <label for="ck_lock">lock</label> <input type="checkbox" id="ck_lock" runat="server" />
        <div id="dvDelete" runat="server"></div>
        <label for="ck_delete">delete</label> <input type="checkbox" id="ck_delete" runat="server" />
        <div id="dvCreateUser" runat="server"></div>
        <div id="txt_createuser" runat="server"></div>
        <div id="dvCreateTime" runat="server"></div>
        <div id="txt_createtime" runat="server"></div>
        <input type="button" id="btn_create" runat="server" value="Create" onclick="createBook('')" />
        <input type="button" id="btn_update" runat="server" value="Update" onclick="createBook(value('h_bookid'))" />
        <input type="button" id="btn_cancel" runat="server" value="Delete" onclick="deleteBook()" />
        <div id="mygrid_container_invoiceitem" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>INVOICENUM</th><th>ISLOCK</th><th>ISDELETE</th><th>ISMAKEOUT</th><th>CREATEUSER</th><th>CREATETIME</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="h_userid" runat="server" />
        <input type="hidden" id="h_bookid" runat="server" />
    </form>
    <script type="text/javascript">
        function value(id) { return document.getElementById(id).value; }
        function request(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            return req.responseText.split("<!DOCTYPE")[0];
        }
        function items() {
            if (value("h_bookid") !== "") Grid.load("grid", "InvoiceBookGridSource.aspx?handle=itemlist&bookid=" + value("h_bookid") + "&cur_page=1&show_page=100");
        }
        // Create makes a new book (bookid "": CreateInvoice inserts only then) after validinvoice passes its
        // range; Update sends the open book's id, which CreateInvoice stores nothing for.
        function createBook(bookid) {
            if (value("txt_endnum") !== "") {
                var valid = request("InvoiceBookGridSource.aspx?handle=validinvoice&startnum=" + encodeURIComponent(value("txt_startnum")) + "&endnum=" + encodeURIComponent(value("txt_endnum"))).trim();
                if (valid !== "1") { alert({ "-1": "两个发票号的位数不统一", "-2": "起始发票号比结束发票号大", "-4": "超过了每本发票的最多张数" }[valid] || "发票号不对"); return; }
            }
            var post = JSON.stringify({ name: value("txt_name"), desp: value("txt_description"), creator: value("h_userid"), code: value("txt_code"),
                start: value("txt_startnum"), end: value("txt_endnum"), comp: value("sel_company"), type: value("sel_type") });
            var text = request("InvoiceBookGridSource.aspx?handle=createinvoice&bookid=" + encodeURIComponent(bookid) + "&post=" + encodeURIComponent(post)), m = /\{result:(-?\d+),bookid:"([^"]*)"/.exec(text);
            if (m && m[1] === "1") { document.getElementById("h_bookid").value = m[2]; items(); alert("发票簿已创建"); }
            else if (m && m[1] === "-3") alert("发票代码已存在");
            else alert("发票簿没有创建");
        }
        function deleteBook() {
            request("InvoiceBookGridSource.aspx?handle=deletebook&bookid=" + value("h_bookid"));
            document.getElementById("h_bookid").value = "";
            document.querySelector("#grid tbody").innerHTML = "";   // the deleted book's invoices are no longer listed
        }
        items();
    </script>
</body>
</html>
