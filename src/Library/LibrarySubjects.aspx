<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="LibrarySubjects" Title="Library subjects" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset style="width:600px"><legend class="LegendLibrary">Library subjects</legend>
<div id="divForm" style="display:none">
  <input type="hidden" id="hdnSubjectId" value="0"/>
  Subject <input type="text" id="txtSubject" size="30"/> Call No <input type="text" id="txtCallNo" size="10"/>
  <input type="button" value="Save" class="buttonStyle" onclick="_save()"/>
  <input type="button" value="Cancel" class="buttonStyle" onclick="$('#divForm').hide()"/>
</div>
<div id="divSubjects"></div>
</fieldset>
<script type="text/javascript">
function _onBodyLoad() {
    LibrarySubjects.getLibSubjects(true, true, true, function (res) { $('#divSubjects').html(res.error || res.value); });
}
function showControls() { $('#hdnSubjectId').val('0'); $('#txtSubject,#txtCallNo').val(''); $('#divForm').show(); $('#txtSubject').focus(); }
function OnEditClick(div) {
    var cells = $(div).closest('tr').children('td');
    $('#hdnSubjectId').val(cells.eq(0).text()); $('#txtSubject').val(cells.eq(1).text()); $('#txtCallNo').val(cells.eq(2).text());
    $('#divForm').show();
}
function _done(res) {
    var msg = res.error || res.value;
    if (msg != '') { alert(msg); return; }
    $('#divForm').hide();
    _onBodyLoad();
}
function _save() {
    LibrarySubjects.InsertUpdateSubject(parseInt($('#hdnSubjectId').val()), $.trim($('#txtSubject').val()), $.trim($('#txtCallNo').val()), _done);
}
function OnDelClick(id) { if (confirm('Delete the subject?')) LibrarySubjects.delSubject(id, _done); }
</script>
</asp:Content>
