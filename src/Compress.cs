/*
 * Converts any serializable object to bytes with BinaryFormatter, deflate-compresses them in
 * memory, and writes the result to a file. Reading runs the other way: the file is decompressed as
 * it streams into the formatter. A nested binder limits which types may be rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression; // DeflateStreamを使う為に必要
using System.Runtime.Serialization; // IFormatter
using System.Runtime.Serialization.Formatters.Binary; // BinaryFormatter

namespace faxnavi
{
    public class Compress
    {
        /// <summary>
        /// オブジェクトを圧縮してファイルに書き出します。
        /// </summary>
        /// <param name="filePath">書き込むファイルのパス</param>
        /// <param name="obj">書き込むオブジェクト。</param>
        public void WriteWithCompress(string filePath, object obj)
        {
            // Holds the serialized bytes first, then is replaced by the compressed bytes.
            byte[] buff;

            // バイナリシリアライズする
            using (MemoryStream ms = new MemoryStream())
            {
                IFormatter f = new BinaryFormatter();
                f.Serialize(ms, obj);

                // 配列にする
                buff = ms.ToArray();
            }

            // 圧縮する
            using (MemoryStream ms = new MemoryStream())
            {
                // leaveOpen is true so ms survives disposing ds. Disposing ds flushes the final
                // deflate block, so ToArray must come after this block or the output is truncated.
                using (var ds = new DeflateStream(ms, CompressionMode.Compress, true))
                {
                    ds.Write(buff, 0, buff.Length);
                }

                // 配列にする
                buff = ms.ToArray();
            }

            // ファイルに書き込む
            using (Stream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                fs.Write(buff, 0, buff.Length);
            }
        }

        /// <summary>
        /// 圧縮したファイルを解凍して読み込む
        /// </summary>
        public object ReadWithDecompress(string filePath)
        {
            object obj;

            // FileMode.Open throws if the file does not exist.
            using (Stream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            using (var ds = new DeflateStream(fs, CompressionMode.Decompress))
            {
                // デシリアライズして受け取る
                IFormatter f = new BinaryFormatter();
                f.Binder = new AllowedTypesBinder();
                obj = f.Deserialize(ds);
            }

            return obj;
        }

        class AllowedTypesBinder : SerializationBinder
        {
            /// <summary>
            /// Accepts arrays, List&lt;&gt; types, types whose TypeCode is not Object (such as
            /// string, DateTime, enums and primitives) and faxnavi types.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // throwOnError is true, so a name that cannot be resolved throws here instead of
                // yielding null.
                Type type = Type.GetType(typeName + ", " + assemblyName, true);
                if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) || Type.GetTypeCode(type) != TypeCode.Object || type.Namespace == "faxnavi")
                {
                    return type;
                }
                // Any other type aborts deserialization, with the type name as the message.
                throw new SerializationException(typeName);
            }
        }
    }
}
