#!/usr/bin/env bash
# Installs what the build and the tests need (mono-complete, mariadb-server), starts MariaDB on
# 127.0.0.1 if it is not running and creates the database user that the tests and the sample
# application use. Safe to run again.
set -euo pipefail
need=()
command -v mono >/dev/null 2>&1 || need+=(mono-complete)
[ -x /usr/sbin/mariadbd ] || need+=(mariadb-server)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
fi
if ! mysqladmin ping --silent >/dev/null 2>&1; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  (mysqld_safe --bind-address=127.0.0.1 >/dev/null 2>&1 &)
  for i in $(seq 1 60); do mysqladmin ping --silent >/dev/null 2>&1 && break; sleep 1; done
fi
mysql -uroot <<'SQL'
CREATE USER IF NOT EXISTS 'talnoza'@'127.0.0.1' IDENTIFIED BY 'talnoza';
CREATE USER IF NOT EXISTS 'talnoza'@'localhost' IDENTIFIED BY 'talnoza';
GRANT ALL PRIVILEGES ON *.* TO 'talnoza'@'127.0.0.1' WITH GRANT OPTION;
GRANT ALL PRIVILEGES ON *.* TO 'talnoza'@'localhost' WITH GRANT OPTION;
FLUSH PRIVILEGES;
SET GLOBAL max_connections = 1000;
SQL
