#!/bin/bash
# Stand-in for the accounting program SAGA: creates a company folder with its database (firma.fdb, from firma.sql)
# on the local Firebird server. Usage: bash create_firma.sh <company folder>   (needs root: the server user must write there)
set -e
dir="$(realpath -m "$1")"
mkdir -p "$dir"
chown firebird:firebird "$dir"
{ echo "CREATE DATABASE '127.0.0.1:$dir/firma.fdb' USER 'SYSDBA' PASSWORD 'masterkey';"; cat "$(dirname "$0")/firma.sql"; } | isql-fb -q -b
