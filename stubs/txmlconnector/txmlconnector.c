/* Stand-in for the Transaq XML connector library (txmlconnector64_N.dll, loaded by TXmlConnector2..5)
   and for the Transaq server behind it, which is not rebuilt here. A connect command with a login
   connects (server_status connected="true"); then the server takes new orders and cancels and keeps
   one order book per board and security code: an order matches the resting orders of the other
   side whose price it reaches (a price of 0 reaches any), at their price, oldest first; what a
   market order (price 0) does not meet is cancelled at once, it never rests. Each order
   change comes back as <orders>, each match as <trades> for both orders, through the callback. A
   subscription to quotations answers with <quotations> of the security (best resting bid and offer,
   0 without one, the last deal price and <time>, this machine's time at that deal), then sends the
   fields that change. The server lists its
   securities (<securities>: secid, code, board; every one with 2 decimals, a price step of 0.01 and
   a lot of 1) at connect, and each new one as it first appears. A stop order (newstoporder with a
   <stoploss>: activation price, order price, 0 or <bymarket/> for a market order) watches the deals
   of its security under its own transactionid, reported as <stoporders> (status watching); a deal
   that reaches its activation price (a sell stop at or below, a buy stop at or above) turns it into
   a new order, and it reports sl_executed with the order's number (activeorderno). cancelstoporder
   cancels a watching one (status cancelled). Take-profit stop orders are not served.
   Without a connection every command but connect is refused. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef int (*callback_t)(char *data);
typedef int (*callback_ex_t)(char *data, void *user);

static callback_t on_data;
static callback_ex_t on_data_ex;
static void *on_data_user;
static int connected;

typedef struct {
    long transactionid, orderno;
    char board[32], seccode[32], client[64], brokerref[64], buysell[2], status[16];
    double price, quantity, balance;
} order_t;

#define MAX_ORDERS 4096
static order_t orders[MAX_ORDERS];
static int order_count;
static long last_trade, last_transaction; /* orders and stop orders share the transaction numbers */

typedef struct {
    long transactionid, activeorderno;
    char board[32], seccode[32], client[64], brokerref[64], buysell[2], status[16];
    double activation, orderprice, quantity;
} stop_t;

#define MAX_STOPS 1024
static stop_t stops[MAX_STOPS];
static int stop_count;

typedef struct {
    char board[32], seccode[32];
    int subscribed;
    double last, bid, offer, sent_last; /* last deal price; bid, offer and last deal price sent */
    time_t deal, sent_deal; /* time of the last deal and the one sent */
} security_t;

#define MAX_SECURITIES 256
static security_t securities[MAX_SECURITIES];
static int security_count;

static char *copy(const char *text)
{
    char *res = malloc(strlen(text) + 1);
    strcpy(res, text);
    return res;
}

static void report(const char *data)
{
    if (on_data) on_data(copy(data));
    else if (on_data_ex) on_data_ex(copy(data), on_data_user);
}

static char *result(int success, const char *message)
{
    char text[512];
    if (success) return copy("<result success=\"true\"/>");
    snprintf(text, sizeof text, "<result success=\"false\"><message>%s</message></result>", message);
    return copy(text);
}

/* text of the first <name>...</name> of the command ("" when there is none) */
static void element(const char *command, const char *name, char *value, size_t size)
{
    char open[64], close[64];
    const char *start, *end;
    snprintf(open, sizeof open, "<%s>", name);
    snprintf(close, sizeof close, "</%s>", name);
    value[0] = 0;
    if (!(start = strstr(command, open)) || !(end = strstr(start, close))) return;
    start += strlen(open);
    if ((size_t)(end - start) >= size) end = start + size - 1;
    memcpy(value, start, end - start);
    value[end - start] = 0;
}

static void now(char *text, size_t size)
{
    time_t t = time(NULL);
    strftime(text, size, "%d.%m.%Y %H:%M:%S", localtime(&t));
}

/* a security of the server's list; its secid is its place in the list */
static void report_security(const security_t *s)
{
    char text[512];
    snprintf(text, sizeof text, "<securities><security secid=\"%d\" active=\"true\"><seccode>%s</seccode><board>%s</board>"
        "<decimals>2</decimals><minstep>0.01</minstep><lotsize>1</lotsize></security></securities>",
        (int)(s - securities) + 1, s->seccode, s->board);
    report(text);
}

/* the security of the board and code, added to the list and reported at its first use (NULL when the table is full) */
static security_t *security(const char *board, const char *seccode)
{
    int i;
    for (i = 0; i < security_count; i++)
        if (!strcmp(securities[i].board, board) && !strcmp(securities[i].seccode, seccode)) return &securities[i];
    if (security_count == MAX_SECURITIES) return NULL;
    memset(&securities[security_count], 0, sizeof securities[0]);
    strcpy(securities[security_count].board, board);
    strcpy(securities[security_count].seccode, seccode);
    report_security(&securities[security_count]);
    return &securities[security_count++];
}

/* quotation of a subscribed security from the book: every field, or only those that changed */
static void report_quotation(security_t *s, int all)
{
    char text[512], *end;
    double bid = 0, offer = 0;
    int i;
    if (!s || !s->subscribed) return;
    for (i = 0; i < order_count; i++) {
        const order_t *o = &orders[i];
        if (strcmp(o->status, "active") || o->price <= 0 || strcmp(o->board, s->board) || strcmp(o->seccode, s->seccode))
            continue;
        if (o->buysell[0] == 'B' && o->price > bid) bid = o->price;
        if (o->buysell[0] == 'S' && (offer == 0 || o->price < offer)) offer = o->price;
    }
    if (!all && bid == s->bid && offer == s->offer && s->last == s->sent_last && s->deal == s->sent_deal) return;
    end = text + sprintf(text, "<quotations><quotation><board>%s</board><seccode>%s</seccode>", s->board, s->seccode);
    if (all || bid != s->bid) end += sprintf(end, "<bid>%.10g</bid>", bid);
    if (all || offer != s->offer) end += sprintf(end, "<offer>%.10g</offer>", offer);
    if (all ? s->last > 0 : s->last != s->sent_last) end += sprintf(end, "<last>%.10g</last>", s->last);
    if (all ? s->last > 0 : s->deal != s->sent_deal) end += strftime(end, 40, "<time>%d.%m.%Y %H:%M:%S</time>", localtime(&s->deal));
    strcpy(end, "</quotation></quotations>");
    s->bid = bid;
    s->offer = offer;
    s->sent_last = s->last;
    s->sent_deal = s->deal;
    report(text);
}

static void report_order(const order_t *o)
{
    char text[1024], moment[32];
    now(moment, sizeof moment);
    snprintf(text, sizeof text, "<orders><order transactionid=\"%ld\"><orderno>%ld</orderno><board>%s</board>"
        "<seccode>%s</seccode><client>%s</client><status>%s</status><buysell>%s</buysell><time>%s</time>"
        "<brokerref>%s</brokerref><balance>%g</balance><price>%.10g</price><quantity>%g</quantity></order></orders>",
        o->transactionid, o->orderno, o->board, o->seccode, o->client, o->status, o->buysell, moment,
        o->brokerref, o->balance, o->price, o->quantity);
    report(text);
}

static void report_trade(const order_t *o, double price, double quantity)
{
    char text[1024], moment[32];
    now(moment, sizeof moment);
    snprintf(text, sizeof text, "<trades><trade><tradeno>%ld</tradeno><orderno>%ld</orderno><board>%s</board>"
        "<seccode>%s</seccode><client>%s</client><buysell>%s</buysell><time>%s</time><brokerref>%s</brokerref>"
        "<value>%.10g</value><price>%.10g</price><quantity>%g</quantity></trade></trades>",
        last_trade, o->orderno, o->board, o->seccode, o->client, o->buysell, moment, o->brokerref,
        price * quantity, price, quantity);
    report(text);
}

/* the new order takes the resting orders of the other side that its price reaches */
static void match(order_t *taker)
{
    int i;
    for (i = 0; i < order_count - 1 && taker->balance > 0; i++) {
        order_t *maker = &orders[i];
        double quantity;
        security_t *s;
        if (strcmp(maker->status, "active") || !strcmp(maker->buysell, taker->buysell)
            || strcmp(maker->board, taker->board) || strcmp(maker->seccode, taker->seccode))
            continue;
        if (taker->price > 0 && (taker->buysell[0] == 'B' ? taker->price < maker->price : taker->price > maker->price))
            continue;
        quantity = taker->balance < maker->balance ? taker->balance : maker->balance;
        taker->balance -= quantity;
        maker->balance -= quantity;
        if (maker->balance <= 0) strcpy(maker->status, "matched");
        if (taker->balance <= 0) strcpy(taker->status, "matched");
        if ((s = security(taker->board, taker->seccode))) s->last = maker->price, s->deal = time(NULL);
        last_trade++;
        report_trade(maker, maker->price, quantity);
        report_order(maker);
        last_trade++;
        report_trade(taker, maker->price, quantity);
    }
}

static void report_stop(const stop_t *s)
{
    char text[1024], moment[32];
    now(moment, sizeof moment);
    snprintf(text, sizeof text, "<stoporders><stoporder transactionid=\"%ld\"><activeorderno>%ld</activeorderno><board>%s</board>"
        "<seccode>%s</seccode><client>%s</client><buysell>%s</buysell><accepttime>%s</accepttime><status>%s</status>"
        "<stoploss><activationprice>%.10g</activationprice><brokerref>%s</brokerref><quantity>%g</quantity>"
        "<orderprice>%.10g</orderprice></stoploss></stoporder></stoporders>",
        s->transactionid, s->activeorderno, s->board, s->seccode, s->client, s->buysell, moment, s->status,
        s->activation, s->brokerref, s->quantity, s->orderprice);
    report(text);
}

static void place(order_t *o);

/* the watching stop orders of the security that its last deal price reaches become orders */
static void trigger(const security_t *sec)
{
    int i;
    for (i = 0; sec && i < stop_count; i++) {
        stop_t *s = &stops[i];
        order_t *o;
        if (strcmp(s->status, "watching") || strcmp(s->board, sec->board) || strcmp(s->seccode, sec->seccode)
            || (s->buysell[0] == 'B' ? sec->last < s->activation : sec->last > s->activation) || order_count == MAX_ORDERS)
            continue;
        o = &orders[order_count++];
        memset(o, 0, sizeof *o);
        strcpy(o->board, s->board);
        strcpy(o->seccode, s->seccode);
        strcpy(o->client, s->client);
        strcpy(o->brokerref, s->brokerref);
        strcpy(o->buysell, s->buysell);
        o->price = s->orderprice;
        o->quantity = o->balance = s->quantity;
        strcpy(s->status, "sl_executed");
        place(o);
        s->activeorderno = o->orderno;
        report_stop(s);
    }
}

/* the new order (the last of the book) takes what it reaches, the rest of a market order is cancelled;
   the stop orders its deals reach follow */
static void place(order_t *o)
{
    o->transactionid = ++last_transaction;
    o->orderno = 1000000 + (o - orders) + 1;
    strcpy(o->status, "active");
    security(o->board, o->seccode);
    report_order(o);
    match(o);
    if (o->price <= 0 && o->balance > 0) strcpy(o->status, "cancelled");
    if (strcmp(o->status, "active") || o->balance < o->quantity) report_order(o);
    report_quotation(security(o->board, o->seccode), 0);
    trigger(security(o->board, o->seccode));
}

static char *new_order(const char *command)
{
    char value[64], text[128];
    order_t *o;
    if (order_count == MAX_ORDERS) return result(0, "too many orders");
    o = &orders[order_count++];
    memset(o, 0, sizeof *o);
    element(command, "board", o->board, sizeof o->board);
    element(command, "seccode", o->seccode, sizeof o->seccode);
    element(command, "client", o->client, sizeof o->client);
    element(command, "brokerref", o->brokerref, sizeof o->brokerref);
    element(command, "buysell", o->buysell, sizeof o->buysell);
    element(command, "price", value, sizeof value);
    o->price = atof(value);
    element(command, "quantity", value, sizeof value);
    o->quantity = o->balance = atof(value);
    if (o->quantity <= 0 || (o->buysell[0] != 'B' && o->buysell[0] != 'S')) {
        order_count--;
        return result(0, "wrong order");
    }
    place(o);
    snprintf(text, sizeof text, "<result success=\"true\" transactionid=\"%ld\"/>", o->transactionid);
    return copy(text);
}

static char *cancel_order(const char *command)
{
    char value[64];
    int i;
    element(command, "transactionid", value, sizeof value);
    for (i = 0; i < order_count; i++)
        if (orders[i].transactionid == atol(value) && !strcmp(orders[i].status, "active")) {
            strcpy(orders[i].status, "cancelled");
            report_order(&orders[i]);
            report_quotation(security(orders[i].board, orders[i].seccode), 0);
            return result(1, NULL);
        }
    return result(0, "no active order");
}

static char *new_stop_order(const char *command)
{
    char value[64], text[128];
    stop_t *s;
    if (!strstr(command, "<stoploss>")) return result(0, "command not served");
    if (stop_count == MAX_STOPS) return result(0, "too many stop orders");
    s = &stops[stop_count];
    memset(s, 0, sizeof *s);
    element(command, "board", s->board, sizeof s->board);
    element(command, "seccode", s->seccode, sizeof s->seccode);
    element(command, "client", s->client, sizeof s->client);
    element(command, "BrokerRef", s->brokerref, sizeof s->brokerref);
    element(command, "buysell", s->buysell, sizeof s->buysell);
    element(command, "quantity", value, sizeof value);
    s->quantity = atof(value);
    element(command, "activationprice", value, sizeof value);
    s->activation = atof(value);
    element(command, "orderprice", value, sizeof value);
    s->orderprice = strstr(command, "<bymarket") ? 0 : atof(value);
    if (s->quantity <= 0 || s->activation <= 0 || (s->buysell[0] != 'B' && s->buysell[0] != 'S') || !security(s->board, s->seccode))
        return result(0, "wrong stop order");
    s->transactionid = ++last_transaction;
    strcpy(s->status, "watching");
    stop_count++;
    report_stop(s);
    snprintf(text, sizeof text, "<result success=\"true\" transactionid=\"%ld\"/>", s->transactionid);
    return copy(text);
}

static char *cancel_stop_order(const char *command)
{
    char value[64];
    int i;
    element(command, "transactionid", value, sizeof value);
    for (i = 0; i < stop_count; i++)
        if (stops[i].transactionid == atol(value) && !strcmp(stops[i].status, "watching")) {
            strcpy(stops[i].status, "cancelled");
            report_stop(&stops[i]);
            return result(1, NULL);
        }
    return result(0, "no watching stop order");
}

/* subscription to the quotations of the securities (board and code) of the command */
static char *subscribe(const char *command)
{
    char board[32], seccode[32];
    const char *part = strstr(command, "<quotations>");
    security_t *s;
    if (!part) return result(0, "command not served");
    while ((part = strstr(part, "<security>"))) {
        element(part, "board", board, sizeof board);
        element(part, "seccode", seccode, sizeof seccode);
        if (!seccode[0] || !(s = security(board, seccode))) return result(0, "unknown security");
        s->subscribed = 1;
        report_quotation(s, 1);
        part += strlen("<security>");
    }
    return result(1, NULL);
}

int SetCallback(callback_t callback) { on_data = callback; return 1; }
int SetCallbackEx(callback_ex_t callback, void *user) { on_data_ex = callback; on_data_user = user; return 1; }
char *Initialize(const char *path, int level) { return NULL; }
char *UnInitialize(void) { return NULL; }
char *SetLogLevel(int level) { return NULL; }
int FreeMemory(char *data) { free(data); return 1; }

char *SendCommand(const char *command)
{
    char login[128];
    int i;
    if (strstr(command, "id='connect'") || strstr(command, "id=\"connect\"")) {
        element(command, "login", login, sizeof login);
        connected = login[0] != 0;
        report(connected ? "<server_status connected=\"true\"/>" : "<server_status connected=\"error\">no login</server_status>");
        for (i = 0; connected && i < security_count; i++) report_security(&securities[i]);
        return result(1, NULL);
    }
    if (!connected) return result(0, "not connected");
    if (strstr(command, "id='disconnect'") || strstr(command, "id=\"disconnect\"")) {
        connected = 0;
        report("<server_status connected=\"false\"/>");
        return result(1, NULL);
    }
    if (strstr(command, "id=\"neworder\"") || strstr(command, "id='neworder'")) return new_order(command);
    if (strstr(command, "id='cancelorder'") || strstr(command, "id=\"cancelorder\"")) return cancel_order(command);
    if (strstr(command, "id=\"newstoporder\"") || strstr(command, "id='newstoporder'")) return new_stop_order(command);
    if (strstr(command, "id='cancelstoporder'") || strstr(command, "id=\"cancelstoporder\"")) return cancel_stop_order(command);
    if (strstr(command, "id='subscribe'") || strstr(command, "id=\"subscribe\"")) return subscribe(command);
    return result(0, "command not served");
}
