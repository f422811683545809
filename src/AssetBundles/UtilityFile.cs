/*
 * Reads, writes, compresses and extracts files. Most names are resolved under
 * Application.persistentDataPath by PathForDocumentsFile, and a second set is resolved under a
 * fixed folder inside Application.dataPath. The byte helpers move whole files in and out of
 * memory, the string helpers add optional encryption through SecurityData.SecurityManager, and the
 * compression helpers chain those byte helpers with SharpZipLib GZip and Zip streams.
 * WriteStringToFile writes to a temporary file, reads it back, and only then copies it over the
 * target. DecompressZip checks each entry path against the target folder before creating anything
 * for it.
 */
using System.IO;
using UnityEngine;

using System;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;
using System.Security.Cryptography;
using System.Collections.Generic;
using TorsaLio;
using Debug = UnityEngine.Debug;

namespace AssetBundles
{
    public class UtilityFile
    {
        /// <summary>Exists the file form target path.</summary>
        public static bool Exists(string filename)
        {
            // The name is relative to persistentDataPath, not to the working directory.
            return File.Exists(PathForDocumentsFile(filename));
        }

        public static bool DlcExists(string filename)
        {
            string path = DlcForDocumentsFile(filename);
            // Logs the resolved path on every call.
            Debug.Log("Path = " + path);
            return File.Exists(path);
        }

        // 바이트 배열을 파일에 Write
        public static void WriteByteArrayToFile(string filename, byte[] byteData, int offset, int count)
        {
            // An existing file is deleted first and then recreated. Only count bytes starting at
            // offset are written, so the file ends up exactly that long.
            string localFilePath = PathForDocumentsFile(filename);

            if (File.Exists(localFilePath))
                File.Delete(localFilePath);

            FileStream fileStream = new FileStream(localFilePath, FileMode.Create, FileAccess.Write);
            // A freshly created stream is already at position 0, so the seek does not move it.
            fileStream.Seek(0, SeekOrigin.Begin);
            fileStream.Write(byteData, offset, count);
            fileStream.Close();
        }

        public static void WriteByteArrayToFile(string filename, byte[] byteData)
        {
            string localFilePath = PathForDocumentsFile(filename);

            if (File.Exists(localFilePath))
                File.Delete(localFilePath);

            FileStream fileStream = new FileStream(localFilePath, FileMode.Create, FileAccess.Write);
            fileStream.Seek(0, SeekOrigin.Begin);
            fileStream.Write(byteData, 0, byteData.Length);
            fileStream.Close();

        }

        // 바이트 배열을 파일로 read
        public static byte[] ReadByteArrayFromFile(string filename)
        {
            // This stays null when the file is missing, which callers such as Compress treat as
            // nothing to do.
            byte[] byteData = null;

            string localFilePath = PathForDocumentsFile(filename);
            if (File.Exists(localFilePath))
            {
                FileStream fileStream = new FileStream(localFilePath, FileMode.Open, FileAccess.Read);
                byteData = new byte[fileStream.Length];
                // A single Read call fills a buffer sized from the stream length.
                fileStream.Read(byteData, 0, byteData.Length);
                fileStream.Close();
            }

            return byteData;
        }

        public static void DeleteFile(string filename)
        {
            string localFilePath = PathForDocumentsFile(filename);

            // A missing file is not an error, and the call just returns.
            if (File.Exists(localFilePath))
                File.Delete(localFilePath);
        }

        static void QuitApplicaion()
        {
            Application.Quit();
        }

        public static void WriteStringToFile(string filename, string str, bool isEncrypt = false)
        {
            try
            {
                // A name such as "player.sav" is written first as "player.tmp", so a failed write
                // never touches the existing .sav file.
                string tmp_filename = filename.Replace(".sav", ".tmp");

                string path = PathForDocumentsFile(tmp_filename);

                if (File.Exists(path))
                    File.Delete(path);

                FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write);
                StreamWriter sw = new StreamWriter(file);
                // With isEncrypt set, the encrypted form of str is what reaches disk.
                if (isEncrypt)
                {
                    string encStr = SecurityData.SecurityManager.instance.EncryptString(str);
                    sw.Write(encStr);
                }
                else
                {
                    sw.Write(str);
                }

                sw.Close();
                file.Close();

                Debug.Log(tmp_filename);

                // Reads the temporary file back with the same encryption flag. An empty or
                // undecryptable result counts as failure, so, without encryption, an empty str
                // also opens the error popup and is never copied over the target.
                if (string.IsNullOrEmpty(ReadStringFromFile(tmp_filename, "", isEncrypt)))
                {
                    Debug.LogError("WriteStringToFile Error");

                    TorsaLio.SaveErrorPopup.Open();

                }
                else
                {
                    string target_path = PathForDocumentsFile(filename);
                    // The target is overwritten only after the read-back check has passed, and the
                    // temporary file is left in place.
                    File.Copy(path, target_path, true);
                }
            }
            catch (Exception ex)
            {
                // Any I/O or encryption exception is logged and shown with the same popup instead
                // of reaching the caller.
                Debug.LogException(ex);

                TorsaLio.SaveErrorPopup.Open();
            }
        }


        /// <summary>
        /// Returns defaultString when the file is missing or when decryption yields null. Otherwise
        /// it returns the whole file text, decrypted if isDecrypt is set.
        /// </summary>
        public static string ReadStringFromFile(string filename, string defaultString = "", bool isDecrypt = false)
        {
            string path = PathForDocumentsFile(filename);

            if (File.Exists(path))
            {
                FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
                StreamReader reader = new StreamReader(file);
                string str = null;
                str = reader.ReadToEnd();

                reader.Close();
                file.Close();

                if (isDecrypt)
                {
                    string decStr = SecurityData.SecurityManager.instance.DecryptString(str);
                    if (decStr != null)
                    {
                        return decStr;
                    }
                    else
                    {
                        return defaultString;
                    }
                }
                else
                {
                    if (str != null)
                    {
                        return str;
                    }
                    else
                    {
                        return defaultString;
                    }
                }
            }
            else
            {
                return defaultString;
            }
        }
        /// <summary>Paths for documents file.</summary>
        public static string PathForDocumentsFile(string filename)
        {

            // Every branch returns the same combination with persistentDataPath, so the result
            // does not depend on the platform.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return System.IO.Path.Combine(Application.persistentDataPath, filename);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                return System.IO.Path.Combine(Application.persistentDataPath, filename);
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                return System.IO.Path.Combine(Application.persistentDataPath, filename);
            }
            else
            {
                return System.IO.Path.Combine(Application.persistentDataPath, filename);
            }
        }

        /// <summary>DLC download directory</summary>
        public static string DlcReadStringFromFile(string filename, bool isDecrypt = false, string defaultString = "")
        {
            // Follows the same read and decrypt rules as ReadStringFromFile, but the file is
            // looked up through DlcForDocumentsFile, and the parameter order puts isDecrypt before
            // defaultString.
            string path = DlcForDocumentsFile(filename);

            if (File.Exists(path))
            {
                FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
                StreamReader reader = new StreamReader(file);
                string str = null;
                str = reader.ReadToEnd();

                reader.Close();
                file.Close();

                if (isDecrypt)
                {
                    string decStr = SecurityData.SecurityManager.instance.DecryptString(str);
                    if (decStr != null)
                    {
                        return decStr;
                    }
                    else
                    {
                        return defaultString;
                    }
                }
                else
                {
                    if (str != null)
                    {
                        return str;
                    }
                    else
                    {
                        return defaultString;
                    }
                }
            }
            else
            {
                return defaultString;
            }
        }
        /// <summary>Paths for DLC documents file.</summary>
        public static string DlcForDocumentsFile(string filename)
        {
            // Plain string concatenation puts the fixed subfolder under Application.dataPath
            // before Path.Combine appends the name.
            return System.IO.Path.Combine(Application.dataPath + "/Mono/etc/mono/mconfig/", filename);
        }

        /// <summary>Compress the specified file and zipfile.</summary>
        public static void Compress(string file, string zipfile)
        {
            // Both names go through PathForDocumentsFile, and a missing source file makes this
            // return without writing anything.
            byte[] data = ReadByteArrayFromFile(file);
            if (data == null)
            {
                return;
            }
            // The output is a GZip stream of the single file's bytes, not a Zip archive.
            byte[] zipData = Compress(data);
            if (zipData == null)
            {
                return;
            }
            WriteByteArrayToFile(zipfile, zipData);
        }

        /// <summary>
        /// Builds a Zip archive that holds each readable file under its bare file name, and missing
        /// files are skipped silently. Two inputs with the same file name in different folders make
        /// Add throw before anything is written.
        /// </summary>
        public static void CompressZip(string[] files, string zipfile)
        {
            Dictionary<string, byte[]> dicFiles = new Dictionary<string, byte[]>();

            foreach (string item in files)
            {
                byte[] data = ReadByteArrayFromFile(item);
                if (data == null)
                {
                    continue;
                }
                dicFiles.Add(Path.GetFileName(item), data);
            }

            byte[] zipData = CompressZip(dicFiles);
            if (zipData == null)
            {
                return;
            }

            WriteByteArrayToFile(zipfile, zipData);
        }

        public static byte[] Compress(byte[] bytesToCompress)
        {
            byte[] compressed = null;
            using (MemoryStream memems = new MemoryStream())
            {
                using (GZipOutputStream cs = new GZipOutputStream(memems))
                {
                    // Level 9 is the strongest compression SharpZipLib offers, trading speed for
                    // size.
                    cs.SetLevel(9);
                    cs.Write(bytesToCompress, 0, bytesToCompress.Length);
                    // Closing the GZip stream writes its trailer into the MemoryStream, so ToArray
                    // must come after it, and MemoryStream.ToArray still works once the stream is
                    // closed.
                    cs.Close();
                    compressed = memems.ToArray();
                    memems.Close();
                }
            }
            return compressed;
        }

        public static byte[] CompressZip(Dictionary<string, byte[]> bytesToCompress)
        {
            byte[] compressed = null;
            using (MemoryStream memems = new MemoryStream())
            {
                using (ZipOutputStream cs = new ZipOutputStream(memems))
                {
                    cs.SetLevel(9);
                    foreach (KeyValuePair<string, byte[]> item in bytesToCompress)
                    {
                        // Entries are written in dictionary enumeration order, and each is closed
                        // before the next starts.
                        cs.PutNextEntry(new ZipEntry(item.Key));
                        cs.Write(item.Value, 0, item.Value.Length);
                        cs.CloseEntry();

                    }

                    cs.Close();
                    compressed = memems.ToArray();
                    memems.Close();
                }
            }
            return compressed;
        }

        /// <summary>Decompress the specified file and zipfile.</summary>
        public static void Decompress(string file, string zipfile)
        {
            // Reads zipfile as the GZip source and writes the result to file, both under
            // persistentDataPath, and a missing source makes this return.
            byte[] zipData = ReadByteArrayFromFile(zipfile);
            if (zipData == null)
            {
                return;
            }
            byte[] data = Decompress(zipData);
            if (data == null)
            {
                return;
            }
            WriteByteArrayToFile(file, data);
        }


        /// <summary>
        /// Unlike the other helpers, file is opened as given with File.Open rather than through
        /// PathForDocumentsFile, so a relative name resolves against the process working directory.
        /// Any failure is rethrown wrapped with a Gzip Decompress Error message, with the original
        /// exception kept as the inner exception.
        /// </summary>
        public static void Decompress(string file, byte[] zipDatas)
        {
            try
            {
                int size = 2048;
                byte[] buffer = new byte[size];

                using (GZipInputStream zipStream = new GZipInputStream(new MemoryStream(zipDatas)))
                {
                    using (FileStream streamWriter = File.Open(file, FileMode.Create))
                    {
                        while (size > 0)
                        {
                            // Each pass asks for at most as many bytes as the previous pass
                            // returned. The loop ends after a read returns 0, and the zero-length
                            // write from that read changes nothing.
                            size = zipStream.Read(buffer, 0, size);
                            streamWriter.Write(buffer, 0, size);
                        }
                        streamWriter.Close();
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Gzip Decompress Error : {0}\n", e.Message), e);
            }
        }

        /// <summary>
        /// Works like the method above but in memory: it returns the decompressed bytes, using the
        /// same read loop and the same wrapped exception on failure.
        /// </summary>
        public static byte[] Decompress(byte[] data)
        {
            try
            {
                int size = 2048;
                byte[] buffer = new byte[size];

                using (GZipInputStream zipStream = new GZipInputStream(new MemoryStream(data)))
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        while (size > 0)
                        {
                            size = zipStream.Read(buffer, 0, size);
                            memoryStream.Write(buffer, 0, size);
                        }

                        return memoryStream.ToArray();
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Gzip Decompress Error : {0}\n", e.Message), e);
            }
        }

        /// <summary>
        /// Extracts every file entry of the Zip archive held in data into path, creating the folder
        /// and any subfolders named in entries. Existing files are deleted and rewritten. Directory
        /// entries are skipped because their folders are made on demand. path is used as given, not
        /// through PathForDocumentsFile.
        /// </summary>
        public static void DecompressZip(string path, byte[] data)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            using (ZipInputStream zipStream = new ZipInputStream(new MemoryStream(data)))
            {
                ZipEntry entry = null;
                while ((entry = zipStream.GetNextEntry()) != null)
                {
                    if (!entry.IsDirectory)
                    {
                        string fullPath = Path.GetFileName(entry.Name);
                        string path01 = Path.Combine(path, Path.GetDirectoryName(entry.Name));
                        // Rejects any entry whose resolved path lands outside path, for example a
                        // name with "../" segments. The exception stops extraction, but files from
                        // earlier entries stay on disk.
                        if (!IsInsideFolder(path, Path.Combine(path01, fullPath)))
                        {
                            throw new Exception(string.Format("Zip entry outside target folder : {0}\n", entry.Name));
                        }
                        if (!Directory.Exists(path01))
                        {
                            Directory.CreateDirectory(path01);
                        }

                        string fileName = Path.Combine(path01, fullPath);


                        if (File.Exists(fileName))
                        {
                            File.Delete(fileName);
                        }

                        using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Write))
                        {
                            byte[] byteArray = new byte[2048];
                            int bytesRead;
                            do
                            {
                                // The do-while writes each chunk as it is read and stops after a
                                // read of 0 bytes, which ends the current entry.
                                bytesRead = zipStream.Read(byteArray, 0, byteArray.Length);
                                fs.Write(byteArray, 0, bytesRead);
                            }
                            while (bytesRead > 0);

                            fs.Close();
                        }

                    }

                }

                zipStream.Close();
            }
        }

        /// <summary>
        /// Compares full paths by ordinal prefix after giving the base a trailing separator. With
        /// base "/data/out", "/data/out/a.txt" passes but "/data/outside/a.txt" fails, and it would
        /// pass if the separator were not appended.
        /// </summary>
        private static bool IsInsideFolder(string basePath, string targetPath)
        {
            string baseFull = Path.GetFullPath(basePath);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()) && !baseFull.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(targetPath).StartsWith(baseFull, StringComparison.Ordinal);
        }

    }
}
