#!/usr/bin/env bash
# Builds every part and runs the tests under Mono (MariaDB and an X display must be running: see README.md).
set -eo pipefail
cd "$(dirname "$0")"
dotnet build Product.slnx -nologo -v q
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
log=$(mktemp)
status=0
mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" bin/Tests/Tests.dll -noshadow | tee "$log" || status=$?
total=$(grep -o 'Total: [0-9]*' "$log" | tail -1 | grep -o '[0-9]*')
failed=$(grep -o 'Failed: [0-9]*' "$log" | tail -1 | grep -o '[0-9]*')
errors=$(grep -o 'Errors: [0-9]*' "$log" | tail -1 | grep -o '[0-9]*')
echo "$(( ${total:-0} - ${failed:-0} )) passed, $(( ${failed:-0} + ${errors:-0} )) failed"
rm -f "$log"
exit $status
