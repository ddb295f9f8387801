-- Sample payroll of the sample application (run after nomina.sql on the same database; idempotent):
-- the payroll type "Quincenal" with its concept group, two employees with their contracts, the
-- variable SD and the ISR table ISR_QUINCENAL (quincenal tariff: lower and upper limit, fixed fee,
-- rate % over the lower limit) that the ISR formula reads with BETWEEN, and an earlier receipt
-- already stamped (uuid) that CancelarRecibos can cancel.
-- A payroll sheet for ProcesarNomina names the type (nombre_tipo) and has per row: contrato,
-- empleado, dias and faltas; the formulas read them as @contrato, @empleado, @DPN/@dias, @faltas.
INSERT IGNORE INTO rh_tipo_nomina (sys_pk, nombre, ref_grupo_conceptos, sat_tiponomina, sat_periodicidad) VALUES
  (1, 'Quincenal', 1, 'O', '04');
INSERT IGNORE INTO rh_variable (nombre, formula) VALUES
  ('SD', '@SueldoMensBru / 30');
INSERT IGNORE INTO rh_tabla_calculo (nombre, datos) VALUES
  ('ISR_QUINCENAL', '{"name":"ISR_QUINCENAL","columns":[{"name":"limite_inferior","type":"System.Decimal"},{"name":"limite_superior","type":"System.Decimal"},{"name":"cuota_fija","type":"System.Decimal"},{"name":"tasa","type":"System.Decimal"}],"rows":[["0.01","368.10","0.00","1.92"],["368.11","3124.35","7.05","6.40"],["3124.36","5490.75","183.45","10.88"],["5490.76","6382.80","441.00","16.00"],["6382.81","7641.90","583.65","17.92"],["7641.91","15412.80","809.25","21.36"],["15412.81","24292.65","2469.15","23.52"],["24292.66","46378.50","4557.75","30.00"],["46378.51","61838.10","11183.40","32.00"],["61838.11","185514.30","16130.55","34.00"],["185514.31","99999999.99","58180.35","35.00"]],"properties":[]}');
INSERT IGNORE INTO rh_concepto_nomina (sys_pk, codigo, descripcion, formula, tipo, gravable, especie, sat_elemento, sat_clave) VALUES
  (1, 'P001', 'Sueldo', 'ROUND(SD * (@DPN - @faltas), 2)', 0, 1, 0, 0, '001'),
  (2, 'P010', 'Premio de puntualidad', 'IF(@faltas == 0, ROUND(SD * @DPN * 0.10, 2), 0)', 0, 1, 0, 0, '010'),
  (3, 'P029', 'Vales de despensa', '40 * (@DPN - @faltas)', 0, 0, 1, 0, '029'),
  (4, 'D002', 'ISR', 'ROUND((@TPG - BETWEEN("ISR_QUINCENAL", @TPG, "limite_inferior", "limite_superior", "limite_inferior")) * BETWEEN("ISR_QUINCENAL", @TPG, "limite_inferior", "limite_superior", "tasa") / 100 + BETWEEN("ISR_QUINCENAL", @TPG, "limite_inferior", "limite_superior", "cuota_fija"), 2)', 1, NULL, NULL, 1, '002'),
  (5, 'D001', 'Seguridad social', 'ROUND(@SalarioBaseCot * (@DPN - @faltas) * 0.02375, 2)', 1, NULL, NULL, 1, '001'),
  (6, 'I001', 'Dias trabajados', '@DPN - @faltas', 3, NULL, NULL, 99, NULL);
-- Group 1 (Quincenal): every concept but the vouchers, which go with contract type 1 only.
INSERT IGNORE INTO rh_detalle_grupo_conceptos (ref_grupo, ref_concepto) VALUES (1, 1), (1, 2), (1, 4), (1, 5), (1, 6);
INSERT IGNORE INTO rh_tipo_contrato (sys_pk, sat_tipocontrato) VALUES (1, '01'), (2, '03');
INSERT IGNORE INTO rh_concepto_tipocontrato (ref_tipocontrato, ref_concepto) VALUES (1, 3);
INSERT IGNORE INTO rh_unidad_org (sys_pk, descripcion) VALUES (1, 'Administracion');
INSERT IGNORE INTO rh_puesto_org (sys_pk, descripcion, ref_unidad_org, sat_riesgopuesto) VALUES (1, 'Auxiliar contable', 1, '1');
INSERT IGNORE INTO rh_empleado_org (sys_pk, codigo, nombre, apellido1, apellido2, rfc, curp, nss, sat_cp, sat_regimenfiscal) VALUES
  (1, 'E-001', 'Ana', 'Lopez', 'Garcia', 'LOGA850101AB1', 'LOGA850101MJCPRN09', '12345678901', '44100', '02'),
  (2, 'E-002', 'Bruno', 'Martinez', 'Ruiz', 'MARB900215CD2', 'MARB900215HJCRZR05', '98765432109', '44600', '02');
INSERT IGNORE INTO rh_contrato_empleado (sys_pk, referencia, tipo, ref_empleado, ref_puesto, fechainicio, sueldomensualbruto,
  sueldoxunidaddepago, fdi, sbc, sdi, diasxsemana, promediohorasdia, septimodia, pagoxhora, asimiladosal, sat_tipojornada,
  sat_sindicalizado, sat_banco, clabe) VALUES
  (1, 'C-001', 1, 1, 1, '2020-03-01', 15000.00, 500.00, 1.0500, 525.00, 525.00, 6, 8, 1, 0, 0, '01', 0, '012', '012180001234567891'),
  (2, 'C-002', 2, 2, 1, '2023-06-16', 9000.00, 300.00, 1.0500, 315.00, 315.00, 6, 8, 1, 0, 0, '01', 0, '002', '0021800012345');
INSERT IGNORE INTO rh_nomina (sys_pk, sys_guid, sys_dtcreated, sys_timestamp, nombre, inicio, fin, fpago, dias, sat_entidad, status, ref_tipo) VALUES
  (1, 'a7c1e0b2d3f44c5e8f90a1b2c3d4e5f6', '2024-12-31 10:00:00', '2024-12-31 10:00:00', 'Quincena 2 diciembre 2024',
   '2024-12-16', '2024-12-31', '2024-12-31', 16, 'JAL', 2, 1);
INSERT IGNORE INTO rh_detalle_nomina (sys_pk, sys_guid, sys_dtcreated, sys_timestamp, ref_nomina, ref_contrato) VALUES
  (1, 'b8d2f1c3e4a54d6f9a01b2c3d4e5f607', '2024-12-31 10:00:00', '2024-12-31 10:00:00', 1, 1);
INSERT IGNORE INTO rh_cfdi (sys_pk, sys_guid, sys_dtcreated, sys_timestamp, ref_detalle_nomina, referencia, uuid, ftimbrado, num_cert, error_al_timbrar, cancelado) VALUES
  (1, 'c9e3a2d4f5b64e7a8b12c3d4e5f60718', '2024-12-31 11:00:00', '2024-12-31 11:00:00', 1, 'N1',
   '5E2A7C41-9B3D-4F6A-8C1E-2D4B6F8A0C13', '2024-12-31 11:00:00', '30001000000500003416', 0, 0);
INSERT IGNORE INTO rh_folios_recibos (sys_pk, sys_guid, sys_dtcreated, sys_timestamp, serie, ultimo) VALUES
  (1, 'dafb4b3e5c6d4f8a9c23d4e5f6071829', '2024-12-31 11:00:00', '2024-12-31 11:00:00', 'N', 2);
