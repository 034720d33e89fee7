/*
 * Stand-in for infunltd.dll, the driver of the INFUNLTD USB smart-card reader, with a SIM card in
 * it. The reader is a device and is not rebuilt: this plain stand-in lets the SDK and SimEditor
 * run without it, as shared/sim-card.md lays down. The build compiles it into libinfunltd.so
 * beside each program and test, which Mono loads for DllImport("infunltd.dll").
 * INFUNLTD_SIM names the card's file (EF_ADN, 28-byte records); INFUNLTD_SIM_PIN its PIN (1234).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

enum
{
	SDK_SUCCESS = 0, SDK_INVALID_HANDLE = 1, SDK_INVALID_PARAMETER = 6, SDK_DEVICE_IO_FAILED = 8,
	SDK_PHOENIX_NOT_ENABLED = 96, SDK_DEVICE_NOT_FOUND = 255
};
enum { CARD_NONE = 0, CARD_SIMCARD = 2 };

#define FIRMWARE_VERSION 0x0100
#define SDK_VERSION      0x0100
#define RECLEN           28
#define FIFOSIZE         4096
#define LOCKS            32

typedef struct
{
	unsigned char data[FIFOSIZE];
	int pos, len;
} fifo;

static int device, opened;
static uint16_t led[3], baud, stopbitparity, rst;
static unsigned char pwmfrq;
static int voltage, readtimeout, writetimeout, frequency, phoenix_on;
static fifo uart, phoenix;
static int locks[LOCKS];

/* the card: the command being received, the selected file, the PIN's state */
static unsigned char cmd[5 + RECLEN];
static int cmdlen, selected = 0x3F00, verified, tries = 3;

static void put(fifo *f, unsigned char b)
{
	if (f->len == FIFOSIZE && f->pos > 0)
	{
		memmove(f->data, f->data + f->pos, f->len - f->pos);
		f->len -= f->pos;
		f->pos = 0;
	}
	if (f->len < FIFOSIZE)
		f->data[f->len++] = b;
}

static void put_sw(int sw1, int sw2)
{
	put(&phoenix, (unsigned char)sw1);
	put(&phoenix, (unsigned char)sw2);
}

static int get(fifo *f, unsigned char *buffer, int count)
{
	int n = f->len - f->pos;
	if (count < n)
		n = count;
	if (n > 0)
		memcpy(buffer, f->data + f->pos, n);
	f->pos += n;
	if (f->pos == f->len)
		f->pos = f->len = 0;
	return n;
}

static int card_present(void)
{
	const char *path = getenv("INFUNLTD_SIM");
	return path != NULL && *path != '\0';
}

/* Opens the card's file, made with 10 blank records when it does not exist. */
static FILE *card_file(void)
{
	unsigned char blank[10 * RECLEN];
	FILE *f;

	if (!card_present())
		return NULL;
	f = fopen(getenv("INFUNLTD_SIM"), "r+b");
	if (f == NULL)
	{
		memset(blank, 0xFF, sizeof blank);
		f = fopen(getenv("INFUNLTD_SIM"), "w+b");
		if (f != NULL)
			fwrite(blank, 1, sizeof blank, f);
	}
	return f;
}

static int card_records(void)
{
	FILE *f = card_file();
	long size = 0;

	if (f == NULL)
		return 0;
	fseek(f, 0, SEEK_END);
	size = ftell(f);
	fclose(f);
	return (int)(size / RECLEN);
}

/* The GET RESPONSE of the selected file; its length is returned. */
static int file_response(unsigned char *response)
{
	int size;

	memset(response, 0, 22);
	response[4] = (unsigned char)(selected >> 8);
	response[5] = (unsigned char)selected;
	if (selected == 0x6F3A)
	{
		size = card_records() * RECLEN;
		response[2] = (unsigned char)(size >> 8);
		response[3] = (unsigned char)size;
		response[6] = 0x04;
		response[13] = 0x01;
		response[14] = RECLEN;
		return 15;
	}
	response[6] = selected == 0x3F00 ? 0x01 : 0x02;
	response[12] = 0x09;
	response[18] = (unsigned char)(0x80 | tries);
	return 22;
}

/* READ RECORD and UPDATE RECORD refuse alike; 0 lets them through. */
static int record_refused(int record)
{
	if (selected != 0x6F3A)
		put_sw(0x94, 0x00);
	else if (!verified)
		put_sw(0x98, 0x04);
	else if (record < 1 || record > card_records())
		put_sw(0x94, 0x02);
	else
		return 0;
	return 1;
}

static void record_io(int record, unsigned char *data, int write)
{
	FILE *f = card_file();

	if (f == NULL)
		return;
	fseek(f, (long)(record - 1) * RECLEN, SEEK_SET);
	if (write)
		fwrite(data, 1, RECLEN, f);
	else if (fread(data, 1, RECLEN, f) != RECLEN)
		memset(data, 0xFF, RECLEN);
	fclose(f);
}

static void verify_chv(void)
{
	unsigned char pin[8];
	const char *digits = getenv("INFUNLTD_SIM_PIN");
	size_t n;

	if (digits == NULL || *digits == '\0')
		digits = "1234";
	n = strlen(digits) < 8 ? strlen(digits) : 8;
	memset(pin, 0xFF, 8);
	memcpy(pin, digits, n);
	if (tries == 0)
		put_sw(0x98, 0x40);
	else if (memcmp(pin, cmd + 5, 8) == 0)
	{
		tries = 3;
		verified = 1;
		put_sw(0x90, 0x00);
	}
	else
	{
		tries--;
		put_sw(0x98, 0x04);
	}
}

/* A command whose data has come to the card. */
static void card_execute(void)
{
	int id = (cmd[5] << 8) | cmd[6];

	switch (cmd[1])
	{
	case 0xA4:
		if (id == 0x3F00 || id == 0x7F10 || id == 0x6F3A)
		{
			selected = id;
			put_sw(0x9F, id == 0x6F3A ? 0x0F : 0x16);
		}
		else
			put_sw(0x94, 0x04);
		break;
	case 0x20:
		verify_chv();
		break;
	case 0xDC:
		if (!record_refused(cmd[2]))
		{
			record_io(cmd[2], cmd + 5, 1);
			put_sw(0x90, 0x00);
		}
		break;
	}
}

/* A command header: answered at once, or by INS when data is to come. */
static void card_header(void)
{
	unsigned char data[RECLEN];
	int length = 0, i;

	switch (cmd[1])
	{
	case 0xA4: length = 2; break;
	case 0x20: length = 8; break;
	case 0xDC: case 0xB2: length = RECLEN; break;
	case 0xC0: length = file_response(data); break;
	default:
		put_sw(0x6D, 0x00);
		cmdlen = 0;
		return;
	}
	if (cmd[1] == 0xC0 ? cmd[4] == 0 || cmd[4] > length : cmd[4] != length)
	{
		put_sw(0x67, 0x00);
		cmdlen = 0;
		return;
	}
	if (cmd[1] != 0xC0 && cmd[1] != 0xB2)
	{
		put(&phoenix, cmd[1]);
		return;
	}
	cmdlen = 0;
	if (cmd[1] == 0xB2)
	{
		if (record_refused(cmd[2]))
			return;
		record_io(cmd[2], data, 0);
	}
	put(&phoenix, cmd[1]);
	for (i = 0; i < cmd[4]; i++)
		put(&phoenix, data[i]);
	put_sw(0x90, 0x00);
}

static void card_byte(unsigned char b)
{
	if (!card_present())
		return;
	cmd[cmdlen++] = b;
	if (cmdlen == 5)
		card_header();
	else if (cmdlen > 5 && cmdlen == 5 + cmd[4])
	{
		card_execute();
		cmdlen = 0;
	}
}

#define CHECK_HANDLE(h) if ((h) != &device || !opened) return SDK_INVALID_HANDLE
#define CHECK_PHOENIX(h) CHECK_HANDLE(h); if (!phoenix_on) return SDK_PHOENIX_NOT_ENABLED

int INFUNLTD_GetNumDevices(int *lpdwNumDevices)
{
	*lpdwNumDevices = 1;
	return SDK_SUCCESS;
}

int INFUNLTD_OpenDeviceFromNum(int dwDevice, void **hDevice, unsigned char *lpDeviceString)
{
	if (dwDevice != 0)
		return SDK_DEVICE_NOT_FOUND;
	opened = 1;
	*hDevice = &device;
	return SDK_SUCCESS;
}

int INFUNLTD_CloseDevice(void *hDevice)
{
	CHECK_HANDLE(hDevice);
	opened = 0;
	phoenix_on = 0;
	return SDK_SUCCESS;
}

int INFUNLTD_AlreadyOpened(int iDeviceNo)
{
	return iDeviceNo == 0 && opened;
}

int INFUNLTD_SetLEDState(void *hDevice, uint16_t R, uint16_t G, uint16_t B, unsigned char PWMFrq)
{
	CHECK_HANDLE(hDevice);
	led[0] = R;
	led[1] = G;
	led[2] = B;
	pwmfrq = PWMFrq;
	return SDK_SUCCESS;
}

int INFUNLTD_GetCardState(void *hDevice, int *lpdwCardState)
{
	CHECK_HANDLE(hDevice);
	*lpdwCardState = card_present() ? CARD_SIMCARD : CARD_NONE;
	return SDK_SUCCESS;
}

int INFUNLTD_GetFirmwareVersion(void *hDevice)
{
	CHECK_HANDLE(hDevice);
	return FIRMWARE_VERSION;
}

int INFUNLTD_GetSDKVersion(void)
{
	return SDK_VERSION;
}

int INFUNLTD_SetVoltage(void *hDevice, int dwVolt)
{
	CHECK_HANDLE(hDevice);
	voltage = dwVolt;
	return SDK_SUCCESS;
}

int INFUNLTD_SetTimeouts(int dwRead, int dwWrite)
{
	readtimeout = dwRead;
	writetimeout = dwWrite;
	return SDK_SUCCESS;
}

/* The UART: what is written comes back, as through a loopback plug. */
int INFUNLTD_Write(void *hDevice, unsigned char *buffer, int nNumberOfBytesToWrite, int *lpdwBytesWritten)
{
	int i;

	CHECK_HANDLE(hDevice);
	for (i = 0; i < nNumberOfBytesToWrite; i++)
		put(&uart, buffer[i]);
	*lpdwBytesWritten = nNumberOfBytesToWrite;
	return SDK_SUCCESS;
}

int INFUNLTD_Read(void *hDevice, unsigned char *buffer, int nNumberOfBytesToRead, int *lpdwBytesRead)
{
	CHECK_HANDLE(hDevice);
	*lpdwBytesRead = get(&uart, buffer, nNumberOfBytesToRead);
	return SDK_SUCCESS;
}

int INFUNLTD_BytesInFifo(void *hDevice)
{
	CHECK_HANDLE(hDevice);
	return uart.len - uart.pos;
}

int INFUNLTD_EmptyFifo(void *hDevice)
{
	CHECK_HANDLE(hDevice);
	uart.pos = uart.len = 0;
	return SDK_SUCCESS;
}

/* Phoenix: the card's UART. */
int INFUNLTD_Phoenix_Enable(void *hDevice, uint16_t baudcode, uint16_t stopbits)
{
	CHECK_HANDLE(hDevice);
	phoenix_on = 1;
	baud = baudcode;
	stopbitparity = stopbits;
	return SDK_SUCCESS;
}

int INFUNLTD_Phoenix_Disable(void *hDevice)
{
	CHECK_HANDLE(hDevice);
	phoenix_on = 0;
	return SDK_SUCCESS;
}

int INFUNLTD_Phoenix_Change(void *hDevice, uint16_t baudcode, uint16_t stopbits)
{
	CHECK_PHOENIX(hDevice);
	baud = baudcode;
	stopbitparity = stopbits;
	return SDK_SUCCESS;
}

int INFUNLTD_Phoenix_ChangeCustomBaud(void *hDevice, uint16_t custombaud, uint16_t *actualbaud, uint16_t stopbits)
{
	CHECK_PHOENIX(hDevice);
	*actualbaud = custombaud;
	stopbitparity = stopbits;
	return SDK_SUCCESS;
}

int INFUNLTD_Phoenix_SetFrequency(void *hDevice, int dwFrq)
{
	CHECK_PHOENIX(hDevice);
	frequency = dwFrq;
	return SDK_SUCCESS;
}

int INFUNLTD_Phoenix_SetRST(void *hDevice, uint16_t state)
{
	CHECK_PHOENIX(hDevice);
	rst = state;
	return SDK_SUCCESS;
}

int INFUNLTD_Phoenix_ResetCard(void *hDevice)
{
	CHECK_PHOENIX(hDevice);
	phoenix.pos = phoenix.len = 0;
	cmdlen = 0;
	selected = 0x3F00;
	verified = 0;
	if (card_present())
	{
		put(&phoenix, 0x3B);
		put(&phoenix, 0x00);
	}
	return SDK_SUCCESS;
}

int INFUNLTD_Phoenix_Write(void *hDevice, unsigned char *buffer, int nNumberOfBytesToWrite, int *lpdwBytesWritten)
{
	int i;

	CHECK_PHOENIX(hDevice);
	for (i = 0; i < nNumberOfBytesToWrite; i++)
		card_byte(buffer[i]);
	*lpdwBytesWritten = nNumberOfBytesToWrite;
	return SDK_SUCCESS;
}

int INFUNLTD_Phoenix_Read(void *hDevice, unsigned char *buffer, int nNumberOfBytesToRead, int *lpdwBytesRead)
{
	CHECK_PHOENIX(hDevice);
	*lpdwBytesRead = get(&phoenix, buffer, nNumberOfBytesToRead);
	return SDK_SUCCESS;
}

int INFUNLTD_Phoenix_BytesInFifo(void *hDevice)
{
	CHECK_PHOENIX(hDevice);
	return phoenix.len - phoenix.pos;
}

int INFUNLTD_Phoenix_EmptyFifo(void *hDevice)
{
	CHECK_PHOENIX(hDevice);
	phoenix.pos = phoenix.len = 0;
	return SDK_SUCCESS;
}

/* Traps time the card's answers on the real reader; the stand-in's card answers at once. */
int INFUNLTD_Phoenix_Trap(void *hDevice, unsigned char Delay, unsigned char TrapValue)
{
	CHECK_PHOENIX(hDevice);
	return SDK_SUCCESS;
}

int INFUNLTD_Phoenix_TrapDelay(void *hDevice, unsigned char Delay, unsigned char TrapValue, int dwSleep)
{
	CHECK_PHOENIX(hDevice);
	return SDK_SUCCESS;
}

int INFUNLTD_Phoenix_BreakTrap(void *hDevice, unsigned char Delay, unsigned char TrapValue)
{
	CHECK_PHOENIX(hDevice);
	return SDK_SUCCESS;
}

/* Multi-application locks, by device number. */
int INFUNLTD_MultiApp_EnterExclusiveAccess(int iDeviceNo, int iLockNo, unsigned int iTimeout)
{
	if (iDeviceNo != 0)
		return SDK_DEVICE_NOT_FOUND;
	if (iLockNo < 0 || iLockNo >= LOCKS)
		return SDK_INVALID_PARAMETER;
	if (locks[iLockNo])
		return SDK_DEVICE_IO_FAILED;
	locks[iLockNo] = 1;
	return SDK_SUCCESS;
}

int INFUNLTD_MultiApp_ExitExclusiveAccess(int iDeviceNo, int iLockNo)
{
	if (iDeviceNo != 0)
		return SDK_DEVICE_NOT_FOUND;
	if (iLockNo < 0 || iLockNo >= LOCKS)
		return SDK_INVALID_PARAMETER;
	locks[iLockNo] = 0;
	return SDK_SUCCESS;
}
