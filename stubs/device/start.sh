# Start script for CallaRen with the gas-detector controller stand-in (stubs/device) on a socat pty pair.
# Run from anywhere: bash stubs/device/start.sh   (needs mono, dotnet, gcc, socat; root, to link /dev/ttyUSB9)
# Settings (environment): PORT the program's end (/dev/ttyUSB9), RUNDIR work dir (/tmp/callaren-run),
# MODEL (EK-2016; BH-4C uses the "other" record layout), CHANNELS (4), HOSTS RS485 channel counts (8,30),
# RECORDS stored alarm records per channel (3, +0..2 by channel), LOGITEMS data-log values (90),
# NOAPP=1 starts only socat and the device (the program is started separately; Ctrl-C ends).
set -e
cd "$(dirname "$0")/../.."
RUN=${RUNDIR:-/tmp/callaren-run}
PORT=${PORT:-/dev/ttyUSB9}
DEV=$RUN/dev
mkdir -p "$RUN"
gcc -shared -fPIC -o "$RUN/libptyshim.so" stubs/device/ptyshim.c -ldl
dotnet build stubs/device/device.csproj -o "$RUN/device" -nologo >"$RUN/build.log" 2>&1 || { cat "$RUN/build.log"; exit 1; }
if [ -z "$NOAPP" ] && [ ! -f bin/Debug/net48/CallaRen.exe ]; then
    dotnet build CallaRen.csproj -nologo >"$RUN/build-app.log" 2>&1 || { cat "$RUN/build-app.log"; exit 1; }
fi

pids=()
cleanup()
{
    [ ${#pids[@]} -gt 0 ] && kill "${pids[@]}" 2>/dev/null
    wait 2>/dev/null
    return 0
}
trap cleanup EXIT
trap 'exit 130' INT TERM
[ -L "$PORT" ] && rm -f "$PORT"
[ -L "$DEV" ] && rm -f "$DEV"
socat pty,raw,echo=0,link="$DEV" pty,raw,echo=0,link="$PORT" &
pids+=($!)
for i in $(seq 50); do
    [ -e "$DEV" ] && [ -e "$PORT" ] && break
    sleep 0.1
done
# Keep the program's end open, so socat lives on when the program closes and reopens the port.
sleep infinity <>"$PORT" &
pids+=($!)
: >"$RUN/device.log"
mono "$RUN/device/Device.exe" port="$DEV" model="${MODEL:-EK-2016}" channels="${CHANNELS:-4}" hosts="${HOSTS:-8,30}" \
    records="${RECORDS:-3}" logitems="${LOGITEMS:-90}" log="$RUN/device.log" &
pids+=($!)
for i in $(seq 100); do
    [ -s "$RUN/device.log" ] && break
    sleep 0.1
done
if [ -n "$NOAPP" ]; then
    echo "device on $PORT (log $RUN/device.log); Ctrl-C stops it"
    wait "${pids[2]}"
else
    MONO_IOMAP=all LD_PRELOAD="$RUN/libptyshim.so" mono bin/Debug/net48/CallaRen.exe
fi
