/* Stand-in for the Windows network library (mpr.dll) on Linux: WNetAddConnection2 and
   WNetCancelConnection2 for connections to \\server. The servers, their users and passwords are
   read from the share-accounts file that the environment variable SELSAREN_SHARE_ACCOUNTS names,
   one "server user password" line each; the answers are Win32's error codes. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define NO_ERROR 0
#define ERROR_BAD_NETPATH 53
#define ERROR_INVALID_PASSWORD 86
#define ERROR_LOGON_FAILURE 1326
#define ERROR_NOT_CONNECTED 2250
#define MAX_CONNECTIONS 64

typedef struct
{
    int dwScope, dwType, dwDisplayType, dwUsage;
    const char *lpLocalName, *lpRemoteName, *lpComment, *lpProvider;
} NETRESOURCE;

static char connected[MAX_CONNECTIONS][256];

static const char *server_of(const char *remote)
{
    while (*remote == '\\' || *remote == '/')
        remote++;
    return remote;
}

int WNetAddConnection2(NETRESOURCE *resource, const char *password, const char *user, int flags)
{
    const char *server = server_of(resource->lpRemoteName);
    const char *path = getenv("SELSAREN_SHARE_ACCOUNTS");
    FILE *accounts = path ? fopen(path, "r") : 0;
    char line[1024], s[256], u[256], p[256];
    int result = ERROR_BAD_NETPATH, i;

    while (accounts && fgets(line, sizeof line, accounts))
    {
        if (sscanf(line, "%255s %255s %255s", s, u, p) != 3 || strcasecmp(s, server) != 0)
            continue;
        if (result == ERROR_BAD_NETPATH)
            result = ERROR_LOGON_FAILURE;
        if (user && strcasecmp(u, user) == 0)
        {
            result = password && strcmp(p, password) == 0 ? NO_ERROR : ERROR_INVALID_PASSWORD;
            break;
        }
    }
    if (accounts)
        fclose(accounts);

    for (i = 0; result == NO_ERROR && i < MAX_CONNECTIONS; i++)
    {
        if (connected[i][0] == 0 || strcasecmp(connected[i], server) == 0)
        {
            snprintf(connected[i], sizeof connected[i], "%s", server);
            break;
        }
    }
    return result;
}

int WNetCancelConnection2(const char *name, int flags, int force)
{
    const char *server = server_of(name);
    int i;
    for (i = 0; i < MAX_CONNECTIONS; i++)
    {
        if (connected[i][0] != 0 && strcasecmp(connected[i], server) == 0)
        {
            connected[i][0] = 0;
            return NO_ERROR;
        }
    }
    return ERROR_NOT_CONNECTED;
}
