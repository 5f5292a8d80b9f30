#!/usr/bin/env bash
# Starts the program as its users run it: the host database stand-in, a display (Xvfb when none is set),
# then InvioSpeseSanitarie.exe under Mono with MONO_IOMAP=all. Arguments go to the program
# (InvioSpeseSanitarie.exe [username password]).
set -e
cd "$(dirname "$0")/.."
bash scripts/db.sh
dotnet build Elvetia.sln -nologo -v q >/dev/null
bash scripts/sistemats.sh
export MONO_IOMAP=all
if [ -z "$DISPLAY" ]; then
    exec xvfb-run -a -s "-screen 0 1280x1024x24" mono bin/InvioSpeseSanitarie/InvioSpeseSanitarie.exe "$@"
fi
exec mono bin/InvioSpeseSanitarie/InvioSpeseSanitarie.exe "$@"
