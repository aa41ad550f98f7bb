using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using BitFactory.Logging;



namespace Utility
{
	public static class Serializer
	{
		/// <summary>
		/// Serializes an object into a byte array.  The object passed in must 
		/// be serializable.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static byte[] ObjectToByteArray(object obj)
		{
            if(obj == null)
                return null;

			BinaryFormatter formatter = new BinaryFormatter ();
			System.IO.MemoryStream memStream = new System.IO.MemoryStream ();
		
			formatter.Serialize (memStream, obj);

			return memStream.ToArray ();
		}

		/// <summary>
		/// This method returns an object which wraps a byte array, which had previously
		/// been serialized using the serialize methods
		/// </summary>
		/// <param name="arrBytes"></param>
		/// <returns></returns>
		public static object ByteArrayToObject (byte[] arrBytes)
		{
			System.IO.MemoryStream memStream = new System.IO.MemoryStream ();
			BinaryFormatter formatter = new BinaryFormatter ();
		
			memStream.Write (arrBytes, 0, arrBytes.Length);
			// Write leaves the position at the end. Without rewinding, Deserialize would start
			// reading past the data.
			memStream.Seek (0, System.IO.SeekOrigin.Begin);
			return formatter.Deserialize (memStream);		
		}
	}//eo class Serializer
}
