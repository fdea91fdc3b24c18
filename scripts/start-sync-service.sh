#!/bin/bash
# Starts the sync service (Valnezo.Service.Sync.exe) as a console program: it reports its heartbeat every
# second into the log service. Ctrl+C or the end of standard input stops it.
source "$(dirname "$0")/env.sh"
cd "$ROOT"
exe=012_ValnezoServiceSync/bin/Debug/Valnezo.Service.Sync.exe
if [ ! -f "$exe" ] || [ -n "$(find 012_ValnezoServiceSync 011_ValnezoLogging stubs/Topshelf -name '*.cs*' -newer "$exe" -not -path '*/obj/*')" ]; then
  dotnet build 012_ValnezoServiceSync/Valnezo.Service.Sync.csproj -nologo -v q -clp:ErrorsOnly || exit 1
fi
exec mono "$exe" "$@"
