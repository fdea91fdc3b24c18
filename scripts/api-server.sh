#!/bin/bash
# Starts the stand-in for the vendor web API (stubs/ApiServer) on https://localhost:$API_PORT/
# (listening on 127.0.0.1) in the background, if it is not running yet: makes its certificate and
# has Mono trust it, builds it if needed, and points the setting Core.apiDomain at it.
# Mails go to run/mail/. The same program on port 443 is the update server that Valnezo.Updates
# asks at https://updates.vendor.example/v4/: that host name points at this machine (/etc/hosts), and
# a release of a channel is a folder run/updates/v4/[<channel>/]data/<version>/.
source "$(dirname "$0")/env.sh"
API_PORT="${API_PORT:-44301}"
DIR="$RUN_DIR/api-server"
EXE="$ROOT/stubs/ApiServer/bin/Debug/Valnezo.Stubs.ApiServer.exe"
mkdir -p "$DIR" "$RUN_DIR/mail" "$RUN_DIR/updates"
grep -q " updates.vendor.example$" /etc/hosts || echo "127.0.0.1 updates.vendor.example" >>/etc/hosts

# Certificate for localhost (Mono checks host names, not IP addresses), trusted in this user's
# Mono certificate store
if [ ! -e "$DIR/api.pfx" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=localhost" \
    -addext "subjectAltName=IP:127.0.0.1,DNS:localhost,DNS:updates.vendor.example" -addext "basicConstraints=critical,CA:TRUE" \
    -addext "extendedKeyUsage=serverAuth" -keyout "$DIR/api.key" -out "$DIR/api.crt" 2>/dev/null || exit 1
  openssl pkcs12 -export -in "$DIR/api.crt" -inkey "$DIR/api.key" -out "$DIR/api.pfx" -passout pass:api-server \
    -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 || exit 1
  # A localhost certificate left in the store by an earlier checkout would be found first
  for old in "$HOME"/.config/.mono/certs/Trust/*.cer "$HOME"/.config/.mono/new-certs/Trust/*.0; do
    { openssl x509 -inform der -noout -subject -in "$old" || openssl x509 -noout -subject -in "$old"; } 2>/dev/null |
      grep -q "CN *= *localhost$" && rm -f "$old"
  done
  cert-sync --quiet --user "$DIR/api.crt" >/dev/null || exit 1
fi

# Build when the program is missing or older than its sources
if [ ! -e "$EXE" ] || [ -n "$(find "$ROOT/stubs/ApiServer" -maxdepth 1 \( -name '*.cs' -o -name '*.csproj' \) -newer "$EXE")" ]; then
  dotnet build "$ROOT/stubs/ApiServer/Valnezo.Stubs.ApiServer.csproj" -nologo -v q >/dev/null || exit 1
fi

running() { [ -e "$2" ] && kill -0 "$(cat "$2")" 2>/dev/null && (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
# A server older than its program is stopped and started again
serve() { # port, pid file, extra arguments
  if [ -e "$2" ] && [ "$EXE" -nt "$2" ] && kill "$(cat "$2")" 2>/dev/null; then
    while kill -0 "$(cat "$2")" 2>/dev/null; do sleep 0.2; done
  fi
  if ! running "$1" "$2"; then
    nohup mono "$EXE" "$1" "$DIR/api.pfx" api-server "$ROOT/stubs/ApiServer/companies.ini" "$RUN_DIR/mail" "${@:3}" \
      >>"$DIR/server.log" 2>&1 &
    echo $! >"$2"
    for i in $(seq 1 30); do running "$1" "$2" && break; sleep 0.5; done
    running "$1" "$2" || { echo "API stand-in did not start, see run/api-server/server.log" >&2; exit 1; }
  fi
}
serve "$API_PORT" "$DIR/pid"
serve 443 "$DIR/updates.pid" "$RUN_DIR/updates"

csharp -e "Microsoft.Win32.Registry.SetValue(@\"HKEY_CURRENT_USER\\Software\\Valnezo\\Quasimix\", \"apiDomain\", \"localhost:$API_PORT\");" || exit 1
echo "API stand-in: https://localhost:$API_PORT/ (pid $(cat "$DIR/pid"), log run/api-server/server.log, mails run/mail/)"
