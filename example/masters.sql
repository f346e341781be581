-- The few master rows the example needs: a store with two racks, one item of each type
-- (1 plain, 2 batch, 3 serial, 4 batch and serial) and a batch specification.
INSERT INTO stor_storemaster (storeid, storename) VALUES (1, 'Main Store');
INSERT INTO stor_rackmaster (rackcode, storeid, isstore, isdefaultrack) VALUES ('A1', 1, true, true), ('A2', 1, true, false);
INSERT INTO stor_itemmaster (itemid, itemname) VALUES (1, 'Bolt'), (2, 'Paint'), (3, 'Meter'), (4, 'Battery');
INSERT INTO stor_bsspecification (isbatch, specificationname, specificationtype, field, description)
VALUES (true, 'Grade', 'ComboBox', 'field1', 'A,B,C');
