-- RackStock: tables, view and functions used by the RackStock_DLL library (PostgreSQL 15).
-- Load once into an empty database:  psql -v ON_ERROR_STOP=1 -f db/rackstock.sql
-- No data rows: the host (or a test) inserts its own masters.

-- ===================== Masters (owned by the host; plainest form) =====================
CREATE TABLE stor_itemmaster (itemid serial PRIMARY KEY, itemname text);

-- stores (isstore true) and production stages (isstore false), shown through one view
CREATE TABLE stor_storemaster (storeid serial PRIMARY KEY, storename text);
CREATE TABLE stor_stagemaster (stageid serial PRIMARY KEY, stagename text);
CREATE VIEW view_storestage AS
    SELECT storeid AS storestageid, storename AS storestagename, true AS isstore FROM stor_storemaster
    UNION ALL
    SELECT stageid, stagename, false FROM stor_stagemaster;

CREATE TABLE stor_rackmaster (
    rackid serial PRIMARY KEY, rackcode text, storeid int NOT NULL, isstore boolean NOT NULL DEFAULT true,
    isdefaultrack boolean NOT NULL DEFAULT false, isactive boolean NOT NULL DEFAULT true,
    haschild boolean NOT NULL DEFAULT false);

-- specificationtype: Boolean|Double|Number|ComboBox|Date|text; field: field1..field10;
-- description: ComboBox choices, comma separated
CREATE TABLE stor_bsspecification (
    specificationid serial PRIMARY KEY, isbatch boolean NOT NULL DEFAULT false, specificationname text,
    specificationtype text, field text, description text, isactive boolean NOT NULL DEFAULT true);

-- purchase tables read by the scan and inspection paths
CREATE TABLE pur_mrndetail (mrnid int, inwardchallandetailid int, itemid int);
CREATE TABLE pur_inwardchallandetail (inwardchallanid int, inwardchallandetailid int);
CREATE TABLE pur_inwardchallantempserialdetail (
    serialdetailid serial PRIMARY KEY, inwardchallanid int, inwardchallandetailid int, batch_id int,
    serialno text, manufacturingdate date, serialid int);
CREATE TABLE pur_inspectionaftermrn (mrnid int);

CREATE SCHEMA log;
CREATE TABLE log.comn_log (log text, createdby int, createdon timestamp NOT NULL DEFAULT now());

-- ===================== Stock tables =====================
CREATE TABLE comn_batchmaster (
    batchid serial PRIMARY KEY, branchid int, formid int, docid int, docdetailid int, itemid int,
    userlotno text, batchdate date, mfgdate date, expirydate date,
    costprice numeric NOT NULL DEFAULT 0, mrp numeric NOT NULL DEFAULT 0,
    isauthorized boolean NOT NULL DEFAULT false, createdby int,
    batchno text, seriesno int, seriesid int NOT NULL DEFAULT 0,
    field1 text, field2 text, field3 text, field4 text, field5 text,
    field6 text, field7 text, field8 text, field9 text, field10 text,
    parentbatchid int NOT NULL DEFAULT 0, refdocid int NOT NULL DEFAULT 0, refdocdetailid int NOT NULL DEFAULT 0,
    isactive boolean NOT NULL DEFAULT true);

-- One row per serial. storestageid/isstore/rackid say where the serial is now; a serial issued
-- without a destination keeps the place it left and gets isconsumed true; a serial transferred
-- moves to its destination and stays in stock (isconsumed false). Which line took it, and from
-- where, is in its comn_serialdetail OUT row.
CREATE TABLE comn_serialmaster (
    serialid serial PRIMARY KEY, branchid int NOT NULL, formid int NOT NULL, docid int NOT NULL,
    docdetailid int NOT NULL, itemid int NOT NULL, batchid int NOT NULL DEFAULT 0,
    serialno text, userserialno text, serialdate date, mfgdate date, expirydate date,
    costprice numeric NOT NULL DEFAULT 0, mrp numeric NOT NULL DEFAULT 0,
    field1 text, field2 text, field3 text, field4 text, field5 text,
    field6 text, field7 text, field8 text, field9 text, field10 text,
    storestageid int NOT NULL, isstore boolean NOT NULL, rackid int NOT NULL,
    isconsumed boolean NOT NULL DEFAULT false,
    isauthorized boolean NOT NULL DEFAULT false, isactive boolean NOT NULL DEFAULT true);
CREATE INDEX ON comn_serialmaster (itemid, storestageid);

-- Serial movements: one IN or OUT row per serial, document line and place.
CREATE TABLE comn_serialdetail (
    serialdetailid serial PRIMARY KEY, branchid int NOT NULL, formid int NOT NULL, docid int NOT NULL,
    docdetailid int NOT NULL, itemid int NOT NULL, batchid int NOT NULL DEFAULT 0,
    serialid int NOT NULL, serialno text, userserialno text,
    storestageid int NOT NULL, isstore boolean NOT NULL, rackid int NOT NULL,
    isin boolean NOT NULL, isauthorized boolean NOT NULL DEFAULT false,
    isactive boolean NOT NULL DEFAULT true, logtgop text, logcreatedon timestamp NOT NULL DEFAULT now());
CREATE INDEX ON comn_serialdetail (serialid);
CREATE INDEX ON comn_serialdetail (docid, docdetailid);

-- One row per document line, store stage, rack, batch and direction.
-- Stock effect of an active row: inqty - outqty - rejqty (rejected qty also leaves the rack).
CREATE TABLE comn_stockdetail (
    stockdetailid serial PRIMARY KEY, branchid int NOT NULL, formid int NOT NULL, docid int NOT NULL,
    docdetailid int NOT NULL, docdate date NOT NULL,
    storestageid int NOT NULL, isstore boolean NOT NULL, rackid int NOT NULL, itemid int NOT NULL,
    batchid int NOT NULL DEFAULT 0, parentid int NOT NULL DEFAULT 0,
    inqty numeric NOT NULL DEFAULT 0, outqty numeric NOT NULL DEFAULT 0, rejqty numeric NOT NULL DEFAULT 0,
    costprice numeric NOT NULL DEFAULT 0, trantype int NOT NULL DEFAULT 0,
    isauthorized boolean NOT NULL DEFAULT false, isactive boolean NOT NULL DEFAULT true, createdby int);
CREATE INDEX ON comn_stockdetail (docid, docdetailid);
CREATE INDEX ON comn_stockdetail (itemid, storestageid);

-- Sum of the active comn_stockdetail rows per position (kept by trigger; may go negative).
CREATE TABLE comn_stocksummary (
    stocksummaryid serial PRIMARY KEY, branchid int NOT NULL, storestageid int NOT NULL,
    isstore boolean NOT NULL, rackid int NOT NULL, itemid int NOT NULL, batchid int NOT NULL DEFAULT 0,
    stock numeric NOT NULL DEFAULT 0,
    UNIQUE (branchid, storestageid, isstore, rackid, itemid, batchid));

CREATE FUNCTION rs_stocksummary() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
    IF TG_OP <> 'INSERT' THEN
        IF OLD.isactive THEN
            INSERT INTO comn_stocksummary AS s (branchid, storestageid, isstore, rackid, itemid, batchid, stock)
            VALUES (OLD.branchid, OLD.storestageid, OLD.isstore, OLD.rackid, OLD.itemid, OLD.batchid,
                    -(OLD.inqty - OLD.outqty - OLD.rejqty))
            ON CONFLICT (branchid, storestageid, isstore, rackid, itemid, batchid)
            DO UPDATE SET stock = s.stock + EXCLUDED.stock;
        END IF;
    END IF;
    IF TG_OP <> 'DELETE' THEN
        IF NEW.isactive THEN
            INSERT INTO comn_stocksummary AS s (branchid, storestageid, isstore, rackid, itemid, batchid, stock)
            VALUES (NEW.branchid, NEW.storestageid, NEW.isstore, NEW.rackid, NEW.itemid, NEW.batchid,
                    NEW.inqty - NEW.outqty - NEW.rejqty)
            ON CONFLICT (branchid, storestageid, isstore, rackid, itemid, batchid)
            DO UPDATE SET stock = s.stock + EXCLUDED.stock;
        END IF;
    END IF;
    RETURN NULL;
END $$;

CREATE TRIGGER trg_stocksummary
    AFTER INSERT OR DELETE OR UPDATE OF branchid, storestageid, isstore, rackid, itemid, batchid,
        inqty, outqty, rejqty, isactive
    ON comn_stockdetail FOR EACH ROW EXECUTE FUNCTION rs_stocksummary();

-- ===================== Helpers =====================
-- JSON values may be numbers, booleans, strings, '' or null.
CREATE FUNCTION rs_num(v text) RETURNS numeric LANGUAGE sql IMMUTABLE AS
$$ SELECT NULLIF(btrim(v), '')::numeric $$;
CREATE FUNCTION rs_bool(v text) RETURNS boolean LANGUAGE sql IMMUTABLE AS
$$ SELECT NULLIF(btrim(v), '')::boolean $$;
-- '2026-12-13', '13.Dec.2026', '2026-12-13T00:00:00' ...
CREATE FUNCTION rs_date(v text) RETURNS date LANGUAGE sql STABLE AS
$$ SELECT NULLIF(btrim(v), '')::timestamp::date $$;
-- an object with its keys lower-cased, so "FromRack", "fromrack" and "FROMRACK" all match
CREATE FUNCTION rs_lower(o jsonb) RETURNS jsonb LANGUAGE sql IMMUTABLE AS
$$ SELECT COALESCE(jsonb_object_agg(lower(k), v), '{}') FROM jsonb_each(o) AS t(k, v) $$;

-- The stock-dialog / rack-dialog rows of a JSON array (unknown keys ignored).
CREATE FUNCTION rs_rows(p_json jsonb)
RETURNS TABLE (itemid int, batchid int, parentid int, fstorestageid int, isfstore boolean, fromrack int,
               tstorestageid int, iststore boolean, torack int, serialid int, isconsumed boolean,
               inqty numeric, outqty numeric, rejqty numeric, costprice numeric)
LANGUAGE sql IMMUTABLE AS $$
    SELECT rs_num(j->>'itemid')::int, COALESCE(rs_num(j->>'batchid'), 0)::int,
           COALESCE(rs_num(j->>'parentid'), 0)::int,
           rs_num(j->>'fstorestageid')::int, rs_bool(j->>'isfstore'), rs_num(j->>'fromrack')::int,
           rs_num(j->>'tstorestageid')::int, rs_bool(j->>'iststore'), COALESCE(rs_num(j->>'torack'), 0)::int,
           COALESCE(rs_num(j->>'serialid'), 0)::int, COALESCE(rs_bool(j->>'isconsumed'), false),
           COALESCE(rs_num(j->>'inqty'), 0), COALESCE(rs_num(j->>'outqty'), 0),
           COALESCE(rs_num(j->>'rejqty'), 0), COALESCE(rs_num(j->>'costprice'), 0)
    FROM jsonb_array_elements(p_json) AS e, rs_lower(e) AS j
$$;

-- Rebuilds a line's stock rows of a serial item from the line's active serial movements.
CREATE FUNCTION rs_serialstock(p_branchid int, p_formid int, p_docdate date, p_docid int, p_docdetailid int,
                               p_itemid int, p_parentid int, p_user int, p_isauthorized boolean, p_trantype int)
RETURNS void LANGUAGE sql AS $$
    DELETE FROM comn_stockdetail
    WHERE branchid = p_branchid AND formid = p_formid AND docid = p_docid AND docdetailid = p_docdetailid
      AND itemid = p_itemid;
    INSERT INTO comn_stockdetail (branchid, formid, docid, docdetailid, docdate, storestageid, isstore, rackid,
        itemid, batchid, parentid, inqty, outqty, costprice, trantype, isauthorized, createdby)
    SELECT p_branchid, p_formid, p_docid, p_docdetailid, p_docdate, d.storestageid, d.isstore, d.rackid,
           p_itemid, d.batchid, p_parentid, count(*) FILTER (WHERE d.isin), count(*) FILTER (WHERE NOT d.isin),
           trim_scale(avg(sm.costprice)), p_trantype, p_isauthorized, p_user
    FROM comn_serialdetail d JOIN comn_serialmaster sm ON sm.serialid = d.serialid
    WHERE d.isactive AND d.branchid = p_branchid AND d.formid = p_formid AND d.docid = p_docid
      AND d.docdetailid = p_docdetailid AND d.itemid = p_itemid
    GROUP BY d.storestageid, d.isstore, d.rackid, d.batchid, d.isin;
$$;

-- Puts a serial back where the OUT movement p_sdid took it from. Refuses when a later active
-- movement of that serial belongs to another line (another document when p_wholedoc).
CREATE FUNCTION rs_giveback(p_sdid int, p_wholedoc boolean) RETURNS void LANGUAGE plpgsql AS $$
DECLARE o comn_serialdetail;
BEGIN
    SELECT * INTO o FROM comn_serialdetail WHERE serialdetailid = p_sdid;
    IF EXISTS (SELECT 1 FROM comn_serialdetail x
               WHERE x.serialid = o.serialid AND x.isactive AND x.serialdetailid > o.serialdetailid
                 AND NOT (x.branchid = o.branchid AND x.formid = o.formid AND x.docid = o.docid
                          AND (p_wholedoc OR x.docdetailid = o.docdetailid))) THEN
        RAISE EXCEPTION 'Serial "%" is already used by a later document', o.serialno;
    END IF;
    UPDATE comn_serialmaster
    SET storestageid = o.storestageid, isstore = o.isstore, rackid = o.rackid, isconsumed = false
    WHERE serialid = o.serialid;
END $$;

-- ===================== Functions called by the library =====================

-- Next series number of p_table for the item and branch: MAX(seriesno)+1.
-- kind, date, date column and the two trailing arguments are accepted and not needed.
CREATE FUNCTION genereate_series(p_kind text, p_itemid int, p_date timestamp, p_branchid int,
                                 p_table text, p_datecolumn text, p_extra1 text, p_extra2 text)
RETURNS TABLE (display_series_no text, series_no int, series_id int) LANGUAGE plpgsql AS $$
BEGIN
    EXECUTE format('SELECT COALESCE(MAX(seriesno), 0) + 1 FROM %I WHERE itemid = $1 AND branchid = $2', p_table)
        INTO series_no USING p_itemid, p_branchid;
    display_series_no := series_no::text;
    series_id := 0;
    RETURN NEXT;
END $$;

-- Fills the session's temp_stock (emptied first).
-- Types 1/2: stock per rack and batch from active rows dated on or before p_date, leaving out
--   the rows of this docid/docdetailid.
-- Types 3/4: one row per serial of the item in the store stage that is not consumed (stock 1,
--   isconsumed false), plus the serials this line took (isconsumed true), each at the place its
--   comn_serialmaster row holds now (a transferred serial: at its destination).
CREATE FUNCTION Fun_Comn_Stock(p_date date, p_branchid int, p_storestageid int, p_isstore boolean,
                               p_rackid int, p_itemid int, p_batchid int, p_itemtype int,
                               p_docid int, p_docdetailid int)
RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    IF to_regclass('pg_temp.temp_stock') IS NULL THEN
        CREATE TEMP TABLE temp_stock (branchid int, storestageid int, isstore boolean, rackid int, itemid int,
                                      batchid int, serialid int, stock numeric, isconsumed boolean);
    ELSE
        DELETE FROM temp_stock;
    END IF;

    IF p_itemtype IN (1, 2) THEN
        INSERT INTO temp_stock
        SELECT s.branchid, s.storestageid, s.isstore, s.rackid, s.itemid, s.batchid, 0,
               sum(s.inqty - s.outqty - s.rejqty), false
        FROM comn_stockdetail s
        WHERE s.isactive AND s.branchid = p_branchid AND s.storestageid = p_storestageid
          AND s.isstore = p_isstore AND s.itemid = p_itemid AND s.docdate <= p_date
          AND (p_rackid IS NULL OR s.rackid = p_rackid) AND (p_batchid IS NULL OR s.batchid = p_batchid)
          AND (s.docid, s.docdetailid) IS DISTINCT FROM (p_docid, p_docdetailid)
        GROUP BY s.branchid, s.storestageid, s.isstore, s.rackid, s.itemid, s.batchid;
    ELSE
        INSERT INTO temp_stock
        SELECT sm.branchid, sm.storestageid, sm.isstore, sm.rackid, sm.itemid, sm.batchid, sm.serialid, 1, false
        FROM comn_serialmaster sm
        WHERE sm.isactive AND NOT sm.isconsumed AND sm.branchid = p_branchid
          AND sm.storestageid = p_storestageid AND sm.isstore = p_isstore AND sm.itemid = p_itemid
          AND (p_rackid IS NULL OR sm.rackid = p_rackid) AND (p_batchid IS NULL OR sm.batchid = p_batchid)
          AND NOT EXISTS (SELECT 1 FROM comn_serialdetail o
                          WHERE o.serialid = sm.serialid AND o.isactive AND NOT o.isin
                            AND o.branchid = p_branchid AND o.docid = p_docid AND o.docdetailid = p_docdetailid)
        UNION ALL
        SELECT sm.branchid, sm.storestageid, sm.isstore, sm.rackid, sm.itemid, sm.batchid, sm.serialid, 1, true
        FROM comn_serialdetail o JOIN comn_serialmaster sm ON sm.serialid = o.serialid
        WHERE o.isactive AND NOT o.isin AND o.branchid = p_branchid AND o.docid = p_docid
          AND o.docdetailid = p_docdetailid AND o.itemid = p_itemid
          AND o.storestageid = p_storestageid AND o.isstore = p_isstore
          AND (p_rackid IS NULL OR o.rackid = p_rackid) AND (p_batchid IS NULL OR o.batchid = p_batchid);
    END IF;
END $$;

-- Saves a line's rack rows (rack dialog: InQty; stock dialog: OutQty/RejQty/ToRack), replacing
-- the line's earlier rows of the same items (and parentid).
CREATE FUNCTION Fun_Comn_StockSave(p_branchid int, p_formid int, p_docdate date, p_docid int, p_docdetailid int,
                                   p_json jsonb, p_user int, p_isauthorized boolean, p_trantype int)
RETURNS void LANGUAGE plpgsql AS $$
BEGIN
    DELETE FROM comn_stockdetail s
    USING (SELECT DISTINCT itemid, parentid FROM rs_rows(p_json)) j
    WHERE s.branchid = p_branchid AND s.formid = p_formid AND s.docid = p_docid
      AND s.docdetailid = p_docdetailid AND s.itemid = j.itemid AND s.parentid = j.parentid;

    INSERT INTO comn_stockdetail (branchid, formid, docid, docdetailid, docdate, storestageid, isstore, rackid,
        itemid, batchid, parentid, inqty, outqty, rejqty, costprice, trantype, isauthorized, createdby)
    SELECT p_branchid, p_formid, p_docid, p_docdetailid, p_docdate, x.ss, x.iss, x.rack, x.itemid, x.batchid,
           x.parentid, sum(x.inq), sum(x.outq), sum(x.rejq), max(x.cost), p_trantype, p_isauthorized, p_user
    FROM (SELECT fstorestageid ss, isfstore iss, fromrack rack, itemid, batchid, parentid,
                 inqty inq, 0 outq, 0 rejq, costprice cost, true isin
          FROM rs_rows(p_json) WHERE inqty > 0
          UNION ALL   -- out of the source rack
          SELECT fstorestageid, isfstore, fromrack, itemid, batchid, parentid, 0, outqty, rejqty, costprice, false
          FROM rs_rows(p_json) WHERE outqty > 0
          UNION ALL   -- into the destination rack
          SELECT tstorestageid, iststore, torack, itemid, batchid, parentid, outqty, 0, 0, costprice, true
          FROM rs_rows(p_json) WHERE outqty > 0 AND torack > 0) x
    GROUP BY x.ss, x.iss, x.rack, x.itemid, x.batchid, x.parentid, x.isin;
END $$;

-- Receives serials of one item for a line (rows with InQty>0), replacing the line's earlier
-- serials of that item. UserSerialNo given: one serial; SerialNo given (scan): one serial with that
-- serialno; neither: InQty serials numbered from the item's next number (per branch).
CREATE FUNCTION Fun_Comn_SaveSerial(p_branchid int, p_formid int, p_docdate date, p_docid int, p_docdetailid int,
                                    p_itemid int, p_json jsonb, p_user int, p_isauthorized boolean)
RETURNS void LANGUAGE plpgsql AS $$
DECLARE
    j jsonb; n int; v_no bigint; v_serialno text; v_sid int; v_parentid int := 0;
BEGIN
    IF EXISTS (SELECT 1 FROM comn_serialmaster sm JOIN comn_serialdetail x ON x.serialid = sm.serialid AND x.isactive
               WHERE sm.branchid = p_branchid AND sm.formid = p_formid AND sm.docid = p_docid
                 AND sm.docdetailid = p_docdetailid AND sm.itemid = p_itemid
                 AND NOT (x.formid = p_formid AND x.docid = p_docid AND x.docdetailid = p_docdetailid)) THEN
        RAISE EXCEPTION 'Serials of this line are already used by another document';
    END IF;
    DELETE FROM comn_serialdetail d USING comn_serialmaster sm
    WHERE d.serialid = sm.serialid AND sm.branchid = p_branchid AND sm.formid = p_formid
      AND sm.docid = p_docid AND sm.docdetailid = p_docdetailid AND sm.itemid = p_itemid;
    DELETE FROM comn_serialmaster
    WHERE branchid = p_branchid AND formid = p_formid AND docid = p_docid AND docdetailid = p_docdetailid
      AND itemid = p_itemid;

    SELECT COALESCE(MAX(serialno::bigint), 0) INTO v_no FROM comn_serialmaster
    WHERE branchid = p_branchid AND itemid = p_itemid AND serialno ~ '^[0-9]{1,18}$';

    FOR j IN SELECT rs_lower(e) FROM jsonb_array_elements(p_json) AS e LOOP
        CONTINUE WHEN COALESCE(rs_num(j->>'inqty'), 0) <= 0;
        v_parentid := COALESCE(rs_num(j->>'parentid'), 0)::int;
        n := CASE WHEN NULLIF(btrim(j->>'userserialno'), '') IS NULL AND NULLIF(btrim(j->>'serialno'), '') IS NULL
                  THEN rs_num(j->>'inqty')::int ELSE 1 END;
        FOR k IN 1..n LOOP
            v_serialno := NULLIF(btrim(j->>'serialno'), '');
            IF v_serialno IS NULL THEN
                v_no := v_no + 1;
                v_serialno := v_no::text;
            END IF;
            INSERT INTO comn_serialmaster (branchid, formid, docid, docdetailid, itemid, batchid, serialno,
                userserialno, serialdate, mfgdate, expirydate, costprice, mrp,
                field1, field2, field3, field4, field5, field6, field7, field8, field9, field10,
                storestageid, isstore, rackid, isauthorized)
            VALUES (p_branchid, p_formid, p_docid, p_docdetailid, p_itemid, COALESCE(rs_num(j->>'batchid'), 0),
                v_serialno, NULLIF(btrim(j->>'userserialno'), ''),
                COALESCE(rs_date(j->>'serialdate'), p_docdate), rs_date(j->>'mfgdate'), rs_date(j->>'expirydate'),
                COALESCE(rs_num(j->>'costprice'), 0), COALESCE(rs_num(j->>'mrp'), 0),
                j->>'field1', j->>'field2', j->>'field3', j->>'field4', j->>'field5',
                j->>'field6', j->>'field7', j->>'field8', j->>'field9', j->>'field10',
                rs_num(j->>'fstorestageid'), rs_bool(j->>'isfstore'), rs_num(j->>'fromrack'), p_isauthorized)
            RETURNING serialid INTO v_sid;
            INSERT INTO comn_serialdetail (branchid, formid, docid, docdetailid, itemid, batchid, serialid, serialno,
                userserialno, storestageid, isstore, rackid, isin, isauthorized, logtgop)
            SELECT branchid, formid, docid, docdetailid, itemid, batchid, serialid, serialno, userserialno,
                   storestageid, isstore, rackid, true, isauthorized, 'IN'
            FROM comn_serialmaster WHERE serialid = v_sid;
        END LOOP;
    END LOOP;

    PERFORM rs_serialstock(p_branchid, p_formid, p_docdate, p_docid, p_docdetailid, p_itemid, v_parentid,
                           p_user, p_isauthorized, 0);
END $$;

-- Issues (IsConsumed true) or gives back (false) serials for a line. With ToRack>0 the serial
-- moves to (tstorestageid, iststore, ToRack) and stays in stock there. The line's OUT movement
-- keeps the source place, used to give the serial back. The line's stock rows are rebuilt from
-- its serial movements. p_itemqty is not needed.
CREATE FUNCTION Fun_UpdateSerial(p_branchid int, p_formid int, p_docdate date, p_docid int, p_docdetailid int,
                                 p_itemqty numeric, p_json jsonb, p_user int, p_isauthorized boolean, p_trantype int)
RETURNS void LANGUAGE plpgsql AS $$
DECLARE r record; o comn_serialdetail; d comn_serialdetail; s comn_serialmaster;
BEGIN
    FOR r IN SELECT * FROM rs_rows(p_json) WHERE serialid > 0 ORDER BY serialid LOOP
        SELECT * INTO o FROM comn_serialdetail
        WHERE serialid = r.serialid AND isactive AND NOT isin AND branchid = p_branchid
          AND formid = p_formid AND docid = p_docid AND docdetailid = p_docdetailid;
        IF o.serialdetailid IS NOT NULL THEN
            SELECT * INTO d FROM comn_serialdetail
            WHERE serialid = r.serialid AND isactive AND isin AND branchid = p_branchid
              AND formid = p_formid AND docid = p_docid AND docdetailid = p_docdetailid;
            -- still taken by this line to the same place: nothing to do
            CONTINUE WHEN r.isconsumed AND ((d.serialdetailid IS NULL AND r.torack <= 0)
                OR (d.storestageid, d.isstore, d.rackid) = (r.tstorestageid, r.iststore, r.torack));
            PERFORM rs_giveback(o.serialdetailid, false);
            DELETE FROM comn_serialdetail
            WHERE serialid = r.serialid AND branchid = p_branchid AND formid = p_formid
              AND docid = p_docid AND docdetailid = p_docdetailid;
        END IF;
        CONTINUE WHEN NOT r.isconsumed;

        SELECT * INTO s FROM comn_serialmaster WHERE serialid = r.serialid FOR UPDATE;
        IF s.serialid IS NULL OR NOT s.isactive OR s.isconsumed
           OR (o.serialdetailid IS NULL AND (s.storestageid, s.isstore, s.rackid) IS DISTINCT FROM
               (COALESCE(r.fstorestageid, s.storestageid), COALESCE(r.isfstore, s.isstore), COALESCE(r.fromrack, s.rackid))) THEN
            RAISE EXCEPTION 'Serial "%" is not in stock here', COALESCE(s.serialno, r.serialid::text);
        END IF;
        INSERT INTO comn_serialdetail (branchid, formid, docid, docdetailid, itemid, batchid, serialid, serialno,
            userserialno, storestageid, isstore, rackid, isin, isauthorized, logtgop)
        VALUES (p_branchid, p_formid, p_docid, p_docdetailid, s.itemid, s.batchid, s.serialid, s.serialno,
            s.userserialno, s.storestageid, s.isstore, s.rackid, false, p_isauthorized, 'OUT');
        IF r.torack > 0 THEN
            INSERT INTO comn_serialdetail (branchid, formid, docid, docdetailid, itemid, batchid, serialid, serialno,
                userserialno, storestageid, isstore, rackid, isin, isauthorized, logtgop)
            VALUES (p_branchid, p_formid, p_docid, p_docdetailid, s.itemid, s.batchid, s.serialid, s.serialno,
                s.userserialno, r.tstorestageid, r.iststore, r.torack, true, p_isauthorized, 'IN');
            UPDATE comn_serialmaster SET storestageid = r.tstorestageid, isstore = r.iststore, rackid = r.torack
            WHERE serialid = s.serialid;
        ELSE
            UPDATE comn_serialmaster SET isconsumed = true WHERE serialid = s.serialid;
        END IF;
    END LOOP;

    FOR r IN SELECT itemid, max(parentid) AS parentid FROM rs_rows(p_json) GROUP BY itemid LOOP
        PERFORM rs_serialstock(p_branchid, p_formid, p_docdate, p_docid, p_docdetailid, r.itemid, r.parentid,
                               p_user, p_isauthorized, p_trantype);
    END LOOP;
END $$;

-- Links an inward challan line's temporary serials to the serials this MRN line saved (by serialno).
CREATE FUNCTION Fun_UpdateSerial_MRN(p_branchid int, p_formid int, p_docid int, p_docdetailid int,
                                     p_inwardid int, p_inwarddetailid int)
RETURNS void LANGUAGE sql AS $$
    UPDATE pur_inwardchallantempserialdetail t SET serialid = sm.serialid
    FROM comn_serialmaster sm
    WHERE t.inwardchallanid = p_inwardid AND t.inwardchallandetailid = p_inwarddetailid
      AND sm.isactive AND sm.branchid = p_branchid AND sm.formid = p_formid AND sm.docid = p_docid
      AND sm.docdetailid = p_docdetailid AND sm.serialno = t.serialno;
$$;

-- The document's stock rows, batches, serials and serial movements become authorized.
CREATE FUNCTION Fun_RackStockAuthorize(p_branchid int, p_docid int, p_user int, p_formid int)
RETURNS void LANGUAGE sql AS $$
    UPDATE comn_stockdetail SET isauthorized = true WHERE branchid = p_branchid AND formid = p_formid AND docid = p_docid;
    UPDATE comn_batchmaster SET isauthorized = true WHERE branchid = p_branchid AND formid = p_formid AND docid = p_docid;
    UPDATE comn_serialmaster SET isauthorized = true WHERE branchid = p_branchid AND formid = p_formid AND docid = p_docid;
    UPDATE comn_serialdetail SET isauthorized = true WHERE branchid = p_branchid AND formid = p_formid AND docid = p_docid;
$$;

-- Cancels a document: serials it took go back to their source place, serials it made leave stock,
-- and its stock rows, batches and serial movements become inactive (the summary follows).
CREATE FUNCTION Fun_RackStockCancel(p_branchid int, p_docid int, p_user int, p_formid int)
RETURNS void LANGUAGE plpgsql AS $$
DECLARE v int;
BEGIN
    IF EXISTS (SELECT 1 FROM comn_serialmaster sm JOIN comn_serialdetail x ON x.serialid = sm.serialid AND x.isactive
               WHERE sm.branchid = p_branchid AND sm.formid = p_formid AND sm.docid = p_docid AND sm.isactive
                 AND NOT (x.formid = p_formid AND x.docid = p_docid)) THEN
        RAISE EXCEPTION 'Serials of this document are already used by another document';
    END IF;
    FOR v IN SELECT serialdetailid FROM comn_serialdetail
             WHERE branchid = p_branchid AND formid = p_formid AND docid = p_docid AND isactive AND NOT isin
             ORDER BY serialdetailid DESC LOOP
        PERFORM rs_giveback(v, true);
    END LOOP;
    UPDATE comn_serialmaster SET isactive = false WHERE branchid = p_branchid AND formid = p_formid AND docid = p_docid;
    UPDATE comn_serialdetail SET isactive = false WHERE branchid = p_branchid AND formid = p_formid AND docid = p_docid;
    UPDATE comn_stockdetail SET isactive = false WHERE branchid = p_branchid AND formid = p_formid AND docid = p_docid;
    UPDATE comn_batchmaster SET isactive = false WHERE branchid = p_branchid AND formid = p_formid AND docid = p_docid;
END $$;

-- Raises an error when a stock position the document touches (active or not) is below zero.
CREATE FUNCTION Fun_RackStockValidate(p_branchid int, p_formid int, p_docid int)
RETURNS boolean LANGUAGE plpgsql AS $$
DECLARE v record;
BEGIN
    SELECT i.itemname, r.rackcode, b.batchno, ss.stock INTO v
    FROM comn_stocksummary ss
    LEFT JOIN stor_itemmaster i ON i.itemid = ss.itemid
    LEFT JOIN stor_rackmaster r ON r.rackid = ss.rackid
    LEFT JOIN comn_batchmaster b ON b.batchid = ss.batchid
    WHERE ss.stock < 0
      AND EXISTS (SELECT 1 FROM comn_stockdetail d
                  WHERE d.branchid = p_branchid AND d.formid = p_formid AND d.docid = p_docid
                    AND d.branchid = ss.branchid AND d.storestageid = ss.storestageid AND d.isstore = ss.isstore
                    AND d.rackid = ss.rackid AND d.itemid = ss.itemid AND d.batchid = ss.batchid)
    ORDER BY i.itemname, r.rackcode
    LIMIT 1;
    IF FOUND THEN
        RAISE EXCEPTION 'Negative stock: item "%", rack "%"%, stock %', v.itemname, v.rackcode,
            COALESCE(', batch "' || v.batchno || '"', ''), v.stock;
    END IF;
    RETURN true;
END $$;

-- The document's active stock rows, for the rack detail view.
CREATE FUNCTION Fun_RackDocDetail(p_docid int, p_branchid int, p_formid int)
RETURNS TABLE (branchid int, storestageid int, isstore boolean, itemid int, batchid int, rackid int,
               "RackCode" text, "ItemName" text, "BatchNo" text, "UserLotNo" text,
               "InQty" numeric, "OutQty" numeric, docdetailid int, stockdetailid int)
LANGUAGE sql STABLE AS $$
    SELECT s.branchid, s.storestageid, s.isstore, s.itemid, s.batchid, s.rackid, r.rackcode, i.itemname,
           b.batchno, b.userlotno, s.inqty, s.outqty, s.docdetailid, s.stockdetailid
    FROM comn_stockdetail s
    LEFT JOIN stor_rackmaster r ON r.rackid = s.rackid
    LEFT JOIN stor_itemmaster i ON i.itemid = s.itemid
    LEFT JOIN comn_batchmaster b ON b.batchid = s.batchid
    WHERE s.isactive AND s.docid = p_docid AND s.branchid = p_branchid AND s.formid = p_formid
    ORDER BY s.docdetailid, s.stockdetailid;
$$;
