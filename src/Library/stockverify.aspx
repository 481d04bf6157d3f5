<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_stockverify" Title="Stock Verification" %>

<script runat="server">
    // The upload VerifyLibraryStock expects: the sheet saved as TempPhotos/SV_<SessionID><ext>, then the method is called.
    protected void btnVerify_Click(object sender, EventArgs e)
    {
        lblMessage.Text = "";
        if (!fuSheet.HasFile)
        {
            lblMessage.Text = "Choose the Excel file of accession nos";
            return;
        }
        string ext = System.IO.Path.GetExtension(fuSheet.FileName);
        fuSheet.SaveAs(Server.MapPath("~/TempPhotos/SV_" + Session.SessionID + ext));
        ClientScript.RegisterStartupScript(GetType(), "verify", "_verify('" + HttpUtility.JavaScriptStringEncode(ext) + "', '" + HttpUtility.JavaScriptStringEncode(txtSheet.Text.Trim()) + "');", true);
    }
</script>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
 <fieldset style="width:560px;margin:0 auto">
 <legend class="LegendLibrary">Stock Verification</legend>
 Excel sheet (.xls) with a column <b>AccNo</b>: <asp:FileUpload ID="fuSheet" runat="server" /><br />
 Sheet name <asp:TextBox ID="txtSheet" runat="server" Text="Sheet1" Width="100px"></asp:TextBox>
 <asp:Button ID="btnVerify" runat="server" CssClass="buttonStyle" Text="Verify" OnClick="btnVerify_Click" />
 <asp:Label ID="lblMessage" runat="server" CssClass="subMainHead"></asp:Label>
 </fieldset>
 <br />
 <div id="divReport"></div>
 <script type="text/javascript">
 var _divreport = document.getElementById('divReport');
 function _onBodyLoad() { }
 function _verify(ext, sheet) {
     _divreport.innerHTML = 'Verifying...';
     Library_stockverify.VerifyLibraryStock(ext, sheet, function (res) { _divreport.innerHTML = res.error || res.value; ResizeIFrame(); });
 }
 </script>
</asp:Content>
