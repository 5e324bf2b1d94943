<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CwVouchersInfo.aspx.cs" Inherits="CalbeRo.CW.CwVouchersInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CwVouchersInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // A voucher line of the voucher hdORDNO: Enter sets hdEnter, which Page_Load saves by; the
        // salesman from the sales staff (OPAdapter, isSaleMan) by the name shown, the client by its
        // short name (the code finds the client by SHORTNAME), the account from ACCIDAdapter, whose
        // accid handle gives the account's name.
        function value(id) { return document.getElementById(id).value; }
        function enter() {
            if (value("hdEnabled") === "false") return;
            // a zero shown as 0.0000 (the amount columns' scale) goes back as the "0" that the code-behind reads as empty
            ["tbAMTDR", "tbAMTCR", "tbFCYDR", "tbFCYCR"].forEach(function (id) { if (parseFloat(value(id)) === 0) document.getElementById(id).value = "0"; });
            document.getElementById("hdEnter").value = "0";
            document.getElementById("form1").submit();
        }
        // The name chosen (the part after "code | "), as typed or picked and when the box is left.
        function byName(name, hiddenId, url) {
            Combo.init(name, url, hiddenId);
            var input = document.getElementById("combo_" + name), set = input.oninput;
            input.oninput = input.onchange = function () {
                set();
                var at = input.value.indexOf(" | ");
                document.getElementById(hiddenId).value = at >= 0 ? input.value.substring(at + 3) : input.value;
            };
        }
        function initComboSALE() { byName("SALE", "hd_comboSALE", "../FeeCodes/OPAdapter.aspx?rName=isSaleMan&userID=" + value("hdUserID")); }
        function initComboCUSTOMERNAME() { byName("CUSTOMERNAME", "hd_comboCUSTOMERNAME", "../ParameterSet/ATClientSetGridSource.aspx?read=view&showcount=0"); }
        function initComboACCID() {
            Combo.init("ACCID", "../FeeCodes/ACCIDAdapter.aspx");
            var input = document.getElementById("combo_ACCID"), set = input.oninput;
            input.oninput = input.onchange = function () {
                set();
                var req = new XMLHttpRequest();
                req.open("GET", "../FeeCodes/ACCIDAdapter.aspx?handle=accid&accid=" + encodeURIComponent(value("hd_comboACCID")), true);
                req.onreadystatechange = function () {
                    var name = req.readyState === 4 ? req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "") : "";
                    if (name !== "") document.getElementById("tbACCNAME").value = name;
                };
                req.send(null);
            };
        }
        // After a save: the voucher's list (the opener) reloads, and a new line opens for editing.
        function reloadParent(gid, handle) {
            if (window.opener && window.opener.loadLines) window.opener.loadLines();
            if (handle !== "edit" && handle !== "adds")
                location.href = "CwVouchersInfo.aspx?handle=edit&hdenabled=true&id=" + gid + "&ordno=" + encodeURIComponent(value("hdORDNO"));
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" AlternateText="Add" />
        <asp:ImageButton ID="ibFullAdd" runat="server" OnClick="ibFullAdd_Click" AlternateText="FullAdd" />
        <img id="ibEnter" runat="server" alt="Enter" onclick="enter()" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" AlternateText="Del" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="location.href = location.href" />
        <img id="ibPrint" runat="server" alt="Print" />
        <asp:Label ID="Label1" runat="server" />
        <label for="tbITEMNO">ITEMNO</label> <asp:TextBox ID="tbITEMNO" runat="server" />
        <asp:Label ID="Label41" runat="server" />
        <label for="ddlSALE">SALE</label> <select id="ddlSALE" runat="server"></select>
        <asp:Label ID="Label3" runat="server" />
        <label for="ddlACCID">ACCID</label> <select id="ddlACCID" runat="server"></select>
        <asp:Label ID="lbACCNAME" runat="server" />
        <label for="tbACCNAME">ACCNAME</label> <asp:TextBox ID="tbACCNAME" runat="server" />
        <asp:Label ID="lbCUSTOMERNAME" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"></select>
        <asp:Label ID="Label6" runat="server" />
        <label for="tbCORPID">CORPID</label> <asp:TextBox ID="tbCORPID" runat="server" />
        <asp:Label ID="Label7" runat="server" />
        <label for="tbAMTDR">AMTDR</label> <asp:TextBox ID="tbAMTDR" runat="server" />
        <asp:Label ID="Label8" runat="server" />
        <label for="tbAMTCR">AMTCR</label> <asp:TextBox ID="tbAMTCR" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <label for="tbFCYDR">FCYDR</label> <asp:TextBox ID="tbFCYDR" runat="server" />
        <asp:Label ID="Label12" runat="server" />
        <label for="tbFCYCR">FCYCR</label> <asp:TextBox ID="tbFCYCR" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="tbFCYEXRATE">FCYEXRATE</label> <asp:TextBox ID="tbFCYEXRATE" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="tbEXPLAN">EXPLAN</label> <asp:TextBox ID="tbEXPLAN" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <label for="tbBLNO">BLNO</label> <asp:TextBox ID="tbBLNO" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdORDNO" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdCOMPANYID" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboSALE" runat="server" />
        <input type="hidden" id="hd_comboACCID" runat="server" />
    </form>
</body>
</html>
