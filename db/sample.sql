-- CAP library module: a small sample so a new user can try the pages (load after schema.sql).
-- Explicit ids, so later sample rows can refer to them; the sequences are reset at the end.

-- Institution
insert into departments (department_id, department_name, department_code) values
    (1, 'Computer Science and Engineering', 'CSE'),
    (2, 'Electronics and Communication Engineering', 'ECE'),
    (3, 'Mechanical Engineering', 'MECH');

insert into courses (course_id, course_name, acronym, no_of_semesters) values
    (1, 'B.Tech', 'B.Tech', 8),
    (2, 'MBA', 'MBA', 4);

insert into branches (branch_id, course_id, branch_name, branch_code, department_id) values
    (1, 1, 'Computer Science and Engineering', 'CSE', 1),
    (2, 1, 'Electronics and Communication Engineering', 'ECE', 2),
    (3, 1, 'Mechanical Engineering', 'MECH', 3);

insert into semesters (semester_id, course_id, semester_no, semester_name) values
    (1, 1, 1, 'I Semester'), (2, 1, 2, 'II Semester'), (3, 1, 3, 'III Semester'), (4, 1, 4, 'IV Semester'),
    (5, 1, 5, 'V Semester'), (6, 1, 6, 'VI Semester'), (7, 1, 7, 'VII Semester'), (8, 1, 8, 'VIII Semester'),
    (9, 2, 1, 'I Semester'), (10, 2, 2, 'II Semester'), (11, 2, 3, 'III Semester'), (12, 2, 4, 'IV Semester');

insert into sections (section_id, section_name) values (1, 'A'), (2, 'B');

-- People
insert into students (student_id, roll_no, student_name, course_id, branch_id, semester_id, section_id, batch,
                      mobile_number, father_mobile_number, email_id, permanent_address, book_bank, welfare) values
    (1, '21CS001', 'Aarav Sharma',   1, 1, 5, 1, 2021, '9848012345', '9848054321', 'aarav.sharma@example.com', '12-4 Gandhi Nagar, Hyderabad', false, false),
    (2, '21CS002', 'Priya Reddy',    1, 1, 5, 1, 2021, '9849011122', '9849033344', 'priya.reddy@example.com', '7 Lake View Colony, Warangal', true, false),
    (3, '22EC001', 'Karthik Rao',    1, 2, 3, 1, 2022, '9866055566', '9866077788', 'karthik.rao@example.com', '3-1 Station Road, Vijayawada', false, true),
    (4, '21ME001', 'Sneha Patel',    1, 3, 5, 2, 2021, '9700012121', '9700034343', 'sneha.patel@example.com', '45 MG Road, Secunderabad', false, false),
    (5, '23MB001', 'Rahul Verma',    2, null, 9, 1, 2023, '9959011010', '9959022020', 'rahul.verma@example.com', '8 Park Street, Guntur', false, false),
    (6, '23MB002', 'Lakshmi Iyer',   2, null, 9, 1, 2023, '9959033030', '9959044040', 'lakshmi.iyer@example.com', '21 Temple Road, Tirupati', false, false),
    -- A roll no in the college's own form (yy + college code 521A + serial): "21-501" finds her on Issue Books and Student Returns.
    (7, '21521A0501', 'Divya Menon', 1, 1, 5, 1, 2021, '9848098765', '9848056789', 'divya.menon@example.com', '9 Beach Road, Visakhapatnam', false, false);

insert into designations (designation_id, designation, staff_type) values
    (1, 'Professor', 'T'),
    (2, 'Associate Professor', 'T'),
    (3, 'Assistant Professor', 'T'),
    (4, 'Librarian', 'N'),
    (5, 'Lab Assistant', 'N');

insert into employees (employee_id, employee_code, employee_name, department_id, designation_id, cell_phone,
                       email_id, correspondence_address) values
    (1, 'E1001', 'Dr. Venkat Rao',   1, 1, '9440011111', 'venkat.rao@example.com', 'Staff Quarters 4, Campus'),
    (2, 'E1002', 'Anitha Kumari',    2, 3, '9440022222', 'anitha.k@example.com', '16 Sai Nagar, Hyderabad'),
    (3, 'E1003', 'Dr. Suresh Babu',  3, 2, '9440033333', 'suresh.babu@example.com', '9 Vidya Nagar, Hyderabad'),
    (4, 'E1004', 'Ramesh Naidu',     1, 5, '9440044444', 'ramesh.n@example.com', '2-7 Old Town, Hyderabad');

-- Catalogue
insert into subjects (subject_id, subject_name, call_no) values
    (1, 'Computer Science', '004'),
    (2, 'Electronics and Communication', '621.38'),
    (3, 'Mechanical Engineering', '621.8'),
    (4, 'Mathematics', '510'),
    (5, 'Management', '658');

insert into authors (author_id, author_name) values
    (1, 'Thomas H. Cormen'), (2, 'Charles E. Leiserson'), (3, 'Ronald L. Rivest'), (4, 'Clifford Stein'),
    (5, 'Abraham Silberschatz'), (6, 'Peter B. Galvin'), (7, 'Greg Gagne'),
    (8, 'Adel S. Sedra'), (9, 'Kenneth C. Smith'),
    (10, 'Simon Haykin'),
    (11, 'R. S. Khurmi'), (12, 'J. K. Gupta'),
    (13, 'B. S. Grewal'),
    (14, 'Philip Kotler'), (15, 'Kevin Lane Keller'),
    (16, 'Andrew S. Tanenbaum'), (17, 'David J. Wetherall');

insert into publishers (publisher_id, publisher_name) values
    (1, 'PHI Learning'), (2, 'Wiley India'), (3, 'Oxford University Press'), (4, 'S. Chand'),
    (5, 'Khanna Publishers'), (6, 'Pearson Education');

insert into entry_types (entry_code, entry_description, entry_for) values
    ('BK', 'Books', 'B'),
    ('CD', 'CDs / DVDs', 'B'),
    ('PR', 'Project Reports', 'B');

insert into titles (title_id, title, call_no, subject_id, entry_code) values
    (1, 'Introduction to Algorithms', '005.1 COR', 1, 'BK'),
    (2, 'Operating System Concepts', '005.43 SIL', 1, 'BK'),
    (3, 'Microelectronic Circuits', '621.3815 SED', 2, 'BK'),
    (4, 'Communication Systems', '621.382 HAY', 2, 'BK'),
    (5, 'A Textbook of Machine Design', '621.815 KHU', 3, 'BK'),
    (6, 'Higher Engineering Mathematics', '510 GRE', 4, 'BK'),
    (7, 'Marketing Management', '658.8 KOT', 5, 'BK'),
    (8, 'Computer Networks', '004.6 TAN', 1, 'BK');

insert into title_authors (title_id, author_id, author_order) values
    (1, 1, 1), (1, 2, 2), (1, 3, 3), (1, 4, 4),
    (2, 5, 1), (2, 6, 2), (2, 7, 3),
    (3, 8, 1), (3, 9, 2),
    (4, 10, 1),
    (5, 11, 1), (5, 12, 2),
    (6, 13, 1),
    (7, 14, 1), (7, 15, 2),
    (8, 16, 1), (8, 17, 2);

insert into title_departments (title_id, department_id) values
    (1, 1), (2, 1), (3, 2), (4, 2), (5, 3), (6, 1), (6, 2), (6, 3), (8, 1), (8, 2);

-- Holdings. supplier_id 1 and 2 are the sample suppliers of the acquisition area.
insert into book_categories (category, category_name, acc_prefix) values
    ('G', 'General', ''),
    ('B', 'Book Bank', 'BB'),
    ('S', 'SC/ST Book Bank', 'SW');

insert into book_editions (edition_id, title_id, edition, volume, pub_year, no_of_pages, isbn, publisher_id,
                           supplier_id, bill_no, bill_date, cost, currency, enclose_item, no_of_items, entry_date) values
    (1, 1, '2nd', '', 2001, 1180, '9788120321410', 1, 1, 'INV/2019/114', '2019-07-15',  525.00, 'INR', '', 0, '2019-07-18'),
    (2, 1, '3rd', '', 2010, 1292, '9788120340077', 1, 1, 'INV/2023/052', '2023-06-20',  795.00, 'INR', '', 0, '2023-06-22'),
    (3, 2, '9th', '', 2018,  944, '9788126554270', 2, 1, 'INV/2023/052', '2023-06-20',  899.00, 'INR', 'CD', 1, '2023-06-22'),
    (4, 3, '7th', '', 2017, 1488, '9780199476299', 3, 2, 'SB-3381',      '2023-08-02', 1045.00, 'INR', '', 0, '2023-08-05'),
    (5, 4, '4th', '', 2006,  787, '9788126509041', 2, 2, 'SB-3381',      '2023-08-02',  749.00, 'INR', '', 0, '2023-08-05'),
    (6, 5, '14th', '', 2005, 1230, '9788121925372', 4, 2, 'SB-3381',     '2023-08-02',  960.00, 'INR', '', 0, '2023-08-05'),
    (7, 6, '44th', '', 2017, 1238, '9788193328491', 5, 1, 'INV/2024/007', '2024-01-10',  790.00, 'INR', '', 0, '2024-01-12'),
    (8, 7, '15th', '', 2016,  832, '9789332557185', 6, 1, 'INV/2024/007', '2024-01-10',  845.00, 'INR', '', 0, '2024-01-12'),
    (9, 8, '5th', '', 2013,  960, '9789332518742', 6, 2, 'SB-4012',      '2024-02-14',  725.00, 'INR', '', 0, '2024-02-16');

insert into books (book_id, acc_no, acc_prefix, acc_serial, edition_id, status, category, department_id, course_id,
                   rack_no, sub_rack_no, accession_date) values
    (1,  '1001', '', 1001, 1, 'A', 'G', 1, 1, 'R1', 'S1', '2019-07-18'),
    (2,  '1002', '', 1002, 1, 'R', 'G', 1, 1, 'R1', 'S1', '2019-07-18'),
    (3,  '1003', '', 1003, 2, 'I', 'G', 1, 1, 'R1', 'S2', '2023-06-22'),
    (4,  '1004', '', 1004, 2, 'A', 'G', 1, 1, 'R1', 'S2', '2023-06-22'),
    (5,  '1005', '', 1005, 3, 'A', 'G', 1, 1, 'R1', 'S3', '2023-06-22'),
    (6,  '1006', '', 1006, 3, 'B', 'G', 1, 1, 'R1', 'S3', '2023-06-22'),
    (7,  '1007', '', 1007, 4, 'A', 'G', 2, 1, 'R2', 'S1', '2023-08-05'),
    (8,  '1008', '', 1008, 4, 'A', 'G', 2, 1, 'R2', 'S1', '2023-08-05'),
    (9,  '1009', '', 1009, 5, 'A', 'G', 2, 1, 'R2', 'S2', '2023-08-05'),
    (10, '1010', '', 1010, 5, 'I', 'G', 2, 1, 'R2', 'S2', '2023-08-05'),
    (11, '1011', '', 1011, 6, 'A', 'G', 3, 1, 'R3', 'S1', '2023-08-05'),
    (12, '1012', '', 1012, 6, 'M', 'G', 3, 1, 'R3', 'S1', '2023-08-05'),
    (13, '1013', '', 1013, 7, 'A', 'G', 1, 1, 'R4', 'S1', '2024-01-12'),
    (14, '1014', '', 1014, 7, 'A', 'G', 2, 1, 'R4', 'S1', '2024-01-12'),
    (15, '1015', '', 1015, 7, 'R', 'G', 3, 1, 'R4', 'S1', '2024-01-12'),
    (16, '1016', '', 1016, 8, 'A', 'G', null, 2, 'R5', 'S1', '2024-01-12'),
    (17, '1017', '', 1017, 8, 'L', 'G', null, 2, 'R5', 'S1', '2024-01-12'),
    (18, '1018', '', 1018, 9, 'A', 'G', 1, 1, 'R1', 'S4', '2024-02-16'),
    (19, '1019', '', 1019, 9, 'A', 'G', 2, 1, 'R1', 'S4', '2024-02-16'),
    (20, '1020', '', 1020, 9, 'W', 'G', 1, 1, 'R1', 'S4', '2024-02-16'),
    (21, 'BB101', 'BB', 101, 2, 'A', 'B', 1, 1, 'BB', 'S1', '2023-06-22'),
    (22, 'BB102', 'BB', 102, 7, 'A', 'B', 1, 1, 'BB', 'S1', '2024-01-12');

-- Circulation (dates relative to today): a current student issue, a late return with its fine
-- still due, a current staff issue. issued_by / returned_to stay empty: users come from the scripts.
insert into circulation (issue_id, book_id, student_id, employee_id, department_id, category, issue_date, due_date,
                         return_date, renewals, fine_amount, fine_paid, remarks) values
    (1, 3,  1, null, null, 'G', current_date - 5,  current_date + 9,  null,              0, 0, 0, ''),
    (2, 7,  3, null, null, 'G', current_date - 40, current_date - 26, current_date - 20, 0, 6, 0, 'Returned 6 days late'),
    (3, 10, null, 2, null, 'G', current_date - 10, current_date + 20, null,              0, 0, 0, '');

-- Library rules and fine settings
insert into library_rules (serial_no, course_id, designation_id, issue_tickets, ref_tickets, bookbank_tickets, sw_issue_tickets) values
    (1, 1, null, 3, 1, 2, 2),
    (2, 2, null, 3, 1, 2, 2),
    (3, null, 1, 6, 2, 0, 0),
    (4, null, 2, 5, 2, 0, 0),
    (5, null, 3, 4, 1, 0, 0),
    (6, null, 4, 4, 1, 0, 0),
    (7, null, 5, 2, 0, 0, 0);

insert into student_extra_books (student_id, no_of_books) values (2, 1);

insert into fine_settings (setting_id, no_of_renewals, lending_period, fine_period1, period1_fine, fine_period2,
                           period2_fine, fine_period3, period3_fine, bookbank_lending_period, bookbank_fine,
                           welfare_lending_period, welfare_fine, replacement_charges, ts_lending_period,
                           nts_lending_period, exclude_sundays) values
    (1, 2, 14, 7, 1, 14, 2, 15, 5, 180, 1, 180, 1, 100, 30, 15, true);

-- Sequences continue after the explicit ids.
do $$
begin
    perform setval(pg_get_serial_sequence('departments', 'department_id'), (select max(department_id) from departments));
    perform setval(pg_get_serial_sequence('courses', 'course_id'), (select max(course_id) from courses));
    perform setval(pg_get_serial_sequence('branches', 'branch_id'), (select max(branch_id) from branches));
    perform setval(pg_get_serial_sequence('semesters', 'semester_id'), (select max(semester_id) from semesters));
    perform setval(pg_get_serial_sequence('sections', 'section_id'), (select max(section_id) from sections));
    perform setval(pg_get_serial_sequence('students', 'student_id'), (select max(student_id) from students));
    perform setval(pg_get_serial_sequence('designations', 'designation_id'), (select max(designation_id) from designations));
    perform setval(pg_get_serial_sequence('employees', 'employee_id'), (select max(employee_id) from employees));
    perform setval(pg_get_serial_sequence('subjects', 'subject_id'), (select max(subject_id) from subjects));
    perform setval(pg_get_serial_sequence('authors', 'author_id'), (select max(author_id) from authors));
    perform setval(pg_get_serial_sequence('publishers', 'publisher_id'), (select max(publisher_id) from publishers));
    perform setval(pg_get_serial_sequence('titles', 'title_id'), (select max(title_id) from titles));
    perform setval(pg_get_serial_sequence('book_editions', 'edition_id'), (select max(edition_id) from book_editions));
    perform setval(pg_get_serial_sequence('book_copies', 'book_id'), (select max(book_id) from books));
    perform setval(pg_get_serial_sequence('circulation', 'issue_id'), (select max(issue_id) from circulation));
    perform setval(pg_get_serial_sequence('library_rules', 'serial_no'), (select max(serial_no) from library_rules));
end $$;

-- ---- Circulation area ----

-- Two copies on issue to departments (departmental library), for the department returns page.
insert into books (book_id, acc_no, acc_prefix, acc_serial, edition_id, status, category, department_id, course_id,
                   rack_no, sub_rack_no, accession_date) values
    (8101, 'D101', 'D', 101, 9, 'D', 'G', 1, 1, 'R1', 'S4', '2024-02-16'),
    (8102, 'D102', 'D', 102, 5, 'D', 'G', 2, 1, 'R2', 'S1', '2023-08-05');
insert into circulation (issue_id, book_id, department_id, category, issue_date, due_date) values
    (8101, 8101, 1, 'G', current_date - 30, current_date + 150),
    (8102, 8102, 2, 'G', current_date - 30, current_date + 150);
do $$
begin
    perform setval(pg_get_serial_sequence('book_copies', 'book_id'), (select max(book_id) from books));
    perform setval(pg_get_serial_sequence('circulation', 'issue_id'), (select max(issue_id) from circulation));
end $$;


-- ---- Fines area ----

-- A retired teacher with a past issue (the staff picker's former staff).
insert into employees (employee_id, employee_code, employee_name, department_id, designation_id, emp_status) values
    (4001, 'E0901', 'Prof. K. Lakshmaiah', 1, 1, 'R');

-- Late returns: two unpaid fines of 21ME001, one paid by receipt 1; a staff return and a renewed
-- student book returned today; eleven past issues of acc. no 1001 (for paging its history).
insert into circulation (issue_id, book_id, student_id, employee_id, category, issue_date, due_date, return_date,
                         renewals, renewed_on, fine_amount, fine_paid, remarks) values
    (4001, 5,  4, null, 'G', current_date - 60, current_date - 46, current_date - 40, 0, null, 6, 0, 'Returned 6 days late'),
    (4002, 13, 4, null, 'G', current_date - 35, current_date - 21, current_date - 11, 0, null, 13, 0, 'Returned 10 days late'),
    (4003, 18, 1, null, 'G', current_date - 50, current_date - 36, current_date - 34, 0, null, 2, 2, 'Returned 2 days late'),
    (4004, 9,  null, 1, 'G', current_date - 20, current_date + 10, current_date, 0, null, 0, 0, ''),
    (4005, 11, 5, null, 'G', current_date - 17, current_date + 11, current_date, 1, current_date - 3, 0, 0, ''),
    (4006, 14, null, 4001, 'G', current_date - 800, current_date - 770, current_date - 775, 0, null, 0, 0, '');
insert into circulation (issue_id, book_id, student_id, employee_id, category, issue_date, due_date, return_date)
    select 4010 + g, 1, case when g % 3 = 0 then null else 1 + g % 6 end, case when g % 3 = 0 then 1 + g % 4 end, 'G',
           current_date - 400 + 30 * g, current_date - 386 + 30 * g, current_date - 390 + 30 * g
    from generate_series(1, 11) g;

insert into fine_receipts (receipt_id, student_id, paid_date, paid_amount, remarks) values
    (1, 1, current_date - 34, 2, '');
insert into fine_receipt_items (receipt_id, issue_id, amount) values (1, 4003, 2);

do $$
begin
    perform setval(pg_get_serial_sequence('circulation', 'issue_id'), (select max(issue_id) from circulation));
    perform setval(pg_get_serial_sequence('fine_receipts', 'receipt_id'), (select max(receipt_id) from fine_receipts));
    perform setval(pg_get_serial_sequence('employees', 'employee_id'), (select max(employee_id) from employees));
end $$;


-- ---- Journals area ----


insert into entry_types (entry_code, entry_description, entry_for) values
    ('JL', 'Journals', 'J'),
    ('MG', 'Magazines', 'J');

insert into periodicities (serial_no, periodicity, issue_interval) values
    (1, 'Weekly', '7 days'), (2, 'Fortnightly', '14 days'), (3, 'Monthly', '1 month'), (4, 'Bi-monthly', '2 months'),
    (5, 'Quarterly', '3 months'), (6, 'Half-yearly', '6 months'), (7, 'Yearly', '1 year');

insert into journals (journal_id, journal_name) values
    (1, 'IEEE Transactions on Computers'), (2, 'Communications of the ACM'), (3, 'IEEE Spectrum'),
    (4, 'Journal of Mechanical Design'), (5, 'Electronics For You');

-- Dates relative to today: subscriptions 1 and 4 run this calendar year, 2 ends within 30 days, 5 has ended.
insert into subscriptions (serial_no, journal_id, entry_code, periodicity_id, department_id, supplier_id, publisher_id,
                           from_period, to_period, amount, currency, subscription_no, gen_or_tech, ind_or_foreign,
                           pay_mode, cheque_no, cheque_date, in_favour_of, mailing_address, subscribed_on) values
    (1, 1, 'JL', 3, 1, 3, null, date_trunc('year', current_date), date_trunc('year', current_date) + interval '1 year - 1 day',
     12000, 'Rs', 'TC-44113', 'T', 'F', 'D', '556677', date_trunc('year', current_date) - interval '20 days',
     'IEEE Computer Society', 'IEEE Service Center, 445 Hoes Lane, Piscataway NJ 08854, USA', date_trunc('year', current_date) - interval '20 days'),
    (2, 3, 'JL', 3, 2, 3, null, current_date - 345, current_date + 20, 8500, 'Rs', 'SP-2231', 'T', 'F', 'C', '104512',
     current_date - 360, 'IEEE', 'IEEE Service Center, 445 Hoes Lane, Piscataway NJ 08854, USA', current_date - 360),
    (3, 5, 'MG', 3, 2, 3, null, current_date - 200, current_date + 165, 1200, 'Rs', 'EFY-7781', 'G', 'I', 'C', '104588',
     current_date - 210, 'EFY Enterprises Pvt Ltd', 'D-87/1 Okhla Industrial Area Phase 1, New Delhi 110020', current_date - 210),
    (4, 4, 'JL', 5, 3, 3, null, date_trunc('year', current_date), date_trunc('year', current_date) + interval '1 year - 1 day',
     15000, 'Rs', 'MD-0915', 'T', 'F', '-', null, null, '', 'ASME, Two Park Avenue, New York NY 10016, USA',
     date_trunc('year', current_date) - interval '10 days'),
    (5, 2, 'JL', 3, 1, 3, null, date_trunc('year', current_date) - interval '1 year', date_trunc('year', current_date) - interval '1 day',
     9000, 'Rs', 'CACM-301', 'T', 'F', 'D', '445566', date_trunc('year', current_date) - interval '1 year 15 days',
     'ACM', 'ACM, 1601 Broadway, New York NY 10019, USA', date_trunc('year', current_date) - interval '1 year 15 days');

insert into journal_issues (issue_id, subscription_id, journal_id, department_id, entry_code, coverage, publisher_id,
                            supplier_id, periodicity_id, journal_date, volume, serial_no, received_by, received_date, cost, currency) values
    (1, 1, 1, 1, 'JL', 'F', null, 3, 3, date_trunc('year', current_date), '73', '1', 'Librarian', date_trunc('year', current_date) + interval '12 days', 1000, 'Rs'),
    (2, 5, 2, 1, 'JL', 'F', null, 3, 3, date_trunc('year', current_date) - interval '1 year', '66', '1', 'Librarian', date_trunc('year', current_date) - interval '1 year' + interval '9 days', 750, 'Rs'),
    (3, 5, 2, 1, 'JL', 'F', null, 3, 3, date_trunc('year', current_date) - interval '11 months', '66', '2', 'Librarian', date_trunc('year', current_date) - interval '11 months' + interval '9 days', 750, 'Rs');

insert into back_volumes (serial_no, volume_no, journal_id, subject_id, acc_no, from_period, to_period, issue_from, issue_to, coverage, volume_type) values
    (1, 'Vol 72', 1, 1, 'BV001', '2023-01-01', '2023-12-31', 1, 12, 'F', 'B'),
    (2, 'Vol 145', 4, 3, 'BV002', '2023-01-01', '2023-12-31', 1, 4, 'F', 'B');

do $$
begin
    perform setval(pg_get_serial_sequence('suppliers', 'supplier_id'), (select max(supplier_id) from suppliers));
    perform setval(pg_get_serial_sequence('periodicities', 'serial_no'), (select max(serial_no) from periodicities));
    perform setval(pg_get_serial_sequence('journals', 'journal_id'), (select max(journal_id) from journals));
    perform setval(pg_get_serial_sequence('subscriptions', 'serial_no'), (select max(serial_no) from subscriptions));
    perform setval(pg_get_serial_sequence('journal_issues', 'issue_id'), (select max(issue_id) from journal_issues));
    perform setval(pg_get_serial_sequence('back_volumes', 'serial_no'), (select max(serial_no) from back_volumes));
end $$;


-- ---- Acquisition area ----

insert into suppliers (supplier_id, supplier_name, address, phone, email_id, contact_person, supplier_for, magazine_type) values
    (1, 'Sri Venkateswara Book House', '4-1-432 Abids, Hyderabad', '040-24750011', 'svbh@example.com', 'K. Srinivas', 'B', '-'),
    (2, 'Universal Book Sellers', '12 Sultan Bazar, Hyderabad', '040-24651234', 'ubs@example.com', 'M. Farooq', 'T', '-'),
    (3, 'Informatics Journals Agency', '88 Jayanagar, Bengaluru', '080-26634455', 'ija@example.com', 'R. Prasad', 'J', '-'),
    (4, 'Deccan Magazine Agency', '5 Nampally, Hyderabad', '040-23201122', 'dma@example.com', 'S. Rao', 'M', 'W');

insert into budget_heads (head_id, head_name) values
    (201, 'Main Library Books'), (202, 'Journals'), (203, 'E-Resources'), (204, 'Library Equipment');

insert into purchase_orders (po_id, po_number, po_date, supplier_id) values
    (1, 'LIB/PO/2024/01', '2024-06-10', 1),
    (2, 'LIB/PO/2024/02', '2024-07-02', 2);

insert into purchase_order_items (po_id, title_id, author_id, publisher_id, volume, req_qty, unit_rate) values
    (1, 1, 1, 1, '', 5, 795.00),
    (1, 2, 5, 2, '', 3, 899.00),
    (2, 8, 16, 6, '', 4, 725.00),
    (2, 6, 13, 5, '', 2, 790.00);

insert into library_receipts (receipt_id, po_id, po_date, receipt_date, bill_no, amount, mis_charges) values
    (1, 1, '2024-06-10', '2024-06-25', 'INV/2024/311', 3180, 50);

insert into library_receipt_items (receipt_id, title_id, author_id, publisher_id, volume, rec_qty) values
    (1, 1, 1, 1, '', 4);

insert into library_equipment (equipment_id, equip_description, specification, supplier, supplier_no, dept_inventory_no,
                               install_date, in_use, remarks) values
    (1, 'Barcode scanner', 'Honeywell 1250g USB', 'Sri Sai Systems', 'SSS/2219', 'LIB/EQ/001', '2022-08-01', true, ''),
    (2, 'OPAC terminal', 'Core i3, 8 GB, 21" monitor', 'Sri Sai Systems', 'SSS/2231', 'LIB/EQ/002', '2022-08-01', true, 'Near the entrance');

insert into library_budget (serial_no, budget_date, amount, area_id, dept_type, coverage, remarks) values
    (1, '2024-04-05', 150000, 1, 'D', '-', 'CSE department books'),
    (2, '2024-04-05', 80000, 202, '-', 'I', 'Indian journals'),
    (3, '2024-05-12', 60000, 201, '-', '-', '');

insert into projects (sl_no, year, course_id, branch_id, title, project_guide, team_size, student_names, place_of_project) values
    (1, 2024, 1, 1, 'Library Management with RFID', 'E1001-Dr. Venkat Rao', 3, 'Aarav Sharma, Priya Reddy, Sneha Patel', 'College campus'),
    (2, 2023, 1, 2, 'Low Power FM Transmitter', 'E1002-Anitha Kumari', 2, 'Karthik Rao, Rahul Verma', 'ECIL, Hyderabad');

do $$
begin
    perform setval(pg_get_serial_sequence('suppliers', 'supplier_id'), 4);
    perform setval(pg_get_serial_sequence('purchase_orders', 'po_id'), 2);
    perform setval(pg_get_serial_sequence('library_receipts', 'receipt_id'), 1);
    perform setval(pg_get_serial_sequence('library_equipment', 'equipment_id'), 2);
    perform setval(pg_get_serial_sequence('library_budget', 'serial_no'), 3);
    perform setval(pg_get_serial_sequence('projects', 'sl_no'), 2);
end $$;


-- ---- Catalogue area ----


-- Project teams; project 1 has an abstract (src/ProjectAbstracts/abstract_1.pdf).
update projects set abs_file = '.pdf' where sl_no = 1;
insert into project_students (project_id, student_id) values (1, 1), (1, 2), (1, 4), (2, 3), (2, 5);


-- ---- Reports area ----


-- A donated copy (no bill, so its circulation record may be edited), a late return whose fine was paid on a receipt.
insert into book_editions (edition_id, title_id, edition, bill_no, bill_date, cost, entry_date) values
    (8601, 6, '43rd', '', null, null, current_date - 60);

insert into books (book_id, acc_no, acc_prefix, acc_serial, edition_id, status, category, department_id, course_id, accession_date) values
    (8601, 'GF1', 'GF', 1, 8601, 'A', 'G', 3, 1, current_date - 60);

insert into circulation (issue_id, book_id, student_id, category, issue_date, due_date, return_date, fine_amount, fine_paid) values
    (8601, 8601, 4, 'G', current_date - 30, current_date - 16, current_date - 18, 0, 0),
    (8602, 4, 2, 'G', current_date - 50, current_date - 36, current_date - 31, 10, 10);

insert into fine_receipts (receipt_id, student_id, paid_date, paid_amount, remarks) values (8601, 2, current_date - 31, 10, '');
insert into fine_receipt_items (receipt_id, issue_id, amount) values (8601, 8602, 10);

do $$
begin
    perform setval(pg_get_serial_sequence('suppliers', 'supplier_id'), (select max(supplier_id) from suppliers));
    perform setval(pg_get_serial_sequence('purchase_orders', 'po_id'), (select max(po_id) from purchase_orders));
    perform setval(pg_get_serial_sequence('library_receipts', 'receipt_id'), (select max(receipt_id) from library_receipts));
    perform setval(pg_get_serial_sequence('book_editions', 'edition_id'), (select max(edition_id) from book_editions));
    perform setval(pg_get_serial_sequence('book_copies', 'book_id'), (select max(book_id) from books));
    perform setval(pg_get_serial_sequence('circulation', 'issue_id'), (select max(issue_id) from circulation));
    perform setval(pg_get_serial_sequence('fine_receipts', 'receipt_id'), (select max(receipt_id) from fine_receipts));
end $$;


-- ---- Stock area ----


