/*
 * Saves objects as BinaryFormatter data compressed with GZip, and reads them back the same way.
 * Reads and writes pass through one lock, so within this process a read never overlaps a write.
 * Synchronous and asynchronous saves share Serialize and WriteFile. The asynchronous path
 * serializes on the caller's thread, so later changes to the object do not reach the file. It also
 * counts pending writes for IsAsyncSaving.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.GZip;

namespace ChromatogramComponent
{
    /// <summary>
    /// 对象文件的读写：二进制序列化后GZip压缩（样品*.csf、标线*.fml、ChromatogramConfig.ini）
    /// </summary>
    public static class FileSerializer
    {
        /// <summary>
        /// Serializes every file read and write made through this class, across threads.
        /// </summary>
        private static readonly object fileLock = new object();
        /// <summary>
        /// Number of background writes started but not yet finished; it is changed only through
        /// Interlocked.
        /// </summary>
        private static int asyncSavingCnt = 0;

        /// <summary>
        /// 是否有异步保存尚未完成
        /// </summary>
        public static bool IsAsyncSaving
        {
            get { return asyncSavingCnt > 0; }
        }

        /// <summary>
        /// 读取对象文件，文件不存在时返回null
        /// </summary>
        public static object LoadObject(string filePath)
        {
            lock (fileLock)
            {
                if (!File.Exists(filePath))
                    return null;
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                using (GZipInputStream gz = new GZipInputStream(fs))
                {
                    return new BinaryFormatter().Deserialize(gz);
                }
            }
        }

        /// <summary>
        /// 保存对象文件（同步）
        /// </summary>
        internal static void SaveObject(object obj, string filePath)
        {
            WriteFile(Serialize(obj), filePath);
        }

        /// <summary>
        /// 保存对象文件：调用时即序列化对象，文件在后台写入
        /// </summary>
        public static void SaveObjectAsync(object obj, string filePath)
        {
            byte[] data = Serialize(obj);
            // Incremented before the task starts, so IsAsyncSaving is already true when this
            // method returns.
            Interlocked.Increment(ref asyncSavingCnt);
            Task.Run(() =>
            {
                try
                {
                    WriteFile(data, filePath);
                }
                finally
                {
                    // In finally, so a failed write still lowers the count; the exception is not
                    // passed back to the caller of SaveObjectAsync.
                    Interlocked.Decrement(ref asyncSavingCnt);
                }
            });
        }

        private static byte[] Serialize(object obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Disposing the GZip stream before ToArray flushes the remaining compressed data
                // and the trailer into ms.
                using (GZipOutputStream gz = new GZipOutputStream(ms))
                {
                    new BinaryFormatter().Serialize(gz, obj);
                }
                return ms.ToArray();
            }
        }

        private static void WriteFile(byte[] data, string filePath)
        {
            lock (fileLock)
            {
                string dir = Path.GetDirectoryName(filePath);
                // A missing directory is created first; a bare file name has no directory part and
                // skips this step.
                if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
                File.WriteAllBytes(filePath, data);
            }
        }
    }
}
