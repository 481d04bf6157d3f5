/*
 * Library circulation data access: looks up borrowers and copies, then issues, returns, renews and
 * records lost copies by building PostgreSQL text with positional @pN parameters for Db. Shared
 * SQL fragments compute borrowing limits and staff lending periods, and they rely on the aliases s
 * and e in the enclosing query. Acc normalizes every accession number to trimmed upper case so it
 * matches upper(acc_no). A copy's books status moves between A and I, or to P or L when lost, in
 * step with circulation rows, where a null return_date marks an open issue; issue, return and loss
 * change both in one Execute call. Failures come back as a message string ("" on success) or as
 * empty results.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace NsCAPDAL
{
    // Data layer: members called only from circulation pages.
    public partial class CAPEmpDAL
    {
        /// <summary>
        /// Book limit for the student aliased s in the enclosing query: the course rule's issue
        /// tickets, plus its book bank tickets when s.book_bank, plus its welfare tickets when
        /// s.welfare, plus any extra books. A missing rule counts 0. Example: 3 issue tickets, book
        /// bank with 2, no welfare, 1 extra book gives 3 + 2 + 0 + 1 = 6.
        /// </summary>
        const string StudentLimit = "coalesce((select r.issue_tickets + case when s.book_bank then r.bookbank_tickets else 0 end " +
            "+ case when s.welfare then r.sw_issue_tickets else 0 end from library_rules r where r.course_id = s.course_id limit 1), 0) " +
            "+ coalesce((select x.no_of_books from student_extra_books x where x.student_id = s.student_id), 0)";
        /// <summary>
        /// Limit for the employee aliased e, taken from the rule for that designation; 0 when no
        /// rule matches.
        /// </summary>
        const string StaffLimit = "coalesce((select r.issue_tickets from library_rules r where r.designation_id = e.designation_id limit 1), 0)";
        /// <summary>
        /// Lending period for the employee aliased e: the teaching period when the designation's
        /// staff_type is 'T', else the non-teaching one. It yields null when fine_settings is
        /// empty, so callers wrap it in coalesce with 14.
        /// </summary>
        const string StaffPeriod = "(select case when d.staff_type = 'T' then f.ts_lending_period else f.nts_lending_period end " +
            "from fine_settings f left join designations d on d.designation_id = e.designation_id limit 1)";

        /// <summary>
        /// Null becomes empty. The queries compare upper(acc_no) to the parameter as it is, so
        /// every acc no must pass through here first.
        /// </summary>
        static string Acc(string accNo)
        {
            return (accNo ?? "").Trim().ToUpper();
        }

        // Student and books held; an unknown roll no gives one table holding the message.
        public DataSet GetStudentBookIssues(string rollNo)
        {
            // Two statements run in one call, both binding the trimmed roll no as @p0 and matching
            // it case-insensitively. The first gives Tables[0] with the borrower, the second
            // Tables[1] with open issues in issue order. Caste prefers BK over SW when both flags
            // are set. The lending period falls back to 14 days when fine_settings is empty.
            DataSet ds = Db.Set(
                "select s.student_id as StudentId, s.student_name as StudentName, c.course_name as Course, " +
                "coalesce(br.branch_name, '') as Branch, coalesce(sm.semester_name, '') as Semester, " +
                "case when s.book_bank then 'BK' when s.welfare then 'SW' else 'G' end as Caste, " + StudentLimit + " as BooksLimit, " +
                "coalesce((select lending_period from fine_settings limit 1), 14) as LendingPeriod " +
                "from students s join courses c on c.course_id = s.course_id left join branches br on br.branch_id = s.branch_id " +
                "left join semesters sm on sm.semester_id = s.semester_id where upper(s.roll_no) = upper(@p0); " +
                "select c.issue_id as IssueId, b.acc_no as AccNo, t.title || '~' || t.call_no as Title, " + TitleAuthors + " as AuthorNames, " +
                TitleAuthors + " as AuthorName, to_char(c.issue_date, 'DD/MM/YYYY') as IssueDate, to_char(c.due_date, 'DD/MM/YYYY') as DueDate, " +
                "c.due_date as ActDueDate" + IssueFrom + "join students s on s.student_id = c.student_id " +
                "where upper(s.roll_no) = upper(@p0) and c.return_date is null order by c.issue_id",
                (rollNo ?? "").Trim());
            // With no student row the issues table is dropped as well, in favour of a fresh
            // one-row Message table, so callers tell the cases apart by the columns.
            if (ds.Tables[0].Rows.Count == 0)
            {
                ds = new DataSet();
                ds.Tables.Add().Columns.Add("Message");
                ds.Tables[0].Rows.Add("Invalid roll number");
            }
            return ds;
        }

        // Staff member and books held; an unknown code gives a DataSet with no tables.
        public DataSet GetStaffBookIssues(string empCode)
        {
            // Same two-table shape as the student lookup, keyed by employee code, with the limit
            // and lending period drawn from the designation.
            DataSet ds = Db.Set(
                "select e.employee_id as EmployeeId, e.employee_name as EmployeeName, coalesce(d.department_name, '') as Department, " +
                "coalesce(g.designation, '') as Designation, " + StaffLimit + " as BooksLimit, coalesce(" + StaffPeriod + ", 14) as LendingPeriod " +
                "from employees e left join departments d on d.department_id = e.department_id " +
                "left join designations g on g.designation_id = e.designation_id where upper(e.employee_code) = upper(@p0); " +
                "select c.issue_id as IssueId, b.acc_no as AccNo, t.title || '~' || t.call_no as Title, " +
                "to_char(c.issue_date, 'DD/MM/YYYY') as IssueDate, to_char(c.due_date, 'DD/MM/YYYY') as DueDate" + IssueFrom +
                "join employees m on m.employee_id = c.employee_id where upper(m.employee_code) = upper(@p0) and c.return_date is null order by c.issue_id",
                (empCode ?? "").Trim());
            return ds.Tables[0].Rows.Count == 0 ? new DataSet() : ds;
        }

        // issued: 'N' free to issue, 'Y' on issue. R/D/B/M copies give a one-column table of the status; unknown, lost or withdrawn ones no rows.
        public DataTable GetBookDetails(string accNo, ref char issued, bool flag)
        {
            // Only the status is read first, so copies that cannot be lent never reach the longer
            // detail query.
            DataTable dt = Db.Table("select status from books where upper(acc_no) = @p0", Acc(accNo));
            // Statuses R, D, B or M hand back this status table itself, leaving issued untouched,
            // so the caller can show why the copy is unavailable.
            if (dt.Rows.Count == 0 || "RDBM".IndexOf(dt.Rows[0][0].ToString()) >= 0)
            {
                return dt;
            }
            string status = dt.Rows[0][0].ToString();
            if (status != "A" && status != "I")
            {
                return new DataTable();
            }
            // issued is set only on this path; on the early returns it keeps whatever the caller
            // passed.
            issued = status == "A" ? 'N' : 'Y';
            return Db.Table(
                "select t.title as Title, " + TitleAuthors + " as Author, coalesce(p.publisher_name, '') as Publisher, t.call_no as CallNo, " +
                "k.category_name as Category, y.entry_description as Type from books b join book_editions e on e.edition_id = b.edition_id " +
                "join titles t on t.title_id = e.title_id left join publishers p on p.publisher_id = e.publisher_id " +
                "join book_categories k on k.category = b.category join entry_types y on y.entry_code = t.entry_code where upper(b.acc_no) = @p0",
                Acc(accNo));
        }

        // accNos "1001|BB101|". "" when all are issued; otherwise the reason, and nothing is issued.
        public string BookIssue(string accNos, int studentId, int employeeId, char category, string issueDate, string dueDate, int libUserId, string remarks)
        {
            List<string> accs = new List<string>();
            // Splitting on '|' leaves an empty last piece for a trailing bar. Empty pieces and
            // repeats after normalizing are dropped, so "1001|bb101|BB101|" gives two acc nos.
            foreach (string a in (accNos ?? "").Split('|'))
            {
                if (Acc(a) != "" && !accs.Contains(Acc(a)))
                {
                    accs.Add(Acc(a));
                }
            }
            if (accs.Count == 0)
            {
                return "Enter an acc no";
            }
            // A positive studentId selects the student limit; otherwise employeeId is used. A null
            // result is read as no such borrower.
            object limit = studentId > 0
                ? Db.Scalar("select " + StudentLimit + " from students s where s.student_id = @p0", studentId)
                : Db.Scalar("select " + StaffLimit + " from employees e where e.employee_id = @p0", employeeId);
            if (limit == null)
            {
                return "Invalid borrower";
            }
            // Counts every open issue held under either id. The check counts the whole request: a
            // borrower holding 2 with limit 3 who asks for 2 is refused (2 + 2 > 3) and gets none.
            long held = (long)Db.Scalar("select count(*) from circulation where return_date is null and (student_id = @p0 or employee_id = @p1)", studentId, employeeId);
            if (held + accs.Count > Convert.ToInt64(limit))
            {
                return "Books limit reached: " + held + " held, limit " + limit;
            }
            // Every copy is checked before anything is written, so a failure on any copy leaves
            // nothing issued.
            foreach (string acc in accs)
            {
                DataTable dt = Db.Table("select status, category from books where upper(acc_no) = @p0", acc);
                if (dt.Rows.Count == 0)
                {
                    return "Invalid acc no " + acc;
                }
                if (dt.Rows[0]["status"].ToString() != "A")
                {
                    return "Acc no " + acc + " is not available (already issued or not for lending)";
                }
                string bookCategory = dt.Rows[0]["category"].ToString();
                // General copies (G) go to anyone. Any other category goes only to a student whose
                // category char matches it, so staff never receive such copies.
                if (bookCategory != "G" && (studentId == 0 || bookCategory != category.ToString()))
                {
                    return "Acc no " + acc + " is a book bank copy: it goes only to students of that category";
                }
            }
            // The insert runs before the update because it selects only copies still in status A;
            // in the reverse order it would find none. Zero ids become null, an empty issue date
            // becomes today, and an empty due date becomes the issue date plus the lending period
            // (14 days without settings). The category stored is the copy's own, not the
            // borrower's.
            Db.Execute(
                "insert into circulation (book_id, student_id, employee_id, category, issue_date, due_date, issued_by, remarks) " +
                "select b.book_id, nullif(@p1, 0), nullif(@p2, 0), b.category, coalesce(nullif(@p3, '')::date, current_date), " +
                "coalesce(nullif(@p4, '')::date, coalesce(nullif(@p3, '')::date, current_date) + coalesce((select lending_period from fine_settings limit 1), 14)), " +
                "nullif(@p5, 0)::smallint, @p6 from books b where upper(b.acc_no) = any(@p0) and b.status = 'A'; " +
                "update books set status = 'I' where upper(acc_no) = any(@p0) and status = 'A'",
                accs.ToArray(), studentId, employeeId, issueDate ?? "", dueDate ?? "", libUserId, remarks ?? "");
            return "";
        }

        // staffreturns, employeebooklost: one open issue of a copy.
        public DataTable GetIssueBookDetails(string accNo, int issueId)
        {
            // Matches the issue id and acc no together and does not require the issue to be open.
            // Cost and replacement charges default to 0.
            return Db.Table(
                "select t.call_no as CallNo, t.title as Title, " + TitleAuthors + " as Author, coalesce(p.publisher_name, '') as Publisher, " +
                "to_char(c.issue_date, 'DD/MM/YYYY') as IssueDate, to_char(c.due_date, 'DD/MM/YYYY') as DueDate, coalesce(e.cost, 0) as Cost, " +
                "coalesce((select replacement_charges from fine_settings limit 1), 0) as ReplacementCharges" + IssueFrom +
                "where c.issue_id = @p0 and upper(b.acc_no) = @p1", issueId, Acc(accNo));
        }

        // studentreturns: as above with the fine due today (whole rupees, from the fine settings and the copy's category).
        public DataTable GetIssueBookDetails(string accNo, int issueId, char studentCategory)
        {
            // The fine comes from the library_fine database function, given the due date, today
            // and the category recorded on the issue.
            return Db.Table(
                "select t.call_no as CallNo, t.title as Title, " + TitleAuthors + " as Author, coalesce(p.publisher_name, '') as Publisher, " +
                "to_char(c.issue_date, 'DD/MM/YYYY') as IssueDate, to_char(c.due_date, 'DD/MM/YYYY') as DueDate, " +
                "library_fine(c.due_date, current_date, c.category) as FineAmount" + IssueFrom +
                "where c.issue_id = @p0 and upper(b.acc_no) = @p1", issueId, Acc(accNo));
        }

        // bookrenewal: Tables[0] the borrower, Tables[1] the open issue of the copy; mess says why there is none.
        public DataSet GetIssueBookDetails(string accNo, ref string mess)
        {
            DataSet ds = new DataSet();
            // Looks up the open issue of the copy, excluding department issues. A staff issue gets
            // a fine of 0, since the fine is computed only when a student holds the copy.
            DataTable issue = Db.Table(
                "select c.student_id as StudentId, c.employee_id as EmployeeId, c.issue_id as IssueId, t.title as Title, t.call_no as CallNo, " +
                TitleAuthors + " as AuthorNames, coalesce(p.publisher_name, '') as Publisher, to_char(c.issue_date, 'DD/MM/YYYY') as IssueDate, " +
                "to_char(c.due_date, 'DD/MM/YYYY') as DueDate, case when c.student_id is null then 0 " +
                "else library_fine(c.due_date, current_date, c.category) end as FineAmount" + IssueFrom +
                "where upper(b.acc_no) = @p0 and c.return_date is null and c.department_id is null", Acc(accNo));
            if (issue.Rows.Count == 0)
            {
                // A second lookup tells an unknown acc no from a known copy that is simply not on
                // issue; ds stays empty in both cases.
                mess = Db.Scalar("select 1 from books where upper(acc_no) = @p0", Acc(accNo)) == null ? "Invalid acc no" : "This book is not on issue to a student or staff member";
                return ds;
            }
            DataRow dr = issue.Rows[0];
            // The borrower table is added before the issue table so the caller's indexes hold. A
            // set StudentId picks the student columns, else the staff columns keyed by EmployeeId.
            ds.Tables.Add(dr["StudentId"] != DBNull.Value
                ? Db.Table("select s.roll_no as RollNo, s.student_name as StudentName, br.branch_name as Branch, sm.semester_name as SemesterName " +
                    "from students s left join branches br on br.branch_id = s.branch_id left join semesters sm on sm.semester_id = s.semester_id " +
                    "where s.student_id = @p0", dr["StudentId"])
                : Db.Table("select e.employee_code as EmployeeCode, e.employee_name as EmployeeName, coalesce(d.department_name, '') as DepartmentName " +
                    "from employees e left join departments d on d.department_id = e.department_id where e.employee_id = @p0", dr["EmployeeId"]));
            ds.Tables.Add(issue);
            return ds;
        }

        // studentreturns, staffreturns: "" when returned; the fine is added to the issue's fine, the amount paid to its paid total.
        public string BookReturn(int memberId, string accNo, int fineAmount, int paidAmount, string issueDate, int issueId, bool isStudent, string remarks, int userId)
        {
            // The CTE closes the issue only when it is open, matches both the issue id and the acc
            // no, and belongs to memberId in the column chosen by isStudent. Only then does the
            // copy go back to status A. n is zero when nothing matched.
            int n = Db.Execute(
                "with r as (update circulation c set return_date = current_date, fine_amount = fine_amount + @p2, fine_paid = fine_paid + @p3, " +
                "returned_to = nullif(@p4, 0)::smallint, remarks = @p5 from books b where b.book_id = c.book_id and c.issue_id = @p0 " +
                "and upper(b.acc_no) = @p1 and c.return_date is null and " + (isStudent ? "c.student_id" : "c.employee_id") + " = @p6 returning c.book_id) " +
                "update books set status = 'A' where book_id in (select book_id from r)",
                issueId, Acc(accNo), fineAmount, paidAmount, userId, remarks ?? "", memberId);
            return n > 0 ? "" : "This book is not on issue to this borrower";
        }

        // bookrenewal: a new due date from today; the fine is added to the issue's fine.
        public string BookRenewal(int issueId, int fine)
        {
            // The due date restarts from today, using the student lending period or the holder's
            // staff period, with 14 days by default. The renewal count must stay below
            // no_of_renewals, which counts as 0 when unset, so with no setting nothing renews.
            // With 2 allowed, an issue already renewed twice is refused.
            int n = Db.Execute(
                "update circulation c set renewals = renewals + 1, renewed_on = current_date, fine_amount = fine_amount + @p1, " +
                "due_date = current_date + coalesce(case when c.student_id is not null then (select lending_period from fine_settings limit 1) " +
                "else (select " + StaffPeriod + " from employees e where e.employee_id = c.employee_id) end, 14) " +
                "where c.issue_id = @p0 and c.return_date is null and c.department_id is null " +
                "and c.renewals < coalesce((select no_of_renewals from fine_settings limit 1), 0)", issueId, fine);
            return n > 0 ? "" : "Renewal not allowed: the book is not on issue or has been renewed the most times allowed";
        }

        // employeebooklost: closes the issue; due is the charges, plus the cost when no copy replaces it.
        public string InsertLostBook(int empId, int issueId, string accNo, bool replaceStat, int fineAmount, int replacementCharges, int amtBeingPaid, bool isStaff)
        {
            // Closes the open issue held by empId in the column chosen by isStaff. The fine grows
            // by fineAmount plus replacementCharges, plus the edition cost rounded up unless a
            // copy replaces it: fine 10, charges 50 and cost 249.50, not replaced, add 10 + 50 +
            // 250 = 310. The copy's status becomes P when replaced and L when paid for.
            int n = Db.Execute(
                "with r as (update circulation c set return_date = current_date, fine_paid = fine_paid + @p6, remarks = @p7, " +
                "fine_amount = fine_amount + @p3 + @p4 + case when @p5 then 0 else coalesce((select ceil(e.cost)::int from book_editions e " +
                "where e.edition_id = b.edition_id), 0) end from books b where b.book_id = c.book_id and c.issue_id = @p0 and upper(b.acc_no) = @p1 " +
                "and c.return_date is null and " + (isStaff ? "c.employee_id" : "c.student_id") + " = @p2 returning c.book_id) " +
                "update books set status = @p8 where book_id in (select book_id from r)",
                issueId, Acc(accNo), empId, fineAmount, replacementCharges, replaceStat, amtBeingPaid,
                replaceStat ? "Lost: replaced" : "Lost: paid", replaceStat ? "P" : "L");
            return n > 0 ? "" : "This book is not on issue to this staff member";
        }

        // deptreturn: a copy on issue to a department.
        public DataTable GetDeptIssueBookDetails(string accNo)
        {
            // Matches only open issues recorded against a department.
            return Db.Table(
                "select t.title as Title, " + TitleAuthors + " as Author, coalesce(p.publisher_name, '') as Publisher, t.call_no as CallNo" + IssueFrom +
                "where upper(b.acc_no) = @p0 and c.return_date is null and c.department_id is not null", Acc(accNo));
        }

        // deptreturn: returnAccNos "D101|D102|"; "" when all are returned, else the acc nos that were not on issue to a department.
        public string ReturnDepartmentBooks(string returnAccNos)
        {
            List<string> accs = new List<string>();
            // Unlike issuing, repeats are kept here; they are all cleared together below.
            foreach (string a in (returnAccNos ?? "").Split('|'))
            {
                if (Acc(a) != "")
                {
                    accs.Add(Acc(a));
                }
            }
            // Returns the upper-cased acc nos of the copies actually closed. The object cast
            // passes the array as the single @p0 value; a bare string[] could bind as the whole
            // params argument list.
            DataTable dt = Db.Table(
                "with r as (update circulation c set return_date = current_date from books b where b.book_id = c.book_id " +
                "and upper(b.acc_no) = any(@p0) and c.return_date is null and c.department_id is not null returning c.book_id), " +
                "u as (update books set status = 'A' where book_id in (select book_id from r) returning upper(acc_no) as acc) select acc from u",
                (object)accs.ToArray());
            // Whatever remains after removing the returned acc nos, with all repeats removed at
            // once, is reported. An empty input returns "".
            foreach (DataRow dr in dt.Rows)
            {
                accs.RemoveAll(a => a == dr["acc"].ToString());
            }
            return accs.Count == 0 ? "" : "Not on issue to a department: " + string.Join(", ", accs);
        }

        // BookIssueDetails: the holder of a copy; student columns (with Name), else staff or department columns. No rows when free.
        public DataTable GetBookIssueDetails(string accNo)
        {
            // Student holders are tried first. Only when none is found does the second query look
            // at open issues without a student.
            DataTable dt = Db.Table(
                "select s.roll_no as RollNo, s.student_name as Name, co.course_name as Course, coalesce(br.branch_name, '') as Branch, " +
                "coalesce(sm.semester_name, '') as Semester, to_char(c.issue_date, 'DD/MM/YYYY') as IssueDate, to_char(c.due_date, 'DD/MM/YYYY') as DueDate " +
                "from circulation c join books b on b.book_id = c.book_id join students s on s.student_id = c.student_id " +
                "join courses co on co.course_id = s.course_id left join branches br on br.branch_id = s.branch_id " +
                "left join semesters sm on sm.semester_id = s.semester_id where upper(b.acc_no) = @p0 and c.return_date is null", Acc(accNo));
            if (dt.Rows.Count > 0)
            {
                return dt;
            }
            // A department issue has no employee, so EmployeeCode is empty, EmployeeName reads
            // "Department", and the department comes from the issue itself rather than from an
            // employee.
            return Db.Table(
                "select coalesce(e.employee_code, '') as EmployeeCode, coalesce(e.employee_name, 'Department') as EmployeeName, " +
                "coalesce(d.department_name, '') as DepartmentName, to_char(c.issue_date, 'DD/MM/YYYY') as IssueDate, " +
                "to_char(c.due_date, 'DD/MM/YYYY') as DueDate from circulation c join books b on b.book_id = c.book_id " +
                "left join employees e on e.employee_id = c.employee_id left join departments d on d.department_id = coalesce(e.department_id, c.department_id) " +
                "where upper(b.acc_no) = @p0 and c.return_date is null and c.student_id is null", Acc(accNo));
        }
    }
}
