#!/usr/bin/env bash
# Builds the site and serves it on http://127.0.0.1:${PORT:-8080}/ (fastcgi-mono-server4 behind nginx),
# with the SMS gateway stand-in beside it. Stays in the foreground; Ctrl+C ends all it started.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
site=$root/src
port=${PORT:-8080}
run=$(mktemp -d)
pids=()
trap 'kill "${pids[@]}" 2>/dev/null; rm -rf "$run"' EXIT
trap 'exit 130' INT TERM

dotnet build "$site/Main.csproj" -nologo -v quiet
[ -f "$site/App_Data/PelraRelMain.db" ] || sqlite3 "$site/App_Data/PelraRelMain.db" < "$site/App_Data/PelraRelMain.sql"

sms_port=$(sed -n 's#.*"SmsGatewayUrl" value="http://127.0.0.1:\([0-9]*\)/.*#\1#p' "$site/Web.config")
python3 "$root/stubs/SmsGateway/sms_gateway.py" "$sms_port" "$root/stubs/SmsGateway/messages.txt" &
pids+=($!)
fastcgi-mono-server4 /applications=/:"$site"/ /socket=tcp:127.0.0.1:$((port + 1)) &
pids+=($!)

mkdir -p "$run/tmp"
cat > "$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/tmp; fastcgi_temp_path $run/tmp; proxy_temp_path $run/tmp;
    uwsgi_temp_path $run/tmp; scgi_temp_path $run/tmp;
    server {
        listen 127.0.0.1:$port;
        root $site;
        location = / { rewrite ^ /Default.aspx last; }
        # As IIS does, the site's data and assemblies are not served.
        location ~* ^/(app_data|bin|obj)/ { return 404; }
        location / {
            fastcgi_pass 127.0.0.1:$((port + 1));
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
nginx -p "$run" -c "$run/nginx.conf" -g 'daemon off;' &
pids+=($!)
echo "Serving http://127.0.0.1:$port/"
wait
