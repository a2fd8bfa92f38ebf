#!/bin/sh
# Stand-in for a serial cable: makes a pty pair with socat and links its two ends at the paths
# given ($1 for the master side, $2 for the device side). Runs until it is killed.
# Usage: stubs/SerialLink/pty-pair.sh /tmp/ttyMaster /tmp/ttyDevice
exec socat pty,raw,echo=0,link="$1" pty,raw,echo=0,link="$2"
