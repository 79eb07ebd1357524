/*
 * Stand-in for the Win32 DLLs that the programs call and this machine lacks, mapped by Mono
 * dllmap entries in each program's and library's config: Ole32 CoInitializeSecurity, the
 * product's Permission.dll SetAccessRightsAtOnce, mpr WNetGetConnection, kernel32
 * GetShortPathNameW and the advapi32 LSA calls that grant the right to log on as a service.
 * Each answers what Windows answers on success, or where the feature is absent. Strings marked
 * Unicode arrive as UTF-16; Mono reads errno as the last Win32 error.
 */
#include <errno.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

typedef uint16_t WCHAR;

/* COM security of the process: S_OK. */
int CoInitializeSecurity(void *sd, int authSvcCount, void *authSvc, void *reserved1, unsigned authnLevel,
                         unsigned impLevel, void *authList, unsigned capabilities, void *reserved3)
{
    return 0;
}

/* DCOM access rights of an application id: granted. */
int SetAccessRightsAtOnce(const char *appId)
{
    return 1;
}

/* No drive letters are mapped to network shares here: ERROR_NOT_CONNECTED. */
int WNetGetConnection(const char *localName, char *remoteName, int *length)
{
    return 2250;
}

/* On a volume without 8.3 names the short path is the long path; a missing path fails with
   ERROR_FILE_NOT_FOUND. Returns the length copied, or the size needed with its terminator. */
unsigned GetShortPathNameW(const WCHAR *longPath, WCHAR *shortPath, unsigned bufferLength)
{
    size_t length = 0;
    char path[4096];
    struct stat info;
    while (longPath[length]) length++;
    if (length >= sizeof(path)) { errno = 206; return 0; }
    for (size_t i = 0; i <= length; i++) path[i] = longPath[i] == '\\' ? '/' : (char)longPath[i];
    if (stat(path, &info) != 0) { errno = 2; return 0; }
    if (bufferLength <= length) return (unsigned)length + 1;
    memmove(shortPath, longPath, (length + 1) * sizeof(WCHAR));
    return (unsigned)length;
}

/* LSA: the local policy opens, every account name resolves to a SID of this computer, and
   rights are granted. Status 0 is STATUS_SUCCESS. */
typedef struct { uint16_t length; uint16_t maximumLength; WCHAR *buffer; } LSA_UNICODE_STRING;
typedef struct { int use; void *sid; int domainIndex; unsigned flags; } LSA_TRANSLATED_SID2;

unsigned LsaOpenPolicy(LSA_UNICODE_STRING *systemName, void *objectAttributes, unsigned desiredAccess, void **policy)
{
    *policy = malloc(1);
    return 0;
}

unsigned LsaLookupNames2(void *policy, unsigned flags, unsigned count, LSA_UNICODE_STRING *names,
                         void **referencedDomains, LSA_TRANSLATED_SID2 **sids)
{
    /* S-1-5-21-0-0-0-1000: revision 1, five sub-authorities, NT authority 5. */
    static const unsigned char localSid[] = { 1, 5, 0, 0, 0, 0, 0, 5, 21, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0,
                                              0, 0, 0, 0, 0xe8, 3, 0, 0 };
    *referencedDomains = malloc(1);
    *sids = calloc(count, sizeof(LSA_TRANSLATED_SID2) + sizeof(localSid));
    for (unsigned i = 0; i < count; i++) {
        unsigned char *sid = (unsigned char *)(*sids + count) + i * sizeof(localSid);
        memcpy(sid, localSid, sizeof(localSid));
        (*sids)[i].use = 1; /* SidTypeUser */
        (*sids)[i].sid = sid;
    }
    return 0;
}

unsigned LsaAddAccountRights(void *policy, void *accountSid, LSA_UNICODE_STRING *rights, unsigned count)
{
    return 0;
}

unsigned LsaFreeMemory(void *buffer)
{
    free(buffer);
    return 0;
}

unsigned LsaClose(void *policy)
{
    free(policy);
    return 0;
}

unsigned LsaNtStatusToWinError(unsigned status)
{
    return status;
}
