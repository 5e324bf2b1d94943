<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ChCheckInfo.aspx.cs" Inherits="CalbeRo.Shipping.ChCheckInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ChCheckInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // the cheque's customer, currency and paying bank (of that currency), by name, from their adapters
        function initComboCUSTOMERNAME() { Combo.name("CUSTOMERNAME", "../FeeCodes/WebCrmClientAdapter.aspx", "hd_comboCUSTOMERNAME"); }
        function initComboCURRENCY() { Combo.name("CURRENCY", "../FeeCodes/CURRENCYIDAdapter.aspx", "hd_comboCURRENCY"); }
        function initComboPAYBANK() { Combo.name("PAYBANK", "../FeeCodes/SysBankAdapter.aspx?strIS=" + encodeURIComponent(document.getElementById("hd_comboCURRENCY").value), "hd_comboPAYBANK"); }
        // a cheque's date and amount in capitals, as the code-behind reads them: the date "贰零贰陆年零壹拾贰月壹拾日" into
        // hd_tbMAKETIMEUPPER, the amount into hd_tbCHEQUEAMOUNTUPPER, its digits one a box (千万 ... 分, ¥ before the first)
        var capital = "零壹贰叁肆伍陆柒捌玖";
        function number(n, prefixed) {
            var text = n < 10 ? capital.charAt(n) : (n < 20 ? "壹拾" : capital.charAt(Math.floor(n / 10)) + "拾") + (n % 10 ? capital.charAt(n % 10) : "");
            return prefixed && (n < 10 || n % 10 == 0) ? "零" + text : text;
        }
        function dateUpper(value) {
            var p = value.split("-");
            if (p.length != 3) return "";
            var year = "";
            for (var i = 0; i < p[0].length; i++) year += capital.charAt(+p[0].charAt(i));
            return year + "年" + number(+p[1], true) + "月" + number(+p[2], true) + "日";
        }
        function amountUpper(fen) {
            var units = ["分", "角", "元", "拾", "佰", "仟", "万", "拾", "佰", "仟"], text = "", zero = false, digits = String(fen);
            for (var i = 0; i < digits.length; i++) {
                var d = +digits.charAt(i), unit = units[digits.length - 1 - i];
                if (d == 0) { zero = true; if (unit == "元" || unit == "万") { text += unit; zero = false; } continue; }
                if (zero && text) text += "零";
                zero = false;
                text += capital.charAt(d) + unit;
            }
            return text.replace(/^元/, "") + (fen % 100 == 0 ? "整" : (fen % 10 == 0 ? "整" : ""));
        }
        function fillUpper() {
            var v = function (id) { return document.getElementById(id).value; };
            document.getElementById("hd_tbMAKETIMEUPPER").value = document.getElementById("tbMAKETIMEUPPER").value = dateUpper(v("tbCHEQUEMAKETIME"));
            var fen = Math.round(parseFloat(v("tbCHEQUEAMOUNT") || "0") * 100), digits = String(fen), boxes = ["qw", "bw", "sw", "w", "q", "b", "s", "y", "j", "f"];
            document.getElementById("hd_tbCHEQUEAMOUNTUPPER").value = document.getElementById("tbCHEQUEAMOUNTUPPER").value = fen > 0 ? amountUpper(fen) : "";
            for (var i = 0; i < boxes.length; i++) {
                var at = i - (boxes.length - digits.length), box = at >= 0 ? digits.charAt(at) : (at == -1 ? "¥" : "");
                document.getElementById("hd_tb" + boxes[i]).value = document.getElementById("tb" + boxes[i]).value = box;
            }
            document.getElementById("hd_tbUNIT").value = v("tbUNIT");
        }
        // Enter: the code-behind saves the cheque when hdEnter is set
        function enter() {
            if (isNaN(parseFloat(document.getElementById("tbCHEQUEAMOUNT").value)) || isNaN(Number(document.getElementById("tbCHEQUEAMOUNT").value))) { alert("CHEQUEAMOUNT: 请输入数字"); return; }   // the code-behind parses it as a decimal
            fillUpper();
            document.getElementById("hdEnter").value = "1";
            document.getElementById("form1").submit();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <img id="ibEnter" runat="server" alt="Enter" onclick="enter()" />
        <img id="ibPrint" runat="server" alt="" />
        <img id="imgDel" runat="server" alt="Del" onclick="window.open('ChCheckInfoRepeal.aspx?GID=' + encodeURIComponent(document.getElementById('hdGid').value));" />
        <asp:Label ID="Label5" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"></select>
        <asp:CheckBox ID="cbISPRINT" runat="server" Text="ISPRINT" />
        <asp:CheckBox ID="cbISDELETE" runat="server" Text="ISDELETE" />
        <asp:Label ID="Label2" runat="server" />
        <asp:Label ID="lbDELETECAUSE" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="lbDELETEOPERATOR" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="ddlCURRENCY">CURRENCY</label> <select id="ddlCURRENCY" runat="server"></select>
        <asp:Label ID="Label4" runat="server" />
        <label for="ddlCHEQUETYPE">CHEQUETYPE</label> <asp:DropDownList ID="ddlCHEQUETYPE" runat="server"><asp:ListItem Value="0">转帐支票</asp:ListItem><asp:ListItem Value="1">现金支票</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label6" runat="server" />
        <label for="tbCHEQUEMAKETIME">CHEQUEMAKETIME</label> <asp:TextBox ID="tbCHEQUEMAKETIME" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="tbCHEQUEAMOUNT">CHEQUEAMOUNT</label> <asp:TextBox ID="tbCHEQUEAMOUNT" runat="server" />
        <asp:Label ID="Label11" runat="server" />
        <label for="tbCHEQUENO">CHEQUENO</label> <asp:TextBox ID="tbCHEQUENO" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="tbMAKETIMEUPPER">MAKETIMEUPPER</label> <input type="text" id="tbMAKETIMEUPPER" runat="server" />
        <asp:Label ID="Label12" runat="server" />
        <label for="ddlPAYBANK">PAYBANK</label> <select id="ddlPAYBANK" runat="server"></select>
        <asp:Label ID="Label10" runat="server" />
        <label for="tbCHEQUECUSTNAME">CHEQUECUSTNAME</label> <asp:TextBox ID="tbCHEQUECUSTNAME" runat="server" />
        <asp:Label ID="Label13" runat="server" />
        <label for="tbPAYBANKACCOUNT">PAYBANKACCOUNT</label> <asp:TextBox ID="tbPAYBANKACCOUNT" runat="server" />
        <asp:Label ID="Label14" runat="server" />
        <label for="tbCHEQUEAMOUNTUPPER">CHEQUEAMOUNTUPPER</label> <asp:TextBox ID="tbCHEQUEAMOUNTUPPER" runat="server" />
        <label for="tbUNIT">UNIT</label> <asp:TextBox ID="tbUNIT" runat="server" />
        <label for="tbqw">qw</label> <asp:TextBox ID="tbqw" runat="server" />
        <label for="tbbw">bw</label> <asp:TextBox ID="tbbw" runat="server" />
        <label for="tbsw">sw</label> <asp:TextBox ID="tbsw" runat="server" />
        <label for="tbw">w</label> <asp:TextBox ID="tbw" runat="server" />
        <label for="tbq">q</label> <asp:TextBox ID="tbq" runat="server" />
        <label for="tbb">b</label> <asp:TextBox ID="tbb" runat="server" />
        <label for="tbs">s</label> <asp:TextBox ID="tbs" runat="server" />
        <label for="tby">y</label> <asp:TextBox ID="tby" runat="server" />
        <label for="tbj">j</label> <asp:TextBox ID="tbj" runat="server" />
        <label for="tbf">f</label> <asp:TextBox ID="tbf" runat="server" />
        <asp:Label ID="Label15" runat="server" />
        <label for="tbPURPOSE">PURPOSE</label> <asp:TextBox ID="tbPURPOSE" runat="server" />
        <asp:Label ID="Label16" runat="server" />
        <label for="tbPASSWORD">PASSWORD</label> <asp:TextBox ID="tbPASSWORD" runat="server" />
        <asp:Label ID="Label18" runat="server" />
        <label for="tbPAYEEBANK">PAYEEBANK</label> <asp:TextBox ID="tbPAYEEBANK" runat="server" />
        <asp:Label ID="Label19" runat="server" />
        <label for="tbPAYEEBANKACCOUNT">PAYEEBANKACCOUNT</label> <asp:TextBox ID="tbPAYEEBANKACCOUNT" runat="server" />
        <asp:Label ID="Label20" runat="server" />
        <label for="tbPAYEEADR">PAYEEADR</label> <asp:TextBox ID="tbPAYEEADR" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERCODE" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboCURRENCY" runat="server" />
        <input type="hidden" id="hd_comboPAYBANK" runat="server" />
        <input type="hidden" id="isEnabled" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hd_tbMAKETIMEUPPER" runat="server" />
        <input type="hidden" id="hd_tbCHEQUEAMOUNTUPPER" runat="server" />
        <input type="hidden" id="hd_tbUNIT" runat="server" />
        <input type="hidden" id="hd_tbqw" runat="server" />
        <input type="hidden" id="hd_tbbw" runat="server" />
        <input type="hidden" id="hd_tbsw" runat="server" />
        <input type="hidden" id="hd_tbw" runat="server" />
        <input type="hidden" id="hd_tbq" runat="server" />
        <input type="hidden" id="hd_tbb" runat="server" />
        <input type="hidden" id="hd_tbs" runat="server" />
        <input type="hidden" id="hd_tby" runat="server" />
        <input type="hidden" id="hd_tbj" runat="server" />
        <input type="hidden" id="hd_tbf" runat="server" />
    </form>
</body>
</html>
