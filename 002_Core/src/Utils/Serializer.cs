namespace Core.Utils
{
	/// <summary>
	/// Core.Serializer under the name the app also gives it: the same binary serialization, by forwarding.
	/// </summary>
	public static class Serializer
	{
		public static T BinaryDeserializeObject<T>(byte[] serializedType)
		{
			return Core.Serializer.BinaryDeserializeObject<T>(serializedType);
		}

		public static byte[] BinarySerializeObject(object objectToSerialize)
		{
			return Core.Serializer.BinarySerializeObject(objectToSerialize);
		}
	}
}
