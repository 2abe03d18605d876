/*
 * Checks that FILENAME_PATH classifies a path and rewrites it in place. URLs stay as given,
 * relative files become file URLs from the working folder or datasearchpath, and resource paths
 * get forward slashes.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class TFilePathTests
{
	public TFilePathTests()
	{
		PlayerLoop.Reset();
	}

	[Theory]
	[InlineData("http://example.com/a.png", TFILE_TYPE.URL, "http://example.com/a.png")]
	[InlineData("img\\a.png", TFILE_TYPE.LOCALFILE, "file:////data/img/a.png")]
	[InlineData("tfilepath.png", TFILE_TYPE.LOCALFILE, null)]
	[InlineData("Draw\\clear", TFILE_TYPE.RESOURCE, "Draw/clear")]
	public void ClassifiesAndResolvesPaths(string path, TFILE_TYPE type, string expected)
	{
		// a relative file that exists from the working folder is taken from there, else from datasearchpath
		File.WriteAllText("tfilepath.png", "");
		TFilePath.datasearchpath = "/data";
		// ANOTHER is none of the expected types, so the first assert shows that the call set it.
		TFILE_TYPE got = TFILE_TYPE.ANOTHER;
		new GameObject().AddComponent<TFilePath>().FILENAME_PATH(ref path, ref got);
		string found = "file:///" + Path.GetFullPath("tfilepath.png");
		File.Delete("tfilepath.png");
		Assert.Equal(type, got);
		Assert.Equal(expected ?? found, path);
	}
}
