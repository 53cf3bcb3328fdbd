/* Stand-in for Windows' kernel32.dll, which these machines lack: only GetDiskFreeSpaceExA, with
   the signature that Utils declares, answered from statvfs. src/SnapSetup.csproj builds it into
   libkernel32.so beside SnapSetup.exe; App.config maps kernel32.dll to it under Mono. */
#include <sys/statvfs.h>

long long GetDiskFreeSpaceExA(const char *directory, long long *freeToCaller, long long *total,
                              long long *totalFree)
{
    struct statvfs fs;
    if (directory == 0 || statvfs(directory, &fs) != 0)
        return 0;
    *freeToCaller = (long long)fs.f_bavail * fs.f_frsize;
    *total = (long long)fs.f_blocks * fs.f_frsize;
    *totalFree = (long long)fs.f_bfree * fs.f_frsize;
    return 1;
}
