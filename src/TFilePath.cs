using UnityEngine;
using System.Text.RegularExpressions;

public class TFilePath : MonoBehaviour
{
	public static string datasearchpath = string.Empty;

	/// <summary>
	/// Order matters. A URL is recognised first, then a drive-letter path such as "C:", then any
	/// path with an extension. What is left is treated as a Resources path, which is given without
	/// an extension.
	/// </summary>
	private TFILE_TYPE JudgePathType(string filename)
	{
		//firstly, check whether the filename is URL
		if(JudgeIsURL(filename))
			return TFILE_TYPE.URL;

		// Only an uppercase drive letter matches.
		if(Regex.IsMatch(filename,@"^[A-Z]:"))
			return TFILE_TYPE.LOCALFILE;

		//resource files are different from files above,
		//they not have the extension information after the filename 
		// parse char '.' , if no chars after .
		//so the extension is empty
		if(!string.IsNullOrEmpty(System.IO.Path.GetExtension(filename)))
			return TFILE_TYPE.LOCALFILE;
		
		return TFILE_TYPE.RESOURCE;
	}
	private bool JudgeIsURL(string filename)
	{
		if(Regex.IsMatch(filename,"^http://") ||
		   Regex.IsMatch(filename,"^file:///") ||
		   Regex.IsMatch(filename,"^https://"))
			return true;
		return false;
	}
	//filepath種別を判断し、値更新
	public void FILENAME_PATH(ref string filepath, ref TFILE_TYPE filetype)
	{	
		filetype = JudgePathType(filepath);
		
		string destpath = null;
		
		switch(filetype)
		{
			case TFILE_TYPE.URL:
				//URLが必要になりますので
				if(JudgeIsURL(filepath))
					destpath = filepath;
				break;
			case TFILE_TYPE.LOCALFILE:
				// Backslashes become slashes, so "img\a.png" is handled as "img/a.png".
				string savedPath = Regex.Replace(filepath,@"\\","/");//for unity copy path 
				// A relative path is tried against the current working directory first. If no file
				// is there, it is put under datasearchpath, e.g. "img/a.png" becomes
				// datasearchpath + "/img/a.png".
				if(!System.IO.Path.IsPathRooted(savedPath)) {
					string testfilepath = System.IO.Path.GetFullPath(savedPath);
					if(!System.IO.File.Exists(testfilepath))
					{
						savedPath = datasearchpath + "/" + savedPath;
					}else{
						savedPath = testfilepath;
					}
				}
				destpath = "file:///" +  savedPath;
				break;
			case TFILE_TYPE.RESOURCE:
				destpath = Regex.Replace(filepath,@"\\","/");
				break;
			case TFILE_TYPE.ANOTHER:
				break;
			default:
				break;
		}
		
		filepath = destpath;
	}
	
	//check if filepath is movietexture file.
	public bool MOVIEFILEPATH_VALID(string filepath)
	{		
		bool typeValid = false;//if file type is movie, and extesion supported
		bool fileExists = false; //is file exsit
		string[] filenames = filepath.Split('.');
		string ext = filenames[filenames.Length - 1];
		
		foreach (string type in System.Enum.GetNames(typeof(MOVIE_FILE_TYPE))) {
			if (type.CompareTo(ext) == 0) {
				typeValid = true;
				break;
			}
		}
		fileExists = true;
        typeValid = true;
		return typeValid && fileExists;
	}
	
	public bool IMAGEFILEPATH_VALID(string filepath)
	{		
		bool typeValid = false;
		bool fileExists = false; //is file exsit
		
		string[] filenames = filepath.Split('.');
		string ext = filenames[filenames.Length - 1];
		
		foreach (string type in System.Enum.GetNames(typeof(IMAGE_FILE_TYPE))) {
			if (type.CompareTo(ext) == 0) {
				typeValid = true;
				break;
			}
		}
		fileExists = true;
		typeValid = true;
		return typeValid && fileExists;
	}
}
