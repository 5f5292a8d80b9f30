#!/usr/bin/env bash
# Builds the whole solution and runs every test under Mono and Xvfb; ends with "N passed, N failed".
set -e
cd "$(dirname "$0")/.."
bash scripts/install.sh
bash scripts/db.sh --reset
dotnet build Elvetia.sln -nologo -v q
bash scripts/sistemats.sh
mkdir -p .work
export MONO_IOMAP=all
export MONO_REGISTRY_PATH="$PWD/.work/registry"
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: *//')
# The runner runs from bin/Tests, so the program's files (Storico730, ...) land beside the tests.
find "$packages"/xunit.runner.console/2.9.3/tools/net48 -maxdepth 1 -type f -exec cp -u {} bin/Tests/ \;
runner=bin/Tests/xunit.console.exe
rm -f .work/results.xml
set +e
xvfb-run -a -s "-screen 0 1280x1024x24" mono "$runner" bin/Tests/Tests.dll -noshadow -xml .work/results.xml "$@" 2>&1 | tee .work/test.log
status=${PIPESTATUS[0]}
set -e
total=$(grep -o 'total="[0-9]*"' .work/results.xml | head -1 | grep -o '[0-9]*' || echo 0)
failed=$(grep -o 'failed="[0-9]*"' .work/results.xml | head -1 | grep -o '[0-9]*' || echo 0)
skipped=$(grep -o 'skipped="[0-9]*"' .work/results.xml | head -1 | grep -o '[0-9]*' || echo 0)
errors=$(grep -o 'errors="[0-9]*"' .work/results.xml | head -1 | grep -o '[0-9]*' || echo 0)
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
[ "$status" -eq 0 ] && [ "$total" -gt 0 ] && [ "$((failed + errors))" -eq 0 ]
