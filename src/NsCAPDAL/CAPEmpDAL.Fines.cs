/*
 * Serves the library's fines receipts, ticket rules, fine settings, day-transaction lists and
 * accession histories as SQL sent through Db, whose @pN placeholders take the following arguments
 * in order. The methods that return a string give "" when the data was saved and a message
 * otherwise; these checks run before any write. None of them catches exceptions, so database
 * errors reach the caller. ShowStudentLibraryFines lists the pending fines together with the
 * returnid values that SaveLibraryFine matches in fineReturns. The two fine constants and the
 * shared IssueFrom and TitleAuthors clauses keep the date format and joins the same across the
 * history queries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace NsCAPDAL
{
    // Data layer: members called only from fines pages.
    public partial class CAPEmpDAL
    {
        /// <summary>
        /// Turns the three circulation dates into DD/MM/YYYY text. A null return_date becomes '' so
        /// that a book still out shows a blank instead of a null.
        /// </summary>
        const string FinesDates = "to_char(c.issue_date, 'DD/MM/YYYY') as DateOfIssue, to_char(c.due_date, 'DD/MM/YYYY') as DueDate, " +
            "coalesce(to_char(c.return_date, 'DD/MM/YYYY'), '') as ReturnDate";
        // Returned books whose fine is not yet fully paid.
        const string FinesPending = " c.return_date is not null and c.fine_amount > c.fine_paid ";

        // libfinesreceipt: [0] the student, [1] the pending fines (FineAmount = outstanding); null for an unknown roll no.
        public DataSet ShowStudentLibraryFines(string rollNo)
        {
            // Both selects in the batch use the same trimmed roll no as @p0, and Db.Set gives one
            // table for each. A null rollNo is treated as "". The ordering by return date and then
            // issue id keeps the list stable, and the returnid column is the key SaveLibraryFine
            // looks for in fineReturns.
            DataSet ds = Db.Set(
                "select s.student_id as StudentId, s.student_name as StudentName, coalesce(sem.semester_name, '') as Semester, " +
                "coalesce(br.branch_name, '-') as Branch from students s left join semesters sem on sem.semester_id = s.semester_id " +
                "left join branches br on br.branch_id = s.branch_id where s.roll_no = @p0; " +
                "select b.acc_no as AccNo, to_char(c.issue_date, 'DD/MM/YYYY') as IssueDate, to_char(c.return_date, 'DD/MM/YYYY') as DOR, " +
                "c.fine_amount - c.fine_paid as FineAmount, c.issue_id as returnid from circulation c join book_copies b on b.book_id = c.book_id " +
                "join students s on s.student_id = c.student_id where s.roll_no = @p0 and" + FinesPending + "order by c.return_date, c.issue_id",
                (rollNo ?? "").Trim());
            // Only the student table is tested. A known student with nothing pending still gets
            // the set back, with an empty second table.
            return ds.Tables[0].Rows.Count == 0 ? null : ds;
        }

        // libfinesreceipt: settles all the student's pending fines, fineReturns (returnid, fineamount) overriding some;
        // paidAmount must equal their total. serialNo gets the receipt no.
        public string SaveLibraryFine(int studentId, string paidDate, double paidAmount, string remarks, ref int serialNo, short userId, DataTable fineReturns)
        {
            DateTime date;
            // paidDate must be exactly yyyy-MM-dd, for example "2024-03-05". The parsed value only
            // serves as a check; the original string is what goes to the database, cast there with
            // ::date.
            if (!DateTime.TryParseExact(paidDate ?? "", "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return "Enter the date of payment as dd/mm/yyyy";
            }
            // The outstanding amounts are read again from the database rather than taken from the
            // page, so the receipt covers exactly the rows that are still pending at save time.
            DataTable due = Db.Table("select c.issue_id, c.fine_amount - c.fine_paid as due from circulation c where c.student_id = @p0 and" +
                FinesPending + "order by c.issue_id", studentId);
            if (due.Rows.Count == 0)
            {
                return "No library dues to this student";
            }
            List<int> ids = new List<int>(), amounts = new List<int>();
            foreach (DataRow dr in due.Rows)
            {
                int id = Convert.ToInt32(dr["issue_id"]);
                // The filter string requires fineReturns to have a returnid column, and only the
                // first match is used. A null fineReturns means every due is paid in full.
                DataRow[] edited = fineReturns == null ? new DataRow[0] : fineReturns.Select("returnid = " + id);
                // An override is rounded to whole units with Math.Round's default to-even rule, so
                // 12.5 becomes 12 and 13.5 becomes 14. Without an override, the full outstanding
                // amount is used.
                int amount = edited.Length > 0 ? (int)Math.Round(Convert.ToDouble(edited[0]["fineamount"])) : Convert.ToInt32(dr["due"]);
                // A negative amount stops the save before anything is written.
                if (amount < 0)
                {
                    return "A fine cannot be negative";
                }
                ids.Add(id);
                amounts.Add(amount);
            }
            int total = 0;
            amounts.ForEach(a => total += a);
            // The amounts are summed as int, and paidAmount must match that total within 0.001.
            // For dues of 30 and 45 with no overrides, 75 is accepted and 74.5 is refused.
            if (Math.Abs(total - paidAmount) > 0.001)
            {
                return "The paying amount (" + paidAmount + ") must equal the total of the fines (" + total + ")";
            }
            // This is one statement with data-modifying CTEs. r inserts the receipt and returns
            // its id. a pairs ids[k] with amounts[k] by unnesting the two parallel arrays. i
            // writes one item per pair under that receipt. u sets both fine_amount and fine_paid
            // to fine_paid + amount, so the row stops being pending. For example, a fine of 50
            // with 20 paid and an override of 10 ends with both at 30. Being a single statement,
            // the parts apply together or not at all, and serialNo is assigned only once the
            // statement succeeds.
            serialNo = Convert.ToInt32(Db.Scalar(
                "with r as (insert into fine_receipts (student_id, paid_date, paid_amount, remarks, received_by) " +
                "values (@p0, @p1::date, @p2, @p3, @p4) returning receipt_id), " +
                "a as (select * from unnest(@p5::int[], @p6::int[]) as a(issue_id, amount)), " +
                "i as (insert into fine_receipt_items (receipt_id, issue_id, amount) select r.receipt_id, a.issue_id, a.amount from r, a), " +
                "u as (update circulation c set fine_amount = c.fine_paid + a.amount, fine_paid = c.fine_paid + a.amount from a where c.issue_id = a.issue_id) " +
                "select receipt_id from r",
                studentId, paidDate, paidAmount, remarks ?? "", userId, ids.ToArray(), amounts.ToArray()));
            return "";
        }

        // librules: serialNo 0 adds the tickets of a course or a designation, else updates that rule; "" when saved.
        public string UpdateLibraryRules(int serialNo, int issueBooks, int refBooks, int bookbankBooks, int courseId, int desigId, int swTickets)
        {
            // Exactly one of courseId and desigId must be positive; both or neither is refused.
            if ((courseId > 0) == (desigId > 0))
            {
                return "Select a course or a designation";
            }
            // An id that isn't positive becomes null, which stores NULL. In the duplicate check,
            // "= NULL" never matches, so only the chosen course or designation is compared.
            object course = courseId > 0 ? (object)courseId : null, desig = desigId > 0 ? (object)desigId : null;
            // The rule being edited is excluded through serial_no <> @p0. A new rule passes 0
            // here.
            if (Convert.ToInt64(Db.Scalar("select count(*) from library_rules where serial_no <> @p0 and (course_id = @p1 or designation_id = @p2)",
                serialNo, course, desig)) > 0)
            {
                return "Tickets for this " + (courseId > 0 ? "course" : "designation") + " exist already; edit them";
            }
            // Both statements receive the same argument list; the insert simply does not reference
            // @p0.
            string sql = serialNo == 0
                ? "insert into library_rules (course_id, designation_id, issue_tickets, ref_tickets, bookbank_tickets, sw_issue_tickets) values (@p1, @p2, @p3, @p4, @p5, @p6)"
                : "update library_rules set course_id = @p1, designation_id = @p2, issue_tickets = @p3, ref_tickets = @p4, bookbank_tickets = @p5, sw_issue_tickets = @p6 where serial_no = @p0";
            // Execute gives the number of rows affected. An update whose serialNo matches no row
            // affects 0 and returns "Rule not found".
            return Db.Execute(sql, serialNo, course, desig, issueBooks, refBooks, bookbankBooks, swTickets) == 1 ? "" : "Rule not found";
        }

        // librules, LibraryRules: [0] the ticket rules (both pages' columns), [1] the fine settings.
        public DataSet GetLibraryRules()
        {
            // UserType is 'E' for a rule with no course (a designation rule) and 'S' otherwise.
            // GenTickets repeats issue_tickets under a second name. The second table reads only
            // setting_id 1, which is the row UpdateLibraryFines writes, and it is empty until the
            // first save.
            return Db.Set(
                "select r.serial_no as SerialNo, coalesce(r.course_id, 0) as CourseId, coalesce(r.designation_id, 0) as DesignationId, " +
                "coalesce(c.course_name, '') as CourseName, coalesce(d.designation, '') as Designation, r.issue_tickets as IssueTickets, " +
                "r.ref_tickets as RefTickets, r.bookbank_tickets as BookbankTickets, r.sw_issue_tickets as SWIssueTickets, " +
                "case when r.course_id is null then 'E' else 'S' end as UserType, r.issue_tickets as GenTickets " +
                "from library_rules r left join courses c on c.course_id = r.course_id left join designations d on d.designation_id = r.designation_id " +
                "order by c.course_name, d.designation; " +
                "select no_of_renewals as NoOfRenewals, lending_period as LendingPeriod, fine_period1 as FinePeriod1, period1_fine as Period1Fine, " +
                "fine_period2 as FinePeriod2, period2_fine as Period2Fine, fine_period3 as FinePeriod3, period3_fine as Period3Fine, " +
                "bookbank_lending_period as BookBankLendingPeriod, bookbank_fine as BookBankFine, welfare_lending_period as WelfareLendingPeriod, " +
                "welfare_fine as WelfareFine, replacement_charges as ReplacementCharges, ts_lending_period as TSLendingPeriod, " +
                "nts_lending_period as NTSLendingPeriod, exclude_sundays as excludesundays from fine_settings where setting_id = 1");
        }

        // librules, LibraryRules: the one fine_settings row that circulation applies; the last slab starts the day after the second.
        public string UpdateLibraryFines(int renewals, int lending, int finePeriod1, int period1Fine, int finePeriod2, int period2Fine, int period3Fine, int replacementCharges, int bbLending, int bbFine, int welfareLending, int welfareFine, int tsLending, int ntsLending, bool excludeSundays)
        {
            // Every number must lie between 0 and 32000; excludeSundays is not part of this range
            // check.
            int[] values = { renewals, lending, finePeriod1, period1Fine, finePeriod2, period2Fine, period3Fine, replacementCharges, bbLending, bbFine, welfareLending, welfareFine, tsLending, ntsLending };
            if (Array.Exists(values, v => v < 0 || v > 32000))
            {
                return "Enter numbers from 0 to 32000";
            }
            // Equal periods are allowed; only a second period ending before the first is refused.
            if (finePeriod2 < finePeriod1)
            {
                return "The second fine period must not end before the first";
            }
            // This is an upsert on setting_id 1: the first save inserts the row and later saves
            // overwrite it. fine_period3 has no argument of its own and is written as @p4 + 1, so
            // finePeriod2 = 30 gives 31. Because of that, period3Fine is @p6 and every later
            // argument is one placeholder lower than its column's position.
            Db.Execute(
                "insert into fine_settings (setting_id, no_of_renewals, lending_period, fine_period1, period1_fine, fine_period2, period2_fine, " +
                "fine_period3, period3_fine, replacement_charges, bookbank_lending_period, bookbank_fine, welfare_lending_period, welfare_fine, " +
                "ts_lending_period, nts_lending_period, exclude_sundays) values (1, @p0, @p1, @p2, @p3, @p4, @p5, @p4 + 1, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14) " +
                "on conflict (setting_id) do update set no_of_renewals = excluded.no_of_renewals, lending_period = excluded.lending_period, " +
                "fine_period1 = excluded.fine_period1, period1_fine = excluded.period1_fine, fine_period2 = excluded.fine_period2, " +
                "period2_fine = excluded.period2_fine, fine_period3 = excluded.fine_period3, period3_fine = excluded.period3_fine, " +
                "replacement_charges = excluded.replacement_charges, bookbank_lending_period = excluded.bookbank_lending_period, " +
                "bookbank_fine = excluded.bookbank_fine, welfare_lending_period = excluded.welfare_lending_period, welfare_fine = excluded.welfare_fine, " +
                "ts_lending_period = excluded.ts_lending_period, nts_lending_period = excluded.nts_lending_period, exclude_sundays = excluded.exclude_sundays",
                renewals, lending, finePeriod1, period1Fine, finePeriod2, period2Fine, period3Fine, replacementCharges, bbLending, bbFine,
                welfareLending, welfareFine, tsLending, ntsLending, excludeSundays);
            return "";
        }

        // librules
        public string DeleteLibraryRule(int serialNo)
        {
            // Execute returns the number of rows removed; 0 means the serial no matched nothing.
            return Db.Execute("delete from library_rules where serial_no = @p0", serialNo) == 1 ? "" : "Rule not found";
        }

        // librules: the student and the books allowed over the course limit (0 when none).
        public DataTable ShowStudentExtraIssueBooks(string rollNo)
        {
            // The inner join on courses drops a student with no matching course row. A student
            // without a student_extra_books row gets 0. An unknown roll no gives an empty table.
            return Db.Table(
                "select s.student_id as StudentId, s.student_name as StudentName, c.course_name as Course, br.branch_name as Branch, " +
                "coalesce(sem.semester_name, '') as Semester, coalesce(x.no_of_books, 0) as NoOfBooks from students s " +
                "join courses c on c.course_id = s.course_id left join branches br on br.branch_id = s.branch_id " +
                "left join semesters sem on sem.semester_id = s.semester_id left join student_extra_books x on x.student_id = s.student_id " +
                "where s.roll_no = @p0", (rollNo ?? "").Trim());
        }

        // librules: mode 'S' save or 'U' update; both keep one row per student.
        public string SaveStudentExtraBooks(int studentId, int noOfBooks, char mode)
        {
            // The count must be from 0 to 99; nothing is written otherwise.
            if (noOfBooks < 0 || noOfBooks > 99)
            {
                return "Enter a number of books from 0 to 99";
            }
            // ON CONFLICT (student_id) makes the first save insert and later saves replace the
            // count, so a save and an update behave the same.
            Db.Execute("insert into student_extra_books (student_id, no_of_books) values (@p0, @p1) " +
                "on conflict (student_id) do update set no_of_books = excluded.no_of_books", studentId, noOfBooks);
            return "";
        }

        // libdaytransactions: date dd/MM/yyyy; six tables: student/staff issues, returns, renewals; null for no valid date.
        public DataSet GetLibraryDayTransactions(string transDate)
        {
            DateTime date;
            // Accepts "05/03/2024" and "5/3/2024". A null, blank or differently formatted date
            // returns null.
            if (!DateTime.TryParseExact((transDate ?? "").Trim(), new[] { "dd/MM/yyyy", "d/M/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return null;
            }
            // The shared book columns end in ", " so that both the student and the staff selects
            // can append their own columns.
            string book = "select b.acc_no as AccNo, t.title as Title, " + TitleAuthors + " as Authors, to_char(c.issue_date, 'DD/MM/YYYY') as IssueDate, ";
            // {0} is filled with the column name that is compared with the date @p0.
            string student = book + "s.roll_no as RollNo, s.student_name as StudentName, coalesce(sem.semester_name, '') as SemesterName, " +
                "coalesce(br.branch_code, '') as Branch" + IssueFrom + "join students s on s.student_id = c.student_id " +
                "left join semesters sem on sem.semester_id = s.semester_id left join branches br on br.branch_id = s.branch_id where c.{0} = @p0 order by c.issue_id;";
            string staff = book + "m.employee_code as EmployeeCode, m.employee_name as EmployeeName, coalesce(d.department_name, '') as Department" +
                IssueFrom + "join employees m on m.employee_id = c.employee_id left join departments d on d.department_id = m.department_id " +
                "where c.{0} = @p0 order by c.issue_id;";
            string sql = "";
            // The tables come back in this order: student issues, staff issues, student returns,
            // staff returns, student renewals, staff renewals. All six queries share the one date
            // parameter.
            foreach (string column in new[] { "issue_date", "return_date", "renewed_on" })
            {
                sql += string.Format(student, column) + string.Format(staff, column);
            }
            return Db.Set(sql, date);
        }

        // accessionhistory: rows startRow..endRow of the copy's issues, newest first; a one-column message table when there are none.
        public DataTable ShowAccessionHistory(string accNo, int startRow, int endRow, ref double totalRecords)
        {
            // The accession no is trimmed once and then used by all three queries.
            accNo = (accNo ?? "").Trim();
            // totalRecords is set before any rows are read, so the pager gets the full count even
            // when the requested page is empty.
            totalRecords = Convert.ToDouble(Db.Scalar("select count(*)" + IssueFrom + "where b.acc_no = @p0", accNo));
            // When there are no issues, the result is a one-row message table. It says "Invalid
            // Acc.No" when no books row has this acc_no, and otherwise says the book has never
            // been issued.
            if (totalRecords == 0)
            {
                DataTable msg = new DataTable();
                msg.Columns.Add("Message");
                msg.Rows.Add(Convert.ToInt64(Db.Scalar("select count(*) from books where acc_no = @p0", accNo)) == 0
                    ? "Invalid Acc.No" : "The book has never been issued");
                return msg;
            }
            // Rows are 1-based and inclusive: startRow 11 and endRow 20 give offset 10 and limit
            // 10. The Math.Max calls turn an inverted range into limit 0. issue_id breaks ties
            // between equal dates so that pages don't overlap. EmployeeName falls back to the
            // department name for issues made to a department.
            return Db.Table(
                "select s.roll_no as RollNo, s.student_name as StudentName, coalesce(m.employee_code, '') as EmployeeCode, " +
                "coalesce(m.employee_name, d.department_name, '') as EmployeeName, t.title as Title, " + FinesDates + IssueFrom +
                "left join students s on s.student_id = c.student_id left join employees m on m.employee_id = c.employee_id " +
                "left join departments d on d.department_id = c.department_id where b.acc_no = @p0 " +
                "order by c.issue_date desc, c.issue_id desc offset @p1 limit @p2",
                accNo, Math.Max(startRow - 1, 0), Math.Max(endRow - startRow + 1, 0));
        }

        // accessionhistory ('A', 0, '-'): staffType 'T'/'N' or 'A' all, desigId 0 all, empType 'P'/'R' or '-' all.
        public DataTable GetEmployeesListByStatus(int deptId, char staffType, int desigId, char empType)
        {
            // Each filter is switched off by its own value: department 0, staff type 'A',
            // designation 0, status '-'. The chars are sent as one-letter strings. Because of the
            // left join, an employee with no designation appears under 'A' but never under 'T' or
            // 'N'.
            return Db.Table(
                "select m.employee_id as EmployeeId, m.employee_name as EmployeeName, m.employee_code as EmployeeCode, m.emp_status as emptype " +
                "from employees m left join designations g on g.designation_id = m.designation_id where (@p0 = 0 or m.department_id = @p0) " +
                "and (@p1 = 'A' or g.staff_type = @p1) and (@p2 = 0 or m.designation_id = @p2) and (@p3 = '-' or m.emp_status = @p3) " +
                "order by m.employee_name", deptId, staffType.ToString(), desigId, empType.ToString());
        }

        // accessionhistory: the student's issues, newest first; null for an unknown roll no.
        public DataTable ShowStudentAccessionHistory(string rollNo, ref string section, ref string studentName, ref string branch)
        {
            // section reads like "III - A". When there is no section, ' - ' || null is null and
            // drops out. branch falls back to the course name.
            DataTable st = Db.Table(
                "select s.student_id, s.student_name || ' (' || s.roll_no || ')' as name, coalesce(sem.semester_name, '') || coalesce(' - ' || sc.section_name, '') as section, " +
                "coalesce(br.branch_code, c.course_name) as branch from students s join courses c on c.course_id = s.course_id " +
                "left join branches br on br.branch_id = s.branch_id left join semesters sem on sem.semester_id = s.semester_id " +
                "left join sections sc on sc.section_id = s.section_id where s.roll_no = @p0", (rollNo ?? "").Trim());
            // On an unknown roll no the ref strings are left unchanged and null is returned.
            if (st.Rows.Count == 0)
            {
                return null;
            }
            section = st.Rows[0]["section"].ToString();
            studentName = st.Rows[0]["name"].ToString();
            branch = st.Rows[0]["branch"].ToString();
            // The history is looked up by the student_id found above, not by the roll no.
            return Db.Table("select b.acc_no as AccNo, t.title as Title, " + TitleAuthors + " as Authors, " + FinesDates + IssueFrom +
                "where c.student_id = @p0 order by c.issue_date desc, c.issue_id desc", st.Rows[0]["student_id"]);
        }

        // accessionhistory: the staff member's issues, newest first (no rows for an unknown id).
        public DataTable ShowStaffAccessionHistory(int employeeId, ref string designation, ref string empName, char empType)
        {
            DataTable emp = Db.Table("select m.employee_name || ' (' || m.employee_code || ')' as name, coalesce(g.designation, '') as designation " +
                "from employees m left join designations g on g.designation_id = m.designation_id where m.employee_id = @p0", employeeId);
            // With no employee row the ref strings stay unchanged, and the query below returns an
            // empty table.
            if (emp.Rows.Count > 0)
            {
                empName = emp.Rows[0]["name"].ToString();
                designation = emp.Rows[0]["designation"].ToString();
            }
            return Db.Table("select b.acc_no as AccNo, t.title as Title, " + TitleAuthors + " as Authors, " + FinesDates + IssueFrom +
                "where c.employee_id = @p0 order by c.issue_date desc, c.issue_id desc", employeeId);
        }
    }
}
