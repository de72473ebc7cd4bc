/*
 * Client side of file transfer and record upload through one shared WinOAWebService proxy. Uploads
 * first ask the service to create an empty file of the full size, then send the bytes in one call
 * or in fixed-size chunks, each tagged with its byte position. The chunked uploads stop at the
 * first reply that is not "SUC" and return that reply. Every method except Download catches
 * exceptions and returns the message text, so callers must check the returned string rather than
 * expect an exception. The static _queue counter is shared by all chunked uploads and by
 * UploadFileChunkCallback.
 */
using FilesOperation;
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;


namespace SystemSettings.BLL
{
    public class UpDownloadClient
    {
        /// <summary>
        /// A single proxy instance is shared by every static method here.
        /// </summary>
        static WinOAWebService oaWS = new WinOAWebService();

        /// <summary>
        /// 上传文件
        /// </summary>
        public static string UploadFile(string svrTag,string LocalFileName)
        {
            FileStream fs = null;
            try
            {
                string strResult = string.Empty;
                string serverFileName = System.IO.Path.GetFileName(LocalFileName);
                // FileMode.Open throws if the file does not exist, and the method returns the
                // exception message.
                fs = new FileStream(LocalFileName, FileMode.Open);
                int fileSize = (int)fs.Length;

                oaWS.CreateBlankFile(svrTag, serverFileName, fileSize);
                byte[] data = new byte[fs.Length];
                fs.Read(data, 0, data.Length);

                // The whole file is sent in one call, and the service's reply is returned as is.
                strResult = oaWS.UploadFileBytes(data);
                fs.Close();
                return strResult;
            }
            catch (Exception ex)
            {
                if (fs != null) fs.Close();
                return ex.Message;
            }
        }

        /// <summary>
        /// ChunkSize is in kilobytes. FileSize is set to the file's byte count before any upload
        /// step, so it is filled in even when a later step fails.
        /// </summary>
        public static string UploadFileChunks(string svrTag, string LocalFileName, int ChunkSize, ref decimal FileSize)
        {
            FileStream fs = null;
            try
            {
                string strResult =string.Empty;
                string serverFileName = System.IO.Path.GetFileName(LocalFileName);
                fs = new FileStream(LocalFileName, FileMode.Open);
                int fileSize = (int)fs.Length;
                FileSize = (decimal)fileSize;
                strResult = oaWS.CreateBlankFile(svrTag, serverFileName, fileSize);

                // If the service does not reply "SUC" when creating the empty file, nothing is
                // sent and its reply is returned.
                if(strResult.ToUpper()!= "SUC")
                {
                    fs.Close();
                    return strResult;
                }

                // The chunk size is converted to bytes, so ChunkSize 512 gives 524288. A
                // 1,200,000-byte file is then sent as full chunks at positions 0 and 524288,
                // followed by a 151,424-byte tail at 1048576.
                int offset = ChunkSize * 1024;           
                int position = 0;
                _queue++;
                // fileSize is reused as the count of bytes still to send. Each successful chunk
                // advances position and shrinks fileSize by one chunk.
                while (fileSize >= offset)
                {
                    byte[] b = new byte[offset];
                    fs.Read(b, 0, b.Length);

                    strResult = oaWS.UploadFileChunkBytes(b, position);
                    if(strResult.ToUpper()== "SUC")
                    {
                        position = position + offset;
                        fileSize = fileSize - offset;
                        _queue++;
                    }
                    else
                    {
                        break;
                    }
                      
                }


                // A break in the loop leaves the failing reply in strResult, which is returned
                // without sending the tail.
                if (strResult.ToUpper() != "SUC")
                {
                    fs.Close();
                    return strResult;
                }

                // When the file size is an exact multiple of the chunk size, no tail is sent and
                // the last chunk's reply is returned.
                if (fileSize > 0)
                {
                    byte[] b = new byte[fileSize];
                    fs.Read(b, 0, b.Length);
                    strResult = oaWS.UploadFileChunkBytes(b, position);
                    _queue++;
                }
 
                fs.Close();

                return strResult;           
            }
            catch (Exception ex)
            {
                if (fs != null) fs.Close();
                return ex.Message;
            }
        }

        /// <summary>
        /// The counter starts at -1, so the increment before the first chunk brings it to 0. It
        /// then rises by one for each chunk sent.
        /// </summary>
        static int _queue = -1;
        /// <summary>
        /// 回传
        /// </summary>
        /// <param name="ar"></param>
        static void UploadFileChunkCallback(IAsyncResult ar)
        {
            // Completes an asynchronous UploadFileChunkBytes call and decrements the shared
            // counter.
            oaWS.EndUploadFileChunkBytes(ar);
            if (--_queue == 0)
            {

            }
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="ServerSideFileName">服务端文件名</param>
        /// <param name="LocalFileName">下载到客户端的文件名</param>
        public static void Download(string ServerSideFileName, string LocalFileName)
        {
            // There is no exception handling here, so service or disk errors reach the caller.
            byte[] data = oaWS.DownloadFileBytes(ServerSideFileName);

            // FileMode.Create overwrites an existing local file.
            FileStream fs = new FileStream(LocalFileName, FileMode.Create);
            fs.Write(data, 0, data.Length);
            fs.Close();
            fs.Dispose();

        }

        /// <summary>
        /// 上传文件信息
        /// </summary>
        public static string SaveUploadFilesInfo(string SrvTag, string FileTitle, decimal FileSize)
        {
            try
            {
                string strResult = string.Empty;
                strResult = oaWS.SaveUploadFilesInfo(SrvTag, FileTitle, FileSize);
                return strResult;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// 分块上传文件
        /// </summary>
        public static string UploadFileChunks(string LocalFileName)
        {
            // Same chunked upload as the overload above, but with a fixed 1024 KB (1,048,576-byte)
            // chunk. It creates the empty file through CreatePhysicalPathBlankFile, with no server
            // tag.
            FileStream fs = null;
            try
            {
                int chunkSizes = 1024;
                string strResult = string.Empty;
                string serverFileName = System.IO.Path.GetFileName(LocalFileName);
                //创建文件流
                fs = new FileStream(LocalFileName, FileMode.Open);
                int fileSizes = (int)fs.Length;

                strResult = oaWS.CreatePhysicalPathBlankFile(serverFileName, fileSizes);
                if (strResult.ToUpper() != "SUC")
                {
                    fs.Close();
                    return strResult; //未成功则退出函数
                }
                int offSets = chunkSizes * 1024;
                int positions = 0;
                _queue++;
                while (fileSizes >= offSets)
                {
                    byte[] b = new byte[offSets];
                    fs.Read(b, 0, b.Length);
                    //一块一块的上传文件
                    strResult = oaWS.UploadFileChunkBytes(b, positions);
                    if (strResult.ToUpper() == "SUC")
                    {
                        positions = positions + offSets;
                        fileSizes = fileSizes - offSets;
                        _queue++;
                    }
                    else
                    {
                        break;//传输失败，退出循环
                    }
                }

                //提交未成功则退出处理
                if (strResult.ToUpper() != "SUC")
                {
                    fs.Close();
                    return strResult;
                }

                //调整指针的位置,最后一块小于chunkSzie
                if (fileSizes > 0)
                {
                    byte[] b = new byte[fileSizes];
                    fs.Read(b, 0, b.Length);
                    strResult = oaWS.UploadFileChunkBytes(b, positions);
                    _queue++;
                }

                fs.Close();

                return strResult;
            }
            catch (Exception ex)
            {
                if (fs != null) fs.Close();
                return ex.Message;
            }
        }

        /// <summary>
        /// 上传组件安装信息
        /// </summary>
        public static string SaveInstallComponentsInfo(List<OALogModel> oALogModels)
        {
            try
            {
                string strResult = string.Empty;
                // The list is copied into an array, the type the proxy method takes. A null list
                // throws, and the exception message is returned.
                OALogModel[] oALogModel = new OALogModel[oALogModels.Count];

                for (int i = 0; i < oALogModels.Count; i++)
                {
                    oALogModel[i] = oALogModels[i];
                }
                strResult = oaWS.SaveInstallComponentsInfo(oALogModel);
                return strResult;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public static string GetAppType(string srvTag)
        {
            try
            {
                // Returns the service's reply, or the exception message if the call fails.
                return oaWS.GetAppType(srvTag);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public static string GetCodes(string srvTag)
        {
            try
            {
                return oaWS.GetCodes(srvTag);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
