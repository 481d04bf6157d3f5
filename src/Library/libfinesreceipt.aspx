<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_libfinesreceipt" Title="Fines Receipt" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
 <fieldset style="width:520px;margin:0 auto">
 <legend class="LegendLibrary">Library Fines Receipt</legend>
 Roll No : <input type="text" id="txtRollNo" class="installationBookStyle" onkeydown="if(event.keyCode==13){_onShowClick();return false;}"/>
 Date : <input type="text" id="txtPaidDate" class="datePicker installationBookStyle" title="dd/mm/yyyy"/>
 <input type="button" value="Show" class="buttonStyle" onclick="_onShowClick()"/>
 </fieldset>
 <br/><center><div id="divFines"></div></center>
 <div id="divReceipt"></div>
 <script type="text/javascript">
 $(function () {
     var d = new Date();
     $('#txtPaidDate').val(('0' + d.getDate()).slice(-2) + '/' + ('0' + (d.getMonth() + 1)).slice(-2) + '/' + d.getFullYear());
     $('#txtRollNo').focus();
 });
 function _onShowClick() {
     var rollNo = $.trim($('#txtRollNo').val());
     if (rollNo == '') { alert('Enter the roll no'); return; }
     $('#divReceipt').html('');
     Library_libfinesreceipt.ShowLibraryFines(rollNo, function (res) {
         $('#divFines').html(res.error || res.value);
         if ($('#tblFines').length) onFineKeyUp();
     });
 }
 function onFineKeyUp(box) {
     var total = 0;
     $('#tblFines input[onkeyup]').each(function () {
         var fine = parseFloat(this.value) || 0;
         $(this).closest('tr').find('td[name=fine]').text(fine);
         total += fine;
     });
     $('#tdtotalamount').text(total);
     $('#txtAmount').val(total.toFixed(2));
 }
 function _onReceiptClick() {
     var hdn = [], fines = [], bad = false;
     $('#tblFines input[onkeyup]').each(function () {
         var v = $.trim(this.value);
         if (v != '' && !/^\d+$/.test(v)) bad = true;
         fines.push(v);
         hdn.push($(this).closest('tr').find('input[type=hidden]').val());
     });
     var amount = $.trim($('#txtAmount').val()).replace(/,/g, '');
     var paidDate = $.trim($('#txtPaidDate').val());
     if (bad) { alert('Enter each fine in whole rupees'); return; }
     if (amount == '' || isNaN(amount)) { alert('Enter the paying amount'); return; }
     if (paidDate == '') { alert('Enter the date of payment'); return; }
     var name = $('#tblStudent tr:eq(2) td:eq(2)').text();
     Library_libfinesreceipt.SaveFineReceipt(parseInt($('#hdnstudentid').val()), amount, paidDate, $.trim($('#txtRollNo').val()),
         name, $('#txtRemarks').val(), hdn, fines, function (res) {
             var v = res.error || res.value;
             if (v == 'SE') { alert('Your session has expired; sign in again'); return; }
             if (v.indexOf('tblReport') < 0) { alert(v); return; }
             $('#divFines').html('');
             $('#divReceipt').html(v + '<center><br/><input type="button" value="Print" class="buttonStyle" onclick="window.print()"/></center>');
         });
 }
 function _onCancelClick() { $('#divFines').html(''); $('#txtRollNo').val('').focus(); }
 </script>
</asp:Content>
