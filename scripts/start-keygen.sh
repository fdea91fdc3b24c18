#!/bin/bash
# Starts the recipe QR-ticket tool (Valnezo.Keygen.exe). Its settings are kept in the registry
# under Software\Valnezo\Quasimix\Keygen; the key file is imported on the tab "Rezeptur" ("Schlüssel importieren").
source "$(dirname "$0")/env.sh"
cd "$ROOT"
exe=003_ValnezoKeygen/bin/Debug/Valnezo.Keygen.exe
if [ ! -f "$exe" ] || [ -n "$(find 003_ValnezoKeygen 005_Valnezo 010_Valnezo -name '*.cs*' -newer "$exe" -not -path '*/obj/*')" ]; then
  dotnet build 003_ValnezoKeygen/Valnezo.Keygen.csproj -nologo -v q -clp:ErrorsOnly || exit 1
fi
exec mono "$exe" "$@"
