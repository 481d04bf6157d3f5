/*
 * Seeds a small library fixture once for the class, then drives the report pages through Site.
 * Each test calls a page's Ajax methods by name, takes the returned HTML as a string, and checks
 * that expected rows, totals or headings appear or are absent. Every seed insert uses on conflict
 * do nothing, so reruns against the same database keep working. Tests that add rows either reuse
 * fixed ids under the same guard or delete those rows again. The purchase figures and several
 * master names checked below come from rows not inserted by this class.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace CAP.Tests
{
    // Reports read rows seeded here in June 2001 (a range no other test uses); ids and acc. nos start with 8106.
    public class ReportsTests
    {
        /// <summary>
        /// Ajax type name of the libreports page, passed as the first argument to Site.Call.
        /// </summary>
        const string L = "Library_libreports";

        /// <summary>
        /// Runs once before the first test of the class. Two students share course, branch,
        /// semester and section. Only R8106A borrows, so R8106B stays idle for the non-users
        /// report. RP1 and RP2 have status 'A', and RP4 and RP5 have status 'R'. No RP3 row is
        /// inserted, and the missing accession test relies on that gap. R8106A's issues 81061 and
        /// 81063 carry fines 4 and 3. Receipt 81061 of 5 is split into items of 2 and 3 over those
        /// same two issues.
        /// </summary>
        static ReportsTests()
        {
            Site.Sql(@"
insert into students (student_id, roll_no, student_name, course_id, branch_id, semester_id, section_id, batch)
    values (81061, 'R8106A', 'Report Student', 1, 1, 5, 2, 2001), (81062, 'R8106B', 'Idle Student', 1, 1, 5, 2, 2001)
    on conflict do nothing;
insert into book_editions (edition_id, title_id, enclose_item, bill_no) values (81061, 5, 'Map', '') on conflict do nothing;
insert into books (book_id, acc_no, acc_prefix, acc_serial, edition_id, status, department_id, course_id, accession_date) values
    (81061, 'RP1', 'RP', 1, 81061, 'A', null, null, '2001-05-01'), (81062, 'RP2', 'RP', 2, 81061, 'A', 3, 2, '2001-05-01'),
    (81064, 'RP4', 'RP', 4, 81061, 'R', 3, 2, '2001-05-01'), (81065, 'RP5', 'RP', 5, 81061, 'R', null, null, '2001-05-01') on conflict do nothing;
insert into circulation (issue_id, book_id, student_id, employee_id, issue_date, due_date, return_date, fine_amount, fine_paid, issued_by, returned_to) values
    (81061, 81061, 81061, null, '2001-06-10', '2001-06-24', '2001-06-30', 4, 0, 1, 1),
    (81062, 81062, null, 3, '2001-06-05', '2001-06-20', '2001-06-30', 0, 0, 1, 1),
    (81063, 81064, 81061, null, '2001-06-11', '2001-06-25', '2001-06-29', 3, 0, null, null)
    on conflict do nothing;
insert into fine_receipts (receipt_id, student_id, paid_date, paid_amount, received_by) values (81061, 81061, '2001-06-30', 5, 1) on conflict do nothing;
insert into fine_receipt_items (receipt_id, issue_id, amount) values (81061, 81061, 2), (81061, 81063, 3) on conflict do nothing;");
        }

        /// <summary>
        /// The Ajax methods answer with a JSON string, and this cast yields the raw HTML, or null
        /// for a JSON null.
        /// </summary>
        static string Text(JToken value)
        {
            return (string)value;
        }

        [Fact]
        public void IssuesBetweenDatesIncludeTheLastDayAndGroupByUser()
        {
            var site = new Site();
            // The page itself must load and contain its click handler before its methods are
            // called.
            Assert.Contains("_onShowClick", site.Get("Library/libreports.aspx?rpttype=I"));
            // Dates are day/month/year. The range ends on the day issue 81061 was made, so R8106A
            // appearing shows that the end day is inclusive. RP4 was issued on 81063 one day later
            // and must be absent.
            string html = Text(site.Call(L, "ShowReport", "I", "01/06/2001", "10/06/2001", false, "A", "", ""));
            Assert.Contains("R8106A", html);
            Assert.Contains("E1003", html);
            Assert.DoesNotContain("RP4", html);
            // With the flag set and "S", rows are grouped under the issuing user. The seed uses
            // issued_by 1, and the expected heading names the tester account. The staff row is
            // expected to drop out.
            string byUser = Text(site.Call(L, "ShowReport", "I", "01/06/2001", "10/06/2001", true, "S", "", ""));
            Assert.Contains("Employee:&nbsp;tester", byUser);
            Assert.DoesNotContain("E1003", byUser);
            // A range with no circulation rows yields the "No data found" text, not an empty
            // table.
            Assert.Contains("No data found", Text(site.Call(L, "ShowReport", "I", "01/01/2000", "02/01/2000", false, "A", "", "")));
        }

        [Fact]
        public void BooksOutShowOverdueOnlyWhenAsked()
        {
            // Adds two open issues dated relative to today. RP2 goes to R8106B, due yesterday, and
            // RP4 goes to R8106A, due today. Only the first is past due, so the overdue list keeps
            // R8106B and drops R8106A, while the full list shows both.
            Site.Sql("insert into circulation (issue_id, book_id, student_id, issue_date, due_date) values " +
                     "(81064, 81062, 81062, current_date - 30, current_date - 1), (81065, 81064, 81061, current_date, current_date) on conflict do nothing");
            var site = new Site();
            string all = Text(site.Call(L, "ShowIssuedBooks", false, "S"));
            Assert.Contains("R8106B", all);
            Assert.Contains("R8106A", all);
            string overdue = Text(site.Call(L, "ShowIssuedBooks", true, "S"));
            Assert.Contains("R8106B", overdue);
            Assert.DoesNotContain("R8106A", overdue);
            // Removes the two open issues so later reports over current loans don't see them. The
            // fixed ids and the conflict guard let a rerun insert them again.
            Site.Sql("delete from circulation where issue_id in (81064, 81065)");
        }

        [Fact]
        public void ReturnsBetweenDates()
        {
            var site = new Site();
            // The two-day range covers all three seeded returns. RP4 was returned by a student on
            // the first day, and RP1 and the staff loan of RP2 on the second, so both the student
            // and the staff sections must appear.
            string html = Text(site.Call(L, "ShowReport", "R", "29/06/2001", "30/06/2001", false, "A", "", ""));
            Assert.Contains("STUDENTS RETURNS", html);
            Assert.Contains("RP4", html);
            Assert.Contains("STAFF RETURNS", html);
            Assert.Contains("No data found", Text(site.Call(L, "ShowReport", "R", "01/07/2001", "02/07/2001", false, "A", "", "")));
        }

        [Fact]
        public void FinesCollectedAreTotalledByDateUserStudentAndAccNo()
        {
            var site = new Site();
            // "D" totals per day. The only receipt paid 5, and the day's total shows it with two
            // decimals.
            string byDate = Text(site.Call(L, "ShowReport", "F", "30/06/2001", "30/06/2001", false, "D", "", ""));
            Assert.Contains("TOTAL AMOUNT ON 30/06/2001</td><td align='right' class='headcellBorder'>5.00", byDate);
            // "U" totals per receiving user. received_by 1 again appears as tester in the expected
            // heading.
            string byUser = Text(site.Call(L, "ShowReport", "F", "01/06/2001", "30/06/2001", false, "U", "", ""));
            Assert.Contains("TOTAL AMOUNT COLLECTED BY tester</td><td align='right' class='headcellBorder'>5.00", byUser);
            // Searches by roll number and by accession number pass empty dates. RP4's line comes
            // from the receipt item of 3 against issue 81063.
            Assert.Contains("5.00", Text(site.Call(L, "ShowReport", "F", "", "", false, "S", "R8106A", "")));
            Assert.Contains("Acc.No:RP4", Text(site.Call(L, "ShowReport", "F", "", "", false, "A", "", "RP4")));
            Assert.Contains("No data found", Text(site.Call(L, "ShowReport", "F", "", "", false, "S", "NOSUCH", "")));
        }

        [Fact]
        public void FineDuesAreSummedPerStudent()
        {
            var site = new Site();
            // R8106A's due of 7.00 is the sum of the fine amounts 4 and 3 on issues 81061 and
            // 81063. The expected row also checks the course, semester and branch text built from
            // the student's ids.
            string perStudent = Text(site.Call(L, "ShowReport", "D", "", "", false, "S", "", ""));
            Assert.Contains("R8106A</td><td class='cellBorder' align='left'>Report Student</td><td class='cellBorder' align='left'>B.Tech, V Sem, Computer Science and Engineering</td><td  align='right' class='cellBorder' >7.00", perStudent);
            // "D" lists dues per issue, and RP4's fined issue must be among them.
            Assert.Contains("RP4", Text(site.Call(L, "ShowReport", "D", "", "", false, "D", "", "")));
        }

        [Fact]
        public void PurchasesNewArrivalsAndMissingAccNos()
        {
            var site = new Site();
            // The total, its amount in words and the invoice number come from purchase rows
            // outside this seed.
            string purchases = Text(site.Call(L, "PurchasesReport", "01/06/2024", "30/06/2024", 0, ""));
            Assert.Contains("3180.00", purchases);
            Assert.Contains("Rupees Three Thousand One Hundred Eighty", purchases);
            Assert.Contains("INV/2024/311", Text(site.Call(L, "PurchaseReportByInvoice", "01/06/2024", "30/06/2024")));
            Assert.Contains("2001-2002", Text(site.Call(L, "PurchasesByYearwise")));
            // RP has serials 1, 2, 4 and 5, so serial 3 is reported as missing for the year
            // holding those accession dates.
            Assert.Contains("RP3", Text(site.Call(L, "ShowMissingAccNosByYearwise", "2001-2002")));
            // In the later year, RQ has serials 1 and 3, so RQ2 is its only gap. RR1 and RR2 leave
            // no gap. The exact cell checks that RQ2 is printed on its own.
            Site.Sql("insert into books (book_id, acc_no, acc_prefix, acc_serial, edition_id, accession_date) values (81071, 'RQ1', 'RQ', 1, 81061, '2002-06-01'), " +
                     "(81073, 'RQ3', 'RQ', 3, 81061, '2002-06-01'), (81074, 'RR1', 'RR', 1, 81061, '2002-06-01'), (81075, 'RR2', 'RR', 2, 81061, '2002-06-01') on conflict do nothing");
            Assert.Contains("<td valign='top'>RQ2<br/></td>", Text(site.Call(L, "ShowMissingAccNosByYearwise", "2002-2003")));
            // "NA" over a single day lists the copies accessioned that day. Every seeded RP book
            // belongs to edition 81061 of title 5, whose title is expected here.
            Assert.Contains("A Textbook of Machine Design", Text(site.Call(L, "ShowReport", "NA", "01/05/2001", "01/05/2001", false, "A", "", "")));
        }

        [Fact]
        public void ReferenceAccessoriesNonUsersAndMissingDepartments()
        {
            var site = new Site();
            // RP4 is a status 'R' copy with department 3 and course 2. The parallel arrays carry
            // the ids and display names of the chosen entries.
            Assert.Contains("RP4", Text(site.Call(L, "ReferenceBooks", 3, 2, new[] { 3 }, new[] { 2 }, new[] { "MECH" }, new[] { "MBA" })));
            // With -All-, the page's script adds entry 0 for copies without a course/department.
            string all = Text(site.Call(L, "ReferenceBooks", 0, 0, new[] { 3, 0 }, new[] { 2, 0 }, new[] { "MECH", "No department" }, new[] { "MBA", "No course" }));
            // RP5 has neither course nor department, so it must be listed after both the "No
            // course" and the "No department" headings.
            Assert.Matches("No course.*No department.*RP5", all);
            // Edition 81061 encloses a Map, and RP1 is one of its copies.
            string maps = Text(site.Call(L, "AccessoriesReport", "Map", 0, 0, "", "", "Map"));
            Assert.Contains("RP1", maps);
            // R8106B has no circulation row in the seed.
            Assert.Contains("R8106B", Text(site.Call(L, "ShowLibNonUsers")));
            // RP1 was seeded with a null department.
            Assert.Contains("RP1", Text(site.Call(L, "FillMissingDepartmentAccnos")));
        }

        [Fact]
        public void StudentAndStaffLists()
        {
            var site = new Site();
            Assert.Contains("ddlCBSCourse", site.Get("Library/listreport.aspx?rpttype=S"));
            // The & in the branch name must come back HTML-encoded in the heading.
            string students = Text(site.Call("Library_listreport", "ShowStudentsList", 1, 5, "B.Tech", "CS & E", "V Semester", 2));
            Assert.Contains("STUDENTS LIST (B.Tech, V Semester, CS &amp; E)", students);
            Assert.Contains("R8106A", students);
            Assert.DoesNotContain("21CS001", students);
            string previous = Text(site.Call("Library_listreport", "ShowPreviousStudents", 2001, 1, "CS & E", 1, "B.Tech"));
            Assert.Contains("R8106B", previous);
            Assert.Contains("2001 B.Tech STUDENTS LIST ( CS &amp; E )", previous);
            // Staff list headings echo the given names with & encoded.
            Assert.Contains("LIST  OF R &amp; D", Text(site.Call("Library_listreport", "ShowStaffList", 1, "R & D", "T", 0, "T", "")));
            Assert.Contains("LIST  OF Lab &amp; Library Assistant(s)", Text(site.Call("Library_listreport", "ShowAllDepartmentsStaffList", 0, new[] { 1 }, new[] { "CSE" }, "T", 5, "N", "Lab & Library Assistant")));
            Assert.Contains("Department :&nbsp;R &amp; D", Text(site.Call("Library_listreport", "ShowAllDepartmentsStaffList_Old", 0, new[] { 1 }, new[] { "R & D" }, "T", 0, "N", "")));
            string staff = Text(site.Call("Library_listreport", "ShowStaffList", 0, "", "T", 0, "N", ""));
            Assert.Contains("Ramesh Naidu", staff);
            Assert.DoesNotContain("Venkat Rao", staff);
            Assert.Contains("Lab Assistant", Text(site.Call("Library_listreport", "FillDesignations", "N")));
        }

        [Fact]
        public void GeneralReportAndItsMissingAccNos()
        {
            var site = new Site();
            Assert.Contains("GeneralLibraryReport", site.Get("Library/rptlibgeneral.aspx"));
            // Adds a department, a title containing an ampersand, and two copies of it. RP8 has no
            // department and RP9 is in the new department, so the general report gets both a named
            // department row and a "No department" row.
            Site.Sql("insert into departments (department_id, department_name) values (81069, 'Zoology 8106') on conflict do nothing; " +
                     "insert into titles (title_id, title, call_no) values (81069, 'Tests & Measures 8106', '8106.T') on conflict do nothing; " +
                     "insert into book_editions (edition_id, title_id) values (81069, 81069) on conflict do nothing; " +
                     "insert into books (book_id, acc_no, acc_prefix, acc_serial, edition_id, department_id) values " +
                     "(81068, 'RP8', 'RP', 8, 81069, null), (81069, 'RP9', 'RP', 9, 81069, 81069) on conflict do nothing");
            string html = Text(site.Call("Library_rptlibgeneral", "GeneralLibraryReport"));
            Assert.Contains("showMissingDepartmentAccnos('D',0)", html);
            Assert.Matches("Zoology 8106</td>.*No department</td>", html);
            // The 'D',0 detail lists copies without a department, here RP8 with its encoded title.
            Assert.Contains("<td align='left' class='cellBorder'>Tests &amp; Measures 8106</td>", Text(site.Call("Library_rptlibgeneral", "FillMissingDepartmentAccnos", "D", 0)));
            Assert.Contains("Mechanical Engineering", Text(site.Call("Library_rptlibgeneral", "GeneralLibraryReportByCourse", 0, new[] { 1, 2, 0 }, new[] { "B.Tech", "MBA", "None" })));
            // The 'C' detail lists copies without a course, which includes RP1.
            Assert.Contains("RP1", Text(site.Call("Library_rptlibgeneral", "FillMissingDepartmentAccnos", "C", 0)));
        }

        [Fact]
        public void EditsACirculationRecord()
        {
            var site = new Site();
            // The edit link for the returned student issue carries the issue id, book id,
            // accession number, status, member type and roll number.
            Assert.Contains("_editClick(81063,81064,'RP4','R','S','R8106A')", Text(site.Call("Library_rptlibgeneral", "FillMembersDetails", "S", "R")));
            Assert.Equal("0", Text(site.Call("Library_rptlibgeneral", "CheckBookId", "RP4")));
            Assert.Equal("1", Text(site.Call("Library_rptlibgeneral", "CheckBookId", "1001")));
            Assert.Equal("Issued", Text(site.Call("Library_rptlibgeneral", "IsBookAvailable", "1003")));
            // "T" stores the Clearance/TC remark on the record, which is then read straight from
            // the table.
            Assert.Equal("1", Text(site.Call("Library_rptlibgeneral", "UpdateBookTransaction", 81063, "RP4", "T")));
            Assert.Equal("Clearance/TC", (string)Site.Scalar("select remarks from circulation where issue_id = 81063"));
            // An unknown accession number returns an empty string instead of "1".
            Assert.Equal("", Text(site.Call("Library_rptlibgeneral", "UpdateBookTransaction", 81063, "NOSUCH", "R")));
            Assert.Equal("1", Text(site.Call("Library_rptlibgeneral", "UpdateBookTransaction", 81063, "RP4", "R")));
            // Correcting the returned record 81062 of RP2 while RP2 is out again on 81067: RP2 stays issued.
            Site.Sql("insert into circulation (issue_id, book_id, student_id, issue_date, due_date) values (81067, 81062, 81062, current_date, current_date + 14); " +
                     "update books set status = 'I' where book_id = 81062");
            // Correcting the old return of RP2 while issue 81067 holds it open must leave the
            // book's status as issued.
            Assert.Equal("1", Text(site.Call("Library_rptlibgeneral", "UpdateBookTransaction", 81062, "RP2", "R")));
            // The status is read before the cleanup and asserted after it, so the cleanup runs
            // even when the assertion fails.
            object status = Site.Scalar("select status::text from books where book_id = 81062");
            Site.Sql("delete from circulation where issue_id = 81067; update books set status = 'A' where book_id = 81062");
            Assert.Equal("I", status);
        }

        [Fact]
        public void MastersLists()
        {
            var site = new Site();
            Assert.Contains("_showReport", site.Get("Library/rptmasters.aspx"));
            // Authors get no fixed id here, so the insert is guarded by a not exists check. The
            // ampersand checks encoding in the list.
            Site.Sql("insert into authors (author_name) select 'Kernighan & Ritchie 8106' where not exists (select 1 from authors where author_name like 'Kernighan%8106')");
            string authors = Text(site.Call("Library_rptmasters", "ShowReport", "A", 0));
            Assert.Contains("Thomas H. Cormen", authors);
            Assert.Contains(">Kernighan &amp; Ritchie 8106</td>", authors);
            Assert.Contains("PHI Learning", Text(site.Call("Library_rptmasters", "ShowReport", "P", 0)));
            Assert.Contains("Universal Book Sellers", Text(site.Call("Library_rptmasters", "ShowReport", "S", 0)));
            // "T" with 3 lists titles for that id, and title 5 carries a details link.
            string titles = Text(site.Call("Library_rptmasters", "ShowReport", "T", 3));
            Assert.Contains("showTitleDetails(5)", titles);
            Assert.DoesNotContain("Marketing Management", titles);
            // ShowTitleDetails returns JSON text, and RP4 is a copy of edition 81061 of title 5.
            Assert.Contains("\"accno\":\"RP4\"", Text(site.Call("Library_rptmasters", "ShowTitleDetails", 5)));
        }
    }
}
