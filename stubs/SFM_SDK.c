/*
 * Stand-in for the fingerprint reader's SDK (SFM_SDK.dll), built by gcc into libSFM_SDK.so:
 * there is no reader here. Only the calls that TFingerPrintInterface makes are here.
 * The finger on the sensor is the image file named by the environment variable SFM_SDK_FINGER.
 */
#include <stdio.h>
#include <stdlib.h>

#define UF_RET_SUCCESS 0
#define UF_ERR_CANNOT_OPEN_SERIAL -1
#define UF_ERR_CANNOT_WRITE_SERIAL -3
#define UF_ERR_TIME_OUT -105
#define UF_ERR_INVALID_PARAMETER -201
#define UF_ERR_FILE_IO -202

/* TGUtils.LocalByteArrayFilePath, relative to the working folder. */
#define SAVED_IMAGE "FingerDesk.bmp"
#define PARAM_COUNT 256

typedef void (*ScanCallback)(unsigned char errorCode);

static int portOpen = 0;
static ScanCallback scanCallback = NULL;
static unsigned int parameters[PARAM_COUNT];

int UF_SetScanCallback(ScanCallback callback)
{
	scanCallback = callback;
	return UF_RET_SUCCESS;
}

int UF_InitCommPort(int commPort, int baudrate, int asciiMode)
{
	if (commPort < 1)
		return UF_ERR_CANNOT_OPEN_SERIAL;
	portOpen = 1;
	return UF_RET_SUCCESS;
}

void UF_SetProtocol(int protocol, unsigned int moduleID)
{
}

int UF_GetSysParameter(int paramName, unsigned int *value)
{
	if (!portOpen)
		return UF_ERR_CANNOT_WRITE_SERIAL;
	if (paramName < 0 || paramName >= PARAM_COUNT)
		return UF_ERR_INVALID_PARAMETER;
	*value = parameters[paramName];
	return UF_RET_SUCCESS;
}

int UF_SetSysParameter(int paramName, unsigned int value)
{
	if (!portOpen)
		return UF_ERR_CANNOT_WRITE_SERIAL;
	if (paramName < 0 || paramName >= PARAM_COUNT)
		return UF_ERR_INVALID_PARAMETER;
	parameters[paramName] = value;
	return UF_RET_SUCCESS;
}

int UF_CalibrateSensor(void)
{
	return portOpen ? UF_RET_SUCCESS : UF_ERR_CANNOT_WRITE_SERIAL;
}

int UF_Save(void)
{
	return portOpen ? UF_RET_SUCCESS : UF_ERR_CANNOT_WRITE_SERIAL;
}

int UF_ScanSaveImage(void)
{
	const char *finger = getenv("SFM_SDK_FINGER");
	FILE *in, *out;
	char buffer[4096];
	size_t n;
	int ret = UF_RET_SUCCESS;

	if (!portOpen)
		return UF_ERR_CANNOT_WRITE_SERIAL;
	if (finger == NULL || (in = fopen(finger, "rb")) == NULL)
		return UF_ERR_TIME_OUT;
	if (scanCallback != NULL)
		scanCallback(0);
	if ((out = fopen(SAVED_IMAGE, "wb")) == NULL)
	{
		fclose(in);
		return UF_ERR_FILE_IO;
	}
	while ((n = fread(buffer, 1, sizeof buffer, in)) > 0)
		if (fwrite(buffer, 1, n, out) != n)
			ret = UF_ERR_FILE_IO;
	fclose(in);
	if (fclose(out) != 0)
		ret = UF_ERR_FILE_IO;
	return ret;
}
