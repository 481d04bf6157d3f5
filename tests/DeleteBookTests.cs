/*
 * Checks book deletion and the sign-in in front of the library pages. Copies are deleted by
 * accession number through the deletebook page's server methods, and a removed copy's fine history
 * must still appear in the fines receipt page and the reports. A delete of acc no 1003 must be
 * refused. Rows are seeded with Site.Sql and read back with Site.Scalar.
 */
using Xunit;

namespace CAP.Tests
{
    public class DeleteBookTests
    {
        // The sign-in the pages sit behind: the stored password is a hash, a wrong one is refused.
        [Fact]
        public void SignsInAgainstTheStoredHash()
        {
            new Site();
            // $2a$ is the bcrypt hash prefix, so the stored password must be a hash rather than
            // the plain text.
            Assert.StartsWith("$2a$", (string)Site.Scalar("select password from users where user_name = 'tester'"));
            // A Site built with false posts the login form itself, and the test expects this user
            // name and password pair to be rejected.
            string page = new Site(false).Post("Login.aspx", new System.Collections.Generic.Dictionary<string, string>
            {
                ["txtUserName"] = "tester", ["txtPassword"] = "Tester", ["btnLogin"] = "Sign in"
            });
            Assert.Contains("Invalid user name or password", page);
        }

        [Fact]
        public void DeletesABookFoundByItsAccessionNo()
        {
            // Takes the lowest edition_id so that the new copy points at an edition that exists.
            Site.Sql("insert into books (acc_no, acc_prefix, acc_serial, edition_id, status, category) " +
                     "select '990001', '', 990001, edition_id, 'A', 'G' from book_editions order by edition_id limit 1");
            var site = new Site();
            Assert.Contains("Library_deletebook", site.Get("Library/deletebook.aspx"));

            string details = (string)site.Call("Library_deletebook", "GetBookDetails", "990001");
            // The details include the delete action for this acc no.
            Assert.Contains("_deleteBook('990001')", details);
            Assert.Equal("", (string)site.Call("Library_deletebook", "DeleteBook", "990001"));
            Assert.Contains("Invalid Acc.No", (string)site.Call("Library_deletebook", "GetBookDetails", "990001"));
        }

        // Copy 990002 was returned late twice: one fine is still due (21 - 18), one was settled on a receipt.
        [Fact]
        public void ADeletedCopyKeepsItsPastFinesAndReceipts()
        {
            // Seeds a student, the copy, two returned loans and a receipt item covering the second
            // loan's 5. That leaves only 3 of the first fine (21 - 18) unpaid.
            Site.Sql("insert into students (student_id, roll_no, student_name, course_id) values (99001, 'D99001', 'Delete Student', 1); " +
                     "insert into books (book_id, acc_no, acc_prefix, acc_serial, edition_id) values (99002, '990002', '', 990002, 1); " +
                     "insert into circulation (issue_id, book_id, student_id, issue_date, due_date, return_date, fine_amount, fine_paid) values " +
                     "(99001, 99002, 99001, '2001-07-01', '2001-07-15', '2001-08-05', 21, 18), (99002, 99002, 99001, '2001-08-06', '2001-08-20', '2001-08-25', 5, 5); " +
                     "insert into fine_receipts (receipt_id, student_id, paid_date, paid_amount, received_by) values (99001, 99001, '2001-08-25', 5, 1); " +
                     "insert into fine_receipt_items (receipt_id, issue_id, amount) values (99001, 99002, 5)");
            var site = new Site();
            Assert.Equal("", (string)site.Call("Library_deletebook", "DeleteBook", "990002"));
            Assert.Contains("Invalid Acc.No", (string)site.Call("Library_deletebook", "GetBookDetails", "990002"));
            // The outstanding 3 still shows on the fines page after the copy is gone.
            Assert.Contains("id='tdtotalamount'>3<", (string)site.Call("Library_libfinesreceipt", "ShowLibraryFines", "D99001"));
            // The fines report still names the deleted copy's acc no.
            Assert.Contains("Acc.No:990002", (string)site.Call("Library_libreports", "ShowReport", "F", "", "", false, "A", "", "990002"));
        }

        [Fact]
        public void AnIssuedBookIsKept()
        {
            var site = new Site();
            // A non-empty reply means the delete was refused, and the count shows the copy row
            // remains.
            Assert.NotEqual("", (string)site.Call("Library_deletebook", "DeleteBook", "1003"));
            Assert.Equal(1L, Site.Scalar("select count(*) from books where acc_no = '1003'"));
        }
    }
}
