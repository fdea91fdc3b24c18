/*
 * Stand-in for the card terminal vendor's native library cardterm32.dll (ZVT terminal driver),
 * which 001_ZVT's CardTermNET calls through DllImport("cardterm32.dll"). This machine has no card
 * terminal, so this library plays one: built as libcardterm32.so, which Mono loads for that name.
 *
 * Functions: tcs4_0600_registration, tcs4_0601_authorization, tcs4_0650_end_of_day (each takes the
 * 741-byte input block of CardTermNET.copyTxInput2AllocMem and returns a code listed in
 * ZVT.Client.ErrorCodes, 0 once the command is started) and tcs4_get_message_info (fills the
 * packed 2025-byte MESSAGE_INFO block).
 *
 * Like a terminal, a started command runs in the background: an intermediate text is queued at
 * once, the completion (or, for a declined payment, the abort) follows after a short card-reading
 * time. A payment is declined when its amount is above the card limit, CARDTERM32_LIMIT in cents
 * (default 250000 = 2.500,00). Payments approved since the last end of day are summed; the end of
 * day prints that total and starts again from zero. A new command while one is still running is
 * refused with THREAD_BUSY_ERROR. Idle, tcs4_get_message_info answers -1 (nothing pending) with
 * the background flag 0.
 *
 * Receipts go to the print file named by the Kasse's setting Zvt.PrintFile (the per-user Mono
 * registry, Software\Valnezo\Quasimix\Zvt, value PrintFile), rewritten for each payment and end of
 * day before their completion, as records of: control byte 0x64, length high and low byte
 * (checksum byte plus text), XOR checksum, text. With bit 0x80 of the config byte given at
 * registration (text blocks), each receipt is one record, else one record per line. A print file
 * that can't be opened refuses the command with OPEN_PRINTFILE_ERROR.
 */
#define _DEFAULT_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include <pthread.h>

#define IN_CONFIG_BYTE 0
#define IN_AMOUNT 6
#define IN_CURRENCY 24
#define MSG_LEN 2000

#define TCS4_THREAD_BUSY_ERROR 101
#define TCS4_OPEN_PRINTFILE_ERROR 102
#define TCS4_RECEIVE_NEGATIVE_COMPLETION 111
#define TCS4_INVALID_TX_INPUT_AMOUNT 202

#define COMPLETION 1
#define ABORT 2
#define INTERMEDIATE 4
#define CARD_READ_MS 500

#pragma pack(push, 1)
typedef struct {
	unsigned char message_type;
	char timeStamp[20];
	short retCode;
	short retCodeZVT;
	char message[MSG_LEN];
} message_info;
#pragma pack(pop)

typedef struct { message_info info; long long due; } queued;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static queued queue[4];
static int queued_count, queue_next;
static int text_blocks = 1;
static long long day_total, day_count;
static int receipt_number;

static long long now_ms(void)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	return ts.tv_sec * 1000LL + ts.tv_nsec / 1000000;
}

static void queue_message(unsigned char type, short retCode, short retCodeZVT, const char *text, int after_ms)
{
	queued *q = &queue[queued_count++];
	time_t t = time(NULL);
	memset(q, 0, sizeof *q);
	q->info.message_type = type;
	strftime(q->info.timeStamp, sizeof q->info.timeStamp, "%Y-%m-%d %H:%M:%S", localtime(&t));
	q->info.retCode = retCode;
	q->info.retCodeZVT = retCodeZVT;
	snprintf(q->info.message, MSG_LEN, "%s", text);
	q->due = now_ms() + after_ms;
}

/* Zvt.PrintFile from the Mono registry's values.xml; backslashes become slashes as MONO_IOMAP does. */
static int print_file_path(char *path, size_t size)
{
	char file[1024], xml[16384], *p, *e, *o;
	const char *home = getenv("HOME");
	FILE *f;
	size_t n;
	snprintf(file, sizeof file, "%s/.mono/registry/CurrentUser/software/valnezo/quasimix/zvt/values.xml", home ? home : "");
	if (!(f = fopen(file, "r"))) return 0;
	n = fread(xml, 1, sizeof xml - 1, f);
	fclose(f);
	xml[n] = 0;
	if (!(p = strstr(xml, "name=\"PrintFile\"")) || !(p = strchr(p, '>')) || !(e = strchr(++p, '<'))) return 0;
	for (o = path; p < e && o < path + size - 1; p++) {
		if (*p == '&') {
			static const char *ent[] = { "&amp;", "&lt;", "&gt;", "&quot;", "&apos;" }, chr[] = "&<>\"'";
			for (int i = 0; i < 5; i++)
				if (!strncmp(p, ent[i], strlen(ent[i]))) { *o++ = chr[i]; p += strlen(ent[i]) - 1; break; }
		} else *o++ = *p == '\\' ? '/' : *p;
	}
	*o = 0;
	return path[0] != 0;
}

static void put_record(FILE *f, const char *text)
{
	size_t n = strlen(text), length = n + 1;
	unsigned char sum = 0;
	for (size_t i = 0; i < n; i++) sum ^= (unsigned char)text[i];
	fputc(0x64, f);
	fputc((int)(length >> 8), f);
	fputc((int)(length & 0xFF), f);
	fputc(sum, f);
	fwrite(text, 1, n, f);
}

/* One receipt: a record of all lines (text block) or a record per line. */
static void put_receipt(FILE *f, const char **lines, int count)
{
	char block[4096] = "";
	for (int i = 0; i < count; i++) {
		if (!text_blocks) { put_record(f, lines[i]); continue; }
		if (i) strcat(block, "\r\n");
		strcat(block, lines[i]);
	}
	if (text_blocks) put_record(f, block);
}

static const char *currency(const char *in741)
{
	const char *code = in741 + IN_CURRENCY;
	return !code[0] || !strcmp(code, "0978") || !strcmp(code, "978") ? "EUR" : code;
}

static void format_amount(char *out, size_t size, long long cents)
{
	snprintf(out, size, "%lld,%02lld", cents / 100, cents % 100);
}

/* Opens the print file for the command; NULL refuses it with OPEN_PRINTFILE_ERROR. */
static FILE *open_print_file(void)
{
	char path[1024];
	return print_file_path(path, sizeof path) ? fopen(path, "wb") : NULL;
}

static int busy(void)
{
	return queue_next < queued_count;
}

static void start(void)
{
	queued_count = queue_next = 0;
}

short tcs4_0600_registration(const char *in741, short *retCodeZvt)
{
	unsigned int config = 0;
	pthread_mutex_lock(&lock);
	*retCodeZvt = 0;
	if (busy()) { pthread_mutex_unlock(&lock); return TCS4_THREAD_BUSY_ERROR; }
	sscanf(in741 + IN_CONFIG_BYTE, "%2x", &config);
	text_blocks = (config & 0x80) != 0;
	start();
	queue_message(INTERMEDIATE, 0, 0, "Anmeldung am Terminal", 0);
	queue_message(COMPLETION, 0, 0, "Anmeldung erfolgreich", CARD_READ_MS);
	pthread_mutex_unlock(&lock);
	return 0;
}

short tcs4_0601_authorization(const char *in741, short *retCodeZvt)
{
	const char *limit_text = getenv("CARDTERM32_LIMIT");
	long long cents, limit = limit_text ? atoll(limit_text) : 250000;
	char amount[32], when[32], line_amount[64], line_time[64], line_numbers[64], line_approval[64], text[128];
	time_t t = time(NULL);
	FILE *f;
	pthread_mutex_lock(&lock);
	*retCodeZvt = 0;
	if (busy()) { pthread_mutex_unlock(&lock); return TCS4_THREAD_BUSY_ERROR; }
	if (!in741[IN_AMOUNT]) { pthread_mutex_unlock(&lock); return TCS4_INVALID_TX_INPUT_AMOUNT; }
	if (!(f = open_print_file())) { pthread_mutex_unlock(&lock); return TCS4_OPEN_PRINTFILE_ERROR; }
	cents = atoll(in741 + IN_AMOUNT);
	format_amount(amount, sizeof amount, cents);
	strftime(when, sizeof when, "%d.%m.%Y %H:%M:%S", localtime(&t));
	snprintf(line_amount, sizeof line_amount, "Betrag: %s %s", amount, currency(in741));
	snprintf(line_time, sizeof line_time, "Datum: %s", when);
	start();
	snprintf(text, sizeof text, "Betrag %s %s - Bitte Karte", amount, currency(in741));
	queue_message(INTERMEDIATE, 0, 0, text, 0);
	if (cents > limit) {
		fclose(f);
		queue_message(ABORT, TCS4_RECEIVE_NEGATIVE_COMPLETION, 0x05, "Zahlung abgelehnt: Limit ueberschritten", CARD_READ_MS);
	} else {
		receipt_number++;
		snprintf(line_numbers, sizeof line_numbers, "Beleg-Nr. %04d   Trace-Nr. %06d", receipt_number, receipt_number);
		snprintf(line_approval, sizeof line_approval, "Genehmigungs-Nr. %06lld", (cents * 7919 + receipt_number) % 1000000);
		const char *merchant[] = { "*** Haendlerbeleg ***", "Kartenzahlung", "girocard", "Terminal-ID 00000000 (Stellvertreter)", line_numbers,
			line_time, "Karte ############0000", "EMV-AID A0000003591010028001", line_approval, line_amount, "Zahlung erfolgt" };
		const char *customer[] = { "*** Kundenbeleg ***", "Kartenzahlung", "girocard", "Terminal-ID 00000000 (Stellvertreter)", line_numbers,
			line_time, "Karte ############0000", "EMV-AID A0000003591010028001", line_approval, line_amount, "Zahlung erfolgt", "Bitte Beleg aufbewahren" };
		put_receipt(f, merchant, 11);
		put_receipt(f, customer, 12);
		fclose(f);
		day_total += cents;
		day_count++;
		queue_message(COMPLETION, 0, 0, "Zahlung erfolgt", CARD_READ_MS);
	}
	pthread_mutex_unlock(&lock);
	return 0;
}

short tcs4_0650_end_of_day(const char *in741, short *retCodeZvt)
{
	char amount[32], when[32], line_amount[64], line_time[64], line_count[64];
	time_t t = time(NULL);
	FILE *f;
	pthread_mutex_lock(&lock);
	*retCodeZvt = 0;
	if (busy()) { pthread_mutex_unlock(&lock); return TCS4_THREAD_BUSY_ERROR; }
	if (!(f = open_print_file())) { pthread_mutex_unlock(&lock); return TCS4_OPEN_PRINTFILE_ERROR; }
	format_amount(amount, sizeof amount, day_total);
	strftime(when, sizeof when, "%d.%m.%Y %H:%M:%S", localtime(&t));
	snprintf(line_time, sizeof line_time, "Datum: %s", when);
	snprintf(line_count, sizeof line_count, "Anzahl Zahlungen: %lld", day_count);
	snprintf(line_amount, sizeof line_amount, "Summe: %s %s", amount, currency(in741));
	{
		const char *lines[] = { "*** Kassenschnitt ***", "Tagesabschluss", line_time, line_count, line_amount, "Tagesabschluss erfolgreich" };
		put_receipt(f, lines, 6);
	}
	fclose(f);
	day_total = day_count = 0;
	start();
	queue_message(INTERMEDIATE, 0, 0, "Tagesabschluss laeuft", 0);
	queue_message(COMPLETION, 0, 0, "Tagesabschluss erfolgreich", CARD_READ_MS);
	pthread_mutex_unlock(&lock);
	return 0;
}

/* Hands out the next due message (0), or -1 when none is due; waits a little while one is coming. */
short tcs4_get_message_info(void *out2025, unsigned char *backgroundRunning)
{
	short ret = -1;
	long long wait;
	pthread_mutex_lock(&lock);
	if (busy() && (wait = queue[queue_next].due - now_ms()) > 0) {
		pthread_mutex_unlock(&lock);
		usleep((useconds_t)(wait < 50 ? wait : 50) * 1000);
		pthread_mutex_lock(&lock);
	}
	if (busy() && queue[queue_next].due <= now_ms()) {
		memcpy(out2025, &queue[queue_next++].info, sizeof(message_info));
		ret = 0;
	}
	*backgroundRunning = busy();
	pthread_mutex_unlock(&lock);
	return ret;
}
