#!/bin/sh
# Stand-in for the remote-assistance program (Ajutor / Asistenta remote starts the first one found among those a
# setting names). It connects nowhere: it records that it was started, with its arguments, in <its own path>.log.
echo "started $0 $*" >> "$0.log"
