/*
 * Converts objects to and from XML strings, BinaryFormatter files or byte arrays, and the raw
 * unmanaged memory image of structs. The XML methods are instance methods that fetch serialisers
 * through a per-instance dictionary, while the binary and raw methods are static and share no
 * state. Every binary read goes through ExpectedTypesBinder, and any failure inside the formatter
 * becomes default(T) rather than an exception. The raw pair copies a struct through a temporary
 * unmanaged buffer in both directions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Reflection;

namespace MinoNix.Serialisation
{
    /// <summary>
    /// The constructor must run before the XML methods, because they read the dictionary it
    /// creates.
    /// </summary>
    public class SerialisationUtil
    {
        /// <summary>
        /// XML serialisers keyed by the type they were built for; read by GetXmlSerialiser.
        /// </summary>
        private Dictionary<Type, XmlSerializer> _cacheXmlSerialisers = null;

        /// <summary>
        /// Admits only the types the product's objects are made of: its own MinoNix types, structs,
        /// enums and primitives, strings, arrays of these and the generic lists that hold them. Any
        /// other type aborts the deserialisation before an object of it is made, and the caller
        /// gets default(T) as for any unreadable data.
        /// </summary>
        private sealed class ExpectedTypesBinder : SerializationBinder
        {
            /// <summary>
            /// Generic definitions admitted when all their type arguments are admitted, including
            /// SortedList's non-public nested ValueList and the generic definition behind the
            /// default ulong comparer's type.
            /// </summary>
            private static readonly Type[] _collections =
            {
                typeof(List<>),
                typeof(SortedList<,>),
                typeof(SortedList<,>).GetNestedType("ValueList", BindingFlags.NonPublic),
                Comparer<ulong>.Default.GetType().GetGenericTypeDefinition()
            };

            /// <summary>
            /// Type.GetType is told not to throw, so an unresolvable name comes back null and is
            /// rejected along with disallowed types. The SerializationException stops the formatter
            /// and is caught by the deserialise methods.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsExpected(type))
                {
                    throw new SerializationException("Unexpected type: " + typeName);
                }
                return type;
            }

            /// <summary>
            /// Recurses through element and argument types. For example, List&lt;string&gt; passes
            /// (string admitted, List&lt;&gt; listed), but Dictionary&lt;string,int&gt; fails: its
            /// definition is not listed and its namespace does not start with "MinoNix.". A generic
            /// type whose arguments pass but whose definition is unlisted still gets the final
            /// test.
            /// </summary>
            private static bool IsExpected(Type type)
            {
                if (type.IsArray)
                {
                    return IsExpected(type.GetElementType());
                }
                if (type.IsGenericType)
                {
                    foreach (Type argument in type.GetGenericArguments())
                    {
                        if (!IsExpected(argument))
                        {
                            return false;
                        }
                    }
                    if (Array.IndexOf(_collections, type.GetGenericTypeDefinition()) >= 0)
                    {
                        return true;
                    }
                }
                // Every value type passes, including Nullable<T> and all enums. A namespace must
                // begin with "MinoNix." including the dot, so one named exactly MinoNix does not
                // match.
                return type.IsValueType || type == typeof(string) || (type.Namespace != null && type.Namespace.StartsWith("MinoNix."));
            }
        }

        public SerialisationUtil()
        {
            _cacheXmlSerialisers = new Dictionary<Type, XmlSerializer>();
        }

        /// <summary>
        /// Returns the serialiser stored for T if there is one, otherwise constructs a new
        /// XmlSerializer for T.
        /// </summary>
        private XmlSerializer GetXmlSerialiser<T>()
        {
            XmlSerializer serializer = null;
            if (_cacheXmlSerialisers.ContainsKey(typeof(T)))
            {
                serializer = _cacheXmlSerialisers[typeof(T)];
            }
            else
            {
                serializer = new XmlSerializer(typeof(T));
            }
            return serializer;
        }

        /// <summary>
        /// StringWriter reports UTF-16, so the XML declaration written into the string names that
        /// encoding.
        /// </summary>
        public string SerialiseToStringUsingXmlSerialiser<T>(T instance)
        {
            XmlSerializer serializer = GetXmlSerialiser<T>();
            StringBuilder sb = new StringBuilder();
            using (StringWriter sw = new StringWriter(sb))
            {
                serializer.Serialize(sw, instance);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Unlike the binary readers, nothing is caught here: malformed XML reaches the caller as
        /// the InvalidOperationException that XmlSerializer raises.
        /// </summary>
        public T DeserialiseFromStringUsingXmlSerialiser<T>(string xml)
        {
            XmlSerializer serializer = GetXmlSerialiser<T>();
            using (StringReader sr = new StringReader(xml))
            {
                return (T)serializer.Deserialize(sr);
            }
        }

        /// <summary>
        /// FileMode.Create replaces any existing file, so a failed write returns false and leaves a
        /// truncated or partial file. Errors opening the file come before the try and reach the
        /// caller.
        /// </summary>
        public static bool SerialiseToFileUsingBinaryFormatter<T>(T instance, string fileName)
        {
            bool success = true;
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                BinaryFormatter bf = new BinaryFormatter();
                try
                {
                    bf.Serialize(fs, instance);
                }
                catch (SerializationException)
                {
                    success = false;
                }
                catch (Exception)
                {
                    success = false;
                }
            }
            return success;
        }

        public static T DeserialiseFromFileUsingBinaryFormatter<T>(string fileName)
        {
            T instance = default(T);
            // The sharing flags let other handles keep writing to or deleting the file while it is
            // read. A missing or locked file throws from here, outside the try.
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new ExpectedTypesBinder();
                try
                {
                    instance = (T)bf.Deserialize(fs);
                }
                catch (SerializationException)
                {
                    instance = default(T);
                }
                catch (Exception)
                {
                    instance = default(T);
                }
            }
            return instance;
        }

        /// <summary>
        /// Returns null on any failure. ToArray copies only the bytes written, not the stream's
        /// spare capacity.
        /// </summary>
        public static byte[] SerialiseToByteArrayUsingBinaryFormatter<T>(T instance)
        {
            byte[] bytes = null;
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter bf = new BinaryFormatter();
                try
                {
                    bf.Serialize(ms, instance);
                    bytes = ms.ToArray();
                }
                catch (SerializationException)
                {
                }
                catch (Exception)
                {
                }
            }
            return bytes;
        }

        /// <summary>
        /// The outer catch also swallows errors from building the stream, so this method never
        /// throws and returns default(T) for null bytes, disallowed types or corrupt data alike.
        /// </summary>
        public static T DeserialiseFromByteArrayUsingBinaryFormatter<T>(byte[] bytes)
        {
            T instance = default(T);
            if (bytes == null)
            {
                return instance;
            }
            try
            {
                using(MemoryStream ms = new MemoryStream(bytes, false))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new ExpectedTypesBinder();
                    try
                    {
                        instance = (T)bf.Deserialize(ms);                        
                    }
                    catch (SerializationException)
                    {
                        instance = default(T);
                    }
                    catch (Exception)
                    {
                        instance = default(T);
                    }
                }
            }
            catch
            {                
            }
            return instance;
        }
        
        /// <summary>
        /// Marshal.SizeOf gives the unmanaged size, padding included. A sequential struct of an int
        /// and a byte yields 8 bytes, not 5. The buffer is always freed, even if marshalling
        /// throws.
        /// </summary>
        public static byte[] RawSerialize<T>(T instance) where T : struct
        {
            byte[] rawdatas = null;

            int rawsize = Marshal.SizeOf(typeof(T));
            IntPtr buffer = Marshal.AllocHGlobal(rawsize);   
            try
            {
                // The buffer is freshly allocated, so there is no previous structure to destroy;
                // hence false.
                Marshal.StructureToPtr(instance, buffer, false);    
                rawdatas = new byte[rawsize];

                Marshal.Copy(buffer, rawdatas, 0, rawsize);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
            return rawdatas;
        }

        /// <summary>
        /// Reads one struct starting at position. With rawData.Length 10, position 4 and an 8-byte
        /// struct, 8 &gt; 6, so default(T) is returned instead of reading past the end.
        /// </summary>
        public static T RawDeserialize<T>(byte[] rawData, int position) where T : struct
        {
            T instance = default(T);

            int rawsize = Marshal.SizeOf(typeof(T));
            if (rawsize > rawData.Length - position)
            {
                return default(T);
            }

            IntPtr buffer = Marshal.AllocHGlobal(rawsize);

            try
            {
                Marshal.Copy(rawData, position, buffer, rawsize);
                instance = (T)Marshal.PtrToStructure(buffer, typeof(T));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }

            return instance;
        }
    }
}
