#!/usr/bin/env bash
# Builds the program and its tests, starts the stand-in IMAP server, and runs every test under
# Mono inside a virtual display. Prints "N passed, N failed" and exits non-zero on a failure.
set -uo pipefail
cd "$(dirname "$0")/.."
packages="${NUGET_PACKAGES:-$HOME/.nuget/packages}"
dotnet build tests/WLMConverter.Tests -nologo -v q || exit 1
bash stubs/dovecot/start.sh >/dev/null || exit 1
run_tests() {
    home=$(mktemp -d)
    output=$(HOME="$home" MONO_IOMAP=all xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
        tests/WLMConverter.Tests/bin/Debug/net48/WLMConverter.Tests.dll -parallel none 2>&1)
    status=$?
    echo "$output" | grep -v "^SendMessage"
}
run_tests
# Mono's Windows Forms can crash natively when a job's thread shows a box while the window's
# thread draws. A run that printed no summary was such a crash, not a failed test: it runs once more.
if ! echo "$output" | grep -q "Total: "; then
    echo "The test run ended without a summary; running it once more."
    run_tests
fi
bash stubs/dovecot/stop.sh >/dev/null
summary=$(echo "$output" | grep -oE "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+" | tail -1)
if [ -z "$summary" ]; then
    echo "0 passed, 1 failed"
    exit 1
fi
read -r total errors failed skipped <<<"$(echo "$summary" | grep -oE "[0-9]+" | tr '\n' ' ')"
echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed"
[ "$status" -eq 0 ] && [ $((errors + failed)) -eq 0 ]
