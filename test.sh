#!/usr/bin/env bash
# Builds everything (Release) and runs all tests with Mono under Xvfb.
# The last line it prints is "N passed, N failed"; it exits non-zero when anything fails.
set -uo pipefail
cd "$(dirname "$0")"
dotnet build PhoneTools.slnx -c Release -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }

export MONO_IOMAP=all
scratch="$(mktemp -d)"
trap 'rm -rf "$scratch"' EXIT
export XDG_DATA_HOME="$scratch/data" TMPDIR="$scratch"
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
out="$scratch/out.txt"
timeout 1800 xvfb-run -a mono "$runner" tests/PhoneTools.Tests/bin/Release/PhoneTools.Tests.dll -parallel none -noappdomain | tee "$out"
code=$?

summary="$(grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' "$out" | tail -1)"
if [ -z "$summary" ]; then
  echo "0 passed, 1 failed"
  exit 1
fi
read -r total errors failed skipped <<<"$(echo "$summary" | tr -dc '0-9 ' | tr -s ' ')"
failed=$((failed + errors))
echo "$((total - failed - skipped)) passed, $failed failed, $skipped skipped"
[ "$code" -eq 0 ] && [ "$failed" -eq 0 ]
