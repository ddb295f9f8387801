-- The issuer of the sample payroll as 021 EmisorFactuDesk finds it when CancelarRecibos runs on the
-- database "sample" (connection sample@demo): its customer account in epifania (after 021's
-- schema/epifania.sql) and its CFDI account in its FactuDesk database, which for the sample is the
-- database "sample" itself (connection z_eku9003173c9@uvav2, after 021's schema/factudesk.sql run
-- on it). RFC EKU9003173C9 is the test CSD that the certificate stand-in serves (machine/uva).
INSERT IGNORE INTO epifania.cliente (codigo, nombre, rfc) VALUES ('NIC-DEMO', 'ESCUELA KEMPER URGATE', 'EKU9003173C9');
INSERT IGNORE INTO epifania.serie_dbs (id, nic, dbname, registro) VALUES ('sample', 'NIC-DEMO', 'sample', '2024-12-01 00:00:00');
INSERT IGNORE INTO configuraciones (varname, varvalue) VALUES ('FXCuentaCFDI', 'CTI-DEMO'), ('FXPWDCuentaCFDI', 'demo');
