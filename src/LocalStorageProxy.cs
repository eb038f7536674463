/*
 * Stores and reads text cache files in a cache folder under the device documents path. Each file
 * is kept in a subfolder per cache type and named after a cache-breaker string with a .json
 * extension. Write and clean return false instead of throwing.
 */
using System;
using System.IO;
using PureMVC.Patterns;
using PrideRo;
using System.Text;

public class LocalStorageProxy : Proxy {

	public LocalStorageProxy(string name) : base(name)
	{
	}

	public string CacheFileDir(string cacheType = "")
	{
		// An empty cacheType yields ".../cache//". The folder is created if missing, so callers
		// can write without checking first.
		string dir = Utils.GetMobileDeviceDocumentsPath() + "/cache/" + cacheType + "/";
		
		if (!Directory.Exists(dir))
		{
			Directory.CreateDirectory(dir);	
		}
		
		return dir;
	}

	public string CacheFilePath(string cacheType = "", string fileCacheBreaker = "")
	{
		// For example, cacheType "cards" and breaker "v3" give ".../cache/cards/v3.json".
		string path = CacheFileDir(cacheType) + fileCacheBreaker + ".json";
		return path;
	}
	
	public bool CacheFileExists(string filePath)
	{
		return File.Exists(filePath);
	}

	public bool WriteToCacheFile(string cacheType, string filePath, string fileContent)
	{
		try{
			// false means overwrite, so any earlier content of the file is replaced.
			StreamWriter sw = new StreamWriter(filePath, false, Encoding.Default);
			sw.Write(fileContent);
			sw.Close();
			
			return true;
		}
		catch(Exception)
		{
		}
		
		return false;
	}


	public void deleteFile(string filePath)
	{
		if(File.Exists(filePath ))
		{
			File.Delete(filePath );
		}
	}
	
	public bool CleanCacheDir(string cacheDir)
	{
		try{
			// Deletes only the files directly inside cacheDir, not its subfolders. On an exception
			// some files may already be deleted when it returns false.
			string[] files = Directory.GetFiles(cacheDir);
			foreach(string filename in files){
				File.Delete(filename);
			}
			
			return true;
		}
		catch(Exception)
		{
		}
		
		return false;
	}

	protected string ReadFromCacheFile(string pathName)
	{
		string filescontent = null;

		if (string.IsNullOrEmpty(pathName)) 
		{
			return filescontent;
		}

		// Unlike the writers, this call lets File.ReadAllText throw, for example on a missing
		// file.
		filescontent = File.ReadAllText(pathName);

		return filescontent;

	}


}
