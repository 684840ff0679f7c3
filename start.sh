#!/bin/bash
# Serves the site in web root $1 at http://127.0.0.1:$2/: fastcgi-mono-server4 on port $2+1 behind nginx,
# their config, pid, logs and temp files in the scratch folder $3. Stopping this script stops both.
set -e
root=$(cd "$1" && pwd)
port=$2
mkdir -p "$3"
dir=$(cd "$3" && pwd)
sed -e "s|@ROOT@|$root|; s|@PORT@|$port|; s|@FASTCGI@|$((port + 1))|; s|@DIR@|$dir|" "$(dirname "$0")/nginx.conf" > "$dir/nginx.conf"
fastcgi-mono-server4 /applications=/:"$root" /socket=tcp:127.0.0.1:$((port + 1)) /logfile="$dir/mono.log" &
mono=$!
nginx -c "$dir/nginx.conf" -g "daemon off;" &
web=$!
trap 'kill $mono $web 2>/dev/null' EXIT INT TERM
wait -n
