/*
 * Static helpers for file access, for loading images into textures and centered square sprites,
 * and for saving or loading object graphs with BinaryFormatter. ReadDataFromFile returns null for
 * a missing file, and callers cast the result themselves.
 */
using System.Collections.Generic; using System.Linq;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary; 
using UnityEngine;
public class RubikCubeUtility {
	public static byte[] ReadAllBytesFromFile(string filePath) {
		return(System.IO.File.ReadAllBytes(filePath));
	}
	public static void WriteAllBytesToFile(string filePath, byte[] byteData) {
		System.IO.File.WriteAllBytes(filePath, byteData);
	}

	public static Sprite GetTextureFromFile(string fileName) {
		byte[] imageData = ReadAllBytesFromFile(fileName);
		Texture2D tex2d = GetTextureFromBytes(imageData);
		return(GetSpriteFromTexture(tex2d));
	}

	public static Texture2D GetTexture2DFromFile(string fileName) {
		byte[] imageData = ReadAllBytesFromFile(fileName);
		return(GetTextureFromBytes(imageData));
	}
	/// <summary>
	/// Crops a centered square that is 80% of the shorter side. A 200x100 texture gives pxMin 80
	/// and a rect starting at (60,10), with the pivot at the center.
	/// </summary>
	public static Sprite GetSpriteFromTexture(Texture2D tex2d) {
		int pxWidth = tex2d.width;
		int pxHeight = tex2d.height;
		int pxMin = pxWidth < pxHeight ? pxWidth : pxHeight;
		pxMin = (int)(pxMin * 0.8f);
		int pxStartW = (pxWidth - pxMin)/2;
		int pxStartH = (pxHeight - pxMin)/2;
		return(Sprite.Create(tex2d,new Rect(pxStartW,pxStartH,pxMin,pxMin),new Vector2(0.5f,0.5f)));
	}
	public static Texture2D GetTextureFromBytes(byte[] imageData) {
		// The 2x2 size is only a placeholder; LoadImage replaces it with the decoded image's size.
		Texture2D tex2d = new Texture2D(2,2);
		tex2d.LoadImage(imageData);
		return(tex2d);
	}
	/// <summary>
	/// A missing file yields null instead of an exception, so callers can fall back to fresh data.
	/// </summary>
	public static object ReadDataFromFile(string filePath) {
		if (!File.Exists(filePath)) {
			return(null);
		}
		BinaryFormatter bf = new BinaryFormatter();
		using (FileStream file = File.Open(filePath,FileMode.OpenOrCreate)) {
			return(bf.Deserialize(file));
		}
	}

	public static void SaveDataInFile(object graph, string path) {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Open(path, FileMode.OpenOrCreate);
		bf.Serialize(file, graph);
		file.Close();
	}

}
