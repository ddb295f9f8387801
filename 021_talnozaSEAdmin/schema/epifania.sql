-- The customer-account databases that 021 (Database, EmisorFactuDesk) reads through the connection
-- of qname_epifania, MySQL dialect, only the columns read or written. Its SQL names the databases
-- epifania and epifania_pefiles, so the connection's user must reach both (idempotent).
CREATE DATABASE IF NOT EXISTS epifania;
CREATE DATABASE IF NOT EXISTS epifania_pefiles;
CREATE TABLE IF NOT EXISTS epifania.cliente (
  codigo VARCHAR(20) PRIMARY KEY,
  nombre VARCHAR(200),
  rfc VARCHAR(13)
);
CREATE TABLE IF NOT EXISTS epifania.serie_dbs (
  id VARCHAR(40) PRIMARY KEY,
  nic VARCHAR(20) NOT NULL,
  dbname VARCHAR(100) NOT NULL,
  registro DATETIME,
  creacion DATETIME NULL,
  updated DATETIME NULL,
  disponible TINYINT(1) NULL,
  error TINYINT(1) NULL,
  udel VARCHAR(40) NULL,
  UNIQUE (nic, dbname)
);
CREATE TABLE IF NOT EXISTS epifania.ts_perfil_servicio (
  sys_pk INT AUTO_INCREMENT PRIMARY KEY,
  sys_timestamp DATETIME,
  sys_dtcreated DATETIME,
  sys_guid VARCHAR(32),
  sys_recver INT DEFAULT 0,
  sys_deleted TINYINT(1) DEFAULT 0,
  id_perfil VARCHAR(40) NOT NULL,
  id_cuenta VARCHAR(20) NOT NULL,
  fk_ts_servicio INT NOT NULL
);
CREATE TABLE IF NOT EXISTS epifania_pefiles.ws_perfil (
  sys_guid VARCHAR(40) PRIMARY KEY,
  correo VARCHAR(200),
  movil VARCHAR(20)
);
CREATE TABLE IF NOT EXISTS epifania_pefiles.tuser (
  sys_pk INT AUTO_INCREMENT PRIMARY KEY,
  userid VARCHAR(40) NOT NULL,
  username VARCHAR(100),
  pwd VARCHAR(100),
  pwdmd5 VARCHAR(100)
);
CREATE TABLE IF NOT EXISTS epifania_pefiles.sys_session (
  sys_pk INT AUTO_INCREMENT PRIMARY KEY,
  sys_guid VARCHAR(40) NOT NULL,
  iuser INT NOT NULL,
  sys_deleted TINYINT(1) DEFAULT 0
);
