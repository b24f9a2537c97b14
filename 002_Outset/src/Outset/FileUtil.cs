/*
 * Static helpers over System.IO: existence checks, MD5 hex digests, whole-file byte and text reads
 * and writes, file size, directory creation, deletion, and loading an AssetBundle from a file's
 * bytes. IsExist treats a directory and a file alike, and the other helpers rely on it for their
 * guards.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System;
using System.Text;
namespace Outset
{
    public class FileUtil
    {
        public static bool IsExist(string path)
        {
            if (Directory.Exists(path) || File.Exists(path))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns an empty string when nothing exists at the path. Otherwise it returns lowercase
        /// hex with two characters per byte: 16 MD5 bytes give 32 characters, and a byte 0x0A
        /// becomes "0a".
        /// </summary>
        public static string GetMD5(string path)
        {
            if (!IsExist(path))
            {
                return String.Empty;
            }

            System.Security.Cryptography.MD5CryptoServiceProvider provider = new System.Security.Cryptography.MD5CryptoServiceProvider();
            System.IO.FileStream file = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read, 8192);//create file-stream
            provider.ComputeHash(file);//calculate md5 value
            file.Close();//close file stream 

            byte[] hash = provider.Hash;//get hashed value

            //convert hash to string
            StringBuilder md5 = new StringBuilder();
            foreach (byte b in hash)
            {
                md5.Append(System.String.Format("{0:x2}", b));
            }
            string result = md5.ToString();
            return result;
        }

        /// <summary>
        /// 写入文件
        /// </summary>
        /// <param name="file"></param>
        /// <param name="bytes"></param>
        public static void WriteFile(string file, byte[] bytes)
        {

            // Create mode replaces any existing file, truncating it, or creates a new one.
            FileStream fOut = new FileStream(file, FileMode.Create);
            fOut.Write(bytes, 0, bytes.Length);
            fOut.Flush();
            fOut.Close();



        }

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static byte[] ReadFile(string file)
        {
            // Returns null when nothing exists at the path; otherwise the whole file is read into
            // one array sized to the stream length.
            if (IsExist(file))
            {
                FileStream fOut = File.OpenRead(file);


                byte[] fBytes = (new byte[fOut.Length]);
                fOut.Read(fBytes, 0, fBytes.Length);
                fOut.Close();
                return fBytes;
            }
            return null;
        }

        public static string GetContent(string file)
        {
            return File.ReadAllText(file);
        }

        public static int GetSize(string file)
        {
            FileInfo fInfo = new FileInfo(file);
            // Length is a long, and the int cast wraps to a wrong value for files of 2^31 bytes or
            // more.
            return (int)fInfo.Length;
        }

        /// <summary>
        /// 创建文件夹目录
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool CreateDir(string path)
        {
            // Returns true without creating anything when a file or directory already has this
            // name.
            if (!IsExist(path))
            {
                return (Directory.CreateDirectory(path) != null);
            }
            return true;
        }

        /// <summary>
        /// 删除指定的file
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static bool DelFile(string file)
        {
            // Deletes only when something exists, so a missing file raises no exception from this
            // method.
            if (IsExist(file))
            {
                File.Delete(file);
            }
            return false;
        }

        public static AssetBundle CreateAssetBundleFromFile(string path)
        {

            // There is no existence check, so File.OpenRead throws for a missing path. The whole
            // file is held in memory before the bundle is built.
            FileStream fOut = File.OpenRead(path);


            byte[] fBytes = (new byte[fOut.Length]);
            fOut.Read(fBytes, 0, fBytes.Length);
            fOut.Close();

            AssetBundle reloadedBundle = AssetBundle.LoadFromMemory(fBytes);

            return reloadedBundle;
        }
    }
}
