#!/bin/bash
# Starts the cash register (BRANELOR.Kasse.exe) on this machine, to its login screen:
# the two databases (scripts/db.sh) with what a first start needs (005_Valnezo/Database/seed.sql:
# terminal 1 of company 1, user 1001 with PIN 1234), the vendor API stand-in (scripts/api-server.sh,
# which points Core.apiDomain at it), and the settings that keep the start on this machine:
# this terminal, German, no Acrobat installer, no update check at the start (the periodical check
# for a newer release stays on), and the card terminal (the stand-in libcardterm32.so beside the
# programs) with its print, log and message files under run/, and the printers, as the station's
# installer sets them (the first start then has no old print settings to migrate): the delivery note
# after every payment, which can also be mailed, and the pick-up slips as A4 PDFs (format 0) on the
# CUPS queues A4-Drucker and Abholdrucker of stubs/Printers, receipts on Bondrucker; customers go to
# the company's database with each table sync.
# Then the Kasse on $DISPLAY (Xvfb).
source "$(dirname "$0")/env.sh"
cd "$ROOT"
bash scripts/db.sh || exit 1
mysql --default-character-set=utf8mb4 < 005_Valnezo/Database/seed.sql || exit 1
bash scripts/api-server.sh >/dev/null || exit 1

bin=009_BRANELORKasse/bin/Debug
if [ ! -f "$bin/BRANELOR.Kasse.exe" ] || [ -n "$(find 009_BRANELORKasse 006_KasseAdministration 005_Valnezo 010_Valnezo 001_ZVT stubs \( -name '*.cs' -o -name '*.resx' -o -name '*.csproj' \) -newer "$bin/BRANELOR.Kasse.exe" -not -path '*/obj/*')" ]; then
  dotnet build 009_BRANELORKasse/BRANELOR.Kasse.csproj -nologo -v q -clp:ErrorsOnly || exit 1
fi

mkdir -p run
# Settings through the program's own settings class (registry under ~/.mono/registry).
csharp -r:"$ROOT/$bin/Valnezo.Configuration.dll" -e '
Valnezo.Configuration.Terminal.companyId = 1;
Valnezo.Configuration.Terminal.terminalId = 1;
Valnezo.Configuration.Core.culture = "de-DE";
Valnezo.Configuration.Core.acrobatInstalled = true;
Valnezo.Configuration.Core.updateCheck = false;
Valnezo.Configuration.Core.periodicalUpdateCheck = true;
Valnezo.Configuration.Zvt.Aktiv = true;
Valnezo.Configuration.Zvt.EndOfDay = true;
Valnezo.Configuration.Zvt.PlanEndOfDay = true;
Valnezo.Configuration.Zvt.StartDelay = 2;
Valnezo.Configuration.Zvt.PrintFile = "'"$ROOT/run/cardterm.prn"'";
Valnezo.Configuration.Zvt.LogFile = "'"$ROOT/run/cardterm.log"'";
Valnezo.Configuration.Zvt.MessageFile = "'"$ROOT/run/cardterm-messages.log"'";
Valnezo.Configuration.Print.Lieferscheine.Enabled = 1;
Valnezo.Configuration.Print.Lieferscheine.EnableEmail = true;
Valnezo.Configuration.Print.Lieferscheine.Format = 0;
Valnezo.Configuration.Print.Lieferscheine.Printer = "A4-Drucker";
Valnezo.Configuration.Print.Abholbelege.Format = 0;
Valnezo.Configuration.Print.Abholbelege.Printer = "Abholdrucker";
Valnezo.Configuration.Print.bonPrinter = "Bondrucker";
Valnezo.Configuration.Print.Migrated = true;
Valnezo.Configuration.Sync.syncUsers = true;' >/dev/null || exit 1

cd "$bin"
# A German register: numbers, dates and the currency as on the station's German system.
export LANG=de_DE.UTF-8
unset LC_ALL
exec mono BRANELOR.Kasse.exe "$@"
