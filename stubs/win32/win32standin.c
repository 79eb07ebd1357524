/*
 * Stand-in for the Win32 DLLs that the programs call and this machine lacks, mapped by Mono
 * dllmap entries in each program's and library's config: Ole32 CoInitializeSecurity, the
 * Scripting runtime's FileSystemObject that Ole32 CoCreateInstance creates (mapped for Mono's own
 * COM activation in bin/mono.config), the
 * product's Permission.dll SetAccessRightsAtOnce, mpr WNetGetConnection, kernel32
 * GetShortPathNameW and the advapi32 LSA calls that grant the right to log on as a service.
 * Each answers what Windows answers on success, or where the feature is absent. Strings marked
 * Unicode arrive as UTF-16; Mono reads errno as the last Win32 error.
 */
#define _XOPEN_SOURCE 500
#include <errno.h>
#include <ftw.h>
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

/* Copies a Windows path with backslashes read as slashes into path, which holds size bytes, when
   it fits. Returns the length of the Windows path: size or more when it does not fit. */
static size_t UnixPath(const WCHAR *windowsPath, char *path, size_t size)
{
    size_t length = 0;
    while (windowsPath[length]) length++;
    if (length >= size) return length;
    for (size_t i = 0; i <= length; i++) path[i] = windowsPath[i] == '\\' ? '/' : (char)windowsPath[i];
    return length;
}

/* COM objects: a method table, the interface they answer besides IUnknown, their references and,
   for a folder, its path. */
typedef struct { uint32_t data1; uint16_t data2, data3; uint8_t data4[8]; } GUID;
typedef struct comobject { void **methods; const GUID *iid; unsigned references; char path[4096]; } comobject;
static const GUID IID_IUnknown = { 0, 0, 0, { 0xc0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID CLSID_FileSystemObject = { 0x0d43fe01, 0xf093, 0x11cf, { 0x89, 0x40, 0x00, 0xa0, 0xc9, 0x05, 0x42, 0x28 } };
static const GUID IID_FileSystemObject = { 0x2a0b9d10, 0x4b87, 0x11d3, { 0xa9, 0x7a, 0x00, 0x10, 0x4b, 0x36, 0x5c, 0x9f } };
static const GUID IID_Folder = { 0xc7c3f5a1, 0x88a3, 0x11d0, { 0xab, 0xcb, 0x00, 0xa0, 0xc9, 0x0f, 0xff, 0xc0 } };
#define E_NOINTERFACE 0x80004002
#define REGDB_E_CLASSNOTREG 0x80040154
#define CTL_E_PATHNOTFOUND 0x800a004c

static int QueryInterface(comobject *self, const GUID *iid, void **object)
{
    if (memcmp(iid, &IID_IUnknown, sizeof(GUID)) != 0 && memcmp(iid, self->iid, sizeof(GUID)) != 0) {
        *object = NULL;
        return E_NOINTERFACE;
    }
    self->references++;
    *object = self;
    return 0;
}

static unsigned AddRef(comobject *self)
{
    return ++self->references;
}

static unsigned Release(comobject *self)
{
    unsigned references = --self->references;
    if (references == 0) free(self);
    return references;
}

static comobject *NewObject(void **methods, const GUID *iid)
{
    comobject *object = calloc(1, sizeof(comobject));
    object->methods = methods;
    object->iid = iid;
    object->references = 1;
    return object;
}

/* Folder.Size: the bytes of all files below the folder. */
static double folderSize;

static int AddFileSize(const char *path, const struct stat *info, int type, struct FTW *walk)
{
    if (type == FTW_F) folderSize += info->st_size;
    return 0;
}

static int Folder_get_Size(comobject *self, double *size)
{
    folderSize = 0;
    if (nftw(self->path, AddFileSize, 16, FTW_PHYS) != 0) return CTL_E_PATHNOTFOUND;
    *size = folderSize;
    return 0;
}

static void *folderMethods[] = { QueryInterface, AddRef, Release, Folder_get_Size };

/* FileSystemObject.GetFolder: the folder at a path, with backslashes read as slashes; a path that
   is no folder fails with "Path not found". */
static int FileSystemObject_GetFolder(comobject *self, const WCHAR *folderPath, comobject **folder)
{
    char path[4096];
    struct stat info;
    if (UnixPath(folderPath, path, sizeof(path)) >= sizeof(path) || stat(path, &info) != 0 || !S_ISDIR(info.st_mode))
        return CTL_E_PATHNOTFOUND;
    *folder = NewObject(folderMethods, &IID_Folder);
    strcpy((*folder)->path, path);
    return 0;
}

static void *fileSystemObjectMethods[] = { QueryInterface, AddRef, Release, FileSystemObject_GetFolder };

/* Only the FileSystemObject is registered here. */
int CoCreateInstance(const GUID *clsid, void *outer, unsigned context, const GUID *iid, void **object)
{
    comobject *fileSystem;
    int result;
    if (memcmp(clsid, &CLSID_FileSystemObject, sizeof(GUID)) != 0) return REGDB_E_CLASSNOTREG;
    fileSystem = NewObject(fileSystemObjectMethods, &IID_FileSystemObject);
    result = QueryInterface(fileSystem, iid, object);
    Release(fileSystem);
    return result;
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
    char path[4096];
    struct stat info;
    size_t length = UnixPath(longPath, path, sizeof(path));
    if (length >= sizeof(path)) { errno = 206; return 0; }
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
