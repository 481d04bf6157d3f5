/*
 * Catalogue queries for the library pages, over a PostgreSQL schema of titles, editions, copies
 * (books), authors, publishers, subjects, journals and projects. Read methods build their SQL from
 * fixed text and pass every user value as an ordered argument to Db, where @p0, @p1, … name those
 * arguments in turn. Most of them catch any database error and return null, so callers must test
 * for null and not only for an empty table. The two getBookSearchNew overloads compose a where
 * clause from Criterion and hand it to BookPage, which adds the category filter and paging. Save
 * and delete methods return "" on success or a message for the user; UpdateBookTitle alone runs
 * its steps in one transaction.
 */
using System;
using System.Data;
using Npgsql;

namespace NsCAPDAL
{
    // Data layer: members called only from catalogue pages.
    public partial class CAPEmpDAL
    {
        // opac: titles by T title, A author, P publisher, S subject, C call no, N accession no (exact).
        public DataTable OPACSearch(char searchBy, string searchWord)
        {
            // A null word counts as "", and the contains and prefix matches below accept "" for
            // any non-null value.
            string w = (searchWord ?? "").Trim();
            string cond;
            // Any letter other than N, A, P, S or C searches by title.
            switch (searchBy)
            {
                // The accession no must match exactly, through any copy of any edition of the
                // title.
                case 'N': cond = "exists (select 1 from books b join book_editions e on e.edition_id = b.edition_id where e.title_id = t.title_id and b.acc_no = @p0)"; break;
                case 'A': cond = "exists (select 1" + TitleAuthorRows + " and a.author_name ilike '%' || @p0 || '%')"; break;
                case 'P': cond = "exists (select 1 from book_editions e join publishers p on p.publisher_id = e.publisher_id where e.title_id = t.title_id and p.publisher_name ilike '%' || @p0 || '%')"; break;
                case 'S': cond = "exists (select 1 from subjects s where s.subject_id = t.subject_id and s.subject_name ilike '%' || @p0 || '%')"; break;
                // This is a prefix match: "510" finds call nos 510.1 and 5102. A % or _ typed by
                // the user acts as an ilike wildcard.
                case 'C': cond = "t.call_no ilike @p0 || '%'"; break;
                default: cond = "t.title ilike '%' || @p0 || '%'"; break;
            }
            try
            {
                // Only the chosen condition is spliced in as text; the word itself always goes in
                // as @p0. OPACChecked is false on every row.
                return Db.Table("select t.title_id as TitleId, t.title as Title, t.call_no as CallNo, false as OPACChecked " +
                    "from titles t where " + cond + " order by t.title", w);
            }
            catch (Exception)
            {
                // Any database error gives null rather than an empty table.
                return null;
            }
        }

        // opac: editions of a title (only the one holding accNo when given).
        public DataTable OPACSearch(int titleId, string accNo)
        {
            try
            {
                // @p1 = '' turns the copy filter off. With titleId 12 and accNo " A100 ", only the
                // editions of title 12 that hold copy A100 are listed; with accNo null or "", all
                // editions of the title are listed.
                return Db.Table("select e.edition_id as SlNo, e.edition as Edition, e.volume as Volume, e.pub_year as Year, " +
                    "e.no_of_pages as NoOfPages, coalesce(p.publisher_name, '') as PublisherName, " + TitleAuthors + " as AuthorName, " +
                    "false as OPACChecked from book_editions e join titles t on t.title_id = e.title_id " +
                    "left join publishers p on p.publisher_id = e.publisher_id where e.title_id = @p0 " +
                    "and (@p1 = '' or exists (select 1 from books b where b.edition_id = e.edition_id and b.acc_no = @p1)) order by e.edition_id",
                    titleId, (accNo ?? "").Trim());
            }
            catch (Exception)
            {
                return null;
            }
        }

        // opac: one edition: title; bill; copies (booktype 'R' reference, else the category); departmental issues.
        public DataSet OPACSearch(int slNo, int titleId, string accNo)
        {
            try
            {
                // Four statements give four tables, in order: the title and its subject; the
                // edition's bill row, only when slNo belongs to titleId; the edition's copies,
                // where booktype is R for status R and IssueStatus is Y while a circulation row
                // has no return date; and the departments holding copies not yet returned.
                DataSet ds = Db.Set(
                    "select t.title as Title, coalesce(s.subject_name, '') as SubjectName from titles t " +
                    "left join subjects s on s.subject_id = t.subject_id where t.title_id = @p1;" +
                    "select e.bill_no as InvoiceNo, to_char(e.bill_date, 'DD/MM/YYYY') as BillDate, e.cost as Cost, e.currency as Currency, " +
                    "coalesce(su.supplier_name, '') as SupplierName, (select count(*) from books b where b.edition_id = e.edition_id) as NoOfCopies, " +
                    "e.enclose_item as EncloseItem, e.no_of_items as NoOfItems, e.no_of_pages as NoOfPages from book_editions e " +
                    "left join suppliers su on su.supplier_id = e.supplier_id where e.edition_id = @p0 and e.title_id = @p1;" +
                    "select b.acc_no as AccNo, b.status as bookstatus, case when b.status = 'R' then 'R' else b.category end as booktype, " +
                    "case when exists (select 1 from circulation c where c.book_id = b.book_id and c.return_date is null) then 'Y' else 'N' end as IssueStatus " +
                    "from books b where b.edition_id = @p0 order by b.acc_prefix, b.acc_serial;" +
                    "select b.acc_no as AccNo, d.department_name as DepartmentName from circulation c join books b on b.book_id = c.book_id " +
                    "join departments d on d.department_id = c.department_id where b.edition_id = @p0 and c.return_date is null",
                    slNo, titleId);
                // The method gives null both when the title or the edition–title pair is not found
                // and on an error, so the caller cannot tell these cases apart.
                return ds.Tables[0].Rows.Count == 0 || ds.Tables[1].Rows.Count == 0 ? null : ds;
            }
            catch (Exception)
            {
                return null;
            }
        }

        // opac: journals by name; entryType 'JL'/'MG' ("" or other: all), coverage 'I'/'F' (other: all).
        public DataTable OPACSearchForJournal(string entryType, string searchWord, char coverage)
        {
            try
            {
                return Db.Table("select j.journal_id as JournalId, j.journal_name as JournalName from journals j " +
                    "where j.journal_name ilike '%' || @p0 || '%' and exists (select 1 from subscriptions s where s.journal_id = j.journal_id " +
                    "and (s.entry_code = @p1 or @p1 not in ('JL', 'MG')) and (s.ind_or_foreign = @p2 or @p2 not in ('I', 'F'))) order by j.journal_name",
                    (searchWord ?? "").Trim(), entryType ?? "", coverage.ToString());
            }
            catch (Exception)
            {
                return null;
            }
        }

        // opac: the subscriptions of one journal.
        public DataTable OPACSearchJournalDetails(int journalId, string entryType, char coverage)
        {
            // Unlike the searches around it, this has no try, so database errors reach the caller.
            // The newest subscription comes first.
            return Db.Table("select coalesce(p.periodicity, '') as Periodicity, coalesce(d.department_name, '') as DepartmentName, " +
                "to_char(s.from_period, 'DD/MM/YYYY') as SubFrom, to_char(s.to_period, 'DD/MM/YYYY') as SubTo, s.amount as Amount, " +
                "s.currency as Currency, coalesce(s.cheque_no, '') as ChequeNo from subscriptions s " +
                "left join periodicities p on p.serial_no = s.periodicity_id left join departments d on d.department_id = s.department_id " +
                "where s.journal_id = @p0 and (s.entry_code = @p1 or @p1 not in ('JL', 'MG')) and (s.ind_or_foreign = @p2 or @p2 not in ('I', 'F')) " +
                "order by s.from_period desc", journalId, entryType ?? "", coverage.ToString());
        }

        // opac: projects by title, guide, course or branch.
        public DataTable ProjectSearch(string searchString)
        {
            // The guide's employee is looked up by the text before the first '-' of project_guide;
            // when there is no match, the raw project_guide is shown. The word is matched against
            // title, guide, course and branch joined with spaces, so "mech" finds any project
            // whose course or branch contains it.
            return Db.Table("select p.sl_no as ProjectId, p.title as ProjectName, p.year as Batch, c.course_name as CourseName, " +
                "coalesce(br.branch_name, '') as Branch, coalesce(e.employee_name, p.project_guide) as EmployeeName, " +
                "p.abs_file as AbsFile, p.report_file as ReportFile from projects p join courses c on c.course_id = p.course_id " +
                "left join branches br on br.branch_id = p.branch_id left join employees e on e.employee_code = split_part(p.project_guide, '-', 1) " +
                "where p.title || ' ' || p.project_guide || ' ' || c.course_name || ' ' || coalesce(br.branch_name, '') ilike '%' || @p0 || '%' " +
                "order by p.year desc, p.title", (searchString ?? "").Trim());
        }

        // opac: the team of a project.
        public DataTable GetProjectDetails(int projectId)
        {
            try
            {
                // The students on the project team, ordered by roll no; null on error.
                return Db.Table("select s.roll_no as RollNo, s.student_name as StudentName, s.mobile_number as MobileNo, s.email_id as EmailId " +
                    "from project_students ps join students s on s.student_id = ps.student_id where ps.project_id = @p0 order by s.roll_no", projectId);
            }
            catch (Exception)
            {
                return null;
            }
        }

        // BookSearch, Opac1
        public DataTable getBookTypes()
        {
            // The names are sorted by the category code, not by the name itself.
            return Db.Table("select category_name as PrefixType from book_categories order by category");
        }

        // Copies matching a where clause (b books, e editions, t titles), one page: startRecord is the
        // 1-based first row (below 1 counts as 1), maxRecord the page size.
        static DataTable BookPage(string where, string category, int startRecord, int maxRecord, object[] args)
        {
            // The caller's arguments keep @p0 to @p(n-1). Category, offset and limit follow as
            // @pn, @p(n+1) and @p(n+2), so the where text must use only its own indexes.
            object[] all = new object[args.Length + 3];
            args.CopyTo(all, 0);
            int n = args.Length;
            // null, "0" and "-All-" all become "", which turns the category filter off.
            all[n] = category == null || category == "0" || category == "-All-" ? "" : category;
            // Paging arithmetic: startRecord 21 and maxRecord 10 give offset 20 and limit 10,
            // which is rows 21 to 30. A startRecord of 0 or less starts at row 1, and a negative
            // maxRecord gives limit 0, which returns no rows.
            all[n + 1] = Math.Max(startRecord, 1) - 1;
            all[n + 2] = Math.Max(maxRecord, 0);
            // Copies come in accession order. The inner join to book_categories leaves out copies
            // whose category has no row there. Due date and department are filled only while a
            // circulation row is open.
            string sql = "select b.acc_no as accno, b.status as BookStatus, t.title as Title, " + TitleAuthors + " as AuthorName, " +
                "coalesce(p.publisher_name, '') as PublisherName, t.call_no as callno, b.rack_no as RakNo, b.sub_rack_no as SubRakNo, " +
                "coalesce(to_char(c.due_date, 'DD/MM/YYYY'), '') as DueDate, coalesce(d.department_name, '') as departmentname " +
                "from books b join book_editions e on e.edition_id = b.edition_id join titles t on t.title_id = e.title_id " +
                "join book_categories bc on bc.category = b.category left join publishers p on p.publisher_id = e.publisher_id " +
                "left join circulation c on c.book_id = b.book_id and c.return_date is null " +
                "left join departments d on d.department_id = c.department_id " +
                "where (" + where + ") and (@p" + n + " = '' or bc.category_name = @p" + n + ") " +
                "order by b.acc_prefix, b.acc_serial offset @p" + (n + 1) + " limit @p" + (n + 2);
            try
            {
                return Db.Table(sql, all);
            }
            catch (Exception)
            {
                return null;
            }
        }

        // One criterion on a column: "" matches all; 1 starts with, 3 exactly, else contains (ignoring case).
        static string Criterion(string column, int cri, int arg)
        {
            // Criterion("t.title", 1, 0) gives (@p0 = '' or t.title ilike @p0 || '%'). The exact
            // match compares lower() of both sides, so a % or _ in the value is taken literally.
            // Every cri other than 1 and 3 means contains.
            string p = "@p" + arg;
            string match = cri == 1 ? column + " ilike " + p + " || '%'" : cri == 3 ? "lower(" + column + ") = lower(" + p + ")" : column + " ilike '%' || " + p + " || '%'";
            return "(" + p + " = '' or " + match + ")";
        }

        // BookSearch
        public DataTable getBookSearchNew(int titleCri, string titleStr, int authorCri, string authorStr, int publisherCri, string publisherStr, int callNoCri, string callNoStr, int accNoCri, string accNoStr, string category, int startRecord, int maxRecord)
        {
            // The argument order is fixed: 0 title, 1 author, 2 publisher, 3 call no, 4 acc no,
            // matching the array below. The author test sits inside exists, with its own @p1 = ''
            // guard outside, so an empty author also keeps titles that have no author rows. The
            // publisher is coalesced, so titles without one still pass.
            string where = Criterion("t.title", titleCri, 0) + " and (@p1 = '' or exists (select 1" + TitleAuthorRows + " and " +
                Criterion("a.author_name", authorCri, 1) + ")) and " +
                Criterion("coalesce(p.publisher_name, '')", publisherCri, 2) + " and " + Criterion("t.call_no", callNoCri, 3) + " and " +
                Criterion("b.acc_no", accNoCri, 4);
            return BookPage(where, category, startRecord, maxRecord, new object[] {
                (titleStr ?? "").Trim(), (authorStr ?? "").Trim(), (publisherStr ?? "").Trim(), (callNoStr ?? "").Trim(), (accNoStr ?? "").Trim() });
        }

        // Opac1: ColumnId 1 title, 2 author, 3 publisher, 4 call no, 5 acc no, 6 subject (contains).
        public DataTable getBookSearchNew(int columnId, string searchStr, string category, int startRecord, int maxRecord)
        {
            string[] columns = { "t.title", TitleAuthors, "coalesce(p.publisher_name, '')", "t.call_no", "b.acc_no",
                "coalesce((select s.subject_name from subjects s where s.subject_id = t.subject_id), '')" };
            // A columnId outside 1 to 6 searches titles, and the match is always contains (cri 2).
            string column = columnId >= 1 && columnId <= columns.Length ? columns[columnId - 1] : columns[0];
            return BookPage(Criterion(column, 2, 0), category, startRecord, maxRecord, new object[] { (searchStr ?? "").Trim() });
        }

        // booktitles, BookSearchUC: Departments is the comma list of the title's department ids.
        const string TitleColumns = "select t.title_id as TitleID, t.title as Title, t.call_no as CallNo, coalesce(t.subject_id, 0) as SubjectId, " +
            "coalesce((select string_agg(td.department_id::text, ',' order by td.department_id) from title_departments td " +
            "where td.title_id = t.title_id), '') as Departments from titles t ";

        // BookSearchUC: titles of a subject (subjVal: SubjectId, or "SubjectId~CallNo").
        public DataTable SearchBookTitle(string subjVal)
        {
            // An empty title word lists every title of the subject.
            return SearchBookTitle(subjVal, "");
        }

        // BookSearchUC
        public DataTable SearchBookTitle(string subjVal, string titleVal)
        {
            int subjectId;
            // Only the part before '~' is read, so "7~510" gives subject 7. Text that does not
            // parse leaves 0, and subject_id = 0 never matches the null that UpdateBookTitle
            // stores for subject 0.
            int.TryParse((subjVal ?? "").Split('~')[0], out subjectId);
            try
            {
                return Db.Table(TitleColumns + "where t.subject_id = @p0 and t.title ilike '%' || @p1 || '%' order by t.title", subjectId, (titleVal ?? "").Trim());
            }
            catch (Exception)
            {
                return null;
            }
        }

        // BookSearchUC
        public DataTable SearchBookAuthor()
        {
            // An empty word lists all authors.
            return SearchBookAuthor("");
        }

        // BookSearchUC
        public DataTable SearchBookAuthor(string author)
        {
            try
            {
                // Contains match, ignoring case; null on error.
                return Db.Table("select author_id as AuthorId, author_name as AuthorName from authors where author_name ilike '%' || @p0 || '%' order by author_name", (author ?? "").Trim());
            }
            catch (Exception)
            {
                return null;
            }
        }

        // BookSearchUC
        public DataTable SearchBookPublisher(string publisher)
        {
            try
            {
                return Db.Table("select publisher_id as PublisherId, publisher_name as PublisherName from publishers where publisher_name ilike '%' || @p0 || '%' order by publisher_name", (publisher ?? "").Trim());
            }
            catch (Exception)
            {
                return null;
            }
        }

        // LibrarySubjects: subjId 0 adds; "" when saved.
        public string InsertUpdateLibrarySubjects(int subjId, string subjectName, string callNo)
        {
            // The name is trimmed before the empty and duplicate checks. The call no is stored
            // trimmed, and as "" when it is null.
            subjectName = (subjectName ?? "").Trim();
            if (subjectName == "")
            {
                return "Enter the subject name";
            }
            // A duplicate is the same name, ignoring case, on another subject. Renaming subject 4
            // to its own name with new capitals passes, because its own row is excluded.
            if (Convert.ToInt64(Db.Scalar("select count(*) from subjects where lower(subject_name) = lower(@p0) and subject_id <> @p1", subjectName, subjId)) > 0)
            {
                return "The subject " + subjectName + " exists already";
            }
            if (subjId == 0)
            {
                Db.Execute("insert into subjects (subject_name, call_no) values (@p0, @p1)", subjectName, (callNo ?? "").Trim());
            }
            else if (Db.Execute("update subjects set subject_name = @p0, call_no = @p1 where subject_id = @p2", subjectName, (callNo ?? "").Trim(), subjId) == 0)
            {
                // Reached when the update changed no row, which means subjId names no subject.
                return "The subject no longer exists";
            }
            return "";
        }

        // LibrarySubjects: a subject with titles is kept.
        public string DeleteLibrarySubject(int subjId)
        {
            // A subject is deleted only when no title refers to it. Deleting an id that does not
            // exist also returns "".
            if (Convert.ToInt64(Db.Scalar("select count(*) from titles where subject_id = @p0", subjId)) > 0)
            {
                return "Titles are filed under this subject; it cannot be deleted";
            }
            Db.Execute("delete from subjects where subject_id = @p0", subjId);
            return "";
        }

        // booktitles: titles, authors, publishers.
        public DataSet GetBookTitlesAndPublishers()
        {
            try
            {
                // Three tables, in order: titles with their department lists, authors, and
                // publishers. Callers index them by position.
                return Db.Set(TitleColumns + "order by t.title;" +
                    "select author_id as AuthorId, author_name as AuthorName from authors order by author_name;" +
                    "select publisher_id as PublisherId, publisher_name as PublisherName from publishers order by publisher_name");
            }
            catch (Exception)
            {
                return null;
            }
        }

        // booktitles: titleId 0 adds; strDeptId is a comma list of department ids; an empty call no keeps the stored one
        // (the page's title list does not carry it).
        public string UpdateBookTitle(int titleId, string title, string callNo, int subjectId, string strDeptId)
        {
            title = (title ?? "").Trim();
            if (title == "")
            {
                return "Enter the title";
            }
            using (NpgsqlConnection con = Db.Open())
            using (NpgsqlTransaction tr = con.BeginTransaction())
            {
                // Both statements return title_id; for an update with no matching row,
                // ExecuteScalar gives null. On an update, an empty call no keeps the stored one
                // through nullif and coalesce, while an insert stores "".
                NpgsqlCommand cmd = new NpgsqlCommand(titleId == 0
                    ? "insert into titles (title, call_no, subject_id) values (@t, @c, @s) returning title_id"
                    : "update titles set title = @t, call_no = coalesce(nullif(@c, ''), call_no), subject_id = @s where title_id = @id returning title_id", con, tr);
                cmd.Parameters.AddWithValue("t", title);
                cmd.Parameters.AddWithValue("c", (callNo ?? "").Trim());
                // A subject id of 0 or less is stored as null.
                cmd.Parameters.AddWithValue("s", subjectId > 0 ? (object)subjectId : DBNull.Value);
                cmd.Parameters.AddWithValue("id", titleId);
                object id = cmd.ExecuteScalar();
                if (id == null)
                {
                    // Returning here disposes the transaction without a commit, so nothing is
                    // saved.
                    return "The title no longer exists";
                }
                // The department links are replaced, not merged: all are deleted, then one row is
                // added per listed id that exists in departments. Ids are compared as text, so
                // spaces are stripped first; "3, 5,99" becomes "3,5,99" and links 3 and 5 when 99
                // is not a department. An empty list leaves the title with no departments.
                cmd = new NpgsqlCommand("delete from title_departments where title_id = @id; insert into title_departments (title_id, department_id) " +
                    "select @id, d.department_id from departments d where d.department_id::text = any(string_to_array(@d, ','))", con, tr);
                cmd.Parameters.AddWithValue("id", id);
                cmd.Parameters.AddWithValue("d", (strDeptId ?? "").Replace(" ", ""));
                cmd.ExecuteNonQuery();
                // The commit comes only after both steps, so an exception before it leaves the
                // title and its links unchanged.
                tr.Commit();
            }
            return "";
        }

        // booktitles: publisherId 0 adds.
        public string UpdateBookPublisher(int publisherId, string publisherName)
        {
            return SaveName("publishers", "publisher", publisherId, publisherName);
        }

        // booktitles: authorId 0 adds.
        public string UpdateBookAuthor(int authorId, string authorName)
        {
            return SaveName("authors", "author", authorId, authorName);
        }

        /// <summary>
        /// table and kind are spliced into the SQL as text, and kind also names the columns:
        /// "author" gives author_name and author_id in authors. Both callers here pass literals.
        /// </summary>
        static string SaveName(string table, string kind, int id, string name)
        {
            name = (name ?? "").Trim();
            if (name == "")
            {
                return "Enter the " + kind + " name";
            }
            // Same duplicate rule as for subjects: the same name, ignoring case, on another id.
            if (Convert.ToInt64(Db.Scalar("select count(*) from " + table + " where lower(" + kind + "_name) = lower(@p0) and " + kind + "_id <> @p1", name, id)) > 0)
            {
                return "The " + kind + " " + name + " exists already";
            }
            if (id == 0)
            {
                Db.Execute("insert into " + table + " (" + kind + "_name) values (@p0)", name);
            }
            else
            {
                // Returns "" whether or not a row had that id.
                Db.Execute("update " + table + " set " + kind + "_name = @p0 where " + kind + "_id = @p1", name, id);
            }
            return "";
        }

        // booktitles: T title, A author, P publisher; one still in use is kept.
        public string DeleteBookTitleAuthor(char tranType, int id)
        {
            string used, delete;
            // T is kept while an edition uses the title, A while any title lists the author, and P
            // while any edition names the publisher.
            switch (tranType)
            {
                case 'T': used = "select count(*) from book_editions where title_id = @p0"; delete = "delete from titles where title_id = @p0"; break;
                case 'A': used = "select count(*) from title_authors where author_id = @p0"; delete = "delete from authors where author_id = @p0"; break;
                case 'P': used = "select count(*) from book_editions where publisher_id = @p0"; delete = "delete from publishers where publisher_id = @p0"; break;
                default: return "Unknown type " + tranType;
            }
            if (Convert.ToInt64(Db.Scalar(used, id)) > 0)
            {
                return tranType == 'T' ? "Books are entered under this title; it cannot be deleted" : "Titles use it; it cannot be deleted";
            }
            // An id that does not exist deletes nothing and still returns "".
            Db.Execute(delete, id);
            return "";
        }

        // bookbinding: one copy by accession no ('N').
        public DataTable BookSearchNew(char searchBy, string accNo)
        {
            try
            {
                // Matches the trimmed accession no exactly; null on error.
                return Db.Table("select b.status as BookStatus, t.title as Title, " + TitleAuthors + " as Author, " +
                    "coalesce(p.publisher_name, '') as PublisherName, t.call_no as CallNo from books b " +
                    "join book_editions e on e.edition_id = b.edition_id join titles t on t.title_id = e.title_id " +
                    "left join publishers p on p.publisher_id = e.publisher_id where b.acc_no = @p0", (accNo ?? "").Trim());
            }
            catch (Exception)
            {
                return null;
            }
        }

        // bookbinding: "" when changed. Issue and return go through circulation, so I and D are neither set nor left here;
        // previousStatus must still be the stored status.
        public string UpdateBookStatus(string accNo, char newStatus, char previousStatus)
        {
            if ("ABMLRPSWX".IndexOf(newStatus) < 0)
            {
                return newStatus == 'I' || newStatus == 'D' ? "Books are issued from the issue pages" : "Select the status";
            }
            // One scalar joins the stored status with Y or N for an open circulation row: "AN"
            // means status A, not issued.
            object current = Db.Scalar("select b.status || case when exists (select 1 from circulation c where c.book_id = b.book_id " +
                "and c.return_date is null) then 'Y' else 'N' end from books b where b.acc_no = @p0", (accNo ?? "").Trim());
            // A null result means there is no copy with that accession no.
            if (current == null)
            {
                return "Acc.No doesn't exists";
            }
            string s = current.ToString();
            // The caller's status must still match the stored one; otherwise the status changed
            // after the page read it.
            if (s[0] != previousStatus)
            {
                return "The status of the book has changed meanwhile; look it up again";
            }
            if (s[0] == 'I' || s[0] == 'D' || s[1] == 'Y')
            {
                return "The book is issued; return it first";
            }
            Db.Execute("update books set status = @p0 where acc_no = @p1", newStatus.ToString(), accNo.Trim());
            return "";
        }
    }
}
