#!/usr/bin/env bash
# Builds TorviTia and runs each command as a user does, against a repository served by python3's http.server.
cd "$(dirname "$0")/.." && dotnet build src/TorviTia-CLI -nologo -v q || exit 1
Cli=$PWD/src/TorviTia-CLI/bin/Debug/net10.0/TorviTia
export HOME=$(mktemp -d) && unset XDG_CONFIG_HOME && cd "$HOME"
Main="$HOME/.config/EvdaRo LLC/TorviTia" Port=$((20000 + RANDOM % 20000)) Passed=0 Failed=0
mkdir -p Repo Demo Other "$Main" && echo "{\"Repository\": \"http://127.0.0.1:$Port/\"}" > "$Main/Config.json"
python3 -m http.server -b 127.0.0.1 -d Repo $Port >/dev/null 2>&1 & trap "kill $!" EXIT
until (exec 3<>/dev/tcp/127.0.0.1/$Port) 2>/dev/null; do sleep 0.2; done

T() { "$Cli" "$@" 2>&1; }
Check() { if eval "$2"; then ((++Passed)); else ((++Failed)); echo "FAIL: $1"; fi; }
Publish() { T create "$1" "$1" "$1 App" run.sh "$2" Tester >/dev/null && rm -rf "Repo/$1" && cp -r "$1/$1" Repo/; }

echo v1 > Demo/run.sh && echo x > Other/x && Publish Demo 1.0.0 && Publish Other 1.0.0 && echo '["Demo", "Other"]' > Repo/AppList.json
Check Help '[[ $(T) == *"Batch-Update: "* && $(T help) == *"Install [App]: "* ]]'
Check Create '[[ -f Demo/Demo/FileBundle.zip && $(cat Demo/Demo/AppManifest.json) == *"\"Version\": \"1.0.0\""* ]]'
Check Search '[[ $(T search dEm) == *"Demo v1.0.0 By Tester"* && $(T search dEm) != *Other* ]]'
Check "Info Not Installed" '[[ $(T info Demo) == *"Demo App"*"Not Installed."* ]]'
Check Install '[[ $(T install Demo) == *Installed.* && $(cat "$Main/Apps/Demo/run.sh") == v1 && $(T info Demo) != *"Not Installed"* ]]'
Check "Up To Date" '[[ $(T update Demo) == *"Is Up To Date."* ]]'
echo v2 > Demo/run.sh && Publish Demo 2.0.0
Check Update '[[ $(T update Demo) == *"Updated To v2.0.0."* && $(cat "$Main/Apps/Demo/run.sh") == v2 ]]'
Check "Second Create Packs No Old Package" '[[ ! -e "$Main/Apps/Demo/Demo" ]]'
Publish Demo 3.0.0
Check Batch-Update '[[ $(T batch-update) == *"Updated To v3.0.0."* ]]'
Check Uninstall '[[ $(T uninstall Demo) == *Uninstalled.* && ! -e "$Main/Apps/Demo" ]]'
Check "Uninstall Not Installed" '[[ $(T uninstall Demo) == *"App \"Demo\" Isn"*"Installed."* ]]'
Check "Unknown Command" '[[ $(T frob) == *"\"frob\" Is Not A Valid Command."* ]]'
Check "Argument Count" '[[ $(T search) == *"Argument Count Mismatch On \"search\" Command."* ]]'
Check "Missing Folder" '[[ $(T create Nope a b c 1.0 d) == *"Folder \"$HOME/Nope\" Doesn"*"Exist."* ]]'
Check "Unknown App" '[[ $(T info Ghost) == *"App \"Ghost\" Doesn"* && $(T install Ghost) == *"App \"Ghost\" Doesn"* ]]'
mkdir TorviTia && Publish TorviTia 9.0.0
Check "Update Notice" '[[ $(T help) == *"Update For TorviTia Is Available."* ]]'

echo "$Passed passed, $Failed failed"
[ $Failed = 0 ]
