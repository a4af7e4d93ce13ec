#!/usr/bin/env bash
# Stand-in for the Oracle server: MariaDB in its Oracle mode (sql_mode=ORACLE), with table names
# folded to lower case, on 127.0.0.1 port 3307 and a socket of its own. Installs mariadb-server
# where it is missing, starts it (or finds it running), then makes the database "workflow" anew
# from src/Database/schema.sql and example/demo.sql.
set -euo pipefail
export PATH="$PATH:/usr/sbin:/sbin"
top=$(cd "$(dirname "$0")/.." && pwd)
data=${WORKFLOW_DB_DIR:-/tmp/workflow-mariadb}
sock=$data/mariadbd.sock
if ! command -v mariadbd >/dev/null; then
  apt-get update -q >/dev/null
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q mariadb-server >/dev/null
fi
client() { mariadb --protocol=socket --socket="$sock" -uroot "$@"; }
if ! client -e 'SELECT 1' >/dev/null 2>&1; then
  if [ ! -d "$data/mysql" ]; then
    mkdir -p "$data"
    mariadb-install-db --user=root --datadir="$data" --lower-case-table-names=1 \
      --auth-root-authentication-method=normal >"$data/install.log" 2>&1
  fi
  nohup mariadbd --user=root --datadir="$data" --socket="$sock" --port=3307 --bind-address=127.0.0.1 \
    --sql-mode=ORACLE --lower-case-table-names=1 --pid-file="$data/mariadbd.pid" >"$data/mariadbd.log" 2>&1 &
  for _ in $(seq 60); do client -e 'SELECT 1' >/dev/null 2>&1 && break; sleep 1; done
fi
client -e 'DROP DATABASE IF EXISTS workflow; CREATE DATABASE workflow'
client workflow <"$top/src/Database/schema.sql"
client workflow <"$top/example/demo.sql"
