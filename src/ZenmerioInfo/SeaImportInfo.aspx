<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaImportInfo.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.SeaImportInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaImportInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // Enter saves the bill (the code-behind saves when hdEnter is 0) with its containers (recvContainer);
        // a saved bill opens again for editing.
        function enter() { writeContainers(); document.getElementById("hdEnter").value = "0"; document.forms[0].submit(); }
        function reloadParent(gid) { location.href = "SeaImportInfo.aspx?handle=edit&id=" + gid; }
    </script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" AlternateText="Add" />
        <asp:ImageButton ID="ibFullAdd" runat="server" OnClick="ibFullAdd_Click" AlternateText="FullAdd" />
        <asp:ImageButton ID="ibAddHblno" runat="server" OnClick="ibAddHblno_Click" AlternateText="AddHblno" />
        <img id="ibEnter" runat="server" alt="Enter" onclick="enter()" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" AlternateText="Del" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="location.reload()" />
        <img id="ibPrint" runat="server" alt="Print" onclick="window.print()" />
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="lbBSSTATUS" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:Label ID="lbFEESTATUS" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="tbACCDATE">ACCDATE</label> <asp:TextBox ID="tbACCDATE" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="tbBSDATE">BSDATE</label> <asp:TextBox ID="tbBSDATE" runat="server" />
        <asp:Label ID="lbCUSTOMERNAME" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"></select>
        <asp:Label ID="Label63" runat="server" />
        <label for="ddlTradingAgency">TradingAgency</label> <select id="ddlTradingAgency" runat="server"></select>
        <asp:Label ID="Label6" runat="server" />
        <label for="ddlBSSOURCE">BSSOURCE</label> <select id="ddlBSSOURCE" runat="server"></select>
        <asp:Label ID="Label7" runat="server" />
        <label for="ddlBSSOURCEDETAIL">BSSOURCEDETAIL</label> <select id="ddlBSSOURCEDETAIL" runat="server"></select>
        <asp:Label ID="Label64" runat="server" />
        <label for="ddlCustContact">CustContact</label> <select id="ddlCustContact" runat="server"></select>
        <asp:Label ID="Label65" runat="server" />
        <label for="tbCustTEL">CustTEL</label> <asp:TextBox ID="tbCustTEL" runat="server" />
        <asp:Label ID="Label66" runat="server" />
        <label for="tbCustFAX">CustFAX</label> <asp:TextBox ID="tbCustFAX" runat="server" />
        <asp:Label ID="Label67" runat="server" />
        <label for="tbCustEMAIL">CustEMAIL</label> <asp:TextBox ID="tbCustEMAIL" runat="server" />
        <asp:Label ID="Label9" runat="server" />
        <label for="ddlOP">OP</label> <select id="ddlOP" runat="server"></select>
        <asp:Label ID="Label10" runat="server" />
        <label for="ddlSALE">SALE</label> <select id="ddlSALE" runat="server"></select>
        <asp:Label ID="Label12" runat="server" />
        <label for="ddlCUSTSERVICE">CUSTSERVICE</label> <select id="ddlCUSTSERVICE" runat="server"></select>
        <asp:Label ID="Label8" runat="server" />
        <label for="ddlSALEDEPT">SALEDEPT</label> <select id="ddlSALEDEPT" runat="server"></select>
        <asp:Label ID="Label42" runat="server" />
        <label for="ddlVESSEL">VESSEL</label> <select id="ddlVESSEL" runat="server"></select>
        <asp:Label ID="Label43" runat="server" />
        <label for="ddlVOYNO">VOYNO</label> <select id="ddlVOYNO" runat="server"></select>
        <asp:Label ID="Label44" runat="server" />
        <label for="ddlPORTLOAD">PORTLOAD</label> <select id="ddlPORTLOAD" runat="server"></select>
        <asp:Label ID="Label45" runat="server" />
        <label for="ddlPORTDISCHARGE">PORTDISCHARGE</label> <select id="ddlPORTDISCHARGE" runat="server"></select>
        <asp:Label ID="Label41" runat="server" />
        <label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" />
        <asp:Label ID="Label17" runat="server" />
        <label for="tbFBP">FBP</label> <asp:TextBox ID="tbFBP" runat="server" />
        <asp:Label ID="Label22" runat="server" />
        <label for="tbBMDDATE">BMDDATE</label> <asp:TextBox ID="tbBMDDATE" runat="server" />
        <asp:Label ID="Label23" runat="server" />
        <label for="tbMDTDATE">MDTDATE</label> <asp:TextBox ID="tbMDTDATE" runat="server" />
        <asp:Label ID="Label35" runat="server" />
        <label for="ddlCARRIER">CARRIER</label> <select id="ddlCARRIER" runat="server"></select>
        <asp:Label ID="Label29" runat="server" />
        <label for="ddlBLTYPE">BLTYPE</label> <select id="ddlBLTYPE" runat="server"></select>
        <asp:Label ID="Label34" runat="server" />
        <label for="ddlBSTYPE">BSTYPE</label> <asp:DropDownList ID="ddlBSTYPE" runat="server" />
        <asp:Label ID="Label14" runat="server" />
        <label for="tbCUSTNO">CUSTNO</label> <asp:TextBox ID="tbCUSTNO" runat="server" />
        <asp:Label ID="Label15" runat="server" />
        <label for="tbMBLNO">MBLNO</label> <asp:TextBox ID="tbMBLNO" runat="server" />
        <asp:Label ID="Label16" runat="server" />
        <label for="tbHBLNO">HBLNO</label> <asp:TextBox ID="tbHBLNO" runat="server" />
        <asp:Label ID="Label62" runat="server" />
        <label for="ddlGOODSNAME">GOODSNAME</label> <select id="ddlGOODSNAME" runat="server"></select>
        <asp:Label ID="Label69" runat="server" />
        <label for="ddlGoodsType">GoodsType</label> <select id="ddlGoodsType" runat="server"></select>
        <asp:Label ID="Label49" runat="server" />
        <label for="tbCOUNTRYOFORIGIN">COUNTRYOFORIGIN</label> <asp:TextBox ID="tbCOUNTRYOFORIGIN" runat="server" />
        <asp:Label ID="Label50" runat="server" />
        <label for="tbNUMBERPLATE">NUMBERPLATE</label> <asp:TextBox ID="tbNUMBERPLATE" runat="server" />
        <asp:Label ID="Label68" runat="server" />
        <label for="ddlTradeType">TradeType</label> <select id="ddlTradeType" runat="server"></select>
        <asp:Label ID="Label51" runat="server" />
        <label for="tbCONTRACTNO">CONTRACTNO</label> <asp:TextBox ID="tbCONTRACTNO" runat="server" />
        <asp:Label ID="Label24" runat="server" />
        <label for="tbPKGS">PKGS</label> <asp:TextBox ID="tbPKGS" runat="server" />
        <label for="ddlKINDPKGS">KINDPKGS</label> <select id="ddlKINDPKGS" runat="server"></select>
        <asp:Label ID="Label58" runat="server" />
        <label for="tbBALES">BALES</label> <asp:TextBox ID="tbBALES" runat="server" />
        <asp:Label ID="Label59" runat="server" />
        <label for="tbKGS">KGS</label> <asp:TextBox ID="tbKGS" runat="server" />
        <label for="ddlUNITOFWEIGHT">UNITOFWEIGHT</label> <asp:DropDownList ID="ddlUNITOFWEIGHT" runat="server" />
        <asp:Label ID="Label11" runat="server" />
        <label for="tbNETWEIGHT">NETWEIGHT</label> <asp:TextBox ID="tbNETWEIGHT" runat="server" />
        <label for="ddlUNITOFWEIGHT2">UNITOFWEIGHT2</label> <asp:DropDownList ID="ddlUNITOFWEIGHT2" runat="server" />
        <asp:Label ID="labelCBM" runat="server" />
        <label for="tbCBM">CBM</label> <asp:TextBox ID="tbCBM" runat="server" />
        <asp:Label ID="Label37" runat="server" />
        <label for="ddlWMSTYPE">WMSTYPE</label> <select id="ddlWMSTYPE" runat="server"></select> <input type="text" id="tbWMSTYPE" title="WMSTYPE" oninput="document.getElementById('hd_comboWMSTYPE').value = this.value" />
        <asp:Label ID="Label30" runat="server" />
        <label for="tbIMPORTVALUE">IMPORTVALUE</label> <asp:TextBox ID="tbIMPORTVALUE" runat="server" />
        <asp:Label ID="Label31" runat="server" />
        <label for="tbUNITPRICE">UNITPRICE</label> <asp:TextBox ID="tbUNITPRICE" runat="server" />
        <asp:Label ID="Label33" runat="server" />
        <label for="ddlCURRENCY">CURRENCY</label> <asp:DropDownList ID="ddlCURRENCY" runat="server" />
        <asp:Label ID="Label28" runat="server" />
        <label for="dvCNTRTOTAL">dvCNTRTOTAL</label> <input type="text" id="dvCNTRTOTAL" runat="server" />
        <asp:Label ID="Label5" runat="server" />
        <label for="ddlCUSTOMSER">CUSTOMSER</label> <select id="ddlCUSTOMSER" runat="server"></select>
        <asp:Label ID="Label13" runat="server" />
        <label for="tbCUSTOMNO">CUSTOMNO</label> <asp:TextBox ID="tbCUSTOMNO" runat="server" />
        <asp:Label ID="Label18" runat="server" />
        <label for="tbCUSTOMDATE">CUSTOMDATE</label> <asp:TextBox ID="tbCUSTOMDATE" runat="server" />
        <asp:Label ID="Label32" runat="server" />
        <label for="tbUPDATETIME">UPDATETIME</label> <asp:TextBox ID="tbUPDATETIME" runat="server" />
        <asp:Label ID="Label19" runat="server" />
        <label for="ddlINSPECTION">INSPECTION</label> <select id="ddlINSPECTION" runat="server"></select>
        <asp:Label ID="Label20" runat="server" />
        <label for="tbINSPECTIONNO">INSPECTIONNO</label> <asp:TextBox ID="tbINSPECTIONNO" runat="server" />
        <asp:Label ID="Label21" runat="server" />
        <label for="tbINSPECTIONDATE">INSPECTIONDATE</label> <asp:TextBox ID="tbINSPECTIONDATE" runat="server" />
        <asp:Label ID="Label25" runat="server" />
        <label for="tbTARRIFSPAIEDTIEM">TARRIFSPAIEDTIEM</label> <asp:TextBox ID="tbTARRIFSPAIEDTIEM" runat="server" />
        <asp:Label ID="Label27" runat="server" />
        <label for="tbApproveNo">ApproveNo</label> <asp:TextBox ID="tbApproveNo" runat="server" />
        <asp:Label ID="Label36" runat="server" />
        <label for="ddlTRUCKER">TRUCKER</label> <select id="ddlTRUCKER" runat="server"></select>
        <div id="divadd" runat="server"><input type="button" value="Add container" onclick="Grid.addRow('ctn', ctnNames).onclick = choose" /></div>
        <div id="divsave" runat="server"></div>
        <div id="divdel" runat="server"><input type="button" value="Delete container" onclick="deleteContainer()" /></div>
        <div id="divrollback" runat="server"><input type="button" value="Recover container" onclick="recoverContainer()" /></div>
        <div id="divrefresh" runat="server"></div>
        <div id="divctn" runat="server"></div>
        <div id="mygrid_container_recv" runat="server"></div>
        <table id="ctn" border="1"><thead><tr><th>CTNALL</th><th>CTNNUM</th><th>CNTRNO</th><th>SEALNO</th><th>PKGS</th><th>KINDPKGS</th><th>KGS</th><th>TAREWEIGHT</th><th>CBM</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <table id="recv" border="1"><caption>receivable</caption><tbody></tbody></table>
        <table id="pay" border="1"><caption>payable</caption><tbody></tbody></table>
        <a href="javascript:openTab('ImportReceiptList.aspx')">Receipts</a> <a href="javascript:openTab('SeaImportInfoBusiness.aspx')">Letters</a>
        <table id="trucks" border="1"><thead><tr><th>TRUCKER</th><th>TRUCKNO</th><th>TRUCKDATE</th></tr></thead><tbody></tbody></table>
        <input type="button" value="Delete truck" onclick="deleteTruck()" />
        <input type="hidden" id="dvOrderNumVal" runat="server" />
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <asp:Label ID="Label26" runat="server" />
        <label for="FileUpload1">FileUpload1</label> <asp:FileUpload ID="FileUpload1" runat="server" />
        <input type="button" id="btFU" runat="server" value="Upload" onclick="upload()" />
        <img id="imgDel" runat="server" alt="" />
        <img id="img1" runat="server" alt="" />
        <div id="mygrid_container_log" runat="server"></div>
        <span id="filecount"></span>
        <table id="files" border="1"><thead><tr><th></th><th>URL</th><th>AFFIXNAME</th><th>AFFIXURL</th><th>LINKGID</th><th>AFFIXSIZE</th><th>TABLENAME</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <input type="hidden" id="recvContainer_3" runat="server" />
        <input type="hidden" id="dvOrderNumVal_3" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdCOMPANYID" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERCODE" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboOP" runat="server" />
        <input type="hidden" id="hd_comboSALE" runat="server" />
        <input type="hidden" id="hd_comboCUSTSERVICE" runat="server" />
        <input type="hidden" id="hd_comboSALEDEPT" runat="server" />
        <input type="hidden" id="hd_comboVESSEL" runat="server" />
        <input type="hidden" id="hd_comboVOYNO" runat="server" />
        <input type="hidden" id="hd_comboPORTLOAD" runat="server" />
        <input type="hidden" id="hd_comboPORTDISCHARGE" runat="server" />
        <input type="hidden" id="hd_comboGOODSNAME" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMSER" runat="server" />
        <input type="hidden" id="hd_comboINSPECTION" runat="server" />
        <input type="hidden" id="hd_comboNUMBERPLATE" runat="server" />
        <input type="hidden" id="hd_comboTradingAgency" runat="server" />
        <input type="hidden" id="hd_comboGoodsTypeName" runat="server" />
        <input type="hidden" id="hd_comboTradeType" runat="server" />
        <input type="hidden" id="hd_comboBLTYPE" runat="server" />
        <input type="hidden" id="hd_comboBSSOURCE" runat="server" />
        <input type="hidden" id="hd_comboBSSOURCE2" runat="server" />
        <input type="hidden" id="hd_comboBSSOURCEDETAIL" runat="server" />
        <input type="hidden" id="hd_comboCustContact" runat="server" />
        <input type="hidden" id="h_FuJianGID" runat="server" />
        <input type="hidden" id="hdISISSUE" runat="server" />
        <input type="hidden" id="hd_comboKINDPKGS" runat="server" />
        <input type="hidden" id="hdMASTERNO" runat="server" />
        <input type="hidden" id="hdLEVELS" runat="server" />
        <input type="hidden" id="hdPARENTID" runat="server" />
        <input type="hidden" id="hdBSTYPE" runat="server" />
        <input type="hidden" id="hd_comboCARRIER" runat="server" />
        <input type="hidden" id="hd_comboTRUCKER" runat="server" />
        <input type="hidden" id="hd_comboWMSTYPE" runat="server" />
    </form>
    <script type="text/javascript">
        function v(id) { return document.getElementById(id).value; }
        var bsno = v("hdGid"), user = encodeURIComponent(v("hdUserID"));
        // Each combo offers its adapter's choices and writes the one chosen into hd_comboX; it stands beside its select.
        var combos = {
            CUSTOMERNAME: ["../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISCONTROLLER", "hd_comboCUSTOMERNAME"], TradingAgency: ["../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISTRADINGAGENCY", "hd_comboTradingAgency"],
            BSSOURCE: ["../FeeCodes/tTCodeSourceAdapter.aspx?userID=" + user, "hd_comboBSSOURCE"], BSSOURCEDETAIL: ["../FeeCodes/TCodeSourceDetailAdapter.aspx?strSOURCEID=" + encodeURIComponent(v("hd_comboBSSOURCE")), "hd_comboBSSOURCEDETAIL"],
            CustContact: ["../FeeCodes/InfoClientContactAdapter.aspx?CUSTOMERNAME=" + encodeURIComponent(v("hd_comboCUSTOMERNAME")), "hd_comboCustContact"],
            OP: ["../FeeCodes/OPAdapter.aspx?userID=" + user, "hd_comboOP"], SALE: ["../FeeCodes/SALEAdapter.aspx?rName=issaleman&userID=" + user, "hd_comboSALE"], CUSTSERVICE: ["../FeeCodes/OPAdapter.aspx?userID=" + user, "hd_comboCUSTSERVICE"],
            SALEDEPT: ["../FeeCodes/SALEDEPTAdapter.aspx?userID=" + user, "hd_comboSALEDEPT"], VESSEL: ["../FeeCodes/TCodeVesselAdapter.aspx", "hd_comboVESSEL"],
            VOYNO: ["../FeeCodes/TCodeVoynoAdapter.aspx?strVESSEL=" + encodeURIComponent(v("hd_comboVESSEL")), "hd_comboVOYNO"],
            PORTLOAD: ["../FeeCodes/TCodeLoadportAdapter.aspx", "hd_comboPORTLOAD"], PORTDISCHARGE: ["../FeeCodes/TCodeLoadportAdapter.aspx", "hd_comboPORTDISCHARGE"], CARRIER: ["../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISCARRIER", "hd_comboCARRIER"],
            BLTYPE: ["../FeeCodes/BLTYPEAdapter.aspx", "hd_comboBLTYPE"], GOODSNAME: ["../ZenmerioFee/WmsRateGridSource.aspx?handle=goodslist", "hd_comboGOODSNAME"], GoodsType: ["../FeeCodes/TcoodeGoodsTypeAdapter.aspx", "hd_comboGoodsTypeName"],
            TradeType: ["../FeeCodes/TRANTYPEAdapter.aspx", "hd_comboTradeType"], KINDPKGS: ["../FeeCodes/TCodePackageAdapter.aspx", "hd_comboKINDPKGS"],
            CUSTOMSER: ["../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISCUSTOM", "hd_comboCUSTOMSER"], INSPECTION: ["../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISCUSTOM", "hd_comboINSPECTION"], TRUCKER: ["../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISTRUCK", "hd_comboTRUCKER"]
        };
        // the form keeps names (a client's short name, a user's shown name, a vessel's name): the part after " | " of a choice
        function combo(name) {
            var old = document.getElementById("combo_" + name);
            if (old) old.parentNode.parentNode.removeChild(old.parentNode);
            Combo.initName(name, combos[name][0], combos[name][1]);
            var select = document.getElementById("ddl" + name);
            select.parentNode.insertBefore(document.getElementById("combo_" + name).parentNode, select);
        }
        for (var name in combos) combo(name);
        // The voyages of the chosen vessel, the details of the chosen source and the contacts of the chosen customer:
        // a child combo is made again with its parent's choice (a vessel's and a source's id, a customer's name).
        function chosenId(name) {
            var options = document.getElementById("list_" + name).options, text = document.getElementById("combo_" + name).value;
            for (var i = 0; i < options.length; i++) if (options[i].value === text) return options[i].getAttribute("data-value");
            return "";
        }
        function follow(parent, child, url) {
            document.getElementById("combo_" + parent).addEventListener("change", function () {
                combos[child][0] = url();
                combo(child);
            });
        }
        follow("VESSEL", "VOYNO", function () { return "../FeeCodes/TCodeVoynoAdapter.aspx?strVESSEL=" + encodeURIComponent(chosenId("VESSEL")); });
        follow("BSSOURCE", "BSSOURCEDETAIL", function () { return "../FeeCodes/TCodeSourceDetailAdapter.aspx?strSOURCEID=" + encodeURIComponent(chosenId("BSSOURCE")); });
        follow("CUSTOMERNAME", "CustContact", function () { return "../FeeCodes/InfoClientContactAdapter.aspx?CUSTOMERNAME=" + encodeURIComponent(v("hd_comboCUSTOMERNAME")); });

        document.getElementById("tbWMSTYPE").value = v("hd_comboWMSTYPE");

        // The bill's containers (SeaImportInfoGridSource), edited in place; new lines get an id of their own.
        var ctnNames = ["CTNALL", "CTNNUM", "CNTRNO", "SEALNO", "PKGS", "KINDPKGS", "KGS", "TAREWEIGHT", "CBM", "REMARK"];
        function loadContainers() {
            Grid.loadRows("ctn", "SeaImportInfoGridSource.aspx?read=list&showcount=100&BSNO=" + encodeURIComponent(bsno), "", function () {
                var rows = document.getElementById("ctn").tBodies[0].rows;
                for (var i = 0; i < rows.length; i++) {
                    rows[i].onclick = choose;
                    for (var j = 0; j < ctnNames.length; j++) rows[i].cells[j].innerHTML = "<input type=\"text\" name=\"" + ctnNames[j] + "\" title=\"" + ctnNames[j] + "\" value=\"" + rows[i].cells[j].textContent + "\" />";
                }
            });
        }
        // a click on a container line (or into one of its boxes) makes it the chosen line
        function choose() {
            var rows = document.getElementById("ctn").tBodies[0].rows;
            for (var i = 0; i < rows.length; i++) rows[i].className = "";
            this.className = "selected";
        }
        function guid() { return "xxxxxxxx-xxxx-4xxx-yxxx-xxxxxxxxxxxx".replace(/[xy]/g, function (c) { var r = Math.random() * 16 | 0; return (c === "x" ? r : (r & 3 | 8)).toString(16); }); }
        function writeContainers() {
            var rows = Grid.json("ctn", ctnNames), list = [];
            for (var i = 0; i < rows.length; i++) {
                var r = rows[i];
                if (!r.id && !r.CTNALL && !r.CNTRNO) continue;
                list.push({ "$type": "CalbeRo.Models.JsonTopCtnEntity, CalbeRo", TopCtn1: r.id || guid(), TopCtn2: r.CTNALL, TopCtn3: +r.CTNNUM || 0, TopCtn4: r.CNTRNO, TopCtn5: r.SEALNO,
                    TopCtn6: +r.PKGS || 0, TopCtn7: r.KINDPKGS, TopCtn8: +r.KGS || 0, TopCtn9: +r.TAREWEIGHT || 0, TopCtn10: +r.CBM || 0, TopCtn11: r.REMARK, TopCtn12: "" });
            }
            document.getElementById("recvContainer").value = list.length ? JSON.stringify({ "$type": "CalbeRo.Models.JsonTopCtnGroupEntity, CalbeRo", JsonTopCtnEntities: list }) : "";
        }
        function ask(url, done) {
            var req = new XMLHttpRequest();
            req.open("GET", url, true);
            req.onreadystatechange = function () { if (req.readyState === 4) done(req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "")); };
            req.send(null);
        }
        function ctnUrl(read, id) { return "SeaImportInfoGridSource.aspx?read=" + read + "&BSNO=" + encodeURIComponent(bsno) + "&CTN_ID=" + encodeURIComponent(id); }
        // A saved container is deleted by the grid source (it answers -1 where the container is in use); a new line is dropped.
        function deleteContainer() {
            var rows = document.getElementById("ctn").tBodies[0].rows;
            for (var i = rows.length - 1; i >= 0; i--) {
                if (rows[i].className !== "selected") continue;
                var id = rows[i].getAttribute("data-id");
                if (!id) { rows[i].parentNode.removeChild(rows[i]); continue; }
                ask(ctnUrl("delete", id), function (r) { if (r !== "1") alert(r); loadContainers(); });
            }
        }
        // A selected saved container gets back its saved values (the grid source's recover answers them comma-separated).
        function recoverContainer() {
            var rows = document.getElementById("ctn").tBodies[0].rows;
            for (var i = 0; i < rows.length; i++) {
                var id = rows[i].getAttribute("data-id");
                if (rows[i].className !== "selected" || !id) continue;
                (function (row) {
                    ask(ctnUrl("recover", id), function (r) {
                        var values = r.split(",");
                        if (values.length < 11) return;
                        for (var j = 0; j < ctnNames.length; j++) row.cells[j].firstChild.value = values[j + 1];
                    });
                })(rows[i]);
            }
        }
        function loadTrucks() { Grid.loadRows("trucks", "SeaImportInfoTruckGridSource.aspx?read=list&showcount=100&BSNO=" + encodeURIComponent(bsno)); }
        function deleteTruck() {
            var ids = Grid.selected("trucks");
            for (var i = 0; i < ids.length; i++) ask("SeaImportInfoTruckGridSource.aspx?read=delete&GID=" + encodeURIComponent(ids[i]), loadTrucks);
        }
        // Upload sends the chosen file as the bill's attachment (the code-behind saves it when recvContainer_3 is set).
        function upload() {
            if (!document.getElementById("FileUpload1").value) { alert("FileUpload1"); return; }
            document.getElementById("recvContainer_3").value = "1";
            document.forms[0].submit();
        }
        function loadFiles() {
            ask("../ZenmerioFee/WmsRateGridSource.aspx?handle=page&tb=op_zenmerio&linkgid=" + encodeURIComponent(bsno), function (n) { document.getElementById("filecount").innerHTML = "attachments: " + n; });
            Grid.load("files", "../ZenmerioFee/WmsRateGridSource.aspx?handle=opseaifujian&tb=op_zenmerio&cur_page=1&show_page=100&linkgid=" + encodeURIComponent(bsno), null, function () {
                var rows = document.getElementById("files").tBodies[0].rows;
                for (var i = 0; i < rows.length; i++) {
                    var link = document.createElement("a");
                    link.href = rows[i].cells[3].textContent; link.target = "_blank"; link.textContent = rows[i].cells[2].textContent;
                    rows[i].cells[2].innerHTML = ""; rows[i].cells[2].appendChild(link);
                }
            });
        }
        // The bill's receivable (type 1) and payable (type 2) fees; its document receipts and letters open beside it.
        Grid.loadRows("recv", "../ZenmerioFee/ZenmerioFeeGridSource.aspx?read=list&showcount=100&type=1&bsno=" + encodeURIComponent(bsno));
        Grid.loadRows("pay", "../ZenmerioFee/ZenmerioFeeGridSource.aspx?read=list&showcount=100&type=2&bsno=" + encodeURIComponent(bsno));
        function openTab(page) { window.open(page + "?id=" + encodeURIComponent(bsno)); }
        loadContainers(); loadTrucks(); loadFiles();
    </script>
</body>
</html>
