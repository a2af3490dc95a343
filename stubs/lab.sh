#!/usr/bin/env bash
# Stand-in network for trying the program without hardware. Two network namespaces joined by a
# veth pair: the program runs in syteria-pc (10.10.0.1/24) and the roles of stubs/Devices in
# syteria-dev, each on its own address, so no broadcast or connection reaches this machine's real
# interfaces. A serial radio is linked as COM3 in the program's working folder.
#   10.10.0.2 xbee   10.10.0.3 xtend   10.10.0.4 modem (drives)   10.10.0.5 echo
#   10.10.0.6 card   10.10.0.7 tsw     10.10.0.8 radio (behind COM3)
# usage (as root): stubs/lab.sh [program arguments, e.g. -d]
# Runs under Xvfb when DISPLAY is unset. "echo mute 2 > $LAB/devices.in" silences drive 2.
set -eu
top=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$top/LorriRel.sln" -v q -nologo >/dev/null
lab=${LAB:-$(mktemp -d)}
pc=syteria-pc dev=syteria-dev
pids=()
cleanup() {
    for pid in "${pids[@]}"; do pkill -P "$pid" 2>/dev/null || true; kill "$pid" 2>/dev/null || true; done
    ip netns del $pc 2>/dev/null || true
    ip netns del $dev 2>/dev/null || true
}
trap cleanup EXIT

ip netns add $pc
ip netns add $dev
ip link add veth-pc netns $pc type veth peer name veth-dev netns $dev
ip -n $pc addr add 10.10.0.1/24 dev veth-pc
ip -n $pc link set lo up
ip -n $pc link set veth-pc up
ip -n $pc route add default via 10.10.0.254     # the NIC has a gateway, as on a real network
for n in 2 3 4 5 6 7 8; do ip -n $dev addr add 10.10.0.$n/24 dev veth-dev; done
ip -n $dev link set lo up
ip -n $dev link set veth-dev up

[ -p "$lab/devices.in" ] || mkfifo "$lab/devices.in"
exec 3<>"$lab/devices.in"
ip netns exec $dev mono "$top/stubs/Devices/bin/Debug/net48/Devices.exe" xbee=10.10.0.2 xtend=10.10.0.3 \
    modem=10.10.0.4 echo=10.10.0.5 card=10.10.0.6 tsw=10.10.0.7 radio=10.10.0.8 <&3 &
pids+=($!)
sleep 2
ip netns exec $pc "$top/stubs/serial/serial-link.sh" "$lab" 3 10.10.0.8 &
pids+=($!)
sleep 1

cd "$lab"
echo "lab folder: $lab"
run=(env MONO_IOMAP=all LD_PRELOAD="$top/stubs/serial/ptyshim.so" mono "$top/src/bin/Debug/net48/LorriRel.exe" "$@")
if [ -z "${DISPLAY:-}" ]; then run=(xvfb-run -a "${run[@]}"); fi
ip netns exec $pc "${run[@]}" &
pids+=($!)
wait $!
