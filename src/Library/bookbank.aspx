<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_bookbank" Title="Book Bank" %>
<%@ Register Src="~/UserControls/courseBranchSemester.ascx" TagName="coursebranchsemester" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset>
<legend class="LegendLibrary">Book Bank Members</legend>
<uc1:coursebranchsemester ID="CourseBranchSemester1" runat="server" />
<input type="button" class="buttonStyle" value="Show" onclick="_onShowClick()" />
</fieldset>
<br />
<div id="divStudents"></div>
<script type="text/javascript">
function _onBodyLoad() { _clearData(); }
function _clearData() { $('#divStudents').html(''); }
function _onShowClick() {
    var v = CBS_Values();
    if (v.semesterId == 0) { alert('Select the course and semester'); return; }
    Library_bookbank.ShowStudents(v.branchId, v.semesterId, v.sectionId, function (res) { $('#divStudents').html(res.error || res.value); });
}
function OnClickHeaderCheckBox(tblId, col, chk) {
    $('#' + tblId + ' tr:gt(0)').each(function () { $(this.cells[col]).find('input:checkbox').prop('checked', chk.checked); });
}
function OnClickRowCheckBox(tblId, col) {
    var boxes = $('#' + tblId + ' tr:gt(0) input:checkbox');
    $('#chkHead').prop('checked', boxes.length > 0 && boxes.filter(':checked').length == boxes.length);
}
function _onSaveClick() {
    var v = CBS_Values(), ids = [];
    $('#tblStudents tr:gt(0)').each(function () {
        if ($(this.cells[1]).find('input:checkbox').prop('checked')) ids.push(this.cells[2].title);
    });
    Library_bookbank.SaveBookbankStudents(v.branchId, v.semesterId, v.sectionId, ids.join(','), ids.length == 0, function (res) {
        var msg = res.error || res.value;
        if (msg != '') { alert(msg); return; }
        alert('Book Bank members saved');
        _onShowClick();
    });
}
</script>
</asp:Content>
