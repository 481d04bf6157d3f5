/*
 * Code-behind for a page that lists, adds, edits and deletes library budget entries. On first load
 * it sets a default date range and fills the area dropdown. New and the grid's Edit command open
 * the entry panel and store a serial number in ViewState: 0 from New, or the clicked row's data
 * key from Edit. Save passes that serial to SaveLibraryBudget. The selected area decides which
 * option row is shown and which type codes are sent. After a successful save or delete, the grid
 * is rebound for the From/To range and its update panel is refreshed.
 */
using System;
using NsCAPDAL;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class Library_libbudget : System.Web.UI.Page
{		
	#region Attributes	
    CAPEmpDAL objEmp;
    /// <summary>
    /// Kept in ViewState so the serial chosen by New or Edit survives until the later Save
    /// postback. It reads as 0 when nothing has been stored yet.
    /// </summary>
    int _serialNo
    {
        get
        {
            object serialNo = ViewState["SerialNo"];
            return serialNo == null ? 0 : (int)serialNo;
        }
        set
        {
            ViewState["SerialNo"] = value;
        }
    }
	#endregion
	
	#region General Events
    protected void Page_Load(Object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            DateTime dt = General.ConvertUTCTimeToIndianTime();
            // The range defaults from the first day of the current month to today, both in
            // dd/MM/yyyy. The entry date starts at today.
            txtFrom.Value = "01/" + dt.ToString("MM/yyyy");
            txtTo.Value = dt.ToString("dd/MM/yyyy");
            txtDate.Value = txtTo.Value;
            General objGen = new General();
            ddlArea.DataTextField = "DepartmentName";
            ddlArea.DataValueField = "DepartmentId";
            ddlArea.DataSource = objGen.GetLibBudgetArea();
            ddlArea.DataBind();
        }
    }
	#endregion
	
	#region Control Events
    protected void btnNew_Click(Object sender, EventArgs e)
    {
        divNew.Style.Add("display", "block");        
        btnNew.Enabled = false;
        _serialNo = 0;
        btnSave.Text = "Save";
        // ResizeIFrame is run in the browser whenever the panel's visibility changes.
        ScriptManager.RegisterStartupScript(this, this.GetType(), "Resize", "ResizeIFrame();", true);
    }

    protected void btnCancel_Click(Object sender, EventArgs e)
    {
        divNew.Style.Add("display", "none");
        trArea.Style.Add("display", "none");
        trCoverage.Style.Add("display", "none");
        btnNew.Text = "New";
        btnNew.Enabled = true;
        ScriptManager.RegisterStartupScript(this, this.GetType(), "Resize", "ResizeIFrame();", true);
    }

    protected void btnSave_Click(Object sender, EventArgs e)
    {
        objEmp = new CAPEmpDAL();
        string strDate = General.DateConversion(txtDate.Value);
        // The area id selects the codes sent to SaveLibraryBudget. Ids below 200 send deptType
        // 'D', or 'M' when radMain is checked. Ids 202 and 203 send covType 'I', or 'F' when
        // radFor is checked. Any other id leaves both as a space. For example, area 150 with
        // radMain checked sends 'M' and ' '.
        int area = Convert.ToInt16(ddlArea.SelectedValue);
        char deptType = ' ';
        char covType = ' ';

        if (area < 200)
        {
            deptType = 'D';
            if (radMain.Checked)
            {
                deptType = 'M';
            }
        }
        else if (area == 202 || area == 203)
        {
            covType = 'I';

            if (radFor.Checked)
            {
                covType = 'F';
            }
        }

        string result = objEmp.SaveLibraryBudget(_serialNo, Convert.ToSingle(txtAmount.Text), strDate, area, deptType, covType, 
                        this.txtRemarks.Text);
        // An empty result is treated as success: the form is reset, the panel and option rows are
        // hidden, and the grid is reloaded. Any other text is shown to the user in an alert.
        if (result == "")
        {
            txtDate.Value = "";
            txtAmount.Text = "";
            ddlArea.SelectedIndex = 0;
            txtRemarks.Text = "";
            divNew.Style.Add("display", "none");
            trArea.Style.Add("display", "none");
            trCoverage.Style.Add("display", "none");
            btnNew.Enabled = true;
            this.BindData();
            updSearch.Update();
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Success", "alert('Transaction completed successfully !')", true);
        }
        else
        {
            // JavaScriptStringEncode escapes the message so quotes in it cannot break the alert
            // string literal.
            ScriptManager.RegisterStartupScript(this, this.updNew.GetType(), "Error", "alert('" + HttpUtility.JavaScriptStringEncode(result) + "')", true);
        }
    }
	#endregion
	
	#region BindData
    private void BindData()
    {
        objEmp = new CAPEmpDAL();
        string strDateFrom = General.DateConversion(txtFrom.Value);
        string strDateTo = General.DateConversion(txtTo.Value);
        gvResult.DataSource = objEmp.GetLibraryBudget(strDateFrom, strDateTo);
        gvResult.DataBind();
        ScriptManager.RegisterStartupScript(this, this.GetType(), "Resize", "ResizeIFrame();", true);
    }
	#endregion

    protected void gvResult_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // The command argument is used as a row index into the current grid page. It drives both
        // the cell reads and the DataKeys lookup, so it must match gvResult.Rows.
        int commandArgument = Convert.ToInt32(e.CommandArgument);
        GridViewRow gvr = gvResult.Rows[commandArgument];
        // The serial is set for both Edit and Delete. A following Save therefore updates this row.
        _serialNo = Convert.ToInt32(gvResult.DataKeys[commandArgument].Value);

        if (e.CommandName == "E")
        {
            trArea.Style.Add("display", "none");
            trCoverage.Style.Add("display", "none");

            // Cell text is HTML-decoded before it is put back into the inputs. Cells 1 to 5 are
            // read by position, so they must follow the grid's column order.
            txtDate.Value = Server.HtmlDecode(gvr.Cells[1].Text);
            txtAmount.Text = Server.HtmlDecode(gvr.Cells[2].Text);
            Label lblDept = (Label)gvr.Cells[3].FindControl("lblDept");
            Label lblDeptType = (Label)gvr.Cells[3].FindControl("lblDeptType");
            Label lblCov = (Label)gvr.Cells[4].FindControl("lblCoverage");

            // If the stored department is not in the list, IndexOf returns -1, and the selection
            // is cleared.
            ddlArea.SelectedIndex = ddlArea.Items.IndexOf(ddlArea.Items.FindByValue(lblDept.Text));

            // A value of "-" means no department type, so the area option row stays hidden.
            if (lblDeptType.Text != "-")
            {
                trArea.Style.Add("display", "block");

                if (lblDeptType.Text == "D")
                {
                    radDept.Checked = true;
                }
                else if (lblDeptType.Text == "M")
                {
                    radMain.Checked = true;
                }
            }

            if (lblCov.Text != "-")
            {
                trCoverage.Style.Add("display", "block");

                if (lblCov.Text == "I")
                {
                    this.radInd.Checked = true;
                }
                else if (lblCov.Text == "F")
                {
                    radFor.Checked = true;
                }
            }

            this.txtRemarks.Text = Server.HtmlDecode(gvr.Cells[5].Text);
            btnSave.Text = "Update";
            divNew.Style.Add("display", "block");
            ScriptManager.RegisterStartupScript(this, this.GetType(), "Resize", "ResizeIFrame();", true);
        }

        else if (e.CommandName == "D")
        {
            objEmp = new CAPEmpDAL();
            string result = objEmp.DeleteLibraryBudget(_serialNo);
            if(result == "")
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "Success", "alert('Budget entry deleted successfully !')", true);
                this.BindData();
                updSearch.Update();
            }
            else
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "Error", "alert('" + HttpUtility.JavaScriptStringEncode(result) + "')", true);
            }
        }
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Rebinds the grid using whatever the From and To fields currently hold.
        BindData();
    }

    protected void ddlArea_SelectedIndexChanged(object sender, EventArgs e)
    {
        trArea.Style.Add("display", "none");
        trCoverage.Style.Add("display", "none");

        // Index 0 leaves both option rows hidden. Other selections use the same id ranges as
        // btnSave_Click.
        if (ddlArea.SelectedIndex > 0)
        {
            int deptId = Convert.ToInt16(this.ddlArea.SelectedValue);
            if (deptId < 200)
            {
                trArea.Style.Add("display", "block");
            }
            else if(deptId == 202 || deptId == 203)
            {
                trCoverage.Style.Add("display", "block");
            }
        }
    }
}
