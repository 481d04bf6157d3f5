-- CAP library module: database schema for PostgreSQL 15 (loaded into a fresh, empty database).
-- Core tables shared by most pages; each area adds its own tables further down, under its own heading.

create extension if not exists pgcrypto;       -- crypt() / gen_salt(): users' password hashes

-- ============================================================
-- Institution: departments, courses, branches, semesters, sections
-- ============================================================

create table departments (
    department_id   serial primary key,
    department_name text not null,
    department_code text not null default ''          -- short name shown in staff lists (DepartmentCode)
);

create table courses (
    course_id        serial primary key,
    course_name      text not null,                   -- "B.Tech"
    acronym          text not null default '',
    no_of_semesters  smallint not null default 8
);

-- A course may have no branches (MBA): its students have branch_id null.
create table branches (
    branch_id     serial primary key,
    course_id     integer not null references courses,
    branch_name   text not null,                       -- "Computer Science and Engineering"
    branch_code   text not null default '',            -- "CSE"
    department_id integer references departments        -- department that teaches the branch
);

-- Semesters belong to a course (SemesterId is unique over all courses).
create table semesters (
    semester_id   serial primary key,
    course_id     integer not null references courses,
    semester_no   smallint not null,
    semester_name text not null                        -- "I Semester"
);

create table sections (
    section_id   serial primary key,
    section_name text not null                         -- "A"
);

-- ============================================================
-- People: students, designations, employees (staff), users
-- ============================================================

create table students (
    student_id             serial primary key,
    roll_no                text not null unique,
    student_name           text not null,
    course_id              integer not null references courses,
    branch_id              integer references branches,
    semester_id            integer references semesters,
    section_id             integer references sections,
    batch                  smallint,                   -- year of admission
    mobile_number          text not null default '',
    landline_number        text not null default '',
    father_mobile_number   text not null default '',
    mother_mobile_number   text not null default '',
    email_id               text not null default '',
    local_address          text not null default '',
    correspondence_address text not null default '',
    permanent_address      text not null default '',
    book_bank              boolean not null default false,  -- Book Bank member (library category "BK")
    welfare                boolean not null default false   -- SC/ST social welfare scheme (library category "SW")
);

-- staff_type: 'T' teaching, 'N' non-teaching.
create table designations (
    designation_id serial primary key,
    designation    text not null,
    staff_type     char(1) not null default 'T'
);

-- emp_status: 'P' present, 'R' relieved / retired.
create table employees (
    employee_id            serial primary key,
    employee_code          text not null unique,
    employee_name          text not null,
    department_id          integer references departments,
    designation_id         integer references designations,
    cell_phone             text not null default '',
    email_id               text not null default '',
    correspondence_address text not null default '',
    account_no             text not null default '',
    pan                    text not null default '',
    pf_no                  text not null default '',
    device_id              text not null default '',
    emp_status             char(1) not null default 'P'
);

-- Sign-in stand-in. The scripts insert the users (with their user_id); sample.sql adds none.
create table users (
    user_id       smallint primary key,
    user_name     text not null unique,
    password      text not null,                       -- bcrypt hash: crypt(password, gen_salt('bf'))
    level_id      smallint not null default 1,
    department_id integer references departments,
    employee_id   integer references employees          -- optional: the staff member behind the user
);

-- ============================================================
-- Catalogue: subjects, authors, publishers, entry types, titles
-- ============================================================

create table subjects (
    subject_id   serial primary key,
    subject_name text not null,
    call_no      text not null default ''              -- class number of the subject
);

create table authors (
    author_id   serial primary key,
    author_name text not null
);

create table publishers (
    publisher_id   serial primary key,
    publisher_name text not null
);

-- Kinds of library items (EntryCode / EntryDescription). entry_for: 'B' books, 'J' journals and magazines.
create table entry_types (
    entry_code        varchar(4) primary key,
    entry_description text not null,
    entry_for         char(1) not null default 'B'
);

create table titles (
    title_id   serial primary key,
    title      text not null,
    call_no    text not null default '',
    subject_id integer references subjects,
    entry_code varchar(4) not null default 'BK' references entry_types
);

create table title_authors (
    title_id     integer not null references titles on delete cascade,
    author_id    integer not null references authors,
    author_order smallint not null default 1,
    primary key (title_id, author_id)
);

-- Departments a title is meant for (booktitles' department check boxes).
create table title_departments (
    title_id      integer not null references titles on delete cascade,
    department_id integer not null references departments,
    primary key (title_id, department_id)
);

-- ============================================================
-- Holdings: book categories, editions, books (one row per accession no)
-- ============================================================

-- Book categories (getBookTypes' PrefixType is category_name); acc_prefix is the usual prefix of their acc. nos.
create table book_categories (
    category      char(1) primary key,                 -- 'G' general, 'B' book bank, 'S' SC/ST book bank
    category_name text not null,
    acc_prefix    text not null default ''
);

-- One edition/volume of a title as entered from one bill: the OPAC's "SlNo". Its copies are rows of books.
create table book_editions (
    edition_id    serial primary key,
    title_id      integer not null references titles,
    edition       text not null default '',
    volume        text not null default '',
    pub_year      smallint not null default 0,
    no_of_pages   integer not null default 0,
    isbn          text not null default '',
    publisher_id  integer references publishers,
    supplier_id   integer,                             -- suppliers table: acquisition area
    bill_no       text not null default '',
    bill_date     date,
    cost          numeric(10,2),                       -- price of one copy
    currency      text not null default 'INR',
    enclose_item  text not null default '',           -- accompanying material, e.g. 'CD'
    no_of_items   smallint not null default 0,
    entry_date    date not null default current_date
);

-- acc_no is text: acc_prefix || acc_serial ('1001', 'BB101'); numeric acc. nos have no leading zeros.
-- status: A available, I issued, D issued to a department, R reference, S shelf, B binding, M damaged,
--         L lost, P replaced, W withdrawn, X xerox copy.
-- Every copy ever accessioned; a deleted copy stays (deleted) for its past issues' fines and receipts, and books
-- is the view of the copies not deleted, through which the pages read and write.
create table book_copies (
    book_id        serial primary key,
    acc_no         text not null,
    acc_prefix     text not null default '',
    acc_serial     integer not null,
    edition_id     integer not null references book_editions,
    status         char(1) not null default 'A',
    category       char(1) not null default 'G' references book_categories,
    department_id  integer references departments,     -- department the copy belongs to
    course_id      integer references courses,
    rack_no        text not null default '',
    sub_rack_no    text not null default '',
    accession_date date not null default current_date,
    remarks        text not null default '',
    deleted        boolean not null default false
);
create unique index on book_copies (acc_no) where not deleted;
create unique index on book_copies (acc_prefix, acc_serial) where not deleted;
create view books as select * from book_copies where not deleted;

-- ============================================================
-- Circulation: one row per issue of one copy
-- ============================================================

-- The borrower is exactly one of student_id, employee_id, department_id (departmental library).
-- category: the book's category at issue time (G/B/S). Fines are whole rupees. issue_id is also the
-- "returnid" of the fines pages. Outstanding fine = fine_amount - fine_paid.
create table circulation (
    issue_id      serial primary key,
    book_id       integer not null references book_copies,
    student_id    integer references students,
    employee_id   integer references employees,
    department_id integer references departments,
    category      char(1) not null default 'G',
    issue_date    date not null default current_date,
    due_date      date not null,
    return_date   date,                                -- null while the book is out
    renewals      smallint not null default 0,
    renewed_on    date,                                -- date of the last renewal
    fine_amount   integer not null default 0,
    fine_paid     integer not null default 0,
    issued_by     smallint references users,
    returned_to   smallint references users,
    remarks       text not null default ''
);

-- ============================================================
-- Library rules and fine settings
-- ============================================================

-- Book tickets of a course (students) or of a designation (staff): one of course_id / designation_id is set.
create table library_rules (
    serial_no        serial primary key,
    course_id        integer references courses,
    designation_id   integer references designations,
    issue_tickets    smallint not null default 0,      -- general books
    ref_tickets      smallint not null default 0,      -- reference books
    bookbank_tickets smallint not null default 0,
    sw_issue_tickets smallint not null default 0       -- SC/ST social welfare books
);

-- Books a student may take over the course limit.
create table student_extra_books (
    student_id integer primary key references students,
    no_of_books smallint not null default 0
);

-- One row. Periods in days, fines in rupees per day; fine_period1/2 are day limits of the first two
-- slabs, fine_period3 the start of the last. ts/nts: lending days of teaching / non-teaching staff.
create table fine_settings (
    setting_id              smallint primary key default 1,
    no_of_renewals          smallint not null default 0,
    lending_period          smallint not null default 14,
    fine_period1            smallint not null default 0,
    period1_fine            integer not null default 0,
    fine_period2            smallint not null default 0,
    period2_fine            integer not null default 0,
    fine_period3            smallint not null default 0,
    period3_fine            integer not null default 0,
    bookbank_lending_period smallint not null default 0,
    bookbank_fine           integer not null default 0,
    welfare_lending_period  smallint not null default 0,
    welfare_fine            integer not null default 0,
    replacement_charges     integer not null default 0,
    ts_lending_period       smallint not null default 0,
    nts_lending_period      smallint not null default 0,
    exclude_sundays         boolean not null default false
);

-- ============================================================
-- Area tables (journals, acquisition, equipment, budget, book bank, projects, back volumes,
-- fine receipts) follow below, each under its own heading.
-- ============================================================

-- ---- Circulation area ----

-- Fine in whole rupees for a copy due on p_due and returned on p_on, from fine_settings: category 'B'/'S' copies
-- pay bookbank_fine/welfare_fine a day; others period1_fine a day up to fine_period1 days late, period2_fine up to
-- fine_period2, period3_fine from day fine_period3 on. Sundays do not count when exclude_sundays is set.
create function library_fine(p_due date, p_on date, p_category char) returns integer language sql stable as $$
    select coalesce((
        select case when p_category = 'B' then x.d * f.bookbank_fine
                    when p_category = 'S' then x.d * f.welfare_fine
                    else least(x.d, f.fine_period1) * f.period1_fine
                         + greatest(least(x.d, f.fine_period2) - f.fine_period1, 0) * f.period2_fine
                         + greatest(x.d - f.fine_period3 + 1, 0) * f.period3_fine end
        from fine_settings f,
             lateral (select count(*)::int as d from generate_series(p_due + 1, p_on, interval '1 day') g
                      where not (f.exclude_sundays and extract(dow from g) = 0)) x
        order by f.setting_id limit 1), 0)
$$;


-- ---- Fines area ----

-- A fine receipt (receipt_id is its S.No) and the issues it settled, with the fine each was settled at.
create table fine_receipts (
    receipt_id  serial primary key,
    student_id  integer not null references students,
    paid_date   date not null,
    paid_amount numeric(10,2) not null,
    remarks     text not null default '',
    received_by smallint references users
);

create table fine_receipt_items (
    receipt_id integer not null references fine_receipts,
    issue_id   integer not null references circulation,
    amount     integer not null,
    primary key (receipt_id, issue_id)
);


-- ---- Journals area ----


-- How often a journal comes out (Periodicity / SerialNo); issue_interval is the time from one issue to the next.
create table periodicities (
    serial_no      serial primary key,
    periodicity    text not null,
    issue_interval interval not null
);

-- Journal and magazine titles (JournalId / JournalName).
create table journals (
    journal_id   serial primary key,
    journal_name text not null unique
);

-- One subscription of a title for a department and a period (SerialNo; the received issues' SubRefNo).
-- entry_code: JL journal, MG magazine. gen_or_tech: G general, T technical. ind_or_foreign (coverage): I Indian,
-- F foreign. pay_mode: '-' not paid, C cheque, D demand draft. subscribed_on: date of subscription (DOS).
create table subscriptions (
    serial_no       serial primary key,
    journal_id      integer not null references journals,
    entry_code      varchar(4) not null references entry_types,
    periodicity_id  integer not null references periodicities,
    department_id   integer references departments,
    supplier_id     integer,                             -- suppliers
    publisher_id    integer references publishers,
    from_period     date not null,
    to_period       date not null,
    amount          numeric(10,2) not null default 0,
    currency        text not null default 'Rs',
    subscription_no text not null default '',
    gen_or_tech     char(1) not null default 'G',
    ind_or_foreign  char(1) not null default 'I',
    pay_mode        char(1) not null default '-',
    cheque_no       text,                                -- null when not paid
    cheque_date     date,
    in_favour_of    text not null default '',
    mailing_address text not null default '',
    subscribed_on   date not null default current_date
);

-- Issues received against a subscription. journal_date: the date the issue bears; serial_no: its number as printed.
create table journal_issues (
    issue_id          serial primary key,
    subscription_id   integer not null references subscriptions,
    journal_id        integer not null references journals,
    department_id     integer references departments,
    entry_code        varchar(4) not null,
    coverage          char(1) not null default 'I',
    no_of_copies      smallint not null default 1,
    publisher_id      integer,
    supplier_id       integer,
    periodicity_id    integer references periodicities,
    journal_date      date not null,
    volume            text not null default '',
    serial_no         text not null default '',
    received_by       text not null default '',
    received_date     date,
    cost              numeric(10,2) not null default 0,
    currency          text not null default 'Rs',
    accessories       text not null default '',
    no_of_accessories smallint not null default 0
);

-- Bound or loose back volumes of a journal. coverage: I Indian, F foreign. volume_type: B bound, L loose.
create table back_volumes (
    serial_no   serial primary key,
    volume_no   text not null,
    journal_id  integer not null references journals,
    subject_id  integer references subjects,
    acc_no      text not null default '',
    from_period date,
    to_period   date,
    issue_from  integer not null default 0,
    issue_to    integer not null default 0,
    coverage    char(1) not null default 'I',
    volume_type char(1) not null default 'B'
);


-- ---- Acquisition area ----

-- Suppliers of books, journals and magazines. supplier_for: B books, J journals, M magazines, T books and journals.
-- magazine_type: a one-letter kind of magazine for 'M' suppliers, '-' otherwise.
create table suppliers (
    supplier_id    serial primary key,
    supplier_name  text not null,
    address        text not null default '',
    phone          text not null default '',
    email_id       text not null default '',
    contact_person text not null default '',
    supplier_for   char(1) not null default 'B',
    magazine_type  char(1) not null default '-'
);

-- Student projects (the OPAC's project search reads them). project_guide: "EmployeeCode-EmployeeName" as the page sends it.
create table projects (
    sl_no            serial primary key,
    year             smallint not null,
    course_id        integer not null references courses,
    branch_id        integer references branches,
    title            text not null,
    project_guide    text not null default '',
    team_size        smallint not null default 1,
    student_names    text not null default '',
    place_of_project text not null default ''
);

-- Library purchase orders and the titles ordered on each.
create table purchase_orders (
    po_id       serial primary key,
    po_number   text not null,
    po_date     date not null,
    supplier_id integer references suppliers
);

create table purchase_order_items (
    po_id        integer not null references purchase_orders on delete cascade,
    title_id     integer not null references titles,
    author_id    integer references authors,
    publisher_id integer references publishers,
    volume       text not null default '',
    req_qty      integer not null,
    unit_rate    numeric(10,2) not null default 0,
    primary key (po_id, title_id, volume)
);

-- Receipts of books against a purchase order: the bill, then the copies received per title.
create table library_receipts (
    receipt_id   serial primary key,
    po_id        integer not null references purchase_orders,
    po_date      date,
    receipt_date date not null default current_date,
    bill_no      text not null default '',
    amount       integer not null default 0,
    mis_charges  integer not null default 0
);

create table library_receipt_items (
    receipt_id   integer not null references library_receipts on delete cascade,
    title_id     integer not null references titles,
    author_id    integer,
    publisher_id integer,
    volume       text not null default '',
    rec_qty      integer not null
);

-- Library equipment (computers, scanners, RFID gates ...).
create table library_equipment (
    equipment_id      serial primary key,
    equip_description text not null,
    specification     text not null default '',
    supplier          text not null default '',
    supplier_no       text not null default '',
    dept_inventory_no text not null default '',
    install_date      date,
    in_use            boolean not null default true,
    remarks           text not null default ''
);

-- Budget areas besides the departments (department ids stay below 200); 202 and 203 have an Indian/foreign coverage.
create table budget_heads (
    head_id   smallint primary key check (head_id >= 200),
    head_name text not null
);

-- Budget entries. area_id: a department id (< 200) or a budget_heads id. dept_type: D department library,
-- M main library (departments only); coverage: I Indian, F foreign (heads 202, 203 only); '-' when it does not apply.
create table library_budget (
    serial_no   serial primary key,
    budget_date date not null,
    amount      numeric(12,2) not null,
    area_id     integer not null,
    dept_type   char(1) not null default '-',
    coverage    char(1) not null default '-',
    remarks     text not null default ''
);


-- ---- Catalogue area ----






-- OPAC project details: abs_file / report_file are the extensions of the uploaded abstract and report
-- (~/ProjectAbstracts/abstract_<sl_no><ext>, ~/ProjectReports/PR<sl_no><ext>), '' when none; the team's students.
alter table projects add column abs_file text not null default '', add column report_file text not null default '';

create table project_students (
    project_id integer not null references projects on delete cascade,
    student_id integer not null references students,
    primary key (project_id, student_id)
);


-- ---- Reports area ----


-- ---- Stock area ----


