#!/usr/bin/env bash
# Builds the solution and runs the tests under Mono against a fresh test database (ELSALIX_TEST_DATABASE, default
# elsalix_test); ends with "N passed, N failed". Arguments go to nunit3-console (e.g. --where "class =~ Pages").
set -euo pipefail
cd "$(dirname "$0")"
scripts/deps.sh --browser
database=${ELSALIX_TEST_DATABASE:-elsalix_test}
scripts/db.sh "$database" --fresh
dotnet build ElsaLix.sln -nologo -v q -clp:ErrorsOnly
sed -i -E "s/Database=[^;]*;/Database=$database;/" tests/bin/Branonor.ElsaLix.Tests.dll.config
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
mkdir -p tests/bin/results /tmp/elsalix/testmail
set +e
MONO_IOMAP=all mono "$packages/nunit.consolerunner/3.16.3/tools/nunit3-console.exe" tests/bin/Branonor.ElsaLix.Tests.dll \
    --noheader --work=tests/bin/results "$@" > tests/bin/results/console.txt 2>&1
code=$?
set -e
awk '/Errors, Failures and Warnings|Test Run Summary/{p=1} p' tests/bin/results/console.txt | head -200
summary=$(grep -m1 -E '^\s*Test Count:' tests/bin/results/console.txt || true)
if [ -z "$summary" ]; then
    cat tests/bin/results/console.txt
    echo "0 passed, 1 failed"
    exit 1
fi
passed=$(echo "$summary" | sed -E 's/.*Passed: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
echo "$passed passed, $failed failed"
[ "$code" -eq 0 ] && [ "$failed" -eq 0 ]
