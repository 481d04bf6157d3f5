#!/bin/bash
# CAP library module: install, database, build, site and tests on this machine.
#   scripts/cap.sh test    install what is missing, build, fresh test database, start the site, run the tests
#   scripts/cap.sh start   install what is missing, build, database "cap" with sample data, site at http://127.0.0.1:8080/
#   scripts/cap.sh stop    stop the site
# Settings (environment): PORT (8080 for start, 8090 for test), CAP_DB (cap, or cap_test for test).
set -euo pipefail
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
# The college keeps Indian time, as the pages' General.ConvertUTCTimeToIndianTime does: the site, the tests and the
# database's current_date agree on the day.
export TZ=Asia/Kolkata
CMD="${1:-start}"

install_missing() {
    local need=""
    command -v fastcgi-mono-server4 >/dev/null || need="$need mono-fastcgi-server4"
    command -v nginx >/dev/null || need="$need nginx-light"
    [ -x /usr/lib/postgresql/15/bin/postgres ] || need="$need postgresql"
    if [ -n "$need" ]; then
        apt-get update -q
        DEBIAN_FRONTEND=noninteractive apt-get install -y -q --no-install-recommends $need
    fi
}

start_postgres() {
    pg_ctlcluster 15 main start >/dev/null 2>&1 || true
    for i in $(seq 1 30); do pg_isready -q -h 127.0.0.1 && break; sleep 1; done
    su postgres -c "psql -qtAc \"select 1 from pg_roles where rolname='cap'\"" | grep -q 1 \
        || su postgres -c "psql -qc \"create role cap login password 'cap'\""
}

# fresh_db NAME [with-sample]
fresh_db() {
    su postgres -c "psql -qc 'drop database if exists $1'"
    su postgres -c "psql -qc 'create database $1 owner cap'"
    su postgres -c "psql -qc \"alter database $1 set timezone to 'Asia/Kolkata'\""
    PGPASSWORD=cap psql -q -h 127.0.0.1 -U cap -d "$1" -v ON_ERROR_STOP=1 -f "$ROOT/db/schema.sql"
    if [ "${2:-}" = "with-sample" ]; then
        PGPASSWORD=cap psql -q -h 127.0.0.1 -U cap -d "$1" -v ON_ERROR_STOP=1 -f "$ROOT/db/sample.sql"
    fi
}

build() {
    (cd "$ROOT" && dotnet build -nologo -v q -clp:ErrorsOnly)
    mkdir -p "$ROOT/src/TempPhotos"
}

stop_site() {
    local run="/tmp/cap-site-$PORT"
    [ -f "$run/nginx.pid" ] && kill "$(cat "$run/nginx.pid")" 2>/dev/null || true
    [ -f "$run/mono.pid" ] && kill "$(cat "$run/mono.pid")" 2>/dev/null || true
    rm -f "$run/nginx.pid" "$run/mono.pid"
}

start_site() {
    local run="/tmp/cap-site-$PORT" fcgi=$((PORT + 1000))
    stop_site
    mkdir -p "$run"
    cat > "$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/nginx-error.log;
daemon on;
events { worker_connections 64; }
http {
    include /etc/nginx/mime.types;
    access_log off;
    client_body_temp_path $run;
    fastcgi_temp_path $run;
    proxy_temp_path $run;
    client_max_body_size 20m;
    server {
        listen 127.0.0.1:$PORT;
        root $ROOT/src;
        index Default.aspx;
        location / {
            fastcgi_pass 127.0.0.1:$fcgi;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_read_timeout 300;
        }
    }
}
CONF
    CAP_DB="$CAP_DB" nohup fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:$fcgi \
        > "$run/mono.log" 2>&1 &
    echo $! > "$run/mono.pid"
    nginx -c "$run/nginx.conf" -p "$run"
    for i in $(seq 1 120); do
        [ "$(curl -s -o /dev/null -w "%{http_code}" "http://127.0.0.1:$PORT/Login.aspx")" = 200 ] && break
        sleep 1
    done
}

case "$CMD" in
test)
    PORT="${PORT:-8090}"; CAP_DB="${CAP_DB:-cap_test}"
    install_missing; start_postgres; build; fresh_db "$CAP_DB" with-sample
    PGPASSWORD=cap psql -q -h 127.0.0.1 -U cap -d "$CAP_DB" -v ON_ERROR_STOP=1 -c \
        "insert into users (user_id, user_name, password, level_id, department_id) values (1, 'tester', crypt('tester', gen_salt('bf')), 2, 1)"
    start_site
    set +e
    CAP_URL="http://127.0.0.1:$PORT/" CAP_DB="$CAP_DB" dotnet test "$ROOT/tests/CAP.Tests.csproj" -nologo "${@:2}" \
        > "/tmp/cap-site-$PORT/test.log" 2>&1
    rc=$?
    cat "/tmp/cap-site-$PORT/test.log"
    sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\).*/\2 passed, \1 failed/p' "/tmp/cap-site-$PORT/test.log"
    stop_site
    exit $rc
    ;;
start)
    PORT="${PORT:-8080}"; CAP_DB="${CAP_DB:-cap}"
    install_missing; start_postgres; build
    if ! su postgres -c "psql -qtAc \"select 1 from pg_database where datname='$CAP_DB'\"" | grep -q 1; then
        fresh_db "$CAP_DB" with-sample
        password="$(head -c 6 /dev/urandom | od -An -tx1 | tr -d ' \n')"
        PGPASSWORD=cap psql -q -h 127.0.0.1 -U cap -d "$CAP_DB" -v ON_ERROR_STOP=1 -c \
            "insert into users (user_id, user_name, password, level_id, department_id) values (1, 'librarian', crypt('$password', gen_salt('bf')), 2, 1)"
        echo "First user: librarian / password: $password"
    else
        # Passwords are kept as bcrypt hashes; any still in plain text are hashed here.
        PGPASSWORD=cap psql -q -h 127.0.0.1 -U cap -d "$CAP_DB" -v ON_ERROR_STOP=1 -c "create extension if not exists pgcrypto; \
            update users set password = crypt(password, gen_salt('bf')) where password not like '\$2_\$%'"
        PGPASSWORD=cap psql -qtA -h 127.0.0.1 -U cap -d "$CAP_DB" -c \
            "select 'First user: ' || user_name || ' (password as printed when the database was made)' from users order by user_id limit 1"
    fi
    start_site
    echo "CAP library is at http://127.0.0.1:$PORT/"
    ;;
stop)
    PORT="${PORT:-8080}"; stop_site
    ;;
*)
    echo "usage: $0 test|start|stop" >&2; exit 2
    ;;
esac
