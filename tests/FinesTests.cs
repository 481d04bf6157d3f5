/*
 * Exercises the library fine and rule pages: fines receipts, ticket limits, fine settings, extra
 * books, one day's transactions, and the accession, student and staff history views. Helpers seed
 * students, copies and already-returned loans with chosen ids. Hidden scrapes the hidden inputs
 * from a fines table so that Pay can send them back with edited amounts, the same round trip the
 * receipt page makes. Results are checked in the returned HTML and in rows read back with
 * Site.Scalar. The test that changes the global fine settings restores them in a finally block.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace CAP.Tests
{
    // Fines receipt, library rules, day transactions and accession history. Own rows use ids 81020-81099.
    public class FinesTests
    {
        /// <summary>
        /// Page class names passed to Site.Call.
        /// </summary>
        const string Fines = "Library_libfinesreceipt", Rules = "Library_librules", History = "Library_accessionhistory";

        static void Student(int id)
        {
            // The roll number is F followed by the id, so 81021 gives F81021, which the lookups
            // below use.
            Site.Sql($"insert into students (student_id, roll_no, student_name, course_id, branch_id, semester_id, section_id) " +
                     $"values ({id}, 'F{id}', 'Fines Student {id}', 1, 1, 5, 1)");
        }

        static void Book(int id)
        {
            // acc_no follows the same pattern, F plus the id.
            Site.Sql($"insert into books (book_id, acc_no, acc_prefix, acc_serial, edition_id) values ({id}, 'F{id}', 'F', {id}, 1)");
        }

        // A returned issue; borrower is "student_id, n" or "employee_id, n".
        static void Issue(int id, int book, string borrower, string issued, string returned, int fine)
        {
            // Splitting "student_id, 81021" on ", " yields the column and then the value.
            string[] b = borrower.Split(", ");
            // The due date is 14 days after issue and the return date is given, so each row is a
            // closed loan carrying its fine, with fine_paid left to the column default.
            Site.Sql($"insert into circulation (issue_id, book_id, {b[0]}, issue_date, due_date, return_date, fine_amount) " +
                     $"values ({id}, {book}, {b[1]}, '{issued}', '{issued}'::date + 14, '{returned}', {fine})");
        }

        static string[] Hidden(string html)
        {
            // Captures each hidden input's value in page order; the tests send a fines array with
            // one entry per captured value.
            var ms = Regex.Matches(html, "<td style='display:none'><input type='hidden' value='([^']*)'");
            var values = new string[ms.Count];
            for (int i = 0; i < ms.Count; i++)
            {
                values[i] = ms[i].Groups[1].Value;
            }
            return values;
        }

        static string Pay(Site site, int student, string amount, string[] hidden, string[] fines)
        {
            // The receipt date, roll number and payer name are fixed. The ampersand in the payer
            // name checks escaping on the receipt.
            return (string)site.Call(Fines, "SaveFineReceipt", student, amount, "10/12/2026", "F" + student, "Fines & Co", "", hidden, fines);
        }

        [Fact]
        public void PaysAStudentsFinesWithOneEditedDown()
        {
            Student(81021);
            Book(81021);
            Book(81022);
            Issue(81021, 81021, "student_id, 81021", "2026-01-01", "2026-01-20", 5);
            Issue(81022, 81022, "student_id, 81021", "2026-02-01", "2026-02-25", 40);
            var site = new Site();
            Assert.Contains("Library_libfinesreceipt", site.Get("Library/libfinesreceipt.aspx"));
            // F00000 matches no student.
            Assert.Contains("Invalid roll number", (string)site.Call(Fines, "ShowLibraryFines", "F00000"));

            string fines = (string)site.Call(Fines, "ShowLibraryFines", "F81021");
            Assert.Contains("F81022", fines);
            // The total due is 5 + 40 = 45.
            Assert.Contains("id='tdtotalamount'>45<", fines);
            // Pays 30 with the second fine edited down from 40 to 25, since 5 + 25 = 30.
            string receipt = Pay(site, 81021, "30", Hidden(fines), new[] { "5", "25" });

            // The receipt number shown is the newest receipt row for this student.
            Assert.Contains("S.No : " + Site.Scalar("select max(receipt_id) from fine_receipts where student_id = 81021"), receipt);
            Assert.Contains("Rupees Thirty Only", receipt);
            Assert.Contains("Received with thanks from Fines &amp; Co ( F81021 )", receipt);
            // Nothing stays due, so the edited amount must replace fine_amount: 40 cut to 25 with
            // 25 paid leaves 0. sum over integers is bigint in PostgreSQL, hence the long 0L.
            Assert.Equal(0L, Site.Scalar("select sum(fine_amount - fine_paid) from circulation where student_id = 81021"));
            Assert.Equal(25, Site.Scalar("select fine_paid from circulation where issue_id = 81022"));
            // With no dues left, the page says so.
            Assert.Contains("No library dues", (string)site.Call(Fines, "ShowLibraryFines", "F81021"));
        }

        [Fact]
        public void TheReceiptTotalIsTheSumOfTheEditedFines()
        {
            Student(81023);
            Book(81023);
            Issue(81023, 81023, "student_id, 81023", "2026-03-01", "2026-03-30", 20);
            var site = new Site();
            string[] hidden = Hidden((string)site.Call(Fines, "ShowLibraryFines", "F81023"));

            // An amount of 20 against an edited fine of 12 is rejected, and the message quotes the
            // total.
            Assert.Contains("must equal the total of the fines (12)", Pay(site, 81023, "20", hidden, new[] { "12" }));
            // The failed save writes no receipt row.
            Assert.Equal(0L, Site.Scalar("select count(*) from fine_receipts where student_id = 81023"));
            // A hidden value the page never issued is refused outright.
            Assert.Equal("Invalid inputs", Pay(site, 81023, "12", new[] { "tampered" }, new[] { "12" }));
        }

        [Fact]
        public void TheReceiptGivesTheAmountInWords()
        {
            Student(81024);
            Book(81024);
            Issue(81024, 81024, "student_id, 81024", "2026-04-01", "2026-04-30", 1234567);
            var site = new Site();
            string[] hidden = Hidden((string)site.Call(Fines, "ShowLibraryFines", "F81024"));

            // 1234567 grouped the Indian way is 12,34,567: twelve lakh, thirty-four thousand, five
            // hundred sixty-seven.
            Assert.Contains("Rupees Twelve Lakh Thirty Four Thousand Five Hundred Sixty Seven Only",
                Pay(site, 81024, "1234567", hidden, new[] { "1234567" }));
        }

        [Fact]
        public void TicketLimitsAreAddedChangedListedAndDeleted()
        {
            // Adds a course of its own for the rule to attach to.
            Site.Sql("insert into courses (course_id, course_name) values (81020, 'Fines Course')");
            var site = new Site();
            Assert.Contains("ctl00_CapPlaceHolder_ddlDesig", site.Get("Library/librules.aspx"));

            // Serial 0 adds a rule, and the empty reply means success.
            Assert.Equal("", (string)site.Call(Rules, "SaveLibraryRules", 0, 81020, 0, 3, 1, 0, 0));
            // A second new rule for the same course is refused.
            Assert.NotEqual("", (string)site.Call(Rules, "SaveLibraryRules", 0, 81020, 0, 4, 1, 0, 0));
            int serial = (int)Site.Scalar("select serial_no from library_rules where course_id = 81020");
            // Passing the stored serial updates that rule instead of adding one.
            Assert.Equal("", (string)site.Call(Rules, "SaveLibraryRules", serial, 81020, 0, 6, 2, 1, 1));
            // The list shows 6 then 1, 1, 2, so its columns are not in the call's argument order
            // (6, 2, 1, 1).
            Assert.Contains("Fines Course</td><td>6</td><td>1</td><td>1</td><td>2</td>", (string)site.Call(Rules, "ShowLibraryTickets", "C", true, true));

            Assert.Equal("", (string)site.Call(Rules, "DeleteLibraryRule", serial));
            // After deletion the course no longer appears in the list.
            Assert.DoesNotContain("Fines Course", (string)site.Call(Rules, "ShowLibraryTickets", "C", true, true));
        }

        [Fact]
        public void ChangedFineSettingsAreTheOnesCirculationReads()
        {
            var site = new Site();
            // Saves the current settings in UpdateFines' comma format, 14 values and a trailing
            // comma. fine_period3 is left out, matching the 14 values the test sends.
            string saved = (string)Site.Scalar("select concat_ws(',', no_of_renewals, lending_period, fine_period1, period1_fine, fine_period2, " +
                "period2_fine, period3_fine, bookbank_lending_period, bookbank_fine, welfare_lending_period, welfare_fine, replacement_charges, " +
                "ts_lending_period, nts_lending_period) || ',' from fine_settings");
            bool sundays = (bool)Site.Scalar("select exclude_sundays from fine_settings");
            // The settings are global, so the finally block restores them even when an assertion
            // fails.
            try
            {
                // Flips exclude_sundays and sets a 21-day lending period.
                Assert.Equal("", (string)site.Call(Rules, "UpdateFines", "3,21,5,1,10,2,4,90,1,60,1,250,45,20,", !sundays));
                Assert.Contains("Lending period</td><td>:</td><td>21</td>", (string)site.Call(Rules, "GetLibraryFines", true));
                var visitor = new Site(false);
                // The test expects calls from a Site built with false to be answered with a
                // sign-in prompt.
                Assert.Contains("sign in", (string)visitor.Call("LibraryRules", "UpdateFines", "3,30,5,1,10,2,4,90,1,60,"));
                Assert.Contains("sign in", (string)visitor.Call(Rules, "UpdateFines", "3,30,5,1,10,2,4,90,1,60,1,250,45,20,", sundays));
                // The stored settings still carry the 21 days rather than the 30 the refused calls
                // sent. fine_period3, which is not among the values sent, is expected to read 11.
                Assert.Equal("3,21,5,1,10,2,11,4,90,1,60,1,250,45,20," + !sundays, Site.Scalar(
                    "select concat_ws(',', no_of_renewals, lending_period, fine_period1, period1_fine, fine_period2, period2_fine, fine_period3, " +
                    "period3_fine, bookbank_lending_period, bookbank_fine, welfare_lending_period, welfare_fine, replacement_charges, " +
                    "ts_lending_period, nts_lending_period, case when exclude_sundays then 'True' else 'False' end) from fine_settings"));
                // library_fine over a fixed span is expected to be 7 under the flipped Sunday
                // setting.
                Assert.Equal(7, Site.Scalar("select library_fine('2023-12-31', '2024-01-06', 'G')"));
            }
            finally
            {
                // Restores the saved values and the original Sunday flag.
                site.Call(Rules, "UpdateFines", saved, sundays);
            }
        }

        [Fact]
        public void GivesAStudentExtraBooks()
        {
            Student(81025);
            var site = new Site();
            Assert.Contains("Invalid roll number", (string)site.Call(Rules, "ShowStudentDetails", "F00000"));
            // A student without extra books gets a Save button.
            Assert.Contains("value='Save'", (string)site.Call(Rules, "ShowStudentDetails", "F81025"));

            // Grants 2 extra books; after that the form shows 2 and an Update button.
            Assert.Equal("", (string)site.Call(Rules, "SaveExtraBooks", 81025, 2, "S"));
            string details = (string)site.Call(Rules, "ShowStudentDetails", "F81025");
            Assert.Contains("value='2' id='txtNoOfBooks'", details);
            Assert.Contains("value='Update'", details);
        }

        [Fact]
        public void ListsOneDaysTransactions()
        {
            Student(81026);
            Book(81026);
            Book(81027);
            // The student's issue and the staff member's return fall on the same day the report is
            // run for.
            Issue(81026, 81026, "student_id, 81026", "2001-02-03", "2001-02-10", 0);
            Issue(81027, 81027, "employee_id, 2", "2001-01-20", "2001-02-03", 0);
            var site = new Site();
            Assert.Contains("Library_libdaytransactions", site.Get("Library/libdaytransactions.aspx"));

            string report = (string)site.Call("Library_libdaytransactions", "ShowLibTransactions", "03/02/2001");
            // The regex also checks section order: the student's roll appears after STUDENTS
            // ISSUES and before STAFF ISSUES.
            Assert.Matches("STUDENTS ISSUES</td></tr><tr><td><table.*F81026.*STAFF ISSUES", report);
            // The returned copy and employee 2's name sit under STAFF RETURNS, before STUDENT
            // RENEWALS.
            Assert.Matches("STAFF RETURNS</td></tr><tr><td><table.*F81027.*Anitha Kumari.*STUDENT RENEWALS", report);
            // An empty date gives an empty reply.
            Assert.Equal("", (string)site.Call("Library_libdaytransactions", "ShowLibTransactions", ""));
        }

        [Fact]
        public void PagesThroughAnAccessionHistory()
        {
            Book(81030);
            // Twelve returned loans of copy 81030 to student 1, with ids 81031 to 81042 and each
            // issue date 20 days after the previous one.
            Site.Sql("insert into circulation (issue_id, book_id, student_id, issue_date, due_date, return_date) " +
                     "select 81030 + g, 81030, 1, date '2020-01-01' + 20 * g, date '2020-01-15' + 20 * g, date '2020-01-10' + 20 * g from generate_series(1, 12) g");
            var site = new Site();
            Assert.Contains("_fillStaff(this)", site.Get("Library/accessionhistory.aspx"));

            string page1 = (string)site.Call(History, "ShowAccessionHistory", "F81030", 1);
            // Pages hold 10 rows, so 12 loans give 10 on page 1 and 2 on page 2, and the selector
            // offers page 2.
            Assert.Equal(10, Regex.Matches(page1, "<tr name='data'>").Count);
            Assert.Contains("value='2'>2</option>", page1);
            string page2 = (string)site.Call(History, "ShowAccessionHistory", "F81030", 2);
            Assert.Equal(2, Regex.Matches(page2, "<tr name='data'>").Count);
            // The expected date is the first loan's issue date, so the history lists newest first
            // and page 2 holds the two oldest loans.
            Assert.Contains("21/01/2020", page2);
            Assert.Contains("Invalid Acc.No", (string)site.Call(History, "ShowAccessionHistory", "F00000", 1));
        }

        [Fact]
        public void ShowsAStudentsAndAStaffMembersHistory()
        {
            Student(81028);
            Book(81028);
            Issue(81028, 81028, "student_id, 81028", "2025-05-05", "2025-05-12", 0);
            // The same copy was also lent to employee 4001, so its history mixes a student loan
            // and a staff loan.
            Issue(81029, 81028, "employee_id, 4001", "2024-05-05", "2024-05-12", 0);
            // The ampersand in the name checks escaping in both views.
            Site.Sql("update students set student_name = 'Fines & Student 81028' where student_id = 81028");
            var site = new Site();
            Assert.Contains("<td align='left'>F81028</td><td align='left'>Fines &amp; Student 81028</td>", (string)site.Call(History, "ShowAccessionHistory", "F81028", 1));
            Assert.Contains("Fines &amp; Student 81028 (F81028)</td></tr></table></td></tr><tr><td valign='top'>",
                (string)site.Call(History, "StudentHistory", "F81028"));
            // An unknown roll number gives an empty reply here rather than a message.
            Assert.Equal("", (string)site.Call(History, "StudentHistory", "F00000"));

            // Employee 4001 is listed under the retired or resigned group with name R, and
            // EmployeeHistory takes that R back.
            Assert.Contains("<optgroup label='Retiered/Resigned Staff'><option value='4001' name='R'>", (string)site.Call(History, "FillStaff", 1));
            Assert.Contains("F81028", (string)site.Call(History, "EmployeeHistory", 4001, "R"));
        }
    }
}
