/*
 * Converts one int to and from bytes; BinaryWriter stores it as four little-endian bytes, and a
 * new state holds -1.
 */
using System.IO;

public class EXAMPLE_GameState
{
	public int first_number = -1;

	public byte[] toBytes()
	{
		using(MemoryStream memStream = new MemoryStream())
		{
			using(BinaryWriter binWriter = new BinaryWriter(memStream))
			{
				binWriter.Write(first_number);
			}
			// ToArray still works after disposing the writer has closed the MemoryStream.
			return memStream.ToArray();
		}
	}

	public static EXAMPLE_GameState fromBytes(byte[] arr)
	{
		EXAMPLE_GameState result =new EXAMPLE_GameState();
		using(MemoryStream memStream = new MemoryStream(arr))
		{
			using(BinaryReader binReader = new BinaryReader(memStream))
			{
				result.first_number = binReader.ReadInt32();
			}
		}

		return result;
	}
}
