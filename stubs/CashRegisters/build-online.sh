#!/bin/sh
# Builds the Online.dll stand-in (online.c) as bin/libonline.so, which CashRegisters copies beside its assembly.
cd "$(dirname "$0")" && mkdir -p bin && cc -shared -fPIC -O2 -o bin/libonline.so online.c
