// Stand-in for a native SDK plug-in: the share plug-in that saves images into the device album.
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The album plug-in behind PluginManager.sharePlugin. The album is the folder "Album" under
/// Application.persistentDataPath; a save never overwrites an earlier one.
/// </summary>
public class SharePlugin
{
	public const string ALBUM_FOLDER = "Album";

	/// <summary>
	/// Reports each save: true with the written path, or false with the error message.
	/// </summary>
	public event Action<bool, string> OnSaveImageResult;

	/// <summary>
	/// Writes the first length bytes of data into the album as name.jpg (name.png for PNG data),
	/// adding _1, _2, ... when the name is taken, then reports the result.
	/// </summary>
	public void SaveImage(string name, byte[] data, int length)
	{
		bool success = false;
		string message;
		try
		{
			string folder = Path.Combine(Application.persistentDataPath, ALBUM_FOLDER);
			Directory.CreateDirectory(folder);
			string extension = IsPng(data, length) ? ".png" : ".jpg";
			string path = Path.Combine(folder, name + extension);
			for (int i = 1; File.Exists(path); i++)
			{
				path = Path.Combine(folder, name + "_" + i + extension);
			}
			using (FileStream stream = new FileStream(path, FileMode.CreateNew))
			{
				stream.Write(data, 0, length);
			}
			EngineHost.Print("[saved] " + path);
			success = true;
			message = path;
		}
		catch (Exception e)
		{
			message = e.Message;
		}

		if (null != OnSaveImageResult)
		{
			OnSaveImageResult(success, message);
		}
	}

	private static bool IsPng(byte[] data, int length)
	{
		return null != data && length >= 4 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
	}
}
