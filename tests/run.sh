#!/usr/bin/env bash
# Builds both programs, starts them as the README does and checks what they print.
cd "$(dirname "$0")/.."
luaumin=src/Luaumin wrapper=src/this_isnt_a_virus_lol_just_a_wrapper_for_loretta_minify
dotnet build $luaumin && dotnet build $wrapper || exit 1
run="dotnet run --no-build --project" passed=0 failed=0
# $3 is a glob pattern.
check() { if [[ $2 == $3 ]]; then ((passed++)); else ((failed++)); echo "FAIL $1: got [$2]"; fi; }
decode() { sed 's/^{"source": "\(.*\)"}$/\1/' | base64 -d; }

lua=$'-- comment\nlocal s = "a -- b" --[==[ ]] ]==]\nlocal n = 1 .. 2 - -3\nreturn s, n\n'
minified='local s="a -- b"local n=1 ..2- -3 return s,n'
check "Luaumin minifies" "$($run $luaumin -- "$(printf %s "$lua" | base64 -w0)" | decode)" "$minified"
check "wrapper minifies" "$(printf %s "$lua" | base64 | $run $wrapper | decode)" "$minified"
check "Luaumin usage" "$($run $luaumin)" "usage: luaumin <base64-encoded lua code>"
check "Luaumin bad base64" "$($run $luaumin -- 'not base64!')" '{"error": "*"}'
check "wrapper bad base64" "$(echo 'not base64!' | $run $wrapper)" '{"error": "*"}'
check "wrapper blank input" "$(printf ' \n' | $run $wrapper)" "No input provided."

echo "$passed passed, $failed failed"
[ $failed = 0 ]
