#!/usr/bin/env bash
# ./run.sh       installs what is missing, builds, makes the database and starts EDeal
#                on http://127.0.0.1:$PORT/ (8080 unless PORT is set)
# ./run.sh test  the same on a new, empty database, then runs the tests and stops the site
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
SITE=$PWD/src/Project_Ead_EDEAL/Project_Ead_EDEAL
RUN=/tmp/edeal-$PORT
PACKAGES="mono-devel mono-fastcgi-server4 nginx-light libmono-microsoft-web-infrastructure1.0-cil"
dpkg -s $PACKAGES >/dev/null 2>&1 || { apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $PACKAGES; }
dotnet build "$SITE" -nologo -v q

# PostgreSQL 15: the user and database of Web.config's connection string, the schema in a new database
pg_ctlcluster 15 main status >/dev/null || pg_ctlcluster 15 main start
pg() { runuser -u postgres -- psql -qtAX -c "$1"; }
db() { PGPASSWORD=edeal psql -q -h 127.0.0.1 -U edeal -d edeal -v ON_ERROR_STOP=1 "$@"; }
[ "$1" = test ] && pg "DROP DATABASE IF EXISTS edeal WITH (FORCE)"
[ -n "$(pg "SELECT 1 FROM pg_roles WHERE rolname = 'edeal'")" ] || pg "CREATE ROLE edeal LOGIN PASSWORD 'edeal'"
if [ -z "$(pg "SELECT 1 FROM pg_database WHERE datname = 'edeal'")" ]; then
    pg "CREATE DATABASE edeal OWNER edeal"
    db -f "$SITE/App_Data/schema.sql"
fi

# fastcgi-mono-server4 behind nginx
stop() {
    [ -f $RUN/nginx.pid ] && nginx -c $RUN/nginx.conf -s stop || true
    pkill -f "fastcgi-mono-server4.exe .*$RUN/mono.sock" || true
}
stop
mkdir -p $RUN
sed "s|@PORT@|$PORT|; s|@SITE@|$SITE|; s|@RUN@|$RUN|g" nginx.conf > $RUN/nginx.conf
rm -f $RUN/mono.sock
nohup fastcgi-mono-server4 /applications=/:"$SITE" /socket=unix:$RUN/mono.sock > $RUN/mono.log 2>&1 &
nginx -c $RUN/nginx.conf
curl -sf --retry 120 --retry-delay 1 --retry-all-errors -o /dev/null http://127.0.0.1:$PORT/ || { echo "EDeal did not start: see $RUN/mono.log"; exit 1; }
echo "EDeal is at http://127.0.0.1:$PORT/"

if [ "$1" = test ]; then
    db -c "INSERT INTO \"Admins\" (\"Name\", \"Email\", \"Password\") VALUES ('Admin', 'admin@edeal.example', 'admin')"
    trap stop EXIT
    PORT=$PORT dotnet test tests -nologo
fi
