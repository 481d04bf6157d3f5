using System;
using System.Web.UI;

// Master page of the library module: menu, stylesheet, scripts; sends a visitor without a session to the sign-in page.
public partial class CAPMaster : MasterPage
{
    protected void Page_Init(object sender, EventArgs e)
    {
        if (Session["UserId"] == null)
        {
            Response.Redirect("~/Login.aspx");
        }
    }
}
