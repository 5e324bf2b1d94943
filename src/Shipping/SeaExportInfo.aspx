<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfo.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // the bill's combos (the code-behind calls initComboX): people, clients and codes from their adapters,
        // each chosen name into its field hd_comboX
        function v(id) { return encodeURIComponent(document.getElementById(id).value); }
        function user(name, field) { return Combo.name(name, "../FeeCodes/OPAdapter.aspx?rName=&userID=" + v("hdUserID"), field); }
        function client(name, kind, field) { return Combo.name(name, "../FeeCodes/WebCrmClientAdapter.aspx" + (kind ? "?strIS=" + kind : ""), field); }
        function shipper(name, type, field) { return Combo.at(name, "../FeeCodes/InfoShipperAdapter.aspx?shippertype=" + type + "&SHORTNAME=" + v("hd_comboCUSTOMERNAME"), field); }
        // a customer's contact (operator, financial staff): the name, its code (the option's value) and its tel, fax and email
        function contact(name, rName, field, codeField) {
            var input = Combo.name(name, "../FeeCodes/OPERATORAdapter.aspx?rName=" + rName + "&CUSTOMERNAME=" + v("hd_comboCUSTOMERNAME"), field), write = input.oninput;
            input.oninput = input.onchange = function () {
                write();
                var code = Combo.valueOf(document.getElementById("list_" + name), input.value), req = new XMLHttpRequest();
                document.getElementById(codeField).value = code === input.value ? "" : code;
                req.open("GET", "../FeeCodes/OPERATORCODEAdapter.aspx?rName=" + rName + "&SHOWNAME=" + v(field), true);
                req.onreadystatechange = function () {
                    if (req.readyState !== 4) return;
                    var parts = req.responseText.split("<")[0].split("&&"), boxes = ["TEL", "FAX", "EMAIL"];
                    if (parts.length === 3) for (var i = 0; i < 3; i++) document.getElementById("tb" + name + boxes[i]).value = parts[i];
                };
                req.send(null);
            };
        }
        function initComboOP() { user("OP", "hd_comboOP"); }
        function initComboSALE() { Combo.name("SALE", "../FeeCodes/SALEAdapter.aspx?rName=issaleman&userID=" + v("hdUserID"), "hd_comboSALE"); }
        function initComboDOC() { user("DOC", "hd_comboDOC"); }
        function initComboCUSTSERVICE() { user("CUSTSERVICE", "hd_comboCUSTSERVICE"); }
        function initComboCUSTOMERNAME() { client("CUSTOMERNAME", "", "hd_comboCUSTOMERNAME"); }
        function initComboSHIPPERID() { shipper("SHIPPERID", 2, "hd_comboSHIPPERID"); }
        function initComboCONSIGNEEID() { shipper("CONSIGNEEID", 1, "hd_comboCONSIGNEEID"); }
        function initComboNOTIFYPARTYID() { shipper("NOTIFYPARTYID", 3, "hd_comboNOTIFYPARTYID"); }
        function initComboAGENTID() { shipper("AGENTID", 4, "hd_comboAGENTID"); }
        function initComboGOODSNAME() { Combo.name("GOODSNAME", "../FeeCodes/TcoodeGoodsTypeAdapter.aspx", "hd_comboGOODSNAME"); }
        function initComboYARD() { client("YARD", "ISYARD", "hd_comboYARD"); }
        function initComboCARRIER() { client("CARRIER", "ISCARRIER", "hd_comboCARRIER"); }
        function initComboFORWARDER() { client("FORWARDER", "ISBOOKING", "hd_comboFORWARDER"); }
        function initComboCUSTOMSER() { client("CUSTOMSER", "ISCUSTOM", "hd_comboCUSTOMSER"); }
        function initComboWAREHOUSE() { client("WAREHOUSE", "ISWAREHOUSE", "hd_comboWAREHOUSE"); }
        function initComboTRUCKER() { client("TRUCKER", "ISTRUCK", "hd_comboTRUCKER"); }
        function initComboLANE() { Combo.name("LANE", "../FeeCodes/TCodeLanesAdapter.aspx", "hd_comboLANE"); }
        function initComboVESSEL() {
            Combo.name("VESSEL", "../FeeCodes/TCodeVesselAdapter.aspx", "hd_comboVESSEL");
            Combo.voyages("hd_comboVOYNO");
        }
        function initComboPORTLOAD() { Combo.name("PORTLOAD", "../FeeCodes/TCodeLoadportAdapter.aspx", "hd_comboPORTLOAD"); }
        function initcomboPLA() { Combo.name("PLA", "../FeeCodes/TCodeLoadportAdapter.aspx", "hd_comboPLA"); }
        function initComboPORTDISCHARGE() { Combo.name("PORTDISCHARGE", "../FeeCodes/TCodeDisportAdapter2.aspx", "hd_comboPORTDISCHARGE"); }
        function initComboDESTINATION() { Combo.name("DESTINATION", "../FeeCodes/TCodeDisportAdapter2.aspx", "hd_comboDESTINATION"); }
        function initComboPLACEDELIVERY() { Combo.name("PLACEDELIVERY", "../FeeCodes/TCodeDisportAdapter2.aspx", "hd_comboPLACEDELIVERY"); }
        function initComboPACKINGTYPE() { Combo.name("PACKINGTYPE", "../FeeCodes/PACKINGTYPEAdapter.aspx", "hd_comboPACKINGTYPE"); }
        function initComboKINDPKGS() { Combo.name("KINDPKGS", "../FeeCodes/TCodePackageAdapter.aspx", "hd_comboKINDPKGS"); }
        function initComboBSSOURCE() {
            Combo.name("BSSOURCE", "../FeeCodes/tTCodeSourceAdapter.aspx?userID=" + v("hdUserID"), "hd_comboBSSOURCE");
            Combo.name("BSSOURCEDETAIL", "../FeeCodes/TCodeSourceDetailAdapter.aspx", "hd_comboBSSOURCEDETAIL");
        }
        function initComboOPERATOR() { contact("OPERATOR", "ISOPERATOR", "hd_comboOPERATOR", "hd_comboOPERATORCODE"); }
        function initComboFINANCIALSTAFF() { contact("FINANCIALSTAFF", "ISFINANCIALSTAFF", "hd_comboFINANCIALSTAFF", "hd_comboFINANCIALSTAFFCODE"); }
        function initComboSALEDEPT() { Combo.name("SALEDEPT", "../FeeCodes/SALEDEPTAdapter.aspx?userID=" + v("hdUserID"), "hd_comboSALEDEPT"); }
        function initComboBLTYPE() { Combo.name("BLTYPE", "../FeeCodes/BLTYPEAdapter.aspx", "hd_comboBLTYPE"); }
        // the midway legs' grid (gvMidway): a row's combos, its fields' ids prefix + hd_comboX (prefix "gvMidway_ctlNN_");
        // the new (footer) row is started by initComboMidwayAdd(prefix, row), a row being edited by initComboMidway(prefix),
        // and any row whose combos no call started when the page is shown
        function midway(prefix) {
            var n = prefix.replace(/\D/g, "");
            // the leg (前程, 二程 ... in the adapter's order) is kept as its number, as the table's MIDNUM column holds it
            var leg = Combo.name("MIDNUM" + n, "../FeeCodes/MIDNUMAdapter.aspx", prefix + "hd_comboMIDNUM"), write = leg.oninput;
            leg.oninput = leg.onchange = function () {
                write();
                var options = document.getElementById("list_MIDNUM" + n).options, field = document.getElementById(prefix + "hd_comboMIDNUM");
                for (var i = 0; i < options.length; i++) if (options[i].value === leg.value) field.value = i + 1;
            };
            Combo.name("TRANTYPE" + n, "../FeeCodes/TRANTYPEAdapter.aspx", prefix + "hd_comboTRANTYPE");
            Combo.name("PORTDISCHAGE" + n, "../FeeCodes/TCodeDisportAdapter2.aspx", prefix + "hd_comboPORTDISCHAGE");
        }
        function initComboMidwayAdd(prefix, row) { midway(prefix + row + "_"); }
        function initComboMidway(prefix) { midway(prefix.replace(/_?$/, "_")); }
        function midwayRows() {
            var fields = document.querySelectorAll("input[id^=gvMidway_][id$=_hd_comboMIDNUM]");
            for (var i = 0; i < fields.length; i++) midway(fields[i].id.replace(/hd_comboMIDNUM$/, ""));
        }
        // Enter: Page_Load saves the bill when hdEnter is set
        function enter() {
            saveCtn();
            document.getElementById("hdEnter").value = "1";
            document.getElementById("form1").submit();
        }
        // the bill's containers (SeaExportInfoGridSource, read=view): a table of their lines, new lines added with a new
        // id, the lines sent with Enter in recvContainer (TopCtn1 the id, 2-11 the columns, 12 the bill), a line deleted
        // by the grid source (read=delete)
        var ctnNames = ["CTNALL", "CTNNUM", "CNTRNO", "SEALNO", "PKGS", "KINDPKGS", "KGS", "TAREWEIGHT", "CBM", "REMARK"];
        function loadCtn() {
            var req = new XMLHttpRequest();
            req.open("GET", "SeaExportInfoGridSource.aspx?read=view&BSNO=" + v("hdGid") + "&_=" + new Date().getTime(), true);
            req.onreadystatechange = function () {
                if (req.readyState !== 4) return;
                var text = req.responseText.split(/<!DOCTYPE/i)[0], body = document.getElementById("ctn").tBodies[0];
                var rows = new DOMParser().parseFromString(text.replace(/^\s+/, ""), "text/xml").getElementsByTagName("row");
                while (body.rows.length) body.deleteRow(0);
                for (var i = 0; i < rows.length; i++) {
                    var tr = addCtn(rows[i].getAttribute("id")), cells = rows[i].getElementsByTagName("cell");
                    // a cell that lists its choices holds its value as its first text
                    for (var j = 0; j < cells.length && j < ctnNames.length; j++) tr.cells[j].firstChild.value = cells[j].firstChild && cells[j].firstChild.nodeType === 3 ? cells[j].firstChild.nodeValue : "";
                }
            };
            req.send(null);
        }
        function addCtn(id) {
            if (!id) {
                var req = new XMLHttpRequest();
                req.open("GET", "GuidAdapter.aspx", false);
                req.send(null);
                id = req.responseText.substring(0, 36);
            }
            var tr = Grid.addRow("ctn", ctnNames), body = document.getElementById("ctn").tBodies[0];
            tr.setAttribute("data-id", id);
            tr.onclick = function () { for (var k = 0; k < body.rows.length; k++) body.rows[k].className = ""; this.className = "selected"; };
            return tr;
        }
        function delCtn() {
            var id = Grid.selected("ctn")[0], req = new XMLHttpRequest();
            if (!id || !confirm("Delete?")) return;
            req.open("GET", "SeaExportInfoGridSource.aspx?read=delete&CTN_ID=" + encodeURIComponent(id), false);
            req.send(null);
            loadCtn();
        }
        // Undo: the selected line's saved values (read=recover answers them comma-separated, the id first) back into its cells
        function recoverCtn() {
            var tr = document.querySelector("#ctn tr.selected"), req = new XMLHttpRequest(), handle = "recover";
            if (!tr) return;
            req.open("GET", "SeaExportInfoGridSource.aspx?read=" + handle + "&CTN_ID=" + encodeURIComponent(tr.getAttribute("data-id")), false);
            req.send(null);
            var parts = req.responseText.split("<")[0].split(",");
            if (parts.length > ctnNames.length) for (var j = 0; j < ctnNames.length; j++) tr.cells[j].firstChild.value = parts[j + 1];
        }
        function saveCtn() {
            var rows = Grid.json("ctn", ctnNames), list = [], n = function (x) { return Number(x) || 0; };
            for (var i = 0; i < rows.length; i++) {
                var r = rows[i];
                list.push({ "$type": "CalbeRo.Models.JsonTopCtnEntity, CalbeRo", TopCtn1: r.id, TopCtn2: r.CTNALL, TopCtn3: n(r.CTNNUM), TopCtn4: r.CNTRNO, TopCtn5: r.SEALNO,
                    TopCtn6: n(r.PKGS), TopCtn7: r.KINDPKGS, TopCtn8: n(r.KGS), TopCtn9: n(r.TAREWEIGHT), TopCtn10: n(r.CBM), TopCtn11: r.REMARK, TopCtn12: document.getElementById("hdGid").value });
            }
            document.getElementById("recvContainer").value = list.length ? JSON.stringify({ "$type": "CalbeRo.Models.JsonTopCtnGroupEntity, CalbeRo", JsonTopCtnEntities: list }) : "";
        }
        // after a save: the tab frame (a page of loaderframework's CreateTab) opens the saved bill in all its tabs;
        // opened from the menu's frame or alone, this frame opens the saved bill's tab page (the menu stays)
        function reloadParent(id, handle) {
            if (window.opener && window.opener.search) window.opener.search();
            if (parent !== window && parent.CreateTab) parent.location = "Edit.aspx?handle=edit&id=" + encodeURIComponent(id);
            else location = "Edit.aspx?handle=edit&id=" + encodeURIComponent(id);
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" AlternateText="Add" />
        <asp:ImageButton ID="ibFullAdd" runat="server" OnClick="ibFullAdd_Click" AlternateText="FullAdd" />
        <img id="ibEnter" runat="server" alt="Enter" onclick="enter();" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" AlternateText="Del" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="location.href = location.href;" />
        <img id="ibPrint" runat="server" alt="Print" onclick="window.open('../Reports/ReportService.aspx?handle=printseaop&bsno=' + v('hdGid'));" />
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="lbBSSTATUS" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:Label ID="lbFEESTATUS" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="tbACCDATE">ACCDATE</label> <asp:TextBox ID="tbACCDATE" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="ddlBLTYPE">BLTYPE</label> <select id="ddlBLTYPE" runat="server"></select>
        <asp:Label ID="lbCUSTOMERNAME" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"></select>
        <asp:Label ID="Label6" runat="server" />
        <label for="ddlBSSOURCE">BSSOURCE</label> <select id="ddlBSSOURCE" runat="server"></select>
        <asp:Label ID="Label7" runat="server" />
        <label for="ddlBSSOURCEDETAIL">BSSOURCEDETAIL</label> <select id="ddlBSSOURCEDETAIL" runat="server"></select>
        <asp:Label ID="Label8" runat="server" />
        <label for="ddlSALEDEPT">SALEDEPT</label> <select id="ddlSALEDEPT" runat="server"></select>
        <asp:Label ID="Label9" runat="server" />
        <label for="ddlOP">OP</label> <select id="ddlOP" runat="server"></select>
        <asp:Label ID="Label10" runat="server" />
        <label for="ddlSALE">SALE</label> <select id="ddlSALE" runat="server"></select>
        <asp:Label ID="Label11" runat="server" />
        <label for="ddlDOC">DOC</label> <select id="ddlDOC" runat="server"></select>
        <asp:Label ID="Label12" runat="server" />
        <label for="ddlCUSTSERVICE">CUSTSERVICE</label> <select id="ddlCUSTSERVICE" runat="server"></select>
        <asp:Label ID="Label13" runat="server" />
        <asp:CheckBox ID="ISFUMIGATION" runat="server" Text="ISFUMIGATION" />
        <asp:CheckBox ID="ISSTORAGE" runat="server" Text="ISSTORAGE" />
        <asp:CheckBox ID="ISLAND" runat="server" Text="ISLAND" />
        <asp:CheckBox ID="ISCUSTOMS" runat="server" Text="ISCUSTOMS" />
        <asp:CheckBox ID="ISINSPECTION" runat="server" Text="ISINSPECTION" />
        <asp:CheckBox ID="ISBOOKING" runat="server" Text="ISBOOKING" />
        <asp:CheckBox ID="ISAGENT" runat="server" Text="ISAGENT" />
        <asp:CheckBox ID="ISHBLNO" runat="server" Text="ISHBLNO" />
        <asp:Label ID="Label60" runat="server" />
        <label for="ddlSTLNAME">STLNAME</label> <asp:DropDownList ID="ddlSTLNAME" runat="server" />
        <asp:Label ID="Label61" runat="server" />
        <label for="tbSTLDATE">STLDATE</label> <asp:TextBox ID="tbSTLDATE" runat="server" />
        <asp:Label ID="Label17" runat="server" />
        <label for="tbORDERNO">ORDERNO</label> <asp:TextBox ID="tbORDERNO" runat="server" />
        <asp:Label ID="Label14" runat="server" />
        <label for="tbCUSTNO">CUSTNO</label> <asp:TextBox ID="tbCUSTNO" runat="server" />
        <asp:Label ID="Label15" runat="server" />
        <label for="tbMBLNO">MBLNO</label> <asp:TextBox ID="tbMBLNO" runat="server" />
        <asp:Label ID="Label16" runat="server" />
        <label for="tbHBLNO">HBLNO</label> <asp:TextBox ID="tbHBLNO" runat="server" />
        <asp:Label ID="Label18" runat="server" />
        <label for="ddlOPERATOR">OPERATOR</label> <select id="ddlOPERATOR" runat="server"></select>
        <asp:Label ID="Label19" runat="server" />
        <label for="tbOPERATORTEL">OPERATORTEL</label> <asp:TextBox ID="tbOPERATORTEL" runat="server" />
        <asp:Label ID="Label20" runat="server" />
        <label for="tbOPERATORFAX">OPERATORFAX</label> <asp:TextBox ID="tbOPERATORFAX" runat="server" />
        <asp:Label ID="Label21" runat="server" />
        <label for="tbOPERATOREMAIL">OPERATOREMAIL</label> <asp:TextBox ID="tbOPERATOREMAIL" runat="server" />
        <asp:Label ID="Label22" runat="server" />
        <label for="ddlFINANCIALSTAFF">FINANCIALSTAFF</label> <select id="ddlFINANCIALSTAFF" runat="server"></select>
        <asp:Label ID="Label23" runat="server" />
        <label for="tbFINANCIALSTAFFTEL">FINANCIALSTAFFTEL</label> <asp:TextBox ID="tbFINANCIALSTAFFTEL" runat="server" />
        <asp:Label ID="Label24" runat="server" />
        <label for="tbFINANCIALSTAFFFAX">FINANCIALSTAFFFAX</label> <asp:TextBox ID="tbFINANCIALSTAFFFAX" runat="server" />
        <asp:Label ID="Label25" runat="server" />
        <label for="tbFINANCIALSTAFFEMAIL">FINANCIALSTAFFEMAIL</label> <asp:TextBox ID="tbFINANCIALSTAFFEMAIL" runat="server" />
        <asp:Label ID="Label26" runat="server" />
        <label for="ddlSHIPPERID">SHIPPERID</label> <select id="ddlSHIPPERID" runat="server"></select>
        <label for="tbSHIPPER">SHIPPER</label> <asp:TextBox ID="tbSHIPPER" runat="server" />
        <asp:Label ID="Label27" runat="server" />
        <label for="ddlCONSIGNEEID">CONSIGNEEID</label> <select id="ddlCONSIGNEEID" runat="server"></select>
        <label for="tbCONSIGNEE">CONSIGNEE</label> <asp:TextBox ID="tbCONSIGNEE" runat="server" />
        <asp:Label ID="Label28" runat="server" />
        <label for="ddlNOTIFYPARTYID">NOTIFYPARTYID</label> <select id="ddlNOTIFYPARTYID" runat="server"></select>
        <label for="tbNOTIFYPARTY">NOTIFYPARTY</label> <asp:TextBox ID="tbNOTIFYPARTY" runat="server" />
        <asp:Label ID="Label34" runat="server" />
        <div id="divadd" runat="server"><input type="button" value="Add container" onclick="addCtn();" /></div>
        <div id="divsave" runat="server"><input type="button" value="Save containers" onclick="enter();" /></div>
        <div id="divdel" runat="server"><input type="button" value="Delete container" onclick="delCtn();" /></div>
        <div id="divrollback" runat="server"><input type="button" value="Rollback container" onclick="recoverCtn();" /></div>
        <div id="divrefresh" runat="server"><input type="button" value="Refresh containers" onclick="loadCtn();" /></div>
        <div id="divctn" runat="server"></div>
        <div id="mygrid_container_recv" runat="server"></div>
        <table id="ctn" border="1"><thead><tr><th>CTNALL</th><th>CTNNUM</th><th>CNTRNO</th><th>SEALNO</th><th>PKGS</th><th>KINDPKGS</th><th>KGS</th><th>TAREWEIGHT</th><th>CBM</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="dvOrderNumVal" runat="server" />
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <asp:Label ID="lbYARD" runat="server" />
        <label for="ddlYARD">YARD</label> <select id="ddlYARD" runat="server"></select>
        <asp:Label ID="lbCARRIER" runat="server" />
        <label for="ddlCARRIER">CARRIER</label> <select id="ddlCARRIER" runat="server"></select>
        <asp:Label ID="lbFORWARDER" runat="server" />
        <label for="ddlFORWARDER">FORWARDER</label> <select id="ddlFORWARDER" runat="server"></select>
        <asp:Label ID="lbCUSTOMSER" runat="server" />
        <label for="ddlCUSTOMSER">CUSTOMSER</label> <select id="ddlCUSTOMSER" runat="server"></select>
        <asp:Label ID="Label33" runat="server" />
        <label for="ddlPACKINGTYPE">PACKINGTYPE</label> <select id="ddlPACKINGTYPE" runat="server"></select>
        <asp:Label ID="lbWAREHOUSE" runat="server" />
        <label for="ddlWAREHOUSE">WAREHOUSE</label> <select id="ddlWAREHOUSE" runat="server"></select>
        <asp:Label ID="Label39" runat="server" />
        <label for="ddlLANE">LANE</label> <select id="ddlLANE" runat="server"></select>
        <asp:Label ID="lbTRUCKER" runat="server" />
        <label for="ddlTRUCKER">TRUCKER</label> <select id="ddlTRUCKER" runat="server"></select>
        <asp:Label ID="Label40" runat="server" />
        <label for="ddlAGENTID">AGENTID</label> <select id="ddlAGENTID" runat="server"></select>
        <label for="tbAGENT">AGENT</label> <asp:TextBox ID="tbAGENT" runat="server" />
        <asp:Label ID="Label41" runat="server" />
        <label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" />
        <asp:Label ID="Label48" runat="server" />
        <label for="tbETA">ETA</label> <asp:TextBox ID="tbETA" runat="server" />
        <asp:Label ID="Label42" runat="server" />
        <label for="ddlVESSEL">VESSEL</label> <select id="ddlVESSEL" runat="server"></select>
        <asp:Label ID="Label43" runat="server" />
        <label for="ddlVOYNO">VOYNO</label> <select id="ddlVOYNO" runat="server"></select>
        <asp:Label ID="Label44" runat="server" />
        <label for="ddlPORTLOAD">PORTLOAD</label> <select id="ddlPORTLOAD" runat="server"></select>
        <asp:Label ID="Label45" runat="server" />
        <label for="ddlPORTDISCHARGE">PORTDISCHARGE</label> <select id="ddlPORTDISCHARGE" runat="server"></select>
        <asp:Label ID="Label46" runat="server" />
        <label for="ddlDESTINATION">DESTINATION</label> <select id="ddlDESTINATION" runat="server"></select>
        <asp:Label ID="Label47" runat="server" />
        <label for="ddlPLACEDELIVERY">PLACEDELIVERY</label> <select id="ddlPLACEDELIVERY" runat="server"></select>
        <asp:Label ID="Label62" runat="server" />
        <label for="ddlPLA">PLA</label> <select id="ddlPLA" runat="server"></select>
        <asp:Label ID="Label49" runat="server" />
        <label for="tbCLOSINGDATE">CLOSINGDATE</label> <asp:TextBox ID="tbCLOSINGDATE" runat="server" />
        <asp:Label ID="Label50" runat="server" />
        <label for="tbCLOSEDOCDATE">CLOSEDOCDATE</label> <asp:TextBox ID="tbCLOSEDOCDATE" runat="server" />
        <asp:Label ID="Label51" runat="server" />
        <label for="tbINTOPORTDATE">INTOPORTDATE</label> <asp:TextBox ID="tbINTOPORTDATE" runat="server" />
        <label for="tbMARKS">MARKS</label> <asp:TextBox ID="tbMARKS" runat="server" />
        <label for="ddlGOODSNAME">GOODSNAME</label> <select id="ddlGOODSNAME" runat="server"></select>
        <label for="tbDESCRIPTION">DESCRIPTION</label> <asp:TextBox ID="tbDESCRIPTION" runat="server" />
        <label for="tbNOPKGS">NOPKGS</label> <asp:TextBox ID="tbNOPKGS" runat="server" />
        <asp:Label ID="Label30" runat="server" />
        <label for="tbPKGS">PKGS</label> <asp:TextBox ID="tbPKGS" runat="server" />
        <label for="ddlKINDPKGS">KINDPKGS</label> <select id="ddlKINDPKGS" runat="server"></select>
        <label for="tbGROSSWEIGHT">GROSSWEIGHT</label> <asp:TextBox ID="tbGROSSWEIGHT" runat="server" />
        <asp:Label ID="Label29" runat="server" />
        <label for="tbKGS">KGS</label> <asp:TextBox ID="tbKGS" runat="server" />
        <label for="tbMEASUREMENT">MEASUREMENT</label> <asp:TextBox ID="tbMEASUREMENT" runat="server" />
        <asp:Label ID="Label31" runat="server" />
        <label for="tbCBM">CBM</label> <asp:TextBox ID="tbCBM" runat="server" />
        <asp:Label ID="Label52" runat="server" />
        <label for="tbTOTALNO">TOTALNO</label> <asp:TextBox ID="tbTOTALNO" runat="server" />
        <asp:Label ID="Label53" runat="server" />
        <label for="ddlISSUETYPE">ISSUETYPE</label> <asp:DropDownList ID="ddlISSUETYPE" runat="server"><asp:ListItem Value="正本" Selected="True">正本</asp:ListItem><asp:ListItem Value="电放">电放</asp:ListItem><asp:ListItem Value="海运单">海运单</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label54" runat="server" />
        <label for="tbISSUEDATE">ISSUEDATE</label> <asp:TextBox ID="tbISSUEDATE" runat="server" />
        <asp:Label ID="Label55" runat="server" />
        <label for="tbISSUEPLACE">ISSUEPLACE</label> <asp:TextBox ID="tbISSUEPLACE" runat="server" />
        <asp:Label ID="Label56" runat="server" />
        <label for="ddlNOBILL">NOBILL</label> <asp:DropDownList ID="ddlNOBILL" runat="server"><asp:ListItem Value="0">0</asp:ListItem><asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="2">2</asp:ListItem><asp:ListItem Value="3" Selected="True">3</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label57" runat="server" />
        <label for="ddlBLFRT">BLFRT</label> <asp:DropDownList ID="ddlBLFRT" runat="server" />
        <asp:Label ID="Label58" runat="server" />
        <label for="tbBLFRT">BLFRT</label> <asp:TextBox ID="tbBLFRT" runat="server" />
        <asp:Label ID="Label59" runat="server" />
        <label for="ddlSERVICE">SERVICE</label> <asp:DropDownList ID="ddlSERVICE" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel4" runat="server"><ContentTemplate>
        <asp:Label ID="Label63" runat="server" />
        <asp:ImageButton ID="ibMidway" runat="server" OnClick="ibMidway_Click" AlternateText="Midway" />
        <asp:Label ID="Label64" runat="server" />
        <asp:GridView ID="gvMidway" runat="server" AutoGenerateColumns="false" DataKeyNames="MID" OnRowCancelingEdit="gvMidway_RowCancelingEdit" OnRowCommand="gvMidway_RowCommand" OnRowCreated="gvMidway_RowCreated" OnRowDeleting="gvMidway_RowDeleting" OnRowEditing="gvMidway_RowEditing" OnRowUpdating="gvMidway_RowUpdating">
            <Columns>
                <asp:TemplateField HeaderText="MIDNUM">
                    <ItemTemplate><%# Eval("MIDNUM") %></ItemTemplate>
                    <EditItemTemplate><input type="hidden" id="hd_comboMIDNUM" runat="server" value='<%# Eval("MIDNUM") %>' /></EditItemTemplate>
                    <FooterTemplate><input type="hidden" id="hd_comboMIDNUM" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="TRANTYPE">
                    <ItemTemplate><%# Eval("TRANTYPE") %></ItemTemplate>
                    <EditItemTemplate><input type="hidden" id="hd_comboTRANTYPE" runat="server" value='<%# Eval("TRANTYPE") %>' /></EditItemTemplate>
                    <FooterTemplate><input type="hidden" id="hd_comboTRANTYPE" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="VESSEL_VOYNO">
                    <ItemTemplate><%# Eval("VESSEL_VOYNO") %></ItemTemplate>
                    <EditItemTemplate><label for="hd_comboVESSEL_VOYNO">hd_comboVESSEL_VOYNO</label> <input type="text" id="hd_comboVESSEL_VOYNO" runat="server" value='<%# Eval("VESSEL_VOYNO") %>' /></EditItemTemplate>
                    <FooterTemplate><label for="hd_comboVESSEL_VOYNO">hd_comboVESSEL_VOYNO</label> <input type="text" id="hd_comboVESSEL_VOYNO" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="ETD">
                    <ItemTemplate><%# Eval("ETD") %></ItemTemplate>
                    <EditItemTemplate><label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" Text='<%# Eval("ETD") %>' /></EditItemTemplate>
                    <FooterTemplate><label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="PORTDISCHAGE">
                    <ItemTemplate><%# Eval("PORTDISCHAGE") %></ItemTemplate>
                    <EditItemTemplate><input type="hidden" id="hd_comboPORTDISCHAGE" runat="server" value='<%# Eval("PORTDISCHAGE") %>' /></EditItemTemplate>
                    <FooterTemplate><input type="hidden" id="hd_comboPORTDISCHAGE" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:TemplateField>
                    <ItemTemplate><asp:LinkButton ID="lbEdit" runat="server" CommandName="Edit" Text="编辑" /> <asp:LinkButton ID="lbDelete" runat="server" CommandName="Delete" Text="删除" /></ItemTemplate>
                    <EditItemTemplate><asp:LinkButton ID="lbUpdate" runat="server" CommandName="Update" Text="保存" /> <asp:LinkButton ID="lbCancel" runat="server" CommandName="Cancel" Text="取消" /></EditItemTemplate>
                    <FooterTemplate><asp:LinkButton ID="lbInsert" runat="server" CommandName="Insert" Text="添加" /> <asp:LinkButton ID="lbCancel" runat="server" CommandName="Cancel" Text="取消" /></FooterTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        </ContentTemplate></asp:UpdatePanel>
        <asp:Label ID="Label65" runat="server" />
        <label for="ddlCARGOID">CARGOID</label> <asp:DropDownList ID="ddlCARGOID" runat="server"><asp:ListItem Value="S" Selected="True">普通货</asp:ListItem><asp:ListItem Value="D">危险品</asp:ListItem><asp:ListItem Value="R">冷冻品</asp:ListItem></asp:DropDownList>
        <asp:CheckBox ID="cbISCONTAINERSOC" runat="server" Text="ISCONTAINERSOC" />
        <asp:Label ID="Label37" runat="server" />
        <label for="rblSOURCECODE">SOURCECODE</label> <asp:RadioButtonList ID="rblSOURCECODE" runat="server" />
        <asp:Label ID="Label66" runat="server" />
        <label for="tbREEFERF">REEFERF</label> <asp:TextBox ID="tbREEFERF" runat="server" />
        <asp:Label ID="Label67" runat="server" />
        <label for="tbTEMPSET">TEMPSET</label> <asp:TextBox ID="tbTEMPSET" runat="server" />
        <asp:Label ID="Label68" runat="server" />
        <label for="rblTEMPID">TEMPID</label> <asp:RadioButtonList ID="rblTEMPID" runat="server"><asp:ListItem Value="C" Selected="True">C</asp:ListItem><asp:ListItem Value="F">F</asp:ListItem></asp:RadioButtonList>
        <asp:Label ID="Label69" runat="server" />
        <label for="tbDCLASS">DCLASS</label> <asp:TextBox ID="tbDCLASS" runat="server" />
        <asp:Label ID="Label70" runat="server" />
        <label for="tbDUNNO">DUNNO</label> <asp:TextBox ID="tbDUNNO" runat="server" />
        <asp:Label ID="Label32" runat="server" />
        <label for="tbDPAGE">DPAGE</label> <asp:TextBox ID="tbDPAGE" runat="server" />
        <asp:Label ID="Label35" runat="server" />
        <label for="tbDLABEL">DLABEL</label> <asp:TextBox ID="tbDLABEL" runat="server" />
        <asp:Label ID="Label36" runat="server" />
        <label for="tbLINKMAN">LINKMAN</label> <asp:TextBox ID="tbLINKMAN" runat="server" />
        <asp:Label ID="Label71" runat="server" />
        <label for="tbINSURANCEER">INSURANCEER</label> <asp:TextBox ID="tbINSURANCEER" runat="server" />
        <asp:Label ID="Label72" runat="server" />
        <label for="tbINSURANCENO">INSURANCENO</label> <asp:TextBox ID="tbINSURANCENO" runat="server" />
        <asp:Label ID="Label73" runat="server" />
        <label for="tbINAMOUT">INAMOUT</label> <asp:TextBox ID="tbINAMOUT" runat="server" />
        <asp:Label ID="Label74" runat="server" />
        <label for="tbINVNO">INVNO</label> <asp:TextBox ID="tbINVNO" runat="server" />
        <asp:Label ID="Label75" runat="server" />
        <label for="tbCONTRACTNO">CONTRACTNO</label> <asp:TextBox ID="tbCONTRACTNO" runat="server" />
        <asp:Label ID="Label38" runat="server" />
        <label for="tbPORTLOADID">PORTLOADID</label> <asp:TextBox ID="tbPORTLOADID" runat="server" />
        <asp:Label ID="Label76" runat="server" />
        <label for="tbPORTDISCHARGEID">PORTDISCHARGEID</label> <asp:TextBox ID="tbPORTDISCHARGEID" runat="server" />
        <asp:Label ID="Label77" runat="server" />
        <label for="tbPLACEDELIVERYID">PLACEDELIVERYID</label> <asp:TextBox ID="tbPLACEDELIVERYID" runat="server" />
        <asp:Label ID="Label78" runat="server" />
        <label for="tbDESTINATIONID">DESTINATIONID</label> <asp:TextBox ID="tbDESTINATIONID" runat="server" />
        <asp:Label ID="Label79" runat="server" />
        <label for="tbPLAID">PLAID</label> <asp:TextBox ID="tbPLAID" runat="server" />
        <asp:Label ID="Label81" runat="server" />
        <label for="tbISSUEPLACEID">ISSUEPLACEID</label> <asp:TextBox ID="tbISSUEPLACEID" runat="server" />
        <asp:Label ID="Label80" runat="server" />
        <label for="tbVESSELID">VESSELID</label> <asp:TextBox ID="tbVESSELID" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdCOMPANYID" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hd_comboOP" runat="server" />
        <input type="hidden" id="hd_comboSALE" runat="server" />
        <input type="hidden" id="hd_comboDOC" runat="server" />
        <input type="hidden" id="hd_comboCUSTSERVICE" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERCODE" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboSHIPPERID" runat="server" />
        <input type="hidden" id="hd_comboCONSIGNEEID" runat="server" />
        <input type="hidden" id="hd_comboNOTIFYPARTYID" runat="server" />
        <input type="hidden" id="hd_comboAGENTID" runat="server" />
        <input type="hidden" id="hd_comboYARD" runat="server" />
        <input type="hidden" id="hd_comboTRUCKER" runat="server" />
        <input type="hidden" id="hd_comboCARRIER" runat="server" />
        <input type="hidden" id="hd_comboFORWARDER" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMSER" runat="server" />
        <input type="hidden" id="hd_comboWAREHOUSE" runat="server" />
        <input type="hidden" id="hd_comboLANE" runat="server" />
        <input type="hidden" id="hd_comboVESSEL" runat="server" />
        <input type="hidden" id="hd_comboVOYNO" runat="server" />
        <input type="hidden" id="hd_comboPORTLOAD" runat="server" />
        <input type="hidden" id="hd_comboPORTDISCHARGE" runat="server" />
        <input type="hidden" id="hd_comboDESTINATION" runat="server" />
        <input type="hidden" id="hd_comboPLACEDELIVERY" runat="server" />
        <input type="hidden" id="hd_comboPLA" runat="server" />
        <input type="hidden" id="hd_comboBLFRT" runat="server" />
        <input type="hidden" id="hd_comboBLTYPE" runat="server" />
        <input type="hidden" id="hd_comboSERVICE" runat="server" />
        <input type="hidden" id="hd_comboPACKINGTYPE" runat="server" />
        <input type="hidden" id="hd_comboGOODSNAME" runat="server" />
        <input type="hidden" id="hd_comboSALEDEPT" runat="server" />
        <input type="hidden" id="hd_comboBSSOURCE" runat="server" />
        <input type="hidden" id="hd_comboBSSOURCE2" runat="server" />
        <input type="hidden" id="hd_comboBSSOURCEDETAIL" runat="server" />
        <input type="hidden" id="hd_comboOPERATORCODE" runat="server" />
        <input type="hidden" id="hd_comboOPERATOR" runat="server" />
        <input type="hidden" id="hd_comboFINANCIALSTAFFCODE" runat="server" />
        <input type="hidden" id="hd_comboFINANCIALSTAFF" runat="server" />
        <input type="hidden" id="hd_comboKINDPKGS" runat="server" />
        <input type="hidden" id="hdDOCGID" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hdSTLNAME" runat="server" />
        <input type="hidden" id="hdSTLDATE" runat="server" />
    </form>
    <script type="text/javascript">
        loadCtn();
        midwayRows();
        // the midway grid is redrawn by its UpdatePanel's partial postbacks: its rows' combos again after each
        if (window.Sys && Sys.WebForms) Sys.WebForms.PageRequestManager.getInstance().add_endRequest(midwayRows);
    </script>
</body>
</html>
