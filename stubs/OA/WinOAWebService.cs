// Stand-in for the OA file web service (ASMX proxy WinOAWebService, its *CompletedEventArgs and OALogModel,
// global namespace as the generated proxy has them). No OA server here: files are kept under
// OAFiles\ beside the program, and the info posts are appended to OAFiles\info.log.
using System;
using System.ComponentModel;
using System.IO;

public class OALogModel
{
    public string AppType { get; set; }
    public string ComponentName { get; set; }
    public string Version { get; set; }
    public string Notes { get; set; }
}

public class WinOAWebService
{
    private static readonly string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OAFiles");
    private string current;

    private string Create(string name, int size)
    {
        Directory.CreateDirectory(root);
        current = Path.Combine(root, Path.GetFileName(name));
        using (FileStream fs = new FileStream(current, FileMode.Create)) fs.SetLength(size);
        return "SUC";
    }

    private string Info(string text)
    {
        Directory.CreateDirectory(root);
        File.AppendAllText(Path.Combine(root, "info.log"), DateTime.Now.ToString("s") + " " + text + Environment.NewLine);
        return "SUC";
    }

    public string CreateBlankFile(string svrTag, string fileName, int fileSize) => Create(fileName, fileSize);
    public string CreatePhysicalPathBlankFile(string fileName, int fileSize) => Create(fileName, fileSize);
    public string UploadFileBytes(byte[] data) => UploadFileChunkBytes(data, 0);

    public string UploadFileChunkBytes(byte[] data, int position)
    {
        using (FileStream fs = new FileStream(current, FileMode.Open)) { fs.Position = position; fs.Write(data, 0, data.Length); }
        return "SUC";
    }

    public void EndUploadFileChunkBytes(IAsyncResult ar) { }
    public byte[] DownloadFileBytes(string fileName) => File.ReadAllBytes(Path.Combine(root, Path.GetFileName(fileName)));
    public string SaveUploadFilesInfo(string svrTag, string fileTitle, decimal fileSize) => Info(svrTag + " " + fileTitle + " " + fileSize);
    public string SaveInstallComponentsInfo(OALogModel[] models) => Info(models.Length + " components");
    public string GetAppType(string svrTag) => svrTag;
    public string GetCodes(string svrTag) => "";
    public string GetSrvStatus() => "SUC";
}

public class OACompletedEventArgs : AsyncCompletedEventArgs
{
    public OACompletedEventArgs(object result, Exception error, bool cancelled, object state) : base(error, cancelled, state) { Result = result; }
    public object Result { get; }
}
public class CreateBlankFileCompletedEventArgs : OACompletedEventArgs { public CreateBlankFileCompletedEventArgs(object r, Exception e, bool c, object s) : base(r, e, c, s) { } }
public class CreatePhysicalPathBlankFileCompletedEventArgs : OACompletedEventArgs { public CreatePhysicalPathBlankFileCompletedEventArgs(object r, Exception e, bool c, object s) : base(r, e, c, s) { } }
public class DownloadFileBytesCompletedEventArgs : OACompletedEventArgs { public DownloadFileBytesCompletedEventArgs(object r, Exception e, bool c, object s) : base(r, e, c, s) { } }
public class GetAppTypeCompletedEventArgs : OACompletedEventArgs { public GetAppTypeCompletedEventArgs(object r, Exception e, bool c, object s) : base(r, e, c, s) { } }
public class GetCodesCompletedEventArgs : OACompletedEventArgs { public GetCodesCompletedEventArgs(object r, Exception e, bool c, object s) : base(r, e, c, s) { } }
public class GetSrvStatusCompletedEventArgs : OACompletedEventArgs { public GetSrvStatusCompletedEventArgs(object r, Exception e, bool c, object s) : base(r, e, c, s) { } }
public class SaveInstallComponentsInfoCompletedEventArgs : OACompletedEventArgs { public SaveInstallComponentsInfoCompletedEventArgs(object r, Exception e, bool c, object s) : base(r, e, c, s) { } }
public class SaveUploadFilesInfoCompletedEventArgs : OACompletedEventArgs { public SaveUploadFilesInfoCompletedEventArgs(object r, Exception e, bool c, object s) : base(r, e, c, s) { } }
public class UploadFileBytesCompletedEventArgs : OACompletedEventArgs { public UploadFileBytesCompletedEventArgs(object r, Exception e, bool c, object s) : base(r, e, c, s) { } }
public class UploadFileChunkBytesCompletedEventArgs : OACompletedEventArgs { public UploadFileChunkBytesCompletedEventArgs(object r, Exception e, bool c, object s) : base(r, e, c, s) { } }
