#!/usr/bin/env python3
"""Stand-in for the PayPen II reading pen on its serial line, which 006 PayPen.cs reads through
System.IO.Ports. Not the vendor's device: a pseudo-terminal whose device end stands for the pen's
serial port (point App.config "PenPort" at it).

Usage: paypen.py NAME_FILE
- writes the name of the device end (e.g. /dev/pts/3) to NAME_FILE;
- feeder: the folder named by the environment variable PAYPEN_FEEDER, the LsApi stand-in's format:
  each file is one slip holding its code line, the oldest first; each slip is sent as one line
  ended by CR and its file is removed;
- runs until it is ended, which the reader sees as the pen unplugged.
"""
import os
import pty
import sys
import time
import tty

POLL_SECONDS = 0.2


def next_slip(feeder):
    """The oldest slip file of the feeder, or None."""
    if not os.path.isdir(feeder):
        return None
    slips = [os.path.join(feeder, name) for name in os.listdir(feeder)]
    slips = [path for path in slips if os.path.isfile(path)]
    return min(slips, key=os.path.getmtime, default=None)


def main():
    master, device = pty.openpty()
    # A serial line passes the bytes as they are: no echo, no CR/LF translation.
    tty.setraw(device)
    with open(sys.argv[1] + ".tmp", "w") as name_file:
        name_file.write(os.ttyname(device))
    os.replace(sys.argv[1] + ".tmp", sys.argv[1])

    feeder = os.environ.get("PAYPEN_FEEDER", "")
    while True:
        slip = next_slip(feeder)
        if slip is None:
            time.sleep(POLL_SECONDS)
            continue
        with open(slip) as slip_file:
            code_line = slip_file.read().strip()
        os.write(master, (code_line + "\r").encode("ascii"))
        os.remove(slip)


if __name__ == "__main__":
    main()
