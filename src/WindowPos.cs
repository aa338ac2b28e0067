/*
 * Reads and changes the stacking order of sibling windows through the Win32 GetWindow and
 * SetWindowPos calls. Each move keeps position and size by passing SWP_NOSIZE and SWP_NOMOVE. It
 * chooses the window to insert after by walking the sibling list with GetWindow.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

namespace SolnoRex
{
	/// <summary>
	/// 窗口层次顺序调整的工具条
	/// </summary>
	public class WindowPos
	{
		/// <summary>
		/// Flag and command values for SetWindowPos and GetWindow, as the Win32 API defines them.
		/// </summary>
		public const uint SWP_NOSIZE = 0x0001;
		public const uint SWP_NOMOVE = 0x0002;
		public const uint SWP_SHOWWINDOW = 0x0040;
		public const uint SWP_NOACTIVATE = 0x0010;
		public const uint GW_HWNDFIRST = 0;
		public const uint GW_HWNDLAST = 1;
		public const uint GW_HWNDNEXT = 2;
		public const uint GW_HWNDPREV = 3;

		[DllImport("user32.dll")]
		public static extern bool SetWindowPos(
			IntPtr hWnd,                // handle
			IntPtr hWndInsertAfter,
			int X,
			int Y,
			int cx,
			int cy,
			uint uFlags);

		[DllImport("user32.dll")]
		public static extern IntPtr GetWindow(
			IntPtr hWnd,                // handle
			uint wCmd);

		private WindowPos()
		{}

		public static void ControlBringToFront(Control control)
		{
			// No window lies above the first sibling, so GetWindow returns a zero handle.
			// SetWindowPos treats that as HWND_TOP and puts the control at the top.
			WindowPos.SetWindowPos(
					control.Handle, // handle to window
					WindowPos.GetWindow(
						WindowPos.GetWindow(
						control.Handle,
						WindowPos.GW_HWNDFIRST),
						WindowPos.GW_HWNDPREV),
					0,
					0,
					0,
					0,
					WindowPos.SWP_NOSIZE | WindowPos.SWP_NOMOVE
				);
		}
		public static void ControlSendToBack(Control control)
		{
			// Inserting after the last sibling puts the control at the bottom.
			WindowPos.SetWindowPos(
				control.Handle, // handle to window
				WindowPos.GetWindow(control.Handle,GW_HWNDLAST),
				0,								// horizontal position
				0,								// vertical position
				0,								// width
				0,								// height
								WindowPos.SWP_NOSIZE | WindowPos.SWP_NOMOVE
				);
		}
		public static string[] GetMDIPositionZOrder(Control control)
		{
			ArrayList al = new ArrayList();
			IntPtr hWnd = GetWindow(control.Handle, GW_HWNDFIRST);
			// Walks the siblings from top to bottom, so the array order is the Z order. Each entry
			// joins Symbol, WindowState, data cycle, location and size with underscores, and each
			// sibling handle is cast to ChartForm.
			while (hWnd != IntPtr.Zero)
			{
				TypeConverter cvt1 = TypeDescriptor.GetConverter(typeof(System.Drawing.Point));
				TypeConverter cvt2 = TypeDescriptor.GetConverter(typeof(System.Drawing.Size));

				ChartForm cf = (ChartForm)Control.FromHandle(hWnd);
				string s = cf.ChartControl.Symbol + "_" + cf.WindowState + "_" + cf.ChartControl.CurrentDataCycle + "_" +
					cvt1.ConvertToString(cf.Location) + "_" + cvt2.ConvertToString(cf.Size);
				al.Add(s);
				hWnd = GetWindow(hWnd, GW_HWNDNEXT);
			}

			return (string[])al.ToArray(typeof(string));
		}
		public static void ControlBringForward(Control control)
		{
			IntPtr hWnd = GetWindow(control.Handle, GW_HWNDFIRST);
			if (hWnd == control.Handle)
				//This is already at the top
				return;

			// Inserting after the window two places above moves the control up by one. When only
			// one window is above, that lookup returns zero and the control goes to the top.
			// SWP_NOACTIVATE leaves the focus unchanged.
			WindowPos.SetWindowPos(
				control.Handle, // handle to window
				WindowPos.GetWindow(
							WindowPos.GetWindow(control.Handle, GW_HWNDPREV),
							WindowPos.GW_HWNDPREV
					),
				0,								// horizontal position
				0,								// vertical position
				0,								// width
				0,								// height
								WindowPos.SWP_NOSIZE | WindowPos.SWP_NOMOVE | WindowPos.SWP_NOACTIVATE
				);
		}
		public static void ControlSendBackward(Control control)
		{
			IntPtr hWnd = GetWindow(control.Handle, GW_HWNDLAST);
			if (hWnd == control.Handle)
				//This is already at the bottom
				return;

			// Inserting after the next sibling moves the control down by one place.
			WindowPos.SetWindowPos(
				control.Handle, // handle to window
				WindowPos.GetWindow(control.Handle, GW_HWNDNEXT),
				0,								// horizontal position
				0,								// vertical position
				0,								// width
				0,								// height
								WindowPos.SWP_NOSIZE | WindowPos.SWP_NOMOVE | WindowPos.SWP_NOACTIVATE
				);
		}
	}
	/// <summary>
	/// 保存设置
	/// </summary>
	public enum SaveMode
	{
		None = 0,
		All = 1,
		Prompt = 2
	}
}
