#!/usr/bin/env bash
# PostgreSQL 15 standing in for SQL Server (README, "Databases"): its own data folder, on 127.0.0.1:5432.
#   bash scripts/db.sh start   install if missing, start, create and load the databases that are missing
#   bash scripts/db.sh reset   start, then drop and recreate both databases from the schema files
#   bash scripts/db.sh stop    stop the server
# Databases (owner and login belroren, password belroren):
#   belroren     web + crawler environment: stubs/SqlServer/sql/*.sql, then */sql/web/*.sql and stubs/*/sql/web/*.sql
#   belroren_cw  accounting:                stubs/SqlServer/sql/*.sql, then */sql/accounting/*.sql and stubs/*/sql/accounting/*.sql
# Files load in path order. Run as root the server runs as the postgres user.
set -e
cd "$(dirname "$0")/.."
PGDATA=${BELROREN_PGDATA:-/var/lib/belroren-pg}
BIN=/usr/lib/postgresql/15/bin
export PGHOST=127.0.0.1 PGPORT=5432

as_pg() { if [ "$(id -u)" = 0 ]; then (cd / && runuser -u postgres -- "$@"); else "$@"; fi; }
su_sql() { as_pg "$BIN/psql" -X -q -v ON_ERROR_STOP=1 -U postgres -d postgres "$@"; }

install_pg() {
  [ -x "$BIN/postgres" ] && return
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q postgresql-15
}

start_pg() {
  install_pg
  # Debian's own cluster (started by the package) would hold port 5432; this script runs its own server.
  if pg_lsclusters -h 2>/dev/null | grep -q '^15 main 5432 online'; then pg_ctlcluster 15 main stop; fi
  if [ ! -f "$PGDATA/PG_VERSION" ]; then
    mkdir -p "$PGDATA"
    [ "$(id -u)" = 0 ] && chown postgres:postgres "$PGDATA" && chmod 700 "$PGDATA"
    as_pg "$BIN/initdb" -D "$PGDATA" -U postgres -E UTF8 --locale=C -A trust >/dev/null
    cat >"$PGDATA/pg_hba.conf" <<'EOF'
local all postgres trust
host  all postgres 127.0.0.1/32 trust
host  all all      127.0.0.1/32 md5
EOF
  fi
  if ! as_pg "$BIN/pg_ctl" -D "$PGDATA" status >/dev/null 2>&1; then
    as_pg "$BIN/pg_ctl" -D "$PGDATA" -w -l "$PGDATA/server.log" \
      -o "-c listen_addresses=127.0.0.1 -p 5432 -k /tmp" start >/dev/null
  fi
  su_sql -c "DO \$\$BEGIN IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname='belroren') THEN
             CREATE ROLE belroren LOGIN PASSWORD 'belroren'; END IF; END\$\$;"
}

schema_files() { # $1 = web | accounting
  ls stubs/SqlServer/sql/*.sql 2>/dev/null | LC_ALL=C sort
  ls */sql/"$1"/*.sql stubs/*/sql/"$1"/*.sql 2>/dev/null | LC_ALL=C sort
}

create_db() { # $1 = database, $2 = web | accounting
  su_sql -c "CREATE DATABASE $1 OWNER belroren ENCODING 'UTF8' TEMPLATE template0"
  for f in $(schema_files "$2"); do
    PGPASSWORD=belroren "$BIN/psql" -X -q -v ON_ERROR_STOP=1 -U belroren -d "$1" -f "$f" >/dev/null ||
      { su_sql -c "DROP DATABASE $1"; echo "db.sh: $f failed to load into $1" >&2; exit 1; }
  done
}

ensure_db() { # $1 = database, $2 = web | accounting, $3 = drop first
  [ -n "$3" ] && su_sql -c "DROP DATABASE IF EXISTS $1 WITH (FORCE)"
  if [ -z "$(su_sql -tA -c "SELECT 1 FROM pg_database WHERE datname='$1'")" ]; then
    create_db "$1" "$2"
  fi
}

case "$1" in
  start) start_pg; ensure_db belroren web; ensure_db belroren_cw accounting ;;
  reset) start_pg; ensure_db belroren web 1; ensure_db belroren_cw accounting 1 ;;
  stop)  if as_pg "$BIN/pg_ctl" -D "$PGDATA" status >/dev/null 2>&1; then
           as_pg "$BIN/pg_ctl" -D "$PGDATA" -w stop -m fast >/dev/null; fi ;;
  *) echo "usage: bash scripts/db.sh start|reset|stop" >&2; exit 2 ;;
esac
