using Xunit;

namespace CAP.Tests
{
    public class DeleteBookTests
    {
        [Fact]
        public void DeletesABookFoundByItsAccessionNo()
        {
            Site.Sql("insert into books (acc_no, acc_prefix, acc_serial, edition_id, status, category) " +
                     "select '990001', '', 990001, edition_id, 'A', 'G' from book_editions order by edition_id limit 1");
            var site = new Site();
            Assert.Contains("Library_deletebook", site.Get("Library/deletebook.aspx"));

            string details = (string)site.Call("Library_deletebook", "GetBookDetails", "990001");
            Assert.Contains("_deleteBook('990001')", details);
            Assert.Equal("", (string)site.Call("Library_deletebook", "DeleteBook", "990001"));
            Assert.Contains("Invalid Acc.No", (string)site.Call("Library_deletebook", "GetBookDetails", "990001"));
        }

        [Fact]
        public void AnIssuedBookIsKept()
        {
            var site = new Site();
            Assert.NotEqual("", (string)site.Call("Library_deletebook", "DeleteBook", "1003"));
            Assert.Equal(1L, Site.Scalar("select count(*) from books where acc_no = '1003'"));
        }
    }
}
