/*
 * Declares Chroma SDK interop types: a device type and connection pair, the effect kinds ending
 * with reserved and invalid, and a wrapped GUID.
 */
using System;
using System.Runtime.InteropServices;

namespace ChromaSDK
{
	public struct DEVICE_INFO_TYPE
	{
		int DeviceType;
		UInt32 Connected;
	};

	public enum EFFECT_TYPE
	{
		CHROMA_NONE,
		CHROMA_WAVE,
		CHROMA_SPECTRUMCYCLING,
		CHROMA_BREATHING,
		CHROMA_BLINKING,
		CHROMA_REACTIVE,
		CHROMA_STATIC,
		CHROMA_CUSTOM,
		CHROMA_RESERVED,
		CHROMA_INVALID
	};

	public struct FChromaSDKGuid
	{
		Guid Data;
	}
}
