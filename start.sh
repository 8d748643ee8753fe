#!/bin/bash
# Builds the site, creates its database from src/App_Data/schema.sql when the file is missing, and
# serves it with fastcgi-mono-server4 behind nginx at http://127.0.0.1:$PORT/manage/WeiXin/.
# PORT (8080) and FCGI_PORT (9000) set the loopback ports; SITE (src/) the folder that is served,
# which the tests point at a copy of src/ with a fresh database.
set -e
ROOT=$(cd "$(dirname "$0")" && pwd)
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
SITE=$(cd "${SITE:-$ROOT/src}" && pwd)
dotnet build "$ROOT/BackEnd.csproj" -nologo -v q
[ -f "$SITE/App_Data/backend.db" ] || sqlite3 "$SITE/App_Data/backend.db" < "$SITE/App_Data/schema.sql"
RUN=$(mktemp -d)
cat > "$RUN/nginx.conf" <<CONF
daemon off;
pid $RUN/nginx.pid;
error_log $RUN/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $RUN/body;
    server {
        listen 127.0.0.1:$PORT;
        location / {
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/manage/WeiXin:$SITE/ /socket=tcp:127.0.0.1:$FCGI_PORT &
trap 'kill $! 2>/dev/null' EXIT
echo "Serving http://127.0.0.1:$PORT/manage/WeiXin/Default.aspx"
nginx -c "$RUN/nginx.conf" -p "$RUN"
