<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_libdaytransactions" Title="Day Transactions" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
 <fieldset style="width:420px;margin:0 auto">
 <legend class="LegendLibrary">Library Transactions of a Day</legend>
 Date : <input type="text" id="txtTransDate" class="datePicker installationBookStyle" title="dd/mm/yyyy"/>
 <input type="button" value="Show" class="buttonStyle" onclick="_onShowClick()"/>
 </fieldset>
 <br/><div id="divreport"></div>
 <script type="text/javascript">
 var _divreport = document.getElementById('divreport');
 function _onShowClick() {
     var transDate = $.trim($('#txtTransDate').val());
     if (transDate == '') { alert('Select the date'); return; }
     Library_libdaytransactions.ShowLibTransactions(transDate, function (res) {
         var v = res.error || res.value;
         _divreport.innerHTML = v == '' ? '<center><span class="subMainHead">Enter the date as dd/mm/yyyy</span></center>' : v;
         ResizeIFrame();
     });
 }
 </script>
</asp:Content>
