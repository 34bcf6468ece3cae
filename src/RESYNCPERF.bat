@echo off
rem Rebuilds the Windows performance counters that CPUInfo reads.
lodctr /r
