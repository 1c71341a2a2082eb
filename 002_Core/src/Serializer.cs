/*
 * Turns objects into BinaryFormatter bytes and back, with Base64 wrappers for text and async
 * wrappers that run the same work on a task. The Base64 and async methods all go through
 * BinarySerializeObject and BinaryDeserializeObject, which hold the argument checks.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;

namespace Core
{
    public static class Serializer
    {
        public static T BinaryDeserializeObjectFromBase64<T>(string serializedType)
        {
            return BinaryDeserializeObject<T>(Convert.FromBase64String(serializedType));
        }

        public static string BinarySerializeObjectToBase64(object deserializedType)
        {
            return Convert.ToBase64String(BinarySerializeObject(deserializedType));
        }

        public static T BinaryDeserializeObject<T>(byte[] serializedType)
        {
            if (null == serializedType)
                throw new ArgumentNullException(f.a(20888));
            // An empty array is refused before BinaryFormatter reads it.
            if (serializedType.Length.Equals(0))
                throw new ArgumentException(f.a(20888));

            using (var ms = new MemoryStream(serializedType))
            {
                var binaryFormatter = new BinaryFormatter();
                // The cast throws InvalidCastException when the stored object is not a T.
                return (T) binaryFormatter.Deserialize(ms);
            }
        }

        public static byte[] BinarySerializeObject(object objectToSerialize)
        {
            if (null == objectToSerialize)
                throw new ArgumentNullException(f.a(20587));

            using (var ms = new MemoryStream())
            {
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(ms, objectToSerialize);
                return ms.ToArray();
            }
        }

        public static async Task<byte[]> BinarySerializeObjectAsync(object objectToSerialize)
        {
            // Task.Start schedules the lambda on the current task scheduler. An
            // ArgumentNullException for a null argument surfaces when the returned task is
            // awaited, not at the call.
            var task = new Task<byte[]>(() => BinarySerializeObject(objectToSerialize));
            task.Start();
            return await task;
        }

        public static async Task<T> BinaryDeserializeObjectAsync<T>(byte[] serializedType)
        {
            var task = new Task<T>(() => BinaryDeserializeObject<T>(serializedType));
            task.Start();
            return await task;
        }
    }
}
