all: bin/Program.exe

bin/POOM.dll: stubs/POOM.cs
	mkdir -p bin
	mcs -target:library -out:$@ $<

bin/Program.exe: src/Form1.cs bin/POOM.dll
	mcs -target:winexe -r:System.Windows.Forms -r:System.Drawing -r:bin/POOM.dll -out:$@ src/Form1.cs

bin/Tests.exe: tests/Tests.cs bin/Program.exe
	mcs -r:System.Windows.Forms -r:bin/Program.exe -r:bin/POOM.dll -out:$@ tests/Tests.cs

test: bin/Tests.exe
	xvfb-run -a mono bin/Tests.exe

run: all
	mono bin/Program.exe

.PHONY: all test run
