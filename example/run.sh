#!/usr/bin/env bash
# Starts the example site: builds the library into example/bin, then serves it with
# fastcgi-mono-server4 behind nginx on http://127.0.0.1:$PORT/ (default 8080) until SIGTERM or Ctrl-C.
set -euo pipefail
site=$(cd "$(dirname "$0")" && pwd)
root=$(dirname "$site")
PORT=${PORT:-8080}

dotnet build "$root/src" -o "$site/bin" -nologo -v q

run=$(mktemp -d)
chmod 755 "$run"
mkdir -p "$run/logs"
cat > "$run/nginx.conf" <<CONF
user $(id -un);
daemon off;
pid $run/nginx.pid;
error_log $run/logs/error.log;
events { }
http {
	include /etc/nginx/mime.types;
	access_log off;
	client_body_temp_path $run/body;
	proxy_temp_path $run/proxy;
	fastcgi_temp_path $run/fastcgi;
	uwsgi_temp_path $run/uwsgi;
	scgi_temp_path $run/scgi;
	server {
		listen 127.0.0.1:$PORT;
		root $site;
		index Default.aspx;
		location /c1webcommand_client/ {
			alias $root/src/c1webcommand_client/;
		}
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_param PATH_INFO "";
			fastcgi_index Default.aspx;
			fastcgi_pass unix:$run/fcgi.sock;
		}
	}
}
CONF

fastcgi-mono-server4 /applications=/:"$site" /socket=unix:"$run/fcgi.sock" &
mono_pid=$!
nginx -c "$run/nginx.conf" -p "$run" &
nginx_pid=$!

stop() {
	kill "$nginx_pid" "$mono_pid" 2>/dev/null || true
	wait "$nginx_pid" "$mono_pid" 2>/dev/null || true
	rm -rf "$run"
}
trap 'stop; exit 0' TERM INT
echo "Serving http://127.0.0.1:$PORT/"
wait -n "$nginx_pid" "$mono_pid" || true
stop
exit 1
