-- Payroll tables of 016 (Nomina, Procesos, ReciboEmpleado, ReciboCFDI, Funciones) over the records
-- of 011, MySQL dialect: only the columns the pack reads or writes. Run on the application's
-- database (idempotent). Tables written through Save carry the control columns sys_*.
CREATE TABLE IF NOT EXISTS rh_tipo_nomina (
  sys_pk INT AUTO_INCREMENT PRIMARY KEY,
  nombre VARCHAR(100) NOT NULL UNIQUE,
  ref_grupo_conceptos INT NOT NULL,
  sat_tiponomina VARCHAR(1),
  sat_periodicidad VARCHAR(2)
);
-- tipo: 0 percepción, 1 deducción, 2 obligación, 3 indicador; sat_elemento: 0 percepciones,
-- 1 deducciones, 2 otros pagos, 3 incapacidades, 99 no fiscal.
CREATE TABLE IF NOT EXISTS rh_concepto_nomina (
  sys_pk INT AUTO_INCREMENT PRIMARY KEY,
  codigo VARCHAR(30) NOT NULL UNIQUE,
  descripcion VARCHAR(200),
  formula TEXT NOT NULL,
  tipo INT NOT NULL,
  gravable TINYINT(1),
  especie TINYINT(1),
  sat_elemento INT NOT NULL DEFAULT 99,
  sat_clave VARCHAR(3)
);
CREATE TABLE IF NOT EXISTS rh_detalle_grupo_conceptos (
  ref_grupo INT NOT NULL,
  ref_concepto INT NOT NULL,
  PRIMARY KEY (ref_grupo, ref_concepto)
);
CREATE TABLE IF NOT EXISTS rh_tipo_contrato (
  sys_pk INT AUTO_INCREMENT PRIMARY KEY,
  sat_tipocontrato VARCHAR(2)
);
CREATE TABLE IF NOT EXISTS rh_concepto_tipocontrato (
  ref_tipocontrato INT NOT NULL,
  ref_concepto INT NOT NULL,
  PRIMARY KEY (ref_tipocontrato, ref_concepto)
);
CREATE TABLE IF NOT EXISTS rh_unidad_org (
  sys_pk INT AUTO_INCREMENT PRIMARY KEY,
  descripcion VARCHAR(200)
);
CREATE TABLE IF NOT EXISTS rh_puesto_org (
  sys_pk INT AUTO_INCREMENT PRIMARY KEY,
  descripcion VARCHAR(200),
  ref_unidad_org INT NOT NULL,
  sat_riesgopuesto VARCHAR(1)
);
CREATE TABLE IF NOT EXISTS rh_empleado_org (
  sys_pk INT AUTO_INCREMENT PRIMARY KEY,
  codigo VARCHAR(30),
  nombre VARCHAR(100),
  apellido1 VARCHAR(100),
  apellido2 VARCHAR(100),
  rfc VARCHAR(13),
  curp VARCHAR(18),
  nss VARCHAR(11),
  sat_cp VARCHAR(5),
  sat_regimenfiscal VARCHAR(2)
);
CREATE TABLE IF NOT EXISTS rh_contrato_empleado (
  sys_pk INT AUTO_INCREMENT PRIMARY KEY,
  referencia VARCHAR(30) NOT NULL UNIQUE,
  tipo INT NOT NULL,
  ref_empleado INT NOT NULL,
  ref_puesto INT NOT NULL,
  fechainicio DATE NOT NULL,
  sueldomensualbruto DECIMAL(18,2) NOT NULL DEFAULT 0,
  sueldoxunidaddepago DECIMAL(18,2),
  fdi DECIMAL(18,4),
  sbc DECIMAL(18,2),
  sdi DECIMAL(18,2),
  diasxsemana DECIMAL(18,2),
  promediohorasdia DECIMAL(18,2),
  septimodia TINYINT(1),
  pagoxhora TINYINT(1),
  asimiladosal TINYINT(1),
  sat_tipojornada VARCHAR(2),
  sat_sindicalizado TINYINT(1),
  sat_banco VARCHAR(3),
  clabe VARCHAR(18)
);
-- Variables that formulas name without @ (rh_variable.nombre), each computed by its formula.
CREATE TABLE IF NOT EXISTS rh_variable (
  nombre VARCHAR(100) PRIMARY KEY,
  formula TEXT NOT NULL
);
-- Calculation tables for BETWEEN: datos is the text of a dkl.DataTable.
CREATE TABLE IF NOT EXISTS rh_tabla_calculo (
  nombre VARCHAR(100) PRIMARY KEY,
  datos MEDIUMTEXT NOT NULL
);
-- status: 1 capturada, 2 en proceso, 99 con error (error_log).
CREATE TABLE IF NOT EXISTS rh_nomina (
  sys_pk INT AUTO_INCREMENT PRIMARY KEY,
  sys_guid VARCHAR(32),
  sys_dtcreated DATETIME,
  sys_timestamp DATETIME,
  sys_recver INT NOT NULL DEFAULT 0,
  sys_deleted TINYINT(1) NOT NULL DEFAULT 0,
  sys_lock INT NOT NULL DEFAULT 0,
  nombre VARCHAR(100),
  inicio DATETIME,
  fin DATETIME,
  fpago DATETIME,
  dias DECIMAL(18,2),
  sat_entidad VARCHAR(3),
  status INT,
  ref_tipo INT,
  error_log VARCHAR(4096)
);
CREATE TABLE IF NOT EXISTS rh_detalle_nomina (
  sys_pk INT AUTO_INCREMENT PRIMARY KEY,
  sys_guid VARCHAR(32),
  sys_dtcreated DATETIME,
  sys_timestamp DATETIME,
  sys_recver INT NOT NULL DEFAULT 0,
  sys_deleted TINYINT(1) NOT NULL DEFAULT 0,
  sys_lock INT NOT NULL DEFAULT 0,
  ref_nomina INT NOT NULL,
  ref_contrato INT NOT NULL
);
CREATE TABLE IF NOT EXISTS rh_detalle_nomina_concepto (
  sys_pk INT AUTO_INCREMENT PRIMARY KEY,
  sys_guid VARCHAR(32),
  sys_dtcreated DATETIME,
  sys_timestamp DATETIME,
  sys_recver INT NOT NULL DEFAULT 0,
  sys_deleted TINYINT(1) NOT NULL DEFAULT 0,
  sys_lock INT NOT NULL DEFAULT 0,
  ref_detalle_nomina INT NOT NULL,
  ref_concepto INT NOT NULL,
  importe DECIMAL(18,2)
);
-- One row per stamping attempt of a receipt; referencia (serie + folio) is unique, so a taken
-- folio makes TimbrarRecibo move on to the next one.
CREATE TABLE IF NOT EXISTS rh_cfdi (
  sys_pk INT AUTO_INCREMENT PRIMARY KEY,
  sys_guid VARCHAR(32),
  sys_dtcreated DATETIME,
  sys_timestamp DATETIME,
  sys_recver INT NOT NULL DEFAULT 0,
  sys_deleted TINYINT(1) NOT NULL DEFAULT 0,
  sys_lock INT NOT NULL DEFAULT 0,
  ref_detalle_nomina INT,
  referencia VARCHAR(40) NOT NULL UNIQUE,
  uuid VARCHAR(36),
  ftimbrado DATETIME,
  num_cert VARCHAR(20),
  error_al_timbrar TINYINT(1),
  MsgError TEXT,
  cancelado TINYINT(1),
  fcancelacion DATETIME
);
CREATE TABLE IF NOT EXISTS rh_folios_recibos (
  sys_pk INT AUTO_INCREMENT PRIMARY KEY,
  sys_guid VARCHAR(32),
  sys_dtcreated DATETIME,
  sys_timestamp DATETIME,
  sys_recver INT NOT NULL DEFAULT 0,
  sys_deleted TINYINT(1) NOT NULL DEFAULT 0,
  serie VARCHAR(25) NOT NULL UNIQUE,
  ultimo INT NOT NULL
);
