#!/usr/bin/env bash
# Builds the solution and runs every test under Mono, with the local servers the tests use (127.0.0.1 only).
set -e
cd "$(dirname "$0")/.."
export MONO_IOMAP=drive
redis-cli -h 127.0.0.1 ping >/dev/null 2>&1 || redis-server --bind 127.0.0.1 --port 6379 --daemonize yes --save "" >/dev/null
(exec 3<>/dev/tcp/127.0.0.1/1883) 2>/dev/null || mosquitto -p 1883 -d   # no config file: mosquitto listens on loopback only
dotnet build AutoScale.slnx   # every project, examples/PartHost too; dotnet test builds only the tests and what they reference
xvfb-run -a dotnet test AutoScale.slnx --no-build "$@"
