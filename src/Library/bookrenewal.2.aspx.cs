using System;

public partial class Library_bookrenewal : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
