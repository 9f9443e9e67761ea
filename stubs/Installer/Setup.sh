#!/bin/sh
# Stand-in for the product's downloaded installer (Download/Setup<product>.exe).
# It installs nothing: it records that it ran, with its arguments, in <its own path>.log.
echo "ran $0 $*" >> "$0.log"
