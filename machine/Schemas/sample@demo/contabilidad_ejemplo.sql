-- Sample accounting data of the sample application (after 007's schema/contabilidad.sql): a small
-- chart of accounts (Detalle 0 = accumulating, Tipo 1 = acreedora), a currency, a department, a
-- bank, and a report "Bancos" over the rubro BAN. Idempotent.
INSERT IGNORE INTO ccontable (Sys_PK, Codigo, Descripcion, ICuenta, Detalle, Tipo) VALUES
 (1, '100', 'Activo', NULL, 0, 0),
 (2, '110', 'Bancos', 1, 0, 0),
 (3, '1101', 'Banco uno', 2, 1, 0),
 (4, '1102', 'Banco dos', 2, 1, 0),
 (5, '120', 'Clientes', 1, 1, 0),
 (6, '200', 'Pasivo', NULL, 0, 1),
 (7, '2101', 'Proveedores', 6, 1, 1),
 (8, '400', 'Ingresos', NULL, 0, 1),
 (9, '4101', 'Ventas', 8, 1, 1);
INSERT IGNORE INTO divisa (Sys_PK, TCambio) VALUES (1, 1), (2, 17.25);
INSERT IGNORE INTO cdepartamento (Sys_PK, Descripcion) VALUES (1, 'Ventas');
INSERT IGNORE INTO ut_sat_banco (uf_cve, uf_nombre) VALUES ('002', 'BANAMEX');
INSERT IGNORE INTO crubro (sys_pk, Codigo) VALUES (1, 'BAN');
INSERT IGNORE INTO ccontable_crubro_ (sys_pk, cuentas, rubros) VALUES (1, 3, 1), (2, 4, 1);
INSERT IGNORE INTO se_repconta (sys_pk, nombre, contenido, saldoinicial, debe, haber, saldo) VALUES
 (1, 'Bancos', '"Bancos"\nBAN\n+BAN|"TOTAL"', 1, 1, 1, 1);
