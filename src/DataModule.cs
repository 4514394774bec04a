/*
 * Reads and writes local files with an optional DES layer. Encryption puts a fixed eight-byte
 * marker before the ciphertext, and decryption decrypts only when that marker is present,
 * otherwise returning the bytes unchanged. The read, write, download and MD5 helpers all go
 * through ZGDesEncrypt and ZGDesDecrypt, so plain and encrypted files are read by the same calls
 * and encrypting twice changes nothing. Also offers hex MD5 of raw or decrypted files and
 * directory removal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;

public class DataModule
{

#region Encrypt  解密加密
    /// <summary>
    /// 解密加密写文件
    /// </summary>
    /// <param name="fullLocalPath">路径</param>
    /// <param name="data">字符串</param> 
    public static void WriteFileAndEncrypt(string fullLocalPath,string data)
    {
       
        try
        {

            // Text is UTF-8 encoded before encryption, matching the UTF-8 decoding in
            // ReadFileAndDecrypByByte.
            byte[] encodeBytes = System.Text.Encoding.UTF8.GetBytes(data);
            encodeBytes = ZGDesEncrypt(encodeBytes);
            FileUtil.WriteToFile(fullLocalPath, encodeBytes);
        }
        catch (IOException e)
        {
            throw new IOException("WriteFileAndEncrypt file Exception : write file faild = " + e.Message);
        }      
    }

    //解密加密写文件
    /// <summary>
    /// 解密加密写文件
    /// </summary>
    /// <param name="fullLocalPath">路径</param>
    public static void WriteFileAndEncrypt(string fullLocalPath)
    {      
        try
        {
            
            // Encrypts an existing file in place; a file that already starts with the marker is
            // written back unchanged.
            byte[] encodeBytes = FileUtil.FileStreamReadFile(fullLocalPath);
            encodeBytes = ZGDesEncrypt(encodeBytes);
            FileUtil.WriteToFile(fullLocalPath, encodeBytes);
        }
        catch (IOException e)
        {
            throw new IOException("Write file Exception : write file faild = " + e.Message);
        }
    }

    //读取解密
    /// <summary>
    /// 读取解密
    /// </summary>
    /// <param name="fullLocalPath">路径</param>
    /// <returns>返回 字节数组</returns>
    public static byte[] ReadFileAndDecrypBackByte(string fullLocalPath)
    {
        try
        {
            byte[] cbRead = FileUtil.FileStreamReadFile(fullLocalPath);

            cbRead = ZGDesDecrypt(cbRead);
            // When HasBom reports a byte-order mark, the result is re-encoded from the string
            // GetUTF8String returns; otherwise the decrypted bytes are returned as they are.
            if (FileUtil.HasBom(cbRead))
            {
                string str = FileUtil.GetUTF8String(cbRead);

                return Encoding.UTF8.GetBytes(str);
            }
            else
            {
                return cbRead;
            }
        }
        catch (IOException e)
        {
            throw new IOException("Read file Exception : read file faild = " + e.Message);
        }
    }
    public static string ReadFileAndDecryp(string fullLocalPath)
    {
        try
        {
            byte[] cbRead = FileUtil.FileStreamReadFile(fullLocalPath);  
            return ReadFileAndDecrypByByte(cbRead);
        }
        catch (IOException e)
        {
            throw new IOException("Read file Exception : read file faild = " + e.Message);
        }
    }

    public static string ReadJsonData(string fullLocalPath)
    {
        try
        {
            // Polls WWW every 100 ms on the calling thread until it finishes or reports an error,
            // blocking that thread; the bytes are then decoded as UTF-8.
            WWW www = new WWW(fullLocalPath);
            while ((!www.isDone) && string.IsNullOrEmpty(www.error))
            {
                Thread.Sleep(100);
            }

            return FileUtil.GetUTF8String(www.bytes);
        }
        catch (IOException e)
        {
            throw new IOException("Read file Exception : read file faild = " + e.Message);
        }
    }

    public static byte[] ReadFileAndDecrypByByteBackByte(byte[] cbRead)
    {   
        return ZGDesDecrypt(cbRead);
    }

    public static string ReadFileAndDecrypByByte(byte[] cbRead)
    {
        string data = FileUtil.GetUTF8String(ZGDesDecrypt(cbRead));
        return data;
    }

    #region 数据加密解密

    public static byte[] EncryptBytesBackBytes(byte[] cbRead)
    {
        return ZGDesEncrypt(cbRead);
    }


    /// <summary>
    /// Written ahead of every ciphertext; HasSign compares against it to tell encrypted bytes from
    /// plain ones.
    /// </summary>
    static byte[] Sign = { 32, 122, 101, 110, 103, 97, 109, 101 };

    /// <summary>
    /// Serves as both the DES key and the IV.
    /// </summary>
    static byte[] Keys = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
    
    /// <summary>
    /// 加密
    /// </summary>
    /// <param name="encrypBytes"></param>
    /// <returns></returns>
    private static byte[] ZGDesEncrypt(byte[] encrypBytes)
    {       
        try
        {
            // Marked input is returned as is, so a second call doesn't encrypt again.
            if (HasSign(encrypBytes))
            {
                return encrypBytes;
            }

            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(Keys, Keys), CryptoStreamMode.Write);
            cs.Write(encrypBytes, 0, encrypBytes.Length);
            // FlushFinalBlock writes the padded last block. DES pads to 8-byte blocks, so 10 input
            // bytes become 16 bytes of ciphertext, plus the 8-byte marker, 24 in all.
            cs.FlushFinalBlock();

            List<byte> resultList = new List<byte>();

            resultList.AddRange(Sign);

            resultList.AddRange(ms.ToArray());
            return resultList.ToArray();
        }
        catch (IOException e)
        {
            Debug.LogError("encrypt faild = " + e.Message);
            return encrypBytes;
        }
    }


    /// <summary>
    /// 判断加密文件
    /// </summary>
    /// <param name="encrypBytes"></param>
    /// <returns></returns>
    private static bool HasSign(byte[] encrypBytes)
    {
        // Input shorter than the marker, including an empty array, counts as unencrypted.
        if (encrypBytes.Length < Sign.Length)
        {
            return false;
        }

        for (int i = 0; i < Sign.Length; i++)
        {
            if (Sign[i] != encrypBytes[i])
            {
                return false;
            }
        }
        return true;
    }

    private static byte[] ZGDesDecrypt(byte[] encrypBytes)
    {
        try
        {
            // Unmarked input is returned unchanged, so plain files read through the same path.
            if (!HasSign(encrypBytes))
            {
                return encrypBytes;
            }

            // Takes everything after the marker: a 24-byte file yields 16 bytes of ciphertext.
            byte[] srcBytes = new byte[encrypBytes.Length - Sign.Length];

            Array.Copy(encrypBytes, Sign.Length, srcBytes, 0, srcBytes.Length);

            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(Keys, Keys), CryptoStreamMode.Write);
            cs.Write(srcBytes, 0, srcBytes.Length);
            cs.FlushFinalBlock();
            return ms.ToArray();
        }
        catch (System.IO.IOException e)
        {
            Debug.LogError("decrypt faild = " + e.Message);
            return encrypBytes;
        }
    }

    /// <summary>
    /// 解密后MD5
    /// </summary>
    /// <param name="fullLocalPath"></param>
    /// <returns></returns>
    public static string GetMD5FromFileAndDecrypt(string fullLocalPath)
    {
        try
        {
            using FileStream fs = new FileStream(fullLocalPath, FileMode.Open, FileAccess.Read);
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, buffer.Length);
            buffer = ZGDesDecrypt(buffer);
            fs.Dispose();
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] encryptBytes = md5.ComputeHash(buffer);
            return GetMD5FromBytes(encryptBytes);
        }
        catch (Exception e)
        {
            // Any failure, including a missing file, is rethrown as a plain Exception carrying
            // only the message.
            throw new System.Exception("GetMD5FromFileAndDecrypt Exception : " + e.Message);
        }
    }

    public static string GetMD5FromFile(string fulleLocalPath)
    {
        try
        {
            // Hashes the bytes as stored, without decrypting.
            FileStream fs = new FileStream(fulleLocalPath, FileMode.Open);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] encryptBytes = md5.ComputeHash(fs);
            fs.Close();
            return GetMD5FromBytes(encryptBytes);
        }
        catch (System.Exception e)
        {
            throw new System.Exception("GetMD5FromFileAndDecrypt Exception : " + e.Message);
        }
    }

    private static string GetMD5FromBytes(byte[] bytes)
    {
        StringBuilder md5Str = new StringBuilder();
        for (int i = 0; i < bytes.Length; i++)
        {
            // Each byte becomes two lowercase hex digits, giving 32 characters for an MD5 hash.
            md5Str.Append(bytes[i].ToString("x2"));
        }
        return md5Str.ToString();
    }


    /// <summary>
    /// 下载文件
    /// </summary>
    /// <param name="fullRemotePath"></param>
    /// <param name="fullLocalPath"></param>
    /// <returns></returns>
    public static bool DownLoadFile(string fullRemotePath, string fullLocalPath)
    {
        try
        {
            // Creates the parent directory when it is missing before downloading.
            System.IO.DirectoryInfo dirInfo = Directory.GetParent(fullLocalPath);

            if (!dirInfo.Exists)
            {
                dirInfo.Create();
            }

            System.Net.WebClient wClient = new System.Net.WebClient();
            wClient.DownloadFile(fullRemotePath, fullLocalPath);
            wClient.Dispose();
            return true;
        }
        catch (System.Net.WebException e)
        {
            // On a web error the local file is deleted and false returned; other exception types
            // propagate.
            Debug.LogError("DownLoadFile Error : " + e.Message);
            FileUtil.DeleteFile(fullLocalPath);

        }
        return false;
    }

    /// <summary>
    /// 下载文件
    /// </summary>
    /// <param name="fullRemotePath"></param>
    /// <param name="fullLocalPath"></param>
    /// <returns></returns>
    public static bool DownLoadFileAndEncrypt(string fullRemotePath, string fullLocalPath)
    {
        try
        {
            System.Net.WebClient wClient = new System.Net.WebClient();
            byte[] data = wClient.DownloadData(fullRemotePath);
            // The downloaded bytes are encrypted in memory before the first write, so the file is
            // only ever written encrypted.
            data = ZGDesEncrypt(data);
            FileUtil.WriteToFile(fullLocalPath, data);
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("DownLoadFileAndEncrypt Exception : " + e.Message);

            // On any exception an existing local file is deleted and false returned.
            if (File.Exists(fullLocalPath))
            {
                FileUtil.DeleteFile(fullLocalPath);
            }

        }
        return false;
    }


    #endregion
    public static void DeleteAllFiles(string fullLocalPath)
    {
        if (Directory.Exists(fullLocalPath))
        {
            // Deletes the top-level files, then removes the directory recursively; a missing
            // directory is ignored.
            string[] files = Directory.GetFiles(fullLocalPath);

            for (int i = 0; i < files.Length; i++)
            {
                File.Delete(files[i]);
            }
            Directory.Delete(fullLocalPath, true);
        }
    }
    #endregion
}
