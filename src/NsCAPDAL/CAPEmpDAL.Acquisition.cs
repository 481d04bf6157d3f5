/*
 * Saves, deletes and lists suppliers, purchase-order receipts, library equipment, budget entries,
 * book-bank membership and student projects, all through the Db helper. Each save method treats id
 * 0 as a new row (insert) and any other id as an update. An update that changes no row returns a
 * "not found" message. Save and delete methods return "" on success or a message text, and turn
 * database exceptions into messages. Most list methods let exceptions pass to the caller.
 * InsertLibraryReceipt first checks every quantity against GetLibraryPODetails, then writes the
 * receipt and its items on one connection inside one transaction.
 */
using System;
using System.Data;
using Npgsql;

namespace NsCAPDAL
{
    // Data layer: members called only from acquisition pages.
    public partial class CAPEmpDAL
    {
        // BooksSuppliers
        // suppId 0: new supplier. "" when saved.
        public string InsertUpdateBooksSupplier(int suppId, string suppName, string address, string phone, string emailId, string contactPerson, char supplierFor, char magazineType)
        {
            // A null, empty or blank name is rejected before any database call.
            if (string.IsNullOrWhiteSpace(suppName))
            {
                return "Enter the supplier name";
            }
            try
            {
                // Both statements share this array, which Db binds as @p0..@p7. The insert never
                // names @p0 and leaves supplier_id out of its column list. Null text fields are
                // stored as "", and the two chars are sent as one-letter strings.
                object[] args = { suppId, suppName.Trim(), address ?? "", phone ?? "", emailId ?? "", contactPerson ?? "", supplierFor.ToString(), magazineType.ToString() };
                if (suppId == 0)
                {
                    Db.Execute("insert into suppliers (supplier_name, address, phone, email_id, contact_person, supplier_for, magazine_type) " +
                               "values (@p1, @p2, @p3, @p4, @p5, @p6, @p7)", args);
                }
                else if (Db.Execute("update suppliers set supplier_name = @p1, address = @p2, phone = @p3, email_id = @p4, contact_person = @p5, " +
                                    "supplier_for = @p6, magazine_type = @p7 where supplier_id = @p0", args) == 0)
                {
                    // Execute returns the count of changed rows, so 0 means no supplier has this
                    // id.
                    return "Supplier not found";
                }
                return "";
            }
            catch (Exception ex)
            {
                // The error comes back as a message instead of an exception, with single quotes
                // removed from the driver text.
                return "Database error: " + ex.Message.Replace("'", "");
            }
        }

        // BooksSuppliers
        // "" when deleted; a supplier named on books or purchase orders is kept.
        public string DeleteBooksSupplier(int supplierId)
        {
            try
            {
                // A single scalar query ORs three exists tests and returns one boolean. It is true
                // when any edition, purchase order or subscription still names the supplier.
                if (Convert.ToBoolean(Db.Scalar("select exists (select 1 from book_editions where supplier_id = @p0) or " +
                                                "exists (select 1 from purchase_orders where supplier_id = @p0) or " +
                                                "exists (select 1 from subscriptions where supplier_id = @p0)", supplierId)))
                {
                    return "The supplier has books, purchase orders or subscriptions; it cannot be deleted.";
                }
                // An id with no supplier row still returns "".
                Db.Execute("delete from suppliers where supplier_id = @p0", supplierId);
                return "";
            }
            catch (Exception ex)
            {
                return "Database error: " + ex.Message.Replace("'", "");
            }
        }

        // LibraryReceipts
        public DataTable GetLibraryPOList()
        {
            // Newest orders come first, and orders on the same date are sorted by higher po_id
            // first. Sorting happens on the date column, not on the DD/MM/YYYY text.
            return Db.Table("select po_id as POId, po_number as PONumber, to_char(po_date, 'DD/MM/YYYY') as PODate " +
                            "from purchase_orders order by po_date desc, po_id desc");
        }

        // LibraryReceipts
        // RecQty: copies received so far on the order's receipts.
        public DataTable GetLibraryPODetails(int poId)
        {
            // Returns one row per order item. RecQty is a correlated sum of rec_qty over every
            // receipt of this order for the same title and volume, and 0 when there are none. For
            // example, ReqQty 10 with receipts of 3 and 4 gives RecQty 7, leaving 3 outstanding. A
            // missing author or publisher becomes 0 and "".
            return Db.Table(
                "select i.title_id as TitleId, coalesce(i.author_id, 0) as AuthorId, coalesce(i.publisher_id, 0) as PublisherId, " +
                "t.title as Title, coalesce(a.author_name, '') as AuthorName, coalesce(p.publisher_name, '') as Publishername, " +
                "i.unit_rate as UnitRate, i.volume as Volume, i.req_qty as ReqQty, " +
                "(select coalesce(sum(ri.rec_qty), 0)::int from library_receipt_items ri join library_receipts r on r.receipt_id = ri.receipt_id " +
                " where r.po_id = i.po_id and ri.title_id = i.title_id and ri.volume = i.volume) as RecQty " +
                "from purchase_order_items i join titles t on t.title_id = i.title_id left join authors a on a.author_id = i.author_id " +
                "left join publishers p on p.publisher_id = i.publisher_id where i.po_id = @p0 order by t.title", poId);
        }

        // LibraryReceipts
        // "" when saved; nothing is saved if a quantity is more than the order still lacks.
        public string InsertLibraryReceipt(int poId, string poDate, DataTable items, string billNo, int amount, int misCharges)
        {
            // An empty item table is rejected before any query runs.
            if (items.Rows.Count == 0)
            {
                return "No titles received";
            }
            // The order's current totals are read once and each incoming row is compared with
            // them.
            DataTable pending = GetLibraryPODetails(poId);
            foreach (DataRow dr in items.Rows)
            {
                // Builds a DataTable.Select filter string. Apostrophes in Volume are doubled so
                // the value stays a valid quoted literal.
                DataRow[] po = pending.Select("TitleId = " + dr["TitleId"] + " and Volume = '" + dr["Volume"].ToString().Replace("'", "''") + "'");
                // The unboxing cast needs RecQty to hold Int64 values. Any other type throws here,
                // outside the try, so the exception reaches the caller.
                long qty = (long)dr["RecQty"];
                // Rejects an unknown title/volume, a quantity of 0 or less, and a quantity above
                // ReqQty minus RecQty. For example, with ReqQty 10 and RecQty 7, a quantity of 4
                // fails (4 > 3) and 3 passes. Each row is checked only against stored totals, not
                // against other rows of items.
                if (po.Length == 0 || qty <= 0 || qty > Convert.ToInt64(po[0]["ReqQty"]) - Convert.ToInt64(po[0]["RecQty"]))
                {
                    // The first bad row ends the method, and nothing has been written yet.
                    return "Invalid received quantity for title " + dr["TitleId"];
                }
            }
            try
            {
                // The connection and transaction are disposed at the end of the block. Disposing
                // an uncommitted transaction rolls it back, so a failure on any insert leaves no
                // receipt and no items.
                using (NpgsqlConnection con = Db.Open())
                using (NpgsqlTransaction tx = con.BeginTransaction())
                {
                    // An empty poDate becomes a null date through nullif. The returning clause
                    // hands back the new receipt's key.
                    NpgsqlCommand cmd = new NpgsqlCommand("insert into library_receipts (po_id, po_date, bill_no, amount, mis_charges) " +
                        "values (@p0, nullif(@p1, '')::date, @p2, @p3, @p4) returning receipt_id", con, tx);
                    cmd.Parameters.AddWithValue("p0", poId);
                    cmd.Parameters.AddWithValue("p1", poDate ?? "");
                    cmd.Parameters.AddWithValue("p2", billNo ?? "");
                    cmd.Parameters.AddWithValue("p3", amount);
                    cmd.Parameters.AddWithValue("p4", misCharges);
                    // The cast to int requires receipt_id to come back as an integer.
                    int receiptId = (int)cmd.ExecuteScalar();
                    // Each item gets its own command on the same connection and transaction,
                    // linked to the new receipt.
                    foreach (DataRow dr in items.Rows)
                    {
                        cmd = new NpgsqlCommand("insert into library_receipt_items (receipt_id, title_id, author_id, publisher_id, volume, rec_qty) " +
                            "values (@p0, @p1, @p2, @p3, @p4, @p5)", con, tx);
                        cmd.Parameters.AddWithValue("p0", receiptId);
                        cmd.Parameters.AddWithValue("p1", Convert.ToInt32(dr["TitleId"]));
                        cmd.Parameters.AddWithValue("p2", Convert.ToInt32(dr["AuthorId"]));
                        cmd.Parameters.AddWithValue("p3", Convert.ToInt32(dr["PublisherId"]));
                        cmd.Parameters.AddWithValue("p4", dr["Volume"].ToString());
                        cmd.Parameters.AddWithValue("p5", Convert.ToInt32(dr["RecQty"]));
                        cmd.ExecuteNonQuery();
                    }
                    // Commits only after every item insert has succeeded.
                    tx.Commit();
                }
            }
            catch (Exception ex)
            {
                // This covers failures of the inserts and the commit; the quantity checks above
                // return before this point.
                return "Database error: " + ex.Message.Replace("'", "");
            }
            return "";
        }

        // equipment
        // equipId 0: new. installDate yyyy-MM-dd or "" (none). "" when saved.
        public string SaveLibraryEquipment(int equipId, string description, string equipSpec, string supplier, string supplierNo, string deptInvNo, bool inUse, string remarks, string installDate)
        {
            // The description is required, and it is the only field checked.
            if (string.IsNullOrWhiteSpace(description))
            {
                return "Enter the description";
            }
            try
            {
                // An empty or null installDate becomes null, which Db binds as DBNull, so
                // @p8::date stores no date. inUse is bound as a boolean.
                object[] args = { equipId, description.Trim(), equipSpec ?? "", supplier ?? "", supplierNo ?? "", deptInvNo ?? "", inUse, remarks ?? "",
                                  string.IsNullOrEmpty(installDate) ? null : installDate };
                // Id 0 inserts a new row; any other id updates.
                if (equipId == 0)
                {
                    Db.Execute("insert into library_equipment (equip_description, specification, supplier, supplier_no, dept_inventory_no, in_use, remarks, install_date) " +
                               "values (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8::date)", args);
                }
                else if (Db.Execute("update library_equipment set equip_description = @p1, specification = @p2, supplier = @p3, supplier_no = @p4, " +
                                    "dept_inventory_no = @p5, in_use = @p6, remarks = @p7, install_date = @p8::date where equipment_id = @p0", args) == 0)
                {
                    // No row has this equipment id.
                    return "Equipment not found";
                }
                return "";
            }
            catch (Exception ex)
            {
                return "Database error: " + ex.Message.Replace("'", "");
            }
        }

        // equipment
        public string DeleteLibraryEquipment(int equipId)
        {
            try
            {
                // Deleting an id that does not exist still returns "".
                Db.Execute("delete from library_equipment where equipment_id = @p0", equipId);
                return "";
            }
            catch (Exception ex)
            {
                return "Database error: " + ex.Message.Replace("'", "");
            }
        }

        // equipment
        // null on a database error
        public DataTable GetLibraryEquipments()
        {
            try
            {
                // InstDate is text in DD/MM/YYYY, or "" when no install date is stored. Column
                // aliases are the names the pages bind to.
                return Db.Table("select equipment_id as EquipmentId, equip_description as EquipDescription, specification as Specification, " +
                                "supplier as Supplier, supplier_no as SupplierNo, dept_inventory_no as DeptInventryNo, " +
                                "coalesce(to_char(install_date, 'DD/MM/YYYY'), '') as InstDate, in_use as InUse, remarks as Remarks " +
                                "from library_equipment order by equipment_id");
            }
            catch (Exception)
            {
                // Callers must handle null rather than an empty table.
                return null;
            }
        }

        // libbudget
        // serialNo 0: new entry. date yyyy-MM-dd; a blank deptType / covType is stored as '-'. "" when saved.
        public string SaveLibraryBudget(int serialNo, float amount, string date, int area, char deptType, char covType, string remarks)
        {
            DateTime d;
            // Only the exact pattern yyyy-MM-dd is accepted, parsed with the current culture. A
            // null date is tested as "" and fails.
            if (!DateTime.TryParseExact(date ?? "", "yyyy-MM-dd", null, System.Globalization.DateTimeStyles.None, out d))
            {
                return "Enter the date as dd/mm/yyyy";
            }
            // Both amount and area must be positive; this runs after the date check.
            if (area <= 0 || amount <= 0)
            {
                return "Enter the amount and the area";
            }
            try
            {
                // The float is widened to double, converted to decimal and rounded to 2 places, so
                // 1234.567f is stored as 1234.57. A blank char (' ') for either type is stored as
                // "-".
                object[] args = { serialNo, d, Math.Round((decimal)(double)amount, 2), area, deptType == ' ' ? "-" : deptType.ToString(),
                                  covType == ' ' ? "-" : covType.ToString(), (remarks ?? "").Trim() };
                // serialNo 0 inserts; any other value updates.
                if (serialNo == 0)
                {
                    Db.Execute("insert into library_budget (budget_date, amount, area_id, dept_type, coverage, remarks) values (@p1, @p2, @p3, @p4, @p5, @p6)", args);
                }
                else if (Db.Execute("update library_budget set budget_date = @p1, amount = @p2, area_id = @p3, dept_type = @p4, coverage = @p5, " +
                                    "remarks = @p6 where serial_no = @p0", args) == 0)
                {
                    // No budget row has this serial number.
                    return "Budget entry not found";
                }
                return "";
            }
            catch (Exception)
            {
                // Unlike most methods here, the exception text is not passed back.
                return "Sorry, database error";
            }
        }

        // General.GetLibBudgetArea: a "-Select-" row, the departments (ids below 200), then the budget heads.
        public DataTable GetLibraryBudgetAreas()
        {
            // Three parts are joined with union all and tagged k 0, 1 and 2. Ordering by k keeps
            // "-Select-" (id 0) first, then departments by name, then budget heads by name. Ids
            // from both tables share the DepartmentId column, and k stays in the result.
            return Db.Table("select 0 as DepartmentId, '-Select-' as DepartmentName, 0 as k union all " +
                            "select department_id, department_name, 1 from departments union all " +
                            "select head_id, head_name, 2 from budget_heads order by k, DepartmentName");
        }

        // libbudget
        // Entries dated fromDate to toDate (yyyy-MM-dd), oldest first.
        public DataTable GetLibraryBudget(string fromDate, string toDate)
        {
            DateTime from, to;
            // TryParse uses the current culture and accepts formats other than yyyy-MM-dd.
            if (!DateTime.TryParse(fromDate, out from) || !DateTime.TryParse(toDate, out to))
            {
                // If either date fails to parse, the result is an empty table with no columns.
                return new DataTable();
            }
            // Both date ends are included. AreaName is the department name only when area_id is
            // below 200 and matches a department; otherwise it is the budget head with that id, or
            // "". For example, area_id 250 can only match a head.
            return Db.Table(
                "select b.serial_no as SerialNo, to_char(b.budget_date, 'DD/MM/YYYY') as BudgetDate, b.amount as Amount, b.area_id as AreaId, " +
                "coalesce(d.department_name, h.head_name, '') as AreaName, b.dept_type as DeptType, b.coverage as Coverage, b.remarks as Remarks " +
                "from library_budget b left join departments d on b.area_id < 200 and d.department_id = b.area_id " +
                "left join budget_heads h on h.head_id = b.area_id where b.budget_date between @p0 and @p1 " +
                "order by b.budget_date, b.serial_no", from, to);
        }

        // libbudget
        public string DeleteLibraryBudget(int serialNo)
        {
            try
            {
                // A missing serial number still returns "".
                Db.Execute("delete from library_budget where serial_no = @p0", serialNo);
                return "";
            }
            catch (Exception)
            {
                return "Sorry, database error";
            }
        }

        // bookbank
        // students: comma-separated ids of the members; the other students of the branch, semester and section are not members.
        public string SaveBookbankStudents(int branchId, int semesterId, int section, string students, bool allUnCheck)
        {
            try
            {
                // A single update covers every student of the semester, with branch 0 or section 0
                // matching any. book_bank becomes true only when allUnCheck is false and the
                // student's id is in the list. For example, "3,7" marks students 3 and 7 and
                // clears the rest of the group, while allUnCheck true clears them all.
                Db.Execute("update students set book_bank = not @p3 and student_id = any(@p4) " +
                           "where semester_id = @p1 and (@p0 = 0 or branch_id = @p0) and (@p2 = 0 or section_id = @p2)",
                           branchId, semesterId, section, allUnCheck, Ids(students));
                return "";
            }
            catch (Exception ex)
            {
                return "Database error: " + ex.Message.Replace("'", "");
            }
        }

        /// <summary>
        /// Parses the comma-separated id text into an int array, which is bound as an array
        /// parameter for any().
        /// </summary>
        static int[] Ids(string list)
        {
            // Null gives an empty array, and empty pieces such as ",," are skipped. A piece that
            // is not a number makes int.Parse throw, and the caller returns that as a database
            // error.
            return Array.ConvertAll((list ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), int.Parse);
        }

        // projectdetails
        public DataTable GetProjectsList()
        {
            // Lists every project, newest year first; a project without a branch shows "".
            return Db.Table("select p.sl_no as SlNo, p.year as Year, coalesce(b.branch_name, '') as BranchName, p.title as Title, " +
                            "p.place_of_project as PlaceofProject from projects p left join branches b on b.branch_id = p.branch_id " +
                            "order by p.year desc, p.title");
        }

        // projectdetails
        public DataTable GetProjectsList(int slNo)
        {
            // Looks up a project by sl_no and adds guide, team, students and course to the list
            // columns.
            return Db.Table("select p.project_guide as ProjectGuide, p.team_size as TeamSize, p.student_names as StudentNames, " +
                            "coalesce(b.branch_name, '') as BranchName, p.year as Year, p.title as Title, p.course_id as CourseId, " +
                            "p.place_of_project as PlaceofProject from projects p left join branches b on b.branch_id = p.branch_id " +
                            "where p.sl_no = @p0", slNo);
        }

        // projectdetails
        // slNo 0: new project; branchId 0: none. "" when saved.
        public string InsertUpdateProject(int slNo, int teamSize, int courseId, int branchId, int year, string title, string projGuide, string studentNames, string place)
        {
            // A guide value with no '-' counts as not selected; a null guide is tested as "".
            if (string.IsNullOrWhiteSpace(title) || (projGuide ?? "").IndexOf('-') < 0)
            {
                return "Enter the title and select the guide";
            }
            try
            {
                // Branch 0 is stored as null (DBNull); the other optional text fields become "".
                object[] args = { slNo, year, courseId, branchId == 0 ? (object)null : branchId, title.Trim(), projGuide, teamSize, studentNames ?? "", place ?? "" };
                if (slNo == 0)
                {
                    Db.Execute("insert into projects (year, course_id, branch_id, title, project_guide, team_size, student_names, place_of_project) " +
                               "values (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)", args);
                }
                else if (Db.Execute("update projects set year = @p1, course_id = @p2, branch_id = @p3, title = @p4, project_guide = @p5, team_size = @p6, " +
                                    "student_names = @p7, place_of_project = @p8 where sl_no = @p0", args) == 0)
                {
                    // No project has this sl_no.
                    return "Project not found";
                }
                return "";
            }
            catch (Exception ex)
            {
                return "Database error: " + ex.Message.Replace("'", "");
            }
        }

        // projectdetails
        public string DeleteProject(int slNo)
        {
            try
            {
                // A missing sl_no still returns "".
                Db.Execute("delete from projects where sl_no = @p0", slNo);
                return "";
            }
            catch (Exception ex)
            {
                return "Database error: " + ex.Message.Replace("'", "");
            }
        }

        // projectdetails
        // Present staff of the branch's department; branchId 0: all present staff.
        public DataTable GetEmployeesByBranch(int branchId)
        {
            // Only employees with status 'P' are listed. The branch is mapped to its department by
            // a subquery; an unknown branch makes the subquery null, the equality never holds, and
            // no rows come back.
            return Db.Table("select e.employee_code as EmployeeCode, e.employee_name as EmployeeName from employees e " +
                            "where e.emp_status = 'P' and (@p0 = 0 or e.department_id = (select department_id from branches where branch_id = @p0)) " +
                            "order by e.employee_name", branchId);
        }
    }
}
