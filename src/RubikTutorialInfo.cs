/// <summary>
/// Holds the texts and numbers of one tutorial entry. Both constructors fill every field. The first
/// also takes a name, while the second leaves the name empty and, with defaults for all its
/// parameters, also serves a call with no arguments.
/// </summary>
public class RubikTutorialInfo
{
    public string name;
    public string colorInfo;
    public string helpString;
    public int diagramStatus;
    public string diagramText;
    public int imageMapping;

    /// <summary>
    /// In both constructors, diagramStatus defaults to -1, diagramText to empty and imageMapping to
    /// 0.
    /// </summary>
    public RubikTutorialInfo(string _helpString, string _colorInfo, string _name, int _diagramStatus = -1, string _diagramText = "", int _imageMapping = 0)
    {
        name = _name;
        colorInfo = _colorInfo;
        helpString = _helpString;
        diagramStatus = _diagramStatus;
        diagramText = _diagramText;
        imageMapping = _imageMapping;
    }

    public RubikTutorialInfo(string _helpString = "", int _diagramStatus = -1, string _diagramText = "", int _imageMapping = 0, string _colorInfo = "")
    {
        name = string.Empty;
        colorInfo = _colorInfo;
        helpString = _helpString;
        diagramStatus = _diagramStatus;
        diagramText = _diagramText;
        imageMapping = _imageMapping;
    }
}
