/*
 * Holds shared Win32 interop pieces for the controls in this namespace: message-range bases,
 * custom-draw flag values, window style combinations, a colour-blend helper and P/Invoke
 * declarations. The enums are plain constants that callers add offsets to or combine with bitwise
 * OR before passing them to SendMessage or CreateParams. NativeMethods only declares extern entry
 * points, so each call goes straight to the native function and any ordering rule, such as pairing
 * BeginPaint with EndPaint, is up to the caller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace SelraRio.Windows.Forms
{
	/// <summary>
	/// First values of Win32 message and notification ranges; a concrete code is the base plus an
	/// offset, as ListViewEx builds 0x1000 + 31 from the LVM base, while the negative notification
	/// bases count downward.
	/// </summary>
	public enum Base : int
	{
		LVM = 0x1000,
		/// <summary>
		/// Derived from LVM, so TV is 0x1000 + 0x0100 = 0x1100.
		/// </summary>
		TV = LVM + 0x0100,
		HDM = 0x1200,
		TCM = 0x1300,
		PGM = 0x1400,
		ECM = 0x1500,
		BCM = 0x1600,
		CBM = 0x1700,
		CCM = 0x2000,		//Common Controls *
		NM = 0,						
		LVN = -100,
		HDN = -300,
		EM = 0x00000400	
	}

	/// <summary>
	/// Values a custom-draw handler returns; CDRF_DODEFAULT is zero, so it can only be tested by
	/// equality, not with a bit check.
	/// </summary>
	[Flags]
	internal enum CustomDrawReturnFlag : int
	{
		CDRF_DODEFAULT = 0x00000000,
		CDRF_NEWFONT = 0x00000002,
		CDRF_SKIPDEFAULT = 0x00000004,
		CDRF_NOTIFYPOSTPAINT = 0x00000010,
		CDRF_NOTIFYITEMDRAW = 0x00000020,
		/// <summary>
		/// Shares 0x20 with CDRF_NOTIFYITEMDRAW, so once combined the two cannot be told apart.
		/// </summary>
		CDRF_NOTIFYSUBITEMDRAW = 0x00000020,
		CDRF_NOTIFYPOSTERASE = 0x00000040,
	}
	
	[Flags]
	internal enum CustomDrawDrawState : int
	{
		/// <summary>
		/// Stage values are not single bits: CDDS_PREERASE (3) equals CDDS_PREPAINT |
		/// CDDS_POSTPAINT, so identify a stage with ==, not HasFlag.
		/// </summary>
		CDDS_PREPAINT = 0x00000001,
		CDDS_POSTPAINT = 0x00000002,
		CDDS_PREERASE = 0x00000003,
		CDDS_POSTERASE = 0x00000004,
		/// <summary>
		/// The item and subitem markers are high bits OR'd onto a stage, e.g. CDDS_SUBITEM |
		/// CDDS_PREPAINT gives 0x00020001.
		/// </summary>
		CDDS_ITEM = 0x00010000,
		CDDS_ITEMPREPAINT = (CDDS_ITEM | CDDS_PREPAINT),
		CDDS_ITEMPOSTPAINT= (CDDS_ITEM | CDDS_POSTPAINT),
		CDDS_ITEMPREERASE = (CDDS_ITEM | CDDS_PREERASE),
		CDDS_ITEMPOSTERASE= (CDDS_ITEM | CDDS_POSTERASE),
		CDDS_SUBITEM = 0x00020000,
		CDDS_SUBITEMPREPAINT 
			= (CDDS_SUBITEM | CDDS_PREPAINT),
		CDDS_SUBITEMPOSTPAINT 
			= (CDDS_SUBITEM | CDDS_POSTPAINT),
		CDDS_SUBITEMPREERASE 
			= (CDDS_SUBITEM | CDDS_PREERASE),
		CDDS_SUBITEMPOSTERASE 
			= (CDDS_SUBITEM | CDDS_POSTERASE)
	}

	/// <summary>
	/// Backed by uint because WS_POPUPWINDOW sets the top bit, which does not fit a positive int;
	/// assigning it to the int CreateParams.Style needs an unchecked cast.
	/// </summary>
	[Flags]
	public enum CommonWindowStyle : uint
	{
		WS_OVERLAPPEDWINDOW = 0x00CF0000,
		WS_POPUPWINDOW		= 0x80880000,
		WS_CHILDWINDOW		= 0x40000000,
	}

	[Flags]
	public enum CommonExWindowStyle : uint
	{
		WS_EX_OVERLAPPEDWINDOW = 0x00000300,
		WS_EX_PALETTEWINDOW = 0x00000188,
	}

	/// <summary>
	/// Called once per top-level window by EnumWindows, with the callBackValue given to that call
	/// as lParam; returning false stops the enumeration.
	/// </summary>
	public delegate bool EnumWindowsCallBackDelegate( IntPtr hwnd, int lParam );

	public enum ComparerType
	{
		StringCaseSensitive		= 1,
		StringCaseInsensitive	= 2,
		DateTime				= 3,
		Float					= 4,
		Integer					= 5,
		Long					= 6
	}

	public class Common
	{
		/// <summary>
		/// Blends front over back channel by channel, with alpha in 0..255 as the front colour's
		/// weight: alpha 255 yields front, alpha 0 yields back, and front (200,200,200) over black
		/// at alpha 51 gives 200 * 51 / 255 = 40 per channel.
		/// </summary>
		public static Color CalculateColor(Color front, Color back, int alpha)
        {
         // Both inputs are forced opaque so only their RGB values take part; their own alpha is
         // ignored.
         Color frontColor = Color.FromArgb(255, front);
         Color backColor  = Color.FromArgb(255, back);

         float frontRed   = frontColor.R;
         float frontGreen = frontColor.G;
         float frontBlue  = frontColor.B;
         float backRed    = backColor.R;
         float backGreen  = backColor.G;
         float backBlue   = backColor.B;

         // The 255f literal keeps both weights as float fractions; the byte cast then truncates
         // any fractional part instead of rounding it.
         float fRed = frontRed * alpha / 255f + backRed * ((255-alpha) / 255f);
         byte  newRed = (byte)fRed;
         
		 float fGreen = frontGreen * alpha / 255f + backGreen * ((255-alpha) / 255f);
         byte  newGreen = (byte)fGreen;
         
		 float fBlue = frontBlue * alpha / 255f + backBlue * ((255-alpha) / 255f);
         byte  newBlue = (byte)fBlue;

         // The result is always fully opaque, whatever alpha was passed.
         return Color.FromArgb(255, newRed, newGreen, newBlue);
        }

		public Common()
		{
		}
	} // end COMMON

	/// <summary>
	/// CharSet.Auto makes the runtime choose the wide-character entry points on current Windows, so
	/// the string and StringBuilder arguments are marshalled as UTF-16.
	/// </summary>
	public class NativeMethods
	{
		[DllImport("User32")]
		public static extern int SetForegroundWindow(IntPtr handle);

		/// <summary>
		/// The delegate is only called during EnumWindows, but it must stay referenced until the
		/// call returns so the collector does not free it mid-enumeration.
		/// </summary>
		[DllImport("user32.Dll", CharSet = CharSet.Auto)] 
		public static extern int EnumWindows(EnumWindowsCallBackDelegate callBackDelegate, int callBackValue);
		
		/// <summary>
		/// maxTextLength must not exceed the StringBuilder's capacity; the return value is the
		/// number of characters copied, and 0 means no text or failure.
		/// </summary>
		[DllImport("User32.Dll", CharSet = CharSet.Auto)] 
		public static extern int GetWindowText(IntPtr handle, 
											   System.Text.StringBuilder text, 
											   int maxTextLength);

		[DllImport("User32.Dll", CharSet = CharSet.Auto)] 
		public static extern int IsWindowVisible(IntPtr handle);
		
		[DllImport("User32.Dll", CharSet = CharSet.Auto)] 
		public static extern IntPtr GetForegroundWindow();
		
		[DllImport("User32.Dll", CharSet = CharSet.Auto)] 
		public static extern bool SystemParametersInfo(uint uiAction, 
													   uint uiParam, 
													   IntPtr pvParam, 
													   uint fWinIni);
		
		[DllImport("User32.Dll", CharSet = CharSet.Auto)] 
		public static extern int GetWindowRect(IntPtr handle, 
											   ref Rect rect);
		
		[DllImport("User32.Dll", CharSet = CharSet.Auto)] 
		public static extern bool SetWindowPos(IntPtr handle, 
											   IntPtr handleInsertAfter, 
											   int left, int top, 
											   int width, int height, 
											   uint setWindowPosFlags);
		
		/// <summary>
		/// These overloads differ only in how wParam and lParam are marshalled; the ref struct
		/// versions pass a pointer to a struct the control reads or fills in place.
		/// </summary>
		[DllImport("User32.Dll", CharSet = CharSet.Auto)] 
		public static extern int SendMessage(IntPtr handle, int message, 
											 IntPtr wparam, IntPtr lparam);

		[DllImport("User32.Dll", CharSet = CharSet.Auto)] 
		public static extern int SendMessage(IntPtr handle, int message, 
											 int wparam, int lparam);
		
		[DllImport("User32.Dll", CharSet = CharSet.Auto)] 
		public static extern int SendMessage(IntPtr handle, uint listViewMessage, 
											 int itemIndex, ref LVItem listViewItem);
		
		[DllImport("User32.Dll", CharSet = CharSet.Auto)] 
		public static extern int SendMessage(IntPtr headerControlHandle, HeaderMessage headerMessage, 
											 int columnIndex, ref Rect rect);
		
		[DllImport("user32.dll", CharSet = CharSet.Auto)] 
		public static extern int SendMessage(IntPtr headerControlHandle, HeaderMessage headerMessage,
											 int wParam,  ref HDItem hditem ); 

		[DllImport("user32.dll", CharSet = CharSet.Auto)] 
		public static extern int SendMessage(IntPtr headerControlHandle, HeaderMessage headerMessage,
											 IntPtr wParam, IntPtr lparam);

		[DllImport("User32.Dll", CharSet = CharSet.Auto)] 
		public static extern bool IsZoomed(IntPtr handle); 
		
		[DllImport("User32.Dll", CharSet = CharSet.Auto)] 
		public static extern int GetWindowLong(IntPtr handle,
											   int GetWindowLongFlag);
		
		[DllImport("User32.Dll", CharSet = CharSet.Auto)] 
		public static extern int SetWindowLong(IntPtr handle,
											   int GetWindowLongFlag, int newValue);
		
		[DllImport("User32.Dll", CharSet = CharSet.Auto)] 
		public static extern int GetClassName(IntPtr handle, System.Text.StringBuilder text, 
											  int maxTextLength);
		
		[DllImport("Winmm.Dll", CharSet = CharSet.Auto)] 
		public static extern bool PlaySound(string fileName, 
											 IntPtr hModule, uint playSoundFlags);
		
		[DllImport("Winmm.Dll", CharSet = CharSet.Auto)] 
		public static extern bool PlaySound(byte[] rawData, 
											IntPtr hModule, uint playSoundFlags);
		
		[DllImport("netapi32.dll", CharSet = CharSet.Auto)] 
		public static extern int NetMessageBufferSend(
													  string servername, 
													  string targetname, 
													  string fromname, 
													  byte[] message, 
													  Int16 messagelength); 
		[DllImport("netapi32.dll", CharSet = CharSet.Auto)] 
		public static extern void NetApiBufferFree( IntPtr bufptr );
		
		/// <summary>
		/// bufptr receives the buffer that NetApiBufferFree releases.
		/// </summary>
		[DllImport("netapi32.dll", CharSet = CharSet.Auto)] 
		public static extern uint NetServerEnum( 
												 [MarshalAs(UnmanagedType.LPWStr)]string ServerName,  
												 uint level, 
												 out IntPtr bufptr,
												 uint prefMaxLen, 
												 ref uint entriesread, 
												 ref uint totalEntries, 
												 uint servertype, 
												 [MarshalAs(UnmanagedType.LPWStr)]string domain,
												 ref uint resume_handle);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern IntPtr GetDlgItem(IntPtr handle, int controlID); 
		
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool ValidateRect(IntPtr handle, ref Rect rect); 
		
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int GetUpdateRect(IntPtr handle, ref Rect rect, bool erase); 
		
		/// <summary>
		/// Each BeginPaint must be matched by an EndPaint with the same PaintStruct, inside the
		/// handling of one WM_PAINT.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr BeginPaint(IntPtr handle, ref PaintStruct paintStruct); 
		
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern bool EndPaint(IntPtr handle, ref PaintStruct paintStruct); 
	}
}
