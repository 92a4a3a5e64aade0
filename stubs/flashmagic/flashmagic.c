/*
 * Stand-in for the Flash Magic libraries (flashmagicarmcortex.dll for the base, flashmagicarm.dll
 * for the display), native Windows libraries of another maker that are not available here.
 * Mapped in place of both by the <dllmap> lines of nanoNavigator.exe.config.
 *
 * Only the _fm_* functions that NanoFlashUpdater calls are exported. They really transfer an
 * Intel HEX or Motorola S-record image over the serial port to the bootloader of the device
 * stand-in (stubs/nanodevice/bootloader.py), read it back to verify it, report progress through
 * the callback and stop when the callback returns 0.
 *
 * Wire protocol (lines of ASCII, ended by '\n'; the device stand-in answers each):
 *   SYNC <device> <osc kHz>   -> OK <flash size> <sector size>    (no answer: not in a bootloader)
 *   E <sector>                -> OK                               erase one sector to 0xFF
 *   W <address> <hex bytes>   -> OK | ERR <why>                   program bytes
 *   R <address> <count>       -> D <hex bytes>                    read bytes back
 *   Q                         -> OK                               end of the session
 * The COM port number n is opened as /dev/ttyUSBn, /dev/ttyACMn or /dev/ttySn, the first that exists.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <fcntl.h>
#include <unistd.h>
#include <termios.h>
#include <sys/select.h>
#include <sys/time.h>

#define FM_OK 1
#define FM_ERROR_PORT -2
#define FM_ERROR_CONNECT -7
#define FM_ERROR_FILE -9
#define FM_ERROR_PROGRAM -10
#define FM_ERROR_HEX_CHECKSUM -11
#define FM_ERROR_INVALID_PARAMS -5
#define FM_ERROR_VERIFY -17
#define FM_ERROR_CMD -18
#define FM_ERROR_CANCELLED -20
#define FM_DEVICE -3

#define CB_ERASING_DEVICE 2
#define CB_PROGRAMMING 3
#define CB_VERIFYING 6

#define WRITE_CHUNK 1024
#define VERIFY_CHUNK 256

#pragma pack(push, 1)
typedef struct {
    double osc;
    int port, baudrate, selecteddevice, highspeed, clocks, halfduplex, hwconfig, hwt1, hwt2;
    unsigned char i2caddr;
    int maxbaudrate, usinginterface, interfacetype;
} fm_connectoptions;
#pragma pack(pop)

typedef struct {
    int result;
    unsigned char data[60];
    char details[400];
} fm_results;

typedef int (*fm_callback)(int status, unsigned int value, unsigned int value2, void *param);

static fm_results s_result;
static int s_fd = -1;
static unsigned int s_flash_size, s_sector_size;
static unsigned int s_short_timeout = 5, s_long_timeout = 10; /* seconds */

static fm_results *result(int code, const char *details)
{
    memset(&s_result, 0, sizeof s_result);
    s_result.result = code;
    snprintf(s_result.details, sizeof s_result.details, "%s", details);
    return &s_result;
}

/* Reads one line (without '\n') within the timeout; returns its length or -1. */
static int read_line(char *buf, int size, unsigned int seconds)
{
    int n = 0;
    struct timeval end, now;
    gettimeofday(&end, NULL);
    end.tv_sec += seconds;
    for (;;) {
        gettimeofday(&now, NULL);
        long left = (end.tv_sec - now.tv_sec) * 1000000L + (end.tv_usec - now.tv_usec);
        if (left <= 0)
            return -1;
        struct timeval tv = { left / 1000000L, left % 1000000L };
        fd_set fds;
        FD_ZERO(&fds);
        FD_SET(s_fd, &fds);
        if (select(s_fd + 1, &fds, NULL, NULL, &tv) <= 0)
            return -1;
        char c;
        if (read(s_fd, &c, 1) != 1)
            return -1;
        if (c == '\n') {
            buf[n] = 0;
            return n;
        }
        if (c != '\r' && n < size - 1)
            buf[n++] = c;
    }
}

static int send_line(const char *line)
{
    size_t len = strlen(line), done = 0;
    while (done < len) {
        ssize_t w = write(s_fd, line + done, len - done);
        if (w <= 0)
            return 0;
        done += w;
    }
    return write(s_fd, "\n", 1) == 1;
}

/* Sends a command and reads its answer; returns 1 when the answer starts with ok. */
static int command(const char *line, char *answer, int size, unsigned int seconds, const char *ok)
{
    return send_line(line) && read_line(answer, size, seconds) >= 0 && strncmp(answer, ok, strlen(ok)) == 0;
}

static void close_port(void)
{
    if (s_fd >= 0)
        close(s_fd);
    s_fd = -1;
}

static int open_port(int port, int baudrate)
{
    static const char *patterns[] = { "/dev/ttyUSB%d", "/dev/ttyACM%d", "/dev/ttyS%d" };
    char path[64];
    for (int i = 0; i < 3; i++) {
        snprintf(path, sizeof path, patterns[i], port);
        if (access(path, F_OK) == 0)
            break;
    }
    s_fd = open(path, O_RDWR | O_NOCTTY);
    if (s_fd < 0)
        return 0;
    struct termios t;
    if (tcgetattr(s_fd, &t) == 0) {
        cfmakeraw(&t);
        speed_t speed = baudrate >= 115200 ? B115200 : baudrate >= 57600 ? B57600 : baudrate >= 38400 ? B38400
                      : baudrate >= 19200 ? B19200 : B9600;
        cfsetspeed(&t, speed);
        tcsetattr(s_fd, TCSANOW, &t);
    }
    tcflush(s_fd, TCIOFLUSH);
    return 1;
}

/* The image of a HEX or S-record file: bytes and which addresses the file sets. */
typedef struct {
    unsigned char *data, *set;
    unsigned int size;
} image;

static int hexval(const char *s, int digits, unsigned int *out)
{
    unsigned int v = 0;
    for (int i = 0; i < digits; i++) {
        char c = s[i];
        int d = (c >= '0' && c <= '9') ? c - '0' : (c >= 'A' && c <= 'F') ? c - 'A' + 10 : (c >= 'a' && c <= 'f') ? c - 'a' + 10 : -1;
        if (d < 0)
            return 0;
        v = v * 16 + d;
    }
    *out = v;
    return 1;
}

static int image_put(image *img, unsigned int addr, const unsigned char *bytes, unsigned int count)
{
    if (addr + count > 0x1000000)
        return 0;
    if (addr + count > img->size) {
        unsigned int size = addr + count;
        img->data = realloc(img->data, size);
        img->set = realloc(img->set, size);
        memset(img->set + img->size, 0, size - img->size);
        img->size = size;
    }
    memcpy(img->data + addr, bytes, count);
    memset(img->set + addr, 1, count);
    return 1;
}

/* Reads an Intel HEX or Motorola S-record file; returns FM_OK or an error code. */
static int image_load(const char *path, image *img)
{
    memset(img, 0, sizeof *img);
    FILE *f = path ? fopen(path, "r") : NULL;
    if (!f)
        return FM_ERROR_FILE;
    char line[600];
    unsigned char bytes[256];
    unsigned int base = 0;
    int status = FM_OK;
    while (status == FM_OK && fgets(line, sizeof line, f)) {
        size_t len = strcspn(line, "\r\n");
        line[len] = 0;
        if (len == 0)
            continue;
        unsigned int count, sum = 0, v;
        if (line[0] == ':') {
            if (!hexval(line + 1, 2, &count) || len < 11 + 2 * count) { status = FM_ERROR_FILE; break; }
            for (unsigned int i = 0; i < count + 5; i++) {
                if (!hexval(line + 1 + 2 * i, 2, &v)) { status = FM_ERROR_FILE; break; }
                sum += v;
                if (i >= 4 && i < count + 4)
                    bytes[i - 4] = v;
            }
            if (status != FM_OK) break;
            if ((sum & 0xFF) != 0) { status = FM_ERROR_HEX_CHECKSUM; break; }
            unsigned int addr = 0, type = 0;
            hexval(line + 3, 4, &addr);
            hexval(line + 7, 2, &type);
            if (type == 0 && !image_put(img, base + addr, bytes, count)) status = FM_ERROR_FILE;
            else if (type == 1) break;
            else if (type == 2) base = ((bytes[0] << 8) | bytes[1]) << 4;
            else if (type == 4) base = ((bytes[0] << 8) | bytes[1]) << 16;
        } else if (line[0] == 'S') {
            char type = line[1];
            int alen = (type == '1' || type == '9') ? 2 : (type == '2' || type == '8') ? 3 : (type == '3' || type == '7') ? 4 : 0;
            if (!hexval(line + 2, 2, &count) || len < 4 + 2 * count || count < 1) { status = FM_ERROR_FILE; break; }
            sum = count;
            for (unsigned int i = 0; i < count; i++) {
                if (!hexval(line + 4 + 2 * i, 2, &v)) { status = FM_ERROR_FILE; break; }
                sum += v;
                bytes[i] = v;
            }
            if (status != FM_OK) break;
            if ((sum & 0xFF) != 0xFF) { status = FM_ERROR_HEX_CHECKSUM; break; }
            if (alen && type <= '3') {
                unsigned int addr = 0;
                for (int i = 0; i < alen; i++)
                    addr = (addr << 8) | bytes[i];
                if (!image_put(img, addr, bytes + alen, count - 1 - alen)) status = FM_ERROR_FILE;
            }
        } else {
            status = FM_ERROR_FILE;
        }
    }
    fclose(f);
    if (status == FM_OK && img->size == 0)
        status = FM_ERROR_FILE;
    return status;
}

static void image_free(image *img)
{
    free(img->data);
    free(img->set);
}

/* Finds the next run of set bytes from *addr, at most max long; returns its length (0 at the end). */
static unsigned int image_next_run(const image *img, unsigned int *addr, unsigned int max)
{
    while (*addr < img->size && !img->set[*addr])
        (*addr)++;
    unsigned int n = 0;
    while (*addr + n < img->size && img->set[*addr + n] && n < max)
        n++;
    return n;
}

fm_results *_fm_connect(fm_connectoptions *options, int optionssize)
{
    char line[128], answer[128];
    if (!options || optionssize != (int)sizeof(fm_connectoptions))
        return result(FM_ERROR_INVALID_PARAMS, "Invalid connect options");
    close_port();
    if (!open_port(options->port, options->baudrate))
        return result(FM_ERROR_PORT, "Cannot open the serial port");
    snprintf(line, sizeof line, "SYNC %d %d", options->selecteddevice, (int)(options->osc * 1000));
    /* An application that is not a bootloader gives no answer; one second is enough to tell. */
    if (!command(line, answer, sizeof answer, 1, "OK ")
        || sscanf(answer + 3, "%u %u", &s_flash_size, &s_sector_size) != 2 || s_sector_size == 0) {
        close_port();
        return result(FM_ERROR_CONNECT, "No bootloader answered");
    }
    return result(FM_OK, "Connected");
}

void _fm_set_timeouts(unsigned int shortTimeout, unsigned int longTimeout)
{
    s_short_timeout = shortTimeout;
    s_long_timeout = longTimeout;
}

void _fm_set_default_timeouts(void)
{
    s_short_timeout = 5;
    s_long_timeout = 10;
}

fm_results *_fm_erase(int mode, unsigned int blocks, int protectisp, fm_callback callback, void *callbackparam, const char *path)
{
    char line[64], answer[128];
    if (s_fd < 0)
        return result(FM_ERROR_CONNECT, "Not connected");
    if (mode != FM_DEVICE)
        return result(FM_ERROR_INVALID_PARAMS, "Only a device erase is supported");
    unsigned int sectors = s_flash_size / s_sector_size;
    for (unsigned int sector = 0; sector < sectors; sector++) {
        snprintf(line, sizeof line, "E %u", sector);
        if (!command(line, answer, sizeof answer, s_long_timeout, "OK"))
            return result(FM_ERROR_CMD, "Erase failed");
        if (callback && !callback(CB_ERASING_DEVICE, sector, sectors, callbackparam))
            return result(FM_ERROR_CANCELLED, "Cancelled");
    }
    return result(FM_OK, "Erased");
}

fm_results *_fm_program(const char *path, int checksums, int fill, unsigned char fillbyte, int protectisp,
                        const char *jitcmd, const char *jitoptions, int jittimeout, int finishopt,
                        unsigned int options, fm_callback callback, void *callbackparam)
{
    static char line[16 + 2 * WRITE_CHUNK];
    char answer[128];
    image img;
    if (s_fd < 0)
        return result(FM_ERROR_CONNECT, "Not connected");
    int status = image_load(path, &img);
    if (status != FM_OK) {
        image_free(&img);
        return result(status, "Cannot read the firmware file");
    }
    unsigned int addr = 0, n;
    while (status == FM_OK && (n = image_next_run(&img, &addr, WRITE_CHUNK)) > 0) {
        int len = sprintf(line, "W %X ", addr);
        for (unsigned int i = 0; i < n; i++)
            len += sprintf(line + len, "%02X", img.data[addr + i]);
        if (!command(line, answer, sizeof answer, s_short_timeout, "OK"))
            status = FM_ERROR_PROGRAM;
        else if (callback && !callback(CB_PROGRAMMING, addr, img.size, callbackparam))
            status = FM_ERROR_CANCELLED;
        addr += n;
    }
    image_free(&img);
    return result(status, status == FM_OK ? "Programmed" : "Programming failed");
}

fm_results *_fm_verify(const char *path, int ignorechecksumlocs, fm_callback callback, void *callbackparam)
{
    char line[64];
    static char answer[16 + 2 * VERIFY_CHUNK];
    image img;
    if (s_fd < 0)
        return result(FM_ERROR_CONNECT, "Not connected");
    int status = image_load(path, &img);
    if (status != FM_OK) {
        image_free(&img);
        return result(status, "Cannot read the firmware file");
    }
    unsigned int addr = 0, n, v;
    while (status == FM_OK && (n = image_next_run(&img, &addr, VERIFY_CHUNK)) > 0) {
        snprintf(line, sizeof line, "R %X %u", addr, n);
        if (!command(line, answer, sizeof answer, s_short_timeout, "D ") || strlen(answer) != 2 + 2 * n) {
            status = FM_ERROR_CMD;
            break;
        }
        for (unsigned int i = 0; i < n; i++)
            if (!hexval(answer + 2 + 2 * i, 2, &v) || v != img.data[addr + i])
                status = FM_ERROR_VERIFY;
        if (status == FM_OK && callback && !callback(CB_VERIFYING, addr, img.size, callbackparam))
            status = FM_ERROR_CANCELLED;
        addr += n;
    }
    image_free(&img);
    return result(status, status == FM_OK ? "Verified" : "Verify failed");
}

fm_results *_fm_disconnect(void)
{
    char answer[128];
    if (s_fd >= 0) {
        command("Q", answer, sizeof answer, 1, "OK");
        close_port();
    }
    return result(FM_OK, "Disconnected");
}
