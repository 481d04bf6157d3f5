/*
 * Drives the library circulation pages end to end. Each test seeds students, employees and book
 * copies straight into the database with small SQL helpers, builds a Site, loads a page to confirm
 * its script is there, then invokes the page's server methods through Site.Call. It checks both
 * the returned HTML or message and the rows left behind. Issue puts a copy on loan without the
 * pages, so the return, renewal and loss tests start from a known loan, and Status reads a copy's
 * status code afterwards. All tests share one database, so each uses its own roll numbers, codes
 * and accession numbers.
 */
using Xunit;

namespace CAP.Tests
{
    // Rows seeded here use roll nos / employee codes / acc nos starting with 81.
    public class CirculationTests
    {
        // A B.Tech student (3 tickets), an Assistant Professor (4 tickets), copies of Communication Systems (621.382 HAY).
        static long Student(string roll, string name = "Test Student")
        {
            // The returning clause hands back the new id boxed as an int, so it must be unboxed as
            // int before widening to long; a direct (long) cast on the object would throw
            // InvalidCastException.
            return (int)Site.Scalar("insert into students (roll_no, student_name, course_id, branch_id, semester_id) " +
                                    "values ('" + roll + "', '" + name + "', 1, 2, 3) returning student_id");
        }

        static long Staff(string code, string name = "Test Staff")
        {
            return (int)Site.Scalar("insert into employees (employee_code, employee_name, department_id, designation_id) " +
                                    "values ('" + code + "', '" + name + "', 2, 3) returning employee_id");
        }

        static void Book(string acc)
        {
            // The accession number is also pasted unquoted as the numeric acc_serial, so it must
            // be all digits or the statement fails; "81001" gives acc_serial 81001.
            Site.Sql("insert into books (acc_no, acc_serial, edition_id) values ('" + acc + "', " + acc + ", 5)");
        }

        // Puts a copy on issue directly; returns the issue id.
        static long Issue(string acc, string borrower, int dueInDays)
        {
            // Sets the copy's status before the loan row is written: a borrower string starting
            // with department_id marks it D, and any other borrower marks it I.
            Site.Sql("update books set status = '" + (borrower.StartsWith("department_id") ? "D" : "I") + "' where acc_no = '" + acc + "'");
            // The borrower is "column=value": "student_id=42" splits into the column student_id
            // and the value 42, and both are pasted into the insert.
            string[] kv = borrower.Split('=');
            // The loan starts 20 days ago and falls due dueInDays from today, so a negative count
            // makes it overdue. For example, -10 gives a due date ten days past, which the
            // late-return test prices with library_fine(current_date - 10, ...). The insert takes
            // book_id from the row matching acc_no.
            return (int)Site.Scalar("insert into circulation (book_id, " + kv[0] + ", issue_date, due_date) select book_id, " + kv[1] +
                                    ", current_date - 20, current_date + " + dueInDays + " from books where acc_no = '" + acc + "' returning issue_id");
        }

        static string Status(string acc)
        {
            // Casts status to text so the scalar comes back as a string and compares with plain
            // codes such as "A" or "I".
            return (string)Site.Scalar("select status::text from books where acc_no = '" + acc + "'");
        }

        [Fact]
        public void IssuesBooksToAStudentAndAStaffMember()
        {
            // The ampersands in the names check that the pages HTML-encode them, as the &amp;
            // expectations below require.
            long student = Student("81CS001", "Ravi & Sons");
            long staff = Staff("E81001", "Rao & Rao");
            Book("81001"); Book("81002"); Book("81003");
            var site = new Site();
            // Loading the page first confirms that its script references GetStudent before the
            // test calls that method directly.
            Assert.Contains("issuetostudent.GetStudent", site.Get("Library/issuetostudent.aspx"));

            string member = (string)site.Call("issuetostudent", "GetStudent", "81CS001");
            // The span shows the student's three tickets. The txtAccNo input appears only while
            // tickets remain, as BooksLimitReachedStopsIssue shows.
            Assert.Contains("<span id='spnLimit'>3</span>", member);
            Assert.Contains("<td style='width:25%'>Ravi &amp; Sons</td>", member);
            Assert.Contains("id='txtAccNo'", member);
            // Book details come back as ~-separated fields with the call number fourth; StartsWith
            // allows further fields after the last separator.
            Assert.StartsWith("Communication Systems~Simon Haykin~Wiley India~621.382 HAY~", (string)site.Call("issuetostudent", "GetBookDetails", "81001"));
            // Acc nos are joined with | and end with a trailing |, and an empty reply means
            // success. The student call passes "S" and the staff call "E" in the fourth argument;
            // the trailing arguments are left blank.
            Assert.Equal("", (string)site.Call("issuetostudent", "IssueBook", student, "81001|81002|", "G", "S", "", "", "", "", ""));
            Assert.Equal("", (string)site.Call("issuetostudent", "IssueBook", staff, "81003|", "G", "E", "", "", "", "", ""));

            // Reloading the member shows the loan in the issued list, which proves IssueBook wrote
            // a circulation row for the copy.
            Assert.Contains("<td>81002</td><td>Communication Systems-621.382 HAY</td>", (string)site.Call("issuetostudent", "GetStudent", "81CS001"));
            string staffMember = (string)site.Call("issuetostudent", "GetEmployee", "E81001");
            Assert.Contains("<td>81003</td><td>Communication Systems-621.382 HAY</td>", staffMember);
            Assert.Contains("<td style='width:35%'>Rao &amp; Rao</td>", staffMember);
            // Once issued, the copy's status reads I.
            Assert.Equal("I", Status("81002"));
        }

        [Fact]
        public void StudentReturnsALateBookWithTheFine()
        {
            long student = Student("81CS002");
            Book("81011");
            // A due offset of -10 makes the loan ten days overdue today.
            long issue = Issue("81011", "student_id=" + student, -10);
            var site = new Site();
            Assert.Contains("studentreturns.FillStudent", site.Get("Library/studentreturns.aspx"));

            Assert.Contains("<td valign='top'>621.382 HAY</td><td valign='top'>Communication Systems</td>", (string)site.Call("studentreturns", "FillStudent", "81CS002"));
            // Asks the database's own fine function for ten days late, so the expected fine
            // follows the current fine settings rather than a fixed sum.
            long fine = (int)Site.Scalar("select library_fine(current_date - 10, current_date, 'G')");
            string details = (string)site.Call("studentreturns", "GetBookDetails", issue, "81011", "G");
            Assert.Contains("<input id='txtFine' style='text-align:right' value='" + fine + "'/>", details);
            Assert.StartsWith("<table width='100%'", details);

            // Returns the book with the full fine charged but only 3 paid.
            Assert.Equal("", (string)site.Call("studentreturns", "OnStudentReturn", student, "81011", fine, 3, "20/01/2024", issue));
            Assert.Equal("A", Status("81011"));
            // Both amounts are stored side by side, so a fine of 12 would read "12/3", and the row
            // must carry today's return date.
            Assert.Equal(fine + "/3", Site.Scalar("select fine_amount || '/' || fine_paid from circulation where return_date = current_date and issue_id = " + issue));
        }

        [Fact]
        public void StaffReturnsABook()
        {
            long staff = Staff("E81002");
            Book("81021");
            // The loan is due in five days, so this return carries no fine.
            long issue = Issue("81021", "employee_id=" + staff, 5);
            var site = new Site();
            Assert.Contains("staffreturns.FillStaff", site.Get("Library/staffreturns.aspx"));

            Assert.Contains(">81021</a></td><td>621.382 HAY</td><td>Communication Systems</td>", (string)site.Call("staffreturns", "FillStaff", "E81002"));
            string details = (string)site.Call("staffreturns", "GetBookDetails", issue, "81021");
            Assert.StartsWith("<table width='100%'", details);
            // The details carry the issue date between asterisks after the acc no, as in
            // "81021*<date>*". The regex pulls out the digits and slashes so that returnEmp
            // receives the same date the page showed.
            string issueDate = System.Text.RegularExpressions.Regex.Match(details, "81021\\*([0-9/]+)\\*").Groups[1].Value;
            Assert.Equal("", (string)site.Call("staffreturns", "returnEmp", staff, "81021", issueDate, issue));
            Assert.Equal("A", Status("81021"));
        }

        [Fact]
        public void StaffLostBookIsPaidFor()
        {
            long staff = Staff("E81003");
            Book("81031");
            long issue = Issue("81031", "employee_id=" + staff, 5);
            var site = new Site();
            Assert.Contains("EmployeeBookLost.FillEmployee", site.Get("Library/employeebooklost.aspx"));

            Assert.Contains(">81031</a></td><td>621.382 HAY</td><td>Communication Systems</td>", (string)site.Call("EmployeeBookLost", "FillEmployee", "E81003"));
            // The replacement cost shown for the copy is 749.00.
            Assert.Contains("<span id='spnCost'>749.00</span>", (string)site.Call("EmployeeBookLost", "GetBookDetails", issue, "81031"));
            // 849 is the shown cost 749 plus the 100 passed before it. Afterwards both fine_amount
            // and fine_paid read 849, and the copy is marked L.
            Assert.Equal("", (string)site.Call("EmployeeBookLost", "bookReplace", staff, issue, "81031", false, 100, 849));
            Assert.Equal("L", Status("81031"));
            Assert.Equal("849/849", Site.Scalar("select fine_amount || '/' || fine_paid from circulation where issue_id = " + issue));
        }

        [Fact]
        public void DepartmentBooksAreReturned()
        {
            Book("81041"); Book("81042");
            // Department loans set the copy's status to D through Issue.
            Issue("81041", "department_id=1", 30);
            Issue("81042", "department_id=2", 30);
            var site = new Site();
            Assert.Contains("Library_deptreturn.GetBookDetails", site.Get("Library/deptreturn.aspx"));

            Assert.Equal("Communication Systems~Simon Haykin~Wiley India~621.382 HAY", (string)site.Call("Library_deptreturn", "GetBookDetails", "81041"));
            // 81041 is listed twice and the list ends with |, yet the call still succeeds, so
            // duplicates and the trailing separator are tolerated.
            Assert.Equal("", (string)site.Call("Library_deptreturn", "DeptBooksReturn", "81041|81041|81042|"));
            Assert.Equal("A", Status("81042"));
            // A returned copy is reported as invalid or not issued; the expected text keeps the
            // page's trailing space.
            Assert.Equal("Invalid acc no / not issued ", (string)site.Call("Library_deptreturn", "GetBookDetails", "81041"));
        }

        [Fact]
        public void RenewalChargesTheFineAndMovesTheDueDate()
        {
            long student = Student("81CS005", "Kiran & Co");
            Book("81051");
            // The loan is three days overdue at the time of renewal.
            long issue = Issue("81051", "student_id=" + student, -3);
            var site = new Site();
            Assert.Contains("Library_bookrenewal.ShowIssueDetails", site.Get("Library/bookrenewal.aspx"));

            long fine = (int)Site.Scalar("select library_fine(current_date - 3, current_date, 'G')");
            // Looks the loan up by acc no. The reply carries the issue id that BookRenewal takes,
            // along with the roll number and the escaped name.
            string details = (string)site.Call("Library_bookrenewal", "ShowIssueDetails", "81051", true);
            Assert.Contains("<span id='spnIssueId'>" + issue + "</span>", details);
            Assert.Contains("81CS005", details);
            Assert.Contains("<td align='left'>Kiran &amp; Co</td>", details);
            // Renews the loan, passing the fine the database computes for three days late.
            Assert.Equal("", (string)site.Call("Library_bookrenewal", "BookRenewal", issue, (int)fine));
            // After renewal the due date is 14 days from today, the renewal count is 1 and the
            // fine is recorded on the same row.
            Assert.Equal(true, Site.Scalar("select due_date = current_date + 14 and renewals = 1 and fine_amount = " + fine + " from circulation where issue_id = " + issue));
        }

        [Fact]
        public void BookIssueDetailsShowsTheHolder()
        {
            long staff = Staff("E81006", "Test & Staff");
            Book("81061"); Book("81062");
            Issue("81061", "employee_id=" + staff, 5);
            var site = new Site();
            // The AccNo query string selects the copy, and the page shows the holder's code and
            // escaped name.
            Assert.Contains("<td style='text-transform:capitalize'>E81006</td><td>Test &amp; Staff</td>", site.Get("Library/BookIssueDetails.aspx?AccNo=81061"));
            // 81062 was never issued, so no holder section is rendered for it.
            Assert.DoesNotContain("Book Issue Details of AccNo", site.Get("Library/BookIssueDetails.aspx?AccNo=81062"));
            Assert.Contains("Issue by RFID", site.Get("Library/issuebyrfid.aspx"));
        }

        [Fact]
        public void UnknownRollNoEmployeeCodeAndAccNoAreReported()
        {
            var site = new Site();
            // Each lookup reports an unknown roll number or employee code as a message in its
            // reply.
            Assert.Contains("Invalid roll number", (string)site.Call("issuetostudent", "GetStudent", "81XX999"));
            Assert.Contains("Invalid roll number", (string)site.Call("studentreturns", "FillStudent", "81XX999"));
            Assert.Contains("Invalid Employee Code", (string)site.Call("staffreturns", "FillStaff", "E81999"));
            // For an unknown acc no, GetBookDetails answers with exactly this text and no HTML.
            Assert.Equal("Invalid acc no", (string)site.Call("issuetostudent", "GetBookDetails", "819999"));
            Assert.Contains("Invalid acc no", (string)site.Call("Library_bookrenewal", "ShowIssueDetails", "819999", true));
        }

        // "yy-nnn" is yy + the college code (web.config) + 0nnn: 21-501 is the sample's 21521A0501.
        [Fact]
        public void RollNoShorthandFindsTheStudent()
        {
            Assert.Contains("Divya Menon", (string)new Site().Call("issuetostudent", "GetStudent", "21-501"));
        }

        [Fact]
        public void BooksLimitReachedStopsIssue()
        {
            long student = Student("81CS008");
            Book("81081"); Book("81082"); Book("81083"); Book("81084");
            var site = new Site();
            // Three copies use up all three of the student's tickets.
            Assert.Equal("", (string)site.Call("issuetostudent", "IssueBook", student, "81081|81082|81083|", "G", "S", "", "", "", "", ""));
            string member = (string)site.Call("issuetostudent", "GetStudent", "81CS008");
            // Once the tickets are used up, the member panel says so and drops the acc no input.
            Assert.Contains("Already you have taken 3 books", member);
            Assert.DoesNotContain("txtAccNo", member);
            // A fourth issue is refused, and the copy stays available.
            Assert.StartsWith("Books limit reached", (string)site.Call("issuetostudent", "IssueBook", student, "81084|", "G", "S", "", "", "", "", ""));
            Assert.Equal("A", Status("81084"));
        }

        [Fact]
        public void ABookAlreadyIssuedCannotBeIssuedAgain()
        {
            long student = Student("81CS009");
            long other = Student("81CS010");
            Book("81091");
            var site = new Site();
            Assert.Equal("", (string)site.Call("issuetostudent", "IssueBook", student, "81091|", "G", "S", "", "", "", "", ""));
            // For a copy already on loan, this message comes back instead of its details.
            Assert.Equal("Already issued !", (string)site.Call("issuetostudent", "GetBookDetails", "81091"));
            // The second borrower is refused, and the count proves that no second circulation row
            // was written.
            Assert.NotEqual("", (string)site.Call("issuetostudent", "IssueBook", other, "81091|", "G", "S", "", "", "", "", ""));
            Assert.Equal(1L, Site.Scalar("select count(*) from circulation c join books b using (book_id) where b.acc_no = '81091'"));
        }
    }
}
