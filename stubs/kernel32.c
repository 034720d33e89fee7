/*
 * Stand-in for the two calls of Windows' kernel32.dll that INFUNLTD.GetNumDevicesRS232 makes to
 * probe the COM ports; Windows is a host these machines lack. The build compiles it into
 * libkernel32.so beside each program and test, which Mono loads for DllImport("kernel32.dll").
 * CreateFile opens \\.\COMn as the file COMn in the folder that INFUNLTD_COM names.
 */
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define INVALID_HANDLE_VALUE ((intptr_t)-1)

intptr_t CreateFile(const char *lpFileName, unsigned int dwDesiredAccess, unsigned int dwShareMode,
	void *lpSecurityAttributes, unsigned int dwCreationDisposition, unsigned int dwFlagsAndAttributes,
	void *hTemplateFile)
{
	char path[4096];
	const char *folder = getenv("INFUNLTD_COM");
	int fd;

	if (folder == NULL || *folder == '\0' || strncmp(lpFileName, "\\\\.\\COM", 7) != 0)
		return INVALID_HANDLE_VALUE;
	snprintf(path, sizeof path, "%s/%s", folder, lpFileName + 4);
	fd = open(path, O_RDWR);
	return fd < 0 ? INVALID_HANDLE_VALUE : (intptr_t)fd;
}

int CloseHandle(intptr_t hObject)
{
	return hObject != INVALID_HANDLE_VALUE && close((int)hObject) == 0;
}
