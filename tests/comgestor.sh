#!/bin/bash
# Runs a command on the current X display with a window manager (openbox), as on a desktop:
# minimizing a window (Fechar) needs one.
openbox >/dev/null 2>&1 &
gestor=$!
sleep 1
"$@"
estado=$?
kill $gestor 2>/dev/null
exit $estado
