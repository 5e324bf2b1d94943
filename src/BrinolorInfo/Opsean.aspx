<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Opsean.aspx.cs" Inherits="CalbeRo.BrinolorInfo.Opsean" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="cc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Opsean</title>
    <script type="text/javascript">
        // A saved business opens again for editing; a deleted one, and Add (ibAdd's "edit"), leave an empty form.
        function reloadParent(bsno, how) { location.href = how === "dele" || how === "edit" ? "Opsean.aspx?handle=add" : "Opsean.aspx?handle=edit&id=" + bsno; }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" AlternateText="Add" />
        <asp:ImageButton ID="img_btnSave" runat="server" OnClick="img_btnSave_Click" AlternateText="btnSave" />
        <asp:ImageButton ID="img_btnSaveNew" runat="server" OnClick="img_btnSaveNew_Click" AlternateText="btnSaveNew" />
        <asp:ImageButton ID="ibDel" runat="server" OnClick="ibDel_Click1" AlternateText="Del" />
        <asp:Label ID="lab_bustatus" runat="server" />
        <asp:Label ID="lab_costatus" runat="server" />
        <asp:RadioButton ID="radbtn_direct" runat="server" Text="radbtn_direct" />
        <asp:RadioButton ID="radbtn_plan" runat="server" Text="radbtn_plan" />
        <asp:Label ID="lab_ordtype" runat="server" />
        <label for="txt_accTime">accTime</label> <asp:TextBox ID="txt_accTime" runat="server" />
        <label for="txt_CUSTNO">CUSTNO</label> <input type="text" id="txt_CUSTNO" runat="server" />
        <label for="dro_CUSTOMERNAME">dro_CUSTOMERNAME</label> <asp:DropDownList ID="dro_CUSTOMERNAME" runat="server" />
        <label for="txt_mblNu">mblNu</label> <input type="text" id="txt_mblNu" runat="server" />
        <label for="txt_etdTime">etdTime</label> <input type="text" id="txt_etdTime" runat="server" />
        <label for="dro_vessName">dro_vessName</label> <asp:DropDownList ID="dro_vessName" runat="server" />
        <label for="txt_voyNu">voyNu</label> <input type="text" id="txt_voyNu" runat="server" />
        <label for="dro_portLoad">dro_portLoad</label> <asp:DropDownList ID="dro_portLoad" runat="server" />
        <label for="dro_portDisc">dro_portDisc</label> <asp:DropDownList ID="dro_portDisc" runat="server" />
        <label for="dro_carrComName">dro_carrComName</label> <asp:DropDownList ID="dro_carrComName" runat="server" />
        <label for="txt_etaTime">etaTime</label> <input type="text" id="txt_etaTime" runat="server" />
        <label for="dro_sale">dro_sale</label> <asp:DropDownList ID="dro_sale" runat="server" />
        <label for="dro_op">dro_op</label> <asp:DropDownList ID="dro_op" runat="server" />
        <label for="dro_goodName">dro_goodName</label> <asp:DropDownList ID="dro_goodName" runat="server" />
        <label for="txt_grossWeight">grossWeight</label> <input type="text" id="txt_grossWeight" runat="server" />
        <label for="dro_grossWeight">dro_grossWeight</label> <asp:DropDownList ID="dro_grossWeight" runat="server"><asp:ListItem Value="" Text="" /><asp:ListItem>KGS</asp:ListItem><asp:ListItem>TON</asp:ListItem></asp:DropDownList>
        <label for="txt_shipper">shipper</label> <input type="text" id="txt_shipper" runat="server" />
        <label for="txt_inputBy">inputBy</label> <asp:TextBox ID="txt_inputBy" runat="server" />
        <label for="txt_consig">consig</label> <input type="text" id="txt_consig" runat="server" />
        <label for="txt_measurement">measurement</label> <input type="text" id="txt_measurement" runat="server" />
        <label for="dro_measruement">dro_measruement</label> <asp:DropDownList ID="dro_measruement" runat="server"><asp:ListItem Value="" Text="" /><asp:ListItem>CBM</asp:ListItem></asp:DropDownList>
        <label for="loadAddress">loadAddress</label> <textarea id="loadAddress" runat="server"></textarea>
        <label for="deliverAddress">deliverAddress</label> <textarea id="deliverAddress" runat="server"></textarea>
        <input type="hidden" id="hid_BSNO" runat="server" />
        <input type="hidden" id="hid_delevalue" runat="server" />
        <input type="hidden" id="hidnewBsno" runat="server" />
        <input type="hidden" id="hid_update" runat="server" />
        <asp:ImageButton ID="img_addnewcont" runat="server" OnClick="img_addnewcont_Click" AlternateText="addnewcont" />
        <asp:ImageButton ID="Img_deleContain" runat="server" OnClick="Img_deleContain_Click" AlternateText="Img_deleContain" />
        <asp:GridView ID="gridviewContainer" runat="server" AutoGenerateColumns="false" DataKeyNames="CTN_ID" OnRowDataBound="gridviewContainer_RowDataBound" OnRowDeleting="gridviewContainer_RowDeleting" OnRowEditing="gridviewContainer_RowEditing" OnRowUpdating="gridviewContainer_RowUpdating" OnRowCommand="gridviewContainer_RowCommand">
            <Columns>
                <asp:TemplateField><HeaderTemplate><asp:CheckBox ID="checkall" runat="server" AutoPostBack="true" OnCheckedChanged="checkall_CheckedChanged" Text="checkall" /></HeaderTemplate><ItemTemplate><asp:CheckBox ID="checkitems" runat="server" Text="checkitems" /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="CTN"><ItemTemplate><asp:Label ID="lableCtn" runat="server" Visible="false" Text='<%# Eval("CTN") %>' /><label for="dropctn">ctn</label> <asp:DropDownList ID="dropctn" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="CTNNUM"><ItemTemplate><label for="txt_ctnnum">ctnnum</label> <asp:TextBox ID="txt_ctnnum" runat="server" Text='<%# Eval("CTNNUM") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="CNTRNO"><ItemTemplate><label for="txt_cntrno">cntrno</label> <asp:TextBox ID="txt_cntrno" runat="server" Text='<%# Eval("CNTRNO") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="SEALNO"><ItemTemplate><label for="txt_sealno">sealno</label> <asp:TextBox ID="txt_sealno" runat="server" Text='<%# Eval("SEALNO") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="PKGS"><ItemTemplate><label for="txt_pkgs">pkgs</label> <asp:TextBox ID="txt_pkgs" runat="server" Text='<%# Eval("PKGS") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="KINDPKGS"><ItemTemplate><asp:Label ID="lableKindPKGS" runat="server" Visible="false" Text='<%# Eval("KINDPKGS") %>' /><label for="dropkindpkgs">kindpkgs</label> <asp:DropDownList ID="dropkindpkgs" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="KGS"><ItemTemplate><label for="txt_kgs">kgs</label> <asp:TextBox ID="txt_kgs" runat="server" Text='<%# Eval("KGS") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="TAREWEIGHT"><ItemTemplate><label for="txt_tareweight">tareweight</label> <asp:TextBox ID="txt_tareweight" runat="server" Text='<%# Eval("TAREWEIGHT") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="CBM"><ItemTemplate><label for="txt_cbm">cbm</label> <asp:TextBox ID="txt_cbm" runat="server" Text='<%# Eval("CBM") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="GOODNAME"><ItemTemplate><asp:Label ID="labelGoodsName" runat="server" Visible="false" Text='<%# Eval("GOODSNAME") %>' /><label for="drop_goodnames">goodnames</label> <asp:DropDownList ID="drop_goodnames" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="REMARK"><ItemTemplate><label for="txt_remark">remark</label> <asp:TextBox ID="txt_remark" runat="server" Text='<%# Eval("REMARK") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lbSave" runat="server" CommandName="saveCon" CommandArgument='<%# Eval("CTN_ID") %>' Text="保存" /> <asp:LinkButton ID="lbDelete" runat="server" CommandName="deleteCon" CommandArgument='<%# Eval("CTN_ID") %>' Text="删除" /></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
        <input type="hidden" id="hid_newctnid" runat="server" />
        <cc1:AspNetPager ID="AspNetPager1" runat="server" OnPageChanged="AspNetPager1_PageChanged" />
        <asp:ImageButton ID="img_saveupdatecont" runat="server" OnClick="img_saveupdatecont_Click" AlternateText="saveupdatecont" />
    </form>
</body>
</html>
