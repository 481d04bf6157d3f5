public partial class Library_deletebook : System.Web.UI.Page
{
}
