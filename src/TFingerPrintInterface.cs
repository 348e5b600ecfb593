using System;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace AM_Registra_Impronte
{
	/// <summary>
	/// Called by the reader when a scan has taken the finger.
	/// </summary>
	public delegate void ScanCallback(byte errorCode);

    /// <summary>
    /// Thin wrapper over the native SFM_SDK.dll calls. Methods pass the SDK result through
    /// unchanged: 0 means success, and failures are negative UF_RET_CODE values.
    /// </summary>
    public class TFingerPrintInterface
    {
		[DllImport("SFM_SDK.dll", CharSet = CharSet.Auto)]
		private static extern int UF_InitCommPort(int commPort, int baudrate, int asciiMode);

		
		[DllImport("SFM_SDK.dll", CharSet = CharSet.Auto)]
		private static extern void UF_SetProtocol(int protocol, uint moduleID);
	
		[DllImport("SFM_SDK.dll", CharSet = CharSet.Auto)]
		private static extern int UF_ScanSaveImage();

		[DllImport("SFM_SDK.dll", CharSet = CharSet.Auto)]
		private static extern int UF_SetScanCallback(ScanCallback callback);

		[DllImport("SFM_SDK.dll", CharSet = CharSet.Auto)]
		private static extern int UF_ScanMsgCallback(ScanCallback callback);

		[DllImport("SFM_SDK.dll", CharSet = CharSet.Auto)]
		private static extern int UF_GetSysParameter(int paramName, out uint value);

		[DllImport("SFM_SDK.dll", CharSet = CharSet.Auto)]
		private static extern int UF_SetSysParameter(int paramName, uint value);
		[DllImport("SFM_SDK.dll", CharSet = CharSet.Auto)]
		private static extern int UF_CalibrateSensor();
		[DllImport("SFM_SDK.dll", CharSet = CharSet.Auto)]
		private static extern int UF_Save();
		
		private IntPtr m_Image;
		/// <summary>
		/// Kept in a field so the delegate stays reachable while the native side holds a pointer to
		/// it. A collected delegate would fault on the next callback.
		/// </summary>
		private ScanCallback m_scanCallback;
		
		private const string SDK_DLL_NAME = "SFM_SDK.dll";

        public static bool isScan = false;

		/// <summary>
		/// Status codes returned by the SDK calls. 0 is success and every error is negative.
		/// </summary>
		private enum UF_RET_CODE : int
		{
			// Successful operation.
			UF_RET_SUCCESS = 0,
		
			// Error cannot open serial error.
			UF_ERR_CANNOT_OPEN_SERIAL = -1,
			// Error cannot setup serial.
			UF_ERR_CANNOT_SETUP_SERIAL = -2,
			// Error cannot write serial.
			UF_ERR_CANNOT_WRITE_SERIAL = -3,
			// Error write serial timeout.
			UF_ERR_WRITE_SERIAL_TIMEOUT = -4,
			// Error cannot read serial.
			UF_ERR_CANNOT_READ_SERIAL = -5,
			// Error read serial timeout.
			UF_ERR_READ_SERIAL_TIMEOUT = -6,
			// Error checksum error.
			UF_ERR_CHECKSUM_ERROR = -7,
			// Error cannot set timeout.
			UF_ERR_CANNOT_SET_TIMEOUT = -8,
			// Error scan fail.
			UF_ERR_SCAN_FAIL = -101,
			// Error not found.
			UF_ERR_NOT_FOUND = -102,
			// Error not match.
			UF_ERR_NOT_MATCH = -103,
			// Error try again.
			UF_ERR_TRY_AGAIN = -104,
			// Error time out match.
			UF_ERR_TIME_OUT = -105,
			// Error memory full.
			UF_ERR_MEM_FULL = -106,
			// Error exist ID.
			UF_ERR_EXIST_ID = -107,
			// Error finger limit.
			UF_ERR_FINGER_LIMIT = -108,
			// Error unsupported UF_SetData.
			UF_ERR_UNSUPPORTED = -109,
			// Error invalid ID.
			UF_ERR_INVALID_ID = -110,
			// Error time out match.
			UF_ERR_TIMEOUT_MATCH = -111,
			// Error busy.
			UF_ERR_BUSY = -112,
			// Error cancelled.
			UF_ERR_CANCELED = -113,
			// Error data error.
			UF_ERR_DATA_ERROR = -114,
			// Error exist finger.
			UF_ERR_EXIST_FINGER = -115,
			// Error duress finger.
			UF_ERR_DURESS_FINGER = -116,
			// Error card error.
			UF_ERR_CARD_ERROR = -117,
			// Error locked.
			UF_ERR_LOCKED = -118,
			// Error access not granted.
			UF_ERR_ACCESS_NOT_GRANTED = -119,
			// Error rejected ID.
			UF_ERR_REJECTED_ID = -120,
			// Error exceed entrance limit.
			UF_ERR_EXCEED_ENTRANCE_LIMIT = -121,
			// Error fake detected.
			UF_ERR_FAKE_DETECTED = -122,

			// Error out of memory.
			UF_ERR_OUT_OF_MEMORY = -200,
			// It occurs when you send incorrect parameter to SDK.
			UF_ERR_INVALID_PARAMETER = -201,
			// Error file IO.
			UF_ERR_FILE_IO = -202,
			// Error invalid file.
			UF_ERR_INVALID_FILE = -203,

			// Error cannot start socket.
			UF_ERR_CANNOT_START_SOCKET = -301,
			// Error cannot open socket.
			UF_ERR_CANNOT_OPEN_SOCKET = -302,
			// Error cannot connect socket.
			UF_ERR_CANNOT_CONNECT_SOCKET = -303,
			// Error cannot read socket.
			UF_ERR_CANNOT_READ_SOCKET = -304,
			// Error read socket timeout.
			UF_ERR_READ_SOCKET_TIMEOUT = -305,
			// Error cannot write socket.
			UF_ERR_CANNOT_WRITE_SOCKET = -306,
			// Error write socket timeout.
			UF_ERR_WRITE_SOCKET_TIMEOUT = -307,
			// Error unknown.
			UF_ERR_UNKNOWN = -9999
		}

		// system parameter
		private enum UF_SYS_PARAM : uint
		{
			UF_SYS_TIMEOUT = 98,
			UF_SYS_ENROLL_MODE = 101,
			UF_SYS_SECURITY_LEVEL = 102,
			UF_SYS_ENCRYPTION_MODE = 103,
			UF_SYS_SENSOR_TYPE = 104,
			UF_SYS_IMAGE_FORMAT = 108,
			UF_SYS_MODULE_ID = 109,
			UF_SYS_FIRMWARE_VERSION = 110,
			UF_SYS_SERIAL_NUMBER = 111,
			UF_SYS_BAUDRATE = 113,
			UF_SYS_AUX_BAUDRATE = 114,
			UF_SYS_ENROLLED_FINGER = 115,
			UF_SYS_AVAILABLE_FINGER = 116,
			UF_SYS_SEND_SCAN_SUCCESS = 117,
			UF_SYS_ASCII_PACKET = 118,
			UF_SYS_ROTATE_IMAGE = 119,
			UF_SYS_MAX_MATCH_ROTATE = 120,
			UF_SYS_SENSITIVITY = 128,
			UF_SYS_IMAGE_QUALITY = 129,
			UF_SYS_AUTO_RESPONSE = 130,
			UF_SYS_NETWORK_MODE = 131,
			UF_SYS_FREE_SCAN = 132,
			UF_SYS_PROVISIONAL_ENROLL = 133,
			UF_SYS_PASS_WHEN_EMPTY = 134,
			UF_SYS_RESPONSE_DELAY = 135,
			UF_SYS_MATCHING_TIMEOUT = 136,
			UF_SYS_BUILD_NO = 137,
			UF_SYS_ENROLL_DISPLACEMENT = 138,
			UF_SYS_TEMPLATE_SIZE = 100,
			/// <summary>
			/// Shares the value 120 with UF_SYS_MAX_MATCH_ROTATE, so both names address the same
			/// parameter.
			/// </summary>
			UF_SYS_ROTATION = 120,
			UF_SYS_LIGHTING_CONDITION = 144,
			UF_SYS_FREESCAN_DELAY = 145,
			UF_SYS_CARD_ENROLL_MODE = 146,
			UF_SYS_FAST_MODE = 147,
			UF_SYS_WATCHDOG = 148,
			UF_SYS_TEMPLATE_TYPE = 150,
			UF_SYS_ENHANCED_PRIVACY = 151,
			UF_SYS_FAKE_DETECT = 152,
			UF_SYS_CHECK_LATENT = 154,
			UF_SYS_VOLTAGE_WARNING = 155,
			UF_SYS_POWEROFF_TIMEOUT = 156,
			UF_SYS_EXPOSURE = 157,
			UF_SYS_RESERVED = 255
		}
		
		public TFingerPrintInterface()
        {
        }

        ~TFingerPrintInterface()
        {
            System.Runtime.InteropServices.Marshal.FreeHGlobal(m_Image);
        }

		
		/// <summary>
		/// Returns the UF_InitCommPort status. com and baudRate are passed to it as given.
		/// </summary>
		public int InitDevice(int com, int baudRate)
		{
			// 256*512*2 = 262144 bytes of unmanaged memory.
			m_Image = System.Runtime.InteropServices.Marshal.AllocHGlobal((256*512*2));
			m_scanCallback = new ScanCallback(ScanCallbackFun);
			// The callback is registered before the port is opened. Only the UF_InitCommPort
			// result reaches the caller.
			UF_SetScanCallback(m_scanCallback);
			int nRet = UF_InitCommPort(com, baudRate, 0);
			// UF_SetProtocol returns nothing, so its outcome is not reflected in the return value.
			UF_SetProtocol(0, 1);
			
			return nRet;
		}
		
		/// <summary>
		/// Invoked by the SDK. errorCode is ignored, so any callback sets isScan.
		/// </summary>
		private void ScanCallbackFun(byte errorCode)
		{
			isScan = true;
		}
		
		public int ScanSaveImage()
		{
			// Cleared before each scan, so a true value afterwards points to a callback received
			// after this reset.
			isScan = false;
			return UF_ScanSaveImage();
			
			
		}
		
		public int Calibrate()
		{
			return UF_CalibrateSensor();
		}
		
		public int Save()
		{
			return UF_Save();
		}
		

		//default parameter
		public int SetDefault()
		{
			// Each parameter is read first and written only when it differs. A failed read returns
			// -1 at once, leaving earlier parameters applied and later ones unchecked. Write
			// results are not checked, so success is returned whenever every read succeeds.
			uint nValue = 50;
			uint nCurValue;
			
			if(UF_GetSysParameter((int)UF_SYS_PARAM.UF_SYS_ROTATION, out nCurValue) != 0)
				return -1;
			if(nCurValue != nValue)
				UF_SetSysParameter((int)UF_SYS_PARAM.UF_SYS_ROTATION, nValue);
			
			nValue = 55;
			if(UF_GetSysParameter((int)UF_SYS_PARAM.UF_SYS_SECURITY_LEVEL, out nCurValue) != 0)
				return -1;
			if(nCurValue != nValue)
				UF_SetSysParameter((int)UF_SYS_PARAM.UF_SYS_SECURITY_LEVEL, nValue);
			
			nValue = 55;
			if(UF_GetSysParameter((int)UF_SYS_PARAM.UF_SYS_IMAGE_QUALITY, out nCurValue) != 0)
				return -1;
			if(nCurValue != nValue)
				UF_SetSysParameter((int)UF_SYS_PARAM.UF_SYS_IMAGE_QUALITY, nValue);
			
			// These are character codes, not digits: '4' is 52, '0' is 48 and '1' is 49. The
			// rotation, security level and image quality values above are plain numbers.
			nValue = '4';
			if(UF_GetSysParameter((int)UF_SYS_PARAM.UF_SYS_TIMEOUT, out nCurValue) != 0)
				return -1;
			if(nCurValue != nValue)
			{
				UF_SetSysParameter((int)UF_SYS_PARAM.UF_SYS_TIMEOUT, nValue);
			}
			
			nValue = '0';
			if(UF_GetSysParameter((int)UF_SYS_PARAM.UF_SYS_ENROLL_MODE, out nCurValue) != 0)
				return -1;
			if(nCurValue != nValue)
			{
				UF_SetSysParameter((int)UF_SYS_PARAM.UF_SYS_ENROLL_MODE, nValue);
			}
			
			nValue = '0';
			if(UF_GetSysParameter((int)UF_SYS_PARAM.UF_SYS_SENSITIVITY, out nCurValue) != 0)
				return -1;
			if(nCurValue != nValue)
			{
				UF_SetSysParameter((int)UF_SYS_PARAM.UF_SYS_SENSITIVITY, nValue);
			}
			
			nValue = '1';
			if(UF_GetSysParameter((int)UF_SYS_PARAM.UF_SYS_FAKE_DETECT, out nCurValue) != 0)
				return -1;
			if(nCurValue != nValue)
			{
				UF_SetSysParameter((int)UF_SYS_PARAM.UF_SYS_FAKE_DETECT, nValue);
			}
			
			nValue = '1';
			if(UF_GetSysParameter((int)UF_SYS_PARAM.UF_SYS_FAST_MODE, out nCurValue) != 0)
				return -1;
			if(nCurValue != nValue)
			{
				UF_SetSysParameter((int)UF_SYS_PARAM.UF_SYS_FAST_MODE, nValue);
			}
			
			nValue = '1';
			if(UF_GetSysParameter((int)UF_SYS_PARAM.UF_SYS_IMAGE_FORMAT, out nCurValue) != 0)
				return -1;
			if(nCurValue != nValue)
			{
				UF_SetSysParameter((int)UF_SYS_PARAM.UF_SYS_IMAGE_FORMAT, nValue);
			}
			
			return (int)UF_RET_CODE.UF_RET_SUCCESS;
		}
		
		
		
    };
}
