/*
 * Manages journal subscriptions, the issues received against them, reports on running, expiring
 * and missing issues, and back volumes, each through SQL sent to Db with positional @pN arguments.
 * Methods wrapped in try/catch turn any exception into a result: the readers return null, and the
 * writers return "Database error: " with the message, or "" when saved. ShowEntryTypes and
 * GetJournalTitles have no such wrapper and let exceptions through. SubscriptionJoins and
 * BackVolumeSelect hold the joins and columns that the subscription and back-volume readers extend
 * with their own where and order clauses.
 */
using System;
using System.Data;

namespace NsCAPDAL
{
    // Data layer: members called only from journals pages.
    public partial class CAPEmpDAL
    {
        /// <summary>
        /// The clause starts with " from" and ends with a space so it can be appended straight
        /// after a select list. Its joins are inner joins, so a subscription missing its journal,
        /// periodicity or entry type row is left out of every list that uses it.
        /// </summary>
        const string SubscriptionJoins =
            " from subscriptions s join journals j on j.journal_id = s.journal_id" +
            " join periodicities p on p.serial_no = s.periodicity_id join entry_types e on e.entry_code = s.entry_code ";

        // journalnew, librarysubjects
        public DataTable GetPeriodicities()
        {
            try
            {
                // Callers get null on failure rather than an empty table.
                return Db.Table("select serial_no as SerialNo, periodicity as Periodicity from periodicities order by serial_no");
            }
            catch (Exception)
            {
                return null;
            }
        }

        // librarysubjects ('J')
        public DataTable ShowEntryTypes(char entryFor)
        {
            // The char is sent as a one-letter string and compared with entry_for.
            return Db.Table("select entry_code as EntryCode, entry_description as EntryDescription from entry_types " +
                "where entry_for = @p0 order by entry_code", entryFor.ToString());
        }

        // librarysubjects, backvolumes: titles containing the word ("" = all)
        public DataTable GetJournalTitles(string searchWord)
        {
            // ilike makes this a case-insensitive substring match. An empty or null word becomes
            // '%%', which matches every title.
            return Db.Table("select journal_id as JournalId, journal_name as JournalName from journals " +
                "where journal_name ilike '%' || @p0 || '%' order by journal_name", (searchWord ?? "").Trim());
        }

        // librarysubjects: serialNo 0 adds, else updates. A title not chosen from the list (titleId 0) is found by name or added.
        public string SaveSubscription(int serialNo, int titleId, string title, int periodicity, int supplierId, string fromPeriod, string toPeriod, double amount, string supplierName, string entryType, string subNo, int publisherId, string publisherName, char genOrTech, char indOrForeign, string chqNo, string chqDate, int deptId, string currency, char payMode, string inFavourOf, string mailingAddress)
        {
            title = (title ?? "").Trim();
            if (titleId <= 0 && title == "")
            {
                return "Enter the journal/magazine title";
            }
            // An entryType of "0" counts as nothing selected.
            if (periodicity <= 0 || deptId <= 0 || entryType == "" || entryType == "0")
            {
                return "Select the entry type, periodicity and department";
            }
            if (fromPeriod == "" || toPeriod == "")
            {
                return "Enter the subscription period";
            }
            try
            {
                // The comparison is done by the database, so both strings must be castable to date
                // there. A string that cannot be cast raises an error and comes back as "Database
                // error". Equal dates are allowed.
                if ((bool)Db.Scalar("select @p0::date > @p1::date", fromPeriod, toPeriod))
                {
                    return "The period ends before it begins";
                }
                if (titleId <= 0)
                {
                    // This is a case-insensitive lookup by name. f finds an existing journal, and
                    // n inserts the title only when f found none. The union returns whichever id
                    // exists, so typing "nature" reuses an existing "Nature".
                    titleId = Convert.ToInt32(Db.Scalar(
                        "with f as (select journal_id from journals where lower(journal_name) = lower(@p0)), " +
                        "n as (insert into journals (journal_name) select @p0 where not exists (select 1 from f) returning journal_id) " +
                        "select journal_id from f union all select journal_id from n", title));
                }
                // These assignments serve only the update. nullif stores 0 supplier or publisher
                // ids and empty cheque fields as NULL.
                string cols = "journal_id = @p1, periodicity_id = @p2, supplier_id = nullif(@p3, 0), from_period = @p4::date, " +
                    "to_period = @p5::date, amount = @p6, entry_code = @p7, subscription_no = @p8, publisher_id = nullif(@p9, 0), " +
                    "gen_or_tech = @p10, ind_or_foreign = @p11, cheque_no = nullif(@p12, ''), cheque_date = nullif(@p13, '')::date, " +
                    "department_id = @p14, currency = @p15, pay_mode = @p16, in_favour_of = @p17, mailing_address = @p18";
                // args[k] is @pk. serialNo sits at @p0 and is referenced only by the update. The
                // currency defaults to "Rs".
                object[] args = { serialNo, titleId, periodicity, supplierId, fromPeriod, toPeriod, amount, entryType, subNo ?? "",
                    publisherId, genOrTech.ToString(), indOrForeign.ToString(), (chqNo ?? "").Trim(), chqDate ?? "", deptId, currency ?? "Rs",
                    payMode.ToString(), inFavourOf ?? "", mailingAddress ?? "" };
                if (serialNo > 0)
                {
                    Db.Execute("update subscriptions set " + cols + " where serial_no = @p0", args);
                }
                else
                {
                    Db.Execute("insert into subscriptions (journal_id, periodicity_id, supplier_id, from_period, to_period, amount, " +
                        "entry_code, subscription_no, publisher_id, gen_or_tech, ind_or_foreign, cheque_no, cheque_date, department_id, " +
                        "currency, pay_mode, in_favour_of, mailing_address) values (@p1, @p2, nullif(@p3, 0), @p4::date, @p5::date, @p6, " +
                        "@p7, @p8, nullif(@p9, 0), @p10, @p11, nullif(@p12, ''), nullif(@p13, '')::date, @p14, @p15, @p16, @p17, @p18)", args);
                }
                return "";
            }
            catch (Exception ex)
            {
                return "Database error: " + ex.Message;
            }
        }

        // librarysubjects: C running, E ended, else all
        public DataTable GetSubscriptions(char subType)
        {
            try
            {
                // Any code other than C or E lists everything. 'C' keeps subscriptions with
                // to_period >= today and 'E' keeps those ending earlier, because the boolean test
                // must equal (@p0 = 'C'). For example, a period that ended yesterday under 'E'
                // gives false = false, which is kept.
                return Db.Table("select s.serial_no as SerialNo, j.journal_name as JournalName, to_char(s.from_period, 'DD/MM/YYYY') as FromPeriod, " +
                    "to_char(s.to_period, 'DD/MM/YYYY') as ToPeriod, s.amount as Amount, s.currency as Currency, " +
                    "to_char(s.subscribed_on, 'DD/MM/YYYY') as DOS, s.periodicity_id as Periodicity, coalesce(s.supplier_id, 0) as SupplierId, " +
                    "s.pay_mode as PayMode, s.mailing_address as MailingAddress, s.in_favour_of as InFavourOf, s.entry_code as EntryType, " +
                    "s.subscription_no as SubscriptionNo, coalesce(s.publisher_id, 0) as PublisherId, s.gen_or_tech as GenOrTech, " +
                    "s.ind_or_foreign as IndOrForeign, s.cheque_no as ChequeNo, to_char(s.cheque_date, 'DD/MM/YYYY') as ChequeDate, " +
                    "s.department_id as DepartmentId" + SubscriptionJoins +
                    "where @p0 not in ('C', 'E') or (@p0 = 'C') = (s.to_period >= current_date) order by j.journal_name, s.from_period", subType.ToString());
            }
            catch (Exception)
            {
                return null;
            }
        }

        // librarysubjects: a subscription with received issues is kept
        public string DeleteSubscription(int serialNo)
        {
            try
            {
                // A subscription that any received issue refers to is refused before the delete
                // runs.
                if (Convert.ToInt64(Db.Scalar("select count(*) from journal_issues where subscription_id = @p0", serialNo)) > 0)
                {
                    return "Issues have been received against this subscription; it cannot be deleted.";
                }
                return Db.Execute("delete from subscriptions where serial_no = @p0", serialNo) == 1 ? "" : "Subscription not found";
            }
            catch (Exception ex)
            {
                return "Database error: " + ex.Message;
            }
        }

        // journalnew: subscriptions of a title for a department and periodicity, the running one (else the latest) first
        public DataTable GetSubscriptions(int departmentId, int periodicity, int titleId)
        {
            try
            {
                // Sorting the boolean in descending order puts the subscription whose period
                // contains today first, then the rest by latest end date. The dates come back as
                // date values, not text.
                return Db.Table("select e.entry_description as EntryType, s.from_period as FromPeriod, s.to_period as ToPeriod, " +
                    "coalesce(s.publisher_id, 0) as PublisherId, s.ind_or_foreign as IndOrForeign, coalesce(s.supplier_id, 0) as SupplierId, " +
                    "s.entry_code as Entrycode, s.serial_no as SerialNo" + SubscriptionJoins +
                    "where s.department_id = @p0 and s.periodicity_id = @p1 and s.journal_id = @p2 " +
                    "order by current_date between s.from_period and s.to_period desc, s.to_period desc", departmentId, periodicity, titleId);
            }
            catch (Exception)
            {
                return null;
            }
        }

        // journalnew: records one received issue of subscription subRefNo ("" when saved)
        public string InsertJournal(int slNo, int departmentId, string entryType, char coverage, int noOfCopies, int publisher, int supplier, int periodicity, string journalDate, string volume, string serialNo, string receivedBy, int titleId, string receivedDate, double cost, string accessories, int noOfAccessories, int subRefNo, string currency)
        {
            // Only the journal date is checked here; the other inputs go to the database as given.
            if (journalDate == "")
            {
                return "Enter the journal date";
            }
            try
            {
                // Only one issue per subscription and journal date is allowed.
                if (Convert.ToInt64(Db.Scalar("select count(*) from journal_issues where subscription_id = @p0 and journal_date = @p1::date", subRefNo, journalDate)) > 0)
                {
                    return "The issue of this date has been received already";
                }
                // An empty receivedDate is stored as current_date through nullif and coalesce. A
                // publisher or supplier id of 0 is stored as NULL.
                Db.Execute("insert into journal_issues (subscription_id, journal_id, department_id, entry_code, coverage, no_of_copies, " +
                    "publisher_id, supplier_id, periodicity_id, journal_date, volume, serial_no, received_by, received_date, cost, currency, " +
                    "accessories, no_of_accessories) values (@p0, @p1, @p2, @p3, @p4, @p5, nullif(@p6, 0), nullif(@p7, 0), @p8, @p9::date, " +
                    "@p10, @p11, @p12, coalesce(nullif(@p13, '')::date, current_date), @p14, @p15, @p16, @p17)",
                    subRefNo, titleId, departmentId, entryType, coverage.ToString(), noOfCopies, publisher, supplier, periodicity, journalDate,
                    volume ?? "", serialNo ?? "", receivedBy ?? "", receivedDate ?? "", cost, currency ?? "Rs", accessories ?? "", noOfAccessories);
                return "";
            }
            catch (Exception ex)
            {
                return "Database error: " + ex.Message;
            }
        }

        // journalnew: titles subscribed for a department with a periodicity
        public DataTable SearchJournalTitles(int deptId, int periodicity)
        {
            try
            {
                // distinct is needed because a title can have several subscriptions for the same
                // department and periodicity.
                return Db.Table("select distinct j.journal_id as JournalId, j.journal_name as JournalName from journals j " +
                    "join subscriptions s on s.journal_id = j.journal_id where s.department_id = @p0 and s.periodicity_id = @p1 " +
                    "order by j.journal_name", deptId, periodicity);
            }
            catch (Exception)
            {
                return null;
            }
        }

        // subscriptionreport: running subscriptions that end within noOfDays
        public DataTable GetSubscriptions(int noOfDays)
        {
            try
            {
                // The window includes subscriptions ending today (NoOfDays 0) through noOfDays
                // ahead. Subtracting dates gives whole days, so with noOfDays 30, one ending in 12
                // days shows NoOfDays 12. A negative noOfDays gives no rows.
                return Db.Table("select j.journal_name as JournalName, to_char(s.from_period, 'DD/MM/YYYY') as FromPeriod, " +
                    "to_char(s.to_period, 'DD/MM/YYYY') as ToPeriod, s.to_period - current_date as NoOfDays, " +
                    "to_char(s.subscribed_on, 'DD/MM/YYYY') as DOS" + SubscriptionJoins +
                    "where s.to_period between current_date and current_date + @p0 order by s.to_period, j.journal_name", noOfDays);
            }
            catch (Exception)
            {
                return null;
            }
        }

        // subscriptionreport: subscriptions beginning in the year, of one department (0 = all)
        public DataTable GetSubscriptions(int syear, int departmentId)
        {
            try
            {
                // Selection is by the year the period starts. departmentId 0 means all
                // departments.
                return Db.Table("select s.department_id as departmentid, e.entry_description as entrydescription, j.journal_name as journalname, " +
                    "p.periodicity, to_char(s.from_period, 'DD/MM/YYYY') as FPeriod, to_char(s.to_period, 'DD/MM/YYYY') as TPeriod, " +
                    "s.amount, coalesce(s.cheque_no, '') as chequeno, coalesce(to_char(s.cheque_date, 'DD/MM/YYYY'), '') as chqdate" +
                    SubscriptionJoins + "where extract(year from s.from_period) = @p0 and (@p1 = 0 or s.department_id = @p1) " +
                    "order by j.journal_name", syear, departmentId);
            }
            catch (Exception)
            {
                return null;
            }
        }

        // subscriptionreport: running subscriptions of a coverage (I/F) and journal type (G/T)
        public DataTable GetSubscriptions(char coverage, char jtype)
        {
            try
            {
                // A subscription counts as running while its to_period is today or later.
                return Db.Table("select j.journal_name as JournalName, to_char(s.from_period, 'DD/MM/YYYY') as FPeriod, " +
                    "to_char(s.to_period, 'DD/MM/YYYY') as TPeriod, s.amount as Amount, s.currency as Currency, s.pay_mode as PayMode, " +
                    "s.in_favour_of as InFavourOf, s.mailing_address as MailingAddress" + SubscriptionJoins +
                    "where s.ind_or_foreign = @p0 and s.gen_or_tech = @p1 and s.to_period >= current_date order by j.journal_name",
                    coverage.ToString(), jtype.ToString());
            }
            catch (Exception)
            {
                return null;
            }
        }

        // rptmissingjournals: for each subscription, the issue slots (one a periodicity interval from its start) that
        // begin in the year and by today with no issue received whose journal date falls in the slot
        public DataTable GetMissingJournals(int searchYear)
        {
            try
            {
                // slot cuts each subscription's period into steps of its periodicity's
                // issue_interval. Each slot starts at d, ends before e, and gets a number n from
                // 1. short marks intervals under a month, which are labelled by day and month.
                // miss keeps slots that start in the year, have started by today, and have no
                // issue whose journal date falls in [d, e). For example, a monthly subscription
                // from 2024-01-01 with nothing dated in March lists "Mar 2024" as slot 3. The join
                // with miss leaves out subscriptions with nothing missing.
                return Db.Table("with slot as (select s.serial_no, g.d::date as d, g.d + p.issue_interval as e, " +
                    "row_number() over (partition by s.serial_no order by g.d) as n, p.issue_interval < interval '1 month' as short " +
                    "from subscriptions s join periodicities p on p.serial_no = s.periodicity_id " +
                    "cross join lateral generate_series(s.from_period, s.to_period, p.issue_interval) g(d)), " +
                    "miss as (select * from slot where extract(year from d) = @p0 and d <= current_date and not exists " +
                    "(select 1 from journal_issues i where i.subscription_id = slot.serial_no and i.journal_date >= slot.d and i.journal_date < slot.e)) " +
                    "select e.entry_description as entrytype, p.periodicity, to_char(s.from_period, 'DD/MM/YYYY') as sfdate, " +
                    "to_char(s.to_period, 'DD/MM/YYYY') as stdate, j.journal_name as jtitle, " +
                    "string_agg(to_char(m.d, case when m.short then 'DD Mon' else 'Mon YYYY' end), ', ' order by m.d) as missingmonths, " +
                    "string_agg(m.n::text, ', ' order by m.d) as missingslno" + SubscriptionJoins +
                    "join miss m on m.serial_no = s.serial_no group by s.serial_no, e.entry_description, p.periodicity, j.journal_name " +
                    "order by j.journal_name, s.from_period", searchYear);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The text ends with a space so where and order clauses can follow. Any coverage other
        /// than 'F' reads Indian, and any volume_type other than 'L' reads Bound.
        /// </summary>
        const string BackVolumeSelect =
            "select b.serial_no as SerialNo, b.volume_no as VolumeNo, b.journal_id as TitleId, j.journal_name as Title, " +
            "coalesce(b.subject_id, 0) as SubjectId, b.acc_no as AccNo, to_char(b.from_period, 'DD/MM/YYYY') as FromPeriod, " +
            "to_char(b.to_period, 'DD/MM/YYYY') as ToPeriod, b.issue_from as IssueFrom, b.issue_to as IssueTo, " +
            "case b.coverage when 'F' then 'Foreign' else 'Indian' end as Coverage, " +
            "case b.volume_type when 'L' then 'Loose' else 'Bound' end as VolumeType " +
            "from back_volumes b join journals j on j.journal_id = b.journal_id ";

        // backvolumes, backvolumesreport
        public DataTable GetBackVolumes()
        {
            try
            {
                return Db.Table(BackVolumeSelect + "order by j.journal_name, b.from_period, b.volume_no");
            }
            catch (Exception)
            {
                return null;
            }
        }

        // backvolumesreport: volumes whose period covers part of the month, searchPeriod as 'Mar-2024'
        public DataTable GetBackVolumes(string searchPeriod)
        {
            try
            {
                // Prefixing '01-' turns 'Mar-2024' into a first-of-month date, m.f. A volume
                // matches when it starts before the next month's first and ends, or without an end
                // starts, on or after m.f. So a volume running from 15 Jan to 10 Mar matches
                // Mar-2024. An unparseable period comes back as null.
                return Db.Table("with m as (select to_date('01-' || @p0, 'DD-Mon-YYYY') as f) " + BackVolumeSelect +
                    "cross join m where b.from_period < m.f + interval '1 month' and coalesce(b.to_period, b.from_period) >= m.f " +
                    "order by j.journal_name, b.from_period, b.volume_no", searchPeriod);
            }
            catch (Exception)
            {
                return null;
            }
        }

        // backvolumes: action 'I' adds, 'U' updates serialNo; dates yyyy-MM-dd or ""
        public string SaveBackVolume(char action, int serialNo, string volNo, int titleId, int subjectId, string accNo, string periodFrom, string periodTo, int fromIssue, int toIssue, char coverage, char volumeType)
        {
            // Without a volume no and a title nothing reaches the database.
            if ((volNo ?? "").Trim() == "" || titleId <= 0)
            {
                return "Enter the volume no and choose the title";
            }
            try
            {
                // args[k] is @pk. Empty dates become NULL through nullif, and a subject id of 0
                // becomes NULL.
                object[] args = { serialNo, volNo.Trim(), titleId, subjectId, (accNo ?? "").Trim(), periodFrom ?? "", periodTo ?? "",
                    fromIssue, toIssue, coverage.ToString(), volumeType.ToString() };
                // Any action other than 'U' falls through to the insert.
                if (action == 'U')
                {
                    return Db.Execute("update back_volumes set volume_no = @p1, journal_id = @p2, subject_id = nullif(@p3, 0), acc_no = @p4, " +
                        "from_period = nullif(@p5, '')::date, to_period = nullif(@p6, '')::date, issue_from = @p7, issue_to = @p8, " +
                        "coverage = @p9, volume_type = @p10 where serial_no = @p0", args) == 1 ? "" : "Back volume not found";
                }
                Db.Execute("insert into back_volumes (volume_no, journal_id, subject_id, acc_no, from_period, to_period, issue_from, issue_to, " +
                    "coverage, volume_type) values (@p1, @p2, nullif(@p3, 0), @p4, nullif(@p5, '')::date, nullif(@p6, '')::date, @p7, @p8, @p9, @p10)", args);
                return "";
            }
            catch (Exception ex)
            {
                return "Database error: " + ex.Message;
            }
        }

        // backvolumes
        public string DeleteBackVolume(int serialNo)
        {
            try
            {
                // Execute returns the number of rows removed; 0 gives "Back volume not found".
                return Db.Execute("delete from back_volumes where serial_no = @p0", serialNo) == 1 ? "" : "Back volume not found";
            }
            catch (Exception ex)
            {
                return "Database error: " + ex.Message;
            }
        }
    }
}
