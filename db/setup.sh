#!/usr/bin/env bash
# Installs Debian's mariadb-server when it is missing, starts it, creates the database and the
# user that src/appsettings.json names and loads the schema. Running it again is harmless.
set -euo pipefail
cd "$(dirname "$0")/.."

if ! dpkg-query -W -f='${Status}' mariadb-server 2>/dev/null | grep -q 'ok installed'; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
mariadb-admin ping >/dev/null 2>&1 || service mariadb start

conn=$(grep -o '"DefaultConnection": *"[^"]*"' src/appsettings.json)
setting() { grep -oP "$1=\K[^;\"]*" <<<"$conn"; }
db=$(setting Database); user=$(setting User); password=$(setting Password)

mariadb <<SQL
CREATE DATABASE IF NOT EXISTS \`$db\`;
CREATE USER IF NOT EXISTS '$user'@'localhost' IDENTIFIED BY '$password';
GRANT ALL PRIVILEGES ON \`$db\`.* TO '$user'@'localhost';
SQL
mariadb "$db" < db/centraldb.sql
