#!/usr/bin/env bash
# Builds every part and runs every test under Mono, on a clean checkout.
set -euo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
scripts/setup.sh
dotnet test Enterprise.sln "$@"
