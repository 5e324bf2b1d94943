<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaeOrderInfo.aspx.cs" Inherits="CalbeRo.Shipping.SeaeOrderInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaeOrderInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // the order's combos (the code-behind calls initComboX) over their adapters, each chosen name into hd_comboX
        function v(id) { return encodeURIComponent(document.getElementById(id).value); }
        function user(name, field) { Combo.name(name, "../FeeCodes/OPAdapter.aspx?userID=" + v("hdUserID") + "&rName=", field); }
        function client(name, kind, field) { Combo.name(name, "../FeeCodes/WebCrmClientAdapter.aspx" + (kind ? "?strIS=" + kind : ""), field); }
        function shipper(name, type, field) { Combo.at(name, "../FeeCodes/InfoShipperAdapter.aspx?shippertype=" + type + "&SHORTNAME=" + v("hd_comboCUSTOMERNAME"), field); }
        // a port's code (hd_comboXID) is asked of its adapter (?edicode=port) when the port is chosen
        function port(name, adapter, field, idField) {
            var input = Combo.name(name, adapter, field), write = input.onchange;
            input.oninput = input.onchange = function () {
                write();
                var req = new XMLHttpRequest();
                req.open("GET", adapter + "?edicode=" + v(field), true);
                req.onreadystatechange = function () { if (req.readyState === 4) document.getElementById(idField).value = req.responseText.split("<")[0].replace(/^\s+|\s+$/g, ""); };
                req.send(null);
            };
        }
        function initComboOP() { user("OP", "hd_comboOP"); }
        function initComboDOC() { user("DOC", "hd_comboDOC"); }
        function initComboSALE() { Combo.name("SALE", "../FeeCodes/SALEAdapter.aspx?userID=" + v("hdUserID") + "&rName=issaleman", "hd_comboSALE"); }
        function initComboCUSTOMERNAME() { client("CUSTOMERNAME", "", "hd_comboCUSTOMERNAME"); }
        function initComboSHIPPERID() { shipper("SHIPPERID", 2, "hd_comboSHIPPERID"); }
        function initComboCONSIGNEEID() { shipper("CONSIGNEEID", 1, "hd_comboCONSIGNEEID"); }
        function initComboNOTIFYPARTYID() { shipper("NOTIFYPARTYID", 3, "hd_comboNOTIFYPARTYID"); }
        function initComboKINDPKGS() { Combo.name("KINDPKGS", "../FeeCodes/TCodePackageAdapter.aspx", "hd_comboKINDPKGS"); }
        function initComboCARRIER() { client("CARRIER", "ISCARRIER", "hd_comboCARRIER"); }
        function initComboFORWARDER() { client("FORWARDER", "ISBOOKING", "hd_comboFORWARDER"); }
        function initComboPORTLOAD() { port("PORTLOAD", "../FeeCodes/TCodeLoadportAdapter.aspx", "hd_comboPORTLOAD", "hd_comboPORTLOADID"); }
        function initComboPORTDISCHARGE() { port("PORTDISCHARGE", "../FeeCodes/TCodeDisportAdapter2.aspx", "hd_comboPORTDISCHARGE", "hd_comboPORTDISCHARGEID"); }
        function initComboBLFRT() { Combo.name("BLFRT", "../FeeCodes/TCodeFrtAdapter.aspx", "hd_comboBLFRT"); }
        function initComboBLTYPE() { Combo.name("BLTYPE", "../FeeCodes/BLTYPEAdapter.aspx", "hd_comboBLTYPE"); }
        // after a save: the tab frame (SeaeOrderEdit.aspx) opens the saved record in all its tabs; alone, the form reopens it
        function reloadParent(id) {
            if (window.opener && window.opener.search) window.opener.search();
            if (parent !== window) parent.location = "SeaeOrderEdit.aspx?handle=edit&id=" + encodeURIComponent(id);
            else location = "SeaeOrderInfo.aspx?handle=edit&id=" + encodeURIComponent(id);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divibAdd" runat="server"></div>
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" AlternateText="Add" />
        <div id="divibFullAdd" runat="server"></div>
        <asp:ImageButton ID="ibFullAdd" runat="server" OnClick="ibFullAdd_Click" AlternateText="FullAdd" />
        <div id="divibEnter" runat="server"><input type="button" value="Enter" onclick="enter()" /></div>
        <div id="divibDel" runat="server"></div>
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" AlternateText="Del" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="location.href = location.href;" />
        <div id="divbtsSubmit" runat="server"></div>
        <asp:Button ID="btSubmit" runat="server" OnClick="btSubmit_Click" Text="Submit" />
        <div id="divbtAudit" runat="server"></div>
        <asp:Button ID="btAudit" runat="server" OnClick="btAudit_Click" Text="Audit" />
        <div id="divbtRejected" runat="server"><input type="button" id="btRejected" runat="server" value="Rejected" onclick="window.open('SeaeOrderInfoRejected.aspx?ORDNO=' + v('hdGid'));" /></div>
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="lbORSTATUS" runat="server" />
        <asp:Label ID="lbCUSTOMERNAME" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"></select>
        <asp:Label ID="Label3" runat="server" />
        <label for="ddlSALE">SALE</label> <select id="ddlSALE" runat="server"></select>
        <asp:Label ID="Label4" runat="server" />
        <label for="ddlOP">OP</label> <select id="ddlOP" runat="server"></select>
        <asp:Label ID="Label5" runat="server" />
        <label for="ddlDOC">DOC</label> <select id="ddlDOC" runat="server"></select>
        <asp:Label ID="Label6" runat="server" />
        <label for="ddlBLTYPE">BLTYPE</label> <select id="ddlBLTYPE" runat="server"></select>
        <asp:Label ID="Label7" runat="server" />
        <asp:CheckBox ID="ISFUMIGATION" runat="server" Text="ISFUMIGATION" />
        <asp:CheckBox ID="ISSTORAGE" runat="server" Text="ISSTORAGE" />
        <asp:CheckBox ID="ISLAND" runat="server" Text="ISLAND" />
        <asp:CheckBox ID="ISCUSTOMS" runat="server" Text="ISCUSTOMS" />
        <asp:CheckBox ID="ISINSPECTION" runat="server" Text="ISINSPECTION" />
        <asp:CheckBox ID="ISBOOKING" runat="server" Text="ISBOOKING" />
        <asp:CheckBox ID="ISAGENT" runat="server" Text="ISAGENT" />
        <asp:CheckBox ID="ISHBLNO" runat="server" Text="ISHBLNO" />
        <asp:Label ID="Label8" runat="server" />
        <label for="ddlSTLNAME">STLNAME</label> <asp:DropDownList ID="ddlSTLNAME" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="tbSTLDATE">STLDATE</label> <asp:TextBox ID="tbSTLDATE" runat="server" />
        <asp:Label ID="Label57" runat="server" />
        <label for="ddlBLFRT">BLFRT</label> <select id="ddlBLFRT" runat="server"></select>
        <asp:Label ID="Label10" runat="server" />
        <label for="tbOCEANFEE">OCEANFEE</label> <asp:TextBox ID="tbOCEANFEE" runat="server" />
        <asp:CheckBox ID="CheckBox1" runat="server" Text="CheckBox1" />
        <asp:Label ID="Label11" runat="server" />
        <label for="ddlCARRIER">CARRIER</label> <select id="ddlCARRIER" runat="server"></select>
        <asp:Label ID="Label12" runat="server" />
        <label for="tbCARRIERATTN">CARRIERATTN</label> <asp:TextBox ID="tbCARRIERATTN" runat="server" />
        <asp:Label ID="Label13" runat="server" />
        <label for="tbCARRIERTEL">CARRIERTEL</label> <asp:TextBox ID="tbCARRIERTEL" runat="server" />
        <asp:Label ID="Label14" runat="server" />
        <label for="tbCARRIEREMAIL">CARRIEREMAIL</label> <asp:TextBox ID="tbCARRIEREMAIL" runat="server" />
        <asp:Label ID="Label15" runat="server" />
        <label for="ddlFORWARDER">FORWARDER</label> <select id="ddlFORWARDER" runat="server"></select>
        <asp:Label ID="Label16" runat="server" />
        <label for="tbFORWARDERATTN">FORWARDERATTN</label> <asp:TextBox ID="tbFORWARDERATTN" runat="server" />
        <asp:Label ID="Label17" runat="server" />
        <label for="tbFORWARDERTEL">FORWARDERTEL</label> <asp:TextBox ID="tbFORWARDERTEL" runat="server" />
        <asp:Label ID="Label18" runat="server" />
        <label for="tbFORWARDEREMAIL">FORWARDEREMAIL</label> <asp:TextBox ID="tbFORWARDEREMAIL" runat="server" />
        <asp:Label ID="Label19" runat="server" />
        <label for="ddlSHIPPERID">SHIPPERID</label> <select id="ddlSHIPPERID" runat="server"></select>
        <label for="tbSHIPPER">SHIPPER</label> <asp:TextBox ID="tbSHIPPER" runat="server" />
        <asp:Label ID="Label20" runat="server" />
        <label for="ddlCONSIGNEEID">CONSIGNEEID</label> <select id="ddlCONSIGNEEID" runat="server"></select>
        <label for="tbCONSIGNEE">CONSIGNEE</label> <asp:TextBox ID="tbCONSIGNEE" runat="server" />
        <asp:Label ID="Label21" runat="server" />
        <label for="ddlNOTIFYPARTYID">NOTIFYPARTYID</label> <select id="ddlNOTIFYPARTYID" runat="server"></select>
        <label for="tbNOTIFYPARTY">NOTIFYPARTY</label> <asp:TextBox ID="tbNOTIFYPARTY" runat="server" />
        <asp:Label ID="Label22" runat="server" />
        <label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" />
        <asp:Label ID="Label23" runat="server" />
        <label for="ddlISSUETYPE">ISSUETYPE</label> <asp:DropDownList ID="ddlISSUETYPE" runat="server"><asp:ListItem Value="正本" Selected="True">正本</asp:ListItem><asp:ListItem Value="电放">电放</asp:ListItem><asp:ListItem Value="海运单">海运单</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label24" runat="server" />
        <label for="ddlPORTLOAD">PORTLOAD</label> <select id="ddlPORTLOAD" runat="server"></select>
        <asp:Label ID="Label25" runat="server" />
        <label for="ddlPORTDISCHARGE">PORTDISCHARGE</label> <select id="ddlPORTDISCHARGE" runat="server"></select>
        <asp:Label ID="Label26" runat="server" />
        <label for="tbPKGS">PKGS</label> <asp:TextBox ID="tbPKGS" runat="server" />
        <asp:Label ID="Label27" runat="server" />
        <label for="ddlKINDPKGS">KINDPKGS</label> <select id="ddlKINDPKGS" runat="server"></select>
        <input type="hidden" id="Hidden1" runat="server" />
        <asp:Label ID="Label28" runat="server" />
        <label for="tbTOTALNO">TOTALNO</label> <asp:TextBox ID="tbTOTALNO" runat="server" />
        <asp:Label ID="Label29" runat="server" />
        <label for="tbKGS">KGS</label> <asp:TextBox ID="tbKGS" runat="server" />
        <asp:Label ID="Label30" runat="server" />
        <label for="tbCBM">CBM</label> <asp:TextBox ID="tbCBM" runat="server" />
        <asp:Label ID="Label31" runat="server" />
        <div id="divadd" runat="server"><input type="button" value="Add" onclick="addCtn()" /></div>
        <div id="divsave" runat="server"><input type="button" value="Save" onclick="saveCtn()" /></div>
        <div id="divdel" runat="server"><input type="button" value="Delete" onclick="delCtn()" /></div>
        <div id="divrollback" runat="server"><input type="button" value="Rollback" onclick="recoverCtn()" /></div>
        <div id="divrefresh" runat="server"><input type="button" value="Refresh" onclick="load()" /></div>
        <div id="mygrid_container_recv" runat="server"></div>
        <input type="hidden" id="dvOrderNumVal" runat="server" />
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <asp:Label ID="Label32" runat="server" />
        <asp:Label ID="Label33" runat="server" />
        <label for="tbMARKS">MARKS</label> <asp:TextBox ID="tbMARKS" runat="server" />
        <label for="tbDESCRIPTION">DESCRIPTION</label> <asp:TextBox ID="tbDESCRIPTION" runat="server" />
        <asp:Label ID="Label34" runat="server" />
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdAudit" runat="server" />
        <input type="hidden" id="isEnabled" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hd_comboOP" runat="server" />
        <input type="hidden" id="hd_comboDOC" runat="server" />
        <input type="hidden" id="hd_comboSALE" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERCODE" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboSHIPPERID" runat="server" />
        <input type="hidden" id="hd_comboCONSIGNEEID" runat="server" />
        <input type="hidden" id="hd_comboNOTIFYPARTYID" runat="server" />
        <input type="hidden" id="hd_comboKINDPKGS" runat="server" />
        <input type="hidden" id="hd_comboCARRIER" runat="server" />
        <input type="hidden" id="hd_comboFORWARDER" runat="server" />
        <input type="hidden" id="hd_comboPORTLOAD" runat="server" />
        <input type="hidden" id="hd_comboPORTDISCHARGE" runat="server" />
        <input type="hidden" id="hd_comboPORTLOADID" runat="server" />
        <input type="hidden" id="hd_comboPORTDISCHARGEID" runat="server" />
        <input type="hidden" id="hd_comboMIDNUM" runat="server" />
        <input type="hidden" id="hd_comboBLFRT" runat="server" />
        <input type="hidden" id="hd_comboBLTYPE" runat="server" />
        <input type="hidden" id="hdCOMPANYID" runat="server" />
        <input type="hidden" id="hdLANE" runat="server" />
        <input type="hidden" id="hdSTLNAME" runat="server" />
        <input type="hidden" id="hd_STLDATE" runat="server" />
        <table id="grid" border="1"><thead><tr><th>CTNALL</th><th>CTNNUM</th><th>REMARK</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        function enter() {
            document.getElementById("hdEnter").value = "1";
            document.getElementById("form1").submit();
        }
        // the order's containers (CrmSeaeorderctn1 the line's GID, 2 the type, 3 the number, 4 the remark, 5 the order)
        var order = document.getElementById("dvOrderNumVal").value, names = ["CrmSeaeorderctn2", "CrmSeaeorderctn3", "CrmSeaeorderctn4"];
        function load() {
            // a cell that lists choices (options) holds its value as its first text
            var req = new XMLHttpRequest();
            req.open("GET", "SeaeOrderInfoGridSource.aspx?read=view&ORDNO=" + encodeURIComponent(order) + "&_=" + new Date().getTime(), false);
            req.send(null);
            var text = req.responseText, xml = new DOMParser().parseFromString(text.substring(0, text.search(/<!DOCTYPE/i)), "text/xml"), rows = xml.getElementsByTagName("row");
            var body = document.getElementById("grid").tBodies[0];
            while (body.rows.length) body.deleteRow(0);
            for (var i = 0; i < rows.length; i++) {
                var tr = Grid.addRow("grid", names), cells = rows[i].getElementsByTagName("cell");
                tr.setAttribute("data-id", rows[i].getAttribute("id"));
                tr.onclick = function () { for (var k = 0; k < body.rows.length; k++) body.rows[k].className = ""; this.className = "selected"; };
                for (var j = 0; j < cells.length && j < names.length; j++) tr.cells[j].firstChild.value = cells[j].firstChild ? cells[j].firstChild.nodeValue : "";
            }
        }
        function addCtn() {
            var req = new XMLHttpRequest();
            req.open("GET", "GuidAdapter.aspx", false);
            req.send(null);
            Grid.addRow("grid", names).setAttribute("data-id", req.responseText.substring(0, 36));
        }
        function saveCtn() {
            var rows = Grid.json("grid", names), list = [];
            for (var i = 0; i < rows.length; i++)
                list.push({ "$type": "CalbeRo.Models.JsonCrmSeaeorderctnEntity, CalbeRo", CrmSeaeorderctn1: rows[i].id, CrmSeaeorderctn2: rows[i].CrmSeaeorderctn2, CrmSeaeorderctn3: Number(rows[i].CrmSeaeorderctn3 || 0), CrmSeaeorderctn4: rows[i].CrmSeaeorderctn4, CrmSeaeorderctn5: order });
            document.getElementById("recvContainer").value = JSON.stringify({ "$type": "CalbeRo.Models.JsonCrmSeaeorderctnGroupEntity, CalbeRo", JsonCrmSeaeorderctnEntities: list });
            document.getElementById("form1").submit();
        }
        // Undo: the selected line's saved values (read=recover answers them comma-separated, the id first) back into its cells
        function recoverCtn() {
            var tr = document.querySelector("#grid tr.selected"), req = new XMLHttpRequest(), handle = "recover";
            if (!tr) return;
            req.open("GET", "SeaeOrderInfoGridSource.aspx?read=" + handle + "&CTN_ID=" + encodeURIComponent(tr.getAttribute("data-id")), false);
            req.send(null);
            var parts = req.responseText.split("<")[0].split(",");
            if (parts.length > names.length) for (var j = 0; j < names.length; j++) tr.cells[j].firstChild.value = parts[j + 1];
        }
        function delCtn() {
            var ids = Grid.selected("grid");
            if (ids.length == 0) return;
            var req = new XMLHttpRequest();
            req.open("GET", "SeaeOrderInfoGridSource.aspx?read=delete&CTN_ID=" + encodeURIComponent(ids[0]), false);
            req.send(null);
            load();
        }
        load();
    </script>
</body>
</html>
