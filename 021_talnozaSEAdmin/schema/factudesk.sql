-- A FactuDesk database (connection z_<rfc>@uvav2, one per issuer) as EmisorFactuDesk reads it:
-- the settings table with the CFDI account (FXCuentaCFDI) and its password (FXPWDCuentaCFDI).
-- Run on that connection's schema (idempotent).
CREATE TABLE IF NOT EXISTS configuraciones (
  varname VARCHAR(100) PRIMARY KEY,
  varvalue VARCHAR(500)
);
