#!/bin/bash
# The register's two databases on this machine's MariaDB (started by scripts/env.sh):
# `betontankstelle` (local) and `betontankstelle_remote` (the company's remote database),
# each with its own user on 127.0.0.1/localhost, the schema from 005_Valnezo/Database loaded,
# and the settings Core.localDatabaseString / Core.remoteDatabaseString pointing at them.
# Can run again: it creates only what is missing and changes no rows.
set -e
ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
SQL="mysql --default-character-set=utf8mb4"

# A password of this machine's own, the same on every run.
PASS="$( (cat /etc/machine-id 2>/dev/null || hostname) | sed 's/$/ betontankstelle/' | sha256sum | cut -c1-24)"

# Rows deleted on the remote side carry the zero date '0000-00-00 00:00:00'.
$SQL -e "SET GLOBAL sql_mode = 'STRICT_TRANS_TABLES,ERROR_FOR_DIVISION_BY_ZERO,NO_AUTO_CREATE_USER,NO_ENGINE_SUBSTITUTION'"

for DB in betontankstelle betontankstelle_remote; do
  $SQL <<EOF
CREATE DATABASE IF NOT EXISTS \`$DB\` DEFAULT CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS '$DB'@'localhost' IDENTIFIED BY '$PASS';
CREATE USER IF NOT EXISTS '$DB'@'127.0.0.1' IDENTIFIED BY '$PASS';
ALTER USER '$DB'@'localhost' IDENTIFIED BY '$PASS';
ALTER USER '$DB'@'127.0.0.1' IDENTIFIED BY '$PASS';
GRANT ALL PRIVILEGES ON \`$DB\`.* TO '$DB'@'localhost';
GRANT ALL PRIVILEGES ON \`$DB\`.* TO '$DB'@'127.0.0.1';
EOF
done
$SQL betontankstelle < "$ROOT/005_Valnezo/Database/local.sql"
$SQL betontankstelle_remote < "$ROOT/005_Valnezo/Database/remote.sql"

# Settings (Mono keeps the registry under ~/.mono/registry).
export LOCAL_DB="Server=127.0.0.1;Port=3306;Database=betontankstelle;User ID=betontankstelle;Password=$PASS;Character Set=utf8mb4;SslMode=None"
export REMOTE_DB="Server=127.0.0.1;Port=3306;Database=betontankstelle_remote;User ID=betontankstelle_remote;Password=$PASS;Character Set=utf8mb4;SslMode=None"
csharp -e 'var key = @"HKEY_CURRENT_USER\Software\Valnezo\Quasimix";
Microsoft.Win32.Registry.SetValue(key, "localDatabaseString", System.Environment.GetEnvironmentVariable("LOCAL_DB"));
Microsoft.Win32.Registry.SetValue(key, "remoteDatabaseString", System.Environment.GetEnvironmentVariable("REMOTE_DB"));' >/dev/null
