#!/bin/bash
# Starts the company-switch tool (Wechselmanager.exe) against this machine's databases and the
# vendor API stand-in (which lists the companies and always refuses the company login).
source "$(dirname "$0")/env.sh"
cd "$ROOT"
bash scripts/db.sh || exit 1
bash scripts/api-server.sh || exit 1
exe=004_Wechselmanager/bin/Debug/Wechselmanager.exe
if [ ! -f "$exe" ] || [ -n "$(find 004_Wechselmanager 005_Valnezo 010_Valnezo -name '*.cs*' -newer "$exe" -not -path '*/obj/*')" ]; then
  dotnet build 004_Wechselmanager/Wechselmanager.csproj -nologo -v q -clp:ErrorsOnly || exit 1
fi
exec mono "$exe" "$@"
