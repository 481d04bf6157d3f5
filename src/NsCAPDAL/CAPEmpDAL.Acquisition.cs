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
            if (string.IsNullOrWhiteSpace(suppName))
            {
                return "Enter the supplier name";
            }
            try
            {
                object[] args = { suppId, suppName.Trim(), address ?? "", phone ?? "", emailId ?? "", contactPerson ?? "", supplierFor.ToString(), magazineType.ToString() };
                if (suppId == 0)
                {
                    Db.Execute("insert into suppliers (supplier_name, address, phone, email_id, contact_person, supplier_for, magazine_type) " +
                               "values (@p1, @p2, @p3, @p4, @p5, @p6, @p7)", args);
                }
                else if (Db.Execute("update suppliers set supplier_name = @p1, address = @p2, phone = @p3, email_id = @p4, contact_person = @p5, " +
                                    "supplier_for = @p6, magazine_type = @p7 where supplier_id = @p0", args) == 0)
                {
                    return "Supplier not found";
                }
                return "";
            }
            catch (Exception ex)
            {
                return "Database error: " + ex.Message.Replace("'", "");
            }
        }

        // BooksSuppliers
        // "" when deleted; a supplier named on books or purchase orders is kept.
        public string DeleteBooksSupplier(int supplierId)
        {
            try
            {
                if (Convert.ToBoolean(Db.Scalar("select exists (select 1 from book_editions where supplier_id = @p0) or " +
                                                "exists (select 1 from purchase_orders where supplier_id = @p0)", supplierId)))
                {
                    return "The supplier has books or purchase orders; it cannot be deleted.";
                }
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
            return Db.Table("select po_id as POId, po_number as PONumber, to_char(po_date, 'DD/MM/YYYY') as PODate " +
                            "from purchase_orders order by po_date desc, po_id desc");
        }

        // LibraryReceipts
        // RecQty: copies received so far on the order's receipts.
        public DataTable GetLibraryPODetails(int poId)
        {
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
            if (items.Rows.Count == 0)
            {
                return "No titles received";
            }
            DataTable pending = GetLibraryPODetails(poId);
            foreach (DataRow dr in items.Rows)
            {
                DataRow[] po = pending.Select("TitleId = " + dr["TitleId"] + " and Volume = '" + dr["Volume"].ToString().Replace("'", "''") + "'");
                long qty = (long)dr["RecQty"];
                if (po.Length == 0 || qty <= 0 || qty > Convert.ToInt64(po[0]["ReqQty"]) - Convert.ToInt64(po[0]["RecQty"]))
                {
                    return "Invalid received quantity for title " + dr["TitleId"];
                }
            }
            try
            {
                using (NpgsqlConnection con = Db.Open())
                using (NpgsqlTransaction tx = con.BeginTransaction())
                {
                    NpgsqlCommand cmd = new NpgsqlCommand("insert into library_receipts (po_id, po_date, bill_no, amount, mis_charges) " +
                        "values (@p0, nullif(@p1, '')::date, @p2, @p3, @p4) returning receipt_id", con, tx);
                    cmd.Parameters.AddWithValue("p0", poId);
                    cmd.Parameters.AddWithValue("p1", poDate ?? "");
                    cmd.Parameters.AddWithValue("p2", billNo ?? "");
                    cmd.Parameters.AddWithValue("p3", amount);
                    cmd.Parameters.AddWithValue("p4", misCharges);
                    int receiptId = (int)cmd.ExecuteScalar();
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
                    tx.Commit();
                }
            }
            catch (Exception ex)
            {
                return "Database error: " + ex.Message.Replace("'", "");
            }
            return "";
        }

        // equipment
        // equipId 0: new. installDate yyyy-MM-dd or "" (none). "" when saved.
        public string SaveLibraryEquipment(int equipId, string description, string equipSpec, string supplier, string supplierNo, string deptInvNo, bool inUse, string remarks, string installDate)
        {
            if (string.IsNullOrWhiteSpace(description))
            {
                return "Enter the description";
            }
            try
            {
                object[] args = { equipId, description.Trim(), equipSpec ?? "", supplier ?? "", supplierNo ?? "", deptInvNo ?? "", inUse, remarks ?? "",
                                  string.IsNullOrEmpty(installDate) ? null : installDate };
                if (equipId == 0)
                {
                    Db.Execute("insert into library_equipment (equip_description, specification, supplier, supplier_no, dept_inventory_no, in_use, remarks, install_date) " +
                               "values (@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8::date)", args);
                }
                else if (Db.Execute("update library_equipment set equip_description = @p1, specification = @p2, supplier = @p3, supplier_no = @p4, " +
                                    "dept_inventory_no = @p5, in_use = @p6, remarks = @p7, install_date = @p8::date where equipment_id = @p0", args) == 0)
                {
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
                return Db.Table("select equipment_id as EquipmentId, equip_description as EquipDescription, specification as Specification, " +
                                "supplier as Supplier, supplier_no as SupplierNo, dept_inventory_no as DeptInventryNo, " +
                                "coalesce(to_char(install_date, 'DD/MM/YYYY'), '') as InstDate, in_use as InUse, remarks as Remarks " +
                                "from library_equipment order by equipment_id");
            }
            catch (Exception)
            {
                return null;
            }
        }

        // libbudget
        public string SaveLibraryBudget(int serialNo, float amount, string date, int area, char deptType, char covType, string remarks)
        {
            throw new NotImplementedException();
        }

        // libbudget
        public DataTable GetLibraryBudget(string fromDate, string toDate)
        {
            throw new NotImplementedException();
        }

        // libbudget
        public string DeleteLibraryBudget(int serialNo)
        {
            throw new NotImplementedException();
        }

        // bookbank
        // students: comma-separated ids of the members; the other students of the branch, semester and section are not members.
        public string SaveBookbankStudents(int branchId, int semesterId, int section, string students, bool allUnCheck)
        {
            try
            {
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

        static int[] Ids(string list)
        {
            return Array.ConvertAll((list ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), int.Parse);
        }

        // projectdetails
        public DataTable GetProjectsList()
        {
            throw new NotImplementedException();
        }

        // projectdetails
        public DataTable GetProjectsList(int slNo)
        {
            throw new NotImplementedException();
        }

        // projectdetails
        public string InsertUpdateProject(int slNo, int teamSize, int courseId, int branchId, int year, string title, string projGuide, string studentNames, string place)
        {
            throw new NotImplementedException();
        }

        // projectdetails
        public string DeleteProject(int slNo)
        {
            throw new NotImplementedException();
        }

        // projectdetails
        public DataTable GetEmployeesByBranch(int branchId)
        {
            throw new NotImplementedException();
        }
    }
}
