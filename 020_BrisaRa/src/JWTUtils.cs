/*
 * Converts a token between three forms: dotted base64url JWT text, the JWTData struct, and a
 * compact binary layout. Reading text splits on dots, decodes the middle segment's JSON into
 * Payload and keeps the third segment as the signature. Writing text serializes the header and the
 * payload to JSON, base64url-encodes each, and joins them with the stored signature in one shared
 * StringBuilder. The binary form writes the payload fields and the signature in a fixed order, and
 * FromByteArray reads them back in that same order. Neither path computes or checks a signature.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;

public static class JWTUtils
{
    /// A structured data object representing a JWT.
    [System.Serializable]
    public struct JWTData
    {
        /// The JWT header.
        public Header header;
        /// The JWT body.
        public Payload payload;
        /// The JWT signature.
        public string signature;

        /// A default empty JWT.
        public static readonly JWTData Default = new JWTData
        {
            header = JWTData.Header.Default
        };

        /// Deserializes a single JWT string to a JWTData struct.
        public static JWTUtils.JWTData FromJWT(string jwt)
        {
            var segments = jwt.Split('.');
            // The header segment, segments[0], is never read, so the result keeps the default
            // HS256/JWT header whatever the token holds.
            var data = JWTUtils.JWTData.Default;

            // A token with fewer than three dot-separated parts makes this line or the signature
            // index throw IndexOutOfRangeException.
            var payload = Base64Decode(segments[1]);

            data.payload = JsonConvert.DeserializeObject<Payload>(payload);
            data.signature = segments[2];

            return data;
        }

        private static string Base64Decode(string segment)
        {
            // Restores the padding that base64url drops: a 10-character segment (10 % 4 = 2) gets
            // "==" and becomes 12 characters. A remainder of 1 is left as is, and
            // Convert.FromBase64String rejects it with FormatException.
            switch (segment.Length % 4)
            {
                case 2: segment += "=="; break;
                case 3: segment += "="; break;
            }
            // Maps the URL-safe alphabet back to the standard one that Convert expects.
            segment = segment.Replace('_', '/').Replace('-', '+');
            var bytes = Convert.FromBase64String(segment);
            var seg = Encoding.UTF8.GetString(bytes);
            return seg;
        }


        /// <summary>
        /// Shared by every JWTData value, so ToJWT clears it first.
        /// </summary>
        static readonly StringBuilder _sb = new StringBuilder(1000);
        static readonly char[] _trimChars = new char[] { '=' };

        /// Returns a JWT string serialized from the JWTData struct.
        public string ToJWT()
        {
            _sb.Clear();

            AppendSegment(header);
            _sb.Append(".");
            AppendSegment(payload);
            _sb.Append(".");
            _sb.Append(signature);

            return _sb.ToString();
        }

        static void AppendSegment<T>(T segment)
        {
            // Being generic lets the header and the payload share this path, and each is written
            // as its own JSON object.
            var rawJson = JsonConvert.SerializeObject(segment);
            var b64Json = Base64Encode(rawJson);
            _sb.Append(b64Json);
        }

        private static string Base64Encode(string segment)
        {
            var bytes = Encoding.UTF8.GetBytes(segment);
            // Reverses the steps of Base64Decode: "ab" encodes to "YWI=", which becomes "YWI" once
            // the padding is trimmed.
            return Convert.ToBase64String(bytes)
                .Replace('/', '_')
                .Replace('+', '-')
                .TrimEnd(_trimChars);
        }

        public static JWTUtils.JWTData FromByteArray(byte[] bytes)
        {
            // Starts from Default because the binary layout carries no header, so alg and typ stay
            // HS256 and JWT.
            var data = JWTUtils.JWTData.Default;
            // 256 bytes fit the longest string that a one-byte length prefix allows (255 bytes) as
            // well as each 4-byte int.
            byte[] buff = new byte[256];
            using (Stream stream = new MemoryStream(bytes))
            {
                data.payload.payload = ReadString(stream, buff);
                data.payload.nbf = ReadInt32(stream, buff);
                data.payload.exp = ReadInt32(stream, buff);
                data.payload.iat = ReadInt32(stream, buff);
                data.payload.iss = ReadString(stream, buff);
                data.payload.aud = ReadString(stream, buff);
                data.signature = ReadString(stream, buff);
            }
            return data;
        }

        static string ReadString(Stream stream, byte[] buff)
        {
            // The first byte is the UTF-8 byte count, from 0 to 255, as written by Write(string).
            int length = stream.ReadByte();
            stream.Read(buff, 0, length);
            return Encoding.UTF8.GetString(buff, 0, length);
        }
        static int ReadInt32(Stream stream, byte[] buff)
        {
            // BitConverter uses the machine's byte order, so the writer and the reader need the
            // same endianness.
            stream.Read(buff, 0, 4);
            return BitConverter.ToInt32(buff, 0);
        }

        /// <summary>
        /// Writes into a buffer of at least 256 bytes and returns the whole buffer. The out length
        /// tells how many leading bytes hold data.
        /// </summary>
        public byte[] ToByteArray(out long length)
        {
            byte[] buff;
            using (MemoryStream stream = new MemoryStream(256))
            {
                // This field order defines the layout that FromByteArray reads, so a change here
                // needs the same change there.
                Write(payload.payload, stream);
                Write(payload.nbf, stream);
                Write(payload.exp, stream);
                Write(payload.iat, stream);
                Write(payload.iss, stream);
                Write(payload.aud, stream);
                Write(signature, stream);

                length = stream.Position;
                buff = stream.GetBuffer();
            }
            return buff;
        }
        static void Write(string str, Stream stream)
        {
            // A null string makes GetBytes throw ArgumentNullException.
            var bytes = Encoding.UTF8.GetBytes(str);
            int length = bytes.Length;
            // The one-byte prefix holds at most 255, so a longer string is refused rather than
            // written with a length that reads back wrong.
            if (length > byte.MaxValue)
            {
                throw new ArgumentOutOfRangeException(nameof(str), length, "A compact-form string holds at most 255 bytes.");
            }
            stream.WriteByte((byte)length);
            stream.Write(bytes, 0, bytes.Length);
        }
        static void Write(int num, Stream stream)
        {
            // An int is always written as exactly 4 bytes with no length prefix.
            var bytes = BitConverter.GetBytes(num);
            Write(bytes, stream);
        }
        static void Write(byte[] bytes, Stream stream)
        {
            stream.Write(bytes, 0, bytes.Length);
        }

        /// The header of a JWT.
        [System.Serializable]
        public struct Header
        {
            public string alg;
            public string typ;
            /// <summary>
            /// Used by JWTData.Default, and neither FromJWT nor FromByteArray overwrites it.
            /// </summary>
            public static readonly JWTData.Header Default = new Header
            {
                alg = "HS256",
                typ = "JWT"
            };
        }

        /// The body of a JWT.
        [System.Serializable]
        public struct Payload
        {
            public string payload;

            /// <summary>
            /// nbf, exp and iat carry the standard JWT not-before, expiration and issued-at claims
            /// as 32-bit ints.
            /// </summary>
            public int nbf;
            public int exp;
            public int iat;

            public string iss;
            public string aud;
        }
    }
}
