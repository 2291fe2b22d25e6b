// Stand-in for the Unity engine's assets: blank sprites and textures (PNG bytes of a blank image), audio clips, text assets, asset bundles and Resources.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine;

public class Texture : Object
{
	public int width { get; protected set; }
	public int height { get; protected set; }
}

public class Texture2D : Texture
{
	public Texture2D(int width, int height) { this.width = width; this.height = height; }
	/// <summary>
	/// Reads nothing, unlike Unity, which copies screen pixels into the texture, so the texture
	/// stays blank.
	/// </summary>
	public void ReadPixels(Rect source, int destX, int destY) { }
	public void Apply() { }
}

public static class ImageConversion
{
	/// <summary>
	/// Always encodes an all-black RGB image of the texture's size, whatever was drawn.
	/// </summary>
	public static byte[] EncodeToPNG(this Texture2D tex)
	{
		var pixels = new MemoryStream();
		using (var z = new ZLibStream(pixels, CompressionLevel.Optimal)) z.Write(new byte[(tex.width * 3 + 1) * tex.height]);
		var header = new byte[13];
		BinaryPrimitives.WriteInt32BigEndian(header, tex.width);
		BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), tex.height);
		header[8] = 8;
		header[9] = 2;
		return new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }.Concat(Chunk("IHDR", header)).Concat(Chunk("IDAT", pixels.ToArray())).Concat(Chunk("IEND", new byte[0])).ToArray();
	}

	static byte[] Chunk(string type, byte[] data)
	{
		var b = new byte[data.Length + 12];
		BinaryPrimitives.WriteInt32BigEndian(b, data.Length);
		Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
		data.CopyTo(b, 8);
		uint crc = 0xFFFFFFFF;
		for (int i = 4; i < b.Length - 4; i++)
		{
			crc ^= b[i];
			for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
		}
		BinaryPrimitives.WriteUInt32BigEndian(b.AsSpan(b.Length - 4), ~crc);
		return b;
	}
}

public class Sprite : Object { }

public class AudioClip : Object
{
	public float length { get; private set; }
	public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, length = (float)lengthSamples / frequency };
}

public class TextAsset : Object
{
	public TextAsset() : this("") { }
	public TextAsset(string text) { this.text = text; }
	public string text { get; }
}

public class AssetBundle : Object
{
	public static AssetBundle LoadFromFile(string path) => new AssetBundle { name = Path.GetFileName(path) };
	/// <summary>
	/// Always an empty array in this stub, unlike Unity, which returns the assets in the bundle.
	/// </summary>
	public T[] LoadAllAssets<T>() where T : Object => new T[0];
}

public static class Resources
{
	/// <summary>
	/// Every matching file comes back as a TextAsset, whatever type Unity would load from it.
	/// </summary>
	public static Object Load(string path)
	{
		var name = Path.GetFileName(path);
		var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
		var file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").OrderBy(f => f).FirstOrDefault() : null;
		return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = name };
	}
}
