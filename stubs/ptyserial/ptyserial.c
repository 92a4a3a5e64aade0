/* ptyserial.c - STAND-IN helper (LD_PRELOAD library) so Mono's System.IO.Ports.SerialPort can open a
 * pseudo-terminal such as the one nanodevice.py links as /dev/ttyUSB<n>.
 * A pty has no modem-control lines: the ioctls TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC fail there
 * with ENOTTY, and SerialPort.Open gives up. This library answers those four for a pty from a
 * per-process copy of the line bits and passes every other ioctl on unchanged.
 * A pty also keeps PARODD once parity is dropped, so a second open with odd parity fails: tcsetattr
 * clears both parity bits on a pty. A break (tcsendbreak) does nothing on a pty: it is sent as the one
 * NUL byte a receiver reads for a break.
 * Build: gcc -shared -fPIC -O2 -o libptyserial.so ptyserial.c -ldl (see stubs/build.sh)
 * Use:   LD_PRELOAD=/path/to/libptyserial.so mono nanoNavigator.exe */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <string.h>
#include <termios.h>
#include <unistd.h>

static int line_bits = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int result, saved;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    result = real_ioctl(fd, request, arg);
    saved = errno;
    if (result == -1 && (saved == ENOTTY || saved == EINVAL) && arg != 0 &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        struct termios t;
        if (tcgetattr(fd, &t) != 0) {   /* not a terminal at all: keep the real error */
            errno = saved;
            return result;
        }
        if (request == TIOCMGET)
            *(int *)arg = line_bits;
        else if (request == TIOCMSET)
            line_bits = *(int *)arg;
        else if (request == TIOCMBIS)
            line_bits |= *(int *)arg;
        else
            line_bits &= ~*(int *)arg;
        return 0;
    }
    errno = saved;
    return result;
}

static int is_pty(int fd)
{
    char *name = ttyname(fd);
    return name && !strncmp(name, "/dev/pts/", 9);
}

int tcsetattr(int fd, int action, const struct termios *t)
{
    static int (*real_tcsetattr)(int, int, const struct termios *);
    struct termios copy = *t;

    if (!real_tcsetattr)
        real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");
    if (is_pty(fd))
        copy.c_cflag &= ~(PARENB | PARODD);
    return real_tcsetattr(fd, action, &copy);
}

int tcsendbreak(int fd, int duration)
{
    static int (*real_tcsendbreak)(int, int);

    if (is_pty(fd))
        return write(fd, "", 1) == 1 ? 0 : -1;
    if (!real_tcsendbreak)
        real_tcsendbreak = (int (*)(int, int))dlsym(RTLD_NEXT, "tcsendbreak");
    return real_tcsendbreak(fd, duration);
}
