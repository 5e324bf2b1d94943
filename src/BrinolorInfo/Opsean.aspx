<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Opsean.aspx.cs" Inherits="CalbeRo.BrinolorInfo.Opsean" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="cc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Opsean</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibAdd" runat="server" OnClick="ibAdd_Click" />
        <asp:ImageButton ID="img_btnSave" runat="server" OnClick="img_btnSave_Click" />
        <asp:ImageButton ID="img_btnSaveNew" runat="server" OnClick="img_btnSaveNew_Click" />
        <asp:ImageButton ID="ibDel" runat="server" />
        <asp:Label ID="lab_bustatus" runat="server" />
        <asp:Label ID="lab_costatus" runat="server" />
        <asp:RadioButton ID="radbtn_direct" runat="server" />
        <asp:RadioButton ID="radbtn_plan" runat="server" />
        <asp:Label ID="lab_ordtype" runat="server" />
        <asp:TextBox ID="txt_accTime" runat="server" />
        <input type="text" id="txt_CUSTNO" runat="server" />
        <asp:DropDownList ID="dro_CUSTOMERNAME" runat="server" />
        <input type="text" id="txt_mblNu" runat="server" />
        <input type="text" id="txt_etdTime" runat="server" />
        <asp:DropDownList ID="dro_vessName" runat="server" />
        <input type="text" id="txt_voyNu" runat="server" />
        <asp:DropDownList ID="dro_portLoad" runat="server" />
        <asp:DropDownList ID="dro_portDisc" runat="server" />
        <asp:DropDownList ID="dro_carrComName" runat="server" />
        <input type="text" id="txt_etaTime" runat="server" />
        <asp:DropDownList ID="dro_sale" runat="server" />
        <asp:DropDownList ID="dro_op" runat="server" />
        <asp:DropDownList ID="dro_goodName" runat="server" />
        <input type="text" id="txt_grossWeight" runat="server" />
        <asp:DropDownList ID="dro_grossWeight" runat="server" />
        <input type="text" id="txt_shipper" runat="server" />
        <asp:TextBox ID="txt_inputBy" runat="server" />
        <input type="text" id="txt_consig" runat="server" />
        <input type="text" id="txt_measurement" runat="server" />
        <asp:DropDownList ID="dro_measruement" runat="server" />
        <textarea id="loadAddress" runat="server"></textarea>
        <textarea id="deliverAddress" runat="server"></textarea>
        <input type="hidden" id="hid_BSNO" runat="server" />
        <input type="hidden" id="hid_delevalue" runat="server" />
        <input type="hidden" id="hidnewBsno" runat="server" />
        <input type="hidden" id="hid_update" runat="server" />
        <asp:ImageButton ID="img_addnewcont" runat="server" OnClick="img_addnewcont_Click" />
        <asp:ImageButton ID="Img_deleContain" runat="server" OnClick="Img_deleContain_Click" />
        <asp:GridView ID="gridviewContainer" runat="server" AutoGenerateColumns="false" DataKeyNames="CTN_ID" OnRowDataBound="gridviewContainer_RowDataBound" OnRowDeleting="gridviewContainer_RowDeleting" OnRowEditing="gridviewContainer_RowEditing" OnRowUpdating="gridviewContainer_RowUpdating">
            <Columns>
                <asp:TemplateField><HeaderTemplate><asp:CheckBox ID="checkall" runat="server" AutoPostBack="true" OnCheckedChanged="checkall_CheckedChanged" /></HeaderTemplate><ItemTemplate><asp:CheckBox ID="checkitems" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="CTN"><ItemTemplate><asp:Label ID="lableCtn" runat="server" Visible="false" Text='<%# Eval("CTN") %>' /><asp:DropDownList ID="dropctn" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="CTNNUM"><ItemTemplate><asp:TextBox ID="txt_ctnnum" runat="server" Text='<%# Eval("CTNNUM") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="CNTRNO"><ItemTemplate><asp:TextBox ID="txt_cntrno" runat="server" Text='<%# Eval("CNTRNO") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="SEALNO"><ItemTemplate><asp:TextBox ID="txt_sealno" runat="server" Text='<%# Eval("SEALNO") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="PKGS"><ItemTemplate><asp:TextBox ID="txt_pkgs" runat="server" Text='<%# Eval("PKGS") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="KINDPKGS"><ItemTemplate><asp:Label ID="lableKindPKGS" runat="server" Visible="false" Text='<%# Eval("KINDPKGS") %>' /><asp:DropDownList ID="dropkindpkgs" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="KGS"><ItemTemplate><asp:TextBox ID="txt_kgs" runat="server" Text='<%# Eval("KGS") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="TAREWEIGHT"><ItemTemplate><asp:TextBox ID="txt_tareweight" runat="server" Text='<%# Eval("TAREWEIGHT") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="CBM"><ItemTemplate><asp:TextBox ID="txt_cbm" runat="server" Text='<%# Eval("CBM") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="GOODNAME"><ItemTemplate><asp:Label ID="labelGoodsName" runat="server" Visible="false" /><asp:DropDownList ID="drop_goodnames" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="REMARK"><ItemTemplate><asp:TextBox ID="txt_remark" runat="server" Text='<%# Eval("REMARK") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField><ItemTemplate><asp:LinkButton ID="lbSave" runat="server" CommandName="Edit" Text="保存" /> <asp:LinkButton ID="lbDelete" runat="server" CommandName="Delete" Text="删除" /></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
        <input type="hidden" id="hid_newctnid" runat="server" />
        <cc1:AspNetPager ID="AspNetPager1" runat="server" OnPageChanged="AspNetPager1_PageChanged" />
        <asp:ImageButton ID="img_saveupdatecont" runat="server" OnClick="img_saveupdatecont_Click" />
    </form>
</body>
</html>
