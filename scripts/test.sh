#!/bin/bash
# The one command: install, start MariaDB and Xvfb, load the schema, build everything, run the tests.
set -e
source "$(dirname "$0")/env.sh"
cd "$ROOT"
[ -x scripts/db.sh ] && bash scripts/db.sh
dotnet build Valnezo.sln -nologo -v q
bash scripts/api-server.sh
dotnet test tests/Valnezo.Tests.csproj -nologo --no-build
