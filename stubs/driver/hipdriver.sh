#!/usr/bin/env bash
# Stand-in for the product's kernel driver (a device): a spool folder, $HIP_DRIVER_SPOOL
# (default /var/tmp/hipdriver). While this script runs, its pid is in <spool>/loaded, which is what
# the service reports as "driver loaded". Request messages (the driver's tag format, see
# requests.txt) are dropped into <spool>/requests; the service writes one reply per RequestId
# into <spool>/replies.
#   hipdriver.sh            run the driver until Ctrl-C or SIGTERM
set -eu
spool=${HIP_DRIVER_SPOOL:-/var/tmp/hipdriver}
mkdir -p "$spool/requests" "$spool/replies"
echo $$ > "$spool/loaded"
trap 'rm -f "$spool/loaded"; exit 0' INT TERM
trap 'rm -f "$spool/loaded"' EXIT
echo "driver stand-in loaded: $spool"
while :; do sleep 1; done
