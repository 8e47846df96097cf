#!/usr/bin/env bash
# Stand-in for the product's kernel driver (a device): a spool folder, $HIP_DRIVER_SPOOL
# (default /var/tmp/hipdriver). While "hipdriver.sh" runs, its pid is in <spool>/loaded, which the
# service reports as "driver loaded". An intercepted request is a file in <spool>/requests holding
# the driver's tag message plus an <Operation> tag; the service answers each RequestId with
# <spool>/replies/<RequestId>.reply.
#   hipdriver.sh                                   run the driver until Ctrl-C or SIGTERM
#   hipdriver.sh request OPERATION HOST [SUBJECT]  intercept one request and print the decision;
#       OPERATION is CreateProcess, TerminateProcess, ModifyProcess, Registry or WindowsHook,
#       HOST the program doing it and SUBJECT the program it is done to. Programs are named as
#       this machine's file system names them (/usr/bin/bash), after the "\??\" prefix the driver
#       gives names read from a process's PEB.
set -eu
spool=${HIP_DRIVER_SPOOL:-/var/tmp/hipdriver}
mkdir -p "$spool/requests" "$spool/replies"

if [ "${1:-}" != request ]; then
    echo $$ > "$spool/loaded"
    trap 'rm -f "$spool/loaded"; exit 0' INT TERM
    trap 'rm -f "$spool/loaded"' EXIT
    echo "driver stand-in loaded: $spool"
    while :; do sleep 1; done
fi

operation=$2 host=$3 subject=${4:-$3}
id=$(date +%s%N) now=$(date '+%Y-%m-%d %H:%M:%S') base=$(basename "$host")
msg="<Operation>$operation</Operation><SuspiciousProcessId>$$</SuspiciousProcessId>"
msg+="<SuspiciousProcessName>\\??\\$host</SuspiciousProcessName><PebBasedSuspiciousProcessName>1</PebBasedSuspiciousProcessName>"
msg+="<SuspiciousThreadId>$$</SuspiciousThreadId><RequestId>$id</RequestId><ApiBeingCalled>$operation</ApiBeingCalled>"
msg+="<GMTSystemTime>$(date -u '+%Y-%m-%d %H:%M:%S')</GMTSystemTime><PresentLocalTime>$now</PresentLocalTime>"
case $operation in
CreateProcess) msg+="<ProcessBeingCreatedName>\\??\\$subject</ProcessBeingCreatedName><PebBasedProcessBeingCreatedName>1</PebBasedProcessBeingCreatedName><HostSystemProcessName>${base%.*}</HostSystemProcessName>" ;;
TerminateProcess) msg+="<ProcessBeingTerminatedName>\\??\\$subject</ProcessBeingTerminatedName><PebBasedProcessBeingTerminatedName>1</PebBasedProcessBeingTerminatedName><ProcessBeingTerminatedId>0</ProcessBeingTerminatedId>" ;;
ModifyProcess) msg+="<VictimProcessName>\\??\\$subject</VictimProcessName><PebBasedVictimProcessName>1</PebBasedVictimProcessName><VictimProcessId>0</VictimProcessId>" ;;
Registry) msg+="<TextMessage>LoadAtStartupAppIsBeingInstalled</TextMessage><KeyPath>\\REGISTRY\\MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run</KeyPath><ValueName>$(basename "$subject")</ValueName><Data>$subject</Data>" ;;
WindowsHook) msg+="<HookIdAsString>WH_KEYBOARD_LL</HookIdAsString><ModuleName>$subject</ModuleName><AssociatedThreadId>0</AssociatedThreadId>" ;;
*) echo "unknown operation $operation" >&2; exit 2 ;;
esac
printf '%s\n' "$msg" > "$spool/requests/$id.tmp" && mv "$spool/requests/$id.tmp" "$spool/requests/$id.req"
for _ in $(seq 1200); do
    if [ -f "$spool/replies/$id.reply" ]; then
        case $(cat "$spool/replies/$id.reply") in *"<Allow>1</Allow>"*) echo "request $id: allowed" ;; *) echo "request $id: denied" ;; esac
        rm -f "$spool/replies/$id.reply"; exit 0
    fi
    sleep 0.1
done
echo "request $id: no reply" >&2; exit 1
