#!/usr/bin/env bash
# Installs and starts what the project needs (run as root; safe to run again): Mono, mono-service
# and PostgreSQL from Debian's packages, the database `core` with its role, and the schema.
set -e
cd "$(dirname "$0")"
missing=""
for p in mono-devel mono-4.0-service postgresql; do
    dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
fi
# A lock file left from an earlier run stops the server when its PID now names another process.
pg_lsclusters -h | grep -q online || rm -f /var/run/postgresql/.s.PGSQL.*.lock
service postgresql start
sql() { su postgres -c "psql -v ON_ERROR_STOP=1 -tAc \"$1\""; }
[ "$(sql "SELECT 1 FROM pg_roles WHERE rolname = 'core'")" = 1 ] || sql "CREATE ROLE core LOGIN PASSWORD 'core'"
[ "$(sql "SELECT 1 FROM pg_database WHERE datname = 'core'")" = 1 ] || sql "CREATE DATABASE core OWNER core"
PGPASSWORD=core psql -v ON_ERROR_STOP=1 -q -h localhost -U core -d core -f CoreLib/schema.sql
