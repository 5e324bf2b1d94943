<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ChequeBooksInfo.aspx.cs" Inherits="CalbeRo.cheque.ChequeBooksInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ChequeBooksInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvName" runat="server"></div>
        <label for="txt_name">name</label> <input type="text" id="txt_name" runat="server" />
        <div id="dvDescription" runat="server"></div>
        <label for="txt_description">description</label> <input type="text" id="txt_description" runat="server" />
        <div id="dvType" runat="server"></div>
        <label for="sel_type">type</label> <select id="sel_type" runat="server"><option value="0">转帐支票</option><option value="1">现金支票</option></select>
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
        <label for="sel_CURRENCY">CURRENCY</label> <select id="sel_CURRENCY" runat="server"></select>
        <label for="ck_lock">lock</label> <input type="checkbox" id="ck_lock" runat="server" />
        <label for="ck_delete">delete</label> <input type="checkbox" id="ck_delete" runat="server" />
        <div id="dvCreateUser" runat="server"></div>
        <div id="txt_createuser" runat="server"></div>
        <div id="dvCreateTime" runat="server"></div>
        <div id="txt_createtime" runat="server"></div>
        <input type="button" id="btn_create" runat="server" value="Create" onclick="createBook()" />
        <input type="button" id="btn_update" runat="server" value="Books" onclick="books()" />
        <input type="button" id="btn_cancel" runat="server" value="Delete" onclick="deleteBook()" />
        <div id="mygrid_container_Chequeitem" runat="server"></div>
        <table id="books" border="1"><thead><tr><th></th><th>NAME</th><th>DESCRIPTION</th><th>CHEQUECODE</th><th>START</th><th>END</th><th>TOTAL</th><th>ISLOCK</th><th>ISDELETE</th><th>CREATEUSER</th><th>CREATETIME</th><th>CURRENCY</th></tr></thead><tbody></tbody></table>
        <table id="grid" border="1"><thead><tr><th></th><th>CHEQUENUM</th><th>ISLOCK</th><th>ISDELETE</th><th>ISMAKEOUT</th><th>CREATEUSER</th><th>CREATETIME</th><th>MAKEOUTTIME</th><th>MAKEOUTUSER</th></tr></thead><tbody></tbody></table>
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
        function books() {
            Grid.load("books", "ChequeBooksGridSource.aspx?handle=booklist&cur_page=1&show_page=100", "h_bookid", function () {
                document.getElementById("books").onclick = items;
            });
        }
        function items() {
            if (value("h_bookid") !== "") Grid.load("grid", "ChequeBooksGridSource.aspx?handle=itemlist&bookid=" + value("h_bookid") + "&cur_page=1&show_page=100");
        }
        function createBook() {
            var post = JSON.stringify({ name: value("txt_name"), desp: value("txt_description"), type: value("sel_type"), code: value("txt_code"), start: value("txt_startnum"),
                end: value("txt_endnum"), comp: value("sel_company"), total: value("txt_total"), creator: value("h_userid"), CURRENCY: value("sel_CURRENCY") });
            if (value("txt_endnum") !== "") {
                var valid = request("ChequeBooksGridSource.aspx?handle=validCheque&startnum=" + encodeURIComponent(value("txt_startnum")) + "&endnum=" + encodeURIComponent(value("txt_endnum"))).trim();
                if (valid !== "1") { alert({ "-1": "两个支票号的位数不统一", "-2": "起始支票号比结束支票号大", "-4": "超过了每本支票的最多张数" }[valid] || "支票号不对"); return; }
            }
            if (!/"result":1/.test(request("ChequeBooksGridSource.aspx?handle=createCheque&post=" + encodeURIComponent(post)))) alert("支票簿没有创建");
            books();
        }
        function deleteBook() {
            request("ChequeBooksGridSource.aspx?handle=deletebook&bookid=" + value("h_bookid"));
            books();
        }
        books();
    </script>
</body>
</html>
