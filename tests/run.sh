#!/bin/bash
# Builds the program, starts it in a scratch folder per case under an Xvfb of its own, and reads what it prints and saves.
cd "$(dirname "$0")/.."
dotnet build src/OCRScreenCaptureHelper >/tmp/ocr-build.log || { cat /tmp/ocr-build.log; exit 1; }
exe=$PWD/src/OCRScreenCaptureHelper/bin/Debug/net48/OCRScreenCaptureHelper.exe
Xvfb :42 -noreset -screen 0 800x600x24 2>/dev/null & trap "kill $!" EXIT
export DISPLAY=:42
for i in $(seq 50); do xsetroot 2>/dev/null && break; sleep 0.1; done
passed=0 failed=0

# start BRIGHTNESS CONTRAST GAMMA GRAYSCALE VIVID: runs the program in a new folder with that Config.json, or none
start() {
	dir=$(mktemp -d)
	[ $# = 0 ] || echo "{\"CapturePos\": [10, 20, 64, 48], \"CaptureImage_Brightness\": $1, \"CaptureImage_Contrast\": $2,
		\"CaptureImage_Gamma\": $3, \"CaptureImage_Grayscale\": $4, \"CaptureImage_Vivid\": $5}" >$dir/Config.json
	out=$(cd $dir && mono $exe 2>&1)
	code=$?
}
# image FORMAT: ImageMagick's reading of the saved image
image() { convert $dir/AOM_OCR.jpg -format "$1" info:; }
rgb() { image '%[fx:int(255*mean.r+.5)] %[fx:int(255*mean.g+.5)] %[fx:int(255*mean.b+.5)]'; }
# near R G B: the image's mean colour is within 3 of R G B
near() { for v in $(rgb); do [ $((v - $1)) -le 3 ] && [ $(($1 - v)) -le 3 ] || return 1; shift; done; }
check() {
	if eval "$2"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1 (exit $code): $out"; fi
}

xsetroot -solid '#6478a0'
start 20 50 2.0 false false
check "capture with brightness 20, contrast 50, gamma 2: 100 120 160 become 172 193 229" \
	'[ $code = 0 ] && [ "$out" = $dir/AOM_OCR.jpg ] && [ $(image %wx%h) = 64x48 ] && near 172 193 229'

xsetroot -solid '#ff0000'
start 0 0 1.0 true false
check "grayscale turns red into gray 76" '[ $code = 0 ] && near 76 76 76'

xsetroot -mod 4 4 -fg gray40 -bg gray60
start 0 0 1.0 false false
plain=$(image '%[fx:int(1000*standard_deviation)]')
start 0 0 1.0 false true
check "vivid sharpens a pattern" '[ $code = 0 ] && [ $(image "%[fx:int(1000*standard_deviation)]") -gt $((plain * 3 / 2)) ]'

start
check "a missing Config.json is reported" '[ $code != 0 ] && [[ "$out" == *"$dir/Config.json"* ]] && [ ! -e $dir/AOM_OCR.jpg ]'

echo "$passed passed, $failed failed"
[ $failed = 0 ]
