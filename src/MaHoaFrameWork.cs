/*
 * Keeps a value in memory only in scrambled form, guarded by a one-byte checksum. Set first mixes
 * the current clock ticks into the key field tick, then has the subclass encode the value into a
 * long, then stores that long's checksum. Get compares the checksum before asking the subclass to
 * decode. The float, int, long and bool subclasses each supply an encode and decode pair keyed on
 * tick, and tick changes only in Set, so a decode always uses the key its encode used.
 */
using UnityEngine;
using System;

public class MaHoaNhanh<T>
{
    protected long mValue;
    private Byte LRC;
    /// <summary>
    /// Key mixed into every encoding; each Set XORs in DateTime.Now.Ticks, so it must be updated
    /// before Crypto_Set reads it.
    /// </summary>
    protected long tick;

    public MaHoaNhanh()
    {
    }

    /// <summary>
    /// Subclasses override Crypto_Get and Crypto_Set as an inverse pair; the defaults here return
    /// default(T) and 0.
    /// </summary>
    protected virtual T Crypto_Get(long n)
    {
        return default(T);
    }

    protected virtual long Crypto_Set(T t)
    {
        return 0;
    }

    protected virtual Byte[] GetBytes(T n)
    {
        return null;
    }

    /// <summary>
    /// Sums the eight bytes of n modulo 256 and returns the two's complement of that sum, so sum
    /// plus checksum is 0 mod 256; a byte sum of 0x05 gives 0xFB.
    /// </summary>
    private Byte GetChecksum(long n)
    {
        Byte tLRC = 0;
        Byte[] tBytes = BitConverter.GetBytes(n);

        for (int i = 0, cnt = tBytes.Length; i < cnt; i++)
        {
            tLRC = (Byte)((tLRC + tBytes[i]) & 0xff);
        }
        return (Byte)((((tLRC ^ 0xff) + 0x01) & 0xff));
    }

    public T Get()
    {
        // On a mismatch Set stores default(T) with a fresh tick and checksum before throwing, so
        // later reads return default instead of throwing again.
        Byte tCheckSum = GetChecksum(mValue);
        if (tCheckSum != LRC)
        {
            Set(default(T));
            throw new Exception("Failed checksum data!!");
        }
        return Crypto_Get(mValue);
    }

    public void Set(T t)
    {
        // The key must change before encoding, since Crypto_Set reads tick.
        tick = tick ^ DateTime.Now.Ticks;
        mValue = Crypto_Set(t);
        LRC = (Byte)GetChecksum(mValue);
    }

    public void DebugPrint()
    {
        // Logs the encoded value and checksum, not the plain value.
        Debug.Log(mValue + " : " + LRC);
    }
}

public class MaHoaFloat : MaHoaNhanh<float>
{

    public MaHoaFloat()
    {
        Set(0.0f);
    }

    public MaHoaFloat(float n)
    {
        Set(n);
    }


    protected sealed override Byte[] GetBytes(float n)
    {
        return BitConverter.GetBytes(n);
    }

    /// <summary>
    /// Reverses Crypto_Set by XORing each byte of the stored long with 18 and the matching tick
    /// byte; only the first four bytes are then read as the float.
    /// </summary>
    protected sealed override float Crypto_Get(long n)
    {
        Byte[] tBytesValue = BitConverter.GetBytes(n);
        Byte[] tBytesTick = BitConverter.GetBytes(tick);

        for (int i = 0; i < tBytesValue.Length; i++)
        {
            tBytesValue[i] = ((byte)((tBytesValue[i]) ^ 18 ^ tBytesTick[i]));
        }
        float tResult = BitConverter.ToSingle(tBytesValue, 0);
        return tResult;
    }

    protected sealed override Int64 Crypto_Set(float n)
    {
        Byte[] tBytesValue = BitConverter.GetBytes(n);
        Byte[] tBytesTick = BitConverter.GetBytes(tick);

        for (int i = 0; i < tBytesValue.Length; i++)
        {
            tBytesValue[i] = ((byte)((tBytesValue[i]) ^ 18 ^ tBytesTick[i]));
        }
        // The four scrambled bytes are read as an Int32 and widened to long with sign extension;
        // Crypto_Get never reads the upper four bytes.
        Int64 tResult = BitConverter.ToInt32(tBytesValue, 0);
        return tResult;
    }
}

public class MaHoaInt : MaHoaNhanh<int>
{

    public MaHoaInt()
    {
        Set(0);
    }

    public MaHoaInt(int n)
    {
        Set(n);
    }

    protected override int Crypto_Get(long n)
    {
        // The low 32 bits of n hold t XOR 0x12345678 XOR the low half of tick, so XORing both
        // again and masking yields t.
        int tReturn = (int)((n ^ 0x12345678 ^ tick) & 0xffffffff);
        return tReturn;
    }

    protected override long Crypto_Set(int t)
    {
        // Only the low 32 bits of tick take part, and the int result is sign-extended when
        // returned as long.
        long tSetValue = t ^ 0x12345678 ^ (int)(tick & 0xffffffff);
        return tSetValue;
    }

    protected sealed override Byte[] GetBytes(int n)
    {
        return BitConverter.GetBytes(n);
    }
}

public class MaHoaLong : MaHoaNhanh<long>
{

    public MaHoaLong()
    {
        Set(0);
    }

    public MaHoaLong(long n)
    {
        Set(n);
    }

    protected sealed override Byte[] GetBytes(Int64 n)
    {
        return BitConverter.GetBytes(n);
    }

    /// <summary>
    /// XOR with the same constant and tick undoes itself, so this method performs the same
    /// operation as Crypto_Set.
    /// </summary>
    protected override Int64 Crypto_Get(Int64 n)
    {
        Int64 tReturn = ((n ^ 0x12345678 ^ tick));
        return tReturn;
    }

    protected override Int64 Crypto_Set(Int64 t)
    {
        Int64 tSetValue = t ^ 0x12345678 ^ tick;
        return tSetValue;
    }
}

public class MaHoaBool : MaHoaNhanh<bool>
{

    public MaHoaBool()
    {
        Set(false);
    }

    public MaHoaBool(bool n)
    {
        Set(n);
    }

    protected sealed override Byte[] GetBytes(bool n)
    {
        return BitConverter.GetBytes(n);
    }

    /// <summary>
    /// Stored as 1 or 0 under the same XOR as MaHoaLong.
    /// </summary>
    protected sealed override bool Crypto_Get(long n)
    {
        return (n ^ 0x12345678 ^ tick) != 0;
    }

    /// <summary>
    /// Crypto_Get treats any nonzero decoded value as true.
    /// </summary>
    protected sealed override long Crypto_Set(bool t)
    {
        return (t ? 1L : 0L) ^ 0x12345678 ^ tick;
    }
}
