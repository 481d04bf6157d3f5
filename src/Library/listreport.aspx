<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_listreport" Title="Lists" %>
<%@ Register Src="~/UserControls/courseBranchSemester.ascx" TagName="coursebranchsemester" TagPrefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<span id="spnType" runat="server" style="display:none"></span>
<fieldset style="width:800px">
<legend class="LegendLibrary" id="lgTitle">Lists</legend>
<div class="f S"><uc1:coursebranchsemester ID="CourseBranchSemester1" runat="server" /></div>
<table cellpadding="2" cellspacing="2">
<tr class="f E T"><td class="subMainHead">Department</td><td><asp:DropDownList ID="ddlDept" runat="server" /></td></tr>
<tr class="f E T"><td class="subMainHead">Staff type</td><td><select id="ddlStaffType" onchange="_fillDesignations()"><option value="A">All</option><option value="T">Teaching</option><option value="N">Non-teaching</option></select></td></tr>
<tr class="f E T"><td class="subMainHead">Designation</td><td><span id="spnDesig"></span></td></tr>
<tr class="f P"><td class="subMainHead">Batch</td><td><asp:DropDownList ID="ddlBatch" runat="server" /></td></tr>
<tr class="f P"><td class="subMainHead">Course</td><td><asp:DropDownList ID="ddlCourse" runat="server" /></td></tr>
<tr class="f P"><td class="subMainHead">Branch</td><td><span id="spnBranch"></span></td></tr>
<tr><td></td><td><input type="button" class="buttonStyle" value="Show" onclick="_onShowClick(0)" />
  <span class="f E T"><input type="button" class="buttonStyle" value="All departments" onclick="_onShowClick(1)" />
  <input type="button" class="buttonStyle" value="All columns" onclick="_onShowClick(2)" /></span></td></tr>
</table>
</fieldset>
<div id="divReport"></div>
<script type="text/javascript">
var _type = '';
function _onBodyLoad() {
    _type = $('#ctl00_CapPlaceHolder_spnType').text();
    $('.f').hide();
    $('.f.' + _type).show();
    $('#lgTitle').text({ S: 'Students list', E: 'Staff list with bank details', T: 'Staff list', P: 'Previous students' }[_type] || 'Lists');
    if (_type == 'E' || _type == 'T') _fillDesignations();
}
function _onCancelClick() { $('#divReport').html(''); }
function _show(res) { $('#divReport').html(res.error ? '<span class="style24">' + res.error + '</span>' : res.value); }
function _sel(s) { s = $(s)[0]; return { id: s ? parseInt(s.value, 10) || 0 : 0, name: s && s.selectedIndex > 0 ? s.options[s.selectedIndex].text : '' }; }
function _fillDesignations() {
    _onCancelClick();
    Library_listreport.FillDesignations($('#ddlStaffType').val(), function (res) { $('#spnDesig').html(res.value || ''); });
}
function _fillBranches(sel) {
    _onCancelClick();
    Library_listreport.FillBranches(parseInt(sel.value, 10) || 0, function (res) { $('#spnBranch').html(res.value || ''); });
}
function _onShowClick(mode) {
    var L = Library_listreport;
    if (_type == 'S') {
        var v = CBS_Values();
        if (v.semesterId == 0) { alert('Select the course and semester'); return; }
        L.ShowStudentsList(v.branchId, v.semesterId, v.course, v.branch, v.semester, v.sectionId, _show);
    }
    else if (_type == 'E' || _type == 'T') {
        var d = _sel('#ctl00_CapPlaceHolder_ddlDept'), g = _sel('#ddlDesig'), st = $('#ddlStaffType').val(), ids = [], names = [];
        $('#ctl00_CapPlaceHolder_ddlDept option').each(function () { if (this.value != '0') { ids.push(parseInt(this.value, 10)); names.push($(this).text()); } });
        if (mode == 0) L.ShowStaffList(d.id, d.name, _type, g.id, st, g.name, _show);
        else if (mode == 1) L.ShowAllDepartmentsStaffList_Old(0, ids, names, _type, g.id, st, g.name, _show);
        else L.ShowAllDepartmentsStaffList(d.id, ids, names, _type, g.id, st, g.name, _show);
    }
    else if (_type == 'P') {
        var b = _sel('#ctl00_CapPlaceHolder_ddlBatch'), c = _sel('#ctl00_CapPlaceHolder_ddlCourse'), br = _sel('#ddlBranch1');
        if (b.id == 0 || c.id == 0) { alert('Select the batch and course'); return; }
        L.ShowPreviousStudents(b.id, br.id, br.name, c.id, c.name, _show);
    }
}
</script>
</asp:Content>
