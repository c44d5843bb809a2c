/*
 * Stand-in for Windows logon (a sign-in service, not rebuilt here): LogonUser from advapi32.dll and
 * CloseHandle from kernel32.dll, built as libadvapi32.so and libkernel32.so beside the assemblies.
 * LogonUser refuses an empty user name and otherwise succeeds with the current process's uid as the
 * token, which Mono's WindowsIdentity takes as a uid, so impersonating it keeps the same user.
 */
#include <stdint.h>
#include <unistd.h>

int LogonUser(const uint16_t *userName, const uint16_t *domain, const uint16_t *password,
	int logonType, int logonProvider, intptr_t *accessToken)
{
	if (userName == 0 || userName[0] == 0)
		return 0;

	*accessToken = (intptr_t)getuid();
	return 1;
}

int CloseHandle(intptr_t handle)
{
	return 1;
}
