#!/usr/bin/env bash
# Builds the program and its tests, runs them under Mono and Xvfb, and ends with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/Tests.csproj -nologo -v q || exit 1
out=tests/bin/Debug/net48
log=$(mktemp)
# Mono's libgdiplus now and then crashes (in pango, or freeing at exit), and Mono then hangs in its
# crash report: the run is killed there, or at its time limit, and a run that crashed is run again.
for try in 1 2 3; do
    xvfb-run -a -s "-screen 0 1280x1024x24" timeout -k 30 600 env MONO_IOMAP=all \
        mono $out/xunit.console.exe $out/Tests.dll -parallel none -noshadow 2>&1 | tee "$log" |
        while IFS= read -r line; do
            echo "$line"
            [[ $line == *"Native Crash Reporting"* ]] && pkill -KILL -f "^mono $out/xunit.console.exe"
        done
    rc=${PIPESTATUS[0]}
    grep -q "Native Crash Reporting" "$log" || break
done
read -r total errors failed skipped < <(sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$log" | tail -1)
total=${total:-0}; errors=${errors:-0}; failed=${failed:-0}; skipped=${skipped:-0}
failed=$((failed + errors))
echo "$((total - failed - skipped)) passed, $failed failed"
[ "$rc" -eq 0 ] && [ "$total" -gt 0 ] && [ "$failed" -eq 0 ]
