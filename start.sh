#!/usr/bin/env bash
# Builds the program and its stand-ins, starts the SQL Server and ikas stand-ins on 127.0.0.1,
# points the built program's settings at them (baglanti, ikasApiUrl, clientId, clientSecret) and
# starts the program under Mono (under Xvfb when there is no display). Their data stays in
# $DATA between runs; delete that folder to begin again from the sample data.
set -e
cd "$(dirname "$0")"
SQL_PORT=${SQL_PORT:-14330}
IKAS_PORT=${IKAS_PORT:-15080}
DATA=${DATA:-$HOME/.ikas_entegrasyon_standins}
mkdir -p "$DATA"
dotnet build ikas_entegrasyon.slnx -nologo -v q
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll "$SQL_PORT" "$DATA/erp.db" src/sql/vwkct_ikas_urunler.sql stubs/SqlServer/ornek_veri.sql &
dotnet stubs/ikas/bin/Debug/net10.0/ikas.dll "$IKAS_PORT" "$DATA/ikas.json" &
trap 'kill $(jobs -p) 2>/dev/null' EXIT
for port in "$SQL_PORT" "$IKAS_PORT"; do
  until (echo > "/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.2; done
done
config=src/bin/Debug/net48/ikas_entegrasyon.exe.config
setting() { sed -i "/name=\"$1\"/{n;s|<value.*|<value>$2</value>|}" "$config"; }
seed() { python3 -c "import json,sys; print(json.load(open('stubs/ikas/ikas.json'))[sys.argv[1]])" "$1"; }
setting baglanti "Data Source=127.0.0.1,$SQL_PORT;Initial Catalog=ERP;User ID=sa;Password=stand-in"
setting ikasApiUrl "http://127.0.0.1:$IKAS_PORT"
setting clientId "$(seed clientId)"
setting clientSecret "$(seed clientSecret)"
cd src/bin/Debug/net48
if [ -n "$DISPLAY" ]; then mono ikas_entegrasyon.exe; else xvfb-run -a -s "-screen 0 1280x900x24" mono ikas_entegrasyon.exe; fi
