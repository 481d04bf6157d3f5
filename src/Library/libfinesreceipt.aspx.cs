/*
 * Handles the library fine collection page for a student. ShowLibraryFines looks up a student by
 * roll number and renders the student details plus one editable row per outstanding fine. Each
 * fine row carries an encrypted hidden value holding the row number, return id and original fine
 * amount. SaveFineReceipt receives those encrypted values together with the edited amounts in the
 * same order. It decrypts them, keeps only the fines whose amount changed, saves the payment and
 * returns a printable receipt. The save needs a UserId in session, which is why it alone asks for
 * read-write session state.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using NsCAPDAL;
using System.Data;
using System.Text;

public partial class Library_libfinesreceipt : System.Web.UI.Page
{

    private CAPEmpDAL objEmp;
    protected void Page_Load(object sender, EventArgs e)
    {

        // Registers AjaxGeneral as well, so the client script on this page can also call that
        // class's Ajax methods.
        Ajax.Utility.RegisterTypeForAjax(typeof(Library_libfinesreceipt));
        Ajax.Utility.RegisterTypeForAjax(typeof(AjaxGeneral));

    }
    [Ajax.AjaxMethod]
    public string ShowLibraryFines(string rollNo)
    {
        StringBuilder strBuilder = new StringBuilder();
        objEmp = new CAPEmpDAL();

        // Table 0 of the returned set must hold the student row and table 1 the outstanding fines.
        DataSet dsFines = objEmp.ShowStudentLibraryFines(rollNo);

        if (dsFines != null)
        {
            DataTable dtStudent = dsFines.Tables[0];
            // If the student table is empty, nothing is appended and the method returns an empty
            // string.
            if (dtStudent.Rows.Count > 0)
            {
                DataRow drStudent = dtStudent.Rows[0];
                General gn = new General();
                // The student id goes into a hidden input so that the client can pass it back as
                // SaveFineReceipt's studentId.
                strBuilder.Append("<input type='hidden' value='" + drStudent["StudentId"].ToString() + "' id='hdnstudentid'/>");
                strBuilder.Append("<table width='75%' class='popupTable' cellspacing='0' id='tblStudent'>");
                strBuilder.Append("<tr class='gvHeaderStyle'><td colspan='4' >Student Details</td></tr>");
                strBuilder.Append("<tr><td style='width:10%' align='right'>Roll.No</td><td style='width:1%'>:</td>");
                strBuilder.Append("<td align='left'>" + HttpUtility.HtmlEncode(rollNo) + "</td>");
                // The photo cell spans four rows so it sits beside the roll number, name, semester
                // and optional branch rows.
                strBuilder.Append("<td valign='top' rowspan='4' align='right'>" + gn.AppendStudentPhoto(rollNo) + "</td></tr>");
                strBuilder.Append("<tr><td style='width:10%' align='right'>Name</td><td style='width:1%'>:</td>");
                strBuilder.Append("<td align='left'>" + HttpUtility.HtmlEncode(drStudent["StudentName"].ToString()) + "</td><td align='right'></td></tr>");
                strBuilder.Append("<tr><td align='right'>Semester</td><td>:</td><td align='left'>" + drStudent["Semester"].ToString() + "</td><td></td></tr>");

                // A Branch value of "-" means no branch row is shown.
                if (drStudent["Branch"].ToString() != "-")
                {
                    strBuilder.Append("<tr><td align='right'>Branch</td><td>:</td><td align='left'>" + drStudent["Branch"].ToString() + "</td><td></td></tr>");
                }


                strBuilder.Append("</table>");
                DataTable dtFine = dsFines.Tables[1];
                if (dtFine.Rows.Count > 0)
                {
                    strBuilder.Append("<br/><table width='75%' class='popupTable' cellspacing='0' id='tblFines'>");
                    strBuilder.Append("<tr class='gvHeaderStyle'>");
                    strBuilder.Append("<td>Sl.No</td>");
                    strBuilder.Append("<td align='left'>Acc.No</td>");
                    strBuilder.Append("<td>Issue.Date</td>");
                    strBuilder.Append("<td>Return.Date</td>");
                    strBuilder.Append("<td>Fine</td>");
                    strBuilder.Append("<td align='right'>Amount</td>");
                    strBuilder.Append("<td style='display:none'></td>");
                    strBuilder.Append("</tr>");
                    int sno = 1;
                    double dTotFine = 0;
                    General gnObj = new General();
                    foreach (DataRow dr in dtFine.Rows)
                    {
                        strBuilder.Append("<tr>");
                        strBuilder.Append("<td>" + sno + "</td>");
                        strBuilder.Append("<td align='left'>" + dr["AccNo"].ToString() + "</td>");
                        strBuilder.Append("<td>" + dr["IssueDate"].ToString() + "</td>");
                        strBuilder.Append("<td>" + dr["DOR"].ToString() + "</td>");
                        strBuilder.Append("<td>");
                        // Editable copy of the fine; onFineKeyUp handles changes in the browser,
                        // while the original amount stays in the encrypted hidden value.
                        strBuilder.Append("<input type='text' value='" + dr["FineAmount"].ToString() + "' style='width:50px;text-align:right' onkeyup='onFineKeyUp(this)'/>");
                        strBuilder.Append("</td>");
                        strBuilder.Append("<td align='right' name='fine'>" + dr["FineAmount"].ToString() + "</td>");
                        // Plain text before encryption is "row|returnid|fine"; for the second row
                        // with return id 57 and fine 20 it is "2|57|20". SaveFineReceipt splits on
                        // '|' and compares element 2 against the edited amount.
                        strBuilder.Append("<td style='display:none'><input type='hidden' value='" + gnObj.EncryptHiddenValue(sno.ToString() + "|" + dr["returnid"].ToString() + "|" + dr["FineAmount"].ToString()) + "'/></td>");
                        strBuilder.Append("</tr>");
                        // The total is built from the stored fine amounts, not from any edits made
                        // in the page.
                        dTotFine += Convert.ToDouble(dr["FineAmount"]);
                        sno++;
                    }
                    strBuilder.Append("<tr class='gvHeaderStyle'><td colspan='5' align='right'>Total Payable Amount</td><td align='right' id='tdtotalamount'>" + dTotFine + "</td></tr>");
                    // The format "0,0.00" keeps at least two integer digits and two decimals: 1250
                    // shows as "1,250.00" and 5 as "05.00", with separators taken from the server
                    // culture.
                    strBuilder.Append("<tr><td colspan='5' align='right'>Paying Amount</td><td align='right'><input type='text' id='txtAmount' value='" + string.Format("{0:0,0.00}", dTotFine) + "' style='text-align:right'/></td></tr>");
                    strBuilder.Append("<tr><td align='right' colspan='3'>Remarks</td><td align='right' colspan='3'><textarea id='txtRemarks' style='width:100%' rows='2'></textarea></td></tr>");
                    strBuilder.Append("</table>");
                    strBuilder.Append("<br/><input type='button' value='Receipt' class='buttonStyle' onclick='_onReceiptClick()'/>&nbsp;");
                    strBuilder.Append("<input type='button' value='Cancel' class='buttonStyle' onclick='_onCancelClick()'/>");


                }
                else
                {
                    strBuilder.Append("<br/><span class='style24'>No library dues to this student !</span>");
                }

            }
        }
        else
        {
            strBuilder.Append("<span class='style24'>Sorry, database error / Invalid roll number</span>");
        }
        return strBuilder.ToString();
    }

    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string SaveFineReceipt(int studentId, string paidAmount, string paidDate, string rollNo, string studentName, string remarks, string[] arrhdnvalues, string[] arrfines)
    {
        StringBuilder strBuilder = new StringBuilder();
        // Without a UserId in session, nothing is saved and the caller gets the bare string "SE".
        if (Session["UserId"] != null)
        {

            // Holds only the fines whose amount was edited, as return id and new amount, for
            // SaveLibraryFine.
            DataTable dtFineReturns = new DataTable();
            dtFineReturns.Columns.Add("returnid", typeof(int));
            dtFineReturns.Columns.Add("fineamount", typeof(double));

            General gn = new General();


            // arrhdnvalues and arrfines are matched by index, so the client must send them in the
            // same row order and arrfines must be at least as long.
            for (int i = 0; i < arrhdnvalues.Length; i++)
            {
                string data = gn.DecryptHiddenValue(arrhdnvalues[i]);
                string[] strdata = data.Split('|');
                // A decrypted value with fewer than three parts ends the whole call with "Invalid
                // inputs" before anything is saved, even if earlier rows were fine.
                if (strdata.Length > 2)
                {
                    // An empty edited amount counts as 0. For example, an original "20" edited to
                    // "15" adds a row with 15, while "20.0" parses equal to 20 and is skipped.
                    if (double.Parse(strdata[2]) != double.Parse(arrfines[i] == "" ? "0" : arrfines[i]))
                    {
                        DataRow dr = dtFineReturns.NewRow();
                        // The string return id is converted to the int column type when stored,
                        // and a non-numeric value throws here.
                        dr["returnid"] = strdata[1];
                        dr["fineamount"] = arrfines[i] == "" ? "0" : arrfines[i];
                        dtFineReturns.Rows.Add(dr);
                    }
                }
                else
                {
                    return "Invalid inputs";
                }
            }
            objEmp = new CAPEmpDAL();
            paidDate = General.DateConversion(paidDate);
            // Filled through the ref parameter and printed as the receipt number.
            int serialNo = 0;
            string strErr = objEmp.SaveLibraryFine(studentId, paidDate, Convert.ToDouble(paidAmount), remarks, ref serialNo, Convert.ToInt16(Session["UserId"]), dtFineReturns);
            // An empty error string is taken as success; any other text is returned to the client
            // as it is.
            if (strErr == "")
            {

                strBuilder.Append("<center><div id='tblReport' style='background-color:White'>");
                strBuilder.Append("<table width='75%' cellspacing='0' border='1' class='reportMainTable'>");
                strBuilder.Append("<tr><td>" + General.ReportHead("RECEIPT") + "</td></tr>");
                strBuilder.Append("<tr><td><table width='100%' cellspacing='0'>");
                strBuilder.Append("<tr class='reportData1'><td align='left'>S.No : " + serialNo + "</td><td align='right'>Date : " + paidDate + "</td></tr>");
                strBuilder.Append("<tr><td colspan='2'>&nbsp;</td></tr>");
                strBuilder.Append("<tr class='reportData1'><td style='width:15%'>&nbsp;</td>");
                strBuilder.Append("<td align='left'>Received with thanks from " + HttpUtility.HtmlEncode(studentName) + " ( " + HttpUtility.HtmlEncode(rollNo) + " ) through library fine</td></tr>");

                AmountInWords.AmountInWords aWord = new AmountInWords.AmountInWords();

                // The amount in words is built from paidAmount parsed as a decimal, so it shows
                // what was paid rather than the total due.
                strBuilder.Append("<tr class='reportData1'><td colspan='2' align='left'>" + aWord.ConvertIntoWords(decimal.Parse(paidAmount)) + "</td></tr>");
                strBuilder.Append("<tr><td colspan='2' style='height:30px'>&nbsp;</td></tr>");
                strBuilder.Append("<tr class='reportData1'><td>Rs. " + paidAmount + "&nbsp;/-</td><td align='right'><b>Signature</b></td></tr>");
                strBuilder.Append("</table></td></tr>");
                strBuilder.Append("</table>");
                strBuilder.Append("</div></center>");
            }
            else
            {
                strBuilder.Append(strErr);
            }
        }
        else
        {
            strBuilder.Append("SE");
        }

        return strBuilder.ToString();
    }
}
