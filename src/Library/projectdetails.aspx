<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_projectdetails" Title="Student Projects" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset>
<legend class="LegendLibrary" id="lgdForm">New Project</legend>
<table cellpadding="2" cellspacing="2" width="90%">
<tr valign="top"><td class="subMainHead" style="width:15%">Year</td><td style="width:35%"><asp:DropDownList ID="ddlYear" runat="server" /></td>
    <td class="subMainHead" style="width:15%">Course</td><td><asp:DropDownList ID="ddlCourse" runat="server" /></td></tr>
<tr valign="top"><td class="subMainHead">Branch</td><td id="tdBranch"></td>
    <td class="subMainHead">Guide</td><td id="tdGuide"></td></tr>
<tr><td class="subMainHead">Title</td><td colspan="3"><input type="text" id="txtTitle" maxlength="200" style="width:90%" /></td></tr>
<tr><td class="subMainHead">Team Size</td><td><input type="text" id="txtTeamSize" maxlength="2" size="4" /></td>
    <td class="subMainHead">Place of Project</td><td><input type="text" id="txtPlace" maxlength="100" size="30" /></td></tr>
<tr><td class="subMainHead">Student Names</td><td colspan="3"><textarea id="txtStudents" rows="2" style="width:90%"></textarea></td></tr>
<tr><td></td><td colspan="3"><input type="button" id="btnSave" class="buttonStyle" value="Save" disabled="disabled" onclick="_onSaveClick()" />
    <input type="button" class="buttonStyle" value="Clear" onclick="_clearForm()" /></td></tr>
</table>
</fieldset>
<br />
<div id="divProjects"></div>
<script type="text/javascript">
var _slNo = 0, _editBranch = '', _editGuide = '';
function _course() { return $('#ctl00_CapPlaceHolder_ddlCourse'); }
function getAllDetails() {
    Library_projectdetails.getProjDetails(true, true, function (res) { $('#divProjects').html(res.error || res.value); });
    OnCrseChange();
}
function OnCrseChange() {
    $('#tdGuide').html(''); enableSave('');
    Library_projectdetails.getBranches(parseInt(_course().val(), 10), function (res) {
        $('#tdBranch').html(res.error || res.value);
        if ($('#ddlBranch').length == 0) { OnbranchChange(0); return; }
        if (_editBranch != '') {
            $('#ddlBranch option').filter(function () { return $(this).text() == _editBranch; }).prop('selected', true);
            _editBranch = '';
            OnbranchChange($('#ddlBranch').val());
        }
    });
}
function OnbranchChange(value) {
    enableSave('');
    Library_projectdetails.getGuides(parseInt(value, 10), function (res) {
        $('#tdGuide').html(res.error || res.value);
        if (_editGuide != '') {
            $('#ddlGuide option').filter(function () { return $(this).text() == _editGuide; }).prop('selected', true);
            _editGuide = '';
            enableSave($('#ddlGuide').val());
        }
    });
}
function enableSave(value) { $('#btnSave').prop('disabled', !value); }
function _clearForm() {
    _slNo = 0;
    $('#txtTitle,#txtTeamSize,#txtPlace,#txtStudents').val('');
    $('#lgdForm').text('New Project'); $('#btnSave').val('Save');
    $('#ddlGuide').val(null); enableSave('');
}
function OnEditClick(slno) {
    Library_projectdetails.getProjDetBySNO(slno, function (res) {
        if (res.error) { alert(res.error); return; }
        var v = res.value.split('*');
        _slNo = slno;
        $('#txtTeamSize').val(v[0]); $('#txtStudents').val(v[2]); $('#ctl00_CapPlaceHolder_ddlYear').val(v[4]);
        $('#txtTitle').val(v[5]); $('#txtPlace').val(v[7]);
        _editGuide = v[1]; _editBranch = v[3];
        _course().val(v[6]);
        $('#lgdForm').text('Edit Project'); $('#btnSave').val('Update');
        OnCrseChange();
    });
}
function OnDelClick(slno) {
    if (!confirm('Delete this project?')) return;
    Library_projectdetails.DelProject(slno, function (res) {
        var msg = res.error || res.value;
        if (msg != '') { alert(msg); return; }
        if (slno == _slNo) _clearForm();
        getAllDetails();
    });
}
function _onSaveClick() {
    var title = $.trim($('#txtTitle').val()), size = $.trim($('#txtTeamSize').val()), guide = $('#ddlGuide option:selected');
    if (title == '') { alert('Enter the title of the project'); return; }
    if (!/^\d+$/.test(size) || size == 0) { alert('Enter the team size'); return; }
    if (guide.length == 0) { alert('Select the guide'); return; }
    Library_projectdetails.insertUpdtProject(_slNo, parseInt(size, 10), parseInt(_course().val(), 10), parseInt($('#ddlBranch').val() || '0', 10),
        parseInt($('#ctl00_CapPlaceHolder_ddlYear').val(), 10), title, guide.val() + '-' + guide.text(), $.trim($('#txtStudents').val()),
        $.trim($('#txtPlace').val()), function (res) {
            var msg = res.error || res.value;
            if (msg != '') { alert(msg); return; }
            _clearForm(); getAllDetails();
        });
}
</script>
</asp:Content>
