<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_libbudget" Title="Library Budget" EnableEventValidation="false" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<%-- Hidden by the stylesheet, not inline: Mono does not replace an inline display restored from view state. --%>
<style type="text/css">#ctl00_CapPlaceHolder_divNew, #ctl00_CapPlaceHolder_trArea, #ctl00_CapPlaceHolder_trCoverage { display: none; }</style>
<fieldset>
<legend class="LegendLibrary">Library Budget</legend>
<asp:UpdatePanel ID="updNew" runat="server">
<ContentTemplate>
    <asp:Button ID="btnNew" runat="server" CssClass="buttonStyle" Text="New" OnClick="btnNew_Click" />
    <div id="divNew" runat="server">
    <table cellpadding="2" cellspacing="2">
    <tr><td class="subMainHead">Date</td><td><input type="text" id="txtDate" runat="server" class="datePicker" maxlength="10" /></td></tr>
    <tr><td class="subMainHead">Amount</td><td><asp:TextBox ID="txtAmount" runat="server" MaxLength="12" /></td></tr>
    <tr><td class="subMainHead">Area</td><td><asp:DropDownList ID="ddlArea" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlArea_SelectedIndexChanged" /></td></tr>
    <tr id="trArea" runat="server"><td class="subMainHead">Department Type</td><td>
        <asp:RadioButton ID="radDept" runat="server" GroupName="DeptType" Text="Department Library" Checked="true" />
        <asp:RadioButton ID="radMain" runat="server" GroupName="DeptType" Text="Main Library" /></td></tr>
    <tr id="trCoverage" runat="server"><td class="subMainHead">Coverage</td><td>
        <asp:RadioButton ID="radInd" runat="server" GroupName="Coverage" Text="Indian" Checked="true" />
        <asp:RadioButton ID="radFor" runat="server" GroupName="Coverage" Text="Foreign" /></td></tr>
    <tr><td class="subMainHead">Remarks</td><td><asp:TextBox ID="txtRemarks" runat="server" MaxLength="200" Columns="40" /></td></tr>
    <tr><td></td><td><asp:Button ID="btnSave" runat="server" CssClass="buttonStyle" Text="Save" OnClick="btnSave_Click" OnClientClick="return _checkBudget();" />
        <asp:Button ID="btnCancel" runat="server" CssClass="buttonStyle" Text="Cancel" OnClick="btnCancel_Click" /></td></tr>
    </table>
    </div>
</ContentTemplate>
</asp:UpdatePanel>
</fieldset>
<br />
<asp:UpdatePanel ID="updSearch" runat="server" UpdateMode="Conditional">
<ContentTemplate>
    <span class="subMainHead">From</span> <input type="text" id="txtFrom" runat="server" class="datePicker" maxlength="10" />
    <span class="subMainHead">To</span> <input type="text" id="txtTo" runat="server" class="datePicker" maxlength="10" />
    <asp:Button ID="btnSearch" runat="server" CssClass="buttonStyle" Text="Search" OnClick="btnSearch_Click" />
    <br /><br />
    <asp:GridView ID="gvResult" runat="server" AutoGenerateColumns="false" DataKeyNames="SerialNo" OnRowCommand="gvResult_RowCommand"
        CssClass="popupTable" HeaderStyle-CssClass="gvHeaderStyle" EmptyDataText="No budget entries between these dates">
        <Columns>
            <asp:ButtonField CommandName="E" Text="Edit" />
            <asp:BoundField DataField="BudgetDate" HeaderText="Date" />
            <asp:BoundField DataField="Amount" HeaderText="Amount" ItemStyle-HorizontalAlign="Right" />
            <asp:TemplateField HeaderText="Area">
                <ItemTemplate><%# Eval("AreaName") %><asp:Label ID="lblDept" runat="server" Text='<%# Eval("AreaId") %>' Style="display:none" /><asp:Label ID="lblDeptType" runat="server" Text='<%# Eval("DeptType") %>' Style="display:none" /><%# Eval("DeptType").ToString() == "M" ? " (Main Library)" : "" %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Coverage">
                <ItemTemplate><asp:Label ID="lblCoverage" runat="server" Text='<%# Eval("Coverage") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Remarks" HeaderText="Remarks" />
            <asp:ButtonField CommandName="D" Text="Delete" />
        </Columns>
    </asp:GridView>
</ContentTemplate>
</asp:UpdatePanel>
<script type="text/javascript">
function _checkBudget() {
    var date = $.trim($('#ctl00_CapPlaceHolder_txtDate').val()), amount = $.trim($('#ctl00_CapPlaceHolder_txtAmount').val());
    var msg = '';
    if (!/^\d{1,2}\/\d{1,2}\/\d{4}$/.test(date)) msg = 'Enter the date as dd/mm/yyyy';
    else if (!/^\d+(\.\d{1,2})?$/.test(amount)) msg = 'Enter the amount';
    else if ($('#ctl00_CapPlaceHolder_ddlArea')[0].selectedIndex < 1) msg = 'Select the area';
    if (msg != '') { alert(msg); return false; }
    return true;
}
</script>
</asp:Content>
