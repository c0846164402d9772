// Stand-in for the community JPGEncoder script: GetBytes gives a small JPEG-shaped array (SOI, JFIF header, a frame header with the texture's size, EOI), not an encoded image.
using UnityEngine;

public class JPGEncoder
{
	byte[] m_Bytes;

	public JPGEncoder(Texture2D texture, float quality)
	{
		int w = texture != null ? texture.width : 0;
		int h = texture != null ? texture.height : 0;
		m_Bytes = new byte[]
		{
			0xFF, 0xD8,														// SOI
			0xFF, 0xE0, 0x00, 0x10, 0x4A, 0x46, 0x49, 0x46, 0x00,			// APP0 "JFIF"
			0x01, 0x01, 0x00, 0x00, 0x01, 0x00, 0x01, 0x00, 0x00,
			0xFF, 0xC0, 0x00, 0x0B, 0x08,									// SOF0, 8 bits
			(byte)(h >> 8), (byte)h, (byte)(w >> 8), (byte)w,				// height, width
			0x01, 0x01, 0x11, 0x00,											// one component
			0xFF, 0xD9,														// EOI
		};
	}

	public byte[] GetBytes()
	{
		return m_Bytes;
	}
}
