/*
 * Records a staff member's issued book as lost, in three Ajax steps that each return HTML or a
 * status string. FillEmployee renders the employee's details, a hidden hdEmpId and a table of
 * issued books. Each book link calls the client GetBookDetails with the issue id. The server
 * GetBookDetails then renders that issue's cost, an editable amount, a replacement choice and a
 * hidden "IssueId*AccNo*ReplacementCharges" span. bookReplace passes those values, together with
 * the employee id, to the data layer. Page_Load sets the body onload on every request, postbacks
 * included.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using System.Text;
using Ajax;

public partial class EmployeeBookLost : System.Web.UI.Page
{    
    CAPEmpDAL empdal;
    protected void Page_Load(object sender, EventArgs e)
    {        
        Utility.RegisterTypeForAjax(typeof(EmployeeBookLost));
        HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("MasterBody");
        body.Attributes.Add("onload", "InitializeControls()");
    }
    [Ajax.AjaxMethod()]
    public string FillEmployee(string EmpCode)
    {

        empdal = new CAPEmpDAL();
        StringBuilder stb=new StringBuilder();
        DataSet dset = empdal.GetStaffBookIssues(EmpCode);
        // A DataSet with no tables is treated as an unknown code. Otherwise table 0 holds the
        // employee row and table 1, when present, holds the issues.
        if (dset.Tables.Count > 0)
        {
            // Only the first employee row is rendered.
            DataRow dr = dset.Tables[0].Rows[0];
            stb.Append("<table width='100%' cellpadding='2' cellspacing='2' id='tblStaff' class='innerTable'>");
            stb.Append("<tr align='left'><td style='width:15%'><b>Name</b></td><td style='width:2%'><b>:</b></td><td>" + dr["EmployeeName"].ToString() + "</td></tr>");
            stb.Append("<tr align='left'><td><b>Department</b></td><td style='width:2%'><b>:</b></td><td>" + dr["Department"].ToString() + "</td></tr>");
            stb.Append("<tr align='left'><td><b>Designation</b></td><td style='width:2%'><b>:</b></td><td>" + dr["Designation"].ToString() + "</td></tr>");
            // The employee id is kept in a hidden input so the client can later send it to
            // bookReplace.
            stb.Append("<tr><td colspan='3'></td><input id='hdEmpId' type='hidden' value='" + dr["EmployeeId"].ToString() + "' /></tr>");
            stb.Append("</table>");
            if (dset.Tables.Count > 1)
            {
                int books = dset.Tables[1].Rows.Count;                
                if (books > 0)
                {
                    stb.Append("<table width='100%' cellpadding='2' cellspacing='2' id='tblIssues' class='innerTable'>");
                    stb.Append("<tr align='left' class='gvHeaderStyle'><td style='display:none'>Id</td><td style='width:25%'>Acc.No</td><td style='width:25%'>Call No</td><td>Title</td></tr>");
                    for (int i = 0; i < books; i++)
                    {
                        dr = dset.Tables[1].Rows[i];
                        // Title holds '~'-separated parts. The first part is shown under Title and
                        // the second under Call No, and a value without '~' gets an empty Call No.
                        // For example, "Physics~530 HAL" shows Title "Physics" and Call No "530
                        // HAL".
                        string[] tit = dr["Title"].ToString().Split('~');
                        // The link passes the issue id and the clicked anchor element to the
                        // client-side GetBookDetails function.
                        stb.Append("<tr align='left'><td style='display:none'>"+dr["IssueId"].ToString()+"</td><td><a href='#' class='spanLink' onclick='GetBookDetails(" + dr["IssueId"].ToString() + ",this)'>" + dr["AccNo"].ToString() + "</a></td>");
                        stb.Append("<td>"+(tit.Length>1 ? tit[1] : "")+"</td><td>"+tit[0]+"</td></tr>");
                    }
                    stb.Append("</table>");
                }
                else
                {
                    stb.Append("<br/><span class='style24'>No books are issue to this Employee</span>");
                }
            }
            
        }
        else
        {            
            stb.Append("<span class='style24'>Invalid Employee Code</span>");            
        }
        return stb.ToString();
    }

    [Ajax.AjaxMethod()]
    public string GetBookDetails(int IssueId,string AccNo)
    {
        StringBuilder stb=new StringBuilder();
        empdal = new CAPEmpDAL();
        // The accession number and the issue id together select the row, and only the first
        // returned row is rendered.
        DataTable dt=empdal.GetIssueBookDetails(AccNo,IssueId);
        stb.Append("<table widtth='100%' cellpadding='2' cellspacing='2' id='tblReturn' class='innerTable'>");
        DataRow dr=dt.Rows[0];
        stb.Append("<tr align='left'><td style='width:25%'><b>Call No</b></td><td style='width:2%'><b>:</b></td><td>" + dr["CallNo"].ToString() + "</td></tr>");        
        stb.Append("<tr align='left'><td><b>Title</b></td><td><b>:</b></td><td>" + dr["Title"].ToString() + "</td></tr>");        
        stb.Append("<tr align='left'><td><b>Author</b></td><td ><b>:</b></td><td>" + dr["Author"].ToString() + "</td></tr>");       
        stb.Append("<tr align='left'><td><b>Publisher</b></td><td ><b>:</b></td><td>" + dr["Publisher"].ToString() + "</td></tr>");
        stb.Append("<tr align='left'><td><b>Issue Date</b></td><td ><b>:</b></td><td>" + dr["IssueDate"].ToString() + "</td></tr>");
        stb.Append("<tr align='left'><td><b>Due Date</b></td><td ><b>:</b></td><td>" + dr["DueDate"].ToString() + "</td></tr>");
        stb.Append("<tr align='left'><td><b>Cost</b></td><td><b>:</td><td><span id='spnCost'>" + dr["Cost"].ToString() + "</span></td></tr>");        
        // The amount being paid starts as the replacement charges and stays editable. The same
        // value is also copied into the hidden spnRepCost, so the original remains available after
        // the user changes the box.
        stb.Append("<tr><td><b>Being Paid</b></td><td ><b>:</b></td><td><input id='txtReplaceFine' style='width:18%;text-align:right' value='" + dr["ReplacementCharges"].ToString() + "'/>");
        stb.Append("<span id='spnRepCost' style='display:none'>" + dr["ReplacementCharges"].ToString() + "</span></td></tr>");
        stb.Append("<tr><td><b>Replacement</b></td><td style='width:2%'><b>:</b></td><td><input type='radio' name='replacement' id='rad1' checked='true' onclick='OnRadioClick(1)' />Yes &nbsp;&nbsp;<input type='radio' name='replacement' id='rad2' onclick='OnRadioClick(0)' />No </td></tr>");
        stb.Append("<tr><td colspan='4'><input type='button' class='buttonStyle' value='Replace' onclick='OnReplaceClick()' />&nbsp;<input type='button' class='buttonStyle' value='Cancel' onclick='OnCancel2Click()'/></td></tr>");
        // Packs the issue id, accession number and replacement charges into one '*'-separated
        // string for the client to read back. For example, issue 12, AccNo "A105" and charges 250
        // give "12*A105*250".
        stb.Append("<tr><td colspan='4'><span id='spnIssueNaccno' style='display:none'>"+IssueId+"*"+AccNo+"*"+dr["ReplacementCharges"].ToString()+"</span></td></tr>");
        stb.Append("</table>");
        return stb.ToString();
    }

    [Ajax.AjaxMethod()]
    public string bookReplace(int empId,int issueId,string AccNo,bool replaceStat,int replacementCharges,int AmtBeingPaid)
    {
        empdal = new CAPEmpDAL();
        // The caller's values are passed with 0 and true as fixed arguments, and the data layer's
        // string is returned unchanged.
        return empdal.InsertLostBook(empId, issueId, AccNo, replaceStat, 0,replacementCharges,AmtBeingPaid, true);
    }
}
