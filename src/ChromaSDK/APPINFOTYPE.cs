/*
 * Describes an application to the native Chroma SDK: fields are laid out in declaration order, and
 * the Unicode text fields are marshaled as fixed-size inline character buffers.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace ChromaSDK
{
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct APPINFOTYPE
	{
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string Title;

		/// <summary>
		/// Description gets a 1024-character buffer, four times each other text field.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
		public string Description;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string Author_Name;

		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string Author_Contact;

		public uint SupportedDevice;
		public uint Category;
	}
}
