/* LD_PRELOAD shim for running CallaRen against the gas-detector controller stand-in on a pseudo-terminal:
   Mono's SerialPort.Open sets DTR/RTS with ioctl TIOCMGET/TIOCMSET (also TIOCMBIS/TIOCMBIC), which a pty
   rejects. When one of those fails on a pty slave (major 136..143), report success instead; TIOCMGET then
   reads DTR, RTS, CTS, DSR and CD as set. Every other call goes to the real ioctl unchanged. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    struct stat st;
    int rc;

    va_start(ap, req);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    rc = real(fd, req, arg);
    if (rc == 0 || (req != TIOCMGET && req != TIOCMSET && req != TIOCMBIS && req != TIOCMBIC))
        return rc;
    if (fstat(fd, &st) != 0 || !S_ISCHR(st.st_mode) || major(st.st_rdev) < 136 || major(st.st_rdev) > 143)
        return rc;
    if (req == TIOCMGET && arg)
        *(int *)arg = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
    return 0;
}
