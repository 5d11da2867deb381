#!/usr/bin/env bash
# Builds the station program and starts it against the stand-ins of stubs/ (simulated RFID reader, TL50
# light and core service). Everything a run writes goes to $WRV_RUN (default /tmp/wrv-station); the
# sample data of stubs/sample is copied there on the first run, so no tracked file changes.
set -eu
cd "$(dirname "$0")"
run=${WRV_RUN:-/tmp/wrv-station}
if [ ! -d "$run" ]; then
  mkdir -p "$run/config/CabineTrack/WarehouseRFIDVerification" "$run/log"
  cp stubs/sample/field.txt "$run/field.txt"
  cp -r stubs/sample/core "$run/core"
  # First start: point the reader at the simulated one and let the sample supervisor badge open the options.
  printf '{ "RG900_SerialNumber": "SIMRG900", "AllowedAdminBadges": "CD987654321" }\n' \
    > "$run/config/CabineTrack/WarehouseRFIDVerification/WarehouseRFIDVerification.json"
fi
dotnet build src/WarehouseRFIDVerification.csproj -v q -nologo -clp:ErrorsOnly
export XDG_CONFIG_HOME="$run/config" MXE_FIELD_FILE="$run/field.txt" TL50_PORT=3 \
       CWS_CORE_FOLDER="$run/core" WRV_LOG_FOLDER="$run/log" MONO_IOMAP=all
if [ -n "${DISPLAY:-}" ]; then
  exec mono src/bin/Debug/net48/WarehouseRFIDVerification.exe
fi
exec xvfb-run -a mono src/bin/Debug/net48/WarehouseRFIDVerification.exe
