<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_BarcodeGeneration" Title="Barcode Labels" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
 <fieldset style="width:560px;margin:0 auto">
 <legend class="LegendLibrary">Barcode Labels (A4 sheet, 5 labels a row)</legend>
 <div id="divCodes" runat="server">
  <span class="subMainHead">Range of accession nos</span><br />
  Prefix <asp:TextBox ID="txtPrefix" runat="server" Width="50px" MaxLength="8"></asp:TextBox>
  From <asp:TextBox ID="txtFromNo" runat="server" Width="70px" MaxLength="9"></asp:TextBox><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txtFromNo" Enabled="false" ErrorMessage="*"></asp:RequiredFieldValidator>
  To <asp:TextBox ID="txtToNo" runat="server" Width="70px" MaxLength="9"></asp:TextBox><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtToNo" Enabled="false" ErrorMessage="*"></asp:RequiredFieldValidator>
 </div>
 <div id="divBarCodes" runat="server">
  <span class="subMainHead">or a list of accession nos</span> (commas, spaces or lines)<br />
  <asp:TextBox ID="txtAccnos" runat="server" TextMode="MultiLine" Rows="3" Columns="60"></asp:TextBox><asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txtAccnos" Enabled="false" ErrorMessage="*"></asp:RequiredFieldValidator>
 </div>
 <p>
  Labels of each <asp:TextBox ID="txtNoOfLabels" runat="server" Width="40px" MaxLength="3" Text="1"></asp:TextBox><asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="txtNoOfLabels" ErrorMessage="Enter the number of labels"></asp:RequiredFieldValidator>
  &nbsp; Start at row <asp:DropDownList ID="drpRow" runat="server">
   <asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem>
   <asp:ListItem>5</asp:ListItem><asp:ListItem>6</asp:ListItem><asp:ListItem>7</asp:ListItem><asp:ListItem>8</asp:ListItem>
   <asp:ListItem>9</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem>
  </asp:DropDownList>
  column <asp:DropDownList ID="drpColumn" runat="server">
   <asp:ListItem>1</asp:ListItem><asp:ListItem>2</asp:ListItem><asp:ListItem>3</asp:ListItem><asp:ListItem>4</asp:ListItem><asp:ListItem>5</asp:ListItem>
  </asp:DropDownList>
 </p>
 <asp:Button ID="Button2" runat="server" CssClass="buttonStyle" Text="Generate PDF" OnClick="Button2_Click" OnClientClick="if (!_checkLabels()) return false;" />
 </fieldset>
 <script type="text/javascript">
 function _checkLabels() {
     var v = function (id) { return $.trim($('#ctl00_CapPlaceHolder_' + id).val()); };
     var range = /^\d+$/.test(v('txtFromNo')) && /^\d+$/.test(v('txtToNo'));
     if (!range && v('txtAccnos') == '') { alert('Enter the From and To accession nos, or a list of accession nos'); return false; }
     if (v('txtNoOfLabels') != '' && !/^\d+$/.test(v('txtNoOfLabels'))) { alert('Enter the number of labels as a number'); return false; }
     return true;
 }
 </script>
</asp:Content>
