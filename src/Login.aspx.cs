/*
 * Sign-in page. A name and password that match a row of users put the user, level and department
 * ids into the session, and CAPMaster checks that session for UserId; ?logout ends the session.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using NsCAPDAL;

// Sign-in stand-in: checks a name and password against the users table and sets the session values the pages read.
public partial class Login : Page
{
    protected TextBox txtUserName;
    protected TextBox txtPassword;
    protected Label lblMessage;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["logout"] != null)
        {
            Session.Abandon();
        }
    }

    protected void btnLogin_Click(object sender, EventArgs e)
    {
        // crypt hashes the typed password using the stored hash as its salt, so the result equals
        // the stored hash only for the right password.
        DataTable dt = Db.Table("select user_id, level_id, department_id from users where user_name = @p0 and password = crypt(@p1, password)",
            txtUserName.Text.Trim(), txtPassword.Text);
        if (dt.Rows.Count == 0)
        {
            lblMessage.Text = "Invalid user name or password";
            return;
        }
        Session["UserId"] = Convert.ToInt16(dt.Rows[0]["user_id"]);
        Session["LevelId"] = Convert.ToInt16(dt.Rows[0]["level_id"]);
        Session["DepartmentId"] = Convert.ToInt32(dt.Rows[0]["department_id"]);
        Response.Redirect("~/Default.aspx");
    }
}
