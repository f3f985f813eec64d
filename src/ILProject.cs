/// <summary>
/// The body of an .ilproj file: the line "ILIDEProj" and then this class written by XmlSerializer.
/// </summary>
public class ILProject
{
	public string Output;
	public ProjectTypes ProjectType;
	public bool Debug;
	public string[] Resources;
	public string[] ExtFiles = new string[] {};
	public KeyTypes KeyType;
	public string Key;
	public bool IsILX;
}

public enum ProjectTypes
{
	Exe,
	Dll
}

public enum KeyTypes
{
	None,
	String,
	File
}
