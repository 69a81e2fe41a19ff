#!/bin/sh
# Starts the configurator built by `dotnet build EASYBUSKonfigurator` (it builds nothing) against the
# stand-in bus driver (`make -C stubs/EASYB32E`): installs the program data where the program looks for it
# (CommonApplicationData\{GUID}\EASYBus-Configurator, under Mono /usr/share/...), then runs it in its output
# folder, where it looks for its own files.
#   EASYBUSKonfigurator/start.sh [device file]    (default: stubs/EASYB32E/easybus-sim.conf)
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
STUB=$(dirname "$HERE")/stubs/EASYB32E
DEVICES=$(cd "$(dirname "${1:-$STUB/easybus-sim.conf}")" && pwd)/$(basename "${1:-$STUB/easybus-sim.conf}")
DATA="/usr/share/{08B2EFFD-6CAD-45B8-829F-F5649E195CB0}/EASYBus-Configurator"

mkdir -p "$DATA"
cp -r "$HERE/XML_DATA" "$HERE/ICONS" "$HERE/eb3vc" "$DATA/"

export MONO_IOMAP=all                  # the program joins its paths with '\'
export SystemRoot="$STUB"              # %SystemRoot%\system32\EASYB32E.dll: the driver's version file
export EASYBUS_SIM_CONFIG="$DEVICES"   # the devices on the simulated bus
export MONO_EVENTLOG_TYPE="${MONO_EVENTLOG_TYPE:-local:$HOME/.local/share/EASYBus-Configurator-EventLog}"  # the event log in files
cd "$HERE/bin/Debug"
exec mono EASYBus-Configurator.exe
