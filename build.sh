#!/bin/bash
# Installs what the build and tests need (idempotent), starts the Firebird server,
# builds the solution and, with "test", runs the tests.  Usage: bash build.sh [test]
set -e
cd "$(dirname "$0")"
need=""
for p in mono-devel xvfb firebird3.0-server; do dpkg -s $p >/dev/null 2>&1 || need="$need $p"; done
if [ -n "$need" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
# The server account gets the password the product's settings hold (set locally while the server is stopped).
/etc/init.d/firebird3.0 start >/dev/null 2>&1 || true
if echo "quit;" | isql-fb -q -user SYSDBA -password masterkey 127.0.0.1:/probe.fdb 2>&1 | grep -q 28000; then
  /etc/init.d/firebird3.0 stop >/dev/null 2>&1 || true
  echo "alter user SYSDBA password 'masterkey';" | isql-fb -q -user SYSDBA /var/lib/firebird/3.0/system/security3.fdb >/dev/null
  /etc/init.d/firebird3.0 start >/dev/null
fi
# The printer stand-in: a CUPS queue whose jobs land as files (stubs/Printer).
sh stubs/Printer/setup.sh
# NeiPrinter's Online.dll stand-in (a small C library, stubs/CashRegisters).
sh stubs/CashRegisters/build-online.sh
export MONO_IOMAP=all
dotnet build MarketLine.sln -nologo -v q
if [ "$1" = "test" ]; then
  # The self-service screen's tests run in a process of their own: both sales screens keep static state.
  xvfb-run -a dotnet test tests/Tests.csproj --no-build -nologo --filter "FullyQualifiedName!~SelfService"
  xvfb-run -a dotnet test tests/Tests.csproj --no-build -nologo --filter "FullyQualifiedName~SelfService"
fi
