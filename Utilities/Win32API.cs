/*
 * Gathers Win32 and shell interop: message, show-window and metric constants, the RECT,
 * PAINTSTRUCT and BROWSEINFO layouts, the IMalloc COM interface, and P/Invoke signatures for
 * window, painting, printer and timer calls. Helpers pack and split 16-bit words. Two helpers
 * resolve special folders: GetMyDocFolder goes through the shell ID-list calls, while
 * GetApplicationDataFolder uses Environment and supplies the root under which App builds its
 * preferences path.
 */
using System;
using System.Runtime.InteropServices;

namespace Utilities
{
    public static class Win32API
    {
        #region Enums
        #region GetWindow_Cmd
        /// <summary>
        /// Command values passed as uCmd to GetWindow to pick which related window it returns, such
        /// as the next sibling or the first child.
        /// </summary>
        public enum GetWindow_Cmd : uint
        {
            GW_HWNDFIRST = 0,
            GW_HWNDLAST = 1,
            GW_HWNDNEXT = 2,
            GW_HWNDPREV = 3,
            GW_OWNER = 4,
            GW_CHILD = 5,
            GW_ENABLEDPOPUP = 6
        }
        #endregion

        #region SpecialFolder
        /// <summary>
        /// Special Folder ID
        /// </summary>
        public enum FolderID : int
        {
            /// <summary>
            /// Root Desktop
            /// </summary>
            Desktop = 0,
            /// <summary>
            /// Printers and Faxes
            /// </summary>
            Printers = 4,
            /// <summary>
            /// My Document
            /// </summary>
            MyDocuments = 5,
            /// <summary>
            /// Favorites
            /// </summary>
            Favorites = 6,
            /// <summary> 
            /// Recent
            /// </summary>
            Recent = 8,
            /// <summary>
            /// Sendto
            /// </summary>
            SendTo = 9,
            /// <summary>
            /// Start Menu
            /// </summary>
            StartMenu = 11,
            /// <summary>
            /// My Computer
            /// </summary>
            MyComputer = 17,
            /// <summary>
            /// Network Neightborhood
            /// </summary>
            NetworkNeighborhood = 18,
            /// <summary>
            /// Template
            /// </summary>
            Templates = 21,
            /// <summary>
            /// My Picture
            /// </summary>
            MyPictures = 39,
            /// <summary>
            /// Application Data
            /// </summary>
            ApplicationData = 26,
            /// <summary>
            /// Network Connections
            /// </summary>
            NetAndDialUpConnections = 49
        }

        /// <summary>
        /// Shell32 entry points and types for resolving special folders and showing the
        /// browse-for-folder dialog.
        /// </summary>
        public class Shell32
        {
            #region BFFStyles Enum
            /// <summary>
            /// Flags combined into BROWSEINFO.ulFlags to limit what the browse dialog accepts and
            /// how it looks.
            /// </summary>
            [Flags]
            public enum BffStyles
            {
                RestrictToFilesystem = 0x0001,
                RestrictToDomain = 0x0002,
                RestrictToSubfolders = 0x0008,
                ShowTextBox = 0x0010,
                ValidateSelection = 0x0020,
                NewDialogStyle = 0x0040,
                BrowseForComputer = 0x1000,
                BrowseForPrinter = 0x2000,
                BrowseForEverything = 0x4000,
            }
            #endregion

            #region Interop Signature
            /// <summary>
            /// declare external method SHGetMalloc from Shell32.dll
            /// to get the pointer of IMalloc interface
            /// </summary>
            [DllImport("Shell32.DLL", EntryPoint = "SHGetMalloc")]
            public static extern int SHGetMalloc(out IMalloc ppMalloc);

            /// <summary>
            /// declare methods for getting folder from Shell32.dll
            /// </summary>
            [DllImport("Shell32.DLL", EntryPoint = "SHGetSpecialFolderLocation")]
            public static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, int nFolder, out IntPtr ppidl);
            /// <summary>
            /// Fills the StringBuilder with the file system path for an ID list; the buffer needs
            /// room for a full path, which GetMyDocFolder sizes at 260 characters.
            /// </summary>
            [DllImport("Shell32.DLL", EntryPoint = "SHGetPathFromIDList")]
            public static extern int SHGetPathFromIDList(IntPtr pidl, System.Text.StringBuilder Path);

            /// <summary>
            /// declare method for "browse for folder" dialog from Shell32.dll
            /// </summary>
            [DllImport("Shell32.DLL", CharSet = CharSet.Auto)]
            public static extern IntPtr SHBrowseForFolder(ref BROWSEINFO bi);
            /// <summary>
            /// The browse dialog calls this with its window and messages; a delegate stored in
            /// BROWSEINFO must stay referenced until SHBrowseForFolder returns, or the garbage
            /// collector may free it while native code still calls it.
            /// </summary>
            public delegate int BFFCALLBACK(IntPtr hwnd, uint uMsg, IntPtr lParam, IntPtr lpData);

            /// <summary>
            /// Field order and types must match the native structure, because it is passed by
            /// reference to SHBrowseForFolder.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 8)]
            public struct BROWSEINFO
            {
                public IntPtr hwndOwner;
                public IntPtr pidlRoot;
                public IntPtr pszDisplayName;
                /// <summary>
                /// Marshalled as a platform-dependent string pointer, matching the CharSet.Auto
                /// used on SHBrowseForFolder.
                /// </summary>
                [MarshalAs(UnmanagedType.LPTStr)]
                public string lpszTitle;
                public int ulFlags;
                [MarshalAs(UnmanagedType.FunctionPtr)]
                public BFFCALLBACK lpfn;
                public IntPtr lParam;
                public Int32 iImage;
            }
            #endregion
        }
        #endregion

        #region SystemMetric
        /// <summary>
        /// Packs two 16-bit values into one int with the low word in bits 0-15. Masking the low
        /// word keeps a negative value from overwriting the high bits, so LoWord -1 and HiWord 2
        /// give 0x0002FFFF.
        /// </summary>
        private static Int32 MakeLong(Int32 LoWord, Int32 HiWord)
        {
            return (HiWord << 16) | (LoWord & 0xffff);
        }

        /// <summary>
        /// Uses the same packing as MakeLong and returns it as an IntPtr for use as a message
        /// lParam.
        /// </summary>
        private static IntPtr MakeLParam(int LoWord, int HiWord)
        {
            return (IntPtr)(((HiWord << 16) | (LoWord & 0xffff)));
        }

        /// <summary>
        /// Returns the upper 16 bits as a signed value when the top bit is set, so a packed wheel
        /// delta of -120 (0xFF88 in the high word) comes back as -120; otherwise the result lies in
        /// 0 to 32767.
        /// </summary>
        public static int HiWord(int number)
        {
            if ((number & 0x80000000) == 0x80000000)
                return (number >> 16);
            else
                return (number >> 16) & 0xffff;
        }

        /// <summary>
        /// Returns the lower 16 bits without sign, so -1 gives 65535.
        /// </summary>
        public static int LoWord(int number)
        {
            return number & 0xffff;
        }

        /// <summary>
        /// GetSystemMetrics indexes for the width of a vertical scroll bar and the height of a
        /// horizontal one.
        /// </summary>
        public const int SM_CXVSCROLL = 2;
        public const int SM_CYHSCROLL = 3;
        #endregion
        #endregion

        #region Constants
        /// <summary>
        /// The ShowWindow command that restores a minimized or maximized window to its normal size
        /// and position.
        /// </summary>
        public const int SW_RESTORE = 9;

        #region Message Constants
        public const int WM_MOUSEWHEEL = 0x20A;
        public const int WM_PAINT = 0xF;
        public const int WM_PRINTCLIENT = 0x318;
        public const int WM_ERASEBKGND = 0x14;
        #endregion
        #endregion

        #region Structs
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        /// <summary>
        /// The layout BeginPaint fills; the eight Reserved ints occupy the native 32-byte reserved
        /// area, so the struct keeps the size the native call writes.
        /// </summary>
        public struct PAINTSTRUCT
        {
            public IntPtr hdc;
            public int fErase;
            public RECT rcPaint;
            public int fRestore;
            public int fIncUpdate;
            public int Reserved1;
            public int Reserved2;
            public int Reserved3;
            public int Reserved4;
            public int Reserved5;
            public int Reserved6;
            public int Reserved7;
            public int Reserved8;
        }
        #endregion

        #region Interfaces
        #region IMalloc
        /// <summary>
        /// The COM allocator interface. Methods must stay in this order, because calls go through
        /// the native vtable by position. PreserveSig returns native results directly instead of
        /// turning them into exceptions.
        /// </summary>
        [ComImport()]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [Guid("00000002-0000-0000-C000-000000000046")]
        public interface IMalloc
        {
            [PreserveSig]
            IntPtr Alloc([In] Int32 cb);
            [PreserveSig]
            IntPtr Realloc([In] IntPtr pv, [In] Int32 cb);
            [PreserveSig]
            void Free([In] IntPtr pv);
            [PreserveSig]
            Int32 GetSize([In] IntPtr pv);
            [PreserveSig]
            Int32 DidAlloc(IntPtr pv);
            [PreserveSig]
            void HeapMinimize();
        }
        #endregion
        #endregion

        #region Interop Apis Signatures
        [DllImport("user32.dll")]
        public static extern IntPtr GetTopWindow(IntPtr hWnd);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr GetWindow(IntPtr hWnd, uint uCmd);

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int GetWindowText(IntPtr hWnd, System.Text.StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hwnd, int cmndShow);

        [DllImport("User32.DLL")]
        public static extern IntPtr GetActiveWindow();

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("User32.DLL")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("User32.dll")]
        public static extern Int32 GetSystemMetrics(Int32 nIndex);

        /// <summary>
        /// The native call returns milliseconds since system start as an unsigned 32-bit value that
        /// wraps after about 49.7 days.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetTickCount")]
        private static extern uint GetTickCountNative();

        /// <summary>
        /// Widening to long keeps counts above int.MaxValue positive; a reading taken after a wrap
        /// is still smaller than one taken before it.
        /// </summary>
        public static long GetTickCount()
        {
            return GetTickCountNative();
        }

        [DllImport("User32.dll")]
        public static extern int GetUpdateRect(IntPtr hwnd, ref RECT rect, bool erase);

        [DllImport("User32.dll", SetLastError = true)]
        public static extern bool GetWindowRect(IntPtr handle, ref RECT rect);

        /// <summary>
        /// Each BeginPaint must be matched by an EndPaint with the same PAINTSTRUCT once painting
        /// is done.
        /// </summary>
        [DllImport("User32.dll", CallingConvention = CallingConvention.Winapi)]
        public extern static IntPtr BeginPaint(IntPtr hWnd, ref PAINTSTRUCT paintStruct);

        [DllImport("User32.dll", CallingConvention = CallingConvention.Winapi)]
        public extern static bool EndPaint(IntPtr hWnd, ref PAINTSTRUCT paintStruct);

        /// <summary>
        /// Fills phPrinter with a handle that PrinterProperties takes to show that printer's
        /// property sheet.
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Auto)]
        public static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPTStr)] String pPrinterName, out IntPtr phPrinter, IntPtr pDefault);

        [DllImport("winspool.drv", CharSet = CharSet.Auto)]
        public static extern bool PrinterProperties(IntPtr hWnd, IntPtr hPrinter);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern int CloseHandle(IntPtr hObject);

        [DllImport("user32.dll")]
        public static extern bool IsWindowEnabled(IntPtr hWnd);
        #endregion

        #region Functions
        /// <summary>
        /// Looks up the My Documents folder ID through SHGetSpecialFolderLocation to get an ID
        /// list, then turns that list into a path in a 260-character buffer.
        /// </summary>
        public static string GetMyDocFolder()
        {
            // get the special folder path
            int maxpath = 260;
            Win32API.FolderID id = Win32API.FolderID.MyDocuments;
            IntPtr ppidl = IntPtr.Zero;
            IntPtr hwnd = Win32API.GetActiveWindow();
            Win32API.Shell32.SHGetSpecialFolderLocation(hwnd, (int)id, out ppidl);
            System.Text.StringBuilder path = new System.Text.StringBuilder(maxpath);
            Win32API.Shell32.SHGetPathFromIDList(ppidl, path);
            return path.ToString();
        }

        /// <summary>
        /// App's static constructor appends its preferences folder and a version subfolder to this
        /// path.
        /// </summary>
        public static string GetApplicationDataFolder()
        {
            // get the special folder path
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }
        #endregion
    }
}
