<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BrinolorCtnList.aspx.cs" Inherits="CalbeRo.BrinolorInfo.BrinolorCtnList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="cc1" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>BrinolorCtnList</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="span_Status" runat="server"></div>
        <label for="txt_allsearch">allsearch</label> <asp:TextBox ID="txt_allsearch" runat="server" />
        <asp:RadioButton ID="rad_loadGood" runat="server" GroupName="goods" Text="rad_loadGood" />
        <asp:RadioButton ID="rad_sendGood" runat="server" GroupName="goods" Text="rad_sendGood" />
        <asp:ImageButton ID="imgbtn_search" runat="server" OnClick="imgbtn_search_Click" AlternateText="btn_search" />
        <label for="drop_TRUCK">TRUCK</label> <asp:DropDownList ID="drop_TRUCK" runat="server" />
        <asp:ImageButton ID="img_MakeLetterTruck" runat="server" OnClick="img_MakeLetterTruck_Click" AlternateText="MakeLetterTruck" />
        <asp:ImageButton ID="img_PrintLetterTruck" runat="server" OnClick="img_PrintLetterTruck_Click" AlternateText="PrintLetterTruck" />
        <asp:GridView ID="gridview_ctnlist" runat="server" AutoGenerateColumns="false" DataKeyNames="CTN_ID" OnRowCommand="gridview_ctnlist_RowCommand" OnRowDataBound="gridview_ctnlist_RowDataBound">
            <Columns>
                <asp:TemplateField HeaderText=""><ItemTemplate><label for="checkItems">checkItems</label> <input type="checkbox" id="checkItems" runat="server" /><input type="hidden" id="hidden_gid" runat="server" value='<%# Eval("GID") %>' /><asp:Label ID="lab_teamStatus" runat="server" Visible="false" Text='<%# Eval("LE_ID") %>' /><asp:Label ID="lab_isTeamStatus" runat="server" Visible="false" Text='<%# Eval("ISTEAMSTATUS") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="CUSTNO"><ItemTemplate><%# Eval("CUSTNO") %></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="MBLNO"><ItemTemplate><%# Eval("MBLNO") %></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="CUSTOMERNAME"><ItemTemplate><%# Eval("CUSTOMERNAME") %></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="VESSEL"><ItemTemplate><%# Eval("VESSEL") %> <%# Eval("VOYNO") %></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="CTN"><ItemTemplate><%# Eval("CTN") %></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="CNTRNO"><ItemTemplate><%# Eval("CNTRNO") %></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="SEALNO"><ItemTemplate><%# Eval("SEALNO") %></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="TRUCKNO"><ItemTemplate><label for="txt_TRUCKNO">TRUCKNO</label> <asp:TextBox ID="txt_TRUCKNO" runat="server" Text='<%# Eval("TRUCKNO") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="DRIVER"><ItemTemplate><label for="txt_DRIVER">DRIVER</label> <asp:TextBox ID="txt_DRIVER" runat="server" Text='<%# Eval("DRIVER") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="IDENTITYCARD"><ItemTemplate><label for="txt_IDENTITYCARD">IDENTITYCARD</label> <asp:TextBox ID="txt_IDENTITYCARD" runat="server" Text='<%# Eval("IDENTITYCARD") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText="MOBILE"><ItemTemplate><label for="txt_MOBILE">MOBILE</label> <asp:TextBox ID="txt_MOBILE" runat="server" Text='<%# Eval("MOBILE") %>' /></ItemTemplate></asp:TemplateField>
                <asp:TemplateField HeaderText=""><ItemTemplate><asp:LinkButton ID="link_save" runat="server" CommandName="saveInfo" CommandArgument='<%# Eval("CTN_ID") %>' Text="保存" /></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
        <cc1:AspNetPager ID="AspNetPager1" runat="server" OnPageChanged="AspNetPager1_PageChanged" />
        <input type="hidden" id="hid_comanyid" runat="server" />
    </form>
</body>
</html>
