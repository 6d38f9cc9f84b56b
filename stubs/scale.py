# Stand-in for the device, not the project's code: a CAS-type shop scale on a
# serial port, played on a pseudo-terminal for the tests.
# Usage: python3 stubs/scale.py PATH WEIGHT PRICE [CUT]
# With CUT, the scale acknowledges but sends only the first CUT bytes of each answer.
# PATH becomes a link to the port; it is printed once the scale answers there.
import os
import pty
import sys
import tty

path, weight, price = sys.argv[1:4]
cut = int(sys.argv[4]) if len(sys.argv) > 4 else None
cost = "%.2f" % (float(price) * float(weight))
master, slave = pty.openpty()
tty.setraw(slave)
if os.path.lexists(path):
    os.remove(path)
os.symlink(os.ttyname(slave), path)


def frame(length, *fields):
    out = bytearray(b" " * length)
    for start, end, value in fields:
        out[start:end] = value.rjust(end - start).encode()
    return bytes(out)


answers = {
    0x05: b"\x06",                                                            # ENQ -> ACK
    0x11: frame(15, (4, 10, weight))[:cut],                                   # DC1 -> weight
    0x12: frame(37, (2, 10, price), (15, 21, weight), (25, 34, cost))[:cut],  # DC2 -> price, weight, cost
}
print(path, flush=True)
while True:
    for byte in os.read(master, 64):
        if byte in answers:
            os.write(master, answers[byte])
