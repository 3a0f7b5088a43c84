/* Stand-in for a serial driver's modem lines: an LD_PRELOAD library for Mono, whose SerialPort.Open()
   sets DTR and RTS through TIOCMGET/TIOCMSET, which a pseudo-terminal does not have. Only where the
   real ioctl fails with ENOTTY for those two requests does it answer success (TIOCMGET: no lines set);
   every other call is passed on untouched. Build: gcc -shared -fPIC -o ptyshim.so ptyshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, void *);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real)
        real = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int result = real(fd, request, arg);
    if (result == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET))
    {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return result;
}
