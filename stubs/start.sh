#!/usr/bin/env bash
# Starts the stand-in link service (stubs/linkservice, not the real service) on 127.0.0.1 with a
# folder of a few generated files and the account demo / demo, then the program from a copy whose
# .exe.config points the settings serviceurl and updateurl at it.
# PORT, RATE (bytes a second), CACHE (seconds) and VERSION (update check) may be set.
set -euo pipefail
cd "$(dirname "$0")/.."
port=${PORT:-8090}
dotnet build src -nologo -v q
dotnet build stubs/linkservice -nologo -v q
dir=$(mktemp -d)
mkdir "$dir/files"
head -c 20000000 /dev/urandom > "$dir/files/film.bin"
head -c 300000 /dev/urandom > "$dir/files/archiv.part01.rar"
head -c 300000 /dev/urandom > "$dir/files/archiv.part02.rar"
printf 'http://files.example/film.bin\n' > "$dir/paket.dlc"
printf 'http://files.example/archiv.part01.rar\nhttp://files.example/archiv.part02.rar\n' > "$dir/liste.txt"
mono stubs/linkservice/bin/Debug/net48/linkservice.exe --port "$port" --user demo --pass demo --files "$dir/files" \
  --rate "${RATE:-2000000}" --cache "${CACHE:-0}" --version "${VERSION:-14}" &
trap 'kill $!' EXIT
cp -r src/bin/Debug/net48 "$dir/program"
sed -i "s#<value>https://[^<]*/VERSION</value>#<value>http://127.0.0.1:$port/VERSION</value>#; s#<value>https://[^<]*/</value>#<value>http://127.0.0.1:$port/</value>#" "$dir/program/HighLoader.exe.config"
mkdir -p "$HOME/Downloads" "$HOME/Desktop"  # the default download folder; Mono's file dialog falls back to the desktop
echo "Dateien, paket.dlc und liste.txt in $dir"
MONO_IOMAP=all mono "$dir/program/HighLoader.exe"
