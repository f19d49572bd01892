#!/bin/bash
# Builds and starts the tray program under Mono, with the SQL Server and web service stand-ins from stubs/
# in the background (they stop with it). Run it on an X display, e.g. xvfb-run -a ./start.sh
cd "$(dirname "$0")"
for projecto in src/LicencasFENLARIA stubs/SqlServerStub stubs/wsLicencasStub; do
    dotnet build "$projecto" -v q --nologo || exit 1
done
mono stubs/SqlServerStub/bin/Debug/net48/SqlServerStub.exe 1433 "${TMPDIR:-/tmp}/SqlServerStub" &
sql=$!
mono stubs/wsLicencasStub/bin/Debug/net48/wsLicencasStub.exe 2141 &
ws=$!
trap 'kill $sql $ws 2>/dev/null' EXIT
MONO_IOMAP=all mono src/LicencasFENLARIA/bin/Debug/net48/LicencasFENLARIA.exe
