<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaImportLCLInfo.aspx.cs" Inherits="CalbeRo.ZenmerioInfoLCL.SeaImportLCLInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaImportLCLInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // Enter saves the bill (the code-behind saves when hdEnter is 0); a saved bill opens again for editing.
        function enter() { document.getElementById("hdEnter").value = "0"; document.forms[0].submit(); }
        function reloadParent(gid) { location.href = "SeaImportLCLInfo.aspx?handle=edit&id=" + gid; }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" AlternateText="Add" />
        <asp:ImageButton ID="ibFullAdd" runat="server" OnClick="ibFullAdd_Click" AlternateText="FullAdd" />
        <img id="ibEnter" runat="server" alt="Enter" onclick="enter()" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click" AlternateText="Del" />
        <img id="imgFresh" runat="server" alt="Fresh" onclick="location.reload()" />
        <img id="ibPrint" runat="server" alt="Print" onclick="window.print()" />
        <asp:Label ID="Label1" runat="server" />
        <asp:Label ID="lbBSSTATUS" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:Label ID="lbFEESTATUS" runat="server" />
        <asp:Label ID="lbCUSTOMERNAME" runat="server" />
        <label for="ddlCUSTOMERNAME">CUSTOMERNAME</label> <select id="ddlCUSTOMERNAME" runat="server"></select>
        <asp:Label ID="Label42" runat="server" />
        <label for="ddlVESSEL">VESSEL</label> <select id="ddlVESSEL" runat="server"></select>
        <asp:Label ID="Label15" runat="server" />
        <label for="tbMBLNO">MBLNO</label> <asp:TextBox ID="tbMBLNO" runat="server" />
        <asp:Label ID="Label62" runat="server" />
        <label for="ddlGOODSNAME">GOODSNAME</label> <select id="ddlGOODSNAME" runat="server"></select>
        <asp:Label ID="Label69" runat="server" />
        <label for="tbGRADE">GRADE</label> <asp:TextBox ID="tbGRADE" runat="server" />
        <asp:Label ID="Label49" runat="server" />
        <label for="tbCOUNTRYOFORIGIN">COUNTRYOFORIGIN</label> <asp:TextBox ID="tbCOUNTRYOFORIGIN" runat="server" />
        <asp:Label ID="Label50" runat="server" />
        <label for="tbBSKGS">BSKGS</label> <asp:TextBox ID="tbBSKGS" runat="server" />
        <label for="ddlUNITOFWEIGHT0">UNITOFWEIGHT0</label> <asp:DropDownList ID="ddlUNITOFWEIGHT0" runat="server"><asp:ListItem Value="吨" Selected="True">吨</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label5" runat="server" />
        <label for="ddlCUSTOMSER">CUSTOMSER</label> <select id="ddlCUSTOMSER" runat="server"></select>
        <asp:Label ID="Label18" runat="server" />
        <label for="tbCUSTOMDATE">CUSTOMDATE</label> <asp:TextBox ID="tbCUSTOMDATE" runat="server" />
        <asp:Label ID="Label13" runat="server" />
        <label for="tbCUSTOMNO">CUSTOMNO</label> <asp:TextBox ID="tbCUSTOMNO" runat="server" />
        <asp:Label ID="Label20" runat="server" />
        <label for="tbINSPECTIONNO">INSPECTIONNO</label> <asp:TextBox ID="tbINSPECTIONNO" runat="server" />
        <asp:Label ID="Label19" runat="server" />
        <label for="ddlINSPECTION">INSPECTION</label> <select id="ddlINSPECTION" runat="server"></select>
        <asp:Label ID="Label21" runat="server" />
        <label for="tbINSPECTIONDATE">INSPECTIONDATE</label> <asp:TextBox ID="tbINSPECTIONDATE" runat="server" />
        <asp:Label ID="Label3" runat="server" />
        <label for="tbNOR">NOR</label> <asp:TextBox ID="tbNOR" runat="server" />
        <asp:Label ID="Label4" runat="server" />
        <label for="ddlYARD">YARD</label> <select id="ddlYARD" runat="server"></select>
        <asp:Label ID="Label7" runat="server" />
        <label for="ddlSTORAGENAME">STORAGENAME</label> <select id="ddlSTORAGENAME" runat="server"></select>
        <asp:CheckBox ID="cbISFORCEDTODESPATCH" runat="server" Text="ISFORCEDTODESPATCH" />
        <asp:Label ID="Label24" runat="server" />
        <label for="tbACTUALKGS">ACTUALKGS</label> <asp:TextBox ID="tbACTUALKGS" runat="server" />
        <label for="ddlUNITOFWEIGHT1">UNITOFWEIGHT1</label> <asp:DropDownList ID="ddlUNITOFWEIGHT1" runat="server"><asp:ListItem Value="吨" Selected="True">吨</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label58" runat="server" />
        <label for="tbDRAFTKGS">DRAFTKGS</label> <asp:TextBox ID="tbDRAFTKGS" runat="server" />
        <label for="ddlUNITOFWEIGHT2">UNITOFWEIGHT2</label> <asp:DropDownList ID="ddlUNITOFWEIGHT2" runat="server"><asp:ListItem Value="吨" Selected="True">吨</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label59" runat="server" />
        <label for="tbWHARFSKGS">WHARFSKGS</label> <asp:TextBox ID="tbWHARFSKGS" runat="server" />
        <label for="ddlUNITOFWEIGHT3">UNITOFWEIGHT3</label> <asp:DropDownList ID="ddlUNITOFWEIGHT3" runat="server"><asp:ListItem Value="吨" Selected="True">吨</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label11" runat="server" />
        <label for="tbWMSINKGS">WMSINKGS</label> <asp:TextBox ID="tbWMSINKGS" runat="server" />
        <label for="ddlUNITOFWEIGHT4">UNITOFWEIGHT4</label> <asp:DropDownList ID="ddlUNITOFWEIGHT4" runat="server"><asp:ListItem Value="吨" Selected="True">吨</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label6" runat="server" />
        <label for="tbWMSOUTKGS">WMSOUTKGS</label> <asp:TextBox ID="tbWMSOUTKGS" runat="server" />
        <label for="ddlUNITOFWEIGHT5">UNITOFWEIGHT5</label> <asp:DropDownList ID="ddlUNITOFWEIGHT5" runat="server"><asp:ListItem Value="吨" Selected="True">吨</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label8" runat="server" />
        <label for="tbDIFFERENCEKGS">DIFFERENCEKGS</label> <asp:TextBox ID="tbDIFFERENCEKGS" runat="server" />
        <label for="ddlUNITOFWEIGHT6">UNITOFWEIGHT6</label> <asp:DropDownList ID="ddlUNITOFWEIGHT6" runat="server"><asp:ListItem Value="吨" Selected="True">吨</asp:ListItem></asp:DropDownList>
        <asp:Label ID="Label9" runat="server" />
        <label for="tbWATERCONTENT">WATERCONTENT</label> <asp:TextBox ID="tbWATERCONTENT" runat="server" />
        <asp:Label ID="Label10" runat="server" />
        <label for="tbWATERDENSITY">WATERDENSITY</label> <asp:TextBox ID="tbWATERDENSITY" runat="server" />
        <label for="tbREMARK">REMARK</label> <asp:TextBox ID="tbREMARK" runat="server" />
        <table id="ctn" border="1"><thead><tr><th>CTNALL</th><th>CTNNUM</th><th>CNTRNO</th><th>SEALNO</th><th>PKGS</th><th>KINDPKGS</th><th>KGS</th><th>TAREWEIGHT</th><th>CBM</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <input type="button" value="Delete container" onclick="deleteContainer()" />
        <table id="recv" border="1"><caption>receivable</caption><tbody></tbody></table>
        <table id="pay" border="1"><caption>payable</caption><tbody></tbody></table>
        <input type="hidden" id="hdGid" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdHandle" runat="server" />
        <input type="hidden" id="hdCOMPANYID" runat="server" />
        <input type="hidden" id="hdEnter" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <input type="hidden" id="hdISISSUE" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboSTORAGENAME" runat="server" />
        <input type="hidden" id="hd_comboYARD" runat="server" />
        <input type="hidden" id="hd_comboGOODSNAME" runat="server" />
        <input type="hidden" id="hd_comboCUSTOMSER" runat="server" />
        <input type="hidden" id="hd_comboINSPECTION" runat="server" />
        <input type="hidden" id="hd_comboVESSEL" runat="server" />
    </form>
    <script type="text/javascript">
        function v(id) { return document.getElementById(id).value; }
        var bsno = v("hdGid");
        // Each combo offers its adapter's choices and writes the one chosen into hd_comboX; it stands beside its select.
        var combos = {
            CUSTOMERNAME: ["../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISCONTROLLER", "hd_comboCUSTOMERNAME"], VESSEL: ["../FeeCodes/TCodeVesselAdapter.aspx", "hd_comboVESSEL"],
            GOODSNAME: ["WmsRateLCLGridSource.aspx?handle=goodslist", "hd_comboGOODSNAME"], CUSTOMSER: ["../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISCUSTOM", "hd_comboCUSTOMSER"],
            INSPECTION: ["../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISCUSTOM", "hd_comboINSPECTION"], YARD: ["../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISYARD", "hd_comboYARD"],
            STORAGENAME: ["../FeeCodes/WebCrmClientAdapter.aspx?strIS=ISWAREHOUSE", "hd_comboSTORAGENAME"]
        };
        for (var name in combos) {
            Combo.initName(name, combos[name][0], combos[name][1]);
            var select = document.getElementById("ddl" + name);
            select.parentNode.insertBefore(document.getElementById("combo_" + name).parentNode, select);
        }
        // The bill's containers.
        function loadContainers() { Grid.loadRows("ctn", "SeaImportLCLInfoGridSource.aspx?read=list&showcount=100&BSNO=" + encodeURIComponent(bsno), ""); }
        function deleteContainer() {
            var ids = Grid.selected("ctn");
            for (var i = 0; i < ids.length; i++) {
                var req = new XMLHttpRequest();
                req.open("GET", "SeaImportLCLInfoGridSource.aspx?read=delete&BSNO=" + encodeURIComponent(bsno) + "&CTN_ID=" + encodeURIComponent(ids[i]), false);
                req.send(null);
            }
            loadContainers();
        }
        // The bill's receivable (type 1) and payable (type 2) fees.
        Grid.loadRows("recv", "ZenmerioFeeLCLGridSource.aspx?read=list&showcount=100&type=1&bsno=" + encodeURIComponent(bsno));
        Grid.loadRows("pay", "ZenmerioFeeLCLGridSource.aspx?read=list&showcount=100&type=2&bsno=" + encodeURIComponent(bsno));
        loadContainers();
    </script>
</body>
</html>
