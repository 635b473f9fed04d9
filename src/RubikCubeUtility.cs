using System.Collections.Generic; using System.Linq;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary; 
using UnityEngine;
public class RubikCubeUtility {
	public static byte[] ReadAllBytesFromFile(string filePath) {
		byte[] fileData = System.IO.File.ReadAllBytes(filePath);
		return(fileData);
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
		Texture2D tex2d = GetTextureFromBytes(imageData);
		return(tex2d);
	}
	public static Sprite GetSpriteFromTexture(Texture2D tex2d) {
		int pxWidth = tex2d.width;
		int pxHeight = tex2d.height;
		int pxMin = pxWidth < pxHeight ? pxWidth : pxHeight;
		pxMin = (int)(pxMin * 0.8f);
		int pxStartW = (pxWidth - pxMin)/2;
		int pxStartH = (pxHeight - pxMin)/2;
		Sprite sprite = Sprite.Create(tex2d,new Rect(pxStartW,pxStartH,pxMin,pxMin),new Vector2(0.5f,0.5f));
		return(sprite);
	}
	public static Texture2D GetTextureFromBytes(byte[] imageData) {
		Texture2D tex2d = new Texture2D(2,2);
		tex2d.LoadImage(imageData);
		return(tex2d);
	}
	public static object ReadDataFromFile(string filePath) {
		if (!File.Exists(filePath)) {
			return(null);
		}
		BinaryFormatter b = new BinaryFormatter();
		using (FileStream f = File.Open(filePath,FileMode.OpenOrCreate)) {
			return(b.Deserialize(f));
		}
	}

	public static void SaveDataInFile(object graph, string path) {
		BinaryFormatter b = new BinaryFormatter();
		FileStream f = File.Open(path, FileMode.OpenOrCreate);
		b.Serialize(f, graph);
		f.Close();
	}

}
