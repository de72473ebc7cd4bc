[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.7.3081.0")]
public delegate void CreateBlankFileCompletedEventHandler(object sender, CreateBlankFileCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.7.3081.0")]
public delegate void CreatePhysicalPathBlankFileCompletedEventHandler(object sender, CreatePhysicalPathBlankFileCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.7.3081.0")]
public delegate void DownloadFileBytesCompletedEventHandler(object sender, DownloadFileBytesCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.7.3081.0")]
public delegate void GetAppTypeCompletedEventHandler(object sender, GetAppTypeCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.7.3081.0")]
public delegate void GetCodesCompletedEventHandler(object sender, GetCodesCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.7.3081.0")]
public delegate void GetSrvStatusCompletedEventHandler(object sender, GetSrvStatusCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.7.3081.0")]
public delegate void SaveInstallComponentsInfoCompletedEventHandler(object sender, SaveInstallComponentsInfoCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.7.3081.0")]
public delegate void SaveUploadFilesInfoCompletedEventHandler(object sender, SaveUploadFilesInfoCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.7.3081.0")]
public delegate void UploadFileBytesCompletedEventHandler(object sender, UploadFileBytesCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.7.3081.0")]
public delegate void UploadFileChunkBytesCompletedEventHandler(object sender, UploadFileChunkBytesCompletedEventArgs e);
