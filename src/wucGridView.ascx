<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="wucGridView.ascx.cs" Inherits="CalbeRo.wucGridView" %>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" OnPageIndexChanging="GridView1_PageIndexChanging" OnRowDataBound="GridView1_RowDataBound" OnSorting="GridView1_Sorting" AllowPaging="true" AllowSorting="true">
    <Columns>
        <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkSelected" runat="server" /></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
