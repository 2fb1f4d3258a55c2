-- The application's tables, the metadata rows of screen UID02809A, and a few rows to try it on.
CREATE TABLE ZNCOMPTM (COMP_CODE TEXT PRIMARY KEY, COMP_NAME TEXT);
CREATE TABLE ZUODTPTM (ODTP_CODE TEXT PRIMARY KEY, ODTP_NAME TEXT);
CREATE TABLE PPOHDTM (PPO_NO TEXT PRIMARY KEY, ODTP_STATUS TEXT, ODTP_CODE TEXT, COMP_CODE TEXT, PPO_ODTP_RMKS TEXT,
    ZADD_DATE TEXT, ZADD_USER TEXT, ZCHG_DATE TEXT, ZCHG_USER TEXT, ZSECURITY_CODE1 TEXT, ZSECURITY_CODE2 TEXT,
    ZSECURITY_CODE3 TEXT, ZSECURITY_CODE4 TEXT, ZSECURITY_CODE5 TEXT, ZSECURITY_CODE6 TEXT, ZSECURITY_RIGHT INTEGER);
CREATE TABLE PPODTLM (PPO_NO TEXT, PPO_SEQ INTEGER, ITEM_CODE TEXT, QTY REAL, PRIMARY KEY (PPO_NO, PPO_SEQ));

INSERT INTO ZNCOMPTM VALUES ('C01', 'Head office'), ('C02', 'Branch');
INSERT INTO ZUODTPTM VALUES ('PO', 'Purchase order'), ('PX', 'Import order');
-- Orders PO0000000001 .. PO0000000020: odd ones of security code S1, even ones of S2.
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 20)
INSERT INTO PPOHDTM SELECT printf('PO%010d', i), 'Draft', 'PO', CASE WHEN i % 4 = 0 THEN 'C02' ELSE 'C01' END, 'Order ' || i,
    '2026-12-01 09:00:00', 'admin', NULL, NULL, CASE i % 2 WHEN 1 THEN 'S1' ELSE 'S2' END, '', '', '', '', '', 0 FROM n;
INSERT INTO PPODTLM VALUES ('PO0000000001', 1, 'ITEM-A', 10), ('PO0000000001', 2, 'ITEM-B', 5), ('PO0000000002', 1, 'ITEM-A', 3);
INSERT INTO ZZHDKEY VALUES ('PPO', 'PO', 20);

INSERT INTO ZZSETTING VALUES ('ZZLOOKUP_ANY_COLUMN', 'YES'), ('ZZOrderByAsc', 'YES');
INSERT INTO ZZDEFAULT VALUES ('UID02809A', 'ODTP_CODE', 'PO'), ('UID02809A', 'COMP_CODE', 'C01');
INSERT INTO ZZCAPTION VALUES ('UID02809A', 'lbl_ZZLOOKUP_ANY_COLUMN', 'Any column'), ('UID02809A', 'lbl_PPO_NO', 'Order no.'),
    ('UID02809A', 'lbl_ODTP_STATUS', 'Status'), ('UID02809A', 'lbl_ODTP_CODE', 'Order type'), ('UID02809A', 'lbl_COMP_CODE', 'Company'),
    ('UID02809A', 'lbl_PPO_ODTP_RMKS', 'Remarks'), ('UID02809A', 'lbl_USECURITY_CODE1', 'Security code 1'),
    ('UID02809A', 'lbl_USECURITY_CODE2', 'Security code 2'), ('UID02809A', 'lbl_USECURITY_CODE3', 'Security code 3'),
    ('UID02809A', 'lbl_USECURITY_CODE4', 'Security code 4'), ('UID02809A', 'lbl_USECURITY_CODE5', 'Security code 5'),
    ('UID02809A', 'lbl_USECURITY_CODE6', 'Security code 6'), ('UID02809A', 'lbl_USECURITY_RIGHT', 'Security right'),
    ('UID02809A', 'lbl_USTAGE_CODE', 'Stage'), ('UID02809A', 'lbl_UZADD_DATE', 'Added on'), ('UID02809A', 'lbl_UZADD_USER', 'Added by'),
    ('UID02809A', 'lbl_UZCHG_DATE', 'Changed on'), ('UID02809A', 'lbl_UZCHG_USER', 'Changed by'),
    ('UID02809A', 'lbl_UXDIR_CODE', 'Folder'), ('UID02809A', 'lbl_XUID_CODE', 'Screen'),
    ('UID02809A', 'lbl_CDF_DUE_DATE', 'Due date'), ('UID02809A', 'lbl_CDF_FREIGHT', 'Freight');
INSERT INTO ZZCDF VALUES ('UID02809A', 'DUE_DATE', 'D', 10, 0, 'ADDNEW,UPDATE', 'Y', 'lbl_CDF_DUE_DATE', 'Due date', 106000),
    ('UID02809A', 'URGENT', 'L', 1, 0, 'ADDNEW,UPDATE', 'Y', '', 'Urgent', 107000),
    ('UID02809A', 'FREIGHT', 'N', 12, 2, 'ADDNEW,UPDATE', 'Y', 'lbl_CDF_FREIGHT', 'Freight', 107500),
    ('UID02809A', 'CONTACT', '', 20, 0, 'ADDNEW,UPDATE', 'N', '', 'Contact', 109000);
INSERT INTO ZZSQL VALUES ('QID02809A', 1, 'PPOHDTM', 'PPO_NO', 'lbl_PPO_NO'), ('QID02809A', 2, 'PPOHDTM', 'ODTP_STATUS', 'lbl_ODTP_STATUS'),
    ('QID02809A', 3, 'PPOHDTM', 'ODTP_CODE', 'lbl_ODTP_CODE'), ('QID02809A', 4, 'PPOHDTM', 'COMP_CODE', 'lbl_COMP_CODE'),
    ('QID02809A', 5, 'PPOHDTM', 'PPO_ODTP_RMKS', 'lbl_PPO_ODTP_RMKS');
-- The BASIC toolbar: the view statuses each button shows in, and Verified where it needs a loaded order.
INSERT INTO ZZBTNS VALUES ('BASIC', 1, 'BASIC', 'First', 'RETRIEVE:FIRST', 'VIEW', 'VIEW', '', ''),
    ('BASIC', 2, 'BASIC', 'Previous', 'RETRIEVE:PREV', 'VIEW', 'VIEW', '', ''),
    ('BASIC', 3, 'BASIC', 'Next', 'RETRIEVE:NEXT', 'VIEW', 'VIEW', '', ''),
    ('BASIC', 4, 'BASIC', 'Last', 'RETRIEVE:LAST', 'VIEW', 'VIEW', '', ''),
    ('BASIC', 5, 'BASIC', 'Refresh', 'RETRIEVE:ACTIVETAB', 'VIEW', 'VIEW', '', ''),
    ('BASIC', 6, 'BASIC', 'New', 'DEFAULT', 'ADDNEW', 'VIEW', '', 'Y'),
    ('BASIC', 7, 'BASIC', 'Edit', 'RETRIEVE', 'UPDATE', 'VIEW', 'Verified', ''),
    ('BASIC', 8, 'BASIC', 'Delete', 'DELETE', 'VIEW', 'VIEW', 'Verified', ''),
    ('BASIC', 9, 'BASIC', 'Save', 'ADDNEW', 'VIEW', 'ADDNEW', '', ''),
    ('BASIC', 10, 'BASIC', 'Save', 'UPDATE', 'VIEW', 'UPDATE', '', ''),
    ('BASIC', 11, 'BASIC', 'Cancel', 'RETRIEVE:CANCEL', 'VIEW', 'ADDNEW,UPDATE', '', '');
