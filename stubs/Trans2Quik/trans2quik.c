/* Stand-in for the QUIK transaction library TRANS2QUIK_{0..9}_64.DLL and for the QUIK terminal it
 * talks to. Like the ten libraries, it is built once per copy (libtrans2quik.so for copy 0,
 * libtrans2quik_N.so for copy N, mapped by Adapter.dll.config), so each copy has its own connection
 * and reply callback. The terminal is found when its program file info.exe stands at the
 * connection's path (the folder or the file itself); while connected, transactions are taken. No
 * exchange stands behind the terminal: its answer to a transaction comes from whoever plays the
 * terminal (QUIK_REPLY of that copy, called by tests) and reaches the program through the reply
 * callback; the status callback is never called, and the terminal's tables (orders, deals,
 * positions) reach the program through its DDE export. Without the terminal it answers as the
 * library does without one. */
#include <stdio.h>
#include <string.h>
#include <unistd.h>

#define TRANS2QUIK_SUCCESS 0
#define TRANS2QUIK_QUIK_TERMINAL_NOT_FOUND 2
#define TRANS2QUIK_DLL_NOT_CONNECTED 7
#define TRANS2QUIK_QUIK_CONNECTED 8
#define TRANS2QUIK_DLL_CONNECTED 10

/* connections of this copy to terminals open now */
static int connections;

typedef void (*reply_callback)(int result, int ext, int reply_code, unsigned int trans_id,
    unsigned long long order_num, const char *message, void *descriptor);
/* the reply callback this copy set last */
static reply_callback on_reply;

static int answer(int result, int *ext, char *message, unsigned int size, const char *text)
{
    if (ext) *ext = 0;
    if (message && size > 0) {
        strncpy(message, text, size - 1);
        message[size - 1] = 0;
    }
    return result;
}

#define NOT_CONNECTED(ext, message, size) \
    answer(TRANS2QUIK_DLL_NOT_CONNECTED, ext, message, size, "Not connected to QUIK terminal")

/* the terminal's program file at the path, or the path is that file */
static int terminal_at(const char *path)
{
    char file[4096];
    size_t len = path ? strlen(path) : 0;
    if (len == 0) return 0;
    if (len >= 8 && strcmp(path + len - 8, "info.exe") == 0) return access(path, F_OK) == 0;
    snprintf(file, sizeof file, "%s/info.exe", path);
    return access(file, F_OK) == 0;
}

int TRANS2QUIK_CONNECT(const char *path, int *ext, char *message, unsigned int size)
{
    if (!terminal_at(path))
        return answer(TRANS2QUIK_QUIK_TERMINAL_NOT_FOUND, ext, message, size, "QUIK terminal not found");
    connections++;
    return answer(TRANS2QUIK_SUCCESS, ext, message, size, "Connected to QUIK terminal");
}

int TRANS2QUIK_IS_QUIK_CONNECTED(int *ext, char *message, unsigned int size)
{
    return connections > 0 ? answer(TRANS2QUIK_QUIK_CONNECTED, ext, message, size, "") : NOT_CONNECTED(ext, message, size);
}

int TRANS2QUIK_IS_DLL_CONNECTED(int *ext, char *message, unsigned int size)
{
    return connections > 0 ? answer(TRANS2QUIK_DLL_CONNECTED, ext, message, size, "") : NOT_CONNECTED(ext, message, size);
}

int TRANS2QUIK_DISCONNECT(int *ext, char *message, unsigned int size)
{
    if (connections == 0) return NOT_CONNECTED(ext, message, size);
    connections--;
    return answer(TRANS2QUIK_SUCCESS, ext, message, size, "Disconnected from QUIK terminal");
}

int TRANS2QUIK_SEND_SYNC_TRANSACTION(const char *transaction, int *reply, int *transId,
    unsigned long long *orderNum, char *result, unsigned int resultSize, int *ext, char *message, unsigned int size)
{
    if (result && resultSize > 0) result[0] = 0;
    return NOT_CONNECTED(ext, message, size);
}

int TRANS2QUIK_SEND_ASYNC_TRANSACTION(const char *transaction, int *ext, char *message, unsigned int size)
{
    return connections > 0 ? answer(TRANS2QUIK_SUCCESS, ext, message, size, "") : NOT_CONNECTED(ext, message, size);
}

int TRANS2QUIK_SET_TRANSACTIONS_REPLY_CALLBACK(void *callback, int *ext, char *message, unsigned int size)
{
    on_reply = (reply_callback)callback;
    return answer(TRANS2QUIK_SUCCESS, ext, message, size, "");
}

/* The terminal answers a transaction it has taken: reply code (3 - executed), order number, text. */
void QUIK_REPLY(int reply_code, unsigned int trans_id, unsigned long long order_num, const char *message)
{
    if (on_reply && connections > 0) on_reply(TRANS2QUIK_SUCCESS, 0, reply_code, trans_id, order_num, message, 0);
}

int TRANS2QUIK_SET_CONNECTION_STATUS_CALLBACK(void *callback, int *ext, char *message, unsigned int size)
{
    return answer(TRANS2QUIK_SUCCESS, ext, message, size, "");
}

/* Fields of a transaction reply: a reply carries no descriptor, so there is nothing to read. */
const char *TRANS2QUIK_TRANSACTION_REPLY_CLASS_CODE(void *reply) { return 0; }
const char *TRANS2QUIK_TRANSACTION_REPLY_SEC_CODE(void *reply) { return 0; }
const char *TRANS2QUIK_TRANSACTION_REPLY_FIRMID(void *reply) { return 0; }
const char *TRANS2QUIK_TRANSACTION_REPLY_ACCOUNT(void *reply) { return 0; }
const char *TRANS2QUIK_TRANSACTION_REPLY_CLIENT_CODE(void *reply) { return 0; }
const char *TRANS2QUIK_TRANSACTION_REPLY_BROKERREF(void *reply) { return 0; }
const char *TRANS2QUIK_TRANSACTION_REPLY_EXCHANGE_CODE(void *reply) { return 0; }
double TRANS2QUIK_TRANSACTION_REPLY_PRICE(void *reply) { return 0; }
long long TRANS2QUIK_TRANSACTION_REPLY_QUANTITY(void *reply) { return 0; }
long long TRANS2QUIK_TRANSACTION_REPLY_BALANCE(void *reply) { return 0; }
