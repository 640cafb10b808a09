using System;
using System.Text;
using LitJson;

namespace ProtoCSClass
{
    /// <summary>
    /// JSON for the protocol objects, through LitJson. Public fields and properties are written;
    /// enums are written as their numbers. LitJson reads a JSON number as int, long, ulong or
    /// double only, so importers registered here turn those into the other number types the
    /// protocol uses (ulong, uint, float, double, long, int) when the value fits.
    /// </summary>
    public static class SerializeObj
    {
        static SerializeObj()
        {
            RegisterConversions();
        }

        /// <summary>The object as a JSON string; null gives "null".</summary>
        public static string Serialize(this object obj)
        {
            if (obj == null)
            {
                return "null";
            }
            return JsonMapper.ToJson(obj);
        }

        /// <summary>
        /// A T read from data: a JSON string, its UTF-8 bytes, a LitJson JsonData, or a T
        /// already (returned as it is). null, an empty string and "null" give default(T).
        /// </summary>
        public static T DeSerialize<T>(object data)
        {
            if (data == null)
            {
                return default(T);
            }
            if (data is T)
            {
                return (T)data;
            }
            string json;
            if (data is string)
            {
                json = (string)data;
            }
            else if (data is byte[])
            {
                json = Encoding.UTF8.GetString((byte[])data);
            }
            else if (data is JsonData)
            {
                json = ((JsonData)data).ToJson();
            }
            else
            {
                throw new ArgumentException("SerializeObj.DeSerialize<" + typeof(T).Name + ">: cannot read a " + data.GetType().Name);
            }
            if (json.Trim().Length == 0 || json.Trim() == "null")
            {
                return default(T);
            }
            return JsonMapper.ToObject<T>(json);
        }

        private static void RegisterConversions()
        {
            JsonMapper.RegisterImporter<long, ulong>(v => checked((ulong)v));
            JsonMapper.RegisterImporter<long, uint>(v => checked((uint)v));
            JsonMapper.RegisterImporter<long, float>(v => (float)v);
            JsonMapper.RegisterImporter<long, double>(v => (double)v);
            JsonMapper.RegisterImporter<ulong, double>(v => (double)v);
            JsonMapper.RegisterImporter<ulong, float>(v => (float)v);
            JsonMapper.RegisterImporter<double, long>(v => checked((long)Whole(v)));
            JsonMapper.RegisterImporter<double, int>(v => checked((int)Whole(v)));
            JsonMapper.RegisterImporter<double, ulong>(v => checked((ulong)Whole(v)));
            JsonMapper.RegisterImporter<double, uint>(v => checked((uint)Whole(v)));
        }

        /// <summary>A whole number written with a fraction (2.0); any other fraction throws.</summary>
        private static double Whole(double value)
        {
            if (Math.Floor(value) != value)
            {
                throw new FormatException("SerializeObj: " + value + " is not a whole number");
            }
            return value;
        }
    }
}
