/*
 * Wraps file work for a Unity project: moving and copying files, filtered directory copies, UTF-8
 * text and byte reads and writes, deletes, and zip extraction with SharpZipLib. Copy and move
 * create the destination folder first. The directory copy builds each target path and hands it to
 * the single-file copy. Zip extraction runs every entry path through a private containment test
 * before writing. Failures surface as a false result, a Unity error log or a wrapped exception,
 * depending on the method.
 */
using System.IO;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;

public class FileUtil 
{

    public FileUtil() 
	{
    
    }
    public static bool MoveTo(string srcPath, string desPath)
    {
        if (File.Exists(srcPath))
        {
            string path_dir = Path.GetDirectoryName(desPath);  
            if (!Directory.Exists(path_dir))  
            {  
                Directory.CreateDirectory(path_dir);  
            }
            // An existing destination is deleted first, so the move replaces it. The method
            // returns false when the source is missing or when the move throws.
            if(File.Exists(desPath))
            {
                File.Delete(desPath);
            }
            try
            {
                FileInfo newFile = new FileInfo(srcPath);
                newFile.MoveTo(desPath);
            }
            catch (Exception ep)
            {
                return false;
            }
			return true;
        }
        return false;
    }

    public static bool CopyTo(string srcPath, string desPath, bool overwrite = false)
    {
        if (File.Exists(srcPath))
        {
            string path_dir = Path.GetDirectoryName(desPath);
            if (!Directory.Exists(path_dir))
            {
                Directory.CreateDirectory(path_dir);
            }

            // Without overwrite, an existing destination is left untouched and the method still
            // returns true. So true means the destination exists, not that a copy happened.
            if (overwrite && File.Exists(desPath)) 
			{
                File.Delete(desPath);
            }

            if (!File.Exists (desPath)) 
			{
                try 
				{
                    FileInfo newFile = new FileInfo (srcPath);
                    newFile.CopyTo (desPath, true);
                }
				catch (Exception ep)
				{
					return false;
				}
			}
            
			return true; 
        }
        return false;
    }
	//拷贝该目录文件命中指定后缀文件
	public static bool CopyToByDirectory(string srcPath, string desPath, bool overwrite = false,string postfixs = "",char split = '#')
	{
		if (!Directory.Exists(srcPath))
		{
			UnityEngine.Debug.LogError("源文件夹不存在");
			return false;
		}
		// Only top-level files are visited. Each target is desPath plus the file name with no
		// separator added, so desPath must end with one. With the default empty postfixs, Split
		// yields one empty string, which every name ends with, so all files are copied. Per-file
		// results are ignored.
		string[] postfixList = postfixs.Split(split);
		string[] fileLists = Directory.GetFiles(srcPath);
		foreach (var file in fileLists)
		{
			if (postfixList.Length > 0)
			{
				for (int i = 0; i < postfixList.Length; i++)
				{
					var postfix = postfixList[i];
					if (file.EndsWith(postfix))
					{
						string newDesPath = desPath + Path.GetFileName(file);
						CopyTo(file, newDesPath, overwrite);
						break;
					}
				}
			}
			else
			{
				string newDesPath = desPath + Path.GetFileName(file);
				CopyTo(file, newDesPath, overwrite);
			}
		}

		return true;
	}

    public static string ReadFile(string path, bool writeBom = true)
    {
        try
        {
            using FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            byte[] bytes = new byte[fs.Length];
            int length = fs.Read(bytes, 0, bytes.Length);
            string text = String.Empty;
            // When writeBom is set, the first three bytes are dropped without being inspected, on
            // the assumption that they are a UTF-8 byte order mark. GetUTF8String checks for the
            // mark first instead.
            if (writeBom)
                text = Encoding.UTF8.GetString(bytes, 3, bytes.Length - 3);
            else
                text = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            fs.Dispose();
            return text;
        }
        catch (IOException ex)
        {
            throw new Exception("ReadFile Exception : readfile faild :" + ex.Message);
        }
    }

    public static byte[] FileStreamReadFile(string path)
    {
        FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);

        byte[] bytes = new byte[fs.Length];
        fs.Read(bytes, 0, bytes.Length);
        fs.Close();
        fs.Dispose();
        return bytes;
    }

    public static bool WriteToFileAppend(string path, string content) 
	{
        // Appends only to a file that already exists; a missing file returns false and is not
        // created.
        if (File.Exists(path)) 
		{
            try 
			{
                byte[] bytes = Encoding.UTF8.GetBytes(content);
                FileStream fs = new FileStream(path, FileMode.Append,FileAccess.Write);
                fs.Write(bytes, 0, bytes.Length);
                fs.Close();
                fs.Dispose();
                return true;
            }
            catch (IOException e)
            {
                UnityEngine.Debug.LogError("write file faild = " + e.Message);
                return false;
            }
            
        }
        return false;
        
    }
       
    public static void WriteToFile(string path, string content)
    {
        // Nothing is written when the file does not exist, although the byte overload below would
        // create it.
        if (File.Exists(path))
        {
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(content);
                WriteToFile(path, bytes);
            }
            catch (IOException e)
            {
                UnityEngine.Debug.LogError("write file faild = " + e.Message);
            }
        }
    }

    public static void WriteToFile(string path, byte[] bytes)
    {
        // An existing file is truncated and rewritten, and an IOException there is only logged. A
        // missing file is created, and an IOException there is rethrown wrapped.
        if (File.Exists(path)) 
		{
            try 
			{
                FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
                fs.Write(bytes, 0, bytes.Length);
                fs.Close();
                fs.Dispose();
            }
            catch (IOException e)
            {
                UnityEngine.Debug.LogError("append file faild = " + e.Message);
            }
        }
        else
        {
			   try
			   {
			     FileStream fs1 = new FileStream(path, FileMode.Create);
				 fs1.Write (bytes,0,bytes.Length);
				 fs1.Dispose (); 
			   }
			   catch (IOException e)
			   {    
					throw new Exception ("writeToFile Exception " + e.Message);
			   }  
        }
    }

    public static void DeleteFile(string fullLocalPath)
	{
		if (File.Exists (fullLocalPath))
		{
			File.Delete (fullLocalPath);
		}
	}

    public static void DeleteDire(string fullLocalPath, bool recursive = true)
    {
        if (Directory.Exists(fullLocalPath))
        {
            Directory.Delete(fullLocalPath, recursive);
        }
    }

    public static string GetUTF8String(byte[] buffer)
	{
        if (HasBom(buffer))
           return new UTF8Encoding(false).GetString(buffer, 3, buffer.Length - 3);
        return Encoding.UTF8.GetString(buffer);
    }

    public static bool HasBom(byte[] buffer)
    {
        if (buffer == null) return false;
        // The buffer needs more than three bytes, so one holding only the mark counts as having
        // none. Example: EF BB BF 41 matches, and GetUTF8String then decodes from index 3 to "A".
        if (buffer.Length <= 3) return false;
        byte[] head = new byte[3] { 0xef, 0xbb, 0xbf };
        if (buffer[0] == head[0] && buffer[1] == head[1] && buffer[2] == head[2])
            return true;
        return false;
    }

    //解压缩一个 zip 文件。
    public static void UnZipFile(string zipFilePath, string unZipDir, string dir = "")  
	{
		using (ZipInputStream s=new ZipInputStream(File.OpenRead(zipFilePath))) 
		{
			ZipEntry theEntry;
			while ((theEntry=s.GetNextEntry()) != null) 
			{
				// Entries with no folder part, such as top-level files, are skipped. Paths are
				// joined by plain concatenation, so unZipDir needs a trailing separator. With
				// "out/", entry "a/b.txt" is written to "out/a/b.txt".
				string directoryName = Path.GetDirectoryName(theEntry.Name);
				if (directoryName.Length<=0)
				{
					continue;
				}
				// When dir is given, only entries whose folder path contains it as a substring are
				// extracted.
				if (!dir.Equals(string.Empty)) 
				{
					if (!directoryName.Contains(dir)) 
					{
						continue;
					}
				}
				// Entries whose resolved folder or file path falls outside unZipDir, for example
				// through "..", are skipped rather than written.
				if (!IsUnderDirectory(unZipDir, unZipDir + directoryName) || !IsUnderDirectory(unZipDir, unZipDir + theEntry.Name))
				{
					continue;
				}
				if(!Directory.Exists(unZipDir+directoryName)) 
				{
					Directory.CreateDirectory(unZipDir+directoryName);
				}
				string fileName=Path.GetFileName(theEntry.Name);
				if(fileName!=String.Empty)
				{
					using(FileStream streamWriter=File.Create(unZipDir+theEntry.Name))
					{
						int size=2048;
						byte[] data=new byte[2048];
						// Copies the current entry in 2048-byte chunks until Read returns zero at
						// the entry's end.
						while(true)
						{
							size=s.Read(data,0,data.Length);
							if (size > 0)
							{
								streamWriter.Write(data,0,size);
							}
							else
							{
								break;
							}
						}
					}
				}
			}
		}
    }

    private static bool IsUnderDirectory(string baseDir, string path)
    {
        // Both paths are made absolute and compared by ordinal prefix. The candidate always gets a
        // trailing separator, but the base gets one only when baseDir is empty. Example: base
        // "/data/out/" and path "/data/out/../x" resolve to "/data/x/", which lacks the prefix, so
        // the result is false.
        string fullBase = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
        if (string.IsNullOrEmpty(baseDir) && !fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            fullBase += Path.DirectorySeparatorChar;
        }
        string fullPath = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path);
        if (!fullPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            fullPath += Path.DirectorySeparatorChar;
        }
        return fullPath.StartsWith(fullBase, StringComparison.Ordinal);
    }

    /// <summary>
    /// 通过URL 获取 文件名
    /// </summary>
    /// <returns>The last file or directory name.</returns>
    /// <param name="path">Path.</param>
    public static string GetLastDirectoryPath(string path)
    {
        // Takes whichever of the two separator characters occurs last. With neither present, pos
        // is -1 and the whole string is returned. Example: "a/b\c.txt" gives "c.txt".
        int pos = path.LastIndexOf (Path.AltDirectorySeparatorChar);
        int pos2 = path.LastIndexOf (Path.DirectorySeparatorChar);
        if (pos < pos2) {
            pos = pos2;
        }
        return path.Substring (pos + 1);
    }
}
