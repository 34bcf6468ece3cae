// Stand-in for MouseKeyboardLibrary, the library whose MouseHook and KeyboardHook watch the
// mouse and the keyboard system-wide and raise WinForms-style events for every input. This
// stand-in installs the Windows low-level hooks (WH_MOUSE_LL, WH_KEYBOARD_LL) on the thread that
// calls Start; that thread must run a message loop (the WPF UI thread does), and the events are
// raised on it.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MouseKeyboardLibrary
{
    public abstract class GlobalHook
    {
        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        private readonly int hookType;
        // Held in a field so the delegate handed to Windows is not collected while hooked.
        private readonly HookProc callback;
        private IntPtr hookHandle = IntPtr.Zero;

        protected GlobalHook(int hookType)
        {
            this.hookType = hookType;
            callback = HookCallback;
        }

        public void Start()
        {
            if (hookHandle != IntPtr.Zero)
                return;
            // A hook Windows refuses leaves the handle zero: no events, and Stop does nothing.
            hookHandle = SetWindowsHookEx(hookType, callback, Marshal.GetHINSTANCE(typeof(GlobalHook).Module), 0);
        }

        public void Stop()
        {
            if (hookHandle == IntPtr.Zero)
                return;
            UnhookWindowsHookEx(hookHandle);
            hookHandle = IntPtr.Zero;
        }

        private IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
                OnInput(wParam.ToInt32(), lParam);
            return CallNextHookEx(hookHandle, nCode, wParam, lParam);
        }

        protected abstract void OnInput(int message, IntPtr data);

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll")]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);
    }

    public class MouseHook : GlobalHook
    {
        private const int WH_MOUSE_LL = 14;
        private const int WM_MOUSEMOVE = 0x200, WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202,
            WM_RBUTTONDOWN = 0x204, WM_RBUTTONUP = 0x205, WM_MBUTTONDOWN = 0x207, WM_MBUTTONUP = 0x208,
            WM_MOUSEWHEEL = 0x20A;

        [StructLayout(LayoutKind.Sequential)]
        private struct MSLLHOOKSTRUCT
        {
            public int x;
            public int y;
            public int mouseData;
            public int flags;
            public int time;
            public IntPtr extraInfo;
        }

        public event MouseEventHandler MouseMove;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseWheel;

        public MouseHook() : base(WH_MOUSE_LL)
        {
        }

        protected override void OnInput(int message, IntPtr data)
        {
            MSLLHOOKSTRUCT info = (MSLLHOOKSTRUCT)Marshal.PtrToStructure(data, typeof(MSLLHOOKSTRUCT));
            switch (message)
            {
                case WM_MOUSEMOVE:
                    MouseMove?.Invoke(this, new MouseEventArgs(MouseButtons.None, 0, info.x, info.y, 0));
                    break;
                case WM_LBUTTONDOWN:
                case WM_RBUTTONDOWN:
                case WM_MBUTTONDOWN:
                    MouseDown?.Invoke(this, new MouseEventArgs(ButtonOf(message), 1, info.x, info.y, 0));
                    break;
                case WM_LBUTTONUP:
                case WM_RBUTTONUP:
                case WM_MBUTTONUP:
                    MouseUp?.Invoke(this, new MouseEventArgs(ButtonOf(message), 1, info.x, info.y, 0));
                    break;
                case WM_MOUSEWHEEL:
                    // The wheel delta is the high word of mouseData.
                    MouseWheel?.Invoke(this, new MouseEventArgs(MouseButtons.None, 0, info.x, info.y, (short)(info.mouseData >> 16)));
                    break;
            }
        }

        private static MouseButtons ButtonOf(int message)
        {
            switch (message)
            {
                case WM_LBUTTONDOWN:
                case WM_LBUTTONUP:
                    return MouseButtons.Left;
                case WM_RBUTTONDOWN:
                case WM_RBUTTONUP:
                    return MouseButtons.Right;
                default:
                    return MouseButtons.Middle;
            }
        }
    }

    public class KeyboardHook : GlobalHook
    {
        private const int WH_KEYBOARD_LL = 13;
        private const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_SYSKEYDOWN = 0x104, WM_SYSKEYUP = 0x105;
        private const uint MAPVK_VK_TO_CHAR = 2;

        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event KeyPressEventHandler KeyPress;

        public KeyboardHook() : base(WH_KEYBOARD_LL)
        {
        }

        protected override void OnInput(int message, IntPtr data)
        {
            // vkCode is the first field of KBDLLHOOKSTRUCT.
            int vkCode = Marshal.ReadInt32(data);
            Keys key = (Keys)vkCode;
            switch (message)
            {
                case WM_KEYDOWN:
                case WM_SYSKEYDOWN:
                    KeyDown?.Invoke(this, new KeyEventArgs(key));
                    // Keys that stand for a character also raise KeyPress with that character.
                    uint ch = MapVirtualKey((uint)vkCode, MAPVK_VK_TO_CHAR) & 0x7FFFFFFF;
                    if (ch != 0)
                        KeyPress?.Invoke(this, new KeyPressEventArgs((char)ch));
                    break;
                case WM_KEYUP:
                case WM_SYSKEYUP:
                    KeyUp?.Invoke(this, new KeyEventArgs(key));
                    break;
            }
        }

        [DllImport("user32.dll")]
        private static extern uint MapVirtualKey(uint uCode, uint uMapType);
    }
}
