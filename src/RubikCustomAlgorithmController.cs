/*
 * Keeps the user's custom algorithm categories in memory and persists them with BinaryFormatter to
 * a file under the persistent data path. Start loads that file or builds an empty list. Adding a
 * category or algorithm saves at once, deletes only change the list in memory, and OnDestroy saves
 * everything again.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.Analytics;
using System.Runtime.Serialization.Formatters.Binary;



public class RubikCustomAlgorithmController : MonoBehaviour {
	RubikCustomAlgorithmCategoryList allCategories;
	string customAlgorithmsPath;
	
	/// <summary>
	/// Has to run before any other method here, because they all use allCategories.
	/// </summary>
	void Start() {
		customAlgorithmsPath = Application.persistentDataPath + Path.DirectorySeparatorChar + "customAlgorithms.dat";
		Debug.Log("File is: " + customAlgorithmsPath);
		allCategories = RestoreAllCustomAlgorithms();
		if (allCategories == null) {
			Debug.Log ("Custom Categories is null. Initializing...");
			allCategories = new RubikCustomAlgorithmCategoryList();
			allCategories.categoryList = new List<RubikCustomAlgorithmCategory>(); 
		}
	}

	/// <summary>
	/// The analytics event is sent before the premium check, with the count before adding.
	/// Non-premium users can hold only one category; a second attempt returns false without saving.
	/// </summary>
	public bool RubikAddCustomCategory(string categoryName) {
		string eventName = "CustomAlgorithmCategoryAdded";
		Dictionary <string,object> eventParams = new Dictionary<string,object>();
		eventParams.Add ("CatNum",allCategories.categoryList.Count);
		Analytics.CustomEvent (eventName,eventParams);
		if (!(RubikGameController.GetInstance().IsPremiumUser()) && allCategories.categoryList.Count > 0)
			return(false);
		RubikCustomAlgorithmCategory newCategory = new RubikCustomAlgorithmCategory(categoryName);
		allCategories.categoryList.Add(newCategory);
		SaveFile();
		return(true);
	}


	/// <summary>
	/// Changes only the in-memory list; the file catches up on the next add or on OnDestroy.
	/// </summary>
	public bool RubikDeleteCustomCategory(RubikCustomAlgorithmCategory delCategory) {
		allCategories.categoryList.Remove(delCategory);
		return(true);
	}

	public bool RubikDeleteCustomAlgorithm(RubikCustomAlgorithm algorithm, RubikCustomAlgorithmCategory customCategory) {
		customCategory.algoList.Remove(algorithm);
		return(true);
	}

	public bool RubikAddCustomAlgorithm(string algorithm, string desc, RubikCustomAlgorithmCategory algoCat) {
		RubikCustomAlgorithm newAlgorithm = new RubikCustomAlgorithm();
		newAlgorithm.algorithm = algorithm;
		newAlgorithm.desc = desc;
		algoCat.algoList.Add(newAlgorithm);
		SaveFile();
		return(true);
	}

	RubikCustomAlgorithmCategoryList RestoreAllCustomAlgorithms() {
		// The cast throws InvalidCastException if the file holds some other type.
		return (RubikCustomAlgorithmCategoryList)RubikCubeUtility.ReadDataFromFile(customAlgorithmsPath); // returns null if file not found.
	}

	public List<RubikCustomAlgorithmCategory> GetAllCategories() {
		return (allCategories.categoryList);
	}

	void SaveFile() {
		RubikCubeUtility.SaveDataInFile(allCategories, customAlgorithmsPath);
	}

	/// <summary>
	/// Final save, so deletions also reach the file.
	/// </summary>
	void OnDestroy() {
		// Save File
		SaveFile();
	}
	
}

/// <summary>
/// Serializable wrapper, so the whole category list goes to disk as one BinaryFormatter graph.
/// </summary>
[System.Serializable]
public class RubikCustomAlgorithmCategoryList {
	public List<RubikCustomAlgorithmCategory> categoryList;
}
