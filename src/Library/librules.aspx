<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_librules" Title="Library Rules" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
 <fieldset style="width:700px;margin:0 auto">
 <legend class="LegendLibrary">Book Tickets</legend>
 <label><input type="radio" name="rbBy" value="C" checked="checked" onclick="_onByClick()"/>Course</label>
 <label><input type="radio" name="rbBy" value="D" onclick="_onByClick()"/>Designation</label>
 <input type="hidden" id="hdnSerialNo" value="0"/>
 <table cellpadding="3">
 <tr><td align="right">Course / Designation</td><td>:</td><td><asp:DropDownList ID="ddlCourse" runat="server"></asp:DropDownList>
     <asp:DropDownList ID="ddlDesig" runat="server" style="display:none"></asp:DropDownList></td></tr>
 <tr><td align="right">General tickets</td><td>:</td><td><input type="text" id="txtIssue" size="4"/></td></tr>
 <tr><td align="right">Reference tickets</td><td>:</td><td><input type="text" id="txtRef" size="4"/></td></tr>
 <tr class="byCourse"><td align="right">Book bank tickets</td><td>:</td><td><input type="text" id="txtBookbank" size="4"/></td></tr>
 <tr class="byCourse"><td align="right">Social welfare tickets</td><td>:</td><td><input type="text" id="txtSW" size="4"/></td></tr>
 <tr><td colspan="2"></td><td><input type="button" id="btnSave" value="Save" class="buttonStyle" onclick="_onSaveClick()"/>
     <input type="button" value="Cancel" class="buttonStyle" onclick="_clearRule()"/></td></tr>
 </table>
 <div id="divTickets"></div>
 </fieldset>
 <br/>
 <fieldset style="width:700px;margin:0 auto">
 <legend class="LegendLibrary">Fines and Lending</legend>
 <center><div id="divFines"></div></center>
 </fieldset>
 <br/>
 <fieldset style="width:700px;margin:0 auto">
 <legend class="LegendLibrary">Extra Books for a Student</legend>
 Roll No : <input type="text" id="txtEBRollNo" class="installationBookStyle"/>
 <input type="button" value="Show" class="buttonStyle" onclick="_onEBShowClick()"/>
 <div id="divExtra"></div>
 </fieldset>
 <script type="text/javascript">
 var _course = '#ctl00_CapPlaceHolder_ddlCourse', _desig = '#ctl00_CapPlaceHolder_ddlDesig';
 function _by() { return $('input[name=rbBy]:checked').val(); }
 function _onBodyLoad() { _showTickets(); _showFines(); }
 function _showTickets() {
     Library_librules.ShowLibraryTickets(_by(), true, true, function (res) { $('#divTickets').html(res.error || res.value); });
 }
 function _showFines() {
     Library_librules.GetLibraryFines(true, function (res) { $('#divFines').html(res.error || res.value); });
 }
 function _onByClick() {
     var c = _by() == 'C';
     $(_course).toggle(c); $(_desig).toggle(!c); $('tr.byCourse').toggle(c);
     _clearRule(); _showTickets();
 }
 function _clearRule() {
     $('#hdnSerialNo').val('0'); $('#btnSave').val('Save');
     $(_course + ',' + _desig).val('0').prop('disabled', false);
     $('#txtIssue,#txtRef,#txtBookbank,#txtSW').val('');
 }
 function _num(id) { var v = $.trim($(id).val()); return v == '' ? 0 : /^\d+$/.test(v) ? parseInt(v) : -1; }
 function _onSaveClick() {
     var c = _by() == 'C', id = parseInt($(c ? _course : _desig).val());
     if (id == 0) { alert('Select the ' + (c ? 'course' : 'designation')); return; }
     var issue = _num('#txtIssue'), ref = _num('#txtRef'), bb = c ? _num('#txtBookbank') : 0, sw = c ? _num('#txtSW') : 0;
     if (issue < 0 || ref < 0 || bb < 0 || sw < 0) { alert('Enter the tickets as whole numbers'); return; }
     Library_librules.SaveLibraryRules(parseInt($('#hdnSerialNo').val()), c ? id : 0, c ? 0 : id, issue, ref, bb, sw, function (res) {
         var v = res.error || res.value;
         if (v != '') { alert(v); return; }
         _clearRule(); _showTickets();
     });
 }
 function _onEditClick(rowIndex, serialNo) {
     var cells = $('#tblTickets tr').eq(rowIndex).children('td'), c = _by() == 'C', name = cells.eq(0).text();
     var ddl = $(c ? _course : _desig);
     ddl.val(ddl.find('option').filter(function () { return $(this).text() == name; }).val());
     $('#txtIssue').val(cells.eq(1).text());
     $('#txtBookbank').val(c ? cells.eq(2).text() : '');
     $('#txtSW').val(c ? cells.eq(3).text() : '');
     $('#txtRef').val(cells.eq(c ? 4 : 2).text());
     $('#hdnSerialNo').val(serialNo); $('#btnSave').val('Update');
 }
 function _onDeleteClick(serialNo) {
     if (!confirm('Delete these tickets?')) return;
     Library_librules.DeleteLibraryRule(serialNo, function (res) {
         var v = res.error || res.value;
         if (v != '') alert(v);
         _clearRule(); _showTickets();
     });
 }
 function OnFinesEditClick(btn) {
     var rows = $('#tblFines tr').slice(1, 15);
     if (btn.value == 'Edit') {
         rows.each(function () { var td = $(this).children('td').eq(2); td.html('<input type="text" size="5" value="' + $.trim(td.text()) + '"/>'); });
         btn.value = 'Update'; $('#fineCanc').show();
         return;
     }
     var vals = '', bad = false;
     rows.each(function () { var v = $.trim($(this).find('input').val()); if (!/^\d+$/.test(v)) bad = true; vals += v + ','; });
     if (bad) { alert('Enter every value as a whole number'); return; }
     Library_librules.UpdateFines(vals, $('#chksundays').is(':checked'), function (res) {
         var v = res.error || res.value;
         if (v != '') { alert(v); return; }
         _showFines();
     });
 }
 function OnFinesCancelClick() { _showFines(); }
 function _onEBShowClick() {
     var rollNo = $.trim($('#txtEBRollNo').val());
     if (rollNo == '') { alert('Enter the roll no'); return; }
     Library_librules.ShowStudentDetails(rollNo, function (res) { $('#divExtra').html(res.error || res.value); });
 }
 function _onEBSaveClick() {
     var box = $('#txtNoOfBooks'), n = $.trim(box.val());
     if (!/^\d+$/.test(n)) { alert('Enter the number of extra books'); return; }
     Library_librules.SaveExtraBooks(parseInt(box.attr('title')), parseInt(n), $('#btnEBSave').val() == 'Save' ? 'S' : 'U', function (res) {
         var v = res.error || res.value;
         if (v != '') { alert(v); return; }
         _onEBShowClick();
     });
 }
 function _onEBCancelClick() { $('#divExtra').html(''); $('#txtEBRollNo').val('').focus(); }
 </script>
</asp:Content>
