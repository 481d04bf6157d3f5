<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_backvolumesreport" Title="Back Volumes Report" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<script type="text/javascript">
function _onRadioClick(x) {
    $('#rdo' + x).prop('checked', true);
    $('#ctl00_CapPlaceHolder_ddlMonth,#ctl00_CapPlaceHolder_ddlYear').prop('disabled', x == 'A');
}
function _onShowClick() {
    var period = '';
    if ($('#rdoM').prop('checked')) {
        period = $('#ctl00_CapPlaceHolder_ddlMonth').val() + '-' + $('#ctl00_CapPlaceHolder_ddlYear').val();
    }
    Library_backvolumesreport.ShowReport(period, function (res) {
        var html = res.error || res.value;
        if (!res.error && html.indexOf("class='cellBorder'") < 0) html = '<span class="style24">No back volumes found</span>';
        $('#divReport').html(html); ResizeIFrame();
    });
}
</script>
<center>
<fieldset>
<legend class="LegendLibrary">Back Volumes</legend>
<table><tr><td>
<input type="radio" name="rdoPeriod" id="rdoA" onclick="_onRadioClick('A')" /><label for="rdoA">All</label>
<input type="radio" name="rdoPeriod" id="rdoM" onclick="_onRadioClick('M')" /><label for="rdoM">Month</label>
<asp:DropDownList ID="ddlMonth" runat="server">
    <asp:ListItem>Jan</asp:ListItem><asp:ListItem>Feb</asp:ListItem><asp:ListItem>Mar</asp:ListItem><asp:ListItem>Apr</asp:ListItem>
    <asp:ListItem>May</asp:ListItem><asp:ListItem>Jun</asp:ListItem><asp:ListItem>Jul</asp:ListItem><asp:ListItem>Aug</asp:ListItem>
    <asp:ListItem>Sep</asp:ListItem><asp:ListItem>Oct</asp:ListItem><asp:ListItem>Nov</asp:ListItem><asp:ListItem>Dec</asp:ListItem>
</asp:DropDownList>&nbsp;
<asp:DropDownList ID="ddlYear" runat="server" />&nbsp;
<input type="button" id="btnSearch" value="Search" class="buttonStyle" onclick="_onShowClick()"/>
</td></tr></table>
</fieldset>
<div id="divReport"></div>
</center>
</asp:Content>
