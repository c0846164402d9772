// WELL512a 난수 생성기
public class TaoSoNgauNhien
{
	/// <summary>
	/// Indexes are masked with &amp; 15, which keeps them in 0..15 only because R is 16.
	/// </summary>
	private static readonly int R = 16;
	private static readonly int RAND_MAX = 32767;
	private static TaoSoNgauNhien mInst = new TaoSoNgauNhien();

	private uint index;
	private uint[] STATE = new uint[R];

	private TaoSoNgauNhien()
	{
		InitWELLRNG512a();
	}

	private void InitWELLRNG512a()
	{
		index = 0;
		// Seeds from the clock's tick count cast to int; Next() is non-negative, so each seed word
		// has its top bit clear.
		System.Random seedRandom = new System.Random((int)System.DateTime.Now.Ticks);
		for (int i = 0; i < R; i++)
		{
			STATE[i] = (uint)seedRandom.Next();
		}
	}

	private uint WELLRNG512a()
	{
		uint a = STATE[index];
		uint c = STATE[(index + 13) & 15];
		uint b = a ^ c ^ (a << 16) ^ (c << 15);
		c = STATE[(index + 9) & 15];
		c ^= (c >> 11);
		a = STATE[index] = b ^ c;
		uint d = a ^ ((a << 5) & 0xDA442D24u);
		// Adding 15 under the mask steps the index back by one, e.g. 0 becomes 15.
		index = (index + 15) & 15;
		a = STATE[index];
		STATE[index] = a ^ b ^ d ^ (a << 2) ^ (b << 18) ^ (c << 28);
		return STATE[index];
	}

	internal static int Range(int minValue, int maxValue)
	{
		// Gives minValue..maxValue-1 by modulo, e.g. Range(0,3) gives 0, 1 or 2; maxValue must
		// exceed minValue.
		return (int)((long)(mInst.WELLRNG512a() % (ulong)(maxValue - minValue)) + minValue);
	}

	internal static float Range(float minValue, float maxValue)
	{
		return (float)(mInst.WELLRNG512a() % (ulong)RAND_MAX) / RAND_MAX * (maxValue - minValue) + minValue;
	}
}
