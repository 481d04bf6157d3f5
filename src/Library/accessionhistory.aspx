<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_accessionhistory" Title="Accession History" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
 <fieldset style="width:640px;margin:0 auto">
 <legend class="LegendLibrary">Accession History</legend>
 <table cellpadding="3">
 <tr><td align="right">Acc.No</td><td>:</td><td><input type="text" id="txtAccNo" class="installationBookStyle"/></td>
     <td><input type="button" value="Show" class="buttonStyle" onclick="_showAccession(1)"/></td></tr>
 <tr><td align="right">Student Roll No</td><td>:</td><td><input type="text" id="txtRollNo" class="installationBookStyle"/></td>
     <td><input type="button" value="Show" class="buttonStyle" onclick="_showStudent()"/></td></tr>
 <tr><td align="right">Staff</td><td>:</td><td><asp:DropDownList ID="ddlDept" runat="server"></asp:DropDownList>
     <span id="spanStaff"><select id="ddlStaff"><option value="0">-Select-</option></select></span></td>
     <td><input type="button" value="Show" class="buttonStyle" onclick="_showStaff()"/></td></tr>
 </table>
 </fieldset>
 <br/><div id="divHistory"></div>
 <script type="text/javascript">
 var _page = 1;
 function _onBodyLoad() { $('#txtAccNo').focus(); }
 function _show(html) { $('#divHistory').html(html); ResizeIFrame(); }
 function _showAccession(page) {
     var accNo = $.trim($('#txtAccNo').val());
     if (accNo == '') { alert('Enter the Acc.No'); return; }
     _page = page;
     Library_accessionhistory.ShowAccessionHistory(accNo, page, function (res) { _show(res.error || res.value); });
 }
 function PageNavigation(how) {
     _showAccession(how == 'P' ? _page - 1 : how == 'N' ? _page + 1 : parseInt($('#ddlPages').val()));
 }
 function _showSearch() { $('#txtAccNo').focus(); }
 function _showStudent() {
     var rollNo = $.trim($('#txtRollNo').val());
     if (rollNo == '') { alert('Enter the roll no'); return; }
     Library_accessionhistory.StudentHistory(rollNo, function (res) {
         _show(res.error || res.value || '<center><span class="subMainHead">Invalid roll number</span></center>');
     });
 }
 function _fillStaff(ddl) {
     Library_accessionhistory.FillStaff(parseInt(ddl.value), function (res) { $('#spanStaff').html(res.error || res.value); });
 }
 function _showStaff() {
     var opt = $('#ddlStaff option:selected');
     if (opt.val() == '0') { alert('Select the department and the staff member'); return; }
     Library_accessionhistory.EmployeeHistory(parseInt(opt.val()), opt.attr('name'), function (res) { _show(res.error || res.value); });
 }
 </script>
</asp:Content>
