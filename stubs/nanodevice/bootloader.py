"""bootloader.py - STAND-IN for the bootloader side of the Nano controller (a device, not rebuilt here).

nanodevice.py hands the serial line to BootLoader(device) after it has acknowledged SetBootLoadMode.
The base (an LPC1765 part, Flash Magic device 2006) then runs its bootloader; a display (LPC2103
part, device 1007) is reached only while the base runs the pass-through firmware. Flash contents
are kept on the device object, so they outlive a bootloader session.

Bootloader protocol, as spoken by the Flash Magic stand-in (stubs/flashmagic/flashmagic.c), one
ASCII line each way:
  SYNC <device> <osc kHz>   -> OK <flash size> <sector size>   (silence when that unit is not listening)
  E <sector>                -> OK                              the sector becomes 0xFF
  W <address> <hex bytes>   -> OK | ERR <why>                  programming only clears bits, as flash does
  R <address> <count>       -> D <hex bytes>
  Q                         -> OK                              end of session; firmware written in it starts
Besides: "hello" (no line end) is echoed by the base bootloader and answered "imhere" by the display
through the pass-through firmware; a BREAK (read as a NUL byte) sends the pass-through base back to
its bootloader.

Which firmware an image is: the stand-in looks for the ASCII tag NANOFW:<BASE|PASS|LCD>:<major>.<minor>,
ended by a NUL byte, in the flash. BASE starts the application (the link protocol, reporting that base revision), PASS
starts the pass-through, LCD gives the display that revision. Flash without a tag stays in the bootloader.
"""
import re

BASE_DEVICE, DISPLAY_DEVICE = 2006, 1007
FLASH = {BASE_DEVICE: (256 * 1024, 4096), DISPLAY_DEVICE: (32 * 1024, 4096)}
TAG = re.compile(rb'NANOFW:(BASE|PASS|LCD):(\d+)\.(\d+)\0')


class BootLoader:
    def __init__(self, device):
        self.device = device
        if not hasattr(device, 'flash'):
            device.flash = {unit: bytearray(b'\xff' * size) for unit, (size, _) in FLASH.items()}
        self.unit = BASE_DEVICE           # the unit the line reaches: base bootloader, or display via pass-through
        self.passthrough = False
        self.session = None               # the unit connected by SYNC
        self.written = False
        self.buf = bytearray()

    def feed(self, data):
        out = bytearray()
        if b'\0' in data:                 # BREAK
            data = data.replace(b'\0', b'')
            if self.passthrough:
                self.passthrough, self.unit, self.session = False, BASE_DEVICE, None
                self.buf.clear()
        self.buf += data
        while b'\n' in self.buf:
            line, _, rest = bytes(self.buf).partition(b'\n')
            self.buf = bytearray(rest)
            reply = self.command(line.strip().decode('ascii', 'replace'))
            if reply is not None:
                out += reply.encode('ascii') + b'\n'
            if self.device.handler is not self:
                break
        if self.buf.endswith(b'hello'):
            out += b'imhere' if self.passthrough else b'hello'
            self.buf.clear()
        return bytes(out)

    def command(self, line):
        words = line.split()
        if not words:
            return None
        if words[0] == 'SYNC':
            if len(words) < 2 or not words[1].isdigit() or int(words[1]) != self.unit:
                return None
            self.session, self.written = self.unit, False
            return 'OK %d %d' % FLASH[self.unit]
        if self.session is None:
            return None
        flash = self.device.flash[self.session]
        size, sector_size = FLASH[self.session]
        try:
            if words[0] == 'E':
                sector = int(words[1])
                if not 0 <= sector < size // sector_size:
                    return 'ERR sector'
                flash[sector * sector_size:(sector + 1) * sector_size] = b'\xff' * sector_size
                return 'OK'
            if words[0] == 'W':
                address, data = int(words[1], 16), bytes.fromhex(words[2])
                if address + len(data) > size:
                    return 'ERR address'
                for i, b in enumerate(data):
                    flash[address + i] &= b
                self.written = True
                return 'OK'
            if words[0] == 'R':
                address, count = int(words[1], 16), int(words[2])
                if address + count > size:
                    return 'ERR address'
                return 'D ' + flash[address:address + count].hex().upper()
        except (IndexError, ValueError):
            return 'ERR syntax'
        if words[0] == 'Q':
            unit, self.session = self.session, None
            if self.written:
                self.start(unit)
            return 'OK'
        return 'ERR command'

    def start(self, unit):
        """Starts the firmware just written to unit, as the unit does when its bootloader is left."""
        tag = TAG.search(self.device.flash[unit])
        if not tag:
            return
        kind, major, minor = tag.group(1).decode(), int(tag.group(2)), int(tag.group(3))
        revision = bytearray(self.device.revision)
        if unit == DISPLAY_DEVICE and kind == 'LCD':
            revision[2:4] = bytes([major, minor])
        elif unit == BASE_DEVICE and kind == 'PASS':
            self.passthrough, self.unit = True, DISPLAY_DEVICE
        elif unit == BASE_DEVICE and kind == 'BASE':
            revision[0:2] = bytes([major, minor])
            self.device.revision = bytes(revision)
            self.device.leave_bootloader()
        self.device.revision = bytes(revision)
