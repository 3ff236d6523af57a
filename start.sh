#!/usr/bin/env bash
# Starts the app on the stand-in device (stubs/Android), with the stub server (stubs/servidor) as its
# HTTP proxy. Options go to the device: --tablet --lang en --offline --installed pkg,pkg --data DIR.
# --sem-servidor leaves the server stopped (the app then takes its offline and error paths).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src/Metro.csproj -nologo -v q >&2
saida=$(ls -d "$PWD"/src/bin/Debug/net48/linux-*/ | head -1)
args=()
servidor=1
for a in "$@"; do
  if [ "$a" = "--sem-servidor" ]; then servidor=0; else args+=("$a"); fi
done
porta=9
if [ $servidor = 1 ]; then
  coproc SERVIDOR { exec python3 stubs/servidor/servidor.py 0 2>/dev/null; }
  read -r _ porta <&"${SERVIDOR[0]}"
  trap 'kill $SERVIDOR_PID 2>/dev/null' EXIT
fi
cd "$saida"
http_proxy=http://127.0.0.1:$porta mono Android.exe Metro.dll "${args[@]}"
