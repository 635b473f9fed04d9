/*
 * A named group of custom algorithms, created with an empty, non-null list.
 */
using System.Collections.Generic;

[System.Serializable]
public class RubikCustomAlgorithmCategory {
    public string categoryName;
    public List<RubikCustomAlgorithm> algoList;

    public RubikCustomAlgorithmCategory(string _categoryName) {
        categoryName = _categoryName;
        algoList = new List<RubikCustomAlgorithm>();
    }
}
