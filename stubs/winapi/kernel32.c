/*
 * Stand-in for the Windows host's kernel32.dll under Mono (not the real Windows API).
 * Mono maps "kernel32.dll" here through the calling assembly's .dll.config (dllmap).
 * Only the calls the project makes: OSCustomVersion.GetOSVersion (run by the licence center's
 * splash step) asks GetVersionEx for the product type. It answers as Windows 7 SP1
 * workstation would, in the OSVERSIONINFOEXA layout the caller passes.
 */
#include <stdint.h>
#include <string.h>

typedef struct {
    uint32_t dwOSVersionInfoSize;
    uint32_t dwMajorVersion;
    uint32_t dwMinorVersion;
    uint32_t dwBuildNumber;
    uint32_t dwPlatformId;
    char szCSDVersion[128];
    uint16_t wServicePackMajor;
    uint16_t wServicePackMinor;
    uint16_t wSuiteMask;
    uint8_t wProductType;
    uint8_t wReserved;
} OSVERSIONINFOEXA;

int GetVersionEx(OSVERSIONINFOEXA *info)
{
    info->dwMajorVersion = 6;
    info->dwMinorVersion = 1;
    info->dwBuildNumber = 7601;
    info->dwPlatformId = 2; /* VER_PLATFORM_WIN32_NT */
    memset(info->szCSDVersion, 0, sizeof(info->szCSDVersion));
    strcpy(info->szCSDVersion, "Service Pack 1");
    info->wServicePackMajor = 1;
    info->wServicePackMinor = 0;
    info->wSuiteMask = 0x100; /* VER_SUITE_SINGLEUSERTS */
    info->wProductType = 1;   /* VER_NT_WORKSTATION */
    info->wReserved = 0;
    return 1;
}
