/* Stand-in for the Transaq XML connector library (txmlconnector64_N.dll, loaded by TXmlConnector2..5):
   no Transaq server is here, so it answers as a server it cannot reach. A connect command is accepted
   and followed by server_status connected="error"; every other command is refused. */
#include <stdlib.h>
#include <string.h>

typedef int (*callback_t)(char *data);
typedef int (*callback_ex_t)(char *data, void *user);

static callback_t on_data;
static callback_ex_t on_data_ex;
static void *on_data_user;

static char *copy(const char *text)
{
    char *res = malloc(strlen(text) + 1);
    strcpy(res, text);
    return res;
}

int SetCallback(callback_t callback) { on_data = callback; return 1; }
int SetCallbackEx(callback_ex_t callback, void *user) { on_data_ex = callback; on_data_user = user; return 1; }
char *Initialize(const char *path, int level) { return NULL; }
char *UnInitialize(void) { return NULL; }
char *SetLogLevel(int level) { return NULL; }
int FreeMemory(char *data) { free(data); return 1; }

char *SendCommand(const char *command)
{
    if (strstr(command, "id='connect'") || strstr(command, "id=\"connect\"")) {
        const char *status = "<server_status connected=\"error\">no server</server_status>";
        if (on_data) on_data(copy(status));
        else if (on_data_ex) on_data_ex(copy(status), on_data_user);
        return copy("<result success=\"true\"/>");
    }
    return copy("<result success=\"false\"><message>not connected</message></result>");
}
