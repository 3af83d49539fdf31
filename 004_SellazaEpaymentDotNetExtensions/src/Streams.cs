using System;
using System.IO;
using System.Text;

using Sellaza.Epayment.DotNetExtensions;

namespace Sellaza.Epayment.DotNetExtensions
{
    public static class Streams
    {
        /// <summary>
        /// Create a memory stream from a string
        /// </summary>
        public static Stream GetFromString( string str )
        {
            // The stream holds UTF-8 with no byte order mark and is rewound to position 0 so it
            // can be read right away.
            byte[] utf8 = Encoding.UTF8.GetBytes(str);
            var utf8MemStr = new MemoryStream(utf8.Length);
            utf8MemStr.Write(utf8, 0, utf8.Length);
            utf8MemStr.Position = 0;
            return utf8MemStr;
        }

        /// <summary>
        /// Reads data from a stream until the end is reached. The
        /// data is returned as a byte array. An IOException is
        /// thrown if any of the underlying IO calls fail.
        /// </summary>
        /// <param name="value">The stream to read data from</param>
        public static byte[] ToArray( this Stream value )
        {
            long originalPosition = 0;
            // Seekable streams are read from the start, and their position is put back afterwards,
            // even on failure. Other streams are read from where they are.
            if ( value.CanSeek ) {
                originalPosition = value.Position;
                value.Position = 0;
            }

            try {
                var readBuffer = new byte[4096];
                int totalBytesRead = 0;
                Int32 bytesRead;
                while ( (bytesRead = value.Read( readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead )) > 0 ) {
                    totalBytesRead += bytesRead;
                    // With a full buffer, one extra byte is read to test for the end. If more data
                    // follows, the buffer doubles: 4096 becomes 8192, holding the 4097th byte.
                    if ( totalBytesRead == readBuffer.Length ) {
                        int nextByte = value.ReadByte();
                        if ( nextByte != -1 ) {
                            byte[] temp = new byte[readBuffer.Length*2];
                            Buffer.BlockCopy( readBuffer, 0, temp, 0, readBuffer.Length );
                            Buffer.SetByte( temp, totalBytesRead, (byte)nextByte );
                            readBuffer = temp;
                            totalBytesRead++;
                        }
                    }
                }

                byte[] buffer = readBuffer;
                // The result is trimmed to the bytes actually read. An empty stream gives an empty
                // array.
                if ( readBuffer.Length != totalBytesRead ) {
                    buffer = new byte[totalBytesRead];
                    Buffer.BlockCopy( readBuffer, 0, buffer, 0, totalBytesRead );
                }

                return buffer;
            }
            finally {
                if ( value.CanSeek ) {
                    value.Position = originalPosition;
                }
            }
        }

    }
}
