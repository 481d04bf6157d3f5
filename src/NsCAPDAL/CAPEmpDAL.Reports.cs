using System;
using System.Data;

namespace NsCAPDAL
{
    // Data layer: members called only from reports pages. Dates come as yyyy-MM-dd (to-dates may carry " 11:59 PM").
    public partial class CAPEmpDAL
    {
        // Deleted copies too (book_copies): their past issues and fines stay in the reports.
        const string RptBook = " join book_copies b on b.book_id = c.book_id join book_editions be on be.edition_id = b.edition_id " +
            "join titles t on t.title_id = be.title_id ";

        /// <summary>
        /// Students and courses are inner joined, so rows without a student or course drop out;
        /// semester and branch are left joined and may come back null, which the selects coalesce
        /// to ''.
        /// </summary>
        const string RptStudent = " join students s on s.student_id = c.student_id join courses co on co.course_id = s.course_id " +
            "left join semesters se on se.semester_id = s.semester_id left join branches br on br.branch_id = s.branch_id ";

        /// <summary>
        /// Returns two left joins for one user column. For alias "iu" and column "c.issued_by", the
        /// user table is iu and its employee is iue. Callers select coalesce(iue.employee_name,
        /// iu.user_name, '') so an unknown user or one with no employee still keeps the row.
        /// </summary>
        static string RptUser(string alias, string column)
        {
            // Each call needs its own alias; GetFinesReport joins "iu" and "ru" in one query, and
            // reusing an alias would clash.
            return " left join users " + alias + " on " + alias + ".user_id = " + column + " left join employees " + alias + "e on " +
                alias + "e.employee_id = " + alias + ".employee_id ";
        }

        // Students, staff and the users who issued (userColumn issued_by) or received (returned_to) them, for one condition on c.
        static DataSet RptCirculation(string where, string dateColumn, string userColumn, params object[] args)
        {
            // Columns shared by the student and staff statements. dateColumn is shown under the
            // heading ReturnDate, so for books still out it carries the due date instead. The text
            // ends at the joins, so the caller adds the member join and the where clause.
            string common = "b.acc_no as AccNo, t.title as Title, to_char(c.issue_date, 'DD/MM/YYYY') as IssueDate, " +
                "coalesce(iue.employee_name, iu.user_name, '') as issueduser, to_char(" + dateColumn + ", 'DD/MM/YYYY') as ReturnDate, " +
                "c.issued_by as issuedby, c.returned_to as returnto from circulation c" + RptBook + RptUser("iu", "c.issued_by");
            // Three statements run in order: student rows, staff rows (inner join on employees, so
            // only staff issues), then the users named in userColumn for the same condition,
            // ordered by name (column 3). The where text and its @p arguments are repeated in all
            // three, so @p0 and @p1 mean the same dates in each.
            return Db.Set(
                "select s.roll_no as RollNo, s.mobile_number as MobileNumber, s.student_name as StudentName, co.course_name as CourseName, " +
                "coalesce(se.semester_name, '') as SemesterName, coalesce(br.branch_name, '') as Branch, " + common + RptStudent +
                "where " + where + " order by c.issue_date, s.roll_no; " +
                "select e.employee_code as EmployeeCode, e.cell_phone as MobileNumber, e.employee_name as EmployeeName, " +
                "coalesce(d.department_name, '') as DepartmentName, " + common +
                "join employees e on e.employee_id = c.employee_id left join departments d on d.department_id = e.department_id " +
                "where " + where + " order by c.issue_date, e.employee_code; " +
                "select u.user_id as employeeid, coalesce(ue.employee_code, u.user_name) as employeecode, " +
                "coalesce(ue.employee_name, u.user_name) as employeename from users u left join employees ue on ue.employee_id = u.employee_id " +
                "where u.user_id in (select " + userColumn + " from circulation c where " + where + ") order by 3", args);
        }

        // libreports: issues between two dates, or (dateRangeIssues false) books out, only the overdue ones when considerDueDate.
        public DataSet GetIssuesReport(string fromDate, string toDate, bool dateRangeIssues, bool considerDueDate)
        {
            // Any failure in RptCirculation gives the caller null rather than an exception.
            try
            {
                // True: list issues made in the date range. False: list books not yet returned,
                // whatever their issue date.
                if (dateRangeIssues)
                {
                    // The to-date is cast to timestamp so a to-date carrying " 11:59 PM" includes
                    // issues up to that minute of the last day; a bare date stops at that day's
                    // midnight.
                    return RptCirculation("c.issue_date >= @p0::date and c.issue_date <= @p1::timestamp", "c.return_date", "c.issued_by", fromDate, toDate);
                }
                // Overdue means the due date is before today, so a book due today is not yet
                // listed.
                return RptCirculation("c.return_date is null" + (considerDueDate ? " and c.due_date < current_date" : ""), "c.due_date", "c.issued_by");
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // libreports
        public DataSet GetReturnsReport(string fromDate, string toDate)
        {
            // Returns are picked by return_date, and the user list comes from returned_to, while
            // the issued-user columns still show who issued each book.
            try
            {
                // Same timestamp cast on the to-date as in GetIssuesReport.
                return RptCirculation("c.return_date >= @p0::date and c.return_date <= @p1::timestamp", "c.return_date", "c.returned_to", fromDate, toDate);
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // libreports: copies received (library receipts) between two dates; deptId > 0: titles meant for that department.
        public DataTable GetPurchasesReport(string fromDate, string toDate)
        {
            // Department 0 turns off the department filter in the three-argument overload.
            return GetPurchasesReport(fromDate, toDate, 0);
        }

        // libreports
        public DataTable GetPurchasesReport(string fromDate, string toDate, int deptId)
        {
            // With deptId 0 every receipt line in the date range is listed; otherwise a title
            // needs a title_departments row for that department.
            try
            {
                // Cost is a single-value subquery over the purchase order line with the same
                // order, title and volume. No match gives a null Cost; more than one match makes
                // the query fail and the method return null.
                return Db.Table(
                    "select t.title as Title, coalesce(a.author_name, '') as AuthorName, coalesce(p.publisher_name, '') as PublisherName, " +
                    "ri.volume as Volume, r.bill_no as BillNumber, to_char(r.receipt_date, 'DD/MM/YYYY') as ReceiptDate, ri.rec_qty as RecQty, " +
                    "(select pi.unit_rate from purchase_order_items pi where pi.po_id = r.po_id and pi.title_id = ri.title_id " +
                    "and pi.volume = ri.volume) as Cost " +
                    "from library_receipts r join library_receipt_items ri on ri.receipt_id = r.receipt_id join titles t on t.title_id = ri.title_id " +
                    "left join authors a on a.author_id = ri.author_id left join publishers p on p.publisher_id = ri.publisher_id " +
                    "where r.receipt_date between @p0::date and @p1::date and (@p2 = 0 or exists (select 1 from title_departments td " +
                    "where td.title_id = t.title_id and td.department_id = @p2)) order by r.receipt_date, t.title",
                    fromDate, toDate, deptId);
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // libreports (ShowMissingAccNosByYearwise): prefix and number of the acc. nos accessioned between two dates.
        public DataTable GetPurchasesReport(string fromDate, string toDate, bool accNosOnly)
        {
            // Returns the raw prefix and serial per book so the caller can compare serials as
            // numbers.
            try
            {
                // Both ends are cast to date and between is inclusive.
                return Db.Table("select acc_prefix as prefix, acc_serial as intaccno from books where accession_date between @p0::date and @p1::date",
                    fromDate, toDate);
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // libreports
        public DataTable GetPurchasesReportByInvoice(string fromDate, string toDate)
        {
            // One row per receipt (invoice) in the date range.
            try
            {
                // The inner join on purchase_orders keeps only receipts that have a matching
                // order. NoOfVolumes is coalesced to 0 for a receipt with no items. InvoiceAmount
                // is null whenever amount or mis_charges is null, by SQL null arithmetic.
                return Db.Table(
                    "select r.bill_no as InvoiceNo, r.receipt_date as InvoiceDate, coalesce(s.supplier_name, '') as Supplier, " +
                    "(select count(distinct ri.title_id) from library_receipt_items ri where ri.receipt_id = r.receipt_id) as NoOfTitles, " +
                    "(select coalesce(sum(ri.rec_qty), 0) from library_receipt_items ri where ri.receipt_id = r.receipt_id) as NoOfVolumes, " +
                    "r.amount + r.mis_charges as InvoiceAmount from library_receipts r join purchase_orders po on po.po_id = r.po_id " +
                    "left join suppliers s on s.supplier_id = po.supplier_id where r.receipt_date between @p0::date and @p1::date " +
                    "order by r.receipt_date, r.receipt_id", fromDate, toDate);
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // libreports (0, 0, "YW"): books accessioned per financial year (April to March).
        public DataTable ShowYearwiseData_BarChart(int deptId, int courseId, string chartType)
        {
            // The query does not use its three arguments; every book is counted.
            try
            {
                // Subtracting three months moves April to March into one calendar year: a February
                // accession in year N gives y = N-1, captioned "N-1-N", while an April accession
                // stays in N. accnos lists, per prefix, the lowest and highest serial joined by
                // '-', for example prefix A with serials 5 to 40 gives A5-A40.
                return Db.Table(
                    "with x as (select extract(year from b.accession_date - interval '3 months')::int as y, b.acc_prefix, b.acc_serial, " +
                    "be.title_id from books b join book_editions be on be.edition_id = b.edition_id) " +
                    "select y as serialno, y || '-' || (y + 1) as xaxiscaption, count(distinct title_id) as nooftitles, count(*) as noofvolumes, " +
                    "(select string_agg(r, ', ') from (select acc_prefix || min(acc_serial) || '-' || acc_prefix || max(acc_serial) as r " +
                    "from x x2 where x2.y = x.y group by acc_prefix order by acc_prefix) q) as accnos from x group by y order by y");
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // libreports: fines paid (receipts) between two dates, or all of one roll no / acc. no when fromDate is "".
        public DataTable GetLibraryFinesPaidReport(string fromDate, string toDate, string rollNo, string accNo)
        {
            // Only students' fines appear, because RptStudent inner joins students.
            try
            {
                // Roll no and acc. no are trimmed and null becomes "", and '' in @p0 or @p1 means
                // no filter. The date condition is added only when fromDate equals "". A null
                // fromDate is not "", so the condition is still added with null dates and matches
                // nothing.
                return Db.Table(
                    "select to_char(r.paid_date, 'DD/MM/YYYY') as dop, r.paid_date as paiddate, s.roll_no as RollNo, s.student_name as StudentName, " +
                    "co.course_name as CourseName, coalesce(se.semester_name, '') as SemesterName, coalesce(br.branch_name, '') as Branch, " +
                    "b.acc_no as accno, i.amount as FinePaid, coalesce(iue.employee_name, iu.user_name, '') as employeename, " +
                    "r.received_by as insertedby, to_char(c.issue_date, 'DD/MM/YYYY') as issuedate, to_char(c.return_date, 'DD/MM/YYYY') as returndate " +
                    "from fine_receipts r join fine_receipt_items i on i.receipt_id = r.receipt_id join circulation c on c.issue_id = i.issue_id" +
                    RptBook + RptStudent + RptUser("iu", "r.received_by") +
                    "where (@p0 = '' or s.roll_no = @p0) and (@p1 = '' or b.acc_no = @p1)" +
                    (fromDate == "" ? "" : " and r.paid_date >= @p2::date and r.paid_date <= @p3::timestamp") +
                    " order by r.paid_date, r.receipt_id", (rollNo ?? "").Trim(), (accNo ?? "").Trim(), fromDate, toDate);
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // libreports: students' fines still due (fine_amount - fine_paid).
        public DataTable GetFinesReport(string fromDate, string toDate)
        {
            // The query does not use the two dates; every unpaid fine is listed.
            try
            {
                // A record is kept while fine_amount exceeds fine_paid. With 50 and 20, FineDue is
                // 30; with 50 and 50 the row is dropped. A null on either side makes the
                // comparison null, which also drops it. The two RptUser calls use distinct aliases
                // for the issuing and receiving users.
                return Db.Table(
                    "select b.acc_no as AccNo, to_char(c.issue_date, 'DD/MM/YYYY') as Issuedate, to_char(c.return_date, 'DD/MM/YYYY') as ReturnDate, " +
                    "s.roll_no as RollNo, s.student_name as StudentName, co.course_name as CourseName, coalesce(se.semester_name, '') as SemesterName, " +
                    "coalesce(br.branch_name, '') as Branch, c.fine_amount - c.fine_paid as FineDue, " +
                    "coalesce(iue.employee_name, iu.user_name, '') as IssuedBy, coalesce(rue.employee_name, ru.user_name, '') as ReturnTo " +
                    "from circulation c" + RptBook + RptStudent + RptUser("iu", "c.issued_by") + RptUser("ru", "c.returned_to") +
                    "where c.fine_amount > c.fine_paid order by s.roll_no, c.issue_date");
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // libreports: reference copies (status R); 0 = all departments / courses.
        public DataTable ShowReferenceBooks(int deptId, int courseId)
        {
            // Passing 0 for either id turns that filter off. cid and deptid come back as 0 for
            // copies without a course or department.
            try
            {
                // Rows are in accession order: prefix first, then serial.
                return Db.Table(
                    "select coalesce(b.course_id, 0) as cid, coalesce(b.department_id, 0) as deptid, b.acc_no as AccNo, t.title as Title, " +
                    TitleAuthors + " as AuthorName from books b join book_editions be on be.edition_id = b.edition_id join titles t on t.title_id = be.title_id " +
                    "where b.status = 'R' and (@p0 = 0 or b.department_id = @p0) and (@p1 = 0 or b.course_id = @p1) order by b.acc_prefix, b.acc_serial",
                    deptId, courseId);
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // libreports: copies whose edition encloses the accessory (CD, DVD ...).
        public DataTable ShowLibraryAccessories(string accessoryType, int courseId, int deptId)
        {
            // The accessory type is matched case-insensitively, and a null type becomes "".
            try
            {
                // Passing 0 for the course or department turns that filter off.
                return Db.Table(
                    "select b.acc_no as accno, t.title as title, " + TitleAuthors + " as authors from books b " +
                    "join book_editions be on be.edition_id = b.edition_id join titles t on t.title_id = be.title_id " +
                    "where lower(be.enclose_item) = lower(@p0) and (@p1 = 0 or b.course_id = @p1) and (@p2 = 0 or b.department_id = @p2) " +
                    "order by b.acc_prefix, b.acc_serial", accessoryType ?? "", courseId, deptId);
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // libreports: students and present staff who never borrowed, with the lists to group them by.
        public DataSet ShowLibraryNonUsers()
        {
            // Six statements, whose order fixes the table order the caller reads by index.
            try
            {
                // The first two are members with no circulation row at all: students, then staff
                // with emp_status 'P'. The last four are lookup lists of courses, branches,
                // semesters and departments, keyed so the caller can group the first two.
                return Db.Set(
                    "select s.branch_id as BranchId, s.semester_id as SemesterId, s.roll_no as RollNo, s.student_name as StudentName from students s " +
                    "where not exists (select 1 from circulation c where c.student_id = s.student_id) order by s.roll_no; " +
                    "select e.department_id as DepartmentId, e.employee_code as EmployeeCode, e.employee_name as EmployeeName, " +
                    "coalesce(g.designation, '') as Designation from employees e left join designations g on g.designation_id = e.designation_id " +
                    "where e.emp_status = 'P' and not exists (select 1 from circulation c where c.employee_id = e.employee_id) order by e.employee_code; " +
                    "select course_id as CourseId, course_name as CourseName from courses order by course_id; " +
                    "select course_id as CourseId, branch_id as BranchId, branch_name as Branch from branches order by branch_name; " +
                    "select course_id as CourseId, semester_id as SemesterId, semester_name as SemesterName from semesters order by course_id, semester_no; " +
                    "select department_id as DepartmentId, department_name as DepartmentName from departments order by department_name");
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // libreports: copies accessioned between two dates, per edition and bill.
        public DataTable GetNewArrivalBooks(string fromDate, string toDate)
        {
            // Copies are grouped per edition, so each bill of one title gives its own row with its
            // copy count.
            try
            {
                // The newest group, by its latest accession, comes first. The to-date uses the
                // same timestamp cast as the circulation reports.
                return Db.Table(
                    "select t.title as Title, " + TitleAuthors + " as AuthorName, be.bill_no as InvoiceNo, to_char(be.bill_date, 'DD/MM/YYYY') as InvoiceDate, " +
                    "count(*) as NoOfCopies from books b join book_editions be on be.edition_id = b.edition_id join titles t on t.title_id = be.title_id " +
                    "where b.accession_date >= @p0::date and b.accession_date <= @p1::timestamp group by be.edition_id, t.title_id " +
                    "order by max(b.accession_date) desc, t.title", fromDate, toDate);
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // libreports, rptlibgeneral: 'D' copies without a department; 'C' copies of a department (0 = none) without a course.
        public DataTable ShowMissingDepartmentAccNos(char missingType, int deptId)
        {
            // Any type other than 'D' takes the course branch.
            try
            {
                // In the course branch a copy with no department counts as department 0, so deptId
                // 0 lists copies that have neither a course nor a department.
                return Db.Table(
                    "select b.acc_no as accno, t.title as title from books b join book_editions be on be.edition_id = b.edition_id " +
                    "join titles t on t.title_id = be.title_id where case when @p0 = 'D' then b.department_id is null " +
                    "else b.course_id is null and coalesce(b.department_id, 0) = @p1 end order by b.acc_prefix, b.acc_serial",
                    missingType.ToString(), deptId);
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // listreport: present staff; 0 = any department / designation, staffType 'A' = teaching and non-teaching.
        // Column 0 is a key and the others are headings (ShowAllDepartmentsStaffList), hence the quoted names.
        public DataTable GetEmployeesList(int deptId, int desigId, char staffType)
        {
            // With a staffType other than 'A', staff without a designation drop out, because their
            // left-joined staff_type is null.
            try
            {
                // Quoted aliases keep their mixed case in PostgreSQL; unquoted ones would be
                // lower-cased. The caller relies on these exact column names.
                return Db.Table(
                    "select e.employee_id as \"EmployeeId\", e.employee_code as \"EmployeeCode\", e.employee_name as \"EmployeeName\", " +
                    "e.cell_phone as \"CellPhone\", coalesce(d.department_code, '') as \"DepartmentCode\", coalesce(g.designation, '') as \"Designation\", " +
                    "e.correspondence_address as \"CorrespondenceAddress\", e.account_no as \"AccountNo\", e.pan as \"PAN\", e.pf_no as \"PFNo\", " +
                    "e.device_id as \"DeviceId\", e.department_id as \"DepartmentId\" from employees e " +
                    "left join departments d on d.department_id = e.department_id left join designations g on g.designation_id = e.designation_id " +
                    "where e.emp_status = 'P' and (@p0 = 0 or e.department_id = @p0) and (@p1 = 0 or e.designation_id = @p1) " +
                    "and (@p2 = 'A' or g.staff_type = @p2) order by d.department_name, e.employee_code",
                    deptId, desigId, staffType.ToString());
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // rptlibgeneral: [0] books and [1] journals by entry type, [2] copies by department (departmentid 0: none).
        public DataSet GetLibraryGeneralReport()
        {
            // The {0} placeholder is filled with the entry_for code. Left joins keep entry types
            // that have no titles, with counts of 0, and count(b.book_id) counts only real copies.
            string byType = "select et.entry_description as EntryType, count(distinct t.title_id) as NoOfTitles, count(b.book_id) as NoOfBooks " +
                "from entry_types et left join titles t on t.entry_code = et.entry_code left join book_editions be on be.title_id = t.title_id " +
                "left join books b on b.edition_id = be.edition_id where et.entry_for = '{0}' group by et.entry_code order by et.entry_description; ";
            // Callers must treat null as a failed report.
            try
            {
                // The template runs twice, 'B' then 'J', before the department statement. That
                // statement sorts on the boolean "department 0": false sorts before true, so the
                // "No department" row comes last and the rest are by name.
                return Db.Set(string.Format(byType, "B") + string.Format(byType, "J") +
                    "select coalesce(b.department_id, 0) as departmentid, coalesce(d.department_name, 'No department') as DepartmentName, " +
                    "count(distinct be.title_id) as NoOfTitles, count(*) as NoOfBooks from books b join book_editions be on be.edition_id = b.edition_id " +
                    "left join departments d on d.department_id = b.department_id group by 1, 2 order by coalesce(b.department_id, 0) = 0, 2");
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // rptlibgeneral: titles and copies per course (0: none) and department; courseId 0 = all.
        public DataTable GetLibraryGeneralReport(int courseId)
        {
            // One row per course, department pair, so a course spread over several departments
            // gives several rows.
            try
            {
                // The group by and order by use column positions: course, department, name.
                return Db.Table(
                    "select coalesce(b.course_id, 0) as courseid, coalesce(b.department_id, 0) as departmentid, " +
                    "coalesce(d.department_name, 'No department') as departmentname, count(distinct be.title_id) as nooftitles, count(*) as noofvolumes " +
                    "from books b join book_editions be on be.edition_id = b.edition_id left join departments d on d.department_id = b.department_id " +
                    "where @p0 = 0 or b.course_id = @p0 group by 1, 2, 3 order by 1, 3", courseId);
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // rptmasters: 'A' authors, 'P' publishers, 'S' suppliers.
        public DataTable ShowMasterReport(char type)
        {
            // Any type other than 'A' or 'P' lists suppliers.
            string sql = type == 'A' ? "select author_name as HeadName from authors order by 1"
                : type == 'P' ? "select publisher_name as HeadName from publishers order by 1"
                : "select supplier_name as HeadName from suppliers order by 1";
            // Callers must treat null as a failed report.
            try
            {
                // The single column is named HeadName for every type, so one grid layout serves
                // all three lists.
                return Db.Table(sql);
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // rptmasters: titles of a department (0 = all) with the number of its copies there.
        public DataTable ShowMasterTitles(int deptId)
        {
            // The department filter sits in the join condition, not in the where clause. That way
            // copies of other departments are left out of the count while the title row stays.
            try
            {
                // With a department set, a title is kept if title_departments links it to the
                // department or any of its copies belongs there; its count covers only copies of
                // that department. With 0, every title and all its copies are counted.
                return Db.Table(
                    "select t.title_id as titleid, t.title as HeadName, count(b.book_id) as noofvoulmes from titles t " +
                    "left join book_editions be on be.title_id = t.title_id " +
                    "left join books b on b.edition_id = be.edition_id and (@p0 = 0 or b.department_id = @p0) " +
                    "where @p0 = 0 or exists (select 1 from title_departments td where td.title_id = t.title_id and td.department_id = @p0) " +
                    "or exists (select 1 from book_editions e2 join books b2 on b2.edition_id = e2.edition_id where e2.title_id = t.title_id " +
                    "and b2.department_id = @p0) group by t.title_id order by t.title", deptId);
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // rptmasters (serialised with JsonConvert)
        public DataTable ShowAccNosByTitle(int titleId)
        {
            // Lists every copy of one title in accession order, with its edition and status.
            try
            {
                // A title with no copies gives an empty table, not null.
                return Db.Table(
                    "select b.acc_no as AccNo, be.edition as Edition, b.status as Status from books b " +
                    "join book_editions be on be.edition_id = b.edition_id where be.title_id = @p0 order by b.acc_prefix, b.acc_serial", titleId);
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // rptlibgeneral form: circulation records of students ('S') or staff ('E'). Status I issued, R returned, T cleared at TC.
        public DataTable GetMembersCirculation(char memType)
        {
            // 'E' selects staff records, and any other character selects students.
            try
            {
                // Status is derived, not stored: an open record is 'I', a returned one remarked
                // 'Clearance/TC' is 'T', otherwise 'R'. UpdateBookTransaction writes the same
                // remark for 'T'. RowId is the issue_id that UpdateBookTransaction expects, and
                // the newest records come first.
                return Db.Table(
                    "select c.issue_id as RowId, b.book_id as BookId, b.acc_no as AccNo, t.title as Title, " +
                    "coalesce(s.roll_no, e.employee_code) as MemberId, coalesce(s.student_name, e.employee_name) as MemberName, " +
                    "to_char(c.return_date, 'DD/MM/YYYY') as ReturnDate, " +
                    "case when c.return_date is null then 'I' when c.remarks = 'Clearance/TC' then 'T' else 'R' end as Status " +
                    "from circulation c" + RptBook + "left join students s on s.student_id = c.student_id " +
                    "left join employees e on e.employee_id = c.employee_id " +
                    "where case when @p0 = 'E' then c.employee_id is not null else c.student_id is not null end order by c.issue_id desc",
                    memType.ToString());
            }
            catch (Exception)
            {
                // Callers must treat null as a failed report.
                return null;
            }
        }

        // rptlibgeneral form: "1" when the copy came on a bill (purchase details), else "0".
        public string CheckBookPurchase(string accNo)
        {
            // This method has no try block, so a database error reaches the caller. A null bill_no
            // fails the <> '' test, so it counts as no bill.
            object o = Db.Scalar("select count(*) from books b join book_editions be on be.edition_id = b.edition_id " +
                "where b.acc_no = @p0 and be.bill_no <> ''", (accNo ?? "").Trim());
            // The count is converted to Int64 before the comparison.
            return Convert.ToInt64(o) > 0 ? "1" : "0";
        }

        // rptlibgeneral form: "" when the copy exists and is not out, else the reason.
        public string IsBookIssued(string accNo)
        {
            // Returns 'Issued' when any record for the copy is still open. When no copy has the
            // acc. no, the select has no row.
            object o = Db.Scalar("select case when exists (select 1 from circulation c where c.book_id = b.book_id and c.return_date is null) " +
                "then 'Issued' else '' end from books b where b.acc_no = @p0", (accNo ?? "").Trim());
            // A null result is reported as "Invalid Acc.No"; otherwise the text is 'Issued' or "".
            return o == null ? "Invalid Acc.No" : o.ToString();
        }

        // rptlibgeneral form: sets the record's copy and status; "1" when saved, "" when the record or copy is unknown.
        public string UpdateBookTransaction(int rowId, string accNo, char status)
        {
            // Any database error returns "", the same as an unknown record or copy.
            try
            {
                // The comma join pairs the record with the copies having that acc. no, so the
                // count is 0 if either one is missing.
                if (Convert.ToInt64(Db.Scalar("select count(*) from circulation c, books b where c.issue_id = @p0 and b.acc_no = @p1",
                    rowId, (accNo ?? "").Trim())) == 0)
                {
                    // Nothing is changed when the check fails.
                    return "";
                }
                // The order matters. First, the copy the record points to now is freed ('I' to
                // 'A') if the record is open; this must run before the record is repointed. Next,
                // the record takes the new copy: 'I' clears the return date, and other statuses
                // keep it or set today. 'T' writes the clearance remark, and leaving 'T' blanks
                // it. Last, the new copy's status is set from its open records, only when it is
                // 'A' or 'I'. For example, an open record on copy X saved with 'R' on copy Y frees
                // X, closes the record today, and leaves Y 'A'.
                Db.Execute(
                    "update books set status = 'A' where status = 'I' and book_id = (select book_id from circulation where issue_id = @p0 and return_date is null); " +
                    "update circulation set book_id = b.book_id, return_date = case when @p2 = 'I' then null else coalesce(return_date, current_date) end, " +
                    "remarks = case when @p2 = 'T' then 'Clearance/TC' when circulation.remarks = 'Clearance/TC' then '' else circulation.remarks end " +
                    "from books b where issue_id = @p0 and b.acc_no = @p1; " +
                    "update books set status = case when exists (select 1 from circulation o where o.book_id = books.book_id and o.return_date is null) then 'I' else 'A' end " +
                    "where acc_no = @p1 and status in ('A', 'I') " +
                    "and exists (select 1 from circulation where issue_id = @p0 and book_id = books.book_id)",
                    rowId, (accNo ?? "").Trim(), status.ToString());
                // "1" is returned once all three updates have run without error.
                return "1";
            }
            catch (Exception)
            {
                // Callers read "" as not saved.
                return "";
            }
        }
    }
}
