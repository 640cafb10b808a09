// Stand-in for the outside BinarySerialize library, which can't be had here. It keeps the same
// calls (BinSerialize.Serialize / Deserialize<T>) but writes the object as LitJson JSON in UTF-8
// bytes (through ProtoCSClass.SerializeObj) instead of the original binary layout, so its bytes
// are not compatible with that library's.

using System.Text;
using ProtoCSClass;

namespace BinarySerialize
{
    public static class BinSerialize
    {
        /// <summary>The object as UTF-8 JSON bytes; null gives no bytes.</summary>
        public static byte[] Serialize(object obj)
        {
            if (obj == null)
            {
                return new byte[0];
            }
            return Encoding.UTF8.GetBytes(SerializeObj.Serialize(obj));
        }

        /// <summary>A T read from bytes made by Serialize; null or no bytes give default(T).</summary>
        public static T Deserialize<T>(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return default(T);
            }
            return SerializeObj.DeSerialize<T>(Encoding.UTF8.GetString(data));
        }
    }
}
