#!/usr/bin/env bash
# Stand-in for the game's body scale file: writes data.bin into the current folder, 0x34C4 bytes,
# 0x44 zero bytes and then every float 1.0 (00 00 80 3F), enough for the last record (Kagura, 0x3344).
set -e
{ head -c $((0x44)) /dev/zero; for ((i = 0x44; i < 0x34C4; i += 4)); do printf '\x00\x00\x80\x3f'; done; } > data.bin
