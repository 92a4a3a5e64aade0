#!/usr/bin/env python3
"""nanodevice.py - STAND-IN for the Nano controller (a device, not rebuilt here).

Presents a controller on a pseudo-terminal, linked as /dev/ttyUSB<n> so that serial port lists
show it, and answers the PC link protocol with real state: run/stop mode, lock and password,
date/time, the downloaded project image (returned on upload, its header giving the project info
and configuration records), firmware revision, data item values and forces, EasyTrac sessions.

Frames (all numbers little-endian, CRC-16 poly 0xA001 seed 0xFFFF over every byte before it):
  PC -> device:  cmd(1) seq(1) len(2) payload crc(2)
  device -> PC:  cmd(1) seq(1) response(1) len(2) payload crc(2)
Response codes: 0x01 OK, 0x02 NAK, 0x0c bad CRC received, 0x0d record out of sequence,
0x0e command ignored in this state, 0x11 schema not supported.

Usage: nanodevice.py [--port /dev/ttyUSB9] [--config FILE (125 bytes)] [--revision 1.05]
                     [--display-revision 1.00] [--schema-max 4] [--image FILE] [--memory-module]
--memory-module answers Connect as a memory module (device type 2), which keeps an image the same way.
Prints "ready <port>" when listening. Signals, for tests: SIGUSR1 sends the next reply with a
bad CRC, SIGUSR2 leaves the next command unanswered. SIGTERM/SIGINT remove the link and exit.

Bootloader hook: after SetBootLoadMode is acknowledged, the serial bytes are handed to
bootloader.BootLoader(device) from bootloader.py beside this file, if present: its
feed(data) returns the bytes to send back; it calls device.leave_bootloader() to hand the line
back to this protocol.
"""
import argparse, datetime, os, select, signal, struct, sys, time, tty

OK, NAK, REMOTE_CRC, REMOTE_SEQ, IGNORED, BAD_SCHEMA = 0x01, 0x02, 0x0C, 0x0D, 0x0E, 0x11
# run modes (status byte, top bit clear) and stop reasons (top bit set)
RUNNING, RUNNING_NO_PROJ, STOPPED = 0, 1, 2
STOP_NONE, STOP_NO_PROJECT = 0, 1
DEVICE_NANOLC, DEVICE_NANOMM = 1, 2
PROJECT_INFO_LEN, CONFIG_LEN, RECORD_SIZE, MAX_EASYTRAC = 33, 125, 128, 4
TC_TOKENS = (5, 6)                                    # timer/counter, HSC


def crc16(data):
    crc = 0xFFFF
    for b in data:
        crc ^= b
        for _ in range(8):
            crc = (crc >> 1) ^ 0xA001 if crc & 1 else crc >> 1
    return crc


class NanoDevice:
    def __init__(self, args):
        self.device_type = DEVICE_NANOMM if args.memory_module else DEVICE_NANOLC
        base = [int(x) for x in args.revision.split('.')]
        disp = [int(x) for x in args.display_revision.split('.')]
        self.revision = bytes([base[0], base[1], disp[0], disp[1], args.schema_max])
        self.schema_max = args.schema_max
        self.config = bytearray(CONFIG_LEN)
        self.config[0:4] = struct.pack('<I', 7)          # Base ID: a nanoLC7
        if args.config:
            self.config = bytearray(open(args.config, 'rb').read()[:CONFIG_LEN].ljust(CONFIG_LEN, b'\0'))
        self.mode, self.stop_reason = STOPPED, STOP_NO_PROJECT
        self.locked, self.password, self.scan_time = False, 0, 3
        self.clock_offset = 0.0                           # device time minus host time, seconds
        self.image = b''
        if args.image:
            self.store_image(open(args.image, 'rb').read())
        self.values, self.forces, self.selected = {}, {}, []
        self.easytrac, self.debug_options = [], 0
        self.transfer = None                              # ('upload'|'download', state...)
        self.handler = None                               # bootloader while it owns the line
        self.corrupt_next = self.mute_next = False

    # ---- state helpers -------------------------------------------------------------------
    def store_image(self, image):
        self.image = bytes(image)
        if len(self.image) >= PROJECT_INFO_LEN + CONFIG_LEN:
            self.config = bytearray(self.image[PROJECT_INFO_LEN:PROJECT_INFO_LEN + CONFIG_LEN])
        self.mode, self.stop_reason = STOPPED, STOP_NONE if self.image else STOP_NO_PROJECT

    def project_info(self):
        if len(self.image) >= PROJECT_INFO_LEN:
            return self.image[:PROJECT_INFO_LEN]
        return bytes(PROJECT_INFO_LEN)                    # schema 0: no project

    def status(self):
        mode = self.mode if self.mode != STOPPED else 0x80 | self.stop_reason
        return struct.pack('<BBHB', mode, 1 if self.locked else 0, self.password, self.scan_time)

    def now(self):
        return datetime.datetime.now() + datetime.timedelta(seconds=self.clock_offset)

    def leave_bootloader(self):
        self.handler = None
        self.mode, self.stop_reason = STOPPED, STOP_NONE if self.image else STOP_NO_PROJECT

    # ---- commands ------------------------------------------------------------------------
    def handle(self, cmd, p):
        """Returns (response, payload) for one command."""
        if cmd == 0x80:                                   # Connect: PC's lowest schema
            if p and p[0] > self.schema_max:
                return BAD_SCHEMA, b''
            self.transfer = None
            return OK, bytes([self.device_type])
        if cmd == 0x81:                                   # Disconnect
            self.transfer = None
            return OK, b''
        if cmd in (0x82, 0x84):                           # Heartbeat, QueryStatus
            return OK, self.status()
        if cmd == 0x83:                                   # QueryConfig
            return OK, self.project_info() + bytes(self.config)
        if cmd == 0x85:                                   # QueryRevision
            return OK, self.revision
        if cmd == 0x86:                                   # SetPasswords
            self.password = struct.unpack_from('<H', p)[0]
            return OK, b''
        if cmd == 0x87:                                   # SetLockMode: code1, code2, 0=lock 1=unlock
            code1, _code2, lock_mode = struct.unpack_from('<HHB', p)
            if code1 != self.password or (lock_mode == 0 and self.password == 0):
                return NAK, b''
            self.locked = lock_mode == 0
            return OK, b''
        if cmd == 0x88:                                   # SetRunMode
            if p[0] == RUNNING:
                self.mode = RUNNING if self.image else RUNNING_NO_PROJ
            elif p[0] == STOPPED:
                self.mode, self.stop_reason = STOPPED, STOP_NONE if self.image else STOP_NO_PROJECT
            else:
                self.mode = p[0]
            return OK, b''
        if cmd == 0x89:                                   # UploadProject
            self.transfer = ('upload',)
            return OK, struct.pack('<HH', len(self.image), crc16(self.image))
        if cmd == 0x8A:                                   # DownloadProject: length, CRC
            if self.locked or self.mode in (RUNNING, RUNNING_NO_PROJ):
                return IGNORED, b''
            length, crc = struct.unpack_from('<HH', p)
            self.transfer = ('download', length, crc, bytearray())
            return OK, b''
        if cmd == 0x8B:                                   # TransferRecord
            return self.transfer_record(p)
        if cmd == 0x8C:                                   # QueryDateTime
            t = self.now()
            return OK, struct.pack('<HBBBBB', t.year, t.month, t.day, t.hour, t.minute, t.second)
        if cmd == 0x8D:                                   # SetDateTime
            y, mo, d, h, mi, s = struct.unpack_from('<HBBBBB', p)
            wanted = datetime.datetime(y, mo, d, h, mi, s)
            self.clock_offset = (wanted - datetime.datetime.now()).total_seconds()
            return OK, b''
        if cmd == 0x8E:                                   # ClearProject
            if self.locked:
                return IGNORED, b''
            self.image, self.forces, self.easytrac = b'', {}, []
            self.mode, self.stop_reason = STOPPED, STOP_NO_PROJECT
            return OK, b''
        if cmd == 0x8F:                                   # SetBootLoadMode
            return OK, b''
        if cmd == 0x90:                                   # QueryFlowchartStatus: mode, row, col each
            count = self.project_info()[PROJECT_INFO_LEN - 1] if self.image else 0
            mode = 1 if self.mode == RUNNING else 0
            return OK, bytes([count]) + bytes([mode, 0, 0]) * count
        if cmd == 0x91:                                   # QueryForces
            out = bytes([len(self.forces)])
            for (token, index), value in sorted(self.forces.items()):
                out += struct.pack('<BBi', token, index, value)
            return OK, out
        if cmd == 0x92:                                   # AddEasyTracFlowchart
            if len(self.easytrac) >= MAX_EASYTRAC:
                return NAK, b''
            if p[0] not in self.easytrac:
                self.easytrac.append(p[0])
            return OK, b''
        if cmd == 0x93:                                   # RemoveEasyTracFlowchart
            if p[0] in self.easytrac:
                self.easytrac.remove(p[0])
            return OK, b''
        if cmd == 0x94:                                   # QueryEasyTracStatus: order, mode, row, col, blocks
            mode = 1 if self.mode == RUNNING else 0
            return OK, bytes([len(self.easytrac)]) + b''.join(bytes([n, mode, 0, 0, 0]) for n in self.easytrac)
        if cmd == 0x95:                                   # SelectActiveDataItems: count, (token, index)...
            self.selected = [(p[1 + 2 * i], p[2 + 2 * i]) for i in range(p[0])]
            return OK, b''
        if cmd == 0x96:                                   # QueryActiveDataItems: value each
            return OK, b''.join(struct.pack('<i', self.forces.get(k, self.values.get(k, 0))) for k in self.selected)
        if cmd == 0x97:                                   # ForceDataItem: count, (token, index, forced, value)...
            for i in range(p[0]):
                token, index, forced, value = struct.unpack_from('<BBBi', p, 1 + 7 * i)
                if forced:
                    self.forces[(token, index)] = value
                else:
                    self.forces.pop((token, index), None)
            return OK, b''
        if cmd == 0x98:                                   # RemoveAllForces
            self.forces = {}
            return OK, b''
        if cmd == 0x99:                                   # SetBitDataItems: count, (token, index, bit)...
            for i in range(p[0]):
                token, index, bit = struct.unpack_from('<BBB', p, 1 + 3 * i)
                self.values[(token, index)] = 1 if bit else 0
            return OK, b''
        if cmd == 0x9A:                                   # SetValueDataItems: count, (token, index, field, value)...
            for i in range(p[0]):                         # only a timer/counter or HSC has fields
                token, index, field, value = struct.unpack_from('<BBBi', p, 1 + 7 * i)
                self.values[(token, index) if field == 0xFF or token not in TC_TOKENS else (token, index, field)] = value
            return OK, b''
        if cmd == 0xF0:                                   # SetDebugOptions
            self.debug_options = struct.unpack_from('<I', p)[0]
            return OK, b''
        return NAK, b''

    def transfer_record(self, p):
        record = struct.unpack_from('<H', p)[0]
        if not self.transfer:
            return IGNORED, b''
        if self.transfer[0] == 'upload':
            start = record * RECORD_SIZE
            if start >= len(self.image):
                return REMOTE_SEQ, b''
            return OK, p[:2] + self.image[start:start + RECORD_SIZE]
        _, length, crc, data = self.transfer
        if record * RECORD_SIZE != len(data):
            return REMOTE_SEQ, b''
        data += p[2:]
        if len(data) >= length:
            self.transfer = None
            if len(data) != length or crc16(data) != crc:
                return REMOTE_CRC, b''
            self.store_image(data)
        return OK, b''


class Link:
    """The pty side: frame reassembly, replies, fault injection, the bootloader hand-over."""

    def __init__(self, device, port):
        self.device, self.port = device, port
        self.master, slave = os.openpty()
        tty.setraw(slave)
        self.slave = slave                                # kept open so the master never sees EIO
        if os.path.lexists(port):
            os.unlink(port)
        os.symlink(os.ttyname(slave), port)
        self.buf = bytearray()
        self.last_byte = 0.0

    def close(self):
        if os.path.islink(self.port):
            os.unlink(self.port)

    def send(self, cmd, seq, response, payload):
        frame = bytearray([cmd, seq, response]) + struct.pack('<H', len(payload)) + payload
        crc = crc16(frame)
        if self.device.corrupt_next:
            self.device.corrupt_next, crc = False, crc ^ 0xFFFF
        os.write(self.master, bytes(frame + struct.pack('<H', crc)))

    def feed(self, data):
        if self.device.handler is not None:
            reply = self.device.handler.feed(data)
            if reply:
                os.write(self.master, reply)
            return
        now = time.monotonic()
        if self.buf and now - self.last_byte > 0.5:       # a stale partial frame is dropped
            self.buf.clear()
        self.last_byte = now
        self.buf += data
        while len(self.buf) >= 6:
            length = self.buf[2] | self.buf[3] << 8
            if len(self.buf) < length + 6:
                return
            frame, self.buf = bytes(self.buf[:length + 6]), self.buf[length + 6:]
            self.frame(frame, length)

    def frame(self, frame, length):
        cmd, seq = frame[0], frame[1]
        if self.device.mute_next:
            self.device.mute_next = False
            return
        if crc16(frame[:-2]) != (frame[-2] | frame[-1] << 8):
            self.buf.clear()
            self.send(cmd, seq, REMOTE_CRC, b'')
            return
        try:
            response, payload = self.device.handle(cmd, frame[4:4 + length])
        except (struct.error, IndexError, ValueError):
            response, payload = NAK, b''
        self.send(cmd, seq, response, payload)
        if cmd == 0x8F and response == OK:
            self.enter_bootloader()

    def enter_bootloader(self):
        sys.path.insert(0, os.path.dirname(os.path.abspath(__file__)))
        try:
            import bootloader
        except ImportError:
            print('no bootloader.py: staying in the link protocol', flush=True)
            return
        self.device.handler = bootloader.BootLoader(self.device)

    def run(self):
        while True:
            ready, _, _ = select.select([self.master], [], [], 1.0)
            if ready:
                self.feed(os.read(self.master, 4096))


def main():
    ap = argparse.ArgumentParser(description='Stand-in for a Nano controller on a pseudo-terminal.')
    ap.add_argument('--port', default='/dev/ttyUSB9')
    ap.add_argument('--config')
    ap.add_argument('--image')
    ap.add_argument('--revision', default='1.05')
    ap.add_argument('--display-revision', default='1.00')
    ap.add_argument('--schema-max', type=int, default=4)
    ap.add_argument('--memory-module', action='store_true')
    args = ap.parse_args()
    device = NanoDevice(args)
    link = Link(device, args.port)

    def stop(*_):
        link.close()
        sys.exit(0)
    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    signal.signal(signal.SIGUSR1, lambda *_: setattr(device, 'corrupt_next', True))
    signal.signal(signal.SIGUSR2, lambda *_: setattr(device, 'mute_next', True))
    print('ready', args.port, flush=True)
    link.run()


if __name__ == '__main__':
    main()
