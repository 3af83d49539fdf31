/*
 * Extension helpers for byte arrays that check element-wise equality, wrap an array in a stream,
 * and detect ZIP or GZIP data by comparing the leading bytes with each format's signature.
 */
using System.IO;

namespace Sellaza.Epayment.DotNetExtensions
{
  public static class ByteArray
  {
    public static bool Equals(this byte[] a, byte[] b)
    {
      // The same reference, including both being null, counts as equal, while one null or
      // differing lengths counts as unequal.
      if (a == b) return true;
      else if (a == null || b == null) return false;
      else if (a.Length != b.Length) return false;
      else
      {
        for (int i = 0; i < a.Length; i++)
        {
          if (!object.Equals(a[i], b[i])) return false;
        }
        return true;
      }
    }

    const int ZIP_LEAD_BYTES = 0x04034b50;
    const ushort GZIP_LEAD_BYTES = 0x8b1f;

    public static Stream ToStream(this byte[] value)
    {
      return new MemoryStream(value);
    }

    public static bool IsCompressedData(this byte[] data)
    {
      return IsPkZipCompressedData(data) || IsGZipCompressedData(data);
    }

    internal static bool IsPkZipCompressedData(byte[] data)
    {
      if (data == null || data.Length < 4) return false;
      // BitConverter reads the first four bytes in the machine's byte order, so the comparison
      // depends on that order.
      return System.BitConverter.ToInt32(data, 0) == ZIP_LEAD_BYTES;
    }

    internal static bool IsGZipCompressedData(byte[] data)
    {
      if (data == null || data.Length < 2) return false;
      return System.BitConverter.ToUInt16(data, 0) == GZIP_LEAD_BYTES;
    }

  }
}
