/*
 * Loads an image texture or a movie texture for one path at a time. SetPath runs the path through
 * TFilePath, which detects the file type and rewrites the path, and it also clears any earlier
 * result. LoadTexture and LoadMovieTexture are coroutines that start a loader for that type and
 * then wait frame by frame until the texture is set or the error flag becomes 1. Afterwards
 * callers read GetTexture or GetMovieTexture together with the matching error check.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(TFilePath))]
public class TLoadTextures : MonoBehaviour {
	
	private TFilePath m_fileScript = null;
	private Texture m_texture = null;
	private MovieTexture m_movieTexture = null;
	private string m_filepath = null;
	private TFILE_TYPE m_filetype = TFILE_TYPE.ANOTHER;
	private int textureloaderror = 0;
    private int movietextureloaderror = 0;
	
	void Awake()
	{
		m_fileScript = gameObject.AddComponent<TFilePath>();
	}


	public void SetPath(string filepath,TFILE_TYPE filetype)
	{
		// FILENAME_PATH overwrites filetype with the detected type, so the type passed in has no
		// effect.
		m_fileScript.FILENAME_PATH(ref filepath,ref filetype);
		m_filepath = filepath;
		m_filetype = filetype;
		m_texture = null;
        m_movieTexture = null;
	}
	
	public IEnumerator LoadMovieTexture()
	{
		yield return StartCoroutine(LoadMovieTexture_core());
	}

	public MovieTexture GetMovieTexture()
	{
		return m_movieTexture;
	}

	public int CheckMovietextureloaderror()
	{
		return movietextureloaderror;
	}

	private IEnumerator LoadMovieTexture_core()
	{
        movietextureloaderror = 0;
		m_movieTexture = null;
		if(m_fileScript.MOVIEFILEPATH_VALID(m_filepath))
		{
			switch(m_filetype)
			{
				case TFILE_TYPE.RESOURCE:
					// The loader is started without waiting for it; the loop at the end does the
					// waiting.
					StartCoroutine(LoadMovieFromResource(m_filepath));
					break;
				case TFILE_TYPE.LOCALFILE:
					StartCoroutine(LoadMovieTextureFromURL(m_filepath));
					break;
				case TFILE_TYPE.URL:
					StartCoroutine(LoadMovieTextureFromURL(m_filepath));
					break;
				default:
					movietextureloaderror = 1;
					break;
			}
		}
		else
			movietextureloaderror = 1;
		// Ends once the movie is set or a loader has flagged an error; a default type or a failed
		// path check sets the flag at once, so the loop exits right away.
		while(m_movieTexture == null && movietextureloaderror == 0)
			yield return 0;
	}

	private IEnumerator LoadMovieFromResource(string filepath)
	{
		// Resources.Load runs synchronously, so the result is known before the first yield.
		m_movieTexture = Resources.Load(filepath, typeof(MovieTexture)) as MovieTexture;
		if(m_movieTexture == null)
        {
            movietextureloaderror = 1;
			TError.Log(gameObject,"ERROR: faild loading movie from Resource!");
        }
		
		yield return new WaitForEndOfFrame();
	}

	private IEnumerator LoadMovieTextureFromURL(string url)
	{
		WWW m_www = new WWW(url);
		// Polls once per frame until the download has finished.
		while (m_www.isDone!=true)
		    yield return 0;

		yield return m_www;

		if (m_www.error == null)
		{

			m_movieTexture = m_www.movie;
			if (m_movieTexture == null)
			{
                movietextureloaderror = 1;
				TError.Log(gameObject,"ERROR: faild to load movietexture");
			}


		}else{
			
			movietextureloaderror = 1;
			TError.Log(gameObject,m_www.error);
		}
	}

	
	
	
	public IEnumerator LoadTexture()
	{
		yield return StartCoroutine(LoadTexture_core());
	}
	
	public Texture GetTexture()
	{
		return m_texture;
	}

	public int CheckTextureloaderror()
	{
		return textureloaderror;
	}
	
	private IEnumerator LoadTexture_core()
	{
		textureloaderror = 0;
		m_texture = null;
		if(m_fileScript.IMAGEFILEPATH_VALID(m_filepath))
		{
			switch(m_filetype)
			{
				case TFILE_TYPE.RESOURCE:
					StartCoroutine(LoadImageFromResource(m_filepath));
					break;
				case TFILE_TYPE.LOCALFILE:
					StartCoroutine(LoadImageTextureFromURL(m_filepath));
					break;
				case TFILE_TYPE.URL:
					StartCoroutine(LoadImageTextureFromURL(m_filepath));
					break;
				default:
					textureloaderror = 1;
					break;
			}
		}
		else
			textureloaderror = 1;
		//while texture is not load over
		while(m_texture == null && textureloaderror == 0)
			yield return 0;
	}
	private IEnumerator LoadImageFromResource(string filepath)
	{

		m_texture = Resources.Load(filepath, typeof(Texture)) as Texture;
		if(m_texture == null)
        {
			TError.Log(gameObject,"ERROR: faild loading texture from Resource!");
            textureloaderror = 1;
        }
		
		yield return new WaitForEndOfFrame();
	}
	private IEnumerator LoadImageTextureFromURL(string url)
	{
		WWW m_www = new WWW(url);

		while (m_www.isDone!=true)
		    yield return  new WaitForSeconds(0.1f);
		
		yield return m_www;

		if (string.IsNullOrEmpty(m_www.error))
		{
			// The downloaded pixels are copied into a texture created here, which is the one kept
			// after the WWW is disposed below.
			Texture2D tmp = m_www.texture;
			Texture2D ntmp = new Texture2D(tmp.width, tmp.height);
			ntmp.SetPixels(tmp.GetPixels());
			// Apply uploads the copied pixels and regenerates the mipmaps.
			ntmp.Apply(updateMipmaps:true);
			m_texture = ntmp;

		}else{
			TError.Log(gameObject,m_www.error);
            textureloaderror = 1;
		}
		// Dispose is reached on both the success and the error path.
		m_www.Dispose();
	}
}
