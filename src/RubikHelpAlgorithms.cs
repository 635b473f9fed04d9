/*
 * Asset that can be created from the editor's Rubik Cube menu and holds an array of help algorithm
 * strings.
 */
using UnityEngine;
using SmartLocalization;

[CreateAssetMenu(fileName = "RubikHelpAlgorithms", menuName = "Rubik Cube/HelpAlgorithms", order = 1)]
public class RubikHelpAlgorithms : ScriptableObject
{
    public string[] helpAlgorithms;
}
