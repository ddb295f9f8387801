#!/usr/bin/env bash
# Starts the ReXBack service with its sample application (machine/server.devkron, app "demo",
# database "sample", users admin/admin and ventas/ventas): MariaDB and the database user
# (scripts/setup.sh), the build, the stand-ins the jobs call (the PAC on 127.0.0.1:8933; the report
# renderer is started by the service itself; the UVA certificates and cancellation on 127.0.0.1:8934), the sample database through the admin API when it
# does not exist yet, then the host in the foreground on the "dk.svc.url" of
# machine/configs/devkron.services.config (http://127.0.0.1:8080/). Ctrl-C stops it.
set -euo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
scripts/setup.sh
dotnet build -nologo -v q 033_talnozaReXBackHost/033_talnozaReXBackHost.csproj
dotnet build -nologo -v q stubs/ReportTool/ReportTool.csproj
dotnet build -nologo -v q stubs/PacTimbrado/PacTimbrado.csproj
dotnet build -nologo -v q stubs/UvaServicios/UvaServicios.csproj
stubs=""
if ! (exec 3<>/dev/tcp/127.0.0.1/8933) 2>/dev/null; then
  mono stubs/PacTimbrado/bin/Debug/net48/PacTimbrado.exe --port 8933 --xslt 005_talnozacfdiv40/catalogo_sat/cadenaoriginal.xslt &
  stubs="$stubs $!"
fi
if ! (exec 3<>/dev/tcp/127.0.0.1/8934) 2>/dev/null; then
  mono stubs/UvaServicios/bin/Debug/net48/UvaServicios.exe --port 8934 --certs machine/uva &
  stubs="$stubs $!"
fi
trap '[ -z "$stubs" ] || kill $stubs 2>/dev/null || true' EXIT
mono 033_talnozaReXBackHost/bin/Debug/net48/033_talnozaReXBackHost.exe --create-sample
# The accounting tables of 007 and the sample's chart of accounts (both idempotent).
mysql -h 127.0.0.1 -u talnoza -ptalnoza sample < 007_talnozaSEERPServiciosContabilida/schema/contabilidad.sql
mysql -h 127.0.0.1 -u talnoza -ptalnoza sample < "machine/Schemas/sample@demo/contabilidad_ejemplo.sql"
# The payroll tables of 016 with the sample payroll, and the epifania/FactuDesk data of its issuer.
for f in 016_talnozaSERH/schema/nomina.sql "machine/Schemas/sample@demo/nomina_ejemplo.sql" \
         021_talnozaSEAdmin/schema/epifania.sql 021_talnozaSEAdmin/schema/factudesk.sql \
         "machine/Schemas/sample@demo/nomina_emisor_ejemplo.sql"; do
  mysql -h 127.0.0.1 -u talnoza -ptalnoza sample < "$f"
done
mono 033_talnozaReXBackHost/bin/Debug/net48/033_talnozaReXBackHost.exe
