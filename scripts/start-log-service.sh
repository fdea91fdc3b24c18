#!/bin/bash
# Starts the log service (Valnezo.Service.Log.exe) as a console program: it hosts the log broker on
# 127.0.0.1 and stores the messages. Ctrl+C or the end of standard input stops it.
source "$(dirname "$0")/env.sh"
cd "$ROOT"
exe=002_ValnezoServiceLog/bin/Debug/Valnezo.Service.Log.exe
if [ ! -f "$exe" ] || [ -n "$(find 002_ValnezoServiceLog 011_ValnezoLogging stubs/Topshelf stubs/SqlServerCe -name '*.cs*' -newer "$exe" -not -path '*/obj/*')" ]; then
  dotnet build 002_ValnezoServiceLog/Valnezo.Service.Log.csproj -nologo -v q -clp:ErrorsOnly || exit 1
fi
# The store's folder (LogStorage.sdf under the application data folder), which the installer makes on Windows.
mkdir -p "${XDG_CONFIG_HOME:-$HOME/.config}/Valnezo GmbH/Quasimix"
exec mono "$exe" "$@"
