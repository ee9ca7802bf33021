#!/usr/bin/env bash
# Stand-in start (no Android runs here): starts the replacement server (stubs/DeliveryServer) on
# 127.0.0.1:5080 in the background, waits until it answers, runs the stand-in device (stubs/Device)
# against it in the foreground, and stops the server when the device quits.
# Usage: stubs/start.sh [--data <dir>]   (the arguments go to the device)
set -euo pipefail
cd "$(dirname "$0")/.."
url=http://127.0.0.1:5080

if curl -s -o /dev/null "$url/pages/start"; then
	echo "start.sh: something already answers on $url; stop it first" >&2
	exit 1
fi

# Builds quietly; shows the build's output only when it fails.
build() { out=$(dotnet build "$1" -nologo -v q 2>&1) || { echo "$out" >&2; exit 1; }; }
echo "start.sh: building the server and the device..." >&2
build stubs/DeliveryServer
build stubs/Device

set -m
dotnet run --project stubs/DeliveryServer --no-build -- --urls "$url" --smtp 2525 &
server=$!
set +m
trap 'kill -- -$server 2>/dev/null || true; wait $server 2>/dev/null || true' EXIT

for i in $(seq 1 120); do
	curl -s -o /dev/null "$url/pages/start" && break
	kill -0 $server 2>/dev/null || { echo "start.sh: the server did not start" >&2; exit 1; }
	sleep 1
done

DELIVERY_API_URL=$url dotnet run --project stubs/Device --no-build -- "$@"
