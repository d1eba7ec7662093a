#!/usr/bin/env bash
# The Test Category site on 127.0.0.1: MariaDB, the site built with dotnet, fastcgi-mono-server4 and nginx.
#   ./run.sh start   start it all and print the page's address
#   ./run.sh stop    stop what start started
#   ./run.sh test    stop, start, run the tests (they empty the tables), stop
set -euo pipefail
cd "$(dirname "$0")"
root=$PWD
data=$root/.data
sock=$data/mysql.sock

start() {
    mkdir -p "$data"
    if [ ! -d "$data/mysql" ]; then
        mariadb-install-db --no-defaults --auth-root-authentication-method=normal --datadir="$data/mysql" > "$data/install.log"
    fi
    mariadbd --no-defaults --user=root --datadir="$data/mysql" --bind-address=127.0.0.1 --port=3307 --socket="$sock" \
        --pid-file="$data/mariadb.pid" --log-error="$data/mariadb.log" &
    for _ in $(seq 60); do mariadb-admin --no-defaults -S "$sock" -uroot ping > /dev/null 2>&1 && break; sleep 1; done
    mariadb --no-defaults -S "$sock" -uroot -e "CREATE DATABASE IF NOT EXISTS testcategory;
        CREATE USER IF NOT EXISTS 'testcategory'@'127.0.0.1' IDENTIFIED BY 'testcategory';
        GRANT ALL ON testcategory.* TO 'testcategory'@'127.0.0.1';"
    mariadb --no-defaults -S "$sock" -uroot testcategory < src/App_Data/schema.sql
    dotnet build src/TestCategory.Web.csproj -nologo -v q
    fastcgi-mono-server4 /applications=/:"$root/src" /socket=tcp:127.0.0.1:9090 > "$data/fastcgi.log" 2>&1 &
    echo $! > "$data/fastcgi.pid"
    nginx -p "$root/" -c nginx.conf
    for _ in $(seq 120); do curl -s -o /dev/null http://127.0.0.1:8080/frmLogin.aspx && break; sleep 1; done
    echo "The Test Category page: http://127.0.0.1:8080/MasterForms/frmTestCategory.aspx"
}

stop() {
    for name in nginx fastcgi mariadb; do
        [ -f "$data/$name.pid" ] || continue
        pid=$(cat "$data/$name.pid")
        kill "$pid" 2> /dev/null || true
        while kill -0 "$pid" 2> /dev/null; do sleep 0.2; done
        rm -f "$data/$name.pid"
    done
}

# A time zone where it is afternoon now, for the site and the tests, so that a 12-hour audit time shows.
afternoon() {
    local offset=$(( (15 - 10#$(date -u +%H) + 24) % 24 ))
    if [ $offset -gt 14 ]; then export TZ=Etc/GMT+$(( 24 - offset )); else export TZ=Etc/GMT-$offset; fi
}

case "${1:-}" in
    start) start ;;
    stop) stop ;;
    test) stop; trap stop EXIT; afternoon; start; dotnet test tests/TestCategory.Tests.csproj ;;
    *) echo "usage: $0 start|stop|test" >&2; exit 2 ;;
esac
