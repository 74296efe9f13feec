/*
 * Finds which WinForms control has keyboard focus by asking Win32 for the focused window handle
 * and mapping that handle back to a .NET control.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace BravoVo.App_Code
{
    internal static class ControlExt
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr GetFocus();

        public static Control GetFocusedControl(this Control formControl)
        {
            Control focusedControl = null;
            // To get hold of the focused control
            try
            {
                IntPtr focusedHandle = GetFocus();
                if (focusedHandle != IntPtr.Zero)
                {     // Getting the focused control (can be null) 
                    // FromChildHandle returns the control that owns the handle, so focus in a
                    // window not created by WinForms gives null; any exception also gives null.
                    focusedControl = Control.FromChildHandle(focusedHandle);
                }
            }
            catch { }
            return focusedControl;
        }
    }
}
