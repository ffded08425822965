#!/usr/bin/env bash
# Builds the tests and runs them under Mono and Xvfb with the xunit console runner, then prints
# a last line "N passed, N failed[, N skipped]" from the runner's summary. Run from anywhere.
set -euo pipefail
cd "$(dirname "$0")/.."
export DOTNET_NOLOGO=1 DOTNET_CLI_TELEMETRY_OPTOUT=1 MONO_IOMAP=all
RUNNER="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
TESTS=tests/MSGConverter.Tests/bin/Debug/net48/MSGConverter.Tests.dll

dotnet build tests/MSGConverter.Tests -nologo -v q
OUT=$(mktemp)
trap 'rm -f "$OUT"' EXIT
rc=0
xvfb-run -a mono "$RUNNER" "$TESTS" -noappdomain -parallel none 2>&1 | tee "$OUT" || rc=$?

# The runner's summary: "   MSGConverter.Tests  Total: 1, Errors: 0, Failed: 0, Skipped: 0, ..."
SUMMARY=$(grep -E 'Total: [0-9]+' "$OUT" | tail -n 1 || true)
if [ -z "$SUMMARY" ]; then
    echo "test.sh: the runner printed no summary" >&2
    exit 1
fi
num() { echo "$SUMMARY" | grep -oE "$1: [0-9]+" | grep -oE '[0-9]+' || echo 0; }
total=$(num Total); errors=$(num Errors); failed=$(num Failed); skipped=$(num Skipped); notrun=$(num "Not Run")
passed=$((total - failed - skipped - notrun))
failed=$((failed + errors))
if [ "$skipped" -gt 0 ]; then echo "$passed passed, $failed failed, $skipped skipped"; else echo "$passed passed, $failed failed"; fi
[ "$rc" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$total" -gt 0 ]
